/*
 * Thresholds carries two arrays of Threshold entries, both saved to XML: threshold, fixed at
 * fourteen, and thresholder, sized by Types.ThresholdType.Count. Each Threshold holds two groups
 * of limits. One group is float minimum, caution and maximum values with a twelve-flag list. The
 * other is double fail and warn limits whose use depends on eType. Thresholds.Clone copies only
 * the thresholder entries and the type values, and Threshold.Clone copies only the double limits,
 * type, enabled flag and option name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// An object class containing the required information to drive the threshold settings in VelnoTra.
	/// </summary>
	[ Serializable() ]
		[ XmlRoot( "Thresholds" ) ]
		public class Thresholds : MarshalByRefObject, ICloneable
	{
		/// <summary>
		/// An individual threshold that contains single measurable unit of operation.  
		/// When combined with other thresholds, these thresholds are stored within a Profile that
		/// can be passed as a unit to the BAND2000.
		/// </summary>
		[ Serializable() ]
			public class Threshold : ICloneable
		{
			[ XmlElement( "text" ) ]
				public string Name;
			[ XmlElement( "enableMinimum" ) ]
				public bool EnableMinimum = false;
			[ XmlElement( "minimum" ) ]
				public float Minimum = 0;
			[ XmlElement( "cautionMinimum" ) ]
				public float CautionMinimum = 0;
			[ XmlElement( "cautionMaximum" ) ]
				public float CautionMaximum = 0;
			[ XmlElement( "maximum" ) ]
				public float Maximum = 0;
			[ XmlElement( "enableMaximum" ) ]
				public bool EnableMaximum = false;
			/// <summary>
			/// Twelve flags by default. The value constructor stores the caller's array as given,
			/// of any length, while the copy constructor reads exactly twelve entries.
			/// </summary>
			[ XmlElement( "list" ) ]
				public bool[] List = new bool[12];
			[ XmlElement( "unit" ) ]
				public int Unit = 0;
			[ XmlElement( "startRange" ) ]
				public float StartRange = 0;
			[ XmlElement( "endRange" ) ]
				public float EndRange = 0;

			/// <summary>
			/// Threshold object constructor
			/// </summary>
			public Threshold()
			{
			}

			/// <summary>
			/// Threshold object constructor with starting values
			/// </summary>
			public Threshold( 
				string name, 
				bool enableMin,
				bool enableMax, 
				float min,
				float cMin,
				float cMax,
				float max,
				bool[] setList, 
				int unit, 
				float startRange, 
				float endRange)
			{
				Name = name;
				EnableMinimum = enableMin;
				EnableMaximum = enableMax;
				Minimum = min;
				CautionMinimum = cMin;
				CautionMaximum = cMax;
				Maximum = max;
				// Stores the array reference, so the caller and this threshold share the same
				// flags.
				List = setList;
				Unit = unit;
				StartRange = startRange;
				EndRange = endRange;
			}


			/// <summary>
			/// Threshold object constructor when used in Conjunction with Profile
			/// </summary>
			public Threshold( Threshold thresh )
			{
				Name = thresh.Name;
				EnableMinimum = thresh.EnableMinimum;
				Minimum = thresh.Minimum;
				CautionMinimum = thresh.CautionMinimum;
				CautionMaximum = thresh.CautionMaximum;
				Maximum = thresh.Maximum;
				EnableMaximum = thresh.EnableMaximum;
				// Copies twelve flags into a new array, so the source's List must have at least
				// twelve entries. Unlike Clone, this constructor copies every public field as well
				// as the double limits, but not history.
				List = new bool[12];
				for (int i = 0; i < 12; i++) 
				{
					List[i] = thresh.List[i];
				}
				Unit = thresh.Unit;
				StartRange = thresh.StartRange;
				EndRange = thresh.EndRange;
				this.OptionName = thresh.OptionName;
				this.LowFail = thresh.LowFail;
				this.LowWarn = thresh.LowWarn;
				this.UpperWarn = thresh.UpperWarn;
				this.UpperFail = thresh.UpperFail;
				this.Enabled = thresh.Enabled;
				this.Type = thresh.Type;
			}

            private double lowFail;
            private double lowWarn;
            private double upperWarn;
            private double upperFail;
            private bool enabled;
            /// <summary>
            /// Copied by Clone only. No property exposes it, and being private it is not written to
            /// XML.
            /// </summary>
            private bool history;
            /// <summary>
            /// Defaults to FourWay, so a Threshold made with the parameterless constructor clones
            /// as a four-way threshold.
            /// </summary>
            private Thresholds.eType type = eType.FourWay;
            private string optionName = "";

            public Threshold(Thresholds.eType type, double LFail, double LWarn, double UWarn, double UFail)
            {
                SetThresholds(type, LFail, LWarn, UWarn, UFail);
            }

            /// <summary>
            /// Keeps the limits that matter for the type and zeroes the rest. TwoHigh keeps only
            /// the upper pair, TwoLow only the lower pair, and FourWay all four. For example,
            /// TwoHigh with 1, 2, 8, 9 stores 0, 0, 8, 9. TwoBoth, OneLow and OneHigh throw, so
            /// cloning a threshold set to one of those types throws too.
            /// </summary>
            private void SetThresholds(Thresholds.eType type, double LFail, double LWarn, double UWarn, double UFail)
            {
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

            /// <summary>
            /// OptionName is written as the name attribute, while Name is written as the text
            /// element.
            /// </summary>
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
            /// Goes through SetThresholds, so a TwoHigh or TwoLow clone has zeros in the unused
            /// pair even if the source held values there. Name, the float limits, List, Unit and
            /// the range are left at their defaults.
            /// </summary>
            public object Clone()
            {
                Threshold clone = new Threshold(type, lowFail, lowWarn, upperWarn, upperFail);

                clone.enabled = enabled;
                clone.history = history;
                clone.optionName = optionName;
                return clone;
            }
		}

		private const int MAX_THRESHOLDS = 14;

		public Thresholds()
		{
			threshold = new Threshold[MAX_THRESHOLDS];
			for ( int i = 0; i < MAX_THRESHOLDS; i++ ) 
			{
				threshold[ i ] = new Threshold();
			}
			// One blank entry per measured value, which callers fill by index.
			Initialize((int)Types.ThresholdType.Count);
		}

		[ XmlElement( "Threshold", typeof( Threshold ) ) ]
			public Threshold[] threshold;

        /// <summary>
        /// Written only by Clone; the Type property uses its own backing field, which Clone copies
        /// too.
        /// </summary>
        private eType type;
        /// <summary>
        /// One entry per measured value, indexed by Types.ThresholdType.
        /// </summary>
        [XmlElement("Thresholder")]
        public Threshold[] thresholder;

        /// <summary>
        /// Replaces thresholder with numberOfThresholds blank entries and discards any existing
        /// ones. Clone relies on this to size the copy to match the source.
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
        /// Not saved to XML, so a loaded Thresholds has Type at its default, TwoLow, the first enum
        /// value.
        /// </summary>
        [XmlIgnore]
        public eType Type { get; set; }

        /// <summary>
        /// new Thresholds() already builds a thresholder array of Types.ThresholdType.Count
        /// entries. Initialize then resizes it to the source's length, which can differ after an
        /// XML load. The fourteen threshold entries are not copied, so the clone holds blanks
        /// there.
        /// </summary>
        public object Clone()
        {
            Thresholds clone = new Thresholds();

            clone.Initialize(this.thresholder.Length);

            clone.type = this.type;
            clone.Type = this.Type;

            for (int i = 0; i < this.thresholder.Length; i++)
            {
                clone.thresholder[i] = (Threshold)this.thresholder[i].Clone();
            }

            return clone;
        }

        /// <summary>
        /// Chooses which limits SetThresholds keeps. Only FourWay, TwoHigh and TwoLow are accepted
        /// there.
        /// </summary>
        public enum eType
        {
            TwoLow,
            TwoHigh,
            FourWay,
            TwoBoth,
            OneLow,
            OneHigh
        }
	}
}
