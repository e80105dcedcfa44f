/*
 * Adds an element model to a machine model inside one SQL transaction. It inserts the link row and
 * creates a matching element row for every machine of that machine model. It then copies each of
 * the element model's point settings into new points that are numbered after the machine model's
 * existing points. DoExecute runs these steps in order on the shared m_SQLConnection, reads the
 * element model and the new points back into m_MachineModelDO for GetResult, and on any failure
 * rolls back, clears that result, reports the exception and rethrows it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;


namespace Zenledor.VDESrv
{
    internal class AddMachineModelElementOperation : BaseOperation
	{
        #region members
        private readonly Guid m_machineModelId;
        /// <summary>
        /// Element model being added: its point settings are the template for the new points, and
        /// it is reloaded into the result's Model.
        /// </summary>
        private readonly Guid m_elementModelId;

        /// <summary>
        /// Result object, filled during DoExecute with the caller's properties, the new identifier,
        /// the element model and the created points; it is set to null on failure so that GetResult
        /// reports false.
        /// </summary>
        private MachineModelElementDO       m_MachineModelDO = new MachineModelElementDO();

        #endregion members

        #region constructor

        public AddMachineModelElementOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
            Guid machineModelId, Guid elementModelId, MachineModelElement properties) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddMachineModelElementOperation");

            m_machineModelId = machineModelId;
            m_elementModelId = elementModelId; 
            // The caller's properties object is stored as it is, so DoExecute's later write to its
            // Identifier is visible to the caller too.
            m_MachineModelDO.Properties = properties;

            // Marks the run as a structural write that requests the structure-write block and E
            // rights; m_UseSQL is set because DoExecute works through m_SQLConnection.
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        #endregion constructor

        #region operations

        public override void DoExecute()
		{
            // Declared outside the try so the catch block can roll back; if BeginTransaction
            // itself throws, it stays null and no rollback is attempted.
            SqlTransaction transaction = null;
            
            try
            {
                transaction = m_SQLConnection.BeginTransaction();

                // Both offsets start at 0. For a machine model with no points yet, new point
                // numbers equal the element model's own ORDER_ID values and short IDs start at 1.
                int orderNumberOffset = 0, pointIdOffset = 0;

                // Определить номер и ID последней точки (для смещения в случае вставки нового элемента)
                using(SqlCommand cmd = new SqlCommand(
                    @"SELECT MAX(pnt.POINT_NUMBER), MAX(pnt.SHORT_POINT_ID) 
                                        FROM
                                            TELEMENT_MODEL_IN_MM_SETTINGS ems,
                                            TPOINT_ELEMENT_MM_LINKS l,
                                            TPOINT pnt
                                        WHERE
                                            ems.MACHINE_MODEL_SETTING_ID = @MachineId AND
                                            l.POINT_ID = pnt.POINT_ID AND
                                            ems.ELEMENT_MODEL_IN_MM_SETTING_ID = l.ELEMENT_MODEL_IN_MM_SETTING_ID", m_SQLConnection, transaction))
                {
                    cmd.Parameters.AddWithValue("@MachineId", m_machineModelId);

                    using(DataSet dsPoints = new DataSet())
                    using(SqlDataAdapter dataAdapterPoints = new SqlDataAdapter(cmd))
                    {
                        dataAdapterPoints.Fill(dsPoints);
                        DataTable tblPoints = dsPoints.Tables["Table"];

                        // A MAX query returns one row even when no point matches, with NULL in
                        // both columns; each NULL becomes an offset of 0.
                        if (tblPoints.Rows.Count != 0)
                        {
                            DataRow drPoints = tblPoints.Rows[0];

                            if(drPoints.ItemArray[0] is DBNull)
                            {
                                orderNumberOffset = 0;
                            }
                            else
                            {
                                // The unboxing cast requires the column to come back as int; any
                                // other type throws InvalidCastException, and the whole
                                // transaction is rolled back.
                                orderNumberOffset = (int)drPoints.ItemArray[0];
                            }
                            if (drPoints.ItemArray[1] is DBNull)
                            {
                                pointIdOffset = 0;
                            }
                            else
                            {
                                pointIdOffset = (int)drPoints.ItemArray[1];
                            }
                        }
                    }
                }

                // The new link row's key is generated here and written into the caller's
                // properties, so the returned object carries it.
                Guid elementId = Guid.NewGuid();
                m_MachineModelDO.Properties.Identifier = elementId;

                // insert into elements
                using(SqlCommand cmd = 
                    new SqlCommand(@"INSERT INTO
                                            dbo.TELEMENT_MODEL_IN_MM_SETTINGS(ELEMENT_MODEL_IN_MM_SETTING_ID, MACHINE_MODEL_SETTING_ID,
                                            ELEMENT_MODEL_SETTING_ID, NAME,ORDER_NUMBER)
                                            VALUES(@ElementModelSettingId, @MachineId,
                                            @ElementId, @Name,@OrderId)", m_SQLConnection, transaction))
                {
                    cmd.Parameters.AddWithValue("@ElementModelSettingId", elementId);
                    cmd.Parameters.AddWithValue("@MachineId", m_machineModelId);
                    cmd.Parameters.AddWithValue("@ElementId", m_elementModelId);
                    cmd.Parameters.AddWithValue("@Name", m_MachineModelDO.Properties.Name);
                    cmd.Parameters.AddWithValue("@OrderId", m_MachineModelDO.Properties.OrderNumer);

                    cmd.ExecuteNonQuery();
                }
                // Must run after the insert above: its SELECT reads the just-inserted link row
                // through the same transaction to add one TELEMENTS row per machine of this
                // machine model.
                TelementCreation(elementId, transaction);

                // создать точку и связь одновременно заполняя соответствующее поле СДО
                Dictionary<int, Guid> points = new Dictionary<int,Guid>();

                using (SqlCommand cmd = new SqlCommand(
                                        @"SELECT ps.POINT_SETTING_ID, ps.ORDER_ID
                                        FROM
                                            TPOINT_SETTINGS ps,
                                            TPOINT_EM_SETTINGS_LINKS l
                                        WHERE
                                            l.ELEMENT_MODEL_SETTING_ID = @ElementId AND
                                            l.POINT_SETTING_ID = ps.POINT_SETTING_ID", m_SQLConnection, transaction))
                {
                    cmd.Parameters.AddWithValue("@ElementId", m_elementModelId);

                    using (DataSet dsPoints = new DataSet())
                    using (SqlDataAdapter dataAdapterPoints = new SqlDataAdapter(cmd))
                    {
                        dataAdapterPoints.Fill(dsPoints);
                        DataTable tblPoints = dsPoints.Tables["Table"];

                        for (int iPoint = 0; iPoint < tblPoints.Rows.Count; iPoint++)
                        {
                            DataRow drPoint = tblPoints.Rows[iPoint];

                            if (drPoint != null)
                            {
                                // Determining the columns index
                                int iIndex = GetColIndex(tblPoints, "POINT_SETTING_ID");
                                // Column positions are looked up for each row, and GetColIndex
                                // throws when a column is missing instead of returning -1.
                                Guid pointModelId = (Guid)drPoint.ItemArray[iIndex];

                                iIndex = GetColIndex(tblPoints, "ORDER_ID");
                                int modelOrderId = (int)drPoint.ItemArray[iIndex];

                                // Keys are the target point numbers, ORDER_ID plus
                                // orderNumberOffset. For example, with an existing maximum
                                // POINT_NUMBER of 12, settings with ORDER_ID 1 and 2 become points
                                // 13 and 14. Two settings with the same ORDER_ID make
                                // Dictionary.Add throw, which rolls back every insert.
                                points.Add(modelOrderId + orderNumberOffset, pointModelId);
                            }
                        }
                    }
                }

                // Добавляем точки
                using(SqlCommand cmdPointInsert = 
                    new SqlCommand(@"INSERT INTO dbo.TPOINT(POINT_ID,SHORT_POINT_ID, POINT_SETTING_ID, POINT_NUMBER)
                                                                VALUES(@PointId,@ShortPointId, @PointSettingId, @PointNumber)", 
                    m_SQLConnection, transaction))
                using(SqlCommand cmdPMMInsert = 
                        new SqlCommand(@"INSERT INTO dbo.TPOINT_ELEMENT_MM_LINKS(POINT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID)
                                                                                VALUES(@PointId, @ElementSettingId)", 
                        m_SQLConnection, transaction))
                {
                    // Each entry yields one TPOINT row and one link row to the new element, and
                    // both share a fresh POINT_ID. Short IDs continue from the current maximum in
                    // the dictionary's enumeration order: with a maximum of 40, three points get
                    // 41, 42 and 43.
                    foreach (KeyValuePair<int, Guid> pair in points)
                    {
                        Guid pointId = Guid.NewGuid();
                        ++pointIdOffset;

                        // Both commands are reused across iterations, so their parameters are
                        // cleared before each new set is added.
                        cmdPointInsert.Parameters.Clear();
                        cmdPointInsert.Parameters.AddWithValue("@PointId", pointId);
                        cmdPointInsert.Parameters.AddWithValue("@PointSettingId", pair.Value);				
                        cmdPointInsert.Parameters.AddWithValue("@PointNumber", pair.Key);
                        cmdPointInsert.Parameters.AddWithValue("@ShortPointId", pointIdOffset);				
                        cmdPointInsert.ExecuteNonQuery();

                        cmdPMMInsert.Parameters.Clear();
                        cmdPMMInsert.Parameters.AddWithValue("@PointId", pointId);
                        cmdPMMInsert.Parameters.AddWithValue("@ElementSettingId", elementId);
                        cmdPMMInsert.ExecuteNonQuery();
                    }

                }

                // Read back inside the open transaction so the uncommitted rows are visible. The
                // model is looked up by the element model id and the points by the new link id;
                // Model is null if no element model row exists.
                m_MachineModelDO.Model = GetElementModel(m_elementModelId, transaction);
                m_MachineModelDO.Points = GetElementPoints(elementId, transaction);

                // Commit comes only after the read-back, so a failure while loading the result
                // also undoes all inserts.
                transaction.Commit();
            }
            catch(Exception ex)
            {
                if (transaction != null)
                {
                    transaction.Rollback();
                }
                // Clearing the result makes GetResult return false for this failed run.
                m_MachineModelDO = null;
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // A bare throw rethrows the original exception with its stack trace after it has
                // been reported.
                throw;
            }
		}


        /// <summary>
        /// Loads one TELEMENT_MODEL_SETTINGS row into an ElementModelDO and returns null when no
        /// row has the given id. DEVICE_TYPE_ID is unboxed straight to DataSourceTypes, so it must
        /// be stored as the enum's underlying type. NAME, COMMENT and ORDER_ID are cast directly,
        /// so a NULL in any of them throws InvalidCastException.
        /// </summary>
        private ElementModelDO GetElementModel(Guid elementId, SqlTransaction transaction)
        {
            ElementModelDO emDO = new ElementModelDO();
            using(SqlCommand cmd = 
                new SqlCommand(@"SELECT * FROM dbo.TELEMENT_MODEL_SETTINGS WHERE ELEMENT_MODEL_SETTING_ID = @ElementId", m_SQLConnection, transaction))
            {
                cmd.Parameters.AddWithValue("@ElementId", elementId);

                using(SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd))                    
                using(DataSet ds = new DataSet())
                {
                    dataAdapter.Fill(ds);
                    DataTable tbl = ds.Tables["Table"];

                    if(tbl.Rows.Count == 0)
                    {
                        return null;
                    }
                    
                    DataRow dr = tbl.Rows[0];

                    if (dr == null)
                    {
                        return null;
                    }

                    int iIndex = GetColIndex(tbl, "DEVICE_TYPE_ID");
                    DataSourceTypes deviceType = (DataSourceTypes)dr.ItemArray[iIndex];

                    // The properties must be built from the device type before the remaining
                    // fields are assigned on them.
                    emDO.Properties = new ElementModel(deviceType, true, true);

                    iIndex = GetColIndex(tbl, "ELEMENT_MODEL_SETTING_ID");
                    emDO.Properties.Identifier = (Guid)dr.ItemArray[iIndex];
                    
                    iIndex = GetColIndex(tbl, "NAME");
                    emDO.Properties.Name = (string)dr.ItemArray[iIndex];

                    iIndex = GetColIndex(tbl, "PICTURE");

                    if (iIndex != -1)
                    {
                        if (!(((dr.ItemArray[iIndex]) is DBNull)))
                        {
                            byte[] byteImage;
                            byteImage = (byte[])dr.ItemArray[iIndex];
                            // A stored image is written from position 0 into the Picture stream; a
                            // NULL PICTURE leaves the stream only flushed.
                            emDO.Properties.Picture.Flush();
                            emDO.Properties.Picture.Position = 0;
                            emDO.Properties.Picture.Write(byteImage, 0, byteImage.Length);
                        }
                        else
                        {
                            emDO.Properties.Picture.Flush();
                        }
                    }

                    iIndex = GetColIndex(tbl, "COMMENT");
                    emDO.Properties.Comments = (string)dr.ItemArray[iIndex];

                    iIndex = GetColIndex(tbl, "ORDER_ID");
                    emDO.Properties.OrderNumer = (int)dr.ItemArray[iIndex];
                }
                return emDO;
            }
        }


        /// <summary>
        /// Builds one PointDOWeak for each point linked to the given element-in-machine-model id,
        /// joining TPOINT_SETTINGS so that each point carries its model point setting id. Column
        /// indexes are resolved once before the loop, the array length equals the row count, and an
        /// element with no linked points yields an empty array.
        /// </summary>
        private PointDOWeak[] GetElementPoints(Guid elementInMMSettingsId, SqlTransaction transaction)
        {
            PointDOWeak[] points;            
            using(SqlCommand cmd = 
                new SqlCommand(@"SELECT pnt.POINT_ID,pnt.SHORT_POINT_ID,pnt.POINT_NUMBER,ps.POINT_SETTING_ID
                FROM
                    dbo.TPOINT_SETTINGS ps,
                    dbo.TPOINT pnt,
                    dbo.TPOINT_ELEMENT_MM_LINKS l
                WHERE
                    l.ELEMENT_MODEL_IN_MM_SETTING_ID = @ElementId AND
                    ps.POINT_SETTING_ID = pnt.POINT_SETTING_ID AND
                    l.POINT_ID = pnt.POINT_ID", m_SQLConnection, transaction))                    
            {
                cmd.Parameters.AddWithValue("@ElementId", elementInMMSettingsId);
                    
                    using(SqlDataAdapter dataAdapterPointOrder = new SqlDataAdapter(cmd))
                    using(DataSet dsPoints = new DataSet())
                    {
                        dataAdapterPointOrder.Fill(dsPoints);
                        DataTable tblPoints = dsPoints.Tables["Table"];

                        int iPointID = GetColIndex(tblPoints, "POINT_ID");
                        int iPointShortID = GetColIndex(tblPoints, "SHORT_POINT_ID");
                        int iPointOrder = GetColIndex(tblPoints, "POINT_NUMBER");
                        int iPointIDMM = GetColIndex(tblPoints, "POINT_SETTING_ID");

                        points = new PointDOWeak[tblPoints.Rows.Count];

                        for(int i = 0; i < tblPoints.Rows.Count; i++)
                        {
                            DataRow dr = tblPoints.Rows[i];

                            if (dr != null)
                            {
                                points[i] = new PointDOWeak();
                                points[i].Properties.Identifier = (Guid)dr.ItemArray[iPointID];											
                                points[i].Properties.OrderNumer = (int)dr.ItemArray[iPointShortID];
                                points[i].Properties.Number = (int)dr.ItemArray[iPointOrder];
                                points[i].ModelPoint = (Guid)dr.ItemArray[iPointIDMM];
                            }
                        }   
                    }
            }
            return points;
        }

    
        /// <summary>
        /// Creates one TELEMENTS row, with a new id and an empty serial number and comment, for
        /// each machine whose machine model owns the given link row; if no machine uses that
        /// machine model, nothing is inserted.
        /// </summary>
        private void TelementCreation(Guid machineModelElementId, SqlTransaction transaction)
		{
            using(SqlCommand cmd = 
                        new SqlCommand(@"  INSERT INTO 
                        TELEMENTS ( ELEMENT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID, MACHINE_ID,
                                    SERIAL_NUMBER, COMMENT )
                        SELECT  NEWID(), mmel.ELEMENT_MODEL_IN_MM_SETTING_ID, m.MACHINE_ID,'', '' 
                        FROM
                            TELEMENT_MODEL_IN_MM_SETTINGS mmel,
                            TMACHINES m
                                    WHERE   mmel.ELEMENT_MODEL_IN_MM_SETTING_ID = @MachineModelElementID AND
                                            mmel.MACHINE_MODEL_SETTING_ID = m.MACHINE_MODEL_SETTING_ID", m_SQLConnection, transaction))
            {
                cmd.Parameters.AddWithValue("@MachineModelElementID", machineModelElementId);
                cmd.ExecuteNonQuery();
            }
		}

        /// <summary>
        /// Hands out the result object; it returns false once a failed DoExecute has cleared it.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_MachineModelDO;
            return m_MachineModelDO != null;
        }

        /// <summary>
        /// Resolves a column name to its position in the filled table and throws an Unexpected
        /// VDSrvException instead of returning -1, so callers can index ItemArray without checking
        /// the result.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int iIndex = tbl.Columns.IndexOf(ColName);    
            if		(iIndex == -1)
            throw   new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, 
                                       m_ContextObject.DBName,
                                       m_OperationName,
                                       MessageType.Unexpected,
                                       -1,
                                       "GetColIndex",
                                       ResourceLoaderStr.GetString("InvalidColumn"),
                                       ReportType.None);
            return iIndex;
        }
        #endregion
	}
}
