using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using Solvelix.BoardsAndChips.RFXDevice;
using Solvelix.Products.VelnoTra.Settings;
using static Solvelix.Products.VelnoTra.Settings.Types;
using System.Runtime.Remoting;


namespace Solvelix.Products.VelnoTra
{
	public sealed class ChannelDetect : IDisposable
	{
		/// <summary>
		/// All delays are in milliseconds.
		/// </summary>
		private const int SLEEP_AFTER_TUNING = 500;
		private const int SLEEP_AFTER_CHANGING_MOD_TYPE = 500;
		private const int SLEEP_BETWEEN_LOCK_CHECKS = 500;
		private const int MAX_LOCKED_CHECK = 5;

		private double minLevel = -20;
		private Thread workerThread;
		private ChannelDetectForm progressForm;
		private bool inspectionComplete = false;
		private ChannelPlan plan;
		private IVelnoTraDevice rfxDevice;
		Hashtable m_modulationTypes;

		public double MinLevel
		{
			set{minLevel = value;}
			get{return minLevel;}
		}

		public ChannelPlan Plan
		{
			set{plan = value;}
			get{return plan;}
		}

		public IVelnoTraDevice Device
		{
			set{rfxDevice = value;}
			get{return rfxDevice;}
		}
		public Hashtable ModulationTypes
		{
			get { return m_modulationTypes; }
		}

		public void SetModulationTypes( Hashtable modulationTypes )
		{
			m_modulationTypes = modulationTypes;
		}

		public ChannelDetect()
		{
		}

		public void BeginDetection()
		{
			progressForm = new ChannelDetectForm();

			workerThread = new Thread(new ThreadStart(DetectionThreadStart));
			workerThread.Name = "ChannelDetect - DetectionThreadStart";
			progressForm.CancelDetection += new EventHandler(progressForm_CancelDetection);
			workerThread.Start();
	
			// ShowDialog blocks the caller until the worker thread closes the form.
			progressForm.ShowDialog();
		}

		private void DetectionThreadStart()
		{
			// Regardless of what we need to check for, we'll get started with the current Channel in the plan
			int currentChannelNumber = -1;
			// The flag is reset so a cancel from an earlier run does not end this scan at once.
			this.inspectionComplete = false;
			bool remove;

			// I'm gonna keep a list of channels that should be removed. I'll do the removal after it's all done
			// That way when scanning channels, I won't have to worry about channels shifting around.
			List<int> removeChannels = new List<int>();

			// After a RemotingException this loop starts again from channel 0. removeChannels is
			// not cleared, so indices recorded before the exception stay in the list.
			while (!this.inspectionComplete)
			{
				try
				{
					// begin by going through each of the CURRENT listed channels
					for (int idx = 0; idx < this.plan.Count; idx++)
					{
						currentChannelNumber = idx;
						DemodChannel channel = plan[idx];
						// InspectChannel returns false only when a device call throws, and then
						// the same channel is retried every 5 seconds until it succeeds or the user
						// cancels. The remove flag is valid only after a true return.
						while (!InspectChannel(ref channel, out remove) && !this.inspectionComplete) // while tuning not successful
						{
							// RemotingException - means the RFX went to sleep
							// let's just sleep this thread for a little bit to see if the RFX wakes back up?
							Thread.Sleep(5000);
						}
						if (remove)
						{
							removeChannels.Add(idx);
						}
						if (this.inspectionComplete)
						{
							break;
						}
					}
					this.inspectionComplete = true;
				}
				catch (RemotingException)
				{
					// RemotingException - means the RFX went to sleep
					// let's just sleep this thread for a little bit to see if the RFX wakes back up?
					Thread.Sleep(5000);
				}
			}

			// anything we haven't "scanned" / looked at yet, just need to be removed.
			if (this.plan.Count > currentChannelNumber)
			{
				// currentChannelNumber is the last index that was inspected. After a cancel, every
				// later index is marked for removal. For example, with 10 channels and a cancel
				// during index 3, indices 4 through 9 are added. They are appended after the
				// scanned indices, which keeps the list in ascending order.
				for (int idx = currentChannelNumber + 1; idx < this.plan.Count; idx++)
				{
					removeChannels.Add(idx);
				}
			}

			// Here's where we actually remove them...
			for (int idx = 0; idx < removeChannels.Count; idx++)
			{
				// the indexes stored in 'removeChannels' reflect what 'currentChannelNumber' was
				// Therefore, I have to subtract what number was this time thru the loop
				// because each iteration the numbers moved.
				this.plan.RemoveAt(removeChannels[idx] - idx);
			}

			// Closing the form ends the ShowDialog call in BeginDetection.
			this.progressForm.Close();
		}

		/// <summary>
		/// Types are counted in a first pass and filled in a second, in the fixed priority order
		/// used by the generic search. The result is null when nothing is selected. The types are
		/// those ChannelDetectDialog offers, under the names it stores its check boxes by.
		/// </summary>
		private ModulationType[] TypesToCheckFor()
		{
			ModulationType[] ret = null;
			
			int count = 0;

			if( ShouldCheckModulationType( ModulationType.VSB8 ) )
				count++;
			if( ShouldCheckModulationType( ModulationType.QAM64B ) )
				count++;
			if( ShouldCheckModulationType( ModulationType.QAM256B ) )
				count++;

			if( ShouldCheckModulationType( ModulationType.NTSC ) )
				count++;

			if( ShouldCheckModulationType( ModulationType.COFDM ))
				count++;
			if( ShouldCheckModulationType( ModulationType.PAL ) )
				count++;
			if( ShouldCheckModulationType( ModulationType.QAM16A ) )
				count++;

			if( ShouldCheckModulationType( ModulationType.QAM32A ) )
				count++;
			if( ShouldCheckModulationType( ModulationType.QAM64A ) )
				count++;
			if( ShouldCheckModulationType( ModulationType.QAM128A ) )
				count++;
			if( ShouldCheckModulationType( ModulationType.QAM256A ) )
				count++;
			if( ShouldCheckModulationType( ModulationType.QAM64C ) )
				count++;
			if( ShouldCheckModulationType( ModulationType.QAM256C ) )
				count++;

			if( count > 0 )
			{
				ret = new ModulationType[ count ];

				count = 0;

				if( ShouldCheckModulationType( ModulationType.VSB8 ) )
					ret[ count++ ] = ModulationType.VSB8;
				if( ShouldCheckModulationType( ModulationType.QAM64B ) )
					ret[ count++ ] = ModulationType.QAM64B;
				if( ShouldCheckModulationType( ModulationType.QAM256B ) )
					ret[ count++ ] = ModulationType.QAM256B;

				if( ShouldCheckModulationType( ModulationType.NTSC ) )
					ret[ count++ ] = ModulationType.NTSC;

				if( ShouldCheckModulationType( ModulationType.COFDM ))
					ret[ count++ ] = ModulationType.COFDM;
				if( ShouldCheckModulationType( ModulationType.PAL ) )
					ret[ count++ ] = ModulationType.PAL;
				if( ShouldCheckModulationType( ModulationType.QAM16A ) )
					ret[ count++ ] = ModulationType.QAM16A;

				if( ShouldCheckModulationType( ModulationType.QAM32A ) )
					ret[ count++ ] = ModulationType.QAM32A;
				if( ShouldCheckModulationType( ModulationType.QAM64A ) )
					ret[ count++ ] = ModulationType.QAM64A;
				if( ShouldCheckModulationType( ModulationType.QAM128A ) )
					ret[ count++ ] = ModulationType.QAM128A;
				if( ShouldCheckModulationType( ModulationType.QAM256A ) )
					ret[ count++ ] = ModulationType.QAM256A;
				if( ShouldCheckModulationType( ModulationType.QAM64C ) )
					ret[ count++ ] = ModulationType.QAM64C;
				if( ShouldCheckModulationType( ModulationType.QAM256C ) )
					ret[ count++ ] = ModulationType.QAM256C;
			}

			return ret;
		}

		/// <summary>
		/// A missing key counts as not selected. A stored value that is not a bool makes the cast
		/// throw.
		/// </summary>
		private bool ShouldCheckModulationType(ModulationType type)
		{
			bool bShouldCheck = false;
			object val = m_modulationTypes[type.ToString()];
			if( null != val )
				bShouldCheck = (bool)val;
			else
				bShouldCheck = false;

			return bShouldCheck;
		}

		private bool InspectChannel( ModulationType modType, ref DemodChannel currentChannel, out bool shouldAdd )
		{
			currentChannel.ModulationType = modType;

			// need to figure out the channel bandwdith based on it's modulation type.
			// The annex-A (DVB-C) QAM types get a bandwidth of 8. Every other type,
			// including the annex-B and -C QAM types, 8VSB and the analog types, gets 6.
			currentChannel.ChannelBandwidth = DemodModeManager.IsQamA(currentChannel.ModulationType) ? (byte)8 : (byte)6;

			// see if the channel is locked.
			if( CheckLock( currentChannel ) )
			{
				shouldAdd = true;
				return true;
			}
			else
			{
				shouldAdd = false;
				return false;
			}
		}

		private bool InspectChannel(ref DemodChannel currentChannel, out bool shouldRemove)
		{
			shouldRemove = false;
			bool added = false;

			ModulationType[] TypesToCheck = TypesToCheckFor();

			try
			{
				// show what channel we're checking.
				progressForm.Channel = currentChannel.ChannelNumber;

				// do the actual tune.
				rfxDevice.TunerFrequencyHz = currentChannel.Frequency;

				// and let there be a tiny bit of time for it to tune all the way.
				Thread.Sleep(SLEEP_AFTER_TUNING);

				// add a description of what we're about to try.
				progressForm.TestResult = "Attempting Lock: ";

				// initialize that we don't have a lock.
				added = false;

				double level = rfxDevice.RfChannelLevel;

				// The test-point offset is applied before the threshold comparison. A channel
				// exactly at minLevel (default -20) counts as above the threshold.
				if (TestPointModeManager.Enabled)
				{
					level += TestPointModeManager.Offset;
				}

				// only bother running the check if the level is above the minimum level threshold
				if (level >= minLevel)
				{
					// NTSC Check
					if (ShouldCheckModulationType(ModulationType.NTSC))
					{
						bool inspectedNTSC = this.InspectNtscPriority(ref currentChannel, out added);
						if (inspectedNTSC)
						{
							// The NTSC priority search can lock on a type the user did not select.
							// Such a channel is removed rather than added.
							if (!(ShouldCheckModulationType(currentChannel.ModulationType)))
							{
								shouldRemove = true;
								added = false;
							}
						}
						else
						{
							shouldRemove = true;
						}
					}
					else if (ShouldCheckModulationType(ModulationType.VSB16))
					{
						// 8VSB is always tried before 16VSB, even when 8VSB is not selected. The
						// check below removes a channel that locked on an unselected type.
						if (InspectChannel(ModulationType.VSB8, ref currentChannel, out added)
							|| InspectChannel(ModulationType.VSB16, ref currentChannel, out added))
						{
							if (!(ShouldCheckModulationType(currentChannel.ModulationType)))
							{
								shouldRemove = true;
								added = false;
							}
						}
						else
						{
							shouldRemove = true;
						}
					}
					else if (TypesToCheck != null && TypesToCheck.Length > 0)
					{
						foreach (ModulationType modType in TypesToCheck)
						{
							if (InspectChannel(modType, ref currentChannel, out added))
								break;
						}

						if (!added)
						{
							shouldRemove = true;
						}
					}
					else
					{
						// When no types are selected, TypesToCheckFor returns null and only
						// NTSCTVJ is tried.
						if (!InspectChannel(ModulationType.NTSCTVJ, ref currentChannel, out added))
							shouldRemove = true;
					}

					// report what we did to the user.
					if (added)
					{
						progressForm.TestResult = "Added as " + Tools.GetEnumDescription(currentChannel.ModulationType);
						// A successful add overrides any removal set above.
						shouldRemove = false;
					}
					else
					{
						progressForm.TestResult = "No Lock";
					}

					// clear the lastLock status label so it's not confusing...
					progressForm.LockType = "";
				}
				else
				{
					// below threshold... remove!
					progressForm.TestResult = "Below Threshold";
					shouldRemove = true;
				}
			}
			catch (Exception)
			{
				return false;
			}

			// end of try-block && it all worked.
			return true;
		}

		private bool InspectNtscPriority(ref DemodChannel currentChannel, out bool shouldAdd)
		{
			// These flags record which of the three types were tried in the first pass. The second
			// pass then tries only the unselected ones, so no type is tried twice.
			bool triedTvj = false;
			bool triedTvm = false;
			bool triedTvUsa = false;

			if (ShouldCheckModulationType(ModulationType.NTSCTVJ))
			{
				triedTvj = true;
				if (InspectChannel(ModulationType.NTSCTVJ, ref currentChannel, out shouldAdd))
					return true;
			}

			if (ShouldCheckModulationType(ModulationType.NTSCTVM))
			{
				triedTvm = true;
				if (InspectChannel(ModulationType.NTSCTVM, ref currentChannel, out shouldAdd))
					return true;
			}

			if (ShouldCheckModulationType(ModulationType.NTSCTVUSA))
			{
				triedTvUsa = true;
				if (InspectChannel(ModulationType.NTSCTVUSA, ref currentChannel, out shouldAdd))
					return true;
			}

			if (!triedTvj && InspectChannel(ModulationType.NTSCTVJ, ref currentChannel, out shouldAdd))
				return true;
			if (!triedTvm && InspectChannel(ModulationType.NTSCTVM, ref currentChannel, out shouldAdd))
				return true;
			if (!triedTvUsa && InspectChannel(ModulationType.NTSCTVUSA, ref currentChannel, out shouldAdd))
				return true;

			// nothing?! fall back to plain NTSC.
			return InspectChannel(ModulationType.NTSC, ref currentChannel, out shouldAdd);
		}

		private bool CheckLock(DemodChannel channel)
		{
			bool locked = false;
			int attempts = 0;

			// set the lock type text
			progressForm.LockType = Tools.GetEnumDescription(channel.ModulationType);

			// obviously analog always locks...
			if (channel.ModulationType == ModulationType.NTSC)
				return true;

			// tune to the channel.
			rfxDevice.TuneChannel(channel, null);

			// wait for the lock a certain number of times before giving up.
			while (locked == false && MAX_LOCKED_CHECK > attempts)
			{
				// wait for the receiver to indicate it's got a lock.
				Thread.Sleep(SLEEP_BETWEEN_LOCK_CHECKS);

				// see if we got a lock yet.
				if (rfxDevice.IsLocked == LockMode.Locked)
					locked = true;

				attempts++;
			}

			// tell the caller what the result is
			return locked;
		}

		private void progressForm_CancelDetection(object sender, EventArgs e)
		{
			// The first cancel only sets the flag, and the worker stops after the current channel
			// finishes. A cancel after completion closes the form and aborts the worker.
			if (!inspectionComplete)
			{
				// we have to close on our own thread.
				inspectionComplete = true;
				progressForm.Message = "Detection Aborted." + "\n" +
									   "Please stand by while current channel is finished being checked";
			}
			else
			{
				// just kill the thread...

				// we've actually wrap up early!!!
				progressForm.Close();
				if (null != workerThread)
					workerThread.Abort();
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Only the form is disposed here. The worker thread is not stopped.
		/// </summary>
		public void Dispose()
		{
			if (null != progressForm)
			{
				progressForm.Dispose();
			}
			// Take yourself off the Finalization queue 
			// to prevent finalization code for this object
			// from executing a second time.
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
