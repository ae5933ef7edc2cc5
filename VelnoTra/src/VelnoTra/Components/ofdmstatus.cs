using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using VelnoTra.Settings.Types;

namespace VelnoTra.Components
{
    /// <summary>
    /// The OFDM status component for display of the DVB-C, DVB-C2, DVB-T, DVB-T2 and ISDB-T status
    /// </summary>
    public partial class OfdmStatus : UserControl
    {
        private StreamSelectionPlp plp;
        private StreamSelectionPlp commonPlp;
        private ModulationType modType;

        private IContainer components;
        private GroupBox groupP1Signaling;
        private GroupBox groupOfdmStatus;
        private Label TransmissionDisplay;
        private Label ConstellationDisplay;
        private Label lblTransmission;
        private Label lblHierarchy;
        private Label lblConstellation;
        private Label lblCodeRate;
        private Label HierarchyDisplay;
        private Label lblGuardInterval;
        private Label GuardIntervalDisplay;
        private Label CodeRateDisplay;
        private GroupBox groupL1PreSignaling;
        private Label T2ProfileDisplay;
        private Label lblT2Profile;
        private Label lblSisoMiso;
        private Label lblFftSize;
        private Label FftSizeDisplay;
        private Label SisoMisoDisplay;
        private Label T2VersionDisplay;
        private Label lblT2Version;
        private Label DataSymbolsDisplay;
        private Label CellIdDisplay;
        private Label PilotPatternDisplay;
        private Label lblCellId;
        private Label lblT2Frames;
        private Label lblPilotPattern;
        private Label lblDataSymbols;
        private Label lblNetworkId;
        private Label T2FramesDisplay;
        private Label lblSystemId;
        private Label SystemIdDisplay;
        private Label NetworkIdDisplay;
        private Label L1FecTypeDisplay;
        private Label BwExtendedDisplay;
        private Label lblL1Modulation;
        private Label lblL1CodeRate;
        private Label lblBwExtended;
        private Label lblFecType;
        private Label lblL1GuardInterval;
        private Label lblPapr;
        private Label PaprDisplay;
        private Label L1GuardIntervalDisplay;
        private GroupBox groupGeneralStatus;
        private Label SpectrumInversionDisplay;
        private Label lblSpectrumInversion;
        private GroupBox groupDvbCStatus;
        private Label DvbCConstellationDisplay;
        private Label lblDvbCConstellation;
        private GroupBox groupIsdbtStatus;
        private Label IsdbtSystemModeDisplay;
        private Label lblIsdbtSystemMode;
        private Label lblIsdbtGuardInterval;
        private Label IsdbtGuardIntervalDisplay;
        private Label lblIsdbtSystemId;
        private Label IsdbtSystemIdDisplay;
        private GroupBox groupLayerAStatus;
        private Label PacketErrorRateADisplay;
        private Label lblPacketErrorRateA;
        private Label lblPreRsBerA;
        private Label PreRSBerADisplay;
        private Label lblInterLeaveLengthA;
        private Label InterLeaveLengthADisplay;
        private Label ModulationSchemeADisplay;
        private Label lblModulationSchemeA;
        private Label lblCodeRateA;
        private Label CodeRateADisplay;
        private Label lblSegmentCountA;
        private Label SegmentCountADisplay;
        private Label PlpTypeDisplay;
        private Label PlpGroupIdDisplay;
        private Label lblPlpGroupId;
        private Label PlpCodeRateDisplay;
        private Label lblPlpType;
        private Label lblPlpFecType;
        private Label lblPlpId;
        private Label lblPlpCodeRate;
        private Label lblPlpModulation;
        private Label PlpIdDisplay;
        private Label PlpModulationDisplay;
        private Label PlpFecTypeDisplay;
        private Label PlpFrameIntervalDisplay;
        private Label TimeInterleaverLengthDisplay;
        private Label lblTimeInterleaverLength;
        private Label InbandASignalingDisplay;
        private Label lblPlpFrameInterval;
        private Label lblInbandBSignaling;
        private Label lblPlpRotation;
        private Label lblInbandASignaling;
        private Label lblTimeInterleaverType;
        private Label PlpRotationDisplay;
        private Label TimeInterleaverTypeDisplay;
        private Label InbandBSignalingDisplay;
        private Label CommonPlpTypeDisplay;
        private Label CommonPlpGroupIdDisplay;
        private Label CommonPlpCodeRateDisplay;
        private Label CommonPlpIdDisplay;
        private Label CommonPlpModulationDisplay;
        private Label CommonPlpFecTypeDisplay;
        private Label CommonPlpFrameIntervalDisplay;
        private Label CommonTimeInterleaverLengthDisplay;
        private Label CommonInbandASignalingDisplay;
        private Label CommonPlpRotationDisplay;
        private Label CommonTimeInterleaverTypeDisplay;
        private Label CommonInbandBSignalingDisplay;
        private Label lblActivePlp;
        private Label lblCommonPlp;
        private Label lblPlpMode;
        private Label PlpModeDisplay;
        private Label CommonPlpModeDisplay;
        private Label lblPlpNpd;
        private Label NpdDisplay;
        private Label CommonNpdDisplay;
        private GroupBox groupPlpStatus;
        private GroupBox groupLayerCStatus;
        private Label PacketErrorRateCDisplay;
        private Label lblPacketErrorRateC;
        private Label lblPreRsBerC;
        private Label PreRSBerCDisplay;
        private Label lblInterLeaveLengthC;
        private Label InterLeaveLengthCDisplay;
        private Label ModulationSchemeCDisplay;
        private Label lblModulationSchemeC;
        private Label lblCodeRateC;
        private Label CodeRateCDisplay;
        private Label lblSegmentCountC;
        private GroupBox groupLayerBStatus;
        private Label PacketErrorRateBDisplay;
        private Label lblPacketErrorRateB;
        private Label lblPreRsBerB;
        private Label PreRSBerBDisplay;
        private Label lblInterLeaveLengthB;
        private Label InterLeaveLengthBDisplay;
        private Label ModulationSchemeBDisplay;
        private Label lblModulationSchemeB;
        private Label lblCodeRateB;
        private Label CodeRateBDisplay;
        private Label lblSegmentCountB;
        private Label SegmentCountBDisplay;
        private Label SegmentCountCDisplay;
        private Label L1ModulationDisplay;
        private Label L1CodeRateDisplay;
        private GroupBox groupC2L1Part2Signalling;
        private Label C2NumberOfDSlices;
        private Label C2Bandwidth;
        private Label lblC2NumberOfDslices;
        private Label lblC2NumberOfNotchBands;
        private Label lblC2Bandwidth;
        private Label lblC2GuardInterval;
        private Label C2NumberOfNotchBands;
        private Label lblC2FrameLength;
        private Label C2FrameLength;
        private Label C2GuardInverval;
        private GroupBox groupActiveDataSlice;
        private Label C2DsliceLeftNotch;
        private Label C2DsliceType;
        private Label lblC2DsliceLeftNotch;
        private Label lblC2DsliceNumberOfPlps;
        private Label lblC2DsliceType;
        private Label lblC2DsliceFecHeaderType;
        private Label C2DsliceNumberOfPlps;
        private Label lblC2DsliceConfiguration;
        private Label C2DsliceConfiguration;
        private Label C2DsliceFecHeaderType;
        private Label C2DsliceOffsetRight;
        private Label C2DsliceId;
        private Label lblC2DsliceOffsetRight;
        private Label lblC2DsliceTimeInterleaverDepth;
        private Label lblC2DsliceId;
        private Label lblC2DsliceTunePosition;
        private Label C2DsliceTimeInterleaverDepth;
        private Label lblC2DsliceOffsetLeft;
        private Label C2DsliceOffsetLeft;
        private Label C2DsliceTunePosition;
        private GroupBox groupC2ActivePlp;
        private Label C2PlpCodeRate;
        private Label lblC2PlpCodeRate;
        private Label lblC2PlpFecType;
        private Label lblC2PlpModulation;
        private Label C2PlpModulation;
        private Label C2PlpFecType;
        private Label C2PlpPayLoad;
        private Label C2PlpId;
        private Label lblC2PlpPayloadType;
        private Label lblC2PlpGroupId;
        private Label lblC2PlpId;
        private Label lblC2PlpBundled;
        private Label C2PlpGroupId;
        private Label lblC2PlpType;
        private Label C2PlpType;
        private Label C2PlpBundled;

        /// <summary>
        /// Initializes the OFDM status control
        /// </summary>
        public OfdmStatus()
        {
            // InitializeComponent runs first so that all labels exist before any property setter
            // writes to them.
            InitializeComponent();
            // Both PLP fields start as fresh objects, so they are never null even before the first
            // value is received.
            plp = new StreamSelectionPlp();
            commonPlp = new StreamSelectionPlp();
            // DVB-T is the starting mode, but SetupDisplay is not called here. The layout only
            // changes once ModType is assigned.
            modType = ModulationType.DvbT;
        }
        
        #region Public Properties
        /// <summary>
        /// Writeonly property which sets the active PLP parameters
        /// </summary>
        public StreamSelectionPlp Plp
        {
            set
            {
                // Only ids from 0 to 255 are accepted. Any other id is dropped without notice, and
                // both the stored PLP and its labels keep their previous values.
                if (value.Id >= 0 && value.Id <= 255)
                {
                    // The stored PLP is replaced only when its id is in range, so the backing
                    // field always matches what the labels show.
                    plp = value;

                    PlpIdDisplay.Text = plp.Id.ToString();
                    PlpTypeDisplay.Text = Tools.GetEnumDescription(plp.Type);
                    PlpGroupIdDisplay.Text = plp.GroupId.ToString();
                    PlpModulationDisplay.Text = Tools.GetEnumDescription(plp.Modulation);
                    PlpCodeRateDisplay.Text = Tools.GetEnumDescription(plp.CodeRate);
                    PlpFecTypeDisplay.Text = Tools.GetEnumDescription(plp.FecType);
                    PlpRotationDisplay.Text = Tools.GetEnumDescription(plp.Rotation);
                    PlpFrameIntervalDisplay.Text = plp.FrameInterval.ToString();
                    TimeInterleaverLengthDisplay.Text = plp.TimeInterleaverLength.ToString();
                    TimeInterleaverTypeDisplay.Text = Tools.GetEnumDescription(plp.TimeInterleaverType);
                    InbandASignalingDisplay.Text = Tools.GetEnumDescription(plp.InbandASignaling);
                    InbandBSignalingDisplay.Text = Tools.GetEnumDescription(plp.InbandBSignaling);
                    PlpModeDisplay.Text = Tools.GetEnumDescription(plp.Mode);
                    NpdDisplay.Text = Tools.GetEnumDescription(plp.Npd);
                }
            }
        }

        /// <summary>
        /// Writeonly property which sets the common PLP settings
        /// </summary>
        public StreamSelectionPlp CommonPlp
        {
            set
            {
                // Only a PLP whose type is CommonPlp is taken. Any other type leaves the common
                // group unchanged instead of clearing it.
                if (value.Type == PlpType.CommonPlp)
                {
                    // A data PLP passed here by mistake is ignored, so the common group never
                    // shows a non-common PLP.
                    commonPlp = value;

                    CommonPlpIdDisplay.Text = commonPlp.Id.ToString();
                    CommonPlpTypeDisplay.Text = Tools.GetEnumDescription(commonPlp.Type);
                    CommonPlpGroupIdDisplay.Text = commonPlp.GroupId.ToString();
                    CommonPlpModulationDisplay.Text = Tools.GetEnumDescription(commonPlp.Modulation);
                    CommonPlpCodeRateDisplay.Text = Tools.GetEnumDescription(commonPlp.CodeRate);
                    CommonPlpFecTypeDisplay.Text = Tools.GetEnumDescription(commonPlp.FecType);
                    CommonPlpRotationDisplay.Text = Tools.GetEnumDescription(commonPlp.Rotation);
                    CommonPlpFrameIntervalDisplay.Text = commonPlp.FrameInterval.ToString();
                    CommonTimeInterleaverLengthDisplay.Text = commonPlp.TimeInterleaverLength.ToString();
                    CommonTimeInterleaverTypeDisplay.Text = Tools.GetEnumDescription(commonPlp.TimeInterleaverType);
                    CommonInbandASignalingDisplay.Text = Tools.GetEnumDescription(commonPlp.InbandASignaling);
                    CommonInbandBSignalingDisplay.Text = Tools.GetEnumDescription(commonPlp.InbandBSignaling);
                    CommonPlpModeDisplay.Text = Tools.GetEnumDescription(commonPlp.Mode);
                    CommonNpdDisplay.Text = Tools.GetEnumDescription(commonPlp.Npd);
                }
            }
        }
        #endregion

        #region Clear Fields
        /// <summary>
        /// Resets the display fields in the Spectrum inversion group
        /// </summary>
        public void ClearSpectrumInversion()
        {
            SpectrumInversionDisplay.Text = "";
        }

        /// <summary>
        /// Resets the display fields in the DVB-C group
        /// </summary>
        public void ClearDvbcStatus()
        {
            DvbCConstellationDisplay.Text = "";
        }

        /// <summary>
        /// Resets the display fields in the DVB-T group
        /// </summary>
        public void ClearDvbtStatus()
        {
            ConstellationDisplay.Text = "";
            CodeRateDisplay.Text = "";
            GuardIntervalDisplay.Text = "";
            TransmissionDisplay.Text = "";
            HierarchyDisplay.Text = "";
        }

        /// <summary>
        /// Resets the display fields in the DVB-T2 L1 Pre group
        /// </summary>
        public void ClearL1PreSignaling()
        {
            BwExtendedDisplay.Text = "";
            L1GuardIntervalDisplay.Text = "";
            PaprDisplay.Text = "";
            L1ModulationDisplay.Text = "";
            L1CodeRateDisplay.Text = "";
            L1FecTypeDisplay.Text = "";
            PilotPatternDisplay.Text = "";
            NetworkIdDisplay.Text = "";
            SystemIdDisplay.Text = "";
            CellIdDisplay.Text = "";
            T2FramesDisplay.Text = "";
            DataSymbolsDisplay.Text = "";
            T2VersionDisplay.Text = "";
        }

        /// <summary>
        /// Resets the display fields in the DVB-T2 P1 group
        /// </summary>
        public void ClearP1Signaling()
        {
            T2ProfileDisplay.Text = "";
            SisoMisoDisplay.Text = "";
            FftSizeDisplay.Text = "";
        }

        /// <summary>
        /// Resets the display fields in the common PLP group
        /// </summary>
        public void ClearCommonPLP()
        {
            // The backing field is reset along with the labels, so the stored common PLP and the
            // display stay in step.
            commonPlp = new StreamSelectionPlp();

            CommonPlpIdDisplay.Text = "";
            CommonPlpTypeDisplay.Text = "";
            CommonPlpGroupIdDisplay.Text = "";
            CommonPlpModulationDisplay.Text = "";
            CommonPlpCodeRateDisplay.Text = "";
            CommonPlpFecTypeDisplay.Text = "";
            CommonPlpRotationDisplay.Text = "";
            CommonPlpFrameIntervalDisplay.Text = "";
            CommonTimeInterleaverLengthDisplay.Text = "";
            CommonTimeInterleaverTypeDisplay.Text = "";
            CommonInbandASignalingDisplay.Text = "";
            CommonInbandBSignalingDisplay.Text = "";
            CommonPlpModeDisplay.Text = "";
            CommonNpdDisplay.Text = "";
        }

        /// <summary>
        /// Resets the display fields in the Data PLP group
        /// </summary>
        public void ClearDataPLP()
        {
            // The backing field is reset along with the labels, so the stored data PLP and the
            // display stay in step.
            plp = new StreamSelectionPlp();

            PlpIdDisplay.Text = "";
            PlpTypeDisplay.Text = "";
            PlpGroupIdDisplay.Text = "";
            PlpModulationDisplay.Text = "";
            PlpCodeRateDisplay.Text = "";
            PlpFecTypeDisplay.Text = "";
            PlpRotationDisplay.Text = "";
            PlpFrameIntervalDisplay.Text = "";
            TimeInterleaverLengthDisplay.Text = "";
            TimeInterleaverTypeDisplay.Text = "";
            InbandASignalingDisplay.Text = "";
            InbandBSignalingDisplay.Text = "";
            PlpModeDisplay.Text = "";
            NpdDisplay.Text = "";
        }

        /// <summary>
        /// Resets the display fields in the ISDBT overview
        /// </summary>
        public void ClearIsdbTStatus()
        {
            IsdbtSystemIdDisplay.Text = "";
            IsdbtSystemModeDisplay.Text = "";
            IsdbtGuardIntervalDisplay.Text = "";
        }

        /// <summary>
        /// Resets the display fields of the ISDB-T layer settings
        /// </summary>
        public void ClearIsdbTLayerStatus()
        {
            // After this runs, the segment fields no longer read "0", so the next error rate
            // update shows values for all three layers until the segment counts are set again.
            SegmentCountADisplay.Text = "";
            SegmentCountBDisplay.Text = "";
            SegmentCountCDisplay.Text = "";

            ModulationSchemeADisplay.Text = "";
            ModulationSchemeBDisplay.Text = "";
            ModulationSchemeCDisplay.Text = "";

            CodeRateADisplay.Text = "";
            CodeRateBDisplay.Text = "";
            CodeRateCDisplay.Text = "";

            InterLeaveLengthADisplay.Text = "";
            InterLeaveLengthBDisplay.Text = "";
            InterLeaveLengthCDisplay.Text = "";

            PacketErrorRateADisplay.Text = "";
            PacketErrorRateBDisplay.Text = "";
            PacketErrorRateCDisplay.Text = "";

            PreRSBerADisplay.Text = "";
            PreRSBerBDisplay.Text = "";
            PreRSBerCDisplay.Text = "";
        }

        /// <summary>
        /// Calls all clear functions
        /// </summary>
        public void ClearAll()
        {
            // Each group is cleared independently. The order does not matter because no clear
            // method reads another group's fields.
            ClearSpectrumInversion();
            ClearDvbcStatus();
            ClearDvbtStatus();
            ClearL1PreSignaling();
            ClearP1Signaling();
            ClearDataPLP();
            ClearCommonPLP();
            ClearIsdbTStatus();
            ClearIsdbTLayerStatus();
        }
        #endregion

        /// <summary>
        /// Configures the display depending on the currently selected modulation type
        /// </summary>
        public ModulationType ModType
        {
            set
            {
                // The new mode is stored before SetupDisplay is called, so the layout is built for
                // the new mode and not the old one.
                modType = value;
                SetupDisplay();
            }
        }

        /// <summary>
        /// Sets the constellation field for DVB-C mode
        /// </summary>
        public Constellation DvbCConstellation
        {
            set
            {
                // This field is separate from the DVB-T constellation label, so each mode keeps
                // its own text.
                DvbCConstellationDisplay.Text = Tools.GetEnumDescription(value);
            }
        }

        /// <summary>
        /// Sets the constellation field for DVB-T mode
        /// </summary>
        public Constellation Constellation
        {
            set 
            { 
                ConstellationDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the code rate field for DVB-T mode
        /// </summary>
        public Coderate CodeRate
        {
            set 
            { 
                CodeRateDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the guard interval field for DVB-T mode
        /// </summary>
        public DvbTGuard GuardInterval
        {
            set 
            { 
                GuardIntervalDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the Fft field for DVB-T mode
        /// </summary>
        public Fft Fft
        {
            set 
            { 
                // The FFT value is shown in the transmission label.
                TransmissionDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the hierarchy field for DVB-T mode
        /// </summary>
        public Hierarchy Hierarchy
        {
            set 
            { 
                HierarchyDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the spectrum inversion field
        /// </summary>
        public SpectrumInversion SpectrumInversion
        {
            set 
            { 
                SpectrumInversionDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the extended bandwidth field for DVB-T2 mode
        /// </summary>
        public BwExt BwExtended
        {
            set 
            { 
                BwExtendedDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the guard interval field for DVB-T2 mode
        /// </summary>
        public DvbT2Guard L1GuardInterval
        {
            set 
            { 
                L1GuardIntervalDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the peak to average power ratio field for DVB-T2 mode
        /// </summary>
        public Papr Papr
        {
            set 
            { 
                PaprDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the modulation field for DVB-T2 mode
        /// </summary>
        public L1Modulation L1Modulation
        {
            set 
            { 
                L1ModulationDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the code rate field for DVB-T2 mode
        /// </summary>
        public L1CodeRate L1CodeRate
        {
            set 
            { 
                L1CodeRateDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the FEC type field for DVB-T2 mode
        /// </summary>
        public L1FecType L1FecType
        {
            set 
            { 
                L1FecTypeDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the pilot pattern field for DVB-T2 mode
        /// </summary>
        public PilotPattern PilotPattern
        {
            set 
            { 
                PilotPatternDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the network id field for DVB-T2 mode
        /// </summary>
        public int NetworkId
        {
            set 
            { 
                NetworkIdDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the system id field for DVB-T2 mode
        /// </summary>
        public int SystemId
        {
            set 
            { 
                SystemIdDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the cell id field for DVB-T2 mode
        /// </summary>
        public int CellId
        {
            set 
            { 
                CellIdDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the T2 frames field for DVB-T2 mode
        /// </summary>
        public int T2Frames
        {
            set 
            { 
                T2FramesDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the data symbol field for DVB-T2 mode
        /// </summary>
        public int DataSymbols
        {
            set 
            { 
                DataSymbolsDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the T2 version field for DVB-T2 mode
        /// </summary>
        public T2Version T2Version
        {
            set 
            { 
                T2VersionDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the T2 profile field for DVB-T2 mode
        /// </summary>
        public T2Profile T2Profile
        {
            set 
            { 
                T2ProfileDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the Siso Miso field for DVB-T2 mode
        /// </summary>
        public SisoMiso SisoMiso
        {
            set 
            { 
                SisoMisoDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the Fft size field for DVB-T2 mode
        /// </summary>
        public FftSize FftSize
        {
            set 
            { 
                FftSizeDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the PLP id field for DVB-T2 mode
        /// </summary>
        public int PlpId
        {
            set 
            { 
                // This writes only the label. The stored PLP object is not updated, so it can
                // differ from what is shown until the Plp property is set again.
                PlpIdDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the PLP type field for DVB-T2 mode
        /// </summary>
        public PlpType PlpType
        {
            set 
            { 
                // This writes only the label and leaves the stored PLP object unchanged.
                PlpTypeDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the PLP group id field for DVB-T2 mode
        /// </summary>
        public int PlpGroupId
        {
            set 
            { 
                // This writes only the label and leaves the stored PLP object unchanged.
                PlpGroupIdDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the PLP modulation field for DVB-T2 mode
        /// </summary>
        public L1Modulation PlpModulation
        {
            set 
            { 
                PlpModulationDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the PLP code rate field for DVB-T2 mode
        /// </summary>
        public PlpCodeRate PlpCodeRate
        {
            set 
            { 
                PlpCodeRateDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the PLP fec type field for DVB-T2 mode
        /// </summary>
        public PlpFecType PlpFecType
        {
            set 
            { 
                PlpFecTypeDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the rotation field for DVB-T2 mode
        /// </summary>
        public Rotation PlpRotation
        {
            set 
            { 
                PlpRotationDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the frame interval field for DVB-T2 mode
        /// </summary>
        public int PlpFrameInterval
        {
            set 
            { 
                PlpFrameIntervalDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the time interleaver length field for DVB-T2 mode
        /// </summary>
        public int TimeInterleaverLength
        {
            set 
            { 
                TimeInterleaverLengthDisplay.Text = value.ToString(); 
            }
        }

        /// <summary>
        /// Sets the interleaver type field for DVB-T2 mode
        /// </summary>
        public TimeInterleaverType TimeInterleaverType
        {
            set 
            { 
                TimeInterleaverTypeDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the inband A signaling field for DVB-T2 mode
        /// </summary>
        public Signaling InbandASignaling
        {
            set 
            { 
                InbandASignalingDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the inband B signaling field for DVB-T2 mode
        /// </summary>
        public Signaling InbandBSignaling
        {
            set 
            { 
                InbandBSignalingDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the plp mode field for DVB-T2 mode
        /// </summary>
        public Signaling PlpMode
        {
            set 
            { 
                // The value is of type Signaling and is shown through its enum description, like
                // the other PLP flags.
                PlpModeDisplay.Text = Tools.GetEnumDescription(value); 
            }
        }

        /// <summary>
        /// Sets the Npd field for DVB-T2 mode
        /// </summary>
        public Signaling NullPacketDetection
        {
            set
            {
                // This writes only the label and does not change the stored PLP object.
                NpdDisplay.Text = Tools.GetEnumDescription(value);
            }
        }

        /// <summary>
        /// Sets the isdbt guard interval field for ISDB-T mode
        /// </summary>
        public IsdbTGuard IsdbtGuardInterval
        {
            set
            {
                IsdbtGuardIntervalDisplay.Text = Tools.GetEnumDescription(value);
            }
        }

        /// <summary>
        /// Sets the ISDB-T system mode field for ISDB-T mode
        /// </summary>
        public IsdbTSystemMode IsdbtSystemMode
        {
            set
            {
                IsdbtSystemModeDisplay.Text = Tools.GetEnumDescription(value);
            }
        }

        /// <summary>
        /// Sets the ISDB-T system id field for ISDB-T mode
        /// </summary>
        public IsdbTSystemId IsdbtId
        {
            set
            {
                IsdbtSystemIdDisplay.Text = Tools.GetEnumDescription(value);
            }
        }

        /// <summary>
        /// Sets the segment counts for ISDB-T layers A, B and C. Input is a list of integers in this order: A, B then C
        /// </summary>
        public List<int> IsdbtLayerSegCount
        {
            set
            {
                // The list must hold at least three items, in the order A, B, C. A shorter list
                // throws ArgumentOutOfRangeException after the earlier layers are already written.
                // Any extra items are ignored.
                SegmentCountADisplay.Text = value[0].ToString();
                SegmentCountBDisplay.Text = value[1].ToString();
                SegmentCountCDisplay.Text = value[2].ToString();
            }
        }

        /// <summary>
        /// Sets the modulation scheme for ISDB-T layers A, B and C. Input is a list of Constellations in this order: A, B then C
        /// </summary>
        public List<Constellation> IsdbtLayerModSchemes
        {
            set
            {
                // This uses the same three-item A, B, C rule as IsdbtLayerSegCount.
                ModulationSchemeADisplay.Text = Tools.GetEnumDescription(value[0]);
                ModulationSchemeBDisplay.Text = Tools.GetEnumDescription(value[1]);
                ModulationSchemeCDisplay.Text = Tools.GetEnumDescription(value[2]);
            }
        }

        /// <summary>
        /// Sets the code rates for ISDB-T layers A, B and C. Input is a list of Code rates in this order: A, B then C
        /// </summary>
        public List<IsdbTCoderate> IsdbtLayerCodeRates
        {
            set
            {
                // This uses the same three-item A, B, C rule as IsdbtLayerSegCount.
                CodeRateADisplay.Text = Tools.GetEnumDescription(value[0]);
                CodeRateBDisplay.Text = Tools.GetEnumDescription(value[1]);
                CodeRateCDisplay.Text = Tools.GetEnumDescription(value[2]);
            }
        }

        /// <summary>
        /// Sets the interleave lengths for ISDB-T layers A, B and C. Input is a list of integers in this order: A, B then C
        /// </summary>
        public List<int> IsdbtLayerInterLeaveLengths
        {
            set
            {
                // A negative interleave length is shown as "--" rather than as a number. The same
                // rule applies to each layer on its own.
                if (value[0] < 0)
                {
                    InterLeaveLengthADisplay.Text = "--";
                }
                else
                {
                    InterLeaveLengthADisplay.Text = value[0].ToString();
                }

                if (value[1] < 0)
                {
                    InterLeaveLengthBDisplay.Text = "--";
                }
                else
                {
                    InterLeaveLengthBDisplay.Text = value[1].ToString();
                }

                if (value[2] < 0)
                {
                    InterLeaveLengthCDisplay.Text = "--";
                }
                else
                {
                    InterLeaveLengthCDisplay.Text = value[2].ToString();
                }

            }
        }

        /// <summary>
        /// Sets the packet error rates for ISDB-T layers A, B and C. Input is a list of doubles in this order: A, B then C
        /// </summary>
        public List<double> IsdbtLayerPer
        {
            set
            {
                // Only layer A is checked here; B and C get their own checks below, so each layer
                // is masked on its own.
                if (SegmentCountADisplay.Text != "0")
                {
                    // A layer counts as inactive only when its segment count field reads exactly
                    // "0", so IsdbtLayerSegCount must be set before this property or the check
                    // reads stale text. A cleared segment field does not read "0", so the rate is
                    // shown.
                    PacketErrorRateADisplay.Text = TransformErrorRate(value[0]);
                }
                else
                {
                    PacketErrorRateADisplay.Text = "--";
                }
                if (SegmentCountBDisplay.Text != "0")
                {
                    PacketErrorRateBDisplay.Text = TransformErrorRate(value[1]);
                }
                else
                {
                    PacketErrorRateBDisplay.Text = "--";
                }
                if (SegmentCountCDisplay.Text != "0")
                {
                    PacketErrorRateCDisplay.Text = TransformErrorRate(value[2]);
                }
                else
                {
                    PacketErrorRateCDisplay.Text = "--";
                }
            }
        }

        /// <summary>
        /// Sets the Pre Rs Bit error rates for ISDB-T layers A, B and C. Input is a list of doubles in this order: A, B then C
        /// </summary>
        public List<double> IsdbtLayerPreRsBer
        {
            set
            {
                // This follows the same rule as IsdbtLayerPer: a layer whose segment count text is
                // "0" shows "--", and any other text shows the formatted rate. Set the segment
                // counts first.
                if (SegmentCountADisplay.Text != "0")
                {
                    PreRSBerADisplay.Text = TransformErrorRate(value[0]); 
                }
                else
                {
                    PreRSBerADisplay.Text = "--";
                }
                if (SegmentCountBDisplay.Text != "0")
                {
                    PreRSBerBDisplay.Text = TransformErrorRate(value[1]);
                }
                else
                {
                    PreRSBerBDisplay.Text = "--";
                }
                if (SegmentCountCDisplay.Text != "0")
                {
                    PreRSBerCDisplay.Text = TransformErrorRate(value[2]);
                }
                else
                {
                    PreRSBerCDisplay.Text = "--";
                }
            }
        }

        /// <summary>
        /// Transforms an error rate from the modulator into a layer state display usable string
        /// </summary>
        /// <param name="errorRate">Velnotra16.dll can occassionally return double.NaN which is how error rates less than 1E-009 are indicated</param>
        public string TransformErrorRate(double errorRate)
        {
            string transformedErrorRate;

            // A zero rate gets the same "<1.0E-09" text as NaN and tiny values, so a perfect
            // reading never shows as "0.0E00".
            if (errorRate == 0)
            {
                transformedErrorRate = "<1.0E-09";
            }
            else if (double.IsNaN(errorRate) || errorRate < 1E-09)
            {
                transformedErrorRate = "<1.0E-09";
            }
            else
            {
                // Rates at or above 1E-09 use one mantissa digit and a two-digit exponent, for
                // example 0.000025 gives "2.5E-05" and 0.0123 gives "1.2E-02". The application's
                // culture sets the decimal separator.
                transformedErrorRate = errorRate.ToString("0.0E-00", Settings.Types.Settings.VelnoTraCulture);
            }
            return transformedErrorRate;
        }

        /// <summary>
        /// Sets the DVB-C2 bandwith field for DVB-C2 mode
        /// </summary>
        public int DvbC2Bandwidth
        {
            set
            {
                // The bandwidth is shown as a plain integer with no unit added.
                C2Bandwidth.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets the DVB-C2 guard interval field for DVB-C2 mode
        /// </summary>
        public DvbC2Guard DvbC2GuardIntverval
        {
            set
            {
                C2GuardInverval.Text = Tools.GetEnumDescription(value);
            }
        }

        /// <summary>
        /// Sets the DVB-C2 frame length field for DVB-C2 mode
        /// </summary>
        public int DvbC2FrameLength
        {
            set
            {
                C2FrameLength.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets the DVB-C2 data slice count field for DVB-C2 mode
        /// </summary>
        public int DvbC2DslicCount
        {
            set
            {
                C2NumberOfDSlices.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets the DVB-C2 notch band count field for DVB-C2 mode
        /// </summary>
        public int DvbC2NotchBandCount
        {
            set
            {
                C2NumberOfNotchBands.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets the DVB-C2 data slice id field for DVB-C2 mode
        /// </summary>
        public int DvbC2DsliceId
        {
            set
            {
                C2DsliceId.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets the DVB-C2 tune position field for DVB-C2 mode
        /// </summary>
        public int DvbC2DsliceTunePosition
        {
            set
            {
                C2DsliceTunePosition.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets the DVB-C2 left side offset position field for DVB-C2 mode
        /// </summary>
        public int DvbC2DsliceOffsetLeft
        {
            set
            {
                C2DsliceOffsetLeft.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets the DVB-C2 right side offset position field for DVB-C2 mode
        /// </summary>
        public int DvbC2DsliceOffsetRight
        {
            set
            {
                C2DsliceOffsetRight.Text = value.ToString();
            }
        }

        /// <summary>
        /// Sets the DVB-C2 time interleaver depth field for DVB-C2 mode
        /// </summary>
        public DvbC2DataSliceTiDepth DvbC2DsliceTimeInterLeaverDepth
        {
            set
            {
                C2DsliceTimeInterleaverDepth.Text = Tools.GetEnumDescription(value);
            }
        }

        /// <summary>
        /// Sets the DVB-C2 data slice type field for DVB-C2 mode
        /// </summary>
        public DvbC2DataSliceType DvbC2DsliceType
        {
            set
            {
                C2DsliceType.Text = Tools.GetEnumDescription(value);
            }
        }

        /// <summary>
        /// Sets the DVB-C2 data slice fec header type field for DVB-C2 mode
        /// </summary>
        public DvbC2DataSliceFecHdrType DvbC2DsliceFecHeaderType
        {
            set
            {
                C2DsliceFecHeaderType.Text = Tools.GetEnumDescription(value);
            }
        }
    }
}
