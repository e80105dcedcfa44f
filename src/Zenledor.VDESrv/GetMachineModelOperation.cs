/*
 * Reads one machine model with what it contains: its own row from TMACHINE_MODEL_SETTINGS, whether
 * any machine uses it, its elements, and each element's model definition and points. DoExecute
 * fills the single MachineModelDO held by the operation by calling IsUsedInMachine and
 * GetModelElements. GetModelElements in turn calls GetElementModel and GetElementPoints once per
 * element row. All queries share m_SQLConnection and run one after another, each loading its rows
 * into a DataSet before the next starts. GetResult hands back the filled object and returns true.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using ParameterProps = Zenledor.DomainObjects.ParameterProperties;

namespace Zenledor.VDESrv
{
    #region Operations

    #region Get machine model definition operation
    internal sealed class GetMachineModelOperation : BaseOperation
    {
        /// <summary>
        /// Key for the model row and for the TMACHINES count; it is also copied into the result's
        /// Identifier instead of being read from the row.
        /// </summary>
        private readonly Guid m_MachineModelID;

        /// <summary>
        /// The one object this operation returns; DoExecute writes into it rather than replacing
        /// it, so a second run overwrites the same instance.
        /// </summary>
        private readonly MachineModelDO m_arrMachineModel = new MachineModelDO();

        public GetMachineModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineModelID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMachineModelOperation");
            m_OperationAction = OperationActionType.StructRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
            m_MachineModelID = machineModelID;
        }

        public override bool GetResult(out object Result)
        {
            Result = m_arrMachineModel;
            return true;
        }

        /// <summary>
        /// The helper methods have no catch of their own, so their errors surface here, where they
        /// are reported once and rethrown.
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(@"
                    SELECT
                        MACHINE_MODEL_SETTING_ID, NAME, COMMENT, PICTURE, MANUFACTURER, ORDER_NUMBER
                    FROM TMACHINE_MODEL_SETTINGS
                    WHERE MACHINE_MODEL_SETTING_ID = @MODEL_ID", m_SQLConnection);

                cmd.Parameters.AddWithValue("@MODEL_ID", m_MachineModelID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                // Only the first row is used; if no model has this id, Rows[0] throws, and the
                // catch below reports and rethrows that.
                DataRow row = ds.Tables[0].Rows[0];

                m_arrMachineModel.Properties.Identifier = m_MachineModelID;
                // DataRow lookup by name falls back to a case-insensitive match, so "Name" finds
                // the NAME column.
                m_arrMachineModel.Properties.Name = (string)row["Name"];
                // The direct string and int casts throw InvalidCastException if the column holds
                // NULL; a NULL comment becomes null.
                m_arrMachineModel.Properties.Comments = row["COMMENT"] as string;
                m_arrMachineModel.Properties.Manufacturer = (string)row["MANUFACTURER"];
                m_arrMachineModel.Properties.OrderNumer = (int)row["ORDER_NUMBER"];

                // Runs a separate count query on the same connection; this works because Fill
                // above has already read its whole result.
                m_arrMachineModel.UsedInMachine = IsUsedInMachine(m_MachineModelID);

                // PICTURE may be NULL; only a non-NULL value is copied, and its bytes are written
                // into the Picture stream starting at position 0.
                if (row["PICTURE"] != DBNull.Value)
                {
                    byte[] arr_picture = (byte[])(row["PICTURE"]);
                    m_arrMachineModel.Properties.Picture.Flush();
                    m_arrMachineModel.Properties.Picture.Position = 0;
                    m_arrMachineModel.Properties.Picture.Write(arr_picture, 0, arr_picture.Length);
                }
                else
                {
                    m_arrMachineModel.Properties.Picture.Flush();
                }

                // Elements are loaded last, after the model's own fields; this issues further
                // queries for each element.
                m_arrMachineModel.ModelElements = GetModelElements(m_MachineModelID);

            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        /// <summary>
        /// True when at least one TMACHINES row refers to the model: a count of 3 gives true, and 0
        /// gives false. It has no catch, so failures propagate to DoExecute's handler.
        /// </summary>
        private bool IsUsedInMachine(Guid machineModelId)
        {
            long usageCount = 0;
            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand("SELECT count(*) FROM TMACHINES WHERE MACHINE_MODEL_SETTING_ID = @MachineModelId", m_SQLConnection);
                cmd.Parameters.AddWithValue("@MachineModelId", machineModelId);
                // count(*) comes back boxed as an int; Convert.ToInt64 turns it into the long held
                // here.
                usageCount = Convert.ToInt64(cmd.ExecuteScalar());
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return usageCount != 0;
        }

        /// <summary>
        /// Each element row costs two more queries, one for its element model and one for its
        /// points, so a model with 3 elements runs 1 + 3 × 2 = 7 queries here. Elements are
        /// returned in result-set order, because the query has no ORDER BY.
        /// </summary>
        private List<MachineModelElementDO> GetModelElements(Guid machineModelId)
        {
            List<MachineModelElementDO> res = new List<MachineModelElementDO>();

            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(@"
                    SELECT ELEMENT_MODEL_IN_MM_SETTING_ID, ELEMENT_MODEL_SETTING_ID, NAME, ORDER_NUMBER
                    FROM TELEMENT_MODEL_IN_MM_SETTINGS
                    WHERE MACHINE_MODEL_SETTING_ID = @MACHINE_ID", m_SQLConnection);
                cmd.Parameters.AddWithValue("@MACHINE_ID", machineModelId);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                DataTable tbl = ds.Tables["Table"];

                int elementInMachineModelId = GetColIndex(tbl, "ELEMENT_MODEL_IN_MM_SETTING_ID");
                int elementModelIndex = GetColIndex(tbl, "ELEMENT_MODEL_SETTING_ID");
                int nameIndex = GetColIndex(tbl, "NAME");
                int orderNumberIndex = GetColIndex(tbl, "ORDER_NUMBER");

                foreach (DataRow row in tbl.Rows)
                {
                    MachineModelElementDO me = new MachineModelElementDO();
                    res.Add(me);

                    // Identifier is the id of the element's placement in this model, not of the
                    // element model. GetElementPoints is keyed by this placement id, while the
                    // element model id goes to GetElementModel.
                    me.Properties.Identifier = (Guid)row.ItemArray[elementInMachineModelId];
                    me.Properties.Name = (string)row.ItemArray[nameIndex];
                    me.Properties.OrderNumer = (int)row.ItemArray[orderNumberIndex];
                    Guid em = (Guid)row.ItemArray[elementModelIndex];

                    me.Model = GetElementModel(em);
                    me.Points = GetElementPoints(me.Properties.Identifier);
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            return res;
        }

        /// <summary>
        /// Returns null when no TELEMENT_MODEL_SETTINGS row has the id, so an element's Model may
        /// be null.
        /// </summary>
        private ElementModelDO GetElementModel(Guid elementId)
        {
            ElementModelDO elementModel = new ElementModelDO();

            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand("SELECT * FROM TELEMENT_MODEL_SETTINGS(NOLOCK) WHERE ELEMENT_MODEL_SETTING_ID = @ElementId", m_SQLConnection);

                cmd.Parameters.AddWithValue("@ElementId", elementId);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                DataTable tbl = ds.Tables["Table"];

                if (tbl.Rows.Count == 0)
                {
                    return null;
                }

                DataRow row = tbl.Rows[0];

                if (row == null)
                {
                    return null;
                }

                // Indexes come from GetColIndex, which throws on a missing column rather than
                // returning -1.
                int dsTypeIndex = GetColIndex(tbl, "DEVICE_TYPE_ID");
                int identifierIndex = GetColIndex(tbl, "ELEMENT_MODEL_SETTING_ID");

                int nameIndex = GetColIndex(tbl, "NAME");
                int pictureIndex = GetColIndex(tbl, "PICTURE");

                int commentsIndex = GetColIndex(tbl, "COMMENT");
                int orderIndex = GetColIndex(tbl, "ORDER_ID");

                DataSourceTypes ds_type = (DataSourceTypes)row.ItemArray[dsTypeIndex];
                // Properties is replaced by a new ElementModel built from the stored device type.
                // This must happen before any other property is set, or those values would be
                // lost.
                elementModel.Properties = new ElementModel(ds_type, true, true);

                elementModel.Properties.Identifier = (Guid)row.ItemArray[identifierIndex];
                elementModel.Properties.Name = (string)row.ItemArray[nameIndex];

                if (pictureIndex != -1)
                {
                    if (!(row.ItemArray[pictureIndex] is DBNull))
                    {
                        byte[] arr_picture = (byte[])row.ItemArray[pictureIndex];
                        elementModel.Properties.Picture.Flush();
                        elementModel.Properties.Picture.Position = 0;
                        elementModel.Properties.Picture.Write(arr_picture, 0, arr_picture.Length);
                    }
                    else
                    {
                        elementModel.Properties.Picture.Flush();
                    }
                }

                // COMMENT and ORDER_ID are cast directly, so for element models both must be
                // non-NULL; a NULL makes the cast throw.
                elementModel.Properties.Comments = (string)row.ItemArray[commentsIndex];
                elementModel.Properties.OrderNumer = (int)row.ItemArray[orderIndex];

            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

            return elementModel;
        }

        /// <summary>
        /// Returns an empty array rather than null when the placement has no linked points.
        /// </summary>
        private PointDOWeak[] GetElementPoints(Guid elementInMMSettingsId)
        {
            SqlCommand cmd = null;
            try
            {
                // Points are reached from the element's placement id through
                // TPOINT_ELEMENT_MM_LINKS, and each is joined to its point setting.
                cmd = new SqlCommand(@"
                SELECT PNT.POINT_ID,PNT.SHORT_POINT_ID,PNT.POINT_NUMBER,PS.POINT_SETTING_ID
                FROM
                    TPOINT_SETTINGS(NOLOCK) PS,
                    TPOINT(NOLOCK) PNT,
                    TPOINT_ELEMENT_MM_LINKS(NOLOCK) L
                WHERE
                    L.ELEMENT_MODEL_IN_MM_SETTING_ID = @ELEMENT_ID AND
                    PS.POINT_SETTING_ID = PNT.POINT_SETTING_ID AND
                    L.POINT_ID = PNT.POINT_ID", m_SQLConnection);
                cmd.Parameters.AddWithValue("@ELEMENT_ID", elementInMMSettingsId);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);

                DataTable tbl = ds.Tables["Table"];
                int pointIdIndex = GetColIndex(tbl, "POINT_ID");
                int pointShortIdIndex = GetColIndex(tbl, "SHORT_POINT_ID");
                int pointNumberIndex = GetColIndex(tbl, "POINT_NUMBER");
                int pointInMMIdIndex = GetColIndex(tbl, "POINT_SETTING_ID");

                PointDOWeak[] points = new PointDOWeak[tbl.Rows.Count];
                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    DataRow row = tbl.Rows[i];
                    points[i] = new PointDOWeak();
                    points[i].Properties.Identifier = (Guid)row.ItemArray[pointIdIndex];
                    // OrderNumer is filled from SHORT_POINT_ID, and ModelPoint below takes the
                    // point setting id.
                    points[i].Properties.OrderNumer = (int)row.ItemArray[pointShortIdIndex];
                    points[i].Properties.Number = (int)row.ItemArray[pointNumberIndex];
                    points[i].ModelPoint = (Guid)row.ItemArray[pointInMMIdIndex];
                }
                return points;

            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }


        /// <summary>
        /// Looks up a column by name and throws a DataError VDSrvException when it is absent, so
        /// callers never receive -1.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int ColIndex = tbl.Columns.IndexOf(ColName);
            if (ColIndex == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName, MessageType.DataError,
                                                          -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.Error);

            }
            return ColIndex;
        }
    }
    #endregion

    #endregion
}
