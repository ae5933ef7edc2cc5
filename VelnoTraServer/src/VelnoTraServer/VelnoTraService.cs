using System.ServiceProcess;
using Win;
using Solvelix.Products.VelnoTra;

namespace VelnoTraServer
{
	/// <summary>
	/// The VelnoTraServer service: the RfxServer runs while the service runs.
	/// </summary>
	public class VelnoTraService : System.ServiceProcess.ServiceBase
	{
		private RfxServer m_RfxServer;

		/// <summary>
		/// Constructor.
		/// </summary>
		public VelnoTraService()
		{
			// The name ProjectInstaller installs the service under.
			this.ServiceName = "VelnoTraServer";
		}

		/// <summary>
		/// The main entry point for the process.
		/// </summary>
		static void Main()
		{
			System.ServiceProcess.ServiceBase.Run(new System.ServiceProcess.ServiceBase[] { new VelnoTraService() });
		}

		/// <summary>
		/// Starts the server.
		/// </summary>
		/// <param name="args"></param>
		protected override void OnStart(string[] args)
		{
			m_RfxServer = new RfxServer(new CWinEventLog(this.ServiceName));
		}

		/// <summary>
		/// Stops the server.
		/// </summary>
		protected override void OnStop()
		{
			m_RfxServer.Dispose();
			m_RfxServer = null;
		}
	}
}
