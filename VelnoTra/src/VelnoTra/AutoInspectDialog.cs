/*
 * A modal dialog that lists the auto-inspect profiles saved for the current device and runs an
 * inspection with the selected one, either once or as a timed batch. The constructor picks the
 * profile and channel-plan file extensions from the device model. On load, profile files are
 * listed through remoteIO and filtered by that extension, so RemoteIO must be set before the form
 * is shown. A single run builds an AutoInspect and shows its results when it finishes. A batch run
 * passes the count, interval and loaded settings to AutoInspectIntervalDialog. Saved results files
 * can also be opened and viewed.
 */
namespace VelnoTra
{

	/// <summary>
	/// The AutoInspect Dialog
	/// </summary>
	/// <remarks><strong>PUBLIC API CLASS</strong></remarks>
	public class AutoInspectDialog : System.Windows.Forms.Form
	{
		private const int DESIRED_TITLEBAR_HEIGHT = 25;	// in pixels

		private System.Windows.Forms.Button				cmdRunAutoInspect;
		private System.Windows.Forms.GroupBox			groupBox1;
		private System.Windows.Forms.Button				cmdViewResults;
		private System.Windows.Forms.Button				cmdClose;
		private System.ComponentModel.Container			components = null;
		private System.Windows.Forms.OpenFileDialog		openFileDialog;
		/// <summary>
		/// Minutes between batch runs: 0 to 1440 (the default minimum is 0), starting at 10, and
		/// enabled only in Multiple mode.
		/// </summary>
		private System.Windows.Forms.NumericUpDown		nudInterval;
		/// <summary>
		/// Number of batch runs, from 1 to 999, starting at 5.
		/// </summary>
		private System.Windows.Forms.NumericUpDown		nudCount;
		private System.Windows.Forms.ListBox			lbAutoInspectProfiles;
		private System.Windows.Forms.RadioButton		rdoSingle;
		private System.Windows.Forms.RadioButton		rdoMultiple;

		private VelnoTra.Settings.ChannelPlan			cPlan;
		/// <summary>
		/// Replaced by each single run; the completion handler reads its Results.
		/// </summary>
		private AutoInspect								autoInspect;
		private System.Windows.Forms.Label				label3;
		private System.Windows.Forms.Label				lblInspectionCount;
		private System.Windows.Forms.Label				lblDelay;
		/// <summary>
		/// Used by ListProfiles to list the settings folder; it is only assigned through RemoteIO.
		/// </summary>
		private VelnoTra.Components.FilesystemUtil		remoteIO;
		/// <summary>
		/// Passed on to the interval dialog for batch runs; if Mode is never set it keeps the
		/// enum's default value.
		/// </summary>
		private VelnoTra.Settings.Types.DeviceFamily		mode;

		/// <summary>
		/// Chosen in the constructor; used both to filter the listed files and to rebuild a
		/// profile's file name from its list text.
		/// </summary>
		private string									m_profileExtension;
		private string									m_channelPlanExtension;
		private VelnoTra.Devices.IDevice					rfmDevice;

		#region Constructor and Destructor

		/// <summary>
		/// This class defines the AutoInspect Dialog and it is called from the main menu to execute and handle
		/// auto inspection of signals using various profiles.
		/// </summary>
		public AutoInspectDialog(VelnoTra.Devices.IDevice rfmDevice)
		{
			InitializeComponent();

			this.rfmDevice = rfmDevice;

			// For example, DTU_238 gets A2ext and C2ext, and any model not listed falls to AIext
			// and CPext.
			switch ( rfmDevice.DeviceModel )
			{
				case VelnoTra.Settings.Types.DemodType.DTU_236A:
					m_profileExtension		= VelnoTra.Settings.Types.A4ext;
					m_channelPlanExtension	= VelnoTra.Settings.Types.C4ext;
					break;

				case VelnoTra.Settings.Types.DemodType.DTU_238:
					m_profileExtension		= VelnoTra.Settings.Types.A2ext;
					m_channelPlanExtension	= VelnoTra.Settings.Types.C2ext;
					break;

				default:
					m_profileExtension		= VelnoTra.Settings.Types.AIext;
					m_channelPlanExtension	= VelnoTra.Settings.Types.CPext;
					break;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();

				autoInspect.Dispose();	// RESOURCE
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cmdRunAutoInspect = new System.Windows.Forms.Button();
			this.lbAutoInspectProfiles = new System.Windows.Forms.ListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.rdoMultiple = new System.Windows.Forms.RadioButton();
			this.rdoSingle = new System.Windows.Forms.RadioButton();
			this.lblDelay = new System.Windows.Forms.Label();
			this.nudInterval = new System.Windows.Forms.NumericUpDown();
			this.nudCount = new System.Windows.Forms.NumericUpDown();
			this.lblInspectionCount = new System.Windows.Forms.Label();
			this.cmdViewResults = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCount)).BeginInit();
			this.SuspendLayout();
			// 
			// cmdRunAutoInspect
			// 
			this.cmdRunAutoInspect.BackColor = System.Drawing.SystemColors.Control;
			this.cmdRunAutoInspect.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdRunAutoInspect.Location = new System.Drawing.Point(195, 160);
			this.cmdRunAutoInspect.Name = "cmdRunAutoInspect";
			this.cmdRunAutoInspect.Size = new System.Drawing.Size(153, 23);
			this.cmdRunAutoInspect.TabIndex = 9;
			this.cmdRunAutoInspect.Text = "Run Auto Inspection";
			this.cmdRunAutoInspect.UseVisualStyleBackColor = false;
			this.cmdRunAutoInspect.Click += new System.EventHandler(this.cmdRunAutoInspect_Click);
			// 
			// lbAutoInspectProfiles
			// 
			this.lbAutoInspectProfiles.Items.AddRange(new object[] {
																	   "Site 1",
																	   "Another Profile",
																	   "Yet Another Profile",
																	   "Something goes here",
																	   "Thing 1",
																	   "Thing 2",
																	   "Thing 3",
																	   "Woot"});
			this.lbAutoInspectProfiles.Location = new System.Drawing.Point(8, 16);
			this.lbAutoInspectProfiles.Name = "lbAutoInspectProfiles";
			this.lbAutoInspectProfiles.Size = new System.Drawing.Size(176, 134);
			this.lbAutoInspectProfiles.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.rdoMultiple);
			this.groupBox1.Controls.Add(this.rdoSingle);
			this.groupBox1.Controls.Add(this.lbAutoInspectProfiles);
			this.groupBox1.Controls.Add(this.lblDelay);
			this.groupBox1.Controls.Add(this.cmdRunAutoInspect);
			this.groupBox1.Controls.Add(this.nudInterval);
			this.groupBox1.Controls.Add(this.nudCount);
			this.groupBox1.Controls.Add(this.lblInspectionCount);
			this.groupBox1.Controls.Add(this.cmdViewResults);
			this.groupBox1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(358, 192);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Auto Inspect Profiles:";
			// 
			// label3
			// 
			this.label3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.label3.Location = new System.Drawing.Point(190, 16);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.TabIndex = 1;
			this.label3.Text = "Inspection Mode:";
			// 
			// rdoMultiple
			// 
			this.rdoMultiple.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rdoMultiple.Location = new System.Drawing.Point(284, 35);
			this.rdoMultiple.Name = "rdoMultiple";
			this.rdoMultiple.Size = new System.Drawing.Size(64, 21);
			this.rdoMultiple.TabIndex = 3;
			this.rdoMultiple.Text = "Multiple";
			this.rdoMultiple.CheckedChanged += new System.EventHandler(this.rdoMultiple_CheckedChanged);
			// 
			// rdoSingle
			// 
			this.rdoSingle.Checked = true;
			this.rdoSingle.ForeColor = System.Drawing.SystemColors.ControlText;
			this.rdoSingle.Location = new System.Drawing.Point(207, 35);
			this.rdoSingle.Name = "rdoSingle";
			this.rdoSingle.Size = new System.Drawing.Size(71, 21);
			this.rdoSingle.TabIndex = 2;
			this.rdoSingle.TabStop = true;
			this.rdoSingle.Text = "Single";
			this.rdoSingle.CheckedChanged += new System.EventHandler(this.rdoSingle_CheckedChanged);
			// 
			// lblDelay
			// 
			this.lblDelay.Enabled = false;
			this.lblDelay.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblDelay.Location = new System.Drawing.Point(196, 100);
			this.lblDelay.Name = "lblDelay";
			this.lblDelay.Size = new System.Drawing.Size(96, 20);
			this.lblDelay.TabIndex = 6;
			this.lblDelay.Text = "Interval (min):";
			this.lblDelay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudInterval
			// 
			this.nudInterval.Enabled = false;
			this.nudInterval.Location = new System.Drawing.Point(298, 102);
			this.nudInterval.Maximum = new System.Decimal(new int[] {
																		1440,
																		0,
																		0,
																		0});
			this.nudInterval.Name = "nudInterval";
			this.nudInterval.Size = new System.Drawing.Size(50, 20);
			this.nudInterval.TabIndex = 7;
			this.nudInterval.Value = new System.Decimal(new int[] {
																	  10,
																	  0,
																	  0,
																	  0});
			this.nudInterval.Validating += new System.ComponentModel.CancelEventHandler(this.NumberValidating);
			// 
			// nudCount
			// 
			this.nudCount.Enabled = false;
			this.nudCount.Location = new System.Drawing.Point(298, 70);
			this.nudCount.Maximum = new System.Decimal(new int[] {
																	 999,
																	 0,
																	 0,
																	 0});
			this.nudCount.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.nudCount.Name = "nudCount";
			this.nudCount.Size = new System.Drawing.Size(50, 20);
			this.nudCount.TabIndex = 5;
			this.nudCount.Value = new System.Decimal(new int[] {
																   5,
																   0,
																   0,
																   0});
			this.nudCount.Validating += new System.ComponentModel.CancelEventHandler(this.NumberValidating);
			// 
			// lblInspectionCount
			// 
			this.lblInspectionCount.Enabled = false;
			this.lblInspectionCount.ForeColor = System.Drawing.SystemColors.ControlText;
			this.lblInspectionCount.Location = new System.Drawing.Point(192, 68);
			this.lblInspectionCount.Name = "lblInspectionCount";
			this.lblInspectionCount.Size = new System.Drawing.Size(100, 20);
			this.lblInspectionCount.TabIndex = 4;
			this.lblInspectionCount.Text = "Inspection Count:";
			this.lblInspectionCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmdViewResults
			// 
			this.cmdViewResults.BackColor = System.Drawing.SystemColors.Control;
			this.cmdViewResults.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdViewResults.Location = new System.Drawing.Point(8, 160);
			this.cmdViewResults.Name = "cmdViewResults";
			this.cmdViewResults.Size = new System.Drawing.Size(176, 24);
			this.cmdViewResults.TabIndex = 8;
			this.cmdViewResults.Text = "View Auto Inspect Results";
			this.cmdViewResults.UseVisualStyleBackColor = false;
			this.cmdViewResults.Click += new System.EventHandler(this.cmdViewResults_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.BackColor = System.Drawing.SystemColors.Control;
			this.cmdClose.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdClose.Location = new System.Drawing.Point(143, 208);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(112, 23);
			this.cmdClose.TabIndex = 1;
			this.cmdClose.Text = "Close";
			this.cmdClose.UseVisualStyleBackColor = false;
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Title = "Open Auto Inspect Results...";
			// 
			// AutoInspectDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(375, 243);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoInspectDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Auto Inspect";
			this.Load += new System.EventHandler(this.RunAutoInspect_Load);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudCount)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		#region Properties

		/// <summary>
		/// Write-only; it must be set before Load, because ListProfiles calls into it.
		/// </summary>
		public VelnoTra.Components.FilesystemUtil RemoteIO
		{
			set { remoteIO = value; }
		}

		/// <summary>
		/// Sets the current Channel Plan
		/// </summary>
		public VelnoTra.Settings.ChannelPlan TempChannelPlan
		{
			set { cPlan = value; }
		}

		/// <summary>
		/// Sets the current device family
		/// </summary>
		public VelnoTra.Settings.Types.DeviceFamily Mode
		{
			set { mode = value; }
		}

		/// <summary>
		/// Sets the current device.
		/// </summary>
		public VelnoTra.Devices.IDevice						Device
		{
			// Replaces the device, but the extensions chosen from the constructor's device are not
			// recomputed.
			set
			{
				rfmDevice = value;
			}
		}

		#endregion

		#region Events

		private void cmdRunAutoInspect_Click(object sender, System.EventArgs e)
		{
			// An empty list means no file with the matching extension was found when the form
			// loaded.
			if(lbAutoInspectProfiles.Items.Count == 0)
			{
				System.Windows.Forms.MessageBox.Show(this, "You do not have any auto inspect profiles defined. \nPlease go to Settings and create at least one profile.", "No Profile");
				return;
			}

			// The two radio buttons share groupBox1, so at most one is checked; Single starts
			// checked.
			if(rdoSingle.Checked)
				RunSingleAutoInspect();
			else if(rdoMultiple.Checked)
				RunBatchAutoInspect();
		}

		private void autoInspect_InspectionComplete(object sender, System.EventArgs e)
		{
			// The results dialog gets a clone of the Results rather than the live object, and
			// Saved = false marks the results as not yet written to a file.
			new AutoInspectResultsDialog((AutoInspectResults)this.autoInspect.Results.Clone()){Saved = false}.ShowDialog();
		}

		private void RunAutoInspect_Load(object sender, System.EventArgs e)
		{
			// Fills the list first, so the first profile is selected only when at least one
			// exists.
			ListProfiles(lbAutoInspectProfiles);

			if(lbAutoInspectProfiles.Items.Count > 0)
				lbAutoInspectProfiles.SelectedIndex = 0;
		}

		private void ListProfiles(System.Windows.Forms.ListBox lb)
		{
			// A null or empty listing leaves the list box empty rather than failing.
			string[] files = remoteIO.ListFiles(Paths.Settings + "\\" + VelnoTra.Settings.Types.AIPath);
			lb.Items.Clear();

			if (files != null && files.Length > 0)
			{
				for(int i = 0; i <= files.GetUpperBound(0); i++)
				{
					// GetExtension includes the leading dot and the match is case-sensitive, so a
					// file whose extension differs only in case is not listed; a match such as
					// "Site 1" plus the extension is shown as "Site 1".
					if(System.IO.Path.GetExtension(files[i]) == this.m_profileExtension)
						lb.Items.Add(System.IO.Path.GetFileNameWithoutExtension(files[i]));
				}
			}
		}

		private void cmdViewResults_Click(object sender, System.EventArgs e)
		{
			// The results extension fills both the description and the pattern, giving one filter
			// entry.
			this.openFileDialog.Filter = string.Format(VelnoTra.Settings.Types.VelnoTraCulture, "Auto Inspect Results (*{0})|*{0}", VelnoTra.Settings.Types.RSext);

			if(this.openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				try
				{
					AutoInspectResults results = new AutoInspectResults();
					results.DeserializeCollection(this.openFileDialog.FileName);	

					new AutoInspectResultsDialog(results){Saved = true}.ShowDialog();
				}
				catch(System.InvalidOperationException ex)
				{
					// Only the XML-parse error is turned into a user message; any other
					// InvalidOperationException is rethrown with throw, which keeps its stack
					// trace.
					if(ex.ToString().IndexOf("There is an error in XML document") > 0)
						System.Windows.Forms.MessageBox.Show(this, "The Auto Inspect results file you have specified could not be opened, please verify that this file is a valid results file.", "Could not open file");
					else
						throw;
				}
			}
		}

		#endregion

		#region Implementation

		private void RunSingleAutoInspect()
		{
			// With nothing selected the click does nothing.
			if(lbAutoInspectProfiles.SelectedIndex != -1)
			{
				VelnoTra.Settings.ChannelPlan tempChanPlan = new VelnoTra.Settings.ChannelPlan();
				VelnoTra.Settings.Profiles thresholds = new VelnoTra.Settings.Profiles();
				thresholds.DeSerializeCollection(lbAutoInspectProfiles.SelectedItem.ToString() + m_profileExtension, 14, 7);

				// If the profile names no channel plan, tempChanPlan stays empty, its Count is 0,
				// and the not-found message is shown.
				if(!string.IsNullOrEmpty(thresholds.ChannelPlan))
					tempChanPlan.DeSerializeCollection(thresholds.ChannelPlan + m_channelPlanExtension);

				if(tempChanPlan.Count > 0)
				{
					AutoInspectAddSiteDialog site = new AutoInspectAddSiteDialog();
					// Cancelling the site-name prompt stops the run before anything starts.
					if(site.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						this.autoInspect = new AutoInspect(this, rfmDevice, tempChanPlan, thresholds, lbAutoInspectProfiles.SelectedItem.ToString(), site.SiteName);
						// The handler is attached before Start, so a completion raised once Start
						// is called reaches it.
						this.autoInspect.InspectionComplete += new System.EventHandler(this.autoInspect_InspectionComplete);
						this.autoInspect.Start();
					}
				}
				else
					System.Windows.Forms.MessageBox.Show("The Channel Plan associated with this Auto Inspect Profile could not be found. Please change the profile to use an existing Channel Plan.", "No Channel Plan Found");
			}
		}

		private void RunBatchAutoInspect()
		{
			if(lbAutoInspectProfiles.SelectedIndex != -1)
			{
				VelnoTra.Settings.Profiles thresholds;
				VelnoTra.Settings.ChannelPlan tempChanPlan;

				// The Remote setting goes through bool.Parse, so any value other than true or
				// false throws a FormatException; a missing key takes the else branch.
				if(System.Configuration.ConfigurationManager.AppSettings["Remote"] != null && !bool.Parse(System.Configuration.ConfigurationManager.AppSettings["Remote"]))
				{
					thresholds = new VelnoTra.Settings.Profiles();
					thresholds.DeSerializeCollection(lbAutoInspectProfiles.SelectedItem.ToString() + m_profileExtension, 14, 7);
					tempChanPlan = new VelnoTra.Settings.ChannelPlan();
					tempChanPlan.DeSerializeCollection(thresholds.ChannelPlan + m_channelPlanExtension);
				}
				else
				{
					thresholds = new VelnoTra.Settings.Profiles();
					thresholds.DeSerializeCollection(lbAutoInspectProfiles.SelectedItem.ToString() + m_profileExtension, 14, 7);
					tempChanPlan = new VelnoTra.Settings.ChannelPlan();
					tempChanPlan.DeSerializeCollection(thresholds.ChannelPlan + m_channelPlanExtension);
				}

				if(tempChanPlan.Count > 0)
				{
					AutoInspectAddSiteDialog site = new AutoInspectAddSiteDialog();
					if(site.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						AutoInspectIntervalDialog dialog = new AutoInspectIntervalDialog();
						// The controls hold whole numbers within int range, so the casts keep the
						// values, e.g. 10 minutes and 5 runs.
						dialog.Interval = (int)nudInterval.Value;
						dialog.Count = (int)nudCount.Value;
						dialog.Device = this.rfmDevice;
						dialog.Plan = tempChanPlan;
						dialog.Thresholds = thresholds;
						dialog.ProfileName = lbAutoInspectProfiles.SelectedItem.ToString();
						dialog.SiteName = site.SiteName;
						dialog.SetDeviceFamily(this.mode);
						dialog.ShowDialog();
					}
				}
				else
					System.Windows.Forms.MessageBox.Show("The Channel Plan associated with this Auto Inspect Profile could not be found. Please change the profile to use an existing Channel Plan.");
			}
		}
		#endregion

		/// <summary>
		/// When the selection moves between the radio buttons, both handlers run, and the last one
		/// to run sets the final enabled state.
		/// </summary>
		private void rdoSingle_CheckedChanged(object sender, System.EventArgs e)
		{
			lblInspectionCount.Enabled = false;
			lblDelay.Enabled = false;
			nudCount.Enabled = false;
			nudInterval.Enabled = false;
		}

		private void rdoMultiple_CheckedChanged(object sender, System.EventArgs e)
		{
			lblInspectionCount.Enabled = true;
			lblDelay.Enabled = true;
			nudCount.Enabled = true;
			nudInterval.Enabled = true;
		}

		private void NumberValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Checks the typed Text rather than Value, so bad input is caught before the control
			// commits it; setting Cancel keeps the focus on the field.
			if(!Tools.IsInteger(((System.Windows.Forms.NumericUpDown)sender).Text))
			{
				e.Cancel = true; 
				System.Windows.Forms.MessageBox.Show ("You have entered an invalid value. (Must be a positive numeric value.)", "Numeric Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}	
		}
	}
}
