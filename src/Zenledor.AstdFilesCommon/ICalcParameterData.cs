using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of ICalcParameterData.
	/// </summary>
	[Guid("087948CE-2BE0-4E7E-B977-A95F75F2E17B")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ICalcParameterData
	{
		DateTime MeasurementTime {get;set;}
		ParameterProperties Properties {get;set;}
		float Value {get;set;}
		/// <summary>
		/// Validity applies to Value; the same pattern is used as in IBandData.
		/// </summary>
		ValidityDataTypes Validity {get;set;}
	}
}
