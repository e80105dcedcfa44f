/*
 * Shows the dynamic track for one chosen parameter on top of the ApftvoTrackView base, adding a
 * toolbar with a parameter combo box and an active time range label. On Load it fills the combo
 * from DataModel.ParametersForDynamicTrack and shows DynamicTrackActiveTimeRange. After that,
 * three DataModel events keep the list, the range label and the track data current. Picking an
 * item sets Parameter, which raises ParameterChanged only when the id differs from the stored one.
 * ActivateControl switches the embedded view object into dynamic mode with the parameter-name list
 * and info panel enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SysaBex;
using VO_DomainObjects;
using Zenledor.ApfTrendView.Controller;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Tools;


namespace Zenledor.ApfTrendView.View
{
    /// <summary>Элемент управления отображения динамического тренда.</summary>
    internal class DynamicTrackView : ApftvoTrackView
    {
        #region Поля

        /// <summary>
        /// uint.MaxValue marks that no parameter has been chosen yet, so the first selection of any
        /// other id raises ParameterChanged.
        /// </summary>
        private uint                             m_Parameter =     uint.MaxValue;

        private IContainer components;
        private ToolStripLabel tslParameter;
        /// <summary>
        /// Uses the drop-down list style, so the user can pick only one of the loaded
        /// ParameterViewItem entries.
        /// </summary>
        private ToolStripComboBox tcbParameter;
        private ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Shows the active time range. It starts as "[]" until Load or a range change replaces the
        /// text.
        /// </summary>
        private ToolStripLabel tslTimeRange;

        /// <summary>Событие изменения параметра.</summary>
        internal event EventHandler<ValueChangedEventArgs<uint>> ParameterChanged;

        #endregion


        #region Методы - конструкторы, деструкторы

        /// <summary>Конструктор.</summary>
        public DynamicTrackView()
        {
            // инициализация элементов управления
            InitializeComponent();
        }

        /// <summary>Конструктор.</summary>
        public DynamicTrackView(InitPropModel initPropModel,
                                ConfigurationModel configurationModel,
                                ViewPropModel viewPropModel,
                                UserPropModel userPropModel,
                                DataModel dataModel)
            : base(initPropModel, configurationModel, viewPropModel, userPropModel, dataModel)
        {
            // инициализация элементов управления
            InitializeComponent();

            // подключение обработчиков событий
            SubscribeToEvents();
        }

        /// <summary>Деструктор.</summary>
        protected override void Dispose(bool disposing)
        {
            // On an explicit dispose, releases designer components and detaches from DataModel
            // before the base class disposes.
            if (disposing)
            {
                // компоненты
                if (components != null)
                { components.Dispose(); }

                // отключение обработчиков событий
                UnsubscribeFromEvents();
            }

            base.Dispose(disposing);
        }

        /// <summary>Подключение обработчиков событий.</summary>
        private void SubscribeToEvents()
        {
            // Each handler added here must be removed in UnsubscribeFromEvents. Only the
            // constructor that takes models calls this; the parameterless one leaves the view
            // unsubscribed.
            m_DataModel.DynamicTrackActiveTimeRangeChanged += DataModel_DynamicTrackActiveTimeRangeChanged;
            m_DataModel.ParametersForDynamicTrackChanged +=   DataModel_ParametersForDynamicTrackChanged;
            m_DataModel.DynamicTrackChanged +=                DataModel_DynamicTrackChanged;
        }

        /// <summary>Отключение обработчиков событий.</summary>
        private void UnsubscribeFromEvents()
        {
            // Returns quietly when there is no data model, so Dispose works whichever constructor
            // built the view.
            if (m_DataModel == null)
            { return; };

            m_DataModel.DynamicTrackActiveTimeRangeChanged -= DataModel_DynamicTrackActiveTimeRangeChanged;
            m_DataModel.ParametersForDynamicTrackChanged -=   DataModel_ParametersForDynamicTrackChanged;
            m_DataModel.DynamicTrackChanged -=                DataModel_DynamicTrackChanged;
        }

        #endregion


        #region Методы - управление

        /// <summary>Тип отображения элемента управления.</summary>
        public override ApftvoView ViewType
        { get { return ApftvoView.DynamicTrackView; } }

        /// <summary>Активизация элемента управления.</summary>
        public override void ActivateControl()
        {
            // активизация базового элемента управления
            base.ActivateControl();

            // задание строк ресурсов
            LocalizeComponent();

            // задание параметров экранного объекта
            SetWorkMode(_WORK_MODE.WM_DYNAMIC);
            ITrackVO_Config trackVoConfig = m_ViewObject.Configuration();
            // Sets only the parameter-name list and info panel bits, combined with bitwise OR and
            // cast to uint for EnablePanels; Commit then applies the configuration.
            trackVoConfig.EnablePanels((uint)(tagTVO_VIEW_PANEL.VP_PARAMETER_NAME_LIST |
                                              tagTVO_VIEW_PANEL.VP_INFO_PANEL));
            trackVoConfig.Commit();

            // задание единиц измерений частоты
            m_ViewObject.UserProp().FrequencyUnit = DataController.FrequencyUnitID;
        }

        /// <summary>Задание строк ресурсов.</summary>
        private void LocalizeComponent()
        {
            // Only the toolbar caption comes from resources; the time range label is filled from
            // data instead.
            tslParameter.Text =     ResourceLoaderStr.GetString("tslParameter");
        }

        #endregion


        #region Методы - доступ

        /// <summary>Пользовательские свойства изображения.</summary>
        protected override IStorage UserPropStorage
        { get { return m_InitPropModel.UserPropStorage == null ? null : m_InitPropModel.UserPropStorage.DynamicTrackViewStorage; } }

        /// <summary>Общие свойства изображения.</summary>
        protected override IStorage ViewPropStorage
        { get { return m_InitPropModel.ViewPropStorage == null ? null : m_InitPropModel.ViewPropStorage.DynamicTrackViewStorage; } }

        #endregion


        #region Методы - обработчики событий

        /// <summary>Обработчик события загрузки элемента управления.</summary>
        private void DynamicTrackView_Load(object sender, EventArgs e)
        {
            // Parameters load before the time range. Loading selects an item, which can already
            // set Parameter and raise ParameterChanged during Load.
            LoadParameters(m_DataModel.ParametersForDynamicTrack);
            UpdateTimeRange(m_DataModel.DynamicTrackActiveTimeRange);
        }

        /// <summary>Обработчик события изменения начала и конца активного временного интервала при динамическом просмотре тренда.</summary>
        private void DataModel_DynamicTrackActiveTimeRangeChanged(object sender, ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>> e)
        { UpdateTimeRange(e.NewValue); }

        /// <summary>Обработчик события изменения списка параметров.</summary>
        private void DataModel_ParametersForDynamicTrackChanged(object sender, ValueChangedEventArgs<ICollection<uint>> e)
        { LoadParameters(e.NewValue); }

        /// <summary>Обработчик события изменения динамического трека.</summary>
        private void DataModel_DynamicTrackChanged(object sender, ValueChangedEventArgs<IAstdDict_TrackData> e)
        { LoadData(m_DataModel.DynamicTrackParamProp, e.NewValue); }

        /// <summary>Обработчик события изменения выбранного параметра.</summary>
        private void tcbParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            // получение выбранного параметра
            ParameterViewItem parameterViewItem = tcbParameter.SelectedItem as ParameterViewItem;
            // A cleared list, or an item of another type, yields null, and Parameter is left as it
            // was.
            if (parameterViewItem == null)
            { return; }

            // задание выбранного параметра
            Parameter =                         parameterViewItem.Id;
        }

        #endregion


        #region Свойства класса

        /// <summary>Параметр.</summary>
        internal uint Parameter
        {
            get  { return m_Parameter; }
            set
            {
                // Setting the current value is ignored, so reselecting the same id, for example
                // after a list reload, raises no event.
                if (m_Parameter == value)
                { return; }

                m_Parameter =                 value;
                // Raised after the field is updated, so handlers reading Parameter see the new id.
                OnParameterChanged(value);
            }
        }

        #endregion


        #region Методы - события

        /// <summary>Вызов события изменения параметра.</summary>
        private void OnParameterChanged(uint id)
        {
            // Only the new id is passed to the args constructor.
            if (ParameterChanged != null)
            { ParameterChanged(this, new ValueChangedEventArgs<uint>(id)); }
        }

        #endregion


        #region Методы - общие

        /// <summary>Отображение активного временного интервала.</summary>
        private void UpdateTimeRange(KeyValuePair<DateTime, DateTime> range)
        { tslTimeRange.Text = ValueConverter.TimeRangeToString(range); }

        /// <summary>Отображение списка параметров.</summary>
        /// <param name="parameters">Список параметров.</param>
        private void LoadParameters(ICollection<uint> parameters)
        {
            // очистка списка параметров
            tcbParameter.Items.Clear();

            // получение списка параметров
            int                     activeParameterNdx;
            // The combo was emptied first, so when this returns null the box stays empty and
            // Parameter keeps its old value. Otherwise the active index is selected, or index 0
            // when it is -1. For example, three items with the active one second select index 1,
            // and selecting raises SelectedIndexChanged, which updates Parameter.
            ParameterViewItem[]     parameterViewItems =
                GetParameterList(m_DataModel.FamilyData, parameters, m_DataModel.ActiveParameterId, out activeParameterNdx);

            // проверка списка параметров
            if (parameterViewItems == null)
            { return; }

            // заполнение списка параметров
            tcbParameter.Items.AddRange(parameterViewItems);

            // задание первого параметра
            if (tcbParameter.Items.Count > 0)
            { tcbParameter.SelectedIndex = activeParameterNdx != -1 ? activeParameterNdx : 0; }
        }

        /// <summary>Получение списка параметров.</summary>
        /// <remarks>Параметр должен присутствовать в данных.</remarks>
        /// <param name="apftvFamilyData">Данные семейства.</param>
        /// <param name="parameters">Список параметров.</param>
        /// <param name="activeParameterId">Идентификатор активного параметра.</param>
        /// <param name="activeParameterNdx">Индекс активного параметра.</param>
        protected static ParameterViewItem[] GetParameterList(IApftvFamilyData apftvFamilyData,
                                                              ICollection<uint> parameters,
                                                              uint activeParameterId,
                                                              out int activeParameterNdx)
        {
            // инициализация переменных
            activeParameterNdx =  -1;

            // проверка данных
            if (apftvFamilyData == null)
            { return null; }
            // Either null input returns null with activeParameterNdx already -1, since the out
            // value is assigned before the checks.
            if (parameters      == null)
            { return null; }

            // получение количества параметров
            int                     parameterCount =  apftvFamilyData.TrackParametersCount;

            // формирование списка параметров
            List<ParameterViewItem> parameterViewItems =  
                new List<ParameterViewItem>(parameters.Count);

            // Iterates the family's track parameter slots, not the requested ids. Items therefore
            // come out in the family's order, and requested ids absent from the family produce
            // nothing. The capacity taken from parameters.Count is only a starting size.
            for (int parameterNdx =   0; parameterNdx < parameterCount;   parameterNdx++)
            {
                // получение параметров
                IApftvTrackParameters apftvTrackParameters =
                    apftvFamilyData.GetTrackParameters(parameterNdx);

                // проверка параметров
                if (apftvTrackParameters == null)
                { continue; }
                // A slot is kept only when its amplitude parameter id was requested, has a trend,
                // and that trend has a descriptor. Any missing piece skips the slot without an
                // error.
                if (!parameters.Contains(apftvTrackParameters.AmplParameterId))
                { continue; }
                // ContainsTrend is checked before GetTrend, and a null trend or descriptor is
                // still skipped afterwards. The descriptor's ParameterId, not the slot's amplitude
                // id, becomes the item id that selection later assigns to Parameter.
                if (!apftvFamilyData.ContainsTrend(apftvTrackParameters.AmplParameterId))
                { continue; }

                // получение тренда     
                IApftvTrend apftvTrend =
                    apftvFamilyData.GetTrend(apftvTrackParameters.AmplParameterId);

                // проверка тренда
                if (apftvTrend == null)
                { continue; }

                // получение дескриптора параметра
                IApftvParameterDescriptor apftvParameterDescriptor =
                    apftvTrend.ParameterDescriptor;

                // проверка дескриптора параметра
                if (apftvParameterDescriptor == null)
                { continue; }

                // добавление параметра
                parameterViewItems.Add(new ParameterViewItem(apftvParameterDescriptor.ParameterId,
                                                             apftvParameterDescriptor.Name));

                // определение индекса активного параметра
                if (apftvTrackParameters.AmplParameterId ==  activeParameterId ||
                    apftvTrackParameters.FreqParameterId ==  activeParameterId ||
                    apftvTrackParameters.FreqParameterId ==  activeParameterId)
                { activeParameterNdx =  parameterViewItems.Count - 1; }
            }

            // activeParameterNdx points into this array, not at the slot index. If slots 0 and 2
            // pass and slot 2 matches the active id by amplitude or frequency id, the index is 1.
            // A later match overwrites an earlier one.
            return parameterViewItems.ToArray();
        }

        #endregion


        #region Методы - инициализация компонентов

        /// <summary>Инициализация компонентов элемента управления.</summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DynamicTrackView));
            this.tslParameter = new System.Windows.Forms.ToolStripLabel();
            this.tcbParameter = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tslTimeRange = new System.Windows.Forms.ToolStripLabel();
            System.Windows.Forms.ToolStrip tbrMainToolbar;
            ((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).BeginInit();
            tbrMainToolbar = new System.Windows.Forms.ToolStrip();
            tbrMainToolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ActiveX
            // 
            this.m_ActiveX.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_ActiveX.OcxState")));
            this.m_ActiveX.Size = new System.Drawing.Size(523, 363);
            // 
            // tbrMainToolbar
            // 
            tbrMainToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            tbrMainToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslParameter,
            this.tcbParameter,
            this.toolStripSeparator1,
            this.tslTimeRange});
            tbrMainToolbar.Location = new System.Drawing.Point(0, 0);
            tbrMainToolbar.Name = "tbrMainToolbar";
            tbrMainToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            tbrMainToolbar.Size = new System.Drawing.Size(523, 25);
            tbrMainToolbar.TabIndex = 0;
            // 
            // tslParameter
            // 
            this.tslParameter.Name = "tslParameter";
            this.tslParameter.Size = new System.Drawing.Size(60, 22);
            this.tslParameter.Text = "Параметр:";
            // 
            // tcbParameter
            // 
            this.tcbParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tcbParameter.Name = "tcbParameter";
            this.tcbParameter.Size = new System.Drawing.Size(280, 25);
            this.tcbParameter.SelectedIndexChanged += new System.EventHandler(this.tcbParameter_SelectedIndexChanged);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tslTimeRange
            // 
            this.tslTimeRange.Name = "tslTimeRange";
            this.tslTimeRange.Size = new System.Drawing.Size(15, 22);
            this.tslTimeRange.Text = "[]";
            // 
            // DynamicTrackView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(tbrMainToolbar);
            this.Name = "DynamicTrackView";
            this.Size = new System.Drawing.Size(523, 388);
            this.Load += new System.EventHandler(this.DynamicTrackView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_ActiveX)).EndInit();
            tbrMainToolbar.ResumeLayout(false);
            tbrMainToolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
