namespace Solvelix.BoardsAndChips.RFXDevice
{
	/// <summary>
	/// Device Settings
	/// </summary>
	public sealed class DeviceSettings
	{
        /// <summary>
        /// Static fields with no initializer, so both start at zero until code sets them; nothing
        /// here checks that the minimum is below the maximum.
        /// </summary>
        public static int TunerMinimum;
        public static int TunerMaximum;
        
        #region Constructors
		//Private constructor to prevent instantiation
		private DeviceSettings(){}
		#endregion
	}
}
