/*
 * Declares the COM-visible read contracts for a parsed inspection file: a system identifier plus
 * one IMachineData entry per machine. Each entry carries the sampling time window, machine number,
 * state flags, regime, and arrays of vibration and parameter point data. Both are IUnknown-based
 * interfaces with fixed GUIDs, so COM clients bind to them by identity.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon.Astd2Inspection
{
	#region IASTD2InspectionFile
	[Guid("A0FD02DC-0B1B-41d4-81D2-739E5708B4C9")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IASTD2InspectionFile
	{
		ASTD2_SYSTEM_ID SystemID{get;}
		IMachineData[] MachinesData{get;}
	}
	
	#endregion

	#region IMachineData

	[Guid("31C4F2C3-F3D1-481e-888F-4AB4D5557772")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IMachineData
	{
		DateTime	BeginInspectionTime			{get;}	//дата и время начала выборки
		DateTime	EndInspectionTime			{get;}	//дата и время окончания выборки
		uint		MachineNumber				{get;}	
		bool		InspectionState				{get;}
		bool		DeviceConnectionState		{get;}
		MachineRegimeTypes MachineRegime		{get;}
		IInspectionVibroPointData[]		InpectionVibroPoints		{get;}
		IInspectionParameterPointData[]	InspectionParameterPoints	{get;}
	}

	#endregion
}
