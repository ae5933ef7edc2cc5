using System;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System.Xml;
using System.Security.Permissions;
using System.Runtime.Remoting;

namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// A serializeable ArrayList wrapper that is to contain the set of configurations
	/// that are required for a given user channel plan input.  This object is meant
	/// to be the highest level object used in this operation, containing all of the 
	/// information about what Channel Plan it is and all of the configurations to be
	/// tested on seperate channels (This object contains them all).
	/// </summary>
	[Serializable()]
		public class ChannelPlan : 
		MarshalByRefObject, ICloneable
	{		
		//Channel Plan specific information
		private Types.ChannelBand template;
		private string defaultDir;
		private string defaultFile;
		private int carrierSignal;

		[ XmlIgnore() ]
			public string DefaultDir
		{
			get { return defaultDir; }
			set { defaultDir = value; }
		}
		[ XmlElement( "DefaultFile" ) ]
			public string DefaultFile
		{
			get { return defaultFile; }
			set { defaultFile = value; }
		}

		[XmlElement("Template")]
			public Types.ChannelBand Template
		{
			get { return template; }
			set { template = value; }
		}

		[XmlElement("CarrierSignal")]
			public int CarrierSignal
		{
			get { return carrierSignal; }
			set { carrierSignal = value; }
		}


		[XmlElement("DemodChannels", typeof(DemodChannel))]
			public ArrayList m_Channels = new ArrayList();

		/// <summary>
		/// Default constructor (Instantiates Array List)
		/// </summary>
		public ChannelPlan()
		{
		}

		/// <summary>
		/// this[ int index ] Index (Type Safe Accessor)
		/// </summary>
		public DemodChannel this[ int index ]
		{
			get
			{
				// Any index at or past Count returns channel 0 instead of throwing, and an empty
				// plan returns null. A negative index still reaches ArrayList, which throws.
				if ( index < m_Channels.Count )
					return (DemodChannel)m_Channels[index]; 

				//If Invalid index passed in, just return channel 0
				if ( m_Channels.Count > 0 )
					return (DemodChannel)m_Channels[0];

				return null;
			}
			// The setter has no fallback, so an out-of-range index throws from ArrayList.
			set { m_Channels[index] = value; }
		}
 
		#region ICollection interface forwarders

		//------------------------------------------------------

		public void CopyTo( Array a, int index )
		{
			m_Channels.CopyTo( a, index );
		}

		public int Count
		{
			get { return m_Channels.Count; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}
		#endregion

		#region IEnumerable interface forwarder

		//----------------------------------------------------------
		public IEnumerator GetEnumerator() 
		{
			return m_Channels.GetEnumerator();
		}
		#endregion

		#region Implement interface ICollection

		//----------------------------------------------------------
		public void Add(DemodChannel channel) 
		{
			// A channel made by a client reaches a plan kept on the server as a proxy, whose
			// values the XML serializer reads wrongly under Mono; the plan keeps a copy of it.
			if (RemotingServices.IsTransparentProxy(channel))
			{
				CofdmDemodChannel cofdm = channel as CofdmDemodChannel;
				if (cofdm != null)
					channel = new CofdmDemodChannel(cofdm.Bandwidth, cofdm.ModulationType, cofdm.ChannelNumber, cofdm.Frequency, cofdm.Description);
				else
					channel = new DemodChannel(channel.ModulationType, channel.ChannelNumber, channel.Frequency, channel.Description,
						channel.DifferentialDecoder, channel.ChannelBandwidth, channel.SymbolRate);
			}
			m_Channels.Add(channel);
		}

		//----------------------------------------------------------
		public void Remove( DemodChannel channel ) 
		{
			m_Channels.Remove( channel );
		}

		//----------------------------------------------------------
		public void RemoveAt( int index ) 
		{
			m_Channels.RemoveAt( index );
		}

		//----------------------------------------------------------
		public void Clear() 
		{
			m_Channels.Clear();
		}

		/// <summary>
		/// Bubble sort, done in place, ordered by the AsciiConversion key. The same instance is
		/// returned, not a copy.
		/// </summary>
		public static ChannelPlan SortChannels( ChannelPlan cPlan )
		{
			int i,j;
			int num = cPlan.Count;
			string str1,str2;
			for(i=num-1;i>=0;--i)
				for(j=1;j<=i;++j)
				{
					str1 = cPlan[j-1].ChannelNumber;
					str2 = cPlan[j].ChannelNumber;
					if(ChannelPlan.AsciiConversion(str1) > ChannelPlan.AsciiConversion(str2))
					{
						DemodChannel tempChannel = cPlan[j-1];
						cPlan[j-1] = cPlan[j];
						cPlan[j] = tempChannel;
					}
				}
			return cPlan;
		}

		/// <summary>
		/// Builds a numeric sort key from a channel number. An all-digit value is multiplied by
		/// 100, so "12" gives 1200. If the value starts with a digit, each non-digit is replaced by
		/// its character code, so "12A" gives "1265", which is 1265 and falls between "12" and "13"
		/// (1300). If the value starts with a letter, the key is that letter's code, so "A5" gives
		/// 65.
		/// </summary>
		public static int AsciiConversion ( string channelNumber )
		{
			int ascii = 0;
			string stringAscii = "";

			if (Types.IsInteger(channelNumber))
			{
				ascii = Convert.ToInt32(channelNumber) * 100;
			}
			else
			{
				char letter = channelNumber[0];
				if ( Types.IsInteger(letter.ToString(Types.VelnoTraCulture)) == true )
				{
					for ( int  i = 0; i < channelNumber.Length; i++ )
					{
						if ( Types.IsInteger( channelNumber[ i ].ToString(Types.VelnoTraCulture) ) == true)
						{
							stringAscii += channelNumber[ i ];
						}
						else
						{
							stringAscii += Convert.ToInt16( channelNumber[ i ], Types.VelnoTraCulture ).ToString( Types.VelnoTraCulture );
						}
					}
					// Long mixed values can build a digit string too large for Int32, and
					// Convert.ToInt32 then throws.
					ascii = Convert.ToInt32( stringAscii );
				}
				else
				{
					ascii = Convert.ToInt16(channelNumber[0]);
				}
			}

			return ascii;
		}
		#endregion

		#region System.MarshalByRefObject Method Overridden
		[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
		public override object InitializeLifetimeService()
		{
			// Never expire this object.
			return null;
		}
		#endregion

		/// <summary>
		/// Serializes the dataset list into an xml file
		/// </summary>
		public void SerializeCollection( string filename)
		{
			// The file name is appended directly after CPPath, so CPPath must end with a path
			// separator.
			string customPath = defaultDir + @"\" + Types.CPPath;
			if ( !Directory.Exists( customPath ) )
			{
				Directory.CreateDirectory ( customPath );
			}

			FileInfo dataFile = 
				new FileInfo(customPath + filename);

			if ( dataFile.Exists && ( ( dataFile.Attributes & FileAttributes.ReadOnly ) == FileAttributes.ReadOnly ) )
				dataFile.Attributes &= ~FileAttributes.ReadOnly;


			XmlSerializer channelCollectionXS = new XmlSerializer(typeof(ChannelPlan));
			System.IO.TextWriter writer = new StreamWriter(dataFile.FullName);
			channelCollectionXS.Serialize(writer, this);
			writer.Close();
		}

		/// <summary>
		/// Deserializes the route list from a given location
		/// </summary>
		public void DeSerializeCollection( string filename )
		{
			string customPath = defaultDir + @"\" + Types.CPPath;
			if ( !Directory.Exists( customPath ) )
			{
				return;
			}

			FileInfo theFileInfo = new FileInfo(customPath + filename);

			ChannelPlan tempCollection = new ChannelPlan();

			if (theFileInfo.Exists)
			{
				XmlSerializer channelCollectionXS = new XmlSerializer(typeof(ChannelPlan));
				System.IO.TextReader reader = null;
				// Names equal to one of the bare plan extensions are treated as no file, and the
				// plan is reset to empty defaults.
				if ( filename != Types.CPext && 
					filename != Types.C2ext && 
					filename != Types.C3ext &&
					filename != Types.C4ext )
				{
					try
					{
						reader = new StreamReader(theFileInfo.FullName);
						tempCollection = (ChannelPlan)channelCollectionXS.Deserialize(reader);
						reader.Close();
					}
					catch (InvalidOperationException iopex)
					{
						reader.Close();
						System.Windows.Forms.MessageBox.Show(
							String.Format(
							Types.VelnoTraCulture,
							"{0}\n\nIn file: {1}" +
							"\n\nThe file cannot be loaded.",
							iopex.Message,
							theFileInfo.FullName),
							"Error loading defaults",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.None, 
							System.Windows.Forms.MessageBoxDefaultButton.Button1, 
							System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
					}
				}
			}
			// Overwrites the channels and plan fields with what was loaded, or with empty
			// defaults. DefaultDir is kept.
			m_Channels				= tempCollection.m_Channels;
			CarrierSignal			= tempCollection.CarrierSignal;
			Template				= tempCollection.Template;
			DefaultFile				= tempCollection.DefaultFile;
		}

		/// <summary>
		/// Loads from the template folder instead of the custom plan folder.
		/// </summary>
		public void DeSerializeDefaultPlan( string filename )
		{
			FileInfo theFileInfo = 
				new FileInfo(defaultDir + @"\" + Types.TMPath + filename);
			ChannelPlan tempCollection = new ChannelPlan();

			if (theFileInfo.Exists)
			{
				XmlSerializer XS = null;
				
				try
				{
					// A failure to build the serializer is swallowed here, and XS then stays null.
					XS = new XmlSerializer(typeof(ChannelPlan));
				}
				catch (Exception)
				{
				}
				if ( filename != Types.CPext && 
					filename != Types.C2ext && 
					filename != Types.C3ext &&
					filename != Types.C4ext )
				{
					System.IO.TextReader reader = new StreamReader(theFileInfo.FullName);
					tempCollection = (ChannelPlan)XS.Deserialize(reader);
					reader.Close();
				}
			}
			m_Channels				= tempCollection.m_Channels;
			CarrierSignal			= tempCollection.CarrierSignal;
			Template				= tempCollection.Template;
			DefaultFile				= tempCollection.DefaultFile;

		}
		/// <summary>
		/// Does a Deep Copy of the ChannelPlan
		/// </summary>
		/// <returns>ChannelPlan: Newly allocated memory for both object and object lists</returns>
		public object Clone()
		{
			// The channels are each cloned deeply; Template, CarrierSignal, DefaultFile and
			// DefaultDir are copied.
			ChannelPlan clone = new ChannelPlan();
			clone.Template = Template;
			clone.CarrierSignal = CarrierSignal;
			clone.DefaultFile = DefaultFile;
			clone.DefaultDir = DefaultDir;
			DemodChannel channelClone;

			foreach ( DemodChannel channel in this )
			{
				channelClone = (DemodChannel)channel.Clone();
				clone.Add( channelClone );
			}

			return clone;
		}

		
		public bool ContainsChannelType ( Types.ModulationType value )
		{
			for ( int i = 0; i < m_Channels.Count; i++ )
			{
				// Null entries are skipped and never count as a match.
				if ( m_Channels[ i ] != null && ( (DemodChannel)m_Channels[ i ] ).ModulationType == value  )
					return true;
			}
			return false;
		}
	}
}
