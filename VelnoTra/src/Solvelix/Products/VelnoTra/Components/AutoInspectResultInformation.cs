/*
 * Shows the header of an auto inspect result as caption and value label pairs in a four-column
 * table built in code. InitializeComponent calls AddRow for each pair: site, date, time and
 * profile go in the left two columns, and device, serial and cal date in the right two. The
 * properties then read and write the returned value labels directly. TestDateTime is the
 * exception: it keeps the full value in a field while the labels show only formatted parts.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra.Components
{
    /// <summary>
    /// The header of an auto inspect result: site, date, time and profile on the left, the device
    /// that measured it on the right.
    /// </summary>
    public class AutoInspectResultInformation : UserControl
    {
        /// <summary>
        /// Needed because the labels hold only short date and time text, from which the full value,
        /// with its seconds, cannot be read back.
        /// </summary>
        DateTime m_testDateTime;

        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Label lblSite;
        private Label lblDate;
        private Label lblTime;
        private Label lblProfile;
        private Label lblDevice;
        private Label lblSerial;
        private Label lblCalDate;

        public AutoInspectResultInformation()
        {
            InitializeComponent();
        }

        public string TestSite
        {
            get { return lblSite.Text; }
            set { lblSite.Text = value; }
        }

        public DateTime TestDateTime
        {
            get
            {
                return m_testDateTime;
            }
            set
            {
                // Date and time are shown apart, as the printed report shows them.
                m_testDateTime = value;
                // "d" and "t" are the short date and short time patterns of the product culture,
                // so their layout follows that culture.
                lblDate.Text = value.ToString("d", Types.VelnoTraCulture);
                lblTime.Text = value.ToString("t", Types.VelnoTraCulture);
            }
        }

        public string ProfileName
        {
            get { return lblProfile.Text; }
            set { lblProfile.Text = value; }
        }

        public string DeviceName
        {
            get { return lblDevice.Text; }
            set { lblDevice.Text = value; }
        }

        public string SerialNumber
        {
            get { return lblSerial.Text; }
            set { lblSerial.Text = value; }
        }

        public string CalDate
        {
            get { return lblCalDate.Text; }
            set { lblCalDate.Text = value; }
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
        /// Adds a caption and its value to the grid; the value label is returned.
        /// </summary>
        private Label AddRow(string caption, int column, int row)
        {
            Label captionLabel = new Label();
            captionLabel.AutoSize = true;
            captionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            captionLabel.Font = new Font("Arial", 9F, FontStyle.Bold);
            captionLabel.Text = caption;
            Label valueLabel = new Label();
            valueLabel.AutoSize = true;
            valueLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            valueLabel.Font = new Font("Arial", 9F);
            this.tableLayoutPanel1.Controls.Add(captionLabel, column, row);
            this.tableLayoutPanel1.Controls.Add(valueLabel, column + 1, row);
            return valueLabel;
        }

        /// <summary>
        /// The table's columns and rows must exist before the AddRow calls place labels in them.
        /// Row 3 of the right-hand pair is left empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            for (int i = 0; i < 4; i++)
            {
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 19F));
            }
            this.tableLayoutPanel1.TabIndex = 0;
            this.lblSite = AddRow("Site:", 0, 0);
            this.lblDate = AddRow("Date:", 0, 1);
            this.lblTime = AddRow("Time:", 0, 2);
            this.lblProfile = AddRow("Profile:", 0, 3);
            this.lblDevice = AddRow("Device:", 2, 0);
            this.lblSerial = AddRow("Serial #:", 2, 1);
            this.lblCalDate = AddRow("Cal Date:", 2, 2);
            // 
            // AutoInspectResultInformation
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AutoInspectResultInformation";
            this.Size = new Size(495, 89);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
