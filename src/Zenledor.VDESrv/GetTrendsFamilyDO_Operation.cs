/*
 * Reads a trend family for one machine and measuring point from SQL Server and hands it back as
 * the result of a read operation. GetTrendsFamilyDO_Operation checks its input object in the
 * constructor, and in DoExecute it asks a static factory for the provider that matches the action
 * type. The provider builds one SQL text from a template whose slots are filled by overridable
 * members. It runs that text together with a smaller point info query on the operation's
 * connection. It then turns the flat rows into a tree of trend parameters with their limit sets
 * attached, and flattens that tree into an ordered list on the family object. Point info has to be
 * read before the parameters, because naming the parameters indexes into it.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.ServiceProcess;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEOldDatabaseImport;
using System.Linq;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    partial class GetTrendsFamilyDO_Operation : BaseOperation
    {
        /// <summary>
        /// Chooses which inputs TestData demands and which provider CreateInstanceFor builds.
        /// TestData rejects Undefined. Every other value passes validation when its inputs are set,
        /// but only GetPointParameters has a provider, so the rest fail later in DoExecute.
        /// </summary>
        internal enum OperationActionTypes
        {
            Undefined = -1,
            GetPointParameters = 0,
            GetORTPointParameter = 1,
            GetParameter = 2,
            GetRegimeParameters = 3,
            GetMachineFormula = 4,
            GetMachineFormulas = 5,
            GetFamilyParameters = 6,
        }

        /// <summary>
        /// Input bag for the operation. The action type is fixed when the object is built, while
        /// the ids stay settable, so a caller fills the ids after construction and the operation
        /// constructor then checks them with TestData.
        /// </summary>
        internal class OperationParametersDO
        {
            #region Константы описывабщие соответсвия элементов имен свойств полям рекордсетов

            /// <summary>
            /// These names are the keys that TestData passes to _TestParametersFor and the labels
            /// shown in its message. Each one equals the name of its property. A name added to a
            /// check list also needs a case in _TestParametersFor, or the default branch throws.
            /// </summary>
            private const string MACHINE_ID_NAME = "MachineID";
            private const string POINT_ID_NAME = "PointID";
            private const string DIRECTION_TYPE_NAME = "DirectionType";
            private const string CHANNEL_SETTINGS_ID_NAME = "ChannelSettingID";
            private const string PARAMETER_ID_NAME = "ParameterID";
            private const string FAMILY_ID_NAME = "FamilyID";

            #endregion

            /// <summary>
            /// Readonly, so a different action needs a new instance; the provider factory switches
            /// on this value.
            /// </summary>
            public readonly OperationActionTypes OperationType;
            public Guid MachineID { get; set; }
            public Guid PointID { get; set; }
            public DirectionTypes DirectionType { get; set; }
            public Guid ChannelSettingID { get; set; }
            public Guid ParameterID { get; set; }
            public Guid FamilyID { get; set; }
            //
            public OperationParametersDO(OperationActionTypes operationType)
            {
                OperationType = operationType;
                // Guid.Empty is the "not set" marker for every id, and _TestParametersFor flags
                // any id that still holds it.
                MachineID = Guid.Empty;
                PointID = Guid.Empty;
                // -1 marks the direction as not given; TestData rejects it for actions needing a
                // direction.
                DirectionType = DirectionTypes.Undefined;
                ChannelSettingID = Guid.Empty;
                ParameterID = Guid.Empty;
                FamilyID = Guid.Empty;
            }
            /// <summary>
            /// Checks that the members needed by the chosen action type are set; throws on
            /// Undefined or an unknown type.
            /// </summary>
            public void TestData()
            {
                // Each case lists only the members its action reads. Example: GetFamilyParameters
                // with MachineID set and FamilyID empty throws a message that lists FamilyID
                // alone.
                switch (OperationType)
                {
                    case OperationActionTypes.GetPointParameters:
                        // The point action is the only one that needs a direction, because the
                        // provider binds it as @DIRECTION_TYPE and also uses it to filter the
                        // point info query.
                        _TestParametersFor(new string[] { MACHINE_ID_NAME, POINT_ID_NAME, DIRECTION_TYPE_NAME });
                        break;
                    case OperationActionTypes.GetORTPointParameter:
                        _TestParametersFor(new string[] { MACHINE_ID_NAME, POINT_ID_NAME, CHANNEL_SETTINGS_ID_NAME });
                        break;
                    case OperationActionTypes.GetParameter:
                        _TestParametersFor(new string[] { MACHINE_ID_NAME, POINT_ID_NAME });
                        break;
                    case OperationActionTypes.GetRegimeParameters:
                        _TestParametersFor(new string[] { MACHINE_ID_NAME });
                        break;
                    case OperationActionTypes.GetMachineFormula:
                        _TestParametersFor(new string[] { MACHINE_ID_NAME, PARAMETER_ID_NAME });
                        break;
                    case OperationActionTypes.GetMachineFormulas:
                        _TestParametersFor(new string[] { MACHINE_ID_NAME });
                        break;
                    case OperationActionTypes.GetFamilyParameters:
                        _TestParametersFor(new string[] { MACHINE_ID_NAME, FAMILY_ID_NAME });
                        break;
                    // Undefined gets ArgumentException, while a value with no case gets
                    // ArgumentOutOfRangeException, so callers can tell a missing choice from an
                    // unknown one.
                    case OperationActionTypes.Undefined:
                        throw new ArgumentException("OperationParametersDO: Не задан способ получения объекта данных семейства параметров.");
                    default:
                        throw new ArgumentOutOfRangeException(
                            string.Format("OperationParametersDO: Для заданного способа получения объекта данных семейства параметров \"{0}\" нет кода", OperationType)
                        );
                }
            }

            /// <summary>
            /// Collects every empty member before throwing, so one exception lists all missing
            /// inputs, each as name -&gt; value.
            /// </summary>
            private void _TestParametersFor(string[] propertyNames)
            {
                // The capacity is a hint equal to the number of names, not characters; the builder
                // grows as failures are appended.
                StringBuilder propertyNamesFailedValidation = new StringBuilder(propertyNames.Length);
                bool testFailed = false;
                // Holds the string form of the value just checked, so the message shows what each
                // failing member actually contained.
                string valueToTest = "";
                //
                foreach (string itemPropertyName in propertyNames)
                {
                    // Reset for each name so that an earlier failure does not mark a later, valid
                    // member as failed.
                    testFailed = false;
                    switch (itemPropertyName)
                    {
                        case MACHINE_ID_NAME:
                            testFailed = MachineID.Equals(Guid.Empty);
                            valueToTest = MachineID.ToString();
                            break;
                        case POINT_ID_NAME:
                            testFailed = PointID.Equals(Guid.Empty);
                            valueToTest = PointID.ToString();
                            break;
                        case CHANNEL_SETTINGS_ID_NAME:
                            testFailed = ChannelSettingID.Equals(Guid.Empty);
                            valueToTest = ChannelSettingID.ToString();
                            break;
                        case PARAMETER_ID_NAME:
                            testFailed = ParameterID.Equals(Guid.Empty);
                            valueToTest = ParameterID.ToString();
                            break;
                        case FAMILY_ID_NAME:
                            testFailed = FamilyID.Equals(Guid.Empty);
                            valueToTest = FamilyID.ToString();
                            break;
                        case DIRECTION_TYPE_NAME:
                            // -1 is the unset marker put in by the constructor.
                            testFailed = DirectionType.Equals(DirectionTypes.Undefined);
                            valueToTest = DirectionType.ToString();
                            break;
                        // A name with no case here is a coding error rather than bad input. It
                        // throws at once, even if failures have already been collected.
                        default:
                            throw new ArgumentException(
                                string.Format("OperationParametersDO: в классе отсутствует свойство с именем \"{0}\"", itemPropertyName)
                            );
                    }
                    if (testFailed)
                    {
                        // Each failure starts with a newline. Example: MachineID and PointID both
                        // empty give two lines, "MachineID -> ..." and "PointID -> ...", under the
                        // heading of the message.
                        propertyNamesFailedValidation.AppendFormat("\n{0} -> {1}", itemPropertyName, valueToTest);
                    }
                }
                //
                if (propertyNamesFailedValidation.Length > 0)
                {
                    // Thrown only after every listed name has been checked, and only if at least
                    // one failed.
                    throw new ArgumentException(string.Format(
                        "Следующие входные параметры содержат невалидные данные:{0}", propertyNamesFailedValidation)
                    );
                }
            }
        }

        /// <summary>
        /// m_OperationParametersDO is set once in the constructor. m_TrendsFamilyDO holds the
        /// result and stays null until DoExecute finishes without error.
        /// </summary>
        readonly OperationParametersDO m_OperationParametersDO = null;
        TrendsFamilyDO m_TrendsFamilyDO = null;

        /// <summary>
        /// parentOperation and contextObject go to BaseOperation first. A null
        /// operationParametersDO fails at the TestData call, and a failed check stops the
        /// constructor before the operation's name, action and rights are set.
        /// </summary>
        public GetTrendsFamilyDO_Operation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, OperationParametersDO operationParametersDO)
            : base(parentOperation, contextObject)
        {
            m_OperationParametersDO = operationParametersDO;
            // Validation runs in the constructor, so an operation with bad inputs is never
            // created.
            m_OperationParametersDO.TestData();
            m_TrendsFamilyDO = null;
            // --- 
            m_OperationName = ResourceLoaderStr.GetString("GetTrendsFamilyDO_Operation");
            // The operation is marked as a data read that needs a read block and R rights, and it
            // sets m_UseSQL; DoExecute then passes m_SQLConnection to the provider.
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            // The provider is disposed after the read. Action types other than GetPointParameters
            // pass the constructor but throw NotImplementedException here, from the factory.
            using (TrendsFamilyDO_Provider provider = TrendsFamilyDO_Provider.CreateInstanceFor(m_OperationParametersDO, m_SQLConnection))
            {
                // Assigned only when the whole fill succeeds, so an exception in any query or tree
                // step leaves the result null.
                m_TrendsFamilyDO = provider.GetTrendsFamilyDO();
            }
        }

        /// <summary>
        /// Returns null if DoExecute has not run.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            // Always reports success; a caller has to check Result for null to learn whether a
            // family was read.
            Result = m_TrendsFamilyDO;
            return true;
        }

        private abstract partial class TrendsFamilyDO_Provider : IDisposable
        {
            #region Private Constants

            /// <summary>
            /// Returns point number, direction symbol and suffix in the ordinals of
            /// PointInfoIndexes. Because it joins every channel setting of the point's setting, a
            /// point with several channels gives one row per channel unless a direction filter is
            /// appended.
            /// </summary>
            private const string SELECT_POINT_INFO_QUERY = @"
                SELECT
	                TPOINT.POINT_NUMBER, TDIRECTION_TYPES.DIRECTION_TYPE_SYMBOL, TPOINT_SETTINGS.SUFFIX
                FROM
	                TPOINT
		                JOIN TPOINT_SETTINGS ON TPOINT.POINT_SETTING_ID = TPOINT_SETTINGS.POINT_SETTING_ID
		                JOIN TCHANNEL_SETTINGS ON TPOINT.POINT_SETTING_ID = TCHANNEL_SETTINGS.POINT_SETTING_ID
		                JOIN TDIRECTION_TYPES ON TCHANNEL_SETTINGS.DIRECTION_TYPE_ID = TDIRECTION_TYPES.DIRECTION_TYPE_ID";

            /// <summary>
            /// WhereForPointInfoQuery fills in the point id with string.Format, and the leading
            /// blank lines keep the WHERE apart from the last JOIN when the two strings are joined.
            /// </summary>
            private const string WHERE_FOR_POINT_INFO_QUERY = @"
                
                WHERE
	                (TPOINT.POINT_ID = '{0}')";

            /// <summary>
            /// Template slots: {0} filter of the anchor part, {1} select list of the recursive
            /// part, {2} parameter subquery, {3} the joining UNION ALL, {4} rotation subquery. The
            /// final ORDER BY applies to the whole union, so both subqueries must expose the same
            /// column names.
            /// </summary>
            private const string QUERY_FOR_TREND_PARAM_BASE_DO =
@"
DECLARE @GUID_EMPTY AS UNIQUEIDENTIFIER;
SET @GUID_EMPTY = '00000000-0000-0000-0000-000000000000';

/* Формируем Общее Табличное Выражение - рекурсивный запрос */
WITH ParameterSettingIds(SourceSettingID, DestinationSettingID, ChannelSettingID, POINT_NUMBER, NAME, SUFFIX) AS 
	(
	/* Опорная часть - формирование корневого списка параметров для заданной точки*/
	SELECT DISTINCT 
					@GUID_EMPTY AS SRC_PARAMETER_SETTING_ID
					,TCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_ID
					,TCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_ID
					,TPOINT.POINT_NUMBER
					,TPOINT_SETTINGS.NAME
					,TPOINT_SETTINGS.SUFFIX
	FROM			TCHANNEL_PARAMETER_LINKS 
					INNER JOIN TCHANNEL_SETTINGS ON 
						TCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_ID = TCHANNEL_SETTINGS.CHANNEL_SETTING_ID
					INNER JOIN TPOINT ON 
						TCHANNEL_SETTINGS.POINT_SETTING_ID = TPOINT.POINT_SETTING_ID 
					INNER JOIN TPOINT_SETTINGS ON 
						TPOINT.POINT_SETTING_ID = TPOINT_SETTINGS.POINT_SETTING_ID
    /* Опорная часть - условие отбора в корневой список параметров для заданной точки */
{0}

UNION ALL

	/* Рекурсивная часть - заполнение таблицы параметрами-наследниками записей опорной части запроса */
    /* Рекурсивная часть - формирование тела запроса */
{1}
    /* Рекурсивная часть - формирование условия отбора  */
	FROM         TPARAMS_IN_EM_LINKS AS TPIEL INNER JOIN
						  TPARAMETER_SETTINGS ON TPIEL.SRC_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID CROSS JOIN
						  ParameterSettingIds AS PSIds
	WHERE     (TPIEL.SRC_PARAMETER_SETTING_ID = PSIds.DestinationSettingID)
)

/*  select * from ParameterSettingIds /*Проверка корректности заполнения ОТВ */*/

/*Выбор контрольных параметров сигнала и/или фазы и/или формул агрегата*/
{2}

{3} /*UNION ALL if exists*/

/*Выбор частот вращения (берутся из параметров, связанных с агрегатом)*/
{4}

ORDER BY PARENT_PARAMETER_SETTING_ID, SIGNAL_TYPE_ID, ORDER_ID  /*Используется на ВЕСЬ запрос*/";

            #endregion

            /// <summary>
            /// Both references come from the factory. No code here opens or closes the connection,
            /// so it must already be open when ExecuteReader runs.
            /// </summary>
            protected readonly OperationParametersDO m_OperationParametersDO = null;
            protected readonly SqlConnection m_SQLConnection = null;
            /// <summary>
            /// Stays null until FillPointInfoDOs runs; _Create_TrendParamBaseDO_From reads its
            /// first element to name non-RPM parameters.
            /// </summary>
            protected List<PointInfoDO> m_PointInfoDOs = null;
            /// <summary>
            /// The same instance is returned by every GetTrendsFamilyDO call; only its contents are
            /// refilled.
            /// </summary>
            protected readonly TrendsFamilyDO m_TrendsFamilyDO = null;

            /// <summary>
            /// These two have no default, so every concrete provider must supply the anchor filter
            /// for slot {0} and the recursive select list for slot {1}.
            /// </summary>
            protected abstract string WhereRecursiveQuery_BasePart_ForTrendParamBaseDO { get; }
            protected abstract string SelectRecursiveQuery_RecursivePart_ForTrendParamBaseDO { get; }

            protected TrendsFamilyDO_Provider(OperationParametersDO operationParametersDO, SqlConnection sQL_Connection)
            {
                m_OperationParametersDO = operationParametersDO;
                m_SQLConnection = sQL_Connection;
                //
                m_TrendsFamilyDO = new TrendsFamilyDO();
                // MachineId comes straight from the input, and SubFamilyId is always left empty by
                // this constructor.
                m_TrendsFamilyDO.MachineId = operationParametersDO.MachineID;
                // The family id is set from the point id, not from FamilyID.
                m_TrendsFamilyDO.FamilyId = operationParametersDO.PointID;
                m_TrendsFamilyDO.SubFamilyId = Guid.Empty;
                //
                m_PointInfoDOs = null;
            }

            /// <summary>
            /// Only GetPointParameters has a provider; other action types throw, naming the action.
            /// </summary>
            public static TrendsFamilyDO_Provider CreateInstanceFor(OperationParametersDO operationParametersDO, SqlConnection sQL_Connection)
            {
                TrendsFamilyDO_Provider provider = null;
                // The switch is the single place that maps an action type to a provider class;
                // adding a provider means adding a case here.
                switch (operationParametersDO.OperationType)
                {
                    case OperationActionTypes.GetPointParameters:
                        provider = new PointParametersProvider(operationParametersDO, sQL_Connection);
                        break;
                    default:
                        throw new NotImplementedException(
                            string.Format("TrendsFamilyDO_Provider: Для заданного способа получения объекта данных семейства параметров \"{0}\" нет кода", operationParametersDO.OperationType)
                        );
                }
                return provider;
            }

            /// <summary>
            /// Each call runs the subclass's fill steps again against the database and writes into
            /// the same family object, replacing its parameter list.
            /// </summary>
            public TrendsFamilyDO GetTrendsFamilyDO()
            {
                FillTrendsFamilyDO();
                return m_TrendsFamilyDO;
            }

            /// <summary>
            /// The subclass decides which fill steps run and in what order; the base only supplies
            /// the steps.
            /// </summary>
            public abstract void FillTrendsFamilyDO();

            /// <summary>
            /// Guid formatting yields the hyphenated form, which SQL Server compares against a
            /// uniqueidentifier column. Subclasses append to this string rather than replace it.
            /// </summary>
            protected virtual string WhereForPointInfoQuery
            {
                get { return string.Format(WHERE_FOR_POINT_INFO_QUERY, m_OperationParametersDO.PointID); }
            }
            /// <summary>
            /// Joins the two trailing subqueries; if a subclass returns an empty subquery it must
            /// also empty this or the SQL is invalid.
            /// </summary>
            protected virtual string UnionAll
            {
                get { return "UNION ALL"; }
            }
            /// <summary>
            /// Both default to empty and feed slots {2} and {4} of the template;
            /// PointParametersProvider overrides both.
            /// </summary>
            protected virtual string SubQueryForParametersPfasesFormulas { get { return ""; } }
            protected virtual string SubQueryForRotations { get { return ""; } }
            /// <summary>
            /// Fills the template from the virtual members, so a subclass sets the query shape only
            /// by overriding them.
            /// </summary>
            private string _QueryForTrendParamBaseDO
            {
                get
                {
                    // The five strings are Format arguments, so braces inside them are not parsed.
                    // Only the template itself must keep its braces limited to slots {0} to {4}.
                    return String.Format(
                        QUERY_FOR_TREND_PARAM_BASE_DO, 
                        WhereRecursiveQuery_BasePart_ForTrendParamBaseDO,
                        SelectRecursiveQuery_RecursivePart_ForTrendParamBaseDO,
                        SubQueryForParametersPfasesFormulas, 
                        UnionAll,
                        SubQueryForRotations
                    );
                }
            }

            /// <summary>
            /// Rebuilds the list on each call and keeps every returned row, but only the first row
            /// is read later. Zero rows leave the list empty.
            /// </summary>
            protected void FillPointInfoDOs()
            {
                m_PointInfoDOs = new List<PointInfoDO>();
                //
                using (SqlCommand sqlCommand = new SqlCommand((SELECT_POINT_INFO_QUERY + WhereForPointInfoQuery), m_SQLConnection))
                {
                    using (SqlDataReader reader = sqlCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            PointInfoDO pointInfoDO = new PointInfoDO();
                            // GetInt32 and GetString do no conversion and throw on NULL, so a
                            // point with a NULL suffix or symbol stops the whole read.
                            pointInfoDO.PointNumber = reader.GetInt32((int)PointInfoIndexes.PointNumber);
                            pointInfoDO.DirectionTypeSymbol = reader.GetString((int)PointInfoIndexes.DirectionTypeSymbol);
                            pointInfoDO.Suffix = reader.GetString((int)PointInfoIndexes.Suffix);
                            m_PointInfoDOs.Add(pointInfoDO);
                        }
                        reader.Close();
                    }
                }
            }

            /// <summary>
            /// Builds the parameter tree from one flat result set whose rows may come in any
            /// parent-child order, then flattens it into the family's parameter list.
            /// </summary>
            protected void FillTrendParameters()
            {
                /*Seed - затравка (стартовое значение)*/
                Dictionary<Guid, TreeListTag<ContinuousTrendParamDO>> hashMap_Parameters = new Dictionary<Guid, TreeListTag<ContinuousTrendParamDO>>();
                // hashMap_Parameters holds every descriptor node by parameter id.
                // hashMap_Isborndead holds the ids of nodes read before their parent, with true
                // once a parent has adopted them. hashMap_Regions holds limit sets that arrived
                // before their parameter, keyed by that parameter's id.
                Dictionary<Guid, bool> hashMap_Isborndead = new Dictionary<Guid, bool>();
                Dictionary<Guid, ParamRegionProperties> hashMap_Regions = new Dictionary<Guid, ParamRegionProperties>();
                //
                using (SqlCommand sqlCommand = new SqlCommand(_QueryForTrendParamBaseDO, m_SQLConnection))
                {
                    // Point and direction are bound as SQL parameters, while the machine id and
                    // the RPM signal type code are written into the text by the subclass
                    // properties.
                    sqlCommand.Parameters.AddWithValue("@POINT_ID", m_OperationParametersDO.PointID);
                    sqlCommand.Parameters.AddWithValue("@DIRECTION_TYPE", (int)m_OperationParametersDO.DirectionType);
                    using (SqlDataReader reader = sqlCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Read for every row. A descriptor row uses it as its tree parent,
                            // where empty means root; a limit row uses it as the id of the
                            // parameter that owns the limits.
                            var currentParentKey = reader.GetGuid((int)ParameterIndexes.ParentParameterSettingID);
                            // ---
                            if (reader.IsDBNull((int)ParameterIndexes.ParamRegionTypeID))
                            {
                                #region Если NULL, тогда текущая строка - описатель параметра тренда
                                // A row whose left-joined region type is filled is handled only as
                                // a limit row, so only rows with a NULL region type become
                                // parameter descriptors.
                                ContinuousTrendParamDO trendParam = _Create_TrendParamBaseDO_From(reader);
                                // Limits that arrived before their parameter are taken from the
                                // holding map and removed, so an empty map at the end proves every
                                // limit set found an owner.
                                if (hashMap_Regions.ContainsKey(trendParam.DIdentifier.ParameterId))
                                {
                                    trendParam.ParamRegion = hashMap_Regions[trendParam.DIdentifier.ParameterId];
                                    hashMap_Regions.Remove(trendParam.DIdentifier.ParameterId);
                                }
                                // ---
                                var current = new TreeListTag<ContinuousTrendParamDO>(trendParam.DIdentifier.ParameterId, trendParam, currentParentKey);
                                // Rows can arrive child before parent, so every pending orphan is
                                // checked against the new row; a match is attached here and marked
                                // as adopted. The keys are copied with ToList because the loop
                                // writes back into the same dictionary.
                                foreach (var treeListKey in hashMap_Isborndead.Keys.ToList())
                                {
                                    // The key is always present here, because each parameter is
                                    // added to hashMap_Parameters before it can be parked. Adopted
                                    // entries stay in the loop and are checked again on every
                                    // later descriptor row.
                                    var treeListItem = hashMap_Parameters[treeListKey];
                                    if (current.Key.Equals(treeListItem.ParentKey))
                                    {
                                        // The child slot is keyed by the child's own order number,
                                        // so two children of one parent with the same OrderNumer
                                        // overwrite each other and only the later one stays in the
                                        // tree.
                                        current[treeListItem.Seed.ParamProps.OrderNumer] = treeListItem;
                                        // true marks the orphan as adopted, so the check after the
                                        // reader closes accepts it.
                                        hashMap_Isborndead[treeListKey] = true;
                                    }
                                }
                                // If the query returns the same parameter setting id in two
                                // descriptor rows, Add throws ArgumentException and the read
                                // fails.
                                hashMap_Parameters.Add(trendParam.DIdentifier.ParameterId, current);
                                // An empty parent key marks a root, and roots are never parked as
                                // orphans.
                                if (!currentParentKey.Equals(Guid.Empty))
                                {
                                    // A parent already read takes the child at once, in the slot
                                    // given by the child's order number.
                                    if (hashMap_Parameters.ContainsKey(currentParentKey))
                                    {
                                        // Example: parent P was read earlier, and child C with
                                        // OrderNumer 2 goes into slot 2 of P; a later child with
                                        // OrderNumer 2 replaces C there.
                                        hashMap_Parameters[currentParentKey][trendParam.ParamProps.OrderNumer] = current;
                                    }
                                    else
                                    {
                                        // The parent has not been read yet, so the row is parked
                                        // as an orphan with false; it must be adopted by a later
                                        // row or the whole read fails after the reader closes.
                                        hashMap_Isborndead.Add(trendParam.DIdentifier.ParameterId, false);
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                // Returns null for every region type other than TYPE_PARAM_REGION.
                                var paramRegionProperties = _Create_ParamRegionProperties_From(reader);
                                // Only region rows of type TYPE_PARAM_REGION give limits; others
                                // are dropped without being stored.
                                if (paramRegionProperties != null)
                                {
                                    // Limits are attached to the parameter whose key is in the
                                    // parent column; if that parameter is not read yet they wait
                                    // in the holding map. A second limit set for the same missing
                                    // key makes Add throw.
                                    if (hashMap_Parameters.ContainsKey(currentParentKey))
                                    {
                                        // This replaces any limit set already on that parameter,
                                        // so when several TYPE_PARAM_REGION rows name one owner
                                        // the last one read wins.
                                        hashMap_Parameters[currentParentKey].Seed.ParamRegion = paramRegionProperties;
                                    }
                                    else
                                    {
                                        hashMap_Regions.Add(currentParentKey, paramRegionProperties);
                                    }
                                }
                            }
                        }
                        reader.Close();
                    }
                }
                // Limits left unclaimed mean the query returned a limit set whose parameter never
                // appeared, which is treated as a fatal inconsistency.
                if (!hashMap_Regions.Count.Equals(0))
                {
                    throw new Exception("TrendsFamilyDO_Provider.FillTrendParameters(): Имеются нераспределенные объекты уставок.");
                }
                // Any orphan still false never met its parent row, so the tree would be
                // incomplete; the read fails instead of returning a partial list.
                foreach (var isborndeadValue in hashMap_Isborndead.Values)
                {
                    if (!isborndeadValue)
                    {
                        throw new Exception("TrendsFamilyDO_Provider.FillTrendParameters(): Имеются несвязанные объекты описателей трендов.");
                    }
                }
                // ---
                List<TrendParamBaseDO> list = new List<TrendParamBaseDO>(hashMap_Parameters.Count);
                // Only rows with an empty parent key are roots; each root is followed by its whole
                // subtree depth first, children in order-number order. Orphans that were adopted
                // are reached only through their parent.
                foreach (var item in hashMap_Parameters.Values)
                {
                    if (item.ParentKey.Equals(Guid.Empty))
                    {
                        // Roots are emitted in the dictionary's enumeration order, which the
                        // framework does not define; only children are sorted, by OrderNumer.
                        list.Add(item.Seed);
                        // A root without children is added alone, with no recursive call.
                        if (item.Childs.Count > 0)
                        {
                            _FillTrendParamsList(list, item);
                        }
                    }
                }
                // Replaces whatever list the family object held before.
                m_TrendsFamilyDO.Parameters = list;
            }

            /// <summary>
            /// Appends the subtree of donor depth first; SortedList keeps children ordered by their
            /// order number, e.g. slots 3, 1, 2 are emitted as 1, 2, 3.
            /// </summary>
            private void _FillTrendParamsList(List<TrendParamBaseDO> listToFill, TreeListTag<ContinuousTrendParamDO> donor)
            {
                // Worked example: root R has slot 1 holding A, A has child A1, and slot 2 holds B;
                // the list becomes R, A, A1, B. The recursion goes as deep as the tree.
                foreach (var item in donor.Childs)
                {
                    listToFill.Add(item.Seed);
                    if (item.Childs.Count > 0)
                    {
                        _FillTrendParamsList(listToFill, item);
                    }
                }
            }

            private ParamRegionProperties _Create_ParamRegionProperties_From(SqlDataReader reader)
            {
                // The region type must be read before any limit; the limit columns are only read
                // for TYPE_PARAM_REGION rows.
                ParamRegionTypes paramRegionType = (ParamRegionTypes)reader.GetInt32((int)ParameterIndexes.ParamRegionTypeID);
                // The cast is not range-checked; any value other than TYPE_PARAM_REGION, known or
                // not, yields null.
                if (!paramRegionType.Equals(ParamRegionTypes.TYPE_PARAM_REGION))
                {
                    return null;
                }
                // GetFloat and GetInt16 do no conversion and throw on NULL. The four levels must
                // therefore be REAL columns and the four flags SMALLINT columns, where any nonzero
                // flag means the level is present.
                return new ParamRegionProperties
                {
                    HighAlarmLevel = reader.GetFloat((int)ParameterIndexes.HighAlarmLevel),
                    HaveHighAlarmLevel = !reader.GetInt16((int)ParameterIndexes.HaveHighAlarmLevel).Equals(0),
                    HighWarningLevel = reader.GetFloat((int)ParameterIndexes.HighWarningLevel),
                    HaveHighWarningLevel = !reader.GetInt16((int)ParameterIndexes.HaveHighWarningLevel).Equals(0),
                    LowAlarmLevel = reader.GetFloat((int)ParameterIndexes.LowAlarmLevel),
                    HaveLowAlarmLevel = !reader.GetInt16((int)ParameterIndexes.HaveLowAlarmLevel).Equals(0),
                    LowWarningLevel = reader.GetFloat((int)ParameterIndexes.LowWarningLevel),
                    HaveLowWarningLevel = !reader.GetInt16((int)ParameterIndexes.HaveLowWarningLevel).Equals(0)
                };
            }
            /// <summary>
            /// Channel and parameter ids come from the row, but machine and point ids come from the
            /// input. An RPM parameter pulled in from another point of the machine therefore still
            /// carries the requested point id.
            /// </summary>
            private ContinuousTrendParamDO _Create_TrendParamBaseDO_From(SqlDataReader reader)
            {
                ContinuousTrendParamDO trendParam = new ContinuousTrendParamDO();
                trendParam.DIdentifier.ChannelId = reader.GetGuid((int)ParameterIndexes.ChannelSettingID);
                trendParam.DIdentifier.MachineId = m_OperationParametersDO.MachineID;
                trendParam.DIdentifier.ParameterId = reader.GetGuid((int)ParameterIndexes.ParameterSettingID);
                trendParam.DIdentifier.PointId = m_OperationParametersDO.PointID;
                // Signal type is read before the name is built, because it chooses the naming
                // branch below.
                trendParam.SignalType = (SignalTypes)reader.GetInt32((int)ParameterIndexes.SignalTypeID);
                // Point number and suffix of the row are used only in the RPM naming branch; for
                // other parameters the non-RPM subquery returns 0 and an empty suffix.
                int pointNumber = reader.GetInt32((int)ParameterIndexes.PointNumber);
                string suffix = reader.GetString((int)ParameterIndexes.Suffix);
                string rawParameterName = reader.GetString((int)ParameterIndexes.Name);
                // ---
                trendParam.ParamProps.Identifier = trendParam.DIdentifier.ParameterId;
                trendParam.ParamProps.DataSize = (DataSizes)reader.GetInt32((int)ParameterIndexes.DataSizeID);
                // Comment is the only text column read with a NULL check; the other string columns
                // are read with GetString, which throws on NULL.
                trendParam.ParamProps.Comments = reader.IsDBNull((int)ParameterIndexes.Comment) ? "" : reader.GetString((int)ParameterIndexes.Comment);
                trendParam.ParamProps.DataType = (DataTypes)reader.GetInt32((int)ParameterIndexes.DataTypeID);
                // SMALLINT flag; any nonzero value counts as calculated.
                trendParam.ParamProps.IsCalculated = !reader.GetInt16((int)ParameterIndexes.IsCalculated).Equals(0);
                // OrderNumer becomes the child slot in the parent's SortedList. In the rotations
                // subquery ORDER_ID is the point number, so RPM children of one parent are ordered
                // by point number.
                trendParam.ParamProps.OrderNumer = reader.GetInt32((int)ParameterIndexes.OrderID);
                trendParam.ParamProps.ParameterValueType = (ValueTypes)reader.GetInt32((int)ParameterIndexes.ValuetypeID);
                trendParam.ParamProps.UnitType = (UnitTypes)reader.GetInt32((int)ParameterIndexes.UnitTypeID);
                // RPM parameters are named from the point number and suffix of their own row with
                // no direction symbol; all others use the first point info row, so
                // FillPointInfoDOs must run first and return at least one row or indexing [0]
                // throws.
                trendParam.ParamProps.Name = trendParam.SignalType.Equals(SignalTypes.SIGNALTYPE5_RPM)
                                                ? CommonRoutines.MakeParamName(rawParameterName, trendParam.ParamProps.ParameterValueType, trendParam.SignalType, pointNumber, "", suffix)
                                                : CommonRoutines.MakeParamName(rawParameterName, trendParam.ParamProps.ParameterValueType, trendParam.SignalType, m_PointInfoDOs[0].PointNumber, m_PointInfoDOs[0].DirectionTypeSymbol, m_PointInfoDOs[0].Suffix);
                // The limit set is attached later by FillTrendParameters, not here.
                return trendParam;
            }
            

            /// <summary>
            /// The provider owns nothing to release, and it does not dispose the connection it was
            /// given.
            /// </summary>
            public virtual void Dispose()
            {
            }

            /// <summary>
            /// One row of the point info query; the defaults of zero and empty strings are replaced
            /// by every row read.
            /// </summary>
            protected class PointInfoDO
            {
                public int PointNumber { get; set; }
                public String DirectionTypeSymbol { get; set; }
                public String Suffix { get; set; }
                //
                public PointInfoDO()
                {
                    PointNumber = 0;
                    DirectionTypeSymbol = "";
                    Suffix = "";
                }
            }

            /// <summary>
            /// Tree node with its own key, a payload, the key of its parent and children sorted by
            /// an int slot. Nodes are shared by reference between hashMap_Parameters and their
            /// parents, so limits set on a node's Seed later are also visible through the tree.
            /// </summary>
            private class TreeListTag<T>
            {
                private readonly T m_Seed;
                private readonly Guid m_Key;
                // ---
                private readonly SortedList<int, TreeListTag<T>> m_Childs;

                /// <summary>
                /// An empty key is reserved for no parent, so a node may never use it as its own
                /// key.
                /// </summary>
                public TreeListTag(Guid key, T seed, Guid parentKey)
                {
                    // An empty own key is rejected because FillTrendParameters uses the empty id
                    // to mean "no parent" and matches keys against parent keys.
                    if (key.Equals(Guid.Empty))
                    {
                        throw new ArgumentNullException("TreeListTag<T>: Значение ключа создаваемого экземпляра данного класса не может быть пустым.");
                    }
                    // ---
                    m_Key = key;
                    m_Seed = seed;
                    m_Childs = new SortedList<int, TreeListTag<T>>();
                    ParentKey = parentKey;
                }

                /// <summary>
                /// Builds a root node, whose parent key is empty.
                /// </summary>
                public TreeListTag(Guid key, T seed)
                    : this(key, seed, Guid.Empty)
                { }

                /// <summary>
                /// Unlike Key, the parent key can be reassigned after construction.
                /// </summary>
                public Guid ParentKey { get; set; }

                public T Seed
                {
                    get { return m_Seed; }
                }
                public Guid Key
                {
                    get { return m_Key; }
                }

                /// <summary>
                /// Returns the live value view of the SortedList in ascending slot order. It
                /// reflects later changes and rejects Add or Remove through IList.
                /// </summary>
                public IList<TreeListTag<T>> Childs
                {
                    get { return m_Childs.Values; }
                }

                public void ClearChilds()
                {
                    m_Childs.Clear();
                }
                /// <summary>
                /// Behaves like the indexer setter: a slot already taken is overwritten and never
                /// duplicated.
                /// </summary>
                public void AddOrReplaceChild(int location, TreeListTag<T> child)
                {
                    if (m_Childs.ContainsKey(location))
                    {
                        m_Childs[location] = child;
                    }
                    else
                    {
                        m_Childs.Add(location, child);
                    }
                }
                /// <summary>
                /// A slot that is not taken is ignored, so no exception is raised.
                /// </summary>
                public void RemoveChildFrom(int location)
                {
                    if (m_Childs.ContainsKey(location))
                    {
                        m_Childs.Remove(location);
                    }
                }
                /// <summary>
                /// Tests a slot number, not a child's key.
                /// </summary>
                public bool ContainsKey(int location)
                {
                    return m_Childs.ContainsKey(location);
                }

                public TreeListTag<T> this[int location]
                {
                    get
                    {
                        // Reading a free slot gives null rather than throwing; writing replaces
                        // any child already there.
                        return m_Childs.ContainsKey(location) ? m_Childs[location] : null;
                    }
                    set
                    {
                        AddOrReplaceChild(location, value);
                    }
                }
            }

            /// <summary>
            /// Ordinals must match the column order of both subqueries joined by UNION ALL;
            /// reordering a select list without updating this enum shifts every read.
            /// </summary>
            private enum ParameterIndexes
            {
                ChannelSettingID = 0,
                ParameterSettingID,
                ParentParameterSettingID,
                Name,
                PointNumber,
                Suffix,
                ValuetypeID,
                UnitTypeID,
                Comment,
                OrderID,
                DataTypeID,
                DataSizeID,
                SignalTypeID,
                IsCalculated,
                /// <summary>
                /// Index 14 decides the row kind. NULL means a parameter descriptor, and any value
                /// means a limit row.
                /// </summary>
                ParamRegionTypeID,
                HighAlarmLevel,
                HighWarningLevel,
                LowAlarmLevel,
                LowWarningLevel,
                /// <summary>
                /// The four presence flags follow all four levels, at indexes 19 to 22, in both
                /// subqueries.
                /// </summary>
                HaveHighAlarmLevel,
                HaveHighWarningLevel,
                HaveLowAlarmLevel,
                HaveLowWarningLevel
            }

            /// <summary>
            /// Ordinals follow the column order of SELECT_POINT_INFO_QUERY.
            /// </summary>
            private enum PointInfoIndexes
            {
                /// <summary>
                /// These ordinals must be updated whenever the select list of
                /// SELECT_POINT_INFO_QUERY changes.
                /// </summary>
                PointNumber = 0,
                DirectionTypeSymbol,
                Suffix
            }

        }

        /// <summary>
        /// Supplies every query part for the GetPointParameters action: the requested point in one
        /// direction, plus the RPM parameters of the machine's other points.
        /// </summary>
        private class PointParametersProvider : TrendsFamilyDO_Provider
        {
            #region Constants

            /// <summary>
            /// {0} takes the machine id and {1} the RPM signal type code. The inner select returns
            /// every point linked to the machine's model setting whose channels carry a parameter
            /// of that signal type.
            /// </summary>
            private const string WHERE_RECURSIVE_QUERY__BASE_PART_FOR_TREND_PARAM_BASE_DO =
@"

    WHERE
			((TPOINT.POINT_ID = @POINT_ID) AND (TCHANNEL_SETTINGS.DIRECTION_TYPE_ID = @DIRECTION_TYPE))
			OR
			TPOINT.POINT_ID IN 
				(
				SELECT     TPOINT_MM_SETTINGS_LINKS.POINT_ID
				FROM        TCHANNEL_PARAMETER_LINKS 
							INNER JOIN TCHANNEL_SETTINGS ON 
								TCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_ID = TCHANNEL_SETTINGS.CHANNEL_SETTING_ID 
							INNER JOIN TPARAMETER_SETTINGS ON 
								TCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID 
							INNER JOIN TMACHINES INNER JOIN TPOINT_MM_SETTINGS_LINKS ON 
								TMACHINES.MACHINE_MODEL_SETTING_ID = TPOINT_MM_SETTINGS_LINKS.MACHINE_MODEL_SETTING_ID 
							INNER JOIN TPOINT ON TPOINT_MM_SETTINGS_LINKS.POINT_ID = TPOINT.POINT_ID 
										  ON TCHANNEL_SETTINGS.POINT_SETTING_ID = TPOINT.POINT_SETTING_ID
				WHERE		(TMACHINES.MACHINE_ID = '{0}') /*MachineID*/
                            AND
                            (TPARAMETER_SETTINGS.SIGNAL_TYPE_ID = {1}) /*SIGNALTYPERPM*/
                )";

            /// <summary>
            /// The CASE tests the value type of the source parameter. For the listed types, the
            /// derived parameter records that source as its parent; for any other type it gets the
            /// empty id and becomes a root. Channel, point number, name and suffix are carried down
            /// unchanged from the anchor row.
            /// </summary>
            private const string SELECT_RECURSIVE_QUERY_RECURSIVE_PART_FOR_TREND_PARAM_BASE_DO =
@"

	SELECT
			CASE
				WHEN TPARAMETER_SETTINGS.VALUE_TYPE_ID IN
					( 1 /* ValueTypeRms */
					,2 /* ValueTypePeak */
					,3 /* ValueTypePeakPeak */
					,4 /* ValueTypeAverage */
					,5 /* ValueTypePhase */
					,11 /* Parameter Region (Уставка) !!! */
					,12 /* ValueTypeFormula !!!*/
					,14 /* ValueTypeCrest */
					,15 /* ValueTypeKurtosis */
					,16 /* ValueTypeSkewness */
					,17 /* ValueTypeModulationFactor */
					,18 /* ValueTypeEqPeak */
					,19 /* ValueTypeEqPeakPeak */
					,20/* ValueTypeWaveRms */ ) 
				THEN PSIds.DestinationSettingID
				ELSE @GUID_EMPTY  /*CAST('00000000-0000-0000-0000-000000000000' AS UNIQUEIDENTIFIER) */
			END as DestinationSettingID
			,TPIEL.DST_PARAMETER_SETTING_ID
			,PSIds.ChannelSettingID
			,PSIds.POINT_NUMBER
			,PSIds.NAME
			,PSIds.SUFFIX";

            /// <summary>
            /// Keeps parameters of the listed value types that are not RPM. The left join to region
            /// settings makes a parameter with a region row arrive as a limit row rather than as a
            /// descriptor. POINT_NUMBER is 0 and SUFFIX is empty because these names are built from
            /// point info.
            /// </summary>
            private const string SUBQUERY_FOR_PARAMETERS_PFASES_FORMULAS =
@"

SELECT		
		PSIds1.ChannelSettingID
		,TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
		,PSIds1.SourceSettingID AS PARENT_PARAMETER_SETTING_ID
		,TPARAMETER_SETTINGS.NAME
		,0 AS POINT_NUMBER
		,'' AS SUFFIX
		,TPARAMETER_SETTINGS.VALUE_TYPE_ID
		,TPARAMETER_SETTINGS.UNIT_TYPE_ID
		,TPARAMETER_SETTINGS.COMMENT
		,TPARAMETER_SETTINGS.ORDER_ID
		,TPARAMETER_SETTINGS.DATA_TYPE_ID
		,TPARAMETER_SETTINGS.DATA_SIZE_ID
		,TPARAMETER_SETTINGS.SIGNAL_TYPE_ID
		,TPARAMETER_SETTINGS.IS_CALCULATED
		,TREGION_SETTINGS.PARAM_REGION_TYPE_ID
		,TREGION_SETTINGS.HIGH_ALARM_LEVEL
		,TREGION_SETTINGS.HIGH_WARNING_LEVEL
		,TREGION_SETTINGS.LOW_ALARM_LEVEL
		,TREGION_SETTINGS.LOW_WARNING_LEVEL
		,TREGION_SETTINGS.HAVE_HIGH_ALARM_LEVEL
		,TREGION_SETTINGS.HAVE_HIGH_WARNING_LEVEL
		,TREGION_SETTINGS.HAVE_LOW_ALARM_LEVEL
		,TREGION_SETTINGS.HAVE_LOW_WARNING_LEVEL
FROM	ParameterSettingIds AS PSIds1 
			INNER JOIN TPARAMETER_SETTINGS ON
				PSIds1.DestinationSettingID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID 
			LEFT OUTER JOIN TREGION_SETTINGS ON 
				TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = TREGION_SETTINGS.PARAMETER_SETTING_ID
WHERE   
		(TPARAMETER_SETTINGS.VALUE_TYPE_ID IN
				   ( 1 /* ValueTypeRms */
					,2 /* ValueTypePeak */
					,3 /* ValueTypePeakPeak */
					,4 /* ValueTypeAverage */
					,5 /* ValueTypePhase */
					,11 /* Parameter Region (Уставка) !!! */
					,12 /* ValueTypeFormula !!!*/
					,14 /* ValueTypeCrest */
					,15 /* ValueTypeKurtosis */
					,16 /* ValueTypeSkewness */
					,17 /* ValueTypeModulationFactor */
					,18 /* ValueTypeEqPeak */
					,19 /* ValueTypeEqPeakPeak */
					,20/* ValueTypeWaveRms */ ))
		AND
		(TPARAMETER_SETTINGS.SIGNAL_TYPE_ID != {0}) /*SIGNALTYPERPM*/
";

            /// <summary>
            /// Keeps only RPM parameters. ORDER_ID is replaced by the anchor point number, and
            /// name, number and suffix come from the anchor point. The region row is found through
            /// TPARAMS_IN_MM_LINKS, by the destination of the link from the parameter.
            /// </summary>
            private const string SUBQUERY_FOR_ROTATIONS =
@"

SELECT     
		PSIds1.ChannelSettingID
		,TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
		,PSIds1.SourceSettingID AS PARENT_PARAMETER_SETTING_ID
		,PSIds1.NAME
		,PSIds1.POINT_NUMBER
		,PSIds1.SUFFIX
		,TPARAMETER_SETTINGS.VALUE_TYPE_ID
		,TPARAMETER_SETTINGS.UNIT_TYPE_ID
		,TPARAMETER_SETTINGS.COMMENT
		,PSIds1.POINT_NUMBER AS ORDER_ID
		,TPARAMETER_SETTINGS.DATA_TYPE_ID
		,TPARAMETER_SETTINGS.DATA_SIZE_ID
		,TPARAMETER_SETTINGS.SIGNAL_TYPE_ID
		,TPARAMETER_SETTINGS.IS_CALCULATED
		,TREGION_SETTINGS.PARAM_REGION_TYPE_ID
		,TREGION_SETTINGS.HIGH_ALARM_LEVEL
		,TREGION_SETTINGS.HIGH_WARNING_LEVEL
		,TREGION_SETTINGS.LOW_ALARM_LEVEL
		,TREGION_SETTINGS.LOW_WARNING_LEVEL
		,TREGION_SETTINGS.HAVE_HIGH_ALARM_LEVEL
		,TREGION_SETTINGS.HAVE_HIGH_WARNING_LEVEL
		,TREGION_SETTINGS.HAVE_LOW_ALARM_LEVEL
		,TREGION_SETTINGS.HAVE_LOW_WARNING_LEVEL
FROM         TREGION_SETTINGS 
				RIGHT OUTER JOIN TPARAMS_IN_MM_LINKS ON 
					TREGION_SETTINGS.PARAMETER_SETTING_ID = TPARAMS_IN_MM_LINKS.DST_PARAMETER_SETTING_ID 
				RIGHT OUTER JOIN ParameterSettingIds AS PSIds1 
				INNER JOIN TPARAMETER_SETTINGS ON 
					PSIds1.DestinationSettingID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID ON 
					TPARAMS_IN_MM_LINKS.SRC_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
WHERE     (TPARAMETER_SETTINGS.SIGNAL_TYPE_ID = {0}) /* SIGNALTYPERPM */";
            #endregion



            /// <summary>
            /// Built only by CreateInstanceFor, for GetPointParameters.
            /// </summary>
            internal PointParametersProvider(OperationParametersDO operationParametersDO, SqlConnection sQL_Connection)
                : base(operationParametersDO, sQL_Connection)
            { }

            public override void FillTrendsFamilyDO()
            {
                // Order matters: point info is needed to name parameters, and the tree must exist
                // before statistics and the shaft line are built from it.
                FillPointInfoDOs();
                FillTrendParameters();
                FillTrendStatistics();
                CreateShaftCentralLine();
            }
            /// <summary>
            /// Adds nothing to the base, which has nothing to release.
            /// </summary>
            public override void Dispose()
            {
                base.Dispose();
            }

            protected override string WhereForPointInfoQuery
            {
                get
                {
                    // Narrows the point info to the requested direction; the base filter alone
                    // would return a row per channel direction.
                    return base.WhereForPointInfoQuery + String.Format(" AND (TCHANNEL_SETTINGS.DIRECTION_TYPE_ID = {0})", (int)(m_OperationParametersDO.DirectionType));
                }
            }
            protected override string WhereRecursiveQuery_BasePart_ForTrendParamBaseDO
            {
                get 
                { 
                    // The anchor takes the requested point and direction plus every point on the
                    // machine that carries an RPM parameter, so rotation speeds for the machine
                    // join the tree alongside the requested point's parameters.
                    return String.Format(
                        WHERE_RECURSIVE_QUERY__BASE_PART_FOR_TREND_PARAM_BASE_DO, m_OperationParametersDO.MachineID, (int)(Zenledor.DomainObjects.SignalTypes.SIGNALTYPE5_RPM)
                    ); 
                }
            }
            /// <summary>
            /// Returned as is, without formatting; this constant has no slots.
            /// </summary>
            protected override string SelectRecursiveQuery_RecursivePart_ForTrendParamBaseDO
            {
                get 
                {
                    return SELECT_RECURSIVE_QUERY_RECURSIVE_PART_FOR_TREND_PARAM_BASE_DO;
                }
            }
            /// <summary>
            /// The RPM code is formatted into a "not equal" test, so this subquery and
            /// SubQueryForRotations cover separate signal types and no row comes from both.
            /// </summary>
            protected override string SubQueryForParametersPfasesFormulas
            {
                get
                {
                    return string.Format(SUBQUERY_FOR_PARAMETERS_PFASES_FORMULAS, (int)(Zenledor.DomainObjects.SignalTypes.SIGNALTYPE5_RPM));
                }
            }
            /// <summary>
            /// The same RPM code feeds an equality test here, which keeps only rotation speeds.
            /// </summary>
            protected override string SubQueryForRotations
            {
                get
                {
                    return string.Format(SUBQUERY_FOR_ROTATIONS, (int)(Zenledor.DomainObjects.SignalTypes.SIGNALTYPE5_RPM));
                }
            }
        }
    }
}
