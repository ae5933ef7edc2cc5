using System;

namespace VelnoTra.Components
{
    public partial class OfdmStatus
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SegmentCountCDisplay = new System.Windows.Forms.Label();
            this.groupP1Signaling = new System.Windows.Forms.GroupBox();
            this.T2ProfileDisplay = new System.Windows.Forms.Label();
            this.lblT2Profile = new System.Windows.Forms.Label();
            this.lblSisoMiso = new System.Windows.Forms.Label();
            this.lblFftSize = new System.Windows.Forms.Label();
            this.FftSizeDisplay = new System.Windows.Forms.Label();
            this.SisoMisoDisplay = new System.Windows.Forms.Label();
            this.groupOfdmStatus = new System.Windows.Forms.GroupBox();
            this.TransmissionDisplay = new System.Windows.Forms.Label();
            this.ConstellationDisplay = new System.Windows.Forms.Label();
            this.lblTransmission = new System.Windows.Forms.Label();
            this.lblHierarchy = new System.Windows.Forms.Label();
            this.lblConstellation = new System.Windows.Forms.Label();
            this.lblCodeRate = new System.Windows.Forms.Label();
            this.HierarchyDisplay = new System.Windows.Forms.Label();
            this.lblGuardInterval = new System.Windows.Forms.Label();
            this.GuardIntervalDisplay = new System.Windows.Forms.Label();
            this.CodeRateDisplay = new System.Windows.Forms.Label();
            this.groupIsdbtStatus = new System.Windows.Forms.GroupBox();
            this.IsdbtSystemModeDisplay = new System.Windows.Forms.Label();
            this.lblIsdbtSystemMode = new System.Windows.Forms.Label();
            this.lblIsdbtGuardInterval = new System.Windows.Forms.Label();
            this.IsdbtGuardIntervalDisplay = new System.Windows.Forms.Label();
            this.lblIsdbtSystemId = new System.Windows.Forms.Label();
            this.IsdbtSystemIdDisplay = new System.Windows.Forms.Label();
            this.groupL1PreSignaling = new System.Windows.Forms.GroupBox();
            this.T2VersionDisplay = new System.Windows.Forms.Label();
            this.lblT2Version = new System.Windows.Forms.Label();
            this.DataSymbolsDisplay = new System.Windows.Forms.Label();
            this.CellIdDisplay = new System.Windows.Forms.Label();
            this.PilotPatternDisplay = new System.Windows.Forms.Label();
            this.lblCellId = new System.Windows.Forms.Label();
            this.lblT2Frames = new System.Windows.Forms.Label();
            this.lblPilotPattern = new System.Windows.Forms.Label();
            this.lblDataSymbols = new System.Windows.Forms.Label();
            this.lblNetworkId = new System.Windows.Forms.Label();
            this.T2FramesDisplay = new System.Windows.Forms.Label();
            this.lblSystemId = new System.Windows.Forms.Label();
            this.SystemIdDisplay = new System.Windows.Forms.Label();
            this.NetworkIdDisplay = new System.Windows.Forms.Label();
            this.L1FecTypeDisplay = new System.Windows.Forms.Label();
            this.L1ModulationDisplay = new System.Windows.Forms.Label();
            this.BwExtendedDisplay = new System.Windows.Forms.Label();
            this.lblL1Modulation = new System.Windows.Forms.Label();
            this.lblL1CodeRate = new System.Windows.Forms.Label();
            this.lblBwExtended = new System.Windows.Forms.Label();
            this.lblFecType = new System.Windows.Forms.Label();
            this.lblL1GuardInterval = new System.Windows.Forms.Label();
            this.L1CodeRateDisplay = new System.Windows.Forms.Label();
            this.lblPapr = new System.Windows.Forms.Label();
            this.PaprDisplay = new System.Windows.Forms.Label();
            this.L1GuardIntervalDisplay = new System.Windows.Forms.Label();
            this.groupGeneralStatus = new System.Windows.Forms.GroupBox();
            this.lblSpectrumInversion = new System.Windows.Forms.Label();
            this.SpectrumInversionDisplay = new System.Windows.Forms.Label();
            this.groupDvbCStatus = new System.Windows.Forms.GroupBox();
            this.DvbCConstellationDisplay = new System.Windows.Forms.Label();
            this.lblDvbCConstellation = new System.Windows.Forms.Label();
            this.groupLayerAStatus = new System.Windows.Forms.GroupBox();
            this.PacketErrorRateADisplay = new System.Windows.Forms.Label();
            this.lblPacketErrorRateA = new System.Windows.Forms.Label();
            this.lblPreRsBerA = new System.Windows.Forms.Label();
            this.PreRSBerADisplay = new System.Windows.Forms.Label();
            this.lblInterLeaveLengthA = new System.Windows.Forms.Label();
            this.InterLeaveLengthADisplay = new System.Windows.Forms.Label();
            this.ModulationSchemeADisplay = new System.Windows.Forms.Label();
            this.lblModulationSchemeA = new System.Windows.Forms.Label();
            this.lblCodeRateA = new System.Windows.Forms.Label();
            this.CodeRateADisplay = new System.Windows.Forms.Label();
            this.lblSegmentCountA = new System.Windows.Forms.Label();
            this.SegmentCountADisplay = new System.Windows.Forms.Label();
            this.PlpTypeDisplay = new System.Windows.Forms.Label();
            this.PlpGroupIdDisplay = new System.Windows.Forms.Label();
            this.lblPlpGroupId = new System.Windows.Forms.Label();
            this.PlpCodeRateDisplay = new System.Windows.Forms.Label();
            this.lblPlpType = new System.Windows.Forms.Label();
            this.lblPlpFecType = new System.Windows.Forms.Label();
            this.lblPlpId = new System.Windows.Forms.Label();
            this.lblPlpCodeRate = new System.Windows.Forms.Label();
            this.lblPlpModulation = new System.Windows.Forms.Label();
            this.PlpIdDisplay = new System.Windows.Forms.Label();
            this.PlpModulationDisplay = new System.Windows.Forms.Label();
            this.PlpFecTypeDisplay = new System.Windows.Forms.Label();
            this.PlpFrameIntervalDisplay = new System.Windows.Forms.Label();
            this.TimeInterleaverLengthDisplay = new System.Windows.Forms.Label();
            this.lblTimeInterleaverLength = new System.Windows.Forms.Label();
            this.InbandASignalingDisplay = new System.Windows.Forms.Label();
            this.lblPlpFrameInterval = new System.Windows.Forms.Label();
            this.lblInbandBSignaling = new System.Windows.Forms.Label();
            this.lblPlpRotation = new System.Windows.Forms.Label();
            this.lblInbandASignaling = new System.Windows.Forms.Label();
            this.lblTimeInterleaverType = new System.Windows.Forms.Label();
            this.PlpRotationDisplay = new System.Windows.Forms.Label();
            this.TimeInterleaverTypeDisplay = new System.Windows.Forms.Label();
            this.InbandBSignalingDisplay = new System.Windows.Forms.Label();
            this.CommonPlpTypeDisplay = new System.Windows.Forms.Label();
            this.CommonPlpGroupIdDisplay = new System.Windows.Forms.Label();
            this.CommonPlpCodeRateDisplay = new System.Windows.Forms.Label();
            this.CommonPlpIdDisplay = new System.Windows.Forms.Label();
            this.CommonPlpModulationDisplay = new System.Windows.Forms.Label();
            this.CommonPlpFecTypeDisplay = new System.Windows.Forms.Label();
            this.CommonPlpFrameIntervalDisplay = new System.Windows.Forms.Label();
            this.CommonTimeInterleaverLengthDisplay = new System.Windows.Forms.Label();
            this.CommonInbandASignalingDisplay = new System.Windows.Forms.Label();
            this.CommonPlpRotationDisplay = new System.Windows.Forms.Label();
            this.CommonTimeInterleaverTypeDisplay = new System.Windows.Forms.Label();
            this.CommonInbandBSignalingDisplay = new System.Windows.Forms.Label();
            this.lblActivePlp = new System.Windows.Forms.Label();
            this.lblCommonPlp = new System.Windows.Forms.Label();
            this.lblPlpMode = new System.Windows.Forms.Label();
            this.PlpModeDisplay = new System.Windows.Forms.Label();
            this.CommonPlpModeDisplay = new System.Windows.Forms.Label();
            this.lblPlpNpd = new System.Windows.Forms.Label();
            this.NpdDisplay = new System.Windows.Forms.Label();
            this.CommonNpdDisplay = new System.Windows.Forms.Label();
            this.groupPlpStatus = new System.Windows.Forms.GroupBox();
            this.groupLayerCStatus = new System.Windows.Forms.GroupBox();
            this.PacketErrorRateCDisplay = new System.Windows.Forms.Label();
            this.lblPacketErrorRateC = new System.Windows.Forms.Label();
            this.lblPreRsBerC = new System.Windows.Forms.Label();
            this.PreRSBerCDisplay = new System.Windows.Forms.Label();
            this.lblInterLeaveLengthC = new System.Windows.Forms.Label();
            this.InterLeaveLengthCDisplay = new System.Windows.Forms.Label();
            this.ModulationSchemeCDisplay = new System.Windows.Forms.Label();
            this.lblModulationSchemeC = new System.Windows.Forms.Label();
            this.lblCodeRateC = new System.Windows.Forms.Label();
            this.CodeRateCDisplay = new System.Windows.Forms.Label();
            this.lblSegmentCountC = new System.Windows.Forms.Label();
            this.groupLayerBStatus = new System.Windows.Forms.GroupBox();
            this.PacketErrorRateBDisplay = new System.Windows.Forms.Label();
            this.lblPacketErrorRateB = new System.Windows.Forms.Label();
            this.lblPreRsBerB = new System.Windows.Forms.Label();
            this.PreRSBerBDisplay = new System.Windows.Forms.Label();
            this.lblInterLeaveLengthB = new System.Windows.Forms.Label();
            this.InterLeaveLengthBDisplay = new System.Windows.Forms.Label();
            this.ModulationSchemeBDisplay = new System.Windows.Forms.Label();
            this.lblModulationSchemeB = new System.Windows.Forms.Label();
            this.lblCodeRateB = new System.Windows.Forms.Label();
            this.CodeRateBDisplay = new System.Windows.Forms.Label();
            this.lblSegmentCountB = new System.Windows.Forms.Label();
            this.SegmentCountBDisplay = new System.Windows.Forms.Label();
            this.groupC2L1Part2Signalling = new System.Windows.Forms.GroupBox();
            this.C2NumberOfDSlices = new System.Windows.Forms.Label();
            this.C2Bandwidth = new System.Windows.Forms.Label();
            this.lblC2NumberOfDslices = new System.Windows.Forms.Label();
            this.lblC2NumberOfNotchBands = new System.Windows.Forms.Label();
            this.lblC2Bandwidth = new System.Windows.Forms.Label();
            this.lblC2GuardInterval = new System.Windows.Forms.Label();
            this.C2NumberOfNotchBands = new System.Windows.Forms.Label();
            this.lblC2FrameLength = new System.Windows.Forms.Label();
            this.C2FrameLength = new System.Windows.Forms.Label();
            this.C2GuardInverval = new System.Windows.Forms.Label();
            this.groupActiveDataSlice = new System.Windows.Forms.GroupBox();
            this.C2DsliceLeftNotch = new System.Windows.Forms.Label();
            this.C2DsliceType = new System.Windows.Forms.Label();
            this.lblC2DsliceLeftNotch = new System.Windows.Forms.Label();
            this.lblC2DsliceNumberOfPlps = new System.Windows.Forms.Label();
            this.lblC2DsliceType = new System.Windows.Forms.Label();
            this.lblC2DsliceFecHeaderType = new System.Windows.Forms.Label();
            this.C2DsliceNumberOfPlps = new System.Windows.Forms.Label();
            this.lblC2DsliceConfiguration = new System.Windows.Forms.Label();
            this.C2DsliceConfiguration = new System.Windows.Forms.Label();
            this.C2DsliceFecHeaderType = new System.Windows.Forms.Label();
            this.C2DsliceOffsetRight = new System.Windows.Forms.Label();
            this.C2DsliceId = new System.Windows.Forms.Label();
            this.lblC2DsliceOffsetRight = new System.Windows.Forms.Label();
            this.lblC2DsliceTimeInterleaverDepth = new System.Windows.Forms.Label();
            this.lblC2DsliceId = new System.Windows.Forms.Label();
            this.lblC2DsliceTunePosition = new System.Windows.Forms.Label();
            this.C2DsliceTimeInterleaverDepth = new System.Windows.Forms.Label();
            this.lblC2DsliceOffsetLeft = new System.Windows.Forms.Label();
            this.C2DsliceOffsetLeft = new System.Windows.Forms.Label();
            this.C2DsliceTunePosition = new System.Windows.Forms.Label();
            this.groupC2ActivePlp = new System.Windows.Forms.GroupBox();
            this.C2PlpCodeRate = new System.Windows.Forms.Label();
            this.lblC2PlpCodeRate = new System.Windows.Forms.Label();
            this.lblC2PlpFecType = new System.Windows.Forms.Label();
            this.lblC2PlpModulation = new System.Windows.Forms.Label();
            this.C2PlpModulation = new System.Windows.Forms.Label();
            this.C2PlpFecType = new System.Windows.Forms.Label();
            this.C2PlpPayLoad = new System.Windows.Forms.Label();
            this.C2PlpId = new System.Windows.Forms.Label();
            this.lblC2PlpPayloadType = new System.Windows.Forms.Label();
            this.lblC2PlpGroupId = new System.Windows.Forms.Label();
            this.lblC2PlpId = new System.Windows.Forms.Label();
            this.lblC2PlpBundled = new System.Windows.Forms.Label();
            this.C2PlpGroupId = new System.Windows.Forms.Label();
            this.lblC2PlpType = new System.Windows.Forms.Label();
            this.C2PlpType = new System.Windows.Forms.Label();
            this.C2PlpBundled = new System.Windows.Forms.Label();
            this.groupP1Signaling.SuspendLayout();
            this.groupOfdmStatus.SuspendLayout();
            this.groupIsdbtStatus.SuspendLayout();
            this.groupL1PreSignaling.SuspendLayout();
            this.groupGeneralStatus.SuspendLayout();
            this.groupDvbCStatus.SuspendLayout();
            this.groupLayerAStatus.SuspendLayout();
            this.groupPlpStatus.SuspendLayout();
            this.groupLayerCStatus.SuspendLayout();
            this.groupLayerBStatus.SuspendLayout();
            this.groupC2L1Part2Signalling.SuspendLayout();
            this.groupActiveDataSlice.SuspendLayout();
            this.groupC2ActivePlp.SuspendLayout();
            this.SuspendLayout();
            // 
            // SegmentCountCDisplay
            // 
            this.SegmentCountCDisplay.BackColor = System.Drawing.Color.Black;
            this.SegmentCountCDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SegmentCountCDisplay.ForeColor = System.Drawing.Color.White;
            this.SegmentCountCDisplay.Location = new System.Drawing.Point(146, 19);
            this.SegmentCountCDisplay.Name = "SegmentCountCDisplay";
            this.SegmentCountCDisplay.Size = new System.Drawing.Size(184, 23);
            this.SegmentCountCDisplay.TabIndex = 63;
            this.SegmentCountCDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupP1Signaling
            // 
            this.groupP1Signaling.Controls.Add(this.T2ProfileDisplay);
            this.groupP1Signaling.Controls.Add(this.lblT2Profile);
            this.groupP1Signaling.Controls.Add(this.lblSisoMiso);
            this.groupP1Signaling.Controls.Add(this.lblFftSize);
            this.groupP1Signaling.Controls.Add(this.FftSizeDisplay);
            this.groupP1Signaling.Controls.Add(this.SisoMisoDisplay);
            this.groupP1Signaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupP1Signaling.ForeColor = System.Drawing.Color.White;
            this.groupP1Signaling.Location = new System.Drawing.Point(7, 399);
            this.groupP1Signaling.Name = "groupP1Signaling";
            this.groupP1Signaling.Size = new System.Drawing.Size(367, 110);
            this.groupP1Signaling.TabIndex = 0;
            this.groupP1Signaling.TabStop = false;
            this.groupP1Signaling.Text = "P1 Signaling";
            this.groupP1Signaling.Visible = false;
            // 
            // T2ProfileDisplay
            // 
            this.T2ProfileDisplay.BackColor = System.Drawing.Color.Black;
            this.T2ProfileDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.T2ProfileDisplay.ForeColor = System.Drawing.Color.White;
            this.T2ProfileDisplay.Location = new System.Drawing.Point(137, 26);
            this.T2ProfileDisplay.Name = "T2ProfileDisplay";
            this.T2ProfileDisplay.Size = new System.Drawing.Size(130, 23);
            this.T2ProfileDisplay.TabIndex = 72;
            this.T2ProfileDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblT2Profile
            // 
            this.lblT2Profile.BackColor = System.Drawing.Color.Black;
            this.lblT2Profile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblT2Profile.ForeColor = System.Drawing.Color.White;
            this.lblT2Profile.Location = new System.Drawing.Point(10, 26);
            this.lblT2Profile.Name = "lblT2Profile";
            this.lblT2Profile.Size = new System.Drawing.Size(116, 23);
            this.lblT2Profile.TabIndex = 68;
            this.lblT2Profile.Text = "T2 Profile:";
            this.lblT2Profile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSisoMiso
            // 
            this.lblSisoMiso.BackColor = System.Drawing.Color.Black;
            this.lblSisoMiso.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSisoMiso.ForeColor = System.Drawing.Color.White;
            this.lblSisoMiso.Location = new System.Drawing.Point(10, 49);
            this.lblSisoMiso.Name = "lblSisoMiso";
            this.lblSisoMiso.Size = new System.Drawing.Size(116, 23);
            this.lblSisoMiso.TabIndex = 69;
            this.lblSisoMiso.Text = "SISO/MISO:";
            this.lblSisoMiso.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFftSize
            // 
            this.lblFftSize.BackColor = System.Drawing.Color.Black;
            this.lblFftSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFftSize.ForeColor = System.Drawing.Color.White;
            this.lblFftSize.Location = new System.Drawing.Point(10, 72);
            this.lblFftSize.Name = "lblFftSize";
            this.lblFftSize.Size = new System.Drawing.Size(116, 23);
            this.lblFftSize.TabIndex = 67;
            this.lblFftSize.Text = "FFT Size:";
            this.lblFftSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FftSizeDisplay
            // 
            this.FftSizeDisplay.BackColor = System.Drawing.Color.Black;
            this.FftSizeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FftSizeDisplay.ForeColor = System.Drawing.Color.White;
            this.FftSizeDisplay.Location = new System.Drawing.Point(137, 72);
            this.FftSizeDisplay.Name = "FftSizeDisplay";
            this.FftSizeDisplay.Size = new System.Drawing.Size(130, 23);
            this.FftSizeDisplay.TabIndex = 71;
            this.FftSizeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SisoMisoDisplay
            // 
            this.SisoMisoDisplay.BackColor = System.Drawing.Color.Black;
            this.SisoMisoDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SisoMisoDisplay.ForeColor = System.Drawing.Color.White;
            this.SisoMisoDisplay.Location = new System.Drawing.Point(137, 49);
            this.SisoMisoDisplay.Name = "SisoMisoDisplay";
            this.SisoMisoDisplay.Size = new System.Drawing.Size(130, 23);
            this.SisoMisoDisplay.TabIndex = 73;
            this.SisoMisoDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupOfdmStatus
            // 
            this.groupOfdmStatus.BackColor = System.Drawing.Color.Black;
            this.groupOfdmStatus.Controls.Add(this.TransmissionDisplay);
            this.groupOfdmStatus.Controls.Add(this.ConstellationDisplay);
            this.groupOfdmStatus.Controls.Add(this.lblTransmission);
            this.groupOfdmStatus.Controls.Add(this.lblHierarchy);
            this.groupOfdmStatus.Controls.Add(this.lblConstellation);
            this.groupOfdmStatus.Controls.Add(this.lblCodeRate);
            this.groupOfdmStatus.Controls.Add(this.HierarchyDisplay);
            this.groupOfdmStatus.Controls.Add(this.lblGuardInterval);
            this.groupOfdmStatus.Controls.Add(this.GuardIntervalDisplay);
            this.groupOfdmStatus.Controls.Add(this.CodeRateDisplay);
            this.groupOfdmStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupOfdmStatus.ForeColor = System.Drawing.Color.White;
            this.groupOfdmStatus.Location = new System.Drawing.Point(7, 55);
            this.groupOfdmStatus.Name = "groupOfdmStatus";
            this.groupOfdmStatus.Size = new System.Drawing.Size(367, 158);
            this.groupOfdmStatus.TabIndex = 69;
            this.groupOfdmStatus.TabStop = false;
            this.groupOfdmStatus.Text = "DVB-T Status";
            // 
            // TransmissionDisplay
            // 
            this.TransmissionDisplay.BackColor = System.Drawing.Color.Black;
            this.TransmissionDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TransmissionDisplay.ForeColor = System.Drawing.Color.White;
            this.TransmissionDisplay.Location = new System.Drawing.Point(143, 95);
            this.TransmissionDisplay.Name = "TransmissionDisplay";
            this.TransmissionDisplay.Size = new System.Drawing.Size(91, 23);
            this.TransmissionDisplay.TabIndex = 62;
            this.TransmissionDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ConstellationDisplay
            // 
            this.ConstellationDisplay.BackColor = System.Drawing.Color.Black;
            this.ConstellationDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConstellationDisplay.ForeColor = System.Drawing.Color.White;
            this.ConstellationDisplay.Location = new System.Drawing.Point(143, 26);
            this.ConstellationDisplay.Name = "ConstellationDisplay";
            this.ConstellationDisplay.Size = new System.Drawing.Size(91, 23);
            this.ConstellationDisplay.TabIndex = 64;
            this.ConstellationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTransmission
            // 
            this.lblTransmission.BackColor = System.Drawing.Color.Black;
            this.lblTransmission.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTransmission.ForeColor = System.Drawing.Color.White;
            this.lblTransmission.Location = new System.Drawing.Point(10, 95);
            this.lblTransmission.Name = "lblTransmission";
            this.lblTransmission.Size = new System.Drawing.Size(94, 23);
            this.lblTransmission.TabIndex = 51;
            this.lblTransmission.Text = "Transmission:";
            this.lblTransmission.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHierarchy
            // 
            this.lblHierarchy.BackColor = System.Drawing.Color.Black;
            this.lblHierarchy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHierarchy.ForeColor = System.Drawing.Color.White;
            this.lblHierarchy.Location = new System.Drawing.Point(10, 118);
            this.lblHierarchy.Name = "lblHierarchy";
            this.lblHierarchy.Size = new System.Drawing.Size(94, 23);
            this.lblHierarchy.TabIndex = 59;
            this.lblHierarchy.Text = "Hierarchy:";
            this.lblHierarchy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblConstellation
            // 
            this.lblConstellation.BackColor = System.Drawing.Color.Black;
            this.lblConstellation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConstellation.ForeColor = System.Drawing.Color.White;
            this.lblConstellation.Location = new System.Drawing.Point(10, 26);
            this.lblConstellation.Name = "lblConstellation";
            this.lblConstellation.Size = new System.Drawing.Size(94, 23);
            this.lblConstellation.TabIndex = 55;
            this.lblConstellation.Text = "Constellation:";
            this.lblConstellation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCodeRate
            // 
            this.lblCodeRate.BackColor = System.Drawing.Color.Black;
            this.lblCodeRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodeRate.ForeColor = System.Drawing.Color.White;
            this.lblCodeRate.Location = new System.Drawing.Point(10, 49);
            this.lblCodeRate.Name = "lblCodeRate";
            this.lblCodeRate.Size = new System.Drawing.Size(94, 23);
            this.lblCodeRate.TabIndex = 57;
            this.lblCodeRate.Text = "Code Rate:";
            this.lblCodeRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // HierarchyDisplay
            // 
            this.HierarchyDisplay.BackColor = System.Drawing.Color.Black;
            this.HierarchyDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HierarchyDisplay.ForeColor = System.Drawing.Color.White;
            this.HierarchyDisplay.Location = new System.Drawing.Point(143, 118);
            this.HierarchyDisplay.Name = "HierarchyDisplay";
            this.HierarchyDisplay.Size = new System.Drawing.Size(91, 23);
            this.HierarchyDisplay.TabIndex = 66;
            this.HierarchyDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblGuardInterval
            // 
            this.lblGuardInterval.BackColor = System.Drawing.Color.Black;
            this.lblGuardInterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGuardInterval.ForeColor = System.Drawing.Color.White;
            this.lblGuardInterval.Location = new System.Drawing.Point(10, 72);
            this.lblGuardInterval.Name = "lblGuardInterval";
            this.lblGuardInterval.Size = new System.Drawing.Size(94, 23);
            this.lblGuardInterval.TabIndex = 53;
            this.lblGuardInterval.Text = "Guard Interval:";
            this.lblGuardInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // GuardIntervalDisplay
            // 
            this.GuardIntervalDisplay.BackColor = System.Drawing.Color.Black;
            this.GuardIntervalDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GuardIntervalDisplay.ForeColor = System.Drawing.Color.White;
            this.GuardIntervalDisplay.Location = new System.Drawing.Point(143, 72);
            this.GuardIntervalDisplay.Name = "GuardIntervalDisplay";
            this.GuardIntervalDisplay.Size = new System.Drawing.Size(91, 23);
            this.GuardIntervalDisplay.TabIndex = 63;
            this.GuardIntervalDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CodeRateDisplay
            // 
            this.CodeRateDisplay.BackColor = System.Drawing.Color.Black;
            this.CodeRateDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CodeRateDisplay.ForeColor = System.Drawing.Color.White;
            this.CodeRateDisplay.Location = new System.Drawing.Point(143, 49);
            this.CodeRateDisplay.Name = "CodeRateDisplay";
            this.CodeRateDisplay.Size = new System.Drawing.Size(91, 23);
            this.CodeRateDisplay.TabIndex = 65;
            this.CodeRateDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupIsdbtStatus
            // 
            this.groupIsdbtStatus.BackColor = System.Drawing.Color.Black;
            this.groupIsdbtStatus.Controls.Add(this.IsdbtSystemModeDisplay);
            this.groupIsdbtStatus.Controls.Add(this.lblIsdbtSystemMode);
            this.groupIsdbtStatus.Controls.Add(this.lblIsdbtGuardInterval);
            this.groupIsdbtStatus.Controls.Add(this.IsdbtGuardIntervalDisplay);
            this.groupIsdbtStatus.Controls.Add(this.lblIsdbtSystemId);
            this.groupIsdbtStatus.Controls.Add(this.IsdbtSystemIdDisplay);
            this.groupIsdbtStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupIsdbtStatus.ForeColor = System.Drawing.Color.White;
            this.groupIsdbtStatus.Location = new System.Drawing.Point(7, 57);
            this.groupIsdbtStatus.Name = "groupIsdbtStatus";
            this.groupIsdbtStatus.Size = new System.Drawing.Size(367, 95);
            this.groupIsdbtStatus.TabIndex = 70;
            this.groupIsdbtStatus.TabStop = false;
            this.groupIsdbtStatus.Text = "ISDB-T Status";
            // 
            // IsdbtSystemModeDisplay
            // 
            this.IsdbtSystemModeDisplay.BackColor = System.Drawing.Color.Black;
            this.IsdbtSystemModeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IsdbtSystemModeDisplay.ForeColor = System.Drawing.Color.White;
            this.IsdbtSystemModeDisplay.Location = new System.Drawing.Point(143, 42);
            this.IsdbtSystemModeDisplay.Name = "IsdbtSystemModeDisplay";
            this.IsdbtSystemModeDisplay.Size = new System.Drawing.Size(91, 23);
            this.IsdbtSystemModeDisplay.TabIndex = 62;
            this.IsdbtSystemModeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblIsdbtSystemMode
            // 
            this.lblIsdbtSystemMode.BackColor = System.Drawing.Color.Black;
            this.lblIsdbtSystemMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIsdbtSystemMode.ForeColor = System.Drawing.Color.White;
            this.lblIsdbtSystemMode.Location = new System.Drawing.Point(10, 42);
            this.lblIsdbtSystemMode.Name = "lblIsdbtSystemMode";
            this.lblIsdbtSystemMode.Size = new System.Drawing.Size(94, 23);
            this.lblIsdbtSystemMode.TabIndex = 51;
            this.lblIsdbtSystemMode.Text = "System Mode:";
            this.lblIsdbtSystemMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblIsdbtGuardInterval
            // 
            this.lblIsdbtGuardInterval.BackColor = System.Drawing.Color.Black;
            this.lblIsdbtGuardInterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIsdbtGuardInterval.ForeColor = System.Drawing.Color.White;
            this.lblIsdbtGuardInterval.Location = new System.Drawing.Point(10, 65);
            this.lblIsdbtGuardInterval.Name = "lblIsdbtGuardInterval";
            this.lblIsdbtGuardInterval.Size = new System.Drawing.Size(94, 23);
            this.lblIsdbtGuardInterval.TabIndex = 59;
            this.lblIsdbtGuardInterval.Text = "Guard Interval:";
            this.lblIsdbtGuardInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IsdbtGuardIntervalDisplay
            // 
            this.IsdbtGuardIntervalDisplay.BackColor = System.Drawing.Color.Black;
            this.IsdbtGuardIntervalDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IsdbtGuardIntervalDisplay.ForeColor = System.Drawing.Color.White;
            this.IsdbtGuardIntervalDisplay.Location = new System.Drawing.Point(143, 65);
            this.IsdbtGuardIntervalDisplay.Name = "IsdbtGuardIntervalDisplay";
            this.IsdbtGuardIntervalDisplay.Size = new System.Drawing.Size(91, 23);
            this.IsdbtGuardIntervalDisplay.TabIndex = 66;
            this.IsdbtGuardIntervalDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblIsdbtSystemId
            // 
            this.lblIsdbtSystemId.BackColor = System.Drawing.Color.Black;
            this.lblIsdbtSystemId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIsdbtSystemId.ForeColor = System.Drawing.Color.White;
            this.lblIsdbtSystemId.Location = new System.Drawing.Point(10, 19);
            this.lblIsdbtSystemId.Name = "lblIsdbtSystemId";
            this.lblIsdbtSystemId.Size = new System.Drawing.Size(94, 23);
            this.lblIsdbtSystemId.TabIndex = 53;
            this.lblIsdbtSystemId.Text = "System ID:";
            this.lblIsdbtSystemId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IsdbtSystemIdDisplay
            // 
            this.IsdbtSystemIdDisplay.BackColor = System.Drawing.Color.Black;
            this.IsdbtSystemIdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.IsdbtSystemIdDisplay.ForeColor = System.Drawing.Color.White;
            this.IsdbtSystemIdDisplay.Location = new System.Drawing.Point(143, 19);
            this.IsdbtSystemIdDisplay.Name = "IsdbtSystemIdDisplay";
            this.IsdbtSystemIdDisplay.Size = new System.Drawing.Size(91, 23);
            this.IsdbtSystemIdDisplay.TabIndex = 63;
            this.IsdbtSystemIdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupL1PreSignaling
            // 
            this.groupL1PreSignaling.Controls.Add(this.T2VersionDisplay);
            this.groupL1PreSignaling.Controls.Add(this.lblT2Version);
            this.groupL1PreSignaling.Controls.Add(this.DataSymbolsDisplay);
            this.groupL1PreSignaling.Controls.Add(this.CellIdDisplay);
            this.groupL1PreSignaling.Controls.Add(this.PilotPatternDisplay);
            this.groupL1PreSignaling.Controls.Add(this.lblCellId);
            this.groupL1PreSignaling.Controls.Add(this.lblT2Frames);
            this.groupL1PreSignaling.Controls.Add(this.lblPilotPattern);
            this.groupL1PreSignaling.Controls.Add(this.lblDataSymbols);
            this.groupL1PreSignaling.Controls.Add(this.lblNetworkId);
            this.groupL1PreSignaling.Controls.Add(this.T2FramesDisplay);
            this.groupL1PreSignaling.Controls.Add(this.lblSystemId);
            this.groupL1PreSignaling.Controls.Add(this.SystemIdDisplay);
            this.groupL1PreSignaling.Controls.Add(this.NetworkIdDisplay);
            this.groupL1PreSignaling.Controls.Add(this.L1FecTypeDisplay);
            this.groupL1PreSignaling.Controls.Add(this.L1ModulationDisplay);
            this.groupL1PreSignaling.Controls.Add(this.BwExtendedDisplay);
            this.groupL1PreSignaling.Controls.Add(this.lblL1Modulation);
            this.groupL1PreSignaling.Controls.Add(this.lblL1CodeRate);
            this.groupL1PreSignaling.Controls.Add(this.lblBwExtended);
            this.groupL1PreSignaling.Controls.Add(this.lblFecType);
            this.groupL1PreSignaling.Controls.Add(this.lblL1GuardInterval);
            this.groupL1PreSignaling.Controls.Add(this.L1CodeRateDisplay);
            this.groupL1PreSignaling.Controls.Add(this.lblPapr);
            this.groupL1PreSignaling.Controls.Add(this.PaprDisplay);
            this.groupL1PreSignaling.Controls.Add(this.L1GuardIntervalDisplay);
            this.groupL1PreSignaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupL1PreSignaling.ForeColor = System.Drawing.Color.White;
            this.groupL1PreSignaling.Location = new System.Drawing.Point(7, 56);
            this.groupL1PreSignaling.Name = "groupL1PreSignaling";
            this.groupL1PreSignaling.Size = new System.Drawing.Size(367, 337);
            this.groupL1PreSignaling.TabIndex = 1;
            this.groupL1PreSignaling.TabStop = false;
            this.groupL1PreSignaling.Text = "L1 Pre-Signaling";
            this.groupL1PreSignaling.Visible = false;
            // 
            // T2VersionDisplay
            // 
            this.T2VersionDisplay.BackColor = System.Drawing.Color.Black;
            this.T2VersionDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.T2VersionDisplay.ForeColor = System.Drawing.Color.White;
            this.T2VersionDisplay.Location = new System.Drawing.Point(137, 302);
            this.T2VersionDisplay.Name = "T2VersionDisplay";
            this.T2VersionDisplay.Size = new System.Drawing.Size(204, 23);
            this.T2VersionDisplay.TabIndex = 93;
            this.T2VersionDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblT2Version
            // 
            this.lblT2Version.BackColor = System.Drawing.Color.Black;
            this.lblT2Version.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblT2Version.ForeColor = System.Drawing.Color.White;
            this.lblT2Version.Location = new System.Drawing.Point(14, 302);
            this.lblT2Version.Name = "lblT2Version";
            this.lblT2Version.Size = new System.Drawing.Size(103, 23);
            this.lblT2Version.TabIndex = 92;
            this.lblT2Version.Text = "T2 Version:";
            this.lblT2Version.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DataSymbolsDisplay
            // 
            this.DataSymbolsDisplay.BackColor = System.Drawing.Color.Black;
            this.DataSymbolsDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DataSymbolsDisplay.ForeColor = System.Drawing.Color.White;
            this.DataSymbolsDisplay.Location = new System.Drawing.Point(137, 279);
            this.DataSymbolsDisplay.Name = "DataSymbolsDisplay";
            this.DataSymbolsDisplay.Size = new System.Drawing.Size(204, 23);
            this.DataSymbolsDisplay.TabIndex = 91;
            this.DataSymbolsDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CellIdDisplay
            // 
            this.CellIdDisplay.BackColor = System.Drawing.Color.Black;
            this.CellIdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CellIdDisplay.ForeColor = System.Drawing.Color.White;
            this.CellIdDisplay.Location = new System.Drawing.Point(137, 233);
            this.CellIdDisplay.Name = "CellIdDisplay";
            this.CellIdDisplay.Size = new System.Drawing.Size(204, 23);
            this.CellIdDisplay.TabIndex = 86;
            this.CellIdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PilotPatternDisplay
            // 
            this.PilotPatternDisplay.BackColor = System.Drawing.Color.Black;
            this.PilotPatternDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PilotPatternDisplay.ForeColor = System.Drawing.Color.White;
            this.PilotPatternDisplay.Location = new System.Drawing.Point(137, 164);
            this.PilotPatternDisplay.Name = "PilotPatternDisplay";
            this.PilotPatternDisplay.Size = new System.Drawing.Size(204, 23);
            this.PilotPatternDisplay.TabIndex = 88;
            this.PilotPatternDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCellId
            // 
            this.lblCellId.BackColor = System.Drawing.Color.Black;
            this.lblCellId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCellId.ForeColor = System.Drawing.Color.White;
            this.lblCellId.Location = new System.Drawing.Point(14, 233);
            this.lblCellId.Name = "lblCellId";
            this.lblCellId.Size = new System.Drawing.Size(103, 23);
            this.lblCellId.TabIndex = 80;
            this.lblCellId.Text = "Cell ID:";
            this.lblCellId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblT2Frames
            // 
            this.lblT2Frames.BackColor = System.Drawing.Color.Black;
            this.lblT2Frames.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblT2Frames.ForeColor = System.Drawing.Color.White;
            this.lblT2Frames.Location = new System.Drawing.Point(14, 256);
            this.lblT2Frames.Name = "lblT2Frames";
            this.lblT2Frames.Size = new System.Drawing.Size(103, 23);
            this.lblT2Frames.TabIndex = 84;
            this.lblT2Frames.Text = "T2 Frames:";
            this.lblT2Frames.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPilotPattern
            // 
            this.lblPilotPattern.BackColor = System.Drawing.Color.Black;
            this.lblPilotPattern.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPilotPattern.ForeColor = System.Drawing.Color.White;
            this.lblPilotPattern.Location = new System.Drawing.Point(14, 164);
            this.lblPilotPattern.Name = "lblPilotPattern";
            this.lblPilotPattern.Size = new System.Drawing.Size(103, 23);
            this.lblPilotPattern.TabIndex = 82;
            this.lblPilotPattern.Text = "Pilot Pattern:";
            this.lblPilotPattern.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDataSymbols
            // 
            this.lblDataSymbols.BackColor = System.Drawing.Color.Black;
            this.lblDataSymbols.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDataSymbols.ForeColor = System.Drawing.Color.White;
            this.lblDataSymbols.Location = new System.Drawing.Point(14, 279);
            this.lblDataSymbols.Name = "lblDataSymbols";
            this.lblDataSymbols.Size = new System.Drawing.Size(103, 23);
            this.lblDataSymbols.TabIndex = 85;
            this.lblDataSymbols.Text = "Data Symbols:";
            this.lblDataSymbols.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNetworkId
            // 
            this.lblNetworkId.BackColor = System.Drawing.Color.Black;
            this.lblNetworkId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNetworkId.ForeColor = System.Drawing.Color.White;
            this.lblNetworkId.Location = new System.Drawing.Point(14, 187);
            this.lblNetworkId.Name = "lblNetworkId";
            this.lblNetworkId.Size = new System.Drawing.Size(103, 23);
            this.lblNetworkId.TabIndex = 83;
            this.lblNetworkId.Text = "Network ID:";
            this.lblNetworkId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // T2FramesDisplay
            // 
            this.T2FramesDisplay.BackColor = System.Drawing.Color.Black;
            this.T2FramesDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.T2FramesDisplay.ForeColor = System.Drawing.Color.White;
            this.T2FramesDisplay.Location = new System.Drawing.Point(137, 256);
            this.T2FramesDisplay.Name = "T2FramesDisplay";
            this.T2FramesDisplay.Size = new System.Drawing.Size(204, 23);
            this.T2FramesDisplay.TabIndex = 90;
            this.T2FramesDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSystemId
            // 
            this.lblSystemId.BackColor = System.Drawing.Color.Black;
            this.lblSystemId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSystemId.ForeColor = System.Drawing.Color.White;
            this.lblSystemId.Location = new System.Drawing.Point(14, 210);
            this.lblSystemId.Name = "lblSystemId";
            this.lblSystemId.Size = new System.Drawing.Size(103, 23);
            this.lblSystemId.TabIndex = 81;
            this.lblSystemId.Text = "System ID:";
            this.lblSystemId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SystemIdDisplay
            // 
            this.SystemIdDisplay.BackColor = System.Drawing.Color.Black;
            this.SystemIdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SystemIdDisplay.ForeColor = System.Drawing.Color.White;
            this.SystemIdDisplay.Location = new System.Drawing.Point(137, 210);
            this.SystemIdDisplay.Name = "SystemIdDisplay";
            this.SystemIdDisplay.Size = new System.Drawing.Size(204, 23);
            this.SystemIdDisplay.TabIndex = 87;
            this.SystemIdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NetworkIdDisplay
            // 
            this.NetworkIdDisplay.BackColor = System.Drawing.Color.Black;
            this.NetworkIdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NetworkIdDisplay.ForeColor = System.Drawing.Color.White;
            this.NetworkIdDisplay.Location = new System.Drawing.Point(137, 187);
            this.NetworkIdDisplay.Name = "NetworkIdDisplay";
            this.NetworkIdDisplay.Size = new System.Drawing.Size(204, 23);
            this.NetworkIdDisplay.TabIndex = 89;
            this.NetworkIdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L1FecTypeDisplay
            // 
            this.L1FecTypeDisplay.BackColor = System.Drawing.Color.Black;
            this.L1FecTypeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1FecTypeDisplay.ForeColor = System.Drawing.Color.White;
            this.L1FecTypeDisplay.Location = new System.Drawing.Point(137, 141);
            this.L1FecTypeDisplay.Name = "L1FecTypeDisplay";
            this.L1FecTypeDisplay.Size = new System.Drawing.Size(204, 23);
            this.L1FecTypeDisplay.TabIndex = 79;
            this.L1FecTypeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L1ModulationDisplay
            // 
            this.L1ModulationDisplay.BackColor = System.Drawing.Color.Black;
            this.L1ModulationDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1ModulationDisplay.ForeColor = System.Drawing.Color.White;
            this.L1ModulationDisplay.Location = new System.Drawing.Point(137, 95);
            this.L1ModulationDisplay.Name = "L1ModulationDisplay";
            this.L1ModulationDisplay.Size = new System.Drawing.Size(204, 23);
            this.L1ModulationDisplay.TabIndex = 74;
            this.L1ModulationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BwExtendedDisplay
            // 
            this.BwExtendedDisplay.BackColor = System.Drawing.Color.Black;
            this.BwExtendedDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BwExtendedDisplay.ForeColor = System.Drawing.Color.White;
            this.BwExtendedDisplay.Location = new System.Drawing.Point(137, 26);
            this.BwExtendedDisplay.Name = "BwExtendedDisplay";
            this.BwExtendedDisplay.Size = new System.Drawing.Size(204, 23);
            this.BwExtendedDisplay.TabIndex = 76;
            this.BwExtendedDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblL1Modulation
            // 
            this.lblL1Modulation.BackColor = System.Drawing.Color.Black;
            this.lblL1Modulation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblL1Modulation.ForeColor = System.Drawing.Color.White;
            this.lblL1Modulation.Location = new System.Drawing.Point(14, 95);
            this.lblL1Modulation.Name = "lblL1Modulation";
            this.lblL1Modulation.Size = new System.Drawing.Size(103, 23);
            this.lblL1Modulation.TabIndex = 68;
            this.lblL1Modulation.Text = "L1 Modulation:";
            this.lblL1Modulation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblL1CodeRate
            // 
            this.lblL1CodeRate.BackColor = System.Drawing.Color.Black;
            this.lblL1CodeRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblL1CodeRate.ForeColor = System.Drawing.Color.White;
            this.lblL1CodeRate.Location = new System.Drawing.Point(14, 118);
            this.lblL1CodeRate.Name = "lblL1CodeRate";
            this.lblL1CodeRate.Size = new System.Drawing.Size(103, 23);
            this.lblL1CodeRate.TabIndex = 72;
            this.lblL1CodeRate.Text = "L1 Code Rate:";
            this.lblL1CodeRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBwExtended
            // 
            this.lblBwExtended.BackColor = System.Drawing.Color.Black;
            this.lblBwExtended.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBwExtended.ForeColor = System.Drawing.Color.White;
            this.lblBwExtended.Location = new System.Drawing.Point(14, 26);
            this.lblBwExtended.Name = "lblBwExtended";
            this.lblBwExtended.Size = new System.Drawing.Size(103, 23);
            this.lblBwExtended.TabIndex = 70;
            this.lblBwExtended.Text = "BW Extended:";
            this.lblBwExtended.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFecType
            // 
            this.lblFecType.BackColor = System.Drawing.Color.Black;
            this.lblFecType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFecType.ForeColor = System.Drawing.Color.White;
            this.lblFecType.Location = new System.Drawing.Point(14, 141);
            this.lblFecType.Name = "lblFecType";
            this.lblFecType.Size = new System.Drawing.Size(103, 23);
            this.lblFecType.TabIndex = 73;
            this.lblFecType.Text = "L1 FEC Type:";
            this.lblFecType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblL1GuardInterval
            // 
            this.lblL1GuardInterval.BackColor = System.Drawing.Color.Black;
            this.lblL1GuardInterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblL1GuardInterval.ForeColor = System.Drawing.Color.White;
            this.lblL1GuardInterval.Location = new System.Drawing.Point(14, 49);
            this.lblL1GuardInterval.Name = "lblL1GuardInterval";
            this.lblL1GuardInterval.Size = new System.Drawing.Size(103, 23);
            this.lblL1GuardInterval.TabIndex = 71;
            this.lblL1GuardInterval.Text = "Guard Interval:";
            this.lblL1GuardInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L1CodeRateDisplay
            // 
            this.L1CodeRateDisplay.BackColor = System.Drawing.Color.Black;
            this.L1CodeRateDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1CodeRateDisplay.ForeColor = System.Drawing.Color.White;
            this.L1CodeRateDisplay.Location = new System.Drawing.Point(137, 118);
            this.L1CodeRateDisplay.Name = "L1CodeRateDisplay";
            this.L1CodeRateDisplay.Size = new System.Drawing.Size(204, 23);
            this.L1CodeRateDisplay.TabIndex = 78;
            this.L1CodeRateDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPapr
            // 
            this.lblPapr.BackColor = System.Drawing.Color.Black;
            this.lblPapr.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPapr.ForeColor = System.Drawing.Color.White;
            this.lblPapr.Location = new System.Drawing.Point(14, 72);
            this.lblPapr.Name = "lblPapr";
            this.lblPapr.Size = new System.Drawing.Size(103, 23);
            this.lblPapr.TabIndex = 69;
            this.lblPapr.Text = "PAPR:";
            this.lblPapr.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PaprDisplay
            // 
            this.PaprDisplay.BackColor = System.Drawing.Color.Black;
            this.PaprDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PaprDisplay.ForeColor = System.Drawing.Color.White;
            this.PaprDisplay.Location = new System.Drawing.Point(137, 72);
            this.PaprDisplay.Name = "PaprDisplay";
            this.PaprDisplay.Size = new System.Drawing.Size(204, 23);
            this.PaprDisplay.TabIndex = 75;
            this.PaprDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // L1GuardIntervalDisplay
            // 
            this.L1GuardIntervalDisplay.BackColor = System.Drawing.Color.Black;
            this.L1GuardIntervalDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1GuardIntervalDisplay.ForeColor = System.Drawing.Color.White;
            this.L1GuardIntervalDisplay.Location = new System.Drawing.Point(137, 49);
            this.L1GuardIntervalDisplay.Name = "L1GuardIntervalDisplay";
            this.L1GuardIntervalDisplay.Size = new System.Drawing.Size(204, 23);
            this.L1GuardIntervalDisplay.TabIndex = 77;
            this.L1GuardIntervalDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupGeneralStatus
            // 
            this.groupGeneralStatus.BackColor = System.Drawing.Color.Black;
            this.groupGeneralStatus.Controls.Add(this.lblSpectrumInversion);
            this.groupGeneralStatus.Controls.Add(this.SpectrumInversionDisplay);
            this.groupGeneralStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupGeneralStatus.ForeColor = System.Drawing.Color.White;
            this.groupGeneralStatus.Location = new System.Drawing.Point(7, 4);
            this.groupGeneralStatus.Name = "groupGeneralStatus";
            this.groupGeneralStatus.Size = new System.Drawing.Size(367, 49);
            this.groupGeneralStatus.TabIndex = 70;
            this.groupGeneralStatus.TabStop = false;
            this.groupGeneralStatus.Text = "General Status";
            // 
            // lblSpectrumInversion
            // 
            this.lblSpectrumInversion.BackColor = System.Drawing.Color.Black;
            this.lblSpectrumInversion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSpectrumInversion.ForeColor = System.Drawing.Color.White;
            this.lblSpectrumInversion.Location = new System.Drawing.Point(10, 18);
            this.lblSpectrumInversion.Name = "lblSpectrumInversion";
            this.lblSpectrumInversion.Size = new System.Drawing.Size(127, 23);
            this.lblSpectrumInversion.TabIndex = 68;
            this.lblSpectrumInversion.Text = "Spectrum Inversion:";
            this.lblSpectrumInversion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SpectrumInversionDisplay
            // 
            this.SpectrumInversionDisplay.BackColor = System.Drawing.Color.Black;
            this.SpectrumInversionDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SpectrumInversionDisplay.ForeColor = System.Drawing.Color.White;
            this.SpectrumInversionDisplay.Location = new System.Drawing.Point(143, 18);
            this.SpectrumInversionDisplay.Name = "SpectrumInversionDisplay";
            this.SpectrumInversionDisplay.Size = new System.Drawing.Size(91, 23);
            this.SpectrumInversionDisplay.TabIndex = 69;
            this.SpectrumInversionDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupDvbCStatus
            // 
            this.groupDvbCStatus.BackColor = System.Drawing.Color.Black;
            this.groupDvbCStatus.Controls.Add(this.DvbCConstellationDisplay);
            this.groupDvbCStatus.Controls.Add(this.lblDvbCConstellation);
            this.groupDvbCStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupDvbCStatus.ForeColor = System.Drawing.Color.White;
            this.groupDvbCStatus.Location = new System.Drawing.Point(7, 55);
            this.groupDvbCStatus.Name = "groupDvbCStatus";
            this.groupDvbCStatus.Size = new System.Drawing.Size(367, 66);
            this.groupDvbCStatus.TabIndex = 70;
            this.groupDvbCStatus.TabStop = false;
            this.groupDvbCStatus.Text = "DVB-C Status";
            // 
            // DvbCConstellationDisplay
            // 
            this.DvbCConstellationDisplay.BackColor = System.Drawing.Color.Black;
            this.DvbCConstellationDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.DvbCConstellationDisplay.ForeColor = System.Drawing.Color.White;
            this.DvbCConstellationDisplay.Location = new System.Drawing.Point(143, 26);
            this.DvbCConstellationDisplay.Name = "DvbCConstellationDisplay";
            this.DvbCConstellationDisplay.Size = new System.Drawing.Size(91, 23);
            this.DvbCConstellationDisplay.TabIndex = 64;
            this.DvbCConstellationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDvbCConstellation
            // 
            this.lblDvbCConstellation.BackColor = System.Drawing.Color.Black;
            this.lblDvbCConstellation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDvbCConstellation.ForeColor = System.Drawing.Color.White;
            this.lblDvbCConstellation.Location = new System.Drawing.Point(10, 26);
            this.lblDvbCConstellation.Name = "lblDvbCConstellation";
            this.lblDvbCConstellation.Size = new System.Drawing.Size(94, 23);
            this.lblDvbCConstellation.TabIndex = 55;
            this.lblDvbCConstellation.Text = "Constellation:";
            this.lblDvbCConstellation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupLayerAStatus
            // 
            this.groupLayerAStatus.BackColor = System.Drawing.Color.Black;
            this.groupLayerAStatus.Controls.Add(this.PacketErrorRateADisplay);
            this.groupLayerAStatus.Controls.Add(this.lblPacketErrorRateA);
            this.groupLayerAStatus.Controls.Add(this.lblPreRsBerA);
            this.groupLayerAStatus.Controls.Add(this.PreRSBerADisplay);
            this.groupLayerAStatus.Controls.Add(this.lblInterLeaveLengthA);
            this.groupLayerAStatus.Controls.Add(this.InterLeaveLengthADisplay);
            this.groupLayerAStatus.Controls.Add(this.ModulationSchemeADisplay);
            this.groupLayerAStatus.Controls.Add(this.lblModulationSchemeA);
            this.groupLayerAStatus.Controls.Add(this.lblCodeRateA);
            this.groupLayerAStatus.Controls.Add(this.CodeRateADisplay);
            this.groupLayerAStatus.Controls.Add(this.lblSegmentCountA);
            this.groupLayerAStatus.Controls.Add(this.SegmentCountADisplay);
            this.groupLayerAStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupLayerAStatus.ForeColor = System.Drawing.Color.White;
            this.groupLayerAStatus.Location = new System.Drawing.Point(380, 4);
            this.groupLayerAStatus.Name = "groupLayerAStatus";
            this.groupLayerAStatus.Size = new System.Drawing.Size(367, 164);
            this.groupLayerAStatus.TabIndex = 71;
            this.groupLayerAStatus.TabStop = false;
            this.groupLayerAStatus.Text = "Layer A Status";
            // 
            // PacketErrorRateADisplay
            // 
            this.PacketErrorRateADisplay.BackColor = System.Drawing.Color.Black;
            this.PacketErrorRateADisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PacketErrorRateADisplay.ForeColor = System.Drawing.Color.White;
            this.PacketErrorRateADisplay.Location = new System.Drawing.Point(146, 111);
            this.PacketErrorRateADisplay.Name = "PacketErrorRateADisplay";
            this.PacketErrorRateADisplay.Size = new System.Drawing.Size(184, 23);
            this.PacketErrorRateADisplay.TabIndex = 70;
            this.PacketErrorRateADisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPacketErrorRateA
            // 
            this.lblPacketErrorRateA.BackColor = System.Drawing.Color.Black;
            this.lblPacketErrorRateA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPacketErrorRateA.ForeColor = System.Drawing.Color.White;
            this.lblPacketErrorRateA.Location = new System.Drawing.Point(10, 111);
            this.lblPacketErrorRateA.Name = "lblPacketErrorRateA";
            this.lblPacketErrorRateA.Size = new System.Drawing.Size(127, 23);
            this.lblPacketErrorRateA.TabIndex = 67;
            this.lblPacketErrorRateA.Text = "Packet Error Ratio:";
            this.lblPacketErrorRateA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPreRsBerA
            // 
            this.lblPreRsBerA.BackColor = System.Drawing.Color.Black;
            this.lblPreRsBerA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPreRsBerA.ForeColor = System.Drawing.Color.White;
            this.lblPreRsBerA.Location = new System.Drawing.Point(10, 134);
            this.lblPreRsBerA.Name = "lblPreRsBerA";
            this.lblPreRsBerA.Size = new System.Drawing.Size(134, 23);
            this.lblPreRsBerA.TabIndex = 69;
            this.lblPreRsBerA.Text = "Pre-RS BER:";
            this.lblPreRsBerA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PreRSBerADisplay
            // 
            this.PreRSBerADisplay.BackColor = System.Drawing.Color.Black;
            this.PreRSBerADisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PreRSBerADisplay.ForeColor = System.Drawing.Color.White;
            this.PreRSBerADisplay.Location = new System.Drawing.Point(146, 134);
            this.PreRSBerADisplay.Name = "PreRSBerADisplay";
            this.PreRSBerADisplay.Size = new System.Drawing.Size(184, 23);
            this.PreRSBerADisplay.TabIndex = 72;
            this.PreRSBerADisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInterLeaveLengthA
            // 
            this.lblInterLeaveLengthA.BackColor = System.Drawing.Color.Black;
            this.lblInterLeaveLengthA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInterLeaveLengthA.ForeColor = System.Drawing.Color.White;
            this.lblInterLeaveLengthA.Location = new System.Drawing.Point(10, 88);
            this.lblInterLeaveLengthA.Name = "lblInterLeaveLengthA";
            this.lblInterLeaveLengthA.Size = new System.Drawing.Size(127, 23);
            this.lblInterLeaveLengthA.TabIndex = 68;
            this.lblInterLeaveLengthA.Text = "InterLeave Length:";
            this.lblInterLeaveLengthA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InterLeaveLengthADisplay
            // 
            this.InterLeaveLengthADisplay.BackColor = System.Drawing.Color.Black;
            this.InterLeaveLengthADisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InterLeaveLengthADisplay.ForeColor = System.Drawing.Color.White;
            this.InterLeaveLengthADisplay.Location = new System.Drawing.Point(146, 88);
            this.InterLeaveLengthADisplay.Name = "InterLeaveLengthADisplay";
            this.InterLeaveLengthADisplay.Size = new System.Drawing.Size(184, 23);
            this.InterLeaveLengthADisplay.TabIndex = 71;
            this.InterLeaveLengthADisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ModulationSchemeADisplay
            // 
            this.ModulationSchemeADisplay.BackColor = System.Drawing.Color.Black;
            this.ModulationSchemeADisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ModulationSchemeADisplay.ForeColor = System.Drawing.Color.White;
            this.ModulationSchemeADisplay.Location = new System.Drawing.Point(146, 42);
            this.ModulationSchemeADisplay.Name = "ModulationSchemeADisplay";
            this.ModulationSchemeADisplay.Size = new System.Drawing.Size(184, 23);
            this.ModulationSchemeADisplay.TabIndex = 62;
            this.ModulationSchemeADisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModulationSchemeA
            // 
            this.lblModulationSchemeA.BackColor = System.Drawing.Color.Black;
            this.lblModulationSchemeA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModulationSchemeA.ForeColor = System.Drawing.Color.White;
            this.lblModulationSchemeA.Location = new System.Drawing.Point(10, 42);
            this.lblModulationSchemeA.Name = "lblModulationSchemeA";
            this.lblModulationSchemeA.Size = new System.Drawing.Size(134, 23);
            this.lblModulationSchemeA.TabIndex = 51;
            this.lblModulationSchemeA.Text = "Modulation Scheme:";
            this.lblModulationSchemeA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCodeRateA
            // 
            this.lblCodeRateA.BackColor = System.Drawing.Color.Black;
            this.lblCodeRateA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodeRateA.ForeColor = System.Drawing.Color.White;
            this.lblCodeRateA.Location = new System.Drawing.Point(10, 65);
            this.lblCodeRateA.Name = "lblCodeRateA";
            this.lblCodeRateA.Size = new System.Drawing.Size(107, 23);
            this.lblCodeRateA.TabIndex = 59;
            this.lblCodeRateA.Text = "Code Rate:";
            this.lblCodeRateA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CodeRateADisplay
            // 
            this.CodeRateADisplay.BackColor = System.Drawing.Color.Black;
            this.CodeRateADisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CodeRateADisplay.ForeColor = System.Drawing.Color.White;
            this.CodeRateADisplay.Location = new System.Drawing.Point(146, 65);
            this.CodeRateADisplay.Name = "CodeRateADisplay";
            this.CodeRateADisplay.Size = new System.Drawing.Size(184, 23);
            this.CodeRateADisplay.TabIndex = 66;
            this.CodeRateADisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSegmentCountA
            // 
            this.lblSegmentCountA.BackColor = System.Drawing.Color.Black;
            this.lblSegmentCountA.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSegmentCountA.ForeColor = System.Drawing.Color.White;
            this.lblSegmentCountA.Location = new System.Drawing.Point(10, 19);
            this.lblSegmentCountA.Name = "lblSegmentCountA";
            this.lblSegmentCountA.Size = new System.Drawing.Size(107, 23);
            this.lblSegmentCountA.TabIndex = 53;
            this.lblSegmentCountA.Text = "Segment Count:";
            this.lblSegmentCountA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SegmentCountADisplay
            // 
            this.SegmentCountADisplay.BackColor = System.Drawing.Color.Black;
            this.SegmentCountADisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SegmentCountADisplay.ForeColor = System.Drawing.Color.White;
            this.SegmentCountADisplay.Location = new System.Drawing.Point(146, 19);
            this.SegmentCountADisplay.Name = "SegmentCountADisplay";
            this.SegmentCountADisplay.Size = new System.Drawing.Size(184, 23);
            this.SegmentCountADisplay.TabIndex = 63;
            this.SegmentCountADisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpTypeDisplay
            // 
            this.PlpTypeDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpTypeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpTypeDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpTypeDisplay.Location = new System.Drawing.Point(176, 72);
            this.PlpTypeDisplay.Name = "PlpTypeDisplay";
            this.PlpTypeDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpTypeDisplay.TabIndex = 103;
            this.PlpTypeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpGroupIdDisplay
            // 
            this.PlpGroupIdDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpGroupIdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpGroupIdDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpGroupIdDisplay.Location = new System.Drawing.Point(176, 95);
            this.PlpGroupIdDisplay.Name = "PlpGroupIdDisplay";
            this.PlpGroupIdDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpGroupIdDisplay.TabIndex = 101;
            this.PlpGroupIdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpGroupId
            // 
            this.lblPlpGroupId.BackColor = System.Drawing.Color.Black;
            this.lblPlpGroupId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpGroupId.ForeColor = System.Drawing.Color.White;
            this.lblPlpGroupId.Location = new System.Drawing.Point(6, 95);
            this.lblPlpGroupId.Name = "lblPlpGroupId";
            this.lblPlpGroupId.Size = new System.Drawing.Size(164, 23);
            this.lblPlpGroupId.TabIndex = 95;
            this.lblPlpGroupId.Text = "PLP Group ID:";
            this.lblPlpGroupId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpCodeRateDisplay
            // 
            this.PlpCodeRateDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpCodeRateDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpCodeRateDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpCodeRateDisplay.Location = new System.Drawing.Point(176, 141);
            this.PlpCodeRateDisplay.Name = "PlpCodeRateDisplay";
            this.PlpCodeRateDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpCodeRateDisplay.TabIndex = 104;
            this.PlpCodeRateDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpType
            // 
            this.lblPlpType.BackColor = System.Drawing.Color.Black;
            this.lblPlpType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpType.ForeColor = System.Drawing.Color.White;
            this.lblPlpType.Location = new System.Drawing.Point(6, 72);
            this.lblPlpType.Name = "lblPlpType";
            this.lblPlpType.Size = new System.Drawing.Size(164, 23);
            this.lblPlpType.TabIndex = 97;
            this.lblPlpType.Text = "PLP Type:";
            this.lblPlpType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpFecType
            // 
            this.lblPlpFecType.BackColor = System.Drawing.Color.Black;
            this.lblPlpFecType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpFecType.ForeColor = System.Drawing.Color.White;
            this.lblPlpFecType.Location = new System.Drawing.Point(6, 164);
            this.lblPlpFecType.Name = "lblPlpFecType";
            this.lblPlpFecType.Size = new System.Drawing.Size(164, 23);
            this.lblPlpFecType.TabIndex = 99;
            this.lblPlpFecType.Text = "PLP FEC Type:";
            this.lblPlpFecType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpId
            // 
            this.lblPlpId.BackColor = System.Drawing.Color.Black;
            this.lblPlpId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpId.ForeColor = System.Drawing.Color.White;
            this.lblPlpId.Location = new System.Drawing.Point(6, 49);
            this.lblPlpId.Name = "lblPlpId";
            this.lblPlpId.Size = new System.Drawing.Size(164, 23);
            this.lblPlpId.TabIndex = 96;
            this.lblPlpId.Text = "PLP ID:";
            this.lblPlpId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpCodeRate
            // 
            this.lblPlpCodeRate.BackColor = System.Drawing.Color.Black;
            this.lblPlpCodeRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpCodeRate.ForeColor = System.Drawing.Color.White;
            this.lblPlpCodeRate.Location = new System.Drawing.Point(6, 141);
            this.lblPlpCodeRate.Name = "lblPlpCodeRate";
            this.lblPlpCodeRate.Size = new System.Drawing.Size(164, 23);
            this.lblPlpCodeRate.TabIndex = 98;
            this.lblPlpCodeRate.Text = "PLP Code Rate:";
            this.lblPlpCodeRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpModulation
            // 
            this.lblPlpModulation.BackColor = System.Drawing.Color.Black;
            this.lblPlpModulation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpModulation.ForeColor = System.Drawing.Color.White;
            this.lblPlpModulation.Location = new System.Drawing.Point(6, 118);
            this.lblPlpModulation.Name = "lblPlpModulation";
            this.lblPlpModulation.Size = new System.Drawing.Size(164, 23);
            this.lblPlpModulation.TabIndex = 94;
            this.lblPlpModulation.Text = "PLP Modulation:";
            this.lblPlpModulation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpIdDisplay
            // 
            this.PlpIdDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpIdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpIdDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpIdDisplay.Location = new System.Drawing.Point(176, 49);
            this.PlpIdDisplay.Name = "PlpIdDisplay";
            this.PlpIdDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpIdDisplay.TabIndex = 102;
            this.PlpIdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpModulationDisplay
            // 
            this.PlpModulationDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpModulationDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpModulationDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpModulationDisplay.Location = new System.Drawing.Point(176, 118);
            this.PlpModulationDisplay.Name = "PlpModulationDisplay";
            this.PlpModulationDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpModulationDisplay.TabIndex = 100;
            this.PlpModulationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpFecTypeDisplay
            // 
            this.PlpFecTypeDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpFecTypeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpFecTypeDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpFecTypeDisplay.Location = new System.Drawing.Point(176, 164);
            this.PlpFecTypeDisplay.Name = "PlpFecTypeDisplay";
            this.PlpFecTypeDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpFecTypeDisplay.TabIndex = 105;
            this.PlpFecTypeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpFrameIntervalDisplay
            // 
            this.PlpFrameIntervalDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpFrameIntervalDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpFrameIntervalDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpFrameIntervalDisplay.Location = new System.Drawing.Point(176, 233);
            this.PlpFrameIntervalDisplay.Name = "PlpFrameIntervalDisplay";
            this.PlpFrameIntervalDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpFrameIntervalDisplay.TabIndex = 115;
            this.PlpFrameIntervalDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TimeInterleaverLengthDisplay
            // 
            this.TimeInterleaverLengthDisplay.BackColor = System.Drawing.Color.Black;
            this.TimeInterleaverLengthDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TimeInterleaverLengthDisplay.ForeColor = System.Drawing.Color.White;
            this.TimeInterleaverLengthDisplay.Location = new System.Drawing.Point(176, 256);
            this.TimeInterleaverLengthDisplay.Name = "TimeInterleaverLengthDisplay";
            this.TimeInterleaverLengthDisplay.Size = new System.Drawing.Size(179, 23);
            this.TimeInterleaverLengthDisplay.TabIndex = 113;
            this.TimeInterleaverLengthDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTimeInterleaverLength
            // 
            this.lblTimeInterleaverLength.BackColor = System.Drawing.Color.Black;
            this.lblTimeInterleaverLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeInterleaverLength.ForeColor = System.Drawing.Color.White;
            this.lblTimeInterleaverLength.Location = new System.Drawing.Point(6, 256);
            this.lblTimeInterleaverLength.Name = "lblTimeInterleaverLength";
            this.lblTimeInterleaverLength.Size = new System.Drawing.Size(164, 23);
            this.lblTimeInterleaverLength.TabIndex = 107;
            this.lblTimeInterleaverLength.Text = "Time Interleaver Length:";
            this.lblTimeInterleaverLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InbandASignalingDisplay
            // 
            this.InbandASignalingDisplay.BackColor = System.Drawing.Color.Black;
            this.InbandASignalingDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InbandASignalingDisplay.ForeColor = System.Drawing.Color.White;
            this.InbandASignalingDisplay.Location = new System.Drawing.Point(176, 302);
            this.InbandASignalingDisplay.Name = "InbandASignalingDisplay";
            this.InbandASignalingDisplay.Size = new System.Drawing.Size(179, 23);
            this.InbandASignalingDisplay.TabIndex = 116;
            this.InbandASignalingDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpFrameInterval
            // 
            this.lblPlpFrameInterval.BackColor = System.Drawing.Color.Black;
            this.lblPlpFrameInterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpFrameInterval.ForeColor = System.Drawing.Color.White;
            this.lblPlpFrameInterval.Location = new System.Drawing.Point(6, 233);
            this.lblPlpFrameInterval.Name = "lblPlpFrameInterval";
            this.lblPlpFrameInterval.Size = new System.Drawing.Size(164, 23);
            this.lblPlpFrameInterval.TabIndex = 109;
            this.lblPlpFrameInterval.Text = "PLP Frame Interval:";
            this.lblPlpFrameInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInbandBSignaling
            // 
            this.lblInbandBSignaling.BackColor = System.Drawing.Color.Black;
            this.lblInbandBSignaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInbandBSignaling.ForeColor = System.Drawing.Color.White;
            this.lblInbandBSignaling.Location = new System.Drawing.Point(6, 325);
            this.lblInbandBSignaling.Name = "lblInbandBSignaling";
            this.lblInbandBSignaling.Size = new System.Drawing.Size(164, 23);
            this.lblInbandBSignaling.TabIndex = 111;
            this.lblInbandBSignaling.Text = "In-Band B Signaling:";
            this.lblInbandBSignaling.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpRotation
            // 
            this.lblPlpRotation.BackColor = System.Drawing.Color.Black;
            this.lblPlpRotation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpRotation.ForeColor = System.Drawing.Color.White;
            this.lblPlpRotation.Location = new System.Drawing.Point(6, 187);
            this.lblPlpRotation.Name = "lblPlpRotation";
            this.lblPlpRotation.Size = new System.Drawing.Size(164, 23);
            this.lblPlpRotation.TabIndex = 108;
            this.lblPlpRotation.Text = "PLP Rotation:";
            this.lblPlpRotation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInbandASignaling
            // 
            this.lblInbandASignaling.BackColor = System.Drawing.Color.Black;
            this.lblInbandASignaling.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInbandASignaling.ForeColor = System.Drawing.Color.White;
            this.lblInbandASignaling.Location = new System.Drawing.Point(6, 302);
            this.lblInbandASignaling.Name = "lblInbandASignaling";
            this.lblInbandASignaling.Size = new System.Drawing.Size(164, 23);
            this.lblInbandASignaling.TabIndex = 110;
            this.lblInbandASignaling.Text = "In-Band A Signaling:";
            this.lblInbandASignaling.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTimeInterleaverType
            // 
            this.lblTimeInterleaverType.BackColor = System.Drawing.Color.Black;
            this.lblTimeInterleaverType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeInterleaverType.ForeColor = System.Drawing.Color.White;
            this.lblTimeInterleaverType.Location = new System.Drawing.Point(6, 279);
            this.lblTimeInterleaverType.Name = "lblTimeInterleaverType";
            this.lblTimeInterleaverType.Size = new System.Drawing.Size(164, 23);
            this.lblTimeInterleaverType.TabIndex = 106;
            this.lblTimeInterleaverType.Text = "Time Interleaver Type:";
            this.lblTimeInterleaverType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpRotationDisplay
            // 
            this.PlpRotationDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpRotationDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpRotationDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpRotationDisplay.Location = new System.Drawing.Point(176, 187);
            this.PlpRotationDisplay.Name = "PlpRotationDisplay";
            this.PlpRotationDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpRotationDisplay.TabIndex = 114;
            this.PlpRotationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TimeInterleaverTypeDisplay
            // 
            this.TimeInterleaverTypeDisplay.BackColor = System.Drawing.Color.Black;
            this.TimeInterleaverTypeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TimeInterleaverTypeDisplay.ForeColor = System.Drawing.Color.White;
            this.TimeInterleaverTypeDisplay.Location = new System.Drawing.Point(176, 279);
            this.TimeInterleaverTypeDisplay.Name = "TimeInterleaverTypeDisplay";
            this.TimeInterleaverTypeDisplay.Size = new System.Drawing.Size(179, 23);
            this.TimeInterleaverTypeDisplay.TabIndex = 112;
            this.TimeInterleaverTypeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InbandBSignalingDisplay
            // 
            this.InbandBSignalingDisplay.BackColor = System.Drawing.Color.Black;
            this.InbandBSignalingDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InbandBSignalingDisplay.ForeColor = System.Drawing.Color.White;
            this.InbandBSignalingDisplay.Location = new System.Drawing.Point(176, 325);
            this.InbandBSignalingDisplay.Name = "InbandBSignalingDisplay";
            this.InbandBSignalingDisplay.Size = new System.Drawing.Size(179, 23);
            this.InbandBSignalingDisplay.TabIndex = 117;
            this.InbandBSignalingDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpTypeDisplay
            // 
            this.CommonPlpTypeDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpTypeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpTypeDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpTypeDisplay.Location = new System.Drawing.Point(361, 72);
            this.CommonPlpTypeDisplay.Name = "CommonPlpTypeDisplay";
            this.CommonPlpTypeDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpTypeDisplay.TabIndex = 125;
            this.CommonPlpTypeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpGroupIdDisplay
            // 
            this.CommonPlpGroupIdDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpGroupIdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpGroupIdDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpGroupIdDisplay.Location = new System.Drawing.Point(361, 95);
            this.CommonPlpGroupIdDisplay.Name = "CommonPlpGroupIdDisplay";
            this.CommonPlpGroupIdDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpGroupIdDisplay.TabIndex = 123;
            this.CommonPlpGroupIdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpCodeRateDisplay
            // 
            this.CommonPlpCodeRateDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpCodeRateDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpCodeRateDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpCodeRateDisplay.Location = new System.Drawing.Point(361, 141);
            this.CommonPlpCodeRateDisplay.Name = "CommonPlpCodeRateDisplay";
            this.CommonPlpCodeRateDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpCodeRateDisplay.TabIndex = 126;
            this.CommonPlpCodeRateDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpIdDisplay
            // 
            this.CommonPlpIdDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpIdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpIdDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpIdDisplay.Location = new System.Drawing.Point(361, 49);
            this.CommonPlpIdDisplay.Name = "CommonPlpIdDisplay";
            this.CommonPlpIdDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpIdDisplay.TabIndex = 124;
            this.CommonPlpIdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpModulationDisplay
            // 
            this.CommonPlpModulationDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpModulationDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpModulationDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpModulationDisplay.Location = new System.Drawing.Point(361, 118);
            this.CommonPlpModulationDisplay.Name = "CommonPlpModulationDisplay";
            this.CommonPlpModulationDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpModulationDisplay.TabIndex = 122;
            this.CommonPlpModulationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpFecTypeDisplay
            // 
            this.CommonPlpFecTypeDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpFecTypeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpFecTypeDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpFecTypeDisplay.Location = new System.Drawing.Point(361, 164);
            this.CommonPlpFecTypeDisplay.Name = "CommonPlpFecTypeDisplay";
            this.CommonPlpFecTypeDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpFecTypeDisplay.TabIndex = 127;
            this.CommonPlpFecTypeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpFrameIntervalDisplay
            // 
            this.CommonPlpFrameIntervalDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpFrameIntervalDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpFrameIntervalDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpFrameIntervalDisplay.Location = new System.Drawing.Point(361, 233);
            this.CommonPlpFrameIntervalDisplay.Name = "CommonPlpFrameIntervalDisplay";
            this.CommonPlpFrameIntervalDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpFrameIntervalDisplay.TabIndex = 131;
            this.CommonPlpFrameIntervalDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonTimeInterleaverLengthDisplay
            // 
            this.CommonTimeInterleaverLengthDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonTimeInterleaverLengthDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonTimeInterleaverLengthDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonTimeInterleaverLengthDisplay.Location = new System.Drawing.Point(361, 256);
            this.CommonTimeInterleaverLengthDisplay.Name = "CommonTimeInterleaverLengthDisplay";
            this.CommonTimeInterleaverLengthDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonTimeInterleaverLengthDisplay.TabIndex = 129;
            this.CommonTimeInterleaverLengthDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonInbandASignalingDisplay
            // 
            this.CommonInbandASignalingDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonInbandASignalingDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonInbandASignalingDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonInbandASignalingDisplay.Location = new System.Drawing.Point(361, 302);
            this.CommonInbandASignalingDisplay.Name = "CommonInbandASignalingDisplay";
            this.CommonInbandASignalingDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonInbandASignalingDisplay.TabIndex = 132;
            this.CommonInbandASignalingDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpRotationDisplay
            // 
            this.CommonPlpRotationDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpRotationDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpRotationDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpRotationDisplay.Location = new System.Drawing.Point(361, 187);
            this.CommonPlpRotationDisplay.Name = "CommonPlpRotationDisplay";
            this.CommonPlpRotationDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpRotationDisplay.TabIndex = 130;
            this.CommonPlpRotationDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonTimeInterleaverTypeDisplay
            // 
            this.CommonTimeInterleaverTypeDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonTimeInterleaverTypeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonTimeInterleaverTypeDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonTimeInterleaverTypeDisplay.Location = new System.Drawing.Point(361, 279);
            this.CommonTimeInterleaverTypeDisplay.Name = "CommonTimeInterleaverTypeDisplay";
            this.CommonTimeInterleaverTypeDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonTimeInterleaverTypeDisplay.TabIndex = 128;
            this.CommonTimeInterleaverTypeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonInbandBSignalingDisplay
            // 
            this.CommonInbandBSignalingDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonInbandBSignalingDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonInbandBSignalingDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonInbandBSignalingDisplay.Location = new System.Drawing.Point(361, 325);
            this.CommonInbandBSignalingDisplay.Name = "CommonInbandBSignalingDisplay";
            this.CommonInbandBSignalingDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonInbandBSignalingDisplay.TabIndex = 133;
            this.CommonInbandBSignalingDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActivePlp
            // 
            this.lblActivePlp.BackColor = System.Drawing.Color.Black;
            this.lblActivePlp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActivePlp.ForeColor = System.Drawing.Color.White;
            this.lblActivePlp.Location = new System.Drawing.Point(176, 18);
            this.lblActivePlp.Name = "lblActivePlp";
            this.lblActivePlp.Size = new System.Drawing.Size(164, 23);
            this.lblActivePlp.TabIndex = 136;
            this.lblActivePlp.Text = "Active PLP";
            this.lblActivePlp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCommonPlp
            // 
            this.lblCommonPlp.BackColor = System.Drawing.Color.Black;
            this.lblCommonPlp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCommonPlp.ForeColor = System.Drawing.Color.White;
            this.lblCommonPlp.Location = new System.Drawing.Point(361, 18);
            this.lblCommonPlp.Name = "lblCommonPlp";
            this.lblCommonPlp.Size = new System.Drawing.Size(164, 23);
            this.lblCommonPlp.TabIndex = 137;
            this.lblCommonPlp.Text = "Common PLP";
            this.lblCommonPlp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpMode
            // 
            this.lblPlpMode.BackColor = System.Drawing.Color.Black;
            this.lblPlpMode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpMode.ForeColor = System.Drawing.Color.White;
            this.lblPlpMode.Location = new System.Drawing.Point(6, 210);
            this.lblPlpMode.Name = "lblPlpMode";
            this.lblPlpMode.Size = new System.Drawing.Size(164, 23);
            this.lblPlpMode.TabIndex = 138;
            this.lblPlpMode.Text = "PLP Mode:";
            this.lblPlpMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PlpModeDisplay
            // 
            this.PlpModeDisplay.BackColor = System.Drawing.Color.Black;
            this.PlpModeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PlpModeDisplay.ForeColor = System.Drawing.Color.White;
            this.PlpModeDisplay.Location = new System.Drawing.Point(176, 210);
            this.PlpModeDisplay.Name = "PlpModeDisplay";
            this.PlpModeDisplay.Size = new System.Drawing.Size(179, 23);
            this.PlpModeDisplay.TabIndex = 139;
            this.PlpModeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonPlpModeDisplay
            // 
            this.CommonPlpModeDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonPlpModeDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonPlpModeDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonPlpModeDisplay.Location = new System.Drawing.Point(361, 210);
            this.CommonPlpModeDisplay.Name = "CommonPlpModeDisplay";
            this.CommonPlpModeDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonPlpModeDisplay.TabIndex = 140;
            this.CommonPlpModeDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPlpNpd
            // 
            this.lblPlpNpd.BackColor = System.Drawing.Color.Black;
            this.lblPlpNpd.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlpNpd.ForeColor = System.Drawing.Color.White;
            this.lblPlpNpd.Location = new System.Drawing.Point(6, 348);
            this.lblPlpNpd.Name = "lblPlpNpd";
            this.lblPlpNpd.Size = new System.Drawing.Size(164, 23);
            this.lblPlpNpd.TabIndex = 141;
            this.lblPlpNpd.Text = "Null Packet Deletion:";
            this.lblPlpNpd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NpdDisplay
            // 
            this.NpdDisplay.BackColor = System.Drawing.Color.Black;
            this.NpdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NpdDisplay.ForeColor = System.Drawing.Color.White;
            this.NpdDisplay.Location = new System.Drawing.Point(176, 348);
            this.NpdDisplay.Name = "NpdDisplay";
            this.NpdDisplay.Size = new System.Drawing.Size(179, 23);
            this.NpdDisplay.TabIndex = 142;
            this.NpdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CommonNpdDisplay
            // 
            this.CommonNpdDisplay.BackColor = System.Drawing.Color.Black;
            this.CommonNpdDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CommonNpdDisplay.ForeColor = System.Drawing.Color.White;
            this.CommonNpdDisplay.Location = new System.Drawing.Point(361, 348);
            this.CommonNpdDisplay.Name = "CommonNpdDisplay";
            this.CommonNpdDisplay.Size = new System.Drawing.Size(179, 23);
            this.CommonNpdDisplay.TabIndex = 143;
            this.CommonNpdDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupPlpStatus
            // 
            this.groupPlpStatus.Controls.Add(this.CommonNpdDisplay);
            this.groupPlpStatus.Controls.Add(this.NpdDisplay);
            this.groupPlpStatus.Controls.Add(this.lblPlpNpd);
            this.groupPlpStatus.Controls.Add(this.CommonPlpModeDisplay);
            this.groupPlpStatus.Controls.Add(this.PlpModeDisplay);
            this.groupPlpStatus.Controls.Add(this.lblPlpMode);
            this.groupPlpStatus.Controls.Add(this.lblCommonPlp);
            this.groupPlpStatus.Controls.Add(this.lblActivePlp);
            this.groupPlpStatus.Controls.Add(this.CommonInbandBSignalingDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonTimeInterleaverTypeDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonPlpRotationDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonInbandASignalingDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonTimeInterleaverLengthDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonPlpFrameIntervalDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonPlpFecTypeDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonPlpModulationDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonPlpIdDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonPlpCodeRateDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonPlpGroupIdDisplay);
            this.groupPlpStatus.Controls.Add(this.CommonPlpTypeDisplay);
            this.groupPlpStatus.Controls.Add(this.InbandBSignalingDisplay);
            this.groupPlpStatus.Controls.Add(this.TimeInterleaverTypeDisplay);
            this.groupPlpStatus.Controls.Add(this.PlpRotationDisplay);
            this.groupPlpStatus.Controls.Add(this.lblTimeInterleaverType);
            this.groupPlpStatus.Controls.Add(this.lblInbandASignaling);
            this.groupPlpStatus.Controls.Add(this.lblPlpRotation);
            this.groupPlpStatus.Controls.Add(this.lblInbandBSignaling);
            this.groupPlpStatus.Controls.Add(this.lblPlpFrameInterval);
            this.groupPlpStatus.Controls.Add(this.InbandASignalingDisplay);
            this.groupPlpStatus.Controls.Add(this.lblTimeInterleaverLength);
            this.groupPlpStatus.Controls.Add(this.TimeInterleaverLengthDisplay);
            this.groupPlpStatus.Controls.Add(this.PlpFrameIntervalDisplay);
            this.groupPlpStatus.Controls.Add(this.PlpFecTypeDisplay);
            this.groupPlpStatus.Controls.Add(this.PlpModulationDisplay);
            this.groupPlpStatus.Controls.Add(this.PlpIdDisplay);
            this.groupPlpStatus.Controls.Add(this.lblPlpModulation);
            this.groupPlpStatus.Controls.Add(this.lblPlpCodeRate);
            this.groupPlpStatus.Controls.Add(this.lblPlpId);
            this.groupPlpStatus.Controls.Add(this.lblPlpFecType);
            this.groupPlpStatus.Controls.Add(this.lblPlpType);
            this.groupPlpStatus.Controls.Add(this.PlpCodeRateDisplay);
            this.groupPlpStatus.Controls.Add(this.lblPlpGroupId);
            this.groupPlpStatus.Controls.Add(this.PlpGroupIdDisplay);
            this.groupPlpStatus.Controls.Add(this.PlpTypeDisplay);
            this.groupPlpStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupPlpStatus.ForeColor = System.Drawing.Color.White;
            this.groupPlpStatus.Location = new System.Drawing.Point(380, 4);
            this.groupPlpStatus.Name = "groupPlpStatus";
            this.groupPlpStatus.Size = new System.Drawing.Size(550, 505);
            this.groupPlpStatus.TabIndex = 2;
            this.groupPlpStatus.TabStop = false;
            this.groupPlpStatus.Text = "PLP Status";
            this.groupPlpStatus.Visible = false;
            // 
            // groupLayerCStatus
            // 
            this.groupLayerCStatus.BackColor = System.Drawing.Color.Black;
            this.groupLayerCStatus.Controls.Add(this.PacketErrorRateCDisplay);
            this.groupLayerCStatus.Controls.Add(this.lblPacketErrorRateC);
            this.groupLayerCStatus.Controls.Add(this.lblPreRsBerC);
            this.groupLayerCStatus.Controls.Add(this.PreRSBerCDisplay);
            this.groupLayerCStatus.Controls.Add(this.lblInterLeaveLengthC);
            this.groupLayerCStatus.Controls.Add(this.InterLeaveLengthCDisplay);
            this.groupLayerCStatus.Controls.Add(this.ModulationSchemeCDisplay);
            this.groupLayerCStatus.Controls.Add(this.lblModulationSchemeC);
            this.groupLayerCStatus.Controls.Add(this.lblCodeRateC);
            this.groupLayerCStatus.Controls.Add(this.CodeRateCDisplay);
            this.groupLayerCStatus.Controls.Add(this.lblSegmentCountC);
            this.groupLayerCStatus.Controls.Add(this.SegmentCountCDisplay);
            this.groupLayerCStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupLayerCStatus.ForeColor = System.Drawing.Color.White;
            this.groupLayerCStatus.Location = new System.Drawing.Point(380, 344);
            this.groupLayerCStatus.Name = "groupLayerCStatus";
            this.groupLayerCStatus.Size = new System.Drawing.Size(367, 164);
            this.groupLayerCStatus.TabIndex = 147;
            this.groupLayerCStatus.TabStop = false;
            this.groupLayerCStatus.Text = "Layer C Status";
            // 
            // PacketErrorRateCDisplay
            // 
            this.PacketErrorRateCDisplay.BackColor = System.Drawing.Color.Black;
            this.PacketErrorRateCDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PacketErrorRateCDisplay.ForeColor = System.Drawing.Color.White;
            this.PacketErrorRateCDisplay.Location = new System.Drawing.Point(146, 111);
            this.PacketErrorRateCDisplay.Name = "PacketErrorRateCDisplay";
            this.PacketErrorRateCDisplay.Size = new System.Drawing.Size(184, 23);
            this.PacketErrorRateCDisplay.TabIndex = 70;
            this.PacketErrorRateCDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPacketErrorRateC
            // 
            this.lblPacketErrorRateC.BackColor = System.Drawing.Color.Black;
            this.lblPacketErrorRateC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPacketErrorRateC.ForeColor = System.Drawing.Color.White;
            this.lblPacketErrorRateC.Location = new System.Drawing.Point(10, 111);
            this.lblPacketErrorRateC.Name = "lblPacketErrorRateC";
            this.lblPacketErrorRateC.Size = new System.Drawing.Size(127, 23);
            this.lblPacketErrorRateC.TabIndex = 67;
            this.lblPacketErrorRateC.Text = "Packet Error Ratio:";
            this.lblPacketErrorRateC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPreRsBerC
            // 
            this.lblPreRsBerC.BackColor = System.Drawing.Color.Black;
            this.lblPreRsBerC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPreRsBerC.ForeColor = System.Drawing.Color.White;
            this.lblPreRsBerC.Location = new System.Drawing.Point(10, 134);
            this.lblPreRsBerC.Name = "lblPreRsBerC";
            this.lblPreRsBerC.Size = new System.Drawing.Size(134, 23);
            this.lblPreRsBerC.TabIndex = 69;
            this.lblPreRsBerC.Text = "Pre-RS BER:";
            this.lblPreRsBerC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PreRSBerCDisplay
            // 
            this.PreRSBerCDisplay.BackColor = System.Drawing.Color.Black;
            this.PreRSBerCDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PreRSBerCDisplay.ForeColor = System.Drawing.Color.White;
            this.PreRSBerCDisplay.Location = new System.Drawing.Point(146, 134);
            this.PreRSBerCDisplay.Name = "PreRSBerCDisplay";
            this.PreRSBerCDisplay.Size = new System.Drawing.Size(184, 23);
            this.PreRSBerCDisplay.TabIndex = 72;
            this.PreRSBerCDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInterLeaveLengthC
            // 
            this.lblInterLeaveLengthC.BackColor = System.Drawing.Color.Black;
            this.lblInterLeaveLengthC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInterLeaveLengthC.ForeColor = System.Drawing.Color.White;
            this.lblInterLeaveLengthC.Location = new System.Drawing.Point(10, 88);
            this.lblInterLeaveLengthC.Name = "lblInterLeaveLengthC";
            this.lblInterLeaveLengthC.Size = new System.Drawing.Size(127, 23);
            this.lblInterLeaveLengthC.TabIndex = 68;
            this.lblInterLeaveLengthC.Text = "InterLeave Length:";
            this.lblInterLeaveLengthC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InterLeaveLengthCDisplay
            // 
            this.InterLeaveLengthCDisplay.BackColor = System.Drawing.Color.Black;
            this.InterLeaveLengthCDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InterLeaveLengthCDisplay.ForeColor = System.Drawing.Color.White;
            this.InterLeaveLengthCDisplay.Location = new System.Drawing.Point(146, 88);
            this.InterLeaveLengthCDisplay.Name = "InterLeaveLengthCDisplay";
            this.InterLeaveLengthCDisplay.Size = new System.Drawing.Size(184, 23);
            this.InterLeaveLengthCDisplay.TabIndex = 71;
            this.InterLeaveLengthCDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ModulationSchemeCDisplay
            // 
            this.ModulationSchemeCDisplay.BackColor = System.Drawing.Color.Black;
            this.ModulationSchemeCDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ModulationSchemeCDisplay.ForeColor = System.Drawing.Color.White;
            this.ModulationSchemeCDisplay.Location = new System.Drawing.Point(146, 42);
            this.ModulationSchemeCDisplay.Name = "ModulationSchemeCDisplay";
            this.ModulationSchemeCDisplay.Size = new System.Drawing.Size(184, 23);
            this.ModulationSchemeCDisplay.TabIndex = 62;
            this.ModulationSchemeCDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModulationSchemeC
            // 
            this.lblModulationSchemeC.BackColor = System.Drawing.Color.Black;
            this.lblModulationSchemeC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModulationSchemeC.ForeColor = System.Drawing.Color.White;
            this.lblModulationSchemeC.Location = new System.Drawing.Point(10, 42);
            this.lblModulationSchemeC.Name = "lblModulationSchemeC";
            this.lblModulationSchemeC.Size = new System.Drawing.Size(134, 23);
            this.lblModulationSchemeC.TabIndex = 51;
            this.lblModulationSchemeC.Text = "Modulation Scheme:";
            this.lblModulationSchemeC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCodeRateC
            // 
            this.lblCodeRateC.BackColor = System.Drawing.Color.Black;
            this.lblCodeRateC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodeRateC.ForeColor = System.Drawing.Color.White;
            this.lblCodeRateC.Location = new System.Drawing.Point(10, 65);
            this.lblCodeRateC.Name = "lblCodeRateC";
            this.lblCodeRateC.Size = new System.Drawing.Size(107, 23);
            this.lblCodeRateC.TabIndex = 59;
            this.lblCodeRateC.Text = "Code Rate:";
            this.lblCodeRateC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CodeRateCDisplay
            // 
            this.CodeRateCDisplay.BackColor = System.Drawing.Color.Black;
            this.CodeRateCDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CodeRateCDisplay.ForeColor = System.Drawing.Color.White;
            this.CodeRateCDisplay.Location = new System.Drawing.Point(146, 65);
            this.CodeRateCDisplay.Name = "CodeRateCDisplay";
            this.CodeRateCDisplay.Size = new System.Drawing.Size(184, 23);
            this.CodeRateCDisplay.TabIndex = 66;
            this.CodeRateCDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSegmentCountC
            // 
            this.lblSegmentCountC.BackColor = System.Drawing.Color.Black;
            this.lblSegmentCountC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSegmentCountC.ForeColor = System.Drawing.Color.White;
            this.lblSegmentCountC.Location = new System.Drawing.Point(10, 19);
            this.lblSegmentCountC.Name = "lblSegmentCountC";
            this.lblSegmentCountC.Size = new System.Drawing.Size(107, 23);
            this.lblSegmentCountC.TabIndex = 53;
            this.lblSegmentCountC.Text = "Segment Count:";
            this.lblSegmentCountC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupLayerBStatus
            // 
            this.groupLayerBStatus.BackColor = System.Drawing.Color.Black;
            this.groupLayerBStatus.Controls.Add(this.PacketErrorRateBDisplay);
            this.groupLayerBStatus.Controls.Add(this.lblPacketErrorRateB);
            this.groupLayerBStatus.Controls.Add(this.lblPreRsBerB);
            this.groupLayerBStatus.Controls.Add(this.PreRSBerBDisplay);
            this.groupLayerBStatus.Controls.Add(this.lblInterLeaveLengthB);
            this.groupLayerBStatus.Controls.Add(this.InterLeaveLengthBDisplay);
            this.groupLayerBStatus.Controls.Add(this.ModulationSchemeBDisplay);
            this.groupLayerBStatus.Controls.Add(this.lblModulationSchemeB);
            this.groupLayerBStatus.Controls.Add(this.lblCodeRateB);
            this.groupLayerBStatus.Controls.Add(this.CodeRateBDisplay);
            this.groupLayerBStatus.Controls.Add(this.lblSegmentCountB);
            this.groupLayerBStatus.Controls.Add(this.SegmentCountBDisplay);
            this.groupLayerBStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupLayerBStatus.ForeColor = System.Drawing.Color.White;
            this.groupLayerBStatus.Location = new System.Drawing.Point(380, 174);
            this.groupLayerBStatus.Name = "groupLayerBStatus";
            this.groupLayerBStatus.Size = new System.Drawing.Size(367, 164);
            this.groupLayerBStatus.TabIndex = 146;
            this.groupLayerBStatus.TabStop = false;
            this.groupLayerBStatus.Text = "Layer B Status";
            // 
            // PacketErrorRateBDisplay
            // 
            this.PacketErrorRateBDisplay.BackColor = System.Drawing.Color.Black;
            this.PacketErrorRateBDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PacketErrorRateBDisplay.ForeColor = System.Drawing.Color.White;
            this.PacketErrorRateBDisplay.Location = new System.Drawing.Point(146, 111);
            this.PacketErrorRateBDisplay.Name = "PacketErrorRateBDisplay";
            this.PacketErrorRateBDisplay.Size = new System.Drawing.Size(184, 23);
            this.PacketErrorRateBDisplay.TabIndex = 70;
            this.PacketErrorRateBDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPacketErrorRateB
            // 
            this.lblPacketErrorRateB.BackColor = System.Drawing.Color.Black;
            this.lblPacketErrorRateB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPacketErrorRateB.ForeColor = System.Drawing.Color.White;
            this.lblPacketErrorRateB.Location = new System.Drawing.Point(10, 111);
            this.lblPacketErrorRateB.Name = "lblPacketErrorRateB";
            this.lblPacketErrorRateB.Size = new System.Drawing.Size(127, 23);
            this.lblPacketErrorRateB.TabIndex = 67;
            this.lblPacketErrorRateB.Text = "Packet Error Ratio:";
            this.lblPacketErrorRateB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPreRsBerB
            // 
            this.lblPreRsBerB.BackColor = System.Drawing.Color.Black;
            this.lblPreRsBerB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPreRsBerB.ForeColor = System.Drawing.Color.White;
            this.lblPreRsBerB.Location = new System.Drawing.Point(10, 134);
            this.lblPreRsBerB.Name = "lblPreRsBerB";
            this.lblPreRsBerB.Size = new System.Drawing.Size(134, 23);
            this.lblPreRsBerB.TabIndex = 69;
            this.lblPreRsBerB.Text = "Pre-RS BER:";
            this.lblPreRsBerB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PreRSBerBDisplay
            // 
            this.PreRSBerBDisplay.BackColor = System.Drawing.Color.Black;
            this.PreRSBerBDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PreRSBerBDisplay.ForeColor = System.Drawing.Color.White;
            this.PreRSBerBDisplay.Location = new System.Drawing.Point(146, 134);
            this.PreRSBerBDisplay.Name = "PreRSBerBDisplay";
            this.PreRSBerBDisplay.Size = new System.Drawing.Size(184, 23);
            this.PreRSBerBDisplay.TabIndex = 72;
            this.PreRSBerBDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInterLeaveLengthB
            // 
            this.lblInterLeaveLengthB.BackColor = System.Drawing.Color.Black;
            this.lblInterLeaveLengthB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInterLeaveLengthB.ForeColor = System.Drawing.Color.White;
            this.lblInterLeaveLengthB.Location = new System.Drawing.Point(10, 88);
            this.lblInterLeaveLengthB.Name = "lblInterLeaveLengthB";
            this.lblInterLeaveLengthB.Size = new System.Drawing.Size(127, 23);
            this.lblInterLeaveLengthB.TabIndex = 68;
            this.lblInterLeaveLengthB.Text = "InterLeave Length:";
            this.lblInterLeaveLengthB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InterLeaveLengthBDisplay
            // 
            this.InterLeaveLengthBDisplay.BackColor = System.Drawing.Color.Black;
            this.InterLeaveLengthBDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InterLeaveLengthBDisplay.ForeColor = System.Drawing.Color.White;
            this.InterLeaveLengthBDisplay.Location = new System.Drawing.Point(146, 88);
            this.InterLeaveLengthBDisplay.Name = "InterLeaveLengthBDisplay";
            this.InterLeaveLengthBDisplay.Size = new System.Drawing.Size(184, 23);
            this.InterLeaveLengthBDisplay.TabIndex = 71;
            this.InterLeaveLengthBDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ModulationSchemeBDisplay
            // 
            this.ModulationSchemeBDisplay.BackColor = System.Drawing.Color.Black;
            this.ModulationSchemeBDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ModulationSchemeBDisplay.ForeColor = System.Drawing.Color.White;
            this.ModulationSchemeBDisplay.Location = new System.Drawing.Point(146, 42);
            this.ModulationSchemeBDisplay.Name = "ModulationSchemeBDisplay";
            this.ModulationSchemeBDisplay.Size = new System.Drawing.Size(184, 23);
            this.ModulationSchemeBDisplay.TabIndex = 62;
            this.ModulationSchemeBDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblModulationSchemeB
            // 
            this.lblModulationSchemeB.BackColor = System.Drawing.Color.Black;
            this.lblModulationSchemeB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblModulationSchemeB.ForeColor = System.Drawing.Color.White;
            this.lblModulationSchemeB.Location = new System.Drawing.Point(10, 42);
            this.lblModulationSchemeB.Name = "lblModulationSchemeB";
            this.lblModulationSchemeB.Size = new System.Drawing.Size(134, 23);
            this.lblModulationSchemeB.TabIndex = 51;
            this.lblModulationSchemeB.Text = "Modulation Scheme:";
            this.lblModulationSchemeB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCodeRateB
            // 
            this.lblCodeRateB.BackColor = System.Drawing.Color.Black;
            this.lblCodeRateB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodeRateB.ForeColor = System.Drawing.Color.White;
            this.lblCodeRateB.Location = new System.Drawing.Point(10, 65);
            this.lblCodeRateB.Name = "lblCodeRateB";
            this.lblCodeRateB.Size = new System.Drawing.Size(107, 23);
            this.lblCodeRateB.TabIndex = 59;
            this.lblCodeRateB.Text = "Code Rate:";
            this.lblCodeRateB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CodeRateBDisplay
            // 
            this.CodeRateBDisplay.BackColor = System.Drawing.Color.Black;
            this.CodeRateBDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CodeRateBDisplay.ForeColor = System.Drawing.Color.White;
            this.CodeRateBDisplay.Location = new System.Drawing.Point(146, 65);
            this.CodeRateBDisplay.Name = "CodeRateBDisplay";
            this.CodeRateBDisplay.Size = new System.Drawing.Size(184, 23);
            this.CodeRateBDisplay.TabIndex = 66;
            this.CodeRateBDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSegmentCountB
            // 
            this.lblSegmentCountB.BackColor = System.Drawing.Color.Black;
            this.lblSegmentCountB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSegmentCountB.ForeColor = System.Drawing.Color.White;
            this.lblSegmentCountB.Location = new System.Drawing.Point(10, 19);
            this.lblSegmentCountB.Name = "lblSegmentCountB";
            this.lblSegmentCountB.Size = new System.Drawing.Size(107, 23);
            this.lblSegmentCountB.TabIndex = 53;
            this.lblSegmentCountB.Text = "Segment Count:";
            this.lblSegmentCountB.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SegmentCountBDisplay
            // 
            this.SegmentCountBDisplay.BackColor = System.Drawing.Color.Black;
            this.SegmentCountBDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SegmentCountBDisplay.ForeColor = System.Drawing.Color.White;
            this.SegmentCountBDisplay.Location = new System.Drawing.Point(146, 19);
            this.SegmentCountBDisplay.Name = "SegmentCountBDisplay";
            this.SegmentCountBDisplay.Size = new System.Drawing.Size(184, 23);
            this.SegmentCountBDisplay.TabIndex = 63;
            this.SegmentCountBDisplay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupC2L1Part2Signalling
            // 
            this.groupC2L1Part2Signalling.Controls.Add(this.C2NumberOfDSlices);
            this.groupC2L1Part2Signalling.Controls.Add(this.C2Bandwidth);
            this.groupC2L1Part2Signalling.Controls.Add(this.lblC2NumberOfDslices);
            this.groupC2L1Part2Signalling.Controls.Add(this.lblC2NumberOfNotchBands);
            this.groupC2L1Part2Signalling.Controls.Add(this.lblC2Bandwidth);
            this.groupC2L1Part2Signalling.Controls.Add(this.lblC2GuardInterval);
            this.groupC2L1Part2Signalling.Controls.Add(this.C2NumberOfNotchBands);
            this.groupC2L1Part2Signalling.Controls.Add(this.lblC2FrameLength);
            this.groupC2L1Part2Signalling.Controls.Add(this.C2FrameLength);
            this.groupC2L1Part2Signalling.Controls.Add(this.C2GuardInverval);
            this.groupC2L1Part2Signalling.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupC2L1Part2Signalling.ForeColor = System.Drawing.Color.White;
            this.groupC2L1Part2Signalling.Location = new System.Drawing.Point(8, 56);
            this.groupC2L1Part2Signalling.Name = "groupC2L1Part2Signalling";
            this.groupC2L1Part2Signalling.Size = new System.Drawing.Size(367, 141);
            this.groupC2L1Part2Signalling.TabIndex = 149;
            this.groupC2L1Part2Signalling.TabStop = false;
            this.groupC2L1Part2Signalling.Text = "L1 Part 2 Signaling";
            this.groupC2L1Part2Signalling.Visible = false;
            // 
            // C2NumberOfDSlices
            // 
            this.C2NumberOfDSlices.BackColor = System.Drawing.Color.Black;
            this.C2NumberOfDSlices.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2NumberOfDSlices.ForeColor = System.Drawing.Color.White;
            this.C2NumberOfDSlices.Location = new System.Drawing.Point(178, 88);
            this.C2NumberOfDSlices.Name = "C2NumberOfDSlices";
            this.C2NumberOfDSlices.Size = new System.Drawing.Size(182, 23);
            this.C2NumberOfDSlices.TabIndex = 100;
            this.C2NumberOfDSlices.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2Bandwidth
            // 
            this.C2Bandwidth.BackColor = System.Drawing.Color.Black;
            this.C2Bandwidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2Bandwidth.ForeColor = System.Drawing.Color.White;
            this.C2Bandwidth.Location = new System.Drawing.Point(178, 19);
            this.C2Bandwidth.Name = "C2Bandwidth";
            this.C2Bandwidth.Size = new System.Drawing.Size(182, 23);
            this.C2Bandwidth.TabIndex = 102;
            this.C2Bandwidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2NumberOfDslices
            // 
            this.lblC2NumberOfDslices.BackColor = System.Drawing.Color.Black;
            this.lblC2NumberOfDslices.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2NumberOfDslices.ForeColor = System.Drawing.Color.White;
            this.lblC2NumberOfDslices.Location = new System.Drawing.Point(20, 88);
            this.lblC2NumberOfDslices.Name = "lblC2NumberOfDslices";
            this.lblC2NumberOfDslices.Size = new System.Drawing.Size(152, 23);
            this.lblC2NumberOfDslices.TabIndex = 94;
            this.lblC2NumberOfDslices.Text = "Number of Data Slices:";
            this.lblC2NumberOfDslices.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2NumberOfNotchBands
            // 
            this.lblC2NumberOfNotchBands.BackColor = System.Drawing.Color.Black;
            this.lblC2NumberOfNotchBands.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2NumberOfNotchBands.ForeColor = System.Drawing.Color.White;
            this.lblC2NumberOfNotchBands.Location = new System.Drawing.Point(20, 111);
            this.lblC2NumberOfNotchBands.Name = "lblC2NumberOfNotchBands";
            this.lblC2NumberOfNotchBands.Size = new System.Drawing.Size(160, 23);
            this.lblC2NumberOfNotchBands.TabIndex = 98;
            this.lblC2NumberOfNotchBands.Text = "Number of Notch Bands:";
            this.lblC2NumberOfNotchBands.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2Bandwidth
            // 
            this.lblC2Bandwidth.BackColor = System.Drawing.Color.Black;
            this.lblC2Bandwidth.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2Bandwidth.ForeColor = System.Drawing.Color.White;
            this.lblC2Bandwidth.Location = new System.Drawing.Point(20, 19);
            this.lblC2Bandwidth.Name = "lblC2Bandwidth";
            this.lblC2Bandwidth.Size = new System.Drawing.Size(152, 23);
            this.lblC2Bandwidth.TabIndex = 96;
            this.lblC2Bandwidth.Text = "C2_Bandwidth:";
            this.lblC2Bandwidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2GuardInterval
            // 
            this.lblC2GuardInterval.BackColor = System.Drawing.Color.Black;
            this.lblC2GuardInterval.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2GuardInterval.ForeColor = System.Drawing.Color.White;
            this.lblC2GuardInterval.Location = new System.Drawing.Point(20, 42);
            this.lblC2GuardInterval.Name = "lblC2GuardInterval";
            this.lblC2GuardInterval.Size = new System.Drawing.Size(152, 23);
            this.lblC2GuardInterval.TabIndex = 97;
            this.lblC2GuardInterval.Text = "Guard Interval:";
            this.lblC2GuardInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2NumberOfNotchBands
            // 
            this.C2NumberOfNotchBands.BackColor = System.Drawing.Color.Black;
            this.C2NumberOfNotchBands.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2NumberOfNotchBands.ForeColor = System.Drawing.Color.White;
            this.C2NumberOfNotchBands.Location = new System.Drawing.Point(178, 111);
            this.C2NumberOfNotchBands.Name = "C2NumberOfNotchBands";
            this.C2NumberOfNotchBands.Size = new System.Drawing.Size(182, 23);
            this.C2NumberOfNotchBands.TabIndex = 104;
            this.C2NumberOfNotchBands.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2FrameLength
            // 
            this.lblC2FrameLength.BackColor = System.Drawing.Color.Black;
            this.lblC2FrameLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2FrameLength.ForeColor = System.Drawing.Color.White;
            this.lblC2FrameLength.Location = new System.Drawing.Point(20, 65);
            this.lblC2FrameLength.Name = "lblC2FrameLength";
            this.lblC2FrameLength.Size = new System.Drawing.Size(152, 23);
            this.lblC2FrameLength.TabIndex = 95;
            this.lblC2FrameLength.Text = "Frame Length:";
            this.lblC2FrameLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2FrameLength
            // 
            this.C2FrameLength.BackColor = System.Drawing.Color.Black;
            this.C2FrameLength.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2FrameLength.ForeColor = System.Drawing.Color.White;
            this.C2FrameLength.Location = new System.Drawing.Point(178, 65);
            this.C2FrameLength.Name = "C2FrameLength";
            this.C2FrameLength.Size = new System.Drawing.Size(182, 23);
            this.C2FrameLength.TabIndex = 101;
            this.C2FrameLength.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2GuardInverval
            // 
            this.C2GuardInverval.BackColor = System.Drawing.Color.Black;
            this.C2GuardInverval.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2GuardInverval.ForeColor = System.Drawing.Color.White;
            this.C2GuardInverval.Location = new System.Drawing.Point(178, 42);
            this.C2GuardInverval.Name = "C2GuardInverval";
            this.C2GuardInverval.Size = new System.Drawing.Size(182, 23);
            this.C2GuardInverval.TabIndex = 103;
            this.C2GuardInverval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupActiveDataSlice
            // 
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceLeftNotch);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceType);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceLeftNotch);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceNumberOfPlps);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceType);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceFecHeaderType);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceNumberOfPlps);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceConfiguration);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceConfiguration);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceFecHeaderType);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceOffsetRight);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceId);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceOffsetRight);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceTimeInterleaverDepth);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceId);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceTunePosition);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceTimeInterleaverDepth);
            this.groupActiveDataSlice.Controls.Add(this.lblC2DsliceOffsetLeft);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceOffsetLeft);
            this.groupActiveDataSlice.Controls.Add(this.C2DsliceTunePosition);
            this.groupActiveDataSlice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupActiveDataSlice.ForeColor = System.Drawing.Color.White;
            this.groupActiveDataSlice.Location = new System.Drawing.Point(7, 197);
            this.groupActiveDataSlice.Name = "groupActiveDataSlice";
            this.groupActiveDataSlice.Size = new System.Drawing.Size(367, 258);
            this.groupActiveDataSlice.TabIndex = 150;
            this.groupActiveDataSlice.TabStop = false;
            this.groupActiveDataSlice.Text = "Acvite Data Slice";
            this.groupActiveDataSlice.Visible = false;
            // 
            // C2DsliceLeftNotch
            // 
            this.C2DsliceLeftNotch.BackColor = System.Drawing.Color.Black;
            this.C2DsliceLeftNotch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceLeftNotch.ForeColor = System.Drawing.Color.White;
            this.C2DsliceLeftNotch.Location = new System.Drawing.Point(179, 205);
            this.C2DsliceLeftNotch.Name = "C2DsliceLeftNotch";
            this.C2DsliceLeftNotch.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceLeftNotch.TabIndex = 110;
            this.C2DsliceLeftNotch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceType
            // 
            this.C2DsliceType.BackColor = System.Drawing.Color.Black;
            this.C2DsliceType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceType.ForeColor = System.Drawing.Color.White;
            this.C2DsliceType.Location = new System.Drawing.Point(179, 136);
            this.C2DsliceType.Name = "C2DsliceType";
            this.C2DsliceType.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceType.TabIndex = 112;
            this.C2DsliceType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceLeftNotch
            // 
            this.lblC2DsliceLeftNotch.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceLeftNotch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceLeftNotch.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceLeftNotch.Location = new System.Drawing.Point(21, 205);
            this.lblC2DsliceLeftNotch.Name = "lblC2DsliceLeftNotch";
            this.lblC2DsliceLeftNotch.Size = new System.Drawing.Size(152, 23);
            this.lblC2DsliceLeftNotch.TabIndex = 105;
            this.lblC2DsliceLeftNotch.Text = "Left Notch:";
            this.lblC2DsliceLeftNotch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceNumberOfPlps
            // 
            this.lblC2DsliceNumberOfPlps.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceNumberOfPlps.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceNumberOfPlps.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceNumberOfPlps.Location = new System.Drawing.Point(21, 228);
            this.lblC2DsliceNumberOfPlps.Name = "lblC2DsliceNumberOfPlps";
            this.lblC2DsliceNumberOfPlps.Size = new System.Drawing.Size(160, 23);
            this.lblC2DsliceNumberOfPlps.TabIndex = 109;
            this.lblC2DsliceNumberOfPlps.Text = "Number of PLPs:";
            this.lblC2DsliceNumberOfPlps.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceType
            // 
            this.lblC2DsliceType.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceType.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceType.Location = new System.Drawing.Point(21, 136);
            this.lblC2DsliceType.Name = "lblC2DsliceType";
            this.lblC2DsliceType.Size = new System.Drawing.Size(152, 23);
            this.lblC2DsliceType.TabIndex = 107;
            this.lblC2DsliceType.Text = "Type:";
            this.lblC2DsliceType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceFecHeaderType
            // 
            this.lblC2DsliceFecHeaderType.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceFecHeaderType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceFecHeaderType.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceFecHeaderType.Location = new System.Drawing.Point(21, 159);
            this.lblC2DsliceFecHeaderType.Name = "lblC2DsliceFecHeaderType";
            this.lblC2DsliceFecHeaderType.Size = new System.Drawing.Size(152, 23);
            this.lblC2DsliceFecHeaderType.TabIndex = 108;
            this.lblC2DsliceFecHeaderType.Text = "FEC Header Type:";
            this.lblC2DsliceFecHeaderType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceNumberOfPlps
            // 
            this.C2DsliceNumberOfPlps.BackColor = System.Drawing.Color.Black;
            this.C2DsliceNumberOfPlps.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceNumberOfPlps.ForeColor = System.Drawing.Color.White;
            this.C2DsliceNumberOfPlps.Location = new System.Drawing.Point(179, 228);
            this.C2DsliceNumberOfPlps.Name = "C2DsliceNumberOfPlps";
            this.C2DsliceNumberOfPlps.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceNumberOfPlps.TabIndex = 114;
            this.C2DsliceNumberOfPlps.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceConfiguration
            // 
            this.lblC2DsliceConfiguration.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceConfiguration.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceConfiguration.Location = new System.Drawing.Point(21, 182);
            this.lblC2DsliceConfiguration.Name = "lblC2DsliceConfiguration";
            this.lblC2DsliceConfiguration.Size = new System.Drawing.Size(152, 23);
            this.lblC2DsliceConfiguration.TabIndex = 106;
            this.lblC2DsliceConfiguration.Text = "Configuration:";
            this.lblC2DsliceConfiguration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceConfiguration
            // 
            this.C2DsliceConfiguration.BackColor = System.Drawing.Color.Black;
            this.C2DsliceConfiguration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceConfiguration.ForeColor = System.Drawing.Color.White;
            this.C2DsliceConfiguration.Location = new System.Drawing.Point(179, 182);
            this.C2DsliceConfiguration.Name = "C2DsliceConfiguration";
            this.C2DsliceConfiguration.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceConfiguration.TabIndex = 111;
            this.C2DsliceConfiguration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceFecHeaderType
            // 
            this.C2DsliceFecHeaderType.BackColor = System.Drawing.Color.Black;
            this.C2DsliceFecHeaderType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceFecHeaderType.ForeColor = System.Drawing.Color.White;
            this.C2DsliceFecHeaderType.Location = new System.Drawing.Point(179, 159);
            this.C2DsliceFecHeaderType.Name = "C2DsliceFecHeaderType";
            this.C2DsliceFecHeaderType.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceFecHeaderType.TabIndex = 113;
            this.C2DsliceFecHeaderType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceOffsetRight
            // 
            this.C2DsliceOffsetRight.BackColor = System.Drawing.Color.Black;
            this.C2DsliceOffsetRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceOffsetRight.ForeColor = System.Drawing.Color.White;
            this.C2DsliceOffsetRight.Location = new System.Drawing.Point(178, 88);
            this.C2DsliceOffsetRight.Name = "C2DsliceOffsetRight";
            this.C2DsliceOffsetRight.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceOffsetRight.TabIndex = 100;
            this.C2DsliceOffsetRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceId
            // 
            this.C2DsliceId.BackColor = System.Drawing.Color.Black;
            this.C2DsliceId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceId.ForeColor = System.Drawing.Color.White;
            this.C2DsliceId.Location = new System.Drawing.Point(178, 19);
            this.C2DsliceId.Name = "C2DsliceId";
            this.C2DsliceId.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceId.TabIndex = 102;
            this.C2DsliceId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceOffsetRight
            // 
            this.lblC2DsliceOffsetRight.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceOffsetRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceOffsetRight.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceOffsetRight.Location = new System.Drawing.Point(20, 88);
            this.lblC2DsliceOffsetRight.Name = "lblC2DsliceOffsetRight";
            this.lblC2DsliceOffsetRight.Size = new System.Drawing.Size(152, 23);
            this.lblC2DsliceOffsetRight.TabIndex = 94;
            this.lblC2DsliceOffsetRight.Text = "Offset Right:";
            this.lblC2DsliceOffsetRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceTimeInterleaverDepth
            // 
            this.lblC2DsliceTimeInterleaverDepth.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceTimeInterleaverDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceTimeInterleaverDepth.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceTimeInterleaverDepth.Location = new System.Drawing.Point(20, 111);
            this.lblC2DsliceTimeInterleaverDepth.Name = "lblC2DsliceTimeInterleaverDepth";
            this.lblC2DsliceTimeInterleaverDepth.Size = new System.Drawing.Size(160, 23);
            this.lblC2DsliceTimeInterleaverDepth.TabIndex = 98;
            this.lblC2DsliceTimeInterleaverDepth.Text = "Time Interleaver Depth:";
            this.lblC2DsliceTimeInterleaverDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceId
            // 
            this.lblC2DsliceId.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceId.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceId.Location = new System.Drawing.Point(20, 19);
            this.lblC2DsliceId.Name = "lblC2DsliceId";
            this.lblC2DsliceId.Size = new System.Drawing.Size(152, 23);
            this.lblC2DsliceId.TabIndex = 96;
            this.lblC2DsliceId.Text = "ID:";
            this.lblC2DsliceId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceTunePosition
            // 
            this.lblC2DsliceTunePosition.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceTunePosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceTunePosition.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceTunePosition.Location = new System.Drawing.Point(20, 42);
            this.lblC2DsliceTunePosition.Name = "lblC2DsliceTunePosition";
            this.lblC2DsliceTunePosition.Size = new System.Drawing.Size(152, 23);
            this.lblC2DsliceTunePosition.TabIndex = 97;
            this.lblC2DsliceTunePosition.Text = "Tune Position:";
            this.lblC2DsliceTunePosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceTimeInterleaverDepth
            // 
            this.C2DsliceTimeInterleaverDepth.BackColor = System.Drawing.Color.Black;
            this.C2DsliceTimeInterleaverDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceTimeInterleaverDepth.ForeColor = System.Drawing.Color.White;
            this.C2DsliceTimeInterleaverDepth.Location = new System.Drawing.Point(178, 111);
            this.C2DsliceTimeInterleaverDepth.Name = "C2DsliceTimeInterleaverDepth";
            this.C2DsliceTimeInterleaverDepth.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceTimeInterleaverDepth.TabIndex = 104;
            this.C2DsliceTimeInterleaverDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2DsliceOffsetLeft
            // 
            this.lblC2DsliceOffsetLeft.BackColor = System.Drawing.Color.Black;
            this.lblC2DsliceOffsetLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2DsliceOffsetLeft.ForeColor = System.Drawing.Color.White;
            this.lblC2DsliceOffsetLeft.Location = new System.Drawing.Point(20, 65);
            this.lblC2DsliceOffsetLeft.Name = "lblC2DsliceOffsetLeft";
            this.lblC2DsliceOffsetLeft.Size = new System.Drawing.Size(152, 23);
            this.lblC2DsliceOffsetLeft.TabIndex = 95;
            this.lblC2DsliceOffsetLeft.Text = "Offset Left:";
            this.lblC2DsliceOffsetLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceOffsetLeft
            // 
            this.C2DsliceOffsetLeft.BackColor = System.Drawing.Color.Black;
            this.C2DsliceOffsetLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceOffsetLeft.ForeColor = System.Drawing.Color.White;
            this.C2DsliceOffsetLeft.Location = new System.Drawing.Point(178, 65);
            this.C2DsliceOffsetLeft.Name = "C2DsliceOffsetLeft";
            this.C2DsliceOffsetLeft.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceOffsetLeft.TabIndex = 101;
            this.C2DsliceOffsetLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2DsliceTunePosition
            // 
            this.C2DsliceTunePosition.BackColor = System.Drawing.Color.Black;
            this.C2DsliceTunePosition.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2DsliceTunePosition.ForeColor = System.Drawing.Color.White;
            this.C2DsliceTunePosition.Location = new System.Drawing.Point(178, 42);
            this.C2DsliceTunePosition.Name = "C2DsliceTunePosition";
            this.C2DsliceTunePosition.Size = new System.Drawing.Size(182, 23);
            this.C2DsliceTunePosition.TabIndex = 103;
            this.C2DsliceTunePosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupC2ActivePlp
            // 
            this.groupC2ActivePlp.Controls.Add(this.C2PlpCodeRate);
            this.groupC2ActivePlp.Controls.Add(this.lblC2PlpCodeRate);
            this.groupC2ActivePlp.Controls.Add(this.lblC2PlpFecType);
            this.groupC2ActivePlp.Controls.Add(this.lblC2PlpModulation);
            this.groupC2ActivePlp.Controls.Add(this.C2PlpModulation);
            this.groupC2ActivePlp.Controls.Add(this.C2PlpFecType);
            this.groupC2ActivePlp.Controls.Add(this.C2PlpPayLoad);
            this.groupC2ActivePlp.Controls.Add(this.C2PlpId);
            this.groupC2ActivePlp.Controls.Add(this.lblC2PlpPayloadType);
            this.groupC2ActivePlp.Controls.Add(this.lblC2PlpGroupId);
            this.groupC2ActivePlp.Controls.Add(this.lblC2PlpId);
            this.groupC2ActivePlp.Controls.Add(this.lblC2PlpBundled);
            this.groupC2ActivePlp.Controls.Add(this.C2PlpGroupId);
            this.groupC2ActivePlp.Controls.Add(this.lblC2PlpType);
            this.groupC2ActivePlp.Controls.Add(this.C2PlpType);
            this.groupC2ActivePlp.Controls.Add(this.C2PlpBundled);
            this.groupC2ActivePlp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupC2ActivePlp.ForeColor = System.Drawing.Color.White;
            this.groupC2ActivePlp.Location = new System.Drawing.Point(380, 4);
            this.groupC2ActivePlp.Name = "groupC2ActivePlp";
            this.groupC2ActivePlp.Size = new System.Drawing.Size(367, 216);
            this.groupC2ActivePlp.TabIndex = 152;
            this.groupC2ActivePlp.TabStop = false;
            this.groupC2ActivePlp.Text = "Acvite PLP";
            this.groupC2ActivePlp.Visible = false;
            // 
            // C2PlpCodeRate
            // 
            this.C2PlpCodeRate.BackColor = System.Drawing.Color.Black;
            this.C2PlpCodeRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2PlpCodeRate.ForeColor = System.Drawing.Color.White;
            this.C2PlpCodeRate.Location = new System.Drawing.Point(179, 180);
            this.C2PlpCodeRate.Name = "C2PlpCodeRate";
            this.C2PlpCodeRate.Size = new System.Drawing.Size(182, 23);
            this.C2PlpCodeRate.TabIndex = 110;
            this.C2PlpCodeRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2PlpCodeRate
            // 
            this.lblC2PlpCodeRate.BackColor = System.Drawing.Color.Black;
            this.lblC2PlpCodeRate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2PlpCodeRate.ForeColor = System.Drawing.Color.White;
            this.lblC2PlpCodeRate.Location = new System.Drawing.Point(21, 180);
            this.lblC2PlpCodeRate.Name = "lblC2PlpCodeRate";
            this.lblC2PlpCodeRate.Size = new System.Drawing.Size(152, 23);
            this.lblC2PlpCodeRate.TabIndex = 105;
            this.lblC2PlpCodeRate.Text = "Code Rate:";
            this.lblC2PlpCodeRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2PlpFecType
            // 
            this.lblC2PlpFecType.BackColor = System.Drawing.Color.Black;
            this.lblC2PlpFecType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2PlpFecType.ForeColor = System.Drawing.Color.White;
            this.lblC2PlpFecType.Location = new System.Drawing.Point(21, 134);
            this.lblC2PlpFecType.Name = "lblC2PlpFecType";
            this.lblC2PlpFecType.Size = new System.Drawing.Size(152, 23);
            this.lblC2PlpFecType.TabIndex = 108;
            this.lblC2PlpFecType.Text = "FEC Type:";
            this.lblC2PlpFecType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2PlpModulation
            // 
            this.lblC2PlpModulation.BackColor = System.Drawing.Color.Black;
            this.lblC2PlpModulation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2PlpModulation.ForeColor = System.Drawing.Color.White;
            this.lblC2PlpModulation.Location = new System.Drawing.Point(21, 157);
            this.lblC2PlpModulation.Name = "lblC2PlpModulation";
            this.lblC2PlpModulation.Size = new System.Drawing.Size(152, 23);
            this.lblC2PlpModulation.TabIndex = 106;
            this.lblC2PlpModulation.Text = "Modulation:";
            this.lblC2PlpModulation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2PlpModulation
            // 
            this.C2PlpModulation.BackColor = System.Drawing.Color.Black;
            this.C2PlpModulation.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2PlpModulation.ForeColor = System.Drawing.Color.White;
            this.C2PlpModulation.Location = new System.Drawing.Point(179, 157);
            this.C2PlpModulation.Name = "C2PlpModulation";
            this.C2PlpModulation.Size = new System.Drawing.Size(182, 23);
            this.C2PlpModulation.TabIndex = 111;
            this.C2PlpModulation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2PlpFecType
            // 
            this.C2PlpFecType.BackColor = System.Drawing.Color.Black;
            this.C2PlpFecType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2PlpFecType.ForeColor = System.Drawing.Color.White;
            this.C2PlpFecType.Location = new System.Drawing.Point(179, 134);
            this.C2PlpFecType.Name = "C2PlpFecType";
            this.C2PlpFecType.Size = new System.Drawing.Size(182, 23);
            this.C2PlpFecType.TabIndex = 113;
            this.C2PlpFecType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2PlpPayLoad
            // 
            this.C2PlpPayLoad.BackColor = System.Drawing.Color.Black;
            this.C2PlpPayLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2PlpPayLoad.ForeColor = System.Drawing.Color.White;
            this.C2PlpPayLoad.Location = new System.Drawing.Point(178, 88);
            this.C2PlpPayLoad.Name = "C2PlpPayLoad";
            this.C2PlpPayLoad.Size = new System.Drawing.Size(182, 23);
            this.C2PlpPayLoad.TabIndex = 100;
            this.C2PlpPayLoad.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2PlpId
            // 
            this.C2PlpId.BackColor = System.Drawing.Color.Black;
            this.C2PlpId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2PlpId.ForeColor = System.Drawing.Color.White;
            this.C2PlpId.Location = new System.Drawing.Point(178, 19);
            this.C2PlpId.Name = "C2PlpId";
            this.C2PlpId.Size = new System.Drawing.Size(182, 23);
            this.C2PlpId.TabIndex = 102;
            this.C2PlpId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2PlpPayloadType
            // 
            this.lblC2PlpPayloadType.BackColor = System.Drawing.Color.Black;
            this.lblC2PlpPayloadType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2PlpPayloadType.ForeColor = System.Drawing.Color.White;
            this.lblC2PlpPayloadType.Location = new System.Drawing.Point(20, 88);
            this.lblC2PlpPayloadType.Name = "lblC2PlpPayloadType";
            this.lblC2PlpPayloadType.Size = new System.Drawing.Size(152, 23);
            this.lblC2PlpPayloadType.TabIndex = 94;
            this.lblC2PlpPayloadType.Text = "Payload Type:";
            this.lblC2PlpPayloadType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2PlpGroupId
            // 
            this.lblC2PlpGroupId.BackColor = System.Drawing.Color.Black;
            this.lblC2PlpGroupId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2PlpGroupId.ForeColor = System.Drawing.Color.White;
            this.lblC2PlpGroupId.Location = new System.Drawing.Point(20, 111);
            this.lblC2PlpGroupId.Name = "lblC2PlpGroupId";
            this.lblC2PlpGroupId.Size = new System.Drawing.Size(160, 23);
            this.lblC2PlpGroupId.TabIndex = 98;
            this.lblC2PlpGroupId.Text = "Group ID:";
            this.lblC2PlpGroupId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2PlpId
            // 
            this.lblC2PlpId.BackColor = System.Drawing.Color.Black;
            this.lblC2PlpId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2PlpId.ForeColor = System.Drawing.Color.White;
            this.lblC2PlpId.Location = new System.Drawing.Point(20, 19);
            this.lblC2PlpId.Name = "lblC2PlpId";
            this.lblC2PlpId.Size = new System.Drawing.Size(152, 23);
            this.lblC2PlpId.TabIndex = 96;
            this.lblC2PlpId.Text = "ID:";
            this.lblC2PlpId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2PlpBundled
            // 
            this.lblC2PlpBundled.BackColor = System.Drawing.Color.Black;
            this.lblC2PlpBundled.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2PlpBundled.ForeColor = System.Drawing.Color.White;
            this.lblC2PlpBundled.Location = new System.Drawing.Point(20, 42);
            this.lblC2PlpBundled.Name = "lblC2PlpBundled";
            this.lblC2PlpBundled.Size = new System.Drawing.Size(152, 23);
            this.lblC2PlpBundled.TabIndex = 97;
            this.lblC2PlpBundled.Text = "Bundled:";
            this.lblC2PlpBundled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2PlpGroupId
            // 
            this.C2PlpGroupId.BackColor = System.Drawing.Color.Black;
            this.C2PlpGroupId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2PlpGroupId.ForeColor = System.Drawing.Color.White;
            this.C2PlpGroupId.Location = new System.Drawing.Point(178, 111);
            this.C2PlpGroupId.Name = "C2PlpGroupId";
            this.C2PlpGroupId.Size = new System.Drawing.Size(182, 23);
            this.C2PlpGroupId.TabIndex = 104;
            this.C2PlpGroupId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblC2PlpType
            // 
            this.lblC2PlpType.BackColor = System.Drawing.Color.Black;
            this.lblC2PlpType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblC2PlpType.ForeColor = System.Drawing.Color.White;
            this.lblC2PlpType.Location = new System.Drawing.Point(20, 65);
            this.lblC2PlpType.Name = "lblC2PlpType";
            this.lblC2PlpType.Size = new System.Drawing.Size(152, 23);
            this.lblC2PlpType.TabIndex = 95;
            this.lblC2PlpType.Text = "Type:";
            this.lblC2PlpType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2PlpType
            // 
            this.C2PlpType.BackColor = System.Drawing.Color.Black;
            this.C2PlpType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2PlpType.ForeColor = System.Drawing.Color.White;
            this.C2PlpType.Location = new System.Drawing.Point(178, 65);
            this.C2PlpType.Name = "C2PlpType";
            this.C2PlpType.Size = new System.Drawing.Size(182, 23);
            this.C2PlpType.TabIndex = 101;
            this.C2PlpType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // C2PlpBundled
            // 
            this.C2PlpBundled.BackColor = System.Drawing.Color.Black;
            this.C2PlpBundled.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.C2PlpBundled.ForeColor = System.Drawing.Color.White;
            this.C2PlpBundled.Location = new System.Drawing.Point(178, 42);
            this.C2PlpBundled.Name = "C2PlpBundled";
            this.C2PlpBundled.Size = new System.Drawing.Size(182, 23);
            this.C2PlpBundled.TabIndex = 103;
            this.C2PlpBundled.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfdmStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.groupActiveDataSlice);
            this.Controls.Add(this.groupP1Signaling);
            this.Controls.Add(this.groupGeneralStatus);
            this.Controls.Add(this.groupIsdbtStatus);
            this.Controls.Add(this.groupDvbCStatus);
            this.Controls.Add(this.groupL1PreSignaling);
            this.Controls.Add(this.groupOfdmStatus);
            this.Controls.Add(this.groupC2ActivePlp);
            this.Controls.Add(this.groupLayerAStatus);
            this.Controls.Add(this.groupPlpStatus);
            this.Controls.Add(this.groupLayerBStatus);
            this.Controls.Add(this.groupLayerCStatus);
            this.Controls.Add(this.groupC2L1Part2Signalling);
            this.Name = "OfdmStatus";
            this.Size = new System.Drawing.Size(932, 512);
            this.groupP1Signaling.ResumeLayout(false);
            this.groupOfdmStatus.ResumeLayout(false);
            this.groupIsdbtStatus.ResumeLayout(false);
            this.groupL1PreSignaling.ResumeLayout(false);
            this.groupGeneralStatus.ResumeLayout(false);
            this.groupDvbCStatus.ResumeLayout(false);
            this.groupLayerAStatus.ResumeLayout(false);
            this.groupPlpStatus.ResumeLayout(false);
            this.groupLayerCStatus.ResumeLayout(false);
            this.groupLayerBStatus.ResumeLayout(false);
            this.groupC2L1Part2Signalling.ResumeLayout(false);
            this.groupActiveDataSlice.ResumeLayout(false);
            this.groupC2ActivePlp.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
