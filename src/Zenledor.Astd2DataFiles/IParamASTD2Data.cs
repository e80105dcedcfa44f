/*
 * COM-visible interface for one parameter's metadata as read from the file: its tag, ranges,
 * point, channel and region properties, and display names. In ParamData, the OrderNumber,
 * TrendType and SignalType setters throw, while the three name properties can be written.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.Astd2DataFiles
{
	using DomainObjects;
	using AstdFilesCommon;

	/// <summary>
	/// Summary description for IParamASTD2Data.
	/// </summary>
	[
	ComVisible(true),
	Guid("6866765E-B8C1-41AC-9C77-EC51AAEAAAFF"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface IParamASTD2Data
	{
		Tag ParamTag { get; }

		int OrderNumber { get; }
		int TrendType { get; set; }

		// Ages
		IIntAges IAges { get; }
		IFloatAges FAges { get; }

		MachinePoint MPProperties { get; }
		ModelPointProperties ModProperties { get; }
		ChannelProperties ChProperties { get; }
		SignalTypes SignalType { get; set; }
		ParameterProperties PProperties { get; }
		ParamRegionProperties PRegion { get; }
		string UnitTypeName { get; set; }
		string ValueTypeName { get; set; }
		string DirectionName { get; set; }
	}
}
