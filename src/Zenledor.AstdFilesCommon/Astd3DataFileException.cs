using System;
using System.Runtime.Serialization;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Serializable, with the protected constructor, so the exception can cross AppDomain
	/// boundaries.
	/// </summary>
	[Serializable]
	public class Astd3DataFileException : Exception
	{
		#region Construction
		public Astd3DataFileException(string sMessage) : base(sMessage)
		{
		}

		public Astd3DataFileException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected Astd3DataFileException(
			SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
