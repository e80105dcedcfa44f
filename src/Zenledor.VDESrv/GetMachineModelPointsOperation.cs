/*
 * Reads, for one machine model and one signal type, the model's points, their channels and those
 * channels' parameter regions from SQL Server, and returns them as a PointsDO. DoExecute creates
 * two temporary GUID tables for the run. ReadPoints, ReadChannels and ReadRegions must then run in
 * that order: ReadPoints fills the Points table that ReadChannels joins on, and ReadChannels fills
 * the Channels table that ReadRegions joins on. The three steps share Guid-keyed dictionaries, so
 * channels are hung under the points' model points and regions under the channels' parameters.
 * GetResult hands back the PointsDO built by DoExecute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    // MDSql VDEDataConverters.GetMachineModelPoints(ID : UUID; VAR PointsDO : TPointsDO);
    [ComVisible(false)]
    internal class GetMachineModelPointsOperation : BaseOperation
    {
        private readonly SignalTypes m_signalType;                                      // Тип сигнала
        private readonly Guid m_machineModelId;                                         // ИД модели машины
        /// <summary>
        /// Set from m_SQLConnection at the start of DoExecute; the temp table calls and all three
        /// Read methods use it, so every command of one run goes over the same connection.
        /// </summary>
        private SqlConnection m_DatBConnection;                                         // DatB connection

        /// <summary>
        /// Result object; its Points array is assigned only at the end of DoExecute, after all
        /// three reads.
        /// </summary>
        private PointsDO m_pointsDO = new PointsDO();                                   // Points
        /// <summary>
        /// Points keyed by the point's own id; for a repeated id the first PointDO is kept, and
        /// ReadChannels searches these values by model point id.
        /// </summary>
        protected SortedDictionary<Guid, PointDO> m_arrPoints = new SortedDictionary<Guid, PointDO>();              // Точки
        /// <summary>
        /// Channels keyed by channel setting id; ReadRegions looks them up by the Key it gets for
        /// each region.
        /// </summary>
        protected SortedDictionary<Guid, ChannelDO> m_arrChannels = new SortedDictionary<Guid, ChannelDO>();        // Каналы
        /// <summary>
        /// Regions keyed by their own id, first occurrence kept; filled only by ReadRegions.
        /// </summary>
        protected SortedDictionary<Guid, ParamRegionDO> m_arrRegions = new SortedDictionary<Guid, ParamRegionDO>(); // Регионы

        /// <summary>
        /// Suffix of this run's temporary table names, set anew in each DoExecute call.
        /// </summary>
        private string m_TmpIdentifier = "";

        // Constructor
        public GetMachineModelPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineModelId,
            SignalTypes signalType)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMachineModelPointsOperation");
            m_machineModelId = machineModelId;
            m_signalType = signalType;

            // Sets the action type, the block state and the rights that the current handler asks
            // for on behalf of this operation.
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true; // True : Use SQL / False : Use SKAL
        }

        // MDSql VDEDataConverters.GetMachineModelPoints(ID : UUID; VAR PointsDO : TPointsDO);
        public override void DoExecute()
        {
            try
            {
                // A fresh GUID per run keeps this run's temporary table names apart from those of
                // other runs. Its four hyphens become underscores because a hyphen cannot stand in
                // an unquoted SQL identifier.
                m_TmpIdentifier = Guid.NewGuid().ToString();
                m_TmpIdentifier = m_TmpIdentifier.Replace("-", "_");
                
                m_DatBConnection = m_SQLConnection;

                // Both tables must exist before the reads: ReadPoints inserts into Points, and
                // ReadChannels reads Points and inserts into Channels.
                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_DatBConnection, m_TmpIdentifier, "Points");
                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_DatBConnection, m_TmpIdentifier, "Channels");

                // Order matters: each read joins on the temp table filled by the step before it,
                // and ReadChannels attaches channels to the points already in m_arrPoints.
                ReadPoints();
                ReadChannels();
                ReadRegions();

                // The tables are dropped only after all reads succeed; if a read throws, control
                // jumps to the catch and these lines are skipped.
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_DatBConnection, m_TmpIdentifier, "Points");
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_DatBConnection, m_TmpIdentifier, "Channels");

                // Get Points
                m_pointsDO.Points = new PointDO[m_arrPoints.Count];
                // Copies the points into the array in the dictionary's key order, that is Guid
                // comparison order. For example, three stored points give a three-element array
                // whose index 0 holds the smallest id. With no points the array is empty, not
                // null.
                var i = 0;
                foreach (var pair in m_arrPoints)
                {
                    m_pointsDO.Points[i++] = pair.Value;
                }
            }
            catch (Exception e)
            {
                // Reports the failure with the client and database names, then rethrows with a
                // bare throw, which keeps the original stack trace.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// Always returns true with the PointsDO instance; its content is meaningful only after
        /// DoExecute has run.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_pointsDO;
            return true;
        }

        /// <summary>
        /// Runs one batch. The INSERT copies into the Points temp table the ids of the model's
        /// points that have at least one channel parameter of the requested signal type. The SELECT
        /// then returns those points joined with their point settings. The INSERT has no DISTINCT,
        /// so a point with several matching parameters is inserted, and returned, more than once.
        /// The ContainsKey check below keeps one PointDO per id.
        /// </summary>
        private void ReadPoints()
        {
            var sqlStr = "INSERT INTO  " + GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Points") + @"
                        SELECT 
                            mmpl.POINT_ID as tmpIdentifier
                        FROM 
                            TPOINT_MM_SETTINGS_LINKS(NOLOCK) mmpl,
                            TPOINT(NOLOCK) pt,
                            TCHANNEL_SETTINGS(NOLOCK) chs,
                            TCHANNEL_PARAMETER_LINKS(NOLOCK) l,
                            TPARAMETER_SETTINGS(NOLOCK) ps
                        WHERE 
                            pt.POINT_ID = mmpl.POINT_ID AND
                            pt.POINT_SETTING_ID = chs.POINT_SETTING_ID AND
                            l.CHANNEL_SETTING_ID = chs.CHANNEL_SETTING_ID AND
                            l.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID AND
                            mmpl.MACHINE_MODEL_SETTING_ID = @Id AND ps.SIGNAL_TYPE_ID = @SignalTypeId



                        SELECT
                            pt.POINT_ID,
                            pt.SHORT_POINT_ID,
                            pt.POINT_SETTING_ID,
                            pt.POINT_NUMBER,
                            pt.COMMENT AS POINT_COMMENT,
                            ps.POINT_SETTING_ID,
                            ps.NAME,
                            ps.SUFFIX,
                            ps.COMMENT AS POINT_SETTING_COMMENT,
                            ps.ORDER_ID
                        FROM TPOINT pt(NOLOCK), TPOINT_SETTINGS(NOLOCK) ps," + GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Points") + @" keys
                        WHERE pt.POINT_ID = keys.tmpIdentifier AND pt.POINT_SETTING_ID = ps.POINT_SETTING_ID";

            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(sqlStr, m_DatBConnection);
                cmd.Parameters.AddWithValue("@SignalTypeId", m_signalType);
                cmd.Parameters.AddWithValue("@Id", m_machineModelId);

                var adapter = new SqlDataAdapter(cmd);
                var ds = new DataSet();
                // The INSERT yields no result set, so the SELECT's rows land in the first table
                // the adapter fills, which the DataSet names "Table".
                adapter.Fill(ds);

                var tbl = ds.Tables["Table"];

                // GetColIndex throws if a column is missing. The query returns POINT_SETTING_ID
                // twice; the adapter renames the second copy, so this index points to
                // pt.POINT_SETTING_ID, which equals ps.POINT_SETTING_ID by the join.
                var pointIdIndex = GetColIndex(tbl, "POINT_ID");
                var shortPointIdIndex = GetColIndex(tbl, "SHORT_POINT_ID");
                var pointSettingsIdIndex = GetColIndex(tbl, "POINT_SETTING_ID");
                var pointNumberIndex = GetColIndex(tbl, "POINT_NUMBER");
                var pointCommentsIndex = GetColIndex(tbl, "POINT_COMMENT");
                var nameIndex = GetColIndex(tbl, "NAME");
                var suffixIndex = GetColIndex(tbl, "SUFFIX");
                var pointSettingCommentsIndex = GetColIndex(tbl, "POINT_SETTING_COMMENT");
                var pointOrderNumberIndex = GetColIndex(tbl, "ORDER_ID");

                for (var i = 0; i < tbl.Rows.Count; i++)
                {
                    var pdo = new PointDO();
                    var row = tbl.Rows[i];
                    
                    if (row != null)
                    {
                        // Each cast requires a non-NULL value of exactly that CLR type; a DBNull
                        // or another type throws InvalidCastException, which DoExecute reports and
                        // rethrows.
                        pdo.Properties.Identifier = (Guid)row.ItemArray[pointIdIndex];
                        pdo.Properties.Comments = (string)row.ItemArray[pointCommentsIndex];
                        // OrderNumer takes SHORT_POINT_ID, while the model point's
                        // PointOrderNumber below takes ORDER_ID.
                        pdo.Properties.OrderNumer = (int)row.ItemArray[shortPointIdIndex];
                        pdo.Properties.Number = (int)row.ItemArray[pointNumberIndex];

                        pdo.ModelPoint.Properties.Identifier = (Guid)row.ItemArray[pointSettingsIdIndex];
                        pdo.ModelPoint.Properties.Name = (string)row.ItemArray[nameIndex];
                        pdo.ModelPoint.Properties.Comments = (string)row.ItemArray[pointSettingCommentsIndex];
                        pdo.ModelPoint.Properties.Suffix = (string)row.ItemArray[suffixIndex];
                        pdo.ModelPoint.Properties.PointOrderNumber = (int)row.ItemArray[pointOrderNumberIndex];

                        // Clears the change flags after filling, so each object starts with no
                        // recorded change.
                        pdo.Properties.ResetChangeFlag();
                        pdo.ModelPoint.Properties.ResetChangeFlag();
                        
                        if (!m_arrPoints.ContainsKey(pdo.Properties.Identifier))
                            m_arrPoints.Add(pdo.Properties.Identifier, pdo);
                    }
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// The INSERT stores each distinct channel setting of the points' point settings in the
        /// Channels temp table. The SELECT returns one row per such channel and linked parameter of
        /// the requested signal type. A channel with no parameter of that type stays in the temp
        /// table but yields no row here, so no object is built for it, yet ReadRegions still sees
        /// its id.
        /// </summary>
        private void ReadChannels()
        {
            var chs = "INSERT INTO " + GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Channels") + @"
                SELECT DISTINCT
                    chs.CHANNEL_SETTING_ID as tmpIdentifier
                FROM
                    TPOINT(NOLOCK) pt,
                    TCHANNEL_SETTINGS(NOLOCK) chs,
                    " + GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Points") + @" keys
                WHERE keys.tmpIdentifier = pt.POINT_ID AND chs.POINT_SETTING_ID = pt.POINT_SETTING_ID


                SELECT
                    chs.CHANNEL_SETTING_ID,
                    chs.POINT_SETTING_ID,
                    chs.NAME AS CHANNEL_NAME,
                    chs.DIRECTION_TYPE_ID,
                    chs.SYNCRO_GROUP_ID,
                    chs.CHANNEL_NUMBER,
                    ps.PARAMETER_SETTING_ID,
                    ps.VALUE_TYPE_ID,
                    ps.UNIT_TYPE_ID,
                    ps.NAME AS PARAM_NAME,
                    ps.COMMENT,
                    ps.ORDER_ID,
                    ps.DATA_TYPE_ID,
                    ps.DATA_SIZE_ID,
                    ps.SIGNAL_TYPE_ID,
                    ps.IS_CALCULATED
                FROM 
                    TCHANNEL_SETTINGS(NOLOCK) chs, TCHANNEL_PARAMETER_LINKS(NOLOCK) l, TPARAMETER_SETTINGS(NOLOCK) ps,
                    " + GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Channels") + @" keys
                WHERE keys.tmpIdentifier = chs.CHANNEL_SETTING_ID AND chs.CHANNEL_SETTING_ID = l.CHANNEL_SETTING_ID AND
                l.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID AND ps.SIGNAL_TYPE_ID = @SignalTypeId";

            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(chs, m_DatBConnection);
                // Only @SignalTypeId is needed here; the machine model filter was already applied
                // when the Points temp table was filled.
                cmd.Parameters.AddWithValue("@SignalTypeId", m_signalType);

                var adapter = new SqlDataAdapter(cmd);
                var ds = new DataSet();
                adapter.Fill(ds);

                // As in ReadPoints, the SELECT's rows are in the table named "Table".
                var tbl = ds.Tables["Table"];

                var channelIdIndex = GetColIndex(tbl, "CHANNEL_SETTING_ID");
                var pointSettingIdIndex = GetColIndex(tbl, "POINT_SETTING_ID");
                var channelNameIndex = GetColIndex(tbl, "CHANNEL_NAME");
                var dirTypeIndex = GetColIndex(tbl, "DIRECTION_TYPE_ID");
                var syncroGroupIdIndex = GetColIndex(tbl, "SYNCRO_GROUP_ID");
                var channelNumberIndex = GetColIndex(tbl, "CHANNEL_NUMBER");
                var paramSettingsIdIndex = GetColIndex(tbl, "PARAMETER_SETTING_ID");
                var nameIndex = GetColIndex(tbl, "PARAM_NAME");
                var commentIndex = GetColIndex(tbl, "COMMENT");
                var valueTypeIndex = GetColIndex(tbl, "VALUE_TYPE_ID");
                var paramTypeIndex = GetColIndex(tbl, "SIGNAL_TYPE_ID");
                var paramOrderIndex = GetColIndex(tbl, "ORDER_ID");
                var dataSizeIndex = GetColIndex(tbl, "DATA_SIZE_ID");
                var dataTypeIndex = GetColIndex(tbl, "DATA_TYPE_ID");
                var unitTypeIndex = GetColIndex(tbl, "UNIT_TYPE_ID");
                var calcParamIndex = GetColIndex(tbl, "IS_CALCULATED");


                for (var i = 0; i < tbl.Rows.Count; i++)
                {
                    var row = tbl.Rows[i];

                    if (row != null)
                    {
                        // The common channel properties come from the channel columns; the
                        // parameter columns go to the Regime or Tacho parameter below.
                        var dt = new ChannelProperties
                        {
                            Identifier = (Guid)row.ItemArray[channelIdIndex],
                            Name = (string)row.ItemArray[channelNameIndex],
                            Direction = (DirectionTypes)(int)row.ItemArray[dirTypeIndex],
                            SyncroId = (int)row.ItemArray[syncroGroupIdIndex],
                            OrderNumer = (int)row.ItemArray[channelNumberIndex]
                        };
                        dt.ResetChangeFlag();

                        var pointSettingId = (Guid)row.ItemArray[pointSettingIdIndex];

                        // Picks the concrete channel class from the parameter's signal type. Since
                        // the query filters on @SignalTypeId, every row carries m_signalType. Any
                        // value other than Regime or TachoSignal throws a fatal VDSrvException,
                        // which ends the whole read.
                        var signalType = (SignalTypes)row.ItemArray[paramTypeIndex];
                        ChannelDO chdo;

                        switch (signalType)
                        {
                            case SignalTypes.Regime:
                                var rgdo = new RegimeChannelDO();
                                rgdo.RegimeParameter.Properties.Identifier = (Guid)row.ItemArray[paramSettingsIdIndex];
                                rgdo.RegimeParameter.Properties.Name = (string)row.ItemArray[nameIndex];
                                rgdo.RegimeParameter.Properties.Comments = (string)row.ItemArray[commentIndex];
                                rgdo.RegimeParameter.Properties.OrderNumer = (int)row.ItemArray[paramOrderIndex];
                                rgdo.RegimeParameter.Properties.DataSize = (DataSizes)row.ItemArray[dataSizeIndex];
                                rgdo.RegimeParameter.Properties.DataType = (DataTypes)row.ItemArray[dataTypeIndex];
                                rgdo.RegimeParameter.Properties.UnitType = (UnitTypes)row.ItemArray[unitTypeIndex];
                                rgdo.RegimeParameter.Properties.ParameterValueType = (ValueTypes)row.ItemArray[valueTypeIndex];
                                // IS_CALCULATED is read as a short, and any non-zero value means
                                // true: 1 gives true, 0 gives false.
                                rgdo.RegimeParameter.Properties.IsCalculated = (((short)row.ItemArray[calcParamIndex]) == 0) ? false : true;

                                chdo = rgdo;
                                break;
                            case SignalTypes.TachoSignal:
                                var tgdo = new TachoChannelDO();
                                tgdo.TachoParameter.Properties.Identifier = (Guid)row.ItemArray[paramSettingsIdIndex];
                                tgdo.TachoParameter.Properties.Name = (string)row.ItemArray[nameIndex];
                                tgdo.TachoParameter.Properties.Comments = (string)row.ItemArray[commentIndex];
                                tgdo.TachoParameter.Properties.OrderNumer = (int)row.ItemArray[paramOrderIndex];
                                tgdo.TachoParameter.Properties.DataSize = (DataSizes)row.ItemArray[dataSizeIndex];
                                tgdo.TachoParameter.Properties.DataType = (DataTypes)row.ItemArray[dataTypeIndex];
                                tgdo.TachoParameter.Properties.UnitType = (UnitTypes)row.ItemArray[unitTypeIndex];
                                tgdo.TachoParameter.Properties.ParameterValueType = (ValueTypes)row.ItemArray[valueTypeIndex];
                                tgdo.TachoParameter.Properties.IsCalculated = (((short)row.ItemArray[calcParamIndex]) == 0) ? false : true;
                                chdo = tgdo;
                                break;
                            default:
                                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName,
                                    "DoExecute",
                                    MessageType.MT_Error, -1, "DoExecute", "Неверный тип сигнала в канале", ReportType.rtFatal);
                        }

                        // Properties is set after the switch because both channel classes take the
                        // same ChannelProperties.
                        chdo.Properties = dt;

                        // A channel with several matching parameters returns several rows. Only
                        // the first row's ChannelDO is stored, and the loop below attaches that
                        // stored instance, so each later row adds the same first instance again.
                        if (!m_arrChannels.ContainsKey(dt.Identifier))
                            m_arrChannels.Add(dt.Identifier, chdo);

                        // search point
                        var pt = Guid.Empty;
                        // Linear search over all points whose model point matches; when
                        // several points share a point setting, each of them gets the channel.
                        // With no match the channel is not attached to any point.
                        foreach (var kvp in m_arrPoints)
                            if (kvp.Value.ModelPoint.Properties.Identifier == pointSettingId)
                            {
                                // pt is overwritten on every match and serves only to index
                                // m_arrPoints for the point just found.
                                pt = kvp.Value.Properties.Identifier;
                                m_arrPoints[pt].ModelPoint.Channels.Add(m_arrChannels[dt.Identifier]);
                            }
                    }
                }
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// Reads the regions of parameters linked within this machine model to the parameters of
        /// each channel in the Channels temp table. GetOperationBase.ReadRegions runs the SQL with
        /// the model id. It returns pairs whose Key is used here as a channel id and whose Value is
        /// a region. Each region is stored once by its id and added to its channel's parameter.
        /// </summary>
        private void ReadRegions()
        {
            // The subquery matches every parameter setting linked to a channel, and yields no
            // match if it links to none.
            var strSql = @"
                SELECT 
                    psdst.PARAMETER_SETTING_ID, psdst.NAME, psdst.COMMENT, 
                    psdst.DATA_SIZE_ID, psdst.DATA_TYPE_ID,keys.tmpIdentifier,
                    psdst.VALUE_TYPE_ID, psdst.UNIT_TYPE_ID,psdst.IS_CALCULATED, 
                    psdst.ORDER_ID, rg.HIGH_ALARM_LEVEL, 
                    rg.HIGH_WARNING_LEVEL, rg.LOW_ALARM_LEVEL,
                    rg.LOW_WARNING_LEVEL, 
                    rg.HAVE_HIGH_ALARM_LEVEL,rg.HAVE_HIGH_WARNING_LEVEL,
                    rg.HAVE_LOW_ALARM_LEVEL,rg.HAVE_LOW_WARNING_LEVEL,
                    rg.PARAM_REGION_TYPE_ID,
                    rg.TIME_INTERVAL
                FROM 
                    " + GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_TmpIdentifier, "Channels") + @" keys,
                    TPARAMS_IN_MM_LINKS(NOLOCK) l, 
                    TPARAMETER_SETTINGS(NOLOCK) psdst, TREGION_SETTINGS(NOLOCK) rg
                WHERE
                    l.SRC_PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM TCHANNEL_PARAMETER_LINKS WHERE CHANNEL_SETTING_ID = keys.tmpIdentifier) AND
                    psdst.PARAMETER_SETTING_ID = l.DST_PARAMETER_SETTING_ID AND
                    rg.PARAMETER_SETTING_ID = l.DST_PARAMETER_SETTING_ID AND
                    l.MACHINE_MODEL_SETTING_ID = @Id";

            var res = GetOperationBase.ReadRegions(strSql, m_DatBConnection, m_machineModelId);

            for (var i = 0; i < res.Count; i++)
            {
                var chid = res[i].Key;
                var pri = res[i].Value;

                // An already stored region id is not replaced, but the current pri is still
                // attached to its channel below.
                if (!m_arrRegions.ContainsKey(pri.Properties.Identifier))
                    m_arrRegions[pri.Properties.Identifier] = pri;

                // A Key that names no built channel, such as a channel without a parameter of the
                // requested type, leaves the region only in m_arrRegions.
                if (m_arrChannels.ContainsKey(chid))
                {
                    var ch = m_arrChannels[chid];
                    // Regime and Tacho channels keep their region lists on different parameter
                    // members, hence the casts; any other signal type attaches nothing.
                    switch (ch.SignalType)
                    {
                        case SignalTypes.Regime:
                            var rc = (RegimeChannelDO)ch;
                            rc.RegimeParameter.ParamRegion.Add(pri);
                            break;
                        case SignalTypes.TachoSignal:
                            var tg = (TachoChannelDO)ch;
                            tg.TachoParameter.ParamRegion.Add(pri);
                            break;
                    }
                }
            }
        }

        // Вспомогательная функция для чтения данных из БД (DataTable)
        private int GetColIndex(DataTable tbl, string ColName)
        {
            // IndexOf returns -1 for an unknown name, and that case becomes a fatal VDSrvException
            // naming this operation rather than a later index error.
            var i = tbl.Columns.IndexOf(ColName);
            if (i == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName,
                    MessageType.MT_Error,
                    -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.rtFatal);
            }
            return i;
        }
    }
}
