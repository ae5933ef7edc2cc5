// Stand-in for USBClassLibrary.USBClass, the outside USB detection library the service controller
// (VelnoTraServiceController, frmMessageDispatcher) uses on Windows. It holds only the members the controller calls.
// Device-change messages (WM_DEVICECHANGE) that reach the registered window raise USBDeviceAttached
// and USBDeviceRemoved; GetUSBDevice looks the device up in Linux's /sys/bus/usb/devices.
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace USBClassLibrary
{
    public class USBClass
    {
        const int WM_DEVICECHANGE = 0x0219;
        const int DBT_DEVICEARRIVAL = 0x8000;
        const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        const string USB_DEVICES = "/sys/bus/usb/devices";

        bool m_Registered;

        public class DeviceProperties
        {
        }

        public class USBDeviceEventArgs : EventArgs
        {
        }

        public delegate void USBDeviceEventHandler(object sender, USBDeviceEventArgs e);

        public event USBDeviceEventHandler USBDeviceAttached;
        public event USBDeviceEventHandler USBDeviceRemoved;

        /// <summary>
        /// Registers (or unregisters) the form for device-change messages. Its WndProc hands them
        /// to ProcessWindowsMessage.
        /// </summary>
        public void RegisterForDeviceChange(bool register, Form form)
        {
            m_Registered = register;
        }

        public void ProcessWindowsMessage(ref Message m)
        {
            if (m_Registered && m.Msg == WM_DEVICECHANGE)
            {
                if (m.WParam.ToInt32() == DBT_DEVICEARRIVAL && USBDeviceAttached != null)
                {
                    USBDeviceAttached(this, new USBDeviceEventArgs());
                }
                else if (m.WParam.ToInt32() == DBT_DEVICEREMOVECOMPLETE && USBDeviceRemoved != null)
                {
                    USBDeviceRemoved(this, new USBDeviceEventArgs());
                }
            }
        }

        /// <summary>
        /// True when a USB device with this vendor and product id is plugged in.
        /// </summary>
        public static bool GetUSBDevice(int vid, int pid, ref DeviceProperties dp, bool getComPort)
        {
            if (!Directory.Exists(USB_DEVICES))
            {
                return false;
            }
            foreach (string dir in Directory.GetDirectories(USB_DEVICES))
            {
                string vendor = Path.Combine(dir, "idVendor");
                string product = Path.Combine(dir, "idProduct");
                if (File.Exists(vendor) && File.Exists(product)
                    && int.Parse(File.ReadAllText(vendor).Trim(), NumberStyles.HexNumber) == vid
                    && int.Parse(File.ReadAllText(product).Trim(), NumberStyles.HexNumber) == pid)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
