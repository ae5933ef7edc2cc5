using System;
using System.Xml.Serialization;
using System.Windows.Forms;


namespace Solvelix.Products.VelnoTra.Settings
{
	/// <summary>
	/// An abstract serializable object representing the additional device settings that
	/// are required by a specific device
	/// </summary>
	[ Serializable() ]
		[ XmlInclude( typeof( Board1077AdditionalDeviceSettings ) ) ]
		public abstract class AdditionalDeviceSettings : ICloneable
	{
		#region ICloneable Members

		/// <summary>
		/// The base clone always returns null. The Board1077 version overrides this one, so a
		/// call made through an AdditionalDeviceSettings reference returns its copy.
		/// </summary>
		public virtual object Clone()
		{
			return null;
		}

		#endregion

		protected AdditionalDeviceSettings()
		{
		}
	}

	/// <summary>
	/// An AdditionalDeviceSettings class type containing all of the required settings for
	/// the 1077 and the 1078 (The 1078 is a 1077 with MPEG functionality).  This would
	/// be the specific type for such devices to use to identify these settings.
	/// </summary>
	[ Serializable() ]
		public class Board1077AdditionalDeviceSettings : AdditionalDeviceSettings
	{
		private Types.Hierarchy								hierarchy;
		private Types.Coderate								codeRate;
		private Types.Constellation							constellation;
		private Types.Guard									guardInterval;
		private Types.Fft									fft;
		private Types.Mirror								mirror;

		public Types.Hierarchy Hierarchy
		{
			get { return hierarchy; }
			set { hierarchy = value; }
		}

		public Types.Coderate CodeRate
		{
			get { return codeRate; }
			set { codeRate = value; }
		}

		public Types.Constellation Constellation
		{
			get { return constellation; }
			set { constellation = value; }
		}

		public Types.Guard GuardInterval
		{
			get { return guardInterval; }
			set { guardInterval = value; }
		}

		public Types.Fft Fft
		{
			get { return fft; }
			set { fft = value; }
		}

		public Types.Mirror Mirror
		{
			get { return mirror; }
			set { mirror = value; }
		}

		public Board1077AdditionalDeviceSettings()
		{
		}

		public Board1077AdditionalDeviceSettings(
			Types.Hierarchy hierarchy, 
			Types.Coderate codeRate,
			Types.Constellation constellation,
			Types.Guard guardInterval,
			Types.Fft fft,
			Types.Mirror mirror )
		{
			this.hierarchy = hierarchy;
			this.codeRate = codeRate;
			this.constellation = constellation;
			this.guardInterval = guardInterval;
			this.fft = fft;
			this.mirror = mirror;
		}

		#region ICloneable Members

		/// <summary>
		/// Overrides the base Clone, so it runs whether called through a base, interface or
		/// Board1077AdditionalDeviceSettings reference.
		/// </summary>
		public override object Clone()
		{
			return new Board1077AdditionalDeviceSettings(
				hierarchy, 
				codeRate,
				constellation,
				guardInterval,
				fft,
				mirror );
		}

		#endregion
	}
}
