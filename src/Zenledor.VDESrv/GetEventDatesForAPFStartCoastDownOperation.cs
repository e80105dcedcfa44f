/*
 * Lists a machine's APF start and coast-down events that have measurements for one point, keyed by
 * event ID, and records which vibration directions their data files contain. DoExecute joins
 * events to measurements and file info, which gives one row per file. For each row it reuses or
 * creates the event object, sets its time, ID and comment, and passes the object to
 * ReadDeviceDataFile if the file exists. ReadDeviceDataFile sets a direction flag for each channel
 * found. Failures are wrapped in VDSrvException, reported and thrown, and GetResult returns the
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Zenledor.Astd3DataFiles;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
namespace Zenledor.VDESrv
{
    internal sealed class GetEventDatesForAPFStartCoastDownOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        private readonly Dictionary<Guid, MachineEventDO> m_Result = new Dictionary<Guid, MachineEventDO>(0);

        public GetEventDatesForAPFStartCoastDownOperation(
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

        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                // This is the same DeviceAPF folder layout as the other APF readers, with the same
                // doubled separators.
                string directoryName = string.Format("{0}\\{1}\\{2}\\", m_ContextObject.DBCatalog, m_SQLConnection.Database, "\\DeviceAPF\\");

                command = new SqlCommand(@"
                    SELECT ME.EVENT_TIME, ME.MACHINE_EVENT_ID, ME.COMMENT, FI.FILENAME  
                        FROM TMACHINE_EVENTS ME
                        INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                        INNER JOIN TMEASUREMENT_FILES_INFO FI ON FI.MEASUREMENT_ID = M.MEASUREMENT_ID 
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        (ME.TYPE_EVENT_ID = @TYPE_EVENT_ID_1 OR ME.TYPE_EVENT_ID = @TYPE_EVENT_ID_2)
                        AND M.POINT_ID = @POINT_ID
                    ORDER BY ME.EVENT_TIME", m_SQLConnection);

                // A CommandTimeout of 0 removes the query time limit.
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                command.Parameters.AddWithValue("@POINT_ID", m_PointID);
                // The two event type parameters restrict the rows to start and coast-down events.
                command.Parameters.AddWithValue("@TYPE_EVENT_ID_1", MachineEventTypes.PTStartAPF);
                command.Parameters.AddWithValue("@TYPE_EVENT_ID_2", MachineEventTypes.PTCoastAPF);

                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    Guid eventId = (Guid)reader["MACHINE_EVENT_ID"];
                    MachineEventDO data;
                    // One event can have several file rows. TryGetValue makes those rows update
                    // the same object, so their direction flags combine.
                    if (!m_Result.TryGetValue(eventId, out data))
                    {
                        data = new MachineEventDO();
                    }
                    // Time and comment are rewritten on every row of the event with the same
                    // values from its columns.
                    data.EventTime = (DateTime)reader["EVENT_TIME"];
                    data.EventId = (Guid)reader["MACHINE_EVENT_ID"];
                    // A NULL comment is read as null; a NULL file name would fail its cast because
                    // the query has no ISNULL.
                    data.Comment = reader["COMMENT"] as string;
                    string fileName = (string)reader["FILENAME"];

                    // A file that is missing on disk is skipped silently, so the event is still
                    // listed with its direction flags left as they were.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        fileName = directoryName + fileName;
                        if (File.Exists(fileName))
                        {
                            ReadDeviceDataFile(fileName, data);
                        }
                    }
                    // An event is added once; later files for the same event add their direction
                    // flags to the stored object.
                    if (!m_Result.ContainsKey(data.EventId))
                    {
                        m_Result.Add(data.EventId, data);
                    }
                }
            }
            catch (Exception exc)
            {
                // Callers receive the VDSrvException wrapper rather than the original exception
                // type.
                VDSrvException vdsrvExc = new VDSrvException(exc);

                VDException.Report(vdsrvExc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdsrvExc;
            }
            finally
            {
                // The finally block runs after the catch, closing the reader before the command is
                // disposed.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null) { command.Dispose(); }
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        private void ReadDeviceDataFile(string FileName, MachineEventDO data)
        {
            Astd3APFDeviceDataFile2 file = null;

            try
            {
                file = new Astd3APFDeviceDataFile2();
                file.Open(FileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.APF_FO_READONLY);

                // Flags are only ever set to true. Channels from several files of one event add
                // up, and nothing clears a flag.
                for (int i = 0; i < file.ChannelsCount; i++)
                {
                    DirectionTypes currDirection = file.Direction[i];
                    switch (currDirection)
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
                        // Direction values other than horizontal, vertical and axial leave the
                        // flags unchanged.
                        default:
                            break;
                    }
                }
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                }
            }
        }
    }
}
