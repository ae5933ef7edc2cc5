/*
 * Runs an automatic inspection of every channel in a channel plan on a background thread while a
 * modal progress dialog blocks the owner form. For each channel the worker tunes the device and
 * samples each enabled measurement over several passes. It then averages the samples, compares
 * each average with the profile's alarm limits, and adds a pass/fail record to the results. A
 * Cancel in the dialog clears a shared flag that the worker checks before each channel and each
 * pass. When the loop ends, the worker closes the dialog and raises InspectionComplete.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Solvelix.Products.VelnoTra;
using Solvelix.Products.VelnoTra.Settings;
using Solvelix.BoardsAndChips.RFXDevice;

namespace Solvelix.Products.VelnoTra
{
	public class AutoInspect : IDisposable
	{
		/// <summary>
		/// Number of measurement slots per channel. Indexes 0 to 6 select alarm entries and are
		/// cast to Types.TestType when results are recorded.
		/// </summary>
		private const int MAX_TESTS = 7;
		private bool disposed;

		private System.ComponentModel.Component component = new System.ComponentModel.Component();
		private	IVelnoTraDevice				rfmDevice;
		private Thread						AutoInspectThread;
		private ChannelPlan					testChannelPlan;
		private Profiles					thresholds;
		/// <summary>
		/// Set on the UI thread by Stop or the cancel handler and read by the worker thread, which
		/// stops before the next channel or pass once it is false.
		/// </summary>
		private	bool						keepInspecting;
		private	bool						aborted=false;
		private int							sleepAfterTuning;
		private Form						owner;
		private ChannelTestResult			channelTestResults;
		/// <summary>
		/// Sample count per channel. The worker overwrites it for each channel, with 3 for eQAMAUTO
		/// and 10 otherwise, so a value set through TestPasses only sizes the first allocation of
		/// the sample arrays.
		/// </summary>
		private int							testPasses = 10;


		private AutoInspectProgress			progressForm;
		private AutoInspectResults			results;

		public class ProgressEventArgs : EventArgs
		{
			private	DemodChannel	currentChannel;
   			private int				index;		// Index in testChannelPlan.
			private int				totalChannels;	// Total channels in testChannelPlan.

			public ProgressEventArgs()
			{
				currentChannel		= new DemodChannel();
			}
			public ProgressEventArgs(DemodChannel channel, int index, int totalChannels)
			{
				// The event data holds a clone of the channel rather than the caller's channel
				// object.
				this.currentChannel	= (DemodChannel)channel.Clone();
				this.index			= index;
				this.totalChannels	= totalChannels;
			}
			public DemodChannel CurrentChannel
			{
   				get { return currentChannel; }
			}
			public int Index
			{
				get { return index; }
			}
			public int TotalChannels
			{
				get { return totalChannels; }
			}
		}

		public bool Aborted
		{
			get { return aborted; }
			set { aborted = value; }
		}

		public AutoInspectResults Results
		{
			get { return results; }
		}

		public int TimeToSleepAfterTuning
		{
			get { return sleepAfterTuning; }
			set { sleepAfterTuning = value; }
		}

		public int TestPasses
		{
			get { return testPasses; }
			set { testPasses = value; }
		}

		public	delegate void InspectionCompleteHandler(bool successful);
		public	event		  EventHandler InspectionComplete;

		public bool IsAlive
		{
			get
			{
				if(AutoInspectThread == null)
				{
					return false;
				}
				return AutoInspectThread.IsAlive;
			}
		}

		public System.Windows.Forms.Form Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		public AutoInspect(Form owner, IVelnoTraDevice rfmDevice, ChannelPlan channelPlan, 
			Profiles aiThresholds, string profileName, string site)
		{
			this.owner		 = owner;
			this.rfmDevice   = rfmDevice;
			testChannelPlan  = channelPlan;
			thresholds		 = new Profiles(aiThresholds);
			sleepAfterTuning = 1000;
			keepInspecting   = true;
			progressForm	 = new AutoInspectProgress(this.owner);
			results			 = new AutoInspectResults();
			results.ProfileName = profileName;
			results.Site = site;
			// A model not listed here leaves DeviceFamily at whatever AutoInspectResults starts
			// with.
			switch (rfmDevice.DeviceModel)
			{
				case Types.DemodType.DMD500:
				case Types.DemodType.DMD500_V2:
					results.DeviceFamily = Types.DeviceFamily.QAM;
					break;
				case Types.DemodType.DMD1000:
					results.DeviceFamily = Types.DeviceFamily.PSIP_COFDM;
					break;
				case Types.DemodType.DMD2000:
					results.DeviceFamily = Types.DeviceFamily.SU_COFDM;
					break;
				case Types.DemodType.DVB_S500:
					results.DeviceFamily = Types.DeviceFamily.DVB_S500;
					break;
			}
		}

		public AutoInspect()
		{
		
		}

		~AutoInspect()
		{
			Dispose(false);
		}
			
		/// <summary>
		/// Only the first call starts the worker; later calls return true and do nothing.
		/// ShowDialog blocks the caller until the dialog closes, and the worker closes it when its
		/// channel loop ends.
		/// </summary>
		public bool Start()
		{
			if(AutoInspectThread == null)
			{
				AutoInspectThread = new Thread(new ThreadStart(AutoInspectThreadStart));
				AutoInspectThread.SetApartmentState(ApartmentState.STA);
				AutoInspectThread.Start();
				// Subscribed before ShowDialog blocks, so a Cancel click in the dialog reaches
				// progressForm_CancelInspection during the run.
				progressForm.CancelInspection += new EventHandler(progressForm_CancelInspection);
				progressForm.ShowDialog(owner);
			}
				
			return true;
		}

		/// <summary>
		/// Clears the flag, gives the worker one second to reach its next check, then aborts the
		/// thread. Start must have run first, because AutoInspectThread is null until then.
		/// </summary>
		public bool Stop()
		{
			keepInspecting = false;
			Thread.Sleep(1000);
			AutoInspectThread.Abort();
			return true;
		}

		/// <summary>
		/// Unlike Stop, this also sets aborted, so callers can tell a cancelled run from a finished
		/// one through Aborted.
		/// </summary>
		private void progressForm_CancelInspection(object sender, System.EventArgs e)
		{
			keepInspecting = false;
			aborted = true;
		}

		private void AutoInspectThreadStart()
		{
			int		i;
			int		global_index = 0;
			
			// One row per test slot and one column per pass: row j, column i holds test j's
			// reading from pass i.
			double[][] ch_result = new double[MAX_TESTS][];
			for (int j = 0; j < ch_result.Length; j++)
			{
				ch_result[j] = new double[testPasses];
			}

			//Save profile settings as warnings and alarms in case we end up staring at a read-only memory
			//	profile without being able to revert back to the user-defined copy.
			results.UsedProfile = new Profiles(thresholds);
			results.TestDateTime = DateTime.Now;
			results.DeviceName = rfmDevice.DeviceName;
			results.DeviceSerial = rfmDevice.DeviceSerial.ToString(Types.VelnoTraCulture);
			results.DeviceCalDate = rfmDevice.DeviceCalDate.ToString("d",Types.VelnoTraCulture);
			results.ProfileDesc = results.UsedProfile.ProfileDesc;

			foreach (DemodChannel channel in testChannelPlan)
			{
				// A value of -1 means DemodModeManager has no entry for this modulation type, so
				// the channel is skipped with a message and gets no result.
				int modeIndex = DemodModeManager.GetIndex(channel.ModulationType);
				if (modeIndex == -1) 
				{
					MessageBox.Show("AutoInspectThreadStart: modeIndex == -1");
					continue;
				}

				if (channel.ModulationType == Types.ModulationType.COFDM ||
					channel.ModulationType == Types.ModulationType.PAL)
				{
					channelTestResults = new ChannelTestResult(channel as CofdmDemodChannel);
				}
				else
				{
					channelTestResults = new ChannelTestResult(channel);
				}
				if (channel.ModulationType == Types.ModulationType.eQAMAUTO)
				{
					testPasses = 3;
				}
				else
				{
					testPasses = 10;
				}
				// Rows are reallocated only when the pass count changes, for example from a
				// 10-pass channel to a 3-pass eQAMAUTO one; otherwise the arrays are reused.
				if (ch_result[0].Length != testPasses)
				{
					for (int j = 0; j < ch_result.Length; j++)
					{
						ch_result[j] = new double[testPasses];
					}
				}
				// This check comes after the result object is created, so a cancel seen here
				// leaves the current channel out of the results.
				if (keepInspecting == false)
				{
					break;
				}

				progressForm.Channel  = channel.ChannelNumber;
				// For example, the third channel of a 12-channel plan shows "3/12".
				progressForm.Progress = (global_index + 1).ToString() + "/" + testChannelPlan.Count.ToString();

//* Start Test ************************************************************************
				for (i = 0; i < testPasses && keepInspecting; i++)
				{
					if (channel.ModulationType != Types.ModulationType.eQAMAUTO)
					{
						// Retunes only when the tuner is not already on the channel's frequency,
						// so later passes on the same channel measure without retuning.
						if(rfmDevice.TunerFrequencyHz != channel.Frequency)
						{
							// added setting the additional device setting to null
							// when called from ui it is no used
							rfmDevice.TuneChannel((DemodChannel)channel.Clone(),null);
							Thread.Sleep(sleepAfterTuning);
							double lvl = rfmDevice.RfChannelLevel;
							// At or below -20.0 the lock wait is skipped. Otherwise the loop
							// sleeps at most twice: lockTry goes to 1 and then 2 with sleeps, and
							// at 3 the condition fails.
							if (rfmDevice.RfChannelLevel > -20.0) // Check for really low level before checking for lock.
							{
								int lockTry = 0;
								while ((rfmDevice.IsLocked != Types.LockMode.Locked) && (++lockTry < 3))
								{
									Thread.Sleep(sleepAfterTuning);
								}
							}
						}
						// COFDM and PAL use slots 0 level, 1 MER, 2 EVM and 3 margin. Other
						// coherent types use 0 level, 1 pilot level, 2 MER, 3 EVM, 4 margin, 5
						// pre-FEC and 6 post-FEC.
						if (channel.ModulationType == Types.ModulationType.COFDM ||
							channel.ModulationType == Types.ModulationType.PAL)
						{
							if (thresholds.profileAlarms[modeIndex].alarms[0].Enabled == true)
							{
								double levelTemp;

								levelTemp = rfmDevice.RfChannelLevel;
								// When test point mode is enabled, its offset is added to the
								// measured level before storing.
								if (TestPointModeManager.Enabled)
								{
									levelTemp += TestPointModeManager.Offset;
								}
								ch_result[0][i] = levelTemp;
							}
							
							if (thresholds.profileAlarms[modeIndex].alarms[1].Enabled == true)
							{ 
								ch_result[1][i] = rfmDevice.Mer; 
							}
							
							if (thresholds.profileAlarms[modeIndex].alarms[3].Enabled == true)
							{ 
								ch_result[3][i] = rfmDevice.Margin; 
							}
							
							if (thresholds.profileAlarms[modeIndex].alarms[2].Enabled == true)
							{ 
								ch_result[2][i] = rfmDevice.Evm; 
							}
						}
						else
						{
							// MER is read once so it can serve both slot 2 and the gate for the
							// BER measurement below.
							double mer = rfmDevice.Mer;

							if (thresholds.profileAlarms[modeIndex].alarms[0].Enabled == true)
							{
								double levelTemp;

								levelTemp =  rfmDevice.RfChannelLevel;
								if (TestPointModeManager.Enabled)
								{
									levelTemp += TestPointModeManager.Offset;
								}
								ch_result[0][i] = levelTemp;
							}
							
							if (thresholds.profileAlarms[modeIndex].alarms[1].Enabled == true)
							{ 
								ch_result[1][i] = rfmDevice.RfPilotLevel; 
							}
							
							if (thresholds.profileAlarms[modeIndex].alarms[2].Enabled == true)
							{ 
								ch_result[2][i] = mer; 
							}
							
							if (thresholds.profileAlarms[modeIndex].alarms[4].Enabled == true)
							{ 
								ch_result[4][i] = rfmDevice.Margin; 
							}
							
							if (thresholds.profileAlarms[modeIndex].alarms[3].Enabled == true)
							{ 
								ch_result[3][i] = rfmDevice.Evm; 
							}
							
							// The slow BER measurement runs only on pass 0, and only when MER is
							// at least 0.01; if MER is lower, both rates stay at -1. Later passes
							// copy the pass-0 values from slots 5 and 6.
							if (thresholds.profileAlarms[modeIndex].alarms[5].Enabled == true || 
								thresholds.profileAlarms[modeIndex].alarms[6].Enabled == true)
							{
								double[] errorSet = {-1, -1};
								if (mer >= 0.01 && i == 0)
								{
									errorSet = GetPrePostFecBer(rfmDevice);								
								}
								else if (i > 0)
								{
									errorSet[0] = ch_result[5][0];
									errorSet[1] = ch_result[6][0];
								}

								double PreFecRate = errorSet[0];
								double PostFecRate = errorSet[1];
								
								if (thresholds.profileAlarms[modeIndex].alarms[5].Enabled == true)
								{
									ch_result[5][i] = PreFecRate;
								}

								if (thresholds.profileAlarms[modeIndex].alarms[6].Enabled == true)
								{
									ch_result[6][i] = PostFecRate;
								}
							}
						}
					}
					//try nonCoherent
					// Use selected carrier. See RDa11408
					else if (true == thresholds.profileAlarms[modeIndex].alarms[0].Enabled ||
							true == thresholds.profileAlarms[modeIndex].alarms[1].Enabled)
					{
						// eQAMAUTO channels skip TuneChannel and set the tuner frequency directly,
						// waiting one second after each change. Slot 0 takes the narrowband level
						// at the first frequency. Slot 1 takes EVM minus the narrowband level read
						// after retuning relative to the plan's carrier signal.
						rfmDevice.TunerFrequencyHz = channel.Frequency+950000;
						System.Threading.Thread.Sleep(1000);
						if (true == thresholds.profileAlarms[modeIndex].alarms[0].Enabled)
						{
							ch_result[0][i] = rfmDevice.RfNbLevel;
						}

						if (true == thresholds.profileAlarms[modeIndex].alarms[1].Enabled)
						{
							rfmDevice.TunerFrequencyHz = testChannelPlan.CarrierSignal + 2700000;
							System.Threading.Thread.Sleep(1000);
							ch_result[1][i] = rfmDevice.Evm - rfmDevice.RfNbLevel;
						}
					}
				}
//* End Test **************************************************************************

				// Perform averaging.

				// Add the samples.
				for(int j = 0; j < ch_result.Length; ++j)
				{
					for(int k = 1; k < ch_result[j].Length; ++k)
					{
						ch_result[j][0] += ch_result[j][k];
					}
					// Compute the average.
					ch_result[j][0] /= ch_result[j].Length;
				}

				// Disabled slots get no entry. FourWay fails when the average lies strictly
				// between LowFail and UpperFail, for example LowFail 40, UpperFail 45 and an
				// average of 43 fails; eQAMAUTO slot 1 instead fails above LowFail. TwoHigh fails
				// below UpperFail, and TwoLow fails above LowFail.
				for (int ai = 0; ai < MAX_TESTS; ++ai)
				{
					if (thresholds.profileAlarms[modeIndex].alarms[ai].Enabled == true)
					{
						bool testFailed = false;

						if (thresholds.profileAlarms[modeIndex].alarms[ai].Type == Thresholds.eType.FourWay)
						{
							if (channel.ModulationType == Types.ModulationType.eQAMAUTO && ai == 1)
							{
								if (ch_result[ai][0] > thresholds.profileAlarms[modeIndex].alarms[ai].LowFail)
								{
									testFailed = true;
								}
							}
							else
							{
								if (ch_result[ai][0] < thresholds.profileAlarms[modeIndex].alarms[ai].UpperFail &&
									ch_result[ai][0] > thresholds.profileAlarms[modeIndex].alarms[ai].LowFail)
								{
									testFailed = true;
								}
							}
							channelTestResults[ai] = new ChannelTestResult.Test(((Types.TestType)ai), testFailed, ch_result[ai][0]);
						}
						// Changed test to success on "<=" instead of "<" see RDa10925 (Low)
						// and "<" instead of "<=" RDa12725 (High).
						else if (thresholds.profileAlarms[modeIndex].alarms[ai].Type == Thresholds.eType.TwoHigh)
						{
							if (ch_result[ai][0] < thresholds.profileAlarms[modeIndex].alarms[ai].UpperFail)
							{
								testFailed = true;
							}
							channelTestResults[ai] = new ChannelTestResult.Test(((Types.TestType)ai), testFailed, ch_result[ai][0]);
						}
						else if (thresholds.profileAlarms[modeIndex].alarms[ai].Type == Thresholds.eType.TwoLow)
						{
							if (ch_result[ai][0] > thresholds.profileAlarms[modeIndex].alarms[ai].LowFail)
							{
								testFailed = true;
							}
							channelTestResults[ai] = new ChannelTestResult.Test(((Types.TestType)ai), testFailed, ch_result[ai][0]);
						}
					}
					
				}
				// Adds one record per channel that reached this point.
				results.Add(channelTestResults);
				
				++global_index;
			}
			// Closing the dialog lets ShowDialog in Start return. InspectionComplete is raised on
			// the worker thread, so handlers that touch controls must marshal to the UI thread.
			progressForm.Close();
			OnInspectionComplete(this, EventArgs.Empty);
		}

		/// <summary>
		/// Reads the device error counters every 100 ms for 100 reads (10000 / 100), summing the
		/// pre- and post-FEC values with NaN counted as 0. Each total is divided by the last symbol
		/// rate times a fixed factor, then by the elapsed whole seconds, with Tools.NotZero
		/// guarding zero. For example, a run of 10.7 s divides by 10. The absolute values are
		/// returned as { pre, post }.
		/// </summary>
		double[] GetPrePostFecBer(IVelnoTraDevice rfmDevice)
		{
			int	periodOverWhichToAverage = 10000;
			int	sampleCount;
			double preFecAvgPer;
			double postFecAvgPer;
			long lostSync;

			int sampleRate = 100;
			DateTime startTime = DateTime.Now;
			long bitRate = 0;

			double preFecTotal = 0;
			double postFecTotal = 0;
			long lostSyncTotal = 0;

			for (sampleCount = 0; sampleCount < periodOverWhichToAverage; sampleCount += sampleRate)
			{
				rfmDevice.GetErrors(out preFecAvgPer, out postFecAvgPer, out lostSync);
				
				// Keeps only the last read rate; the cast to int truncates the symbol rate.
				bitRate = (int)rfmDevice.SymbolRate;

				if (Double.IsNaN(preFecAvgPer))
				{
					preFecAvgPer = 0;
				}
				
				if (Double.IsNaN(postFecAvgPer))
				{
					postFecAvgPer = 0;
				}
				
				preFecTotal	+= preFecAvgPer;
				postFecTotal+= postFecAvgPer;

				lostSyncTotal += lostSync;
				
				System.Threading.Thread.Sleep(sampleRate);
			}

			DateTime stopTime = DateTime.Now;
			
			TimeSpan duration		= stopTime.Subtract(startTime);
			int		intermediateDuration  = (int)(duration.TotalSeconds);

			if (bitRate == 0)
			{
				// A bit rate of 0 would divide by zero below, so 5381000 stands in, as in
				// VsbQamBerManager.
				bitRate = 5381000;
			}

			double preTotalBits = preFecTotal / (bitRate * 3.98722);
			double postTotalBits = postFecTotal / (bitRate * 3.98722);

			double preFecAvgPerSec	= Math.Abs(preTotalBits /Tools.NotZero(intermediateDuration));
			double postFecAvgPerSec	= Math.Abs(postTotalBits /Tools.NotZero(intermediateDuration));

			return new double[] { preFecAvgPerSec, postFecAvgPerSec };
		}
	
		private void OnInspectionComplete(object sender, EventArgs e)
		{
			// The null check skips raising the event when nothing is subscribed.
			if (InspectionComplete != null)
			{
				InspectionComplete(sender, e);
			}
		}

		public void Dispose() 
		{
			Dispose(true);
			// Finalization is suppressed because the cleanup has already run.
			GC.SuppressFinalize(this);
		}

		// Dispose(bool disposing) executes in two distinct scenarios.
		// If disposing equals true, the method has been called directly
		// or indirectly by a user's code. Managed and unmanaged resources
		// can be disposed.
		// If disposing equals false, the method has been called by the 
		// runtime from inside the finalizer and you should not reference 
		// other objects. Only unmanaged resources can be disposed.
		private void Dispose(bool disposing) 
		{

			// Once disposed is set, any later call does nothing; only component's disposal depends
			// on the disposing argument.
			if (!this.disposed) 
			{

				if (disposing) 
				{
					component.Dispose();
				}
				if(progressForm != null)
				{
					progressForm.Dispose();
				}
				if(results != null)
				{
					results.Dispose();
				}
			}
			disposed = true;
		}

	}


}
