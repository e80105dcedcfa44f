using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of ITndValues.
	/// </summary>
	[Guid("7A857DCB-275B-4157-BF13-4149A0BCB57E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ITndValues
	{
		/// <summary>
		/// Choose word or float storage with the matching Create call; the Get and Set methods for
		/// the other kind do not apply.
		/// </summary>
		void CreateWordValues(uint size);
		void CreateFloatValues(uint size);
		uint ValuesCount {get;}
		/// <summary>
		/// The index runs from 0 to ValuesCount minus 1; time and validity are stored for each
		/// value.
		/// </summary>
		DateTime GetValueTime(uint index);
		void SetValueTime(uint index, DateTime time);

		ValidityDataTypes GetValueValidity(uint index);
		void SetValueValidity(uint index, ValidityDataTypes validity);

		ushort GetWordValue(uint index);
		void SetWordValue(uint index, ushort Value);
		float GetFloatValue(uint index);
		void SetFloatValue(uint index, float Value);
	}
}
