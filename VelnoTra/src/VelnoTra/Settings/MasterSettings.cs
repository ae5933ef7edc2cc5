/*
 * Gathers alarm, log, threshold and bit error settings with the current plan, profile, log folder
 * and level units into one object that is saved to and restored from an XML file. Initialize
 * builds defaults sized by device family. DeSerializeCollection builds such defaults in a
 * temporary instance and replaces them with the file's contents when it can. It then copies the
 * result into this object. The two IsSystemDongled flags are left out of the XML.
 */
namespace VelnoTra.Settings
{
    using VelnoTra;
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("MasterSettings")]
    public class MasterSettings
    {
        private const int MAX_CHANNEL_PLANS = 5;
        [XmlElement("AlarmSettings")]
        public AlarmSettings alarmSettings;
        [XmlElement("LogSettings")]
        public LogSettings logSettings;
        [XmlElement("Thresholds")]
        public VelnoTra.Settings.Thresholds[] thresholds;
        [XmlElement("BerSettings")]
        public VelnoTra.Settings.BerSettings BerSettings;

        [XmlElement("CurrentPlan")]
        public string CurrentPlan { get; set; }

        [XmlElement("CurrentProfile")]
        public string CurrentProfile { get; set; }

        [XmlElement("LogPath")]
        public string LogPath { get; set; }

        [XmlElement("LimitMeasureUnits")]
        public VelnoTra.Settings.Types.LevelMeasurementUnits LimitMeasureUnits { get; set; }

        [XmlIgnore]
        public bool IsSystemDongled { get; set; }

        [XmlIgnore]
        public bool IsSystemDongledTemp { get; set; }

        public MasterSettings()
        {
        }

        /// <summary>
        /// Only the QamVsb1GHz and Cofdm families set sizes; any other family leaves both counts at
        /// zero and produces an empty thresholds array. Each Thresholds entry gets alarmsCount
        /// default Threshold objects.
        /// </summary>
        public void Initialize(VelnoTra.Settings.Types.DeviceFamily deviceType)
        {
            int modulationCount = 0;
            int alarmsCount = 0;
            this.alarmSettings = new AlarmSettings();
            this.logSettings = new LogSettings();
            this.BerSettings = new VelnoTra.Settings.BerSettings();

            if (deviceType == Types.DeviceFamily.QamVsb1GHz)
            {
                modulationCount = Types.VSBQAM1GHZ_MODULATION_COUNT;
                alarmsCount = Types.VSBQAM1GHZ_ALARMS_COUNT;
            }
            else if (deviceType == Types.DeviceFamily.Cofdm)
            {
                modulationCount = Types.COFDM_MODULATION_COUNT;
                alarmsCount = Types.COFDM_ALARMS_COUNT;
            }

            this.thresholds = new VelnoTra.Settings.Thresholds[modulationCount];
            for (int i = 0; i < thresholds.Length; i++)
            {
                VelnoTra.Settings.Thresholds thr = new VelnoTra.Settings.Thresholds();
                thr.Initialize(alarmsCount);
                this.thresholds[i] = thr;
            }
        }

        public void SerializeCollection(string path, string filename)
        {	//serializer defaults
            FileInfo fi = new FileInfo(path + "\\" + filename);
            if (fi.Exists)
            {
                // The read-only attribute is cleared first so the StreamWriter below can overwrite
                // an existing file instead of failing.
                if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fi.Attributes &= ~FileAttributes.ReadOnly;
                }
            }
            XmlSerializer serializer = new XmlSerializer(typeof(MasterSettings));
            // Creates the file, or overwrites an existing one from the start.
            TextWriter writer = new StreamWriter(fi.FullName);
            serializer.Serialize(writer, this);
            writer.Close();
        }

        /// <summary>
        /// Expects Initialize to have run on this object, because thresholds and BerSettings are
        /// used below without a null check. A missing file, a filename equal to Types.MSext or XML
        /// rejected by XmlSerializer each leave this object with the fresh defaults built just
        /// below.
        /// </summary>
        public void DeSerializeCollection(string path, string filename, Types.DeviceFamily deviceType)
        {
            FileInfo fi = new FileInfo(path + "\\" + filename);
            MasterSettings master = new MasterSettings();
            master.Initialize(deviceType);

            if (fi.Exists)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(MasterSettings));
                TextReader reader = null;
                if (filename != Types.MSext)
                {
                    try
                    {
                        reader = new StreamReader(fi.FullName);
                        master = (MasterSettings)serializer.Deserialize(reader);
                        reader.Close();
                    }
                    catch (InvalidOperationException e)
                    {
                        reader.Close();
                        // Parse errors arrive as InvalidOperationException; after the message,
                        // master still holds the defaults from Initialize.
                        MessageBox.Show(
                            string.Format(Types.VelnoTraCulture,
                                          "{0}\n\nIn file: {1}\n\nThe settings cannot be restored.",
                                          new object[] {e.Message, fi.FullName}), "Error loading defaults", MessageBoxButtons.OK,
                            MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    }
                }
            }
            //update values to default
            alarmSettings = master.alarmSettings;
            logSettings = master.logSettings;
            // Entries are replaced by index only where both arrays have one. With 8 entries here
            // and 6 loaded, entries 6 and 7 keep their current objects, and loaded entries past
            // the end of this array are dropped.
            for (int i = 0; i < thresholds.Length; i++)
            {
                if (i < master.thresholds.Length)
                {
                    thresholds[i] = master.thresholds[i];
                }
            }
            // Only these two values are copied into the existing BerSettings object rather than
            // replacing it.
            BerSettings.BurstErrorCount = master.BerSettings.BurstErrorCount;
            BerSettings.TimeCollections = master.BerSettings.TimeCollections;

            CurrentPlan = master.CurrentPlan;
            CurrentProfile = master.CurrentProfile;
            LogPath = master.LogPath;
            LimitMeasureUnits = master.LimitMeasureUnits;
        }
    }


}
