/*
 * COM-visible interface for IRelBandASTD2Data bands, adding its own properties, a tacho channel
 * number, a tacho parameter tag and a phase tag. RelBandData throws from the channel setter.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.Astd2DataFiles
{
	using DomainObjects;
	using AstdFilesCommon;

	/// <summary>
	/// Summary description for IRelBandASTD2Data.
	/// </summary>
	[
	ComVisible(true),
	Guid("E5BC10A6-021C-4AA9-9FC8-D30614D20CAA"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface IRelBandASTD2Data : IBandASTD2Data
	{
		RelBandProperties RBProperties { get; }
		int TachoChannelNumber { get; set; }
		Tag TahcoParameterTag { get; }
		Tag PhaseTag { get; }
	}
}
