/*
 * Displays a fixed title, a caption and a pass/fail result inside a flow layout panel. Assigning
 * Passed raises a private event whose handler, attached in the constructor, stores the flag,
 * paints the result label green "Passed" or red "Failed" and reruns the width sizing. That sizing
 * also runs on each resize of the flow panel, giving the title the full width and splitting it
 * between the caption and the result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Solvelix.Products.VelnoTra.Components
{
    public class AutoInspectTitleFlowPanel : UserControl
    {
        /// <summary>
        /// Stays false until Passed is first assigned, while the result label still reads
        /// "Unknown".
        /// </summary>
        bool m_passed;

        private IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label lblTitle;
        private Label lblMasterTestResultsLabel;
        private Label lblResult;
 
        public AutoInspectTitleFlowPanel()
        {
            InitializeComponent();

            onResultsChanged += new ResultsChangedEventHandler(OnResultsChangedEvent);
        }

        /// <summary>
        /// Private, so the handler added in the constructor is its only subscriber.
        /// </summary>
        private event ResultsChangedEventHandler onResultsChanged;
        public bool Passed
        {
            get
            {
                return m_passed;
            }
            set
            {
                // The setter stores nothing itself; the handler attached in the constructor sets
                // m_passed and the label, so dropping that subscription would lose every assigned
                // value.
                if (onResultsChanged != null)
                    onResultsChanged(this, value);
            }
        }

        protected void OnResultsChangedEvent(object sender, bool passed)
        {
            m_passed = passed;
            if (Passed)
            {
                lblResult.ForeColor = Color.Green;
                lblResult.Text = "Passed";
            }
            else
            {
                lblResult.ForeColor = Color.Red;
                lblResult.Text = "Failed";
            }
            // Re-run sizing so the new text gets current widths.
            flowLayoutPanel1_Resize(this, null);
        }

        private void flowLayoutPanel1_Resize(object sender, EventArgs e)
        {
            //Adjust the size of the controls based on hte flow layout panel size
            double iWidth = Convert.ToDouble(flowLayoutPanel1.Width);
            // 20 pixels cover label margins. Example: width 539 gives 519, so title 519, caption
            // 285, result 228; 285 + 228 + 16 margin = 529 keeps both on one row.
            iWidth = iWidth - 20;
            lblTitle.Width = Convert.ToInt32(iWidth);
            lblMasterTestResultsLabel.Width = Convert.ToInt32(iWidth * 0.55f);
            lblResult.Width = Convert.ToInt32(iWidth * 0.44f);
        }

        private void lblMasterTestResultsLabel_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the children are added and sized, and resumed without forcing
        /// a layout pass. The panel's MaximumSize caps its width at 687, so the resize sizing never
        /// works from a wider width.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.lblTitle = new Label();
            this.lblMasterTestResultsLabel = new Label();
            this.lblResult = new Label();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.lblTitle);
            this.flowLayoutPanel1.Controls.Add(this.lblMasterTestResultsLabel);
            this.flowLayoutPanel1.Controls.Add(this.lblResult);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Margin = new Padding(4, 4, 4, 4);
            this.flowLayoutPanel1.MaximumSize = new Size(687, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(539, 91);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.Resize += new EventHandler(this.flowLayoutPanel1_Resize);
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblTitle.Font = new Font("Arial", 21.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new Point(4, 0);
            this.lblTitle.Margin = new Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Padding(0, 4, 0, 4);
            this.lblTitle.Size = new Size(531, 48);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "VelnoTra Auto Inspect Results";
            this.lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblMasterTestResultsLabel
            // 
            this.lblMasterTestResultsLabel.Font = new Font("Arial", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblMasterTestResultsLabel.Location = new Point(4, 48);
            this.lblMasterTestResultsLabel.Margin = new Padding(4, 0, 4, 0);
            this.lblMasterTestResultsLabel.Name = "lblMasterTestResultsLabel";
            this.lblMasterTestResultsLabel.Padding = new Padding(0, 4, 0, 4);
            this.lblMasterTestResultsLabel.Size = new Size(264, 43);
            this.lblMasterTestResultsLabel.TabIndex = 5;
            this.lblMasterTestResultsLabel.Text = "Master Test Result:";
            this.lblMasterTestResultsLabel.TextAlign = ContentAlignment.TopRight;
            this.lblMasterTestResultsLabel.Click += new EventHandler(this.lblMasterTestResultsLabel_Click);
            // 
            // lblResult
            // 
            this.lblResult.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblResult.Font = new Font("Arial", 14.25F);
            this.lblResult.Location = new Point(276, 48);
            this.lblResult.Margin = new Padding(4, 0, 4, 0);
            this.lblResult.Name = "lblResult";
            this.lblResult.Padding = new Padding(0, 4, 0, 4);
            this.lblResult.Size = new Size(258, 43);
            this.lblResult.TabIndex = 6;
            this.lblResult.Text = "Unknown";
            // 
            // AutoInspectTitleFlowPanel
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "AutoInspectTitleFlowPanel";
            this.Size = new Size(539, 91);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
