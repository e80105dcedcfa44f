/*
 * Declares the operations that move machine data between files and the database. Each data kind
 * has a pair of methods: an export that writes selected items over a date range to a destination,
 * and an import that loads a given number of files from an InspectionsSource. Inspections are
 * selected by machine IDs alone. ORT, bump test, APF run-up/coast-down and long signal points are
 * selected by a shop ID, a machine ID and point IDs.
 */
using System; 

namespace Zenledor.VDEFacade
{
    public interface IVDEFileOperations
    {
        void ExportInspectionsDataToFile(Guid[] machines, ExportDataFormat formatAs,
            ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs,
            bool generateMonthlyFolders, String destination);

        /// <summary>
        /// Only the inspection import takes the manual-data flag; the point imports take just a
        /// file count and a source.
        /// </summary>
        void ImportInspectionsDataToDB(bool isHaveManualData, int filesCount,
                                          InspectionsSource inspectionsSource);

        /// <summary>
        /// This method takes one inspection file name, rather than the file count and source the
        /// import methods use.
        /// </summary>
        void StoreInspectionDataToDataBase(String inspectionFileName);

        /// <summary>
        /// Every point export takes the same parameters: a shop and a machine scope the point IDs,
        /// followed by the same format, range, storage, monthly-folder and destination options as
        /// the inspection export.
        /// </summary>
        void ExportORTPointsDataToFile(Guid shopID, Guid machineID, 
            Guid[] ortPointIDs,
            ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd,
            ExportStorageOption storeAs, bool generateMonthlyFolders, String destination);
        
        void ImportORTPointsDataToDB(int filesCount, InspectionsSource inspectionsSource);
        
        void ExportBumpTestPointsDataToFile(Guid shopID, Guid machineID,
            Guid[] bumpTestPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, 
            DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, String destination);

        void ImportBumpTestPointsDataToDB(int filesCount, InspectionsSource inspectionsSource);

        void ExportAPFRunUpCoastDownPointsDataToFile(Guid shopID, Guid machineID,
            Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
            DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, String destination);

        void ImportAPFRunUpCoastDownPointsDataToDB(int filesCount, InspectionsSource inspectionsSource);
        
        void ExportLongSignalPointsDataToFile(Guid shopID, Guid machineID,
           Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin,
           DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, String destination);

        void ImportLongSignalPointsDataToDB(int filesCount, InspectionsSource inspectionsSource);
    }
}
