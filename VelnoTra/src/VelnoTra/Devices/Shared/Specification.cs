using System;

namespace VelnoTra.Devices.Shared
{
	/// <summary>
	/// Inclusive tolerance range. Nothing enforces Minimum &lt;= Maximum.
	/// </summary>
	public class Specification<T> where T : struct, IComparable
	{
		#region Public Properties

		/// <summary>
		/// Gets or sets the maximum.
		/// </summary>
		/// <value>The maximum.</value>
		public T Maximum
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the minimum.
		/// </summary>
		/// <value>The minimum.</value>
		public T Minimum
		{
			get;
			set;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Determines whether the error is within the specification.
		/// </summary>
		/// <param name="error">The error.</param>
		/// <returns>true if <paramref name="error"/> is between <see cref="Minimum"/> and <see cref="Maximum"/>, otherwise <value>false</value>.</returns>
		public bool InSpecification(T error)
		{
			// Both ends inclusive. Example: 1 to 3 accepts 1 and 3 and rejects 4.
			return Minimum.CompareTo(error) <= 0 && error.CompareTo(Maximum) <= 0;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return string.Format("{0} to {1}", Minimum, Maximum);
		}

		#endregion
	}

	public static class SpecificationOverloads
	{
		#region Double

		/// <summary>
		/// Adds the specified specification.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="other">The specification.</param>
		/// <returns>The combined specification.</returns>
		public static Specification<double> Add(this Specification<double> me, Specification<double> other)
		{
			// Adds bound to bound. Example: (-1 to 2) + (0 to 3) gives -1 to 5.
			return new Specification<double> { Minimum = me.Minimum + other.Minimum, Maximum = me.Maximum + other.Maximum };
		}

		/// <summary>
		/// Multiplies this specification by the specified multiplier.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="multiplier">The multiplier.</param>
		/// <returns>The scaled specification.</returns>
		public static Specification<double> Multiply(this Specification<double> me, double multiplier)
		{
			// Scales both bounds as they stand. A negative multiplier swaps their order, so min
			// ends up above max.
			return new Specification<double> { Minimum = me.Minimum * multiplier, Maximum = me.Maximum * multiplier };
		}

		#endregion

		#region Float

		/// <summary>
		/// Adds the specified specification.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="other">The specification.</param>
		/// <returns>The combined specification.</returns>
		public static Specification<float> Add(this Specification<float> me, Specification<float> other)
		{
			return new Specification<float> { Minimum = me.Minimum + other.Minimum, Maximum = me.Maximum + other.Maximum };
		}

		/// <summary>
		/// Multiplies this specification by the specified multiplier.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="multiplier">The multiplier.</param>
		/// <returns>The scaled specification.</returns>
		public static Specification<float> Multiply(this Specification<float> me, float multiplier)
		{
			return new Specification<float> { Minimum = me.Minimum * multiplier, Maximum = me.Maximum * multiplier };
		}

		#endregion

		#region Int

		/// <summary>
		/// Adds the specified specification.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="other">The specification.</param>
		/// <returns>The combined specification.</returns>
		public static Specification<int> Add(this Specification<int> me, Specification<int> other)
		{
			return new Specification<int> { Minimum = me.Minimum + other.Minimum, Maximum = me.Maximum + other.Maximum };
		}

		/// <summary>
		/// Multiplies this specification by the specified multiplier.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="multiplier">The multiplier.</param>
		/// <returns>The scaled specification.</returns>
		public static Specification<int> Multiply(this Specification<int> me, int multiplier)
		{
			// int arithmetic is unchecked by default, so overflow wraps without an error.
			return new Specification<int> { Minimum = me.Minimum * multiplier, Maximum = me.Maximum * multiplier };
		}

		#endregion

		#region short

		/// <summary>
		/// Adds the specified specification.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="other">The specification.</param>
		/// <returns>The combined specification.</returns>
		public static Specification<short> Add(this Specification<short> me, Specification<short> other)
		{
			// short + short widens to int, and Convert.ToInt16 throws OverflowException when the
			// sum is outside the short range, instead of wrapping.
			return new Specification<short> { Minimum = Convert.ToInt16(me.Minimum + other.Minimum), Maximum = Convert.ToInt16(me.Maximum + other.Maximum) };
		}

		/// <summary>
		/// Multiplies this specification by the specified multiplier.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="multiplier">The multiplier.</param>
		/// <returns>The scaled specification.</returns>
		public static Specification<short> Multiply(this Specification<short> me, short multiplier)
		{
			// Same as Add: a product outside the short range throws instead of wrapping.
			return new Specification<short> { Minimum = Convert.ToInt16(me.Minimum * multiplier), Maximum = Convert.ToInt16(me.Maximum * multiplier) };
		}

		#endregion

		#region Long

		/// <summary>
		/// Adds the specified specification.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="other">The specification.</param>
		/// <returns>The combined specification.</returns>
		public static Specification<long> Add(this Specification<long> me, Specification<long> other)
		{
			return new Specification<long> { Minimum = me.Minimum + other.Minimum, Maximum = me.Maximum + other.Maximum };
		}
		/// <summary>
		/// Multiplies this specification by the specified multiplier.
		/// </summary>
		/// <param name="me">Me.</param>
		/// <param name="multiplier">The multiplier.</param>
		/// <returns>The scaled specification.</returns>
		public static Specification<long> Multiply(this Specification<long> me, long multiplier)
		{
			// long products can wrap silently when overflow checking is off.
			return new Specification<long> { Minimum = me.Minimum * multiplier, Maximum = me.Maximum * multiplier };
		}

		#endregion
	}
}
