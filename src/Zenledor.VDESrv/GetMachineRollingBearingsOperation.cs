/*
 * Reads the rolling bearings set up at the measurement points of one machine element. For each
 * point setting, it pairs the bearings linked for this machine with the bearings linked through
 * the element's point settings. GetElementBearings and GetMachineBearings each run one query over
 * the same machine and element IDs and group the returned rows into a dictionary keyed by
 * POINT_SETTING_ID. DoExecute calls them in that order on the shared m_SQLConnection and merges
 * both dictionaries into m_Result, which GetResult hands out.
 */
using Zenledor.DomainObjects;
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using System.Data;

namespace Zenledor.VDESrv
{
    internal sealed class GetMachineRollingBearingsOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_MachineElementID;

        public GetMachineRollingBearingsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid machineElementID)
            : base(parentOperation, contextObject)
        {
            // The operation gets its display name from a resource string and is declared a
            // structure read that requests the BlockForStructRead state with rights S. m_UseSQL is
            // set to true, and both helpers issue their commands on the inherited m_SQLConnection.
            m_OperationName = ResourceLoaderStr.GetString("GetMachineRollingBearingsOperation");
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_MachineElementID = machineElementID;
        }

        /// <summary>
        /// Keyed by POINT_SETTING_ID. Each pair's Key holds the list from GetMachineBearings and
        /// its Value the list from GetElementBearings; either side is null when that query gave no
        /// rows for the point. A second DoExecute on the same instance would call Add with keys
        /// already present, which Dictionary rejects with ArgumentException.
        /// </summary>
        private readonly Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>> m_Result = new Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>>();

        /// <summary>
        /// Подшипники без агрегата
        /// </summary>
        private void GetElementBearings(out Dictionary<Guid, List<RollingBearingDO>> result)
        {
            // Created before the query runs, so a query with no rows yields an empty dictionary,
            // never null.
            result = new Dictionary<Guid, List<RollingBearingDO>>();
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                // Guid.Empty means no group is open yet. The first row's ID replaces it, and rows
                // are then collected into BearingList until the ID changes.
                Guid PointSettingID = Guid.Empty;
                List<RollingBearingDO> BearingList = new List<RollingBearingDO>();

                // Element-level links: bearing settings are reached through
                // TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS by POINT_SETTING_ID, and the machine
                // contributes only its MACHINE_MODEL_SETTING_ID. Inner joins drop points without a
                // bearing link and bearings whose manufacturer or type row is missing; the type
                // must also belong to the same manufacturer. Only the rotation setting is
                // optional. Rows come back in point-number order.
                command = new SqlCommand(@"
                SELECT
	                PS.POINT_SETTING_ID,
                    RB.ROLLING_BEARING_ID, RB.NAME, RB.ADDITIONAL_NAME, RB.SOURCE, RB.COMMENT, RB.BPFI, RB.BPFO, 
                    RB.BSF, RB.FTF, RB.INNER_RING_DIAMETER, RB.OUTER_RING_DIAMETER, 
                    RB.CONTACT_ANGLE, RB.ROLLING_ELEMENTS_DIAMETER, RB.ROLLING_ELEMENTS_NUMBER, 
                    MF.MANUFACTURER_NAME, TP.ROLLING_BEARING_TYPE_NAME, 
	                RS.ROTATION_NUMBER
                FROM TMACHINES M
                -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
                INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                --НАСТРОЙКИ ПОДШИПНИКА НА ЭЛЕМЕНТЕ
                JOIN TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS EMP_BS ON EMP_BS.POINT_SETTING_ID = PS.POINT_SETTING_ID 
                JOIN TROLLING_BEARINGS_SETTINGS BS ON BS.ROLLING_BEARING_SETTING_ID = EMP_BS.ROLLING_BEARING_SETTING_ID 
                JOIN TROLLING_BEARINGS RB ON RB.ROLLING_BEARING_ID = BS.ROLLING_BEARING_ID 
                JOIN TROLLING_BEARING_MANUFACTURERS MF ON MF.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                JOIN TROLLING_BEARING_TYPES TP ON TP.ROLLING_BEARING_TYPE_ID = RB.ROLLING_BEARING_TYPE_ID 
                AND TP.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EMP_BS.ROTATION_SETTING_ID
                WHERE
	                M.MACHINE_ID = @MACHINE_ID AND
	                EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID = @MACHINE_ELEMENT_ID
                ORDER BY P.POINT_NUMBER", this.m_SQLConnection);

                // Zero removes the time limit, so a slow query holds the operation until it
                // completes.
                command.CommandTimeout = 0;
                // AddWithValue infers uniqueidentifier parameters from the Guid values.
                command.Parameters.AddWithValue("@MACHINE_ID", this.m_MachineID);
                command.Parameters.AddWithValue("@MACHINE_ELEMENT_ID", this.m_MachineElementID);

                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    // The inner equality join on POINT_SETTING_ID means this column is never NULL,
                    // so the plain unboxing cast is enough.
                    Guid _PointSettingID = (Guid)reader["POINT_SETTING_ID"];

                    // Worked trace for IDs A, A, B: row 1 opens A, and row 2 goes into A's list.
                    // Row 3 stores A with two bearings and opens B with a new list. B is stored
                    // after the loop.
                    if (Guid.Empty == PointSettingID)
                    {
                        PointSettingID = _PointSettingID;
                    }
                    else if (PointSettingID != _PointSettingID)
                    {
                        // If an ID that was already stored turns up again later in the row order,
                        // Add throws ArgumentException and the catch reports it.
                        result.Add(PointSettingID, BearingList);
                        PointSettingID = _PointSettingID;
                        // A new list is needed because the previous one now belongs to the
                        // dictionary entry.
                        BearingList = new List<RollingBearingDO>();
                    }

                    RollingBearingDO bearing = new RollingBearingDO();
                    // NAME, SOURCE, MANUFACTURER_NAME, ROLLING_BEARING_TYPE_NAME and the four
                    // frequencies are cast without a DBNull check, so a NULL in any of them throws
                    // InvalidCastException.
                    bearing.Properties.Name = (string)reader["NAME"];
                    if (!(reader["ADDITIONAL_NAME"] is DBNull))
                    {
                        bearing.Properties.AdditionalName = (string)reader["ADDITIONAL_NAME"];
                    }
                    bearing.Source = (int)reader["SOURCE"];

                    bearing.Properties.BearingManufacturer = (string)reader["MANUFACTURER_NAME"];
                    bearing.Properties.BearingType = (string)reader["ROLLING_BEARING_TYPE_NAME"];
                    // Unboxing to float requires the column to arrive as Single, that is SQL real.
                    // A column of SQL type float arrives as Double, and the cast fails.
                    bearing.Properties.BPFI = (float)reader["BPFI"];
                    bearing.Properties.BPFO = (float)reader["BPFO"];
                    bearing.Properties.BSF = (float)reader["BSF"];
                    bearing.Properties.FTF = (float)reader["FTF"];

                    // A NULL geometry value becomes -1 here and in the next four checks, so a
                    // negative contact angle, diameter or element count means the database holds
                    // none.
                    if (!(reader["CONTACT_ANGLE"] is DBNull))
                    {
                        bearing.Properties.ContactAngle = (float)reader["CONTACT_ANGLE"];
                    }
                    else
                    {
                        bearing.Properties.ContactAngle = -1;
                    }

                    if (!(reader["INNER_RING_DIAMETER"] is DBNull))
                    {
                        bearing.Properties.InnerRingDiameter = (float)reader["INNER_RING_DIAMETER"];
                    }
                    else
                    {
                        bearing.Properties.InnerRingDiameter = -1;
                    }

                    if (!(reader["OUTER_RING_DIAMETER"] is DBNull))
                    {
                        bearing.Properties.OuterRingDiameter = (float)reader["OUTER_RING_DIAMETER"];
                    }
                    else
                    {
                        bearing.Properties.OuterRingDiameter = -1;
                    }

                    if (!(reader["ROLLING_ELEMENTS_DIAMETER"] is DBNull))
                    {
                        bearing.Properties.RollingElementsDiameter = (float)reader["ROLLING_ELEMENTS_DIAMETER"];
                    }
                    else
                    {
                        bearing.Properties.RollingElementsDiameter = -1;
                    }

                    if (!(reader["ROLLING_ELEMENTS_NUMBER"] is DBNull))
                    {
                        bearing.Properties.RollingElementsNumber = (int)reader["ROLLING_ELEMENTS_NUMBER"];
                    }
                    else
                    {
                        bearing.Properties.RollingElementsNumber = -1;
                    }

                    // ROTATION_NUMBER comes from a LEFT JOIN and can be DBNull; the rotation
                    // number then keeps its default.
                    if (!(reader["ROTATION_NUMBER"] is DBNull))
                        bearing.RotationNumber = (int)reader["ROTATION_NUMBER"];

                    BearingList.Add(bearing);
                }

                // The last group is still open when the loop ends. It is stored unless no row was
                // read (the ID is still Guid.Empty) or the ID is already a key.
                if (Guid.Empty != PointSettingID && !result.ContainsKey(PointSettingID))
                {
                    result.Add(PointSettingID, BearingList);
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the client name and database name. It is then
                // rethrown as a new Exception with the same message and the original as
                // InnerException.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Closing the reader releases the connection for the next command on it, which
                // GetMachineBearings needs right after. Reader and command are null when the
                // failure came before they were created.
                if (null != reader)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (null != command)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Подшипники на самом агрегате
        /// </summary>
        private void GetMachineBearings(out Dictionary<Guid, List<RollingBearingDO>> result)
        {
            // Same grouping, column handling and error handling as GetElementBearings; only the
            // source of the bearing settings differs.
            result = new Dictionary<Guid, List<RollingBearingDO>>();
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                Guid PointSettingID = Guid.Empty;
                List<RollingBearingDO> BearingList = new List<RollingBearingDO>();

                // Machine-level links: TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS is matched by
                // POINT_ID and @MACHINE_ID, so these settings belong to this machine alone. The
                // rotation setting comes from the same link row.
                command = new SqlCommand(@"
                SELECT
	                PS.POINT_SETTING_ID,
                    RB.ROLLING_BEARING_ID, RB.NAME, RB.ADDITIONAL_NAME, RB.SOURCE, RB.COMMENT, RB.BPFI, RB.BPFO, 
                    RB.BSF, RB.FTF, RB.INNER_RING_DIAMETER, RB.OUTER_RING_DIAMETER, 
                    RB.CONTACT_ANGLE, RB.ROLLING_ELEMENTS_DIAMETER, RB.ROLLING_ELEMENTS_NUMBER, 
                    MF.MANUFACTURER_NAME, TP.ROLLING_BEARING_TYPE_NAME, 
	                RS.ROTATION_NUMBER
                FROM TMACHINES M
                -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
                INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                --НАСТРОЙКИ ПОДШИПНИКА НА АГРЕГАТЕ                
                JOIN TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS MMP_BS ON MMP_BS.POINT_ID = P.POINT_ID AND MMP_BS.MACHINE_ID = @MACHINE_ID 
                JOIN TROLLING_BEARINGS_SETTINGS BS ON BS.ROLLING_BEARING_SETTING_ID = MMP_BS.ROLLING_BEARING_SETTING_ID 
                JOIN TROLLING_BEARINGS RB ON RB.ROLLING_BEARING_ID = BS.ROLLING_BEARING_ID 
                JOIN TROLLING_BEARING_MANUFACTURERS MF ON MF.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                JOIN TROLLING_BEARING_TYPES TP ON TP.ROLLING_BEARING_TYPE_ID = RB.ROLLING_BEARING_TYPE_ID 
                AND TP.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = MMP_BS.ROTATION_SETTING_ID 
                WHERE
	                M.MACHINE_ID = @MACHINE_ID AND
	                EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID = @MACHINE_ELEMENT_ID
                ORDER BY P.POINT_NUMBER", this.m_SQLConnection);

                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", this.m_MachineID);
                command.Parameters.AddWithValue("@MACHINE_ELEMENT_ID", this.m_MachineElementID);

                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    Guid _PointSettingID = (Guid)reader["POINT_SETTING_ID"];

                    if (Guid.Empty == PointSettingID)
                    {
                        PointSettingID = _PointSettingID;
                    }
                    else if (PointSettingID != _PointSettingID)
                    {
                        result.Add(PointSettingID, BearingList);
                        PointSettingID = _PointSettingID;
                        BearingList = new List<RollingBearingDO>();
                    }

                    RollingBearingDO bearing = new RollingBearingDO();
                    bearing.Properties.Name = (string)reader["NAME"];
                    if (!(reader["ADDITIONAL_NAME"] is DBNull))
                    {
                        bearing.Properties.AdditionalName = (string)reader["ADDITIONAL_NAME"];
                    }
                    bearing.Source = (int)reader["SOURCE"];

                    bearing.Properties.BearingManufacturer = (string)reader["MANUFACTURER_NAME"];
                    bearing.Properties.BearingType = (string)reader["ROLLING_BEARING_TYPE_NAME"];
                    bearing.Properties.BPFI = (float)reader["BPFI"];
                    bearing.Properties.BPFO = (float)reader["BPFO"];
                    bearing.Properties.BSF = (float)reader["BSF"];
                    bearing.Properties.FTF = (float)reader["FTF"];

                    if (!(reader["CONTACT_ANGLE"] is DBNull))
                    {
                        bearing.Properties.ContactAngle = (float)reader["CONTACT_ANGLE"];
                    }
                    else
                    {
                        bearing.Properties.ContactAngle = -1;
                    }

                    if (!(reader["INNER_RING_DIAMETER"] is DBNull))
                    {
                        bearing.Properties.InnerRingDiameter = (float)reader["INNER_RING_DIAMETER"];
                    }
                    else
                    {
                        bearing.Properties.InnerRingDiameter = -1;
                    }

                    if (!(reader["OUTER_RING_DIAMETER"] is DBNull))
                    {
                        bearing.Properties.OuterRingDiameter = (float)reader["OUTER_RING_DIAMETER"];
                    }
                    else
                    {
                        bearing.Properties.OuterRingDiameter = -1;
                    }

                    if (!(reader["ROLLING_ELEMENTS_DIAMETER"] is DBNull))
                    {
                        bearing.Properties.RollingElementsDiameter = (float)reader["ROLLING_ELEMENTS_DIAMETER"];
                    }
                    else
                    {
                        bearing.Properties.RollingElementsDiameter = -1;
                    }

                    if (!(reader["ROLLING_ELEMENTS_NUMBER"] is DBNull))
                    {
                        bearing.Properties.RollingElementsNumber = (int)reader["ROLLING_ELEMENTS_NUMBER"];
                    }
                    else
                    {
                        bearing.Properties.RollingElementsNumber = -1;
                    }

                    if (!(reader["ROTATION_NUMBER"] is DBNull))
                        bearing.RotationNumber = (int)reader["ROTATION_NUMBER"];

                    BearingList.Add(bearing);
                }

                if (Guid.Empty != PointSettingID && !result.ContainsKey(PointSettingID))
                {
                    result.Add(PointSettingID, BearingList);
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                if (null != reader)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (null != command)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the element-level query and then the machine-level one, each closing its reader
        /// before the next starts. It then merges the two dictionaries by POINT_SETTING_ID.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                Dictionary<Guid, List<RollingBearingDO>> ElementBearings = null;
                Dictionary<Guid, List<RollingBearingDO>> MachineBearings = null;
                this.GetElementBearings(out ElementBearings);
                this.GetMachineBearings(out MachineBearings);

                // First pass: every element-level key gets an entry. Here the local machineBearing
                // holds the element-level list, and elementBearing holds the machine-level list or
                // null.
                foreach (Guid pointSettingID in ElementBearings.Keys)
                {
                    List<RollingBearingDO> machineBearing = ElementBearings[pointSettingID];
                    List<RollingBearingDO> elementBearing = null;
                    if (MachineBearings.ContainsKey(pointSettingID))
                    {
                        elementBearing = MachineBearings[pointSettingID];
                    }

                    // Key is the machine-level list and Value the element-level list, the same
                    // order the second pass uses.
                    KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>> item = new KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>(elementBearing, machineBearing);
                    m_Result.Add(pointSettingID, item);
                }

                // Second pass adds keys found only at machine level. Keys in both were stored by
                // the first pass with the same two lists, so the check skips them. Example:
                // element keys {A, B} and machine keys {B, C} give A → (null, elemA), B → (machB,
                // elemB), C → (machC, null).
                foreach (Guid pointSettingID in MachineBearings.Keys)
                {
                    List<RollingBearingDO> machineBearing = MachineBearings[pointSettingID];
                    List<RollingBearingDO> elementBearing = null;
                    if (ElementBearings.ContainsKey(pointSettingID))
                    {
                        elementBearing = ElementBearings[pointSettingID];
                    }
                    KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>> item = new KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>(machineBearing, elementBearing);
                    if (!m_Result.ContainsKey(pointSettingID))
                    {
                        m_Result.Add(pointSettingID, item);
                    }
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                // throw; keeps the original stack trace after the failure is logged.
                throw;
            }
        }

        /// <summary>
        /// Returns the dictionary itself, not a copy, and always returns true, even before
        /// DoExecute has run.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

    }
}
