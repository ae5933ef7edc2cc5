/*
 * Holds a burst error count and a fixed set of named time options, saved to XML with each span as
 * whole seconds. The constructor fills all six option slots so callers can index them directly.
 * Every type here is remotable with a lease that never expires.
 */
using System;
using System.Xml ;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// An object containing information that drives the Ber Reset Window.
	/// </summary>
	[ Serializable() ]
		[ XmlRoot( "BerResetWindow" ) ]
		public class BerResetWindow : MarshalByRefObject
	{
		/// <summary>
		/// This is only the size the constructor creates. A load replaces TimeCollections with an
		/// array of as many options as the XML holds.
		/// </summary>
		private const int MAX_BER_OPTIONS = 6;

		private int burstErrorCount;

		[ XmlElement( "Option" ) ]
			public BerOption[] TimeCollections;

		[ Serializable() ]
			[ XmlRoot( "Option" ) ]
			public class BerOption : MarshalByRefObject
		{
			private string name;
			private TimeSpan berTimeObjects;

			[ XmlIgnore() ]
				public TimeSpan BerTimeObjects
			{
				get { return berTimeObjects; }
				set { berTimeObjects = value; }
			}

			/// <summary>
			/// BerTimeObjects is ignored by the serializer, so each option is stored as whole
			/// seconds. For example, 150.5 s is written as 150, and the setter casts to int before
			/// building the TimeSpan.
			/// </summary>
			[ XmlElement( "Timespan" ) ]
				public long BerValuesAsSeconds
			{
				get { return (long)BerTimeObjects.TotalSeconds; }
				set { BerTimeObjects = new TimeSpan( 0, 0, (int)value ); }
			}

			[ XmlAttribute( "name" ) ]
				public string Name
			{
				get { return name; }
				set { name = value; }
			}

			public BerOption()
			{

			}

			[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
			public override object InitializeLifetimeService()
			{
				// Never expire this object
				return null;
			}
		}

		[ XmlElement( "BurstErrorCount" ) ]
			public int BurstErrorCount
		{
			get { return burstErrorCount; }
			set { burstErrorCount = value; }
		}

		public BerResetWindow()
		{
			TimeCollections = new BerOption[MAX_BER_OPTIONS];
			IntializeBerResetWindow();
		}

		/// <summary>
		/// Puts an empty option (null name, zero span) in every slot, so no entry is null before
		/// values are set or loaded.
		/// </summary>
		private void IntializeBerResetWindow()
		{
			for ( int i = 0; i < MAX_BER_OPTIONS; i++ )
			{
				TimeCollections[i] = new BerOption();
			}
		}

		[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
		public override object InitializeLifetimeService()
		{
			// Never expire this object
			return null;
		}
	}

}
