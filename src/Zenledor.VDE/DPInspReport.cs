/*
 * Shows an inspection report for the structure node handed to LoadDataFrom and exports per-machine
 * Excel workbooks. LoadDataFrom restores the saved filter (extended or plain, depending on the
 * server method's parameter type) or builds a default one, binds it to the node, then tries to
 * display a cached report from this node or the nearest ancestor that has one. The user control
 * calls back into CreateNewReport, ChangeParameters and CreateXlsNewReport through delegates.
 * Reports and filters are cached as binary-serialized bytes in the current DB user settings.
 * Progress for the Excel path flows through the m_UpdateProgress event. FreeDataLoaded saves the
 * filter and disposes the controller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zenledor.VDEConnectivity;
using Zenledor.VDEReports;
using Zenledor.VDEFacade;
using Zenledor.VDE.Properties;
using Zenledor.VDEHModel;
using Zenledor.DomainObjects;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using Zenledor.VDEAppControllers;



namespace Zenledor.VDE
{
    internal partial class DPInspReport : DataPage
    {
        #region Bindings

        /// <summary>
        /// Resource key names for the page caption and icon; they hold the key, not the displayed
        /// text.
        /// </summary>
        public static string CaptionResName = "DPInspReport_Title";
        public static string IconResName = "InspReport";

        #endregion

        #region Private

        /// <summary>
        /// Node passed to LoadDataFrom; stays null if that call received anything else, and both
        /// report callbacks return immediately while it is null.
        /// </summary>
        private StructNode m_structNode = null;

        /// <summary>
        /// Created lazily by whichever report callback runs first and then shared by both;
        /// FreeDataLoaded disposes and nulls it, so the next request builds a new one on the
        /// current connection.
        /// </summary>
        InspReportController m_inspReportController;

        /// <summary>
        /// Model and device names keyed by machine identifier, cleared and refilled on every Excel
        /// export before ProcessXls can use it; Dictionary.Add throws if the same machine
        /// identifier is reached twice during the tree walk.
        /// </summary>
        private Dictionary<Guid, MachineDescriptionForXlsReportDO> m_MachineDescForXlsReportCollection = new Dictionary<Guid, MachineDescriptionForXlsReportDO>();

        /// <summary>
        /// Export progress runs 2 at start, 5 when fetching begins, per-machine values from
        /// GetXlsProgressValue (computed from literals matching the 5 to 95 span), and 100 at the
        /// end.
        /// </summary>
        readonly static UInt32 BEGIN_PROGRESS_VALUE = 2;
        readonly static UInt32 WORK_BEGIN_PROGRESS_VALUE = 5;
        readonly static UInt32 WORK_END_PROGRESS_VALUE = 95;
        readonly static UInt32 END_PROGRESS_VALUE = 100;

        /// <summary>
        /// Localized progress texts paired with the values above.
        /// </summary>
        readonly static string BEGIN_PROGRESS_MESSAGE = "Инициализация данных ...";
        readonly static string WORK_BEGIN_PROGRESS_MESSAGE = "Получение обследований ...";        
        readonly static string END_PROGRESS_MESSAGE = "Завершение ...";

        #endregion

        #region Constructor

        /// <summary>
        /// Builds only the designer controls; no node, filter or report exists until LoadDataFrom.
        /// </summary>
        public DPInspReport()
        {
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Serialized report filter kept in the shared DB user settings; LoadInspReportParams reads
        /// it and SaveInspReportParams writes it.
        /// </summary>
        private byte[] CurrentInspReportParams
        {
            get
            {
                return ModeWindow1DB.CurrentDBUserSettings.InspReportParams.Data;
            }
            set
            {
                ModeWindow1DB.CurrentDBUserSettings.InspReportParams.Data = value;
            }
        }

        /// <summary>
        /// Cached serialized report keyed by the NodeID of the control's current filter, so it
        /// tracks the filter's node; UpdateFilter sets that to m_structNode.Identifier, which keeps
        /// the two in step after LoadDataFrom.
        /// </summary>
        private byte[] CurrentInspReport
        {
            get
            {
                return ModeWindow1DB.CurrentDBUserSettings.InspReportForNode[uscInspReport.Filter.NodeID];
            }
            set
            {
                ModeWindow1DB.CurrentDBUserSettings.InspReportForNode[uscInspReport.Filter.NodeID] = value;
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Any object that is not a StructNode leaves the page untouched. Otherwise the control's
        /// delegates are wired first, then a filter is chosen and bound, and finally only cached
        /// data is shown; nothing is fetched from the server here.
        /// </summary>
        public override void LoadDataFrom(object dataObject)
        {                        
            m_structNode = dataObject as StructNode;
            if ( m_structNode == null )
                return;

            MainForm.UseWaitCursorForLongOperation();
            uscInspReport.InitReport(
                new InspReportUserControl.CreateReportDelegate(CreateNewReport),
                new InspReportUserControl.ChangeParametersDelegate(ChangeParameters),
                new InspReportUserControl.CreateXlsReportDelegate(CreateXlsNewReport));
            InspRep_FilterDO filter = null;
            string[] paramTypeFullNames = null;

            // Asks the connection for the parameter type names of the server method
            // BeginGetInspectionReport; if the query fails or yields null, a plain filter is used.
            if (MainForm.CurConnectController.TryGetParameterTypeFullNamesForMethod("BeginGetInspectionReport", 1, out paramTypeFullNames)
                                    && paramTypeFullNames != null)
            {
                // Only the first parameter's full type name is compared; any other type name
                // selects the plain filter.
                bool extendedFilter = (paramTypeFullNames[0].Equals(typeof(InspRep_FilterDO_Extended).FullName));
                LoadInspReportParams(extendedFilter, out filter);
                if (filter == null)
                    //Создаём стандартный фильтр
                    CreateDefaultFilter(extendedFilter, out filter);
            }
            else
            {
                LoadInspReportParams(false, out filter);
                if (filter == null)
                    //Создаём стандартный фильтр
                    CreateDefaultFilter(false, out filter);
            }
            
            
                                                
            // From here on CurrentInspReport keys off this filter's NodeID.
            uscInspReport.Filter = filter;

            Visible = true;

            // False means neither this node nor any ancestor has a cached report (or the cached
            // one could not be shown), so the control shows its not-created state until the user
            // requests a report.
            if (!TryFormReport())
            {
                uscInspReport.ShowNotCreatedReport();
            }
        }

        /// <summary>
        /// The filter is saved first, while the control still holds it, so the next LoadDataFrom
        /// can restore it; the controller is released afterwards.
        /// </summary>
        public override void FreeDataLoaded()
        {
            //Сохраняем текущие параметры формирования отчёта
            SaveInspReportParams();

            if (m_inspReportController != null)
            {
                m_inspReportController.Dispose();
                m_inspReportController = null;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Callback from the user control: fetches a fresh report for the current filter, records
        /// the actual time bounds for two interval modes, caches the result under the filter's node
        /// and displays it. Any exception is routed to MainForm.TreatVDException, wrapped in a
        /// VDException if it is not one already.
        /// </summary>
        public void CreateNewReport()
        {
            if (m_structNode == null)
                return;

            try
            {
                MainForm.UseWaitCursorForLongOperation();

                if (m_inspReportController == null)
                {
                    m_inspReportController = new InspReportController(MainForm.CurConnectController);
                }                

                InspRepDataDO insprepForms =
                    m_inspReportController.GetInspReport(uscInspReport.Filter);
                                
                // Only a non-empty first-level machine collection counts as data; otherwise the
                // control shows its no-data state and nothing is cached.
                if (insprepForms.InspRepMachines.Count > 0)
                {
                    //Считываем фактические интервалы обследований
                    if (uscInspReport.Filter.TimeInterval.Equals(InspRepTimeIntervalFilter.AfterLastInspect))
                    {
                        ((InspRep_FilterDO_Extended)uscInspReport.Filter).CalculatedTimeFrom = (DateTime)insprepForms.TimeFrom;
                        ((InspRep_FilterDO_Extended)uscInspReport.Filter).CalculatedTimeTo = (DateTime)insprepForms.TimeTo;
                    }
                    else if(uscInspReport.Filter.TimeInterval.Equals(InspRepTimeIntervalFilter.BeforeIncrement))
                    {
                        ((InspRep_FilterDO_Extended)uscInspReport.Filter).CalculatedTimeFrom = ((InspRep_FilterDO_Extended)uscInspReport.Filter).TimeFrom;
                        ((InspRep_FilterDO_Extended)uscInspReport.Filter).CalculatedTimeTo = ((InspRep_FilterDO_Extended)uscInspReport.Filter).TimeTo;
                    }

                    // Cached before display so a later TryFormReport for this node, or for a node
                    // below it, can show it without a server call.
                    SaveCurrentInspReportDO(insprepForms);
                    uscInspReport.LoadInspections(insprepForms, RefTable, null);
                }
                else
                {
                    uscInspReport.ShowNoData();
                }
            }
            catch (VDException concernedException)
            {
                MainForm.TreatVDException(concernedException);
            }
            catch (Exception concernedException)
            {
                MainForm.TreatVDException(new VDException(concernedException));
            }
        }

        /// <summary>
        /// Callback from the user control for Excel export. Machine descriptions are collected
        /// before the Excel check, so the dictionary is refreshed even when Excel is missing. Excel
        /// is detected by its COM ProgID; a null type means it is not registered and the export
        /// stops after a message.
        /// </summary>
        public void CreateXlsNewReport()
        {
            if (m_structNode == null)
                return;

            //Заполняем список название оборудования и моделей по идентификатору
            m_MachineDescForXlsReportCollection.Clear();
            CollectMachinesDescriptionForXls();

            //Проверяем существование приложения Excel на компьютере
            Type objExcelType = Type.GetTypeFromProgID("Excel.Application");
            if (objExcelType == null)
            {
                MessageBox.Show("Приложение Microsoft Excel не найдено");
                return;
            }

            try
            {
                MainForm.UseWaitCursorForLongOperation();

                if (m_inspReportController == null)
                {
                    m_inspReportController = new InspReportController(MainForm.CurConnectController);
                }

                // Hands ProcessXls, the progress subscribe and unsubscribe callbacks and
                // ShowNoData to the controller, which decides when they are invoked; this page
                // only supplies the callbacks.
                m_inspReportController.GetInspReportForXls(new ProcessXlsDelegate(ProcessXls), new SubUnsubUpdateProgressDelegate(SubscribeUpdateProgress)
                                                                                        , new SubUnsubUpdateProgressDelegate(UnsubscribeUpdateProgress), new ShowNoDataDelegate(uscInspReport.ShowNoData));
            }
            catch (VDException concernedException)
            {
                MainForm.TreatVDException(concernedException);
            }
            catch (Exception concernedException)
            {
                MainForm.TreatVDException(new VDException(concernedException));
            }
        }

        /// <summary>
        /// Raises the progress event only when at least one handler has been subscribed through
        /// SubscribeUpdateProgress.
        /// </summary>
        private void ShowXlsProgress(string description, int progressValue)
        {
            if (m_UpdateProgress != null)
                m_UpdateProgress(this, new XlsProgressEventArgs(description, progressValue));
        }

        /// <summary>
        /// Maps a machine index into the 5 to 95 progress band; the value never reaches 95 because
        /// index+1 is at most max. Example with max 3: index 0 gives 5 + 90*1/4 = 5 + 22 = 27,
        /// index 2 gives 5 + 270/4 = 5 + 67 = 72.
        /// </summary>
        private int GetXlsProgressValue(int index, int max)
        {
            int v = 90;
            return 5 + (int)((v * (double)(index + 1)) / (max + 1)); 
        }

        /// <summary>
        /// Writes one workbook per machine of the first machine group that has inspections, adding
        /// only inspections whose date text is not yet found in that workbook. The filter on the
        /// control is temporarily rewritten for each inspection date and restored afterwards.
        /// Returns NO_DATA when the first fetch has no machine groups, otherwise OK, even if no
        /// machine had inspections.
        /// </summary>
        public ProcessXlsState ProcessXls(GetInspReportDelegate dlgtGetInspReport)
        {
            ShowXlsProgress(BEGIN_PROGRESS_MESSAGE, (int)BEGIN_PROGRESS_VALUE);

            AnalysisModeController anModController = new AnalysisModeController(MainForm.CurConnectController);
            List<Guid> machinesId = new List<Guid>();
            string machName = "";
            string path = "";
            string plantName = "";
            // The Personal special folder is the user's Documents folder; every workbook is
            // written there.
            string directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string extention = ".xls";

            ShowXlsProgress(WORK_BEGIN_PROGRESS_MESSAGE, (int)WORK_BEGIN_PROGRESS_VALUE);

            InspectionsListDO il = new InspectionsListDO();
            // The first fetch uses the filter exactly as the user set it, only to obtain the list
            // of machines.
            InspRepDataDO insprepForms = dlgtGetInspReport(uscInspReport.Filter);
            InspRepDataDO insprepForms2 = null;

            if (insprepForms.InspRepMachines.Count > 0)
            {
                // Only group 0 of InspRepMachines is walked; any further groups are ignored.
                for (int i = 0; i < insprepForms.InspRepMachines[0].Count; i++)
                {
                    plantName = insprepForms.InspRepMachines[0][i].PlantName;
                    string divisionName = insprepForms.InspRepMachines[0][i].ShopName;
                    machName = insprepForms.InspRepMachines[0][i].MachineName;
                    ShowXlsProgress(machName, GetXlsProgressValue(i, insprepForms.InspRepMachines[0].Count));
                    il = anModController.GetInspectionsList(insprepForms.InspRepMachines[0][i].MachineID);
                    // The list holds only the current machine, so LoadXlsInspections is restricted
                    // to it.
                    machinesId.Clear(); machinesId.Add(insprepForms.InspRepMachines[0][i].MachineID);
                    if (il.InspectionsDetail.Count > 0)
                    {                        
                        // File name is plant and machine name joined by an underscore, e.g. plant
                        // P1 and machine M2 give Documents\P1_M2.xls; the names are used as they
                        // come.
                        path = directory + "\\" + plantName + "_" + machName + extention;

                        int j = 0;
                        bool noIoErrorsInTemplateFile = true;
                        // Up to five attempts to open the file for reading, used only as an
                        // existence and access check. A missing file gets a blank workbook created
                        // and counts as an attempt, so a missing file normally succeeds on the
                        // second pass. Any other IOException (for example a lock) shows a warning;
                        // if the fifth attempt (j == 4) also fails the user is told and the
                        // machine is skipped.
                        while (j < 5)
                        {
                            try
                            {
                                using (FileStream fstream = File.Open(path, FileMode.Open, FileAccess.Read))
                                { fstream.Close(); break; }

                            }
                            catch (IOException ex)
                            {
                                if (ex is FileNotFoundException || ex.Message.Contains("не найден"))
                                {
                                    ExcelDocument ped = new ExcelDocument();
                                    ped.SaveAs(path);
                                    ped.Close(true);
                                    j++;
                                }
                                else
                                {
                                    MessageBox.Show(null, ex.Message, @"Предупреждение",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    if (j >= 4)
                                    {
                                        MessageBox.Show(@"Не удалось получить доступ к файлу: " + path + " Запись в файл будет пропущена.");
                                        noIoErrorsInTemplateFile = false;
                                    }
                                    j++;
                                }
                            }
                        }

                        if (noIoErrorsInTemplateFile)
                        {
                            // These five filter fields are overwritten for every inspection below
                            // and are restored after the try/catch, whether or not the export
                            // threw.
                            var savedTimeFrom = uscInspReport.Filter.TimeFrom;
                            var savedTimeTo = uscInspReport.Filter.TimeTo;
                            var savedTimeInterval = uscInspReport.Filter.TimeInterval;
                            var savedPointNamesFilter = uscInspReport.Filter.PointNamesFilter;
                            var savedTachoParameters = uscInspReport.Filter.TachoParametersInParametersFilter;
                            bool trig = false;
                            ExcelDocument ped = new ExcelDocument(path);

                            try
                            {
                                int machCount = 0;

                                foreach (KeyValuePair<Guid, InspectionDetail> item in il.InspectionsDetail)
                                {
                                    // From and To both equal the inspection moment with
                                    // BeforeIncrement, so the fetch returns data for that single
                                    // inspection, labelled by point names.
                                    uscInspReport.Filter.TimeFrom = item.Value.Date;
                                    uscInspReport.Filter.TimeTo = item.Value.Date;
                                    uscInspReport.Filter.TimeInterval = InspRepTimeIntervalFilter.BeforeIncrement;
                                    uscInspReport.Filter.PointNamesFilter = InspRepPointNamesFilter.PointName;
                                    //Перевод даты для шаблона
                                    string Date = item.Value.Date.ToString("dd.MM.yyyy");
                                    string time = item.Value.Date.ToString("HH:mm:ss");
                                    if (time.Substring(0, 1) == "0")
                                        time = time.Substring(1, time.Length - 1);
                                    //Перевод даты для шаблона (end)
                                    trig = ped.FindDateValue(Date + "  " + time);

                                    // Inspections whose text FindDateValue finds are skipped; the
                                    // rest are fetched with tachometer parameters switched on for
                                    // that single call and written into the open workbook.
                                    if (!trig)
                                    {
                                        uscInspReport.Filter.TachoParametersInParametersFilter = true;
                                        insprepForms2 = dlgtGetInspReport(uscInspReport.Filter);
                                        uscInspReport.Filter.TachoParametersInParametersFilter = false;

                                        uscInspReport.LoadXlsInspections(insprepForms2, RefTable, m_MachineDescForXlsReportCollection, machinesId, ped, machCount);
                                    }
                                    // Counts every inspection in iteration order, including
                                    // skipped ones, so the index passed to LoadXlsInspections is
                                    // the inspection's position, not the number already written.
                                    machCount++;
                                }                                
                                ped.Close(true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                                ped.Close(false);
                            }
                            uscInspReport.Filter.TimeFrom = savedTimeFrom;
                            uscInspReport.Filter.TimeTo = savedTimeTo;
                            uscInspReport.Filter.TimeInterval = savedTimeInterval;
                            uscInspReport.Filter.PointNamesFilter = savedPointNamesFilter;
                            uscInspReport.Filter.TachoParametersInParametersFilter = savedTachoParameters;
                    }
                    }
                }

                //Завершаем
                ShowXlsProgress(END_PROGRESS_MESSAGE, (int)END_PROGRESS_VALUE);
                // The end progress message is sent only on this path; the NO_DATA return sends
                // none.
                return ProcessXlsState.PROCESS_XLS_OK;
            }
            else
            {
                return ProcessXlsState.PROCESS_XLS_NO_DATA;
            }
            
        }

        /// <summary>
        /// Clears the cached reports of every node, so TryFormReport finds nothing until new
        /// reports are created; the filter itself is persisted later by FreeDataLoaded.
        /// </summary>
        public void ChangeParameters()
        {
            //Чтобы окно сообщения о том, что нет данных удалялось.
            MainForm.UseWaitCursorForLongOperation();
            
            //Удаляем сформированные отчёты для всех узлов
            ModeWindow1DB.CurrentDBUserSettings.InspReportForNode.Clear();
        }

        /// <summary>
        /// Default filter: last inspection, measured parameters, working and reserve regions, node
        /// names, a range from seven days ago to today and a weekly increment from today. The flag
        /// only picks the concrete type; UpdateFilter then binds it to the current node.
        /// </summary>
        private void CreateDefaultFilter(bool isExtendedFilter, out InspRep_FilterDO filter)
        {
            
            if (isExtendedFilter)
                filter = new InspRep_FilterDO_Extended();
            else
                filter = new InspRep_FilterDO();

            filter.TimeInterval = InspRepTimeIntervalFilter.LastInspect;
            filter.ParametersFilter = InspRepParametersFilter.MeasParameters;
            filter.RegionsFilter = InspRepRegionsFilter.WorkAndReserv;
            filter.PointNamesFilter = InspRepPointNamesFilter.NodeName;
            filter.TimeFrom = DateTime.Today - TimeSpan.FromDays(7);
            filter.TimeTo = DateTime.Today;
            filter.IncrementDate = DateTime.Today;
            filter.IncrementType = InspRepIncrementType.Week;

            UpdateFilter(filter);
        }

        /// <summary>
        /// Sets NodeType from the runtime type of m_structNode, leaving it unchanged for any other
        /// type, and always retargets NodeID to this node. It is applied to restored filters too,
        /// so a filter saved while another node was open follows the current node.
        /// </summary>
        private void UpdateFilter(InspRep_FilterDO filter)
        {
            if (m_structNode is OrganizationNode)
                filter.NodeType = InspRepNodeType.Organization;
            else if (m_structNode is PlantNode)
                filter.NodeType = InspRepNodeType.Plant;
            else if (m_structNode is DivisionNode)
                filter.NodeType = InspRepNodeType.Division;
            else if (m_structNode is WorkShopNode)
                filter.NodeType = InspRepNodeType.WorkShop;
            else if (m_structNode is MachineNode)
                filter.NodeType = InspRepNodeType.Machine;

            filter.NodeID = m_structNode.Identifier;
        }

        /// <summary>
        /// Returns false for missing or zero-length bytes; otherwise deserializes the cached
        /// report. Deserialization errors propagate to the caller, where TryFormReport's catch
        /// reports them.
        /// </summary>
        private bool LoadInspReportForNode(Guid Identifier, out InspRepDataDO inspRepDataDO)
        {
            inspRepDataDO = null;
            byte[] data = ModeWindow1DB.CurrentDBUserSettings.InspReportForNode[Identifier];

            if (data == null)
                return false;

            using (MemoryStream strimTemp = new MemoryStream(data))
            {
                if (strimTemp.Length == 0)
                    return false;

                BinaryFormatter formaterTemp = new BinaryFormatter();
                
                inspRepDataDO = 
                    (InspRepDataDO)formaterTemp.Deserialize(strimTemp);
                
                strimTemp.Close();
            }

            return true;
        }
        
        /// <summary>
        /// Same decoding as LoadInspReportForNode, but for the node of the current filter and with
        /// no success flag: the out value stays null when nothing is stored.
        /// </summary>
        private void LoadCurrentInspReportDO(out InspRepDataDO inspRepDataDO)
        {
            inspRepDataDO = null;

            if (CurrentInspReport == null)
                return;

            using (MemoryStream strimTemp = new MemoryStream(CurrentInspReport))
            {
                if (strimTemp.Length == 0)
                    return;

                BinaryFormatter formaterTemp = new BinaryFormatter();

                inspRepDataDO =
                    (InspRepDataDO)formaterTemp.Deserialize(strimTemp);

                strimTemp.Close();
            }
        }

        /// <summary>
        /// Serializes into memory, rewinds and reads back every byte; the result is stored only
        /// under the current filter's NodeID, not under ancestors.
        /// </summary>
        private void SaveCurrentInspReportDO(InspRepDataDO inspRepDataDO)
        {
            using (MemoryStream strimTemp = new MemoryStream())
            {
                BinaryFormatter formaterTemp = new BinaryFormatter();
                formaterTemp.Serialize(strimTemp, inspRepDataDO);
                strimTemp.Position = 0;

                BinaryReader br = new BinaryReader(strimTemp);                

                CurrentInspReport = br.ReadBytes((int)br.BaseStream.Length);

                strimTemp.Close();
            }
        }

      

        /// <summary>
        /// Leaves the filter null when nothing is stored, the bytes are empty, or deserialization
        /// or the cast fails; the caller then creates a default. In extended mode a stored plain
        /// filter fails the cast and is discarded. In plain mode a stored extended filter is
        /// accepted but passed through Clone. UpdateFilter runs only on success.
        /// </summary>
        private void LoadInspReportParams(bool isExtendedFilter, out InspRep_FilterDO filter)
        {
            filter = null;

            if (CurrentInspReportParams == null)
                return;

            using (MemoryStream strimTemp = new MemoryStream(CurrentInspReportParams))
            {
                if (strimTemp.Length == 0)
                    return;

                BinaryFormatter formaterTemp = new BinaryFormatter();

                try
                {
                    if (isExtendedFilter)
                    {
                        filter =
                        (InspRep_FilterDO_Extended)formaterTemp.Deserialize(strimTemp);
                    }
                    else
                    {
                        filter =
                        (InspRep_FilterDO)formaterTemp.Deserialize(strimTemp);

                        if (filter is InspRep_FilterDO_Extended)
                            filter = (InspRep_FilterDO)filter.Clone();
                    }
                    

                }
                catch
                {
                    filter = null;
                    return;
                }

                strimTemp.Close();
            }

            UpdateFilter(filter);
        }

        /// <summary>
        /// Serializes the whole control filter, NodeID included; the stored NodeID is overwritten
        /// by UpdateFilter on the next load.
        /// </summary>
        private void SaveInspReportParams()
        {
            using (MemoryStream strimTemp = new MemoryStream())
            {
                BinaryFormatter formaterTemp = new BinaryFormatter();
                formaterTemp.Serialize(strimTemp, uscInspReport.Filter);
                strimTemp.Position = 0;

                BinaryReader br = new BinaryReader(strimTemp);

                CurrentInspReportParams = br.ReadBytes((int)br.BaseStream.Length);

                strimTemp.Close();
            }
        }

        /// <summary>
        /// Walks ParentNode links upward until a node with a cached report is found, stopping with
        /// false at an OrganizationNode or a null parent. hasOwnDO is true only when the report
        /// belongs to m_structNode itself. Example: a machine with no cache under a workshop that
        /// has one yields the workshop's report and hasOwnDO false.
        /// </summary>
        private bool FindUpperNodeWithExistingReportDO(StructNode structNode, out InspRepDataDO inspRepDataDO, out bool hasOwnDO)
        {
            hasOwnDO = false;
            inspRepDataDO = null;

            if (structNode == null)
                return false;

            if (!LoadInspReportForNode(structNode.Identifier, out inspRepDataDO))
                if (structNode is OrganizationNode)
                    return  false;
                else
                    return FindUpperNodeWithExistingReportDO(structNode.ParentNode, out inspRepDataDO, out hasOwnDO);

            if (m_structNode == structNode)
                hasOwnDO = true;

            return true;
        }

        /// <summary>
        /// A report borrowed from an ancestor is narrowed to the machines under the current node;
        /// the node's own report is shown whole (null machine list). Any exception is reported and
        /// the page falls back to its not-created state.
        /// </summary>
        private bool TryFormReport()
        {

            try
            {
                InspRepDataDO inspRepDataDO;
                bool hasOwnDO;
                if (!FindUpperNodeWithExistingReportDO(m_structNode, out inspRepDataDO, out hasOwnDO))
                    return false;
                List<Guid> machinesIds = new List<Guid>();
                if (!hasOwnDO)
                {
                    if (!CollectMachinesIDs(machinesIds))
                        return false;
                }
                else
                    machinesIds = null;

                return uscInspReport.LoadInspections(inspRepDataDO, RefTable, machinesIds);
            }
            catch (Exception ex)
            {
                MainForm.TreatVDException(new VDException(ex));
                return false;
            }
        }

        /// <summary>
        /// Dispatches on the runtime type of m_structNode; false for OrganizationNode or any
        /// unlisted type, which makes TryFormReport give up on a borrowed report.
        /// </summary>
        private bool CollectMachinesIDs(List<Guid> lstMachGuids)
        {            
            if (m_structNode is OrganizationNode)
                return false;
            else if (m_structNode is PlantNode)
            {
                //Обходим все цехи и подразделения
                CollectMachinesIDs((PlantNode)m_structNode, lstMachGuids);
                
            }
            else if (m_structNode is DivisionNode)
            {
                CollectMachinesIDs((DivisionNode)m_structNode, lstMachGuids);
            }
            else if (m_structNode is WorkShopNode)
            {
                CollectMachinesIDs((WorkShopNode)m_structNode, lstMachGuids);
            }
            else if (m_structNode is MachineNode)
            {
                CollectMachinesIDs((MachineNode)m_structNode, lstMachGuids);
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Node collections are indexed from 1 to Count inclusive. Each child is a DivisionNode or
        /// else is cast to WorkShopNode; divisions recurse, so nested divisions are flattened into
        /// one list.
        /// </summary>
        private void CollectMachinesIDs(PlantNode plantNode, List<Guid> lstMachGuids)
        {
            if (plantNode == null)
                return;

            for (int i = 1; i <= plantNode.DivisionsAndWorkShops.Count; i++)
            {
                DivisionOrWorkShopNode devOrWSNode = plantNode.DivisionsAndWorkShops[i];

                if (devOrWSNode is DivisionNode)
                    CollectMachinesIDs((DivisionNode)devOrWSNode, lstMachGuids);
                else
                    CollectMachinesIDs((WorkShopNode)devOrWSNode, lstMachGuids);
            }
        }

        /// <summary>
        /// Same walk as for a plant, used for nested divisions at any depth.
        /// </summary>
        private void CollectMachinesIDs(DivisionNode divisionNode, List<Guid> lstMachGuids)
        {
            if (divisionNode == null)
                return;

            for (int i = 1; i <= divisionNode.DivisionsAndWorkShops.Count; i++)
            {
                DivisionOrWorkShopNode devOrWSNode = divisionNode.DivisionsAndWorkShops[i];

                if (devOrWSNode is DivisionNode)
                    CollectMachinesIDs((DivisionNode)devOrWSNode, lstMachGuids);
                else
                    CollectMachinesIDs((WorkShopNode)devOrWSNode, lstMachGuids);
            }            
        }

        /// <summary>
        /// Appends every machine of the workshop without checking for duplicates.
        /// </summary>
        private void CollectMachinesIDs(WorkShopNode workShop, List<Guid> lstMachGuids)
        {
            if (workShop == null)
                return;

            for (int i = 1; i <= workShop.Machines.Count; i++)
            {
                MachineNode machNode = workShop.Machines[i];
                lstMachGuids.Add(machNode.Identifier);
            }
        }

        private void CollectMachinesIDs(MachineNode machNode, List<Guid> lstMachGuids)
        {
            if (machNode == null)
                return;

            lstMachGuids.Add(machNode.Identifier);
        }

        /// <summary>
        /// Mirrors CollectMachinesIDs but fills m_MachineDescForXlsReportCollection;
        /// CreateXlsNewReport ignores the return value, so for an OrganizationNode the export runs
        /// with an empty dictionary.
        /// </summary>
        private bool CollectMachinesDescriptionForXls()
        {
            if (m_structNode is OrganizationNode)
                return false;
            else if (m_structNode is PlantNode)
            {
                //Обходим все цехи и подразделения
                CollectMachinesDescriptionForXls((PlantNode)m_structNode);
            }
            else if (m_structNode is DivisionNode)
            {
                CollectMachinesDescriptionForXls((DivisionNode)m_structNode);
            }
            else if (m_structNode is WorkShopNode)
            {
                CollectMachinesDescriptionForXls((WorkShopNode)m_structNode);
            }
            else if (m_structNode is MachineNode)
            {
                CollectMachinesDescriptionForXls((MachineNode)m_structNode);
            }
            else
                return false;

            return true;
        }

        private void CollectMachinesDescriptionForXls(PlantNode plantNode)
        {
            if (plantNode == null)
                return;

            for (int i = 1; i <= plantNode.DivisionsAndWorkShops.Count; i++)
            {
                DivisionOrWorkShopNode devOrWSNode = plantNode.DivisionsAndWorkShops[i];

                if (devOrWSNode is DivisionNode)
                    CollectMachinesDescriptionForXls((DivisionNode)devOrWSNode);
                else
                    CollectMachinesDescriptionForXls((WorkShopNode)devOrWSNode);
            }
        }

        private void CollectMachinesDescriptionForXls(DivisionNode divisionNode)
        {
            if (divisionNode == null)
                return;

            for (int i = 1; i <= divisionNode.DivisionsAndWorkShops.Count; i++)
            {
                DivisionOrWorkShopNode devOrWSNode = divisionNode.DivisionsAndWorkShops[i];

                if (devOrWSNode is DivisionNode)
                    CollectMachinesDescriptionForXls((DivisionNode)devOrWSNode);
                else
                    CollectMachinesDescriptionForXls((WorkShopNode)devOrWSNode);
            }
        }

        /// <summary>
        /// Records each machine's model name and device short name under its identifier.
        /// </summary>
        private void CollectMachinesDescriptionForXls(WorkShopNode workShop)
        {
            if (workShop == null)
                return;

            for (int i = 1; i <= workShop.Machines.Count; i++)
            {
                MachineNode machNode = workShop.Machines[i];
                MachineDescriptionForXlsReportDO machDescForXlsReportDO = new MachineDescriptionForXlsReportDO();
                machDescForXlsReportDO.MachineModelName = machNode.ModelMachine.MMProperties.Name;
                machDescForXlsReportDO.DeviceModelName = GetDeviceModelShortName(machNode);
                m_MachineDescForXlsReportCollection.Add(machNode.Identifier, machDescForXlsReportDO);
            }
        }

        /// <summary>
        /// Single-machine counterpart of the workshop case; a null node adds nothing.
        /// </summary>
        private void CollectMachinesDescriptionForXls(MachineNode machNode)
        {
            if (machNode != null)
            {
                MachineDescriptionForXlsReportDO machDescForXlsReportDO = new MachineDescriptionForXlsReportDO();
                machDescForXlsReportDO.MachineModelName = machNode.ModelMachine.MMProperties.Name;
                machDescForXlsReportDO.DeviceModelName = GetDeviceModelShortName(machNode);
                m_MachineDescForXlsReportCollection.Add(machNode.Identifier, machDescForXlsReportDO);
            }
        }

        /// <summary>
        /// Every element overwrites the result, so the name returned is that of the last element,
        /// or empty when the model has no elements. Each lookup tries the reference table first,
        /// then the first device tool-strip piece whose DeviceTypeId equals the numeric type, and
        /// finally the enum name.
        /// </summary>
        private string GetDeviceModelShortName(MachineNode machNode)
        {
            string deviceModelShortName = "";

            for (int i = 1; i <= machNode.ModelMachine.Elements.Count; i++)
            {
                MachineModelElementNode element = machNode.ModelMachine.Elements[i];
                DataSourceTypes devType = element.Model.ElementModelPropertes.DeviceType;
                RefTableDeviceTypeBase refTableType = RefTable.DeviceTypes.GetDeviceType(devType);
                if (refTableType != null)
                    deviceModelShortName = refTableType.DeviceTypeShortName;
                else
                {
                    IToolStripMenuForDevicesCompatible stripMenu = DeviceCapabilitiesSupport.GetFirstToolStripPieceFor(x => x.DeviceTypeId.Equals((int)devType));
                    deviceModelShortName = (stripMenu != null) ? stripMenu.LocalizedDeviceShortName : devType.ToString();
                }
            }            
            
            return deviceModelShortName;
        }

        /// <summary>
        /// Handlers are added and removed only through the two callbacks handed to the controller;
        /// ShowXlsProgress raises it.
        /// </summary>
        private event EventHandler<XlsProgressEventArgs> m_UpdateProgress;

        private void SubscribeUpdateProgress(EventHandler<XlsProgressEventArgs> ehXlsProgressChanged)
        {
            m_UpdateProgress += ehXlsProgressChanged;
        }

        private void UnsubscribeUpdateProgress(EventHandler<XlsProgressEventArgs> ehXlsProgressChanged)
        {
            m_UpdateProgress -= ehXlsProgressChanged;
        }

        #endregion

        #region Dispose, clean up

        /// <summary>
        /// Disposes the designer container before the base class; m_inspReportController is
        /// released in FreeDataLoaded, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
