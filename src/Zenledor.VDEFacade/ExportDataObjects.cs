using System;
using System.ComponentModel;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Describes export database structure options
	/// </summary>
	[Serializable]
	public enum ExportDBStructMode
	{
		/// <summary>
		/// DataBase
		/// </summary>
		[Description("DataBase")]
		ExportDatabase = 0,
		/// <summary>
		/// Organization
		/// </summary>
		[Description("Organization")]
		ExportOrganization,
		/// <summary>
		/// Plant
		/// </summary>
		[Description("Plant")]
		ExportPlant,
		/// <summary>
		/// Division
		/// </summary>
		[Description("Division")]
		ExportDivision,
		/// <summary>
		/// Workshop
		/// </summary>
		[Description("Workshop")]
		ExportWorkshop,
		/// <summary>
		/// Machine
		/// </summary>
		[Description("Machine")]
		ExportMachine,
		/// <summary>
		/// MachineModels
		/// </summary>
		[Description("MachineModels")]
		ExportMachineModels,
		/// <summary>
		/// MachineModel
		/// </summary>
		[Description("MachineModel")]
		ExportMachineModel,
		/// <summary>
		/// ElementModels
		/// </summary>
		[Description("ElementModels")]
		ExportElementModels,
		/// <summary>
		/// ElementModel
		/// </summary>
		[Description("ElementModel")]
		ExportElementModel,
		/// <summary>
		/// PortableDevices
		/// </summary>
		[Description("PortableDevices")]
		ExportPortableDevices,
		WholeDatabase = ExportDatabase
	}
	
	/// <summary>
	/// Possible formats for exporting
	/// </summary>	
	[Serializable]
	public enum ExportDataFormat
	{
		/// <summary>
		/// vdeDat	
		/// </summary>
		[Description("vdeDat")]
		vdeDat,
		/// <summary>
		/// vdeDatZipped
		/// </summary>
		[Description("vdeDatZipped")]
		vdeDatZipped,
		/// <summary>
		/// MSExcel
		/// </summary>
		[Description("MSExcel")]
		MSExcel,
		SDFNObinary = vdeDat,
		SDFNObinary3_0 = vdeDatZipped,
		ConvertedASTD02_ASTD03 = MSExcel,
		Astd3File = vdeDat,
		BinaryFormat = vdeDat,
		MIW = vdeDat,
		VibroInfo = vdeDat,
		DAT = vdeDat,
		VD = vdeDat,
		ZIP = vdeDatZipped,
		VDZip = vdeDatZipped,
		XLS = MSExcel,
		MicrosoftExcel = MSExcel,
		Csv = vdeDat,
		Encoded = vdeDatZipped,
		OnePointIntoFile = vdeDat,
	}
	
	/// <summary>
	/// Possible ranges for exporting
	/// </summary>
	[Serializable]
	public enum ExportRange
	{
		/// <summary>
		/// all
		/// </summary>
		All,
		/// <summary>
		/// latest
		/// </summary>
		Latest,
		/// <summary>
		/// range
		/// </summary>
		Range,
		AllRange = Latest,
		AllFileRange = All,
		SelectedRange = Range,
		CreationDefault = All,
		AllMachineDeviceAPFMeasurements = All,
		AllData = All,
		AllInspections = All,
		WithoutRestriction = All,
		NoSplit = All,
		Select = All,
		LastInspection = Latest,
		RangeInspections = Range,
	}
	/// <summary>
	/// Options for saving data in different files
	/// </summary>
	[Serializable]
	public enum ExportStorageOption
	{
		/// <summary>
		/// collect all inspections in one file
		/// </summary>
		allInOneFile,
		/// <summary>
		/// create one file for one inspection of machine
		/// </summary>
		oneInspOfMachinePerFile,
		/// <summary>
		/// create one file for all inspection of machine
		/// </summary>
		allInspOfMachinePerFile,
		SingleFile = allInOneFile,
		StoreToSingleFile = allInOneFile,
		Zipped = allInOneFile,
		InOneFile = allInOneFile,
		InFilesPerMachine = allInspOfMachinePerFile,
		InAllFiles = oneInspOfMachinePerFile,
		AllMachineInspToOneFile = allInspOfMachinePerFile,
		SingleMachineInspToOneFile = oneInspOfMachinePerFile,
		AsIAS = allInOneFile,
		UseZip = allInOneFile,
		WithoutFiltering = allInOneFile,
		ZipFile = allInOneFile,
	}
}
