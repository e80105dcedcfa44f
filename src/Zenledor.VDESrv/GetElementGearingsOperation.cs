/*
 * Loads the gearing settings attached to each point of one element model setting and groups them
 * by point setting ID. The constructor stores the element ID and marks the operation as a
 * structure read that uses SQL. DoExecute runs one query over m_SQLConnection and fills m_Result,
 * and GetResult then hands that dictionary back. Rows arrive sorted by point setting, so the
 * reader loop collects a list for the current point and stores it when the ID changes.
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
    /// Получение списка настроек передач элемента объекта
    /// </summary>
    internal sealed class GetElementGearingsOperation : BaseOperation
    {
        #region Переменные

        private readonly Guid m_ElementID;
        /// <summary>
        /// Filled only by DoExecute; maps each point setting ID to the gearings read for that
        /// point.
        /// </summary>
        private readonly Dictionary<Guid, List<GearingDO>> m_Result = new Dictionary<Guid, List<GearingDO>>();
        
        #endregion

        #region Конструктор

        /// <summary>
        /// Sets the operation up as a structure read with block state BlockForStructRead and SQL
        /// use, and keeps the element ID for the query in DoExecute.
        /// </summary>
        public GetElementGearingsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid elementID)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("GetElementGearingsOperation");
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
                // Guid.Empty marks that no row has been read yet, and the loop treats it as the
                // first row.
                Guid prevPointSettingID = Guid.Empty;
                List<GearingDO> gearings = new List<GearingDO>();

                sqlCmd = new SqlCommand(@"
                    SELECT 
                        PNTS.POINT_SETTING_ID, 
	                    GS.GEARING_NAME, GS.TEETH_NUMBER, 
	                    RS.ROTATION_NUMBER 
                    FROM
	                    TPOINT_SETTINGS(NOLOCK) PNTS
	                    JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID 
	                    JOIN TEM_POINT_GEARING_SETTINGS_LINKS EM_GS ON EM_GS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID 
	                    JOIN TGEARINGS_SETTINGS GS ON GS.GEARING_SETTING_ID = EM_GS.GEARING_SETTING_ID 
	                    LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_GS.ROTATION_SETTING_ID
                    WHERE
                        PESL.ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID
                    ORDER BY
                        PNTS.POINT_SETTING_ID, PNTS.ORDER_ID", m_SQLConnection);
                // A timeout of 0 lets the query run with no time limit.
                sqlCmd.CommandTimeout = 0;
                sqlCmd.Parameters.AddWithValue("@ELEMENT_MODEL_SETTING_ID", m_ElementID);
                dataReader = sqlCmd.ExecuteReader();

                // Example: rows with IDs A, A, B. Row 1 sets prev to A and gives [g1]. Row 2 adds
                // g2. Row 3 sees B differ from A, stores A→[g1,g2] and starts [g3]. After the loop
                // B→[g3] is stored. All rows of one ID must be adjacent, which the ORDER BY on
                // POINT_SETTING_ID provides; an ID that comes back later would make Add throw.
                while (dataReader.Read())
                {
                    Guid pointSettingID = (Guid)dataReader["POINT_SETTING_ID"];

                    if (Guid.Empty == prevPointSettingID)
                        prevPointSettingID = pointSettingID;
                    else if (prevPointSettingID != pointSettingID)
                    {
                        m_Result.Add(prevPointSettingID, gearings);

                        prevPointSettingID = pointSettingID;
                        gearings = new List<GearingDO>();
                    }

                    GearingDO newGear = new GearingDO();
                    ((Description)newGear.Properties).Name = (string)dataReader["GEARING_NAME"];
                    newGear.Properties.TeethNumber = (int)dataReader["TEETH_NUMBER"];
                    // ROTATION_NUMBER comes from a LEFT JOIN and is NULL when no rotation setting
                    // is linked; RotationNumber is then left as the new object has it.
                    if (!(dataReader["ROTATION_NUMBER"] is DBNull))
                        newGear.RotationNumber = (int)dataReader["ROTATION_NUMBER"];
                    gearings.Add(newGear);
                }

                // The last group is never stored inside the loop, so it is added here. With no
                // rows, prevPointSettingID is still Guid.Empty, and an empty list is stored under
                // Guid.Empty.
                if (!m_Result.ContainsKey(prevPointSettingID))
                    m_Result.Add(prevPointSettingID, gearings); // последняя точка
            }
            catch (Exception ex)
            {
                // Errors are reported with the client and database names, then rethrown as a plain
                // Exception that carries the same message and the original as inner exception.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw new Exception(ex.Message, ex); 
            }
            finally
            {
                // The reader is closed before the command is disposed; either can still be null if
                // the failure came before it was created.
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
        /// Returns the dictionary itself, not a copy, and always reports success; before DoExecute
        /// it is empty.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }

        #endregion
    }
}
