using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	#region IInspectionVibroPointData

	/// <summary>
	/// A vibration point of a machine in an ASTD-2 inspection, with its vibration channels.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IInspectionVibroPointData
	{
		MachinePoint			MachinePoint			{get;}
		ModelPointProperties	ModelPointProperties	{get;}
		IVibroChannelData[]		VibroChannels			{get;}
	}

	#endregion
}
