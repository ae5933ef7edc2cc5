using System;
using System.ServiceProcess;

namespace VelnoTraServiceController
{
	/// <summary>
	/// The DTAPI device service ("DtapiService") the GarleRio devices are reached through. Calls
	/// that fail, for instance when the service is not installed, are ignored.
	/// </summary>
	public class CGarleRioMonitor
	{
		const string SERVICE_NAME = "DtapiService";
		static readonly TimeSpan WAIT_TIME = TimeSpan.FromSeconds(30);

		public bool IsRunning
		{
			get
			{
				try
				{
					return new ServiceController(SERVICE_NAME).Status == ServiceControllerStatus.Running;
				}
				catch
				{
					return false;
				}
			}
		}

		public void StartService()
		{
			try
			{
				ServiceController service = new ServiceController(SERVICE_NAME);
				service.Start();
				service.WaitForStatus(ServiceControllerStatus.Running, WAIT_TIME);
			}
			catch
			{
			}
		}

		public void StopService()
		{
			try
			{
				ServiceController service = new ServiceController(SERVICE_NAME);
				service.Stop();
				service.WaitForStatus(ServiceControllerStatus.Stopped, WAIT_TIME);
			}
			catch
			{
			}
		}

		public void RestartService()
		{
			StopService();
			StartService();
		}
	}
}
