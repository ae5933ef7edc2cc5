/*
 * Collects a new channel plan's name and the template it starts from. The caller must set
 * RemoteIO, DefaultPlanDirectory and SettingsMode before showing the dialog, because Load uses all
 * three to list the remote template folder and keep only the files whose extension fits the device
 * family. The Create button checks both entries and sets ErrorFlag, which the Closing handler
 * reads. After OK, the caller reads NewPlan, NewBand or PlanName.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.IO;
using System.Xml.Serialization;

using Solvelix.Products.VelnoTra.Settings;
using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// Collects a new plan name and a template chosen from files found on the remote side.
    /// </summary>
    public class dlgChannelPlan : Form
    {

        #region Class member variables

        private Button btnAccept;
        private Button btnCancel;
        private Label label1;
        private TextBox txtAddPlan;
        private ComboBox cmbAddBand;
        private Label lblMode;

        /// <summary>
        /// Set by btnAccept_Click when an entry is refused, and read and cleared by
        /// dlgChannelPlan_Closing.
        /// </summary>
        bool ErrorFlag = false;
        string defaultPlanDirectory;
        private Types.DeviceFamily settingsMode;
        private RemoteTypes remoteIO;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructors and Destructors

        public dlgChannelPlan()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnAccept = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmbAddBand = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtAddPlan = new System.Windows.Forms.TextBox();
            this.lblMode = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnAccept
            // 
            this.btnAccept.Location = new System.Drawing.Point(16, 88);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(200, 23);
            this.btnAccept.TabIndex = 3;
            this.btnAccept.Text = "Create";
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(16, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(200, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cmbAddBand
            // 
            this.cmbAddBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAddBand.Items.AddRange(new object[] {
            "FCC Cable",
            "HRC Cable",
            "IRC Cable",
            "Broadcast (8-VSB)"});
            this.cmbAddBand.Location = new System.Drawing.Point(88, 48);
            this.cmbAddBand.Name = "cmbAddBand";
            this.cmbAddBand.Size = new System.Drawing.Size(128, 21);
            this.cmbAddBand.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 23);
            this.label1.TabIndex = 3;
            this.label1.Text = "Plan Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtAddPlan
            // 
            this.txtAddPlan.Location = new System.Drawing.Point(88, 16);
            this.txtAddPlan.Name = "txtAddPlan";
            this.txtAddPlan.Size = new System.Drawing.Size(128, 20);
            this.txtAddPlan.TabIndex = 1;
            this.txtAddPlan.Text = "";
            // 
            // lblMode
            // 
            this.lblMode.Location = new System.Drawing.Point(16, 48);
            this.lblMode.Name = "lblMode";
            this.lblMode.Size = new System.Drawing.Size(72, 23);
            this.lblMode.TabIndex = 5;
            this.lblMode.Text = "Band:";
            this.lblMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dlgChannelPlan
            // 
            this.AcceptButton = this.btnAccept;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(234, 159);
            this.Controls.Add(this.lblMode);
            this.Controls.Add(this.txtAddPlan);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbAddBand);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAccept);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgChannelPlan";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create New Channel Plan";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgChannelPlan_Closing);
            this.Load += new System.EventHandler(this.dlgChannelPlan_Load);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        #region Accessors and Mutators

        /// <summary>
        /// Read only in Load, to pick the template extension and the label text, so a change after
        /// the dialog is shown has no effect.
        /// </summary>
        public Types.DeviceFamily SettingsMode { get { return settingsMode; } set { settingsMode = value; } }
        /// <summary>
        /// This returns the chosen template name; the typed plan name is NewPlan.
        /// </summary>
        public string PlanName { get { return cmbAddBand.SelectedItem.ToString(); } }
        /// <summary>
        /// Joined in Load as this value, a backslash, then Types.TMPath.
        /// </summary>
        public string DefaultPlanDirectory { set { defaultPlanDirectory = value; } }
        public RemoteTypes RemoteIO { set { remoteIO = value; } }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs for both a click and the Enter key, since this button is the AcceptButton.
        /// </summary>
        private void btnAccept_Click(object sender, System.EventArgs e)
        {
            // Both a name and a selection are required; without them the dialog stays open.
            if (txtAddPlan.Text.Length == 0 || cmbAddBand.SelectedIndex < 0)
            {
                // DialogResult stays unset here, so the dialog does not close and the user can
                // correct the entry.
                MessageBox.Show("You have not set the proper values for the plan. Both are required.", "Error Creating Plan", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                ErrorFlag = true;
            }
            else
            {
                ErrorFlag = false;
                // The dialog closes from here, once the entry is taken: under Mono a button's
                // DialogResult closes its form before the Click handler has run.
                DialogResult = DialogResult.OK;
            }
        }

        private void dlgChannelPlan_Load(object sender, System.EventArgs e)
        {
            // The designer entries are replaced by the matching file names found in the template
            // folder.
            cmbAddBand.Items.Clear();
            // RemoteIO and DefaultPlanDirectory must be set before the dialog is shown.
            string[] theDirFiles = remoteIO.ListFiles(defaultPlanDirectory + @"\" + Types.TMPath);
            // A null or empty listing leaves the list empty and skips the extension and label
            // choice, so the label keeps its designer text.
            if (theDirFiles != null)
            {
                if (theDirFiles.Length != 0)
                {
                    // CPext is the starting value, so a family not listed in the switch uses it.
                    string ext = Types.CPext;
                    // The file extension depends on the device family; any family not listed here
                    // keeps CPext.
                    switch (settingsMode)
                    {
                        case Types.DeviceFamily.EdgeFamily:
                            ext = Types.CPext;
                            break;
                        case Types.DeviceFamily.Cofdm:
                            ext = Types.C2ext;
                            break;
                        case Types.DeviceFamily.ATSC_QAM_B_ON_LAN:
                            ext = Types.C3ext;
                            break;
                        case Types.DeviceFamily.ATSC_QAM_B:
                            ext = Types.C4ext;
                            break;
                    }

                    // Only NSG2000_Turbo templates are labelled as regions.
                    if (settingsMode == Types.DeviceFamily.Cofdm)
                        lblMode.Text = "Region:";
                    else
                        lblMode.Text = "Band:";

                    // GetUpperBound(0) is Length minus one, so each returned name is checked once,
                    // in order; with three names the index runs 0, 1, 2.
                    for (int fileIndex = 0; fileIndex <= theDirFiles.GetUpperBound(0); fileIndex++)
                    {
                        // The match is exact and case-sensitive against the extension, including
                        // its leading dot.
                        if (Path.GetExtension(theDirFiles[fileIndex]) == ext)
                        {
                            // The name is shown without its folder or extension.
                            cmbAddBand.Items.Add(Path.GetFileNameWithoutExtension(theDirFiles[fileIndex]));
                        }
                    }
                }
            }
            // With no matching files nothing is selected, and Create will be refused.
            if (cmbAddBand.Items.Count != 0)
            {
                // Picking the first entry lets Create pass its check without the user opening the
                // list.
                cmbAddBand.SelectedIndex = 0;
            }
        }

        private void dlgChannelPlan_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A close that comes while the flag is set is refused once, and the flag is cleared so
            // the next close goes through.
            if (ErrorFlag)
            {
                e.Cancel = true;
                ErrorFlag = false;
                return;
            }
            e.Cancel = false;
        }

        /// <summary>
        /// The button also carries DialogResult.Cancel, and this close still passes through
        /// dlgChannelPlan_Closing.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// The typed text is returned as entered, with no trimming; btnAccept_Click only requires
        /// it to be non-empty.
        /// </summary>
        public string NewPlan { get { return txtAddPlan.Text; } }
        /// <summary>
        /// This is a position in the list built in Load, so it follows the order of the file names
        /// returned by ListFiles.
        /// </summary>
        public int NewBand { get { return cmbAddBand.SelectedIndex; } }

        #endregion
    }
}
