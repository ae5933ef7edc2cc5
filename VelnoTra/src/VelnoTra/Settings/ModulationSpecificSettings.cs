namespace VelnoTra.Settings
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// XmlInclude lets the serializer write and read Dvbt2ChannelSettings wherever this abstract
    /// base type is declared.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(VelnoTra.Settings.Dvbt2ChannelSettings))]
    public abstract class ModulationSpecificSettings : ICloneable
    {
        protected ModulationSpecificSettings()
        {
        }

        /// <summary>
        /// Always returns null, so callers cannot use the result as a copy.
        /// </summary>
        public object Clone()
        {
            return null;
        }
    }
}
