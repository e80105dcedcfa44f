namespace Zenledor.VDESrv
{
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using Zenledor.Astd3DataFiles;
    using Zenledor.DomainObjects;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEFacade;

    /// <summary>
    /// Реализует операцию получения дат событий с данными относительной полосы
    /// режима "пуск-останов".
    /// </summary>
    internal sealed class GetEventDatesForRelBandAPFStartCoastDownOperation : BaseOperation
    {
        /// <summary>
        /// Результат операции.
        /// </summary>
        private readonly Dictionary<Guid, MachineEventDO2> m_Result = new Dictionary<Guid, MachineEventDO2>();

        /// <summary>
        /// Идентификатор машины.
        /// </summary>
        private readonly Guid m_MachineID; 

        /// <summary>
        /// Идентификатор точки измерения.
        /// </summary>
        private readonly Guid m_PointID; 

        /// <summary>
        /// Конструктор класса GetEventDatesForRelBandAPFStartCoastDownOperation.
        /// </summary>
        /// <param name="parentOperation">Parent operation.</param>
        /// <param name="contextObject">Основные свойства объекта в текущем контексте.</param>
        /// <param name="machineID">Идентификатор машины для которой осуществяется операция.</param>
        /// <param name="pointID">Идентификатор точки измерения</param>
        public GetEventDatesForRelBandAPFStartCoastDownOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid machineID,
            Guid pointID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetEventDatesForAPFStartCoastDownOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;
            m_MachineID = machineID;
            m_PointID = pointID;
        }

        /// <summary>
        /// Полный алгоритм выполнения операции.
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand snCommand = null;
            SqlDataReader snReader = null;

            try
            {
                // строим путь к архиву bb дев/апф файлов
                string bbDevApfPathName = string.Format(@"{0}\{1}\{2}\", 
                                                        m_ContextObject.DBCatalog, m_SQLConnection.Database, @"\DeviceAPF\");
                // The joins yield one row per measurement file, so one event can come back several
                // times; rows are ordered by event time.
                const String snSQLQueryStr =
                @"
                    SELECT ME.EVENT_TIME, ME.MACHINE_EVENT_ID, ME.COMMENT, FI.FILENAME  
                        FROM TMACHINE_EVENTS ME
                        INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                        INNER JOIN TMEASUREMENT_FILES_INFO FI ON FI.MEASUREMENT_ID = M.MEASUREMENT_ID 
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        (ME.TYPE_EVENT_ID = @TYPE_EVENT_ID_1 OR ME.TYPE_EVENT_ID = @TYPE_EVENT_ID_2)
                        AND M.POINT_ID = @POINT_ID
                    ORDER BY ME.EVENT_TIME";
                snCommand = new SqlCommand(snSQLQueryStr, m_SQLConnection);
                snCommand.CommandTimeout = 0;
                snCommand.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                snCommand.Parameters.AddWithValue("@POINT_ID", m_PointID);
                // Only coast-down initiating and coast-down destroying events are selected.
                snCommand.Parameters.AddWithValue("@TYPE_EVENT_ID_1", MachineEventTypes.CoastDownInitiating);
                snCommand.Parameters.AddWithValue("@TYPE_EVENT_ID_2", MachineEventTypes.CoastDownDestroying);
                snReader = snCommand.ExecuteReader();
                while (snReader.Read())
                {
                    Guid eventId = (Guid)snReader["MACHINE_EVENT_ID"];
                    MachineEventDO2 eventData;
                    if (!m_Result.TryGetValue(eventId, out eventData))
                    {
                        eventData = new MachineEventDO2();
                    }
                    // The direct casts throw if EVENT_TIME or FILENAME is NULL, and that aborts the
                    // whole operation; a NULL comment is read as null.
                    eventData.EventTime = (DateTime)snReader["EVENT_TIME"];
                    eventData.EventId = (Guid)snReader["MACHINE_EVENT_ID"];
                    eventData.Comment = snReader["COMMENT"] as String;
                    string fileName = (string)snReader["FILENAME"];
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        fileName = bbDevApfPathName + fileName;
                        // A missing archive file is skipped without error, so the event is still
                        // returned but without direction or tacho data.
                        if (File.Exists(fileName))
                        {
                            ReadDeviceDataFile(fileName, eventData);
                        }
                    } // if file exists
                    // An event is added once; later files for the same event add their data to
                    // the stored object.
                    if (!m_Result.ContainsKey(eventData.EventId))
                    {
                        m_Result.Add(eventData.EventId, eventData);
                    }
                }
            }
            catch (Exception ex)
            {
                VDSrvException vdEx = new VDSrvException(ex);
                VDException.Report(vdEx, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdEx;
            }
            finally
            {
                // Cleanup is in finally because the catch rethrows, and the reader must be closed
                // before the command is disposed.
                if (snReader != null)
                {
                    snReader.Close();
                    snReader.Dispose();
                }

                if (snCommand != null)
                {
                    snCommand.Dispose();
                }
            } 
        } // Execute

        /// <summary>
        /// Получение результата выполненного действия.
        /// </summary>
        /// <param name="Result">Результат выполнения</param>
        /// <returns>Признак возможности получения результата.</returns>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Читает файл bb апф дев данных и заполняет синхронизированные данные
        /// сигналов пролатов и направлений.
        /// </summary>
        /// <param name="FileName">
        /// Имя файла.
        /// </param>
        /// <param name="data">
        /// Объект события машины, синхронизированные данные.
        /// </param>
        private void ReadDeviceDataFile(string FileName, MachineEventDO2 data)
        {
            Astd3APFDeviceDataFile2 devApfDataFile = null;

            try
            {
                // read APF_DEV file
                devApfDataFile = new Astd3APFDeviceDataFile2();
                // The file is opened read-only, and the finally block closes it even if reading a
                // channel throws.
                devApfDataFile.Open(FileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD3_FOPEN_READ);

                for (int channelIndex = 0; channelIndex < devApfDataFile.ChannelsCount; channelIndex++)
                {
                    // Each channel only sets its direction flag to true, so the flags tell which
                    // directions are present across all channels; unknown directions are ignored.
                    DirectionTypes curDir = devApfDataFile.Direction[channelIndex];
                    switch (curDir)
                    {
                        case DirectionTypes.Horizontal:
                            data.ContainsDirectionHor = true;
                            break;
                        case DirectionTypes.Vertical:
                            data.ContainsDirectionVert = true;
                            break;
                        case DirectionTypes.Axial:
                            data.ContainsDirectionAxial = true;
                            break;
                        default:
                            break;
                    }
                } // for all channels

                // If several rows for one event pass through here, the last file read sets the
                // tacho channel name.
                data.TachoChannelName = devApfDataFile.TachoChannelName;
            }
            finally
            {
                if (devApfDataFile != null)
                {
                    devApfDataFile.Close();
                }
            }
        }
    }
}
