/*
 * Wraps a native tuner and demodulator board library through P/Invoke and exposes it as an
 * IVelnoTraDevice that remoting clients can call. A caller constructs the object, then calls
 * Initialize or InitializeSerial to bind a card index. After that, every property and method
 * passes that index to the native function it wraps. A per-instance Mutex serializes the native
 * calls, and the channel-mode and error-statistics getters refresh native state at most once per
 * short interval before reading it. Native callbacks registered during initialization are
 * forwarded to .NET events, and Uninitialize releases the card.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using Solvelix.BoardsAndChips.RFXDevice;
using static Solvelix.BoardsAndChips.RFXDevice.Common;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;

namespace Solvelix.BoardsAndChips
{
	/// <summary>
	/// Deriving from MarshalByRefObject lets remoting clients call this object by reference, so the
	/// device state and the mutex stay in the hosting process.
	/// </summary>
	public class Board1077 : MarshalByRefObject, IVelnoTraDevice
	{
		/// <summary>
		/// Every entry point takes the card index first, so one native library can drive several
		/// boards; the index passed is whatever Initialize stored in cardIndex.
		/// </summary>
		internal unsafe class NativeMethods
		{
#region 1077

			/// <summary>
			/// Called by Initialize only after DoesExist has reported the card present.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077Initialize")]
			public static extern Boolean Initialize([In] int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077Uninitialize")]
			public static extern Boolean Uninitialize([In] int CardIndex);

			/// <summary>
			/// The four Register...Handle functions hand managed delegates to the native library;
			/// the instances passed are held in fields of the board object so they stay reachable
			/// while it lives.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077RegisterRecordProgressHandle")]
			public static extern Boolean RegisterRecordProgressHandle([In] int CardIndex, [In] RecordProgressDelegate handle);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077RegisterFrequencyHandle")]
			public static extern Boolean RegisterFrequencyHandle([In] int CardIndex, [In] FrequencyDelegate handle);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077RegisterCommunicationErrorHandle")]
			public static extern Boolean RegisterCommunicationErrorHandle([In] int CardIndex, [In] CommunicationErrorDelegate handle);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077RegisterRecordStatusHandle")]
			public static extern Boolean RegisterRecordStatusHandle([In] int CardIndex, [In] RecordStatusDelegate handle);

			/// <summary>
			/// Returns Int32 while the matching setter takes Int64, so the managed TunerFrequencyHz
			/// property works in int on both sides.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetTunerFrequencyHz")]
			public static extern Int32 GetTunerFrequencyHz([In]Int32 CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetTunerFrequencyHz")]
			public static extern void SetTunerFrequencyHz([In] int CardIndex, [In]Int64 Frequency);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetLockStatus")]
			public static extern Int32 GetLockStatus([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelBandwidth")]
			public static extern byte GetChannelBandwidth([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelBandwidth")]
			public static extern void SetChannelBandwidth([In] int CardIndex, [In] byte mode);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetFftMode")]
			public static extern byte GetFftMode([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetFftMode")]
			public static extern void SetFftMode([In] int CardIndex, [In] byte mode);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelGuard")]
			public static extern byte GetChannelGuard([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelGuard")]
			public static extern void SetChannelGuard([In] int CardIndex, [In] byte mode);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelConstellation")]
			public static extern byte GetChannelConstellation([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelConstellation")]
			public static extern void SetChannelConstellation([In] int CardIndex, [In] byte mode);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelCoderate")]
			public static extern byte GetChannelCoderate([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelCoderate")]
			public static extern void SetChannelCoderate([In] int CardIndex, [In] byte mode);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelHierarchy")]
			public static extern byte GetChannelHierarchy([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelHierarchy")]
			public static extern void SetChannelHierarchy([In] int CardIndex, [In] byte mode);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelMirror")]
			public static extern byte GetChannelMirror([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelMirror")]
			public static extern void SetChannelMirror([In] int CardIndex, [In] byte mode);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelPriority")]
			public static extern byte GetChannelPriority([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelPriority")]
			public static extern void SetChannelPriority([In] int CardIndex, [In] byte mode);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelClassification")]
			public static extern byte GetChannelClassification([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelClassification")]
			public static extern byte SetChannelClassification([In] int CardIndex, [In] byte mode);

			/// <summary>
			/// SetChannelParameters and GetChannelParameters take only the card index, while the
			/// single-value Get/Set functions around them carry the individual modes.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetChannelParameters")]
			public static extern byte SetChannelParameters([In] int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelParameters")]
			public static extern byte GetChannelParameters([In] int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetSignalQuality")]
			public static extern Boolean GetSignalQuality([In] int CardIndex);

			/// <summary>
			/// Raw value that the Mer property rescales before returning it.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetMER")]
			public static extern double GetMER([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetPreVitberBiBER")]
			public static extern double GetPreVitberBiBER([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetPostVitberBiBER")]
			public static extern double GetPostVitberBiBER([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetPacketError")]
			public static extern Int16 GetPacketError([In]int CardIndex);

			/// <summary>
			/// The native function writes up to SymbolsArrayLength Int16 values through the
			/// pointer; DemodGetSymbols supplies it by pinning a managed array.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetSymbols")]
			public static extern Boolean GetSymbols([In] int CardIndex, [Out] Int16* SymbolsArray, [In] Int16 SymbolsArrayLength);
			
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetNbLevel")]
			public static extern Double GetNbLevel([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077DoesExist")]
			public static extern Boolean DoesExist([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetSerialNumber")]
			public static extern Boolean GetSerialNumber([In]int CardIndex, out long Serial);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetCalTime")]
			public static extern Boolean GetCalTime([In]int CardIndex, out long Time);

			/// <summary>
			/// MarshalAs LPStr sends the string as a null-terminated ANSI byte string rather than
			/// using the CharSet.Auto choice.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077DongleBoard")]
			public static extern Boolean DongleBoard([In]int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string DongleXml);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077IsDongled")]
			public static extern Boolean IsDongled([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetAdcFineAGC")]
			public static extern Int16 GetAdcFineAGC([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetAdcNbRssi")]
			public static extern Int16 GetAdcNbRssi([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetAdcTemperature")]
			public static extern Int16 GetAdcTemperature([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetAdcTunerAGC")]
			public static extern Int16 GetAdcTunerAGC([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetAdcWbRssi")]
			public static extern Int16 GetAdcWbRssi([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077DacSetAGC")]
			public static extern Boolean DacSetAGC([In] int CardIndex, Int16 Level);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetIoRfAttenuation")]
			public static extern Boolean GetIoRfAttenuation([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetIoRfAttenuation")]
			public static extern void SetIoRfAttenuation([In] int CardIndex, [In] bool RfAttenuation);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetIoExtAGC")]
			public static extern Boolean GetIoExtAGC([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetIoExtAGC")]
			public static extern Boolean SetIoExtAGC([In] int CardIndex, [In] bool ExtAGC);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SetCalData")]
			public static extern Boolean SetCalData([In] int CardIndex, [In] int Table, [In] int Index1, [In] int Index2, [In] Int16 Value, [In] Int16 Password);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077SaveCalData")]
			public static extern Boolean SaveCalData([In] int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetAdcVoltage")]
			public static extern Int16 GetAdcVoltage([In]int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetChannelLevel")]
			public static extern Double GetChannelLevel([In]int CardIndex);

			/// <summary>
			/// Three version numbers come back through out parameters in a single call.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077Versions")]
			public static extern void Versions([In] int CardIndex, out int Dll, out int Driver, out int Xilinx);

			/// <summary>
			/// The file name is marshaled as an ANSI string, the same way as the XML passed to
			/// DongleBoard.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077ExecuteRecord")]
			public static extern Boolean ExecuteRecord([In] int CardIndex, [In, MarshalAs(UnmanagedType.LPStr)] string strFilename, Int64 lngPackets);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077ExecuteStop")]
			public static extern Boolean ExecuteStop([In] int CardIndex);

			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetSnr")]
			public static extern Int32 GetSnr([In] int CardIndex);

			/// <summary>
			/// Maps a board serial number to the card index the other functions expect;
			/// InitializeSerial narrows the Int32 result to Int16.
			/// </summary>
			[DllImport("Board1077.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetCardIndex")]
			public static extern Int32 GetCardIndex([In] Int64 Serial);

#endregion

			[DllImport("Board1077.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077GetBitRate")]
			public static extern Int32 B1077GetBitRate([In] Int32 CardIndex);

            /// <summary>
            /// The U1 return marshaling reads the native result as a single byte, unlike the other
            /// Boolean imports here, which use the default four-byte Boolean marshaling.
            /// </summary>
            [DllImport("Board1077.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077StatisticsPollingEnable")]
            [return: MarshalAs(UnmanagedType.U1)]
            public static extern bool B1077StatisticsPollingEnable([In] Int32 cardIndex, [In] bool Enable);

            [DllImport("Board1077.dll", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Auto, EntryPoint = "B1077IsStatisticsPollingEnabled")]
            [return: MarshalAs(UnmanagedType.U1)]
            public static extern bool B1077IsStatisticsPollingEnabled([In] Int32 cardIndex);
		}

		/// <summary>
		/// Signatures the native library calls back through; the error callback receives a
		/// marshaled string, and the two record callbacks receive an int.
		/// </summary>
		public delegate void CommunicationErrorDelegate(string ErrorMessage);
		public delegate void RecordProgressDelegate(int Percent);
		public delegate void RecordStatusDelegate(int Message);


		public double TunerMaximum
		{
			get { return 860.0; }
		}

		public double TunerMinimum
		{
			get { return 50.0; }
		}

		/// <summary>
		/// The getter and setter each hold the mutex for one native call; the setter's int widens
		/// to the Int64 the native function takes.
		/// </summary>
		public int TunerFrequencyHz
		{
			get
			{
				mutex.WaitOne();
				Int32 freq = NativeMethods.GetTunerFrequencyHz(cardIndex);
				mutex.ReleaseMutex();
				return freq;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetTunerFrequencyHz(cardIndex, value);
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Like every channel-mode getter below, this one refreshes the native channel parameters
		/// first when more than channelUpdateInterval milliseconds have passed since the last
		/// refresh. Reads inside that window, 10 ms by default, therefore cost at most one
		/// GetChannelParameters call. The setter writes without refreshing.
		/// </summary>
		public byte ChannelBandwidth
		{
			get
			{
				byte mode = 254;
				// The elapsed time is measured before waiting for the mutex, so time spent blocked
				// on the mutex is not counted toward the refresh check.
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					// Runs while the mutex is held; GetChannelParameters stamps lastChannelUpdate,
					// so the next getter inside the interval skips the refresh.
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = NativeMethods.GetChannelBandwidth(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}

				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetChannelBandwidth(cardIndex, value);
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// The native byte is cast straight to the Fft enum, so the enum members must keep the
		/// native numbering; a byte with no matching member yields an unnamed enum value rather
		/// than Invalid. The setter casts back to byte the same way.
		/// </summary>
		public Solvelix.Products.VelnoTra.Settings.Types.Fft FftMode
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Types.Fft mode = Solvelix.Products.VelnoTra.Settings.Types.Fft.Invalid;
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = (Solvelix.Products.VelnoTra.Settings.Types.Fft)NativeMethods.GetFftMode(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetFftMode(cardIndex, (byte)value);
				mutex.ReleaseMutex();
			}
		}

		public Solvelix.Products.VelnoTra.Settings.Types.Guard GuardMode
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Types.Guard mode = Solvelix.Products.VelnoTra.Settings.Types.Guard.Invalid;
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = (Solvelix.Products.VelnoTra.Settings.Types.Guard)NativeMethods.GetChannelGuard(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetChannelGuard(cardIndex, (byte)value);
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// ConstellationMode and CoderateMode are also read by GetTovValue, so each Margin read can
		/// trigger these refreshes.
		/// </summary>
		public Solvelix.Products.VelnoTra.Settings.Types.Constellation ConstellationMode
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Types.Constellation mode = Solvelix.Products.VelnoTra.Settings.Types.Constellation.Invalid;
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = (Solvelix.Products.VelnoTra.Settings.Types.Constellation)NativeMethods.GetChannelConstellation(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetChannelConstellation(cardIndex, (byte)value);
				mutex.ReleaseMutex();
			}
		}

		public Solvelix.Products.VelnoTra.Settings.Types.Coderate CoderateMode
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Types.Coderate mode = Solvelix.Products.VelnoTra.Settings.Types.Coderate.Invalid;
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = (Solvelix.Products.VelnoTra.Settings.Types.Coderate)NativeMethods.GetChannelCoderate(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetChannelCoderate(cardIndex, (byte)value);
				mutex.ReleaseMutex();
			}
		}

		public Solvelix.Products.VelnoTra.Settings.Types.Hierarchy HierarchyMode
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Types.Hierarchy mode = Solvelix.Products.VelnoTra.Settings.Types.Hierarchy.Invalid;
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = (Solvelix.Products.VelnoTra.Settings.Types.Hierarchy)NativeMethods.GetChannelHierarchy(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetChannelHierarchy(cardIndex, (byte)value);
				mutex.ReleaseMutex();
			}
		}

		public Solvelix.Products.VelnoTra.Settings.Types.Mirror MirrorMode
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Types.Mirror mode = Solvelix.Products.VelnoTra.Settings.Types.Mirror.Invalid;
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = (Solvelix.Products.VelnoTra.Settings.Types.Mirror)NativeMethods.GetChannelMirror(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetChannelMirror(cardIndex, (byte)value);
				mutex.ReleaseMutex();
			}
		}

		public Solvelix.Products.VelnoTra.Settings.Types.Priority PriorityMode
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Types.Priority mode = Solvelix.Products.VelnoTra.Settings.Types.Priority.Invalid;
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = (Solvelix.Products.VelnoTra.Settings.Types.Priority)NativeMethods.GetChannelPriority(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetChannelPriority(cardIndex, (byte)value);
				mutex.ReleaseMutex();
			}
		}
		
		public Solvelix.Products.VelnoTra.Settings.Types.Classification ClassificationMode
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Types.Classification mode = Solvelix.Products.VelnoTra.Settings.Types.Classification.Invalid;
				TimeSpan ts = DateTime.Now.Subtract(lastChannelUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > channelUpdateInterval)
						GetChannelParameters();
					mode = (Solvelix.Products.VelnoTra.Settings.Types.Classification)NativeMethods.GetChannelClassification(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
			set
			{
				mutex.WaitOne();
				// SetChannelClassification returns a byte, which the setter discards.
				NativeMethods.SetChannelClassification(cardIndex, (byte)value);
				mutex.ReleaseMutex();
			}
		}

		public Int16 AdcVoltage
		{
			get
			{
				Int16 volt = 0;
				mutex.WaitOne();
				try
				{
					volt = NativeMethods.GetAdcVoltage(cardIndex);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return volt;
			}
		}
		
		/// <summary>
		/// Each call holds the mutex for one native read or write.
		/// </summary>
		public bool IoRfAttenuation
		{
			get
			{
				mutex.WaitOne();
				bool mode = NativeMethods.GetIoRfAttenuation(cardIndex);
				mutex.ReleaseMutex();

				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetIoRfAttenuation(cardIndex, value);
				mutex.ReleaseMutex();
			}
		}

		public bool IoExtAGC
		{
			get
			{
				mutex.WaitOne();
				bool mode = NativeMethods.GetIoExtAGC(cardIndex);
				mutex.ReleaseMutex();

				return mode;
			}
			set
			{
				mutex.WaitOne();
				NativeMethods.SetIoExtAGC(cardIndex, value);
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Refreshes the signal-quality statistics in the native layer when forced or when
		/// errorUpdateInterval milliseconds have passed, then stamps lastErrorUpdate; the Boolean
		/// result of the native call is discarded. It does not take the mutex itself, so its
		/// callers hold it around the call.
		/// </summary>
		protected void GetSignalQuality(bool force)
		{
			if (force || (DateTime.Now.Subtract(lastErrorUpdate).TotalMilliseconds > errorUpdateInterval))
			{
				NativeMethods.GetSignalQuality(cardIndex);
				lastErrorUpdate = DateTime.Now;
			}
		}

		/// <summary>
		/// Each Int64 argument is cast to int in an unchecked context, so values outside the int
		/// range keep only their low 32 bits; for example, 4294967297 arrives as 1.
		/// </summary>
		public bool SetCalData(Int64 Table, Int64 Index1, Int64 Index2, Int16 Value, Int16 Password)
		{
			mutex.WaitOne();
			bool bResp = NativeMethods.SetCalData(cardIndex, (int)Table, (int)Index1, (int)Index2, Value, Password);
			mutex.ReleaseMutex();
			return bResp;
		}

		public bool SaveCalData()
		{
			mutex.WaitOne();
			bool bResp = NativeMethods.SaveCalData(cardIndex);
			mutex.ReleaseMutex();
			return bResp;
		}

		public double RfChannelLevel
		{
			get
			{
				mutex.WaitOne();
				Double rfLevel = NativeMethods.GetChannelLevel(cardIndex);
				mutex.ReleaseMutex();
				return rfLevel;
			}
		}

		/// <summary>
		/// Returns the narrow-band level minus the channel level; for example, an RfNbLevel of -40
		/// and a channel level of -52 give 12. RfNbLevel takes the mutex again on the same thread,
		/// which a Mutex allows because it counts recursive acquisitions by its owner.
		/// </summary>
		public double RfPilotLevel
		{
			get
			{
				mutex.WaitOne();
				Double rfLevel = NativeMethods.GetChannelLevel(cardIndex);
				double pilotLevel = RfNbLevel - rfLevel;
				mutex.ReleaseMutex();
				return pilotLevel;
			}
		}

		public double RfNbLevel
		{
			get
			{
				mutex.WaitOne();
				Double nbLevel = NativeMethods.GetNbLevel(cardIndex);
				mutex.ReleaseMutex();
				return nbLevel;
			}
		}

        //not used on this device:
		public bool GetLevels(ref double rfLevel, ref double nbLevel, ref double pilotLevel) { return false; }
		public bool GetSweepLevels(ref double rfLevel, ref double nbLevel) { return false; }

		/// <summary>
		/// Reads MER after an optional statistics refresh and stretches it around 15 as raw + (raw
		/// - 15) / 3, so 30 becomes 35, 15 stays 15 and 12 becomes 11. Any lock state other than
		/// Locked forces the result to 0.0. IsLocked takes the same mutex recursively while this
		/// getter holds it.
		/// </summary>
		public double Mer
		{
			get
			{
				Double mer;
				TimeSpan ts = DateTime.Now.Subtract(lastErrorUpdate);

				mutex.WaitOne();
				try
				{
					if (ts.TotalMilliseconds > errorUpdateInterval)
						GetSignalQuality(false);
					mer = NativeMethods.GetMER(cardIndex);
					mer += ((mer - 15) / 3);
					if (IsLocked != LockMode.Locked)
						mer = 0.0;
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mer;
			}
		}

		/// <summary>
		/// Subtracts the threshold from GetTovValue; for example, a Mer of 25 on QAM64 at rate 2/3
		/// (threshold 16.5) gives 8.5. Combinations missing from the table give a threshold of 0,
		/// so the margin then equals Mer. The threshold and Mer are read under separate mutex
		/// acquisitions.
		/// </summary>
		public double Margin
		{
			get
			{
				double tovVal = GetTovValue();
				return (Mer - tovVal);
			}
		}

		/// <summary>
		/// Derived from Mer alone. A Mer of 20 gives 65.47 × 0.1 × 1.414, about 9.26, and every
		/// further 20 units of Mer divides the result by ten. Because Mer is 0.0 when the board is
		/// unlocked, an unlocked board gives about 92.59.
		/// </summary>
		public double Evm
		{
			get { return 65.47 * Math.Pow(10, -Mer / 20) * Math.Sqrt(2); }
		}

		/// <summary>
		/// The three protected statistics getters share one pattern: an optional refresh through
		/// GetSignalQuality, then a single native read, all under the mutex.
		/// </summary>
		protected double PreVitberBiBER
		{
			get
			{
				Double bibr;
				TimeSpan ts = DateTime.Now.Subtract(lastErrorUpdate);

				mutex.WaitOne();
				if (ts.TotalMilliseconds > errorUpdateInterval)
					GetSignalQuality(false);
				bibr = NativeMethods.GetPreVitberBiBER(cardIndex);
				mutex.ReleaseMutex();
				return bibr;
			}
		}

		protected double PostVitberBiBER
		{
			get
			{
				Double bibr;
				TimeSpan ts = DateTime.Now.Subtract(lastErrorUpdate);

				mutex.WaitOne();
				if (ts.TotalMilliseconds > errorUpdateInterval)
					GetSignalQuality(false);
				bibr = NativeMethods.GetPostVitberBiBER(cardIndex);
				mutex.ReleaseMutex();
				return bibr;
			}
		}

		protected Int64 PacketError
		{
			get
			{
				Int64 packetError;
				TimeSpan ts = DateTime.Now.Subtract(lastErrorUpdate);

				mutex.WaitOne();
				if (ts.TotalMilliseconds > errorUpdateInterval)
					GetSignalQuality(false);
				packetError = NativeMethods.GetPacketError(cardIndex);
				mutex.ReleaseMutex();
				return packetError;
			}
		}

		/// <summary>
		/// Reads the three counters through separate getters, each taking the mutex and possibly
		/// refreshing statistics, and returns true regardless of the native results.
		/// </summary>
		public bool GetErrors(out Double preVitberBiBER, out Double postVitberBiBER, out Int64 packetError)
		{
			preVitberBiBER = PreVitberBiBER;
			postVitberBiBER = PostVitberBiBER;
			packetError = PacketError;
			return true;
		}

		public string DeviceName
		{
			get { return "DTU-235"; }
		}

		/// <summary>
		/// The Boolean result of GetSerialNumber is not checked; sn is returned as the native call
		/// left it.
		/// </summary>
		public Int64 DeviceSerial
		{
			get
			{
				mutex.WaitOne();
				long sn;
				NativeMethods.GetSerialNumber(cardIndex, out sn);
				mutex.ReleaseMutex();
				return sn;
			}
		}

		/// <summary>
		/// On success, the native value is taken as seconds since the Unix epoch, cast to int and
		/// added to a DateTime of unspecified kind. On failure, DateTime(0), the minimum DateTime
		/// value, is returned.
		/// </summary>
		public DateTime DeviceCalDate
		{
			get
			{
				mutex.WaitOne();
				long time;
				DateTime dt;
				if (NativeMethods.GetCalTime(cardIndex, out time))
				{
					dt = (new DateTime(1970, 1, 1)).Add(new TimeSpan(0, 0, (int)time));
				}
				else
					dt = new DateTime(0);

				mutex.ReleaseMutex();
				return dt;
			}
		}

		/// <summary>
		/// Waits at most 5000 ms for the mutex; on timeout it returns false without asking the
		/// native layer, so a board held busy that long reports as absent.
		/// </summary>
		public bool DoesExist()
		{
			Boolean bDoes = false;
			if (mutex.WaitOne(5000))
			{
				bDoes = NativeMethods.DoesExist(cardIndex);
				mutex.ReleaseMutex();
			}
			return bDoes;
		}

        //this board can execute record (sniff) functions:
        public bool CanRecord
        {
            get { return true;
        }
        }

		public string Version
		{
			get
			{
				System.Reflection.Assembly thisExe;
				thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				return thisExe.GetName().Version.ToString();
			}
		}

		/// <summary>
		/// Turns each byte into the char with the same code value; for example, 0x41 becomes 'A'
		/// and 0xE9 becomes U+00E9. The result has one char per byte, and no text encoding is
		/// applied.
		/// </summary>
		private string ds(byte[] ba)
		{
			StringBuilder sb = new StringBuilder();

			foreach (byte b in ba)
			{
				char c = (char)b;
				sb.Append(c);
			}
			return sb.ToString();
		}

		public bool IsDongled
		{
			get
			{
				mutex.WaitOne();
				bool bDongled = NativeMethods.IsDongled(cardIndex);
				mutex.ReleaseMutex();
				return bDongled;
			}
		}

		/// <summary>
		/// Any exception from the native call is swallowed and reported as false; the mutex is
		/// released after the catch, so it is freed on both paths.
		/// </summary>
		public bool DongleBoard(string dongleXml)
		{
			bool bDongled = false;
			mutex.WaitOne();
			try{ bDongled = NativeMethods.DongleBoard(cardIndex, dongleXml); }
			catch (Exception)
			{
			}
			mutex.ReleaseMutex();

			return bDongled;
		}


        private bool m_IsConnected;
        public bool IsConnected
        {
            get { return m_IsConnected; }
            set { m_IsConnected = value; }
        }

		/// <summary>
		/// On an exception, all three versions are set to zero so the out parameters are always
		/// assigned; the finally block releases the mutex.
		/// </summary>
		public void BoardVersions(out int DllVersion, out int DriverVersion, out int XilinxVersion)
		{
			mutex.WaitOne();
			try
			{
				NativeMethods.Versions(cardIndex, out DllVersion, out DriverVersion, out XilinxVersion);
			}
			catch (Exception)
			{
				DllVersion = 0;
				DriverVersion = 0;
				XilinxVersion = 0;
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}

		public Int16 AdcFineAGC
		{
			get
			{
				mutex.WaitOne();
				Int16 value = NativeMethods.GetAdcFineAGC(cardIndex);
				mutex.ReleaseMutex();
				return value;
			}
		}

		public Int16 AdcNbRssi
		{
			get
			{
				mutex.WaitOne();
				Int16 value = NativeMethods.GetAdcNbRssi(cardIndex);
				mutex.ReleaseMutex();
				return value;
			}
		}

		public Int16 AdcTemperature
		{
			get
			{
				mutex.WaitOne();
				Int16 value = NativeMethods.GetAdcTemperature(cardIndex);
				mutex.ReleaseMutex();
				return value;
			}
		}

		public Int16 AdcTunerAGC
		{
			get
			{
				mutex.WaitOne();
				Int16 value = NativeMethods.GetAdcTunerAGC(cardIndex);
				mutex.ReleaseMutex();
				return value;
			}
		}

		public Int16 AdcWbRssi
		{
			get
			{
				mutex.WaitOne();
				Int16 value = NativeMethods.GetAdcWbRssi(cardIndex);
				mutex.ReleaseMutex();
				return value;
			}
		}

		/// <summary>
		/// The native int is cast directly to LockMode, so the numeric values of the two must
		/// match. Mer and GetBitrate both rely on this reading.
		/// </summary>
		public Solvelix.Products.VelnoTra.Settings.Types.LockMode IsLocked
		{
			get
			{
				int hasLock;
				Solvelix.Products.VelnoTra.Settings.Types.LockMode mode = LockMode.Unlocked;
				try
				{
					mutex.WaitOne();
					hasLock = NativeMethods.GetLockStatus(cardIndex);
					mode = (Solvelix.Products.VelnoTra.Settings.Types.LockMode)hasLock;
				}
				finally
				{
					mutex.ReleaseMutex();
				}
				return mode;
			}
		}

		#region Unsupoorted features, by DTU235 
		// unsupported features, implemented per interface.
        // Symbolrate will return 0
		public Int64 SymbolRate { get { return 0; } set { } }
        // this model always have EqEnable false
		public Boolean EqEnabled { get { return false; } set { } }
		#endregion

		/// <summary>
		/// Callers must already hold the mutex. The method fetches the channel parameters and
		/// stamps lastChannelUpdate, which gates the refresh in every channel-mode getter.
		/// </summary>
		private void GetChannelParameters()
		{
			NativeMethods.GetChannelParameters(cardIndex);
			lastChannelUpdate = DateTime.Now;
		}
		
		/// <summary>
		/// The array is allocated at the requested length and pinned with fixed, so the native
		/// function writes into it directly. A length of 0 pins an empty array, which yields a null
		/// pointer. A negative length throws OverflowException before the mutex is taken.
		/// </summary>
		public unsafe bool DemodGetSymbols(out Int16[] SymbolsArray, Int16 SymbolsArrayLength)
		{
			SymbolsArray = new Int16[SymbolsArrayLength];
			mutex.WaitOne();
			bool bResp;
			fixed( Int16* p = SymbolsArray )
			{
				bResp = NativeMethods.GetSymbols(cardIndex, p, SymbolsArrayLength);
			}
			mutex.ReleaseMutex();
			return bResp;
		}

		public void InformOfConnection()
		{
			lastConnectedTime = DateTime.Now;
			IsConnected = true;
		}

		public void Disconnect()
		{
            // A single tick is used as the "not connected" time, the same value the field is
            // initialized with.
            lastConnectedTime = new DateTime(1L);
            IsConnected = false;
		}

		/// <summary>
		/// Called by TuneChannel last, after every mode, the bandwidth and the frequency have been
		/// passed to the native layer.
		/// </summary>
		public void SetChannelParameters()
		{
			mutex.WaitOne();
			try
			{
				NativeMethods.SetChannelParameters(cardIndex);
			}
			finally
			{
				mutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// Looks up a threshold keyed by constellation, then by code rate, and returns 0.0 for any
		/// other constellation or code rate, such as Invalid. Each comparison reads
		/// ConstellationMode again, so one call makes up to three constellation reads and one
		/// code-rate read.
		/// </summary>
		protected double GetTovValue()
		{
			double tov = 0.0;

			if (ConstellationMode == Constellation.QPSK)
			{
				switch (CoderateMode)
				{
					case Coderate.Rate1_2: tov = 3.1; break;
					case Coderate.Rate2_3: tov = 4.9; break;
					case Coderate.Rate3_4: tov = 5.9; break;
					case Coderate.Rate5_6: tov = 6.9; break;
					case Coderate.Rate7_8: tov = 7.7; break;
				}
			}
			else if (ConstellationMode == Constellation.QAM16)
			{
				switch (CoderateMode)
				{
					case Coderate.Rate1_2: tov = 8.8; break;
					case Coderate.Rate2_3: tov = 11.1; break;
					case Coderate.Rate3_4: tov = 12.5; break;
					case Coderate.Rate5_6: tov = 13.5; break;
					case Coderate.Rate7_8: tov = 13.9; break;
				}
			}
			else if (ConstellationMode == Constellation.QAM64)
			{
				switch (CoderateMode)
				{
					case Coderate.Rate1_2: tov = 14.4; break;
					case Coderate.Rate2_3: tov = 16.5; break;
					case Coderate.Rate3_4: tov = 18.0; break;
					case Coderate.Rate5_6: tov = 19.3; break;
					case Coderate.Rate7_8: tov = 20.1; break;
				}
			}

			return tov;
		}
		
		#region Private Member Variables

		/// <summary>
		/// Both values are in milliseconds; a getter refreshes native channel parameters or
		/// statistics only when the last refresh is older than this.
		/// </summary>
		private int channelUpdateInterval = 10;
		private int errorUpdateInterval = 10;

		/// <summary>
		/// Both stamps start at DateTime(0) in the constructor, so the first getter of each kind
		/// always refreshes.
		/// </summary>
		private DateTime lastChannelUpdate;
		private DateTime lastErrorUpdate;

		private DateTime lastConnectedTime = new DateTime(1L);

		/// <summary>
		/// Stays 0 until Initialize stores the index the caller passed.
		/// </summary>
		protected int cardIndex = 0;
		/// <summary>
		/// Held in fields so the delegates registered with the native library are not
		/// garbage-collected while this object is alive.
		/// </summary>
		CommunicationErrorDelegate communicationErrorCallback;
		RecordProgressDelegate recordProgressCallback;
		RecordStatusDelegate recordStatusCallback;
		FrequencyDelegate FrequencyCallback;
		/// <summary>
		/// Public, so callers can invoke or replace it; DisconnectClient calls through this field.
		/// </summary>
		public FrequencyDelegate DisconnectClientCallback;

		private ChannelPlan m_RemoteChannelPlan = new ChannelPlan();
		private ChannelPlan m_RemoteSettingsChannelPlan = new ChannelPlan();
		private Profiles m_RemoteProfile = new Profiles();

		bool deviceInitialized;
		/// <summary>
		/// An unnamed Mutex owned by this instance alone. It is recursive for the owning thread,
		/// which lets getters that call other getters, and TuneChannel calling property setters,
		/// lock it again. Each WaitOne must be matched by a ReleaseMutex on the same thread.
		/// </summary>
		private Mutex mutex;
		#endregion

		#region Constructors

		/// <summary>
		/// Creates the callback delegates before Initialize registers them and zeroes both refresh
		/// stamps so the first reads refresh.
		/// </summary>
		public Board1077()
		{
			communicationErrorCallback = new CommunicationErrorDelegate(this.CommunicationErrorCallbackHandler);
			recordProgressCallback = new RecordProgressDelegate(this.RecordProgressCallbackHandler);
			recordStatusCallback = new RecordStatusDelegate(this.RecordErrorCallbackHandler);
            FrequencyCallback = new FrequencyDelegate(this.FrequencyCallbackHandler);
            DisconnectClientCallback = new FrequencyDelegate(this.DisconnectClientCallbackHandler);

			lastChannelUpdate = new DateTime(0);
			lastErrorUpdate = new DateTime(0);

			mutex = new Mutex();
		}

		/// <summary>
		/// Resolves the card index from the serial number and narrows it from Int32 to Int16 before
		/// initializing.
		/// </summary>
		public bool InitializeSerial(Int64 serialNumber)
		{
			Int16 cardIndex;

			cardIndex = (Int16)NativeMethods.GetCardIndex(serialNumber);

			return Initialize(cardIndex);
		}

		/// <summary>
		/// Stores the index, checks that the card exists, and registers the four callbacks only if
		/// the native Initialize succeeds. It runs without the mutex and returns the
		/// deviceInitialized field, which stays unchanged when the card does not exist.
		/// </summary>
		public bool Initialize(Int16 CardIndex)
		{
			this.cardIndex = CardIndex;
			bool exists = NativeMethods.DoesExist(cardIndex);

			//invoke NativeMethods.Initialize
			if (exists)
			{
				deviceInitialized = NativeMethods.Initialize(cardIndex);
				if (deviceInitialized)
				{
					NativeMethods.RegisterRecordStatusHandle(cardIndex, recordStatusCallback);
					NativeMethods.RegisterCommunicationErrorHandle(cardIndex, communicationErrorCallback);
					NativeMethods.RegisterRecordProgressHandle(cardIndex, recordProgressCallback);
					NativeMethods.RegisterFrequencyHandle(cardIndex, FrequencyCallback);
				}
			}
			return deviceInitialized;
		}

		/// <summary>
		/// Releases the card in the native layer; cardIndex and deviceInitialized keep their
		/// values.
		/// </summary>
		public Boolean Uninitialize()
		{
			mutex.WaitOne();
			Boolean resp = NativeMethods.Uninitialize(cardIndex);
			mutex.ReleaseMutex();
			return(resp);
		}

		public bool DacSetAGC(Int16 Level)
		{
			mutex.WaitOne();
			bool resp = NativeMethods.DacSetAGC(cardIndex, Level);
			mutex.ReleaseMutex();
			return resp;
		}
		#endregion

		/// <summary>
		/// GetRawTaps and GetCorrectedTaps throw NotImplementedException, so callers must not use
		/// them on this device type.
		/// </summary>
		public bool GetRawTaps(out Int16[] tapsArray, Int16 tapsArrayLength)
		{
			throw new NotImplementedException();
		}

		public bool GetCorrectedTaps(out Int16[] tapsArray, Int16 tapsArrayLength)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Only a CofdmDemodChannel is applied; any other channel type leaves the board unchanged.
		/// With Board1077 settings, the five modes are taken from them; otherwise, each is set to
		/// Invalid. Bandwidth and frequency follow, and SetChannelParameters runs last. Exceptions
		/// are swallowed, and the return value is the requested frequency, not one read back from
		/// the tuner.
		/// </summary>
		public int TuneChannel(Solvelix.Products.VelnoTra.Settings.DemodChannel channel, Solvelix.Products.VelnoTra.Settings.AdditionalDeviceSettings settings)
		{
			Solvelix.Products.VelnoTra.Settings.CofdmDemodChannel cofdmChannel;

			cofdmChannel = channel as Solvelix.Products.VelnoTra.Settings.CofdmDemodChannel;
			Solvelix.Products.VelnoTra.Settings.Board1077AdditionalDeviceSettings cofdmSettings;

			cofdmSettings = settings as Solvelix.Products.VelnoTra.Settings.Board1077AdditionalDeviceSettings;
			try
			{
				// Holding the mutex across the whole sequence keeps other threads from
				// interleaving calls between the steps; each setter then takes it again
				// recursively.
				mutex.WaitOne();

				if (cofdmChannel != null)
				{
					if (cofdmSettings != null)
					{
						CoderateMode =		cofdmSettings.CodeRate;
						ConstellationMode = cofdmSettings.Constellation;
						FftMode =			cofdmSettings.Fft;
						GuardMode =			cofdmSettings.GuardInterval;
						HierarchyMode =		cofdmSettings.Hierarchy;
					}
					else
					{
						CoderateMode = Coderate.Invalid;
						ConstellationMode = Constellation.Invalid;
						FftMode = Fft.Invalid;
						GuardMode = Guard.Invalid;
						HierarchyMode = Hierarchy.Invalid;
					}

					ChannelBandwidth = (byte)cofdmChannel.Bandwidth;
					TunerFrequencyHz = cofdmChannel.Frequency;

					SetChannelParameters();
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				mutex.ReleaseMutex();
			}
			return channel.Frequency;
		}

		/// <summary>
		/// Calls the native GetChannelParameters directly, without the mutex and without stamping
		/// lastChannelUpdate; each of the five getters then applies its own interval check before
		/// reading.
		/// </summary>
		public Solvelix.Products.VelnoTra.Settings.AdditionalDeviceSettings DeviceSettings
		{
			get
			{
				Solvelix.Products.VelnoTra.Settings.Board1077AdditionalDeviceSettings cofdmSettings;

				NativeMethods.GetChannelParameters(cardIndex);

				cofdmSettings = new Solvelix.Products.VelnoTra.Settings.Board1077AdditionalDeviceSettings();

				cofdmSettings.CodeRate =			CoderateMode;
				cofdmSettings.Constellation =		ConstellationMode;
				cofdmSettings.Fft =					FftMode;
				cofdmSettings.GuardInterval =		GuardMode;
				cofdmSettings.Hierarchy =			HierarchyMode;

				return cofdmSettings;
			}
		}

		/// <summary>
		/// Names starting with "UDP" skip the directory step; any other name is treated as a file
		/// path whose directory is created if missing. The native recording starts in the finally
		/// block, so it runs even when directory creation throws, and its result replaces Resp.
		/// </summary>
		public bool ExecuteRecord(String FileName, Int64 lngPackets)
		{
			bool Resp = false;
			mutex.WaitOne();
			try
			{
				if (!FileName.StartsWith("UDP"))
				{
					FileInfo finfo = new FileInfo(FileName);
					if (!finfo.Directory.Exists)
					{
						Directory.CreateDirectory(finfo.Directory.ToString());
					}
				}
			}
			catch (Exception)
			{
				Resp = false;
			}
			finally
			{
				try
				{
					Resp = NativeMethods.ExecuteRecord(cardIndex, FileName, lngPackets);
				}
				finally
				{
					mutex.ReleaseMutex();
				}
			}		
			
			return Resp;
		}

		/// <summary>
		/// Holds the mutex for the native stop and ignores its Boolean result.
		/// </summary>
		public void ExecuteStop()
		{
			mutex.WaitOne();

			NativeMethods.ExecuteStop(cardIndex);

			mutex.ReleaseMutex();
		}

		#region Events

		/// <summary>
		/// Private backing events, exposed through the explicit add and remove accessors below.
		/// </summary>
		private event ComErrorEventHandler comErrorEvent;
		private event RecordProgressEventHandler recordProgressEvent;
		private event RecordStatEventHandler recordStatEvent;
        private event FrequencyEventHandler frequencyEvent;
        private event FrequencyEventHandler disconnectClientEvent;

		public event ComErrorEventHandler ComErrorHandler
		{
			add { comErrorEvent += value; }
			remove { comErrorEvent -= value; }
		}

		public event RecordProgressEventHandler RecProgHandler
		{
			add { recordProgressEvent += value; }
			remove { recordProgressEvent -= value; }
		}

		public event RecordStatEventHandler RecStatHandler
		{
			add { recordStatEvent += value; }
			remove { recordStatEvent -= value; }
		}

		public event FrequencyEventHandler FrequencyHandler
		{
			add { frequencyEvent += value; }
			remove { frequencyEvent -= value; }
		}
        public event FrequencyEventHandler DisconnectClientHandler
        {
            add { disconnectClientEvent += value; }
            remove { disconnectClientEvent -= value; }
        }
		#endregion
		
		#region Callbacks

		/// <summary>
		/// Invoked by the native library through the registered delegate; handlers receive this
		/// board as sender and the message wrapped in ComErrorEventArgs.
		/// </summary>
		private void CommunicationErrorCallbackHandler(String ErrorMessage)
		{
			if( comErrorEvent != null )
				comErrorEvent(this, new ComErrorEventArgs(ErrorMessage));
		}

		private void RecordProgressCallbackHandler(Int32 Percent)
		{
			if (recordProgressEvent != null)
				recordProgressEvent(this, new RecordProgressEventArgs(Percent));
		}

		private void RecordErrorCallbackHandler(Int32 Message)
		{
			if (recordStatEvent != null)
				recordStatEvent(this, new RecordStatEventArgs(Message));
		}

		/// <summary>
		/// Forwards all five native values unchanged into FrequencyEventArgs.
		/// </summary>
		private void FrequencyCallbackHandler(Int32 frequency, int modulationType, int param0, int param1, int param2)
		{
            if (frequencyEvent != null)
            {
                frequencyEvent(this, new FrequencyEventArgs(frequency, modulationType, param0, param1, param2));
                    } 
                }

        /// <summary>
        /// Ignores its arguments and raises disconnectClientEvent with all values set to zero.
        /// </summary>
        private void DisconnectClientCallbackHandler(Int32 frequency, int modulationType, int param0, int param1, int param2)
        {
            if (disconnectClientEvent != null)
            {
                disconnectClientEvent(this, new FrequencyEventArgs(0,0,0,0,0));
            }
        }

        /// <summary>
        /// Invokes the stored delegate, which the constructor points at
        /// DisconnectClientCallbackHandler, so subscribers to DisconnectClientHandler are notified.
        /// </summary>
        public void DisconnectClient()
        {
            DisconnectClientCallback(0,0,0,0,0);
		}

		#endregion

		#region RemoteDemod
		// Return the remote type...
		public System.Type RemoteType()
		{
			return GetType();
		}

		/// <summary>
		/// Returning null gives the remoting lease no expiry, so the object is not disconnected
		/// while clients hold references to it.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public Solvelix.Products.VelnoTra.Settings.Types.DemodType DeviceModel { get { return Solvelix.Products.VelnoTra.Settings.Types.DemodType.Board1077; } }
		public bool GetTapRegisters(int tapType, ref byte[] TapsArray) { throw new NotImplementedException(); }

		public uint GetTapByteCount(int tapType)
		{
			throw new NotImplementedException();
		}
		public bool DemodGetFFE(out Int16[] FfeArray, Int16 FfeArrayLength) { throw new NotImplementedException(); }
		public bool DemodGetDFE(out Int16[] DfeArray, Int16 DfeArrayLength) { throw new NotImplementedException(); }


		public bool Io50Ohm { get { return false; } set { } }

		/// <summary>
		/// Splits the 32-bit native result: the low 16 bits are the carrier, and the high 16 bits
		/// are the SNR in tenths. For example, 0x00FA0005 gives carrier 5 and SNR 25.0. The right
		/// shift is arithmetic, so a set top bit yields a negative SNR. The mutex is released
		/// before decoding because only the local value is used.
		/// </summary>
		public Solvelix.BoardsAndChips.RFXDevice.SnrMeasurement GetSnr()
		{
			mutex.WaitOne();
			Solvelix.BoardsAndChips.RFXDevice.SnrMeasurement snrMeasurement;
			int rawResult = NativeMethods.GetSnr(cardIndex);
			mutex.ReleaseMutex();

			snrMeasurement.carrier = rawResult & 0xffff;
			snrMeasurement.snr = (rawResult >> 16) * 0.1;

			return snrMeasurement;
		}

		/// <summary>
		/// The body is empty; polling in the native layer is switched through
		/// StatisticsPollingEnable.
		/// </summary>
		public void EnableReadings(bool bEnable)
		{
		}


		// not supported: 
		public int TuneChannel(int frequency, Types.ModulationType modType, int bandwidth) { return 0;}
		public bool EnableSignalMonitor(bool bEnable){ return false;}

		#endregion

		#region Remote Analyzer
		private int GetTapsNum(bool isQam) { return 0;}
		public double GetEqData(Int16[] echoTaps, bool isQam) { return 0.0;}
		public void GetEqEchoChartData(Int16[] echoTaps, bool isQam, int symbolRate, ref double[,] array){}
		public void GetEqEchoGridRange(ref int min, ref int max, bool IsQam){}
		public void CreateTapsFile(string strTapsFileName, CultureInfo cultureInfo, Int16[] echoTaps, bool IsQam){}
		public ModulationType SetModulationType(ModulationType modType, int bandwidth) { return ModulationType.Invalid;}
        
        // Used for tests, not fully supported
        #region Other (Temporal)

		public float GetMerTest() { return 0; }
		#endregion

		#endregion
		
		public bool SetGenericFunction(string csvData) { return false; }
		public string GetGenericFunction(string csvData, string returnBuffer, int length) { return ""; }
		public bool GetDemodStatus() { return false; }

		/* Board specific properties not supported. */
		public int IoRfAttenuationEx { get { return 0; } set { } }
		public DifferentialDecoder DifferentialDecoder { get { return DifferentialDecoder.Automatic; } set { } }
		public InterleaverDepth InterleaverDepth { get { return InterleaverDepth.Native; } set { } }
		/* End of board specific properties. */


		#region Measurement Tab Functions
		public bool SetMeasurementFrequency(int frequency) { return false; }
		public bool InvertMeasurementSpectrum(bool invert) { return false; }
		#endregion


		public int vid { get { return 0x1297; } }
		public int pid { get { return 0x224; } }

		public ChannelPlan remoteChannelPlan { get { return m_RemoteChannelPlan; } }
		public ChannelPlan remoteSettingsChannelPlan { get { return m_RemoteSettingsChannelPlan; } }
		public Profiles remoteProfile { get { return m_RemoteProfile; } }
		/// <summary>
		/// Points all three remote settings objects at the same default directory.
		/// </summary>
		public void SetRemoteDirectory(string dir)
		{
			m_RemoteProfile.DefaultDir = dir;
			m_RemoteChannelPlan.DefaultDir = dir;
			m_RemoteSettingsChannelPlan.DefaultDir = dir;
		}

		/// <summary>
		/// Returns 0 unless IsLocked reports Locked; the lock check and the bitrate read take the
		/// mutex separately.
		/// </summary>
		public int GetBitrate()
		{
			int bitrate = 0;
			if (IsLocked == LockMode.Locked)
			{
				mutex.WaitOne();
				bitrate = NativeMethods.B1077GetBitRate(cardIndex);
				mutex.ReleaseMutex();
			}
			return bitrate;
		}

		public bool Unlicense()
		{
			return false;
		}

		public void SetFreezeAttenuation(bool freeze)
		{
			// Not needed on 1077
		}

        /// <summary>
        /// Holds the mutex for one native call whose result is marshaled as a single byte.
        /// </summary>
        public bool StatisticsPollingEnable(bool Enable)
        {
            bool Response;

            mutex.WaitOne();
            Response = NativeMethods.B1077StatisticsPollingEnable(cardIndex, Enable);
            mutex.ReleaseMutex();

            return Response;
        }

        public bool IsStatisticsPollingEnabled()
        {
            bool mode;

            mutex.WaitOne();
            mode = NativeMethods.B1077IsStatisticsPollingEnabled(cardIndex);
            mutex.ReleaseMutex();

            return mode;
        }
	}
}
