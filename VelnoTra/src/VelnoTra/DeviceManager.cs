/*
 * Lists the DekTec devices found by a DTAPINET scan, turns their type numbers into demodulator
 * types, and builds a device object for a chosen type and serial number. GetDeviceList fills
 * m_deviceDescriptions, and GetSerialNumber and GetType only index into that array, so
 * GetDeviceList must run before either of them is used. GetDevice returns null for a type it
 * cannot build or a device that fails serial initialization.
 */
using System.Collections.Generic;

namespace VelnoTra {
    public class DeviceManager {
        /// <summary>
        /// Holds the descriptions from the latest scan and is replaced on each GetDeviceList call;
        /// it stays null until a scan finds a device.
        /// </summary>
        private DTAPINET.DtDeviceDesc[] m_deviceDescriptions;

        public DeviceManager() {
        }

        public List<Settings.DeviceData> GetDeviceList() {
            int nrOfDevices = 0;
            DTAPINET.DtDeviceDesc[] deviceDescriptions = new DTAPINET.DtDeviceDesc[1];

            List<Settings.DeviceData> DeviceData = new List<Settings.DeviceData>();
            // This scan passes a one-element array, and only the count it writes back is used, to
            // size the second scan.
            DTAPINET.DtGlobal.DtapiDeviceScan(1, ref nrOfDevices, deviceDescriptions);
            if (nrOfDevices > 0) {
                // we found some device so go back
                m_deviceDescriptions = new DTAPINET.DtDeviceDesc[nrOfDevices];
                DTAPINET.DtGlobal.DtapiDeviceScan(nrOfDevices, ref nrOfDevices, m_deviceDescriptions);
                for (int i = 0; i < nrOfDevices; i++) {
                    // Devices whose type number is not 236 or 238 map to Unknown and are left out
                    // of the list.
                    Settings.Types.DemodType type = GetType(i);
                    if (type == Settings.Types.DemodType.Unknown) {
                        continue;
                    }
                    string serialNumber = GetSerialNumber(i);
                    DeviceData.Add(new Settings.DeviceData(type, serialNumber));
                }
            }
            return DeviceData;
        }

        public Devices.IDevice GetDevice(Settings.Types.DemodType type, string serialNumber) {
            Devices.IDevice retVal = null;
            switch (type) {
                case Settings.Types.DemodType.DTU_236A: {
                        retVal = new Devices.Dtu236a();
                        break;
                    }
                case Settings.Types.DemodType.DTU_238: {
                        retVal = new Devices.Dtu238Device();
                        break;
                    }
            }
            if (retVal != null) {
                // long.Parse throws on a serial number that is not numeric; if initialization
                // fails, the device is uninitialized and null is returned.
                bool bSerialInit = retVal.InitializeSerial(long.Parse(serialNumber));
                if (!bSerialInit) {
                    retVal.Uninitialize();
                    retVal = null;
                }
            }
            return retVal;
        }

        public string GetSerialNumber(int index) {
            return m_deviceDescriptions[index].m_Serial.ToString();
        }

        /// <summary>
        /// Maps type number 236 to DTU_236A and 238 to DTU_238; any other number gives Unknown.
        /// </summary>
        public Settings.Types.DemodType GetType(int index) {
            Settings.Types.DemodType retVal = Settings.Types.DemodType.Unknown;
            int type = m_deviceDescriptions[index].m_TypeNumber;

            switch (type) {
                case 236: {
                        retVal = Settings.Types.DemodType.DTU_236A;
                        break;
                    }
                case 238: {
                        retVal = Settings.Types.DemodType.DTU_238;
                        break;
                    }
            }
            return retVal;
        }
    }
}
