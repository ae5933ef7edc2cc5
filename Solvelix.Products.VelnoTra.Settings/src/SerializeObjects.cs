/*
 * MasterSettings gathers the alarm, log, threshold and BER reset settings with the current plan,
 * profile, log path, units, DeviceOhm and device-specific settings, and saves or loads them as one
 * XML file. Loading builds a fresh instance and fills it from the file if it can. It then copies
 * that instance's parts into the live object, so a missing or unreadable file resets those parts
 * to defaults. Profile holds an array of threshold entries that is padded with blank entries up to
 * seven when it is copied or resized.
 */
using System;
using System.Xml ;
using System.IO;
using System.Xml.Serialization;
using System.Management;
using Microsoft.Win32;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// The high level settings object that is treated as the single point of access for
	/// getting and setting all varieties of settings inside VelnoTra.
	/// </summary>
	[ Serializable() ]
		[ XmlRoot( "MasterSettings" ) ]
		public class MasterSettings : MarshalByRefObject
	{
		private const int MAX_CHANNEL_PLANS = 5;

		#region used for xml serializing
		[ XmlElement( "AlarmSettings" ) ]
			public AlarmSettings alarmSettings;

		[ XmlElement( "LogSettings" ) ]
			public LogSettings logSettings;

		/// <summary>
		/// The constructor creates fourteen Thresholds objects, but a load replaces the array with
		/// however many the file contains.
		/// </summary>
		[ XmlElement( "Thresholds" ) ]
			public Thresholds[] thresholds;

		[ XmlElement( "BerResetWindow" ) ]
			public BerResetWindow berResetWindow;

		/// <summary>
		/// Never saved, because XmlSerializer writes only public members. It is set at run time
		/// through IsSystemDongled and is not touched by DeSerializeCollection.
		/// </summary>
		[ XmlIgnore() ]
			private bool systemDongled;

		/// <summary>
		/// Not serialized. The load routine does not copy it, so it keeps its value across
		/// DeSerializeCollection.
		/// </summary>
		private string defaultDir;
		private string logPath;
		private string currentPlan = "";
		private string currentProfile = "";
		private Types.LevelMeasurementUnits limitMeasureUnits;
		private Types.DeviceOhm deviceOhm;
		private AdditionalDeviceSettings deviceSettings;

		[ XmlElement( "CurrentPlan" ) ]
			public string CurrentPlan
		{
			get { return currentPlan; }
			set { currentPlan = value; }
		}

		[ XmlElement( "CurrentProfile" ) ]
			public string CurrentProfile
		{
			get { return currentProfile; }
			set { currentProfile = value; }
		}

		[ XmlElement( "LogPath" ) ]
			public string LogPath
		{
			get { return logPath; }
			set { logPath = value; }
		}

		[ XmlElement( "LimitMeasureUnits" ) ]
			public Types.LevelMeasurementUnits LimitMeasureUnits
		{
			get { return limitMeasureUnits; }
			set { limitMeasureUnits = value; }
		}

		[ XmlElement( "DeviceOhm" ) ]
			public Types.DeviceOhm DeviceOhm
		{
			get { return deviceOhm; }
			set { deviceOhm = value; }
		}

		#region identifying settings
		[ XmlIgnore() ]
			public bool IsSystemDongled
		{
			get { return systemDongled; }
			set { systemDongled = value; }
		}
		#endregion

		[ XmlIgnore() ]
			public string DefaultDir
		{
			get { return defaultDir; }
			set { defaultDir = value; }
		}

		/// <summary>
		/// Declared as the abstract base type. The XmlInclude on AdditionalDeviceSettings lets the
		/// serializer write and read a Board1077AdditionalDeviceSettings here, tagged with its
		/// type.
		/// </summary>
		[ XmlElement( "DeviceSettings" ) ]
			public AdditionalDeviceSettings DeviceSettings
		{
			get { return deviceSettings; }
			set { deviceSettings = value; }
		}

		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		public MasterSettings()
		{
			alarmSettings = new AlarmSettings();
			logSettings = new LogSettings();
			berResetWindow = new BerResetWindow();
			thresholds = new Thresholds[14];
			for (int i=0; i<thresholds.Length; i++) {
				thresholds[i] = new Thresholds();
			}
		}

		#region serializers
		/// <summary>
		/// Joins path and file name with a backslash and clears a read-only flag on an existing
		/// file so the StreamWriter can overwrite it. It then writes this whole object.
		/// </summary>
		public void SerializeCollection( string path, string filename )
		{
			//Populate Collection
			FileInfo theFileInfo = 
				new FileInfo(path + @"\" + filename);

			if ( theFileInfo.Exists && ( ( theFileInfo.Attributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly ) )
				theFileInfo.Attributes &= ~FileAttributes.ReadOnly;

			XmlSerializer serializer = 
				new XmlSerializer(typeof(MasterSettings));
			TextWriter writer = new StreamWriter(theFileInfo.FullName);
			serializer.Serialize(writer, this);
			writer.Close();
		}


		/// <summary>
		/// mySettings holds the file's content only when the file exists, is not named Types.MSext
		/// and parses. Otherwise it stays a new default MasterSettings, and its defaults are copied
		/// in below.
		/// </summary>
		public  void DeSerializeCollection( string path, string filename )
		{
			FileInfo theFileInfo = 
				new FileInfo(path + @"\" + filename);
			MasterSettings mySettings = new MasterSettings();

			if (theFileInfo.Exists)
			{
				XmlSerializer MeasurementXS = 
					new XmlSerializer(typeof(MasterSettings));
				System.IO.TextReader reader = null;
				if ( filename != Types.MSext )
				{
					try
					{
						reader = new StreamReader(theFileInfo.FullName);
						mySettings = 
							(MasterSettings)MeasurementXS.Deserialize(reader);
						reader.Close();
					}
					catch (InvalidOperationException iopex)
					{
						// A parse error is shown in a message box on the default desktop, and
						// loading goes on with the default instance.
						reader.Close();
						MessageBox.Show(
							String.Format(
							Types.VelnoTraCulture,
							"{0}\n\nIn file: {1}" +
							"\n\nThe settings cannot be restored.",
							iopex.Message,
							theFileInfo.FullName),
							"Error loading defaults",
							MessageBoxButtons.OK,
							MessageBoxIcon.None, 
							MessageBoxDefaultButton.Button1, 
							MessageBoxOptions.DefaultDesktopOnly);
					}
				}
			}
			// DefaultDir and IsSystemDongled are not copied here, so they keep their current
			// values.
			this.alarmSettings = mySettings.alarmSettings;
			// The live BER reset window object is kept, and only its count and option array are
			// replaced. The other parts are swapped for the loaded objects whole.
			this.berResetWindow.BurstErrorCount = mySettings.berResetWindow.BurstErrorCount;
			this.berResetWindow.TimeCollections = mySettings.berResetWindow.TimeCollections;
			this.CurrentPlan = mySettings.CurrentPlan;
			this.CurrentProfile = mySettings.CurrentProfile;
			this.logSettings = mySettings.logSettings;
			this.thresholds = mySettings.thresholds;
			this.logPath = mySettings.logPath;
			this.LimitMeasureUnits = mySettings.LimitMeasureUnits;
			this.DeviceOhm = mySettings.DeviceOhm;
			this.DeviceSettings = mySettings.DeviceSettings; 
		}
		#endregion

		#region System.MarshalByRefObject Method Overridden
		[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
		public override object InitializeLifetimeService()
		{
			// Never expire this object
			return null;
		}
		#endregion
	}

	/// <summary>
	/// A Profile is a set of Threshold alarm settings that can be used to
	/// configure the box for testing.  A serious of Threshold object for example
	/// containing settings those thresholds for color horizontal, black ref, etc.
	/// will work with Ref Output
	///
	/// @Desc     : The Profile object can hold up to the amount of Thresholds that are seen fit.
	///           : Anytime a new threshold is added the MAX_PROFILE_THRESHOLDS must be changed to
	///           : reflect the add/remove.
	///
	/// </summary>
	[ Serializable() ]
		public class Profile
	{
		/// <summary>
		/// The length used by the parameterless constructor. ResizeAlarms and the copy constructor
		/// pad shorter arrays up to this length.
		/// </summary>
		private const int MAX_PROFILE_THRESHOLDS = 7;

		[ XmlElement( "Alarms" ) ]
			public Thresholds.Threshold[] alarms;

		public Profile()
		{
			alarms = new Thresholds.Threshold[MAX_PROFILE_THRESHOLDS];
			for (int i = 0; i < MAX_PROFILE_THRESHOLDS; i++) 
			{
				alarms[i] = new Thresholds.Threshold();
			}
		}


        /// <summary>
        /// Builds exactly numberOfThresholds blank entries, which may be fewer or more than seven.
        /// Zero gives an empty array, and a negative count throws.
        /// </summary>
        public Profile(int numberOfThresholds)
        {
            this.Initialize(numberOfThresholds);
        }

        public void Initialize(int numberOfThresholds)
        {
            this.alarms = new Thresholds.Threshold[numberOfThresholds];
            for (int i = 0; i < this.alarms.Length; i++)
            {
                this.alarms[i] = new Thresholds.Threshold();
            }
        }

		/// <summary>
		/// Grows alarms to seven entries, keeping the existing entries by reference and adding
		/// blank ones after them. An array of seven or more is left as it is. For example, three
		/// entries become the same three plus four new blanks.
		/// </summary>
		public void ResizeAlarms()
		{
			if (alarms.Length < MAX_PROFILE_THRESHOLDS)
			{
				// This is for Running VelnoTra with in-service tests
				Thresholds.Threshold[] newAlarms = new Thresholds.Threshold[MAX_PROFILE_THRESHOLDS];
				for (int i = 0; i < alarms.Length; i++)
				{
					newAlarms[i] = alarms[i];
				}

				for (int i = alarms.Length; i < MAX_PROFILE_THRESHOLDS; i++)
				{
					newAlarms[i] = new Thresholds.Threshold();
				}
				alarms = newAlarms;
			}
		}

		/// <summary>
		/// Deep-copies each entry with the Threshold copy constructor and then pads to seven.
		/// prevProfile must hold at most seven entries, because the new array is always seven long.
		/// </summary>
		public Profile(Profile prevProfile)
		{
			alarms = new Thresholds.Threshold[MAX_PROFILE_THRESHOLDS];
			for (int i = 0; i < prevProfile.alarms.Length; i++) 
			{
				alarms[i] = new Thresholds.Threshold(prevProfile.alarms[i]);
			}
			// This is for Running VelnoTra with in-service tests
			for (int i = prevProfile.alarms.Length; i < MAX_PROFILE_THRESHOLDS; i++)
			{
				alarms[i] = new Thresholds.Threshold();
			}
		}
	}
}
