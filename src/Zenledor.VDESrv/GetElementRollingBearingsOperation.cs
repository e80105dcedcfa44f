/*
 * Loads the rolling-bearing catalogue entries configured on each point of one element model
 * setting and groups them by point setting ID. Each entry carries its manufacturer, bearing type,
 * defect frequencies, geometry and optional rotation number. The constructor stores the element ID
 * and marks the operation as a structure read using SQL. DoExecute runs a single query and folds
 * consecutive rows for the same point setting into one list in m_Result, which GetResult returns.
 * When the query returns no rows, nothing is stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Получение списка настроек подшипников качения элемента объекта
    /// </summary>
    internal sealed class GetElementRollingBearingsOperation : BaseOperation
    {
        #region Переменные

        private readonly Guid m_ElementID;
        /// <summary>
        /// Point setting ID → bearings linked to that point; filled only by DoExecute.
        /// </summary>
        private readonly Dictionary<Guid, List<RollingBearingDO>> m_Result = new Dictionary<Guid, List<RollingBearingDO>>();
        
        #endregion

        #region Конструктор

        /// <summary>
        /// Marks the operation as a structure read with block state BlockForStructRead and SQL use,
        /// and keeps the element ID for the query.
        /// </summary>
        public GetElementRollingBearingsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid elementID)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("GetElementRollingBearingsOperation");
            this.m_OperationAction = OperationActionType.StructRead;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            this.m_CurrentHandler.Rights = ReqRights.S;
            this.m_UseSQL = true;
            this.m_ElementID = elementID;
        }

        #endregion

        #region BaseOperation implementation

        public override void DoExecute()
        {
            SqlCommand sqlCmd = null;
            SqlDataReader dataReader = null;

            try
            {
                // Guid.Empty means no row has been read yet.
                Guid prevPointSettingID = Guid.Empty;
                List<RollingBearingDO> rollingBearings = new List<RollingBearingDO>();

                // Inner joins drop any bearing whose manufacturer or type row is missing, and the
                // type must match on both type ID and manufacturer ID; only the rotation setting
                // is optional through the LEFT JOIN. Sorting by POINT_SETTING_ID first keeps each
                // point's rows adjacent, which the grouping loop depends on.
                sqlCmd = new SqlCommand(@"
                    SELECT 
                        PNTS.POINT_SETTING_ID,
	                    RB.ROLLING_BEARING_ID, RB.NAME, RB.ADDITIONAL_NAME, RB.SOURCE, RB.COMMENT, RB.BPFI, RB.BPFO, 
                        RB.BSF, RB.FTF, RB.INNER_RING_DIAMETER, RB.OUTER_RING_DIAMETER, 
                        RB.CONTACT_ANGLE, RB.ROLLING_ELEMENTS_DIAMETER, RB.ROLLING_ELEMENTS_NUMBER, 
                        MF.MANUFACTURER_NAME, TP.ROLLING_BEARING_TYPE_NAME, 
	                    RS.ROTATION_NUMBER
                    FROM
	                    TPOINT_SETTINGS(NOLOCK) PNTS
	                    JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID 
	                    JOIN TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS EM_BS ON EM_BS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID 
	                    JOIN TROLLING_BEARINGS_SETTINGS BS ON BS.ROLLING_BEARING_SETTING_ID = EM_BS.ROLLING_BEARING_SETTING_ID 
                        JOIN TROLLING_BEARINGS RB ON RB.ROLLING_BEARING_ID = BS.ROLLING_BEARING_ID 
                        JOIN TROLLING_BEARING_MANUFACTURERS MF ON MF.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                        JOIN TROLLING_BEARING_TYPES TP ON TP.ROLLING_BEARING_TYPE_ID = RB.ROLLING_BEARING_TYPE_ID 
                        AND TP.MANUFACTURER_ID = RB.MANUFACTURER_ID 
	                    LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_BS.ROTATION_SETTING_ID
                    WHERE
                        PESL.ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID
                    ORDER BY
                        PNTS.POINT_SETTING_ID, PNTS.ORDER_ID", m_SQLConnection);
                // 0 removes the command time limit.
                sqlCmd.CommandTimeout = 0;
                sqlCmd.Parameters.AddWithValue("@ELEMENT_MODEL_SETTING_ID", m_ElementID);
                dataReader = sqlCmd.ExecuteReader();

                while (dataReader.Read())
                {
                    Guid pointSettingID = (Guid)dataReader["POINT_SETTING_ID"];

                    // Example: IDs P, P, Q. When Q appears, P→[b1,b2] is stored and a new list
                    // starts; Q→[b3] is stored after the loop.
                    if (Guid.Empty == prevPointSettingID)
                        prevPointSettingID = pointSettingID;
                    else if (prevPointSettingID != pointSettingID)
                    {
                        m_Result.Add(prevPointSettingID, rollingBearings);

                        prevPointSettingID = pointSettingID;
                        rollingBearings = new List<RollingBearingDO>();
                    }

                    // Required columns (NAME, SOURCE, manufacturer and type names, BPFI, BPFO,
                    // BSF, FTF) are unboxed directly. A NULL or another SQL type there throws
                    // InvalidCastException, which ends the operation through the catch block. The
                    // float casts only succeed when the column comes back as System.Single, the
                    // SQL real type.
                    RollingBearingDO newRB = new RollingBearingDO();
                    ((Description)newRB.Properties).Name = (string)dataReader["NAME"];
                    if (!(dataReader["ADDITIONAL_NAME"] is DBNull))
                        newRB.Properties.AdditionalName = (string)dataReader["ADDITIONAL_NAME"];

                    newRB.Source = (int)dataReader["SOURCE"];
                    newRB.Properties.BearingManufacturer = (string)dataReader["MANUFACTURER_NAME"];
                    newRB.Properties.BearingType = (string)dataReader["ROLLING_BEARING_TYPE_NAME"];
                    newRB.Properties.BPFI = (float)dataReader["BPFI"];
                    newRB.Properties.BPFO = (float)dataReader["BPFO"];
                    newRB.Properties.BSF = (float)dataReader["BSF"];
                    newRB.Properties.FTF = (float)dataReader["FTF"];
                    // Optional geometry fields get -1 when NULL, so consumers must read -1 as "not
                    // set"; for example, a NULL CONTACT_ANGLE gives ContactAngle = -1.
                    if (!(dataReader["CONTACT_ANGLE"] is DBNull))
                        newRB.Properties.ContactAngle = (float)dataReader["CONTACT_ANGLE"];
                    else
                        newRB.Properties.ContactAngle = -1;

                    if (!(dataReader["INNER_RING_DIAMETER"] is DBNull))
                        newRB.Properties.InnerRingDiameter = (float)dataReader["INNER_RING_DIAMETER"];
                    else
                        newRB.Properties.InnerRingDiameter = -1;
                    
                    if (!(dataReader["OUTER_RING_DIAMETER"] is DBNull))
                        newRB.Properties.OuterRingDiameter = (float)dataReader["OUTER_RING_DIAMETER"];
                    else
                        newRB.Properties.OuterRingDiameter = -1;

                    if (!(dataReader["ROLLING_ELEMENTS_DIAMETER"] is DBNull))
                        newRB.Properties.RollingElementsDiameter = (float)dataReader["ROLLING_ELEMENTS_DIAMETER"];
                    else
                        newRB.Properties.RollingElementsDiameter = -1;

                    if (!(dataReader["ROLLING_ELEMENTS_NUMBER"] is DBNull))
                        newRB.Properties.RollingElementsNumber = (int)dataReader["ROLLING_ELEMENTS_NUMBER"];
                    else
                        newRB.Properties.RollingElementsNumber = -1;

                    // A missing rotation setting leaves RotationNumber untouched rather than
                    // setting -1.
                    if (!(dataReader["ROTATION_NUMBER"] is DBNull))
                        newRB.RotationNumber = (int)dataReader["ROTATION_NUMBER"];
                    rollingBearings.Add(newRB);
                }

                // Adds the final group. The Empty check leaves m_Result empty when there are no
                // rows, and ContainsKey keeps a point that was already stored from being added
                // twice.
                if (Guid.Empty != prevPointSettingID && !m_Result.ContainsKey(prevPointSettingID))
                    m_Result.Add(prevPointSettingID, rollingBearings); // последняя точка
            }
            catch (Exception ex)
            {
                // Reports the error with client and database names, then rethrows it wrapped in a
                // plain Exception with the same message.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw new Exception(ex.Message, ex); 
            }
            finally
            {
                // Closes the reader before disposing the command; either may be null if creation
                // failed.
                if (dataReader != null)
                {
                    dataReader.Close();
                    dataReader.Dispose();
                }
                if(sqlCmd != null)
                {
                    sqlCmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the dictionary itself and always reports success.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        #endregion
    }
}
