/*
 * Holds an overall log switch, a log interval, a retention period and eleven per-item switches in
 * a shape XmlSerializer can write and read. The two TimeSpan values stay out of the XML and travel
 * instead as whole seconds and whole days through the long properties.
 */
namespace VelnoTra.Settings
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("LogSettings")]
    public class LogSettings
    {
        private const int MAX_SETTINGS = 11;

        [XmlElement("IndividualLogSettings")]
        public IndLogSettings[] LogSettingsObj;

        [XmlElement("LogEnabled")]
        public bool LogEnabled { get; set; }

        /// <summary>
        /// Kept out of the XML; LogIntervalSecs and LogStoreForDays carry these two values instead.
        /// </summary>
        [XmlIgnore]
        public TimeSpan LogInterval { get; set; }

        [XmlIgnore]
        public TimeSpan LogStoreFor { get; set; }

        public LogSettings()
        {
            this.LogSettingsObj = new IndLogSettings[MAX_SETTINGS];
            this.InitializeLogSettings();
        }

        [XmlElement("LogIntervalSecs")]
        public long LogIntervalSecs
        {
            get
            {
                // Fractions are cut off: an interval of 90.7 seconds reads back as 90, and setting
                // 90 gives a TimeSpan of 1 minute 30 seconds.
                return (long) this.LogInterval.TotalSeconds;
            }
            set
            {
                this.LogInterval = new TimeSpan(0, 0, (int) value);
            }
        }

        [XmlElement("LogStoreForDays")]
        public long LogStoreForDays
        {
            get
            {
                return (long) this.LogStoreFor.TotalDays;
            }
            set
            {
                // Whole days only: a retention of 36 hours reads back as 1.
                this.LogStoreFor = new TimeSpan((int) value, 0, 0, 0);
            }
        }

        /// <summary>
        /// Each of the eleven entries starts with Enabled false and a null Name.
        /// </summary>
        private void InitializeLogSettings()
        {
            for (int i = 0; i < MAX_SETTINGS; i++)
            {
                this.LogSettingsObj[i] = new IndLogSettings();
            }
        }

        [Serializable]
        [XmlRoot("IndividualLogSettings")]
        public class IndLogSettings
        {
            [XmlElement("Enabled")]
            public bool Enabled { get; set; }

            [XmlAttribute("name")]
            public string Name { get; set; }
        }
    }
}
