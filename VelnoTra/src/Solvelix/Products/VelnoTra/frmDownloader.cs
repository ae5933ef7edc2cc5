/*
 * Checks whether .NET Framework 3.5 SP1 is present and, if it is missing, downloads the installer
 * into the temp folder and runs it, logging each step in a read-only text box.
 * CheckIfUpdatedNeeded reports true only on systems older than Windows NT 6.1 whose registry lacks
 * the version, and only if the user answers Yes; DownloadFile then starts the transfer. The
 * WebClient reports progress and completion through events. On success the completion handler runs
 * the installer and waits for it; on failure it deletes the partial file. Either way it then
 * closes the form. m_Cancel records whether a transfer is running, which decides what the Cancel
 * button does.
 */
namespace Solvelix.Products.VelnoTra
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Data;
	using System.IO;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Net;

	
	public class frmDownloader : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.ProgressBar progress;
		private System.Windows.Forms.TextBox txtOutput;

		public frmDownloader()
		{
			InitializeComponent();
			// The handlers are attached once here, so every DownloadFileAsync call on this client
			// reports through these two methods.
			m_Client.DownloadFileCompleted += new
			System.ComponentModel.AsyncCompletedEventHandler(this.client_DownloadFileCompleted);
		    m_Client.DownloadProgressChanged += new 
			System.Net.DownloadProgressChangedEventHandler(this.client_DownloadProgressChanged);		
			// myMsgBox serves only as the owner passed to MessageBox.Show in RestartWindows, so
			// that prompt appears above other windows.
			myMsgBox.TopMost = true;
		}		
		private System.Windows.Forms.Form myMsgBox = new System.Windows.Forms.Form();
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.cmdCancel = new System.Windows.Forms.Button();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.txtOutput = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdCancel.Location = new System.Drawing.Point(483, 393);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 1;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// progress
			// 
			this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progress.Location = new System.Drawing.Point(12, 393);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(465, 23);
			this.progress.TabIndex = 2;
			// 
			// txtOutput
			// 
			this.txtOutput.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtOutput.BackColor = System.Drawing.SystemColors.Window;
			this.txtOutput.Location = new System.Drawing.Point(12, 12);
			this.txtOutput.Multiline = true;
			this.txtOutput.Name = "txtOutput";
			this.txtOutput.ReadOnly = true;
			this.txtOutput.Size = new System.Drawing.Size(546, 364);
			this.txtOutput.TabIndex = 3;
			// 
			// frmDownloader
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(570, 428);
			this.ControlBox = false;
			this.Controls.Add(this.txtOutput);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.cmdCancel);
			this.Name = "frmDownloader";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "VelnoTra missing required files";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDownloader_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private WebClient m_Client = new WebClient();
		/// <summary>
		/// True means no transfer is in progress. DownloadFile clears it, and both the Cancel
		/// button and the completion handler read it.
		/// </summary>
		private bool m_Cancel = true;
		/// <summary>
		/// GetTempPath returns a path that ends in a separator, so file names are appended below by
		/// plain concatenation.
		/// </summary>
		private string copyDirectory = Path.GetTempPath();
		
		private string downloadPath = "https://download.microsoft.com/download/2/0/e/20e90413-712f-438c-988e-fdaa79a8ac3d/";
		private string downloadFile = "dotnetfx35.exe";
		

        public void DownloadFile()
        {
            if (!Directory.Exists(copyDirectory))
            {
                Directory.CreateDirectory(copyDirectory);
            }

        	m_Cancel = false;
			AddText("Downloading file: " + downloadFile);
			AddText("From: " + downloadPath);
			// Returns at once. Progress and the outcome arrive through the two handlers wired in
			// the constructor.
			m_Client.DownloadFileAsync(new System.Uri(downloadPath + downloadFile), copyDirectory + downloadFile);
        }
		
		private void cmdCancel_Click(object sender, EventArgs e)
		{			
			// While a download runs, the button aborts it; the completion handler then sees
			// m_Cancel true and deletes the partial file. Otherwise the button closes the form.
			if (m_Cancel == false)
			{
				m_Cancel = true;
				m_Client.CancelAsync();
				AddText("Download canceled");
			}
			else
			{
				this.Close();
			}		
		}
		
		public bool IsFileDownloaded
		{
			get
			{
				// Checks only that the file exists, not that it is complete.
				return File.Exists(copyDirectory + downloadFile);
            }
		}

		public bool CheckIfUpdatedNeeded()
		{
			DialogResult resultOfDialog =  DialogResult.Cancel;
			
            // NT 6.1 and later skip the registry check entirely, so on those systems this method
            // always returns false.
            if (!IsWindows7orGreater())
            {
                if (!this.CheckDotNetFrameworkVersion())
                {
                    AddText("VelnoTra requires the Microsoft .NET 3.5 SP 1 update.");
                    // Button2 makes No the default, so pressing Enter does not start a download.
                    resultOfDialog = MessageBox.Show("VelnoTra requires the Microsoft .NET 3.5 SP 1 update.\r\n\r\nDo you want to download update now?",
                    "Missing Required files", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                    if (resultOfDialog == DialogResult.Yes) 
                    {
                        return true;
                    }
                }
            }
			return false;			
		}
		
		private void RestartWindows()
		{	
			DialogResult resultOfDialog =  DialogResult.Cancel;
			resultOfDialog = MessageBox.Show(myMsgBox, "\r\nVelnoTra needs to restart Windows to operate correctly.\r\n\r\nDo you want to restart Windows now?", "VelnoTra Installer Message", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
			if (resultOfDialog == DialogResult.Yes)
			{
				// /r with a zero timeout restarts the machine immediately.
				Process.Start("ShutDown", "/r /t 00");
			}
		}
		
		private void RestartApp()
		{			
			Application.Restart();
		}

		private bool IsWindows7orGreater()
        {
            System.OperatingSystem osInfo = System.Environment.OSVersion;
            System.Version vInfo = osInfo.Version;
		    
            AddText("Platform: " + osInfo.Platform);
            AddText("ServicePack: " + osInfo.ServicePack);
            AddText("Version: " + osInfo.Version);
            AddText("VersionString: " + osInfo.VersionString);
            AddText("Build: " + vInfo.Build);
            AddText("Major: " + vInfo.Major);
            AddText("MajorRevision: " + vInfo.MajorRevision);
            AddText("Minor: " + vInfo.Minor);
            AddText("MinorRevision: " + vInfo.MinorRevision);
		    AddText("Revision: " + vInfo.Revision);
		    
            // Some examples: 6.0 fails the Minor test and returns false, 6.1 passes, 10.0 passes
            // through Major > 6, and any platform other than NT returns false.
            if (osInfo.Platform == System.PlatformID.Win32NT)
            {
                if (vInfo.Major == 6)
                {
                    if (vInfo.Minor >= 1)
                    {
                        return true;
                    }
                }
                else if (vInfo.Major > 6)
                {
                    return true;
                }

            }
            return false;
        }

		private bool CheckDotNetFrameworkVersion()
		{
			const string subkey ="SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v";
			float targetVersion = 3.5f;
			
			try
			{
				// The invariant culture formats 3.5f as "3.5", never "3,5", so the subkey ends in
				// "v3.5".
				string subSubKeyName = subkey + targetVersion.ToString(CultureInfo.InvariantCulture);
				AddText("Registry Key: " + subSubKeyName);
                using (Microsoft.Win32.RegistryKey k = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subSubKeyName))
                {
                    if (k != null)
				    {
					    AddText("Registry Key: " + k.ToString());
					    string SP = k.GetValue("SP").ToString();
					    AddText("Service Pack Param: " + SP);
					    string version = k.GetValue("Version").ToString();
					    AddText("Version Param: " + version);
					    // Takes the first three characters, so "3.5.30729.01" gives 3.5. A missing
					    // value or a string shorter than three characters throws, the catch below
					    // handles it, and the method returns false.
					    float ver = float.Parse(version.Substring(0,3), CultureInfo.InvariantCulture);
					    AddText("Version Float: " + ver.ToString(CultureInfo.InvariantCulture));
					    if (ver > targetVersion)
					    {
						    return true;
					    }
					    else
					    {
						    // At exactly 3.5 the SP value must be "1"; an SP of "0" returns false.
						    if (ver == targetVersion && SP == "1")
						    {							    
							    AddText("Success");
							    return true;
						    }
						    else
						    {
							    return false;
						    }
					    }
				    }
                }
			}
			catch (Exception ex)
			{
				AddText("Exception: " + ex.Message);
				if (ex.InnerException != null)
				{
					AddText("Inner: " + ex.InnerException.ToString());
				}
			}
			// Reached when the key is absent or when reading it threw.
			return false;
		}

		private void AddText(string text)
		{
			// Rebuilds the whole text on each call, appending one CRLF-terminated line.
			txtOutput.Text = txtOutput.Text + text + "\r\n";
		}
		
		private void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
		{
			progress.Value = 0;
		    // Success needs all three: no user cancel, no error, and no cancellation reported by
		    // the client.
		    if (m_Cancel == false && e.Error == null && !e.Cancelled)
		    {
			    AddText("File download successful");
			    AddText("Updating system");
			    // Blocks here until the installer exits; only then does the form close.
			    this.RunUpdate();
		    }
		    else
		    {
			    AddText("File download failed");
			    if (File.Exists(copyDirectory + downloadFile))
			    {
				    File.Delete(copyDirectory + downloadFile);
			    }
		    }
		    this.Close();
		}

		private void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
		{
			// ProgressPercentage runs from 0 to 100, which matches the progress bar's default
			// range.
			progress.Value = e.ProgressPercentage;
		}
		
		public void RunUpdate()
		{
			try
			{
				ProcessStartInfo pro = new ProcessStartInfo(copyDirectory + downloadFile);
				pro.FileName = copyDirectory + downloadFile;
				Process cmdpro = Process.Start(pro);                  
				// Any exception from starting or waiting on the installer falls into the catch,
				// which deletes the downloaded file.
				cmdpro.WaitForInputIdle();
				cmdpro.WaitForExit();
			}
			catch 
			{
                if (File.Exists(copyDirectory + downloadFile))
                {
                    File.Delete(copyDirectory + downloadFile);
                }
			}
		}
		
		private void RunUpdateAsync()
		{
			Process.Start(copyDirectory + downloadFile);
		}

		private void frmDownloader_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Closes started by the user only hide the form, which keeps this instance and its
			// WebClient alive.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				this.Hide();
			}

		}
	}
}
