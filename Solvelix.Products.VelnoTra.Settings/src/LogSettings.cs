/*
 * Holds a global log switch, a log interval, a retention period and eleven named on/off log
 * entries, all saved to XML. The TimeSpan properties are ignored by the serializer and saved
 * through companions in whole seconds and whole days. The constructor creates every entry up
 * front, so the array has no null slots until a load replaces it with whatever count the file
 * holds.
 */
using System;
using System.Xml ;
using System.Xml.Serialization;
using System.Management;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// An object containing information that drives the Log settings.
	/// </summary>
	[ Serializable() ]
		[ XmlRoot( "LogSettings" ) ]
		public class LogSettings : MarshalByRefObject
	{
		// Number of settable confogs inside Log Settings Tab
		private const int MAX_SETTINGS = 11;

		[ XmlElement( "LogEnabled" ) ]
			public bool LogEnabled
		{
			get { return logEnabled; }
			set { logEnabled = value; }
		}

		/// <summary>
		/// Entries are addressed by position in the array. Each carries its name as an XML
		/// attribute, but nothing here looks an entry up by that name.
		/// </summary>
		[ XmlElement( "IndividualLogSettings" ) ]
			public IndLogSettings[] LogSettingsObj;

		[ Serializable() ]
			[ XmlRoot( "IndividualLogSettings" ) ]
			public class IndLogSettings : MarshalByRefObject
		{
			private string name;
			private bool enabled;

			public IndLogSettings()
			{
			}

			[ XmlAttribute( "name" ) ]
				public string Name
			{
				get { return name; }
				set { name = value; }
			}

			[ XmlElement( "Enabled" ) ]
				public bool Enabled
			{
				get { return enabled; }
				set { enabled = value; }
			}

			[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
			public override object InitializeLifetimeService()
			{
				// Never expire this object
				return null;
			}
		}

		[ XmlIgnore() ]
			public TimeSpan LogInterval
		{
			get { return logInterval; }
			set { logInterval = value; }
		}

		[ XmlIgnore() ]
			public TimeSpan LogStoreFor
		{
			get { return logStoreFor; }
			set { logStoreFor = value; }
		}

		/// <summary>
		/// LogInterval saved as whole seconds. Fractions are dropped on save, and the value is cast
		/// to int when read back.
		/// </summary>
		[ XmlElement( "LogIntervalSecs" ) ]
			public long LogIntervalSecs
		{
			get { return (long)logInterval.TotalSeconds; }
			set { logInterval = new TimeSpan( 0, 0, (int)value ); }
		}

		/// <summary>
		/// LogStoreFor saved as whole days, so 2.5 days is written as 2 and reloads as 48 hours.
		/// </summary>
		[ XmlElement( "LogStoreForDays" ) ]
			public long LogStoreForDays
		{
			get { return (long)logStoreFor.TotalDays; }
			set { logStoreFor = new TimeSpan( (int)value, 0, 0, 0); }
		}


		private bool logEnabled;
		private TimeSpan logInterval;
		private TimeSpan logStoreFor;

		public LogSettings()
		{
			LogSettingsObj = new IndLogSettings[MAX_SETTINGS];
			InitializeLogSettings ( );
		}

		#region LogSettings Methods
		/// <summary>
		/// Creates one disabled entry with no name for each of the MAX_SETTINGS slots.
		/// </summary>
		private void InitializeLogSettings()
		{
			for ( int i = 0; i < MAX_SETTINGS; i++ )
			{
				LogSettingsObj[ i ] = new IndLogSettings();
			}
		}
		#endregion

		[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
		public override object InitializeLifetimeService()
		{
			// Never expire this object
			return null;
		}
	}
}
