using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of IParameterChannelsData.
	/// </summary>
	[Guid("31C85851-40B9-4607-B34F-AA3A6AC7754F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IParameterChannelsData
	{
		short ChannelNumber {get; set;}
		DateTime MeasurementTime {get; set;}
		ParameterProperties Properties {get; set;}
		float FloatValue {get; set;}
		/// <summary>
		/// Unlike IParameterChannelData, the integer fields here are signed 16-bit values.
		/// </summary>
		short IntValue {get; set;}
		short MinInt {get; set;}
		short MaxInt {get; set;}
		bool IsFloatValue {get; set;}
		int Entrys {get; set;}

		/// <summary>
		/// The indexer returns entries of the same interface type, one for each of Entrys.
		/// </summary>
		IParameterChannelsData this[int index]
		{
			get;
			set;
		}
	}
}
