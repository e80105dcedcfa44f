/*
 * Builds an in-memory DataSet for an inspection report: a one-row header table of localized
 * captions, plus linked tables of shops, machines, rotation readouts, vibration points, point
 * parameters, regime parameters and monitoring formulas. The data constructor creates the schema,
 * fills the header from the filter, then walks the machine groups. Each machine that has data gets
 * a row and fans out to the rotation, point, regime and formula fills, all keyed by shop code and
 * machine code so a report layout can nest them. A shop row is added only after its machines, and
 * DataIsFilled tells the caller whether any shop row was written. The source data and reference
 * table are released once filling ends, so the fill methods and the unit lookup do their work only
 * inside the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// DataSet whose tables are the data source of the report. Rows in the child tables point to
    /// their parents through the integer columns MachineGroupId and WorkShopGroupId, not through
    /// DataRelations.
    /// </summary>
    internal class InspReportDataXls: DataSet
    {
        /// <summary>
        /// Name of the table that holds exactly one row: the localized titles, the filter
        /// description and the column headings that the report layout prints. The names indented
        /// below it are its columns.
        /// </summary>
        private const string m_HeaderTable = "Header";
            private const string m_HeadTblOrganization = "Organization";
            private const string m_HeadTblInspReport = "InspReport";
            private const string m_HeadTblCreatedFromData = "CreatedFromData";
            private const string m_HeadTblPointsConfig = "PointsConfig";
            private const string m_HeadTblReportDate = "ReportDate";
            private const string m_HeadTblInfoAccepted = "InfoAccepted";
            private const string m_HeadTblSignatureField = "SignatureField";
            private const string m_HeadTblSignature = "Signature";
            private const string m_HeadTblFIO = "FIO";
            private const string m_HeadTblPointsHeadCaption = "PointsHeadCaption";
            private const string m_HeadTblRegParamsHeadCaption = "RegParamsHeadCaption";
            private const string m_HeadTblMonFormulasHeadCaption = "MonFormulasHeadCaption";
            private const string m_HeadTblPointCode = "HeadPointCode";
            private const string m_HeadTblParameter = "HeadParameter";
            private const string m_HeadTblRegParam = "HeadRegParam";
            private const string m_HeadTblMonFormula = "HeadMonFormula";
            private const string m_HeadTblValue = "HeadValue";
            private const string m_HeadTblUnit = "HeadUnit";
            private const string m_HeadTblAlarmLevel = "HeadAlarmLevel";
            private const string m_HeadTblResidualRes = "HeadResidualRes";
            private const string m_HeadTblAlarmLevels = "HeadAlarmLevels";
            private const string m_HeadTblWarning = "HeadWarning";
            private const string m_HeadTblFailure = "HeadFailure";
            private const string m_HeadTblAbsChg = "HeadAbsChg";
            private const string m_HeadTblRelChg = "HeadRelChg";
            private const string m_HeadTblFooterIcon = "FooterIcon";
            private const string m_HeadTblFooterCapt = "FooterCaption";

            /// <summary>
            /// Shop table: one row per shop group that has at least one machine with data.
            /// WorkShopGroupId holds the shop code that the child tables repeat.
            /// </summary>
            private const string m_WorkShopTable = "WorkShop";
            private const string m_WorkShopTblWorkShopGroupId = "WorkShopGroupId";
            private const string m_WorkShopTblWorkShopName = "WorkShopName";

            /// <summary>
            /// Machine table. MachineGroupId holds the machine code and is the key that the
            /// rotation, point, parameter, regime and formula rows carry.
            /// </summary>
            private const string m_MachinesTable = "Machines";
            private const string m_MachinesTblMachineGroupId = "MachineGroupId";
            private const string m_MachinesTblWorkShopGroupId = "WorkShopGroupId";
            private const string m_MachinesTblMachineCaption = "MachineCaption";
            private const string m_MachinesTblSchemaIcon = "SchemaIcon";
            private const string m_MachinesTblIncludeScheme = "IncludeScheme";
            private const string m_MachinesTblMachineId = "MachineId";

            /// <summary>
            /// Rotation readout table. Each row packs up to three rotation captions side by side,
            /// and PointCaption0 holds the section title.
            /// </summary>
            private const string m_RotationTable = "Rotations";
            private const string m_RotationTblPointCode = "RotationPointCode";
            private const string m_RotationTblMachineGroupId = "MachineGroupId";
            private const string m_RotationTblWorkShopGroupId = "WorkShopGroupId";
            private const string m_RotationTblPointCaption0 = "PointCaption0";
            private const string m_RotationTblPointCaption1 = "PointCaption1";
            private const string m_RotationTblPointCaption2 = "PointCaption2";
            private const string m_RotationTblPointCaption3 = "PointCaption3";

            /// <summary>
            /// Point table. PointCode here is a per-machine sequence number starting at 1, not an
            /// identifier from the source data.
            /// </summary>
            private const string m_PointsTable = "Points";
            private const string m_PointsTblPointCode = "PointCode";
            private const string m_PointsTblPointName = "PointName";
            private const string m_PointsTblMachineGroupId = "MachineGroupId";
            private const string m_PointsTblWorkShopGroupId = "WorkShopGroupId";

            /// <summary>
            /// Parameters of vibration points. A row is tied to its point by PointCode plus the
            /// machine and shop codes, because point codes restart at 1 for each machine.
            /// </summary>
            private const string m_ParametersTable = "Parameters";
            private const string m_ParametersTblParameterCode = "ParameterCode";
            private const string m_ParametersTblParameterName = "ParameterName";
            private const string m_ParametersTblValue = "ParameterValue";
            private const string m_ParametersTblUnitName = "ParameterUnitName";
            private const string m_ParametersTblAssetCode = "ParameterAssetCode";
            private const string m_ParametersTblAlarmWarnLevel = "ParameterAlarmWarnLevel";
            private const string m_ParametersTblResidualRes = "ParameterResidualRes";
            private const string m_ParametersTblWarnLevel = "ParameterWarnLevel";
            private const string m_ParametersTblAlarmLevel = "ParameterAlarmLevel";
            private const string m_ParametersTblAbsChg = "ParameterAbsChg";
            private const string m_ParametersTblRelChg = "ParameterRelChg";
            private const string m_ParametersTblPointCode = "PointCode";
            private const string m_ParametersTblMachineGroupId = "MachineGroupId";
            private const string m_ParametersTblWorkShopGroupId = "WorkShopGroupId";

            /// <summary>
            /// Regime parameter table. Its rows belong to a machine directly, with no point column.
            /// </summary>
            private const string m_RegimeParamsTable = "RegimeParams";
            private const string m_RegParamsTblParameterCode = "RegParameterCode";
            private const string m_RegParamsTblParameterName = "RegParameterName";
            private const string m_RegParamsTblValue = "RegParameterValue";
            private const string m_RegParamsTblUnitName = "RegParameterUnitName";
            private const string m_RegParamsTblAssetCode = "RegParameterAssetCode";
            private const string m_RegParamsTblAlarmWarnLevel = "RegParameterAlarmWarnLevel";
            private const string m_RegParamsTblResidualRes = "RegParameterResidualRes";
            private const string m_RegParamsTblWarnLevel = "RegParameterWarnLevel";
            private const string m_RegParamsTblAlarmLevel = "RegParameterAlarmLevel";
            private const string m_RegParamsTblAbsChg = "RegParameterAbsChg";
            private const string m_RegParamsTblRelChg = "RegParameterRelChg";
            private const string m_RegParamsTblMachineGroupId = "MachineGroupId";
            private const string m_RegParamsTblWorkShopGroupId = "WorkShopGroupId";

            /// <summary>
            /// Monitoring formula table. It has the same layout as the regime table, with its own
            /// column names.
            /// </summary>
            private const string m_MonFormulasTable = "MonFormulas";
            private const string m_MonParamsTblParameterCode = "MonParameterCode";
            private const string m_MonParamsTblParameterName = "MonParameterName";
            private const string m_MonParamsTblValue = "MonParameterValue";
            private const string m_MonParamsTblUnitName = "MonParameterUnitName";
            private const string m_MonParamsTblAssetCode = "MonParameterAssetCode";
            private const string m_MonParamsTblAlarmWarnLevel = "MonParameterAlarmWarnLevel";
            private const string m_MonParamsTblResidualRes = "MonParameterResidualRes";
            private const string m_MonParamsTblWarnLevel = "MonParameterWarnLevel";
            private const string m_MonParamsTblAlarmLevel = "MonParameterAlarmLevel";
            private const string m_MonParamsTblAbsChg = "MonParameterAbsChg";
            private const string m_MonParamsTblRelChg = "MonParameterRelChg";
            private const string m_MonParamsTblMachineGroupId = "MachineGroupId";
            private const string m_MonParamsTblWorkShopGroupId = "WorkShopGroupId";


        /// <summary>
        /// Set once from FillWorkShopData. It is true only when at least one shop row was added.
        /// </summary>
        private readonly bool m_dataIsFilled;
        /// <summary>
        /// Source of all report data. The constructor sets it to null after filling, so it must not
        /// be read after construction.
        /// </summary>
        private readonly InspRepDataDO m_inspRepDataDO;
        /// <summary>
        /// Supplies unit abbreviations to GetUnitType. It is also set to null after construction.
        /// </summary>
        private readonly RefTable m_RefTable;

        /// <summary>
        /// Report filter. It is read for header wording and for the increment label in machine
        /// captions, and it stays set after construction.
        /// </summary>
        private readonly InspRep_FilterDO m_filter;

        /// <summary>
        /// Machines allowed into the report. When it is null, every machine that has data is
        /// included.
        /// </summary>
        private readonly List<Guid> m_machGuids;

        /// <summary>
        /// Lets callers skip rendering when no shop (and so no machine) produced rows.
        /// </summary>
        public bool DataIsFilled { get { return m_dataIsFilled; } }

        /// <summary>
        /// Produces only the empty schema, with DataIsFilled false, for example for a designer or a
        /// layout that needs the table structure without data.
        /// </summary>
        public InspReportDataXls()
        {
            CreateStructure();
        }

        /// <summary>
        /// Fills the whole DataSet during construction. There is no separate fill call, and the
        /// result is reported through DataIsFilled.
        /// </summary>
        public InspReportDataXls(InspRepDataDO inspRepDataDO, RefTable refTable, List<Guid> machGuids, InspRep_FilterDO filter)
        {
            m_inspRepDataDO = inspRepDataDO;
            m_RefTable = refTable;
            m_machGuids = machGuids;
			
			m_filter = filter;

            // The tables must exist before either fill runs, because both fills look tables up by
            // name.
            CreateStructure();
            FillHeaderTable();
            m_dataIsFilled = FillWorkShopData();
            // Releases the source data and the reference table once filling is done. Any later
            // call to a fill method or to GetUnitType would dereference these null fields.
            m_inspRepDataDO = null;
            m_RefTable = null;
        }

        /// <summary>
        /// Defines every table and column used by the fill methods. The column names must match the
        /// constants that the fills and the report layout use.
        /// </summary>
        private void CreateStructure()
        {
            DataSetName = "InspReportDataXls";

            // Keeps a second call from adding the tables again; Tables.Add throws on a duplicate
            // table name.
            if (Tables.Count > 0)
            {
                return;
            }

            //создадим Таблицы.
            DataTable headerTable = Tables.Add(m_HeaderTable);
            // Every caption column is a String, since the header carries only formatted text.
            headerTable.Columns.Add(m_HeadTblOrganization, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblReportDate, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblInspReport, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblCreatedFromData, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblPointsConfig, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblInfoAccepted, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblSignatureField, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblSignature, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblFIO, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblPointsHeadCaption, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblRegParamsHeadCaption, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblMonFormulasHeadCaption, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblPointCode, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblParameter, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblRegParam, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblMonFormula, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblValue, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblUnit, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblAlarmLevel, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblResidualRes, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblAlarmLevels, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblWarning, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblFailure, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblAbsChg, Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblRelChg, Type.GetType("System.String"));
            // The footer icon column holds raw image bytes rather than text.
            headerTable.Columns.Add(m_HeadTblFooterIcon, Type.GetType("System.Byte[]"));
            headerTable.Columns.Add(m_HeadTblFooterCapt, Type.GetType("System.String"));

            DataTable workShopsTable = Tables.Add(m_WorkShopTable);
            workShopsTable.Columns.Add(m_WorkShopTblWorkShopGroupId, Type.GetType("System.Int32"));
            workShopsTable.Columns.Add(m_WorkShopTblWorkShopName, Type.GetType("System.String"));

            DataTable machinesTable = Tables.Add(m_MachinesTable);
            machinesTable.Columns.Add(m_MachinesTblMachineGroupId, Type.GetType("System.Int32"));
            machinesTable.Columns.Add(m_MachinesTblWorkShopGroupId, Type.GetType("System.Int32"));
            machinesTable.Columns.Add(m_MachinesTblMachineCaption, Type.GetType("System.String"));
            // SchemaIcon holds the BMP bytes made in FillMachinesData. IncludeScheme tells the
            // layout whether those bytes are present.
            machinesTable.Columns.Add(m_MachinesTblSchemaIcon, Type.GetType("System.Byte[]"));
            machinesTable.Columns.Add(m_MachinesTblIncludeScheme, Type.GetType("System.Boolean"));
            machinesTable.Columns.Add(m_MachinesTblMachineId, Type.GetType("System.Guid"));

            DataTable rotatioTable = Tables.Add(m_RotationTable);
            rotatioTable.Columns.Add(m_RotationTblPointCode, Type.GetType("System.String"));
            rotatioTable.Columns.Add(m_RotationTblMachineGroupId, Type.GetType("System.Int32"));
            rotatioTable.Columns.Add(m_RotationTblWorkShopGroupId, Type.GetType("System.Int32"));
            rotatioTable.Columns.Add(m_RotationTblPointCaption0, Type.GetType("System.String"));
            rotatioTable.Columns.Add(m_RotationTblPointCaption1, Type.GetType("System.String"));
            rotatioTable.Columns.Add(m_RotationTblPointCaption2, Type.GetType("System.String"));
            rotatioTable.Columns.Add(m_RotationTblPointCaption3, Type.GetType("System.String"));

            DataTable pointsTable = Tables.Add(m_PointsTable);
            // Int32 here, while the PointCode column of the Parameters table is declared String.
            // The same number is therefore stored as its text in the parameter rows.
            pointsTable.Columns.Add(m_PointsTblPointCode, Type.GetType("System.Int32"));
            pointsTable.Columns.Add(m_PointsTblMachineGroupId, Type.GetType("System.Int32"));
            pointsTable.Columns.Add(m_PointsTblWorkShopGroupId, Type.GetType("System.Int32"));
            pointsTable.Columns.Add(m_PointsTblPointName, Type.GetType("System.String"));

            DataTable parametersTable = Tables.Add(m_ParametersTable);
            parametersTable.Columns.Add(m_ParametersTblParameterCode, Type.GetType("System.Int32"));
            parametersTable.Columns.Add(m_ParametersTblParameterName, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblValue, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblUnitName, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblAssetCode, Type.GetType("System.Int32"));
            parametersTable.Columns.Add(m_ParametersTblAlarmWarnLevel, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblResidualRes, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblWarnLevel, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblAlarmLevel, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblAbsChg, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblRelChg, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblPointCode, Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblMachineGroupId, Type.GetType("System.Int32"));
            parametersTable.Columns.Add(m_ParametersTblWorkShopGroupId, Type.GetType("System.Int32"));

            DataTable regParamsTable = Tables.Add(m_RegimeParamsTable);
            regParamsTable.Columns.Add(m_RegParamsTblParameterCode, Type.GetType("System.Int32"));
            regParamsTable.Columns.Add(m_RegParamsTblParameterName, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblValue, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblUnitName, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblAssetCode, Type.GetType("System.Int32"));
            regParamsTable.Columns.Add(m_RegParamsTblAlarmWarnLevel, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblResidualRes, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblWarnLevel, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblAlarmLevel, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblAbsChg, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblRelChg, Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblMachineGroupId, Type.GetType("System.Int32"));
            regParamsTable.Columns.Add(m_RegParamsTblWorkShopGroupId, Type.GetType("System.Int32"));

            DataTable monFormulasTable = Tables.Add(m_MonFormulasTable);
            monFormulasTable.Columns.Add(m_MonParamsTblParameterCode, Type.GetType("System.Int32"));
            monFormulasTable.Columns.Add(m_MonParamsTblParameterName, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblValue, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblUnitName, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblAssetCode, Type.GetType("System.Int32"));
            monFormulasTable.Columns.Add(m_MonParamsTblAlarmWarnLevel, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblResidualRes, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblWarnLevel, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblAlarmLevel, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblAbsChg, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblRelChg, Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblMachineGroupId, Type.GetType("System.Int32"));
            monFormulasTable.Columns.Add(m_MonParamsTblWorkShopGroupId, Type.GetType("System.Int32"));
        }

        /// <summary>
        /// Writes the single header row. All captions come from localized resources; only the
        /// organization name and the filter dates come from data.
        /// </summary>
        private void FillHeaderTable()
        {
            DataTable headerTable = Tables[m_HeaderTable];
            DataRow headerRow = headerTable.NewRow();

            headerRow[m_HeadTblOrganization] = m_inspRepDataDO.OrganizationName;

            // One timestamp is used for both the date and the time, so the two parts describe the
            // same moment.
            DateTime thisMoment = DateTime.Now;
            // The resource string takes the short date as its first argument and the long time as
            // its second.
            headerRow[m_HeadTblReportDate] = string.Format(ResourceLoaderStr.GetString("IDS_INSPREPORT_REPORTPREPARED"), thisMoment.ToShortDateString(), thisMoment.ToLongTimeString());
            headerRow[m_HeadTblInspReport] = ResourceLoaderStr.GetString("IDS_INSPREPORT_INSPREPORT");

            // The wording depends on how the filter chose its data. Any interval type other than
            // the two named ones is described by its From/To bounds.
            if (m_filter.TimeInterval == InspRepTimeIntervalFilter.LastInspection)
            {
                headerRow[m_HeadTblCreatedFromData] = ResourceLoaderStr.GetString("IDS_INSPREPORT_CREATEDFROMDATALASTINSP");
            }
            else if (m_filter.TimeInterval == InspRepTimeIntervalFilter.LastMachDataRecv)
            {
                headerRow[m_HeadTblCreatedFromData] = ResourceLoaderStr.GetString("IDS_INSPREPORT_CREATEDFROMLASTMACHDATA");
            }
            else
            {
                headerRow[m_HeadTblCreatedFromData] = string.Format(ResourceLoaderStr.GetString("IDS_INSPREPORT_DATAININTERVAL"), CommonRoutines.DateTimeToString(m_filter.TimeFrom), CommonRoutines.DateTimeToString(m_filter.TimeTo));
            }

            // Only these two region filters produce text. For any other value, PointsConfig stays
            // DBNull in the row.
            if (m_filter.RegionsFilter == InspRepRegionsFilter.PointOnly)
            {
                headerRow[m_HeadTblPointsConfig] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ALLPOINTS");
            }
            else if (m_filter.RegionsFilter == InspRepRegionsFilter.AlarmWarningPointsOnly)
            {
                headerRow[m_HeadTblPointsConfig] = ResourceLoaderStr.GetString("IDS_INSPREPORT_POINTSALARMWARNING");
            }

            headerRow[m_HeadTblInfoAccepted] = ResourceLoaderStr.GetString("IDS_INSPREPORT_INFOACCEPTED");
            headerRow[m_HeadTblSignatureField] = ResourceLoaderStr.GetString("IDS_INSPREPORT_SIGNATUREFIELD");
            headerRow[m_HeadTblSignature] = ResourceLoaderStr.GetString("IDS_INSPREPORT_SIGNATURE");
            headerRow[m_HeadTblFIO] = ResourceLoaderStr.GetString("IDS_INSPREPORT_FIO");

            // Section titles for the vibration point, regime parameter and monitoring formula
            // tables.
            headerRow[m_HeadTblPointsHeadCaption] = ResourceLoaderStr.GetString("IDS_INSPREPORT_VIBROREPORTNAME");
            headerRow[m_HeadTblRegParamsHeadCaption] = ResourceLoaderStr.GetString("IDS_INSPREPORT_TRREPORTNAME_R");
            headerRow[m_HeadTblMonFormulasHeadCaption] = ResourceLoaderStr.GetString("IDS_INSPREPORT_MONFORMULASREPORTNAME");

            // Column headings shared by the three parameter tables in the layout.
            headerRow[m_HeadTblPointCode] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADPOINTCODE");
            headerRow[m_HeadTblParameter] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADPARAMETER");
            headerRow[m_HeadTblRegParam] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADREGPARAM");
            headerRow[m_HeadTblMonFormula] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADMONFORMULA");
            headerRow[m_HeadTblValue] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADVALUE");
            headerRow[m_HeadTblUnit] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADUNIT");
            headerRow[m_HeadTblAlarmLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADALARMLEVEL");
            headerRow[m_HeadTblResidualRes] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADRESIDUALRES");
            headerRow[m_HeadTblAlarmLevels] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADALARMLEVELS");
            headerRow[m_HeadTblWarning] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADWARNING");
            headerRow[m_HeadTblFailure] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADFAILURE");
            headerRow[m_HeadTblAbsChg] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADABSCHG");
            headerRow[m_HeadTblRelChg] = ResourceLoaderStr.GetString("IDS_INSPREPORT_HEADRELCHG");

            // The header table gets exactly one row per DataSet.
            headerTable.Rows.Add(headerRow);
        }

        /// <summary>
        /// Walks the groups of machines, one inner list per shop. It names each shop from its first
        /// machine and adds a shop row only when FillMachinesData reports at least one machine row.
        /// Returns true when any shop row was added.
        /// </summary>
        private bool FillWorkShopData()
        {
            // Define the DataRow for get the cheng of WorkShopGroupId member 
            DataRow changedWSGroupIdRow = null;

            bool bRet = false;
            DataTable workShopsTable = Tables[m_WorkShopTable];

            // Each entry is the list of machines of one shop. Empty lists are skipped without a
            // row.
            int workCnt = m_inspRepDataDO.InspRepMachines.Count;
            for (int i = 0; i < workCnt; i++)
            {
                DataRow workShopRow = workShopsTable.NewRow();

                var machinesInWorkShop = m_inspRepDataDO.InspRepMachines[i];
                var CntMachines = machinesInWorkShop.Count;
                if (CntMachines > 0)
                {
                    var machineDO = machinesInWorkShop[0];
                    // The shop path is plant, divisions and shop joined by backslashes. For
                    // example, plant P, divisions A and B, and shop S give "P\A\B\S".
                    string sWSName = machineDO.PlantName + "\\";
                    foreach (string s in machineDO.DivisionNames)
                    {
                        sWSName += s;
                        sWSName += "\\";
                    }
                    sWSName += machineDO.ShopName;

                    // Machines are written first, because the shop row is wanted only when at
                    // least one of its machines had data.
                    if (FillMachinesData(machinesInWorkShop, machineDO.ShopCode))
                    {
                        // A new shop row is added when none exists yet, or when both the code and
                        // the path differ from the last row added. A group matching the last row
                        // in code or in path adds no row, but its machines were already filed
                        // under its shop code.
                        if (changedWSGroupIdRow == null || ((int)changedWSGroupIdRow[m_WorkShopTblWorkShopGroupId] != machineDO.ShopCode && (string)changedWSGroupIdRow[m_WorkShopTblWorkShopName] != sWSName))
                        {
                            workShopRow[m_WorkShopTblWorkShopGroupId] = machineDO.ShopCode;
                            workShopRow[m_WorkShopTblWorkShopName] = sWSName;
                            workShopsTable.Rows.Add(workShopRow);
                            changedWSGroupIdRow = workShopRow;
                            // Any single added shop row makes the whole result true.
                            bRet = true;
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Adds one row per machine that passes the GUID filter and has at least one value with
        /// data, then fills that machine's child tables. Returns true when any machine row was
        /// added.
        /// </summary>
        private bool FillMachinesData(IEnumerable<InspRepMachineDO> lstWorkShopMachines, int workShopGroupId)
        {
            bool bRet = false;

            DataTable machinesTable = Tables[m_MachinesTable];
            foreach (var machineDO in lstWorkShopMachines)
            {
                // A null list means no filtering. A non-null list, even an empty one, admits only
                // the machines it contains.
                if (m_machGuids != null)
                {
                    if (!m_machGuids.Contains(machineDO.MachineID))
                    {
                        continue;
                    }
                }
                // A machine is reported when any point parameter, regime parameter or monitoring
                // formula has data. A machine with only rotations gets no row.
                bool bFoundData = false;

                foreach (var pointDO in machineDO.InspRepPoints)
                {
                    foreach (var paramDO in pointDO.InspRepParameters)
                    {
                        if (paramDO.IsHaveData)
                        {
                            bFoundData = true;
                            // This break leaves only the inner loop; the remaining points are
                            // still scanned, which does not change the result.
                            break;
                        }
                    }
                }
                foreach (var paramDO in machineDO.InspRepRegimeParameters)
                {
                    if (paramDO.IsHaveData)
                    {
                        bFoundData = true;
                        break;
                    }
                }

                foreach (var paramDO in machineDO.InspRepMonitoringFormulas)
                {
                    if (paramDO.IsHaveData)
                    {
                        bFoundData = true;
                        break;
                    }
                }

                if (bFoundData)
                {
                    DataRow machineRow = machinesTable.NewRow();

                    // The machine code becomes the key that every child row of this machine
                    // carries.
                    machineRow[m_MachinesTblMachineGroupId] = machineDO.MachineCode;
                    machineRow[m_MachinesTblWorkShopGroupId] = workShopGroupId;
                    machineRow[m_MachinesTblMachineId] = machineDO.MachineID;

                    // The caption uses <B> tags, which the report layout is expected to render as
                    // bold.
                    string sCaption = "<B>" + machineDO.MachineName + "</B>";
                    sCaption += ResourceLoaderStr.GetString("IDS_INSPREPORT_TABLECONSISTDATAFORDATE");
                    // TimeFrom and TimeTo are nullable; each bound is appended only when it is
                    // set.
                    if ((m_inspRepDataDO.TimeFrom) != null)
                    {
                        sCaption += "<B>" + CommonRoutines.DateTimeToString((DateTime)m_inspRepDataDO.TimeFrom);
                    }
                    // The range tail is added only when TimeTo is set and differs from TimeFrom.
                    // For a single moment, the caption shows just one date. The single & evaluates
                    // both sides, which is harmless here.
                    if ((m_inspRepDataDO.TimeTo) != null & ((m_inspRepDataDO.TimeFrom) != (m_inspRepDataDO.TimeTo)))
                    {
                        sCaption += " - ";
                        sCaption += CommonRoutines.DateTimeToString((DateTime)m_inspRepDataDO.TimeTo);
                    }
                    sCaption += "</B> ";

                    // The assembled caption is placed into the localized machine-name template as
                    // its only argument.
                    machineRow[m_MachinesTblMachineCaption] = string.Format(ResourceLoaderStr.GetString("IDS_INSPREPORT_AGREGATENAME"), sCaption);

                    // add label of type increments if need
                    string sIncrement = (m_filter.IncrementType != InspRepIncrementType.None) && m_filter.IncrementDate != DateTime.MinValue ? " " + ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENT") + " " : "";
                    // The "increment" word is added only when an increment type is chosen and the
                    // filter date is set. The switch below still appends the type-specific text
                    // for Date, Base or Prev. Base uses the machine's own increment date, while
                    // Date uses the filter's date.
                    switch (m_filter.IncrementType)
                    {
                        case InspRepIncrementType.Date:
                            sIncrement += ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTDATE2").ToLower() + 
                                          " <B>" + CommonRoutines.DateTimeToString(m_filter.IncrementDate) + "</B>";
                            break;
                        case InspRepIncrementType.Base:
                            sIncrement += ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTBASE").ToLower() + 
                                          " <B>" + CommonRoutines.DateTimeToString(machineDO.IncrementDate) + "</B>";
                            break;
                        case InspRepIncrementType.Prev:
                            sIncrement += ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTPREV").ToLower();
                            break;
                    }
                    // The indexer returns object, so += concatenates the string form of the stored
                    // caption with the suffix and stores the result back.
                    machineRow[m_MachinesTblMachineCaption] += sIncrement;

                    // A non-empty picture is re-encoded for the scheme column. A missing or empty
                    // picture only clears the IncludeScheme flag.
                    if (machineDO.Picture != null && machineDO.Picture.Length > 0)
                    {
                        var ms = new MemoryStream(machineDO.Picture);
                        var img = Image.FromStream(ms);


                        // The canvas is grown to a fixed width-to-height ratio of 10.65 by padding
                        // with white. For example, a 1065×50 image (ratio 21.3) becomes 1065×100
                        // with white below it, and a 200×100 image becomes 1065×100 with white to
                        // the right.
                        int newWidth;
                        int newHeight;

                        //Define the image and the aspect ratio
                        if ((float)img.Width / (float)img.Height > 10.65f)
                        {
                            // Must add extra blank space to bottom
                            newWidth = img.Width;
                            // The image is wider than the target ratio: the width stays the same
                            // and the height is raised to width / 10.65.
                            newHeight = (int)((float)img.Width / 10.65f);
                        }
                        else
                        {
                            // Must add extra blank space to right
                            newWidth = (int)((float)img.Height * 10.65f);
                            // The image is narrower than the target ratio: the height stays the
                            // same and the width is raised to height × 10.65. The int cast
                            // truncates.
                            newHeight = img.Height;
                        }

                        // The new bitmap is cleared to white before the original is drawn at the
                        // top-left corner, so the padding stays white.
                        var sz = new Size(newWidth, newHeight);
                        var newImage = new Bitmap(sz.Width, sz.Height);
                        var g = Graphics.FromImage(newImage);
                        g.Clear(Color.White);
                        g.DrawImage(img, new Point(0, 0));
                        g.Dispose();

                        var ims = new MemoryStream();
                        // Saved as BMP bytes so the byte[] column carries a ready-to-use image.
                        newImage.Save(ims, ImageFormat.Bmp);

                        var byteImage = ims.ToArray();

                        machineRow[m_MachinesTblSchemaIcon] = byteImage;
                        machineRow[m_MachinesTblIncludeScheme] = true;
                    }
                    else
                    {
                        machineRow[m_MachinesTblIncludeScheme] = false;
                    }

                    // The row is added before the child fills, but the children are linked by
                    // codes, not by row objects, so this order is not required for linking.
                    machinesTable.Rows.Add(machineRow);
                    bRet = true;

                    // All four child fills get the same shop and machine codes, which are the keys
                    // the layout uses to nest them under this machine.
                    FillRotationsData(machineDO.InspRepRotations, workShopGroupId, machineDO.MachineCode);
                    FillVibroPointsData(machineDO.InspRepPoints, workShopGroupId, machineDO.MachineCode);
                    FillRegimeParameters(machineDO.InspRepRegimeParameters, workShopGroupId, machineDO.MachineCode);
                    FillFormulasData(machineDO.InspRepMonitoringFormulas, workShopGroupId, machineDO.MachineCode);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Lays rotations out three per row, with ceil(n / 3) rows. For example, 7 rotations give 2
        /// full rows and 1 more; that last row holds index 6 and two empty captions.
        /// </summary>
        private void FillRotationsData(IList<InspRepRotationDO> lstMachineRotations, int workShopGroupId, int machineGroupId)
        {
            DataTable rotationTable = Tables[m_RotationTable];
            int nCount = lstMachineRotations.Count;
            int nExtRow = (nCount % 3 == 0) ? 0 : 1;
            int nRowsCount = nCount / 3;
            nRowsCount += nExtRow;
            for (int i = 0; i < nRowsCount; i++)
            {
                DataRow rotationRow = rotationTable.NewRow();
                int nTypeCnt = i * 3;
                // The section title goes only in the first row, and later rows get a single space
                // in that column. Empty strings from GetRotationCaption mark slots past the end of
                // the list.
                string sPointCaption0 = (nTypeCnt == 0) ? ResourceLoaderStr.GetString("IDS_INSPREPORT_TRREPORTNAME_T") : " ";
                string sPointCaption1 = GetRotationCaption(lstMachineRotations, nTypeCnt);
                nTypeCnt = i * 3 + 1;
                string sPointCaption2 = GetRotationCaption(lstMachineRotations, nTypeCnt);
                nTypeCnt = i * 3 + 2;
                string sPointCaption3 = GetRotationCaption(lstMachineRotations, nTypeCnt);
                if (sPointCaption1 != "" || sPointCaption2 != "" || sPointCaption3 != "")
                {
                    // The row takes the point code of the first rotation in its triple.
                    rotationRow[m_RotationTblPointCode] = lstMachineRotations[i * 3].PointCode;
                    rotationRow[m_RotationTblMachineGroupId] = machineGroupId;
                    rotationRow[m_RotationTblWorkShopGroupId] = workShopGroupId;
                    rotationRow[m_RotationTblPointCaption0] = sPointCaption0;
                    rotationRow[m_RotationTblPointCaption1] = sPointCaption1;
                    rotationRow[m_RotationTblPointCaption2] = sPointCaption2;
                    rotationRow[m_RotationTblPointCaption3] = sPointCaption3;
                    rotationTable.Rows.Add(rotationRow);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when the index is past the end, which is how FillRotationsData
        /// detects unused slots in the last row.
        /// </summary>
        private string GetRotationCaption(IList<InspRepRotationDO> lstMachineRotations, int subIdx)
        {
            if (subIdx >= lstMachineRotations.Count)
            {
                return "";
            }

            // RPM values get three decimals and other units none. Both formats add group
            // separators for the current culture.
            string strFmt = (lstMachineRotations[subIdx].UnitId == (int)UnitTypes.RPM) ? "N3" : "N0";

            // Gives "name: value [unit]", with " ? " in place of the value when there is no data.
            var phrase = string.Format("{0}: {1} [{2}]",
                lstMachineRotations[subIdx].PointName,
                lstMachineRotations[subIdx].IsHaveData ? lstMachineRotations[subIdx].Value.ToString(strFmt) : " ? ",
                GetUnitType((UnitTypes)lstMachineRotations[subIdx].UnitId));

            return phrase;
        }

        /// <summary>
        /// Adds a row for each point of one machine and numbers the points from 1. The numbering
        /// restarts for every machine.
        /// </summary>
        private void FillVibroPointsData(IEnumerable<InspRepPointDO> lstMachinePoints, int workShopGroupId, int machineGroupId)
        {
            DataTable pointsTable = Tables[m_PointsTable];

            int nPointCode = 1; 
            foreach (var pointDO in lstMachinePoints)
            {
                DataRow pointRow = pointsTable.NewRow();

                pointRow[m_PointsTblPointCode] = nPointCode;
                pointRow[m_PointsTblPointName] = pointDO.PointName;
                pointRow[m_PointsTblMachineGroupId] = machineGroupId;
                pointRow[m_PointsTblWorkShopGroupId] = workShopGroupId;
                pointsTable.Rows.Add(pointRow);

                // The post-increment passes this point's number to its parameters and then
                // advances the counter for the next point.
                FillParametersData(pointDO.InspRepParameters, workShopGroupId, machineGroupId, nPointCode++);
            }
        }

        /// <summary>
        /// Adds one row per parameter of a point. It formats the value, change and status text, and
        /// numbers the parameters from 1 within that point.
        /// </summary>
        private void FillParametersData(IEnumerable<InspRepParameterDO> lstPointParameters, int workShopGroupId, int machineGroupId, int pointCode)
        {
            DataTable parametersTable = Tables[m_ParametersTable];

            int nParamCode = 1; 
            foreach (var paramDO in lstPointParameters)
            {
                DataRow paramRow = parametersTable.NewRow();

                paramRow[m_ParametersTblParameterCode] = nParamCode++;
                paramRow[m_ParametersTblParameterName] = paramDO.ParamName;
                if (paramDO.IsHaveData)
                {
                    if (paramDO.IncrementExists)
                    {
                        // With an increment, a value of 2.5 and an increment of 0.3 give "2.500
                        // (+0.300)". A negative increment shows its own minus sign, and zero gets
                        // no sign.
                        paramRow[m_ParametersTblValue] = string.Format("{0:N3}  ({1}{2:N3})", paramDO.Value, (paramDO.Increment > 0) ? "+" : "", paramDO.Increment);
                    }
                    else
                    {
                        paramRow[m_ParametersTblValue] = string.Format("{0:N3}", paramDO.Value);
                    } 
                }
                else
                {
                    // A dash marks a parameter without data; GetPrognosis and the level columns
                    // use the same mark.
                    paramRow[m_ParametersTblValue] = "-";
                }
                paramRow[m_ParametersTblUnitName] = GetUnitType((UnitTypes)paramDO.UnitId);
                paramRow[m_ParametersTblAssetCode] = paramDO.AssetCode;

                // The status code is stored as a number for the layout and is also turned into a
                // localized label. Any code not listed here falls back to the "none" label.
                if (paramDO.AssetCode == InspRepAssertCode.OnlyWarn)
                {
                    paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_WARN");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.OnlyAlarm)
                {
                    paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ALARM");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.AbsChg)
                {
                    paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ABSCHG");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.RelChg)
                {
                    paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_RELCHG");
                }
                else
                {
                    paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_NONE");
                }

                // The residual resource text comes from the parameter's prognosis; see
                // GetPrognosis.
                paramRow[m_ParametersTblResidualRes] = GetPrognosis(paramDO);
                // Null level and change strings print as a dash.
                paramRow[m_ParametersTblWarnLevel] = paramDO.WarnLevel ?? "-";
                paramRow[m_ParametersTblAlarmLevel] = paramDO.AlarmLevel ?? "-";
                paramRow[m_ParametersTblAbsChg] = paramDO.AbsChng ?? "-";
                paramRow[m_ParametersTblRelChg] = paramDO.RelChng ?? "-";
                // The Parameters column is a String, so this number is stored as text (see the
                // Points table).
                paramRow[m_ParametersTblPointCode] = pointCode;
                paramRow[m_ParametersTblMachineGroupId] = machineGroupId;
                paramRow[m_ParametersTblWorkShopGroupId] = workShopGroupId;
                parametersTable.Rows.Add(paramRow);
            }
        }

        /// <summary>
        /// Same formatting as FillParametersData, applied to a machine's regime parameters. It has
        /// no point column and numbers the parameters from 1 per machine.
        /// </summary>
        private void FillRegimeParameters(IEnumerable<InspRepParameterDO> lstRegParams, int workShopGroupId, int machineGroupId)
        {
            DataTable regParamsTable = Tables[m_RegimeParamsTable];

            int nParamCode = 1;
            foreach (var paramDO in lstRegParams)
            {
                DataRow regParamRow = regParamsTable.NewRow();

                regParamRow[m_RegParamsTblParameterCode] = nParamCode++;
                regParamRow[m_RegParamsTblParameterName] = paramDO.ParamName;
                if (paramDO.IsHaveData)
                {
                    if (paramDO.IncrementExists)
                    {
                        // Three spaces sit before the increment here, against two in the point
                        // parameter table.
                        regParamRow[m_RegParamsTblValue] = String.Format("{0:N3}   ({1}{2:N3})", paramDO.Value, (paramDO.Increment > 0) ? "+" : "", paramDO.Increment);
                    }
                    else
                    {
                        regParamRow[m_RegParamsTblValue] = String.Format("{0:N3}", paramDO.Value); 
                    }
                }
                else
                {
                    regParamRow[m_RegParamsTblValue] = "-";
                }
                regParamRow[m_RegParamsTblUnitName] = GetUnitType((UnitTypes)paramDO.UnitId);
                regParamRow[m_RegParamsTblAssetCode] = paramDO.AssetCode;

                if (paramDO.AssetCode == InspRepAssertCode.OnlyWarn)
                {
                    regParamRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_WARN");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.OnlyAlarm)
                {
                    regParamRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ALARM");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.AbsChg)
                {
                    regParamRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ABSCHG");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.RelChg)
                {
                    regParamRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_RELCHG");
                }
                else
                {
                    regParamRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_NONE");
                }

                regParamRow[m_RegParamsTblResidualRes] = GetPrognosis(paramDO);
                regParamRow[m_RegParamsTblWarnLevel] = paramDO.WarnLevel ?? "-";
                regParamRow[m_RegParamsTblAlarmLevel] = paramDO.AlarmLevel ?? "-";
                regParamRow[m_RegParamsTblAbsChg] = paramDO.AbsChng ?? "-";
                regParamRow[m_RegParamsTblRelChg] = paramDO.RelChng ?? "-";
                regParamRow[m_RegParamsTblMachineGroupId] = machineGroupId;
                regParamRow[m_RegParamsTblWorkShopGroupId] = workShopGroupId;
                regParamsTable.Rows.Add(regParamRow);
            }
        }

        /// <summary>
        /// Same formatting as FillRegimeParameters, written to the monitoring formula table and
        /// numbered from 1 per machine.
        /// </summary>
        private void FillFormulasData(IEnumerable<InspRepParameterDO> lstMonFormulas, int workShopGroupId, int machineGroupId)
        {
            DataTable monFormulasTable = Tables[m_MonFormulasTable];

            int nParamCode = 1;
            foreach (var paramDO in lstMonFormulas)
            {
                DataRow monFormRow = monFormulasTable.NewRow();

                monFormRow[m_MonParamsTblParameterCode] = nParamCode++;
                monFormRow[m_MonParamsTblParameterName] = paramDO.ParamName;
                if (paramDO.IsHaveData)
                {
                    if (paramDO.IncrementExists)
                    {
                        monFormRow[m_MonParamsTblValue] = String.Format("{0:N3}   ({1}{2:N3})", paramDO.Value, (paramDO.Increment > 0) ? "+" : "", paramDO.Increment);
                    }
                    else
                    {
                        monFormRow[m_MonParamsTblValue] = String.Format("{0:N3}", paramDO.Value); 
                    }
                }
                else
                {
                    monFormRow[m_MonParamsTblValue] = "-";
                }
                monFormRow[m_MonParamsTblUnitName] = GetUnitType((UnitTypes)paramDO.UnitId);
                monFormRow[m_MonParamsTblAssetCode] = paramDO.AssetCode;

                if (paramDO.AssetCode == InspRepAssertCode.OnlyWarn)
                {
                    monFormRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_WARN");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.OnlyAlarm)
                {
                    monFormRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ALARM");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.AbsChg)
                {
                    monFormRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ABSCHG");
                }
                else if (paramDO.AssetCode == InspRepAssertCode.RelChg)
                {
                    monFormRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_RELCHG");
                }
                else
                {
                    monFormRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_NONE");
                }

                monFormRow[m_MonParamsTblResidualRes] = GetPrognosis(paramDO);
                monFormRow[m_MonParamsTblWarnLevel] = paramDO.WarnLevel ?? "-";
                monFormRow[m_MonParamsTblAlarmLevel] = paramDO.AlarmLevel ?? "-";
                monFormRow[m_MonParamsTblAbsChg] = paramDO.AbsChng ?? "-";
                monFormRow[m_MonParamsTblRelChg] = paramDO.RelChng ?? "-";
                monFormRow[m_MonParamsTblMachineGroupId] = machineGroupId;
                monFormRow[m_MonParamsTblWorkShopGroupId] = workShopGroupId;
                monFormulasTable.Rows.Add(monFormRow);
            }
        }

        /// <summary>
        /// Turns a prognosis into text. A null prognosis or NoPrognosis gives "-", and a status
        /// outside the switch gives "?".
        /// </summary>
        private static string GetPrognosis(InspRepParameterDO inspRepParameterDO)
        {
            string sRes = "-";

            var prognosis = inspRepParameterDO.ParamPrognosis;

            if (prognosis != null)
            {
                // For an Ok status the result depends on which bounds exist and whether they
                // match. For example, Near 12.7 and Far 30.4 give "12..30", Near 5.2 alone gives
                // "> 5", and Far 30.4 alone gives "30".
                switch (prognosis.PrognosisStatus)
                {
                    case InspRepPrognosisStatus.NoPrognosis:
                        sRes = "-";
                        break;
                    case InspRepPrognosisStatus.Ok:
                        // Ok without either bound has nothing to show.
                        if (!prognosis.IsHaveNearData && !prognosis.IsHaveFarData)
                        {
                            sRes = "-";
                            break;
                        }

                        // Bounds within 0.00001 of each other are treated as equal, and only Far
                        // is shown, truncated to an integer.
                        if (prognosis.IsHaveNearData &&
                            prognosis.IsHaveFarData &&
                            (Math.Abs(prognosis.Near - prognosis.Far) < 0.00001f))
                        {
                            // Выводим значение N2
                            sRes = String.Format("{0:F0}", (int)prognosis.Far);
                            break;
                        }

                        // Different bounds show a range. Near is truncated by the int cast, while
                        // the absolute value of Far is rounded by F0.
                        if (prognosis.IsHaveNearData &&
                            prognosis.IsHaveFarData &&
                            (Math.Abs(prognosis.Near - prognosis.Far) > 0.00001f))
                        {
                            // Вычислим N1..N2 через тире
                            sRes = String.Format("{0:F0}..{1:F0}", (int)prognosis.Near, Math.Abs(prognosis.Far));
                            break;
                        }

                        // Only the near bound is known, so the value is shown as a lower limit.
                        if (prognosis.IsHaveNearData && !prognosis.IsHaveFarData)
                        {
                            // Вычислим > N1
                            sRes = String.Format("> {0:F0}", (int)prognosis.Near);
                            break;
                        }

                        // Only the far bound is known, so it is shown alone, truncated.
                        if (!prognosis.IsHaveNearData && prognosis.IsHaveFarData)
                        {
                            // Выводим значение N2
                            sRes = string.Format("{0:F0}", (int)prognosis.Far);
                            break;
                        }

                        // Reached only when both bounds exist and differ by exactly 0.00001, since
                        // every other Ok combination returns above.
                        sRes = "Err";
                        break;

                    default:
                        sRes = "?";
                        break;
                }
            }

            return sRes;
        }

        private string GetUnitType(UnitTypes unitType)
        {
            // Reads the unit abbreviation from the reference table, so it works only while
            // m_RefTable is set, that is, during construction.
            return m_RefTable.UnitsTables.GetUnit(unitType).UnitNameAbbrev;
        }

    }
}
