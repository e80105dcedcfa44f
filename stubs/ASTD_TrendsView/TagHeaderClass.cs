// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
using System;

namespace ASTD_TrendsView
{
	/// <summary>
	/// Keeps the header set on it, as a copy: Data hands out and takes in copies, name arrays
	/// included, as the structure crossing to the native view would be. Until Data is set it is
	/// a zeroed header with its name arrays at their full length.
	/// </summary>
	public class TagHeaderClass : TagHeader
	{
		private tTagHeader m_Data = Empty();

		public tTagHeader Data
		{
			get { return Copy(m_Data); }
			set { m_Data = Copy(value); }
		}

		/// <summary>
		/// A zeroed header with name arrays of the native lengths (255 and 32).
		/// </summary>
		public static tTagHeader Empty()
		{
			tTagHeader header = new tTagHeader();
			header.fTagName = new ushort[255];
			header.fUnitName = new ushort[32];
			return header;
		}

		/// <summary>
		/// A copy that shares no array with the original.
		/// </summary>
		public static tTagHeader Copy(tTagHeader header)
		{
			header.fTagName = CopyText(header.fTagName);
			header.fUnitName = CopyText(header.fUnitName);
			return header;
		}

		internal static ushort[] CopyText(ushort[] text)
		{
			return text == null ? null : (ushort[])text.Clone();
		}
	}
}
