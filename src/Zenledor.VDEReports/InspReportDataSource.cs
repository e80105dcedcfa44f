/*
 * Builds an in-memory DataSet that feeds an inspection report printed with Crystal Reports. The
 * filling constructor first creates a fixed schema of eight tables: header, workshops, machines,
 * rotations, points, vibration parameters, regime parameters and monitoring formulas. It then
 * writes one localized header row and walks the inspection data from workshop lists to machines,
 * and from machines to their rotations, points, parameters and formulas, adding one row per item.
 * Child rows repeat the workshop id and machine code of their parent, and parameter rows also
 * carry a per-machine point number, so the report matches rows by value; no DataRelation is
 * created. The input data and reference table are dropped when the constructor ends, so all
 * filling happens there, while FillReportParameters is a separate call made on the report itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using StringDrawing = System.Drawing;
using System.Drawing.Imaging;
using CrystalDecisions.CrystalReports.Engine;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDEReports
{
    /// <summary>
    /// The report reads its data through the table and column names defined by the constants below,
    /// so renaming a constant changes the schema the report sees.
    /// </summary>
    class InspReportDataSource : DataSet
    {
        #region Constants
        // Report Parameters

        private const string m_ParamPageTxt = @"PageTxt";
        private const string m_ParamFromTxt = @"FromTxt";

        // Schema names

        #region Common Header

        private const string m_HeaderTable = @"Header";
        private const string m_HeadTblOrganization = @"Organization";
        private const string m_HeadTblInspReport = @"InspReport";
        private const string m_HeadTblCreatedFromData = @"CreatedFromData";
        private const string m_HeadTblPointsConfig = @"PointsConfig";
        private const string m_HeadTblReportDate = @"ReportDate";
        private const string m_HeadTblInfoAccepted = @"InfoAccepted";
        private const string m_HeadTblSignatureField = @"SignatureField";
        private const string m_HeadTblSignature = @"Signature";
        private const string m_HeadTblFIO = @"FIO";
        private const string m_HeadTblPointsHeadCaption = @"PointsHeadCaption";
        private const string m_HeadTblRegParamsHeadCaption = @"RegParamsHeadCaption";
        private const string m_HeadTblMonFormulasHeadCaption = @"MonFormulasHeadCaption";
        private const string m_HeadTblPointCode = @"HeadPointCode";
        private const string m_HeadTblParameter = @"HeadParameter";
        private const string m_HeadTblRegParam = @"HeadRegParam";
        private const string m_HeadTblMonFormula = @"HeadMonFormula";
        private const string m_HeadTblValue = @"HeadValue";
        private const string m_HeadTblUnit = @"HeadUnit";
        private const string m_HeadTblAlarmLevel = @"HeadAlarmLevel";
        private const string m_HeadTblResidualRes = @"HeadResidualRes";
        private const string m_HeadTblAlarmLevels = @"HeadAlarmLevels";
        private const string m_HeadTblWarning = @"HeadWarning";
        private const string m_HeadTblFailure = @"HeadFailure";
        private const string m_HeadTblAbsChg = @"HeadAbsChg";
        private const string m_HeadTblRelChg = @"HeadRelChg";

        private const string m_HeadTblFooterIcon = @"FooterIcon";
        private const string m_HeadTblFooterCapt = @"FooterCaption";
        
        #endregion

        #region WorkShops Data

        /// <summary>
        /// One row per workshop; WorkShopGroupId is the value that Machines and all lower tables
        /// repeat to point back to their workshop.
        /// </summary>
        private const string m_WorkShopTable = @"WorkShop";
        private const string m_WorkShopTblWorkShopGroupId = @"WorkShopGroupId";
        private const string m_WorkShopTblWorkShopName = @"WorkShopName";
        
        #endregion

        #region Machines
        /// <summary>
        /// One row per machine that passed the filter and has data; MachineGroupId holds the
        /// machine's MachineCode.
        /// </summary>
        private const string m_MachinesTable = @"Machines";
        private const string m_MachinesTblMachineGroupId = @"MachineGroupId";
        private const string m_MachinesTblWorkShopGroupId = @"WorkShopGroupId";
        private const string m_MachinesTblMachineCaption = @"MachineCaption";
        private const string m_MachinesTblSchemaIcon = @"SchemaIcon";
        private const string m_MachinesTblIncludeScheme = @"IncludeScheme";

        #endregion

        #region RotationParams

        /// <summary>
        /// Each Rotations row holds up to three rotation readings for one machine, plus a leading
        /// caption column that is filled only on the machine's first row.
        /// </summary>
        private const string m_RotationTable = @"Rotations";
        private const string m_RotationTblPointCode = @"RotationPointCode";
        private const string m_RotationTblMachineGroupId = @"MachineGroupId";
        private const string m_RotationTblWorkShopGroupId = @"WorkShopGroupId";
        private const string m_RotationTblPointCaption0 = @"PointCaption0";
        private const string m_RotationTblPointCaption1 = @"PointCaption1";
        private const string m_RotationTblPointCaption2 = @"PointCaption2";
        private const string m_RotationTblPointCaption3 = @"PointCaption3";

        #endregion

        #region VibroPoints
        /// <summary>
        /// One row per measuring point, numbered by a per-machine counter rather than by any code
        /// taken from the data.
        /// </summary>
        private const string m_PointsTable = @"Points";
        private const string m_PointsTblPointCode = @"PointCode";
        private const string m_PointsTblPointName = @"PointName";

        /// <summary>
        /// The parent keys are repeated in every child table so rows can be matched to their
        /// machine and workshop by value.
        /// </summary>
        private const string m_PointsTblMachineGroupId = @"MachineGroupId";
        private const string m_PointsTblWorkShopGroupId = @"WorkShopGroupId";
        #endregion

        #region Vibro params
        /// <summary>
        /// ParameterCode is a sequence number that restarts at 1 for each point; level and change
        /// columns hold display strings, not numbers.
        /// </summary>
        private const string m_ParametersTable = @"Parameters";
        private const string m_ParametersTblParameterCode = @"ParameterCode";
        private const string m_ParametersTblParameterName = @"ParameterName";
        private const string m_ParametersTblValue = @"ParameterValue";
        private const string m_ParametersTblUnitName = @"ParameterUnitName";
        private const string m_ParametersTblAssetCode = @"ParameterAssetCode";
        private const string m_ParametersTblAlarmWarnLevel = @"ParameterAlarmWarnLevel";
        private const string m_ParametersTblResidualRes = @"ParameterResidualRes";
        private const string m_ParametersTblWarnLevel = @"ParameterWarnLevel";
        private const string m_ParametersTblAlarmLevel = @"ParameterAlarmLevel";
        private const string m_ParametersTblAbsChg = @"ParameterAbsChg";
        private const string m_ParametersTblRelChg = @"ParameterRelChg";

        /// <summary>
        /// PointCode here holds the same per-machine point number as the Points table, but this
        /// column is declared as String while the Points column is Int32.
        /// </summary>
        private const string m_ParametersTblPointCode = @"PointCode";
        private const string m_ParametersTblMachineGroupId = @"MachineGroupId";
        private const string m_ParametersTblWorkShopGroupId = @"WorkShopGroupId";
        #endregion

        #region RegimeParams
        /// <summary>
        /// Regime parameters belong to the machine directly, so this table has no point column.
        /// </summary>
        private const string m_RegimeParamsTable = @"RegimeParams";
        private const string m_RegParamsTblParameterCode = @"RegParameterCode";
        private const string m_RegParamsTblParameterName = @"RegParameterName";
        private const string m_RegParamsTblValue = @"RegParameterValue";
        private const string m_RegParamsTblUnitName = @"RegParameterUnitName";
        private const string m_RegParamsTblAssetCode = @"RegParameterAssetCode";
        private const string m_RegParamsTblAlarmWarnLevel = @"RegParameterAlarmWarnLevel";
        private const string m_RegParamsTblResidualRes = @"RegParameterResidualRes";
        private const string m_RegParamsTblWarnLevel = @"RegParameterWarnLevel";
        private const string m_RegParamsTblAlarmLevel = @"RegParameterAlarmLevel";
        private const string m_RegParamsTblAbsChg = @"RegParameterAbsChg";
        private const string m_RegParamsTblRelChg = @"RegParameterRelChg";

        private const string m_RegParamsTblMachineGroupId = @"MachineGroupId";
        private const string m_RegParamsTblWorkShopGroupId = @"WorkShopGroupId";
        #endregion

        #region MonFormulas
        /// <summary>
        /// Monitoring formulas use the same layout as regime parameters, under Mon-prefixed column
        /// names.
        /// </summary>
        private const string m_MonFormulasTable = @"MonFormulas";
        private const string m_MonParamsTblParameterCode = @"MonParameterCode";
        private const string m_MonParamsTblParameterName = @"MonParameterName";
        private const string m_MonParamsTblValue = @"MonParameterValue";
        private const string m_MonParamsTblUnitName = @"MonParameterUnitName";
        private const string m_MonParamsTblAssetCode = @"MonParameterAssetCode";
        private const string m_MonParamsTblAlarmWarnLevel = @"MonParameterAlarmWarnLevel";
        private const string m_MonParamsTblResidualRes = @"MonParameterResidualRes";
        private const string m_MonParamsTblWarnLevel = @"MonParameterWarnLevel";
        private const string m_MonParamsTblAlarmLevel = @"MonParameterAlarmLevel";
        private const string m_MonParamsTblAbsChg = @"MonParameterAbsChg";
        private const string m_MonParamsTblRelChg = @"MonParameterRelChg";

        private const string m_MonParamsTblMachineGroupId = @"MachineGroupId";
        private const string m_MonParamsTblWorkShopGroupId = @"WorkShopGroupId";

        #endregion
        #endregion

        /// <summary>
        /// True only when at least one workshop row was added, which also requires at least one
        /// machine row; it tells an empty result apart from a filled one.
        /// </summary>
        private readonly bool m_dataIsFilled;
        public bool DataIsFilled
        {
            get { return m_dataIsFilled; }
        }

        /// <summary>
        /// The data object and reference table are used only while the constructor runs and are set
        /// to null at its end.
        /// </summary>
        private readonly InspRepDataDO m_inspRepDataDO;
        private readonly RefTable m_RefTable;
        /// <summary>
        /// Kept after construction; read by the header fill for interval and region texts and by
        /// the machine fill for the increment text.
        /// </summary>
        private readonly InspRep_FilterDO m_filter;
        /// <summary>
        /// Optional machine filter: when null every machine is considered, otherwise only machines
        /// whose MachineID is in this list.
        /// </summary>
        private readonly List<Guid> m_machGuids;

        #region Constructors

        /// <summary>
        /// Builds the schema only, with no rows; DataIsFilled stays false.
        /// </summary>
        public InspReportDataSource()
        {
            CreateStructure();
        }

        /// <summary>
        /// Builds the schema and fills every table in one pass; the argument objects are walked
        /// here and not read again later.
        /// </summary>
        public InspReportDataSource(InspRepDataDO inspRepDataDO, RefTable refTable, List<Guid> machGuids,
            InspRep_FilterDO filter)
        {
            m_inspRepDataDO = inspRepDataDO;
            m_RefTable = refTable;
            m_machGuids = machGuids;
            m_filter = filter;
            // Must run before the fill methods, which look tables up by name; the collection
            // indexer returns null for a missing table, and the first column access would then
            // throw.
            CreateStructure();

            FillHeaderTable();
            // Filling workshops also fills machines and every lower table, so this single call
            // populates everything except the header.
            m_dataIsFilled = FillWorkShopData();

            // After these references are cleared, GetUnitType and the fill methods would hit a
            // null reference, so none of them may be called once construction is over.
            m_inspRepDataDO = null;
            m_RefTable = null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Sets the localized texts used for page numbering; it is independent of the table data
        /// and must be called on each ReportDocument that uses this source.
        /// </summary>
        public void FillReportParameters(ReportDocument report)
        {
            report.SetParameterValue(m_ParamPageTxt, ResourceLoaderStr.GetString("IDS_INSPREPORT_PAGE"));
            report.SetParameterValue(m_ParamFromTxt, ResourceLoaderStr.GetString("IDS_INSPREPORT_OF"));
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Creates all eight tables with typed columns; column order here is the order the tables
        /// expose to the report.
        /// </summary>
        private void CreateStructure()
        {
            DataSetName = @"InspReportDataSource";

            // Adding a table whose name already exists throws, so a second call on an already
            // built DataSet returns without changing the schema.
            if (Tables.Count > 0)
                return;

            #region Common table structure
            // Every header column is a string except FooterIcon, which holds encoded image bytes.
            DataTable headerTable = Tables.Add(m_HeaderTable);

            headerTable.Columns.Add(m_HeadTblOrganization, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblReportDate, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblInspReport, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblCreatedFromData, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblPointsConfig, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblInfoAccepted, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblSignatureField, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblSignature, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblFIO, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblPointsHeadCaption, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblRegParamsHeadCaption, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblMonFormulasHeadCaption, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblPointCode, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblParameter, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblRegParam, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblMonFormula, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblValue, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblUnit, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblAlarmLevel, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblResidualRes, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblAlarmLevels, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblWarning, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblFailure, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblAbsChg, System.Type.GetType("System.String"));
            headerTable.Columns.Add(m_HeadTblRelChg, System.Type.GetType("System.String"));
            // Receives the byte array produced by LoadPicture.
            headerTable.Columns.Add(m_HeadTblFooterIcon, System.Type.GetType("System.Byte[]"));
            headerTable.Columns.Add(m_HeadTblFooterCapt, System.Type.GetType("System.String"));

            #endregion

            #region Designs
            // WorkShop table:
            DataTable workShopTable = Tables.Add(m_WorkShopTable);
            // Int32 key that every child table repeats; its values come from the machines'
            // ShopCode.
            workShopTable.Columns.Add(m_WorkShopTblWorkShopGroupId, System.Type.GetType("System.Int32"));
            workShopTable.Columns.Add(m_WorkShopTblWorkShopName, System.Type.GetType("System.String"));

            // Machines table:
            DataTable machinesTable = Tables.Add(m_MachinesTable);
            machinesTable.Columns.Add(m_MachinesTblMachineGroupId, System.Type.GetType("System.Int32"));
            machinesTable.Columns.Add(m_MachinesTblWorkShopGroupId, System.Type.GetType("System.Int32"));
            machinesTable.Columns.Add(m_MachinesTblMachineCaption, System.Type.GetType("System.String"));
            // SchemaIcon receives BMP bytes of the padded machine picture, and IncludeScheme is
            // true only when a picture was stored.
            machinesTable.Columns.Add(m_MachinesTblSchemaIcon, System.Type.GetType("System.Byte[]"));
            machinesTable.Columns.Add(m_MachinesTblIncludeScheme, System.Type.GetType("System.Boolean"));

            // Rotation params table:
            DataTable rotationTable = Tables.Add(m_RotationTable);
            // Holds the PointCode of the first rotation in each group of three.
            rotationTable.Columns.Add(m_RotationTblPointCode, System.Type.GetType("System.String"));
            rotationTable.Columns.Add(m_RotationTblMachineGroupId, System.Type.GetType("System.Int32"));
            rotationTable.Columns.Add(m_RotationTblWorkShopGroupId, System.Type.GetType("System.Int32"));
            rotationTable.Columns.Add(m_RotationTblPointCaption0, System.Type.GetType("System.String"));
            rotationTable.Columns.Add(m_RotationTblPointCaption1, System.Type.GetType("System.String"));
            rotationTable.Columns.Add(m_RotationTblPointCaption2, System.Type.GetType("System.String"));
            rotationTable.Columns.Add(m_RotationTblPointCaption3, System.Type.GetType("System.String"));

            // VibroPoints table:
            DataTable pointsTable = Tables.Add(m_PointsTable);
            // Int32 sequence number assigned in FillVibroPointsData, starting at 1 for each
            // machine.
            pointsTable.Columns.Add(m_PointsTblPointCode, System.Type.GetType("System.Int32"));
            pointsTable.Columns.Add(m_PointsTblMachineGroupId, System.Type.GetType("System.Int32"));
            pointsTable.Columns.Add(m_PointsTblWorkShopGroupId, System.Type.GetType("System.Int32"));
            pointsTable.Columns.Add(m_PointsTblPointName, System.Type.GetType("System.String"));

            // VibroParams table:
            DataTable parametersTable = Tables.Add(m_ParametersTable);
            parametersTable.Columns.Add(m_ParametersTblParameterCode, System.Type.GetType("System.Int32"));
            parametersTable.Columns.Add(m_ParametersTblParameterName, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblValue, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblUnitName, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblAssetCode, System.Type.GetType("System.Int32"));
            parametersTable.Columns.Add(m_ParametersTblAlarmWarnLevel, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblResidualRes, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblWarnLevel, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblAlarmLevel, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblAbsChg, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblRelChg, System.Type.GetType("System.String"));

            // Same per-machine point number as Points.PointCode, stored in a String column.
            parametersTable.Columns.Add(m_ParametersTblPointCode, System.Type.GetType("System.String"));
            parametersTable.Columns.Add(m_ParametersTblMachineGroupId, System.Type.GetType("System.Int32"));
            parametersTable.Columns.Add(m_ParametersTblWorkShopGroupId, System.Type.GetType("System.Int32"));

            // RegimeParams table:
            DataTable regParamsTable = Tables.Add(m_RegimeParamsTable);
            regParamsTable.Columns.Add(m_RegParamsTblParameterCode, System.Type.GetType("System.Int32"));
            regParamsTable.Columns.Add(m_RegParamsTblParameterName, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblValue, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblUnitName, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblAssetCode, System.Type.GetType("System.Int32"));
            regParamsTable.Columns.Add(m_RegParamsTblAlarmWarnLevel, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblResidualRes, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblWarnLevel, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblAlarmLevel, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblAbsChg, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblRelChg, System.Type.GetType("System.String"));
            regParamsTable.Columns.Add(m_RegParamsTblMachineGroupId, System.Type.GetType("System.Int32"));
            regParamsTable.Columns.Add(m_RegParamsTblWorkShopGroupId, System.Type.GetType("System.Int32"));

            // MonFormulasParams table:
            DataTable monFormulasTable = Tables.Add(m_MonFormulasTable);
            monFormulasTable.Columns.Add(m_MonParamsTblParameterCode, System.Type.GetType("System.Int32"));
            monFormulasTable.Columns.Add(m_MonParamsTblParameterName, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblValue, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblUnitName, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblAssetCode, System.Type.GetType("System.Int32"));
            monFormulasTable.Columns.Add(m_MonParamsTblAlarmWarnLevel, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblResidualRes, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblWarnLevel, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblAlarmLevel, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblAbsChg, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblRelChg, System.Type.GetType("System.String"));
            monFormulasTable.Columns.Add(m_MonParamsTblMachineGroupId, System.Type.GetType("System.Int32"));
            monFormulasTable.Columns.Add(m_MonParamsTblWorkShopGroupId, System.Type.GetType("System.Int32"));
            
            #endregion

        }

        /// <summary>
        /// Turns a named bitmap resource into a byte array so it can be stored in a DataTable
        /// column; the image is re-encoded in its own original format.
        /// </summary>
        private static byte[] LoadPicture(string ids)
        {
            byte[] bytData;

            using (StringDrawing.Image image = ResourceLoaderGra.GetBitmap(ids))
            using (MemoryStream ms = new MemoryStream())
            {
                // Save leaves the stream position at its end, so it is reset to 0 first; otherwise
                // ReadBytes would return an empty array.
                image.Save(ms, image.RawFormat);
                ms.Position = 0;
                BinaryReader br = new BinaryReader(ms);
                // Reads the whole stream; the cast to int assumes the encoded image is smaller
                // than 2 GB.
                bytData = br.ReadBytes((int)br.BaseStream.Length);
                
            }

            return bytData;
        }

        /// <summary>
        /// Writes the single Header row: organization, creation stamp, data-source description,
        /// point filter text, column captions and footer.
        /// </summary>
        private void FillHeaderTable()
        {
            DataTable headerTable = Tables[m_HeaderTable];
            DataRow headerRow = headerTable.NewRow();
            headerRow[m_HeadTblOrganization] = m_inspRepDataDO.OrganizationName;

            // Read once so the printed date and time come from the same instant; this is local
            // machine time.
            DateTime timeOfCreation = DateTime.Now;
            headerRow[m_HeadTblReportDate] = string.Format(ResourceLoaderStr.GetString("IDS_INSPREPORT_REPORTPREPARED"),
                                                           timeOfCreation.ToShortDateString(), timeOfCreation.ToLongTimeString());
            headerRow[m_HeadTblInspReport] = ResourceLoaderStr.GetString("IDS_INSPREPORT_INSPREPORT");

            // Three cases: last inspection, last machine data, or an explicit interval; any other
            // TimeInterval value falls to the interval text.
            if (m_filter.TimeInterval == InspRepTimeIntervalFilter.LastInspection)
            {
                headerRow[m_HeadTblCreatedFromData] = ResourceLoaderStr.GetString("IDS_INSPREPORT_CREATEDFROMDATALASTINSP");
            }
            else
                if (m_filter.TimeInterval == InspRepTimeIntervalFilter.LastMachineData)
                {
                    headerRow[m_HeadTblCreatedFromData] = ResourceLoaderStr.GetString("IDS_INSPREPORT_CREATEDFROMLASTMACHDATA");
                }
                else
                {
                    // An extended filter supplies calculated interval bounds; a plain filter falls
                    // back to its own TimeFrom and TimeTo.
                    InspRep_FilterDO_Extended filterEx = m_filter as InspRep_FilterDO_Extended;
                    headerRow[m_HeadTblCreatedFromData] = string.Format(
                        ResourceLoaderStr.GetString("IDS_INSPREPORT_DATAININTERVAL"),
                        CommonRoutines.DateTimeToString(filterEx != null ? filterEx.CalculatedTimeFrom : m_filter.TimeFrom),
                        CommonRoutines.DateTimeToString(filterEx != null ? filterEx.CalculatedTimeTo : m_filter.TimeTo));
                }

            // Only these two filter values set a text; any other value leaves PointsConfig as
            // DBNull in the row.
            if (m_filter.RegionsFilter == InspRepRegionsFilter.NoFiltration)
            {
                headerRow[m_HeadTblPointsConfig] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ALLPOINTS");
            }
            else
                if (m_filter.RegionsFilter == InspRepRegionsFilter.BreachedPointsOnly)
                {
                    headerRow[m_HeadTblPointsConfig] = ResourceLoaderStr.GetString("IDS_INSPREPORT_POINTSALARMWARNING");
                }

            headerRow[m_HeadTblInfoAccepted] = ResourceLoaderStr.GetString("IDS_INSPREPORT_INFOACCEPTED");
            headerRow[m_HeadTblSignatureField] = ResourceLoaderStr.GetString("IDS_INSPREPORT_SIGNATUREFIELD");
            headerRow[m_HeadTblSignature] = ResourceLoaderStr.GetString("IDS_INSPREPORT_SIGNATURE");
            headerRow[m_HeadTblFIO] = ResourceLoaderStr.GetString("IDS_INSPREPORT_FIO");
            headerRow[m_HeadTblPointsHeadCaption] = ResourceLoaderStr.GetString("IDS_INSPREPORT_VIBROREPORTNAME");
            headerRow[m_HeadTblRegParamsHeadCaption] = ResourceLoaderStr.GetString("IDS_INSPREPORT_TRREPORTNAME_R");
            headerRow[m_HeadTblMonFormulasHeadCaption] = ResourceLoaderStr.GetString("IDS_INSPREPORT_MONFORMULASREPORTNAME");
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

            // The footer image comes from the bitmap resource named Logo.
            headerRow[m_HeadTblFooterIcon] = LoadPicture("Logo");
            // The two localized texts are joined by a newline so the caption prints on two lines.
            headerRow[m_HeadTblFooterCapt] = string.Format("{0}\n{1}", ResourceLoaderStr.GetString("IDS_INSPREPORT_SOFTWARE"),
                ResourceLoaderStr.GetString("IDS_INSPREPORT_ZENLEDOR")
               );
            
            // The row is added only after every column has been set; the header table never holds
            // more than this one row.
            headerTable.Rows.Add(headerRow);
        }

        /// <summary>
        /// Walks the workshop lists, fills their machines and adds a workshop row when machines
        /// were added; returns true if any workshop row was added.
        /// </summary>
        private bool FillWorkShopData()
        {
            DataRow prevDataRow = null;
            bool isWorkShopTableNotEmpty = false;

            DataTable workShopTable = Tables[m_WorkShopTable];

            // Each entry of InspRepMachines is a list of machines; the first machine of a list
            // supplies the naming and ShopCode used for the whole list.
            for (int i = 0, count = m_inspRepDataDO.InspRepMachines.Count; i < count; i++)
            {
                DataRow workShopRow = workShopTable.NewRow();
                List<InspRepMachineDO> lstWorkShopMachines = m_inspRepDataDO.InspRepMachines[i];

                // Empty lists add nothing; the row created above is never added for them.
                if (lstWorkShopMachines.Count > 0)
                {
                    InspRepMachineDO workShopMachine = lstWorkShopMachines[0];
                    // Builds a path-like name: plant, each division and the shop, joined by
                    // backslashes, for example plant, two divisions and a shop give four segments
                    // separated by three backslashes.
                    string workShopName = workShopMachine.PlantName + @"\";

                    foreach (string divisionGroup in workShopMachine.DivisionNames)
                    {
                        workShopName += divisionGroup;
                        workShopName += @"\";
                    }

                    workShopName += workShopMachine.ShopName;

                    // Machines are filled first, so their rows and all their child rows exist even
                    // when the workshop row below is then skipped.
                    if (FillMachinesData(lstWorkShopMachines, workShopMachine.ShopCode))
                        if (prevDataRow == null || ((int)prevDataRow[m_WorkShopTblWorkShopGroupId] != workShopMachine.ShopCode &&
                            (string)prevDataRow[m_WorkShopTblWorkShopName] != workShopName))
                        {
                            workShopRow[m_WorkShopTblWorkShopGroupId] = workShopMachine.ShopCode;
                            workShopRow[m_WorkShopTblWorkShopName] = workShopName;

                            workShopTable.Rows.Add(workShopRow);

                            prevDataRow = workShopRow;
                            isWorkShopTableNotEmpty = true;
                        }
                }
            }
            return isWorkShopTableNotEmpty;
        }

        /// <summary>
        /// Adds a Machines row for each machine that passes the filter and has any measured value,
        /// then fills its rotations, points, regime parameters and formulas; returns true if any
        /// machine row was added.
        /// </summary>
        private bool FillMachinesData(IEnumerable<InspRepMachineDO> lstWorkShopMachines, int workShopGroupId)
        {
            bool isMachTableNotEmpty = false;
            DataTable machinesTable = Tables[m_MachinesTable];

            foreach (InspRepMachineDO machinesData in lstWorkShopMachines)
            {
                // A null filter list lets every machine through.
                if (m_machGuids != null && !m_machGuids.Contains(machinesData.MachineID))
                    continue;

                // A machine is kept only if some vibration parameter, regime parameter or
                // monitoring formula has data; rotation values are not checked.
                bool isThereData = false;

                foreach (InspRepPointDO pd in machinesData.InspRepPoints)
                {
                    // The break leaves only the parameter loop of the current point; the point
                    // loop goes on, but the flag stays true.
                    foreach (InspRepParameterDO paramData in pd.InspRepParameters)
                        if (paramData.IsHaveData)
                        {
                            isThereData = true;
                            break;
                        }
                }

                foreach (InspRepParameterDO paramData in
                    machinesData.InspRepRegimeParameters)
                    if (paramData.IsHaveData)
                    {
                        isThereData = true;
                        break;
                    }

                foreach (InspRepParameterDO paramData in
                    machinesData.InspRepMonitoringFormulas)
                    if (paramData.IsHaveData)
                    {
                        isThereData = true;
                        break;
                    }

                if (!isThereData)
                    continue;

                DataRow machineRow = machinesTable.NewRow();

                // MachineCode is the key that every child row of this machine repeats as
                // MachineGroupId.
                machineRow[m_MachinesTblMachineGroupId] = machinesData.MachineCode;
                machineRow[m_MachinesTblWorkShopGroupId] = workShopGroupId;

                // The machine name and the inspection dates are wrapped in bold tags inside the
                // caption text.
                string machineCaption = "<B>" + machinesData.MachineName + "</B>";
                machineCaption += ResourceLoaderStr.GetString("IDS_INSPREPORT_TABLECONSISTDATAFORDATE");
                // When InspFrom is null the opening bold tag and start date are left out, but the
                // closing tag below is still appended.
                if (machinesData.InspFrom != null)
                    machineCaption += "<B>" + CommonRoutines.DateTimeToString(machinesData.InspFrom.Value);
                if (machinesData.InspTo != null)
                {
                    machineCaption += " - ";
                    machineCaption += CommonRoutines.DateTimeToString(machinesData.InspTo.Value);
                }
                machineCaption += "</B> ";
                // The whole built caption becomes argument {0} of the localized machine-name
                // format.
                machineRow[m_MachinesTblMachineCaption] = string.Format(ResourceLoaderStr.GetString("IDS_INSPREPORT_AGREGATENAME"), machineCaption);

                string incrementPrefix = "";

                // The localized increment word is added only when a type is chosen and the filter
                // date is set; the switch below still appends its text when the date is unset.
                if (m_filter.IncrementType != InspRepIncrementType.None && m_filter.IncrementDate != DateTime.MinValue)
                    incrementPrefix = " " + ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENT") + " ";


                switch (m_filter.IncrementType)
                {
                    // Date mode shows the filter's date; Base mode shows the machine's own
                    // IncrementDate; Prev mode shows only a label; None appends nothing.
                    case InspRepIncrementType.Date:
                        incrementPrefix += ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTDATE2").ToLower() +
                                          " <B>" + CommonRoutines.DateTimeToString(m_filter.IncrementDate) + "</B>";
                        break;
                    case InspRepIncrementType.Base:
                        incrementPrefix += ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTBASE").ToLower() +
                                        " <B>" + CommonRoutines.DateTimeToString(machinesData.IncrementDate) + "</B>";
                        break;
                    case InspRepIncrementType.Prev:
                        incrementPrefix += ResourceLoaderStr.GetString("IDS_PARAMREPORT_INCREMENTPREV").ToLower();
                        break;
                }

                DataRow row = machineRow;
                // The indexer returns object, so += concatenates the stored caption string with
                // the prefix and writes the result back as a string.
                row[m_MachinesTblMachineCaption] += incrementPrefix;

                // A machine picture is padded onto a wider canvas and stored as BMP; without a
                // picture IncludeScheme is false and SchemaIcon stays DBNull.
                if (machinesData.Picture != null && machinesData.Picture.Length > 0)
                {

                    using (MemoryStream ms = new MemoryStream(machinesData.Picture))
                    using (StringDrawing.Image image = StringDrawing.Image.FromStream(ms))
                    {
                        int w, h;

                        // The canvas keeps a width to height ratio of 10.65. A 200 by 100 image
                        // gets a 1065 by 100 canvas, while a 2200 by 100 image gets 2200 by 206;
                        // either way the canvas is at least as wide and tall as the image in
                        // pixels.
                        if (image.Width / (float)image.Height > 10.65f)
                        {
                            w = image.Width;
                            h = (int)(image.Width / 10.65f);
                        }
                        else
                        {
                            w = (int)(image.Height * 10.65f);
                            h = image.Height;
                        }

                        StringDrawing.Size size = new StringDrawing.Size(w, h);
                        using (var img = new StringDrawing.Bitmap(size.Width, size.Height))
                        {
                            using (StringDrawing.Graphics gr = StringDrawing.Graphics.FromImage(img))
                            {
                                // The canvas is cleared to white and the picture is drawn at the
                                // top-left corner, so the padding lies to the right or below.
                                gr.Clear(StringDrawing.Color.White);
                                gr.DrawImage(image, new StringDrawing.Point(0, 0));
                            }

                            using (MemoryStream mr = new MemoryStream())
                            {
                                // Stored as BMP regardless of the picture's original format.
                                img.Save(mr, ImageFormat.Bmp);
                                byte[] imgArr = mr.ToArray();
                    
                                machineRow[m_MachinesTblSchemaIcon] = imgArr;
                                machineRow[m_MachinesTblIncludeScheme] = true;
                            }
                        }
                    }
                }
                else
                {
                    machineRow[m_MachinesTblIncludeScheme] = false;
                }

                // The machine row is added before its children, and the flag reports to the
                // workshop fill that at least one machine was added.
                machinesTable.Rows.Add(machineRow);
                isMachTableNotEmpty = true;

                // Every child fill receives the same workshop id and machine code so its rows can
                // be matched back to this machine.
                FillRotationsData(machinesData.InspRepRotations, workShopGroupId, machinesData.MachineCode);
                FillVibroPointsData(machinesData.InspRepPoints, workShopGroupId, machinesData.MachineCode);
                FillRegimeParameters(machinesData.InspRepRegimeParameters, workShopGroupId, machinesData.MachineCode);
                FillFormulasData(machinesData.InspRepMonitoringFormulas, workShopGroupId, machinesData.MachineCode);
            }
            return isMachTableNotEmpty;
        }

        /// <summary>
        /// Packs the machine's rotations three per row: with 7 rotations, 7 / 3 = 2 plus 1 for the
        /// remainder gives 3 rows holding indices 0-2, 3-5 and 6; with none, no row is added.
        /// </summary>
        private void FillRotationsData(IList<InspRepRotationDO> lstMachineRotations, int workShopGroupId, int machineGroupId)
        {
            DataTable rotationTable = Tables[m_RotationTable];

            int count = lstMachineRotations.Count;
            int sub = count % 3 == 0 ? 0 : 1;
            int countOfColumns = count / 3;
            countOfColumns += sub;

            for (int columnIdx = 0; columnIdx < countOfColumns; columnIdx++)
            {
                DataRow rotationRow = rotationTable.NewRow();

                int subIndex = columnIdx * 3;
                // Only the first row carries the section title; later rows get a single space in
                // that column.
                string point0Caption = (subIndex == 0 ? ResourceLoaderStr.GetString("IDS_INSPREPORT_TRREPORTNAME_T") : " ");

                string point1Caption = GetRotationCaption(lstMachineRotations, subIndex);
                subIndex = columnIdx * 3 + 1;
                string point2Caption = GetRotationCaption(lstMachineRotations, subIndex);
                subIndex = columnIdx * 3 + 2;
                string point3Caption = GetRotationCaption(lstMachineRotations, subIndex);

                // A caption is empty only when its index is beyond the list, so any row whose
                // first index exists is added.
                if (point1Caption != "" || point2Caption != "" || point3Caption != "")
                {
                    // The first rotation of the group supplies the row's PointCode.
                    rotationRow[m_RotationTblPointCode] = lstMachineRotations[columnIdx * 3].PointCode;
                    rotationRow[m_RotationTblMachineGroupId] = machineGroupId;
                    rotationRow[m_RotationTblWorkShopGroupId] = workShopGroupId;
                    rotationRow[m_RotationTblPointCaption0] = point0Caption;
                    rotationRow[m_RotationTblPointCaption1] = point1Caption;
                    rotationRow[m_RotationTblPointCaption2] = point2Caption;
                    rotationRow[m_RotationTblPointCaption3] = point3Caption;

                    rotationTable.Rows.Add(rotationRow);
                }
            }

        }

        /// <summary>
        /// Formats one rotation as name, value and unit in brackets, or returns an empty string
        /// when the index is past the end of the list.
        /// </summary>
        private string GetRotationCaption(IList<InspRepRotationDO> lstMachineRotations, int subIdx)
        {
            if (subIdx >= lstMachineRotations.Count)
                return ("");

            // Unit id 201 is shown with three decimals and every other unit rounded to whole
            // numbers; both formats add group separators according to the current culture.
            string format = lstMachineRotations[subIdx].UnitId == 201 ? "N3" : "N0";

            // A rotation without data shows a question mark in place of the value, but its name
            // and unit are still printed.
            string caption = string.Format("{0}: {1} [{2}]", lstMachineRotations[subIdx].PointName,
                                           lstMachineRotations[subIdx].IsHaveData
                                               ? lstMachineRotations[subIdx].Value.ToString(format)
                                               : " ? ",
                                           GetUnitType((UnitTypes)lstMachineRotations[subIdx].UnitId));

            return caption;
        }

        /// <summary>
        /// Adds one Points row per point and then that point's parameters, numbering points 1, 2, 3
        /// within the machine.
        /// </summary>
        private void FillVibroPointsData(IEnumerable<InspRepPointDO> lstMachinePoints, int workShopGroupId, int machineGroupId)
        {
            DataTable pointsTable = Tables[m_PointsTable];
            // The counter restarts for each machine, so point numbers are unique only together
            // with the machine and workshop keys.
            int pointCode = 1;

            foreach (InspRepPointDO pointData in lstMachinePoints)
            {
                DataRow pointRow = pointsTable.NewRow();

                pointRow[m_PointsTblPointCode] = pointCode;
                pointRow[m_PointsTblPointName] = pointData.PointName;

                pointRow[m_PointsTblMachineGroupId] = machineGroupId;
                pointRow[m_PointsTblWorkShopGroupId] = workShopGroupId;

                pointsTable.Rows.Add(pointRow);

                // The post-increment passes the number just written to this point's row, then
                // advances the counter for the next point.
                FillParametersData(pointData.InspRepParameters, workShopGroupId, machineGroupId, pointCode++);
            }
        }

        /// <summary>
        /// Adds one Parameters row per vibration parameter of a point, with formatted value, unit,
        /// status text, prognosis and limit strings.
        /// </summary>
        private void FillParametersData(IEnumerable<InspRepParameterDO> lstPointParameters,
            int workShopGroupId, int machineGroupId, int pointCode)
        {
            DataTable parametersTable = Tables[m_ParametersTable];
            // Parameter numbering restarts at 1 for each point.
            int parameterCode = 1;

            foreach (InspRepParameterDO paramData in lstPointParameters)
            {
                DataRow paramRow = parametersTable.NewRow();
                paramRow[m_ParametersTblParameterCode] = parameterCode++;
                paramRow[m_ParametersTblParameterName] = paramData.ParamName;
                
                if (paramData.IsHaveData)
                {
                    if (paramData.IncrementExists)
                    {
                        // Value 4.5 with increment 0.25 gives 4.500 followed by (+0.250); a
                        // negative increment gets its minus sign from the number format and zero
                        // gets no sign; the separator here is two spaces.
                        paramRow[m_ParametersTblValue] = string.Format("{0:N3}  ({1}{2:N3})",
                                                                       paramData.Value, paramData.Increment > 0 ? "+" : "",
                                                                       paramData.Increment);
                    }
                    else
                    {
                        paramRow[m_ParametersTblValue] = string.Format("{0:N3}", paramData.Value);
                    }
                }
                else
                {
                    // Without data the value is a dash, but unit, status, prognosis and limit
                    // columns are still filled.
                    paramRow[m_ParametersTblValue] = "-";
                }
                
                // Looks the unit up in the reference table, which is only available during
                // construction.
                paramRow[m_ParametersTblUnitName] = GetUnitType((UnitTypes)paramData.UnitId);

                // The raw status code is stored as a number next to its localized text below.
                paramRow[m_ParametersTblAssetCode] = paramData.AssetCode;

                // Warn, Alarm, AbsChng and RelChng each get their own text; every other code is
                // shown with the localized none text.
                if (paramData.AssetCode == InspRepAssertCode.Warn)
                {
                    paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_WARN");
                }
                else
                    if (paramData.AssetCode == InspRepAssertCode.Alarm)
                    {
                        paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ALARM");
                    }
                    else
                        if (paramData.AssetCode == InspRepAssertCode.AbsChng)
                        {
                            paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ABSCHG");
                        }
                        else
                            if (paramData.AssetCode == InspRepAssertCode.RelChng)
                            {
                                paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_RELCHG");
                            }
                            else
                            {
                                paramRow[m_ParametersTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_NONE");
                            }
                
                // Residual resource text from GetPrognosis: a dash, a number, a range, a lower
                // bound, Err or a question mark.
                paramRow[m_ParametersTblResidualRes] = GetPrognosis(paramData);
                // A missing limit or change value is shown as a dash.
                paramRow[m_ParametersTblWarnLevel] = paramData.WarnLevel ?? "-";
                paramRow[m_ParametersTblAlarmLevel] = paramData.AlarmLevel ?? "-";
                paramRow[m_ParametersTblAbsChg] = paramData.AbsChng ?? "-";
                paramRow[m_ParametersTblRelChg] = paramData.RelChng ?? "-";

                // Links this parameter to its point by the per-machine point number and to its
                // machine and workshop.
                paramRow[m_ParametersTblPointCode] = pointCode;
                paramRow[m_ParametersTblMachineGroupId] = machineGroupId;
                paramRow[m_ParametersTblWorkShopGroupId] = workShopGroupId;

                parametersTable.Rows.Add(paramRow);
            }
        }

        /// <summary>
        /// Same row layout and formatting as FillParametersData, without a point column, and with
        /// three spaces before the bracketed increment.
        /// </summary>
        private void FillRegimeParameters(IEnumerable<InspRepParameterDO> lstRegParams, int workShopGroupId,
            int machineGroupId)
        {
            DataTable regParamsTable = Tables[m_RegimeParamsTable];
            // Numbering restarts at 1 for each machine.
            int parameterCode = 1;

            foreach (InspRepParameterDO paramData in lstRegParams)
            {
                DataRow paramRow = regParamsTable.NewRow();
                paramRow[m_RegParamsTblParameterCode] = parameterCode++;
                paramRow[m_RegParamsTblParameterName] = paramData.ParamName;
                
                if (paramData.IsHaveData)
                {
                    if (paramData.IncrementExists)
                    {
                        // Value 4.5 with increment -0.25 gives 4.500, three spaces, then (-0.250).
                        paramRow[m_RegParamsTblValue] = string.Format("{0:N3}   ({1}{2:N3})",
                                                                      paramData.Value, paramData.Increment > 0 ? "+" : "",
                                                                      paramData.Increment);
                    }
                    else
                    {
                        paramRow[m_RegParamsTblValue] = string.Format("{0:N3}", paramData.Value);
                    }
                }
                else
                {
                    paramRow[m_RegParamsTblValue] = "-";
                }
                
                paramRow[m_RegParamsTblUnitName] = GetUnitType((UnitTypes)paramData.UnitId);

                paramRow[m_RegParamsTblAssetCode] = paramData.AssetCode;

                if (paramData.AssetCode == InspRepAssertCode.Warn)
                {
                    paramRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_WARN");
                }
                else
                    if (paramData.AssetCode == InspRepAssertCode.Alarm)
                    {
                        paramRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ALARM");
                    }
                    else
                        if (paramData.AssetCode == InspRepAssertCode.AbsChng)
                        {
                            paramRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ABSCHG");
                        }
                        else
                            if (paramData.AssetCode == InspRepAssertCode.RelChng)
                            {
                                paramRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_RELCHG");
                            }
                            else
                            {
                                paramRow[m_RegParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_NONE");
                            }
                
                paramRow[m_RegParamsTblResidualRes] = GetPrognosis(paramData);
                paramRow[m_RegParamsTblWarnLevel] = paramData.WarnLevel ?? "-";
                paramRow[m_RegParamsTblAlarmLevel] = paramData.AlarmLevel ?? "-";
                paramRow[m_RegParamsTblAbsChg] = paramData.AbsChng ?? "-";
                paramRow[m_RegParamsTblRelChg] = paramData.RelChng ?? "-";
                
                paramRow[m_RegParamsTblMachineGroupId] = machineGroupId;
                paramRow[m_RegParamsTblWorkShopGroupId] = workShopGroupId;

                regParamsTable.Rows.Add(paramRow);
            }
        }

        /// <summary>
        /// Fills monitoring formulas with the same logic and formatting as FillRegimeParameters,
        /// writing to the Mon-prefixed columns.
        /// </summary>
        private void FillFormulasData(IEnumerable<InspRepParameterDO> lstMonFormulas, int workShopGroupId,
            int machineGroupId)
        {
            DataTable monFormulasTable = Tables[m_MonFormulasTable];
            // Numbering restarts at 1 for each machine.
            int parameterCode = 1;

            foreach (InspRepParameterDO paramData in lstMonFormulas)
            {
                DataRow paramRow = monFormulasTable.NewRow();

                paramRow[m_MonParamsTblParameterCode] = parameterCode++;
                paramRow[m_MonParamsTblParameterName] = paramData.ParamName;
                
                if (paramData.IsHaveData)
                {
                    if (paramData.IncrementExists)
                    {
                        paramRow[m_MonParamsTblValue] = string.Format("{0:N3}   ({1}{2:N3})",
                                                                      paramData.Value, paramData.Increment > 0 ? "+" : "",
                                                                      paramData.Increment);
                    }
                    else
                    {
                        paramRow[m_MonParamsTblValue] = string.Format("{0:N3}", paramData.Value);
                    }
                }
                else
                {
                    paramRow[m_MonParamsTblValue] = "-";
                }
                
                paramRow[m_MonParamsTblUnitName] = GetUnitType((UnitTypes)paramData.UnitId);

                paramRow[m_MonParamsTblAssetCode] = paramData.AssetCode;

                if (paramData.AssetCode == InspRepAssertCode.Warn)
                {
                    paramRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_WARN");
                }
                else
                    if (paramData.AssetCode == InspRepAssertCode.Alarm)
                    {
                        paramRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ALARM");
                    }
                    else
                        if (paramData.AssetCode == InspRepAssertCode.AbsChng)
                        {
                            paramRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_ABSCHG");
                        }
                        else
                            if (paramData.AssetCode == InspRepAssertCode.RelChng)
                            {
                                paramRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_RELCHG");
                            }
                            else
                            {
                                paramRow[m_MonParamsTblAlarmWarnLevel] = ResourceLoaderStr.GetString("IDS_INSPREPORT_NONE");
                            }
                
                paramRow[m_MonParamsTblResidualRes] = GetPrognosis(paramData);
                paramRow[m_MonParamsTblWarnLevel] = paramData.WarnLevel ?? "-";
                paramRow[m_MonParamsTblAlarmLevel] = paramData.AlarmLevel ?? "-";
                paramRow[m_MonParamsTblAbsChg] = paramData.AbsChng ?? "-";
                paramRow[m_MonParamsTblRelChg] = paramData.RelChng ?? "-";

                paramRow[m_MonParamsTblMachineGroupId] = machineGroupId;
                paramRow[m_MonParamsTblWorkShopGroupId] = workShopGroupId;

                monFormulasTable.Rows.Add(paramRow);
            }
        }


        /// <summary>
        /// Turns a parameter's prognosis into short text; only the SmoothlyChanging status produces
        /// numbers.
        /// </summary>
        private static string GetPrognosis(InspRepParameterDO inspRepParameterDO)
        {
            string prognosisStr = "-";
            InspRepParamPrognosisDO prognosis = inspRepParameterDO.ParamPrognosis;
            // No prognosis object means a dash, the same as the NoPrognosis status.
            if (prognosis == null)
                return prognosisStr;

            switch (prognosis.PrognosisStatus)
            {
                case InspRepPrognosisStatus.NoPrognosis:
                    prognosisStr = "-";
                    break;
                case InspRepPrognosisStatus.SmoothlyChanging:
                    // A smoothly changing prognosis with neither near nor far data also shows a
                    // dash.
                    if (!prognosis.IsHaveNearData && !prognosis.IsHaveFarData)
                        {
                            prognosisStr = "-";
                        }
                    else
                    {
                        // When both bounds are within 1e-05 of each other, or only the far bound
                        // exists, the far value is shown with its fraction truncated toward zero.
                        if ((prognosis.IsHaveNearData && prognosis.IsHaveFarData &&
                             Math.Abs(prognosis.Near - prognosis.Far) < 1e-05f)
                            || (!prognosis.IsHaveNearData && prognosis.IsHaveFarData))
                        {
                            prognosisStr = string.Format("{0:F0}", (int)prognosis.Far);
                        }
                        else
                        if (prognosis.IsHaveNearData && prognosis.IsHaveFarData &&
                            Math.Abs(prognosis.Near - prognosis.Far) > 1e-05f)
                        {
                            // Near is truncated but Far is rounded by the F0 format after taking
                            // its absolute value: Near 12.7 and Far 30.6 give 12..31.
                            prognosisStr = string.Format("{0:F0}..{1:F0}", (int)prognosis.Near, Math.Abs(prognosis.Far));
                        }
                        else
                            if (prognosis.IsHaveNearData && !prognosis.IsHaveFarData)
                            {
                                // Only a near bound gives an open range, for example Near 12.7
                                // gives a greater-than sign followed by 12.
                                prognosisStr = string.Format("> {0:F0}", (int)prognosis.Near);
                            }
                            else
                            {
                                // Reached only when both bounds exist and their difference equals
                                // exactly 1e-05 or is NaN, since every other combination is
                                // matched above.
                                prognosisStr = "Err";
                            }

                    }
                    
                    break;
                // Any other status shows a question mark.
                default:
                    prognosisStr = "?";
                    break;
            }

            return prognosisStr;
        }

        /// <summary>
        /// Returns the unit abbreviation from the reference table; m_RefTable is null after
        /// construction, so this works only while the constructor runs.
        /// </summary>
        private string GetUnitType(UnitTypes unitType)
        {
            return m_RefTable.UnitsTables.GetUnit(unitType).UnitNameAbbrev;
        }

        #endregion
    }
}
