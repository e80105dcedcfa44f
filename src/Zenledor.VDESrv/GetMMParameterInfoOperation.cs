/*
 * Builds, for each input parameter record, a ParameterInfoDO filled from SQL: the value and signal
 * types of the parameter setting, the element model linked to the point, and the chain of upstream
 * source parameters through EM links and then MM links. DoExecute loops over the inputs and calls
 * the four readers in a fixed order. Each reader creates and prepares its own SqlCommand on
 * m_SQLConnection the first time and reuses it for later inputs. Results collect in m_Result,
 * which GetResult returns as an array, and DisposeOperations releases the cached commands after
 * the loop, whether it succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class GetMMParameterInfoOperation : BaseOperation
    {
        /// <summary>
        /// Column ordinals of the result sets; each must match the column order in its query's
        /// SELECT list.
        /// </summary>
        enum ElementIDIndexes
        {
            ElementMMID = 0,
        }

        /// <summary>
        /// ValueTypeID is 0 and SignalTypeID is 1, matching VALUE_TYPE_ID, SIGNAL_TYPE_ID in the
        /// property query.
        /// </summary>
        enum ParameterPropIndexes
        {
            ValueTypeID,
            SignalTypeID,
        }

        /// <summary>
        /// Both path queries select SRC_PARAM, SIGNAL_TYPE_ID, VALUE_TYPE_ID, which gives ordinals
        /// 0, 1 and 2 here.
        /// </summary>
        enum ParamPathMMIndexes
        {
            SrcParamID,
            SignalTypeID,
            ValueTypeID
        }

        /// <summary>
        /// SrcParamID is 0, the SRC_PARAM column of the EM path query.
        /// </summary>
        enum ParamPathEMIndexes
        {
            SrcParamID,
            DstParamID
        }

        /// <summary>
        /// Input records; each supplies the parameter setting ID, point ID and channel ID for one
        /// output entry.
        /// </summary>
        private ParameterInfoDO[] m_ParameterID;

        /// <summary>
        /// Filled in input order with one entry per input; set to null if DoExecute fails.
        /// </summary>
        private List<ParameterInfoDO> m_Result = new List<ParameterInfoDO>();

        /// <summary>
        /// Cached commands, each created on first use by its reader and disposed by
        /// DisposeOperations; null means not yet created.
        /// </summary>
        private SqlCommand m_ReadPPCmd;
        private SqlCommand m_ReadElementIDCmd;
        private SqlCommand m_PathParameterEM;
        private SqlCommand m_PathParameterMM;

        #region Constructors ***********************************************************

        /// <summary>
        /// Marks the operation as a structure read with S rights and the structure-read block
        /// state; the inputs array is stored as given and read only when DoExecute runs.
        /// </summary>
        public GetMMParameterInfoOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,ParameterInfoDO[] parameterID):
            base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMMParameterInfoOperation");
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_OperationAction = OperationActionType.StructRead;
            m_UseSQL = true;
            m_ParameterID = parameterID;
        }
        #endregion Constructors ********************************************************

        #region Get Result Methods *******************************************************
        /// <summary>
        /// ToArray returns a snapshot; the result is true even when there were no inputs, which
        /// gives an empty array.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result.ToArray();
            return true;
        }

        #endregion  Get Result Methods ***********************************************

        public override void DoExecute()
        {
            try
            {
                // Each input yields exactly one output, even when some queries find no rows; the
                // new object then keeps its default values for those fields.
                for (int index = 0; index < m_ParameterID.Length; index++)
                {
                    ParameterInfoDO inputData = m_ParameterID[index];

                    ParameterInfoDO parameterInfo = new ParameterInfoDO();

                    ReadParameterProperties(inputData.SParamInfo.ParameterID, parameterInfo);

                    ReadElementID(inputData.PointID, parameterInfo);

                    // The EM path is read before the MM path, and both append to the same
                    // ParameterPath list, so EM sources come first.
                    ReadPathParameterEM(inputData.SParamInfo.ParameterID, parameterInfo);

                    ReadPathParameterMM(inputData.SParamInfo.ParameterID, parameterInfo);

                    // The identity fields are copied from the input last, after the readers have
                    // filled the rest.
                    parameterInfo.SParamInfo.ParameterID = inputData.SParamInfo.ParameterID;
                    parameterInfo.ChannelID = inputData.ChannelID;
                    parameterInfo.PointID = inputData.PointID;

                    m_Result.Add(parameterInfo);
                }
            }
            catch (Exception ex)
            {
                // Reports the failure with the client and database names, drops the partial
                // results and rethrows the original exception.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = null;
                throw;
            }
            finally
            {
                // Runs on both success and failure, so the prepared commands never outlive one
                // execution; a later run recreates them.
                DisposeOperations();
            }
        }

        /// <summary>
        /// Reads the value type and signal type of one parameter setting; only the first row is
        /// used, and if there is none, parameterInfo stays unchanged.
        /// </summary>
        private void ReadParameterProperties(Guid parameterID, ParameterInfoDO parameterInfo)
        {
            string query = "SELECT VALUE_TYPE_ID,SIGNAL_TYPE_ID FROM TPARAMETER_SETTINGS WHERE PARAMETER_SETTING_ID = @ParameterID";
            SqlDataReader reader = null;
            try
            {
                // Creating and preparing the command once lets every later input reuse it,
                // changing only the parameter value.
                if (m_ReadPPCmd == null)
                {
                    m_ReadPPCmd = new SqlCommand(query, m_SQLConnection);
                    // A timeout of 0 lets the query run without a time limit.
                    m_ReadPPCmd.CommandTimeout = 0;
                    m_ReadPPCmd.Parameters.Add(new SqlParameter("ParameterID", SqlDbType.UniqueIdentifier));
                    m_ReadPPCmd.Prepare();
                }

                m_ReadPPCmd.Parameters["ParameterID"].Value = parameterID;
                reader = m_ReadPPCmd.ExecuteReader();

                if (reader.Read())
                {
                    // The integer columns are cast straight to the enums, so a number with no
                    // matching enum member still passes through.
                    parameterInfo.SParamInfo.ParamValueType = (ValueTypes)reader.GetInt32((int)ParameterPropIndexes.ValueTypeID);
                    parameterInfo.SParamInfo.SignalType = (SignalTypes)reader.GetInt32((int)ParameterPropIndexes.SignalTypeID);

                    // Closing here and nulling the reference keeps the finally block from closing
                    // it again; when no row was read, the finally block does the close.
                    reader.Close();
                    reader = null;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Looks up the element model linked to a point; if there are several links, only the first
        /// row the server returns is used, and if there are none, ElementID stays unchanged.
        /// </summary>
        private void ReadElementID(Guid pointID, ParameterInfoDO parameterInfo)
        {
            string query = "SELECT ELEMENT_MODEL_IN_MM_SETTING_ID FROM TPOINT_ELEMENT_MM_LINKS WHERE POINT_ID = @PointID";

            SqlDataReader reader = null;
            try
            {
                if (m_ReadElementIDCmd == null)
                {
                    m_ReadElementIDCmd = new SqlCommand(query, m_SQLConnection);
                    m_ReadElementIDCmd.CommandTimeout = 0;
                    m_ReadElementIDCmd.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
                    m_ReadElementIDCmd.Prepare();
                }

                m_ReadElementIDCmd.Parameters["PointID"].Value = pointID;
                reader = m_ReadElementIDCmd.ExecuteReader();

                if (reader.Read())
                {
                    parameterInfo.ElementID = reader.GetGuid((int)ElementIDIndexes.ElementMMID);

                    reader.Close();
                    reader = null;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }

        private void ReadPathParameterEM(Guid parameterID, ParameterInfoDO parameterInfo)
        {
            // A recursive CTE walks the EM links backwards: the anchor takes links whose
            // destination is the requested setting, and each step takes links whose destination is
            // a source already found. With links A to B and B to C, requesting C yields B, then A.
            // Each source is joined to its settings row for the signal and value types, and there
            // is no ORDER BY.
            string query =  "WITH PARAMETER_LINKS (SRC_PARAM, DST_PARAM) AS\r\n" +
                            "                            (\r\n" +
                            "                            SELECT pl.SRC_PARAMETER_SETTING_ID,pl.DST_PARAMETER_SETTING_ID  FROM TPARAMS_IN_EM_LINKS pl\r\n" +
                            "                            WHERE  pl.DST_PARAMETER_SETTING_ID = @ParameterSettingID\r\n" +
                            "                            UNION ALL\r\n" +
                            "                            SELECT pl.SRC_PARAMETER_SETTING_ID,pl.DST_PARAMETER_SETTING_ID  FROM TPARAMS_IN_EM_LINKS pl\r\n" +
                            "                            INNER JOIN PARAMETER_LINKS ON PARAMETER_LINKS.SRC_PARAM = pl.DST_PARAMETER_SETTING_ID\r\n" +
                            "                            )\r\n" +
                            "                            SELECT pl.SRC_PARAM,ps.SIGNAL_TYPE_ID,ps.VALUE_TYPE_ID\r\n" +
                            "                            FROM PARAMETER_LINKS pl\r\n" +
                            "                            INNER JOIN TPARAMETER_SETTINGS ps ON ps.PARAMETER_SETTING_ID = pl.SRC_PARAM";

            SqlDataReader reader = null;
            try
            {
                if (m_PathParameterEM == null)
                {
                    m_PathParameterEM = new SqlCommand(query, m_SQLConnection);
                    m_PathParameterEM.CommandTimeout = 0;
                    m_PathParameterEM.Parameters.Add(new SqlParameter("ParameterSettingID", SqlDbType.UniqueIdentifier));
                    m_PathParameterEM.Prepare();
                }

                m_PathParameterEM.Parameters["ParameterSettingID"].Value = parameterID;
                reader = m_PathParameterEM.ExecuteReader();

                // Every row becomes one path entry; when there are no rows, ParameterPath stays as
                // it was.
                while (reader.Read())
                {
                    ShortParamInfoDO pathParameterInfo = new ShortParamInfoDO();
                    pathParameterInfo.ParameterID = reader.GetGuid((int)ParamPathEMIndexes.SrcParamID);
                    // The type columns use the MM ordinals because both path queries share the
                    // same SELECT list layout.
                    pathParameterInfo.ParamValueType = (ValueTypes)reader.GetInt32((int)ParamPathMMIndexes.ValueTypeID);
                    pathParameterInfo.SignalType = (SignalTypes)reader.GetInt32((int)ParamPathMMIndexes.SignalTypeID);                           
                    parameterInfo.ParameterPath.Add(pathParameterInfo);
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Same backward walk as ReadPathParameterEM, but over the MM link table, appending after
        /// the EM entries.
        /// </summary>
        private void ReadPathParameterMM(Guid parameterID, ParameterInfoDO parameterInfo)
        {
            string query =  "\r\n" +
            "            WITH PARAMETER_LINKS (SRC_PARAM, DST_PARAM) AS\r\n" +
            "                            (\r\n" +
            "                            SELECT pl.SRC_PARAMETER_SETTING_ID,pl.DST_PARAMETER_SETTING_ID  FROM TPARAMS_IN_MM_LINKS pl\r\n" +
            "                            WHERE  pl.DST_PARAMETER_SETTING_ID = @ParameterSettingID\r\n" +
            "                            UNION ALL\r\n" +
            "                            SELECT pl.SRC_PARAMETER_SETTING_ID,pl.DST_PARAMETER_SETTING_ID  FROM TPARAMS_IN_MM_LINKS pl\r\n" +
            "                            INNER JOIN PARAMETER_LINKS ON PARAMETER_LINKS.SRC_PARAM = pl.DST_PARAMETER_SETTING_ID\r\n" +
            "                            )\r\n" +
            "                            SELECT pl.SRC_PARAM, ps.SIGNAL_TYPE_ID, ps.VALUE_TYPE_ID\r\n" +
            "                            FROM PARAMETER_LINKS pl\r\n" +
            "                            INNER JOIN TPARAMETER_SETTINGS ps ON ps.PARAMETER_SETTING_ID = pl.SRC_PARAM";

            SqlDataReader reader = null;
            try
            {
                if (m_PathParameterMM == null)
                {
                    m_PathParameterMM = new SqlCommand(query, m_SQLConnection);
                    m_PathParameterMM.CommandTimeout = 0;
                    m_PathParameterMM.Parameters.Add(new SqlParameter("ParameterSettingID", SqlDbType.UniqueIdentifier));
                    m_PathParameterMM.Prepare();
                }

                m_PathParameterMM.Parameters["ParameterSettingID"].Value = parameterID;
                reader = m_PathParameterMM.ExecuteReader();

                while (reader.Read())
                {
                    ShortParamInfoDO pathParameterInfo = new ShortParamInfoDO();
                    pathParameterInfo.ParameterID = reader.GetGuid((int)ParamPathMMIndexes.SrcParamID);
                    pathParameterInfo.ParamValueType = (ValueTypes)reader.GetInt32((int)ParamPathMMIndexes.ValueTypeID);
                    pathParameterInfo.SignalType = (SignalTypes)reader.GetInt32((int)ParamPathMMIndexes.SignalTypeID);
                    parameterInfo.ParameterPath.Add(pathParameterInfo);
                }

            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }

        /// <summary>
        /// Disposes each cached command and nulls its field, so commands that were never created
        /// are skipped and a second call does nothing.
        /// </summary>
        private void DisposeOperations()
        {
            if (m_ReadPPCmd != null)
            {
                m_ReadPPCmd.Dispose();
                m_ReadPPCmd = null;
            }

            if (m_ReadElementIDCmd != null)
            {
                m_ReadElementIDCmd.Dispose();
                m_ReadElementIDCmd = null;
            }

            if (m_PathParameterEM != null)
            {
                m_PathParameterEM.Dispose();
                m_PathParameterEM = null;
            }

            if (m_PathParameterMM != null)
            {
                m_PathParameterMM.Dispose();
                m_PathParameterMM = null;
            }
        }
    }
}
