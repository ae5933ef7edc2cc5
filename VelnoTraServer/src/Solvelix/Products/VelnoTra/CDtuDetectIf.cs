using System;

namespace Solvelix.Products.VelnoTra
{
    /// <summary>
    /// The devices the GarleRio detection library finds, as the server lists them: by index, with
    /// serial number and board type.
    /// </summary>
    public class CDtuDetectIf
    {
        public int GetDtuDeviceCount()
        {
            return DtuDetect.GARLERIO_DEVICE_GetDtuDeviceCount();
        }

        public long GetDeviceSerial(int index)
        {
            return DtuDetect.GARLERIO_DEVICE_GetDeviceSerial(index);
        }

        /// <summary>
        /// The library gives the board number; the type is the DemodType described by that number.
        /// An unknown number gives DTU281, as RfxServer.ConvertToDeviceType does for an unknown name.
        /// </summary>
        public Settings.Types.DemodType GetDeviceType(int index)
        {
            string board = DtuDetect.GARLERIO_DEVICE_GetDeviceType(index).ToString(Settings.Types.VelnoTraCulture);
            foreach (Settings.Types.DemodType type in Enum.GetValues(typeof(Settings.Types.DemodType)))
            {
                if (RfxServer.GetEnumDescription(type) == board)
                {
                    return type;
                }
            }
            return Settings.Types.DemodType.DTU281;
        }
    }
}
