using System;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.BoardsAndChips.RFXDevice
{
    /// <summary>
    /// Carries the same five values as FrequencyEventArgs.
    /// </summary>
    public delegate void FrequencyDelegate(int Frequency, int modulationType, int param0, int param1, int param2);

    #region ComError Delegate
    /// <summary>
    /// The ComErrorHandler delegate is used to handle communication errors passed from the device
    /// </summary>
    public delegate void ComErrorEventHandler(object sender, Common.ComErrorEventArgs e);
    /// <summary>
    /// RecordProgress delegate is used to report the progress of a recording.
    /// </summary>
    public delegate void RecordProgressEventHandler(object sender, Common.RecordProgressEventArgs e);
    /// <summary>
    /// RecordStat delegate is used to handle errors while taking a recording.
    /// </summary>
    public delegate void RecordStatEventHandler(object sender, Common.RecordStatEventArgs e);
    /// <summary>
    /// FrequencyEvent delegate is used upon a frequency change event.
    /// </summary>
    public delegate void FrequencyEventHandler(object sender, Common.FrequencyEventArgs e);
    #endregion

    /// <summary>
    /// The contract every measurement device exposes to the applications, locally or through
    /// remoting.
    /// </summary>
    public interface IVelnoTraDevice
    {
        #region Events
        event ComErrorEventHandler ComErrorHandler;
        event RecordProgressEventHandler RecProgHandler;
        event RecordStatEventHandler RecStatHandler;
        event FrequencyEventHandler FrequencyHandler;
        event FrequencyEventHandler DisconnectClientHandler;
        void DisconnectClient();
        #endregion

        #region Functions
        bool DacSetAGC(Int16 Level);
        /// <summary>
        /// tapType selects which registers are read. GetTapByteCount gives the byte count for the
        /// same tapType.
        /// </summary>
        bool GetTapRegisters(int tapType, ref byte[] TapsArray);
        uint GetTapByteCount(int tapType);
        bool DemodGetDFE(out Int16[] DfeArray, Int16 DfeArrayLength);
        bool DemodGetFFE(out Int16[] FfeArray, Int16 FfeArrayLength);
        bool DemodGetSymbols(out Int16[] SymbolsArray, Int16 SymbolsArrayLength);
        bool ExecuteRecord(string FileName, long lngPackets);
        void ExecuteStop();
        bool Initialize(Int16 cardIndex);
        bool InitializeSerial(long serialNumber);
        bool Uninitialize();
        Type RemoteType(); //returns the remoted interface
        bool DoesExist(); // returns true if this iVelnotra exists
        bool DongleBoard(string dongleData); // writes the dongle data only on HDS xDD-type boards
        bool GetRawTaps(out Int16[] tapsArray, Int16 tapsArrayLength);  //for 1k lines of echo taps
        bool GetCorrectedTaps(out Int16[] tapsArray, Int16 tapsArrayLength);
        void InformOfConnection();
        void Disconnect();
        /// <summary>
        /// The three outputs carry no names that show their meaning.
        /// </summary>
        bool GetErrors(out double param1, out double param2, out long param3);
        int TuneChannel(DemodChannel channel, AdditionalDeviceSettings settings);
        void BoardVersions(out int DllVersion, out int DriverVersion, out int other);
        void EnableReadings(bool bEnable);
        /// <summary>
        /// An overload that tunes by plain frequency, modulation and bandwidth instead of a channel
        /// object.
        /// </summary>
        int TuneChannel(int frequency, ModulationType modType, int bandwidth);
        ModulationType SetModulationType(ModulationType modType, int bandwidth);
        float GetMerTest();
        bool SetMeasurementFrequency(int frequency);
        bool InvertMeasurementSpectrum(bool invert);
        void SetFreezeAttenuation(bool freeze);
        bool StatisticsPollingEnable(bool Enable);
        bool IsStatisticsPollingEnabled();
        SnrMeasurement GetSnr();
        #endregion

        #region Properties
        Int16 AdcFineAGC { get; }
        Int16 AdcNbRssi { get; }
        Int16 AdcTemperature { get; }
        Int16 AdcTunerAGC { get; }
        Int16 AdcWbRssi { get; }
        bool IoRfAttenuation { get; set; }
        int IoRfAttenuationEx { get; set; }
        bool Io50Ohm { get; set; }
        int TunerFrequencyHz { get; set; }
        string DeviceName { get; }
        Int64 DeviceSerial { get; }
        DateTime DeviceCalDate { get; }
        bool CanRecord { get; }
        string Version { get; }
        bool IsDongled { get; }
        double RfChannelLevel { get; }
        double RfPilotLevel { get; }
        /// <summary>
        /// This returns the levels.
        /// </summary>
        /// <param name="rfLevel"></param>
        /// <param name="nbLevel"></param>
        /// <param name="pilotLevel"></param>
        /// <returns></returns>
        bool GetLevels(ref double rfLevel, ref double nbLevel, ref double pilotLevel);
        bool GetSweepLevels(ref double rfLevel, ref double nbLevel);
        double RfNbLevel { get; }
        double Evm { get; }
        double Mer { get; }
        double Margin { get; }
        Int64 SymbolRate { get; set; }
        bool IsConnected { get; }
        LockMode IsLocked { get; }
        bool EqEnabled { get; set; }
        AdditionalDeviceSettings DeviceSettings { get; }
        DemodType DeviceModel { get; }
        double TunerMaximum { get; }
        double TunerMinimum { get; }
        int vid { get; }
        int pid { get; }
        ChannelPlan remoteChannelPlan { get; }
        ChannelPlan remoteSettingsChannelPlan { get; }
        Profiles remoteProfile { get; }

        DifferentialDecoder DifferentialDecoder { get; set; }
        byte ChannelBandwidth { get; set; }
        InterleaverDepth InterleaverDepth { get; set; }
        #endregion

        #region Misc
        
        /// <summary>
        /// this is used to enable or disable the rfsignalmonitor on the device
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        bool EnableSignalMonitor(bool bEnable);


        /// <summary>
        /// Gets the EQ power data.
        /// </summary>
        /// <param name="echoTapsData">The echo taps data.</param>
        /// <param name="isQam">if set to <c>true</c> [is qam].</param>
        /// <returns></returns>
        double GetEqData(short[] echoTapsData, bool isQam);        

        /// <summary>
        /// Gets the EQ echo chart data.
        /// </summary>
        /// <param name="echoTaps">The echo taps.</param>
        /// <param name="isQam">if set to <c>true</c> [is qam].</param>
        /// <param name="symbolRate">The symbol rate.</param>
        /// <param name="array">The array.</param>
        void GetEqEchoChartData(short[] echoTaps, bool isQam, int symbolRate, ref double[,] array);

        /// <summary>
        /// Gets the EQ echo grid range.
        /// </summary>
        void GetEqEchoGridRange(ref int min, ref int max, bool IsQam);

        /// <summary>
        /// Createtapsfiles of the specified STR tapsfilename.
        /// </summary>
        /// <param name="strTapsFileName">Name of the STR tapsfilename.</param>
        /// <param name="cultureInfo">The culture info.</param>
        /// <param name="echoTaps">The echo taps.</param>
        /// <param name="IsQam">if set to <c>true</c> [is qam].</param>
        void CreateTapsFile(string strTapsFileName, System.Globalization.CultureInfo cultureInfo, short[] echoTaps, bool IsQam);
        
        /// <summary>
        /// Setting generic functions for our devices. Not used by normal VelnoTra applications.
        /// </summary>
        /// <param name="csvData"></param>
        /// <returns></returns>
        bool SetGenericFunction(string csvData);

        /// <summary>
        /// The result comes back as the return value. returnBuffer and length are passed in.
        /// </summary>
        string GetGenericFunction(string csvData, string returnBuffer, int length);
        #endregion

        #region Newly Added
        bool GetDemodStatus();
        /// <summary>
        /// Set the directory to write files to. Normal VelnoTra applications should call this.
        /// </summary>
        /// <param name="dir"></param>
        void SetRemoteDirectory(String dir);

        int GetBitrate();

        bool Unlicense();
        #endregion
    }
}
