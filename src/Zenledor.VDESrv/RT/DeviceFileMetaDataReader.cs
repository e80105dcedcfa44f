/*
 * Lists the files recorded on a device during the session it is currently running, filtered by the
 * requested inspection data types. Initialize stores the query and resolves the device's driver,
 * and GetFileMetaDatas then uses both to find the executing session and read its file list. Each
 * file entry returned by the business logic becomes one DeviceFileMetaDataDO carrying that
 * session's key and the driver's device GUID. Initialize must run first, because the query and
 * driver fields it sets are read without further checks.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDESrv.RT.Cache;
using Zenledor.VDESrv.Operations.StoreInspection2DB;
using Zenledor.OnlineDevices;
using System.Data.SqlClient;

namespace Zenledor.VDESrv.RT
{
    internal class DeviceFileMetaDataReader : BusinessLogicDataReader, IDeviceFileMetaDataReader
    {
        /// <summary>
        /// Set only by Initialize; DeviceID treats a null value here as "not initialized" and
        /// throws.
        /// </summary>
        private DeviceFileMetaDataQueryDO m_DeviceFileMetaDataQueryDO;
        // DeviceItem
        private DriverItem m_DriverItem;

        /// <summary>
        /// Конструктор объекта DeviceFileMetaDataReader
        /// </summary>
        /// <param name="businessLogic">Ссылка на объект BusinessLogic, в котором был создан этот объект</param>
        public DeviceFileMetaDataReader(BusinessLogic businessLogic)
            : base(businessLogic)
        { }

        /// <summary>
        /// Заполняет объект DeviceFileMetaDataReader необходимыми данными, в соответствии с указанным объектом запроса.
        /// </summary>
        /// <param name="deviceQueryData">объект, описывающий данные для чтения по системе.</param>
        /// <param name="currentHandler">Ссылка на обработчик операции сервера.</param>
        public void Initialize(DeviceFileMetaDataQueryDO deviceQueryData, OperationHandler currentHandler)
        {
            // Обработчик операции сервера.
            OperationHandlerInitialize(currentHandler);
            // OperationHandlerInitialize has already run at this point, so the handler is bound
            // even when this check throws.
            if (deviceQueryData == null)
                throw new ArgumentNullException("DeviceFileMetaDataReader: deviceQueryData не может быть null");
            // Получение по измененным данным телеметрии
            m_DeviceFileMetaDataQueryDO = deviceQueryData;
            // Получить описание драйвера по идентификатору устройства.
            m_DriverItem = m_BusinessLogic.GetDeviceDriver(m_DeviceFileMetaDataQueryDO.DeviceID, "RTMsg_CannotGetFileMetaDatas", true);
        }

        /// <summary>
        /// Возвращает DeviceFileMetaDataDO для заданного устройства.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<DeviceFileMetaDataDO> GetFileMetaDatas()
        {
            // An empty list, not null, is returned when no matching session exists, so callers can
            // always enumerate the result.
            List<DeviceFileMetaDataDO> devFileMetaDatas = new List<DeviceFileMetaDataDO>();
            // Находим активную сессию
            bool fNetworkError = false;
            SeanceDescriptionDO executingSeanceDO;
            // The network error flag is filled in but not consulted; only the returned session
            // decides whether reading continues.
            m_BusinessLogic.GetExecutingSeance(m_CurrentHandler.CurrentClientHandler, m_DeviceFileMetaDataQueryDO.DeviceID,
                                               m_DeviceFileMetaDataQueryDO.ProgramID, false, out executingSeanceDO, out fNetworkError);
            // No running session, or one whose device session ID does not match, gives no files
            // rather than an error.
            if (executingSeanceDO == null || !executingSeanceDO.Device_SeanceID_IsMatched)
            {
                return devFileMetaDatas;
            }
            string seanceKey = executingSeanceDO.SeanceKey;

            // File Types Filter
            List<string> onlineDeviceFileTypes = new List<string>();
            // The enum values in the query are turned into the string type names that
            // ReadSeanceInfo filters on; an empty FileDataTypes list gives an empty filter list.
            foreach (SeanceDescriptionDO.InspectionDataTypes fileDataType in m_DeviceFileMetaDataQueryDO.FileDataTypes)
            {
                onlineDeviceFileTypes.Add(BusinessLogic.ConverterTypes.ConvertInspectionDataTypesToString(fileDataType));
            }

            IList<ISeanceFileInfo> fileInfos;
            // Uses the driver resolved in Initialize and the key of the session found above, so
            // both must come from the same device.
            m_BusinessLogic.ReadSeanceInfo(m_CurrentHandler.CurrentClientHandler, m_DriverItem, seanceKey,
                                           onlineDeviceFileTypes, out fileInfos);
            foreach (ISeanceFileInfo fileInfo in fileInfos)
            {
                // The capture time is derived from the file path, not from a separate field of the
                // file info.
                DateTime onlineDeviceDateTime = BusinessLogic.ConverterTypes.ConvertFileName1401ToString(fileInfo.Path);
                SeanceDescriptionDO.InspectionDataTypes inspectionDataType = BusinessLogic.ConverterTypes.ConvertDevFileTypeToInspectionDataTypes(fileInfo.Type);

                // Every entry carries the same session key and device GUID; only the time, path
                // and data type differ between files.
                DeviceFileMetaDataDO devFileMetaData = new DeviceFileMetaDataDO(onlineDeviceDateTime, fileInfo.Path,
                                    inspectionDataType, seanceKey, m_DriverItem.DeviceGuid);
                devFileMetaDatas.Add(devFileMetaData);
            }
            return devFileMetaDatas;
        }

        /// <summary>
        /// Возвращает глобальный идентификатор устройства контроля.
        /// </summary>
        public Guid DeviceID
        {
            get
            {
                // Any read before Initialize has stored a query ends here with an exception
                // instead of a null dereference.
                if (m_DeviceFileMetaDataQueryDO == null)
                    throw new NullReferenceException("Объект DeviceFileMetaDataReader нельзя использовать без инициализации.");

                return m_DeviceFileMetaDataQueryDO.DeviceID;
            }
        }
    }
}
