/*
 * Loads per-channel APF data (average amplitudes, phases and frequencies) from the device data
 * file of one machine event at one measurement point. DoExecute first calls ReadFileName, which
 * looks up the stored file name through the measurement and event tables and puts the archive
 * folder, built from DBCatalog and the database name, in front of it. ReadDeviceDataFile then
 * opens that file and fills m_Result, keyed by multiplier and then by direction. A missing name or
 * a missing file raises a VDException, and every failure is reported and rethrown.
 */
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
    /// Реализует операцию получения APF данных относительной полосы для ключевых ходов машины во 
    /// время режима "пуск-останов".
    /// </summary>
    internal sealed class GetRelBandAPFDataForStartStopWaysOperation : BaseOperation
    {
        /// <summary>
        /// Результирующий объект.
        /// </summary>
        private readonly Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>> m_Result;

        /// <summary>
        /// Идентификатор машины.
        /// </summary>
        private readonly Guid m_machineID;

        /// <summary>
        /// Идентификатор точки измерения.
        /// </summary>
        private readonly Guid m_pointID;

        /// <summary>
        /// Идентификатор измерения.
        /// </summary>
        private readonly Guid m_eventID;

        /// <summary>
        /// Конструктор класса GetRelBandAPFDataForStartStopWaysOperation.
        /// </summary>
        /// <param name="parentOperation">Parent operation.</param>
        /// <param name="contextObject">Основные свойства объекта в текущем контексте.</param>
        /// <param name="machineID">Идентификатор машины для которой осуществляется операция.</param>
        /// <param name="pointID">Идентификато точки измерения,  по которой выбирается соответствующее измерение.</param>
        /// <param name="eventID">Идентификато события (измерения), по которому читается bb (ApfDev) файл сигналов пробегов</param>
        public GetRelBandAPFDataForStartStopWaysOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid machineID,
            Guid pointID,
            Guid eventID)
          : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetRelBandAPFDataForStartStopWaysOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;

            m_machineID = machineID;
            m_pointID = pointID;
            m_eventID = eventID;
            // The dictionary starts empty and only ReadDeviceDataFile adds to it, so after a
            // failure it may hold data for only some multipliers, or none.
            m_Result = new Dictionary<Int32, Dictionary<DirectionTypes, TrendsAPFDataDO>>();
        }

        /// <summary>
        /// Получение результата выполненного действия.
        /// </summary>
        /// <param name="Result">Результат выполнения</param>
        /// <returns>Признак возможности получения результата.</returns>
        public override bool GetResult(out object Result)
        {
            // Returns the live dictionary, not a copy, and the return value is always true.
            Result = m_Result;
            return true;    
        }

        /// <summary>
        /// Полный алгоритм выполнения операции.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                string bbFileName = ReadFileName();
                // ReadFileName returns null when the query finds no row, and an empty string when
                // the stored name is empty. Both lead to the no-data error below.
                if (!string.IsNullOrEmpty(bbFileName))
                {
                    // The name comes from the database, so the file may be absent from the archive
                    // folder. That case gets its own error message.
                    if (File.Exists(bbFileName))
                    {
                        ReadDeviceDataFile(bbFileName);
                    }
                    else
                    {
                        VDException vdEx = new VDException(m_OperationName, MessageType.ERROR,
                            -1, 
                            "DoExecute",
                            ResourceLoaderStr.GetString("OpGetAPFDataForStartStopWaysErrorCannotFindFile"),
                            ReportType.WND_AND_FILE);
                        throw vdEx;
                    }
                }
                else
                {
                    VDException vdEx = new VDException(m_OperationName, MessageType.ERROR,
                        -1, 
                        "DoExecute",
                        ResourceLoaderStr.GetString("OpGetAPFDataForStartStopWaysErrorNoDataInDB"),
                        ReportType.WND_AND_FILE);
                    throw vdEx;
                }
            }
            catch (Exception ex)
            {
                // Reports the two errors thrown above as well as any failure from the query or the
                // file reading. It then rethrows with a bare throw, which keeps the original stack
                // trace.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            } // catch
        }

        /// <summary>
        /// Возвращает полное имя bb файла сигналов пробегов.
        /// </summary>
        private string ReadFileName()
        {
            string filePath;

            // строим путь к архиву bb дев/апф файлов
            string bbDevApfPathName = string.Format(@"{0}\{1}\{2}\", 
                                                        m_ContextObject.DBCatalog, m_SQLConnection.Database, @"\DeviceAPF\");

            // Declared outside the try so the finally block can dispose of it even when execution
            // throws.
            SqlCommand snCommand = null;
            try
            {
                // All three IDs filter the join. If several rows still match, ExecuteScalar uses
                // only the first column of the first row.
                const string commandText = @"SELECT FI.FILENAME 
                FROM TMEASUREMENT_FILES_INFO FI 
		        JOIN TMEASUREMENTS MS ON FI.MEASUREMENT_ID = MS.MEASUREMENT_ID 
                JOIN TMACHINE_EVENTS ME ON MS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                WHERE
                    ME.MACHINE_ID = @MACHINE_ID AND MS.POINT_ID = @POINT_ID 
                    AND ME.MACHINE_EVENT_ID = @MACHINE_EVENT_ID";

                snCommand = new SqlCommand(commandText, m_SQLConnection);
                snCommand.Parameters.AddWithValue("@MACHINE_ID", m_machineID);
                snCommand.Parameters.AddWithValue("@POINT_ID", m_pointID);
                snCommand.Parameters.AddWithValue("@MACHINE_EVENT_ID", m_eventID);
                snCommand.CommandTimeout = 0;

                // ExecuteScalar returns null when no row matches, and the cast keeps it null. A
                // NULL FILENAME arrives as DBNull instead, and the cast to string throws
                // InvalidCastException.
                filePath = (string)snCommand.ExecuteScalar();
                if (!string.IsNullOrEmpty(filePath))
                {
                    // Only a non-empty name gets the archive folder in front of it, so DoExecute
                    // can still tell the missing-name case apart.
                    filePath = bbDevApfPathName + filePath;
                }
            }
            finally
            {
                if (snCommand != null)
                {
                    snCommand.Dispose();
                }
            }

            return filePath;
        }

        /// <summary>
        /// Читает файл bb апф дев данных и заполняет сиснхронизированные данные
        /// пролатов и направлений.
        /// </summary>
        private void ReadDeviceDataFile(string FileName)
        {
            Astd3APFDeviceDataFile2 devApfDataFile = null;

            try
            {
                // read APF_DEV file
                devApfDataFile = new Astd3APFDeviceDataFile2();
                // Opened read-only. The finally block closes the file whether or not reading
                // succeeds, including when Open itself throws.
                devApfDataFile.Open(FileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD3_FOPEN_READ);

                // Each multiplier gets its own inner dictionary. Add throws ArgumentException if
                // the multiplier is already a key, so m_Result must not hold it before this loop.
                foreach (ushort multiplier in devApfDataFile.Data.GetMultipliers())
                {
                    m_Result.Add(multiplier, new Dictionary<DirectionTypes, TrendsAPFDataDO>());
                    foreach (ushort channelIndex in devApfDataFile.Data.GetMultiplierChannels(multiplier))
                    {
                        TrendsAPFDataDO trendAPFData = new TrendsAPFDataDO();
                        // FirstTime, unit type and value type belong to the whole file and are
                        // copied into each channel's object. The region properties start as fresh
                        // defaults.
                        trendAPFData.FirstTime = devApfDataFile.FirstTime;
                        trendAPFData.ParamProps = new ParameterProperties();
                        trendAPFData.ParamProps.UnitType = devApfDataFile.UnitType;
                        trendAPFData.ParamProps.ParameterValueType = devApfDataFile.ValueType;
                        trendAPFData.ParamRegionProps = new ParamRegionProperties();
                        // Amplitudes and phases are both read with APFValueType.APF_SUM, and
                        // frequencies for the same multiplier and channel, so the three arrays
                        // describe one channel.
                        trendAPFData.AvgAmplitudes = devApfDataFile.Data.GetAmpl(APFValueType.APF_SUM, multiplier, channelIndex);
                        trendAPFData.AvgPhases = devApfDataFile.Data.GetPhase(APFValueType.APF_SUM, multiplier, channelIndex);
                        trendAPFData.Frequencies = devApfDataFile.Data.GetFrequency(multiplier, channelIndex);
                        // The inner key is the channel's direction. If two channels of one
                        // multiplier share a direction, the later channel's data replaces the
                        // earlier one.
                        m_Result[multiplier][devApfDataFile.Direction[channelIndex]] = trendAPFData;
                    }
                }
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
