/*
 * Tab control whose Enabled toggles each tab page instead of the control itself, except one page
 * kept enabled.
 */
using System.Windows.Forms;

namespace VelnoTra.Components {
	public class EnablingTabControl : TabControl {

		private bool enabled = true;

		public TabPage KeepEnabledTab { get; set; }

		public new bool Enabled {

			get {

				return enabled;

			}

			set {

				for (int aI = 0; aI < TabCount; aI++) {

					TabPages[aI].Enabled = value;

				}

				if (KeepEnabledTab != null) {

					KeepEnabledTab.Enabled = true;

				}

				enabled = value;

			}

		}

	}

}
