/*
 * Runs a remoting server that publishes shared objects over a TCP channel and keeps a set of
 * hardware boards in step with what detection reports. The constructor registers the channel,
 * publishes a device-count object, a frequency-calculator singleton and a file-IO object, then
 * starts a background loop that polls detection once a second. When more devices are seen than are
 * initialized, serials not yet held are loaded by reflection from board assemblies, initialized
 * and published under a per-device URI. When fewer are seen, missing ones are disconnected,
 * uninitialized and unpublished. An IPC suspend message stops polling and tears down every device
 * on a separate thread, while Stop or Dispose withdraws the device-count and file-IO objects and
 * the channel.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using Win;
using Solvelix.Misc;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.BoardsAndChips.RFXDevice;


namespace Solvelix.Products.VelnoTra
{
    public class RfxServer : IDisposable
    {
        /// <summary>
        /// Pipe name given to the IPC client; messages arriving on it are handled by
        /// IpcMessageReceived.
        /// </summary>
        private const string IPC_VELNOTRA_SERVER = @"\\.\pipe\IpcVelnoTraServer";
        private bool disposed = false;
        private IChannel channel;
        private Settings.RemoteTypes remoteFileIO;
        private Thread m_RemoveAllDevicesThread;
        private Thread m_GarleRioDetectThread;
        /// <summary>
        /// Guard that keeps a second teardown thread from starting while one runs; set before the
        /// thread starts and cleared at the end of RemoveAllDevicesThread.
        /// </summary>
        private bool m_RemovedRunning;
        /// <summary>
        /// Published object that clients query; an entry is added per device with a status on
        /// success or failure, and removed by serial.
        /// </summary>
        private DeviceCounts m_DeviceCounts = new DeviceCounts();
        /// <summary>
        /// Boards that are initialized and published, each paired with the ObjRef needed later to
        /// unpublish it.
        /// </summary>
        private List<DeviceContainer> m_InitializedDevices = new List<DeviceContainer>();
        /// <summary>
        /// Snapshot from the latest DetectHW pass; the detect loop replaces the whole list each
        /// second.
        /// </summary>
        private List<CDeviceId> m_IdentifiedDevices = new List<CDeviceId>();
        private CWinEventLog m_EventLog;
        private CDtuDetectIf m_DetectDtu = new CDtuDetectIf();
        private CIpcClient m_IpcClient = new CIpcClient(IPC_VELNOTRA_SERVER);
        private Mutex m_Mutex = new Mutex();
        /// <summary>
        /// Drives the detect loop and also bounds the wait in DisconnectClient, so once QuitThreads
        /// clears it, disconnection stops waiting for clients to leave.
        /// </summary>
        private bool m_Running;

        /// <summary>
        /// With no event log (the parameterless constructor), every LogMessage call does nothing
        /// and only console output remains.
        /// </summary>
        public RfxServer(CWinEventLog eventLog)
        {
            m_EventLog = eventLog;
            Initialize();
        }

        public RfxServer()
        {
            this.Initialize();
        }
        
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        private void Initialize()
        {
            m_IpcClient.MessageReceived += IpcMessageReceived;

            Console.WriteLine("VelnoTra Server v" + System.Windows.Forms.Application.ProductVersion);
            Console.WriteLine("Starting Up...");

            // Register a TCP channel at port 4243.
            IDictionary propBag = new Hashtable();
            propBag["port"] = "4243";
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;


            // A registration failure is logged but not rethrown, so the objects below are still
            // published; the message assumes the port is already held by a running server.
            try
            {
                this.channel = new TcpChannel(propBag, clientProvider, serverProvider);

                ChannelServices.RegisterChannel(this.channel, false);
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {
                    LogMessage("Cannot initialize TCP - Server already started: \r\n(" + e.Message + ")" + "\r\nInner: (" + e.InnerException.Message + ")");
                }
                else
                {
                    LogMessage("Cannot initialize TCP - Server already started: (" + e.Message + ")");
                }
            }

            // Published as this existing instance, so remote clients see the same object the
            // server updates as devices come and go.
            RemotingServices.Marshal(this.m_DeviceCounts, "DeviceCounts", typeof(Solvelix.BoardsAndChips.RFXDevice.DeviceCounts));
            
            // In Singleton mode remoting creates one instance on the first call and serves every
            // client with it.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(Solvelix.Products.VelnoTra.Settings.CalculateFrequency),
                "CalculateFrequency",
                WellKnownObjectMode.Singleton);
            
            remoteFileIO = new Solvelix.Products.VelnoTra.Settings.RemoteTypes();
            // The server's folder. (Under mono-service, Application.StartupPath is mono-service's own.)
            remoteFileIO.DefaultDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(System.IO.Path.DirectorySeparatorChar);
            RemotingServices.Marshal(remoteFileIO, "RemoteIO");

            // Started last because InitializeDevice reads remoteFileIO.DefaultDir, which must
            // already be set when the first device is found.
            SpawnGarleRioDetectThread();
        }

        private void SpawnGarleRioDetectThread()
        {
            m_GarleRioDetectThread = new Thread(new ThreadStart(GarleRioDetectThread));
            // Background thread, so it does not keep the process alive on exit.
            m_GarleRioDetectThread.IsBackground = true;
            m_GarleRioDetectThread.Name = "RfxServer - GarleRioDetectThread";
            m_GarleRioDetectThread.Priority = ThreadPriority.Highest;
            m_GarleRioDetectThread.Start();
        }


        private void SpawnRemoveAllDevicesThread()
        {
            // If a teardown is already running, the call does nothing.
            if (!m_RemovedRunning)
            {
                m_RemovedRunning = true;
                m_RemoveAllDevicesThread = new Thread(new ThreadStart(RemoveAllDevicesThread));
                m_RemoveAllDevicesThread.IsBackground = true;
                m_RemoveAllDevicesThread.Name = "RfxServer - RemoveAllDevicesThread";
                m_RemoveAllDevicesThread.Priority = ThreadPriority.Highest;
                m_RemoveAllDevicesThread.Start();
            }
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public void GarleRioDetectThread()
        {
            // Set here rather than in the constructor, so a freshly spawned loop runs even after
            // QuitThreads cleared the flag.
            m_Running = true;
            while (m_Running)
            {
                m_IdentifiedDevices = DetectHW();

                // Only the counts are compared, so a pass where one device leaves and another
                // arrives (2 seen, 2 initialized) changes nothing.
                if (m_IdentifiedDevices.Count > m_InitializedDevices.Count)
                {
                    AddIdentifiedDevices();
                }
                else if (m_IdentifiedDevices.Count < m_InitializedDevices.Count)
                {
                    RemoveIdentifiedDevices();
                }

                Thread.Sleep(1000);
            }
        }

        private void RemoveIdentifiedDevices()
        {
            // Walks backwards because DisconnectClient removes entry i from this list; lower
            // indices stay valid as the loop descends.
            for (int i = m_InitializedDevices.Count - 1; i >= 0; i--)
            {
                IVelnoTraDevice board = m_InitializedDevices[i].device;
                if (!CheckForDevice(m_IdentifiedDevices, board.DeviceSerial))
                {
                    DisconnectClient(m_InitializedDevices[i]);
                }
            }
        }

        /// <summary>
        /// The flag is cleared first so the loop condition also ends it; Join then waits until the
        /// thread has actually exited before the reference is dropped.
        /// </summary>
        private void QuitThreads()
        {
            m_Running = false;
            if (m_GarleRioDetectThread != null && m_GarleRioDetectThread.IsAlive)
            {
                m_GarleRioDetectThread.Abort();
                m_GarleRioDetectThread.Join();
            }
            m_GarleRioDetectThread = null;
        }


        /// <summary>
        /// The device is unpublished and uninitialized before leaving the list, so it is never
        /// dropped while still reachable by clients.
        /// </summary>
        private void RemoveInitializedDevice(DeviceContainer deviceContainer)
        {
            UnInitDevice(deviceContainer);
            m_InitializedDevices.Remove(deviceContainer);
            deviceContainer = null;
        }


        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        private void RemoveAllDevicesThread()
        {
            Console.WriteLine("RemoveAllDevicesThread");

            // Reverse order for the same reason as in RemoveIdentifiedDevices: each call shrinks
            // the list.
            for (int i = m_InitializedDevices.Count - 1; i >= 0; i--)
            {
                DisconnectClient(m_InitializedDevices[i]);
            }

            for (int i = m_IdentifiedDevices.Count - 1; i >= 0; i--)
            {
                m_IdentifiedDevices.RemoveAt(i);
            }

            // Cleared only after every device is gone, so another suspend message can start a new
            // teardown.
            m_RemovedRunning = false;
        }

        /// <summary>
        /// Asks the board to drop its client, then polls every 250 ms until the board reports no
        /// connection or m_Running is false; after a suspend m_Running is already false, so removal
        /// happens at once.
        /// </summary>
        private void DisconnectClient(DeviceContainer deviceContainer)
        {
            IVelnoTraDevice board = deviceContainer.device;
            board.DisconnectClient();
            while (board.IsConnected && m_Running)
            {
                Thread.Sleep(250);
            }
            RemoveInitializedDevice(deviceContainer);
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        private bool CheckForDevice(List<CDeviceId> identifiedDevices, long serialNum)
        {
            // Linear scan that stops at the first matching serial.
            foreach (CDeviceId id in identifiedDevices)
            {
                if (id.serialNum == serialNum)
                {
                    return (true);
                }
            }
            return (false);
        }


        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        private bool CheckForDevice(List<DeviceContainer> initializedDevices, long serialNum)
        {
            foreach (DeviceContainer deviceContainer in initializedDevices)
            {
                if (deviceContainer.device.DeviceSerial == serialNum)
                {
                    return (true);
                }
            }
            return (false);
        }


        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        private bool AddIdentifiedDevices()
        {
            bool initialized = false;
            // Holds the result of the last attempt only; with two new serials where the first
            // succeeds and the second fails, the method returns false.
            foreach (CDeviceId id in m_IdentifiedDevices)
            {
                if (!CheckForDevice(m_InitializedDevices, id.serialNum))
                {
                    initialized = InitializeDevice(id.type, id.serialNum.ToString());
                }
            }

            return initialized;
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public List<CDeviceId> DetectHW()
        {
            List<CDeviceId> dev = new List<CDeviceId>();
            try
            {
                // If a call throws partway through, the devices collected before the throw are
                // still returned and the error is logged.
                int dtuCount = m_DetectDtu.GetDtuDeviceCount();

                for (int i = 0; i < dtuCount; ++i)
                {
                    long serial = m_DetectDtu.GetDeviceSerial(i);
                    Settings.Types.DemodType type = m_DetectDtu.GetDeviceType(i);
                    dev.Add(new CDeviceId(type, serial, CDeviceId.ConnectionStatus.Added));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.ToString());
                LogMessage(e.Message);
            }
            return dev;
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        private Settings.Types.DemodType ConvertToDeviceType(string devTypeName)
        {
            // Matches by enum member name and falls back to DTU281 when no name matches, including
            // for a null argument.
            foreach (Settings.Types.DemodType type in Enum.GetValues(typeof(Settings.Types.DemodType)))
            {
                if (type.ToString() == devTypeName)
                {
                    return type;
                }
            }
            return Settings.Types.DemodType.DTU281;
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        public bool InitializeDevice(Settings.Types.DemodType type, string serialNumber)
        {
            bool initialized = false;
            string error = "";
            try
            {
                // Both names come from the type's description; for a description D the assembly is
                // Solvelix.BoardsAndChips.BoardD and the class is
                // Solvelix.BoardsAndChips.RemoteBoardD.
                string assemblyString = "Solvelix.BoardsAndChips.Board" + GetEnumDescription(type);
                string boardTypeString = "Solvelix.BoardsAndChips.RemoteBoard" + GetEnumDescription(type);

                Assembly a = Assembly.Load(assemblyString);
                // CreateInstance gives null when the class is not in the assembly, so nothing is
                // recorded and false is returned; a missing assembly throws and lands in the outer
                // catch.
                IVelnoTraDevice foundDevice = (IVelnoTraDevice)a.CreateInstance(boardTypeString);

                if(foundDevice != null)
                {
                    try
                    {
                        // long.Parse throws on a non-numeric serial, which is caught below and
                        // recorded as Failed_Create.
                        if (foundDevice.InitializeSerial(long.Parse(serialNumber)) == true)
                        {
                            if (foundDevice.DoesExist())
                            {
                                // The URI is "VelnoTra" plus the model description plus the serial
                                // formatted with VelnoTraCulture; the returned ObjRef is kept so
                                // UnInitDevice can find and disconnect the same object.
                                ObjRef Ref = RemotingServices.Marshal((MarshalByRefObject)foundDevice, "VelnoTra" + GetEnumDescription(foundDevice.DeviceModel) + foundDevice.DeviceSerial.ToString(Settings.Types.VelnoTraCulture), foundDevice.GetType());
                                DeviceContainer deviceContainer = new DeviceContainer(foundDevice, Ref);
                                foundDevice.SetRemoteDirectory(remoteFileIO.DefaultDir);
                                m_DeviceCounts.Add(new CDeviceId(foundDevice.DeviceModel, foundDevice.DeviceSerial, CDeviceId.ConnectionStatus.Identified));
                                m_InitializedDevices.Add(deviceContainer);
                                LogMessage("Device Added: " + foundDevice.DeviceSerial);
                                initialized = true;
                            }
                            else
                            {
                                // Initialized but not present: any count entry for the serial is
                                // removed and the board is released without being published or
                                // logged.
                                m_DeviceCounts.Remove(foundDevice.DeviceSerial);
                                foundDevice.Uninitialize();
                                foundDevice = null;
                            }
                        }
                        else
                        {
                            m_DeviceCounts.Add(new CDeviceId(foundDevice.DeviceModel, long.Parse(serialNumber), CDeviceId.ConnectionStatus.Failed_Initialize));
                            LogMessage("Device Initialization Error: " + long.Parse(serialNumber));
                            foundDevice.Uninitialize();
                            foundDevice = null;
                        }
                    }
                    catch (Exception e)
                    {
                        // This failure reaches only the console; the event log receives nothing
                        // for it.
                        m_DeviceCounts.Add(new CDeviceId(foundDevice.DeviceModel, long.Parse(serialNumber), CDeviceId.ConnectionStatus.Failed_Create));
                        error += "Failed to create type: " + type.ToString() + "\r\n";
                        error += "Cause: " + e.ToString() + "\r\n";
                        Console.WriteLine("Failed to create type " + type.ToString());
                        Console.WriteLine("Cause: " + e.ToString() + "\r\n");
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the inner block, chiefly from loading the assembly or
                // creating the instance, and logs the full exception.
                error += "DetectHW General Failure: " + type.ToString() + "\r\n";
                error += e.ToString();
                Console.WriteLine("General Failure: " + type.ToString() + "\r\n");
                LogMessage(error);
                error = "";
            }

            return initialized;
        }

        /// <summary>
        /// Covers only the published shared objects and the channel; the detect thread and the
        /// boards are handled by the suspend path.
        /// </summary>
        public void Stop()
        {
            CleanUp();
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        private void CleanUp()
        {
            try
            {
                // A failure in any step skips the remaining ones; the error is written to the
                // console and the log.
                RemotingServices.Disconnect(this.m_DeviceCounts);
                RemotingServices.Disconnect(this.remoteFileIO);
                ChannelServices.UnregisterChannel(this.channel);
                this.channel = null;
            }
            catch (System.Exception e)
            {
                string error = "";
                error += "ChannelServices.UnregisterChannel: " + e.Message + "\r\n";
                Console.WriteLine(error);
                LogMessage(error);
            }
        }


        private void Dispose(bool disposing)
        {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource. 
            if (!this.disposed)
            {
                if (disposing)
                {//Clean up the managed resources
                    this.Stop();
                }
                this.disposed = true;
            }
        }


        public void Dispose()
        {
            this.Dispose(true);

            // Use SupressFinalize in case a subclass
            // of this type implements a finalizer.
            GC.SuppressFinalize(this);
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
        private void UnInitDevice(DeviceContainer deviceContainer)
        {
            try
            {
                IVelnoTraDevice foundDevice = deviceContainer.device;
                // The count entry is dropped first so clients stop seeing the device before it is
                // released.
                m_DeviceCounts.Remove(foundDevice.DeviceSerial);
                Console.WriteLine(foundDevice.DeviceName + "#" + foundDevice.DeviceSerial + " removed");
                LogMessage("Device Removed: " + foundDevice.DeviceSerial);
                foundDevice.Uninitialize();
                foundDevice = null;
                // Unmarshalling the stored ObjRef yields the object registered under the device's
                // URI, and Disconnect unpublishes it so further remote calls fail.
                MarshalByRefObject obj = (MarshalByRefObject)RemotingServices.Unmarshal(deviceContainer.Ref);
                RemotingServices.Disconnect(obj);
                deviceContainer.Ref = null;
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                if (e.InnerException != null)
                {
                    Console.WriteLine(e.InnerException.Message);
                }
            }
        }

        /// <summary>
        /// Writes only when an event log was supplied, and records the message as an Error entry.
        /// </summary>
        private void LogException(Exception e)
        {
            if (m_EventLog != null)
            {
                this.LogMessage(e.Message, System.Diagnostics.EventLogEntryType.Error);
            }
        }

        private void LogMessage(string message)
        {
            if (m_EventLog != null)
            {
                m_EventLog.Write(message);
            }
        }

        private void LogMessage(string message, System.Diagnostics.EventLogEntryType error)
        {
            if (m_EventLog != null)
            {
                m_EventLog.Write(message, error);
            }
        }

        /// <summary>
        /// Returns an enum member's DescriptionAttribute text, or its name when it has none; a null
        /// value, or a value whose name is not a field such as an undefined number, raises
        /// NullReferenceException and yields "Unknown".
        /// </summary>
        public static string GetEnumDescription(object value)
        {
            string strValue = "";
            
            try
            {
                FieldInfo fi = value.GetType().GetField(value.ToString());
                System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

                strValue = ((attributes.Length > 0) ? attributes[0].Description : value.ToString());
            }
            catch (NullReferenceException)
            {
                strValue = "Unknown";
            }
            return strValue;
        }

        public void IpcMessageReceived(string message)
        {
            // Only the suspend message acts; polling is stopped first so the loop cannot add
            // devices back while the teardown thread removes them. The other three messages are
            // accepted and ignored.
            if (message == "SuspendWindowsEvent")
            {
                QuitThreads();
                SpawnRemoveAllDevicesThread();
            }
            else if (message == "ResumeWindowsEvent")
            {
            }
            else if (message == "UsbAttachedEvent")
            {
            }
            else if (message == "UsbRemovedEvent")
            {
            }
        }

        /// <summary>
        /// Pairs a board with the ObjRef from publishing it, which UnInitDevice needs to unpublish
        /// that board.
        /// </summary>
        private class DeviceContainer
        {
            public IVelnoTraDevice device;
            public ObjRef Ref;

            public DeviceContainer(IVelnoTraDevice device, ObjRef Ref)
            {
				this.device = device;
				this.Ref = Ref;
            }
        }
    }
}
