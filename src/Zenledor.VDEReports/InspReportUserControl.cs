/*
 * Shows inspection reports in an embedded Crystal Reports viewer and can also write the same
 * inspection data into an Excel document as fixed-height blocks of rows. The host first calls
 * InitReport to supply the create, change-parameters and Excel callbacks that the toolbar and
 * context menu invoke. It then calls LoadInspections to bind a report or LoadXlsInspections to
 * fill a sheet. Both loaders show a no-data message when nothing qualifies. UpdateControlElements
 * enables the print, save, page and zoom commands from whether m_DataSource is set and from the
 * viewer's current and last page. The nested helper classes parse point names, place parameter
 * values on rows, merge runs of repeated captions and detect an existing sheet header.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDEReports
{
	/// <summary>
	/// Summary description for InspReportUserControl.
	/// </summary>
	public class InspReportUserControl : UserControl
	{
        /// <summary>
        /// Data source bound to the report document; null means no report is shown, and
        /// UpdateControlElements uses that to disable print, save, paging and zoom.
        /// </summary>
        private InspReportDataSource        m_DataSource;
        /// <summary>
        /// Data built by the last Excel export; its DataIsFilled flag is what LoadXlsInspections
        /// returns.
        /// </summary>
        private InspReportDataXls           m_DataXls;

        /// <summary>
        /// Set once UpdateLanguageStrings has applied the localized texts, so later calls return at
        /// once.
        /// </summary>
        private bool                        m_stringsWereLoaded;

        /// <summary>
        /// Callbacks stored by InitReport and called from the toolbar handlers; clicking before
        /// InitReport has run calls a null delegate and throws NullReferenceException.
        /// </summary>
        public delegate void CreateReportDelegate();
        private CreateReportDelegate        m_createReport;
        public delegate void CreateXlsReportDelegate();
        private CreateXlsReportDelegate     m_createXlsReport;
        public delegate void ChangeParametersDelegate();
        private ChangeParametersDelegate    m_changeParameters;

        /// <summary>
        /// Shared with the parameters dialog and passed to both data sources; LoadXlsInspections
        /// overwrites its time range and filters, and that change stays on this object, so it must
        /// be set before that call.
        /// </summary>
        private InspRep_FilterDO            m_filter;
        public InspRep_FilterDO Filter
        {
            get { return m_filter; }
            set { m_filter = value; }
        }

        /// <summary>
        /// Maps each symbolic parameter name to its row offset inside an inspection block; two
        /// spellings of the same name, differing in their first letter, share one position.
        /// </summary>
        private readonly Dictionary<string, int> m_ParamPositionCollection;
        /// <summary>
        /// Symbolic names in report row order, so index j here is the row offset j used when
        /// writing names and values; its Count of 11 also sizes the per-point value array.
        /// </summary>
        private readonly List<string>            m_ParamNameCollection;

		#region Designer controls

		private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewerInsp;
		private System.ComponentModel.IContainer components;
        private ToolStrip toolStrip;
        private InspReport rptInspReportDoc;
        private ToolStripButton tbbPrint;
        private ToolStripButton tbbSaveToFile;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tbbFirstPage;
        private ToolStripButton tbbPreviousPage;
        private ToolStripButton tbbLastPage;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton tbbZoom;
        private ToolStripButton tbbNextPage;
        private SaveFileDialog sfdSaveFileDialog;
        private ContextMenuStrip cmnuZoomMenuStrip;
        private ToolStripMenuItem mnuZoom100;
        private ToolStripMenuItem mnuZoomFitWidth;
        private ToolStripMenuItem mnuFitPage;
        private ToolStripButton tbbCreate;
        private ToolStripButton tbbParameters;
        private ToolStripSeparator toolStripSeparator3;

        private ToolStripButton tbbCreateXls;
        private Label lblMessage;
        private ContextMenuStrip cmnuReport;
        private ToolStripMenuItem CreateReportTSMItem;
        private ToolStripMenuItem SaveReportTSMItem;
        private ToolStripMenuItem printReportTSMItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem CreateXlsReportTSMItem;
        private ToolStripMenuItem reportParametersTSMItem;
		#endregion

        public InspReportUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // This call is required for remove border of UserControl. (Click prop)
            crystalReportViewerInsp.BorderStyle = System.Windows.Forms.BorderStyle.None;

            // Load icons
            tbbCreate.Image = ResourceLoaderGra.GetBitmap("Create");
            tbbParameters.Image = ResourceLoaderGra.GetBitmap("Params");
            tbbPrint.Image = ResourceLoaderGra.GetBitmap("Print");
            tbbSaveToFile.Image = ResourceLoaderGra.GetBitmap("SaveToFile");
            tbbFirstPage.Image = ResourceLoaderGra.GetBitmap("First");
            tbbPreviousPage.Image = ResourceLoaderGra.GetBitmap("Previous");
            tbbNextPage.Image = ResourceLoaderGra.GetBitmap("Next");
            tbbLastPage.Image = ResourceLoaderGra.GetBitmap("Last");
            tbbZoom.Image = ResourceLoaderGra.GetBitmap("Zoom");

            // Initialize contextMenuStrip
            UpdateControlElements();

            // The Excel button is hidden, but the context menu item CreateXlsReportTSMItem is
            // wired to the same click handler, so Excel export stays reachable from there.
            tbbCreateXls.Visible = false;

            m_ParamPositionCollection = new Dictionary<string, int>();
            // For example "φ2" maps to 5, the same index it has in m_ParamNameCollection below.
            m_ParamPositionCollection.Add("V", 0);
            m_ParamPositionCollection.Add("S", 1);
            m_ParamPositionCollection.Add("2Aоб", 2);
            m_ParamPositionCollection.Add("2Аоб", 2); // Для старых инспекций
            m_ParamPositionCollection.Add("φ", 3);
            m_ParamPositionCollection.Add("2Aоб2", 4);
            m_ParamPositionCollection.Add("2Аоб2", 4); // Для старых инспекций
            m_ParamPositionCollection.Add("φ2", 5);
            m_ParamPositionCollection.Add("Vнчв", 6);
            m_ParamPositionCollection.Add("Sнчв", 7);
            m_ParamPositionCollection.Add("fвр", 8);
            m_ParamPositionCollection.Add("Vоб", 9);
            m_ParamPositionCollection.Add("Vоб2", 10);

            // Символические имена параметров в порядке строк отчета
            m_ParamNameCollection = new List<string>();
            m_ParamNameCollection.Add("V");
            m_ParamNameCollection.Add("S");
            m_ParamNameCollection.Add("2Aоб");
            m_ParamNameCollection.Add("φ");
            m_ParamNameCollection.Add("2Aоб2");
            m_ParamNameCollection.Add("φ2");
            m_ParamNameCollection.Add("Vнчв");
            m_ParamNameCollection.Add("Sнчв");
            m_ParamNameCollection.Add("fвр");
            m_ParamNameCollection.Add("Vоб");
            m_ParamNameCollection.Add("Vоб2");
        }

        #region InitMethods

        /// <summary>
        /// Stores the three host callbacks and applies the localized strings; call this before any
        /// toolbar or menu command is used.
        /// </summary>
        public void InitReport(CreateReportDelegate createDelegate, ChangeParametersDelegate paramsDelegate, CreateXlsReportDelegate createXlsDelegate)
        {
            m_createReport = createDelegate;
            m_changeParameters = paramsDelegate;
            m_createXlsReport = createXlsDelegate;
            UpdateLanguageStrings();
        }

        public void ShowNotCreatedReport()
        {
            // Clearing the data source makes the next UpdateControlElements disable every command
            // that needs a report.
            m_DataSource = null;
            crystalReportViewerInsp.ReportSource = null;

            // Click property not called for this control if Visible == false;
            crystalReportViewerInsp.Visible = false;

            // The message label replaces the hidden viewer until a report is loaded again.
            lblMessage.Text = ResourceLoaderStr.GetString("IDS_INSPREPORT_NOT_CREATED");
            lblMessage.Visible = true;

            UpdateControlElements();
        }

        public void ShowNoData()
        {
            // Same reset as ShowNotCreatedReport, but with the no-data message; LoadInspections
            // and LoadXlsInspections both end here when nothing qualifies.
            m_DataSource = null;
            crystalReportViewerInsp.ReportSource = null;

            // Click property not called for this control if Visible == false;
            crystalReportViewerInsp.Visible = false;

            lblMessage.Text = ResourceLoaderStr.GetString("IDS_INSP_REPORT_NO_DATA");
            lblMessage.Visible = true;

            UpdateControlElements();
        }

        /// <summary>
        /// This method init control and load data only if machines have data.
        /// </summary>
        /// <param name="inspRepDataDO"></param>
        /// <param name="refTable"></param>
        /// <param name="machGuids"> IDs тех агрегатов, которые будут отображены </param>
        /// <returns>false if data source doesn't have data for selected machines</returns>
        public bool LoadInspections(InspRepDataDO inspRepDataDO, RefTable refTable, List<Guid> machGuids)
        {
            // Scans the machines for any parameter with data before building a report; when there
            // is none it shows the no-data message and returns true, otherwise it returns the new
            // source's DataIsFilled. A null machGuids means every machine counts, while an empty
            // list means none does.
            lblMessage.Visible = false;
            
            // Click property not called for this control if Visible == false;
            crystalReportViewerInsp.Visible = true;

            crystalReportViewerInsp.Cursor = Cursors.WaitCursor;

            UpdateLanguageStrings();

            // The viewer is detached and the document closed before the old data source is
            // released and a new one is bound below.
            crystalReportViewerInsp.ReportSource = null;
            rptInspReportDoc.Close();

            // Определяем, есть ли требуемые данные
            bool dataExist = false;
            // Each found flag is checked after every inner loop so that the first parameter with
            // data ends all loops at once. Point parameters are checked first, then regime
            // parameters, then monitoring formulas.
            foreach (List<InspRepMachineDO> machines in inspRepDataDO.InspRepMachines)
            {
                foreach (InspRepMachineDO machine in machines)
                {
                    // Если задан массив требуемых агрегатов, проверяем по нему
                    if (machGuids == null || machGuids.Contains(machine.MachineID))
                    {
                        // Есть ли параметры у этого агрегата
                        foreach (InspRepPointDO point in machine.InspRepPoints)
                        {
                            foreach (InspRepParameterDO param in point.InspRepParameters)
                            {
                                if (param.IsHaveData)
                                {
                                    dataExist = true;
                                    break;
                                }
                            }
                            if (dataExist)
                                break;
                        }
                        if (dataExist)
                            break;

                        // Есть ли расширенные параметры у этого агрегата
                        foreach (InspRepParameterDO param in machine.InspRepRegimeParameters)
                        {
                            if (param.IsHaveData)
                            {
                                dataExist = true;
                                break;
                            }
                        }
                        if (dataExist)
                            break;

                        // Есть ли расчетные параметры у этого агрегата
                        foreach (InspRepParameterDO param in machine.InspRepMonitoringFormulas)
                        {
                            if (param.IsHaveData)
                            {
                                dataExist = true;
                                break;
                            }
                        }
                        if (dataExist)
                            break;
                    }
                }
                if (dataExist)
                    break;
            }

            // Освобождаем предыдущий источник данных
            if (m_DataSource != null)
            {
                // The tables are cleared before the old source is disposed, and the field is
                // nulled so nothing refers to the released object.
                m_DataSource.Tables.Clear();
                m_DataSource.Dispose();
                m_DataSource = null;
            }

            if (!dataExist)
            {
                ShowNoData();
                return true;
            }

            // The source is built with the current Filter. It must be set on the document before
            // FillReportParameters runs, and both steps come before the viewer is given the
            // document.
            m_DataSource = new InspReportDataSource(inspRepDataDO, refTable, machGuids, Filter);
            rptInspReportDoc.SetDataSource(m_DataSource);
            m_DataSource.FillReportParameters(rptInspReportDoc);

            crystalReportViewerInsp.ReportSource = rptInspReportDoc;

            // Для того чтобы размер страницы исправлялся немедленно, без щелчка на странице
            crystalReportViewerInsp.Zoom(1);
            // Runs after ReportSource is assigned, so the page count and page number come from the
            // new report.
            UpdateControlElements();

            return m_DataSource.DataIsFilled;
        }

        /// <summary>
        /// Unlike the scan in LoadInspections, a null or empty machGuids yields false here, and
        /// only point parameters are examined, not regime parameters or formulas.
        /// </summary>
        private static bool IsDataExist(InspRepDataDO inspRepDataDO, List<Guid> machGuids)
        {
            if (machGuids == null || machGuids.Count == 0)
                return false;

            foreach (List<InspRepMachineDO> machines in inspRepDataDO.InspRepMachines)
                foreach (InspRepMachineDO machine in machines)
                    if (machGuids.Contains(machine.MachineID))
                        foreach (InspRepPointDO point in machine.InspRepPoints)
                            foreach (InspRepParameterDO param in point.InspRepParameters)
                                if (param.IsHaveData)
                                    return true;
            return false;
        }

        /// <summary>
        /// This method init control and load data only if machines have data.
        /// </summary>
        /// <param name="inspRepDataDO"></param>
        /// <param name="refTable"></param>
        /// <param name="machGuids"> IDs тех агрегатов, которые будут отображены </param>
        /// <returns>false if data source doesn't have data for selected machines</returns>
        public bool LoadXlsInspections(InspRepDataDO inspRepDataDO, 
            RefTable refTable, 
            Dictionary<Guid, MachineDescriptionForXlsReportDO> machineDescCollection, 
            List<Guid> machGuids,
            ExcelDocument excelDoc,
            int insp_position)
        {
            // Writes one inspection as a 12-row block at row InspectionBeginRow + insp_position *
            // 12, then writes the sheet header if row 2 does not already hold it. It returns true
            // after ShowNoData when no selected machine has point data, otherwise DataIsFilled of
            // the new Excel data. For insp_position 2 the block starts at 4 + 24 = 28, with the
            // date row at 29.
            lblMessage.Visible = false;

            // Click property not called for this control if Visible == false;
            crystalReportViewerInsp.Visible = true;

            // Определяем, есть ли требуемые данные
            if(!IsDataExist(inspRepDataDO, machGuids))
            {
                ShowNoData();
                return true;
            }

            //Заметка про ограничения по числу параметров
            //Для 10 параметров [pVCount - 1 = 10-1] = позиции параметров 0..9, т.е  10 параметров в символических именах
            //Для insp_position = 10, будет создана строка и заполнена до [x.InspectionBeginRow + insp_position * 12 + 1 + pVCount - 1]
            //А в заголовке 13 строк => переполнение -> рандом из "фиолетовых пятен"
            //Это жесткое ограничене с минимальным числом параметров

            //Широкие границы по числу параметров, но есть ограничения
            //на 12 позиции двойная запись!
            //"Vоб2"
            //Ограничение по позициям, в списке параметров и в заголовке отчета только 12 позиций
            //12 параметров [pVCount - 1 = 12 - 1] = 11 максимально, т.е  позиции параметров 0...11
            //для insp_position = 10, будет создана строка и заполнена до [x.InspectionBeginRow + insp_position * 12 + 1 + pVCount - 1]
            //[x.InspectionBeginRow + insp_position * 12 + 1 + pVCount - 1] = 13 + 10 * 12 + 1 + 12 - 1 = 150 
            //В итоге исключительный случай
            //150 > eDataSheet.Rows.Count


            Filter.TimeFrom = inspRepDataDO.TimeFrom.Value;
            Filter.TimeTo = inspRepDataDO.TimeTo.Value;
            Filter.PointNamesFilter = InspRepPointNamesFilter.FilterOnlyMeasuredPoints;
            Filter.TimeInterval = InspRepTimeIntervalFilter.QuarterHourCount;

            m_DataXls = new InspReportDataXls(inspRepDataDO, refTable, machGuids, Filter);
            // Groups the Excel data into workshops, then machines, then points, then parameters;
            // the loops below walk that hierarchy.
            InspRepList irl = new InspRepList(m_DataXls);

            // Reads the sheet once here, so IsHeadExist reflects the header state before this call
            // writes anything.
            HeaderDescription head = new HeaderDescription(excelDoc);

            //дата инспекции
            String date_str = Filter.TimeTo.ToString("dd.MM.yy").Trim();
            String time_str = Filter.TimeTo.ToString("HH:mm:ss").Trim();
            String date_time = date_str + ' ' + time_str;

            // The first row of the block holds the machine caption and point numbers; the next row
            // holds date, time, device and the first parameter, and the following rows hold the
            // remaining parameters.
            int indexEmptyRow = head.InspectionBeginRow + insp_position*12;
            int indexDateTimeRow = head.InspectionBeginRow + insp_position*12 + 1;

            for (int indexWshop = 0; indexWshop < irl.list_of_workshops.Count; indexWshop++)
            {
                InspWorkShop inspWs = irl.list_of_workshops[indexWshop];

                for (int indexMash = 0; indexMash < inspWs.list_of_mashines.Count; indexMash++)
                {
                    InspMashines inspMash = inspWs.list_of_mashines[indexMash];

                    // Called twelve times, matching the 12 rows each inspection block spans in the
                    // row arithmetic above.
                    for (int i = 0; i < 12; i++)
                    {
                        excelDoc.SetCellAdd(indexEmptyRow, 1);
                    }

                    //объединение и запись имени агрегата
                    String agregat_name = inspMash.MashineCaption;
                    // Columns 1 and 2 of the caption row are merged and the machine caption is
                    // written into column 1.
                    excelDoc.SetCellMerge(indexEmptyRow, 1, indexEmptyRow, 2);
                    excelDoc.SetCellValue(string.Format("Агрегат: {0}",agregat_name), indexEmptyRow, 1);

                    //По умолчанию ExcelDocument записывает данные на Sheet("1")
                    excelDoc.SetWorkSheet("1");
                    excelDoc.SetWorksheetName("1", agregat_name);

                    //запись даты инспекции
                    excelDoc.SetCellFormatValue(date_time, "ДД.ММ.ГГ", indexDateTimeRow, 1);
                    excelDoc.SetCellFormatValue(date_time, "чч:мм:сс", indexDateTimeRow, 2);

                    //запись прибора
                    String device_type = "";
                    // A machine missing from the description dictionary gets an empty device cell
                    // instead of throwing.
                    if(machineDescCollection.ContainsKey(inspMash.MachineID))
                    {
                        device_type = machineDescCollection[inspMash.MachineID].DeviceModelName;    
                    }
                    excelDoc.SetCellValueToLeft(string.Format("{0}", device_type), indexDateTimeRow, 3);

                    //Очистка предыдущих данных по точкам контроля и очистка предыдущих параметров
                    for (int i = 1; i < head.CapCollection.Count; i++)
                    {
                        excelDoc.SetCellValue("", indexEmptyRow, 1 + i);
                    }

                    for(int column = 0; column < head.CapCollection.Count; column++)
                    {
                        // With 11 names this clears rows indexDateTimeRow + 1 to + 10 in columns 1
                        // to 4 before the names are written into column 4.
                        for (int row = indexDateTimeRow + 1; row < indexDateTimeRow + m_ParamNameCollection.Count; row++)
                        {
                            excelDoc.SetCellValue("", row, 1 + column);
                        }
                    }




                    //запись символического имени параметров в заголовок
                    for (int j = 0; j < m_ParamNameCollection.Count; j++)
                    {
                        String symbolicName = m_ParamNameCollection[j];
                        // Name j goes to row indexDateTimeRow + j, the same row a value with
                        // RowPosition j is written to below.
                        excelDoc.SetCellValue(symbolicName, indexDateTimeRow + j, 4);
                    }

                    // Merges runs of equal point numbers along the caption row of this block.
                    RepeatStringMerger sectionHandler = new RepeatStringMerger(excelDoc, indexEmptyRow);
                    int lastPointColumn = -1;
                    for (int indexPoint = 0; indexPoint < inspMash.list_of_points.Count; indexPoint++)
                    {
                        InspPoints inspPoint = inspMash.list_of_points[indexPoint];
                        // The point code must parse as an integer (int.Parse throws otherwise) and
                        // gives the data column InspectionBeginColumn + code - 1, so code 3 lands
                        // in column 5 + 3 - 1 = 7.
                        lastPointColumn = int.Parse(inspPoint.PointCode);
                        //запись секции
                        PointDescription pointDesk = new PointDescription(inspPoint.PointName);
                        // When the number changes, the merger closes the previous run ending just
                        // before this column; this relies on the points of a run occupying
                        // consecutive columns.
                        sectionHandler.Update(pointDesk.Number, head.InspectionBeginColumn + lastPointColumn - 1);

                        //получить ячейки для кэширования результатов
                        ParameterCell[] parameters = new ParameterCell[m_ParamNameCollection.Count];

                        foreach (InspParameters prop in inspPoint.list_of_parameters)
                        {
                            ParameterCell temp = new ParameterCell(prop.ParameterName, prop.ParameterValue, prop.ParameterAlarmValue);

                            // Names missing from the position table get RowPosition -1 and are
                            // skipped.
                            if (!temp.IsUse)
                            {
                                continue;
                            }

                            // Both position tables span 0 to 10 and the array has 11 slots, so
                            // this only throws if the tables and the name list stop matching.
                            if (!(0 <= temp.RowPosition && temp.RowPosition < parameters.Length))
                            {
                                throw new Exception(String.Format("Ошибка позиционирования ({1}) параметра <{0}>!", temp.Name, temp.RowPosition));
                            }

                            // A later parameter with the same position, such as the second
                            // spelling of a name, overwrites the earlier one.
                            parameters[temp.RowPosition] = temp;
                        }

                        //запись данных по всем параметрам на точке контроля
                        for (int i = 0; i < parameters.Length; i++)
                        {
                            ParameterCell value = parameters[i];

                            if (value != null)
                            {
                                excelDoc.SetCellFormatValue(value.Value, value.Format, indexDateTimeRow + i, head.InspectionBeginColumn + lastPointColumn - 1);
                                // The colour row uses RowPosition, which equals i here because
                                // each cell was stored at its own position.
                                if (value.IsChangeColor)
                                {
                                    excelDoc.SetCellColor(indexDateTimeRow + value.RowPosition, head.InspectionBeginColumn + lastPointColumn - 1, value.AlarmColor);
                                }
                            }
                            else
                            {
                                excelDoc.SetCellValue("", indexDateTimeRow + i, head.InspectionBeginColumn + lastPointColumn - 1);
                            }
                        }
                    }

                    //Окончание записи в памяти апва, если в экселе остались строки не записанные,
                    //то они будут записаным в конце работы эксела
                    if (inspMash.list_of_points.Count > 0)
                    {
                        sectionHandler.Output(head.InspectionBeginColumn + lastPointColumn);
                    }
                }
            } 

            //Если есть заголовок, то его не нужно пересохранять
            if (!head.IsHeadExist)
            {
                for (int i = 0; i < head.CapCollection.Count; i++)
                {
                    excelDoc.SetCellValue("", 1, 1 + i);
                    excelDoc.SetCellValue("", 3, 1 + i);
                    excelDoc.SetCellMerge(2, 1 + i, 3, 1 + i);
                    excelDoc.SetCellValue(head.CapCollection[i], 2, 1 + i);
                }

                //перебор агрегатов
                for (int indexWshop = 0; indexWshop < irl.list_of_workshops.Count; indexWshop++)
                {
                    InspWorkShop inspWs = irl.list_of_workshops[indexWshop];

                    for (int indexMash = 0; indexMash < inspWs.list_of_mashines.Count; indexMash++)
                    {
                        InspMashines inspMash = inspWs.list_of_mashines[indexMash];

                        String agregat_name = inspMash.MashineCaption;
                        // Every machine writes row 1, column 1, so the last machine's caption is
                        // the one left.
                        excelDoc.SetCellValueToLeft(string.Format("Агрегат: {0}", agregat_name), 1, 1);

                        RepeatStringMerger sectionHandler = new RepeatStringMerger(excelDoc, 1);
                        RepeatStringMerger numberHandler = new RepeatStringMerger(excelDoc, 2);

                        int indexPoint = 0;
                        for (; indexPoint < inspMash.list_of_points.Count; indexPoint++)
                        {
                            InspPoints inspPoint = inspMash.list_of_points[indexPoint];

                            PointDescription pointDesk = new PointDescription(inspPoint.PointName);
                            // Here the column comes from the point's index in the list, not from
                            // its PointCode as in the data block above.
                            sectionHandler.Update(pointDesk.Name, head.InspectionBeginColumn + indexPoint);
                            numberHandler.Update(pointDesk.Number, head.InspectionBeginColumn + indexPoint);

                            excelDoc.SetCellValue(pointDesk.Direction, 3, head.InspectionBeginColumn + indexPoint);
                        }

                        //Окончание записи в памяти апва, если в экселе остались строки не записанные,
                        //то они будут записаным в конце работы эксела
                        if (inspMash.list_of_points.Count > 0)
                        {
                            // After the loop indexPoint equals the point count, so this is one
                            // column past the last point.
                            sectionHandler.Output(head.InspectionBeginColumn + indexPoint);
                            numberHandler.Output(head.InspectionBeginColumn + indexPoint);
                        }
                    }
                }
            }

            // Only the first caption block and the header are affected by the early no-data
            // return; when data exists the result comes from the Excel data object.
            return m_DataXls.DataIsFilled;
        }
    
        #endregion

		#region Update Internal Objects

        /// <summary>
        /// Applies localized tooltip and menu texts the first time it is called; later calls do
        /// nothing.
        /// </summary>
        private void UpdateLanguageStrings()
        {
            if (m_stringsWereLoaded)
                return;
            
            tbbCreate.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_CREATE");
            tbbParameters.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_PARAMETERS");
            tbbPrint.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_PRINT");
            tbbSaveToFile.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_SAVETOFILE");
            tbbFirstPage.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_FIRST");
            tbbPreviousPage.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_PREVIOUS");
            tbbNextPage.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_NEXT");
            tbbLastPage.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_LAST");
            tbbZoom.ToolTipText = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_ZOOM");
            mnuZoom100.Text = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_ZOOM100");
            mnuZoomFitWidth.Text = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_ZOOMWIDTH");
            mnuFitPage.Text = ResourceLoaderStr.GetString("IDS_INSPREPORT_TOOLBAR_ZOOMWHOLE");

            CreateReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_CREATEREPORT");
            SaveReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_SAVEREPORT");
            printReportTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_PRINTREPORT");
            reportParametersTSMItem.Text = ResourceLoaderStr.GetString("IDS_CMNU_PARAMSREPORT");

            m_stringsWereLoaded = true;
        }

		/// <summary>
		/// Enables commands from m_DataSource and the page position. For example, with a 3-page
		/// report on page 1, First and Previous are disabled while Next and Last are enabled.
		/// Without a report source both counts stay 0 and the page number is raised to 1, so paging
		/// is disabled.
		/// </summary>
		private void UpdateControlElements()
		{
            int pageCount = 0, pageNumber = 0;

            if (crystalReportViewerInsp.ReportSource != null)
            {
                ReportPageRequestContext reportPage = new ReportPageRequestContext();
                pageCount = rptInspReportDoc.FormatEngine.GetLastPageNumber(reportPage);
                pageNumber = crystalReportViewerInsp.GetCurrentPageNumber();
            }

            if (pageNumber <= 0)
                pageNumber = 1;

            // Tool strip elements
            tbbPrint.Enabled = (m_DataSource != null);
            tbbSaveToFile.Enabled = (m_DataSource != null);
            SaveReportTSMItem.Visible = (m_DataSource != null);
            printReportTSMItem.Visible = (m_DataSource != null);
            tbbFirstPage.Enabled = (m_DataSource != null) && (pageNumber > 1);
            tbbPreviousPage.Enabled = tbbFirstPage.Enabled;
            tbbNextPage.Enabled = (m_DataSource != null) && (pageNumber < pageCount);
            tbbLastPage.Enabled = tbbNextPage.Enabled;
            tbbZoom.Enabled = (m_DataSource != null);
            mnuZoom100.Enabled = (m_DataSource != null);
            mnuZoomFitWidth.Enabled = (m_DataSource != null);
            mnuFitPage.Enabled = (m_DataSource != null);
		}
        
		#endregion

		#region Tool strip

		/// <summary>
		/// Collapses consecutive equal strings in one row into a single merged cell. Update("1",5),
		/// Update("1",6) and then Update("2",7) call Output(7), which writes "1" at 5, blanks 6 and
		/// merges 5 to 6. The final Output(8) writes "2" at 7 without a merge.
		/// </summary>
		private class RepeatStringMerger
		{
			private ExcelDocument m_ExcelDoc;
			private readonly int m_Row;

			private string m_PrevValue;
			private int m_Count;


			public RepeatStringMerger(ExcelDocument excelDoc, int row)
			{
				m_ExcelDoc = excelDoc;
				m_PrevValue = null;
				m_Count = 0;
				m_Row = row;
			}

			public void Update(string value, int column)
			{
				// A null previous value marks that no run has started yet.
				if (m_PrevValue == null)
				{
					m_PrevValue = value;
					m_Count = 1;
				}
				else
				{
					if (value == m_PrevValue)
					{
						m_Count++;
					}
					else
					{
						// The run is flushed with the current column as its exclusive end before
						// the new value starts a run of one.
						Output(column);

						m_PrevValue = value;
						m_Count = 1;
					}
				}
			}

			public void Output(int column)
			{
				// A count below 1 means Output was called before any Update, which is reported as
				// an exception.
				if (m_Count < 1)
				{
					throw new Exception("Unexpected number of previous value = " + m_Count + "!");
				}

				m_ExcelDoc.SetCellValue(m_PrevValue, m_Row, column - m_Count);

				// Cells after the first in the run are blanked before merging so only the first
				// keeps the text.
				for(int i = column - m_Count + 1; i < column; i++)
				{
					m_ExcelDoc.SetCellValue("", m_Row, i);
				}

				if (m_Count > 1)
				{
					m_ExcelDoc.SetCellMerge(m_Row, column - m_Count, m_Row, column - 1);
				}
			}
		}

		private class PointDescription
		{
			public string Name { get; private set; }
			public string Direction { get; private set; }
			public string Number { get; private set; }

			/// <summary>
			/// Splits a point name at the first colon and first space. For "3H Shaft: x", Name is
			/// "Shaft", Direction is "H" and Number is "3". A name lacking either character makes
			/// Substring throw ArgumentOutOfRangeException.
			/// </summary>
			public PointDescription(string fullPointName)
			{
				string nameWithNumber = fullPointName.Substring(0, fullPointName.IndexOf(":"));
				Name = nameWithNumber.Substring(nameWithNumber.IndexOf(" ")+1);

				string farNumber = fullPointName.Substring(0, fullPointName.IndexOf(" "));
				Direction = farNumber.Substring(farNumber.Length - 1, 1);
				// This one direction letter is replaced before Number is cut, which is safe
				// because both letters have length 1.
				if (Direction == "Г") { Direction = "П"; }

				Number = farNumber.Substring(0, farNumber.Length - Direction.Length);
			}
		}

		/// <summary>
		/// Turns one parameter's name, value and alarm value into its row position, display text,
		/// Excel format and optional alarm colour. Value, Format and AlarmColor are set only when
		/// the name is in the position table.
		/// </summary>
		private class ParameterCell
		{
            private static readonly Dictionary<string, int> m_ParamPositionCollection;
            private static readonly Dictionary<string, String> m_ViewFormatCollection;
            private static readonly Dictionary<string, Color> m_AlarmColorCollection;           

            public string Name { get; private set; }
            public string Value { get; private set; }
            public string Format { get; private set; }
            public Color AlarmColor { get; private set; }

			public bool IsChangeColor
			{
				get { return AlarmColor != COLOR_NOT_CHANGED; }
			}

            public int RowPosition { get; private set; }

			public bool IsUse
			{
				get { return RowPosition >= 0; }
			}

			/// <summary>
			/// Color.Empty serves as "no colour change"; IsChangeColor compares against it.
			/// </summary>
			private readonly Color COLOR_NOT_CHANGED = Color.Empty;

			public ParameterCell(string name, string value, string alarmValue)
			{
				Name = (string)name.Clone();

				RowPosition = GetRowPosition(name);

				if (IsUse)
				{
					Value = GetValue(value);
					Format = GetViewFormat(name);
					AlarmColor = GetAlarmColor(alarmValue);
				}
			}

            private const int  DEFAULT_VALUE_DECIMAL_PLACES = 3;
            private const String DEFAULT_VALUE_VIEW_FORMAT  = "0";
            /// <summary>
            /// Parses with the current culture, rounds to 3 decimals and shows a comma decimal
            /// separator. Under a culture that uses '.', "2.34567" becomes 2.346 and then "2,346".
            /// Any parse failure, including null input, yields "-".
            /// </summary>
            private static String GetValue(string value)
			{
				try
				{
                    double dblValue = Double.Parse(value);
                    dblValue = Math.Round(dblValue, DEFAULT_VALUE_DECIMAL_PLACES);

                    string strValue = dblValue.ToString();
				    return strValue.Replace(".", ",");
				}
				catch
				{
					return "-";
				}
			}

            /// <summary>
            /// The position table repeats the control's own table, so row j here matches name j in
            /// m_ParamNameCollection.
            /// </summary>
            static ParameterCell()
            {
                m_ParamPositionCollection = new Dictionary<string, int>();
                m_ParamPositionCollection.Add("V", 0);
                m_ParamPositionCollection.Add("S", 1);
                m_ParamPositionCollection.Add("2Aоб", 2);
                m_ParamPositionCollection.Add("2Аоб", 2); // Для старых инспекций
                m_ParamPositionCollection.Add("φ", 3);
                m_ParamPositionCollection.Add("2Aоб2", 4);
                m_ParamPositionCollection.Add("2Аоб2", 4); // Для старых инспекций
                m_ParamPositionCollection.Add("φ2", 5);
                m_ParamPositionCollection.Add("Vнчв", 6);
                m_ParamPositionCollection.Add("Sнчв", 7);
                m_ParamPositionCollection.Add("fвр", 8);
                m_ParamPositionCollection.Add("Vоб", 9);
                m_ParamPositionCollection.Add("Vоб2", 10);

                m_ViewFormatCollection = new Dictionary<string, String>();
                m_ViewFormatCollection.Add("V", "0,0");
                m_ViewFormatCollection.Add("S", "0");
                m_ViewFormatCollection.Add("2Aоб", "0");
                m_ViewFormatCollection.Add("2Аоб", "0"); // Для старых инспекций
                m_ViewFormatCollection.Add("φ", "0");
                m_ViewFormatCollection.Add("2Aоб2", "0");
                m_ViewFormatCollection.Add("2Аоб2", "0"); // Для старых инспекций
                m_ViewFormatCollection.Add("φ2", "0");
                m_ViewFormatCollection.Add("Vнчв", "0,0");
                m_ViewFormatCollection.Add("Sнчв", "0");
                m_ViewFormatCollection.Add("fвр", "0");
                m_ViewFormatCollection.Add("Vоб", "0,0");
                m_ViewFormatCollection.Add("Vоб2", "0,0");

                // Only these two alarm values colour a cell; any other value leaves the cell
                // colour unchanged.
                m_AlarmColorCollection = new Dictionary<string, Color>();
                m_AlarmColorCollection.Add("П", Color.Yellow);
                m_AlarmColorCollection.Add("А", Color.Red);
            }

            private const string VALUE_OFF = "-";

			private string GetViewFormat(string name)
			{
                String viewFormat;
                if (m_ViewFormatCollection.TryGetValue(name, out viewFormat))
                    return viewFormat;

                // Names without an entry fall back to the plain integer format "0".
                return DEFAULT_VALUE_VIEW_FORMAT;
			}

			private Color GetAlarmColor(string alarmValue)
			{
                Color color;
                if (m_AlarmColorCollection.TryGetValue(alarmValue, out color))
                    return color;

                return COLOR_NOT_CHANGED;
			}

			private static int GetRowPosition(string name)
			{
                int rowPosition;
                if (m_ParamPositionCollection.TryGetValue(name, out rowPosition))
                    return rowPosition;

                // -1 marks a name with no report row and makes IsUse false.
                return -1;
			}
		}

		private void tbbPrint_Click(object sender, EventArgs e)
		{
            // Refreshes the command states after printing.
            crystalReportViewerInsp.PrintReport();
            UpdateControlElements();
		}

		private void tbbSaveToFile_Click(object sender, EventArgs e)
		{
            RepCommon.SaveReportToFileDlg(rptInspReportDoc);
		}

		private void tbbFirstPage_Click(object sender, EventArgs e)
		{
            // Each paging handler refreshes the toolbar so First, Previous, Next and Last follow
            // the new page.
            crystalReportViewerInsp.ShowFirstPage();
			UpdateControlElements();
		}

		private void tbbPreviousPage_Click(object sender, EventArgs e)
		{
            crystalReportViewerInsp.ShowPreviousPage();
			UpdateControlElements();
		}

		private void tbbNextPage_Click(object sender, EventArgs e)
		{
            crystalReportViewerInsp.ShowNextPage();
			UpdateControlElements();
		}

		private void tbbLastPage_Click(object sender, EventArgs e)
		{
            crystalReportViewerInsp.ShowLastPage();
			UpdateControlElements();
		}

		private void mnuZoom100_Click(object sender, EventArgs e)
		{
            // The fit-width and fit-page handlers below call Zoom without refreshing the command
            // states.
            crystalReportViewerInsp.Zoom(100);
            UpdateControlElements();
		}

		private void mnuZoomFitWidth_Click(object sender, EventArgs e)
		{
            crystalReportViewerInsp.Zoom(1);
		}

		private void mnuFitPage_Click(object sender, EventArgs e)
		{
            crystalReportViewerInsp.Zoom(2);
		}

        private void tbbCreate_Click(object sender, EventArgs e)
        {
            // Calls the host's create callback, which is expected to load the report through this
            // control.
            m_createReport();
        }

        private void tbbCreateXls_Click(object sender, EventArgs e)
        {
            // Calls the host's Excel callback, then refreshes the command states.
            m_createXlsReport();
			UpdateControlElements();
		}

        private void tbbParameters_Click(object sender, EventArgs e)
        {
            // Показать диалог настроек
            DlgInspReportParameters dlg = new DlgInspReportParameters(m_filter);
            // The dialog works on the shared m_filter. Only OK with a changed filter triggers
            // m_changeParameters and then a prompt to either rebuild the report or show it as not
            // created.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // Если параметры изменены
                if (dlg.FilterWasChanged)
                {
                    // Изменяем параметры в данных отчета
                    m_changeParameters();
                    
                    // Спрашиваем, нужно ли пересоздавать отчет

                    if (MessageBox.Show(ResourceLoaderStr.GetString("IDS_PARAMREPORT_MSGBOXTEXT"),
                        ResourceLoaderStr.GetString("IDS_PARAMREPORT_MSGBOXCAPT"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Создаем отчет
                        m_createReport();
                    }
                    else
                    {
                        // Показываем отчет как несозданный
                        ShowNotCreatedReport();
                    }
                }
            }
        }


        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer components container is released here; the base class disposes the
            // child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip = new ToolStrip();
            this.tbbCreate = new ToolStripButton();
            this.tbbCreateXls = new ToolStripButton();
            this.tbbParameters = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.tbbSaveToFile = new ToolStripButton();
            this.tbbPrint = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.tbbFirstPage = new ToolStripButton();
            this.tbbPreviousPage = new ToolStripButton();
            this.tbbNextPage = new ToolStripButton();
            this.tbbLastPage = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tbbZoom = new ToolStripDropDownButton();
            this.cmnuZoomMenuStrip = new ContextMenuStrip(this.components);
            this.mnuZoom100 = new ToolStripMenuItem();
            this.mnuZoomFitWidth = new ToolStripMenuItem();
            this.mnuFitPage = new ToolStripMenuItem();
            this.rptInspReportDoc = new InspReport();
            this.crystalReportViewerInsp = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.cmnuReport = new ContextMenuStrip(this.components);
            this.CreateReportTSMItem = new ToolStripMenuItem();
            this.SaveReportTSMItem = new ToolStripMenuItem();
            this.printReportTSMItem = new ToolStripMenuItem();
            this.CreateXlsReportTSMItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.reportParametersTSMItem = new ToolStripMenuItem();
            this.sfdSaveFileDialog = new SaveFileDialog();
            this.lblMessage = new Label();
            this.toolStrip.SuspendLayout();
            this.cmnuZoomMenuStrip.SuspendLayout();
            this.cmnuReport.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.tbbCreate,
                this.tbbParameters,
                this.toolStripSeparator3,
                this.tbbSaveToFile,
                this.tbbPrint,
                this.toolStripSeparator1,
                this.tbbFirstPage,
                this.tbbPreviousPage,
                this.tbbNextPage,
                this.tbbLastPage,
                this.toolStripSeparator2,
                this.tbbZoom,
                this.tbbCreateXls});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = ToolStripRenderMode.System;
            this.toolStrip.Size = new Size(601, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "tbrToolBar";
            // 
            // tbbCreate
            // 
            this.tbbCreate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbCreate.ImageTransparentColor = Color.Magenta;
            this.tbbCreate.Name = "tbbCreate";
            this.tbbCreate.Size = new Size(23, 22);
            this.tbbCreate.Text = "tbbPrint";
            this.tbbCreate.Click += new EventHandler(this.tbbCreate_Click);
            // 
            // tbbParameters
            // 
            this.tbbParameters.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbParameters.ImageTransparentColor = Color.Magenta;
            this.tbbParameters.Name = "tbbParameters";
            this.tbbParameters.Size = new Size(23, 22);
            this.tbbParameters.Text = "tbbPrint";
            this.tbbParameters.Click += new EventHandler(this.tbbParameters_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // tbbSaveToFile
            // 
            this.tbbSaveToFile.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbSaveToFile.ImageTransparentColor = Color.Magenta;
            this.tbbSaveToFile.Name = "tbbSaveToFile";
            this.tbbSaveToFile.Size = new Size(23, 22);
            this.tbbSaveToFile.Text = "tbbSaveToFile";
            this.tbbSaveToFile.Click += new EventHandler(this.tbbSaveToFile_Click);
            // 
            // tbbPrint
            // 
            this.tbbPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbPrint.ImageTransparentColor = Color.Magenta;
            this.tbbPrint.Name = "tbbPrint";
            this.tbbPrint.Size = new Size(23, 22);
            this.tbbPrint.Text = "tbbPrint";
            this.tbbPrint.Click += new EventHandler(this.tbbPrint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // tbbFirstPage
            // 
            this.tbbFirstPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbFirstPage.ImageTransparentColor = Color.Magenta;
            this.tbbFirstPage.Name = "tbbFirstPage";
            this.tbbFirstPage.Size = new Size(23, 22);
            this.tbbFirstPage.Text = "tbbFirstPage";
            this.tbbFirstPage.Click += new EventHandler(this.tbbFirstPage_Click);
            // 
            // tbbPreviousPage
            // 
            this.tbbPreviousPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbPreviousPage.ImageTransparentColor = Color.Magenta;
            this.tbbPreviousPage.Name = "tbbPreviousPage";
            this.tbbPreviousPage.Size = new Size(23, 22);
            this.tbbPreviousPage.Text = "tbbPreviousPage";
            this.tbbPreviousPage.Click += new EventHandler(this.tbbPreviousPage_Click);
            // 
            // tbbNextPage
            // 
            this.tbbNextPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbNextPage.ImageTransparentColor = Color.Magenta;
            this.tbbNextPage.Name = "tbbNextPage";
            this.tbbNextPage.Size = new Size(23, 22);
            this.tbbNextPage.Text = "tbbNextPage";
            this.tbbNextPage.Click += new EventHandler(this.tbbNextPage_Click);
            // 
            // tbbLastPage
            // 
            this.tbbLastPage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbLastPage.ImageTransparentColor = Color.Magenta;
            this.tbbLastPage.Name = "tbbLastPage";
            this.tbbLastPage.Size = new Size(23, 22);
            this.tbbLastPage.Text = "tbbLastPage";
            this.tbbLastPage.Click += new EventHandler(this.tbbLastPage_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // tbbZoom
            // 
            this.tbbZoom.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tbbZoom.DropDown = this.cmnuZoomMenuStrip;
            this.tbbZoom.ImageTransparentColor = Color.Magenta;
            this.tbbZoom.Name = "tbbZoom";
            this.tbbZoom.Size = new Size(13, 22);
            this.tbbZoom.Text = "tbbZoom";
            // 
            // cmnuZoomMenuStrip
            // 
            this.cmnuZoomMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.mnuZoom100,
                this.mnuZoomFitWidth,
                this.mnuFitPage});
            this.cmnuZoomMenuStrip.Name = "cmnuZoomMenuStrip";
            this.cmnuZoomMenuStrip.OwnerItem = this.tbbZoom;
            this.cmnuZoomMenuStrip.ShowImageMargin = false;
            this.cmnuZoomMenuStrip.Size = new Size(129, 70);
            // 
            // mnuZoom100
            // 
            this.mnuZoom100.Name = "mnuZoom100";
            this.mnuZoom100.ShowShortcutKeys = false;
            this.mnuZoom100.Size = new Size(128, 22);
            this.mnuZoom100.Text = "mnuZoom100";
            this.mnuZoom100.Click += new EventHandler(this.mnuZoom100_Click);
            // 
            // mnuZoomFitWidth
            // 
            this.mnuZoomFitWidth.Name = "mnuZoomFitWidth";
            this.mnuZoomFitWidth.ShowShortcutKeys = false;
            this.mnuZoomFitWidth.Size = new Size(128, 22);
            this.mnuZoomFitWidth.Text = "mnuZoomFitWidth";
            this.mnuZoomFitWidth.Click += new EventHandler(this.mnuZoomFitWidth_Click);
            // 
            // mnuFitPage
            // 
            this.mnuFitPage.Name = "mnuFitPage";
            this.mnuFitPage.ShowShortcutKeys = false;
            this.mnuFitPage.Size = new Size(128, 22);
            this.mnuFitPage.Text = "mnuFitPage";
            this.mnuFitPage.Click += new EventHandler(this.mnuFitPage_Click);
            // 
            // crystalReportViewerInsp
            // 
            this.crystalReportViewerInsp.ActiveViewIndex = -1;
            this.crystalReportViewerInsp.ContextMenuStrip = this.cmnuReport;
            this.crystalReportViewerInsp.DisplayGroupTree = false;
            this.crystalReportViewerInsp.DisplayStatusBar = false;
            this.crystalReportViewerInsp.DisplayToolbar = false;
            this.crystalReportViewerInsp.Dock = DockStyle.Fill;
            this.crystalReportViewerInsp.EnableDrillDown = false;
            this.crystalReportViewerInsp.Location = new Point(0, 0);
            this.crystalReportViewerInsp.Name = "crystalReportViewerInsp";
            this.crystalReportViewerInsp.SelectionFormula = "";
            this.crystalReportViewerInsp.Size = new Size(601, 453);
            this.crystalReportViewerInsp.TabIndex = 0;
            this.crystalReportViewerInsp.ViewTimeSelectionFormula = "";
            // 
            // cmnuReport
            // 
            this.cmnuReport.Items.AddRange(new ToolStripItem[] {
                this.CreateReportTSMItem,
                this.SaveReportTSMItem,
                this.printReportTSMItem,
                this.toolStripMenuItem1,
                this.CreateXlsReportTSMItem,
                this.reportParametersTSMItem});
            this.cmnuReport.Name = "cmnuReport";
            this.cmnuReport.ShowImageMargin = false;
            this.cmnuReport.Size = new Size(152, 98);
            // 
            // CreateReportTSMItem
            // 
            this.CreateReportTSMItem.Name = "CreateReportTSMItem";
            this.CreateReportTSMItem.Size = new Size(151, 22);
            this.CreateReportTSMItem.Text = "Create report";
            this.CreateReportTSMItem.Click += new EventHandler(this.tbbCreate_Click);
            // 
            // SaveReportTSMItem
            // 
            this.SaveReportTSMItem.Name = "SaveReportTSMItem";
            this.SaveReportTSMItem.Size = new Size(151, 22);
            this.SaveReportTSMItem.Text = "Save report";
            this.SaveReportTSMItem.Click += new EventHandler(this.tbbSaveToFile_Click);
            // 
            // printReportTSMItem
            // 
            this.printReportTSMItem.Name = "printReportTSMItem";
            this.printReportTSMItem.Size = new Size(151, 22);
            this.printReportTSMItem.Text = "Print report";
            this.printReportTSMItem.Click += new EventHandler(this.tbbPrint_Click);
            // 
            // CreateXlsReportTSMItem
            // 
            this.CreateXlsReportTSMItem.Name = "CreateReportTSMItem";
            this.CreateXlsReportTSMItem.Size = new Size(151, 22);
            this.CreateXlsReportTSMItem.Text = "Create report";
            this.CreateXlsReportTSMItem.Click += new EventHandler(this.tbbCreateXls_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(148, 6);
            // 
            // reportParametersTSMItem
            // 
            this.reportParametersTSMItem.Name = "reportParametersTSMItem";
            this.reportParametersTSMItem.Size = new Size(151, 22);
            this.reportParametersTSMItem.Text = "Report parameters";
            this.reportParametersTSMItem.Click += new EventHandler(this.tbbParameters_Click);
            // 
            // sfdSaveFileDialog
            // 
            this.sfdSaveFileDialog.DefaultExt = "rtf";
            this.sfdSaveFileDialog.RestoreDirectory = true;
            this.sfdSaveFileDialog.SupportMultiDottedExtensions = true;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new Point(34, 57);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(60, 13);
            this.lblMessage.TabIndex = 2;
            this.lblMessage.Text = "lblMessage";
            // 
            // InspReportUserControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ContextMenuStrip = this.cmnuReport;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.crystalReportViewerInsp);
            this.Name = "InspReportUserControl";
            this.Size = new Size(601, 453);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.cmnuZoomMenuStrip.ResumeLayout(false);
            this.cmnuReport.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            // 
            // tbbCreateXls
            // 
            this.tbbCreateXls.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tbbCreateXls.ImageTransparentColor = Color.Magenta;
            this.tbbCreateXls.Name = "tbbCreateXls";
            this.tbbCreateXls.Text = "Export Excel";
            this.tbbCreateXls.Click += new EventHandler(this.tbbCreateXls_Click);
        }

        /// <summary>
        /// GetHeaderType returns only Off or Normal; IsHeadExist also accepts PlusEmptyLine.
        /// </summary>
        private enum HeaderType : int { Off = 0, Normal = 1, PlusEmptyLine = 2 }

        /// <summary>
        /// Holds the fixed sheet geometry and checks whether the header already exists.
        /// InspectionBeginRow is 2 + 2 = 4 and InspectionBeginColumn is 4 + 1 = 5, so data columns
        /// start right after the four caption columns.
        /// </summary>
        private class HeaderDescription
        {
            public const int BeginRow = 1;
            public const int BeginColumn = 1;
            private const int Height = 3;// строк, ширина формируеться динамично
            private const int StandartHeadWidth = 4;

            public const int BeginStandartRow = 2;
            public const int ParamNameColumn = 4;
            

            private ExcelDocument m_ExcelDoc;

            public List<string> CapCollection { get; private set; }
            public bool IsHeadExist { get { return TypeExistHeader == HeaderType.Normal || TypeExistHeader == HeaderType.PlusEmptyLine; } }
            public int InspectionBeginRow { get { return BeginStandartRow + 2; } }
            public int InspectionBeginColumn { get { return StandartHeadWidth + 1; } }

            public HeaderType TypeExistHeader { get; private set; }

            public HeaderDescription(ExcelDocument excelDoc)
            {
                m_ExcelDoc = excelDoc;
                // The header check reads the sheet at construction time, before CapCollection
                // exists.
                TypeExistHeader = GetHeaderType();

                // The four captions fill columns 1 to 4 of the header; their count also bounds the
                // clearing loops in LoadXlsInspections.
                CapCollection = new List<string>();
                CapCollection.Add("Дата");
                CapCollection.Add("Время");
                CapCollection.Add("Прибор");
                CapCollection.Add("П-р");
            }

            private bool HasValue(string value, int row, int col)
            {
                if(m_ExcelDoc.GetCellValue(row, col) == value)
                {
                    return true;
                }
                return false;
            }

            private HeaderType GetHeaderType()
            {
                // Looks for the first caption in row 2, column 1, where the header writing in
                // LoadXlsInspections puts it.
                if (HasValue("Дата", BeginRow + 1, BeginColumn))
                {
                    return HeaderType.Normal;
                }
                return HeaderType.Off;
            }
        }

        #endregion
    }
}
