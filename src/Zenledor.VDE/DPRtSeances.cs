/*
 * Shows, for one real-time device node, a table of recorded seances, the progress of the seance
 * being recorded and the device memory use, all refreshed by periodic commands that the node's
 * RealTimeClientDispatcher runs. LoadDataFrom takes the node and subscribes to its connection,
 * regime and parameter events; connection and regime changes create or remove up to three periodic
 * commands, at most one per type, kept in m_PeriodicCommands. One OnResultsReceived handler reads
 * each finished command's result, caches memory and current-seance data in fields and pushes them,
 * or a new seance list, to the controls, marshalling onto the UI thread with Invoke. The
 * IsValidedStaticData flag decides whether the table is rebuilt, and StopUpdate, called from
 * FreeDataLoaded, removes the commands, drops the subscriptions and blanks the page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDERealtime;
using Zenledor.VDE.GUICommon;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
    /// <summary>
    /// DataPage для отображения списка сеансов, текущего сеанса и памяти прибора.
    /// </summary>
    internal class DPRtSeances : DataPage
    {
        #region Constants

        /// <summary>
        /// Имя ресурса с именем страницы.
        /// </summary>
        public static string CaptionResName = "titleSeancesViewPage";
        /// <summary>
        /// Имя ресурса с иконкой страницы.
        /// </summary>
        public static string IconResName = "Realtime_ShowSeanceList";
        /// <summary>
        /// Размер иконки.
        /// </summary>
        private const int ICON_SIZE = 16;
        /// <summary>
        /// Периодичность опроса прибора в мс для получения актуальной информации.
        /// </summary>
        private const int POLLING_PERIOD = 1000;

        #endregion Constants

        #region Data

        /// <summary>
        /// Объект модели прибора.
        /// </summary>
        private RTOnlineDeviceNode m_DeviceNode = null;
        /// <summary>
        /// Строка единиц измерения для объема данных.
        /// </summary>
        private string m_AddedDeviceMemoryUnit = null;
        /// <summary>
        /// Список для сбора информации о текущих сеансах.
        /// </summary>
        private List<SeanceDescriptionDO> m_FullSeancesList = null;
        /// <summary>
        /// Строка с информацией о текущем сеансе.
        /// </summary>
        private SeanceDescriptionDO m_CurrentSeance = null;
        /// <summary>
        /// Объект для привязки к DataGridView.
        /// </summary>
        private BindingSource m_BindingSource = null;
        /// <summary>
        /// Иконка для оформления строки.
        /// </summary>
        private Icon m_WarningIcon = null;
        /// <summary>
        /// Иконка для оформления записывающегося сеанса.
        /// </summary>
        private Image m_ExecutingImage = null;
        /// <summary>
        /// Признак целостности статических данных.
        /// </summary>
        private bool m_IsValidedStaticData = false;
        /// <summary>
        /// Синхронизатор доступа и изменения признака целостности статических данных.
        /// </summary>
        private object m_LockChangeIsValidedStaticData = new Object();
        /// <summary>
        /// Синхронизатор доступа к получению текущей информации с прибора.
        /// </summary>
        private object m_LockGetCurrentData = new Object();
        /// <summary>
        /// Set by DisconnectionBegins under m_LockGetCurrentData and cleared by DisconnectionEnded;
        /// while true, GetCurrentInfo skips querying the device and returns empty info.
        /// </summary>
        private bool m_IsDisconnectionBegins = false;
        /// <summary>
        /// Active periodic commands, keyed by type so each type has at most one entry; its count
        /// also decides when the dispatcher's results handler is attached or detached. Add, Remove
        /// and the snapshot in the results handler lock on the dictionary itself.
        /// </summary>
        private readonly Dictionary<PeriodicCommandDO.OperationTypes, PeriodicCommandDO> m_PeriodicCommands;
        /// <summary>
        /// Текущая информация о памяти прибора
        /// </summary>
        private DeviceMemoryInfoDO m_CurrentDeviceMemoryInfoDO;
        /// <summary>
        /// Текущая записывающаяся информация.
        /// </summary>
        private SeanceDescriptionDO m_CurrentExecutingSeanceDescriptionDO;
        /// <summary>
        /// Last seance array received from the GetSeanceList command; UpdateListOfSeances shows an
        /// empty table while it is still null.
        /// </summary>
        private SeanceDescriptionDO[] m_CurrentSeanceList;
        /// <summary>
        /// Regime taken from the latest ParamsEDChanged event; the results handler compares it with
        /// Seance to decide whether the live seance row in the table is updated.
        /// </summary>
        private RTOnlineDeviceRegimeStates m_CurrentDeviceRegime = RTOnlineDeviceRegimeStates.Undefined;
        #endregion Data

        #region Constructors

        /// <summary>
        /// Инициализирует страницу.
        /// </summary>
        public DPRtSeances()
        {
            // The designer must build the controls first, because the lines below set properties
            // on dgvSeances and the progress bars.
            InitializeComponent();

            // Only the designer columns appear, each bound through its DataPropertyName; the first
            // column has none and gets its content from RowPostPaint.
            dgvSeances.AutoGenerateColumns = false;
            // The grid is bound to this source rather than straight to a list, so
            // GetSelectedSeance and the paint handlers can map a grid row index to its
            // SeanceDescriptionDO.
            m_BindingSource = new System.Windows.Forms.BindingSource();
            // The memory bar formats its bottom text as an integer, while the seance bar shows a
            // time span on top and a date-time below.
            lpbDeviceMemory.BottomTextConverter = new GUICommon.DescriptionIntTextConverter();
            lpbCurrentSeance.TopTextConverter = new GUICommon.DescriptionTimeSpanTextConverter();
            lpbCurrentSeance.BottomTextConverter = new GUICommon.DescriptionDateTimeTextConverter();

            // Starts empty; commands are added only when the node reports a connection or a regime
            // change.
            m_PeriodicCommands = new Dictionary<PeriodicCommandDO.OperationTypes, PeriodicCommandDO>();
            m_CurrentDeviceMemoryInfoDO = null;
            m_CurrentExecutingSeanceDescriptionDO = null;
            m_CurrentSeanceList = null;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Свойство доступа к получению и изменению признака целостности статических данных.
        /// </summary>
        private bool IsValidedStaticData
        {
            // Both accessors take the same lock, as the flag is read and written from the results
            // handler as well as from the public methods.
            get
            {
                lock (m_LockChangeIsValidedStaticData)
                {
                    return m_IsValidedStaticData;
                }
            }

            set
            {
                lock (m_LockChangeIsValidedStaticData)
                {
                    m_IsValidedStaticData = value;
                }
            }
        }
        #endregion Properties

        #region Public methods

        /// <summary>
        /// Загружает в страницу данные предметной области.
        /// </summary>
        /// <param name="dataObject">Объект данных предметной области.</param>
        public override void LoadDataFrom(Object dataObject)
        {
            // Loading a node is not a user edit, so the page starts unchanged.
            IsChanged = false;

            // получение объекта модели состояния прибора
            m_DeviceNode = dataObject as RTOnlineDeviceNode;
            // With anything other than an RTOnlineDeviceNode the page subscribes to nothing and no
            // polling starts.
            if (m_DeviceNode == null)
            {
                return;
            }

            // Subscribes and, through an immediate connection-state call, starts the periodic
            // commands if the node is already connected.
            SubscribeToEvents();
        }

        /// <summary>
        /// Выгружает из страницы данные предметной области.
        /// </summary>
        public override void FreeDataLoaded()
        {
            // Releasing the page runs the same teardown as StopUpdate: commands removed, events
            // unsubscribed, display cleared.
            StopUpdate();
        }

        /// <summary>
        /// Устанавливает локализованные строки и загружает изображения ресурсов в
        /// визуальные компоненты страницы.
        /// </summary>
        protected override void LocalizeAndLoadImages()
        {
            // заголовки
            lblListOfSeancesCaption.Text = ResourceLoaderStr.GetString("lblSeancesList");
            // The checkbox caption is set here; its state drives the filter in
            // GetFilteredSeanceList.
            chkOnlyMathedSeanceID.Text = ResourceLoaderStr.GetString("chkOnlyMathedSeanceID");

            // Headers come from resources and replace the designer's text; the first column keeps
            // its blank header since it only holds an icon.
            dgvcBeginTime.HeaderText = ResourceLoaderStr.GetString("columnBeginTime");
            dgvcEndTime.HeaderText = ResourceLoaderStr.GetString("columnEndTime");
            dgvcDuration.HeaderText = ResourceLoaderStr.GetString("columnDuration");
            dgvcState.HeaderText = ResourceLoaderStr.GetString("columnState");
            dgvcDataSizeInMb.HeaderText = ResourceLoaderStr.GetString("columnDataSizeInMb");
            dgvcTrendSizeInMb.HeaderText = ResourceLoaderStr.GetString("columnTrendSizeInMb");
            dgvcInspectionSizeInMb.HeaderText = ResourceLoaderStr.GetString("columnInspectionSizeInMb");

            // Both images are drawn in RowPostPaint: the warning icon for rows whose seance ID is
            // not matched, the bitmap for the matched seance being recorded.
            m_WarningIcon = ResourceLoaderGra.GetIcon("TriangelWarning");
            m_ExecutingImage = ResourceLoaderGra.GetBitmap("Realtime_SeanceStart_16x16");

            lblCurrentSeance.Text = ResourceLoaderStr.GetString("lblCurrentSeance");
            lblCurrentSeanceDurationCaption.Text = ResourceLoaderStr.GetString("lblCurrentSeanceDuration");
            lblCurrentSeanceElapsedCaption.Text = ResourceLoaderStr.GetString("lblCurrentSeanceElapsed");
            lblCurrentSeanceRemainderCaption.Text = ResourceLoaderStr.GetString("lblCurrentSeanceRemainder");

            lblDeviceMemory.Text = ResourceLoaderStr.GetString("lblDeviceMemory");
            lblDeviceMemoryTotalCaption.Text = ResourceLoaderStr.GetString("lblDeviceMemoryTotal");
            lblDeviceMemoryFillCaption.Text = ResourceLoaderStr.GetString("lblDeviceMemoryFill");
            lblDeviceMemoryEmptyCaption.Text = ResourceLoaderStr.GetString("lblDeviceMemoryEmpty");

            // The leading space separates number and unit, so a value of 512 is shown as "512"
            // plus a space and the unit text.
            m_AddedDeviceMemoryUnit = " " + ResourceLoaderStr.GetString("AddedDeviceMemoryUnit");
        }

        #endregion Super methods

        #region Display methods

        /// <summary>
        /// Выделяет жирным шрифтом строку записывающегося сеанса в DataGridView.
        /// </summary>
        /// <param name="sender">Объект посылающий событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void dgvSeances_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Every cell of the row being recorded is bold; other rows are reset to regular
            // explicitly, since cell styles can be reused between rows.
            if (String.Equals((m_BindingSource[e.RowIndex] as SeanceDescriptionDO).IsSeanceProcessed, true))
            {
                e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Bold);
            }
            else
            {
                e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Добавляет значок к строке таблицы.
        /// </summary>
        /// <param name="sender">Объект посылающий событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void dgvSeances_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // A 16 by 16 box at the row's left edge, centred vertically: for a row 22 pixels high
            // at Top 100, the box starts at 100 + (22 - 16) / 2 = 103. With row headers hidden,
            // the left edge is the narrow first column.
            Rectangle rect = new Rectangle(e.RowBounds.Left,
                            e.RowBounds.Top + (e.RowBounds.Height - ICON_SIZE) / 2,
                            ICON_SIZE,
                            ICON_SIZE);
            // Three outcomes: matched and being recorded gets the recording image, matched and
            // finished gets nothing, and an unmatched seance ID gets the warning icon whatever its
            // state.
            if (Equals(((m_BindingSource[e.RowIndex] as SeanceDescriptionDO).Device_SeanceID_IsMatched), true))
            {
                if (Equals(((m_BindingSource[e.RowIndex] as SeanceDescriptionDO).IsSeanceProcessed), true))
                {
                    e.Graphics.DrawImage(m_ExecutingImage, rect);
                }
            }
            else
            {
                e.Graphics.DrawIcon(m_WarningIcon, rect);
            }
        }

        /// <summary>
        /// Обновляет отображение таблицы после измениения признака отображения только совпадающих.
        /// </summary>
        /// <param name="sender">Объект посылающий событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void chkOnlyMathedSeanceID_CheckStateChanged(object sender, EventArgs e)
        {
            // Rebuilds the grid's data source from the last full list, so the filter applies at
            // once without waiting for the next poll.
            SetFilteredSeanceList(m_FullSeancesList);
        }
        #endregion Display methods

        #region Private methodss

        /// <summary>
        /// Подписывает на нужные события моделей состояния/команд Device_
        /// </summary>
        private void SubscribeToEvents()
        {
            // Cached results from an earlier node are dropped so the first display after
            // subscribing does not mix in old data.
            m_CurrentDeviceMemoryInfoDO = null;
            m_CurrentExecutingSeanceDescriptionDO = null;

            // Each handler is removed before being added, so repeated loads of the same node leave
            // exactly one subscription per event.
            m_DeviceNode.ConnectionStateChanged -= _OnConnectionChanged;
            m_DeviceNode.ConnectionStateChanged += _OnConnectionChanged;
            m_DeviceNode.RegimeStateChanged -= _OnRegimeChanged;
            m_DeviceNode.RegimeStateChanged += _OnRegimeChanged;
            m_DeviceNode.ParamsEDChanged -= _ParamsEDForSeancesChanged;
            m_DeviceNode.ParamsEDChanged += _ParamsEDForSeancesChanged;
            // Connection changes only arrive as events, so the current state is fed in by hand;
            // when already connected this creates the commands right away.
            _OnConnectionChanged(null,
                new RTDeviceConnectionStateArgs(m_DeviceNode.ConnectionState));
        }

        #region Commands creation

        /// <summary>
        /// Создает указанную периодическую команду и начинает ее выполнение.
        /// При создании первой команды подписывается на получение результатов.
        /// </summary>
        /// <param name="operationType">Тип команды.</param>
        private void _CreatePeriodicCommand(PeriodicCommandDO.OperationTypes operationType)
        {
            // возможния исполнения программы без устройства
            if (m_DeviceNode == null)
            {
                // Allows the page to exist with no node loaded.
                return;
            }

            //Поток не требуется при отсутствии устройства в сети или для приборов не РТ2000
            if (m_DeviceNode.DeviceNode.DeviceGroup != DeviceGroups.MachineInterfacePRD)
            {
                // Every other device group gets no commands, so for it the page stays at its
                // cleared state.
                return;
            }

            // проверка на существование команды в списке,
            // если уже содержится то это состояние аналогично запуску команды
            if (operationType == PeriodicCommandDO.OperationTypes.Undefined)
            {
                // Undefined has no command to build and would reach the default branch below.
                return;
            }

            // A command of this type already runs, so calling again is a no-op; this is why the
            // connection and regime handlers can request commands freely.
            if (m_PeriodicCommands.ContainsKey(operationType))
            {
                return;
            }

            // обращение к коммуникационному компоненту
            RealTimeClientDispatcher dispatcher = m_DeviceNode.RTClientDispatcher;
            // Without a dispatcher nothing can be sent, and the command is not recorded, so a
            // later call may try again.
            if (dispatcher == null)
            {
                return;
            }

            // в случае неопределенности команды формируется ее сообщение
            // и список результатов, причем поддерживается список команд(не более одной)
            // каждого типа - контроль осуществляется по словарю m_PeriodicCommands
            PeriodicCommandDO periodicCommand = null;
            // Each type gets its own request data: memory uses only the device identifier, while
            // the current seance and the seance list also carry the system ID from the parent
            // machine.
            switch (operationType)
            {
                // Memory is polled every 3000, in the same units as POLLING_PERIOD, which is
                // documented as milliseconds.
                case PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo:
                    periodicCommand = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);
                    SeanceMetaDataBaseDO seanceMetaData = new SeanceMetaDataBaseDO(m_DeviceNode.DeviceNode.DeviceProperties.Identifier);
                    periodicCommand.OperationData = seanceMetaData;
                    periodicCommand.ExecutingPeriod = 3000;
                    break;
                // The recording seance is polled fastest, every POLLING_PERIOD, so the elapsed
                // time and progress bar advance each second.
                case PeriodicCommandDO.OperationTypes.GetDeviceCurrentSeanceInfo:
                    periodicCommand = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetDeviceCurrentSeanceInfo);
                    DeviceMetaDataDO deviceMetaDataDO = new DeviceMetaDataDO(m_DeviceNode.DeviceNode.DeviceProperties.Identifier, m_DeviceNode.ParentMachine.GetSystemIdForSeance());
                    periodicCommand.OperationData = deviceMetaDataDO;
                    periodicCommand.ExecutingPeriod = POLLING_PERIOD;
                    break;
                case PeriodicCommandDO.OperationTypes.GetSeanceList:
                    periodicCommand = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetSeanceList);
                    DeviceMetaDataDO seanceMetaDataDO = new DeviceMetaDataDO(m_DeviceNode.DeviceNode.DeviceProperties.Identifier, m_DeviceNode.ParentMachine.GetSystemIdForSeance());
                    periodicCommand.OperationData = seanceMetaDataDO;
                    periodicCommand.ExecutingPeriod = 5000;//постоянно спрашиваем чтобы можно было выловить новый сеанс
                    break;
                // Any new operation type needs a case both here and in _TestPeriodicResultKeys,
                // otherwise an exception is thrown.
                default:
                    throw new NotImplementedException("DPRtSeances: Отсутствует код для формирования команды указанного типа.");
            }

            // NewOperation tells the dispatcher to add the command rather than change an existing
            // one; _RemovePeriodicCommand sends a copy with ExcludeFromPeriodicExecution instead.
            periodicCommand.OperationStatus = PeriodicCommandDO.OperationStatuses.NewOperation;
            periodicCommand.IterationCount = -1;

            // подписка на получение результатов
            // выполняется только для первой команды
            if (m_PeriodicCommands.Count.Equals(0))
            {
                // One handler serves every command type, so it is attached only while the
                // dictionary is empty, just before its first entry; the preceding removal prevents
                // a double subscription.
                dispatcher.OnResultsReceived -= _TestPeriodicResultKeys;
                dispatcher.OnResultsReceived += _TestPeriodicResultKeys;
            }

            // включение команды в список периодического выполнения и добавление в общий список
            dispatcher.CreateOrModifyOperation(periodicCommand);
            lock (m_PeriodicCommands)
            {
                m_PeriodicCommands.Add(operationType, periodicCommand);
            }
        }

        /// <summary>
        /// Удаляет указанную ранее созданную периодическую команду.
        /// </summary>
        /// <param name="operationType">Тип команды.</param>
        private void _RemovePeriodicCommand(PeriodicCommandDO.OperationTypes operationType)
        {
            // возможния исполнения программы без устройества
            if (m_DeviceNode == null)
            {
                return;
            }

            // обращение к коммуникационной компоненте
            RealTimeClientDispatcher dispatcher = m_DeviceNode.RTClientDispatcher;
            if (dispatcher == null)
            {
                return;
            }

            // поиск в списке заданной команды и только потом её удаление
            if (!m_PeriodicCommands.ContainsKey(operationType))
            {
                return;
            }

            // The stored command is not altered; a copy made from it with the exclusion status
            // asks the dispatcher to stop running it.
            PeriodicCommandDO periodicCommand = PeriodicCommandDO.CreateNewCommandFrom(m_PeriodicCommands[operationType]);
            periodicCommand.OperationStatus = PeriodicCommandDO.OperationStatuses.ExcludeFromPeriodicExecution;
            dispatcher.CreateOrModifyOperation(periodicCommand);
            lock (m_PeriodicCommands)
            {
                m_PeriodicCommands.Remove(operationType);
            }
            // Once the last command is gone the results handler is detached, so a fresh first
            // command in _CreatePeriodicCommand attaches it again.
            if (m_PeriodicCommands.Count.Equals(0))
            {
               dispatcher.OnResultsReceived -= _TestPeriodicResultKeys;
            }
        }

        #endregion Commands creation

        #region Polling Machine

        /// <summary>
        /// Проверяет наличие результатов периодических команд в списке ключей,
        /// извлекает полученные результаты и отображает их.
        /// </summary>
        private void _TestPeriodicResultKeys(object sender, RealTimeClientDispatcher.ValidResultKeysEventArgs e)
        {
            // A results event without keys carries nothing for this page.
            if (e.KeysOFCommandWithResult == null)
            {
                return;
            }

            // The dispatcher that raised the event holds the results, so they are fetched from the
            // sender rather than from the node.
            RealTimeClientDispatcher dispatcher = sender as RealTimeClientDispatcher;
            if (dispatcher == null)
            {
                return;
            }

            bool isNeedDisplayCurrentInfo = false;
            // Working over a copy lets commands be added or removed by other handlers while this
            // loop runs, without changing the collection being enumerated.
            List<KeyValuePair<Zenledor.VDEConnectivity.PeriodicCommandDO.OperationTypes, Zenledor.VDEConnectivity.PeriodicCommandDO>> commands;
            lock (m_PeriodicCommands)
            {
                commands = new List<KeyValuePair<Zenledor.VDEConnectivity.PeriodicCommandDO.OperationTypes, Zenledor.VDEConnectivity.PeriodicCommandDO>>(m_PeriodicCommands);
            }
            foreach (KeyValuePair<Zenledor.VDEConnectivity.PeriodicCommandDO.OperationTypes, Zenledor.VDEConnectivity.PeriodicCommandDO> pc in commands)
            {
                // Only commands whose OperationID appears among the keys of ready results are
                // read; the others are skipped for this event.
                if (e.KeysOFCommandWithResult.Contains(pc.Value.OperationID))
                {
                    PeriodicCommandDO.PeriodicResultDO result = dispatcher.GetResultFor(pc.Value.OperationID);
                    switch (pc.Key)
                    {
                        // Memory and current-seance results are only cached here; one display at
                        // the end shows both, so an event carrying just one of them still shows
                        // the other's last value.
                        case Zenledor.VDEConnectivity.PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo:
                            isNeedDisplayCurrentInfo = true;
                            m_CurrentDeviceMemoryInfoDO = result.Result as DeviceMemoryInfoDO;
                            break;
                        case Zenledor.VDEConnectivity.PeriodicCommandDO.OperationTypes.GetDeviceCurrentSeanceInfo:
                            //отрисовка имеет смысл только если была получена информация
                            isNeedDisplayCurrentInfo = true;
                            m_CurrentExecutingSeanceDescriptionDO = result.Result as SeanceDescriptionDO;
                            break;
                        // The flag is cleared first so that UpdateListOfSeances always rebuilds
                        // the table from this new list.
                        case Zenledor.VDEConnectivity.PeriodicCommandDO.OperationTypes.GetSeanceList:
                            {
                                m_CurrentSeanceList = result.Result as SeanceDescriptionDO[];
                                IsValidedStaticData = false;
                                UpdateListOfSeances();
                            }
                            break;

                        default:
                            throw new NotImplementedException("DPRtSeances: Отсутствует код для обработки данных от команды указанного типа.");
                    }
                }
            }
            // An event that carried only the seance list leaves the memory and current-seance
            // panels as they were.
            if (isNeedDisplayCurrentInfo)
            {
                CurrentInfo_DO seancesInfo = new CurrentInfo_DO(m_CurrentDeviceMemoryInfoDO, m_CurrentExecutingSeanceDescriptionDO);
                // The live table row is updated only when the last reported regime is Seance.
                DisplayCurrentInfo(seancesInfo, String.Equals(m_CurrentDeviceRegime, RTOnlineDeviceRegimeStates.Seance));
            }
        }

        #endregion Polling Machine

        #region Get informatin events

        /// <summary>
        /// Обработчик события изменения состояния соединения.
        /// </summary>
        /// <param name="sender">Объект, инициализировавший событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void _OnConnectionChanged(object sender, RTDeviceConnectionStateArgs e)
        {
            // Creating is a no-op for commands that already exist, so repeated Connected events
            // are harmless.
            switch (e.ConnectionState)
            {
                case RTOnlineDeviceConnectionStates.Connected:
                    _CreatePeriodicCommand(PeriodicCommandDO.OperationTypes.GetSeanceList);
                    _CreatePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);
                    // The current-seance command starts only if a seance is being recorded at
                    // connect time; later regime changes add or remove it.
                    if (Equals(m_DeviceNode.RegimeState, RTOnlineDeviceRegimeStates.Seance))
                    {//Создаем только если обнаружили сеанс
                        _CreatePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceCurrentSeanceInfo);
                    }
                    break;
                case RTOnlineDeviceConnectionStates.Undefined:
                // Undefined is treated as a disconnect: all three commands are removed and the
                // results handler is detached with the last one.
                case RTOnlineDeviceConnectionStates.Disconnected:
                    _RemovePeriodicCommand(PeriodicCommandDO.OperationTypes.GetSeanceList);
                    _RemovePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);
                    _RemovePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceCurrentSeanceInfo);
                    break;
                // Other connection states leave the commands unchanged.
                default:
                    return;
            }
        }
        /// <summary>
        /// Обработчик события изменения состояния прибора.
        /// </summary>
        /// <param name="sender">Объект, инициализировавший событие.</param>
        /// <param name="e">Аргументы события.</param>
        private void _OnRegimeChanged(object sender, RTDeviceRegimeStateArgs e)
        {
            //1)В начале записи можем еще не знать в сети ли прибор
            //2)Не исключено очередное соединение
            _CreatePeriodicCommand(PeriodicCommandDO.OperationTypes.GetSeanceList);
            // Both base commands are requested on every regime change; since creation ignores
            // duplicates this only adds what is missing.
            _CreatePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);
            // Only entering Seance or Listening changes the current-seance command; other regimes
            // keep whatever is running.
            switch (e.regimeState)
            {
                case RTOnlineDeviceRegimeStates.Seance: // прибор переходит в режим записи сеанса
                    _CreatePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceCurrentSeanceInfo);
                    break;
                case RTOnlineDeviceRegimeStates.Listening://Прибор вышел из режима записи
                    _RemovePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceCurrentSeanceInfo);
                    break;
                default:
                    return;
            }
        }
        #endregion Get informatin events

        /// <summary>
        /// Отфильтровывает список сеансов по условию - чекбоксу.
        /// </summary>
        /// <param name="seanceList">Список текущих сеансов.</param>
        private List<SeanceDescriptionDO> GetFilteredSeanceList(List<SeanceDescriptionDO> seanceList)
        {
            // A null list passes through, and SetFilteredSeanceList then binds the grid to null.
            if (seanceList == null)
            {
                return null;
            }

            List<SeanceDescriptionDO> resultList = new List<SeanceDescriptionDO>();
            // With the box checked, FindAll returns a new list of matched seances only; unchecked,
            // the same list object is used, so the sort below also reorders the caller's list.
            if (chkOnlyMathedSeanceID.Checked)
            {
                resultList = seanceList.FindAll(x => x.Device_SeanceID_IsMatched == true);
            }
            else
            {
                resultList = seanceList;
            }
            //резервно отсортируем
            resultList.Sort(delegate(SeanceDescriptionDO x, SeanceDescriptionDO y)
                            {
                                return y.SeanceStartTime.CompareTo(x.SeanceStartTime);
                            });
            return resultList;
        }

        /// <summary>
        /// Отображает список сеансов и возможный текущий сеанс с учетом фильтра.
        /// </summary>
        /// <param name="seanceList">Список текущих сеансов.</param>
        private void SetFilteredSeanceList(List<SeanceDescriptionDO> seanceList)
        {
            List<SeanceDescriptionDO> resultList = GetFilteredSeanceList(seanceList);
            // The grid is rebound on each call, so it always shows the latest filtered list.
            m_BindingSource.DataSource = resultList;
            dgvSeances.DataSource = m_BindingSource;
        }

        /// <summary>
        /// Отображает память прибора и текущий сеанс из структуры.
        /// </summary>
        /// <param name="seancesInfo">Память и текущий сеанс.</param>
        private void DisplayCurrentInfo(CurrentInfo_DO seancesInfo, bool isSeanceRunning)
        {
            // Results may arrive off the UI thread; in that case the call is re-sent through
            // Invoke and waits for the UI thread to run it.
            if (!InvokeRequired)
            {
                if (seancesInfo != null)
                {
                    UpdateDeviceMemoryInfo(seancesInfo.DeviceMemoryInfo);
                    UpdateCurrentSeanceInfo(seancesInfo.CurrentSeanceInfo);
                    if (isSeanceRunning)
                    {
                        UpdateCurrentSeanceInfoListOfSeances(seancesInfo.CurrentSeanceInfo);
                    }
                }
                else
                {
                    // A null info object clears both panels as if both parts were missing.
                    UpdateDeviceMemoryInfo(null);
                    UpdateCurrentSeanceInfo(null);
                    if (isSeanceRunning)
                    {
                        UpdateCurrentSeanceInfoListOfSeances(null);
                    }
                }
            }
            else
            {
                // Re-enters this same method on the UI thread with the same two arguments, where
                // InvokeRequired is false.
                UpdateCurrentInfoDelegate d = new UpdateCurrentInfoDelegate(DisplayCurrentInfo);
                object[] parameters = { seancesInfo, isSeanceRunning };
                Invoke(d, parameters);
            }
        }

        /// <summary>
        /// Отображает информацию о памяти прибора.
        /// </summary>
        /// <param name="deviceMemoryInfoDO">Информация о памяти прибора.</param>
        private void UpdateDeviceMemoryInfo(DeviceMemoryInfoDO deviceMemoryInfoDO)
        {
            // Missing memory info hides the bar and puts a dash in each label.
            if (deviceMemoryInfoDO == null)
            {
                ClearDeviceMemoryInfo();
                return;
            }
            // Total, used and free are each shown as reported by the device; free is not computed
            // from the other two.
            lblDeviceMemoryTotal.Text =
                deviceMemoryInfoDO.DeviceMemoryFullInMb.ToString() + m_AddedDeviceMemoryUnit;
            lblDeviceMemoryFill.Text =
                deviceMemoryInfoDO.DeviceMemoryUsedInMb.ToString() + m_AddedDeviceMemoryUnit;
            lblDeviceMemoryEmpty.Text =
                deviceMemoryInfoDO.DeviceMemoryFreeInMb.ToString() + m_AddedDeviceMemoryUnit;

            // The bar spans 0 to total with used as its value: total 2048 and used 512 fill a
            // quarter of it.
            lpbDeviceMemory.Minimum = (int)0;
            lpbDeviceMemory.Maximum = deviceMemoryInfoDO.DeviceMemoryFullInMb;
            lpbDeviceMemory.CurrentValue = deviceMemoryInfoDO.DeviceMemoryUsedInMb;
            lpbDeviceMemory.Visible = true;
        }

        /// <summary>
        /// Отображает информацию о текущем записываемом сеансе.
        /// </summary>
        /// <param name="currentSeanceInfo">Информация о текущем сеансе.</param>
        private void UpdateCurrentSeanceInfo(SeanceDescriptionDO currentSeanceInfo)
        {
            // No seance, or one no longer being recorded (else branch), blanks the panel the same
            // way.
            if (currentSeanceInfo == null)
            {
                ClearCurrentSeanceInfo();
                return;
            }
            if (Equals(currentSeanceInfo.IsSeanceProcessed, true))
            {
                lblCurrentSeanceDuration.Text = currentSeanceInfo.SeanceDurationDescription;
                lblCurrentSeanceElapsed.Text = currentSeanceInfo.SeanceElapsedDescription;
                lblCurrentSeanceRemainder.Text = currentSeanceInfo.SeanceRemainderTimeDescription;

                // All bar values are in ticks: the start time goes to ShiftBottomValue, the range
                // runs from 0 to the planned duration, and the value is the elapsed time, so 30
                // minutes into a 2-hour seance fills a quarter.
                lpbCurrentSeance.ShiftBottomValue = currentSeanceInfo.SeanceStartTime.Ticks;
                lpbCurrentSeance.Minimum = (int)0;
                lpbCurrentSeance.Maximum = currentSeanceInfo.SeanceDurationTime.Ticks;
                lpbCurrentSeance.CurrentValue = currentSeanceInfo.SeanceElapsed.Ticks;
                lpbCurrentSeance.Visible = true;
            }
            else
            {
                ClearCurrentSeanceInfo();
            }
        }

        /// <summary>
        /// Отображает информацию о текущем записываемом сеансе.
        /// </summary>
        /// <param name="currentSeanceInfo">Информация о текущем сеансе.</param>
        private void UpdateCurrentSeanceInfoListOfSeances(SeanceDescriptionDO currentSeanceInfo)
        {
            // Changes the table row in place instead of rebuilding the list, so the recording
            // row's elapsed time and sizes advance between seance-list polls; it does nothing
            // until a list with a recording seance has been shown.
            if (currentSeanceInfo != null && m_CurrentSeance != null)
            {
                //меняем строку таблицы
                m_CurrentSeance.SeanceElapsed = currentSeanceInfo.SeanceElapsed;
                m_CurrentSeance.IsSeanceProcessed = currentSeanceInfo.IsSeanceProcessed;
                m_CurrentSeance.SeanceInspectionMemoryInMb = currentSeanceInfo.SeanceInspectionMemoryInMb;
                m_CurrentSeance.SeanceTrendMemoryInMb = currentSeanceInfo.SeanceTrendMemoryInMb;
                // The grid is repainted because m_CurrentSeance is the same object the binding
                // source holds.
                dgvSeances.Refresh();
            }//end m_CurrentSeance != null

        }


        /// <summary>
        /// Определяет текущий сеанс в списке.
        /// </summary>
        /// <param name="fullSeancesList">Полный список.</param>
        private SeanceDescriptionDO GetCurrentSeance(List<SeanceDescriptionDO> fullSeancesList)
        {
            // Expects a non-null list and returns the first seance marked as being recorded, or
            // null when there is none.
            foreach (SeanceDescriptionDO seanceDescriptionDO in fullSeancesList)
            {
                if (Equals(seanceDescriptionDO.IsSeanceProcessed, true))
                {
                    return seanceDescriptionDO;
                }
            }
            return null;
        }

        /// <summary>
        /// Сбрасывает признак целостности данных и заново подписывается на изменение параметров прибора.
        /// </summary>
        private void StartCurrentInfoPolling()
        {
            // The next list update will rebuild the table.
            IsValidedStaticData = false;
            if (m_DeviceNode != null)
            {
                //На случай нового соединения
                m_DeviceNode.ParamsEDChanged -= _ParamsEDForSeancesChanged;
                m_DeviceNode.ParamsEDChanged += _ParamsEDForSeancesChanged;
            }
        }
        /// <summary>
        /// Получает информацию об используемой памяти и текущем сеансе(если он был задан:"seanceState")
        /// </summary>
        /// <param name="seanceState">Режим прибора.</param>
        /// <returns>Информация о памяти и текущем сеансе.</returns>
        private CurrentInfo_DO GetCurrentInfo(RTOnlineDeviceRegimeStates seanceState)
        {
            // Holds the same lock as DisconnectionBegins, so once that method returns no device
            // query from here is still running.
            lock (m_LockGetCurrentData)
            {
                DeviceMemoryInfoDO deviceMemoryInfoDO = null;
                SeanceDescriptionDO currentSeanceDescriptionDO = null;
                // When there is no node, no connection or a disconnect in progress, both parts
                // stay null and the display clears.
                if ((m_DeviceNode != null) &&
                (String.Equals(m_DeviceNode.ConnectionState, RTOnlineDeviceConnectionStates.Connected)) &&
                !m_IsDisconnectionBegins)
                {
                    //Память информации
                    deviceMemoryInfoDO = m_DeviceNode.GetDeviceMemoryInfo();
                    //Текущий сеанс
                    if (RTOnlineDeviceRegimeStates.Seance == seanceState)
                    {
                        currentSeanceDescriptionDO = m_DeviceNode.GetCurrentSeanceDescription();
                    }
                }
                return new CurrentInfo_DO(deviceMemoryInfoDO, currentSeanceDescriptionDO);
            }
        }

        /// <summary>
        /// Запоминает текущий режим прибора при изменении его параметров.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _ParamsEDForSeancesChanged(object sender, RTParamsEDArgs e)
        {
            // Only the regime is kept; the results handler reads it to decide whether the live
            // seance row is updated.
            m_CurrentDeviceRegime = e.paramsED.DeviceRegime;
        }

        #region Clearing information part

        /// <summary>
        /// Очищает информацию о текущем записываемом сеансе, при этом оставляет таблицу.
        /// </summary>
        private void ClearCurrentSeanceInfo()
        {
            // The table is left as it is; only the current-seance panel is hidden and dashed out.
            lpbCurrentSeance.Visible = false;
            ClearInfoFor(lblCurrentSeanceDuration);
            ClearInfoFor(lblCurrentSeanceElapsed);
            ClearInfoFor(lblCurrentSeanceRemainder);
        }

        /// <summary>
        /// Очищает информацию о памяти прибора, при этом оставляет таблицу.
        /// </summary>
        private void ClearDeviceMemoryInfo()
        {
            // The table is left as it is; only the memory panel is hidden and dashed out.
            lpbDeviceMemory.Visible = false;
            ClearInfoFor(lblDeviceMemoryTotal);
            ClearInfoFor(lblDeviceMemoryFill);
            ClearInfoFor(lblDeviceMemoryEmpty);
        }

        /// <summary>
        /// Очищает информацию для указанного контрола.
        /// </summary>
        /// <param name="ctrl">Контрол для очистки.</param>
        private void ClearInfoFor(Control ctrl)
        {
            // A dash matches the designer's initial text for these labels.
            ctrl.Text = "-";
        }

        #endregion Clearing information part

        /// <summary>
        /// Очистить все данные с формы.
        /// </summary>
        private void UpdateClearInfo()
        {
            // Blanks the page once, then sets the flag so repeated calls do nothing until
            // something resets it.
            if (!IsValidedStaticData)
            {
                // An empty array, not null, so the grid is bound to an empty list and shows no
                // rows.
                DisplaySeanceList(new SeanceDescriptionDO[0]);
                ClearCurrentSeanceInfo();
                ClearDeviceMemoryInfo();

                IsValidedStaticData = true;
            }
        }

        /// <summary>
        /// Обновляет список.
        /// При первом обновлении формирует его.
        /// </summary>
        private void UpdateListOfSeances()
        {
            // Rebuilds the table only when the flag is cleared, which the results handler does
            // before each call with a new list.
            if (!IsValidedStaticData)
            {
                // Before any list has arrived, an empty table is shown instead of leaving old
                // rows.
                if (m_CurrentSeanceList == null)
                {
                    DisplaySeanceList(new SeanceDescriptionDO[0]);
                }
                else
                {
                    DisplaySeanceList(m_CurrentSeanceList);
                }
                

                IsValidedStaticData = true;
            }
        }

        /// <summary>
        /// Опрашивает прибор и формирует полный список сеансов.
        /// </summary>
        /// <returns>Возвращает массив сеансов.</returns>
        private SeanceDescriptionDO[] GetSeanceList()
        {
            SeanceDescriptionDO[] seanceList = null;
            // Asks the parent machine synchronously and returns null when there is no node or no
            // connection.
            if ((m_DeviceNode != null) &&
                (String.Equals(m_DeviceNode.ConnectionState, RTOnlineDeviceConnectionStates.Connected)))
            {
                m_DeviceNode.ParentMachine.GetSeanceList(out seanceList);
            }

            return seanceList;
        }

        /// <summary>
        /// Отображает список сеансов и с учетом фильтра.
        /// </summary>
        /// <param name="seanceList">Список текущих сеансов.</param>
        private void DisplaySeanceList(SeanceDescriptionDO[] seanceList)
        {
            // The list comes from the results handler, so it is marshalled to the UI thread like
            // DisplayCurrentInfo.
            if (!InvokeRequired)
            {
                // A null array leaves the table, the full list and m_CurrentSeance unchanged.
                if (seanceList != null)
                {
                    // The array is copied into a new list so filtering and sorting do not reorder
                    // the caller's array.
                    m_FullSeancesList = new List<SeanceDescriptionDO>(seanceList.Length);
                    m_FullSeancesList.AddRange(seanceList);
                    // The recording seance is found before filtering, so it is tracked for live
                    // updates even when the filter hides its row.
                    m_CurrentSeance = GetCurrentSeance(m_FullSeancesList);
                    SetFilteredSeanceList(m_FullSeancesList);
                }
            }
            else
            {
                DisplaySeanceListDelegate d = new DisplaySeanceListDelegate(DisplaySeanceList);
                object[] parameters = { seanceList };
                Invoke(d, parameters);
            }
        }

        /// <summary>
        /// Опрашивает прибор и отображает информацию о памяти и текущем сеансе.
        /// </summary>
        private void UpdateCurrentInfo(RTOnlineDeviceRegimeStates seanceState)
        {
            // Whether a seance is being recorded both decides if the current seance is fetched and
            // if the table row is updated.
            CurrentInfo_DO cseancesInfo = GetCurrentInfo(seanceState);
            if (Equals(seanceState, RTOnlineDeviceRegimeStates.Seance))
            {
                DisplayCurrentInfo(cseancesInfo, true);
            }
            else
            {
                DisplayCurrentInfo(cseancesInfo, false);
            }
        }

        #endregion Private methodss
        #region Public methods

        /// <summary>
        /// Возвращает информацию о выбранном сеансе.
        /// </summary>
        /// <returns></returns>
        public SeanceDescriptionDO GetSelectedSeance()
        {
            // No current row, for example in an empty table, gives null.
            if (dgvSeances.CurrentRow == null)
            {
                return null;
            }
            // The grid is bound to m_BindingSource, so its row index is also the index in the
            // binding source.
            return (m_BindingSource[dgvSeances.CurrentRow.Index] as SeanceDescriptionDO);
        }

        /// <summary>
        /// Удаляет выбранных сеанс из списка.
        /// </summary>
        public void RemoveSelectedSeanceFromList()
        {
            // Removes the item from the list under the binding source: with the filter off that is
            // m_FullSeancesList itself, with it on only the filtered copy, so the row returns when
            // the filter is toggled.
            m_BindingSource.RemoveCurrent();
            dgvSeances.Refresh();
        }

        /// <summary>
        /// Сбрасывает признак формирования статической части данных списка,
        /// т.е. при следующем обновлении информация загрузится заново.
        /// </summary>
        public void UpdateInfo()
        {
            // Nothing is shown at once; the table is rebuilt with the next list that arrives.
            IsValidedStaticData = false;
        }

        /// <summary>
        /// Очищает информацию на странице.
        /// </summary>
        public void ClearInfo()
        {
            // The flag is cleared first so UpdateClearInfo is sure to blank the page.
            IsValidedStaticData = false;
            UpdateClearInfo();
        }

        private void StartUpdate()
        {
            // Marks the table for rebuild and renews the parameter subscription; the periodic
            // commands themselves come from the connection and regime events.
            IsValidedStaticData = false;
            StartCurrentInfoPolling();
        }

        /// <summary>
        /// Останавливает обновление информации со страницы.
        /// </summary>
        public void StopUpdate()
        {
            // Each removal is a no-op for a command that is not running; the results handler is
            // detached once the last one goes.
            IsValidedStaticData = false;
            _RemovePeriodicCommand(PeriodicCommandDO.OperationTypes.GetSeanceList);
            _RemovePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);
            _RemovePeriodicCommand(PeriodicCommandDO.OperationTypes.GetDeviceCurrentSeanceInfo);
            // Drops all three node subscriptions, so no further connection or regime change
            // restarts the commands until the next LoadDataFrom.
            if (m_DeviceNode != null)
            {
                m_DeviceNode.RegimeStateChanged -= _OnRegimeChanged;
                m_DeviceNode.ConnectionStateChanged -= _OnConnectionChanged;
                m_DeviceNode.ParamsEDChanged -= _ParamsEDForSeancesChanged;
            }
            // Cached results are cleared so a later restart does not show them.
            m_CurrentDeviceMemoryInfoDO = null;
            m_CurrentExecutingSeanceDescriptionDO = null;
            UpdateClearInfo();
        }

        public void DisconnectionBegins()
        {
            // Waits for a running GetCurrentInfo to finish before setting the flag, so later
            // queries are skipped.
            lock (m_LockGetCurrentData)
            {
                m_IsDisconnectionBegins = true;
            }
        }
        public void DisconnectionEnded()
        {
            // Clearing the flag lets GetCurrentInfo query the device again.
            m_IsDisconnectionBegins = false;
        }

        #endregion Public methods

        #region Delegates

        /// <summary>
        /// Делегат для отображения списка сенасов.
        /// </summary>
        private delegate void DisplaySeanceListDelegate(SeanceDescriptionDO[] seanceList);

        /// <summary>
        /// Делегат для отображения информации.
        /// </summary>
        private delegate void UpdateCurrentInfoDelegate(CurrentInfo_DO currentInfo, bool isListUpdate);

        #endregion Delegates
        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed before the base class cleans up the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvSeances = new System.Windows.Forms.DataGridView();
            this.dgvcSeanceIDMatchImage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcBeginTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcEndTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcDataSizeInMb = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcTrendSizeInMb = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvcInspectionSizeInMb = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblListOfSeancesCaption = new System.Windows.Forms.Label();
            this.lblCurrentSeanceRemainder = new System.Windows.Forms.Label();
            this.lblCurrentSeanceElapsed = new System.Windows.Forms.Label();
            this.lblCurrentSeanceDuration = new System.Windows.Forms.Label();
            this.lblCurrentSeanceRemainderCaption = new System.Windows.Forms.Label();
            this.lblCurrentSeanceElapsedCaption = new System.Windows.Forms.Label();
            this.lblCurrentSeanceDurationCaption = new System.Windows.Forms.Label();
            this.lpbCurrentSeance = new Zenledor.VDE.GUICommon.LabeledProgressBar();
            this.lblCurrentSeance = new System.Windows.Forms.Label();
            this.lblLineCurrentSeance = new System.Windows.Forms.Label();
            this.lblDeviceMemoryEmpty = new System.Windows.Forms.Label();
            this.lblDeviceMemoryFill = new System.Windows.Forms.Label();
            this.lpbDeviceMemory = new Zenledor.VDE.GUICommon.LabeledProgressBar();
            this.lblDeviceMemoryTotal = new System.Windows.Forms.Label();
            this.lblDeviceMemoryEmptyCaption = new System.Windows.Forms.Label();
            this.lblDeviceMemoryFillCaption = new System.Windows.Forms.Label();
            this.lblDeviceMemoryTotalCaption = new System.Windows.Forms.Label();
            this.tlpSeances = new System.Windows.Forms.TableLayoutPanel();
            this.pnlCurrentSeanceCaption = new System.Windows.Forms.Panel();
            this.pnlDeviceMemoryCaption = new System.Windows.Forms.Panel();
            this.lblDeviceMemory = new System.Windows.Forms.Label();
            this.lblLineDeviceMemory = new System.Windows.Forms.Label();
            this.pnlSeancesTop = new System.Windows.Forms.Panel();
            this.chkOnlyMathedSeanceID = new System.Windows.Forms.CheckBox();
            this.scCurrentSeance = new System.Windows.Forms.SplitContainer();
            this.scDeviceMemory = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSeances)).BeginInit();
            this.tlpSeances.SuspendLayout();
            this.pnlCurrentSeanceCaption.SuspendLayout();
            this.pnlDeviceMemoryCaption.SuspendLayout();
            this.pnlSeancesTop.SuspendLayout();
            this.scCurrentSeance.Panel1.SuspendLayout();
            this.scCurrentSeance.Panel2.SuspendLayout();
            this.scCurrentSeance.SuspendLayout();
            this.scDeviceMemory.Panel1.SuspendLayout();
            this.scDeviceMemory.Panel2.SuspendLayout();
            this.scDeviceMemory.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvSeances
            // 
            this.dgvSeances.AllowUserToAddRows = false;
            this.dgvSeances.AllowUserToDeleteRows = false;
            this.dgvSeances.AllowUserToResizeColumns = false;
            this.dgvSeances.AllowUserToResizeRows = false;
            this.dgvSeances.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvSeances.BackgroundColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvSeances.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvSeances.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSeances.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvcSeanceIDMatchImage,
            this.dgvcBeginTime,
            this.dgvcEndTime,
            this.dgvcDuration,
            this.dgvcState,
            this.dgvcDataSizeInMb,
            this.dgvcTrendSizeInMb,
            this.dgvcInspectionSizeInMb});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvSeances.DefaultCellStyle = dataGridViewCellStyle4;
            this.dgvSeances.EnableHeadersVisualStyles = false;
            this.dgvSeances.Location = new System.Drawing.Point(3, 43);
            this.dgvSeances.MultiSelect = false;
            this.dgvSeances.Name = "dgvSeances";
            this.dgvSeances.ReadOnly = true;
            this.dgvSeances.RowHeadersVisible = false;
            this.dgvSeances.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvSeances.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvSeances.Size = new System.Drawing.Size(1009, 327);
            this.dgvSeances.TabIndex = 31;
            this.dgvSeances.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvSeances_RowPostPaint);
            this.dgvSeances.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvSeances_CellFormatting);
            // 
            // dgvcSeanceIDMatchImage
            // 
            this.dgvcSeanceIDMatchImage.HeaderText = " ";
            this.dgvcSeanceIDMatchImage.Name = "dgvcSeanceIDMatchImage";
            this.dgvcSeanceIDMatchImage.ReadOnly = true;
            this.dgvcSeanceIDMatchImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvcSeanceIDMatchImage.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dgvcSeanceIDMatchImage.Width = 20;
            // 
            // dgvcBeginTime
            // 
            this.dgvcBeginTime.DataPropertyName = "SeanceStartTimeDescription";
            this.dgvcBeginTime.HeaderText = "Начало";
            this.dgvcBeginTime.Name = "dgvcBeginTime";
            this.dgvcBeginTime.ReadOnly = true;
            this.dgvcBeginTime.Width = 150;
            // 
            // dgvcEndTime
            // 
            this.dgvcEndTime.DataPropertyName = "SeanceStopTimeDescription";
            this.dgvcEndTime.HeaderText = "Завершение";
            this.dgvcEndTime.Name = "dgvcEndTime";
            this.dgvcEndTime.ReadOnly = true;
            this.dgvcEndTime.Width = 150;
            // 
            // dgvcDuration
            // 
            this.dgvcDuration.DataPropertyName = "SeanceElapsedDescription";
            this.dgvcDuration.HeaderText = "Длительность";
            this.dgvcDuration.Name = "dgvcDuration";
            this.dgvcDuration.ReadOnly = true;
            // 
            // dgvcState
            // 
            this.dgvcState.DataPropertyName = "SeanceStateDescription";
            this.dgvcState.HeaderText = "Состояние";
            this.dgvcState.Name = "dgvcState";
            this.dgvcState.ReadOnly = true;
            // 
            // dgvcDataSizeInMb
            // 
            this.dgvcDataSizeInMb.DataPropertyName = "SeanceDataMemoryInMb";
            this.dgvcDataSizeInMb.HeaderText = "Данные, Мб";
            this.dgvcDataSizeInMb.Name = "dgvcDataSizeInMb";
            this.dgvcDataSizeInMb.ReadOnly = true;
            // 
            // dgvcTrendSizeInMb
            // 
            this.dgvcTrendSizeInMb.DataPropertyName = "SeanceTrendMemoryInMb";
            this.dgvcTrendSizeInMb.HeaderText = "Тренды, Мб";
            this.dgvcTrendSizeInMb.Name = "dgvcTrendSizeInMb";
            this.dgvcTrendSizeInMb.ReadOnly = true;
            // 
            // dgvcInspectionSizeInMb
            // 
            this.dgvcInspectionSizeInMb.DataPropertyName = "SeanceInspectionMemoryInMb";
            this.dgvcInspectionSizeInMb.HeaderText = "Обследования, Мб";
            this.dgvcInspectionSizeInMb.Name = "dgvcInspectionSizeInMb";
            this.dgvcInspectionSizeInMb.ReadOnly = true;
            this.dgvcInspectionSizeInMb.Width = 150;
            // 
            // lblListOfSeancesCaption
            // 
            this.lblListOfSeancesCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblListOfSeancesCaption.AutoSize = true;
            this.lblListOfSeancesCaption.Location = new System.Drawing.Point(3, 17);
            this.lblListOfSeancesCaption.Name = "lblListOfSeancesCaption";
            this.lblListOfSeancesCaption.Size = new System.Drawing.Size(89, 13);
            this.lblListOfSeancesCaption.TabIndex = 20;
            this.lblListOfSeancesCaption.Text = "Список сеансов";
            // 
            // lblCurrentSeanceRemainder
            // 
            this.lblCurrentSeanceRemainder.AutoSize = true;
            this.lblCurrentSeanceRemainder.Location = new System.Drawing.Point(143, 44);
            this.lblCurrentSeanceRemainder.Name = "lblCurrentSeanceRemainder";
            this.lblCurrentSeanceRemainder.Size = new System.Drawing.Size(10, 13);
            this.lblCurrentSeanceRemainder.TabIndex = 39;
            this.lblCurrentSeanceRemainder.Text = "-";
            // 
            // lblCurrentSeanceElapsed
            // 
            this.lblCurrentSeanceElapsed.AutoSize = true;
            this.lblCurrentSeanceElapsed.Location = new System.Drawing.Point(143, 26);
            this.lblCurrentSeanceElapsed.Name = "lblCurrentSeanceElapsed";
            this.lblCurrentSeanceElapsed.Size = new System.Drawing.Size(10, 13);
            this.lblCurrentSeanceElapsed.TabIndex = 38;
            this.lblCurrentSeanceElapsed.Text = "-";
            // 
            // lblCurrentSeanceDuration
            // 
            this.lblCurrentSeanceDuration.AutoSize = true;
            this.lblCurrentSeanceDuration.Location = new System.Drawing.Point(143, 6);
            this.lblCurrentSeanceDuration.Name = "lblCurrentSeanceDuration";
            this.lblCurrentSeanceDuration.Size = new System.Drawing.Size(10, 13);
            this.lblCurrentSeanceDuration.TabIndex = 37;
            this.lblCurrentSeanceDuration.Text = "-";
            // 
            // lblCurrentSeanceRemainderCaption
            // 
            this.lblCurrentSeanceRemainderCaption.Location = new System.Drawing.Point(21, 44);
            this.lblCurrentSeanceRemainderCaption.Name = "lblCurrentSeanceRemainderCaption";
            this.lblCurrentSeanceRemainderCaption.Size = new System.Drawing.Size(119, 13);
            this.lblCurrentSeanceRemainderCaption.TabIndex = 36;
            this.lblCurrentSeanceRemainderCaption.Text = "Осталось:";
            this.lblCurrentSeanceRemainderCaption.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCurrentSeanceElapsedCaption
            // 
            this.lblCurrentSeanceElapsedCaption.Location = new System.Drawing.Point(21, 26);
            this.lblCurrentSeanceElapsedCaption.Name = "lblCurrentSeanceElapsedCaption";
            this.lblCurrentSeanceElapsedCaption.Size = new System.Drawing.Size(119, 13);
            this.lblCurrentSeanceElapsedCaption.TabIndex = 35;
            this.lblCurrentSeanceElapsedCaption.Text = "Длительность:";
            this.lblCurrentSeanceElapsedCaption.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblCurrentSeanceDurationCaption
            // 
            this.lblCurrentSeanceDurationCaption.Location = new System.Drawing.Point(21, 6);
            this.lblCurrentSeanceDurationCaption.Name = "lblCurrentSeanceDurationCaption";
            this.lblCurrentSeanceDurationCaption.Size = new System.Drawing.Size(119, 13);
            this.lblCurrentSeanceDurationCaption.TabIndex = 34;
            this.lblCurrentSeanceDurationCaption.Text = "Продолжительность:";
            this.lblCurrentSeanceDurationCaption.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lpbCurrentSeance
            // 
            this.lpbCurrentSeance.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lpbCurrentSeance.CurrentValue = ((long)(0));
            this.lpbCurrentSeance.Location = new System.Drawing.Point(0, 0);
            this.lpbCurrentSeance.Maximum = ((long)(10));
            this.lpbCurrentSeance.Minimum = ((long)(0));
            this.lpbCurrentSeance.Name = "lpbCurrentSeance";
            this.lpbCurrentSeance.ShiftBottomValue = ((long)(0));
            this.lpbCurrentSeance.Size = new System.Drawing.Size(755, 62);
            this.lpbCurrentSeance.TabIndex = 23;
            this.lpbCurrentSeance.Visible = false;
            // 
            // lblCurrentSeance
            // 
            this.lblCurrentSeance.AutoSize = true;
            this.lblCurrentSeance.Location = new System.Drawing.Point(0, 1);
            this.lblCurrentSeance.Name = "lblCurrentSeance";
            this.lblCurrentSeance.Size = new System.Drawing.Size(85, 13);
            this.lblCurrentSeance.TabIndex = 20;
            this.lblCurrentSeance.Text = "Текущий сеанс";
            // 
            // lblLineCurrentSeance
            // 
            this.lblLineCurrentSeance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLineCurrentSeance.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLineCurrentSeance.Location = new System.Drawing.Point(2, 8);
            this.lblLineCurrentSeance.Name = "lblLineCurrentSeance";
            this.lblLineCurrentSeance.Size = new System.Drawing.Size(2048, 2);
            this.lblLineCurrentSeance.TabIndex = 22;
            // 
            // lblDeviceMemoryEmpty
            // 
            this.lblDeviceMemoryEmpty.AutoSize = true;
            this.lblDeviceMemoryEmpty.Location = new System.Drawing.Point(143, 46);
            this.lblDeviceMemoryEmpty.Name = "lblDeviceMemoryEmpty";
            this.lblDeviceMemoryEmpty.Size = new System.Drawing.Size(10, 13);
            this.lblDeviceMemoryEmpty.TabIndex = 39;
            this.lblDeviceMemoryEmpty.Text = "-";
            // 
            // lblDeviceMemoryFill
            // 
            this.lblDeviceMemoryFill.AutoSize = true;
            this.lblDeviceMemoryFill.Location = new System.Drawing.Point(143, 26);
            this.lblDeviceMemoryFill.Name = "lblDeviceMemoryFill";
            this.lblDeviceMemoryFill.Size = new System.Drawing.Size(10, 13);
            this.lblDeviceMemoryFill.TabIndex = 38;
            this.lblDeviceMemoryFill.Text = "-";
            // 
            // lpbDeviceMemory
            // 
            this.lpbDeviceMemory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lpbDeviceMemory.CurrentValue = ((long)(0));
            this.lpbDeviceMemory.Location = new System.Drawing.Point(0, 0);
            this.lpbDeviceMemory.Maximum = ((long)(10));
            this.lpbDeviceMemory.Minimum = ((long)(0));
            this.lpbDeviceMemory.Name = "lpbDeviceMemory";
            this.lpbDeviceMemory.ShiftBottomValue = ((long)(0));
            this.lpbDeviceMemory.Size = new System.Drawing.Size(755, 62);
            this.lpbDeviceMemory.TabIndex = 23;
            this.lpbDeviceMemory.Visible = false;
            // 
            // lblDeviceMemoryTotal
            // 
            this.lblDeviceMemoryTotal.AutoSize = true;
            this.lblDeviceMemoryTotal.Location = new System.Drawing.Point(143, 6);
            this.lblDeviceMemoryTotal.Name = "lblDeviceMemoryTotal";
            this.lblDeviceMemoryTotal.Size = new System.Drawing.Size(10, 13);
            this.lblDeviceMemoryTotal.TabIndex = 37;
            this.lblDeviceMemoryTotal.Text = "-";
            // 
            // lblDeviceMemoryEmptyCaption
            // 
            this.lblDeviceMemoryEmptyCaption.Location = new System.Drawing.Point(21, 46);
            this.lblDeviceMemoryEmptyCaption.Name = "lblDeviceMemoryEmptyCaption";
            this.lblDeviceMemoryEmptyCaption.Size = new System.Drawing.Size(119, 13);
            this.lblDeviceMemoryEmptyCaption.TabIndex = 36;
            this.lblDeviceMemoryEmptyCaption.Text = "Свободно:";
            this.lblDeviceMemoryEmptyCaption.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDeviceMemoryFillCaption
            // 
            this.lblDeviceMemoryFillCaption.Location = new System.Drawing.Point(21, 26);
            this.lblDeviceMemoryFillCaption.Name = "lblDeviceMemoryFillCaption";
            this.lblDeviceMemoryFillCaption.Size = new System.Drawing.Size(119, 13);
            this.lblDeviceMemoryFillCaption.TabIndex = 35;
            this.lblDeviceMemoryFillCaption.Text = "Занято:";
            this.lblDeviceMemoryFillCaption.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDeviceMemoryTotalCaption
            // 
            this.lblDeviceMemoryTotalCaption.Location = new System.Drawing.Point(21, 6);
            this.lblDeviceMemoryTotalCaption.Name = "lblDeviceMemoryTotalCaption";
            this.lblDeviceMemoryTotalCaption.Size = new System.Drawing.Size(119, 13);
            this.lblDeviceMemoryTotalCaption.TabIndex = 34;
            this.lblDeviceMemoryTotalCaption.Text = "Всего:";
            this.lblDeviceMemoryTotalCaption.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tlpSeances
            // 
            this.tlpSeances.AutoScroll = true;
            this.tlpSeances.AutoSize = true;
            this.tlpSeances.ColumnCount = 1;
            this.tlpSeances.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSeances.Controls.Add(this.pnlCurrentSeanceCaption, 0, 2);
            this.tlpSeances.Controls.Add(this.pnlDeviceMemoryCaption, 0, 4);
            this.tlpSeances.Controls.Add(this.dgvSeances, 0, 1);
            this.tlpSeances.Controls.Add(this.pnlSeancesTop, 0, 0);
            this.tlpSeances.Controls.Add(this.scCurrentSeance, 0, 3);
            this.tlpSeances.Controls.Add(this.scDeviceMemory, 0, 5);
            this.tlpSeances.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSeances.Location = new System.Drawing.Point(0, 0);
            this.tlpSeances.Name = "tlpSeances";
            this.tlpSeances.RowCount = 6;
            this.tlpSeances.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tlpSeances.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSeances.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSeances.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 68F));
            this.tlpSeances.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSeances.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 68F));
            this.tlpSeances.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpSeances.Size = new System.Drawing.Size(1015, 549);
            this.tlpSeances.TabIndex = 29;
            // 
            // pnlCurrentSeanceCaption
            // 
            this.pnlCurrentSeanceCaption.Controls.Add(this.lblCurrentSeance);
            this.pnlCurrentSeanceCaption.Controls.Add(this.lblLineCurrentSeance);
            this.pnlCurrentSeanceCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlCurrentSeanceCaption.Location = new System.Drawing.Point(3, 376);
            this.pnlCurrentSeanceCaption.Name = "pnlCurrentSeanceCaption";
            this.pnlCurrentSeanceCaption.Size = new System.Drawing.Size(1009, 14);
            this.pnlCurrentSeanceCaption.TabIndex = 30;
            // 
            // pnlDeviceMemoryCaption
            // 
            this.pnlDeviceMemoryCaption.Controls.Add(this.lblDeviceMemory);
            this.pnlDeviceMemoryCaption.Controls.Add(this.lblLineDeviceMemory);
            this.pnlDeviceMemoryCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlDeviceMemoryCaption.Location = new System.Drawing.Point(3, 464);
            this.pnlDeviceMemoryCaption.Name = "pnlDeviceMemoryCaption";
            this.pnlDeviceMemoryCaption.Size = new System.Drawing.Size(1009, 14);
            this.pnlDeviceMemoryCaption.TabIndex = 29;
            // 
            // lblDeviceMemory
            // 
            this.lblDeviceMemory.AutoSize = true;
            this.lblDeviceMemory.Location = new System.Drawing.Point(3, 1);
            this.lblDeviceMemory.Name = "lblDeviceMemory";
            this.lblDeviceMemory.Size = new System.Drawing.Size(91, 13);
            this.lblDeviceMemory.TabIndex = 20;
            this.lblDeviceMemory.Text = "Память прибора";
            // 
            // lblLineDeviceMemory
            // 
            this.lblLineDeviceMemory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLineDeviceMemory.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLineDeviceMemory.Location = new System.Drawing.Point(6, 8);
            this.lblLineDeviceMemory.Name = "lblLineDeviceMemory";
            this.lblLineDeviceMemory.Size = new System.Drawing.Size(2048, 2);
            this.lblLineDeviceMemory.TabIndex = 22;
            // 
            // pnlSeancesTop
            // 
            this.pnlSeancesTop.Controls.Add(this.chkOnlyMathedSeanceID);
            this.pnlSeancesTop.Controls.Add(this.lblListOfSeancesCaption);
            this.pnlSeancesTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSeancesTop.Location = new System.Drawing.Point(3, 3);
            this.pnlSeancesTop.Name = "pnlSeancesTop";
            this.pnlSeancesTop.Size = new System.Drawing.Size(1009, 34);
            this.pnlSeancesTop.TabIndex = 32;
            // 
            // chkOnlyMathedSeanceID
            // 
            this.chkOnlyMathedSeanceID.AutoSize = true;
            this.chkOnlyMathedSeanceID.Location = new System.Drawing.Point(149, 17);
            this.chkOnlyMathedSeanceID.Name = "chkOnlyMathedSeanceID";
            this.chkOnlyMathedSeanceID.Size = new System.Drawing.Size(267, 17);
            this.chkOnlyMathedSeanceID.TabIndex = 21;
            this.chkOnlyMathedSeanceID.Text = "Только совпадающие конфигурации топологии";
            this.chkOnlyMathedSeanceID.UseVisualStyleBackColor = true;
            this.chkOnlyMathedSeanceID.CheckStateChanged += new System.EventHandler(this.chkOnlyMathedSeanceID_CheckStateChanged);
            // 
            // scCurrentSeance
            // 
            this.scCurrentSeance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scCurrentSeance.Location = new System.Drawing.Point(3, 396);
            this.scCurrentSeance.Name = "scCurrentSeance";
            // 
            // scCurrentSeance.Panel1
            // 
            this.scCurrentSeance.Panel1.Controls.Add(this.lblCurrentSeanceRemainder);
            this.scCurrentSeance.Panel1.Controls.Add(this.lblCurrentSeanceDurationCaption);
            this.scCurrentSeance.Panel1.Controls.Add(this.lblCurrentSeanceElapsedCaption);
            this.scCurrentSeance.Panel1.Controls.Add(this.lblCurrentSeanceElapsed);
            this.scCurrentSeance.Panel1.Controls.Add(this.lblCurrentSeanceRemainderCaption);
            this.scCurrentSeance.Panel1.Controls.Add(this.lblCurrentSeanceDuration);
            // 
            // scCurrentSeance.Panel2
            // 
            this.scCurrentSeance.Panel2.Controls.Add(this.lpbCurrentSeance);
            this.scCurrentSeance.Size = new System.Drawing.Size(1009, 62);
            this.scCurrentSeance.SplitterDistance = 250;
            this.scCurrentSeance.TabIndex = 33;
            // 
            // scDeviceMemory
            // 
            this.scDeviceMemory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scDeviceMemory.Location = new System.Drawing.Point(3, 484);
            this.scDeviceMemory.Name = "scDeviceMemory";
            // 
            // scDeviceMemory.Panel1
            // 
            this.scDeviceMemory.Panel1.Controls.Add(this.lblDeviceMemoryEmpty);
            this.scDeviceMemory.Panel1.Controls.Add(this.lblDeviceMemoryTotalCaption);
            this.scDeviceMemory.Panel1.Controls.Add(this.lblDeviceMemoryFillCaption);
            this.scDeviceMemory.Panel1.Controls.Add(this.lblDeviceMemoryFill);
            this.scDeviceMemory.Panel1.Controls.Add(this.lblDeviceMemoryEmptyCaption);
            this.scDeviceMemory.Panel1.Controls.Add(this.lblDeviceMemoryTotal);
            // 
            // scDeviceMemory.Panel2
            // 
            this.scDeviceMemory.Panel2.Controls.Add(this.lpbDeviceMemory);
            this.scDeviceMemory.Size = new System.Drawing.Size(1009, 62);
            this.scDeviceMemory.SplitterDistance = 250;
            this.scDeviceMemory.TabIndex = 34;
            // 
            // DPRtSeances
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tlpSeances);
            this.Name = "DPRtSeances";
            this.Size = new System.Drawing.Size(1015, 549);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSeances)).EndInit();
            this.tlpSeances.ResumeLayout(false);
            this.pnlCurrentSeanceCaption.ResumeLayout(false);
            this.pnlCurrentSeanceCaption.PerformLayout();
            this.pnlDeviceMemoryCaption.ResumeLayout(false);
            this.pnlDeviceMemoryCaption.PerformLayout();
            this.pnlSeancesTop.ResumeLayout(false);
            this.pnlSeancesTop.PerformLayout();
            this.scCurrentSeance.Panel1.ResumeLayout(false);
            this.scCurrentSeance.Panel1.PerformLayout();
            this.scCurrentSeance.Panel2.ResumeLayout(false);
            this.scCurrentSeance.ResumeLayout(false);
            this.scDeviceMemory.Panel1.ResumeLayout(false);
            this.scDeviceMemory.Panel1.PerformLayout();
            this.scDeviceMemory.Panel2.ResumeLayout(false);
            this.scDeviceMemory.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblListOfSeancesCaption;
        private System.Windows.Forms.Label lblCurrentSeance;

        private System.Windows.Forms.Label lblLineCurrentSeance;
        /// <summary>
        /// A LabeledProgressBar whose text converters are set in the constructor: a time span on
        /// top and a date-time below.
        /// </summary>
        private LabeledProgressBar lpbCurrentSeance;
        private System.Windows.Forms.Label lblCurrentSeanceRemainder;
        private System.Windows.Forms.Label lblCurrentSeanceElapsed;
        private System.Windows.Forms.Label lblCurrentSeanceDuration;
        private System.Windows.Forms.Label lblCurrentSeanceRemainderCaption;
        private System.Windows.Forms.Label lblCurrentSeanceElapsedCaption;
        private System.Windows.Forms.Label lblCurrentSeanceDurationCaption;

        private System.Windows.Forms.Label lblDeviceMemoryEmpty;
        private System.Windows.Forms.Label lblDeviceMemoryFill;
        /// <summary>
        /// A LabeledProgressBar whose bottom text uses the integer converter set in the
        /// constructor.
        /// </summary>
        private LabeledProgressBar lpbDeviceMemory;
        private System.Windows.Forms.Label lblDeviceMemoryTotal;
        private System.Windows.Forms.Label lblDeviceMemoryEmptyCaption;
        private System.Windows.Forms.Label lblDeviceMemoryFillCaption;
        private System.Windows.Forms.Label lblDeviceMemoryTotalCaption;
        private System.Windows.Forms.TableLayoutPanel tlpSeances;
        private System.Windows.Forms.Panel pnlCurrentSeanceCaption;
        private System.Windows.Forms.Panel pnlDeviceMemoryCaption;
        private System.Windows.Forms.Label lblDeviceMemory;
        private System.Windows.Forms.Label lblLineDeviceMemory;
        private System.Windows.Forms.DataGridView dgvSeances;
        private System.Windows.Forms.Panel pnlSeancesTop;
        /// <summary>
        /// Its CheckStateChanged handler refilters the current list at once.
        /// </summary>
        private System.Windows.Forms.CheckBox chkOnlyMathedSeanceID;
        private System.Windows.Forms.SplitContainer scCurrentSeance;
        private System.Windows.Forms.SplitContainer scDeviceMemory;


        /// <summary>
        /// Has no DataPropertyName, so it shows no bound value; RowPostPaint draws the warning icon
        /// or recording image over it.
        /// </summary>
        private DataGridViewTextBoxColumn dgvcSeanceIDMatchImage;
        private DataGridViewTextBoxColumn dgvcBeginTime;
        private DataGridViewTextBoxColumn dgvcEndTime;
        private DataGridViewTextBoxColumn dgvcDuration;
        private DataGridViewTextBoxColumn dgvcState;
        private DataGridViewTextBoxColumn dgvcDataSizeInMb;
        private DataGridViewTextBoxColumn dgvcTrendSizeInMb;
        private DataGridViewTextBoxColumn dgvcInspectionSizeInMb;
        #endregion Dispose

    }

}
