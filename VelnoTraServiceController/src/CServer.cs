using System;

namespace VelnoTraServiceController
{
	/// <summary>
	/// State of the server as the tray shows it; the value is the index of its icon (Stopped,
	/// Running, Paused, Paused).
	/// </summary>
	public enum ServerState_e
	{
		Stopped = 0,
		Running = 1,
		Paused = 2,
		/// <summary>
		/// Changing state, or the state could not be read.
		/// </summary>
		Unknown = 3
	}

	public delegate void EnableMonitorHandler(bool enable);

	/// <summary>
	/// The server the tray controls. EnableMonitorEvent asks the tray to pause its crash monitor
	/// around deliberate stops; OnUpdateTrayIcon asks it to show the new state.
	/// </summary>
	public abstract class CServer
	{
		public event EnableMonitorHandler EnableMonitorEvent;
		public event EventHandler OnUpdateTrayIcon;

		public abstract void Start();
		public abstract void Stop();
		public abstract void Restart();
		public abstract ServerState_e UpdateState();

		public bool IsRunning
		{
			get { return UpdateState() == ServerState_e.Running; }
		}

		protected void EnableMonitor(bool enable)
		{
			if( EnableMonitorEvent != null )
			{
				EnableMonitorEvent(enable);
			}
		}

		protected void UpdateTrayIcon()
		{
			if( OnUpdateTrayIcon != null )
			{
				OnUpdateTrayIcon(this, EventArgs.Empty);
			}
		}
	}
}
