using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using VARENUM = System.Runtime.InteropServices.VarEnum;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    #region OPCHDA_Server Interface
    /// <summary>
    /// Interface IOPCHDA_Server.
    /// </summary>
    public interface IOPCHDA_Server
    {
        /// <summary>
        /// Attribute lists are returned as parallel arrays: the entry at index i of each array
        /// describes the same attribute. Names and descriptions are marshalled as arrays of
        /// wide-character string pointers. Data types are marshalled as 16-bit values.
        /// </summary>
        void GetItemAttributes
            (
            [In]      StructNodeID nodeID,
            [Out]
			 out uint[] attrID,
            [Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] 
			out string[] ppAttrName,
            [Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] 
			out string[] ppAttrDesc,
            [Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I2)] 
			out VARENUM[] ppAttrDataType
            );
    }
    #endregion

    #region IOPCSyncRead Interface
    /// <summary>
    /// Interface IOPCSyncRead.
    /// </summary>
    public interface IOPCSyncRead
    {
        /// <summary>
        /// The start and end times are 64-bit arrays passed in and out, so the implementation may
        /// adjust the bounds it was given. The errors array reports a status for each node.
        /// </summary>
        void ReadRaw
            (
			 [In][Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I8)] 
			ref long[] startTime,
			 [In][Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I8)] 
			ref long[] endTime,
			 [In] 
			int numValues,
			 [In]
			 int startBound,
			 [In] 
			 int endBound,
			 [In] 
			 StructNodeID[] nodeIDs,
			 [Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPArray)] 
			 out OpcHDAItem[] itemValues,
			 [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPArray)] 
			 out uint[] errors
			);
        /// <summary>
        /// The timestamps are marshalled as 64-bit integers. The errors array reports a status for
        /// each requested node.
        /// </summary>
        void ReadAtTime
        (
			 [In][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I8)] 
			long[] timeStamps,
			 [In] 
			 StructNodeID[] nodeIDs,
			 [Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPArray)] 
			out OpcHDAItem[] itemValues,
			 [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPArray)] 
			 out uint[] errors
			 );
        /// <summary>
        /// The start and end times are passed by reference and marked [In]. The returned values and
        /// errors line up with attributeIDs, one entry per attribute.
        /// </summary>
        void ReadAttribute
            (
			 [In] 
			ref long startTime,
			 [In] 
			ref long endTime,
			 [In] 
			StructNodeID nodeID,
			 [In][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.U4)] 
			uint[] attributeIDs,
			 [Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPArray)] 
			out OPCHDA_ATTRIBUTE[] attributeValues,
			 [Out][MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPArray)] 
			out uint[] errors
			 );
    }
    #endregion

	/// <summary>
	/// Common structure async completition interface
	/// </summary>
	public interface ICommonAsyncOperation
	{
		/// <summary>
		/// Stop operation
		/// </summary>
		void CancelOperation();
		/// <summary>
		/// Return operation state
		/// </summary>
		/// <param name="State">
		/// Array of the state
		/// </param>
		void OperationState(out OperationState[] State);
		/// <summary>
		/// End operation
		/// </summary>
		void EndOperation();
		/// <summary>
		/// Gets the operation results
		/// </summary>
		bool GetOperationResult(out object Result);
        /// <summary>
        /// Switch to next block of data
        /// </summary>
        /// <param name="DataBlock">
        /// Current block of data
        /// </param>
        /// <returns>
        /// There are a data in DataBlock
        /// </returns>
        bool NextData(object DataBlock);
	}

	/// <summary>
	/// Interface for keep alive service
	/// </summary>
	public interface IKeepAlive
	{
		/// <summary>
		/// Ping web server
		/// </summary>
		void KeepAlive();
	}

    #region Exceptions
    /// <summary>
    /// Overloads allow an explicit report channel and an explicit user and database context. The
    /// shorter forms leave those choices to the implementation.
    /// </summary>
    public interface IExceptionReporter
    {
	    /// <summary>
	    /// Reports with no explicit channel and no user or database context.
	    /// </summary>
	    void Report(Exception ex);
		/// <summary>
		/// enReportFlags selects the report channels.
		/// </summary>
		void Report(Exception ex, ReportType enReportFlags);
        /// <summary>
        /// Attaches the user and database context to the report.
        /// </summary>
        void Report(Exception ex, string strUserName, string strDBName);
		/// <summary>
		/// Combines the explicit report channels with the user and database context.
		/// </summary>
		void Report(Exception ex, ReportType enReportFlags, string strUserName, string strDBName);
    }
    #endregion

	#region Factories    
	/// <summary>
	/// Provides object operations factoring
	/// </summary>
	public interface IServerOperationObjectFabric
	{
		/// <summary>
		/// Returns server operation objects
		/// </summary>
		VDEFacadeImpl GetOperationObject();
	}

	/// <summary>
	/// Creates data object instances from property values
	/// </summary>
	public interface IDataObjectFactory
	{
		/// <summary>
		/// Creates an instance of the specified type filled with the given property values
		/// </summary>
		/// <param name="instanceType">Type of the created instance</param>
		/// <param name="valuesByPropertyNames">Property values keyed by property names</param>
		/// <returns>Created instance</returns>
		object CreateInstanceFrom(Type instanceType, IEnumerable<KeyValuePair<string, object>> valuesByPropertyNames);
	}

	#endregion Factories
	
	#region Tasks

	#region AstdTasks
	/// <summary>
	/// Export and import of database structure
	/// </summary>	
	public interface IExportImportDBStructureOperation
	{
		/// <summary>
		/// Export part of database (specified by config parameter) in ASTD2 XML format; NOT required BEn
		/// </summary>
		/// <param name="configuration">
		/// Way of formatting a destination xml
		/// </param>
		/// <remarks>
		/// Export and Save a config.Machine structure in ASTD2 xml-file format in a 
		///	local directory to be imported later
		/// </remarks>
		void BeginExportDBStructure(ExportDBStructMode configuration);
		/// <summary>
		/// Import database part (specified by config parameter) from ASTD2 XML format; NOT required BEn
		/// </summary>
		/// <param name="configuration">
		/// Way of formatting a source xml-file
		/// </param>
		void BeginImportDBStructure(ImportDBStructMode configuration);
		/// <summary>
		/// Check is database empty or not
		/// </summary>
		bool IsDBEmpty();
	}
	#endregion

	#region DBStructurInfo
	/// <summary>
	/// Provides database structure retrieving
	/// </summary>
	public interface IFacadeStructureConfig
	{
		/// <summary>
		/// Returns organization list
		/// </summary>
		/// <returns>
		/// organization list
		/// </returns>
		OrganizationDO[] GetOrganizations();
		/// <summary>
		/// Returns plant list by specifiyed organization
		/// </summary>
		/// <param name="organizationId">
		/// Organization id
		/// </param>
		/// <returns>
		/// Plant list
		/// </returns>
		PlantDO[] GetPlants(System.Guid organizationId);
		/// <summary>
		/// Returns division list by specifiyed plant
		/// </summary>
		/// <param name="plantId">
		/// Plant id
		/// </param>
		/// <returns>
		/// Division list
		/// </returns>
		DivisionDO[] GetDivisions(Guid plantId, Guid subDivisionId);
		/// <summary>
		/// Returns workshop list
		/// </summary>
		/// <param name="plantId">
		/// Plant id
		/// </param>
		/// <param name="divisionId">
		/// Division id
		/// </param>
		/// <returns>
		/// Workshop list
		/// </returns>
		WorkShopDO[] GetWorkshops(Guid plantId, Guid divisionId);
		/// <summary>
		/// Returns machine list by specified workshop
		/// </summary>
		/// <param name="ShopId">
		/// Workshop id
		/// </param>
		/// <returns>
		/// Machine list
		/// </returns>
		MachineDO[] GetMachines(Guid ShopId);
		/// <summary>
		/// Returns key point list by specified machine
		/// </summary>
		/// <param name="MachineId">
		/// Machine id
		/// </param>
		/// <param name="arrPoints">
		/// ORT point list
		/// </param>
		void GetORTPoints(Guid MachineId, out PointDO[] arrPoints);
		/// <summary>
		/// Returns LS point list by specified machine
		/// </summary>
		/// <param name="MachineId">
		/// Machine id
		/// </param>
		/// <param name="arrPoints">
		/// LS point list
		/// </param>
		void GetLSPoints(Guid MachineId, out PointDO[] arrPoints);
		/// <summary>
		/// Returns list of machine models
		/// </summary>
		/// <returns>
		/// Machine model list
		/// </returns>
		MachineModelDO[] GetMachineModelList();
		/// <summary>
		/// Returns element model list by specified category (element model or measurement model)
		/// </summary>
		/// <param name="elementModelID">
		/// Element model category
		/// </param>
		/// <returns>
		/// Element model list
		/// </returns>
		ElementModelDO[] GetElementModelsList(Guid elementModelID);
		/// <summary>
		/// Returns machine element list by specified machine
		/// </summary>
		/// <param name="MachineId">
		/// Machine id
		/// </param>
		/// <returns>
		/// Machine element list
		/// </returns>
		ElementDO[] GetMachineElements(Guid MachineId);
		/// <summary>
		/// Returns measure point list by specified machine model
		/// </summary>
		/// <param name="machineModelId">
		/// Machine model id
		/// </param>
		/// <param name="arrPoints">
		/// Measure point list
		/// </param>
		/// <param name="signalType">
		/// Type of signal
		/// </param>
		void GetMachineModelPoints(Guid machineModelId, out PointsDO arrPoints, SignalTypes signalType);
		/// <summary>
		/// Returns monitoring formula list by specified machine model
		/// </summary>
		/// <param name="MachineModelId">
		/// Machine model id
		/// </param>
		/// <returns>
		/// Monitoring formula list
		/// </returns>
		MonitoringFormulaDO[] GetMachineModelMonitoringFormulas(Guid MachineModelId);

		/// <summary>
		/// Returns model point list by specified element model 
		/// </summary>
		/// <param name="ElementModelId">
		/// Element model id
		/// </param>
		/// <param name="arrModelPoints">
		/// Model point list
		/// </param>
		void GetElementModelsPoints(Guid ElementModelId, out ModelPointsDO arrModelPoints);
		/// <summary>
		/// Returns control parameter list by specified element model
		/// </summary>
		/// <param name="ElementModelId">
		/// Element model id
		/// </param>
		/// <param name="ModelPointID">Model point id</param>
		/// <param name="arrControlParameters">
		/// Control paramete list
		/// </param>
		void GetElementModelPointControlParameters(Guid ElementModelId, Guid ModelPointID, out ModelPointControlParametersDO arrControlParameters);


        /// <summary>
        /// Returns key point list by specified machine
        /// </summary>
        /// <param name="MachineId">
        /// Machine id
        /// </param>
        /// <param name="arrPoints">
        /// APF point list
        /// </param>
        void GetDeviceAPFPoints(Guid MachineId, out PointDO[] arrPoints);

        /// <summary>
        /// Returns BumpTest point list by specified machine
        /// </summary>
        /// <param name="MachineId">
        /// Machine id
        /// </param>
        /// <param name="arrPoints">
        /// BumpTest point list
        /// </param>
        void GetBumpTestPoints(Guid MachineId, out PointDO[] arrPoints);
	}
	#endregion
	
	#region Diagnostic Report

	/// <summary>
	/// Provides server diagnostic report retrieving
	/// </summary>
	public interface IDiagRep
	{
		/// <summary>
		/// fileCount is the number of diagnostic report files to import.
		/// </summary>
		void ImportDiagRep(int fileCount);

		/// <summary>
		/// Starts the retrieval asynchronously. The filter limits which reports are returned.
		/// </summary>
		void BeginGetDiagRep(DiagRepFilterDO filter);
	}
	#endregion

	#region OnLineDataCollector

	/// <summary>
	/// Interface provides import asd2 file to database
	/// </summary>
	public interface IImportASTD2BBFile
	{
		/// <summary>
		/// Start import
		/// </summary>
		/// <param name="filesCount">Number of files for import</param>
		void BeginImportASTD2BBFile(int filesCount);
	}

	#endregion OnLineDataCollector
	
	#region Dbmanager
	/// <summary>
	/// Database manager
	/// </summary>
	public interface IDbManager
	{
		/// <summary>
		/// Get list of existed databases
		/// </summary>
		/// <returns>
		/// List of existed databases
		/// </returns>
		string[] GetDBList();
		/// <summary>
		/// Opens specified db
		/// </summary>
		/// <param name="DbName">
		/// Database name
		/// </param>
		void BeginOpenDB(string DbName);
		/// <summary>
		/// Delete specified db
		/// </summary>
		/// <param name="DbName">
		/// Database name
		/// </param>
		void BeginDeleteDB(string DbName);
		/// <summary>
		/// Create specified db
		/// </summary>
		/// <param name="DbName">
		/// Database name
		/// </param>
		/// <param name="currentCalcNotation">db calc notation</param>
        void BeginCreateDB(string DbName, CalcNotations currentCalcNotation);
		/// <summary>
		/// Close opened db
		/// </summary>
		void BeginCloseDB();
        /// <summary>
        /// Restore database from server hdd or from local hdd
        /// </summary>
        /// <param name="DbName">Name of restored database</param>
        /// <param name="VDStandartArchiveFormat">Archive in standart ASET VD format (Not backpuped)</param>
        /// <param name="VDStandartArchiveCalcNotation">Calculation notation for VDStandartArchiveFormat archive format</param>
        /// <param name="localFileName">Name of local file (if specifyed then retore from local hdd and upload to server, else restore from server)</param>
        void BeginRestoreDB(string DbName, bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation, string localFileName);
        /// <summary>
        /// Backup database and save to server hdd or local hdd
        /// </summary>
        /// <param name="DbName">Name of backuped database</param>
        /// <param name="comment">Backup comment</param>
        /// <param name="localFileName">Name of local file (if specifyed then backup to local hdd, else backup to server)</param>
        void BeginBackupDB(string DbName, string comment, string localFileName);
		/// <summary>
		/// Get DB properties
		/// </summary>
		/// <param name="dbName">DBName</param>
		/// <returns>DB properties</returns>
		DBPropertiesDO GetDBProperties(string dbName);
		/// <summary>
		/// Update specified DB
		/// </summary>
		/// <param name="DbName">Database name</param>
		void BeginUpdateDB(string DbName);

        /// <summary>
        /// Paired with EndConfig.
        /// </summary>
        void BeginConfig();
		/// <summary>
		/// Ends the phase started by BeginConfig.
		/// </summary>
		void EndConfig();

		/// <summary>
		/// Get database referece tables
		/// </summary>
		/// <returns>Database referece tables</returns>
		RefTable GetRefTable();

		/// <summary>
		/// Get all DB properties
		/// </summary>
		/// <returns>All DB properties</returns>
		Dictionary<string, KeyValuePair<DateTime, DBPropertiesDO>> GetAllDBProperties();
		/// <summary>
		/// Returns database creation date
		/// </summary>
		/// <param name="dbName">Database name</param>
		/// <returns>
		/// Database creation date
		/// </returns>
		DateTime GetDBCreationDate(string dbName);
        /// <summary>
        /// Clear database
        /// </summary>
        /// <param name="dbName">Database name</param>
        void ClearDB(string dbName);


        /// <summary>
        /// Data changed
        /// </summary>
        bool DataChanged();

        /// <summary>
        /// Structure changed
        /// </summary>
        bool StructChanged();


	}
	#endregion

	#region ServerManager
	/// <summary>
	/// Provides server managment
	/// </summary>
	public interface IServerManager
	{
	  /// <summary>
	  /// Start connection
	  /// </summary>
	  /// <param name="Name">
	  /// Login
	  /// </param>
	  /// <param name="Password">
	  /// Password
	  /// </param >
	  /// <param name="clientCulture">
	  /// Client application current culture
	  /// </param>
	  /// <returns>
	  /// List of changed cultures
	  /// </returns>
	  List<string> ConnectToServer(string Name, string Password, CultureInfo clientCulture);

	  /// <summary>
	  /// Start connection
	  /// </summary>
	  /// <param name="CrStrings">
	  /// Login
	  /// </param>
	  /// <param name="clientCulture">
	  /// Client application current culture
	  /// </param>
	  /// <returns>
	  /// List of changed cultures
	  /// </returns>
      List<string> ConnectToServerFromStrings(string[] CrStrings, CultureInfo clientCulture);

	  /// <summary>
	  /// Checks do specified interface is implemented
	  /// </summary>
	  /// <param name="interfacesList">
	  /// Interfaces names array
	  /// </param>
	  /// <returns>
	  /// Boolean array for specified interface list is implemented or not
	  /// </returns>
	  bool[] CheckImplementationInterfaces(string[] interfacesList);

	  /// <summary>
	  /// Returns client culture was setup on server installation
	  /// </summary>
	  /// <returns>
	  /// Client culture was setup on server installation
	  /// </returns>
	  CultureInfo GetInstalledVDELanguage();

	  /// <summary>
	  /// Returns server Zenledor.VDServer version
	  /// </summary>
	  Version GetServerVersion();
	}
	#endregion

	#endregion
}
