/*
 * Holds a set of alarm limits, each Threshold with a name, an enabled flag and low and upper fail
 * and warn levels, which XmlSerializer saves as repeated Threshold elements. Initialize fills the
 * array with default four-way entries. Clone copies the set entry by entry through
 * Threshold.Clone, so no Threshold object is shared. The eType value says which of the four levels
 * an entry uses, and only the five-argument constructor acts on it.
 */
namespace VelnoTra.Settings
{
    using VelnoTra;
    using System;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRoot("Thresholds")]
    public class Thresholds : ICloneable
    {
        /// <summary>
        /// Written only by Clone; the Type property uses its own backing field, which Clone copies
        /// too.
        /// </summary>
        private eType type;
        /// <summary>
        /// Null until Initialize or deserialization assigns it; Clone relies on it being set.
        /// </summary>
        [XmlElement("Threshold")]
        public Threshold[] thresholder;

        public Thresholds()
        {
        }

        /// <summary>
        /// Replaces any existing array; each new entry is FourWay with zero limits, disabled, with
        /// an empty name.
        /// </summary>
        public void Initialize(int numberOfThresholds)
        {
            this.thresholder = new Threshold[numberOfThresholds];
            for (uint i = 0; i < this.thresholder.Length; i++)
            {
                this.thresholder[i] = new Threshold();
            }
        }

        /// <summary>
        /// XmlIgnore keeps the set's type out of the XML, so a reloaded set has the enum's first
        /// member, TwoLow.
        /// </summary>
        [XmlIgnore]
        public eType Type { get; set; }

        public object Clone()
        {
            Thresholds clone = new Thresholds();

            // Initialize only sizes the clone's array; the loop below then replaces every slot it
            // filled with a clone of the matching source entry.
            clone.Initialize(this.thresholder.Length);

            clone.type = this.type;
            clone.Type = this.Type;

            for (int i = 0; i < this.thresholder.Length; i++)
            {
                clone.thresholder[i] = (Threshold)this.thresholder[i].Clone();
            }

            return clone;
        }

        public enum eType
        {
            TwoLow,
            TwoHigh,
            FourWay,
            TwoBoth,
            OneLow,
            OneHigh
        }

        [Serializable]
        [XmlRoot("Threshold")]
        public class Threshold : ICloneable
        {
            private double lowFail;
            private double lowWarn;
            private double upperWarn;
            private double upperFail;
            private bool enabled;
            /// <summary>
            /// history has no property, so XmlSerializer never writes or reads it; only Clone
            /// carries it over.
            /// </summary>
            private bool history;
            /// <summary>
            /// Each Threshold has its own type, separate from the set's Type, and it is written to
            /// the XML because the Type property below has no XmlIgnore.
            /// </summary>
            private Thresholds.eType type;
            private string optionName = "";

            /// <summary>
            /// Only FourWay, TwoHigh and TwoLow are accepted; any other type makes this constructor
            /// throw.
            /// </summary>
            public Threshold(Thresholds.eType type, double LFail, double LWarn, double UWarn, double UFail)
            {
                SetThresholds(type, LFail, LWarn, UWarn, UFail);
            }

            /// <summary>
            /// Limits start at zero, enabled at false and the type at FourWay.
            /// </summary>
            public Threshold()
            {
                this.type = eType.FourWay;
            }

            /// <summary>
            /// Copies through the properties and leaves history at false; Clone then sets history
            /// itself.
            /// </summary>
            public Threshold(Threshold origThreshold)
            {
                this.OptionName = origThreshold.OptionName;
                this.LowFail = origThreshold.LowFail;
                this.LowWarn = origThreshold.LowWarn;
                this.UpperWarn = origThreshold.UpperWarn;
                this.UpperFail = origThreshold.UpperFail;
                this.Enabled = origThreshold.Enabled;
                this.Type = origThreshold.Type;
            }

            private void SetThresholds(Thresholds.eType type, double LFail, double LWarn, double UWarn, double UFail)
            {
                // Example: TwoHigh with 1, 2, 8, 9 stores 0, 0, 8, 9; TwoLow with the same values
                // stores 1, 2, 0, 0; FourWay keeps all four.
                if (type == eType.FourWay)
                {
                    lowFail = LFail;
                    lowWarn = LWarn;
                    upperWarn = UWarn;
                    upperFail = UFail;
                    this.type = type;
                }
                else if (type == eType.TwoHigh)
                {
                    lowFail = 0.0;
                    lowWarn = 0.0;
                    upperWarn = UWarn;
                    upperFail = UFail;
                    this.type = type;
                }
                else if (type == eType.TwoLow)
                {
                    lowFail = LFail;
                    lowWarn = LWarn;
                    upperWarn = 0.0;
                    upperFail = 0.0;
                    this.type = type;
                }
                else
                {
                    throw new Exception("Invalid Threshold Type");
                }
            }

            public eType Type
            {
                get { return type; }
                set { type = value; }
            }

            [XmlAttribute("name")]
            public string OptionName
            {
                get { return optionName; }
                set { optionName = value; }
            }

            [XmlElement("Enabled")]
            public bool Enabled
            {
                get { return enabled; }
                set { enabled = value; }
            }

            [XmlElement("LowFail")]
            public double LowFail
            {
                get { return lowFail; }
                set { lowFail = value; }
            }

            [XmlElement("LowWarn")]
            public double LowWarn
            {
                get { return lowWarn; }
                set { lowWarn = value; }
            }

            /// <summary>
            /// Like the other limit properties, the setter takes any value, with no check against
            /// the type or the other levels.
            /// </summary>
            [XmlElement("UpperWarn")]
            public double UpperWarn
            {
                get { return upperWarn; }
                set { upperWarn = value; }
            }

            [XmlElement("UpperFail")]
            public double UpperFail
            {
                get { return upperFail; }
                set { upperFail = value; }
            }

            /// <summary>
            /// Uses the copy constructor, so every type and all four limits are copied as they are.
            /// </summary>
            public object Clone()
            {
                Threshold clone = new Threshold(this);

                clone.enabled = enabled;
                clone.history = history;
                clone.optionName = optionName;
                return clone;
            }
        }
    }
}
