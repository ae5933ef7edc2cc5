/*
 * Shows a dialog that runs a set number of automatic inspections, one interval apart, on a
 * background thread, and lists the saved result files. The caller sets Count, Interval, Device,
 * Plan, Thresholds, ProfileName, SiteName and SetDeviceFamily before showing the form. Load lists
 * existing results and starts the worker. The worker drives each AutoInspect run and pushes label
 * text to the UI thread through SetText. Each completed run raises InspectionComplete, whose
 * handler saves the results to a file and adds its name to the list; OK turns on only when the
 * worker ends.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.Products.VelnoTra
{
	public class AutoInspectInterval : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lblLastInspectTime;
		private System.Windows.Forms.Label lblNextInspectTime;
		private System.Windows.Forms.Button cmdView;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Label lblInspectionsRemaining;
		private System.Windows.Forms.Button cmdDeleteSelected;
		private System.Windows.Forms.ListBox lstResults;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lblTimeUntil;
		private System.ComponentModel.Container components = new System.ComponentModel.Container();

		#region Declarations
		private int count;
		/// <summary>
		/// Kept as a TimeSpan but exposed in whole minutes.
		/// </summary>
		private TimeSpan interval;	
		private AutoInspect autoInspect;
		private Solvelix.BoardsAndChips.RFXDevice.IVelnoTraDevice device;
		private ChannelPlan channelPlan;
		private Profiles profile;
		private string profileName;
		private string siteName;
        private Solvelix.Products.VelnoTra.Settings.Types.DeviceFamily m_deviceFamily;
		System.Threading.Thread mainThread;
		#endregion

		public AutoInspectInterval()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			// The container is created in its field initializer, so this test passes whenever
			// disposing is true, and any current inspection is disposed with the form.
			if (disposing && components != null)
			{
				components.Dispose();
				if (autoInspect != null)
					autoInspect.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.lblLastInspectTime = new System.Windows.Forms.Label();
			this.lblNextInspectTime = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lstResults = new System.Windows.Forms.ListBox();
			this.cmdView = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.lblInspectionsRemaining = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.cmdDeleteSelected = new System.Windows.Forms.Button();
			this.lblStatus = new System.Windows.Forms.Label();
			this.cmdOK = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lblTimeUntil = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(280, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Last Auto Inspect:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblLastInspectTime
			// 
			this.lblLastInspectTime.Location = new System.Drawing.Point(392, 72);
			this.lblLastInspectTime.Name = "lblLastInspectTime";
			this.lblLastInspectTime.Size = new System.Drawing.Size(80, 16);
			this.lblLastInspectTime.TabIndex = 1;
			this.lblLastInspectTime.Text = "8:02 PM";
			// 
			// lblNextInspectTime
			// 
			this.lblNextInspectTime.Location = new System.Drawing.Point(392, 96);
			this.lblNextInspectTime.Name = "lblNextInspectTime";
			this.lblNextInspectTime.Size = new System.Drawing.Size(80, 16);
			this.lblNextInspectTime.TabIndex = 3;
			this.lblNextInspectTime.Text = "9:00 PM";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(280, 96);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 16);
			this.label4.TabIndex = 2;
			this.label4.Text = "Next Auto Inspect:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lstResults
			// 
			this.lstResults.Location = new System.Drawing.Point(8, 16);
			this.lstResults.Name = "lstResults";
			this.lstResults.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstResults.Size = new System.Drawing.Size(224, 121);
			this.lstResults.TabIndex = 4;
			// 
			// cmdView
			// 
			this.cmdView.BackColor = System.Drawing.SystemColors.Control;
			this.cmdView.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdView.Location = new System.Drawing.Point(144, 184);
			this.cmdView.Name = "cmdView";
			this.cmdView.Size = new System.Drawing.Size(88, 23);
			this.cmdView.TabIndex = 5;
			this.cmdView.Text = "View Selected";
			this.cmdView.Click += new System.EventHandler(this.cmdView_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.BackColor = System.Drawing.SystemColors.Control;
			this.cmdCancel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdCancel.Location = new System.Drawing.Point(408, 184);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.TabIndex = 6;
			this.cmdCancel.Text = "Cancel";
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(0, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(336, 23);
			this.label5.TabIndex = 7;
			this.label5.Text = "Multiple Auto Inspections:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblInspectionsRemaining
			// 
			this.lblInspectionsRemaining.Location = new System.Drawing.Point(392, 48);
			this.lblInspectionsRemaining.Name = "lblInspectionsRemaining";
			this.lblInspectionsRemaining.Size = new System.Drawing.Size(64, 16);
			this.lblInspectionsRemaining.TabIndex = 9;
			this.lblInspectionsRemaining.Text = "71";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(252, 48);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(128, 16);
			this.label7.TabIndex = 8;
			this.label7.Text = "Inspections Remaining:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmdDeleteSelected
			// 
			this.cmdDeleteSelected.BackColor = System.Drawing.SystemColors.Control;
			this.cmdDeleteSelected.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdDeleteSelected.Location = new System.Drawing.Point(24, 184);
			this.cmdDeleteSelected.Name = "cmdDeleteSelected";
			this.cmdDeleteSelected.Size = new System.Drawing.Size(96, 23);
			this.cmdDeleteSelected.TabIndex = 10;
			this.cmdDeleteSelected.Text = "Delete Selected";
			this.cmdDeleteSelected.Click += new System.EventHandler(this.cmdDeleteSelected_Click);
			// 
			// lblStatus
			// 
			this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblStatus.Location = new System.Drawing.Point(336, 0);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(136, 23);
			this.lblStatus.TabIndex = 11;
			this.lblStatus.Text = "In Progress";
			this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmdOK
			// 
			this.cmdOK.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOK.Enabled = false;
			this.cmdOK.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOK.Location = new System.Drawing.Point(328, 184);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.TabIndex = 12;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.lstResults);
			this.groupBox1.Location = new System.Drawing.Point(8, 32);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 144);
			this.groupBox1.TabIndex = 13;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Inspection Results";
			// 
			// lblTimeUntil
			// 
			this.lblTimeUntil.Location = new System.Drawing.Point(392, 120);
			this.lblTimeUntil.Name = "lblTimeUntil";
			this.lblTimeUntil.Size = new System.Drawing.Size(80, 16);
			this.lblTimeUntil.TabIndex = 15;
			this.lblTimeUntil.Text = "00:00";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(280, 120);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.TabIndex = 14;
			this.label3.Text = "Time Until:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// AutoInspectInterval
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(488, 213);
			this.Controls.Add(this.lblTimeUntil);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.cmdDeleteSelected);
			this.Controls.Add(this.lblInspectionsRemaining);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdView);
			this.Controls.Add(this.lblNextInspectTime);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.lblLastInspectTime);
			this.Controls.Add(this.label1);
			this.ForeColor = System.Drawing.Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "AutoInspectInterval";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auto Inspect Interval";
			this.Load += new System.EventHandler(this.AutoInspectInterval_Load);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Properties

		public int Count
		{
			get { return count; }
			set { count = value; }
		}

		/// <summary>
		/// Setting 90 stores 1:30:00, and reading it back gives 90.
		/// </summary>
		public int Interval
		{
			get { return (int)interval.TotalMinutes; }
			set { interval = new TimeSpan(0, value, 0); }
		}

		public Solvelix.BoardsAndChips.RFXDevice.IVelnoTraDevice Device
		{
			get { return device; }
			set { device = value; }
		}

		public ChannelPlan Plan
		{
			get { return channelPlan; }
			set { channelPlan = value; }
		}

		public Profiles Thresholds
		{
			get { return profile; }
			set { profile = value; }
		}

		public string ProfileName
		{
			get { return profileName; }
			set { profileName = value; }
		}

		public string SiteName
		{
			get { return siteName; }
			set { siteName = value; }
		}

        public void SetDeviceFamily(Solvelix.Products.VelnoTra.Settings.Types.DeviceFamily deviceFamily)
        {
            m_deviceFamily = deviceFamily;
        }


		#endregion

		/// <summary>
		/// Results already on disk are listed before the worker starts, and the Closed handler is
		/// attached before Start so closing can always stop the thread.
		/// </summary>
		private void AutoInspectInterval_Load(object sender, System.EventArgs e)
		{
			ListResults();

			mainThread = new System.Threading.Thread(new System.Threading.ThreadStart(ThreadStartFunc));
			// Marked as a background thread so a running worker does not keep the process alive
			// after the form is gone.
			mainThread.IsBackground = true;
			mainThread.Name = "Auto Inspect Intervals - Main Thread";
			this.Closed += new System.EventHandler(this.AutoInspectInterval_Closed);
			mainThread.Start();
		}

		private void AutoInspectInterval_Closed(object sender, System.EventArgs e)
		{
			if (mainThread != null && mainThread.IsAlive)
				mainThread.Abort();
		}

		/// <summary>
		/// Creates the results directory if it is missing, so GetFiles has a directory to read.
		/// Every file in it is listed by base name, whatever its extension.
		/// </summary>
		private void ListResults()
		{
			if (!System.IO.Directory.Exists(SettingsManager.DocumentsDirectory + @"\\" + Settings.Types.RSPath))
			{
				System.IO.Directory.CreateDirectory(SettingsManager.DocumentsDirectory + @"\\" + Settings.Types.RSPath);
			}

			string[] resultsFiles = System.IO.Directory.GetFiles(SettingsManager.DocumentsDirectory + @"\\" + Settings.Types.RSPath);
		
			this.lstResults.Items.Clear();
			if (resultsFiles.Length > 0)
			{
				for (int i = 0; i <= resultsFiles.GetUpperBound(0); i++)
				{
					lstResults.Items.Add(System.IO.Path.GetFileNameWithoutExtension(resultsFiles[i]));
				}
			}
		}

		private void ThreadStartFunc()
		{
			DateTime lastInspect = DateTime.Now;
			// Starting one interval in the past makes the first pass run at once: with now at 8:00
			// and a 60-minute interval, the next run is due at 7:00, which is already earlier than
			// now.
			DateTime nextInspect = lastInspect.Subtract(interval);

			// A count of zero or less skips the loop, so the form reports Complete with no
			// inspection run.
			while (count > 0)
			{
				// These labels are updated from the worker thread through SetText, which passes
				// the change to the UI thread.
				SetText(lblInspectionsRemaining, count.ToString(Settings.Types.VelnoTraCulture));
				SetText(lblLastInspectTime, lastInspect.ToString("T", Settings.Types.VelnoTraCulture));
				SetText(lblNextInspectTime, nextInspect.ToString("T", Settings.Types.VelnoTraCulture));

				if (nextInspect < DateTime.Now)
				{
					// A new inspection is built for each pass, and its completion handler is
					// attached before Start so the results are saved.
					autoInspect = new AutoInspect(this, device, channelPlan, profile, profileName, siteName);
					autoInspect.InspectionComplete += new EventHandler(autoInspect_InspectionComplete);
					autoInspect.Start();

					// Polls every 100 ms, blocking only this worker thread, until the inspection
					// ends.
					while (autoInspect.IsAlive)
					{
						System.Threading.Thread.Sleep(100);
					}
					// Disposed here, on the thread that made its progress form; the next pass
					// replaces it.
					autoInspect.Dispose();

					// The next run is timed from the end of this run, not its start: a 30-minute
					// interval and a run ending at 8:12 give 8:42.
					lastInspect = DateTime.Now;
					nextInspect = lastInspect.Add(interval);

					count--;
				}
				else
				{
					// Countdown shown as hours:minutes:seconds, so 1 h 5 min 30 s left reads
					// 01:05:30. The 500 ms sleep refreshes it twice a second.
					TimeSpan tsUntil = nextInspect.Subtract(DateTime.Now);
					SetText(lblTimeUntil, tsUntil.Hours.ToString("00", Settings.Types.VelnoTraCulture) + ":" + tsUntil.Minutes.ToString("00", Settings.Types.VelnoTraCulture) + ":" + tsUntil.Seconds.ToString("00", Settings.Types.VelnoTraCulture));
					System.Threading.Thread.Sleep(500);
				}

				// An aborted inspection ends the series early, and the count stays at the runs not
				// yet done.
				if (autoInspect != null && autoInspect.Aborted == true)
					break;
			}

			// A null inspection means none ran, which counts as complete.
			if (autoInspect == null || autoInspect.Aborted == false)
			{
				SetText(lblStatus, "Complete");
				SetText(lblInspectionsRemaining, count.ToString(Settings.Types.VelnoTraCulture));
				SetText(lblLastInspectTime, lastInspect.ToString("T", Settings.Types.VelnoTraCulture));
				SetText(lblNextInspectTime, "Complete");
			}
			else
			{
				SetText(lblStatus, "Aborted");
				SetText(lblInspectionsRemaining, count.ToString(Settings.Types.VelnoTraCulture));
				SetText(lblLastInspectTime, lastInspect.ToString("T", Settings.Types.VelnoTraCulture));
				SetText(lblNextInspectTime, "Aborted");
			}

			// The buttons belong to the UI thread, so the change is invoked there.
			this.Invoke(new MethodInvoker(FinishButtons));
		}

		private void FinishButtons()
		{
			cmdOK.Enabled = true;
			cmdCancel.Enabled = false;
		}

		private delegate void SetTextCallback(Control control, string text);

		/// <summary>
		/// From another thread this method re-invokes itself on the control's own thread, where the
		/// else branch sets the text.
		/// </summary>
		private void SetText(Control control, string text)
		{
			if (control.InvokeRequired)
				control.Invoke(new SetTextCallback(SetText), new object[] { control, text });
			else
				control.Text = text;
		}

		/// <summary>
		/// Stops the worker before closing; the Closed handler aborts it only if it is still alive.
		/// </summary>
		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			mainThread.Abort();
			this.Close();
		}

		private void autoInspect_InspectionComplete(object sender, System.EventArgs e)
		{
			bool passed = true;
			
			string resultsFileName;

			// Works on a Clone of the inspection's results and stamps the chosen device family on
			// it before saving.
			AutoInspectResults autoInspectResults = (AutoInspectResults)autoInspect.Results.Clone();
            autoInspectResults.DeviceFamily = m_deviceFamily;

			// The run passes only if no entry failed; an empty collection counts as passed.
			for (int i = 0; i < autoInspectResults.Count; i++)
			{
				if (!autoInspectResults[i].Passed)
				{
					passed = false;
					break;
				}
			}
			
			// The name is "site - MM-dd-yy - hh-mm-ss tt - Passed" or "Failed", with the site part
			// left out when the site is empty.
			if (autoInspectResults.Site.Length > 0)
				resultsFileName = autoInspectResults.Site + " - " + autoInspectResults.TestDateTime.ToString("MM-dd-yy - hh-mm-ss tt", Settings.Types.VelnoTraCulture) + " - " + (passed ? "Passed" : "Failed");
			else
				resultsFileName = autoInspectResults.TestDateTime.ToString("MM-dd-yy - hh-mm-ss tt", Settings.Types.VelnoTraCulture) + " - " + (passed ? "Passed" : "Failed");;
			
			if (!System.IO.Directory.Exists(SettingsManager.DocumentsDirectory + @"\" + Solvelix.Products.VelnoTra.Settings.Types.RSPath))
			{
				System.IO.Directory.CreateDirectory(SettingsManager.DocumentsDirectory + @"\" + Solvelix.Products.VelnoTra.Settings.Types.RSPath);
			}

			// RSPath is joined straight to the file name with no separator added, and RSext is
			// appended.
			autoInspectResults.SerializeCollection(SettingsManager.DocumentsDirectory + @"\"+ Settings.Types.RSPath + resultsFileName + Settings.Types.RSext);
			
			// Only the base name is listed; delete and view rebuild the full path from it, so the
			// name format must stay the same in all three places. The inspection's thread passes
			// it to the UI thread.
			if (lstResults.InvokeRequired)
				lstResults.Invoke(new MethodInvoker(delegate { lstResults.Items.Add(resultsFileName); }));
			else
				lstResults.Items.Add(resultsFileName);
		}

		private void cmdDeleteSelected_Click(object sender, System.EventArgs e)
		{
			// Asks for confirmation even when nothing is selected, in which case OK deletes
			// nothing.
			DialogResult dlgRes = MessageBox.Show("Are you sure you want to remove this?", "Delete Auto Inspect Results", MessageBoxButtons.OKCancel,  MessageBoxIcon.Warning);

			if (dlgRes == DialogResult.OK)
			{
				// Selected names that no longer have a file are skipped, and the list is then
				// rebuilt from the directory.
				for (int i = 0; i < lstResults.SelectedItems.Count; i++)
				{
					System.IO.FileInfo rsFile = new System.IO.FileInfo(SettingsManager.DocumentsDirectory + @"\" + Settings.Types.RSPath + lstResults.SelectedItems[i].ToString() + Settings.Types.RSext);
				
					if (rsFile.Exists)
					{
						rsFile.Delete();
					}
				}
			
				ListResults();
			}
		}

		private void cmdView_Click(object sender, System.EventArgs e)
		{
			// Exactly one selection is required because a single file is loaded into one results
			// view.
			if (lstResults.SelectedItems.Count == 0)
			{
				MessageBox.Show("You must have a result selected in order to view it.");
				return;
			}
			else if (lstResults.SelectedItems.Count > 1)
			{
				MessageBox.Show("You may only view a single result at a time.");
				return;
			}

			// Loads the saved file into a new collection and shows it in a modal viewer with the
			// current device family and saving allowed.
			AutoInspectResults autoInspectResults = new AutoInspectResults();
			autoInspectResults.DeserializeCollection(SettingsManager.DocumentsDirectory + @"\" + Settings.Types.RSPath + lstResults.SelectedItem.ToString() + Settings.Types.RSext);

			ViewAutoInspectResults autoInspectResultsView = new ViewAutoInspectResults();

			autoInspectResultsView.Results = autoInspectResults;
			autoInspectResultsView.Mode = m_deviceFamily;
			autoInspectResultsView.CanSave = true;
			autoInspectResultsView.ShowDialog();
		}

		/// <summary>
		/// Only enabled once the worker has finished or aborted.
		/// </summary>
		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}		
	}
}
