using System;
using System.Xml.Serialization;

namespace VelnoTra.Settings
{
    [Serializable]
    public class Channel : ICloneable
    {
        #region Private Members
        /// <summary>
        /// Fixed for every channel. Having only a getter, it is not written by XmlSerializer, and
        /// it cannot be set per channel.
        /// </summary>
        private const Types.VsbInterleaverDepth interleaverDepth = Types.VsbInterleaverDepth.ID_12_17;
        /// <summary>
        /// Channels made by the shorter constructor or by deserialization keep this 6 MHz default
        /// unless it is set.
        /// </summary>
        private Types.Bandwidth channelBandwidth = Types.Bandwidth.Mhz6;
        /// <summary>
        /// Stays 0 unless set through the full constructor or the property.
        /// </summary>
        private long symbolRate;

        private Types.DifferentialDecoder differentialDecoder;
        #endregion

        #region Public Members
        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        /// <value>The channel number.</value>
        public string ChannelNumber { get; set; }

        /// <summary>
        /// Gets or sets the channel description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the channel frequency.
        /// </summary>
        /// <value>The frequency.</value>
        public int Frequency { get; set; }

        /// <summary>
        /// Gets or sets the modulation type.
        /// </summary>
        /// <value>The type of the modulation.</value>
        public Types.ModulationType ModulationType { get; set; }

        /// <summary>
        /// Gets or sets the channel bandwidth.
        /// </summary>
        /// <value>The width of the bandwidth.</value>
        public Types.Bandwidth ChannelBandwidth
        {
            get { return channelBandwidth; }
            set { channelBandwidth = value; }
        }

        /// <summary>
        /// Gets or sets the symbol rate.
        /// </summary>
        /// <value>The symbol rate.</value>
        public long SymbolRate
        {
            get { return symbolRate; }
            set { symbolRate = value; }
        }

        /// <summary>
        /// Gets or sets the differential decoder.
        /// </summary>
        /// <value>The differential decoder.</value>
        public Types.DifferentialDecoder DifferentialDecoder
        {
            get { return differentialDecoder; }
            set { differentialDecoder = value; }
        }

        /// <summary>
        /// Gets the interleaver depth.
        /// </summary>
        /// <value>The interleaver depth.</value>
        public Types.VsbInterleaverDepth InterleaverDepth
        {
            get { return interleaverDepth; }
        }

        /// <summary>
        /// Gets or sets the channel specific settings object for modulation-specific parameters.
        /// </summary>
        /// <value>The settings object.</value>
        [XmlIgnore]
        public ModulationSpecificSettings ChannelSettings { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Channel"/> class.
        /// </summary>
        public Channel() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Channel"/> class.
        /// </summary>
        /// <param name="modulationType">Type of the modulation.</param>
        /// <param name="channelNumber">The channel number.</param>
        /// <param name="frequency">The frequency.</param>
        /// <param name="description">The description.</param>
        public Channel(Types.ModulationType modulationType, string channelNumber,
            int frequency, string description)
        {
            this.ChannelNumber = channelNumber;
            this.ModulationType = modulationType;
            this.Frequency = frequency;
            this.Description = description;
            // This constructor always starts with the normal decoder setting. Bandwidth and symbol
            // rate keep their field defaults.
            this.DifferentialDecoder = Types.DifferentialDecoder.Normal;

            // Only DVB-T2 gets a settings object. For every other modulation this stays null.
            if (modulationType == Types.ModulationType.DvbT2)
                ChannelSettings = new Dvbt2ChannelSettings();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Channel"/> class.
        /// </summary>
        /// <param name="modulationType">Type of the modulation.</param>
        /// <param name="channelNumber">The channel number.</param>
        /// <param name="frequency">The frequency.</param>
        /// <param name="description">The description.</param>
        /// <param name="differentialDecoder">The differential decoder.</param>
        /// <param name="channelWidth">Width of the channel.</param>
        /// <param name="symbolRate">The symbol rate.</param>
        public Channel(Types.ModulationType modulationType, string channelNumber,
            int frequency, string description, Types.DifferentialDecoder differentialDecoder,
            Types.Bandwidth channelWidth, long symbolRate)
        {
            this.ChannelNumber = channelNumber;
            this.ModulationType = modulationType;
            this.Frequency = frequency;
            this.Description = description;
            this.DifferentialDecoder = differentialDecoder;
            this.SymbolRate = symbolRate;
            this.ChannelBandwidth = channelWidth;

            // Same rule as the shorter constructor: only DVB-T2 gets modulation-specific settings.
            if (modulationType == Types.ModulationType.DvbT2)
                ChannelSettings = new Dvbt2ChannelSettings();
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Goes through the full constructor, so ChannelSettings is not carried over. A DVB-T2 copy
        /// gets a fresh default settings object, and any other copy gets null.
        /// </summary>
        public virtual object Clone()
        {
            return new Channel(this.ModulationType, this.ChannelNumber,
                this.Frequency, this.Description, this.DifferentialDecoder,
                this.ChannelBandwidth, this.SymbolRate);
        }
        #endregion

        #region Overriden methods
        public override string ToString()
        {
            // Throws when ChannelNumber is null, which is the state after the parameterless
            // constructor.
            return this.ChannelNumber.ToString(Types.VelnoTraCulture);
        }
        #endregion

    }
}
