using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
	{
	/// <summary>
	/// Description of IParameterChannelData.
	/// </summary>
	[Guid("CC5F967B-46D2-4FBC-9D76-6F51E075E035")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IParameterChannelData
		{
		short ChannelNumber {get; set;}
		DateTime MeasurementTime {get; set;}
		ParameterProperties Properties {get; set;}
		/// <summary>
		/// IsFloatValue selects which of FloatValue and IntValue holds the reading; MinInt and
		/// MaxInt apply to the integer form.
		/// </summary>
		float FloatValue {get; set;}
		ushort IntValue { get; set;}
		ushort MinInt {get; set;}
		ushort MaxInt {get; set;}
		bool IsFloatValue {get; set;}
		ValidityDataTypes Validity {get; set;}
		}
	}
