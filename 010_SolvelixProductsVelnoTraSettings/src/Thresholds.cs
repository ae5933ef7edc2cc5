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
		public class Thresholds : MarshalByRefObject
	{
		/// <summary>
		/// An individual threshold that contains single measurable unit of operation.  
		/// When combined with other thresholds, these thresholds are stored within a Profile that
		/// can be passed as a unit to the BAND2000.
		/// </summary>
		[ Serializable() ]
			public class Threshold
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
				// The caller's array is stored by reference and is not copied.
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
				// Copies exactly 12 flags, so the source List must have at least 12 entries.
				List = new bool[12];
				for (int i = 0; i < 12; i++) 
				{
					List[i] = thresh.List[i];
				}
				Unit = thresh.Unit;
				StartRange = thresh.StartRange;
				EndRange = thresh.EndRange;
			}
		}

		private const int MAX_THRESHOLDS = 14;

		public Thresholds()
		{
			// Fourteen blank thresholds, so the array is never null or short after construction.
			threshold = new Threshold[MAX_THRESHOLDS];
			for ( int i = 0; i < MAX_THRESHOLDS; i++ ) 
			{
				threshold[ i ] = new Threshold();
			}
		}

		[ XmlElement( "Threshold", typeof( Threshold ) ) ]
			public Threshold[] threshold;
	}
}
