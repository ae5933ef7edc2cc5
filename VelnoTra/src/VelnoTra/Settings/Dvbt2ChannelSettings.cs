/*
 * Adds one Profile value to the modulation base class, starting at Types.Profile.Base.
 */
namespace VelnoTra.Settings
{
    using VelnoTra;

    public class Dvbt2ChannelSettings : VelnoTra.Settings.ModulationSpecificSettings
    {
        public VelnoTra.Settings.Types.Profile Profile { get; set; }

        public Dvbt2ChannelSettings()
        {
            this.Profile = VelnoTra.Settings.Types.Profile.Base;
        }
    }
}
