/*
 * A modal Windows Forms dialog for entering one channel: its number, description, frequency in MHz
 * and modulation type, plus bandwidth, symbol rate and differential decoder when the chosen type
 * is QAM-A. The constructor fills the modulation list from the device model and the decoder list
 * from its enum. The caller sets ChannelBand, Board and, for board 1, the remote host and file
 * settings before showing the dialog, because Load and channel validation read them. Validating a
 * channel number writes its frequency, either from a remote calculation or from built-in cable and
 * broadcast plans. Flags set by the text boxes gate the OK button, and ErrorFlag decides whether
 * Closing is cancelled; afterwards the caller reads the entry through the properties.
 */
using System;
using System.Runtime.Remoting;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.Products.VelnoTra
{
	public class dlgAdd : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtAddChannel;
		private System.Windows.Forms.TextBox txtAddDesc;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtAddFreq;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cmbAddType;
		private System.Windows.Forms.Label lblType;

		/// <summary>
		/// Read once by dlgAdd_Load to preselect the type, and on each channel validation to choose
		/// the frequency plan.
		/// </summary>
		private ChannelBand channelBand;
		/// <summary>
		/// ChanChange and FreqChange are set by the TextChanged handlers and are never reset here.
		/// Assigning NewChannel or NewFreq from code also raises TextChanged, so a prefilled dialog
		/// passes the check in btnOk_Click.
		/// </summary>
		private bool ChanChange;
		private bool FreqChange;
		/// <summary>
		/// Read by dlgAdd_Closing. While it is true, every close attempt is cancelled, including
		/// the title-bar close, until OK succeeds or Cancel clears it.
		/// </summary>
		private bool ErrorFlag;
		private System.Windows.Forms.Label lblBand;
		private System.Windows.Forms.ComboBox cmbBand;
		private System.Windows.Forms.Label lblSymbolRate;
		private System.Windows.Forms.NumericUpDown nudSymbolRate;
		private System.Windows.Forms.Label lblDiffDecoder;
		private System.Windows.Forms.ComboBox cmbDiffDecoder;

		/// <summary>
		/// These three are used only on board 1, where they are passed to the remote frequency
		/// calculation.
		/// </summary>
		private string remoteHost;
		private string defaultDir;
		private string defaultFile;

		/// <summary>
		/// Written only through the write-only Board property and 0 until set. The value 1 switches
		/// channel validation to letters-and-digits names and remote lookup.
		/// </summary>
		private int BOARD;
		private IVelnoTraDevice m_velnotraDevice;
		/// <summary>
		/// Added in Hz to every frequency produced by the channel plans below.
		/// </summary>
		private int CARRIER_OFFSET = 1750000;
 
			/// <summary>
			/// Required designer variable.
			/// </summary>
			private System.ComponentModel.Container components = null;

			/// <summary>
			/// The device must not be null, because configureModulationType_Combo reads its model
			/// and stores it for the tuner limits. Both combos are filled after
			/// InitializeComponent, so the designer's placeholder items in cmbDiffDecoder are
			/// replaced.
			/// </summary>
			public dlgAdd(IVelnoTraDevice device)
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
				configureModulationType_Combo(device);
				configureDifferentialDecoder_Combo();
			}

            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
        protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose( disposing );
			}
			#region windows form designer generated code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				this.btnOk = new System.Windows.Forms.Button();
				this.btnCancel = new System.Windows.Forms.Button();
				this.label1 = new System.Windows.Forms.Label();
				this.txtAddChannel = new System.Windows.Forms.TextBox();
				this.txtAddDesc = new System.Windows.Forms.TextBox();
				this.label2 = new System.Windows.Forms.Label();
				this.txtAddFreq = new System.Windows.Forms.TextBox();
				this.label3 = new System.Windows.Forms.Label();
				this.lblType = new System.Windows.Forms.Label();
				this.cmbAddType = new System.Windows.Forms.ComboBox();
				this.lblBand = new System.Windows.Forms.Label();
				this.cmbBand = new System.Windows.Forms.ComboBox();
				this.lblSymbolRate = new System.Windows.Forms.Label();
				this.nudSymbolRate = new System.Windows.Forms.NumericUpDown();
				this.lblDiffDecoder = new System.Windows.Forms.Label();
				this.cmbDiffDecoder = new System.Windows.Forms.ComboBox();
				((System.ComponentModel.ISupportInitialize)(this.nudSymbolRate)).BeginInit();
				this.SuspendLayout();
				// 
				// btnOk
				// 
				this.btnOk.Location = new System.Drawing.Point(15, 176);
				this.btnOk.Name = "btnOk";
				this.btnOk.Size = new System.Drawing.Size(218, 23);
				this.btnOk.TabIndex = 4;
				this.btnOk.Text = "Add Channel";
				this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
				// 
				// btnCancel
				// 
				this.btnCancel.CausesValidation = false;
				this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				this.btnCancel.Location = new System.Drawing.Point(15, 205);
				this.btnCancel.Name = "btnCancel";
				this.btnCancel.Size = new System.Drawing.Size(218, 23);
				this.btnCancel.TabIndex = 5;
				this.btnCancel.Text = "Cancel";
				this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
				// 
				// label1
				// 
				this.label1.Location = new System.Drawing.Point(12, 9);
				this.label1.Name = "label1";
				this.label1.Size = new System.Drawing.Size(96, 23);
				this.label1.TabIndex = 2;
				this.label1.Text = "Channel Number:";
				this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// txtAddChannel
				// 
				this.txtAddChannel.Location = new System.Drawing.Point(129, 11);
				this.txtAddChannel.Name = "txtAddChannel";
				this.txtAddChannel.Size = new System.Drawing.Size(104, 20);
				this.txtAddChannel.TabIndex = 0;
				this.txtAddChannel.TextChanged += new System.EventHandler(this.txtAddChannel_TextChanged);
				this.txtAddChannel.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidatingChannel);
				// 
				// txtAddDesc
				// 
				this.txtAddDesc.Location = new System.Drawing.Point(129, 34);
				this.txtAddDesc.Name = "txtAddDesc";
				this.txtAddDesc.Size = new System.Drawing.Size(104, 20);
				this.txtAddDesc.TabIndex = 1;
				// 
				// label2
				// 
				this.label2.Location = new System.Drawing.Point(12, 32);
				this.label2.Name = "label2";
				this.label2.Size = new System.Drawing.Size(96, 23);
				this.label2.TabIndex = 4;
				this.label2.Text = "Description:";
				this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// txtAddFreq
				// 
				this.txtAddFreq.Location = new System.Drawing.Point(129, 57);
				this.txtAddFreq.Name = "txtAddFreq";
				this.txtAddFreq.Size = new System.Drawing.Size(104, 20);
				this.txtAddFreq.TabIndex = 2;
				this.txtAddFreq.TextChanged += new System.EventHandler(this.txtAddFreq_TextChanged);
				this.txtAddFreq.Validating += new System.ComponentModel.CancelEventHandler(this.TextValidating);
				// 
				// label3
				// 
				this.label3.Location = new System.Drawing.Point(12, 55);
				this.label3.Name = "label3";
				this.label3.Size = new System.Drawing.Size(96, 23);
				this.label3.TabIndex = 6;
				this.label3.Text = "Frequency (MHz):";
				this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// lblType
				// 
				this.lblType.Location = new System.Drawing.Point(12, 78);
				this.lblType.Name = "lblType";
				this.lblType.Size = new System.Drawing.Size(96, 23);
				this.lblType.TabIndex = 8;
				this.lblType.Text = "Modulation Type:";
				this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				// 
				// cmbAddType
				// 
				this.cmbAddType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cmbAddType.Location = new System.Drawing.Point(129, 80);
				this.cmbAddType.Name = "cmbAddType";
				this.cmbAddType.Size = new System.Drawing.Size(104, 21);
				this.cmbAddType.TabIndex = 3;
				this.cmbAddType.SelectedIndexChanged += new System.EventHandler(this.cmbAddType_SelectedIndexChanged);
				// 
				// lblBand
				// 
				this.lblBand.Location = new System.Drawing.Point(12, 124);
				this.lblBand.Name = "lblBand";
				this.lblBand.Size = new System.Drawing.Size(96, 23);
				this.lblBand.TabIndex = 9;
				this.lblBand.Text = "Bandwidth:";
				this.lblBand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				this.lblBand.Visible = false;
				// 
				// cmbBand
				// 
				this.cmbBand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cmbBand.Items.AddRange(new object[] {
															 "8 Mhz",
															 "7 Mhz",
															 "6 Mhz"});
				this.cmbBand.Location = new System.Drawing.Point(129, 126);
				this.cmbBand.Name = "cmbBand";
				this.cmbBand.Size = new System.Drawing.Size(104, 21);
				this.cmbBand.TabIndex = 10;
				this.cmbBand.Visible = false;
				// 
				// lblSymbolRate
				// 
				this.lblSymbolRate.Location = new System.Drawing.Point(12, 147);
				this.lblSymbolRate.Name = "lblSymbolRate";
				this.lblSymbolRate.Size = new System.Drawing.Size(96, 23);
				this.lblSymbolRate.TabIndex = 11;
				this.lblSymbolRate.Text = "Symbol Rate:";
				this.lblSymbolRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				this.lblSymbolRate.Visible = false;
				// 
				// nudSymbolRate
				// 
				this.nudSymbolRate.Increment = new System.Decimal(new int[] {
																				1000,
																				0,
																				0,
																				0});
				this.nudSymbolRate.Location = new System.Drawing.Point(129, 150);
				this.nudSymbolRate.Maximum = new System.Decimal(new int[] {
																			  7000000,
																			  0,
																			  0,
																			  0});
				this.nudSymbolRate.Minimum = new System.Decimal(new int[] {
																			  1000000,
																			  0,
																			  0,
																			  0});
				this.nudSymbolRate.Name = "nudSymbolRate";
				this.nudSymbolRate.Size = new System.Drawing.Size(104, 20);
				this.nudSymbolRate.TabIndex = 13;
				this.nudSymbolRate.Value = new System.Decimal(new int[] {
																			5274000,
																			0,
																			0,
																			0});
				// 
				// lblDiffDecoder
				// 
				this.lblDiffDecoder.Location = new System.Drawing.Point(12, 101);
				this.lblDiffDecoder.Name = "lblDiffDecoder";
				this.lblDiffDecoder.Size = new System.Drawing.Size(111, 23);
				this.lblDiffDecoder.TabIndex = 14;
				this.lblDiffDecoder.Text = "Differential Decoder:";
				this.lblDiffDecoder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				this.lblDiffDecoder.Visible = false;
				// 
				// cmbDiffDecoder
				// 
				this.cmbDiffDecoder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
				this.cmbDiffDecoder.Items.AddRange(new object[] {
																	"8 Mhz",
																	"7 Mhz",
																	"6 Mhz"});
				this.cmbDiffDecoder.Location = new System.Drawing.Point(129, 103);
				this.cmbDiffDecoder.Name = "cmbDiffDecoder";
				this.cmbDiffDecoder.Size = new System.Drawing.Size(104, 21);
				this.cmbDiffDecoder.TabIndex = 15;
				this.cmbDiffDecoder.Visible = false;
				// 
				// dlgAdd
				// 
				this.AcceptButton = this.btnOk;
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.CancelButton = this.btnCancel;
				this.ClientSize = new System.Drawing.Size(252, 241);
				this.Controls.Add(this.cmbDiffDecoder);
				this.Controls.Add(this.lblDiffDecoder);
				this.Controls.Add(this.nudSymbolRate);
				this.Controls.Add(this.lblSymbolRate);
				this.Controls.Add(this.cmbBand);
				this.Controls.Add(this.lblBand);
				this.Controls.Add(this.cmbAddType);
				this.Controls.Add(this.lblType);
				this.Controls.Add(this.txtAddFreq);
				this.Controls.Add(this.txtAddDesc);
				this.Controls.Add(this.txtAddChannel);
				this.Controls.Add(this.label3);
				this.Controls.Add(this.label2);
				this.Controls.Add(this.label1);
				this.Controls.Add(this.btnCancel);
				this.Controls.Add(this.btnOk);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "dlgAdd";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
				this.Text = "Add a New Channel";
				this.Load += new System.EventHandler(this.dlgAdd_Load);
				this.Closing += new System.ComponentModel.CancelEventHandler(this.dlgAdd_Closing);
				((System.ComponentModel.ISupportInitialize)(this.nudSymbolRate)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Combo indexes follow the order of the array returned for the model, and NewType reports
		/// such an index. The caller must therefore interpret it against the same list. A null
		/// array leaves the combo empty.
		/// </summary>
		private void configureModulationType_Combo(IVelnoTraDevice device)
		{
			cmbAddType.Items.Clear();
			// The device is kept here because btnOk_Click and channel validation read its tuner
			// limits. The constructor must call this before the dialog is shown.
			m_velnotraDevice = device;

			// Get the list of available modulation types for this demodulator
			ModulationType[] availableModTypes = DemodModeManager.GetAvailableModTypes(device.DeviceModel);
			if (availableModTypes != null)
			{
				foreach (ModulationType modType in availableModTypes)
				{
					this.cmbAddType.Items.Add(DemodModeManager.GetName(modType));
				}
			}			
		}   

		/// <summary>
		/// Items are enum descriptions in Enum.GetValues order, which is ascending by underlying
		/// value. The DifferentialDecoder property relies on that order.
		/// </summary>
		private void configureDifferentialDecoder_Combo()
		{
			cmbDiffDecoder.Items.Clear();
			foreach (DifferentialDecoder modeType in (DifferentialDecoder[]) Enum.GetValues(typeof(DifferentialDecoder)))
			{
				cmbDiffDecoder.Items.Add(Tools.GetEnumDescription(modeType));
			}
			// This only selects an entry if some enum description equals "Normal". Otherwise
			// SelectedIndex stays -1.
			cmbDiffDecoder.SelectedItem = "Normal";
		}

		/// <summary>
		/// Returns the raw text. On board 1 it may hold letters, so it is not always convertible to
		/// an int.
		/// </summary>
		public string NewChannel
		{
			get
			{
				return txtAddChannel.Text;
			}
			set
			{
				txtAddChannel.Text = value;
			}
		}

		/// <summary>
		/// Returns -1 when nothing is selected. The setter needs an index within the
		/// device-specific list.
		/// </summary>
		public int NewType
		{
			get
			{
				return cmbAddType.SelectedIndex;
			}
			set
			{
				cmbAddType.SelectedIndex = value;
			}
		}

		/// <summary>
		/// The getter throws if the text does not parse under VelnoTraCulture. The setter formats
		/// with three decimals, so 55250000 becomes "55.250".
		/// </summary>
		public int NewFreq
		{
			get
			{
				// The text is in MHz and is returned in Hz, truncated. For example, "57.000" gives
				// 57000000.
				return (int) (double.Parse(txtAddFreq.Text,VelnoTraCulture) * 1000000);
			}
			set
			{
				txtAddFreq.Text = (value/1000000.0).ToString("##0.000",VelnoTraCulture);
			}
		}

		public string NewDesc
		{
			get
			{
				return txtAddDesc.Text;
			}
			set
			{
				txtAddDesc.Text = value;
			}
		}

		/// <summary>
		/// Index 0 is 8 MHz, 1 is 7 MHz and 2 is 6 MHz, in the order of cmbBand's items.
		/// </summary>
		public int NewBand
		{
			get
			{
				return cmbBand.SelectedIndex;
			}
			set
			{
				cmbBand.SelectedIndex = value;
			}
		}


		public ChannelBand ChannelBand
		{
			get
			{
				return channelBand;
			}
			set
			{
				channelBand = value;
			}
		}

		public int Board
		{
			set 
			{
				BOARD = value;
			}
		}

		public string RemoteHost
		{
			get { return remoteHost; }
			set { remoteHost = value; }
		}
		public string DefaultDir
		{
			get { return defaultDir; }
			set { defaultDir = value; }
		}

		
		public string DefaultFile
		{
			get { return defaultFile; }
			set { defaultFile = value; }
		}

		/// <summary>
		/// The value is truncated to an int. The spinner limits it to 1000000..7000000 in steps of
		/// 1000.
		/// </summary>
		public int SymbolRate { get { return (int)nudSymbolRate.Value; } }

		/// <summary>
		/// With no selection, SelectedIndex is -1 and is cast as is to the enum.
		/// </summary>
		public DifferentialDecoder DifferentialDecoder
		{
			get
			{
				// This holds only while the combo items stay in Enum.GetValues order, as added by
				// configureDifferentialDecoder_Combo.
				return (DifferentialDecoder) cmbDiffDecoder.SelectedIndex;
			}
		}

		#region Events

		/// <summary>
		/// Pressing Enter also reaches this handler, because btnOk is the AcceptButton.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// Both flags are required. Returning with ErrorFlag set keeps the dialog open, since
			// btnOk has no DialogResult of its own.
			if (!ChanChange || !FreqChange)
			{
				MessageBox.Show("You have not entered values for the fields.  Only Description is optional.","Error Adding Channel",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				this.ErrorFlag = true;
				return;
			}
			// An out-of-range frequency is clamped to the tuner limit and ErrorFlag is cleared.
			// The dialog therefore still closes with OK and returns the clamped value.
			// The dialog closes from here, once the entry is taken: under Mono a button's
			// DialogResult closes its form before the Click handler has run.
			this.ErrorFlag = false;
			this.DialogResult = DialogResult.OK;
			// The parsed text is in MHz and is compared directly with the tuner limits. A limit of
			// 50 with an entry of "45" rewrites the box to "50.000", and the dialog still closes
			// with OK.
			if (double.Parse(this.txtAddFreq.Text, VelnoTraCulture) < m_velnotraDevice.TunerMinimum)
			{
				this.txtAddFreq.Text = m_velnotraDevice.TunerMinimum.ToString("##0.000", VelnoTraCulture);
				this.ErrorFlag = false;
				return;
			}
			if (double.Parse(this.txtAddFreq.Text,VelnoTraCulture)>m_velnotraDevice.TunerMaximum)
			{
				this.txtAddFreq.Text = m_velnotraDevice.TunerMaximum.ToString("##0.000", VelnoTraCulture);
				this.ErrorFlag = false;
				return;
			}
			this.ErrorFlag = false;
		}

		/// <summary>
		/// Wired only to txtAddFreq. Whether a string counts as a number is decided by
		/// Types.IsNumber.
		/// </summary>
		private void TextValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!Solvelix.Products.VelnoTra.Settings.Types.IsNumber(((TextBox)(sender)).Text))
			{
				// Cancelling the event keeps focus in the box until its text is numeric.
				e.Cancel = true;
				MessageBox.Show("You have entered an invalid value. (Must be numeric.)","Error Saving",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Wired only to txtAddChannel, so the frequency is recomputed each time the channel box
		/// loses focus with valid text. That overwrites any frequency typed earlier.
		/// </summary>
		private void TextValidatingChannel(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox tb = (TextBox) sender;
			// Board 1 accepts capital letters as well as digits, because its channel names are
			// resolved remotely rather than by the built-in plans.
			if (BOARD!=1 && !Solvelix.Products.VelnoTra.Settings.Types.IsInteger(tb.Text))
			{
				e.Cancel = true;
				MessageBox.Show("You have entered an invalid value. (Must be numeric.)","Error Saving",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}
			else if (BOARD==1 && !Solvelix.Products.VelnoTra.Settings.Types.IsIntegerString(tb.Text))
			{
				e.Cancel = true;
				MessageBox.Show("You have entered and invalid value. (Must be of capital letters and/or numbers.)","Error Saving",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
				return;
			}
			if(tb == txtAddChannel)
			{
				if(BOARD == 1)
				{
					try
					{
						// Activator.GetObject only builds a .NET Remoting proxy, and the
						// connection happens on Calculate. Any exception, for example an
						// unreachable host, is swallowed by the empty catch. The frequency box
						// then keeps its previous text.
						CalculateFrequency objRemoteCalc = (CalculateFrequency)Activator.GetObject(typeof(CalculateFrequency), 
							String.Format(VelnoTraCulture,"tcp://{0}:{1}/{2}", remoteHost, 4243, "CalculateFrequency"));
						// The remote calculation is reached over TCP port 4243. A null result
						// falls back to a blank channel, and a zero frequency falls back to the
						// tuner minimum.
						CofdmDemodChannel channel = objRemoteCalc.Calculate(defaultDir, defaultFile, txtAddChannel.Text) as CofdmDemodChannel;
						if(channel == null)
						{
							channel = new CofdmDemodChannel();
						}

						if(channel.Frequency==0)
						{
							channel.Frequency=(int)(m_velnotraDevice.TunerMinimum * 1000000);
						}
						this.txtAddFreq.Text = (channel.Frequency/1000000.0).ToString("##0.000",VelnoTraCulture);
						// cmbBand's items run 8, 7, 6 MHz, and a Bandwidth value is its MHz.
						cmbBand.SelectedIndex = 8 - (int)channel.Bandwidth;															
					}
					catch(Exception )
					{
					}
				}
			
				else
				{
					// GetChannelFrequency returns Hz, and the box shows MHz. Bands without a plan,
					// such as the DVB-T bands, yield 0, shown as "0.000".
					double freq = this.GetChannelFrequency(channelBand, Convert.ToInt32(this.txtAddChannel.Text, VelnoTraCulture))/1000000.0;
					this.txtAddFreq.Text = freq.ToString("##0.000",VelnoTraCulture);
				}
			}			
		}
		
		/// <summary>
		/// Returns the frequency in Hz. Every plan clamps out-of-range channels instead of
		/// rejecting them.
		/// </summary>
		private long GetChannelFrequency(ChannelBand band, int channel)
		{
			switch(band)
			{
				case (ChannelBand.ANTENNA):
					return GetFreqAIR(channel);
					
				case (ChannelBand.CABLE):
					return GetFreqFCC(channel);
			
				case (ChannelBand.CABLE_IRC):
					return GetFreqIRC(channel);

				case (ChannelBand.CABLE_HRC):
					return GetFreqHRC(channel);

				// Bands with no channel plan here return 0.
				default:
					return 0;
			}
		}

		/// <summary>
		/// The channel is clamped to 1..134. Each branch picks a segment base frequency and the
		/// segment's first channel, and the channel's offset within the segment is multiplied by 6
		/// MHz. For example, channel 14 gives 0*6000000+121250000+1750000 = 123000000, and channel
		/// 95 gives 91250000+1750000 = 93000000.
		/// </summary>
		private long GetFreqFCC(int intChannel)
		{
			long freq = 0;
			int channelMinusOne = 0;
        
			if (intChannel < 1)
				intChannel = 1;
			else if (intChannel > 134)
				intChannel = 134;
        
			if (intChannel < 5)
			{
				freq = 55250000;
				channelMinusOne = 2;
			}
			else if (intChannel < 7)
			{
				freq = 77250000;
				channelMinusOne = 5;
			}
			else if (intChannel < 14)
			{
				freq = 175250000;
				channelMinusOne = 7;
			}
			else if (intChannel < 17)
			{
				freq = 121250000;
				channelMinusOne = 14;
			}
			else if (intChannel < 23)
			{
				freq = 139250000;
				channelMinusOne = 17;
			}
			else if (intChannel < 25)
			{
				freq = 217250000;
				channelMinusOne = 23;
			}
			else if (intChannel < 95)
			{
				freq = 229250000;
				channelMinusOne = 25;
			}
			else if (intChannel < 100)
			{
				freq = 91250000;
				channelMinusOne = 95;
			}
			else
			{
				freq = 649250000;
				channelMinusOne = 100;
			}

			// Channels 1..4 share the base of channel 2, so channel 1 gives
			// (1-2)*6000000+55250000+1750000 = 51000000. Channel 100 gives 649250000+1750000 =
			// 651000000. The multiplication is done in int, and its largest value, 69*6000000,
			// fits.
			return ((intChannel - channelMinusOne) * 6000000) + freq + CARRIER_OFFSET;
		}

		/// <summary>
		/// Uses the same clamping and 6 MHz step as the cable plan but with its own segment bases.
		/// Channel 1 gives 71850000+1750000+170000 = 73770000, and channel 134 gives
		/// 34*6000000+647850000+1920000 = 853770000.
		/// </summary>
		private long GetFreqHRC(int intChannel)
		{
			long freq = 0;
			int channelMinusOne = 0;

			if (intChannel < 1)
				intChannel = 1;
			else if (intChannel > 134)
				intChannel = 134;

			if (intChannel < 2)
			{
				freq = 71850000;
				channelMinusOne = 1;
			}
			else if (intChannel < 5)
			{
				freq = 53850000;
				channelMinusOne = 2;
			}
			else if (intChannel < 7)
			{
				freq = 77850000;
				channelMinusOne = 5;
			}
			else if (intChannel < 8)
			{
				freq = 173850000;
				channelMinusOne = 7;
			}
			else if (intChannel < 14)
			{
				freq = 179850000;
				channelMinusOne = 8;
			}
			else if (intChannel < 23)
			{
				freq = 119850000;
				channelMinusOne = 14;
			}
			else if (intChannel < 95)
			{
				freq = 215850000;
				channelMinusOne = 23;
			}
			else if (intChannel < 100)
			{
				freq = 89850000;
				channelMinusOne = 95;
			}
			else
			{
				freq = 647850000;
				channelMinusOne = 100;
			}

			// HRC adds 170000 on top of the carrier offset. For example, channel 2 gives
			// 53850000+1750000+170000 = 55770000.
			return (((intChannel - channelMinusOne) * 6000000) + freq + CARRIER_OFFSET + 170000);
		}

		/// <summary>
		/// Differs from the plain cable plan in channel 1, channels 5..6 and the 47..94 range.
		/// Channel 5 gives 79250000+1750000 = 81000000, and channel 48 gives 367250000+1750000 =
		/// 369000000.
		/// </summary>
		private long GetFreqIRC(int intChannel)
		{
			long freq = 0;
			int channelMinusOne = 0;
        
			if (intChannel < 1)
				intChannel = 1;
			else if (intChannel > 134)
				intChannel = 134;

			if (intChannel < 2)
			{
				freq = 73250000;
				channelMinusOne = 1;
			}
			else if (intChannel < 5)
			{
				freq = 55250000;
				channelMinusOne = 2;
			}
			else if (intChannel < 7)
			{
				freq = 79250000;
				channelMinusOne = 5;
			}
			else if (intChannel < 14)
			{
				freq = 175250000;
				channelMinusOne = 7;
			}
			else if (intChannel < 17)
			{
				freq = 121250000;
				channelMinusOne = 14;
			}
			else if (intChannel < 23)
			{
				freq = 139250000;
				channelMinusOne = 17;
			}
			else if (intChannel < 25)
			{
				freq = 217250000;
				channelMinusOne = 23;
			}
			else if (intChannel < 47)
			{
				freq = 229250000;
				channelMinusOne = 25;
			}
			else if (intChannel < 48)
			{
				freq = 363250000;
				channelMinusOne = 47;
			}
			else if (intChannel < 95)
			{
				freq = 367250000;
				channelMinusOne = 48;
			}
			else if (intChannel < 100)
			{
				freq = 91250000;
				channelMinusOne = 95;
			}
			else
			{
				freq = 649250000;
				channelMinusOne = 100;
			}

			// Channel 1 gives 73250000+1750000 = 75000000, and channel 47 gives 363250000+1750000
			// = 365000000.
			return ((intChannel - channelMinusOne) * 6000000) + freq + CARRIER_OFFSET;
		}

		/// <summary>
		/// Channel 2 gives 55250000+1750000 = 57000000. Channel 69 gives
		/// 55*6000000+471250000+1750000 = 803000000.
		/// </summary>
		private long GetFreqAIR(int intChannel)
		{
			long freq = 0;
			int channelMinusOne = 0;
        
			// The broadcast plan only covers channels 2..69. Channel 14 gives 471250000+1750000 =
			// 473000000.
			if (intChannel < 2)
				intChannel = 2;
			else if (intChannel > 69)				
				intChannel = 69;

			if (intChannel < 5)
			{
				freq = 55250000;
				channelMinusOne = 2;
			}
			else if (intChannel < 7)
			{
				freq = 77250000;
				channelMinusOne = 5;
			}
			else if (intChannel < 14)
			{
				freq = 175250000;
				channelMinusOne = 7;
			}
			else
			{
				freq = 471250000;
				channelMinusOne = 14;
			}

			return ((intChannel - channelMinusOne) * 6000000) + freq + CARRIER_OFFSET;
		}

		/// <summary>
		/// Each SelectedIndex assignment raises cmbAddType_SelectedIndexChanged, so the QAM-A
		/// controls follow the preselected type. Bands not listed in the switch leave the type
		/// unselected, and NewType then returns -1.
		/// </summary>
		private void dlgAdd_Load(object sender, System.EventArgs e)
		{
			switch(channelBand)
			{
				case (ChannelBand.ANTENNA):
					// Each index must exist in the device-specific list built by
					// configureModulationType_Combo. An index past the end throws.
					this.cmbAddType.SelectedIndex = 0;
					break;
				case (ChannelBand.CABLE_HRC):
					this.cmbAddType.SelectedIndex = 1;
					break;
				case (ChannelBand.CABLE_IRC):
					this.cmbAddType.SelectedIndex = 1;
					break;
				case (ChannelBand.CABLE):
					this.cmbAddType.SelectedIndex = 2;
					break;
				case (ChannelBand.DVBT_ANTENNA):
					ConvertToDvbtMode();
					this.cmbAddType.SelectedIndex = 0;
					// cmbBand is assigned after cmbAddType because changing the type runs
					// setQamMode, which resets cmbBand's index and visibility.
					this.cmbBand.SelectedIndex =0;
					break;
				case (ChannelBand.DVBT_CABLE):
					ConvertToDvbtMode();
					this.cmbAddType.SelectedIndex = 1;
					this.cmbBand.SelectedIndex =1;
					break;
			}
		}


		/// <summary>
		/// The label text persists, but the band controls' visibility is rewritten by setQamMode
		/// whenever the type changes afterwards.
		/// </summary>
		public void ConvertToDvbtMode()
		{
			this.lblType.Text = "Broadcast:";
			lblBand.Visible = true;
			cmbBand.Visible = true;
		}

		private void txtAddChannel_TextChanged(object sender, System.EventArgs e)
		{
			this.ChanChange = true;
		}

		/// <summary>
		/// Typing a frequency raises FreqChange, and typing a channel raises ChanChange. When the
		/// channel is validated, the computed frequency is written into txtAddFreq, which raises
		/// FreqChange too. So entering only a channel number satisfies both checks in btnOk_Click.
		/// </summary>
		private void txtAddFreq_TextChanged(object sender, System.EventArgs e)
		{
			this.FreqChange = true;
		}

		/// <summary>
		/// Cancelling Closing while ErrorFlag is set keeps the dialog open after a refused entry.
		/// </summary>
		private void dlgAdd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (ErrorFlag)
			{
				e.Cancel=true;
				return;
			}
			else
			{
				e.Cancel=false;
				return;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Cancel clears ErrorFlag so an earlier failed OK cannot block closing. The button
			// also skips validation.
			ErrorFlag=false;
		}

		/// <summary>
		/// Hidden controls still report values. SymbolRate returns the spinner value, 5274000 by
		/// default, and NewBand returns the index set here, even when the type is not QAM-A.
		/// </summary>
		private void setQamMode(bool isQamA)
		{
			// QAM-A defaults to index 0 ("8 Mhz"), and other types default to index 2 ("6 Mhz").
			if(isQamA)
			{
				cmbBand.SelectedIndex = 0;
			}
			else
			{
				cmbBand.SelectedIndex = 2;
			}
			lblBand.Visible = isQamA;
			cmbBand.Visible = isQamA;
			lblSymbolRate.Visible = isQamA;
			nudSymbolRate.Visible = isQamA;
			cmbBand.Visible = isQamA;
			lblDiffDecoder.Visible = isQamA;
			cmbDiffDecoder.Visible = isQamA;
		}


		/// <summary>
		/// The displayed name is mapped back with GetEnum, so the names produced by GetName in
		/// configureModulationType_Combo must map back to their types.
		/// </summary>
		private void cmbAddType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ComboBox cboDemodType = (ComboBox)sender;
			ModulationType modType = DemodModeManager.GetEnum(cboDemodType.SelectedItem.ToString());
			setQamMode(DemodModeManager.IsQamA(modType));
		}

		#endregion Events

	}
}
