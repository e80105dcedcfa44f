/*
 * COM-visible band interface that adds BandTags, an array of tags. RemainBandData implements it,
 * starting the array empty rather than null.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.Astd2DataFiles
{
	using DomainObjects;
	using AstdFilesCommon;

	/// <summary>
	/// Summary description for IRemainBandASTD2Data.
	/// </summary>
	[
	ComVisible(true),
	Guid("6C99EA16-0168-4806-9A58-0EFDF53AB2D3"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface IRemainBandASTD2Data : IBandASTD2Data
	{
		Tag[] BandTags { get; }
	}
}
