using System;
using System.Windows.Forms;

namespace VelnoTraServiceController
{
	/// <summary>
	/// Raises SuspendWindowsEvent and ResumeWindowsEvent from the power broadcasts a window gets.
	/// </summary>
	public class CPowerModes
	{
		const int WM_POWERBROADCAST = 0x0218;
		const int PBT_APMSUSPEND = 0x0004;
		// Sent on every resume, whether or not a user is present.
		const int PBT_APMRESUMEAUTOMATIC = 0x0012;

		public event EventHandler SuspendWindowsEvent;
		public event EventHandler ResumeWindowsEvent;

		public void ProcessWindowsMessage(ref Message m)
		{
			if( m.Msg == WM_POWERBROADCAST )
			{
				if( m.WParam.ToInt32() == PBT_APMSUSPEND && SuspendWindowsEvent != null )
				{
					SuspendWindowsEvent(this, EventArgs.Empty);
				}
				else if( m.WParam.ToInt32() == PBT_APMRESUMEAUTOMATIC && ResumeWindowsEvent != null )
				{
					ResumeWindowsEvent(this, EventArgs.Empty);
				}
			}
		}
	}
}
