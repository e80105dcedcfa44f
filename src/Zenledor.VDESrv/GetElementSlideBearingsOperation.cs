/*
 * Reads the slide-bearing setting of each point of one element model setting into a dictionary
 * keyed by point setting ID, with one SlideBearingDO per point. The constructor stores the element
 * ID and sets the operation up as a structure read using SQL. DoExecute runs one query and adds
 * one entry per row, and GetResult returns the dictionary.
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
    /// Получение списка настроек подшипников скольжения элемента объекта
    /// </summary>
    internal sealed class GetElementSlideBearingsOperation : BaseOperation
    {
        #region Переменные

        private readonly Guid m_ElementID;
        /// <summary>
        /// Holds one bearing per point setting, not a list as in the gearing and rolling-bearing
        /// results.
        /// </summary>
        private readonly Dictionary<Guid, SlideBearingDO> m_Result = new Dictionary<Guid, SlideBearingDO>();
        
        #endregion

        #region Конструктор

        /// <summary>
        /// Sets operation name, structure-read action, block state and SQL use, and keeps the
        /// element ID for the query.
        /// </summary>
        public GetElementSlideBearingsOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid elementID)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("GetElementSlideBearingsOperation");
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
                // Rows are ordered only by ORDER_ID; no grouping is done because each row is
                // stored under its own key. If one point setting yields two rows, Dictionary.Add
                // throws ArgumentException, and the catch block reports it.
                sqlCmd = new SqlCommand(@"
                    SELECT 
                        PNTS.POINT_SETTING_ID,
	                    BS.GAP, BS.TRANSDUCER_VALUE1, BS.TRANSDUCER_VALUE2, BS.INVERSE_TRNS_VALUES,
	                    RS.ROTATION_NUMBER
                    FROM
	                    TPOINT_SETTINGS(NOLOCK) PNTS
	                    JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID
	                    JOIN TEM_POINT_BEARING_SETTINGS_LINKS EM_BS ON EM_BS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
	                    JOIN TBEARING_SETTINGS BS ON BS.BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID
	                    LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_BS.ROTATION_SETTING_ID
                    WHERE
                        PESL.ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID
                    ORDER BY
                        PNTS.ORDER_ID", m_SQLConnection);
                // 0 removes the command time limit.
                sqlCmd.CommandTimeout = 0;
                sqlCmd.Parameters.AddWithValue("@ELEMENT_MODEL_SETTING_ID", m_ElementID);
                dataReader = sqlCmd.ExecuteReader();

                while (dataReader.Read())
                {
                    Guid pointSettingID = (Guid)dataReader["POINT_SETTING_ID"];
                    SlideBearingDO newSB = new SlideBearingDO();
                    // GAP and both transducer values are unboxed straight to float, so they must
                    // be non-NULL single-precision columns.
                    newSB.Properties.Clearance = (float)dataReader["GAP"];
                    newSB.Properties.TrnsRefValue1 = (float)dataReader["TRANSDUCER_VALUE1"];
                    newSB.Properties.TrnsRefValue2 = (float)dataReader["TRANSDUCER_VALUE2"];
                    // Convert.ToBoolean accepts a bit or a numeric value, and any nonzero value
                    // gives true.
                    newSB.Properties.TheNearerShaftTheGreaterTrnsValue = Convert.ToBoolean(dataReader["INVERSE_TRNS_VALUES"]);
                    // ROTATION_NUMBER is NULL when the LEFT JOIN finds no rotation setting;
                    // RotationNumber is then left unset.
                    if (!(dataReader["ROTATION_NUMBER"] is DBNull))
                        newSB.RotationNumber = (int)dataReader["ROTATION_NUMBER"];
                    m_Result.Add(pointSettingID, newSB);
                }
            }
            catch (Exception ex)
            {
                // Reports the error, then rethrows it wrapped with the same message.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw new Exception(ex.Message, ex); 
            }
            finally
            {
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
