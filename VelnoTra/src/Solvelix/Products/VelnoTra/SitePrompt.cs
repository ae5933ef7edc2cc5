using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Used to help prompt the user for a site name
	/// </summary>
	public class SitePrompt : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.TextBox txtSite;
		private System.ComponentModel.Container components = null;

		/// <summary>Constructor</summary>
		public SitePrompt()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose call, never from the finalizer
			// path.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.txtSite = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cmdOK.Location = new System.Drawing.Point(280, 2);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 0;
			this.cmdOK.Text = "OK";
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(280, 28);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 1;
			this.cmdCancel.Text = "Cancel";
			// 
			// txtSite
			// 
			this.txtSite.Location = new System.Drawing.Point(24, 15);
			this.txtSite.Name = "txtSite";
			this.txtSite.Size = new System.Drawing.Size(232, 20);
			this.txtSite.TabIndex = 2;
			this.txtSite.Text = "";
			// 
			// SitePrompt
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(362, 55);
			this.ControlBox = false;
			this.Controls.Add(this.txtSite);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "SitePrompt";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Please enter your site name:";
			this.Load += new System.EventHandler(this.SitePrompt_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void SitePrompt_Load(object sender, System.EventArgs e)
		{
			// Focus goes to the text box so typing starts there; OK is the accept button, so Enter
			// confirms.
			this.txtSite.Focus();
		}

		/// <summary>Gets/Sets the site name</summary>
		/// <remarks>This is used to pre-load the text box.  Upon exit, this will be set to what the user
		/// entered, or remain unchanged if the user cancelled</remarks>
		public string SiteName
		{
			// Reads and writes the text box directly, so setting this before showing the dialog
			// pre-fills the field.
			get { return this.txtSite.Text; }
			set { this.txtSite.Text = value; }
		}
	}
}
