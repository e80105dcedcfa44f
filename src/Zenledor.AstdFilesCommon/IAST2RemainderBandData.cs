using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// ASTD2 remainder BandData
	/// </summary>
	[Guid("059F6B1E-DE1A-4c46-905E-BE250F2233E8")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IAST2RemainderBandData : IBandData
	{
		IBandData[] Bands
		{get;}
		/// <summary>
		/// Links to an existing band rather than copying it, so later changes to that band are seen
		/// through Bands.
		/// </summary>
		void AddReferenceToBand(IBandData band);

	}
}
