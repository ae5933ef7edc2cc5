using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// A MarshableByRefObject that is provided to caclulate the appropriate frequency
	/// to use to tune into frequencies for a given Channel Plan passed.
	/// </summary>
	public class CalculateFrequency : MarshalByRefObject
	{
		public DemodChannel Calculate( 
			string defaultDir, string channelPlanName, string channel )
		{
			ChannelPlan chPlan = new ChannelPlan();
			chPlan.DefaultDir = defaultDir;
			// An empty plan name skips loading and returns a blank channel.
			if (channelPlanName != "")
			{
				chPlan.DeSerializeDefaultPlan(channelPlanName);
				foreach (DemodChannel ch in chPlan)
				{
					// Exact, case-sensitive string match. The first matching channel in plan order
					// is returned.
					if (ch.ChannelNumber == channel)
						return ch;
				}
			}
			// When no channel matches, a new default channel is returned with channel number "0",
			// instead of null.
			return new DemodChannel();
		}
	}
}
