using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Forms;

namespace VelnoTraServiceController
{
	/// <summary>
	/// The server as the Windows service "VelnoTraServer", controlled through the service manager.
	/// Adds Start, Stop and Restart to the tray menu. A failed call is written to the event log.
	/// </summary>
	public class CServerService : CServer
	{
		const string SERVICE_NAME = "VelnoTraServer";
		static readonly TimeSpan WAIT_TIME = TimeSpan.FromSeconds(30);

		Win.CWinEventLog m_EventLog;

		public CServerService(ref ContextMenu contextMenu, Win.CWinEventLog eventLog)
		{
			m_EventLog = eventLog;

			contextMenu.MenuItems.Add(new MenuItem("Start " + SERVICE_NAME, new EventHandler(this.OnStart)));
			contextMenu.MenuItems.Add(new MenuItem("Stop " + SERVICE_NAME, new EventHandler(this.OnStop)));
			contextMenu.MenuItems.Add(new MenuItem("Restart " + SERVICE_NAME, new EventHandler(this.OnRestart)));
			contextMenu.MenuItems.Add("-");
		}

		public override void Start()
		{
			try
			{
				ServiceController service = new ServiceController(SERVICE_NAME);
				// Start is sent only from Stopped; pending or paused states are left as they are.
				// WaitForStatus throws after 30 s without Running, and that is logged below.
				if( service.Status == ServiceControllerStatus.Stopped )
				{
					service.Start();
					service.WaitForStatus(ServiceControllerStatus.Running, WAIT_TIME);
				}
			}
			catch (Exception e)
			{
				m_EventLog.Write("Start " + SERVICE_NAME + " failed: " + e.Message, EventLogEntryType.Error);
			}
			// The icon is refreshed even when the call failed.
			UpdateTrayIcon();
		}

		public override void Stop()
		{
			try
			{
				ServiceController service = new ServiceController(SERVICE_NAME);
				// Stop is sent from any state except Stopped, pending states included.
				if( service.Status != ServiceControllerStatus.Stopped )
				{
					service.Stop();
					service.WaitForStatus(ServiceControllerStatus.Stopped, WAIT_TIME);
				}
			}
			catch (Exception e)
			{
				m_EventLog.Write("Stop " + SERVICE_NAME + " failed: " + e.Message, EventLogEntryType.Error);
			}
			UpdateTrayIcon();
		}

		public override void Restart()
		{
			// Stop waits for Stopped, so Start normally finds Stopped. If the stop times out,
			// Start does nothing.
			Stop();
			Start();
		}

		public override ServerState_e UpdateState()
		{
			try
			{
				switch( new ServiceController(SERVICE_NAME).Status )
				{
					case ServiceControllerStatus.Stopped:
						return ServerState_e.Stopped;
					case ServiceControllerStatus.Running:
						return ServerState_e.Running;
					case ServiceControllerStatus.Paused:
						return ServerState_e.Paused;
				}
			}
			catch
			{
			}
			// Pending states fall through to Unknown, and so does any exception, for instance when
			// the service is not installed.
			return ServerState_e.Unknown;
		}

		void OnStart(Object sender, EventArgs e)
		{
			Start();
			EnableMonitor(true);
		}

		void OnStop(Object sender, EventArgs e)
		{
			// Monitoring stays off until the service is started again.
			EnableMonitor(false);
			Stop();
		}

		void OnRestart(Object sender, EventArgs e)
		{
			// Monitoring is off across the stop and start and is turned back on afterwards.
			EnableMonitor(false);
			Restart();
			EnableMonitor(true);
		}
	}
}
