using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Description of IRelativeBandData.
	/// </summary>
	[Guid("8B987B76-9F59-42ED-9170-C0DA45119EBF")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IRelativeBandData : IBandData
	{
		ushort TachoChannelNumber {get; set;}
		RelBandProperties RelProperties {get; set;}
		/// <summary>
		/// Null until CreatePhase has been called, which is the only way this interface sets it.
		/// </summary>
		ICalcParameterData Phase {get;}
		ICalcParameterData CreatePhase();
	}
}
