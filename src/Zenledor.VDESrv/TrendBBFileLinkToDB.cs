/*
 * Records a trend or black-box data file in the database within the caller's transaction.
 * LinkFileToDB detects the file's format, opens it read-only, and inserts one machine-event row
 * under a freshly generated GUID. It then runs a single measurement command once for each distinct
 * point the file refers to. That command inserts a measurement row tied to the event and a
 * file-info row holding the file name. Older formats list point IDs directly, while package trend
 * formats carry parameter tags that GetPointIDByTags turns into TPOINT IDs through lookup queries.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.AstdFilesCommon;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// "Привязывает" бб или тренд файл к БД
    /// </summary>
    internal sealed class TrendBBFileLinkToDB
    {
        /// <summary>
        /// Every command is built on this connection and transaction, so all inserts and lookups
        /// join the caller's transaction. This class never commits, rolls back or disposes either
        /// of them.
        /// </summary>
        private readonly SqlConnection m_Connection;
        private readonly SqlTransaction m_Transaction;

        #region Конструктор

        public TrendBBFileLinkToDB(SqlConnection connection, SqlTransaction transaction)
        {
            m_Connection = connection;
            m_Transaction = transaction;
        }

        #endregion

        #region Открытые обьявления

        /// <summary>
        /// "Привязывает" бб или тренд файл к БД
        /// </summary>
        /// <param name="fileName">Полный путь к файлу</param>
        /// <param name="regime">Обороты при записи трендов</param>
        public void LinkFileToDB(string fileName, int? regime)
        {
            // Declared outside the try so the finally block can close it; it stays null if
            // detection or construction throws before a reader exists.
            Astd3DataFilesBase dataFile = null;

            try
            {
                // The detected type picks the reader class here. The switches below use it again
                // to pick which header fields, event type and point source to use.
                Astd3DataFileTypes fileType = new CheckFileType().GetFileType(fileName);
                switch (fileType)
                {
                    case Astd3DataFileTypes.BBFile:
                        {
                            dataFile = new Astd3BBFile();
                            break; 
                        }
                    case Astd3DataFileTypes.TrendFileCurrent:
                        {
                            dataFile = new Astd3TndFile();
                            break;
                        }
                    case Astd3DataFileTypes.PkgTrendFileV1_Current:
                        {
                            dataFile = new Astd3TndFile3(Astd3DataFileTypes.PkgTrendFileV1_Current);
                            break;
                        }
                    case Astd3DataFileTypes.PkgTrendFileV2_Current:
                        {
                            dataFile = new Astd3TndFile3(Astd3DataFileTypes.PkgTrendFileV2_Current);
                            break;
                        }
                }
                // Opened read-only. Every value bound to the commands below is read from the
                // opened file, so Open must succeed before any SQL runs.
                dataFile.Open(fileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_MODE_RDONLY);
                
                //С этим же идентификатором создадим запись и в таблице TMACHINE_EVENTS
                Guid currentMachineEventGUID;
                //C этим же идентификатором создаим запись и в таблице TMEASUREMENTS
                currentMachineEventGUID = Guid.NewGuid();
                #region Вставка записи в таблицу TMACHINE_EVENTS
                // Inserts the single TMACHINE_EVENTS row for this file under
                // currentMachineEventGUID, with IS_BASIC 0 and an empty comment. The measurement
                // command below reuses the same GUID as its foreign key, so this insert has to run
                // first.
                using (SqlCommand command = new SqlCommand(@"
                    IF NOT EXISTS
                    (
                        SELECT * FROM TMACHINE_EVENTS
                        WHERE 
                            MACHINE_EVENT_ID = @MACHINE_EVENT_ID AND
                            EVENT_TIME = @EVENT_TIME AND
                            TYPE_EVENT_ID = @TYPE_EVENT_ID AND
                            MACHINE_ID = @MACHINE_ID AND
                            REGIME = @REGIME
                    )
                    INSERT INTO TMACHINE_EVENTS (MACHINE_EVENT_ID, EVENT_TIME, EVENT_END_TIME, TYPE_EVENT_ID, MACHINE_ID, IS_BASIC, REGIME, COMMENT)
                    VALUES (@MACHINE_EVENT_ID, @EVENT_TIME, @EVENT_END_TIME, @TYPE_EVENT_ID, @MACHINE_ID, 0, @REGIME, '')", m_Connection, m_Transaction))
                {
                    command.CommandTimeout = 0;// ждать выполнения запроса до его завершения
                    command.Parameters.AddWithValue("@MACHINE_EVENT_ID", currentMachineEventGUID);
                    // Maps each format to its event type: TrendFileCurrent and
                    // PkgTrendFileV1_Current are recorded as TrendRecording, while BBFile and
                    // PkgTrendFileV2_Current are recorded as AlertActivation.
                    switch (fileType)
                    {
                        case Astd3DataFileTypes.TrendFileCurrent:
                        {
                            command.Parameters.AddWithValue("@EVENT_TIME",  CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile).TmData.FirstTime));
                            command.Parameters.AddWithValue("@EVENT_END_TIME",  CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile).TmData.LastTime));  
                            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.TrendRecording);  
                            command.Parameters.AddWithValue("@MACHINE_ID", (dataFile as Astd3TndFile).Identifier.MachineUniqID);    
                            break;
                        }
                        case Astd3DataFileTypes.PkgTrendFileV1_Current:
                        {
                            command.Parameters.AddWithValue("@EVENT_TIME",  CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile3).BeginTime));
                            // For package trend files the stored end time is EndTime minus one
                            // TimeStep. For example, an EndTime of 12:00:10.000 with a TimeStep of
                            // 10,000,000 ticks (one second) stores 12:00:09.000 before rounding.
                            command.Parameters.AddWithValue("@EVENT_END_TIME", CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile3).EndTime.AddTicks(-(dataFile as Astd3TndFile3).TimeStep)));
                            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.TrendRecording);      
                            command.Parameters.AddWithValue("@MACHINE_ID", (dataFile as Astd3TndFile3).MachineUniqueID);    
                            break;
                        }
                        case Astd3DataFileTypes.BBFile:
                        {
                            command.Parameters.AddWithValue("@EVENT_TIME",  CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3BBFile).TmData.FirstTime));
                            command.Parameters.AddWithValue("@EVENT_END_TIME", CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3BBFile).TmData.LastTime)); 
                            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.AlertActivation);    
                            command.Parameters.AddWithValue("@MACHINE_ID", (dataFile as Astd3BBFile).Identifier.MachineUniqID);    
                            break;
                        }
                        case Astd3DataFileTypes.PkgTrendFileV2_Current:
                        {
                            command.Parameters.AddWithValue("@EVENT_TIME",  CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile3).BeginTime));
                            command.Parameters.AddWithValue("@EVENT_END_TIME", CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile3).EndTime.AddTicks(-(dataFile as Astd3TndFile3).TimeStep)));
                            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.AlertActivation);       
                            command.Parameters.AddWithValue("@MACHINE_ID", (dataFile as Astd3TndFile3).MachineUniqueID);    
                            break;
                        }
                    }
                    // A null regime is stored as 0, so a call with regime null writes 0 and a call
                    // with regime 3000 writes 3000.
                    command.Parameters.AddWithValue("@REGIME", (regime == null ? 0 : (int)regime));
                    command.ExecuteNonQuery();
                }
                #endregion Вставка записи в таблицу TMACHINE_EVENTS

                #region Вставка записей в таблицу TMEASUREMENTS
                // For one point this batch does four things. It returns without change if POINT_ID
                // is not in TPOINT. It also returns if this event already has a measurement for
                // that point with the given event type. Otherwise it inserts a measurement with a
                // server-generated ID and then a TMEASUREMENT_FILES_INFO row linking that
                // measurement to the file name.
                using (SqlCommand command = new SqlCommand(@"
                        IF NOT EXISTS (SELECT * FROM TPOINT WHERE POINT_ID = @POINT_ID)
	                        RETURN

                        DECLARE @MEASUREMENT_EXISTS INT
                        
                        SELECT @MEASUREMENT_EXISTS = COUNT(*)
                        FROM
	                        TMACHINE_EVENTS ME
	                        INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                        WHERE 
	                        M.MACHINE_EVENT_ID = @MACHINE_EVENT_ID AND
	                        M.POINT_ID = @POINT_ID
	                        AND ME.TYPE_EVENT_ID = @TYPE_EVENT_ID

                        IF @MEASUREMENT_EXISTS <> 0
	                        RETURN

                        DECLARE @MEASUREMENT_ID UNIQUEIDENTIFIER
                        SET @MEASUREMENT_ID = NEWID()

                        INSERT INTO TMEASUREMENTS
                            (MEASUREMENT_ID, MEASURE_TIME, PARAMETER_SETTING_ID, MACHINE_EVENT_ID,
                            POINT_ID, CHANNEL_SETTING_ID, COMMENT)
                        VALUES (@MEASUREMENT_ID, @EVENT_TIME, NULL, @MACHINE_EVENT_ID, @POINT_ID, NULL, '')
                    
                        IF NOT EXISTS
                        (
                            SELECT * FROM TMEASUREMENT_FILES_INFO
                            WHERE 
                                MEASUREMENT_ID = @MEASUREMENT_ID AND
                                FILENAME = @FILENAME
                        )

                        INSERT INTO TMEASUREMENT_FILES_INFO (FILE_INFO_ID, MEASUREMENT_ID, FILENAME)
                        VALUES (NEWID(), @MEASUREMENT_ID, @FILENAME)", m_Connection, m_Transaction))
                {
                    command.CommandTimeout = 0;// ждать выполнения запроса до его завершения
                    // Same GUID as the event inserted above, so every measurement row created here
                    // belongs to that event.
                    command.Parameters.AddWithValue("@MACHINE_EVENT_ID", currentMachineEventGUID);              
                    // The measurement time differs by format. Trend formats use the file's start
                    // (FirstTime or BeginTime). BBFile uses TmData.LastTime, and
                    // PkgTrendFileV2_Current uses EndTime minus one TimeStep, which is the same
                    // end value written to the event above.
                    switch (fileType)
                    {
                        case Astd3DataFileTypes.TrendFileCurrent:
                        {
                            command.Parameters.AddWithValue("@EVENT_TIME", CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile).TmData.FirstTime));
                            command.Parameters.AddWithValue("@MACHINE_ID", (dataFile as Astd3TndFile).Identifier.MachineUniqID);
                            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.TrendRecording);
                            break;
                        }
                        case Astd3DataFileTypes.PkgTrendFileV1_Current:
                        {
                            command.Parameters.AddWithValue("@EVENT_TIME", CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile3).BeginTime));
                            command.Parameters.AddWithValue("@MACHINE_ID", (dataFile as Astd3TndFile3).MachineUniqueID);
                            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.TrendRecording);
                            break;
                        }
                        case Astd3DataFileTypes.BBFile:
                        {
                            command.Parameters.AddWithValue("@EVENT_TIME", CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3BBFile).TmData.LastTime));
                            command.Parameters.AddWithValue("@MACHINE_ID", (dataFile as Astd3BBFile).Identifier.MachineUniqID);
                            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.AlertActivation);
                            break;
                        }
                        case Astd3DataFileTypes.PkgTrendFileV2_Current:
                        {
                             command.Parameters.AddWithValue("@EVENT_TIME", CommonRoutines.RoundTimeTo10Millisecond((dataFile as Astd3TndFile3).EndTime.AddTicks(-(dataFile as Astd3TndFile3).TimeStep)));
                            command.Parameters.AddWithValue("@MACHINE_ID", (dataFile as Astd3TndFile3).MachineUniqueID);
                            command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.AlertActivation);
                            break;
                        }
                    }
                    // Guid.Empty is only a placeholder so the parameter exists; each loop below
                    // overwrites its Value before every execution.
                    command.Parameters.AddWithValue("@POINT_ID", Guid.Empty);
                    // Only the name and extension are stored, not the directory; for example
                    // D:\Trends\a.tnd is stored as a.tnd.
                    command.Parameters.AddWithValue("@FILENAME", Path.GetFileName(fileName));
                    // Tracks points already sent, so a point ID that appears more than once in the
                    // file is executed only once, with its first occurrence.
                    List<Guid> saveIDs = new List<Guid>();
                    switch (fileType)
                    {
                        case Astd3DataFileTypes.TrendFileCurrent:
                        {
                            // Old-format trend and BB files expose point IDs directly through
                            // IDLinks, so no tag lookup is needed.
                            foreach (IASTD3IDTagLink pointLink in (dataFile as Astd3TndFile).IDLinks)
                            {
                                if (!saveIDs.Contains(pointLink.ID))
                                {
                                    command.Parameters["@POINT_ID"].Value = pointLink.ID;
                                    command.ExecuteNonQuery();
                                    saveIDs.Add(pointLink.ID);
                                }
                            }
                            break;
                        }
                        case Astd3DataFileTypes.PkgTrendFileV1_Current:
                        case Astd3DataFileTypes.PkgTrendFileV2_Current:
                        {
                                // Package trend files carry parameter tags rather than point IDs;
                                // each tag is resolved to a TPOINT ID first. The returned list can
                                // contain repeats, which saveIDs filters out.
                                List<Guid> pointIDs = GetPointIDByTags(dataFile as Astd3TndFile3);
                                foreach (Guid pointID in pointIDs)
                                {
                                    if (!saveIDs.Contains(pointID))
                                    {
                                        command.Parameters["@POINT_ID"].Value = pointID;
                                        command.ExecuteNonQuery();
                                        saveIDs.Add(pointID);
                                    }
                                }
                            break; 
                        }
                        case Astd3DataFileTypes.BBFile:
                        {
                            foreach (IASTD3IDTagLink pointLink in (dataFile as Astd3BBFile).IDLinks)
                            {
                                if (!saveIDs.Contains(pointLink.ID))
                                {
                                    command.Parameters["@POINT_ID"].Value = pointLink.ID;
                                    command.ExecuteNonQuery();
                                    saveIDs.Add(pointLink.ID);
                                }
                            }
                            break;
                        }
                    }
                }
                #endregion
            }
            finally
            {
                // Runs whether the inserts succeed or throw, so the file handle is released even
                // when the transaction work fails.
                if (dataFile != null)
                {
                    dataFile.Close();//закроем открытый файл
                }
            }
        }
       /// <summary>
        /// Определяет идентификаторы записей в TPOINT по тегам параметров
        /// </summary>
        /// <param name="file">Трендфайл</param>
        /// <returns>Идентификаторы точек TPOINT</returns>
        private List<Guid> GetPointIDByTags(Astd3TndFile3 file)
        {
            // These locals receive the parts of each tag through ref arguments of the split calls.
            // Only channelOrPointNumber is used afterwards; the other parts are filled but not
            // read.
            ushort channelOrPointNumber = 0;
            Zenledor.TagConversionUtilsLib.ParameterTagIDs paramTagID = Zenledor.TagConversionUtilsLib.ParameterTagIDs.undefinedParameterTagID;
            byte valueOrZoneOrStateTagID = 0;
            byte propTagID = 0;

            // Collects one ID per tag that resolves to a point, in tag order. It can hold the same
            // ID more than once when several parameters belong to the same point.
            var pointIDs = new List<Guid>();

            var parameterTags = file.ParamTags;

            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                // One query serves all three signal types. When @SIGNAL_TYPE equals the vibro
                // value, the point is found by number through the machine's model element links.
                // Otherwise it is found through the channel settings and parameter links, filtered
                // by the parameter's signal type. In both branches the point must belong to the
                // machine identified by @MACHINE_ID.
                command = new SqlCommand(@"
                --/Если вибро точка, то идентификатор ее получаем через модель агрегата
                --/@DOSignalTypeVibro - переменная из DomainObject.SignalTypes.SignalTypeParameter
                IF @SIGNAL_TYPE = @DOSignalTypeVibro
                SELECT P.POINT_ID
                FROM TPOINT P
                    INNER JOIN TPOINT_ELEMENT_MM_LINKS PEMML ON PEMML.POINT_ID = P.POINT_ID
	                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMMS ON PEMML.ELEMENT_MODEL_IN_MM_SETTING_ID = EMIMMS.ELEMENT_MODEL_IN_MM_SETTING_ID
	                INNER JOIN TMACHINE_MODEL_SETTINGS MMS ON EMIMMS.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
	                INNER JOIN TMACHINES M ON MMS.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                WHERE
                    P.POINT_NUMBER = @POINT_NUMBER AND
                    M.MACHINE_ID = @MACHINE_ID
                --/Если режимная или тахоточка, то получаем ее идентификатор таблицу TCHANNEL_PARAMETER_LINKS
                ELSE
                SELECT P.POINT_ID
                FROM TPOINT P
                    INNER JOIN TPOINT_MM_SETTINGS_LINKS PMMSL ON PMMSL.POINT_ID = P.POINT_ID
                    INNER JOIN TMACHINES M ON M.MACHINE_MODEL_SETTING_ID = PMMSL.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TCHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                WHERE
                    P.POINT_NUMBER = @POINT_NUMBER AND
                    M.MACHINE_ID = @MACHINE_ID AND
                    PS.SIGNAL_TYPE_ID = @SIGNAL_TYPE", m_Connection, m_Transaction);
                command.CommandTimeout = 0;

                // Parameters are created once with initial values and only their Values change per
                // tag, so the command is prepared once and reused for the whole loop.
                command.Parameters.AddWithValue("@POINT_NUMBER", (int)channelOrPointNumber);
                command.Parameters.AddWithValue("@MACHINE_ID", file.MachineUniqueID);
                command.Parameters.AddWithValue("@SIGNAL_TYPE", 0);
                // Passed as a parameter so the SQL can compare @SIGNAL_TYPE against the vibro
                // constant without hard-coding its value in the query text.
                command.Parameters.AddWithValue("@DOSignalTypeVibro", SignalTypes.SignalTypeVibro);

                // Each tag is tested as vibro first, then regime, then tacho, and the first split
                // that succeeds sets the point number and signal type. If none succeeds, the
                // parameter values are not updated and the query runs with whatever values the
                // previous tag left.
                foreach (var parameterTag in parameterTags)
                {
                    if (Zenledor.TagConversionUtilsLib.TagConverter.SplitVibroParameterTag(parameterTag.Tag64.TagID, ref channelOrPointNumber, ref paramTagID, ref valueOrZoneOrStateTagID, ref propTagID))
                    {
                        command.Parameters["@POINT_NUMBER"].Value = (int)channelOrPointNumber;
                        command.Parameters["@SIGNAL_TYPE"].Value = SignalTypes.SignalTypeVibro;
                    }
                    else if (Zenledor.TagConversionUtilsLib.TagConverter.SplitRegimeParameterTag(parameterTag.Tag64.TagID, ref channelOrPointNumber, ref paramTagID))
                    {
                        command.Parameters["@POINT_NUMBER"].Value = (int)channelOrPointNumber;
                        command.Parameters["@SIGNAL_TYPE"].Value = SignalTypes.SignalTypeRegime;
                    }
                    else if (Zenledor.TagConversionUtilsLib.TagConverter.SplitTachoParameterTag(parameterTag.Tag64.TagID, ref channelOrPointNumber, ref paramTagID))
                    {
                        command.Parameters["@POINT_NUMBER"].Value = (int)channelOrPointNumber;
                        command.Parameters["@SIGNAL_TYPE"].Value = SignalTypes.SignalTypeTacho;
                    }
                    // Only one open reader per connection is allowed by default, so the reader
                    // must be closed at the end of each pass before the next ExecuteReader call.
                    reader = command.ExecuteReader();
                    Guid resultPointID = Guid.Empty;
                    // Only the first row's POINT_ID is taken; a DBNull value or an empty result
                    // leaves resultPointID as Guid.Empty.
                    if (reader.Read())
                    {
                        resultPointID = reader["POINT_ID"] != DBNull.Value ? new Guid(reader["POINT_ID"].ToString()) : Guid.Empty;
                    }
                    // A second row means the tag matched more than one point, and the whole lookup
                    // fails with an exception instead of choosing one of them.
                    if (reader.Read())
                    {
                        throw new Exception();
                    }
                    // Tags that match no point are skipped silently, so the returned list can be
                    // shorter than the tag list, or empty.
                    if (resultPointID != Guid.Empty)
                    {
                        pointIDs.Add(resultPointID);
                    }
                    // Closing here frees the connection for the next tag's query. If a query
                    // throws, the reader is left open and the finally block closes it instead.
                    reader.Close();
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // The command and any reader still open are released on both the normal path and
                // the exception path; the exception itself is rethrown unchanged by the catch
                // above.
                if (command != null)
                {
                    command.Dispose();
                }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }

            // If ParamTags is empty, the loop does not run and an empty list is returned, so the
            // caller adds no measurements.
            return pointIDs;
        }
        #endregion
    }
}
