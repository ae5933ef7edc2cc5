/*
 * Translates a ModulationType into the GarleRio demodulator's mode, Param0, Param1 and symbol-rate
 * integers. Unless only a sync tune is requested, it sends them through m_TsIn.SetDemodControl.
 * The two mapping switches run first and store their results in fields. The QAM test, the Param1
 * choice and the symbol-rate choice are then derived from those fields, so the order of steps in
 * SetAcquire matters. All of this runs under m_Lock, so concurrent calls cannot interleave the
 * field updates with the control call.
 */
using System.Xml.Serialization;
using DTAPINET;
using VelnoTra.Settings.Types;

namespace VelnoTra.Devices.Shared.Demod {
    /// <summary>
    /// Maps the shared ModulationType onto the GarleRio demodulator's integer mode, annex and
    /// symbol-rate parameters and sends them under a lock.
    /// </summary>
    public class DemodGarleRio : Demod {

        #region constants
        /// <summary>
        /// Used wherever a value is not given explicitly: Param1 for all but Annex B QAM, and the
        /// symbol rate for every non-QAM mode and for Annex B.
        /// </summary>
        private const int DemodAuto = -1;
        private const int DemodParam0None = 0;
        private const int DemodJ83AnnexC = 1;
        private const int DemodJ83AnnexA = 2;
        private const int DemodJ83AnnexB = 3;
        /// <summary>
        /// Param1 value used only for QAM with Annex B; every other case sends DemodAuto.
        /// </summary>
        private const int DemodParam1AnnexB = 15;
        private const int DemodModQam16 = 4;
        private const int DemodModQam32 = 5;
        private const int DemodModQam64 = 6;
        private const int DemodModQam128 = 7;
        private const int DemodModQam256 = 8;
        private const int DemodModAtsc = 10;
        #endregion

        #region private variables
        private int m_GarleRioParam0;
        private int m_GarleRioModType;
        private object m_Lock = new object();
        #endregion

        public DemodGarleRio(I2cCommDecTec i2c)
            : base(i2c) {
            m_GarleRioModType = 0;
            m_GarleRioParam0 = 0;
            m_TsIn = null;
        }

        /// <summary>
        /// Stores the new mode and reuses the last stored m_SymbolRate, so the symbol rate itself
        /// is not changed here.
        /// </summary>
        public override bool SetAcquire(ModulationType mode, bool syncTuneOnly) {
            m_ModulationType = mode;
            return SetAcquire(m_ModulationType, m_SymbolRate, syncTuneOnly);
        }

        private bool SetAcquire(ModulationType mode, long symbolRate, bool syncTuneOnly) {
            // Starts as a failure code, so the method returns false when m_TsIn is null and
            // nothing is sent.
            DTAPI_RESULT res = DTAPI_RESULT.DTAPI_E_ATTACHED;
            int symRate;

            lock (m_Lock) {
                if (m_TsIn != null) {
                    // Type and Param0 are set first because IsQam, GetGarleRioSymbolRate and
                    // GetDemodParam1 all read these fields.
                    m_GarleRioModType = GetGarleRioModulationType(mode);

                    m_GarleRioParam0 = GetDemodParam0(mode);

                    /* Determine demod Param1 and SymRate */
                    symRate = GetGarleRioSymbolRate((short)mode, (int)symbolRate);

                    /* Set demodulator mode */
                    if (!syncTuneOnly) {
                        res = m_TsIn.SetDemodControl(m_GarleRioModType, m_GarleRioParam0, GetDemodParam1(), symRate);
                    } else {
                        // A sync-only tune still recomputes the fields but sends nothing to the
                        // device, and it reports success.
                        res = DTAPI_RESULT.DTAPI_OK;
                    }

                    // The register update follows the control call and happens only for QAM modes
                    // actually sent to the device.
                    if (IsQam() && !syncTuneOnly)
                        UpdateDiffIntRegister();
                }
            }

            return (res == DTAPI_RESULT.DTAPI_OK);
        }

        /// <summary>
        /// Example: Qam64A gives type 6 and Param0 2, so the caller's rate is passed through.
        /// Qam64B gives Param0 3 and EightVsb gives type 10, and both return DemodAuto (-1).
        /// </summary>
        private int GetGarleRioSymbolRate(short mode, int symbolRate) {
            if (IsQam() == true) {
                if (m_GarleRioParam0 == DemodJ83AnnexB)
                    return DemodAuto;
                else
                    return symbolRate;
            }
            else {
                return DemodAuto;
            }
        }

        private bool IsQam() {
            switch (m_GarleRioModType) {
                case DemodModQam16:
                case DemodModQam32:
                case DemodModQam64:
                case DemodModQam128:
                case DemodModQam256:
                    return true;
            }
            return false;
        }

        private int GetDemodParam1() {
            // Qam256B yields 15; Qam256A, Qam256C and all VSB modes yield DemodAuto.
            return (IsQam() && m_GarleRioParam0 == DemodJ83AnnexB) ? DemodParam1AnnexB : DemodAuto;
        }

        private int GetDemodParam0(ModulationType mode) {
            switch (mode) {
                case ModulationType.EightVsb:
                case ModulationType.SixteenVsb:
                    return DemodParam0None;
                case ModulationType.Qam16A:
                case ModulationType.Qam32A:
                case ModulationType.Qam64A:
                case ModulationType.Qam128A:
                case ModulationType.Qam256A:
                    return DemodJ83AnnexA;
                case ModulationType.Qam64B:
                case ModulationType.Qam256B:
                    return DemodJ83AnnexB;
                case ModulationType.Qam16C:
                case ModulationType.Qam32C:
                case ModulationType.Qam64C:
                case ModulationType.Qam128C:
                case ModulationType.Qam256C:
                    return DemodJ83AnnexC;
            }

            // Modes not listed fall back to no annex, the same as the VSB modes.
            return DemodParam0None;
        }

        private int GetGarleRioModulationType(ModulationType mode) {
            switch (mode) {
                case ModulationType.Qam16A:
                case ModulationType.Qam16C:
                    return DemodModQam16;
                case ModulationType.Qam32A:
                case ModulationType.Qam32C:
                    return DemodModQam32;
                case ModulationType.Qam64A:
                case ModulationType.Qam64B:
                case ModulationType.Qam64C:
                    return DemodModQam64;
                case ModulationType.Qam128A:
                case ModulationType.Qam128C:
                    return DemodModQam128;
                case ModulationType.Qam256A:
                case ModulationType.Qam256B:
                case ModulationType.Qam256C:
                    return DemodModQam256;
            }
            // Every mode not listed as QAM, including both VSB modes, is sent as the ATSC mode,
            // which IsQam treats as non-QAM.
            return DemodModAtsc;
        }
    }
}
