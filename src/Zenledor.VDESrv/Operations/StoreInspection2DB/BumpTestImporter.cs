/*
 * Imports one bump-test device data file into the database. It resolves the workshop and the
 * machine from the file's IDs, then maps the file's point name through the bump-test finder. A
 * bump-test event is created for the machine, point and measurement time, and the measurement data
 * is added. Finally the file is closed, the event is committed with a new file name, and the file
 * is moved into the database's BumpTest folder. Each failing step returns false and skips
 * everything after it.
 */
using System;
using System.IO;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    class BumpTestImporter : ImporterBase
    {
        /// <summary>
        /// The same DBMetaProvider passed to the base class also acts as the bump-test data finder.
        /// </summary>
        readonly private IBumpTestDataFinder m_BumpTestDataFinder;
        readonly private string m_DatabasesFolder;
        readonly private string m_DatabaseName;
        readonly private string m_importedFilename;

        public BumpTestImporter(SQLTransactConnection sqlConnection,
            DBMetaProvider dbMetaProvider, RefTableUnits refTableUnits, RefTableDirections refTableDirections,
            MessageWriter mWriter, StoreInspection2DBOperation thisOperation, IFloatDataArrayFileManager fm,
            string databasesFolder, string databaseName, string importedFilename)
            : base(sqlConnection, dbMetaProvider, refTableUnits, refTableDirections, mWriter, thisOperation, fm)
        {
            m_BumpTestDataFinder = dbMetaProvider;
            m_DatabasesFolder = databasesFolder;
            m_DatabaseName = databaseName;
            m_importedFilename = importedFilename;
        }

        public bool Import(global::Zenledor.Astd3DataFiles.Astd3BumpDeviceDataFile bumpTestFile)
        {
            // знаходим робочий цех
            InspWShopDO wshopDO = new InspWShopDO();
            wshopDO.ParentOrganization.Code = (int)bumpTestFile.SystemID.OrganizationCode;
            wshopDO.ParentPlant.Code = (int)bumpTestFile.SystemID.PlantCode;
            wshopDO.Properties.Code = (int)bumpTestFile.SystemID.WorkShopCode;
            // If no workshop matches the three codes, the import ends here.
            if (m_dbImportContext.SetCurrentWShop(wshopDO) == false)
                return false;

            // знаходим машину
            InspMachineDO currentMachineDO = new InspMachineDO();
            // An empty identifier and a short ID of -1 mark the machine as unresolved;
            // SetCurrentMachine fills the identifier in by reference for the event below.
            currentMachineDO.Properties.Identifier = System.Guid.Empty;
            currentMachineDO.Properties.Number = (int)bumpTestFile.MachineID;
            currentMachineDO.ShortMachineID = -1;
            if (m_dbImportContext.SetCurrentMachine(ref currentMachineDO) == false)
            {
                return false;
            }

            // ищем точку
            InspPointDO currentInspPointDO = new InspPointDO();
            // The file's point name is set first and then replaced by whatever name
            // GetBumpTestName returns for it; the point identifier is left empty.
            currentInspPointDO.ModelProperties.Name = bumpTestFile.PointName;
            currentInspPointDO.Properties.Identifier = System.Guid.Empty;
            currentInspPointDO.ModelProperties.Name = m_BumpTestDataFinder.GetBumpTestName(currentInspPointDO.ModelProperties.Name);

            // создаем подія для удара по механизму
            BumpTestDBMEvent bumpTestDBEvent = new BumpTestDBMEvent(m_dbConnection, currentMachineDO.Properties.Identifier,
                bumpTestFile.MeashurmentTime, currentInspPointDO, m_MetaProvider, m_MWriter, m_WaveDataManager);

            System.Guid measurementID = Guid.Empty;
            InspMeasurement inspMeasurementDO = new InspMeasurement();
            // The measurement's full ID takes the point identifier set above and the machine
            // identifier resolved by SetCurrentMachine.
            inspMeasurementDO.FullID.PointID = currentInspPointDO.Properties.Identifier;
            inspMeasurementDO.FullID.MachineID = currentMachineDO.Properties.Identifier;
            inspMeasurementDO.MeasurementTime = bumpTestFile.MeashurmentTime;
            // If this call reports failure, the import stops before the commit and file move.
            if (bumpTestDBEvent.AddBumpTestDataToDB(bumpTestFile, inspMeasurementDO, out measurementID) == false)
                return false;

            // make file name
            string storedBumpTestFile = string.Format(@"{0}\{1}\{2}",
                m_DatabasesFolder,
                m_DatabaseName,
                @"\BumpTest\");
            // A new GUID names each stored copy, so repeated imports do not collide in the
            // BumpTest folder.
            string newFileName = string.Format("{0}.dat", Guid.NewGuid());
            newFileName = string.Format(@"{0}\{1}", storedBumpTestFile, newFileName);

            // The source file is closed before it is moved.
            bumpTestFile.Close();
            System.IO.Directory.CreateDirectory(storedBumpTestFile);
            // The file is moved only after the commit succeeds; a failed commit returns false and
            // leaves the imported file in place.
            if (bumpTestDBEvent.CommitEvent(true, Path.GetFileName(newFileName), measurementID))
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
