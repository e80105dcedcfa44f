/*
 * Shows the dynamic track for one device parameter. A toolbar combo box lists the parameters that
 * can be chosen, and a label shows the active time range, above the inherited ActiveX control. The
 * data model drives it: on Load, and on each ParametersForDynamicTrackChanged,
 * DynamicTrackActiveTimeRangeChanged and DynamicTrackChanged event, the list, the label or the
 * track data is refreshed. Choosing an item in the combo box sets Parameter, which raises
 * ParameterChanged only when the id actually changes. ActivateControl puts the view object into
 * dynamic mode and enables its panels; the hosting form calls it after adding the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VO_DomainObjects;
using System.Diagnostics;

using SysaBex;

using Zenledor.DeviceTrendView.Controller;
using Zenledor.DeviceTrendView.Model;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.View
{
    using Zenledor.DeviceTrendView.Tools; // inside: this library's own Tools come before ApfTrendView's
    internal partial class DtvoDynamicTrackView : DtvoTrackView
    {
        /// <summary>
        /// Builds only the layout and subscribes to no model events.
        /// </summary>
        public DtvoDynamicTrackView()
            : base()
        {
            InitializeComponent();
        }

        public DtvoDynamicTrackView(
            DtvoInitPropModel initPropModel,
            DtvoConfigurationModel configurationModel,
            DtvoViewPropModel viewPropModel,
            DtvoUserPropModel userPropModel,
            DtvoDataModel dataModel)
            : base(
                initPropModel,
                configurationModel,
                viewPropModel,
                userPropModel,
                dataModel)
        {
            InitializeComponent();

            // Subscribing here is undone in Dispose(true), so after disposal the model no longer
            // refers to this control's handlers.
            SubscribeToEvents();
        }

        #region Реализация IDisposable

        /// <summary>
        /// Освобождает ресурсы, используемые данным экземпляром Control.
        /// </summary>
        /// <param name="disposing">true, чтобы освободить управляемые и неуправляемые ресурсы; false, чтобы освободить только неуправляемые ресурсы.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();

                UnsubscribeFromEvents();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Подписка на события

        private void SubscribeToEvents()
        {
            m_DataModel.DynamicTrackActiveTimeRangeChanged +=
                DataModel_DynamicTrackActiveTimeRangeChanged;
            m_DataModel.ParametersForDynamicTrackChanged +=
                DataModel_ParametersForDynamicTrackChanged;
            m_DataModel.DynamicTrackChanged +=
                DataModel_DynamicTrackChanged;
        }

        private void UnsubscribeFromEvents()
        {
            #region Проверка предусловий

            if (m_DataModel == null) return;

            #endregion

            m_DataModel.DynamicTrackActiveTimeRangeChanged -=
                DataModel_DynamicTrackActiveTimeRangeChanged;
            m_DataModel.ParametersForDynamicTrackChanged -=
                DataModel_ParametersForDynamicTrackChanged;
            m_DataModel.DynamicTrackChanged -=
                DataModel_DynamicTrackChanged;
        }

        #endregion

        public override DtvoView ViewType
        {
            get
            {
                return DtvoView.DynamicTrackView;
            }
        }

        public override void ActivateControl()
        {
            base.ActivateControl();

            // Sets the parameter label text from resources on every activation.
            LocalizeComponent();

            // The base activation runs first; the view object is then switched to dynamic mode
            // before its configuration is changed.
            SetWorkMode(_WORK_MODE.WM_DYNAMIC);

            ITrackVO_Config configuration = m_ViewObject.Configuration();
            Debug.Assert(configuration != null);
            // The argument is the sum of two panel flags, turning on the parameter name list and
            // the info panel. Commit then applies the change. The assert runs only in debug
            // builds.
            configuration.EnablePanels(
                (uint)tagTVO_VIEW_PANEL.VP_PARAMETER_NAME_LIST +
                (uint)tagTVO_VIEW_PANEL.VP_INFO_PANEL);
            configuration.Commit();

            // Sets the frequency unit to the controller's shared id on every activation.
            m_ViewObject.UserProp().FrequencyUnit = DtvoDataController.FrequencyUnitID;
        }

        #region Подготовка компонента для работы на различных языках

        private void LocalizeComponent()
        {
            tslParameter.Text = ResourceLoaderStr.GetString("tslParameter");
        }

        #endregion

        #region Реализация методов базового класса DtvoView

        /// <summary>
        /// Returns null when the init model has no user storage, and otherwise its dynamic-track
        /// section. ViewPropStorage below follows the same rule.
        /// </summary>
        protected override IStorage UserPropStorage
        {
            get
            {
                #region Проверка предусловий

                if (m_InitPropModel.UserPropStorage == null) return null;

                #endregion

                return m_InitPropModel.UserPropStorage.DynamicTrackViewStorage;
            }
        }

        protected override IStorage ViewPropStorage
        {
            get
            {
                #region Проверка предусловий

                if (m_InitPropModel.ViewPropStorage == null) return null;

                #endregion

                return m_InitPropModel.ViewPropStorage.DynamicTrackViewStorage;
            }
        }

        #endregion

        #region События DtvoDynamicTrackView

        /// <summary>
        /// Fills the list and the time label from the model's current values, because changes made
        /// before this control subscribed raised no handler here.
        /// </summary>
        private void DtvoDynamicTrackView_Load(object sender, EventArgs e)
        {
            LoadParameters(m_DataModel.ParametersForDynamicTrack);
            UpdateTimeRange(m_DataModel.DynamicTrackActiveTimeRange);
        }

        #endregion

        #region Обработка событий DtvoDataModel

        private void DataModel_DynamicTrackActiveTimeRangeChanged(object sender, ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>> e)
        {
            UpdateTimeRange(e.NewValue);
        }

        private void DataModel_ParametersForDynamicTrackChanged(object sender, ValueChangedEventArgs<ICollection<uint>> e)
        {
            LoadParameters(e.NewValue);
        }

        /// <summary>
        /// Loads the new track from the event together with the model's DynamicTrackParamProp, read
        /// at the time of the event.
        /// </summary>
        private void DataModel_DynamicTrackChanged(object sender, ValueChangedEventArgs<IAstdDict_TrackData> e)
        {
            LoadData(
                (SysaBex.IJalvenoDict_ParamProp)m_DataModel.DynamicTrackParamProp,
                e.NewValue);
        }

        #endregion

        #region Св-во Parameter

        internal uint Parameter
        {
            get
            {
                return m_Parameter;
            }
            set
            {
                // Equal values return early, so ParameterChanged fires only on a real change.
                // Because the field starts at uint.MaxValue, the first id chosen raises the event
                // unless that id is uint.MaxValue itself.
                if (m_Parameter == value) return;

                m_Parameter = value;
                OnParameterChanged(value);
            }
        }

        #endregion

        #region Событие ParameterChanged

        private uint m_Parameter = uint.MaxValue;
        internal event EventHandler<ValueChangedEventArgs<uint>> ParameterChanged;

        private void OnParameterChanged(uint id)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // handler list.
            EventHandler<ValueChangedEventArgs<uint>> handler = ParameterChanged;
            if (handler != null)
                handler(this, new ValueChangedEventArgs<uint>(id));
        }

        #endregion

        #region Обновление интерфейса компонента

        private void UpdateTimeRange(KeyValuePair<DateTime, DateTime> range)
        {
            tslTimeRange.Text = ValueConverter.TimeRangeToString(range);
        }

        #endregion

        #region Обработка событий помпонентов

        private void tcbParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            ParameterViewItem viewItem = tcbParameter.SelectedItem as ParameterViewItem;

            // A null selection, or one that is not a ParameterViewItem, leaves Parameter
            // unchanged.
            if (viewItem == null) return;

            Parameter = viewItem.Id;
        }

        #endregion

        #region Вспомогательные закрытые методы класса

        private void LoadParameters(ICollection<uint> parameters)
        {
            // Clearing first means a null result leaves the list empty rather than stale.
            tcbParameter.Items.Clear();

            int activeParameterNdx;
            ParameterViewItem[] items = GetParameterList(
                m_DataModel.FamilyData,
                parameters,
                m_DataModel.ActiveParameterId,
                out activeParameterNdx);

            if (items == null) return;

            tcbParameter.Items.AddRange(items);

            if (tcbParameter.Items.Count == 0) return;

            // Selects the active parameter's position, or the first item when no match was found.
            // For example, items A, B, C with B matching gives index 1. Changing SelectedIndex
            // raises SelectedIndexChanged, which updates Parameter.
            tcbParameter.SelectedIndex = activeParameterNdx == -1 ? 0 : activeParameterNdx;
        }

        #endregion

        #region Вспомогательные статические методы

        /// <summary>
        /// Builds combo items in the order of the family's track parameters, not the order of
        /// parameters. An entry yields an item only if its amplitude id is in parameters, the
        /// family has a trend for that id, and neither the trend nor its descriptor is null. Each
        /// item takes the descriptor's id and name. activeParameterNdx is the result position of
        /// the last kept entry whose amplitude or frequency id equals activeParameterId, or -1 if
        /// there is none. Null family data or a null parameters collection returns null.
        /// </summary>
        protected static ParameterViewItem[] GetParameterList(IDtvFamilyData dtvFamilyData, ICollection<uint> parameters,
            uint activeParameterId, out int activeParameterNdx)
        {
            #region Проверка предусловий

            // Assigned before the null checks because an out parameter must be set on every return
            // path.
            activeParameterNdx = -1;
            if (dtvFamilyData == null) return null;
            if (parameters == null) return null;

            #endregion

            int trackParamsCount = dtvFamilyData.TrackParametersCount;
            List<ParameterViewItem> parameterItems =
                new List<ParameterViewItem>(parameters.Count);

            for (int trackParamsNdx = 0; trackParamsNdx < trackParamsCount; trackParamsNdx++)
            {
                IDtvTrackParameters trackParameters = dtvFamilyData.GetTrackParameters(trackParamsNdx);
                if (trackParameters == null)
                {
                    continue;
                }

                if (!parameters.Contains(trackParameters.AmplParameterId)) continue;
                if (!dtvFamilyData.ContainsTrend(trackParameters.AmplParameterId)) continue;

                IDtvTrend trend = dtvFamilyData.GetTrend(trackParameters.AmplParameterId);
                if (trend == null) continue;

                IDtvParameterDescriptor pd = trend.ParameterDescriptor;
                if (pd == null) continue;

                parameterItems.Add(new ParameterViewItem(pd.ParameterId, pd.Name));

                if (trackParameters.AmplParameterId == activeParameterId ||
                    trackParameters.FreqParameterId == activeParameterId ||
                    trackParameters.FreqParameterId == activeParameterId)
                {
                    // The index counts only kept items. For example, if entries 0 and 2 are kept
                    // and entry 2 matches, the index is 1. A later match overwrites an earlier
                    // one.
                    activeParameterNdx = parameterItems.Count - 1;
                }
            }

            return parameterItems.ToArray();
        }

        #endregion
    }
}
