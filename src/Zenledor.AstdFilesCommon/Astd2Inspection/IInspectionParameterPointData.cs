using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	#region IInspectionParameterPointData

	/// <summary>
	/// A parameter (regime or tacho) point of a machine in an ASTD-2 inspection, with its channel.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IInspectionParameterPointData
	{
		MachinePoint			MachinePoint			{get;}
		ModelPointProperties	ModelPointProperties	{get;}
		IParameterChannelData	ParameterChannel		{get;}
	}

	#endregion
}
