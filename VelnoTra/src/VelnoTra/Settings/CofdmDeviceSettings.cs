/*
 * Holds one public value per demodulation parameter, mostly enums from Types, with no logic beyond
 * the constructor. The constructor puts the parameters it covers into Auto or Unknown and starts
 * StreamSelections empty. It also fills six ISDB-T per-layer lists with three placeholder entries
 * each. Every member it does not touch keeps the C# default for its type.
 */
namespace VelnoTra.Settings
{
    using VelnoTra;
    using System.Collections.Generic;

    public class CofdmDeviceSettings : DeviceSpecificSettings
    {
        /// <summary>
        /// A public field rather than a property; the constructor starts it as an empty list, never
        /// null.
        /// </summary>
        public System.Collections.Generic.List<StreamSelection> StreamSelections;

        public VelnoTra.Settings.Types.Hierarchy Hierarchy { get; set; }

        public VelnoTra.Settings.Types.Coderate CodeRate { get; set; }

        public VelnoTra.Settings.Types.Constellation Constellation { get; set; }

        public VelnoTra.Settings.Types.DvbTGuard GuardInterval { get; set; }

        public VelnoTra.Settings.Types.Fft Fft { get; set; }

        public VelnoTra.Settings.Types.SpectrumInversion SpectrumInversion { get; set; }

        public VelnoTra.Settings.Types.BwExt BwExtended { get; set; }

        public VelnoTra.Settings.Types.DvbT2Guard L1GuardInterval { get; set; }

        public VelnoTra.Settings.Types.Papr Papr { get; set; }

        public VelnoTra.Settings.Types.L1Modulation L1Modulation { get; set; }

        public VelnoTra.Settings.Types.L1CodeRate L1CodeRate { get; set; }

        public VelnoTra.Settings.Types.L1FecType L1FecType { get; set; }

        public VelnoTra.Settings.Types.PilotPattern PilotPattern { get; set; }

        public int NetworkId { get; set; }

        public int SystemId { get; set; }

        public int CellId { get; set; }

        public int T2Frames { get; set; }

        public int DataSymbols { get; set; }

        public VelnoTra.Settings.Types.T2Version T2Version { get; set; }

        public VelnoTra.Settings.Types.T2Profile T2Profile { get; set; }

        public VelnoTra.Settings.Types.SisoMiso SisoMiso { get; set; }

        public VelnoTra.Settings.Types.FftSize FftSize { get; set; }

        public VelnoTra.Settings.Types.IsdbTGuard IsdbtGuardInterval { get; set; }

        public VelnoTra.Settings.Types.IsdbTSystemMode IsdbtSystemMode { get; set; }

        public VelnoTra.Settings.Types.IsdbTSystemId IsdbtId { get; set; }

        /// <summary>
        /// The constructor creates each of the six Isdbt layer lists below with three entries, so
        /// indices 0 to 2 can be read or assigned without Add; the setters still let a list of
        /// another length be swapped in.
        /// </summary>
        public System.Collections.Generic.List<int> IsdbtLayerSegCount { get; set; }

        public System.Collections.Generic.List<VelnoTra.Settings.Types.Constellation> IsdbtLayerModSchemes { get; set; }

        public System.Collections.Generic.List<VelnoTra.Settings.Types.IsdbTCoderate> IsdbtLayerCodeRates { get; set; }

        public System.Collections.Generic.List<int> IsdbtLayerInterLeaveLengths { get; set; }

        public System.Collections.Generic.List<double> IsdbtLayerPreRSBer { get; set; }

        public System.Collections.Generic.List<double> IsdbtLayerPer { get; set; }

        /// <summary>
        /// The DvbC2 integers start at zero, the int default; the constructor sets none of them.
        /// </summary>
        public int DvbC2Bandwidth { get; set; }

        public VelnoTra.Settings.Types.DvbC2Guard DvbC2GuardIntverval { get; set; }

        public int DvbC2FrameLength { get; set; }

        public int DvbC2DslicCount { get; set; }

        public int DvbC2NotchBandCount { get; set; }

        public int DvbC2DsliceId { get; set; }
       
        public int DvbC2DsliceTunePosition { get; set; }

        public int DvbC2DsliceOffsetLeft { get; set; }

        public int DvbC2DsliceOffsetRight { get; set; }


        public VelnoTra.Settings.Types.DvbC2DataSliceTiDepth DvbC2DsliceTimeInterLeaverDepth { get; set; }
        public VelnoTra.Settings.Types.DvbC2DataSliceType DvbC2DsliceType { get; set; }
        public VelnoTra.Settings.Types.DvbC2DataSliceFecHdrType DvbC2DsliceFecHeaderType { get; set; }
        public VelnoTra.Settings.Types.DvbC2DataSliceConfig DvbC2DsliceConfiguration { get; set; }
        public VelnoTra.Settings.Types.DvbC2DataSliceLeftNotch DvbC2DsliceLeftNotch { get; set; }


        public int DvbC2DslicePlpCount { get; set; }

        public int DvbC2PlpId { get; set; }

        public VelnoTra.Settings.Types.DvbC2PlpBundled DvbC2PlpBundled { get; set; }

        public VelnoTra.Settings.Types.DvbC2PlpType DvbC2PlpType { get; set; }

        public VelnoTra.Settings.Types.DvbC2PlpPayloadType DvbC2PlpPayloadType { get; set; }

        public int DvbC2PlpGroupId { get; set; }

        public VelnoTra.Settings.Types.DvbC2L1FecType DvbC2PlpFecType { get; set; }

        public VelnoTra.Settings.Types.DvbC2L1Modulation DvbC2PlpModulaiton { get; set; }

        public VelnoTra.Settings.Types.DvbC2PlpCodeRate DvbC2PlpCodeRate { get; set; }

        /// <summary>
        /// Properties left out here start at whichever member of their enum has the value zero.
        /// These include BwExtended, Papr, L1CodeRate, L1FecType, PilotPattern, T2Version,
        /// T2Profile and every DvbC2 enum.
        /// </summary>
        public CofdmDeviceSettings()
        {
            this.StreamSelections = new System.Collections.Generic.List<StreamSelection>();
            this.Hierarchy = VelnoTra.Settings.Types.Hierarchy.Auto;
            this.CodeRate = VelnoTra.Settings.Types.Coderate.Auto;
            this.Constellation = VelnoTra.Settings.Types.Constellation.Auto;
            // Guard interval, FFT, L1 guard and modulation, SisoMiso, FFT size and the ISDB-T
            // mode, guard and id start at Unknown, while hierarchy, code rate, constellation and
            // spectrum inversion start at Auto.
            this.GuardInterval = VelnoTra.Settings.Types.DvbTGuard.Unknown;
            this.Fft = VelnoTra.Settings.Types.Fft.Unknown;
            this.SpectrumInversion = VelnoTra.Settings.Types.SpectrumInversion.Auto;
            this.L1GuardInterval = VelnoTra.Settings.Types.DvbT2Guard.Unknown;
            this.L1Modulation = VelnoTra.Settings.Types.L1Modulation.Unknown;
            this.SisoMiso = VelnoTra.Settings.Types.SisoMiso.Unknown;
            this.FftSize = VelnoTra.Settings.Types.FftSize.Unknown;
            IsdbtGuardInterval = VelnoTra.Settings.Types.IsdbTGuard.Unknown;
            IsdbtSystemMode = VelnoTra.Settings.Types.IsdbTSystemMode.Unknown;
            IsdbtId = VelnoTra.Settings.Types.IsdbTSystemId.Unknown;

            // The capacity of 3 only presizes the lists; they stay empty until the loop below adds
            // to them.
            IsdbtLayerCodeRates = new System.Collections.Generic.List<VelnoTra.Settings.Types.IsdbTCoderate>(3);
            IsdbtLayerModSchemes = new System.Collections.Generic.List<Types.Constellation>(3);
            IsdbtLayerSegCount = new System.Collections.Generic.List<int>(3);
            IsdbtLayerInterLeaveLengths = new System.Collections.Generic.List<int>(3);
            IsdbtLayerPer = new System.Collections.Generic.List<double>(3);
            IsdbtLayerPreRSBer = new System.Collections.Generic.List<double>(3);

            // Adds one entry per list on each pass, so after three passes all six lists have
            // exactly three entries at matching indices.
            for (uint i = 0; i < 3; i++)
            {
                IsdbtLayerSegCount.Add(0);
                // Layer schemes and code rates start at Invalid, unlike the single Constellation
                // above, which starts at Auto; counts, lengths and error figures start at zero.
                IsdbtLayerModSchemes.Add(VelnoTra.Settings.Types.Constellation.Invalid);
                IsdbtLayerCodeRates.Add(VelnoTra.Settings.Types.IsdbTCoderate.Invalid);
                IsdbtLayerInterLeaveLengths.Add(0);
                IsdbtLayerPreRSBer.Add(0.0);
                IsdbtLayerPer.Add(0.0);
            }
        }
    }
}
