/*
 * Shows a dialog that lists auto inspect profile files for a device and runs either one inspection
 * or a timed batch. On load it asks the remote IO object for the files in the profile folder under
 * the channel plan's default directory. It keeps only those whose extension matches the pair
 * chosen from the device model in the constructor. A run loads the selected profile and its
 * channel plan, prompts for a site name, and hands everything to AutoInspect or to the
 * AutoInspectInterval dialog. RemoteIO and TempChannelPlan must be set before the form loads,
 * because the listing uses both.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Configuration;
using System.Xml.Serialization;
using System.ComponentModel;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.Products.VelnoTra
{
	public class RunAutoInspect : System.Windows.Forms.Form
	{
		private const int DESIRED_TITLEBAR_HEIGHT = 25;
		private System.Windows.Forms.Button cmdRunAutoInspect;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button cmdViewResults;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Button cmdConfigure;
		private System.ComponentModel.Container components = null;
		private OpenFileDialog openFileDialog;
		private NumericUpDown nudInterval;
		private NumericUpDown nudCount;
		private ListBox lbAutoInspectProfiles;
		private RadioButton rdoSingle;
		private RadioButton rdoMultiple;
		private Label label3;
		private Label lblInspectionCount;
		private Label lblDelay;
		/// <summary>
		/// Only its DefaultDir is read here; it roots the profile listing, the local profile and
		/// plan loads, and the results file location.
		/// </summary>
		private ChannelPlan cPlan;
		private AutoInspect autoInspect;
		private RemoteTypes remoteIO;
		/// <summary>
		/// Set through Mode; it is stamped onto single-run results and passed to the batch dialog.
		/// </summary>
		private Types.DeviceFamily mode;
		private string deviceIPAddress;
		/// <summary>
		/// Both extensions are chosen once in the constructor; the Device setter replaces the
		/// device but does not recompute them.
		/// </summary>
		private string m_profileExtension;
		private string m_channelPlanExtension;
		private IVelnoTraDevice rfmDevice;
		public RemoteTypes RemoteIO
		{
			set
			{
				remoteIO = value;
			}
		}

		public RunAutoInspect(IVelnoTraDevice rfmDevice)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.rfmDevice = rfmDevice;

			// For example, a Board1077 device gets the A2ext and C2ext pair, and any model not
			// listed here falls back to AIext and CPext.
			switch (rfmDevice.DeviceModel)
			{
				case Types.DemodType.Board1077:
					m_profileExtension = Types.A2ext;
					m_channelPlanExtension = Types.C2ext;
					break;
				case Types.DemodType.AD1300:
					m_profileExtension = Types.A3ext;
					m_channelPlanExtension = Types.C3ext;
					break;
				case Types.DemodType.DTU236A:
					m_profileExtension = Types.A4ext;
					m_channelPlanExtension = Types.C4ext;
					break;
				default:
					m_profileExtension = Types.AIext;
					m_channelPlanExtension = Types.CPext;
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
				this.autoInspect.Dispose();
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
			this.cmdConfigure = new System.Windows.Forms.Button();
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
			this.cmdRunAutoInspect.Location = new System.Drawing.Point(240, 160);
			this.cmdRunAutoInspect.Name = "cmdRunAutoInspect";
			this.cmdRunAutoInspect.Size = new System.Drawing.Size(128, 23);
			this.cmdRunAutoInspect.TabIndex = 5;
			this.cmdRunAutoInspect.Text = "Run Auto Inspection";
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
			this.lbAutoInspectProfiles.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.Black;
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
			this.groupBox1.ForeColor = System.Drawing.Color.White;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(384, 192);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Auto Inspect Profiles:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(192, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.TabIndex = 13;
			this.label3.Text = "Inspection Mode:";
			// 
			// rdoMultiple
			// 
			this.rdoMultiple.Location = new System.Drawing.Point(296, 56);
			this.rdoMultiple.Name = "rdoMultiple";
			this.rdoMultiple.Size = new System.Drawing.Size(64, 16);
			this.rdoMultiple.TabIndex = 2;
			this.rdoMultiple.Text = "Multiple";
			this.rdoMultiple.CheckedChanged += new System.EventHandler(this.rdoMultiple_CheckedChanged);
			// 
			// rdoSingle
			// 
			this.rdoSingle.Checked = true;
			this.rdoSingle.Location = new System.Drawing.Point(216, 56);
			this.rdoSingle.Name = "rdoSingle";
			this.rdoSingle.Size = new System.Drawing.Size(61, 16);
			this.rdoSingle.TabIndex = 1;
			this.rdoSingle.TabStop = true;
			this.rdoSingle.Text = "Single";
			this.rdoSingle.CheckedChanged += new System.EventHandler(this.rdoSingle_CheckedChanged);
			// 
			// lblDelay
			// 
			this.lblDelay.Enabled = false;
			this.lblDelay.Location = new System.Drawing.Point(220, 112);
			this.lblDelay.Name = "lblDelay";
			this.lblDelay.Size = new System.Drawing.Size(96, 20);
			this.lblDelay.TabIndex = 10;
			this.lblDelay.Text = "Interval (min):";
			this.lblDelay.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudInterval
			// 
			this.nudInterval.Enabled = false;
			this.nudInterval.Location = new System.Drawing.Point(328, 112);
			this.nudInterval.Maximum = new System.Decimal(new int[] {
																		1440,
																		0,
																		0,
																		0});
			this.nudInterval.Name = "nudInterval";
			this.nudInterval.Size = new System.Drawing.Size(40, 20);
			this.nudInterval.TabIndex = 4;
			this.nudInterval.Value = new System.Decimal(new int[] {
																	  10,
																	  0,
																	  0,
																	  0});
			this.nudInterval.Validating += new CancelEventHandler(this.NumberValidating);

			// 
			// nudCount
			// 
			this.nudCount.Enabled = false;
			this.nudCount.Location = new System.Drawing.Point(328, 80);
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
			this.nudCount.Size = new System.Drawing.Size(40, 20);
			this.nudCount.TabIndex = 3;
			this.nudCount.Value = new System.Decimal(new int[] {
																   5,
																   0,
																   0,
																   0});
			this.nudCount.Validating += new CancelEventHandler(this.NumberValidating);

			// 
			// lblInspectionCount
			// 
			this.lblInspectionCount.Enabled = false;
			this.lblInspectionCount.Location = new System.Drawing.Point(216, 80);
			this.lblInspectionCount.Name = "lblInspectionCount";
			this.lblInspectionCount.Size = new System.Drawing.Size(100, 20);
			this.lblInspectionCount.TabIndex = 7;
			this.lblInspectionCount.Text = "Inspection Count:";
			this.lblInspectionCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmdViewResults
			// 
			this.cmdViewResults.BackColor = System.Drawing.SystemColors.Control;
			this.cmdViewResults.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdViewResults.Location = new System.Drawing.Point(16, 160);
			this.cmdViewResults.Name = "cmdViewResults";
			this.cmdViewResults.Size = new System.Drawing.Size(160, 24);
			this.cmdViewResults.TabIndex = 6;
			this.cmdViewResults.Text = "View Auto Inspect Results";
			this.cmdViewResults.Click += new System.EventHandler(this.cmdViewResults_Click);
			// 
			// cmdClose
			// 
			this.cmdClose.BackColor = System.Drawing.SystemColors.Control;
			this.cmdClose.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdClose.Location = new System.Drawing.Point(152, 208);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(112, 23);
			this.cmdClose.TabIndex = 8;
			this.cmdClose.Text = "Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// cmdConfigure
			// 
			this.cmdConfigure.BackColor = System.Drawing.SystemColors.Control;
			this.cmdConfigure.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdConfigure.Location = new System.Drawing.Point(152, 208);
			this.cmdConfigure.Name = "cmdConfigure";
			this.cmdConfigure.Size = new System.Drawing.Size(112, 23);
			this.cmdConfigure.TabIndex = 7;
			this.cmdConfigure.Text = "Configure";
			this.cmdConfigure.Visible = false;
			this.cmdConfigure.Click += new System.EventHandler(this.cmdConfigure_Click);
			// 
			// openFileDialog
			// 
			this.openFileDialog.Title = "Open Auto Inspect Results...";
			// 
			// RunAutoInspect
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.Black;
			this.ClientSize = new System.Drawing.Size(398, 243);
			this.Controls.Add(this.cmdConfigure);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RunAutoInspect";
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
			this.Close();
		}

		public ChannelPlan TempChannelPlan
		{
			set
			{
				cPlan = value;
			}
		}

		public string DeviceIPAddress
		{
			set
			{
				deviceIPAddress = value;
			}
		}

		public Types.DeviceFamily Mode
		{
			set
			{
				mode = value;
			}
		}

		public IVelnoTraDevice Device
		{
			set
			{
				rfmDevice = value;
			}
		}

		private void cmdRunAutoInspect_Click(object sender, System.EventArgs e)
		{
			// The list is refilled from disk at load, so zero items means no file with the profile
			// extension was found.
			if (lbAutoInspectProfiles.Items.Count == 0)
			{
				MessageBox.Show(this, "You do not have any auto inspect profiles defined. \nPlease go to Settings and create at least one profile.", "No Profile");
				return;
			}
			if( rdoSingle.Checked )
			{
				RunSingleAutoInspect();
			}
			else if( rdoMultiple.Checked )
			{
				RunBatchAutoInspect();
			}
		}

		private void autoInspect_InspectionComplete(object sender, EventArgs e)
		{
			// The results are cloned, so the results form gets a copy taken at completion rather
			// than the live object; the copy takes the device family set through Mode, as the
			// batch run's results do.
			AutoInspectResults results = (AutoInspectResults)this.autoInspect.Results.Clone();
			results.DeviceFamily = mode;
			AutoInspectResultsForm form = new AutoInspectResultsForm(results);
			form.Saved = false;
			form.ShowDialog();
		}

		/// <summary>
		/// Selecting the first entry lets a run start without the user picking a profile; with
		/// nothing listed the index stays -1.
		/// </summary>
		private void RunAutoInspect_Load(object sender, System.EventArgs e)
		{
			this.ListProfiles(lbAutoInspectProfiles);
			if (lbAutoInspectProfiles.Items.Count > 0)
			{
				lbAutoInspectProfiles.SelectedIndex = 0;
			}
		}

		private void ListProfiles(ListBox lb)
		{
			string[] getFileNames;
			int counter;

			getFileNames = remoteIO.ListFiles(cPlan.DefaultDir + @"\" + Types.AIPath);
			// Clear also drops the placeholder entries the designer adds. A null or empty listing
			// leaves the box empty.
			lb.Items.Clear();
			if (getFileNames != null && getFileNames.Length != 0)
			{
				for (counter = 0; counter <= getFileNames.GetUpperBound(0); counter ++)
				{
					// The string comparison is ordinal and case-sensitive, so a file whose
					// extension differs only in case is not listed.
					if (Path.GetExtension(getFileNames[counter]) == m_profileExtension)
					{
						lb.Items.Add(Path.GetFileNameWithoutExtension(getFileNames[counter]));
					}
				}
			}
		}

		private void cmdViewResults_Click(object sender, System.EventArgs e)
		{
			// The extension fills both the description and the pattern; for an extension X the
			// filter becomes "Auto Inspect Results (*X)|*X".
			openFileDialog.Filter = string.Format(Types.VelnoTraCulture, "Auto Inspect Results (*{0})|*{0}", Types.RSext);
			if (this.openFileDialog.ShowDialog() == DialogResult.OK)
			{
				AutoInspectResults results;
				AutoInspectResultsForm form;
				try
				{
					results = new AutoInspectResults();
					results.DefaultDir = cPlan.DefaultDir;
					results.DeserializeCollection(this.openFileDialog.FileName);
					form = new AutoInspectResultsForm(results);
					form.Saved = true;
					form.ShowDialog();
				}
				catch (System.InvalidOperationException ex)
				{
					// ToString starts with the exception type name, so the XML-error text cannot
					// sit at index 0, and > 0 just means it was found. Any other
					// InvalidOperationException is rethrown with its stack intact.
					if (ex.ToString().IndexOf("There is an error in XML document") > 0)
					{
						ErrorLogging.LogError(ex);
						MessageBox.Show(this, "The Auto Inspect results file you have specified could not be opened, please verify that this file is a valid results file.", "Could not open file");
					}
					else
					{
						throw;
					}
				}
			}
		}

		private void RunSingleAutoInspect()
		{
			if (lbAutoInspectProfiles.SelectedIndex != -1)
			{
				Profiles thresholds;
				ChannelPlan plan;
				// Local files are read only when the Remote setting exists and parses to false;
				// when it is missing or true, the device's remote objects load them. bool.Parse
				// throws on text other than true or false.
				if (ConfigurationManager.AppSettings["Remote"] != null && !bool.Parse(ConfigurationManager.AppSettings["Remote"]))
				{
					thresholds = new Profiles();
					thresholds.DefaultDir = cPlan.DefaultDir;
					thresholds.DeSerializeCollection(this.lbAutoInspectProfiles.SelectedItem.ToString() + m_profileExtension);
					plan = new ChannelPlan();
					plan.DefaultDir = cPlan.DefaultDir;
					plan.DeSerializeCollection(thresholds.ChannelPlan + m_channelPlanExtension);
				}
				else
				{
					// The device's own profile object is deserialized into rather than a new
					// instance, so the device's copy is what changes.
					thresholds = rfmDevice.remoteProfile;
					thresholds.DeSerializeCollection(this.lbAutoInspectProfiles.SelectedItem.ToString() + m_profileExtension);
					if (!string.IsNullOrEmpty(thresholds.ChannelPlan))
					{
						plan = rfmDevice.remoteSettingsChannelPlan;
						plan.DeSerializeCollection(thresholds.ChannelPlan + m_channelPlanExtension);
					}
					else
					{
						// An empty plan has Count zero, so this path ends at the missing channel
						// plan message below.
						plan = new ChannelPlan();
					}
				}
				if (plan.Count > 0)
				{
					SitePrompt prompt = new SitePrompt();
					if (prompt.ShowDialog() == DialogResult.OK)
					{
						// The instance is kept in a field so the completion handler and Dispose
						// can reach it; each run replaces it.
						this.autoInspect = new AutoInspect(this, rfmDevice, plan, thresholds, this.lbAutoInspectProfiles.SelectedItem.ToString(), prompt.SiteName);
						autoInspect.InspectionComplete += new EventHandler(autoInspect_InspectionComplete);
						this.autoInspect.Start();
					}
				}
				else
				{
					MessageBox.Show("The Channel Plan associated with this Auto Inspect Profile could not be found. Please change the profile to use an existing Channel Plan.", "No Channel Plan Found");
				}
			}
		}

		private void RunBatchAutoInspect()
		{
			if (lbAutoInspectProfiles.SelectedIndex != -1)
			{
				Profiles thresholds;
				ChannelPlan plan;
				if (ConfigurationManager.AppSettings["Remote"] != null && !bool.Parse(ConfigurationManager.AppSettings["Remote"]))
				{
					thresholds = new Profiles();
					thresholds.DefaultDir = cPlan.DefaultDir;
					thresholds.DeSerializeCollection(this.lbAutoInspectProfiles.SelectedItem.ToString() + m_profileExtension);
					plan = new ChannelPlan();
					plan.DefaultDir = cPlan.DefaultDir;
					plan.DeSerializeCollection(thresholds.ChannelPlan + m_channelPlanExtension);
				}
				else
				{
					thresholds = rfmDevice.remoteProfile;
					thresholds.DeSerializeCollection(this.lbAutoInspectProfiles.SelectedItem.ToString() + m_profileExtension);
					// Unlike the single run, an empty ChannelPlan name is not special-cased here;
					// the name plus the extension is deserialized as is.
					plan = rfmDevice.remoteSettingsChannelPlan;
					plan.DeSerializeCollection(thresholds.ChannelPlan + m_channelPlanExtension);
				}
				if (plan.Count > 0)
				{
					SitePrompt prompt = new SitePrompt();
					if (prompt.ShowDialog() == DialogResult.OK)
					{
						AutoInspectInterval interval = new AutoInspectInterval();
						// With no decimal places set, the values are whole numbers and the casts
						// keep them unchanged; the defaults give a 10-minute interval and 5
						// inspections.
						interval.Interval = (int) this.nudInterval.Value;
						interval.Count = (int) this.nudCount.Value;
						interval.Device = rfmDevice;
						interval.Plan = plan;
						interval.Thresholds = thresholds;
						interval.ProfileName = this.lbAutoInspectProfiles.SelectedItem.ToString();
						interval.SiteName = prompt.SiteName;
						interval.SetDeviceFamily(mode);
						interval.ShowDialog();
					}
				} 
				else
				{
					MessageBox.Show("The Channel Plan associated with this Auto Inspect Profile could not be found. Please change the profile to use an existing Channel Plan.");
				}
			}
		}

		/// <summary>
		/// The handler does not read Checked, so it acts the same whether its button was checked or
		/// unchecked. The count and interval inputs matter only for the batch run.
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

		/// <summary>
		/// The Configure button is created hidden at the same position as Close, so this handler
		/// runs only if something makes it visible.
		/// </summary>
		private void cmdConfigure_Click(object sender, EventArgs e)
		{
			frmSettings settings = new frmSettings(rfmDevice);
			settings.ShowDialog();
		}

		/// <summary>
		/// Cancelling Validating keeps focus in the control until its text passes Types.IsInteger.
		/// Ranges are enforced by the NumericUpDown itself: count 1 to 999 and interval 0 to 1440.
		/// </summary>
		private void NumberValidating(object sender, CancelEventArgs e)
		{
			if (!Types.IsInteger(((NumericUpDown)sender).Text))
			{
				e.Cancel = true;
				MessageBox.Show("You have entered an invalid value. (Must be a positive numeric value.)", "Numeric Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}


	}
}
