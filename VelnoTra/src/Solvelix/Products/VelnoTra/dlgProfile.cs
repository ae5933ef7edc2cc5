namespace Solvelix.Products.VelnoTra
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Dialog asking for the name of a new profile.
	/// </summary>
	public class dlgProfile : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtAddProfile;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private bool ErrorFlag;

		public dlgProfile()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			btnAccept = new System.Windows.Forms.Button();
			btnCancel = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			txtAddProfile = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnAccept
			// 
			btnAccept.Location = new System.Drawing.Point(16, 56);
			btnAccept.Name = "btnAccept";
			btnAccept.Size = new System.Drawing.Size(200, 23);
			btnAccept.TabIndex = 2;
			btnAccept.Text = "Create";
			btnAccept.Click += new System.EventHandler(btnAccept_Click);
			// 
			// btnCancel
			// 
			btnCancel.CausesValidation = false;
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(16, 88);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(200, 23);
			btnCancel.TabIndex = 3;
			btnCancel.Text = "Cancel";
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(16, 16);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(80, 23);
			label1.TabIndex = 3;
			label1.Text = "Profile Name:";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtAddProfile
			// 
			txtAddProfile.Location = new System.Drawing.Point(88, 16);
			txtAddProfile.Name = "txtAddProfile";
			txtAddProfile.Size = new System.Drawing.Size(128, 20);
			txtAddProfile.TabIndex = 1;
			txtAddProfile.Text = "";
			// 
			// dlgProfile
			// 
			AcceptButton = btnAccept;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			CancelButton = btnCancel;
			ClientSize = new System.Drawing.Size(234, 127);
			Controls.Add(txtAddProfile);
			Controls.Add(label1);
			Controls.Add(btnCancel);
			Controls.Add(btnAccept);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "dlgProfile";
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Create New Profile";
			Closing += new System.ComponentModel.CancelEventHandler(dlgProfile_Closing);
			ResumeLayout(false);
		}
		#endregion

		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			if (txtAddProfile.Text.Length == 0)
			{
				MessageBox.Show("You have not chosen a proper profile name.", "Error Creating Profile",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				this.ErrorFlag = true;
			}
			else// no errors, allow them to move on
			{
				this.ErrorFlag = false;
				// The dialog closes from here, once the name is taken: under Mono a button's
				// DialogResult closes its form before the Click handler has run.
				this.DialogResult = DialogResult.OK;
			}
		}

		private void dlgProfile_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.ErrorFlag == true)
			{
				e.Cancel = true;
			}
			else
				e.Cancel = false;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.ErrorFlag = false;
		}
		public string ProfileName
		{
			get {return txtAddProfile.Text;}
		}
	}
}
