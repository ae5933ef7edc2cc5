using System;

namespace Solvelix.Exceptions
{
	/// <summary>
	/// Thrown when an array is too small for the requested operation.
	/// </summary>
	[Serializable]
	public class ArrayTooSmallException: Exception
	{
		public ArrayTooSmallException() : base()
		{
		}

		public ArrayTooSmallException(string message) : base(message)
		{
		}

		public ArrayTooSmallException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Required for a serializable exception, so an instance can be rebuilt from its serialized
		/// data.
		/// </summary>
		protected ArrayTooSmallException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context ) : base( info, context )
		{
		}
	}
}
