/*
 * Defines the XML-serialized settings types: client window and log preferences, alarm and BER
 * timing options, channel plans, and a comparer that orders channels by channel number.
 * ClientSettings and ChannelPlan read and write XML files under Paths.Settings. When XmlSerializer
 * throws InvalidOperationException while loading, a message box is shown and the caller keeps
 * defaults: ClientSettings.Deserialize then returns null, and the ChannelPlan loaders adopt an
 * empty plan. TimeSpan values are stored as whole seconds or days through companion long
 * properties, because the TimeSpan properties themselves are marked XmlIgnore.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using FirmwareInterfaceNET;
using VelnoTra.Devices;
using VelnoTra.Settings.Types;
using VelnoTra.Settings.Validation;
using miroriacom.DTA.lib.IO.WrapperForNET;
using System.Windows;
using miroriacom.DK.MISC.NET;
using miroriacom.DK.IO.NET;
using System.Xml;
using VelnoTra.Settings.AC4;

using Thresholds = VelnoTra.Settings.Thresholds;
using DVBThresholds = VelnoTra.Settings.DVBThresholds;
using AtscThresholds = VelnoTra.Settings.AtscThresholds;
using QamThresholds = VelnoTra.Settings.QamThresholds;
using DsnVbThresholds = VelnoTra.Settings.DsnVbThresholds;
using ChannelBand = VelnoTra.Settings.Types.ChannelBand;
using ChannelPlanSettings = VelnoTra.Settings.Types.ChannelPlanSettings;
using LevelMeasurementUnits = VelnoTra.Settings.Types.LevelMeasurementUnits;
using VelnoTra.Settings;
using System.Collections.Generic;

namespace VelnoTra.Settings
{
	#region Serializable_classes

	/// <summary>
	/// A class containing client side settings and preferences.
	/// </summary>
	public class ClientSettings
	{
		#region Private_Variables

		/// <summary>
		/// Live modulation-type table; XmlSerializer cannot write a Hashtable, so Serialize copies
		/// it into modtypes and Deserialize rebuilds it from there.
		/// </summary>
		private System.Collections.Hashtable m_modulationTypes;
		/// <summary>
		/// Serialized mirror of m_modulationTypes, filled only inside Serialize; between calls it
		/// can be stale or null.
		/// </summary>
		public KeyPair[] modtypes;

		#endregion

		#region Properties

		public System.Windows.Forms.FormWindowState WindowState { get; set; }
		public System.Drawing.Point WindowLocation { get; set; }
		public System.Drawing.Size WindowSize { get; set; }
		public string LogPath { get; set; }

		// Testpoint mode.
		public bool TestPointModeEnabled { get; set; }
		public int TestPointOffset { get; set; }
		// Active tab index for Mfg pages.
		public int MfgActiveTab { get; set; }

		[XmlIgnore]
		public System.Collections.Hashtable ModulationTypes
		{
			get
			{
				return this.m_modulationTypes;
			}
		}

		#endregion

		#region Methods

		public void SetModulationTypes(Hashtable modulationTypes)
		{
			this.m_modulationTypes = modulationTypes;
		}

		#endregion

		#region Serialization

		public static void Serialize(ClientSettings cs)
		{
			int index = 0;
			// With no table set, modtypes keeps whatever it last held and is written as is.
			if (cs.m_modulationTypes != null)
			{
				cs.modtypes = new KeyPair[cs.m_modulationTypes.Count];
				foreach (System.Collections.DictionaryEntry de in cs.m_modulationTypes)
				{
					// Keys are stored as strings, so a non-string key comes back from Deserialize
					// as its ToString text.
					cs.modtypes[index++] = new KeyPair(de.Key.ToString(), de.Value);
				}
			}
			XmlSerializer xs = new XmlSerializer(typeof(ClientSettings));
			bool locked;
			// locked is true only when this call created the named mutex and owns it; if the mutex
			// already exists, the file is not written and no error is raised.
			using (Mutex mutex = new Mutex(true, "ClientSettingsFile", out locked))
			{
				if (locked)
				{
					// Overwrites any existing file at this path.
					TextWriter outputStream = new StreamWriter(Paths.Settings + @"\ClientSettings.xml");
					xs.Serialize(outputStream, cs);
					outputStream.Close();
				}
			}
		}

		public static ClientSettings Deserialize()
		{
			FileInfo fi = null;
			ClientSettings cs = null;

			// If building the path throws any of these, fi stays null and the method returns null.
			try
			{
				fi = new FileInfo(Paths.Settings + @"\ClientSettings.xml");
			}
			catch (ArgumentNullException) { /* nothing to do */ }
			catch (System.Security.SecurityException) { /*nothing to do */}
			catch (ArgumentException) { /* nothing to do */}
			catch (UnauthorizedAccessException) { /* nothing to do */}
			catch (PathTooLongException) { /* nothing to do */}
			catch (NotSupportedException) { /* nothing to do */}

			if ((fi != null) && fi.Exists)
			{
				XmlSerializer xs = new XmlSerializer(typeof(ClientSettings));
				TextReader inputStream = null;
				try
				{
					inputStream = new StreamReader(fi.FullName);
					// XmlSerializer reports malformed XML as InvalidOperationException; other
					// exceptions escape this method.
					cs = (ClientSettings)xs.Deserialize(inputStream);
					inputStream.Close();
				}
				catch (InvalidOperationException eX)
				{
					inputStream.Close();
					MessageBox.Show(String.Format(Types.VelnoTraCulture, "{0}\n\nIn file: {1}\n\nThe file cannot be loaded, resetting to defaults."
						, eX.Message, fi.FullName), "Error loading defaults", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
				}
				// Rebuilds the Hashtable from the stored pairs; a later duplicate key overwrites
				// an earlier one.
				if ((cs != null) && (cs.modtypes != null))
				{
					cs.m_modulationTypes = new System.Collections.Hashtable();
					foreach (KeyPair kp in cs.modtypes)
					{
						cs.m_modulationTypes[kp.Key.ToString()] = kp.Value;
					}
				}
			}
			// Null when the file is missing, the path is unusable, or loading failed.
			return cs;
		}

		#endregion
	}

	/// <summary>
	/// A class containing test settings and preferences.
	/// </summary>
	[Serializable, XmlRoot("AlarmSettings")]
	public class AlarmSettings
	{
		#region Properties

		[XmlElement("enabled")]
		public bool Enabled { get; set; }

		[XmlIgnore]
		public TimeSpan Interval { get; set; }

		[XmlElement("IntervalSecs")]
		public long IntervalSecs
		{
			get
			{
				// Truncates to whole seconds; for example, 90.7 seconds is stored as 90.
				return (long)this.Interval.TotalSeconds;
			}
			set
			{
				// The cast to int limits the value to the Int32 range of seconds.
				this.Interval = new TimeSpan(0, 0, (int)value);
			}
		}

		[XmlIgnore]
		public TimeSpan StoreFor { get; set; }

		[XmlElement("StoreForDays")]
		public long StoreForDays
		{
			get
			{
				// Truncates to whole days; for example, a 36-hour span is stored as 1.
				return (long)this.StoreFor.TotalDays;
			}
			set
			{
				this.StoreFor = new TimeSpan((int)value, 0, 0, 0);
			} 
		}

		#endregion

	}

	[Serializable, XmlRoot("BerSettings")]
	public class BerSettings
	{
		#region Declarations

		/// <summary>
		/// Fixed number of option slots that the constructor pre-creates.
		/// </summary>
		private const int MAX_BER_OPTIONS = 6;

		#endregion

		#region Public Properties

		[XmlElement("BurstErrorCount")]
		public int BurstErrorCount { get; set; }

		[XmlElement("Option")]
		public BerOption[] TimeCollections;

		#endregion

		#region Private Methods

		/// <summary>
		/// Constructor initializes all Arrays 
		/// avoiding null reference errors 
		/// </summary>
		public BerSettings()
		{
			// Every slot holds a BerOption, so code reading TimeCollections[i] does not meet null
			// on a freshly built object.
			TimeCollections = new BerOption[MAX_BER_OPTIONS];
			IntializeBerSettings();
		}

		/// <summary>
		/// Fills the option array with empty options.
		/// </summary>
		private void IntializeBerSettings()
		{
			for (int count = 0; count < MAX_BER_OPTIONS; count++)
			{
				TimeCollections[count] = new BerOption();
			}
		}

		#endregion
		#region BerOption Class

		[Serializable, XmlRoot("Option")]
		public class BerOption
		{
			[XmlAttribute("name")]
			public string Name { get; set; }

			[XmlIgnore]
			public TimeSpan BerTimeObjects { get; set; }
			[XmlElement("Timespan")]
			public long BerValuesAsSeconds
			{
				get
				{
					// Truncated to whole seconds, as in AlarmSettings.IntervalSecs.
					return (long)this.BerTimeObjects.TotalSeconds;
				}
				set
				{
					this.BerTimeObjects = new System.TimeSpan(0, 0, (int)value);
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// ChannelPlan containing a collection of Channel objects (which must be all
	/// of the specified modulation type).
	/// </summary>
	[Serializable]
	public class ChannelPlan : ICloneable
	{
		#region Properties
		[XmlElement("DefaultFile")]
		public string DefaultFile{ get; set; }
		[XmlElement("Template")]
		public Types.ChannelBand Template{ get; set; }
		[XmlElement("CarrierSignal")]
		public int CarrierSignal{ get; set; }

		/// <summary>
		/// Each channel is written as a &lt;Channels&gt; element of type Channel directly under the
		/// plan element.
		/// </summary>
		[XmlElement("Channels",typeof(Channel))]
		public System.Collections.ArrayList m_Channels = new System.Collections.ArrayList();

		#endregion

		#region Constructor
		public ChannelPlan()
		{
			CarrierSignal=0;
		}
		#endregion

		/// <summary>
		/// Reading an index at or past Count returns the first channel instead of throwing: with 3
		/// channels, index 5 yields channel 0, and an empty plan yields null. A negative index
		/// still throws, and the setter has no fallback.
		/// </summary>
		public Channel this[int index]
		{
			get
			{
				if (index < m_Channels.Count)
					return (Channel)m_Channels[index];
				else if (m_Channels.Count > 0)
					return (Channel)m_Channels[0];
				else return null;
			}
			set
			{
				m_Channels[index] = value;			
			}
		}

		public int Count
		{
			get { return m_Channels.Count; }
		}

		/// <summary>
		/// Returns the plan itself as the lock object; the plan does no locking of its own.
		/// </summary>
		public object SyncRoot
		{
			get { return this; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// Create a copy of the ChannelPlan's channels.
		/// </summary>
		public object Clone()
		{
			ChannelPlan cp = new ChannelPlan();
			// foreach works through the public GetEnumerator. Only the channels are copied;
			// DefaultFile, Template and CarrierSignal keep their constructor defaults in the copy.
			foreach (Channel ch in this)
			{
				cp.Add((Channel)ch.Clone());
			}
			return cp;
		}

		public bool ContainsChannelType(ModulationType value)
		{
			for (int i = 0; i < this.m_Channels.Count; i++)
			{
				// Null entries are skipped, not treated as a match.
				if (this.m_Channels[i] != null && ((Channel)this.m_Channels[i]).ModulationType == value)
				{
					return true;
				}					
			}
			return false;
		}

		#region IEnumerable Members

		public void CopyTo(Array array, int index)
		{
			m_Channels.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			return m_Channels.GetEnumerator();
		}

		#endregion

		#region ArrayList Methods

		/// <summary>
		/// Call the m_Channels.Add method.
		/// </summary>
		/// <param name="channel">A channel to add.</param>
		/// <returns>An index within the underlying m_Channels object.</returns>
		public int Add(Channel channel)
		{
			return m_Channels.Add(channel);
		}

		/// <summary>
		/// Remove a particular channel object from the collection.
		/// </summary>
		public void Remove(Channel channel)
		{
			m_Channels.Remove(channel);
		}
		
		/// <summary>
		/// Remove an item at a particular index from the underlying
		/// collection, moving all subsequent items up one place in order to
		/// fill the gap.
		/// </summary>
		/// <param name="index">An index within the underlying collection.</param>
		public void RemoveAt(int index)
		{
			m_Channels.RemoveAt(index);
		}

		/// <summary>
		/// Remove all channel objects from the collection.
		/// </summary>
		public void Clear()
		{
			m_Channels.Clear();
		}
		
		#endregion

		#region Sorting

        /// <summary>
        /// Sorts the given plan in place and returns the same instance.
        /// </summary>
        public static ChannelPlan SortChannels(ChannelPlan cPlan)
         {
        	cPlan.m_Channels.Sort(new AlphanumComparatorFast() );
        	 return cPlan;
         }

		#endregion
		#region XML_Serialization
		/// <summary>
		/// Serialize this object data to an XML file.
		/// </summary>
		/// <param name="filename">The file name to serialize to.</param>
		public void SerializeCollection(string filename)
		{
			// The file name is appended directly to this folder string, and no separator is added
			// between them.
			string path = Paths.Settings + "\\" + Types.CPPath;
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
			FileInfo fi = new FileInfo(path + filename);
			// Clears the read-only flag so that StreamWriter can overwrite the file.
			if (fi.Exists && (fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
			}
			XmlSerializer xs = new XmlSerializer(typeof(ChannelPlan));
			TextWriter outputStream = new StreamWriter(fi.FullName);
			xs.Serialize(outputStream, this);
			outputStream.Close();
		}

		public void DeSerializeCollection(string filename)
		{
			string path = Paths.Settings + "\\" + Types.CPPath;
			// A missing folder leaves this plan unchanged, whereas a missing or unreadable file
			// resets it to an empty plan.
			if (!Directory.Exists(path))
				return;

			FileInfo fi = new FileInfo(path + filename);
			// Fallback result: an empty channel list with CarrierSignal 0, used when the file is
			// absent or fails to load.
			ChannelPlan channelPlan = new ChannelPlan();
			if (fi.Exists)
			{
				XmlSerializer xs = new XmlSerializer(typeof(ChannelPlan));
				TextReader inputStream = null;
				try
				{
					inputStream = new StreamReader(fi.FullName);
					channelPlan = (ChannelPlan)xs.Deserialize(inputStream);
					inputStream.Close();
				}
				catch (InvalidOperationException eX)
				{
					inputStream.Close();
                    MessageBox.Show(String.Format(Types.VelnoTraCulture, "{0}\n\nIn file: {1}\n\nThe file cannot be loaded."
                        , eX.Message, fi.FullName), "Error loading defaults", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
				}
			}
			// Takes over the loaded list object itself rather than copying its channels into the
			// existing list.
			this.m_Channels = channelPlan.m_Channels;
			this.CarrierSignal = channelPlan.CarrierSignal;
			this.Template = channelPlan.Template;
			this.DefaultFile = channelPlan.DefaultFile;
		}

        public void DeSerializeDefaultPlan(string filename)
        {
            // Reads from the application folder rather than the settings folder, and does not
            // check that the folder exists first.
            string path = Types.APP_PATH + "\\" + Types.TMPath;

            FileInfo fi = new FileInfo(path + filename);
            ChannelPlan channelPlan = new ChannelPlan();
            if (fi.Exists)
            {
                XmlSerializer xs = new XmlSerializer(typeof(ChannelPlan));
                TextReader inputStream = null;
                try
                {
                    inputStream = new StreamReader(fi.FullName);
                    channelPlan = (ChannelPlan)xs.Deserialize(inputStream);
                    inputStream.Close();
                }
                catch (InvalidOperationException eX)
                {
                    inputStream.Close();
                    MessageBox.Show(String.Format(Types.VelnoTraCulture, "{0}\n\nIn file: {1}\n\nThe file cannot be loaded."
                        , eX.Message, fi.FullName), "Error loading defaults", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
            }
            // As in DeSerializeCollection, a missing or unreadable file leaves this plan empty.
            this.m_Channels = channelPlan.m_Channels;
            this.CarrierSignal = channelPlan.CarrierSignal;
            this.Template = channelPlan.Template;
            this.DefaultFile = channelPlan.DefaultFile;
        }
		#endregion
	}

	/// <summary>
	/// XmlInclude lets XmlSerializer write and read CofdmDeviceSettings objects wherever this base
	/// type is declared.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(CofdmDeviceSettings))]
	public abstract class DeviceSpecificSettings : ICloneable
	{
	#region ICloneable Members

		public object Clone()
		{
			return null;
		}

		#endregion
	}
	/// <summary>
	/// IComparer implementation to sort channels by channel number, comparing
	/// numeric parts by value and alphabetic parts as text.
	/// </summary>
	public class AlphanumComparatorFast : IComparer
	{
		#region IComparer Members
		/// <summary>
		/// Each string is split into runs of all digits or all non-digits, and runs are compared
		/// pairwise. Two numeric runs compare by integer value, a numeric run sorts after a text
		/// run, and two text runs use String.Compare. For example, "2" sorts before "10" because 2
		/// &lt; 10, and "A5" sorts before "A12" because the "A" runs match and then 5 &lt; 12.
		/// </summary>
		public int Compare(object x, object y) 
		{
			Channel itemA = x as Channel;
			Channel itemB = y as Channel;
			// A missing channel or channel number compares equal to anything, so such items have
			// no defined place in the sort.
			if (itemA == null || itemB == null) return 0; // Not comparable.
			string sA = itemA.ChannelNumber;
			if (sA == null) return 0; // Not comparable.
			string sB = itemB.ChannelNumber;
			if (sB == null) return 0; // Not comparable.
			
			int lenA = sA.Length;
			int lenB = sB.Length;
			int iA = 0; // index into sA.
			int iB = 0; // index into sB.

			while (iA < lenA && iB < lenB)
			{
				char cA = sA[iA];
				char cB = sB[iB];
				char[] chunkA = new char[lenA];
				int iChunkA = 0;
				char[] chunkB = new char[lenB];
				int iChunkB = 0;
				
				do
				{
					chunkA[iChunkA++] = cA;
					iA++;
					if (iA >= lenA) break;
					cA = sA[iA];
				} 
				while (Char.IsDigit(cA) == Char.IsDigit(chunkA[0]));
				
				do
				{
					chunkB[iChunkB++] = cB;
					iB++;
					if (iB >= lenB) break;
					cB = sB[iB];
				}
				while (Char.IsDigit(cB) == Char.IsDigit(chunkB[0]));

				string chunkStrA = new string(chunkA);
				string chunkStrB = new string(chunkB);

				int chunkCompare;
				// Comparing two numeric sequences is different from two alpha sequences.
				if (Char.IsDigit(chunkA[0]) && Char.IsDigit(chunkB[0]))
				{
					int chunkValueA = Int32.Parse(chunkStrA);
					int chunkValueB = Int32.Parse(chunkStrB);
					// Int32.Parse throws if a digit run exceeds the Int32 range.
					chunkCompare = chunkValueA.CompareTo(chunkValueB);
				}
				else if (Char.IsDigit(chunkA[0]))
				{
					chunkCompare = 1;
				}
				else if (Char.IsDigit(chunkB[0]))
				{
					chunkCompare = -1;
				}
				else
				{
					chunkCompare = String.Compare(chunkStrA, chunkStrB);
				}
				if (chunkCompare != 0)
				{
					return chunkCompare;
				}
			}

			// Reached when one string runs out with every compared run equal, so the shorter
			// string sorts first: "5" versus "5A" gives 1 - 2 = -1. Equal numeric values can also
			// reach here, so "05" versus "5" gives 2 - 1 = 1 and "05" sorts after "5".
			return lenA - lenB;
		}
		#endregion IComparer Members
	}
	#endregion
}
