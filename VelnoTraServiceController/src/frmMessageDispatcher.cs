/*
 * Hidden form that receives window messages, lets a USB helper and a power-mode helper inspect
 * each one, and forwards device attach, device removal, suspend and resume to the tray service
 * controller. On attach it probes a fixed list of vendor and product id pairs and notifies the
 * controller at most once per event. Removal is forwarded without any id check. The constructor
 * fills the id list and subscribes the handlers before registering the form for device-change
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using USBClassLibrary;

namespace VelnoTraServiceController {
    public class frmMessageDispatcher : Form {
        USBClass m_UsbPort = new USBClass();
        USBClass.DeviceProperties m_UsbPortProp = new USBClass.DeviceProperties();

        /// <summary>
        /// Pairs are probed in list order by UsbDeviceAttached, and the first match ends the
        /// search.
        /// </summary>
        List<CUsbId> m_UsbTypes = new List<CUsbId>();
        private TrayServiceController m_ServiceController;
        CPowerModes m_WinPwrModes = new CPowerModes();
        private System.ComponentModel.IContainer components;

        public class CUsbId {
            public int vid;
            public int pid;
        
            public CUsbId(Int32 vid, Int32 pid) {
                this.vid = vid;
                this.pid = pid;
            }
        }
    
        public frmMessageDispatcher(TrayServiceController serviceController) {
            InitializeComponent();
            m_ServiceController = serviceController;
            InitializeUsbTypes();
            InitializeUsbCheck();
            InitializePowerEvents();
        }

        private void InitializeUsbTypes() {
            // All six pairs share vendor id 0x1297 and differ only in product id.
            m_UsbTypes.Add(new CUsbId(0x1297, 0x222));
            m_UsbTypes.Add(new CUsbId(0x1297, 0x2220));
            m_UsbTypes.Add(new CUsbId(0x1297, 0x223));
            m_UsbTypes.Add(new CUsbId(0x1297, 0x2230));
            m_UsbTypes.Add(new CUsbId(0x1297, 0x224));
            m_UsbTypes.Add(new CUsbId(0x1297, 0x2240));
        }

        private void InitializePowerEvents() {
            m_WinPwrModes.SuspendWindowsEvent += new EventHandler(SuspendWindowsEvent);
            m_WinPwrModes.ResumeWindowsEvent += new EventHandler(ResumeWindowsEvent);
        }

        private void InitializeUsbCheck() {
            m_UsbPort.USBDeviceAttached += new USBClass.USBDeviceEventHandler(UsbDeviceAttached);
            m_UsbPort.USBDeviceRemoved += new USBClass.USBDeviceEventHandler(UsbDeviceRemoved);
            // Registers this form as the target window for device-change notifications, which
            // reach the helper through WndProc.
            m_UsbPort.RegisterForDeviceChange(true, this);
        }

        private bool UsbTryMyDeviceConnection(int vid, int pid) {
            // m_UsbPortProp is passed by ref, so this shared field may be overwritten on every
            // probe.
            if (USBClass.GetUSBDevice(vid, pid, ref m_UsbPortProp, false)) {
                return true;
            }
            return false;
        }

        void UsbDeviceAttached(object sender, USBClass.USBDeviceEventArgs e) {
           // The event args are ignored and the whole list is re-probed. Attaching an unrelated
           // device still notifies the controller if a listed device is already connected.
           foreach (CUsbId usb in m_UsbTypes) {
                if (UsbTryMyDeviceConnection(usb.vid, usb.pid)){
                    m_ServiceController.UsbDeviceAttached();
                    break;
                }      
           }
}

        void UsbDeviceRemoved(object sender, USBClass.USBDeviceEventArgs e) {
            // Forwarded for every removal, whichever device was removed.
            m_ServiceController.UsbDeviceRemoved();
        }
        
        protected override void WndProc(ref Message m){
            // Both helpers see each message by ref before the base handler runs.
            m_UsbPort.ProcessWindowsMessage(ref m);
            m_WinPwrModes.ProcessWindowsMessage(ref m);
            base.WndProc(ref m);
        }

        public void ResumeWindowsEvent(Object sender, EventArgs e) {
            m_ServiceController.ResumeWindowsEvent();
        }

        public void SuspendWindowsEvent(Object sender, EventArgs e) {
            m_ServiceController.SuspendWindowsEvent();
        }

        protected override void Dispose(bool disposing) {
            // Only the container created in InitializeComponent is disposed here.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "frmMessage";
        }

    }
}
