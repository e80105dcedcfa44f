/*
 * For each measurement point of one machine element that has an element-level slide bearing link,
 * reads the slide bearing settings stored for the element. When present, it also reads those
 * stored for this machine, and it keeps both per POINT_SETTING_ID in m_Result. DoExecute does this
 * with one query and one pass over its rows; GetResult hands out the dictionary afterwards.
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
    internal sealed class GetMachineSlideBearingsOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_MachineElementID;

        public GetMachineSlideBearingsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid machineElementID)
            : base(parentOperation, contextObject)
        {
            // Configured like the rolling bearing read: a structure read requesting
            // BlockForStructRead with rights S, with m_UseSQL set to true.
            m_OperationName = ResourceLoaderStr.GetString("GetMachineSlideBearingsOperation");
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_MachineElementID = machineElementID;
        }

        /// <summary>
        /// Key is the machine-level bearing, null when the machine has no settings for the point.
        /// Value is the element-level bearing, never null.
        /// </summary>
        private readonly Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>> m_Result = new Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>>();

        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                // Only the element link is an inner join, so each row is a point with such a link.
                // Its settings, the rotation setting, the machine link and the machine settings
                // are left joins and may be NULL. The machine link is matched by POINT_ID and
                // @MACHINE_ID.
                command = new SqlCommand(@"
                SELECT
	                PS.POINT_SETTING_ID,
	                BS.GAP AS EL_GAP,
                    BS.TRANSDUCER_VALUE1 AS EL_TRANSDUCER_VALUE1,
                    BS.TRANSDUCER_VALUE2 AS EL_TRANSDUCER_VALUE2,
                    BS.INVERSE_TRNS_VALUES AS EL_INVERSE_TRNS_VALUES,
	                ------
                    BS2.GAP AS M_GAP,
                    BS2.TRANSDUCER_VALUE1 AS M_TRANSDUCER_VALUE1,
                    BS2.TRANSDUCER_VALUE2 AS M_TRANSDUCER_VALUE2,
                    BS2.INVERSE_TRNS_VALUES AS M_INVERSE_TRNS_VALUES,
	                RS.ROTATION_NUMBER
                FROM TMACHINES M
                -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EM_M ON EM_M.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
                INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                --НАСТРОЙКИ ПОДШИПНИКА НА ЭЛЕМЕНТЕ
                -- НЕ НУЖНЫ ТОЧКИ БЕЗ ПОДШИПНИКА ПОЭТОМУ НЕ LEFT JOIN КАК У ТОЧЕК АГРЕГАТА
                JOIN TEM_POINT_BEARING_SETTINGS_LINKS EMP_BS ON EMP_BS.POINT_SETTING_ID = PS.POINT_SETTING_ID
                LEFT JOIN TBEARING_SETTINGS BS ON BS.BEARING_SETTING_ID = EMP_BS.BEARING_SETTING_ID
                LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EMP_BS.ROTATION_SETTING_ID
                --НАСТРОЙКИ ПОДШИПНИКА НА АГРЕГАТЕ
                LEFT JOIN TMACHINE_POINT_BEARING_SETTINGS_LINKS MMP_BS ON MMP_BS.POINT_ID = P.POINT_ID AND MMP_BS.MACHINE_ID = @MACHINE_ID
                LEFT JOIN TBEARING_SETTINGS BS2 ON BS2.BEARING_SETTING_ID = MMP_BS.BEARING_SETTING_ID
                WHERE
	                M.MACHINE_ID = @MACHINE_ID AND
	                EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID = @MACHINE_ELEMENT_ID
                ORDER BY P.POINT_NUMBER", this.m_SQLConnection);


                // Zero removes the command time limit.
                command.CommandTimeout = 0;

                command.Parameters.AddWithValue("@MACHINE_ID", this.m_MachineID);
                command.Parameters.AddWithValue("@MACHINE_ELEMENT_ID", this.m_MachineElementID);

                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    Guid PointSettingID = (Guid)reader["POINT_SETTING_ID"];
                    SlideBearingDO ElementBearing = new SlideBearingDO();
                    // The element columns come from a LEFT JOIN; a link without a settings row
                    // leaves the element properties at their defaults.
                    if (reader["EL_GAP"] != DBNull.Value)
                    {
                        // Only EL_GAP is tested, so the transducer values are taken as non-NULL
                        // whenever a gap exists; a NULL there throws InvalidCastException.
                        ElementBearing.Properties.Clearance = (float)reader["EL_GAP"];
                        ElementBearing.Properties.TrnsRefValue1 = (float)reader["EL_TRANSDUCER_VALUE1"];
                        ElementBearing.Properties.TrnsRefValue2 = (float)reader["EL_TRANSDUCER_VALUE2"];
                        // Convert.ToBoolean accepts the bool that a bit column yields, as well as
                        // a numeric value, where nonzero is true.
                        ElementBearing.Properties.TheNearerShaftTheGreaterTrnsValue = Convert.ToBoolean(reader["EL_INVERSE_TRNS_VALUES"]);
                    }
                    // The rotation number comes from the element-level link and is set even when
                    // the element settings row is missing.
                    if (!(reader["ROTATION_NUMBER"] is DBNull))
                        ElementBearing.RotationNumber = (int)reader["ROTATION_NUMBER"];

                    // Unlike the element bearing, the machine bearing is created only when M_GAP
                    // is not NULL; otherwise the pair's Key stays null.
                    SlideBearingDO MachineBearing = null;
                    if (reader["M_GAP"] != DBNull.Value)
                    {
                        MachineBearing = new SlideBearingDO();
                        MachineBearing.Properties.Clearance = (float)reader["M_GAP"];
                        MachineBearing.Properties.TrnsRefValue1 = (float)reader["M_TRANSDUCER_VALUE1"];
                        MachineBearing.Properties.TrnsRefValue2 = (float)reader["M_TRANSDUCER_VALUE2"];
                        MachineBearing.Properties.TheNearerShaftTheGreaterTrnsValue = Convert.ToBoolean(reader["M_INVERSE_TRNS_VALUES"]);
                        // The machine bearing takes the rotation number of the element-level link,
                        // since the query selects no rotation for the machine link.
                        if (!(reader["ROTATION_NUMBER"] is DBNull))
                            MachineBearing.RotationNumber = (int)reader["ROTATION_NUMBER"];
                    }

                    KeyValuePair<SlideBearingDO, SlideBearingDO> item =
                        new KeyValuePair<SlideBearingDO, SlideBearingDO>(MachineBearing, ElementBearing);
                    // A POINT_SETTING_ID appearing in two rows makes Add throw ArgumentException,
                    // which the catch reports and rethrows.
                    m_Result.Add(PointSettingID, item);
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Closing the reader releases the connection. Reader and command are null when the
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
        /// Returns the dictionary itself, not a copy; always returns true.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

    }
}
