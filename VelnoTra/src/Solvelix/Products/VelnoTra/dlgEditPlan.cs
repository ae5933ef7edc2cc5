namespace Solvelix.Products.VelnoTra
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Dialog asking for the new name of a channel plan or profile. The caller sets CurrentPlan and
	/// the title, and reads ChangePlan after OK.
	/// </summary>
	public class dlgEditPlan : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnAccept;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtCurrentPlan;
		private System.Windows.Forms.TextBox txtChangePlan;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private bool ErrorFlag;

		public dlgEditPlan()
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
			this.btnAccept = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtCurrentPlan = new System.Windows.Forms.TextBox();
			this.txtChangePlan = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnAccept
			// 
			this.btnAccept.Location = new System.Drawing.Point(16, 88);
			this.btnAccept.Name = "btnAccept";
			this.btnAccept.Size = new System.Drawing.Size(200, 23);
			this.btnAccept.TabIndex = 2;
			this.btnAccept.Text = "Change";
			this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.CausesValidation = false;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(16, 120);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(200, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 4;
			this.label1.Text = "Current:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 23);
			this.label2.TabIndex = 5;
			this.label2.Text = "New Name:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtCurrentPlan
			// 
			this.txtCurrentPlan.Location = new System.Drawing.Point(88, 16);
			this.txtCurrentPlan.Name = "txtCurrentPlan";
			this.txtCurrentPlan.ReadOnly = true;
			this.txtCurrentPlan.Size = new System.Drawing.Size(128, 20);
			this.txtCurrentPlan.TabIndex = 0;
			this.txtCurrentPlan.TabStop = false;
			// 
			// txtChangePlan
			// 
			this.txtChangePlan.Location = new System.Drawing.Point(88, 48);
			this.txtChangePlan.Name = "txtChangePlan";
			this.txtChangePlan.Size = new System.Drawing.Size(128, 20);
			this.txtChangePlan.TabIndex = 1;
			// 
			// dlgEditPlan
			// 
			this.AcceptButton = this.btnAccept;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(234, 159);
			this.Controls.Add(this.txtChangePlan);
			this.Controls.Add(this.txtCurrentPlan);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnAccept);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "dlgEditPlan";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Change Name";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgEditPlan_Closing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void btnAccept_Click(object sender, System.EventArgs e)
		{
			// A new name is required; without one the dialog stays open.
			if (txtChangePlan.Text.Length == 0)
			{
				MessageBox.Show("You have not entered a new name.", "Error Changing Name", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				this.ErrorFlag = true;
			}
			else
			{
				this.ErrorFlag = false;
				// The dialog closes from here, once the name is taken: under Mono a button's
				// DialogResult closes its form before the Click handler has run.
				this.DialogResult = DialogResult.OK;
			}
		}

		private void dlgEditPlan_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.ErrorFlag == true)
			{
				e.Cancel = true;
				this.ErrorFlag = false;
			}
			else
				e.Cancel = false;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.ErrorFlag = false;
		}

		public string CurrentPlan
		{
			get {return txtCurrentPlan.Text;}
			set
			{
				txtCurrentPlan.Text = value;
				txtChangePlan.Text = value;
			}
		}

		public string ChangePlan
		{
			get {return txtChangePlan.Text;}
		}
	}
}
