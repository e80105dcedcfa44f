/*
 * A track view that lets the user pick one stationary-track parameter and shows the active time
 * range in a toolbar. The constructor subscribes to three DataModel events, and Dispose
 * unsubscribes from them. On Load the view switches to static work mode and fills the combo and
 * the time label from the model's current values. Later model events refill the combo, relabel the
 * range or pass new track data to LoadData. A combo selection sets Parameter, which raises
 * ParameterChanged only when the id actually changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Zenledor.ApfTrendView.Controller;
using Zenledor.ApfTrendView.Model;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.ApfTrendView.View
  {
  internal partial class StationaryTrackView : ApftvoTrackView
    {
    #region Data_Members

    /// <summary>
    /// Because it starts at uint.MaxValue, the first selection of any other id raises
    /// ParameterChanged.
    /// </summary>
    private uint m_Parameter = uint.MaxValue;

    #endregion

    #region Constructors

    /// <summary>
    /// Only the controls are built here; no model events are subscribed.
    /// </summary>
    public StationaryTrackView()
      {
      InitializeComponent();
      }

    public StationaryTrackView(
      InitPropModel initPropModel,
      ConfigurationModel configurationModel,
      ViewPropModel viewPropModel,
      UserPropModel userPropModel,
      DataModel dataModel) :
      base(initPropModel, configurationModel, viewPropModel, userPropModel, dataModel)
      {
      InitializeComponent();
      // This runs after InitializeComponent because the handlers write to tcbParameter and
      // tslTimeRange.
      SubscribeToEvents();
      }

    protected override void Dispose(bool disposing)
      {
      if (disposing)
        {
        if (components != null)
          {
          components.Dispose();
          }
        // Unsubscribing stops the model from calling handlers that would touch this disposed
        // view's controls.
        UnsubscribeFromEvents();
        }

      base.Dispose(disposing);
      }

    #endregion

    #region EventHandlers

    private void SubscribeToEvents()
      {
        m_DataModel.ActiveTimeRangeChanged += DataModel_ActiveTimeRangeChanged;
        m_DataModel.StationaryTrackChanged += DataModel_StationaryTrackChanged;
        m_DataModel.ParametersForStationaryTrackChanged += DataModel_ParametersForStationaryTrackChanged;
      }

    private void UnsubscribeFromEvents()
      {
        if (m_DataModel == null) { return; }

        m_DataModel.ActiveTimeRangeChanged -= DataModel_ActiveTimeRangeChanged;
        m_DataModel.StationaryTrackChanged -= DataModel_StationaryTrackChanged;
        m_DataModel.ParametersForStationaryTrackChanged -= DataModel_ParametersForStationaryTrackChanged;
      }

    #endregion

    #region Methods

    public override ApftvoView ViewType
      {
      get { return ApftvoView.StationaryTrackView; }
      }

    public override void ActivateControl()
      {
      base.ActivateControl();

      LocalizeComponent();

      // Each activation pushes DataController.FrequencyUnitID into the view object's user
      // properties.
      m_ViewObject.UserProp().FrequencyUnit = DataController.FrequencyUnitID;
      }

    private void LocalizeComponent()
      {
      tslParameter.Text = ResourceLoaderStr.GetString("tslParameter");
      }

    protected override SysaBex.IStorage UserPropStorage
      {
      get
        {
        // Null is returned when the init model carries no user-property storage; otherwise the
        // stationary-track part is used.
        return m_InitPropModel.UserPropStorage == null ?
          null : m_InitPropModel.UserPropStorage.StationaryTrackViewStorage;
        }
      }

    protected override SysaBex.IStorage ViewPropStorage
      {
      get
        {
        return m_InitPropModel.ViewPropStorage == null ?
          null : m_InitPropModel.ViewPropStorage.StationaryTrackViewStorage;
        }
      }

    #endregion

    #region Events_Handlers

    private void StationaryTrackView_Load(object sender, EventArgs e)
      {
      // Static mode is set before any parameters or data are loaded.
      SetWorkMode(SysaBex._WORK_MODE.WM_STATIC);

      LoadParameters(m_DataModel.ParametersForStationaryTrack);
      UpdateTimeRange(m_DataModel.ActiveTimeRange);
      }

    private void DataModel_ParametersForStationaryTrackChanged(
      object sender, ValueChangedEventArgs<ICollection<uint>> e)
      {
      LoadParameters(e.NewValue);
      }

    private void DataModel_ActiveTimeRangeChanged(object sender,
      ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>> e)
      {
      UpdateTimeRange(e.NewValue);
      }

    private void DataModel_StationaryTrackChanged(object sender,
      ValueChangedEventArgs<VO_DomainObjects.IAstdDict_TrackData[]> e)
      {
      // The parameter properties are read from the model when the event fires and passed along
      // with the new track array.
      LoadData(m_DataModel.StationaryTrackParamProp, m_DataModel.StationaryTrackParamCustomProp, e.NewValue);
      }

    private void tcbParameter_SelectedIndexChanged(object sender, EventArgs e)
      {
      // The as cast yields null when nothing is selected, and such a change is ignored.
      var parameter = tcbParameter.SelectedItem as ParameterViewItem;
      if (parameter == null)
        {
        return;
        }
      Parameter = parameter.Id;
      }

    #endregion

    #region Events

    private void OnParameterChanged(uint id)
      {
      // Copying to a local keeps a handler removed between the check and the call from causing a
      // null invoke.
      var parameterChanged = ParameterChanged;
      if (parameterChanged != null)
        {
        parameterChanged(this, new ValueChangedEventArgs<uint>(id));
        }
      }

    internal uint Parameter
      {
      get
        {
        return m_Parameter;
        }
      set
        {
        // Reselecting the same id, for example after LoadParameters picks it again, raises
        // nothing.
        if (m_Parameter != value)
          {
          m_Parameter = value;
          OnParameterChanged(value);
          }
        }
      }

    internal event EventHandler<ValueChangedEventArgs<uint>> ParameterChanged;

    #endregion

    #region Methods

    private void UpdateTimeRange(KeyValuePair<DateTime, DateTime> range)
      {
      tslTimeRange.Text = ValueConverter.TimeRangeToString(range);
      }

    private void LoadParameters(ICollection<uint> parameters)
      {
      tcbParameter.Items.Clear();

      int activeParameterNdx;
      var viewItems = GetParameterList(m_DataModel.FamilyData, parameters, m_DataModel.ActiveParameterId, out activeParameterNdx);
      // When family data or the parameter set is null, the combo stays empty after the Clear
      // above.
      if (viewItems == null) { return; }
      tcbParameter.Items.AddRange(viewItems);

      if (tcbParameter.Items.Count == 0) { return; }
      // Setting SelectedIndex fires tcbParameter_SelectedIndexChanged, which updates Parameter.
      // The active parameter's index is used, for example 2, or index 0 when none matched.
      tcbParameter.SelectedIndex = activeParameterNdx != -1 ? activeParameterNdx : 0;
      }

    #endregion

    #region Static Methods

    /// <summary>
    /// Walks the family's track parameters in order and keeps those whose amplitude id is in
    /// parameters and has a trend with a descriptor. Each item uses the descriptor's id and name.
    /// It returns null for null inputs and an empty array when nothing matches.
    /// </summary>
    protected static ParameterViewItem[] GetParameterList(
      IApftvFamilyData apftvFamilyData,
      ICollection<uint> parameters,
      uint activeParameterId,
      out int activeParameterNdx)
      {
      activeParameterNdx = -1;

      if (apftvFamilyData == null) { return null; }
      if (parameters == null) { return null; }

      int count = apftvFamilyData.TrackParametersCount;
      // The capacity is only a guess, since entries can be skipped or absent.
      var parameterViewItems = new List<ParameterViewItem>(parameters.Count);

      for (int ndx = 0; ndx < count; ndx++)
        {
        IApftvTrackParameters trackParameters = apftvFamilyData.GetTrackParameters(ndx);
        if (trackParameters == null) { continue; }
        if (!parameters.Contains(trackParameters.AmplParameterId)) { continue; }
        if (!apftvFamilyData.ContainsTrend(trackParameters.AmplParameterId)) { continue; }
        IApftvTrend trend = apftvFamilyData.GetTrend(trackParameters.AmplParameterId);
        if (trend == null) { continue; }
        IApftvParameterDescriptor apftvParameterDescriptor = trend.ParameterDescriptor;
        if (apftvParameterDescriptor == null) { continue; }

        parameterViewItems.Add(
          new ParameterViewItem(apftvParameterDescriptor.ParameterId, apftvParameterDescriptor.Name));

        // The active id is matched against either the amplitude or the frequency parameter id of
        // the entry.
        if (trackParameters.AmplParameterId == activeParameterId ||
          trackParameters.FreqParameterId == activeParameterId ||
          trackParameters.FreqParameterId == activeParameterId)
          {
          // Count-1 is the index of the item just added; a later match overwrites it, so the last
          // match wins and -1 remains when nothing matches.
          activeParameterNdx = parameterViewItems.Count - 1;
          }
        }

      return parameterViewItems.ToArray();
      }
    #endregion
    }
  }
