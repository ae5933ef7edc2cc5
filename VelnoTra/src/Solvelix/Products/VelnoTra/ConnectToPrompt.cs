/*
 * Shows a modal dialog where the user picks a server address and one of the devices that server
 * reports, and remembers up to ten addresses in an XML history file. Load reads the history into
 * the address box, and Shown starts a background thread that polls the server about once a second
 * over .NET Remoting TCP on port 4243 to fill the device list. Typing in the address box sets an
 * edit flag, guarded by a mutex, that pauses polling and empties the device list; Enter, leaving
 * the box or picking an item clears the flag again. Connect parses the chosen device's type and
 * serial, adds the address to the history and saves it, and Closing aborts the polling thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using System.Xml.Serialization;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using System.IO;

using Solvelix.BoardsAndChips.RFXDevice;

using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.Products.VelnoTra
{
	/// <summary>
	/// Holds information as to what device to connect to.
	/// </summary>
	public class ConnectToPrompt: Form
	{
        /// <summary>
        /// XML-serializable record of recent addresses, the last selected address and the last
        /// device index; the constructor makes ten slots, and the form indexes slots 0 to 9
        /// directly.
        /// </summary>
        public class IPHistory
        {
            string lastSelected = "";
            private string[] m_IPAddress;
            /// <summary>
            /// -1 means no device index was stored, so Load falls back to index 0.
            /// </summary>
            int lastDevice = -1;
           
            public IPHistory(){m_IPAddress = new string[10];}
            public string[] IPAddress{get{return m_IPAddress;}set{m_IPAddress = value;}}
            public string LastSelected{get{return lastSelected;}set{lastSelected = value;}}
            public int LastDevice { get { return lastDevice; } set { lastDevice = value; } }
            /// <summary>
            /// Writes this object as XML to the settings directory path built from Types.IPPath,
            /// the given name and Types.IPext, overwriting any existing file.
            /// </summary>
            public void SerializeCollection(string fileName)
            {
                FileInfo fiCollectionData = new FileInfo(SettingsManager.SettingsDirectory + @"\" + Types.IPPath + fileName + Types.IPext);
                // The first save makes the history's folder; nothing else creates it.
                Directory.CreateDirectory(fiCollectionData.DirectoryName);
                // The XOR clears the read-only bit only when it is set, so the StreamWriter below
                // can open the file for writing.
                if (fiCollectionData.Exists) if ((fiCollectionData.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) fiCollectionData.Attributes ^= FileAttributes.ReadOnly;
		
                XmlSerializer configFileSerializer = new XmlSerializer(typeof(IPHistory));
                TextWriter writer = new StreamWriter(fiCollectionData.FullName);
			
                configFileSerializer.Serialize(writer, this);
                writer.Close();
            }
            /// <summary>
            /// Always returns an object: a fresh empty history when the path cannot be built, the
            /// file is absent or the XML cannot be read, otherwise the stored one. Path errors are
            /// only written to the console.
            /// </summary>
            public static IPHistory DeserializeCollection(string fileName)
            {
                FileInfo fiCollectionData = null;
                IPHistory iNewHistory = new IPHistory();

                try { fiCollectionData = new FileInfo(SettingsManager.SettingsDirectory + @"\" + Types.IPPath + fileName + Types.IPext); }
                catch (ArgumentNullException ex) { Console.WriteLine(ex.Message); }
                catch (System.Security.SecurityException ex) { Console.WriteLine(ex.Message); }
                catch (ArgumentException ex) { Console.WriteLine(ex.Message); }
                catch (UnauthorizedAccessException ex) { Console.WriteLine(ex.Message); }
                catch (PathTooLongException ex) { Console.WriteLine(ex.Message); }
                catch (NotSupportedException ex) { Console.WriteLine(ex.Message); }

                if (fiCollectionData != null && fiCollectionData.Exists)
                {
                    XmlSerializer configFileSerializer = new XmlSerializer(typeof(IPHistory));
                    TextReader reader = null;

                    if (fileName != Types.IPext) // do this so that if there are no previous collection data file, program will use the defaults
                    {
                        try
                        {
                            reader = new StreamReader(fiCollectionData.FullName); //open the file
                            iNewHistory = (IPHistory)configFileSerializer.Deserialize(reader); //deserialize data
                            reader.Close(); //close the file
                        }
                        catch (InvalidOperationException ex)
                        {
                            // The serializer reports malformed XML as InvalidOperationException;
                            // the file is closed, a message box is shown, and the empty history
                            // from above is returned.
                            reader.Close();
                            MessageBox.Show(string.Format(Types.VelnoTraCulture, "{0}\n\nIn file: {1}\n\nThe file cannot be loaded.", ex.Message, fiCollectionData.FullName), "Error loading defaults", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        }
                    }
                }
                return iNewHistory;
            }
        }


        #region Class member variables

		private Button cmdConnect;
		private Button cmdCancel;
		private ComboBox cmbIpAddress;
		private ComboBox cmbDevice;
		private Label label1;
		private Label label2;
        private Label lblMessage;
		
		/// <summary>
		/// Guards m_EditIpAddress, which is read by the polling thread and set by the UI handlers.
		/// </summary>
		private Mutex m_Mutex = new Mutex();
		
		/// <summary>
		/// Polling thread, created once on Shown and set back to null after Closing joins it.
		/// </summary>
		private Thread m_ThreadDtuList;
		/// <summary>
		/// Loop flag for the polling thread; the thread sets it itself when it starts, and Closing
		/// or a vanished window clears it.
		/// </summary>
		private bool m_GenerateDeviceList = false;
        /// <summary>
        /// True while the user is typing an address; polling is skipped and results read for an
        /// older address are dropped.
        /// </summary>
        private bool m_EditIpAddress;
        private IPHistory iHistory;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Device type and serial are filled in by GetDeviceNumber when Connect is pressed and
        /// exposed through DeviceType and DeviceSerial.
        /// </summary>
        private Types.DemodType m_DeviceType;
		private Int64 m_DeviceSerial;

		/// <summary>
		/// Set by Connect when a field is empty; Closing then cancels, keeping the dialog open even
		/// though Connect carries DialogResult.OK. Cancel clears it so the dialog can always close.
		/// </summary>
		private bool ErrorFlag = false;
        #endregion

		#region Constructors and Destructors

		public ConnectToPrompt()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectToPrompt));
            this.cmbDevice = new System.Windows.Forms.ComboBox();
            this.cmdConnect = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmbIpAddress = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmbDevice
            // 
            this.cmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDevice.Location = new System.Drawing.Point(160, 24);
            this.cmbDevice.Name = "cmbDevice";
            this.cmbDevice.Size = new System.Drawing.Size(177, 21);
            this.cmbDevice.TabIndex = 1;
            // 
            // cmdConnect
            // 
            this.cmdConnect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdConnect.Location = new System.Drawing.Point(343, 24);
            this.cmdConnect.Name = "cmdConnect";
            this.cmdConnect.Size = new System.Drawing.Size(75, 23);
            this.cmdConnect.TabIndex = 2;
            this.cmdConnect.Text = "Connect";
            this.cmdConnect.Click += new System.EventHandler(this.cmdConnect_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(343, 56);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Cancel";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmbIpAddress
            // 
            this.cmbIpAddress.Location = new System.Drawing.Point(8, 24);
            this.cmbIpAddress.Name = "cmbIpAddress";
            this.cmbIpAddress.Size = new System.Drawing.Size(131, 21);
            this.cmbIpAddress.TabIndex = 7;
            this.cmbIpAddress.SelectedIndexChanged += new System.EventHandler(this.cmbIpAddress_SelectedIndexChanged);
            this.cmbIpAddress.Leave += new System.EventHandler(this.cmbIpAddress_Leave);
            this.cmbIpAddress.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmbIpAddress_KeyDown);
            this.cmbIpAddress.TextChanged += new System.EventHandler(this.cmbIpAddress_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 9;
            this.label1.Text = "Server Address:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(160, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 10;
            this.label2.Text = "Devices:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(8, 50);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(329, 30);
            this.lblMessage.TabIndex = 11;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ConnectToPrompt
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(430, 87);
            this.ControlBox = false;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbIpAddress);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdConnect);
            this.Controls.Add(this.cmbDevice);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectToPrompt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect to...";
            this.Load += new System.EventHandler(this.ConnectToPrompt_Load);
            this.Shown += new System.EventHandler(this.ConnectToPrompt_Shown);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ConnectToPrompt_Closing);
            this.ResumeLayout(false);
        }
        #endregion
		#endregion

		#region Event Handlers
		private void ConnectToPrompt_Load(object sender, System.EventArgs e)
		{
			// Non-null history slots fill the address box; with no history, "localhost" is offered
			// and selected instead.
			iHistory = IPHistory.DeserializeCollection("IPHistory");
			for (int iIndex = 0; iIndex < 10; iIndex ++)
			{
				if (iHistory.IPAddress[iIndex] != null) 
				{
					cmbIpAddress.Items.Add(iHistory.IPAddress[iIndex]);
				}
			}
			if (cmbIpAddress.Items.Count > 0)
			{
				cmbIpAddress.SelectedItem = iHistory.LastSelected;
			}
			else 
			{
				cmbIpAddress.Items.Add("localhost");
				cmbIpAddress.SelectedIndex = 0;
			}
			if (cmbDevice.Items.Count > 0) 
			{
				// A stored device index beyond the current list falls back to 0, e.g. LastDevice 3
				// with two items selects index 0.
				if (iHistory.LastDevice != -1)
				{
					if (cmbDevice.Items.Count > iHistory.LastDevice)
						cmbDevice.SelectedIndex = iHistory.LastDevice;
					else
						cmbDevice.SelectedIndex = 0;
				}
				else 
				{
					cmbDevice.SelectedIndex = 0;
				}
			}
		}
		
		private void cmdConnect_Click(object sender, System.EventArgs e)
		{
			if(cmbIpAddress.Text.Length != 0 && cmbDevice.Text.Length != 0) 
			{
				// The device is parsed before the history is saved; an unparseable label leaves
				// the previous type and serial in place.
				GetDeviceNumber(cmbDevice.Text);

				SortHistory();
                iHistory.LastSelected = cmbIpAddress.Text;
                iHistory.LastDevice = cmbDevice.SelectedIndex;
				iHistory.SerializeCollection("IPHistory");
				ErrorFlag = false;
			}
			else
			{
				ErrorFlag = true;
				MessageBox.Show("You have not entered an IP Address or Device.","Empty Fields",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
			lblMessage.Text = "";
		}
	
		private void cmbIpAddress_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			EnableIpSearch(true);
		}

		/// <summary>
		/// Reads the address on the UI thread through a synchronous Invoke because the polling
		/// thread calls this; once the window handle is gone Invoke throws
		/// InvalidOperationException, which ends the polling loop.
		/// </summary>
		private string ReadIpAddress()
		{
			string address = "";
			Invoke((MethodInvoker)delegate { address = cmbIpAddress.Text; });
			return address;
		}

		/// <summary>
		/// BeginInvoke posts the update without making the polling thread wait for the UI.
		/// </summary>
		private void SetMessage(string text)
		{
			BeginInvoke((MethodInvoker)delegate { lblMessage.Text = text; });
		}

		/// <summary>
		/// One polling pass: reads the address, asks the remote DeviceCounts object for its device
		/// list, and hands the result to the UI thread.
		/// </summary>
		private void GenerateDeviceList()
		{
			try
			{
				SetMessage("Searching for DTU devices...");
				string address = ReadIpAddress();
				// GetObject only builds a proxy; the network call happens when devices is read, so
				// socket errors come from reading devices below.
				Solvelix.BoardsAndChips.RFXDevice.DeviceCounts DevCount = (Solvelix.BoardsAndChips.RFXDevice.DeviceCounts)Activator.GetObject(typeof(Solvelix.BoardsAndChips.RFXDevice.DeviceCounts), string.Format(Types.VelnoTraCulture, @"tcp://{0}:{1}/{2}", address, 4243, "DeviceCounts"));
				System.Collections.Generic.List<Solvelix.BoardsAndChips.RFXDevice.CDeviceId> devices = DevCount.devices;

				Invoke((MethodInvoker)delegate
				{
					// Results are dropped if the user began editing or changed the address while
					// the remote call ran, so devices from one server are never listed under
					// another's address.
					if (m_EditIpAddress || cmbIpAddress.Text != address)
						return;
					// The list is rebuilt only when the device count changes, so an unchanged
					// count keeps the user's current selection.
					if (cmbDevice.Items.Count != devices.Count)
					{
						cmbDevice.Items.Clear();
						UpdateDevices(devices);
						if (cmbDevice.Items.Count != 0)
							cmbDevice.SelectedIndex = 0;
					}
				});
			}
			catch(System.Net.Sockets.SocketException exp)
			{
				// 10054 and 10061 are the WinSock codes for a connection reset by the peer and a
				// refused connection.
				switch (exp.ErrorCode)
				{
					case 10054: SetMessage("Connection Forcibly Close: Server was stopped while connected");
						break;
					case 10061: SetMessage("Connection Refused: Server may need restarting");
						break;
					default: SetMessage(exp.Message);
						break;
				}
				BeginInvoke((MethodInvoker)delegate { cmbDevice.Items.Clear(); });
				// Together with the loop's own one-second sleep this spaces retries about three
				// seconds apart after a socket failure.
				Thread.Sleep(2000);
			}
			catch(Exception e) 
			{
				SetMessage(e.Message);
			}
		}

		/// <summary>
		/// Runs on the UI thread inside GenerateDeviceList's Invoke. Only Identified devices are
		/// added, labelled as type name with underscores turned to hyphens plus the serial in
		/// parentheses, e.g. AB_1 with serial 7 becomes "AB-1 (7)"; the others are listed in the
		/// message as devices that cannot be reached.
		/// </summary>
		private void UpdateDevices(System.Collections.Generic.List<Solvelix.BoardsAndChips.RFXDevice.CDeviceId> devList)
		{
			bool found = false;
			string devfound;
			string devError = "";
			int numDevAdded = 0;
			if (devList != null)
			{
				foreach (Solvelix.BoardsAndChips.RFXDevice.CDeviceId dev in devList)
				{
					if (dev.status == Solvelix.BoardsAndChips.RFXDevice.CDeviceId.ConnectionStatus.Identified) 
					{
						devfound = dev.type.ToString().Replace("_","-") + " (" + dev.serialNum.ToString(Types.VelnoTraCulture) + ")";
						cmbDevice.Items.Add(devfound);
						found = true;
						numDevAdded +=1;
					}
					else
					{
						devfound = dev.type.ToString().Replace("_","-") + " (" + dev.serialNum.ToString(Types.VelnoTraCulture) + ")";
						if (devError == "")
						{
							devError = devfound;
						}
						else 
						{
							devError += "," + devfound;
						}
					}
				}
			}
			if (found == false)
			{
				if (devError == "")
				{
					lblMessage.Text = "Searching for DTU devices...";
				}
				else
				{
					lblMessage.Text = "Cannot connect to device(s): " + devError + ".";
				}
			}
			else 
			{
				if (devError == "")
				{
					lblMessage.Text = numDevAdded.ToString() + " Device(s) found";
				}
				else
				{
					lblMessage.Text = numDevAdded.ToString() + " Device(s) found, but cannot connect to: " + devError + ".";
				}
			}
		}

		/// <summary>
		/// Reverses UpdateDevices' label format: ")" becomes a space and the text is split on "(",
		/// so "AB-1 (7)" gives "AB-1 " and "7 ", then type AB_1 and serial 7. Labels that do not
		/// split into two parts are ignored.
		/// </summary>
		private void GetDeviceNumber(string selectionText) 
		{
			string[] selection;
			selection = selectionText.Replace(')',' ').Split('(');
			try 
			{ 
				if (selection.Length == 2)
				{
					m_DeviceType =  ConvertToDeviceType(selection[0].Replace('-','_').Trim());
					m_DeviceSerial = Int64.Parse(selection[1].Trim());
				}
			} 
			catch(Exception exp) 
			{
				Console.WriteLine(exp.Message);
			}
		}

		/// <summary>
		/// Matches the enum name exactly; a name that matches nothing yields CHX4200.
		/// </summary>
		private Types.DemodType ConvertToDeviceType(string devTypeName) 
		{
			foreach ( Types.DemodType devType in Enum.GetValues(typeof(Types.DemodType) ) )
			{
				if (devType.ToString() == devTypeName ) 
				{
					return devType;
				}
			}
			return Types.DemodType.CHX4200;
		}
		
		/// <summary>
		/// A new address goes into slot 0 and the rest move down one, dropping slot 9; an address
		/// already present keeps its slot.
		/// </summary>
		private void SortHistory() 
		{
			bool bFound = false;
			for(int iIndex = 0; iIndex < 10; iIndex++)
			{
				if (cmbIpAddress.Text == iHistory.IPAddress[iIndex]) 
				{
					bFound = true;
				}
			}
			if (!bFound) 
			{
				iHistory.IPAddress[9] = iHistory.IPAddress[8]; //shift addresses back by one
				iHistory.IPAddress[8] = iHistory.IPAddress[7];
				iHistory.IPAddress[7] = iHistory.IPAddress[6];
				iHistory.IPAddress[6] = iHistory.IPAddress[5];
				iHistory.IPAddress[5] = iHistory.IPAddress[4];
				iHistory.IPAddress[4] = iHistory.IPAddress[3];
				iHistory.IPAddress[3] = iHistory.IPAddress[2];
				iHistory.IPAddress[2] = iHistory.IPAddress[1];
				iHistory.IPAddress[1] = iHistory.IPAddress[0];
				iHistory.IPAddress[0] = cmbIpAddress.Text; //put new value in
			}
		}

		private void SetupDeviceList()
		{
			// With an empty address a hint is shown instead of contacting any server.
			if ( ReadIpAddress().Length == 0 )
			{
				SetMessage("You must enter an IP address or\r\ncomputer name of a machine running VelnoTra Server");
			}
			else 
			{
				GenerateDeviceList();
			}
		}

		private void SpawnDtuListThread()
		{
			// Only one polling thread is ever started; as a background thread it does not keep the
			// process alive.
			if (m_ThreadDtuList == null)
			{
				m_ThreadDtuList = new Thread(new ThreadStart(ThreadDtuList));
				m_ThreadDtuList.Name = "DTU List Thread";
				m_ThreadDtuList.IsBackground = true;
				m_ThreadDtuList.Priority = ThreadPriority.Normal;
				m_ThreadDtuList.Start();
			}
		}

		/// <summary>
		/// Polls about once a second until m_GenerateDeviceList is cleared, reading the edit flag
		/// under the mutex on each pass, or until the prompt's window is gone.
		/// </summary>
		private void ThreadDtuList()
		{
			m_GenerateDeviceList = true;
			while ( m_GenerateDeviceList )
			{
				// The edit flag is copied under the mutex so the rest of the pass works from one
				// value.
				m_Mutex.WaitOne();
				bool editing = m_EditIpAddress;
				m_Mutex.ReleaseMutex();
				
				if (!editing) 
				{
					try
					{
						SetupDeviceList();
					}
					catch (InvalidOperationException)
					{
						// The prompt's window is gone, so there is nothing left to fill.
						m_GenerateDeviceList = false;
					}
				}
				
				Thread.Sleep(1000);
			}
		}

		private void ConnectToPrompt_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Keeps the dialog open after Connect rejected empty fields.
			if (ErrorFlag)
			{
				e.Cancel = true;
				return; 
			}

			if ( m_ThreadDtuList != null )
			{
				if ( m_ThreadDtuList.IsAlive )
				{
					// Clearing the flag ends the loop at its next check, and Abort stops a pass
					// blocked in a remote call or sleep; Join waits until the thread has finished
					// before the form closes.
					m_GenerateDeviceList = false;
					m_ThreadDtuList.Abort();
					m_ThreadDtuList.Join();
					m_ThreadDtuList = null;
				}
			}	
			e.Cancel = false;
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			ErrorFlag = false;
		}
		private void cmbIpAddress_TextChanged(object sender, System.EventArgs e)
		{
			// Any text change pauses polling and empties the device list until the address is
			// confirmed.
			EnableIpSearch(false);
		}
		#endregion

		#region Accessors and Mutators

        /// <summary>
        /// Reads and writes the combo text directly, so it reflects whatever is typed, not only
        /// listed items.
        /// </summary>
        public string DeviceIPAddress { get { return cmbIpAddress.Text; } set { cmbIpAddress.Text = value; } }

		public Int64 DeviceSerial { get { return m_DeviceSerial; } set { m_DeviceSerial = value; } }

		public Types.DemodType DeviceType { get { return m_DeviceType; } set { m_DeviceType = value; } }

		#endregion

		private void ConnectToPrompt_Shown(object sender, System.EventArgs e)
		{
			SpawnDtuListThread();
		}

		private void cmbIpAddress_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key value 13 is Enter, which confirms a typed address.
			if (e.KeyValue == 13)
			{
				EnableIpSearch(true);
			}
		}

		/// <summary>
		/// Acts only when the state changes, i.e. when enable equals the current edit flag. The
		/// device list is cleared and the flag flipped under the mutex, and Enter is bound to
		/// Connect only while searching is enabled, so while typing Enter confirms the address
		/// instead of connecting.
		/// </summary>
		private void EnableIpSearch(bool enable)
		{
			if (enable != !m_EditIpAddress)
			{
				m_Mutex.WaitOne();
				
				cmbDevice.Items.Clear();
				m_EditIpAddress = !enable;
				
				if (enable) 
				{
					AcceptButton = cmdConnect;
				}
				else 
				{
					AcceptButton = null;
				}
				
				m_Mutex.ReleaseMutex();
			}
		}

		private void cmbIpAddress_Leave(object sender, System.EventArgs e)
		{
			EnableIpSearch(true);
		}

	}
}
