/*
 * COM-visible, IUnknown-based interface that adds band properties to the parameter metadata
 * contract. BandData implements it by casting its shared properties object.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.Astd2DataFiles
{
	using DomainObjects;
	using AstdFilesCommon;

	/// <summary>
	/// Summary description for IBandASTD2Data.
	/// </summary>
	[
	ComVisible(true),
	Guid("4DB0D291-4EEB-44AD-83CC-26E77D9902A9"),
	InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface IBandASTD2Data : IParamASTD2Data
	{
		BandProperties BProperties { get; }
	}
}
