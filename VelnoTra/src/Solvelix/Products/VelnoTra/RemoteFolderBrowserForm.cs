/*
 * Modal dialog for picking a folder through a FolderBrowser control that works against a remote
 * source. The caller sets RemoteIO, which is passed straight on to the browser, shows the form,
 * and reads Path after OK. Each DirectoryChanged event stores the new directory with a trailing
 * backslash and shows it in the read-only text box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.GuiComponents;
using Solvelix.Products.VelnoTra.Settings;
using System.IO;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Dialog for choosing a folder on the remote unit.
	/// </summary>
	public class RemoteFolderBrowserForm : System.Windows.Forms.Form
	{
		private Solvelix.GuiComponents.FolderBrowser folderBrowser;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private Solvelix.Products.VelnoTra.Settings.RemoteTypes remoteIO;
		private System.Windows.Forms.TextBox currentPathTextBox;
		private string path;

		/// <summary>
		/// Set this before showing the dialog so the browser has a source to list. The designer
		/// starts the browser with RemoteIO null.
		/// </summary>
		public Solvelix.Products.VelnoTra.Settings.RemoteTypes RemoteIO
		{
			get{return remoteIO;}
			set
			{
				remoteIO = value;
				this.folderBrowser.RemoteIO = remoteIO;
			}
		}

		/// <summary>
		/// Null until the browser raises its first DirectoryChanged event. After that it holds the
		/// last folder chosen, always ending in a backslash.
		/// </summary>
		public string Path
		{
			get{return path;}
		}

		private void folderBrowser_DirectoryChanged(object sender, Solvelix.GuiComponents.DirectoryChangedEventArgs e)
		{
			path = e.Directory;
			// For example, "C:\Data" becomes "C:\Data\" while "C:\" stays as it is, so a file name
			// can be appended directly.
			if(path.EndsWith("\\") == false)
				path +="\\";
			currentPathTextBox.Text = path;
		}

		public RemoteFolderBrowserForm()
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
			this.folderBrowser = new Solvelix.GuiComponents.FolderBrowser();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.currentPathTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// folderBrowser
			// 
			this.folderBrowser.Location = new System.Drawing.Point(0, 0);
			this.folderBrowser.Name = "folderBrowser";
			this.folderBrowser.RemoteIO = null;
			this.folderBrowser.ShowFloppy = false;
			this.folderBrowser.ShowOptical = false;
			this.folderBrowser.Size = new System.Drawing.Size(296, 240);
			this.folderBrowser.TabIndex = 25;
			this.folderBrowser.DirectoryChanged += new System.EventHandler<Solvelix.GuiComponents.DirectoryChangedEventArgs>(this.folderBrowser_DirectoryChanged);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(136, 272);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 26;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(216, 272);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 27;
			this.cancelButton.Text = "Cancel";
			// 
			// currentPathTextBox
			// 
			this.currentPathTextBox.Location = new System.Drawing.Point(0, 248);
			this.currentPathTextBox.Name = "currentPathTextBox";
			this.currentPathTextBox.ReadOnly = true;
			this.currentPathTextBox.Size = new System.Drawing.Size(296, 20);
			this.currentPathTextBox.TabIndex = 28;
			this.currentPathTextBox.Text = "Path";
			// 
			// RemoteFolderBrowserForm
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(298, 303);
			this.ControlBox = false;
			this.Controls.Add(this.currentPathTextBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.folderBrowser);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "RemoteFolderBrowserForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Browse For Destination";
			this.Load += new System.EventHandler(this.RemoteFolderBrowserForm_Load);
			this.Activated += new System.EventHandler(this.RemoteFolderBrowserForm_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		private void RemoteFolderBrowserForm_Load(object sender, System.EventArgs e)
		{
		
		}

		private void RemoteFolderBrowserForm_Activated(object sender, System.EventArgs e)
		{
			// Puts back the default cursor whenever the dialog gains focus, so an earlier wait
			// cursor does not linger over it.
			Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
	}
}
