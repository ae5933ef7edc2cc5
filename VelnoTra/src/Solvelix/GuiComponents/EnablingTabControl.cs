using System.Windows.Forms;

namespace Solvelix.GuiComponents
{
	/// <summary>
	/// Summary description for EnablingTabControl.
	/// </summary>
	public class EnablingTabControl : TabControl
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the keep enabled tab.
		/// </summary>
		/// <value>The keep enabled tab.</value>
		public TabPage KeepEnabledTab
		{
			get { return keepEnabledTab; }
			set{keepEnabledTab = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:EnablingTabControl"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled
		{
			set
			{
				for (int i=0;i<this.TabCount;i++)
					this.TabPages[i].Enabled=value;
				
				// Applied after the loop so this page ends enabled even when every page was just
				// disabled.
				if (keepEnabledTab != null)
					keepEnabledTab.Enabled = true;

				// The getter reports this stored value, not the current state of the pages.
				enabled = value;
			}

			get{return enabled;}
		}

		#endregion Public Properties

		#region Private Member Variables

		bool enabled = true;
		TabPage keepEnabledTab;

		#endregion Private Member Variables
	}
}
