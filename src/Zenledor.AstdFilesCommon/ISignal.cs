using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of ISignal.
	/// </summary>
	[Guid("9041F802-8C11-4edc-A790-DE3AC45ABDA0")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ISignal
	{
		SignalTypes SignalType {get; set;}
		IBandData[] Bands {get;}
		ICalcParameterData[] CalcParameters {get;}

		/// <summary>
		/// Looks up a parameter by value type; CreateCalcParameter adds one for a type.
		/// </summary>
		ICalcParameterData GetCalcParameter(ValueTypes valueType);
		ICalcParameterData CreateCalcParameter(ValueTypes valueType);
		IBandData CreateNewBand();
		IRelativeBandData CreateNewRelativeBand();
		IRemainderBandData CreateNewRemainderBand();
	}
}
