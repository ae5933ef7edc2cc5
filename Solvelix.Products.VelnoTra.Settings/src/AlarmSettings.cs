/*
 * Holds an alarm on/off switch, an alarm interval and a retention period, and saves the two time
 * spans to XML as whole seconds and whole days rather than as TimeSpan values. Its remoting lease
 * never expires.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml ;
using System.Xml.Serialization;
using System.Management;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// An object containing information that drives alarming settings.
	/// </summary>
	[ Serializable() ]
		[ XmlRoot( "AlarmSettings" ) ]
		public class AlarmSettings : MarshalByRefObject
	{
		private bool	enabled;
		private TimeSpan interval;
		private TimeSpan storeFor;
		
		public AlarmSettings()
		{

		}
		
		[ XmlElement( "enabled" ) ]
			public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}
		
		[ XmlIgnore() ]
			public TimeSpan Interval
		{
			get { return interval; }
			set { interval = value; }
		}

		[ XmlIgnore() ]
			public TimeSpan StoreFor
		{
			get { return storeFor; }
			set { storeFor = value; }
		}

		/// <summary>
		/// Interval is ignored by the serializer, so it is saved through this value. The getter
		/// truncates (90.7 s is written as 90), and the setter casts to int before building the
		/// TimeSpan.
		/// </summary>
		[ XmlElement( "IntervalSecs" ) ]
			public long IntervalSecs
		{
			get { return (long)interval.TotalSeconds; }
			set { interval = new TimeSpan( 0, 0, (int)value ); }
		}

		/// <summary>
		/// Saves StoreFor as whole days, so any part-day is lost: a 36-hour span is written as 1
		/// and reads back as 24 hours.
		/// </summary>
		[ XmlElement( "StoreForDays" ) ]
			public long StoreForDays
		{
			get { return (long)storeFor.TotalDays; }
			set { storeFor = new TimeSpan( (int)value, 0, 0, 0); }
		}

		[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
		public override object InitializeLifetimeService()
		{
			// Never expire this object
			return null;
		}
	}

}
