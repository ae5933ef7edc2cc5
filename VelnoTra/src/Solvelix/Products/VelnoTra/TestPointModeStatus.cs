using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Components;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Summary description for TestPointModeStatus.
	/// </summary>
	public class TestPointModeStatus : GradientLabel
	{
		private System.ComponentModel.IContainer components;

		public TestPointModeStatus()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            // 
            // TestPointModeStatus
            // 
            this.Name = "TestPointModeStatus";
            this.Size = new System.Drawing.Size(64, 52);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Text and visibility are refreshed only here, so callers must invalidate the control to
		/// show a new offset or state.
		/// </summary>
		protected override void OnInvalidated( System.Windows.Forms.InvalidateEventArgs e )
		{
			
			// Hidden when either the manager or this control is disabled.
			if( ! TestPointModeManager.Enabled || ! Enabled )
			{
				this.Visible = false;
			}
			else
			{
				this.Text = string.Format( Types.VelnoTraCulture, "Test Point Mode\n({0} dB)",
                    TestPointModeManager.Offset );
				this.Visible = true;
			}
			// Called last so Invalidated handlers see the updated text and visibility.
			base.OnInvalidated ( e );
		}

	}
}
