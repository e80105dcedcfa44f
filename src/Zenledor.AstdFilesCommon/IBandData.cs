using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of IBandData.
	/// </summary>
	[Guid("7BE01DF2-A53F-4E6F-A52B-50245D6AB5D4")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IBandData
	{
		DateTime MeasurementTime {get; set;}
		BandProperties Properties {get; set;}
		/// <summary>
		/// Validity says whether Value can be used; a consumer should check it before reading
		/// Value.
		/// </summary>
		float Value {get; set;}

		ValidityDataTypes Validity {get; set;}
	}
}
