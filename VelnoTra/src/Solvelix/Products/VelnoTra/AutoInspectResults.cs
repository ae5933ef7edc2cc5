/*
 * Holds the results of one inspection run: header fields for the test, site and device, the
 * profile that was used, and a list of ChannelTestResult items, which it can save to or reload
 * from an XML file. Callers reach the list through Results and through the indexer, Count, Add and
 * Remove. Clone makes a copy by copying the header fields, passing the profile to a Profiles
 * constructor and calling Clone on each result. Dispose sets the list and the profile to null, so
 * the object cannot be used or serialized after that.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Thresholds;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.Products.VelnoTra
{
	public class AutoInspectResults:ICloneable, IDisposable
	{
		/// <summary>
		/// The list is untyped, and the indexer casts each element to ChannelTestResult, so
		/// anything else added through Results makes the indexer throw InvalidCastException.
		/// </summary>
		private ArrayList m_results = new ArrayList();
		private Profiles m_Profile = new Profiles();
		private DateTime  testDateTime;
		private string    profileName;
		private string    profileDesc;
		private string    site;
		private string    deviceName;
		private string    deviceSerial;
		private string    deviceCalDate;
		private string    defaultDir;
		private DeviceFamily deviceFamily;
		/// <summary>
		/// Dispose(bool) sets this flag, so a second Dispose call or the finalizer does nothing.
		/// </summary>
		[XmlIgnore]
		private bool      disposed = false;
		[XmlIgnore]
		private Component component = new Component();


		/// <summary>
		/// Marked XmlIgnore, so this value is not written to the file and DeserializeCollection
		/// does not restore it; Clone copies it by hand.
		/// </summary>
		[XmlIgnore]
		public string DefaultDir
		{
			get
			{
				return defaultDir;
			}
			set
			{
				defaultDir = value;
			}
		}

		#region Properties
		/// <summary>
		/// The property has no setter, so XmlSerializer fills the existing list on load. The typeof
		/// argument writes each item as a ChannelTestResults element of type ChannelTestResult.
		/// </summary>
		[XmlElement("ChannelTestResults", typeof(ChannelTestResult))]
		public ArrayList Results
		{
			get
			{
				return m_results;
			}
		}

		[XmlElement("UsedProfile")]
		public Profiles UsedProfile
		{
			get
			{
				return m_Profile;
			}
			set
			{
				m_Profile = value;
			}
		}

		[XmlElement("TestDateTime")]
		public DateTime TestDateTime
		{
			get
			{
				return testDateTime;
			}
			set
			{
				testDateTime = value;
			}
		}

		[XmlElement("ProfileName")]
		public string ProfileName
		{
			get
			{
				return profileName;
			}
			set
			{
				profileName = value;
			}
		}

		[XmlElement("ProfileDesc")]
		public string ProfileDesc
		{
			get
			{
				return profileDesc;
			}
			set
			{
				profileDesc = value;
			}
		}

		[XmlElement("Site")]
		public string Site
		{
			get
			{
				return site;
			}
			set
			{
				site = value;
			}
		}

		[XmlElement("DeviceName")]
		public string DeviceName
		{
			get
			{
				return deviceName;
			}
			set
			{
				deviceName = value;
			}
		}

		[XmlElement("DeviceSerial")]
		public string DeviceSerial
		{
			get
			{
				return deviceSerial;
			}
			set
			{
				deviceSerial = value;
			}
		}

		[XmlElement("DeviceCalDate")]
		public string DeviceCalDate
		{
			get
			{
				return deviceCalDate;
			}
			set
			{
				deviceCalDate = value;
			}
		}

		[XmlElement("DeviceFamily")]
		public DeviceFamily DeviceFamily
		{
			get
			{
				return deviceFamily;
			}
			set
			{
				deviceFamily = value;
			}
		}

		#endregion
		#region Constructors
		public AutoInspectResults()
		{
		}

		public AutoInspectResults(string profileName,
									DateTime testDateTime,
									string site,
									string deviceName,
									string deviceSerial,
									string deviceCalDate)
		{
			this.profileName = profileName;
			this.testDateTime = testDateTime;
			this.site = site;
			this.deviceName = deviceName;
			this.deviceSerial = deviceSerial;
			this.deviceCalDate = deviceCalDate;
		}
		#endregion
		#region Destructor & Dispose
		~AutoInspectResults()
		{
			Dispose(false);
		}
		#endregion
		#region ArrayList overrides
		public ChannelTestResult this[int index] 
		{
			get
			{
				return (ChannelTestResult) m_results[index];
			}
		}

		public void CopyTo(Array array,int index)
		{
			m_results.CopyTo(array,index);
		}

		public int Count 
		{
			get
			{
				return m_results.Count;
			}
		}

		/// <summary>
		/// Returns this object, not the inner list's own SyncRoot.
		/// </summary>
		public Object SyncRoot 
		{
			get
			{
				return this;
			}
		}

		

		public IEnumerator GetEnumerator()
		{
			return m_results.GetEnumerator();
		}
		#endregion
		#region public functions
		/// <summary>
		/// Add the ChannelTestResult passed in to the list.
		/// </summary>
		/// <param name="result"></param>
		public void Add(ChannelTestResult result) 
		{
			m_results.Add(result);
		}

		public void Remove(ChannelTestResult result)
		{
			m_results.Remove(result);
		}

		public void RemoveAt(int index)
		{
			m_results.RemoveAt(index);
		}

		
		/// <summary>
		/// Builds the copy from the type and the four limits, then copies Enabled and OptionName.
		/// The result is typed as object, so callers must cast it.
		/// </summary>
		public static object CloneThreshold(Threshold threshold)
		{
			Threshold newThreshold = new Threshold(threshold.Type,
													threshold.LowFail,
													threshold.LowWarn,
													threshold.UpperWarn,
													threshold.UpperFail);
			newThreshold.Enabled = threshold.Enabled;
			newThreshold.OptionName = threshold.OptionName;
			return newThreshold;
		}


		/// <summary>
		/// The loop bounds come from the new profile's profileAlarms arrays, and each slot is
		/// filled from the same index in the source. The source must therefore have arrays at least
		/// that long. Each threshold is copied through CloneThreshold.
		/// </summary>
		public static object CloneProfile(Profiles profiles)
		{
			Profiles profile = new Profiles();
			profile.ChannelPlan = profiles.ChannelPlan;
			profile.ProfileDesc = profiles.ProfileDesc;
			for (int n = 0; n < profile.profileAlarms.Length; n++)
				for (int i = 0; i < profile.profileAlarms[n].alarms.Length; i++ )
			{
				profile.profileAlarms[n].alarms[i] = 
					(Threshold)CloneThreshold(profiles.profileAlarms[n].alarms[i]);
			}
			return profile;
		}


		public object Clone()
		{
			AutoInspectResults newObj = new AutoInspectResults(profileName,
																	testDateTime,
																	site,
																	deviceName,
																	deviceSerial,
																	deviceCalDate);
			newObj.DefaultDir = defaultDir;
			newObj.deviceFamily = deviceFamily;
			// The profile is copied through the Profiles copy constructor, not through
			// CloneProfile.
			newObj.UsedProfile = new Profiles(this.UsedProfile);
			for (int i = 0; i < Count; i++)
			{
				// Each result is copied with its own Clone, so the new list does not share items
				// with this one.
				newObj.Add((ChannelTestResult)this[i].Clone());
			}
			return newObj;
		}
		/// <summary>
		/// Write the collection out to an XML file
		/// </summary>
		/// <param name="fileName"></param>
		public void SerializeCollection(string fileName)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(AutoInspectResults));
			TextWriter writer = new StreamWriter(fileName);
			serializer.Serialize(writer, this);
			writer.Close();
		}

		/// <summary>
		/// If the file does not exist, res stays a new empty object. All fields below are then
		/// reset, and the result list is replaced by an empty one.
		/// </summary>
		public void DeserializeCollection(string fileName)
		{
			FileInfo info = new FileInfo(fileName);
			AutoInspectResults res = new AutoInspectResults();
			if (info.Exists)
			{
				XmlSerializer deserializer = 
					new XmlSerializer(typeof(AutoInspectResults));
				TextReader reader = null;
				reader = new StreamReader(fileName);
				res = (AutoInspectResults)deserializer.Deserialize(reader);
				reader.Close();
			}
			DeviceCalDate = res.DeviceCalDate;
			DeviceName = res.DeviceName;
			DeviceSerial = res.DeviceSerial;
			// m_Profile and UsedProfile refer to the same field, so this line and the UsedProfile
			// line below set the same value.
			m_Profile = res.m_Profile;
			m_results = res.m_results;
			ProfileDesc = res.ProfileDesc;
			ProfileName = res.ProfileName;
			Site = res.Site;
			TestDateTime = res.TestDateTime;
			UsedProfile = res.UsedProfile;
			DeviceFamily = res.DeviceFamily;
		}
		#endregion

		#region Dispose
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Dispose() passes true and the finalizer passes false. Only the true path disposes
		/// component.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Release managed resources
					component.Dispose();
				}
				// Release unmanaged resources
				if (m_results != null)
				{
					// After this line, Count, the indexer and GetEnumerator throw
					// NullReferenceException.
					m_results = null;
				}
				if (m_Profile != null)
				{
					m_Profile = null;
				}

				disposed = true;
			}
		}
		#endregion
	}
}
