using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of IDataRecord.
	/// </summary>
	[Guid("729E1984-81BF-45e6-9931-54B14B8E42F0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IDataRecord
	{
		DateTime RecordTime {get; set;}
		/// <summary>
		/// The index is zero-based; the value, its validity and its region are three parallel
		/// per-index entries.
		/// </summary>
		ushort GetValue(uint index);
		void SetValue(uint index, ushort Value);

		ValidityDataTypes GetValueValidity(uint index);
		void SetValueValidity(uint index, ValidityDataTypes validity);

		byte GetValueRegion(uint index);
		void SetValueRegion(uint index, byte region);
	}
}
