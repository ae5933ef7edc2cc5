/*
 * Keeps a list of devices, each a serializable record of demodulator type, serial number and
 * connection status. The list lives in a MarshalByRefObject so it can be shared through .NET
 * remoting. Add keeps one entry per serial number by removing any match first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solvelix.BoardsAndChips.RFXDevice
{
    [Serializable()]
    public class CDeviceId
    {
        public Solvelix.Products.VelnoTra.Settings.Types.DemodType type;
        public long serialNum;
        public ConnectionStatus status;

        public CDeviceId(Solvelix.Products.VelnoTra.Settings.Types.DemodType type, long serialNum, ConnectionStatus status)
        {
            this.type = type;
            this.serialNum = serialNum;
            this.status = status;
        }

        public enum ConnectionStatus
        {
            Connected,
            ConnectionError,
            SoftwareException,
            Unknown,
            Added,
            Identified,
            Failed_Initialize,
            Failed_Create,
        }
    }

    [ComVisible(false)]
    public class DeviceCounts : MarshalByRefObject
    {
        public List<CDeviceId> myList = new List<CDeviceId>();

        // The following method is overridden to provide lifetime services.
        public override object InitializeLifetimeService()
        {
            // A null lease keeps the remoted object from expiring.
            return null;
        }
        public List<CDeviceId> devices
        {
            get { return myList; }
            set { myList = value; }
        }
        public void Add(CDeviceId item)
        {
            Remove(item.serialNum);
            myList.Add(item);
        }
        public void Remove(long serialNumber)
        {
            foreach (CDeviceId id in myList)
            {
                if (id.serialNum == serialNumber)
                {
                    // Only the first match is removed. The break is needed because changing the
                    // list while enumerating it would throw on the next step.
                    myList.Remove(id);
                    break;
                }
            }
        }

    } // end class
}
