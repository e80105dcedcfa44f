/*
 * Tells whether a rotation setting is referenced by other settings. One query collects rows from
 * the TRELBAND_SETTINGS, bearing, rolling bearing and gearing link tables whose
 * ROTATION_SETTING_ID equals the given id. DoExecute stores true if any row came back, and
 * GetResult returns that flag.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Zenledor.VDEFacade;

// MDSql VDEFacade.GetRotationDependencies(ID: UUID; isChanged: TBooleanDef);

namespace Zenledor.VDESrv
{
    [ComVisible(false)]
    internal class GetRotationDependenciesOperation : BaseOperation
    {
        private readonly Guid m_RotationId;     // Id of rotation in Model
        /// <summary>
        /// False until DoExecute runs; set only there.
        /// </summary>
        private bool m_Result;

        // Constructor
        public GetRotationDependenciesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid RotationId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetRotationDependenciesOperation");
            m_RotationId = RotationId;

            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true; // True : Use SQL / False : Use SKAL
        }

        public override void DoExecute()
        {
            SqlCommand cmd = null;
            try
            {
                // UNION ALL keeps duplicates and does no sorting, which is enough because only
                // whether any row exists is checked. For example, one gearing link and nothing
                // else gives one row and a true result.
                var sqlStr = @"
                    SELECT RELBAND_SETTING_ID AS ID FROM TRELBAND_SETTINGS(NOLOCK) WHERE ROTATION_SETTING_ID = @ID
                    UNION ALL
                    SELECT BEARING_SETTING_ID AS ID FROM TEM_POINT_BEARING_SETTINGS_LINKS(NOLOCK) WHERE ROTATION_SETTING_ID = @ID
                    UNION ALL
                    SELECT ROLLING_BEARING_SETTING_ID AS ID FROM TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS(NOLOCK) WHERE ROTATION_SETTING_ID = @ID
                    UNION ALL
                    SELECT GEARING_SETTING_ID AS ID FROM TEM_POINT_GEARING_SETTINGS_LINKS(NOLOCK) WHERE ROTATION_SETTING_ID = @ID";

                cmd = new SqlCommand(sqlStr, m_SQLConnection);
                cmd.Parameters.AddWithValue("@Id", m_RotationId);

                var adapter = new SqlDataAdapter(cmd);
                var tbl = new DataTable();

                adapter.Fill(tbl);

                // if at least one row exists then - > m_Result = true
                m_Result = !(tbl.Rows.Count == 0);
            }
            catch (Exception e)
            {
                // Reports with the client and database names and rethrows; the finally block still
                // disposes the command.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            // Boxed as object; true means at least one dependent row exists for the rotation.
            Result = m_Result;
            return true;
        }
    }
}
