/*
 * Declares a remotable base type whose members are all virtual and grouped by the interface each
 * region implements, covering keep-alive calls, control of long-running operations, database
 * management, structure export and import, diagnostic reports, file import and export, structure
 * queries and OPC HDA reads. Because it derives from MarshalByRefObject, a caller in another
 * application domain or process receives a proxy, and each call is forwarded to the instance where
 * it was created. Every body here throws NotImplementedException. A call therefore does useful
 * work only when the instance belongs to a derived type that overrides that member.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Zenledor.VDEFacade
{
    using ASTDCommonInterfaces;
    using DomainObjects;

    public partial class VDEFacadeImpl : MarshalByRefObject, IDisposable,
        IKeepAlive, ICommonAsyncOperation, IDbManager, IExportImportDBStructureOperation,
        IDiagRep, IImportASTD2BBFile, IVDEFileOperations, IFacadeStructureConfig, IOPCSyncRead, IOPCHDA_Server
    {
        // The client holds only a remoting proxy of this type; the server's session class
        // overrides every member it serves. A member it does not serve throws.
        #region IDisposable Members
        public virtual void Dispose()
        {
            // A using block over an instance of this exact type raises NotImplementedException
            // when the block ends. That exception replaces any exception the block body was
            // already propagating, because Dispose runs in the finally block the compiler
            // generates.
            throw new NotImplementedException();
        }
        #endregion

        #region IKeepAlive Members
        /// <summary>
        /// Two overloads share this name. A call with no arguments binds to this one at compile
        /// time and a call passing an out bool binds to the other, so overriding one leaves the
        /// other throwing.
        /// </summary>
        public virtual void KeepAlive()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The body throws before any assignment, so C# does not require updatedData to be assigned
        /// here. An override that returns normally must assign it on every path, or it will not
        /// compile.
        /// </summary>
        public virtual void KeepAlive(out bool updatedData)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ICommonAsyncOperation Members
        /// <summary>
        /// CancelOperation, EndOperation and the other void members give the caller no value back.
        /// Returning without an exception is the only signal that the override finished.
        /// </summary>
        public virtual void CancelOperation()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The callee creates the out array and the caller supplies no storage. Its length is
        /// whatever the override chooses, including zero, or it may be null.
        /// </summary>
        public virtual void OperationState(out OperationState[] State)
        {
            throw new NotImplementedException();
        }

        public virtual void EndOperation()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// An override must produce both the bool and Result. The compiler forces Result to be
        /// assigned on each normal return, even when the bool is false, so that path still needs a
        /// placeholder such as null.
        /// </summary>
        public virtual bool GetOperationResult(out object Result)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// DataBlock is typed object, so across a remoting proxy the runtime must either serialize
        /// it or, for a MarshalByRefObject argument, pass a proxy. An argument of any other type
        /// fails at the call before the override runs.
        /// </summary>
        public virtual bool NextData(object DataBlock)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IDbManager Members
        public virtual string[] GetDBList()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Like the other Begin members, this returns void, so the call itself carries no outcome
        /// back. A normal return only means no exception was raised.
        /// </summary>
        public virtual void BeginOpenDB(string DbName)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginDeleteDB(string DbName)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginCreateDB(string DbName, CalcNotations currentCalcNotation)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginCloseDB()
        {
            throw new NotImplementedException();
        }

        public virtual void BeginRestoreDB(string DbName, bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation, string localFileName)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginBackupDB(string DbName, string comment, string localFileName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// For this value to reach a client through the proxy, DBPropertiesDO and the other DO
        /// types returned by this class must be serializable or derive from MarshalByRefObject.
        /// Otherwise the call fails when the reply is marshalled.
        /// </summary>
        public virtual DBPropertiesDO GetDBProperties(string dbName)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginUpdateDB(string DbName)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginConfig()
        {
            throw new NotImplementedException();
        }

        public virtual void EndConfig()
        {
            throw new NotImplementedException();
        }

        public virtual RefTable GetRefTable()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// If an override builds this dictionary with the parameterless constructor, string keys
        /// are compared ordinally and case-sensitively. Two names that differ only in letter case
        /// then stay separate entries, and the same key can never appear twice.
        /// </summary>
        public virtual System.Collections.Generic.Dictionary<string, System.Collections.Generic.KeyValuePair<DateTime, DBPropertiesDO>> GetAllDBProperties()
        {
            throw new NotImplementedException();
        }

        public virtual DateTime GetDBCreationDate(string dbName)
        {
            throw new NotImplementedException();
        }

        public virtual void ClearDB(string dbName)
        {
            throw new NotImplementedException();
        }

        public virtual bool DataChanged()
        {
            throw new NotImplementedException();
        }

        public virtual bool StructChanged()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IExportImportDBStructureOperation Members
        public virtual void BeginExportDBStructure(ExportDBStructMode configuration)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginImportDBStructure(ImportDBStructMode configuration)
        {
            throw new NotImplementedException();
        }

        public virtual bool IsDBEmpty()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IDiagRep Members
        /// <summary>
        /// fileCount is a plain int that this signature does not constrain, so zero or negative
        /// values reach an override unchanged. Any range rule has to live there.
        /// </summary>
        public virtual void ImportDiagRep(int fileCount)
        {
            throw new NotImplementedException();
        }

        public virtual void BeginGetDiagRep(DiagRepFilterDO filter)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IImportASTD2BBFile Members
        public virtual void BeginImportASTD2BBFile(int filesCount)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IVDEFileOperations Members
        /// <summary>
        /// rangeBegin and rangeEnd are passed separately from range, and nothing here orders them
        /// or ties them to a particular ExportRange value. An override decides when they are read.
        /// </summary>
        public virtual void ExportInspectionsDataToFile(Guid[] machines, ExportDataFormat formatAs,
            ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs,
            bool generateMonthlyFolders, String destination)
        {
            throw new NotImplementedException();
        }

        public virtual void ImportInspectionsDataToDB(bool isHaveManualData, int filesCount,
                                          InspectionsSource inspectionsSource)
        {
            throw new NotImplementedException();
        }

        public virtual void StoreInspectionDataToDataBase(String inspectionFileName)
        {
            throw new NotImplementedException();
        }

        public virtual void ExportORTPointsDataToFile(Guid shopID, Guid machineID, Guid[] ortPointIDs,
            ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd,
            ExportStorageOption storeAs, bool generateMonthlyFolders, String destination)
        {
            throw new NotImplementedException();
        }

        public virtual void ImportORTPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            throw new NotImplementedException();
        }

        public virtual void ExportBumpTestPointsDataToFile(Guid shopID, Guid machineID,
            Guid[] bumpTestPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
            DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, String destination)
        {
            throw new NotImplementedException();
        }

        public virtual void ImportBumpTestPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            throw new NotImplementedException();
        }

        public virtual void ExportAPFRunUpCoastDownPointsDataToFile(Guid shopID, Guid machineID,
            Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
            DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, String destination)
        {
            throw new NotImplementedException();
        }

        public virtual void ImportAPFRunUpCoastDownPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            throw new NotImplementedException();
        }

        public virtual void ExportLongSignalPointsDataToFile(Guid shopID, Guid machineID,
            Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
            DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, String destination)
        {
            throw new NotImplementedException();
        }

        public virtual void ImportLongSignalPointsDataToDB(int filesCount, InspectionsSource inspectionsSource)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IFacadeStructureConfig Members
        public virtual OrganizationDO[] GetOrganizations()
        {
            throw new NotImplementedException();
        }

        public virtual PlantDO[] GetPlants(Guid organizationId)
        {
            throw new NotImplementedException();
        }

        public virtual DivisionDO[] GetDivisions(Guid plantId, Guid subDivisionId)
        {
            throw new NotImplementedException();
        }

        public virtual WorkShopDO[] GetWorkshops(Guid plantId, Guid divisionId)
        {
            throw new NotImplementedException();
        }

        public virtual MachineDO[] GetMachines(Guid ShopId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This and the other point getters hand back arrays through out parameters rather than a
        /// return value. The compiler accepts the throwing body only because control never reaches
        /// the method's end, where the out parameter would need a value.
        /// </summary>
        public virtual void GetORTPoints(Guid MachineId, out PointDO[] arrPoints)
        {
            throw new NotImplementedException();
        }

        public virtual void GetLSPoints(Guid MachineId, out PointDO[] arrPoints)
        {
            throw new NotImplementedException();
        }

        public virtual MachineModelDO[] GetMachineModelList()
        {
            throw new NotImplementedException();
        }

        public virtual ElementModelDO[] GetElementModelsList(Guid elementModelID)
        {
            throw new NotImplementedException();
        }

        public virtual ElementDO[] GetMachineElements(Guid MachineId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// signalType follows the out parameter, which C# allows. Callers must pass it after the
        /// out argument by position, or by name.
        /// </summary>
        public virtual void GetMachineModelPoints(Guid machineModelId, out PointsDO arrPoints, SignalTypes signalType)
        {
            throw new NotImplementedException();
        }

        public virtual MonitoringFormulaDO[] GetMachineModelMonitoringFormulas(Guid MachineModelId)
        {
            throw new NotImplementedException();
        }

        public virtual void GetElementModelsPoints(Guid ElementModelId, out ModelPointsDO arrModelPoints)
        {
            throw new NotImplementedException();
        }

        public virtual void GetElementModelPointControlParameters(Guid ElementModelId, Guid ModelPointID, out ModelPointControlParametersDO arrControlParameters)
        {
            throw new NotImplementedException();
        }

        public virtual void GetDeviceAPFPoints(Guid MachineId, out PointDO[] arrPoints)
        {
            throw new NotImplementedException();
        }

        public virtual void GetBumpTestPoints(Guid MachineId, out PointDO[] arrPoints)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IOPCSyncRead Members
        /// <summary>
        /// startTime and endTime are ref arrays, so an override may replace either array or change
        /// its contents, and the caller sees the result. Through a remoting proxy, ref and out
        /// values are marshalled back to the caller when the call returns.
        /// </summary>
        public virtual void ReadRaw(ref long[] startTime, ref long[] endTime, int numValues, int startBound, int endBound,
            StructNodeID[] nodeIDs, out OpcHDAItem[] itemValues, out uint[] errors)
        {
            throw new NotImplementedException();
        }

        public virtual void ReadAtTime(long[] timeStamps, StructNodeID[] nodeIDs, out OpcHDAItem[] itemValues, out uint[] errors)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike ReadRaw, the times here are single ref long values, so each call exchanges one
        /// interval for one nodeID while attributeIDs can name several attributes.
        /// </summary>
        public virtual void ReadAttribute(ref long startTime, ref long endTime, StructNodeID nodeID, uint[] attributeIDs,
            out OPCHDA_ATTRIBUTE[] attributeValues, out uint[] errors)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IOPCHDA_Server Members
        /// <summary>
        /// VarEnum holds the COM VARIANT type codes, so each entry of ppAttrDataType is such a
        /// code. The four out arrays are independent, and nothing in this signature forces them to
        /// the same length.
        /// </summary>
        public virtual void GetItemAttributes(StructNodeID nodeID, out uint[] attrID, out string[] ppAttrName,
            out string[] ppAttrDesc, out System.Runtime.InteropServices.VarEnum[] ppAttrDataType)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
