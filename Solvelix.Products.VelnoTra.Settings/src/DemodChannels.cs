using System;
using System.Xml.Serialization;
using System.Security.Permissions;


namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// This object holds all of the information that an VelnoTra channel can hold.
	/// </summary>
	[Serializable()]
		[XmlInclude( typeof ( CofdmDemodChannel ) )]
		public class DemodChannel : MarshalByRefObject, ICloneable
	{
		private string channelNumber = "0";
		private int frequency;
		private string description = "";
		private Types.ModulationType modulationType;
		/// <summary>
		/// A constant, so every channel reports the same interleaver depth and nothing can set it.
		/// </summary>
		private const Types.InterleaverDepth m_interleaverDepth = Types.InterleaverDepth.ID_12_17;
		private long symbolRate = 5000000;
		private Types.DifferentialDecoder differentialDecoder = Types.DifferentialDecoder.Normal;
		private byte channelWidth = 6;

		public DemodChannel ( Types.ModulationType modulationType,
			string channelNumber,
			int frequency,
			string description )
		{
			this.modulationType = modulationType;
			this.channelNumber = channelNumber;
			this.frequency = frequency;
			this.description = description;
			this.differentialDecoder = 
				Types.DifferentialDecoder.Normal;
		}
		public DemodChannel ( Types.ModulationType modulationType,
			string channelNumber,
			int frequency,
			string description,
			Types.DifferentialDecoder differentialDecoder,
			byte channelWidth,
			long symbolRate)
		{
			this.modulationType = modulationType;
			this.channelNumber = channelNumber;
			this.frequency = frequency;
			this.description = description;
			this.differentialDecoder = differentialDecoder;
			this.channelWidth = channelWidth;
			this.symbolRate = symbolRate;
		}
		public Types.InterleaverDepth InterleaverDepth
		{
			get { return m_interleaverDepth; }
		}
		public Types.DifferentialDecoder DifferentialDecoder
		{
			get{return differentialDecoder;}
			set{differentialDecoder = value;}
		}
		public long SymbolRate
		{
			get { return symbolRate; }
			set 
			{ 
				// Values outside 1,000,000 to 8,000,000 are silently ignored. For example, setting
				// 9,000,000 keeps the previous rate, which starts at 5,000,000.
				if (value >= 1000000 && value <= 8000000) 
				{
					symbolRate = value; 
				}
			}
		}

		/// <summary>
		/// Noargs constructor required thru XMLSerializer
		/// </summary>
		public DemodChannel()
		{

		}
		#region CLASS CUSTOMIZATION MEMBERS
		/// <summary>
		/// Channel Number:
		/// Sets channel number
		/// </summary>
		public string ChannelNumber
		{
			get { return channelNumber; }
			set { channelNumber = value; }
		}
		public byte ChannelBandwidth
		{
			get{return channelWidth;}
			// Only 6, 7 or 8 is accepted. Any other value is silently ignored, and the default is
			// 6.
			set{if (value >= 6 && value < 9){channelWidth = value;}}
		}
		/// <summary>
		/// Frequency
		/// Sets channel frequency
		/// </summary>
		public int Frequency
		{
			get { return frequency; }
			set { frequency = value; }
		}

		/// <summary>
		/// ModType:
		/// Sets type channel modulation
		/// </summary>
		public Types.ModulationType ModulationType
		{
			get { return modulationType; }
			set { modulationType = value; }
		}

		/// <summary>
		/// Description
		/// Sets description of channel (no limit)
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// Does a Deep Copy of the DemodChannel
		/// </summary>
		/// <returns>DemodChannel: Newly allocated memory</returns>
		public virtual object Clone()
		{
			DemodChannel cNewDemodChannel = new DemodChannel( 
				modulationType, 
				channelNumber,
				frequency,
				description,
				differentialDecoder,
				channelWidth,
				symbolRate);

			return cNewDemodChannel;
		}

		#endregion

		#region System.MarshalByRefObject Method Overriden
		[ SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.Infrastructure ) ]
		public override object InitializeLifetimeService()
		{
			// Never expire this object
			return null;
		}
		#endregion

		#region Object Method Overriden Code
		public override string ToString()
		{
			return ChannelNumber.ToString(Types.VelnoTraCulture);
		}
		#endregion

    }

	/// <summary>
	/// Class extends DemodChannel to support COFDM channels
	/// </summary>
	[Serializable( )]
		[ XmlInclude( typeof ( DemodChannel ) ) ]
		public class CofdmDemodChannel : DemodChannel
	{
		private Types.Bandwidth bandwidth;
		public Types.Bandwidth Bandwidth
		{
			get { return bandwidth; }
			set { bandwidth = value; }
		}

		public CofdmDemodChannel(
			Types.Bandwidth bandwidth,
			Types.ModulationType modulationType, 
			string channelNumber, 
			int frequency, 
			string description ) : base( modulationType, channelNumber, frequency, description )
		{
			this.bandwidth = bandwidth;
		}

		/// <summary>
		/// Noargs constructor required for XMLSerialier
		/// </summary>
		public CofdmDemodChannel()
		{ 
		}

		#region System.ICloneable Method Overriden Commands
		private CofdmDemodChannel(
			Types.Bandwidth bandwidth,
			Types.ModulationType modulationType,
			string channelNumber,
			int frequency,
			string description,
			Types.DifferentialDecoder differentialDecoder,
			byte channelWidth,
			long symbolRate ) : base( modulationType, channelNumber, frequency, description, differentialDecoder, channelWidth, symbolRate )
		{
			this.bandwidth = bandwidth;
		}

		/// <summary>
		/// Uses the full base constructor, so the clone keeps this channel's
		/// DifferentialDecoder, channel width and symbol rate.
		/// </summary>
		public override object Clone( )
		{
			CofdmDemodChannel cNewDemodChannel = 
				new CofdmDemodChannel( bandwidth, ModulationType, ChannelNumber, Frequency, Description,
					DifferentialDecoder, ChannelBandwidth, SymbolRate );

			return cNewDemodChannel;
		}
		#endregion
	}
}
