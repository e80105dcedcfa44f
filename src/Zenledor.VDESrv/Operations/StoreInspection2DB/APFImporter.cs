/*
 * Imports one APF device data file into the database. It resolves the workshop and machine in the
 * import context from the file's system and machine IDs, then creates a machine event. Next it
 * builds point metadata with one channel per file direction, looks up the stored point, and adds
 * the measurement. Finally it closes the file, commits the event with a freshly generated file
 * name, and moves the imported file into the database's DeviceAPF folder. Any failing step returns
 * false and skips the steps after it.
 */
using System;
using System.IO;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    class APFImporter: ImporterBase
    {
        readonly private IAPFDataFinder m_APFDataFinder;
        readonly private string m_DatabasesFolder;
        readonly private string m_DatabaseName;
        readonly private string m_importedFilename;
        public APFImporter(SQLTransactConnection sqlConnection,
            DBMetaProvider dbMetaProvider, RefTableUnits refTableUnits, RefTableDirections refTableDirections,
            MessageWriter messageWriter, StoreInspection2DBOperation currentOperation, IFloatDataArrayFileManager floatDataManager,
            string databasesFolder, string databaseName, string importedFilename)
            : base(sqlConnection, dbMetaProvider, refTableUnits,
            refTableDirections, messageWriter, currentOperation, floatDataManager)
        {
            // The same DBMetaProvider that the base class uses as import context also serves here
            // as the APF data finder.
            m_APFDataFinder = dbMetaProvider;
            m_DatabasesFolder = databasesFolder;
            m_DatabaseName = databaseName;
            m_importedFilename = importedFilename;
        }

        public bool Import(global::Zenledor.Astd3DataFiles.Astd3APFDeviceDataFile2 apfFile)
        {
            // знаходим робочий цех
            InspWShopDO wshopDO = new InspWShopDO();
            wshopDO.ParentOrganization.Code = (int)apfFile.SystemID.OrganizationCode;
            wshopDO.ParentPlant.Code = (int)apfFile.SystemID.PlantCode;
            wshopDO.Properties.Code = (int)apfFile.SystemID.WorkShopCode;
            // The workshop is matched by organization, plant and workshop codes; if there is no
            // match, nothing else runs.
            if (m_dbImportContext.SetCurrentWShop(wshopDO) == false)
                return false;

            // знаходим машину
            InspMachineDO currentMachineDO = new InspMachineDO();
            // An empty identifier and a short ID of -1 mark the machine as unresolved.
            // SetCurrentMachine fills it in by reference, and the event created next reads the
            // resolved identifier.
            currentMachineDO.Properties.Identifier = System.Guid.Empty;
            currentMachineDO.Properties.Number = (int)apfFile.MachineID;
            currentMachineDO.ShortMachineID = -1;
            if (m_dbImportContext.SetCurrentMachine(ref currentMachineDO) == false)
            {
                return false;
            }

            // создаем подія для АРЧХ вимірювання
            DeviceAPFDBMEvent deviceAPFDBEvent =
                new DeviceAPFDBMEvent(m_dbConnection, currentMachineDO.Properties.Identifier,
                apfFile.FirstTime, m_MetaProvider, m_MWriter, m_WaveDataManager, apfFile.EventType);

            // ищем точку
            InspAPFPointDO currentInspAPFPointDO = new InspAPFPointDO();
            currentInspAPFPointDO.Point.ModelProperties.Name = apfFile.PointName;
            currentInspAPFPointDO.Point.Properties.Identifier = apfFile.PointID;
            currentInspAPFPointDO.Point.Properties.Number = apfFile.PointNumber;

            // One channel entry is created per file channel, taking its direction from the file's
            // Direction array in order. OrderNumer is 1-based, so index 0 becomes 1. The
            // identifier starts empty and SyncroId is -1.
            currentInspAPFPointDO.Point.Channels = new ChannelProperties[apfFile.ChannelsCount];
            for (int i = 0; i < apfFile.ChannelsCount; i++)
            {
                ChannelProperties chPropsDO = new ChannelProperties();
                chPropsDO.Direction = apfFile.Direction[i];
                chPropsDO.Identifier = System.Guid.Empty;
                chPropsDO.SyncroId = -1;
                chPropsDO.OrderNumer = i + 1;
                currentInspAPFPointDO.Point.Channels[i] = chPropsDO;
            }

            InspParameterFullIDDO apfFullID;
            // The finder receives the point description built above; a false result ends the
            // import before any measurement is written.
            if (m_APFDataFinder.FindAPFData(currentInspAPFPointDO, out apfFullID) == false)
            {
                return false;
            }

            InspDataAPFDO apfDataDO = new InspDataAPFDO();
            apfDataDO.Meta = currentInspAPFPointDO;
            // The point identifier is copied as it stands after the lookup. If it is still empty,
            // AddDeviceAPFDataToDB creates the point and channel metadata and replaces it.
            apfDataDO.FullID.PointID = currentInspAPFPointDO.Point.Properties.Identifier;
            apfDataDO.FullID.ChannelID = Guid.Empty;
            apfDataDO.FullID.ParameterID = Guid.Empty;
            apfDataDO.MeasurementTime = apfFile.FirstTime;

            System.Guid measurementID = System.Guid.Empty;
            if (deviceAPFDBEvent.AddDeviceAPFDataToDB(apfFile, apfDataDO, out measurementID) == false)
            {
                return false;
            }

            // The point identifier, possibly just created during the add, is written back into the
            // file object.
            apfFile.PointID = apfDataDO.FullID.PointID;
            // The storage folder is built from the databases folder, the database name and a
            // DeviceAPF subfolder.
            string storedAPFFile = string.Format(@"{0}\{1}\{2}",
                m_DatabasesFolder,
                m_DatabaseName,
                @"\DeviceAPF\");
            // Each stored copy gets a new GUID name, so files imported for the same point do not
            // overwrite each other.
            string newFileName = string.Format("{0}.dat", Guid.NewGuid());
            newFileName = string.Format(@"{0}\{1}", storedAPFFile, newFileName);

            // The file is closed before the folder is created and the file is moved.
            apfFile.Close();
            // CreateDirectory does nothing if the folder already exists.
            System.IO.Directory.CreateDirectory(storedAPFFile);
            // Only the bare file name is recorded against the measurement. The imported file is
            // moved only after a successful commit; if the commit fails, it stays where it was.
            if (deviceAPFDBEvent.CommitEvent(true, Path.GetFileName(newFileName), measurementID))
            {
                File.Move(m_importedFilename, newFileName);
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
