/*
 * Keeps a grid of alarm profiles, one Profile per mode with a fixed number of alarms each,
 * together with a channel plan name and a description, and saves or loads the whole set as XML.
 * The constructors, Initialize and Clone build the grid element by element through Profile's
 * constructors. SerializeCollection writes this object with XmlSerializer. DeSerializeCollection
 * reads into a temporary instance and moves its values across, falling back to defaults.
 * DefaultDir must be set before either file method, because both build their paths from it.
 */
namespace Solvelix.Products.VelnoTra.Settings
{
    using System;
    using System.Security.Permissions;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    [Serializable]
    public class Profiles : MarshalByRefObject, ICloneable
    {
        /// <summary>
        /// Default grid of fourteen modes by seven alarms, used by the parameterless constructor
        /// and as the default arguments of DeSerializeCollection.
        /// </summary>
        private const int MAX_PROFILE_MODES = 14;
        private const int MAX_PROFILE_THRESHOLDS = 7;
        /// <summary>
        /// XmlElement on an array makes XmlSerializer write each Profile as its own ProfileAlarms
        /// element, with no wrapping element.
        /// </summary>
        [XmlElement("ProfileAlarms")]
        public Profile[] profileAlarms;
        [XmlElement("ChannelPlan")]
        public string ChannelPlan { get; set; }

        [XmlElement("ProfileDesc")]
        public string ProfileDesc { get; set; }

        /// <summary>
        /// The folder that holds the AIPath folder of saved profiles.
        /// </summary>
        [XmlIgnore]
        public string DefaultDir { get; set; }

        /// <summary>
        /// Starts with empty names and the full grid of MAX_PROFILE_MODES modes by
        /// MAX_PROFILE_THRESHOLDS alarms, which the settings screens fill by index.
        /// </summary>
        public Profiles()
        {
            this.ChannelPlan = "";
            this.ProfileDesc = "";
            this.Initialize(MAX_PROFILE_MODES, MAX_PROFILE_THRESHOLDS);
        }

        /// <summary>
        /// Builds only the grid; ChannelPlan and ProfileDesc stay null here.
        /// </summary>
        public Profiles(int numberOfModes, int numberOfThresholds)
        {
            this.Initialize(numberOfModes, numberOfThresholds);
        }

        public void Initialize(int numberOfModes, int numberOfThresholds)
        {
            this.profileAlarms = new Profile[numberOfModes];
            for (int i = 0; i < this.profileAlarms.Length; i++)
            {
                this.profileAlarms[i] = new Profile(numberOfThresholds);
            }
        }

        /// <summary>
        /// Copies only the grid, one new Profile per entry through Profile's copy constructor; the
        /// text fields and DefaultDir stay null. A null origProfiles or a null grid throws
        /// NullReferenceException.
        /// </summary>
        public Profiles(Profiles origProfiles)
        {
            this.profileAlarms = new Profile[origProfiles.profileAlarms.Length];
            for (int i = 0; i < profileAlarms.Length; i++)
            {
                this.profileAlarms[i] = new Profile(origProfiles.profileAlarms[i]);
            }
        }

        /// <summary>
        /// Starts from the parameterless constructor, so a source with no grid still yields a clone
        /// with the default 14 by 7 grid; DefaultDir is not copied.
        /// </summary>
        public object Clone()
        {
            Profiles clone = new Profiles();

            clone.ChannelPlan = ChannelPlan;
            clone.ProfileDesc = ProfileDesc;

            if (this.profileAlarms != null)
            {
                clone.profileAlarms = new Profile[this.profileAlarms.Length];
                for (int i = 0; i < this.profileAlarms.Length; i++)
                {
                    clone.profileAlarms[i] = new Profile(this.profileAlarms[i]);
                }
            }

            return clone;
        }

        /// <summary>
        /// Clears in place: grid sizes and Profile objects stay, and only each alarm's flag and
        /// four limits go back to false and zero.
        /// </summary>
        public void Reset()
        {
            ChannelPlan = "";
            ProfileDesc = "";
            for (int i = 0; i < profileAlarms.Length; i++)
            {
                for (int j = 0; j < profileAlarms[i].alarms.Length; j++)
                {
                    this.profileAlarms[i].alarms[j].Enabled = false;
                    this.profileAlarms[i].alarms[j].LowFail = 0.0;
                    this.profileAlarms[i].alarms[j].LowWarn = 0.0;
                    this.profileAlarms[i].alarms[j].UpperFail = 0.0;
                    this.profileAlarms[i].alarms[j].UpperWarn = 0.0;
                }
            }
        }

        public void SerializeCollection(string filename)
        {	//serializer defaults
            // filename follows Types.AIPath with no separator added, so any separator has to come
            // from those strings; DeSerializeCollection builds its path the same way.
            string outDir = DefaultDir + @"\" + Types.AIPath;

            string file = outDir + filename;

            XmlSerializer serializer = new XmlSerializer(typeof(Profiles));

            if (!Directory.Exists(outDir))
            {
                Directory.CreateDirectory(outDir);
            }

            TextWriter writer = new StreamWriter(file, false);
            serializer.Serialize(writer, this);
            writer.Close();
        }

        public void DeSerializeCollection(string filename, int numberOfModes = MAX_PROFILE_MODES,
                                           int numberOfThresholds = MAX_PROFILE_THRESHOLDS)
        {
            Profiles profiles = null;

            string dir = DefaultDir + @"\" + Types.AIPath;
            if (Directory.Exists(dir))
            {
                FileInfo fi = new FileInfo(dir + filename);

                if (fi.Exists)
                {
                    // A filename equal to Types.AIext is never parsed and gets the defaults below.
                    if (filename != Types.AIext)
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Profiles));

                        TextReader reader = null;
                        try
                        {
                            reader = new StreamReader(fi.FullName);
                            profiles = (Profiles)serializer.Deserialize(reader);
                            reader.Close();
                        }
                        catch (InvalidOperationException e)
                        {
                            reader.Close();
                            // XmlSerializer reports bad XML as InvalidOperationException; after
                            // the message, profiles stays null so the defaults below apply, while
                            // other exception types reach the caller.
                            MessageBox.Show(
                                string.Format(Types.VelnoTraCulture, "{0}\n\nIn file: {1}\n\nThe file cannot be loaded.",
                                              new Object[] { e.Message, fi.FullName }),
                                "Error loading defaults", MessageBoxButtons.OK, MessageBoxIcon.None,
                                MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        }
                    }
                }
            }
            if (profiles == null)
            {
                profiles = new Profiles();
            }
            this.ChannelPlan = profiles.ChannelPlan;
            this.ProfileDesc = profiles.ProfileDesc;
            // The numberOfModes by numberOfThresholds grid is used only when the loaded object has
            // no grid; otherwise the loaded array is taken as is, whatever its size.
            if (profiles.profileAlarms == null)
            {
                this.profileAlarms = new Profiles(numberOfModes, numberOfThresholds).profileAlarms;
            }
            else
            {
                this.profileAlarms = profiles.profileAlarms;
            }
        }
    
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure)]
        public override object InitializeLifetimeService()
        {
            // Never expire this object
            return null;
        }
    }
}
