using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra.Settings;

namespace Solvelix.GuiComponents {
	/// <summary>
	/// Status bar of the main window: steps through the channel plan and shows the receiver and FEC
	/// locks. Value is the index of the plan channel; the owner tunes it on ValueChanged, which
	/// only the channel buttons (and ChannelUp/ChannelDown) raise. A non-zero CustomFrequency shows
	/// a manually tuned frequency instead of the plan channel.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ChannelStatusBar : StatusBar
	{
		#region Private values
		private StatusBarPanel pnlChannelDown;
		private StatusBarPanel pnlChannel;
		private StatusBarPanel pnlChannelUp;
		private StatusBarPanel pnlReceiverLock;
		private StatusBarPanel pnlFecLock;

		private int m_Value;
		private int m_Minimum;
		private int m_Maximum = 100;
		private int m_CustomFrequency;
		private int m_ModulationType;
		private string m_Bandwidth = "";
		private DemodChannel m_CurrentChannel;
		private Types.DeviceFamily m_SettingsMode;
		private bool m_ChannelButtonsEnabled = true;
		private bool m_DisableLocks;
		private bool m_ReceiverLocked;
		private bool m_FecLocked;
		#endregion

		/// <summary>
		/// Raised when the user steps to another channel.
		/// </summary>
		public event EventHandler ValueChanged;

		public ChannelStatusBar()
		{
			InitializeComponent();
			UpdateChannelText();
		}

		#region Properties
		/// <summary>
		/// Index of the selected plan channel. Setting it raises no ValueChanged.
		/// </summary>
		public int Value
		{
			get { return m_Value; }
			set
			{
				m_Value = value;
				UpdateChannelText();
			}
		}

		public int Minimum
		{
			get { return m_Minimum; }
			set { m_Minimum = value; }
		}

		public int Maximum
		{
			get { return m_Maximum; }
			set { m_Maximum = value; }
		}

		/// <summary>
		/// Frequency in Hz of a manual tune; 0 when a plan channel is selected.
		/// </summary>
		public int CustomFrequency
		{
			get { return m_CustomFrequency; }
			set
			{
				m_CustomFrequency = value;
				UpdateChannelText();
			}
		}

		/// <summary>
		/// Modulation (a Types.ModulationType value) of a manual tune.
		/// </summary>
		public int ModulationType
		{
			get { return m_ModulationType; }
			set
			{
				m_ModulationType = value;
				UpdateChannelText();
			}
		}

		/// <summary>
		/// Bandwidth text of a manual tune on a COFDM device.
		/// </summary>
		public string Bandwidth
		{
			get { return m_Bandwidth; }
			set
			{
				m_Bandwidth = value ?? "";
				UpdateChannelText();
			}
		}

		/// <summary>
		/// The tuned plan channel shown while no custom frequency is set.
		/// </summary>
		public DemodChannel CurrentChannel
		{
			get { return m_CurrentChannel; }
			set
			{
				m_CurrentChannel = value;
				UpdateChannelText();
			}
		}

		/// <summary>
		/// Device family: a COFDM manual tune shows its bandwidth, the others their modulation.
		/// </summary>
		public Types.DeviceFamily SettingsMode
		{
			get { return m_SettingsMode; }
			set
			{
				m_SettingsMode = value;
				UpdateChannelText();
			}
		}

		/// <summary>
		/// Off while a channel change is being applied, so no other can start.
		/// </summary>
		public bool ChannelButtonsEnabled
		{
			get { return m_ChannelButtonsEnabled; }
			set { m_ChannelButtonsEnabled = value; }
		}

		/// <summary>
		/// Greys out the lock indicators while nothing polls the locks.
		/// </summary>
		public bool DisableLocks
		{
			get { return m_DisableLocks; }
			set
			{
				m_DisableLocks = value;
				Invalidate();
			}
		}

		public bool ReceiverLocked
		{
			get { return m_ReceiverLocked; }
			set
			{
				if (m_ReceiverLocked != value)
				{
					m_ReceiverLocked = value;
					Invalidate();
				}
			}
		}

		public bool FecLocked
		{
			get { return m_FecLocked; }
			set
			{
				if (m_FecLocked != value)
				{
					m_FecLocked = value;
					Invalidate();
				}
			}
		}

		public int Param0 { get; set; }
		public int Param1 { get; set; }
		public int Param2 { get; set; }
		#endregion

		#region Public methods
		/// <summary>
		/// Steps to the next plan channel, after the last back to the first. From a custom
		/// frequency it returns to the plan channel at Value.
		/// </summary>
		public void ChannelUp()
		{
			StepChannel(1);
		}

		/// <summary>
		/// Steps to the previous plan channel, before the first on to the last.
		/// </summary>
		public void ChannelDown()
		{
			StepChannel(-1);
		}
		#endregion

		#region Private methods
		private void StepChannel(int step)
		{
			if (m_CustomFrequency != 0)
			{
				m_CustomFrequency = 0;
			}
			else
			{
				int value = m_Value + step;
				if (value > m_Maximum)
					value = m_Minimum;
				else if (value < m_Minimum)
					value = m_Maximum;
				if (value == m_Value)
					return;
				m_Value = value;
			}
			UpdateChannelText();
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		private void UpdateChannelText()
		{
			string text;
			if (m_CustomFrequency != 0)
			{
				text = string.Format(CultureInfo.CurrentCulture, "Custom  {0:0.000} MHz  {1}", m_CustomFrequency / 1000000.0,
					m_SettingsMode == Types.DeviceFamily.Cofdm ? m_Bandwidth : Tools.GetEnumDescription((Types.ModulationType)m_ModulationType));
			}
			else if (m_CurrentChannel != null)
			{
				CofdmDemodChannel cofdm = m_CurrentChannel as CofdmDemodChannel;
				text = string.Format(CultureInfo.CurrentCulture, "Channel {0} {1}  {2:0.000} MHz  {3}", m_CurrentChannel.ChannelNumber, m_CurrentChannel.Description,
					m_CurrentChannel.Frequency / 1000000.0,
					cofdm != null ? Tools.GetEnumDescription(cofdm.Bandwidth) : Tools.GetEnumDescription(m_CurrentChannel.ModulationType));
			}
			else
			{
				text = "No channel";
			}
			pnlChannel.Text = text;
		}

		private void ChannelStatusBar_PanelClick(object sender, StatusBarPanelClickEventArgs e)
		{
			if (e.Button != MouseButtons.Left || !m_ChannelButtonsEnabled)
				return;
			if (e.StatusBarPanel == pnlChannelUp)
				ChannelUp();
			else if (e.StatusBarPanel == pnlChannelDown)
				ChannelDown();
		}

		/// <summary>
		/// Lock panels: green when locked, red when not, grey while the locks are disabled.
		/// </summary>
		private void ChannelStatusBar_DrawItem(object sender, StatusBarDrawItemEventArgs sbdevent)
		{
			bool locked = sbdevent.Panel == pnlReceiverLock ? m_ReceiverLocked : m_FecLocked;
			Color back = m_DisableLocks || !Enabled ? SystemColors.Control : (locked ? Color.Lime : Color.Red);
			using (SolidBrush brush = new SolidBrush(back))
			{
				sbdevent.Graphics.FillRectangle(brush, sbdevent.Bounds);
			}
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			Color fore = m_DisableLocks || !Enabled ? SystemColors.GrayText : Color.Black;
			using (SolidBrush brush = new SolidBrush(fore))
			{
				sbdevent.Graphics.DrawString(sbdevent.Panel.Text, Font, brush, sbdevent.Bounds, format);
			}
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.pnlChannelDown = new StatusBarPanel();
			this.pnlChannel = new StatusBarPanel();
			this.pnlChannelUp = new StatusBarPanel();
			this.pnlReceiverLock = new StatusBarPanel();
			this.pnlFecLock = new StatusBarPanel();
			this.SuspendLayout();
			//
			// pnlChannelDown
			//
			this.pnlChannelDown.Alignment = HorizontalAlignment.Center;
			this.pnlChannelDown.Text = "<";
			this.pnlChannelDown.ToolTipText = "Previous channel";
			this.pnlChannelDown.Width = 24;
			//
			// pnlChannel
			//
			this.pnlChannel.AutoSize = StatusBarPanelAutoSize.Spring;
			this.pnlChannel.ToolTipText = "Right-click to choose a channel";
			//
			// pnlChannelUp
			//
			this.pnlChannelUp.Alignment = HorizontalAlignment.Center;
			this.pnlChannelUp.Text = ">";
			this.pnlChannelUp.ToolTipText = "Next channel";
			this.pnlChannelUp.Width = 24;
			//
			// pnlReceiverLock
			//
			this.pnlReceiverLock.Style = StatusBarPanelStyle.OwnerDraw;
			this.pnlReceiverLock.Text = "Receiver Lock";
			this.pnlReceiverLock.Width = 110;
			//
			// pnlFecLock
			//
			this.pnlFecLock.Style = StatusBarPanelStyle.OwnerDraw;
			this.pnlFecLock.Text = "FEC Lock";
			this.pnlFecLock.Width = 90;
			//
			// ChannelStatusBar
			//
			this.Panels.AddRange(new StatusBarPanel[] { this.pnlChannelDown, this.pnlChannel, this.pnlChannelUp, this.pnlReceiverLock, this.pnlFecLock });
			this.ShowPanels = true;
			this.PanelClick += new StatusBarPanelClickEventHandler(this.ChannelStatusBar_PanelClick);
			this.DrawItem += new StatusBarDrawItemEventHandler(this.ChannelStatusBar_DrawItem);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
