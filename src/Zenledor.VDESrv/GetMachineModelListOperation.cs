/*
 * Builds the full list of machine models, each with its picture, a flag for whether any machine
 * uses it, and its elements. Every element carries its element model and its linked points.
 * DoExecute reads TMACHINE_MODEL_SETTINGS. For each row it issues further queries on the same
 * connection: IsUsedInMachine and GetModelElements, and the latter calls GetElementModel and
 * GetElementPoints once per element. All reads use NOLOCK hints, and every column position goes
 * through GetColIndex, which throws if a column is missing. GetResult returns the array stored in
 * m_arrMachineModel.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Guid=System.Guid;

namespace Zenledor.VDESrv
{
    //================================================================================
    //Get Machine Model list
    //================================================================================
    internal class GetMachineModelListOperation : BaseOperation
    {
        /// <summary>
        /// Starts as an empty array, so GetResult yields an empty array rather than null if
        /// DoExecute has not replaced it.
        /// </summary>
        MachineModelDO[] m_arrMachineModel = new MachineModelDO[0];

        public GetMachineModelListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMachineModelListOperation");
            // A structural read that requests BlockForStructRead and rights S.
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override bool GetResult(out object Result)
        {
            Result = m_arrMachineModel;
            return true;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            try
            {

                //Create the command and set its properties
                command = new SqlCommand(@"SELECT MACHINE_MODEL_SETTING_ID,NAME,COMMENT,PICTURE,MANUFACTURER,ORDER_NUMBER  FROM TMACHINE_MODEL_SETTINGS(NOLOCK)", m_SQLConnection);

                //Create DataSet and fill it with retrieved infomration
                SqlDataAdapter sda = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                sda.Fill(ds);

                DataTable dt = ds.Tables["Table"];

                // Each column index is resolved once per result set, and the row loop then reads
                // by position.
                int col_MachSettingId = GetColIndex(dt, "MACHINE_MODEL_SETTING_ID");
                int col_Name = GetColIndex(dt, "NAME");
                int col_Comments = GetColIndex(dt, "COMMENT");
                int col_Picture = GetColIndex(dt, "PICTURE");
                int col_Manuf = GetColIndex(dt, "MANUFACTURER");
                int col_OrderN = GetColIndex(dt, "ORDER_NUMBER");

                // Sized to the row count, so slot i matches row i of the result set.
                m_arrMachineModel = new MachineModelDO[dt.Rows.Count];

                DataRow dtr;

                //For each of the existed records
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dtr = dt.Rows[i];
                    if (dtr == null)
                    {
                        continue;
                    }

                    m_arrMachineModel[i] = new MachineModelDO();
                    m_arrMachineModel[i].Properties.Identifier = (Guid)dtr.ItemArray[col_MachSettingId];
                    // The Name cast throws InvalidCastException if the column holds DBNull; a NULL
                    // comment becomes null.
                    m_arrMachineModel[i].Properties.Name = (string)dtr.ItemArray[col_Name];
                    // `as string` turns a NULL COMMENT (DBNull) into null instead of throwing.
                    m_arrMachineModel[i].Properties.Comments = dtr.ItemArray[col_Comments] as string;

                    if (col_Picture != -1)
                    {
                        // A NULL picture leaves the stream unwritten, and only Flush is called.
                        // Otherwise the bytes are written from position 0.
                        if (!(dtr.ItemArray[col_Picture] is DBNull))
                        {
                            byte[] imageData = (byte[])dtr.ItemArray[col_Picture];
                            m_arrMachineModel[i].Properties.Picture.Flush();
                            m_arrMachineModel[i].Properties.Picture.Position = 0;
                            m_arrMachineModel[i].Properties.Picture.Write(imageData, 0, imageData.Length);
                        }
                        else
                        {
                            m_arrMachineModel[i].Properties.Picture.Flush();
                        }
                    }

                    // Both casts throw InvalidCastException if MANUFACTURER or ORDER_NUMBER is
                    // NULL in the row.
                    m_arrMachineModel[i].Properties.Manufacturer = (string)dtr.ItemArray[col_Manuf];
                    m_arrMachineModel[i].Properties.OrderNumer = (int)dtr.ItemArray[col_OrderN];

                    // Issues one extra COUNT query per machine model.
                    m_arrMachineModel[i].UsedInMachine = IsUsedInMachine(m_arrMachineModel[i].Properties.Identifier);

                    // Pulls the model's elements, which adds two more queries per element.
                    m_arrMachineModel[i].ModelElements = GetModelElements(m_arrMachineModel[i].Properties.Identifier);
                }
            }
            catch (Exception e)
            {
                VDException.Report(e, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (command != null) command.Dispose();
            }
        }

        /// <summary>
        /// Counts TMACHINES rows that reference the model. Any count above zero means the model is
        /// in use.
        /// </summary>
        private bool IsUsedInMachine(Guid machineModelId)
        {
            SqlCommand command = null;
            Int64 count;

            try
            {
                command = new SqlCommand("SELECT count(*) FROM TMACHINES WHERE MACHINE_MODEL_SETTING_ID = @MachineModelId", m_SQLConnection);
                command.Parameters.AddWithValue("@MachineModelId", machineModelId);

                //Execute the command
                count = Convert.ToInt64(command.ExecuteScalar());
            }
            finally
            {
                if (command != null) command.Dispose();
            }

            return count != 0 ? true : false;
        }

        /// <summary>
        /// Returns one MachineModelElementDO per ELEMENT_MODEL_IN_MM_SETTINGS row of the model. The
        /// query has no ORDER BY, so the list follows the order the database returns, not
        /// ORDER_NUMBER. An empty list means the model has no elements.
        /// </summary>
        public List<MachineModelElementDO> GetModelElements(Guid machineModelId)
        {
            List<MachineModelElementDO> lstElements = new List<MachineModelElementDO>();
            SqlCommand command = null;
            try
            {
                command = new SqlCommand(@"SELECT * FROM dbo.TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK) WHERE MACHINE_MODEL_SETTING_ID = @MachineId", m_SQLConnection);
                command.Parameters.AddWithValue("@MachineId", machineModelId);

                //Create DataSet and fill it with retrieved infomration
                SqlDataAdapter sda = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                sda.Fill(ds);

                DataTable dt = ds.Tables["Table"];
                DataRow dtr;

                int col_EleMMSetId = GetColIndex(dt, "ELEMENT_MODEL_IN_MM_SETTING_ID");
                int col_EleSetTypeId = GetColIndex(dt, "ELEMENT_MODEL_SETTING_ID");
                int col_EleName = GetColIndex(dt, "NAME");
                int col_OrderN = GetColIndex(dt, "ORDER_NUMBER");

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dtr = dt.Rows[i];
                    if (dtr == null)
                    {
                        continue;
                    }

                    MachineModelElementDO modelElement = new MachineModelElementDO();
                    // The element is added to the list before its fields are filled; any cast
                    // failure below propagates out of the method.
                    lstElements.Add(modelElement);

                    modelElement.Properties.Identifier = (Guid)dtr.ItemArray[col_EleMMSetId];
                    modelElement.Properties.Name = (string)dtr.ItemArray[col_EleName];
                    modelElement.Properties.OrderNumer = (int)dtr.ItemArray[col_OrderN];

                    // ELEMENT_MODEL_SETTING_ID is the id of the shared element model. It differs
                    // from the per-model element id read above.
                    Guid modelElementId = (Guid)dtr.ItemArray[col_EleSetTypeId];

                    // GetElementModel returns null when no element model row matches, so Model can
                    // be null.
                    modelElement.Model = GetElementModel(modelElementId);
                    modelElement.Points = GetElementPoints(modelElement.Properties.Identifier);
                }
            }
            finally
            {
                if (command != null) command.Dispose();
            }

            return lstElements;
        }

        /// <summary>
        /// Loads one TELEMENT_MODEL_SETTINGS row into an ElementModelDO. It returns null when the
        /// id has no row.
        /// </summary>
        private ElementModelDO GetElementModel(Guid elementId)
        {
            ElementModelDO elementModel = new ElementModelDO();
            SqlCommand command = null;
            try
            {
                command = new SqlCommand(@"SELECT * FROM TELEMENT_MODEL_SETTINGS(NOLOCK) WHERE ELEMENT_MODEL_SETTING_ID = @ElementId", m_SQLConnection);
                command.Parameters.AddWithValue("@ElementId", elementId);

                //Create DataSet and fill it with retrieved infomration
                SqlDataAdapter sda = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                sda.Fill(ds);

                DataTable dt = ds.Tables["Table"];
                if (dt.Rows.Count == 0)
                {
                    return null;
                }

                DataRow dtr = dt.Rows[0];
                if (dtr == null)
                {
                    return null;
                }

                // Columns are resolved only after a row is known to exist, so an empty result
                // returns null without any column checks.
                int col_EleTypeId = GetColIndex(dt, "DEVICE_TYPE_ID");
                int col_EleId = GetColIndex(dt, "ELEMENT_MODEL_SETTING_ID");
                int col_EleName = GetColIndex(dt, "NAME");
                int col_EleImage = GetColIndex(dt, "PICTURE");
                int col_EleComments = GetColIndex(dt, "COMMENT");
                // This table's order column is ORDER_ID, unlike the ORDER_NUMBER used in the other
                // tables.
                int col_EleOrder = GetColIndex(dt, "ORDER_ID");

                // The raw DEVICE_TYPE_ID value is unboxed directly to DataSourceTypes.
                DataSourceTypes src = (DataSourceTypes)dtr.ItemArray[col_EleTypeId];

                // Replaces Properties with an ElementModel built for this source type. The
                // identifier, name, picture, comment and order are then set on that new instance.
                elementModel.Properties=new ElementModel(src, true, true);
                elementModel.Properties.Identifier = (Guid)dtr.ItemArray[col_EleId];
                elementModel.Properties.Name = (string)dtr.ItemArray[col_EleName];

                if (col_EleImage != -1)
                {
                    if (!(dtr.ItemArray[col_EleImage] is DBNull))
                    {
                        byte[] imageData = (byte[])dtr.ItemArray[col_EleImage];
                        elementModel.Properties.Picture.Flush();
                        elementModel.Properties.Picture.Position = 0;
                        elementModel.Properties.Picture.Write(imageData, 0, imageData.Length);
                    }
                    else
                    {
                        elementModel.Properties.Picture.Flush();
                    }
                }
                
                // Unlike the machine model's comment, this is a hard cast, so a NULL COMMENT
                // throws InvalidCastException.
                elementModel.Properties.Comments = (string)dtr.ItemArray[col_EleComments];
                elementModel.Properties.OrderNumer = (int)dtr.ItemArray[col_EleOrder];
            }
            finally
            {
                if (command != null) command.Dispose();
            }
            return elementModel;
        }

        /// <summary>
        /// Joins the link, point and point-setting tables. It returns one entry per point linked to
        /// the element whose POINT_SETTING_ID matches a settings row.
        /// </summary>
        private PointDOWeak[] GetElementPoints(Guid elementInMMSettingsId)
        {
            SqlCommand command = null;

            try
            {
                command = new SqlCommand(@"SELECT pnt.POINT_ID,pnt.SHORT_POINT_ID,pnt.POINT_NUMBER,ps.POINT_SETTING_ID
                FROM
                    TPOINT_SETTINGS(NOLOCK) ps,
                    TPOINT(NOLOCK) pnt,
                    TPOINT_ELEMENT_MM_LINKS(NOLOCK) l
                WHERE
                    l.ELEMENT_MODEL_IN_MM_SETTING_ID = @ElementId AND
                    ps.POINT_SETTING_ID = pnt.POINT_SETTING_ID AND
                    l.POINT_ID = pnt.POINT_ID", this.m_SQLConnection);
                command.Parameters.AddWithValue("@ElementId", elementInMMSettingsId);

                //Create DataSet and fill it with retrieved infomration
                SqlDataAdapter sda = new SqlDataAdapter(command);
                DataSet ds = new DataSet();
                sda.Fill(ds);

                DataTable dt = ds.Tables["Table"];

                int col_PointId = GetColIndex(dt, "POINT_ID");
                int col_ShortPointId = GetColIndex(dt, "SHORT_POINT_ID");
                int col_PointNumber = GetColIndex(dt, "POINT_NUMBER");
                int col_PointSettingId = GetColIndex(dt, "POINT_SETTING_ID");

                // Sized to the row count, so an element with no linked points yields an empty
                // array.
                PointDOWeak[] arrPoint = new PointDOWeak[dt.Rows.Count];

                DataRow dtr;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dtr = dt.Rows[i];
                    if (dtr == null)
                    {
                        continue;
                    }

                    arrPoint[i] = new PointDOWeak();
                    arrPoint[i].Properties.Identifier = (Guid)dtr.ItemArray[col_PointId];
                    // SHORT_POINT_ID is stored as OrderNumer, while POINT_NUMBER goes into Number.
                    arrPoint[i].Properties.OrderNumer = (int)dtr.ItemArray[col_ShortPointId];
                    arrPoint[i].Properties.Number = (int)dtr.ItemArray[col_PointNumber];

                    // ModelPoint holds the POINT_SETTING_ID of the point's setting.
                    arrPoint[i].ModelPoint = (Guid)dtr.ItemArray[col_PointSettingId];
                }

                // Returning inside the try still runs the finally, so the command is disposed.
                return arrPoint;
            }
            finally
            {
                if (command != null) command.Dispose();
            }
        }

        /// <summary>
        /// DataColumnCollection.IndexOf returns -1 for an unknown name. That case is turned into a
        /// VDSrvException carrying the client, database and operation names, and it is reported as
        /// Forced.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int index = tbl.Columns.IndexOf(ColName);
            if (index == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                               m_ContextObject.DBName, m_OperationName,
                                               Zenledor.VDEFacade.MessageType.Exception, -1, "GetColIndex",
                                               ResourceLoaderStr.GetString("InvalidColumn"), ReportType.Forced);
            }

            return index;
        }
    }
}
