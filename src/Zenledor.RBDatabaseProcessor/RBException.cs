using System;

namespace Zenledor.RBDatabaseProcessor
{
	/// <summary>
	/// Error of the rolling bearing catalogue: callers catch this one type for every failure of the
	/// catalogue, with the cause kept as the inner exception.
	/// </summary>
	public class RBException : Exception
	{
		public RBException(string message)
			: base(message)
		{
		}

		public RBException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		/// <summary>
		/// Wraps an error with its own message.
		/// </summary>
		public RBException(Exception innerException)
			: base(innerException.Message, innerException)
		{
		}
	}
}
