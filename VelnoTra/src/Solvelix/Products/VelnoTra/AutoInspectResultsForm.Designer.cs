namespace Solvelix.Products.VelnoTra
{
    partial class AutoInspectResultsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoInspectResultsForm));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.autoInspectTitleFlowPanel1 = new Solvelix.Products.VelnoTra.Components.AutoInspectTitleFlowPanel();
            this.autoInspectResultInformation1 = new Solvelix.Products.VelnoTra.Components.AutoInspectResultInformation();
            this.autoInspectDetails1 = new Solvelix.Products.VelnoTra.Components.AutoInspectDetails();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.btnClose);
            this.flowLayoutPanel1.Controls.Add(this.btnPrint);
            this.flowLayoutPanel1.Controls.Add(this.btnExport);
            this.flowLayoutPanel1.Controls.Add(this.btnSave);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(5, 826);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(964, 34);
            this.flowLayoutPanel1.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(860, 4);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 28);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(752, 4);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(4);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(100, 28);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "&Print";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(644, 4);
            this.btnExport.Margin = new System.Windows.Forms.Padding(4);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(100, 28);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "&Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(536, 4);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 28);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // autoInspectTitleFlowPanel1
            // 
            this.autoInspectTitleFlowPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.autoInspectTitleFlowPanel1.Location = new System.Drawing.Point(11, 6);
            this.autoInspectTitleFlowPanel1.Margin = new System.Windows.Forms.Padding(5);
            this.autoInspectTitleFlowPanel1.MinimumSize = new System.Drawing.Size(539, 91);
            this.autoInspectTitleFlowPanel1.Name = "autoInspectTitleFlowPanel1";
            this.autoInspectTitleFlowPanel1.Passed = false;
            this.autoInspectTitleFlowPanel1.Size = new System.Drawing.Size(954, 105);
            this.autoInspectTitleFlowPanel1.TabIndex = 5;
            // 
            // autoInspectResultInformation1
            // 
            this.autoInspectResultInformation1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.autoInspectResultInformation1.AutoSize = true;
            this.autoInspectResultInformation1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.autoInspectResultInformation1.CalDate = "7/1/2009";
            this.autoInspectResultInformation1.DeviceName = "DTU-XXX";
            this.autoInspectResultInformation1.Location = new System.Drawing.Point(11, 127);
            this.autoInspectResultInformation1.Margin = new System.Windows.Forms.Padding(4);
            this.autoInspectResultInformation1.MinimumSize = new System.Drawing.Size(448, 89);
            this.autoInspectResultInformation1.Name = "autoInspectResultInformation1";
            this.autoInspectResultInformation1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.autoInspectResultInformation1.ProfileName = "TestProfileName";
            this.autoInspectResultInformation1.SerialNumber = "4236000123";
            this.autoInspectResultInformation1.Size = new System.Drawing.Size(495, 89);
            this.autoInspectResultInformation1.TabIndex = 3;
            this.autoInspectResultInformation1.TestDateTime = new System.DateTime(2009, 7, 13, 0, 0, 0, 0);
            this.autoInspectResultInformation1.TestSite = "Springfield";
            // 
            // autoInspectDetails1
            // 
            this.autoInspectDetails1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.autoInspectDetails1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.autoInspectDetails1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoInspectDetails1.Location = new System.Drawing.Point(5, 209);
            this.autoInspectDetails1.Margin = new System.Windows.Forms.Padding(4);
            this.autoInspectDetails1.Name = "autoInspectDetails1";
            this.autoInspectDetails1.Padding = new System.Windows.Forms.Padding(4);
            this.autoInspectDetails1.Size = new System.Drawing.Size(954, 613);
            this.autoInspectDetails1.TabIndex = 4;
            // 
            // AutoInspectResultsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(974, 867);
            this.Controls.Add(this.autoInspectTitleFlowPanel1);
            this.Controls.Add(this.autoInspectResultInformation1);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.autoInspectDetails1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(881, 652);
            this.Name = "AutoInspectResultsForm";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.Text = "AutoInspectResultsForm";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnSave;
        private Solvelix.Products.VelnoTra.Components.AutoInspectResultInformation autoInspectResultInformation1;
        private Solvelix.Products.VelnoTra.Components.AutoInspectDetails autoInspectDetails1;
        private Solvelix.Products.VelnoTra.Components.AutoInspectTitleFlowPanel autoInspectTitleFlowPanel1;
    }
}
