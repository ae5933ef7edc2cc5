using System;
using System.Threading;
using VelnoTra.Data;
using VelnoTra.Settings.Types;


namespace VelnoTra.Devices.Shared.Tuners
{
    /// <summary>
    /// Owns two tuners of the same chip type on one I2C link. The receiver sits at 0x63 and the
    /// measure tuner at 0x60. Both take the same bandwidth, frequency and mode, and each keeps its
    /// own IF.
    /// </summary>
    public class DualTuner
    {
        #region Fields

        private const int I2C_ADDRESS_RECEIVER = 0x63;
        private const int I2C_ADDRESS_MEASURE = 0x60;

        /// <summary>
        /// Both fields stay null when CreateTuner does not know the tuner type. Every per-tuner
        /// helper checks for null and reports through OutputStatus, so it does not throw.
        /// </summary>
        Tuner m_TunerReceiver;
        public Tuner m_TunerMeasure;

        private TunersCallbackError m_FireError;

        //constructor variables
        private I2cCommDecTec m_I2c;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public DualTuner(I2cCommDecTec i2c, TunerType_e tunerType)
        {
            //pass variables
            m_I2c = i2c;

            // No handler is set until RegisterErrorHandler is called. Any failure during
            // construction, including InitializeIf, is therefore never reported.
            m_FireError = null;

            m_TunerReceiver = CreateTuner(m_I2c, I2C_ADDRESS_RECEIVER, tunerType);
            m_TunerMeasure = CreateTuner(m_I2c, I2C_ADDRESS_MEASURE, tunerType);

            // The return value is ignored. An unknown tuner type leaves a DualTuner that builds,
            // and IsTunerInitialized is the only way to find this out.
            InitializeIf();
        }

        #region Public Methods

        /// <summary>
        /// This method creates the tuners dynamically based on the tuner type and address values passed to it.
        /// </summary>
        private Tuner CreateTuner(I2cCommDecTec i2c, int addrReceiver, TunerType_e tunerType)
        {
            // Only MxL201Rf maps to a concrete class. Any other value returns null, and the rest
            // of this class handles that as an uninitialised tuner.
            switch (tunerType)
            {
                case TunerType_e.MxL201Rf:
                    return new Mxl201Rft(i2c, Convert.ToByte(addrReceiver));
                default:
                    return null;        
            }
        }

        /// <summary>
        /// Set up the IF frequencies for both tuners.
        /// </summary>
        private bool InitializeIf()
        {
                        
            //check the tuners are initialized, i.e not null
            if (m_TunerReceiver != null && m_TunerMeasure != null)
            {
                //get the chip revision
                m_TunerReceiver.GetChipId();
                // The chip id is read but not stored. SetIfFrequency only records a field, so the
                // IFs take effect at the next Init of each tuner.
                m_TunerMeasure.GetChipId();

                //set the IF frequency for receiver, if demod is asked for they will be changed accordingly.
                m_TunerReceiver.SetIfFrequency((uint)6000000);

                //set the IF frequency, spectrum for measurement thread.
                m_TunerMeasure.SetIfFrequency((uint)44000000);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Register an event handler to print an error string to the user
        /// </summary>
        public void RegisterErrorHandler(TunersCallbackError errorHandler)
        {
            m_FireError = errorHandler;
        }

        /// <summary>
        /// check to see if both tuners are initialized or not 
        /// </summary>
        public bool IsTunerInitialized()
        {
            if(m_TunerReceiver!=null && m_TunerMeasure!=null)
                return true;

            return false;
        }

        /// <summary>
        /// Configure both tuners to the modulation type, bandwidth, and frequency specified by the arguments passed to this method.
        /// </summary>
        public bool Tune(ModulationType demodMode, int bandwidth, int frequency)
        {
            bool retVal = false;

            // The assignment inside the condition is intended. Bandwidth and frequency are sent
            // only when the mode step succeeds. The mode step returns false when either tuner
            // fails.
            if (retVal = SetupModulationMode(demodMode))
            {
                retVal = Tune(bandwidth, frequency);
            }

            return retVal;
        }

        /// <summary>
        /// Set channel bandwidth and frequency for  both tuners, based on the arguments passed to this method.
        /// </summary>
        public bool Tune(int bandwidth, int frequency)
        {
            bool retVal = false;

            // Bandwidth is set before frequency. SetRfFrequency(Tuner, int) calls Tune on the
            // chip, which can apply the bandwidth already stored. The 30 ms settle runs only after
            // both steps report success.
            if (retVal = SetBandwidth(bandwidth))
            {
                if (retVal = SetRfFrequency(frequency))
                {
                    //pause for tuners to settle
                    Thread.Sleep(30);   
                }
            }

            return retVal;
        }

        /// <summary>
        /// Enable/Disable the inversion of the spectrum for the measure tuner.
        /// </summary>
        public bool InvertMeasurementSpectrum(bool invert)
        {
            bool retVal = false;
            if (m_TunerMeasure!=null)
            {
                // Init runs only when the stored inversion really changed. Asking for the state
                // the tuner already has returns false and the chip is not re-initialised.
                if (retVal= m_TunerMeasure.InvertSpectrum(invert))
                {
                    retVal = m_TunerMeasure.Init();
                }
            }
            else
            {
                OutputStatus("DualTuner::InvertMeasurementSpectrum (unitialized tuner)", "Error Tuner");
            }
            return retVal;
        }

        /// <summary>
        /// Set the frequency for the measure tuner.
        /// </summary>
        public bool SetMeasurementFrequency(int frequency)
        {
            bool retVal = false;

            retVal = SetRfFrequency(m_TunerMeasure, frequency);

            //pause for tuners to settle
            Thread.Sleep(30);

            // A failure is reported through the error callback and returns false, so callers
            // can tell from the return value that the frequency was not applied.
            if (retVal)
            {
                return true;
            }
            else
            {
                OutputStatus("Measure tuner Error, frequency: ", Convert.ToString(frequency));
                return false;
            }

        }

        /// <summary>
        /// Set bandwidth for both the tuners.
        /// </summary>
        public bool SetBandwidth(int bandwidth)
        {
            bool retValReceiver = false;
            bool retValTuner = false;

            // Both tuners are always attempted, even if the first one fails. When both fail, only
            // the receiver error is reported.
            retValReceiver = SetBandwidth(m_TunerReceiver, bandwidth);
            retValTuner = SetBandwidth(m_TunerMeasure, bandwidth);

            // True is returned only when both tuners succeed. Details of each tuner reach the
            // caller through the callback.
            if (retValReceiver && retValTuner)
            {
                OutputStatus("Receiver tuner bandwidth set: ", Convert.ToString(bandwidth));       
                OutputStatus("Measure tuner bandwidth set: ", Convert.ToString(bandwidth));
                return true;
            }
            else if (!retValReceiver)
            {
                OutputStatus("Receiver tuner ERROR, bandwidth: ", Convert.ToString(bandwidth)); 
                return false;
            }
        
            OutputStatus("Measure tuner ERROR, bandwidth: ", Convert.ToString(bandwidth));
            return false;            
        }

        /// <summary>
        /// Calculates the input signal strength of the RF input signal at the measure tuner.
        /// </summary>
        public bool GetPowerMeasure(ref float rfInputLevel)
        {
            return GetRfInputPower(m_TunerMeasure, ref rfInputLevel);
        }

        /// <summary>
        /// Calculates the input signal strength of the RF input signal at the receiver tuner
        /// </summary>
        public bool GetPowerReceiver(ref float rfInputLevel)
        {
            return GetRfInputPower(m_TunerReceiver, ref rfInputLevel);
        }
        /// <summary>
        /// Calculate the input signal strength of the RF input signal for the tuner passed to the parameter of this method.
        /// </summary>
        public bool GetRfInputPower(Tuner tuner, ref float rfInputLevel)
        {
            bool retVal = false;

            if (tuner != null)
            {
                // The tuner's measured level is handed back through the caller's ref.
                retVal = tuner.CheckRfInputPower(ref rfInputLevel);

                if (!retVal)
                    OutputStatus("DualTuner::GetRfInputPower", "Error Tuner");
            }
            else
            {
                OutputStatus("DualTuner::GetRfInputPower (unitialized tuner)", "Error Tuner");
            }

            return retVal;
        }

        /// <summary>
        /// Query the tuner for the status of both RF and Reference Synthesizer for the measure tuner.
        /// </summary>
        public bool GetLockStatusMeasure(ref bool rfLock, ref bool refLock)
        {
            return GetLockStatus(m_TunerMeasure, ref rfLock, ref refLock);
        }

        /// <summary>
        /// Query the tuner for the status of both RF and Reference Synthesizer for the receiver tuner.
        /// </summary>
        public bool GetLockStatusReceiver(ref bool rfLock, ref bool refLock)
        {        
            return GetLockStatus(m_TunerReceiver, ref rfLock, ref refLock);
        }

        /// <summary>
        /// Query the tuner passed to the parameter of this method for the status of both RF and Reference Synthesizer.
        /// </summary>
        public bool GetLockStatus(Tuner tuner, ref bool rfLock, ref bool refLock)
        {
            if (tuner != null)
            {
                // The RF synth result is overwritten by the reference synth result, so only the
                // reference lock call decides retVal. Both lock flags reach the caller through its
                // refs.
                bool retVal = tuner.RfSynthLockStatus(ref rfLock);
                retVal = tuner.RefSynthLockStatus(ref refLock);

                // The message text names GetRfInputPower even though this is the lock query.
                if (!retVal)
                    OutputStatus("DualTuner::GetRfInputPower", "Error Tuner");

                return retVal;
            }
            else
            {
                OutputStatus("DualTuner::GetRfInputPower (unitialized tuner)", "Error Tuner");
            }

            return false;

        }

        /// <summary>
        /// Set the frequency for both tuners.
        /// </summary>
        public bool SetRfFrequency(int frequency)
        {
            bool retValReceiver = false;
            bool retValTuner = false;

            retValReceiver = SetRfFrequency(m_TunerReceiver, frequency);
            retValTuner = SetRfFrequency(m_TunerMeasure, frequency);

            // Both tuners are tuned to the same RF frequency. As in SetBandwidth, true is returned
            // only when both succeed, and only the receiver error is reported when both fail.
            if (retValReceiver && retValTuner)
            {
                 OutputStatus("Receiver tuner RF frequency set: ", Convert.ToString((int)frequency));       
                 OutputStatus("Measure tuner frequency set: ", Convert.ToString((int)frequency));
                return true;
            }
            else if (!retValReceiver)
            {
                OutputStatus("Receiver tuner ERROR, frequency: ", Convert.ToString((int)frequency)); 
                return false;
            }
        
            OutputStatus("Measure tuner ERROR, frequency: ", Convert.ToString((int)frequency));
            return false;            
        }

        /// <summary>
        /// Configure both tuners for the modulation type passed to the parameter of this method.
        /// </summary>
        public bool SetupModulationMode(ModulationType demodMode)
        {
            bool retValReceiver = false;
            bool retValTuner = false;

            retValReceiver = SetupModulationMode(m_TunerReceiver, demodMode);
            retValTuner = SetupModulationMode(m_TunerMeasure, demodMode);

            // Only when both tuners succeed does Tune(mode, bw, freq) go on to the bandwidth and
            // frequency steps.
            if (retValReceiver && retValTuner)
            {
                OutputStatus("Rceiver tuner SetupModulationMode: ", Convert.ToString(demodMode));
                OutputStatus("Measure tuner SetupModulationMode: ", Convert.ToString(demodMode));
                return true;
            }
            else if (!retValReceiver)
            {
                OutputStatus("Receiver tuner ERROR, SetupModulationMode: ", Convert.ToString(demodMode)); 
                return false;                
            }
        
            OutputStatus("Measure tuner ERROR, SetupModulationMode: ", Convert.ToString(demodMode));
            return false;            
        }

        public bool Test(int test)
        {
            bool retValReceiver = false; 
            bool retValTuner = false;

            retValReceiver = Test(m_TunerReceiver, test);
            retValTuner = Test(m_TunerMeasure, test);

            if (retValReceiver &&retValTuner)
            {
                return true;
            }

            return false;
        }

        private bool Test(Tuner tuner, int test)
        {
            bool retVal = false;


            if (tuner != null)
            {
                retVal = tuner.Test(test);
                if (!retVal)
                    OutputStatus("DualTuner::Test", "Error Tuner");
            }
            else
            {
                OutputStatus("DualTuner::Test (unitialized tuner)", "Error Tuner");
            }

            return retVal;
        }

        public bool Reset()
        {
            bool retValReceiver = false;
            bool retValMeasure = false;

            retValReceiver = Reset(m_TunerReceiver);
            retValMeasure = Reset(m_TunerMeasure);

            // Both tuners are reset even if the receiver reset fails.
            if (retValReceiver && retValMeasure)
            {
                return true;
            }

            return false;


        }

        public bool ResetReceiver()
        {
            bool retValReceiver = false;


            retValReceiver = Reset(m_TunerReceiver);        

            if (retValReceiver )
            {
                return true;
            }

            return false;


        }

        public bool ResetMeasure()
        {
            bool retValMeasure = false;


            retValMeasure = Reset(m_TunerMeasure);
            
            
            if ( retValMeasure)
            {
                return true;
            }

            return false;


        }

        /// <summary>
        /// Reset the tuner specified by the parameter of this method.
        /// </summary>
        private bool Reset(Tuner tuner)
        {
            bool retVal = false;


            if (tuner != null)
            {
                retVal = tuner.Reset();
                if (!retVal)
                    OutputStatus("DualTuner::Reset", "Error Tuner");
            }
            else
            {
                OutputStatus("DualTuner::Reset (unitialized tuner)", "Error Tuner");
            }

            return retVal;
        }




        /// <summary>
        /// Set bandwidth for the tuner specified by the parameter of this method.
        /// </summary>
        public bool SetBandwidth(Tuner tuner, int bandwidth)
        {
            bool retVal = false;


            if (tuner != null)
            {
                retVal = tuner.SetBandwidth((uint)bandwidth);
                if (!retVal)
                    OutputStatus("DualTuner::SetBandwidth", "Error Tuner");
            }
            else
            {
                OutputStatus("DualTuner::SetBandwidth (unitialized tuner)", "Error Tuner");
            }

            return retVal;
        }

        /// <summary>
        /// Set the RF frequency for the tuner, specified by the parameter of this method.
        /// </summary>
        public bool SetRfFrequency(Tuner tuner, int frequency)
        {
            bool retVal = false;

            if (tuner != null)
            {
                // The frequency is first range-checked and stored, then sent with Tune. A value
                // outside GetMinRf to GetMaxRf never reaches the chip. A negative int becomes a
                // large uint in the cast and fails this check.
                if (retVal = tuner.SetRfFrequency((uint)frequency))
                {
                    retVal = tuner.Tune((uint)frequency);
                }
                else
                    OutputStatus("DualTuner::SetRfFrequency", "Error Tuner");
            }
            else
            {
                OutputStatus("DualTuner::SetRfFrequency (uninitialized tuner)", "Error Tuner");
            }

            return retVal;
        }
        
        /// <summary>
        /// Configure the tuner, specified by the parameter of this method, for the modulation type passed to the parameter of this method.
        /// </summary>
        public bool SetupModulationMode(Tuner tuner, ModulationType demodMode)
        {
            bool retVal = false;


            if (tuner != null)
            {
                // EightVsb selects mode 2u and every other modulation selects 17u. The meaning of
                // these values depends on the concrete SetMode.
                if (demodMode == ModulationType.EightVsb)
                {
                    retVal = tuner.SetMode(2u);                
                }
                else
                {
                    retVal = tuner.SetMode(17u);                
                }

                if (retVal)
                {
                    // The result of Init is ignored, so retVal reflects only SetMode.
                    tuner.Init();
                }
                else
                    OutputStatus("DualTuner::SetupModulationMode", "Error Tuner");
            }
            else
            {
                OutputStatus("DualTuner::SetupModulationMode", "Error Tuner");
            }

            return retVal;
        }

        public Tuner GetReceiverTuner
        {
            get
            {
                return m_TunerReceiver;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Output the status to the calling class through a callback. The class that invokes DualTuner should implement this callback.
        /// </summary>
        private void OutputStatus(string name, string text)
        {
            // Without a registered handler, all status and error messages are dropped silently.
            if (m_FireError != null)
                m_FireError(name, text);
        }

        #endregion
    }
}
