/*
 * Runs a system-tray controller that keeps a server service running and reacts to pipe commands,
 * menu clicks, suspend/resume and USB events. The constructor, guarded by a named mutex, starts a
 * pipe server and the server service, builds the menu and tray icon, starts a status-polling
 * thread and a watchdog thread, then blocks in Application.Run. The watchdog restarts the server
 * whenever it reports Stopped. Deliberate stops therefore disable the watchdog first. Suspend
 * records which services were running in flags so that resume restarts only those, and
 * m_SuspendEvent stops USB notifications in between.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using System.Configuration;
using System.Globalization;

namespace VelnoTraServiceController
{
	public class TrayServiceController
	{
		const string IPC_VELNOTRA_SERVER_PIPE = @"\\.\pipe\IpcVelnoTraServer";

		int m_CheckCount;

		// GUI
		NotifyIcon m_NotifyIcon;
		Thread m_Thread;
		List<Icon> m_Icons = new List<Icon>();
		ContextMenu m_ContextMenu = new ContextMenu();
		string productName = "VelnoTra";
		/// <summary>
		/// Milliseconds between status polls, taken from the SleepInterval setting; an unparsable
		/// value falls back to 1000.
		/// </summary>
		int m_SleepTime = 1000;
		string appPath = "";

		// Server
		CServer m_Server;

		// DtapiService
		CGarleRioMonitor m_DtapiService = new CGarleRioMonitor();

		Win.CWinEventLog m_EventLog = new Win.CWinEventLog("VelnoTraServiceController");

        CIpcServer m_IpcServer = new CIpcServer(IPC_VELNOTRA_SERVER_PIPE);

        System.Threading.Mutex singleInstance;
		private bool AmIAlreadyRunning()
		{
			singleInstance = new System.Threading.Mutex(false, "VelnoTraServiceControllerMutex");
			// WaitOne waits at most 1 ms and returns false when another process holds the mutex,
			// so true means another instance is running; the mutex stays referenced in a field for
			// this instance's lifetime.
			return (!singleInstance.WaitOne(1, true));
		}      

		public TrayServiceController()
		{
			if ( !AmIAlreadyRunning() )
			{
				m_IpcServer.MessageReceived += new MessageReceivedHandler(Server_MessageUpdate);
				m_IpcServer.Start();

				m_Server = new CServerService(ref m_ContextMenu, m_EventLog);
				m_Server.Start();
				m_Server.EnableMonitorEvent += new EnableMonitorHandler(this.EnableMonitor);
				m_Server.OnUpdateTrayIcon += new EventHandler(this.UpdateTrayIcon);

				// Order matters: SetupConfiguration sets productName and launchAppSupported used
				// by AppendMenu and SetupTrayIcon, and the icon list must exist before
				// SetupTrayIcon polls status and indexes it.
				CreateIconList();
				SetupConfiguration();
				AppendMenu();
				SetupTrayIcon();

				m_MsgDispatcher = new frmMessageDispatcher(this);

				SpawnServiceMonitorThread();
				// Blocks until Application.Exit; afterwards the pipe server and watchdog are shut
				// down.
				Application.Run();

				m_IpcServer.QuitServer();
				QuitServiceMonitor();
			}
			else
			{
				MessageBox.Show("Another instance of this application is already running", "VelnoTra Service Controller");
			}
		}

		/// <summary>
		/// Monitor Events
		/// </summary>
		/// <param name="enable"></param>
		void EnableMonitor(bool enable)
		{
			if( enable )
			{
				SpawnServiceMonitorThread();
			}
			else
			{
				QuitServiceMonitor();
			}
		}

		void QuitServiceMonitor()
		{
			// Clearing m_Running ends the loop; Abort also interrupts a pending sleep, and
			// resetting the field to null lets SpawnServiceMonitorThread create a new thread
			// later.
			m_Running = false;
			if( m_ServiceMonitorThread != null && m_ServiceMonitorThread.IsAlive )
			{
				m_ServiceMonitorThread.Abort();
				m_ServiceMonitorThread.Join();
			}
			m_ServiceMonitorThread = null;
		}

		void SpawnServiceMonitorThread()
		{
			// Keeps at most one watchdog; enabling while a thread reference exists does nothing.
			if( m_ServiceMonitorThread == null )
			{
				m_ServiceMonitorThread = new System.Threading.Thread(new System.Threading.ThreadStart(ServiceMonitorThread));
				m_ServiceMonitorThread.IsBackground = true;
				m_ServiceMonitorThread.Name = "TrayServiceController - ServiceMonitorThread";
				m_ServiceMonitorThread.Priority = System.Threading.ThreadPriority.Normal;
				m_ServiceMonitorThread.Start();
			}
		}

		Thread m_ServiceMonitorThread;
		bool m_Running;

		void ServiceMonitorThread()
		{
	
			m_Running = true;
			while( m_Running )
			{
				// Polls once a second; after a restart it waits an extra 2 s, giving 3 s before
				// the next check.
				if( m_Server.UpdateState() == ServerState_e.Stopped )
				{
					m_EventLog.Write(@"Detected VelnoTraServer crash: Restarting service");
					m_Server.Start();
					System.Threading.Thread.Sleep(2*1000);
				}
				System.Threading.Thread.Sleep(1*1000);
			}
		}

		void Server_MessageUpdate(CIpcServer.Client client, string csvMsg)
		{
			// Expects "pipe,command", e.g. "\\.\pipe\IpcVelnoTraServer,StopDtuService" splits into
			// two fields, matches the pipe constant and stops the watchdog and server; any other
			// field count, prefix or command is ignored.
			string[] res = csvMsg.Split(',');
			if( res.Length == 2 )
			{
				if( res[0] == IPC_VELNOTRA_SERVER_PIPE )
				{
					if( res[1] == "RestartDtapiService" )
					{
						RestartDtapiService();
					}
					else if( res[1] == "RestartDtuService" )
					{
						// The watchdog is off during Restart so it cannot start the server while
						// it is briefly stopped.
						EnableMonitor(false);
						m_Server.Restart();
						EnableMonitor(true);
					}
					else if( res[1] == "StopDtuService" )
					{
						EnableMonitor(false);
						m_Server.Stop();
					}
					else if( res[1] == "StartDtuService" )
					{
						m_Server.Start();
						EnableMonitor(true);
					}
				}
			}
		}



		void SetupTrayIcon()
		{
			m_NotifyIcon = new NotifyIcon();
			// Kept hidden until GetServiceStatus has assigned an icon.
			m_NotifyIcon.Visible = false;

			if( launchAppSupported )
			{
				m_NotifyIcon.DoubleClick += new EventHandler(this.LaunchApp);
			}
			m_NotifyIcon.ContextMenu = m_ContextMenu;

			GetServiceStatus();
			SetUpTimer();

			m_NotifyIcon.Visible = true;
			m_NotifyIcon.Text = productName;
		}        

		bool launchAppSupported;

		void SetupConfiguration()
		{
			if( ConfigurationManager.AppSettings["ProductName"] != null )
			{
				productName = ConfigurationManager.AppSettings["ProductName"].ToString(CultureInfo.CreateSpecificCulture("en-US"));
			}

			if( ConfigurationManager.AppSettings["SleepInterval"] != null )
			{
                try
                {
                    // Convert.ToInt32 throws on non-numeric text, which the catch turns back into
                    // 1000.
                    m_SleepTime = Convert.ToInt32(ConfigurationManager.AppSettings["SleepInterval"].ToString(CultureInfo.CreateSpecificCulture("en-US")));
                }
                catch
                {
                    m_SleepTime = 1000;
                }
			}

			string[] files = Directory.GetFiles(Application.StartupPath, "*.exe");
			foreach( string p in files )
			{
				FileInfo fileInfo = new FileInfo(p);
				// Case-insensitive match, e.g. productName "VelnoTra" matches "velnotra.EXE"; the
				// first match enables the Launch item and double-click.
				if( fileInfo.Name.ToLower() == (productName + ".exe").ToLower() )
				{
					appPath = p;
					launchAppSupported = true;
					break;
				}
			}
		}

		/// <summary>
		/// Tray icon update
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void UpdateTrayIcon(Object sender, EventArgs e)
		{
			GetServiceStatus();
		}

		void AppendMenu()
		{
			if( launchAppSupported )
			{
				m_ContextMenu.MenuItems.Add(new MenuItem("Launch " + this.productName, new EventHandler(this.LaunchApp)));
				m_ContextMenu.MenuItems.Add("-");
			}
			m_ContextMenu.MenuItems.Add(new MenuItem("Restart DtapiService", new EventHandler(this.OnRestartDtapiService)));
			m_ContextMenu.MenuItems.Add("-");
			m_ContextMenu.MenuItems.Add(new MenuItem("Exit", new EventHandler(this.OnExitController)));
		}

		void OnRestartDtapiService(Object sender, EventArgs e)
		{
			m_EventLog.Write(@"Restart DtapiService");
			RestartDtapiService();
		}

		void OnExitController(Object sender, EventArgs e)
		{
			// Hide the tray icon!
			m_NotifyIcon.Visible = false;
			m_Thread.Abort();
			Application.Exit();
		}

		/// <summary>
		/// Create List of icons
		/// </summary>
		void CreateIconList()
		{
			// Position is the index that GetServiceStatus takes from (int)state, so the order must
			// follow the ServerState_e values; the last two entries load the same Paused image.
			m_Icons.Add(new Icon(GetType().Assembly.GetManifestResourceStream("VelnoTraServiceController.Stopped.ico"), 16, 16));
			m_Icons.Add(new Icon(GetType().Assembly.GetManifestResourceStream("VelnoTraServiceController.Running.ico"), 16, 16));
			m_Icons.Add(new Icon(GetType().Assembly.GetManifestResourceStream("VelnoTraServiceController.Paused.ico"), 16, 16));
			m_Icons.Add(new Icon(GetType().Assembly.GetManifestResourceStream("VelnoTraServiceController.Paused.ico"), 16, 16));
		}

		///////////////////////////////////////////////////////////////////////////////////////

		void SetUpTimer()
		{
			m_Thread = new Thread(new ThreadStart(TimerThreadStart));
			m_Thread.IsBackground = true;
			m_Thread.Name = "TimerThread";
			m_Thread.Start();
		}

		/// <summary>
		/// Timer event to get service status
		/// </summary>
		void TimerThreadStart()
		{
			while( true )
			{
				GetServiceStatus();
				System.Threading.Thread.Sleep(m_SleepTime);
			}
		}

		/// <summary>
		/// Get service status
		/// </summary>
		void GetServiceStatus()
		{
			try
			{
				m_CheckCount++;
				ServerState_e state = m_Server.UpdateState();
				// An out-of-range state throws and the empty catch leaves the icon unchanged; the
				// icon is reassigned only when it is a different object.
				if( m_NotifyIcon.Icon != m_Icons[(int)(state)] )
				{
					m_NotifyIcon.Icon = m_Icons[(int)(state)];
				}

				// At the default interval each poll takes about 1.1 s (1000 ms sleep plus 100 ms
				// here), so 30000 polls force a collection roughly every nine hours;
				// UpdateTrayIcon calls also count.
				if( m_CheckCount >= (1000*30) )
				{
					m_CheckCount = 0;
					System.GC.Collect();
				}
				// This extra delay applies to every caller, including the UpdateTrayIcon event
				// handler.
				System.Threading.Thread.Sleep(100);
			}
			catch (Exception)
			{
			}
		}

		void LaunchApp(object sender, EventArgs e)
		{
			Process process = new Process();
			process.StartInfo.FileName = appPath;
			process.Start();
		}

		public void SuspendWindowsEvent()
		{
			// Set first so that USB events during suspend are not forwarded.
			m_SuspendEvent = true;
			m_IpcServer.SendMessage("SuspendWindowsEvent");

			if( m_Server.IsRunning )
			{
				System.Threading.Thread.Sleep(1*1000);
				EnableMonitor(false);
				m_Server.Stop();
				// Remembered so ResumeWindowsEvent restarts only the services stopped here.
				m_VelnotraWasRunning = true;
			}
			if( m_DtapiService.IsRunning )
			{
				m_DtapiService.StopService();
				m_DtapiWasRunning = true;
			}
		}

		void RestartDtapiService()
		{
			if( m_Server.IsRunning )
			{
				EnableMonitor(false);
				m_Server.Stop();
				m_VelnotraWasRunning = true;
			}
			m_DtapiService.RestartService();
			// Waits 15 s after restarting DtapiService before the server, which is restarted only
			// if it was running.
			System.Threading.Thread.Sleep(15*1000);

			// Restart VelnoTra
			if( m_VelnotraWasRunning )
			{
				m_VelnotraWasRunning = false;
				m_Server.Start();
				EnableMonitor(true);
			}
		}

		public void ResumeWindowsEvent()
		{
			// Restart Dtapi Service
			if( m_DtapiWasRunning )
			{
				m_DtapiWasRunning = false;
				m_EventLog.Write(@"Start DtapiService");
				m_DtapiService.StartService();
				// Gives DtapiService 5 s before the server is started.
				System.Threading.Thread.Sleep(5*1000);
			}

			// Restart VelnoTra
			if( m_VelnotraWasRunning )
			{
				m_VelnotraWasRunning = false;
				m_EventLog.Write(@"Start VelnoTraService");
				m_Server.Start();
				EnableMonitor(true);
			}
			// Clients hear of the resume only after the services are restored.
			m_IpcServer.SendMessage("ResumeWindowsEvent");
			m_SuspendEvent = false;
		}

		public void UsbDeviceAttached()
		{
			// USB notifications are dropped between SuspendWindowsEvent and ResumeWindowsEvent.
			if( !m_SuspendEvent )
			{
				m_IpcServer.SendMessage("UsbAttachedEvent");
			}
		}

		public void UsbDeviceRemoved()
		{
			if( !m_SuspendEvent )
			{
				m_IpcServer.SendMessage("UsbRemovedEvent");
			}
		}

		bool m_DtapiWasRunning;
		bool m_VelnotraWasRunning;
		bool m_SuspendEvent;
		frmMessageDispatcher m_MsgDispatcher;
	}
}
