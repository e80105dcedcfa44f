/*
 * Connects four trend views to one data model and turns the model's family data into plot-ready
 * objects. Form ControlAdded and ControlRemoved events hook and unhook each child view's
 * ParameterChanged. Every handler reads the model, asks one of two nested loaders to build a
 * result, and writes that result back through the model's IDtvo_ConvertedData interface.
 * TrendDataLoader builds trend families plotted against time or against a frequency-like argument,
 * and for the latter it calls into the TrackDataLoader it was given; TrackDataLoader builds
 * stationary and dynamic track records from amplitude, frequency and phase trend groups. On each
 * model AfterUpdate both loaders are recreated, the track loader first, before any list or family
 * is recomputed. TrackDataLoader's static FrequencyUnitID is shared state that its extractions
 * change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ASTD_TrendsView;
using Zenledor.DeviceTrendView.Model;
using Zenledor.ApfTrendView.Tools;
using Zenledor.DeviceTrendView.View;
using SysaBex;





namespace Zenledor.DeviceTrendView.Controller
{
  using Zenledor.DeviceTrendView.Tools; // inside: this library's own Tools come before ApfTrendView's
  /// <summary>
  /// Mediates between the model and the views and holds no plot data of its own. Every model write
  /// casts m_DataModel to IDtvo_Data, IDtvo_Update or IDtvo_ConvertedData, so the model must
  /// implement all three; the Debug.Assert calls check this only in debug builds.
  /// </summary>
  internal class DtvoDataController
  {
#region fields

    /// <summary>
    /// The single model instance. It is read for FamilyData, ActiveTimeRange and UseStopwaySearch,
    /// and every handler below writes to it through its interfaces.
    /// </summary>
    private readonly DtvoDataModel m_DataModel;
    /// <summary>
    /// Replaced together with m_TrackDataLoader on each model update. It keeps a reference to the
    /// track loader it was built with and caches unit headers for the family data it was given, so
    /// the two are recreated as a pair.
    /// </summary>
    private TrendDataLoader m_TrendDataLoader;
    /// <summary>
    /// Reads m_DataModel.FamilyData on every call instead of caching it. TrendDataLoader delegates
    /// run-down extraction to this object.
    /// </summary>
    private TrackDataLoader m_TrackDataLoader;

    /// <summary>
    /// Source of ActiveTimeRangeChanged and CursorPositionChanged. Unlike the three forms below, it
    /// is subscribed to directly rather than through child controls.
    /// </summary>
    private readonly DtvoParameterDependenceFromTimeView m_ParameterDependenceFromTimeView;
    /// <summary>
    /// The three forms are containers; the controller only listens for controls being added to or
    /// removed from them, and then reacts to the child views inside.
    /// </summary>
    private readonly DtvoParameterDependenceFromFreqForm m_ParameterDependenceFromFreqForm;
    private readonly DtvoStationaryTrackForm m_StationaryTrackForm;
    private readonly DtvoDynamicTrackForm m_DynamicTrackForm;

#endregion



#region data-loaders, public presentation

    /// <summary>
    /// Frequency unit of the last frequency trend sliced by
    /// TrackDataLoader.GetStationaryTrackDataArrays, starting as Hz. It is static, so every
    /// controller and loader instance sees the same value. It reports the source unit, even though
    /// the sliced frequencies have by then gone through the Hz conversion.
    /// </summary>
    public static EN_UNIT_TYPES_tag FrequencyUnitID
    {
      get
      {
        return TrackDataLoader.FrequencyUnitID;
      }
    }

#endregion



#region constructors/detructor

    /// <summary>
    /// Asserts that each dependency is non-null, stores it, builds the loaders and subscribes last,
    /// so handlers are attached only once every field is set.
    /// </summary>
    public DtvoDataController( DtvoDataModel dataModel,
                               DtvoParameterDependenceFromTimeView parameterDependenceFromTimeView,
                               DtvoParameterDependenceFromFreqForm parameterDependenceFromFreqForm,
                               DtvoStationaryTrackForm stationaryTrackForm,
                               DtvoDynamicTrackForm dynamicTrackForm )
    {
      Debug.Assert( dataModel != null );
      m_DataModel = dataModel;

      Debug.Assert( parameterDependenceFromTimeView != null );
      m_ParameterDependenceFromTimeView = parameterDependenceFromTimeView;

      Debug.Assert( parameterDependenceFromFreqForm != null );
      m_ParameterDependenceFromFreqForm = parameterDependenceFromFreqForm;

      Debug.Assert( stationaryTrackForm != null );
      m_StationaryTrackForm = stationaryTrackForm;

      Debug.Assert( dynamicTrackForm != null );
      m_DynamicTrackForm = dynamicTrackForm;

      // The track loader must exist first because the trend loader is given it. The trend loader
      // also captures FamilyData as it is at this moment, which is why DataModel_AfterUpdate
      // rebuilds both.
      m_TrackDataLoader = new TrackDataLoader( m_DataModel );
      m_TrendDataLoader = new TrendDataLoader( m_DataModel.FamilyData, m_TrackDataLoader );

      SubscribeToEvents();
    }

    #region impplementation

    /// <summary>
    /// Only the forms' ControlAdded and ControlRemoved are hooked here, so a child view is wired to
    /// this controller only if it is added to its form after construction; WinForms raises
    /// ControlAdded only for later additions, not for controls already present.
    /// </summary>
    private void SubscribeToEvents()
    {
      m_ParameterDependenceFromFreqForm.ControlAdded += ParameterDependenceFromFreqForm_ControlAdded;
      m_ParameterDependenceFromFreqForm.ControlRemoved += ParameterDependenceFromFreqForm_ControlRemoved;

      m_StationaryTrackForm.ControlAdded += StationaryTrackForm_ControlAdded;
      m_StationaryTrackForm.ControlRemoved += StationaryTrackForm_ControlRemoved;

      m_DynamicTrackForm.ControlAdded += DynamicTrackForm_ControlAdded;
      m_DynamicTrackForm.ControlRemoved += DynamicTrackForm_ControlRemoved;

      // Each model update drives a full rebuild: the loaders, the time-dependence family and the
      // three parameter lists.
      m_DataModel.AfterUpdate += DataModel_AfterUpdate;

      m_ParameterDependenceFromTimeView.ActiveTimeRangeChanged += ParameterDependenceFromTimeView_ActiveTimeRangeChanged;
      m_ParameterDependenceFromTimeView.CursorPositionChanged += ParameterDependenceFromTimeView_CursorPositionChanged;
    }

    #endregion

#endregion



#region public members

    /// <summary>
    /// Empties the model's family data, then commits through the update interface. Both calls go to
    /// the same model object through different interfaces, and Commit comes after Clear so that it
    /// applies the emptied state.
    /// </summary>
    public void ClearFamilyData()
    {
      IDtvo_Data dtvoData = m_DataModel as IDtvo_Data;
      Debug.Assert( dtvoData != null );

      dtvoData.Clear();

      IDtvo_Update dtvoUpdate = m_DataModel as IDtvo_Update;
      Debug.Assert( dtvoUpdate != null );
      dtvoUpdate.Commit();
    }

    #region impplementation

    /// <summary>
    /// Recomputes the three id lists the views offer for one time range: groups usable for a
    /// stationary track, Hz or rpm trends usable as a frequency argument, and groups whose run-down
    /// can be built. Any list is null when the model has no family data. The dynamic list runs a
    /// full run-down extraction for each track group, so it is the costly one.
    /// </summary>
    private void UpdateParameterDynamicLists( KeyValuePair<DateTime, DateTime> timeRange )
    {
      IDtvo_ConvertedData dtvoConvertedData = m_DataModel as IDtvo_ConvertedData;
      Debug.Assert( dtvoConvertedData != null );

      dtvoConvertedData.SetParametersForStationaryTrack( m_TrackDataLoader.GetAmplParametersForStationaryTrack( timeRange ) );
      dtvoConvertedData.SetParametersForDependenceFromFreq( m_TrendDataLoader.GetFreqParametersList( timeRange ) );
      dtvoConvertedData.SetParametersForDynamicTrack( m_TrackDataLoader.GetAmplParametersForDynamicTrack( timeRange ) );
    }

    #endregion

#endregion



#region DynamicTrackView event handlers

    /// <summary>
    /// Detaches from a dynamic track view that leaves the form, so a removed view no longer drives
    /// model writes. Any other control type trips the assert in debug builds and is ignored
    /// otherwise.
    /// </summary>
    private void DynamicTrackForm_ControlRemoved( object sender, ControlEventArgs e )
    {
      DtvoDynamicTrackView dynamicTrackView = e.Control as DtvoDynamicTrackView;
      Debug.Assert( dynamicTrackView != null );
      if ( dynamicTrackView == null )
        return;

      dynamicTrackView.ParameterChanged -= DynamicTrackView_ParameterChanged;
    }

    /// <summary>
    /// Attaches to each dynamic track view placed on the form; its ParameterChanged then drives
    /// DynamicTrackView_ParameterChanged. Controls of other types are ignored outside debug builds.
    /// </summary>
    private void DynamicTrackForm_ControlAdded( object sender, ControlEventArgs e )
    {
      DtvoDynamicTrackView dynamicTrackView = e.Control as DtvoDynamicTrackView;
      Debug.Assert( dynamicTrackView != null );
      if ( dynamicTrackView == null )
        return;

      dynamicTrackView.ParameterChanged += DynamicTrackView_ParameterChanged;
    }

    #region implementation

    #endregion

#endregion



#region StationaryTrackView event handlers

    /// <summary>
    /// Same pattern as the dynamic-track form: unhooks the stationary view's ParameterChanged when
    /// the view leaves the form.
    /// </summary>
    private void StationaryTrackForm_ControlRemoved( object sender, ControlEventArgs e )
    {
      DtvoStationaryTrackView stationaryTrackView = e.Control as DtvoStationaryTrackView;
      Debug.Assert( stationaryTrackView != null );
      if ( stationaryTrackView == null )
        return;

      stationaryTrackView.ParameterChanged -= StationaryTrackView_ParameterChanged;
    }

    /// <summary>
    /// Hooks StationaryTrackView_ParameterChanged on each stationary view added to the form;
    /// controls of other types are skipped after the assert.
    /// </summary>
    private void StationaryTrackForm_ControlAdded( object sender, ControlEventArgs e )
    {
      DtvoStationaryTrackView stationaryTrackView = e.Control as DtvoStationaryTrackView;
      Debug.Assert( stationaryTrackView != null );
      if ( stationaryTrackView == null )
        return;

      stationaryTrackView.ParameterChanged += StationaryTrackView_ParameterChanged;
    }

    #region impplementation

    #endregion

#endregion



#region ParameterDependenceFromFreqView event handlers

    /// <summary>
    /// Unhooks the frequency-dependence view's ParameterChanged when the view is removed, so it
    /// stops rebuilding the dependence family.
    /// </summary>
    private void ParameterDependenceFromFreqForm_ControlRemoved( object sender, ControlEventArgs e )
    {
      DtvoParameterDependenceFromFreqView parameterDependenceFromFreqView = e.Control as DtvoParameterDependenceFromFreqView;
      Debug.Assert( parameterDependenceFromFreqView != null );
      if ( parameterDependenceFromFreqView == null )
        return;

      parameterDependenceFromFreqView.ParameterChanged -= ParameterDependenceFromFreqView_Changed;
    }

    /// <summary>
    /// Hooks ParameterDependenceFromFreqView_Changed on each frequency-dependence view added to the
    /// form.
    /// </summary>
    private void ParameterDependenceFromFreqForm_ControlAdded( object sender, ControlEventArgs e )
    {
      DtvoParameterDependenceFromFreqView parameterDependenceFromFreqView = e.Control as DtvoParameterDependenceFromFreqView;
      Debug.Assert( parameterDependenceFromFreqView != null );
      if ( parameterDependenceFromFreqView == null )
        return;

      parameterDependenceFromFreqView.ParameterChanged += ParameterDependenceFromFreqView_Changed;
    }

    #region implementation

    #endregion

#endregion



#region DataModel event handlers

    /// <summary>
    /// Recreates both loaders so that they read the model's current FamilyData and drop the cached
    /// unit headers. It then pushes the time-dependence family and recomputes the parameter lists
    /// for the range the model has stored. Both steps need the new loaders, which is why the
    /// loaders are replaced first.
    /// </summary>
    private void DataModel_AfterUpdate( object sender, UpdateEventArgs e )
    {
      IDtvo_ConvertedData dtvoConvertedData = m_DataModel as IDtvo_ConvertedData;
      Debug.Assert( dtvoConvertedData != null );

      m_TrackDataLoader = new TrackDataLoader( m_DataModel );
      m_TrendDataLoader = new TrendDataLoader( m_DataModel.FamilyData, m_TrackDataLoader );

      // GetParameterDependenceFromTime returns null when there is no family data, and that null is
      // passed to the model as it is.
      dtvoConvertedData.SetParameterDependenceFromTime( m_TrendDataLoader.GetParameterDependenceFromTime() );
      UpdateParameterDynamicLists( m_DataModel.ActiveTimeRange );
    }

#endregion



#region ParameterDependenceFromTimeView event handlers

    /// <summary>
    /// Stores the new range in the model first, then recomputes the lists from e.NewValue directly
    /// rather than reading the range back from the model.
    /// </summary>
    private void ParameterDependenceFromTimeView_ActiveTimeRangeChanged( object sender, ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>> e )
    {
      IDtvo_ConvertedData dtvoConvertedData = m_DataModel as IDtvo_ConvertedData;
      Debug.Assert( dtvoConvertedData != null );

      dtvoConvertedData.SetActiveTimeRange( e.NewValue );
      UpdateParameterDynamicLists( e.NewValue );
    }

    /// <summary>
    /// Forwards the cursor index unchanged; no loader is involved.
    /// </summary>
    private void ParameterDependenceFromTimeView_CursorPositionChanged( object sender, ValueChangedEventArgs<int> e )
    {
      IDtvo_ConvertedData dtvoConvertedData = m_DataModel as IDtvo_ConvertedData;
      Debug.Assert( dtvoConvertedData != null );
      dtvoConvertedData.SetCursorPosition( e.NewValue );
    }
#endregion



#region Child views, presentation

    #region ParameterDependenceFromFreqView

    /// <summary>
    /// e.NewValue.Key is the parameter id and e.NewValue.Value is the argument id. The range starts
    /// as a copy of the model's active range. With stopway search on, the loader narrows the copy
    /// to the run-down span, from the frequency peak to the end of the data. That copy becomes the
    /// dynamic track's active range, and the model's own active range stays as it was. If the
    /// loader fails early or slices by bins instead, the copy comes back unchanged.
    /// </summary>
    private void ParameterDependenceFromFreqView_Changed( object sender, ValueChangedEventArgs<KeyValuePair<uint, uint>> e )
    {
      IDtvo_ConvertedData dtvoConvertedData = m_DataModel as IDtvo_ConvertedData;
      Debug.Assert( dtvoConvertedData != null );

      KeyValuePair<DateTime, DateTime> timeRange = m_DataModel.ActiveTimeRange;
      dtvoConvertedData.SetParameterDependenceFromFreq( m_TrendDataLoader.GetParameterDependenceFromParameter( e.NewValue.Key, e.NewValue.Value, ref timeRange ) );
      dtvoConvertedData.SetDynamicTrackActiveTimeRange( timeRange );
    }

    #endregion

    #region StationaryTrackView

    /// <summary>
    /// Fills the stationary view's three inputs for the chosen id: the parameter properties, the
    /// custom stream holding the warning, alarm and dispersion values, and one track record per
    /// sample in the model's active range. Each getter returns null when data is missing, and that
    /// null is still written.
    /// </summary>
    private void StationaryTrackView_ParameterChanged( object sender, ValueChangedEventArgs<uint> e )
    {
      IDtvo_ConvertedData dtvoConvertedData = m_DataModel as IDtvo_ConvertedData;
      Debug.Assert( dtvoConvertedData != null );

      dtvoConvertedData.SetStationaryTrackParamProp( m_TrackDataLoader.GetParamProp( e.NewValue ) );

      dtvoConvertedData.SetStationaryTrackParamCustomProp( m_TrackDataLoader.GetStationaryParamCustomProp( e.NewValue ) );
      dtvoConvertedData.SetStationaryTrack( m_TrackDataLoader.GetStationaryTrack( e.NewValue, m_DataModel.ActiveTimeRange ) );
    }

    #endregion

    #region DynamicTrackView

    /// <summary>
    /// Builds the dynamic track and then the range it actually covers. On failure GetDynamicTrack
    /// returns null with an out range of two DateTime.MinValue values, and both are written to the
    /// model.
    /// </summary>
    private void DynamicTrackView_ParameterChanged( object sender, ValueChangedEventArgs<uint> e )
    {
      IDtvo_ConvertedData dtvoConvertedData = m_DataModel as IDtvo_ConvertedData;
      Debug.Assert( dtvoConvertedData != null );

      dtvoConvertedData.SetDynamicTrackParamProp( m_TrackDataLoader.GetParamProp( e.NewValue ) );

      KeyValuePair<DateTime, DateTime> dynamicTrackTimeRange;
      dtvoConvertedData.SetDynamicTrack( m_TrackDataLoader.GetDynamicTrack( e.NewValue, m_DataModel.ActiveTimeRange, out dynamicTrackTimeRange ) );
      dtvoConvertedData.SetDynamicTrackActiveTimeRange( dynamicTrackTimeRange );
    }

    #endregion

#endregion



#region nested types

    /// <summary>
    /// Turns IDtvFamilyData into IOLEFamilyData objects for the trend plot: a family header, the
    /// shared unit header array, and either one time trend per parameter or a single
    /// parameter-against-argument trend. It holds the family data captured at construction, so a
    /// changed model needs a new instance.
    /// </summary>
    private class TrendDataLoader
    {
      /// <summary>
      /// GetFamilyHeader writes this value into fDataHeader.fArgTypeID, which tells the plot the
      /// family's axis type.
      /// </summary>
      private enum ArgumentType : uint
      {
        Time = 1,
        Parameter = 2
      }

      /// <summary>
      /// Maximum lengths handed to StringToUShortArray. Names use m_MaxDescLen; only the tag
      /// header's unit name uses m_MaxDescUnitLen.
      /// </summary>
      const byte m_MaxDescLen = 255;
      const byte m_MaxDescUnitLen = 32;

      private readonly TrackDataLoader m_TrackDataLoader;
      private readonly IDtvFamilyData m_dtvFamilyData;
      /// <summary>
      /// Built on first use by GetUnitHeaderArray and reused for every family this instance
      /// creates.
      /// </summary>
      private UnitHeaderArrayClass m_UnitHeaderArray;


      #region construction

      public TrendDataLoader( IDtvFamilyData dtvFamilyData, TrackDataLoader trackDataLoader )
      {
        m_dtvFamilyData = dtvFamilyData;
        m_TrackDataLoader = trackDataLoader;
      }

      #endregion

      #region interface

      /// <summary>
      /// Collects trend ids that can serve as a frequency argument. A trend qualifies when its id
      /// is non-zero, it is present, its data array is as long as TimeArray, its unit is Hz or rpm,
      /// and timeRange covers a non-empty span of TimeArray. Returns null when there is no family
      /// data or no time array, and an empty list when nothing qualifies.
      /// </summary>
      public ICollection<uint> GetFreqParametersList( KeyValuePair<DateTime, DateTime> timeRange )
      {
        if ( m_dtvFamilyData == null )
          return null;

        if ( m_dtvFamilyData.TimeArray == null )
          return null;

        int trendCount = m_dtvFamilyData.TrendsCount;
        List<uint> list = new List<uint>();
        for ( int k = 0; k < trendCount; k++ )
        {
          uint idParameter = m_dtvFamilyData.TrendsIds[ k ];
          // Zero is treated as an unset id and skipped.
          if ( idParameter == 0 )
            continue;

          if ( !( m_dtvFamilyData.ContainsTrend( idParameter ) ) )
            continue;

          IDtvTrend dtvTrend = m_dtvFamilyData.GetTrend( idParameter );
          if ( dtvTrend.DataArray == null )
            continue;

          // The argument is later paired index by index with the time array, so trends of any
          // other length are skipped.
          if ( dtvTrend.DataArray.Length != m_dtvFamilyData.TimeArray.Length )
            continue;

          uint unitID = dtvTrend.ParameterDescriptor.UnitId;
          if ( !( ( unitID == (uint)EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz ) || ( unitID == (uint)EN_UNIT_TYPES_tag.EN_UNIT_TYPE_rpm ) ) )
            continue;

          // Both searches use only TimeArray and timeRange, never the trend, so the span test
          // gives the same answer for every unit-qualified trend: all pass or none do. A negative
          // start index means no start was found.
          int keyNdx = SearchUtils<DateTime>.BinaryApproxSearch( m_dtvFamilyData.TimeArray, 0, m_dtvFamilyData.TimeArray.Length, timeRange.Key, new ApproxDateTimeComparer( 1 ) );
          if ( keyNdx < 0 )
            continue;

          // The end search begins at keyNdx; an end index before the start means the range holds
          // no samples.
          int valueNdx = SearchUtils<DateTime>.BinaryApproxSearch( m_dtvFamilyData.TimeArray, keyNdx, m_dtvFamilyData.TimeArray.Length - keyNdx, timeRange.Value, new ApproxDateTimeComparer( -1 ) );
          if ( valueNdx < keyNdx )
            continue;

          list.Add( idParameter );
        }

        return list;
      }

      /// <summary>
      /// Builds the time-dependence family: a Time header, the cached unit headers and one trend
      /// per usable parameter. Returns null only when the family data or the unit array is missing,
      /// since GetFamilyHeader itself never returns null.
      /// </summary>
      public IOLEFamilyData GetParameterDependenceFromTime()
      {
        if ( m_dtvFamilyData == null )
          return null;

        FamilyHeaderClass familyHeader = GetFamilyHeader( ArgumentType.Time );
        if ( familyHeader == null )
          return null;

        UnitHeaderArrayClass unitArray = GetUnitHeaderArray();
        if ( unitArray == null )
          return null;

        IOLEFamilyData familyData = new FamilyDataClass();
        familyData.Header = familyHeader;
        familyData.UnitArray = unitArray;

        LoadTimeTrends( familyData );
        return familyData;
      }

      /// <summary>
      /// Builds a family holding one trend of idParameter plotted against idArgument; both ids must
      /// exist. The argument's unit id and name go into the header's argument tag. The family name
      /// is the resource format string filled with the parameter name and then the argument name.
      /// timeRange is passed down by ref and may come back narrowed to the run-down span.
      /// </summary>
      public IOLEFamilyData GetParameterDependenceFromParameter( uint idParameter, uint idArgument, ref KeyValuePair<DateTime, DateTime> timeRange )
      {
        if ( m_dtvFamilyData == null )
          return null;

        if ( !( m_dtvFamilyData.ContainsTrend( idArgument ) ) || !( m_dtvFamilyData.ContainsTrend( idParameter ) ) )
          return null;

        FamilyHeaderClass familyHeader = GetFamilyHeader( ArgumentType.Parameter );

        string parameterName = m_dtvFamilyData.GetTrend( idParameter ).ParameterDescriptor.Name;
        string argumentName = m_dtvFamilyData.GetTrend( idArgument ).ParameterDescriptor.Name;

        if ( familyHeader == null )
          return null;

        IDtvTrend argumentTrend = m_dtvFamilyData.GetTrend( idArgument );
        uint unitID = argumentTrend.ParameterDescriptor.UnitId;
        string unitName = m_dtvFamilyData.GetUnitDescriptor( unitID ).Name;

        // The header is edited as a local and then assigned back to Data, so the changes are
        // stored in familyHeader.
        ASTD_TrendsView.tFamilyHeader tmp = familyHeader.Data;
        // The argument unit name here uses the longer name limit, unlike the unit name in the tag
        // header.
        tmp.fDataHeader.fArgTag.fUnitName = ValueConverter.StringToUShortArray( unitName, m_MaxDescLen );
        tmp.fDataHeader.fArgTag.fUnitID = unitID;
        tmp.fFamilyName = ValueConverter.StringToUShortArray( String.Format( ResourceLoaderStr.GetString( "ReportString_ParameterDependenceFromFreq" ), parameterName, argumentName ), m_MaxDescLen );
        familyHeader.Data = tmp;

        UnitHeaderArrayClass unitArray = GetUnitHeaderArray();
        if ( unitArray == null )
          return null;

        IOLEFamilyData familyData = new FamilyDataClass();
        familyData.Header = familyHeader;
        familyData.UnitArray = unitArray;

        LoadParameterTrend( idParameter, idArgument, ref timeRange, familyData );
        return familyData;
      }

      #endregion

      #region implementation helper methods

      /// <summary>
      /// Builds the unit header array once. It reserves space for UnitDescriptorsCount entries,
      /// then adds one entry per non-null descriptor. Bit 0x01 of ActiveDataRangeLimits enables the
      /// minimum and bit 0x02 the maximum, and the same bits are mirrored into fields. For example,
      /// limits of 0x02 give fields 0x02 with fUnitMax set and fUnitMin left at 0.
      /// </summary>
      private UnitHeaderArrayClass GetUnitHeaderArray()
      {
        if ( m_UnitHeaderArray != null )
          return m_UnitHeaderArray;

        m_UnitHeaderArray = new UnitHeaderArrayClass();
        // Null descriptors are skipped below, so fewer entries than were allocated can be added.
        m_UnitHeaderArray.OLE_Alloc( m_dtvFamilyData.UnitDescriptorsCount );

        uint[] idUnits = m_dtvFamilyData.UnitDescriptorIds;
        foreach ( uint idUnit in idUnits )
        {
          IDtvUnitDescriptor dtvUnitDescriptor = m_dtvFamilyData.GetUnitDescriptor( idUnit );
          if ( dtvUnitDescriptor == null )
            continue;

          ASTD_TrendsView.tUnitHeader newHeader;
          newHeader.fUnitID = dtvUnitDescriptor.Id;
          newHeader.fUnitName = ValueConverter.StringToUShortArray( dtvUnitDescriptor.Name, m_MaxDescLen );
          newHeader.fields = 0;
          newHeader.fUnitMin = 0;
          newHeader.fUnitMax = 0;

          if ( ( (int)dtvUnitDescriptor.DataRangeLimits.ActiveDataRangeLimits & 0x01 ) == 0x01 )
          {
            newHeader.fields |= 0x01;
            newHeader.fUnitMin = dtvUnitDescriptor.DataRangeLimits.DataRangeMin;
          }

          if ( ( (int)dtvUnitDescriptor.DataRangeLimits.ActiveDataRangeLimits & 0x02 ) == 0x02 )
          {
            newHeader.fields |= 0x02;
            newHeader.fUnitMax = dtvUnitDescriptor.DataRangeLimits.DataRangeMax;
          }

          m_UnitHeaderArray.OLE_Add( newHeader );
        }

        return m_UnitHeaderArray;
      }

      /// <summary>
      /// Creates a fresh header on each call, so callers can edit it freely. Descriptor ids and
      /// names are copied only when the family descriptor exists; otherwise they keep the defaults
      /// of a new tFamilyHeader.
      /// </summary>
      private FamilyHeaderClass GetFamilyHeader( ArgumentType argumentType )
      {
        FamilyHeaderClass familyHeader = new FamilyHeaderClass();
        ASTD_TrendsView.tFamilyHeader header;

        header = new ASTD_TrendsView.tFamilyHeader();

        IDtvFamilyDescriptor familyDescriptor = m_dtvFamilyData.FamilyDescriptor;
        if ( familyDescriptor != null )
        {
          header.fCompanyID = familyDescriptor.OrganizationId;
          header.fCompanyName = ValueConverter.StringToUShortArray( familyDescriptor.OrganizationName, m_MaxDescLen );
          header.fPLantID = familyDescriptor.PlantId;
          header.fPlantName = ValueConverter.StringToUShortArray( familyDescriptor.PlantName, m_MaxDescLen );
          header.fShopID = familyDescriptor.ShopId;
          header.fShopName = ValueConverter.StringToUShortArray( familyDescriptor.ShopName, m_MaxDescLen );
          header.fMachineID = familyDescriptor.MachineId;
          header.fMachineName = ValueConverter.StringToUShortArray( familyDescriptor.MachineName, m_MaxDescLen );
          header.fModelID = familyDescriptor.ModelId;
          header.fModelName = ValueConverter.StringToUShortArray( familyDescriptor.ModelName, m_MaxDescLen );
          header.fFamilyID = familyDescriptor.FamilyId;
          header.fFamilyName = ValueConverter.StringToUShortArray( familyDescriptor.FamilyName, m_MaxDescLen );
        }

        // fDataFormatID is fixed at 1 for both family kinds. Only fArgTypeID differs: 1 for time
        // and 2 for parameter.
        header.fDataHeader.fDataFormatID = 1;
        header.fDataHeader.fArgTypeID = (uint)argumentType;

        familyHeader.Data = header;
        return familyHeader;
      }

      /// <summary>
      /// Removes trends one by one, always the one at index 0, by its tag id. The loop ends only if
      /// each RemoveTrend lowers TagCount.
      /// </summary>
      private static void ClearData( IOLEFamilyData familyData )
      {
        if ( familyData == null )
          return;

        while ( familyData.TagCount != 0 )
        {
          IOLETrend trend = familyData.get_TrendByIndex( 0 );
          familyData.RemoveTrend( ( (IOLETagHeader)( trend.Header ) ).Data.fTagID );
        }
      }

      /// <summary>
      /// Adds one time trend per trend id. A trend is skipped when it, its descriptor, its unit
      /// descriptor or its converted form is missing, so the family can end up empty.
      /// </summary>
      private void LoadTimeTrends( IOLEFamilyData familyData )
      {
        if ( m_dtvFamilyData == null || familyData == null )
          return;

        // Clearing first makes repeated loads into the same family replace its trends rather than
        // append to them.
        ClearData( familyData );

        uint[] idTrends = m_dtvFamilyData.TrendsIds;
        if ( idTrends == null || idTrends.Length == 0 )
          return;

        foreach ( uint idTrend in idTrends )
        {
          IDtvTrend dtvTrend = m_dtvFamilyData.GetTrend( idTrend );
          if ( dtvTrend == null )
            continue;

          IDtvParameterDescriptor dtvTrendDescriptor = dtvTrend.ParameterDescriptor;
          if ( dtvTrendDescriptor == null )
            continue;

          IDtvUnitDescriptor dtvUnitDescriptor = m_dtvFamilyData.GetUnitDescriptor( dtvTrendDescriptor.UnitId );
          if ( dtvUnitDescriptor == null )
            continue;

          TrendClass trend = GetTimeTrend( dtvTrend, dtvUnitDescriptor, m_dtvFamilyData.TimeArray );
          if ( trend == null )
            continue;

          familyData.AddTrend( trend );
        }
      }

      /// <summary>
      /// Pairs every sample of the trend with the family time array. The tag header carries the
      /// parameter id and name and the unit id and name. A trend without regions gets no header and
      /// is dropped.
      /// </summary>
      private static TrendClass GetTimeTrend( IDtvTrend dtvTrend, IDtvUnitDescriptor dtvUnitDescriptor, DateTime[] timeArray )
      {
        if ( dtvTrend == null || dtvUnitDescriptor == null || timeArray == null )
          return null;

        IDtvParameterDescriptor dtvTrendDescriptor = dtvTrend.ParameterDescriptor;
        if ( dtvTrendDescriptor == null )
          return null;

        TagHeaderClass trendHeader = GetTrendHeader( dtvTrendDescriptor.ParameterId, dtvTrendDescriptor.Name, dtvUnitDescriptor.Id, dtvUnitDescriptor.Name, dtvTrendDescriptor.Regions );
        if ( trendHeader == null )
          return null;

        Data1_1_ArrayClass data = GetData1_1_Array( dtvTrend.DataArray, timeArray );
        if ( data == null )
          return null;

        TrendClass trend = new TrendClass();
        IOLETrend iTrend;
        iTrend = trend;
        iTrend.Header = (ASTD_TrendsView.TagHeader)trendHeader;
        iTrend.Data = data;

        return trend;
      }

      /// <summary>
      /// Clears the target and adds at most one trend; a missing parameter or argument trend leaves
      /// the family empty. timeRange is passed on to GetParameterTrend.
      /// </summary>
      private void LoadParameterTrend( uint idParameter, uint idArgument, ref KeyValuePair<DateTime, DateTime> timeRange, IOLEFamilyData familyData )
      {
        if ( m_dtvFamilyData == null || familyData == null )
          return;

        ClearData( familyData );

        if ( !( m_dtvFamilyData.ContainsTrend( idParameter ) ) )
          return;

        IDtvTrend dtvParameterTrend = m_dtvFamilyData.GetTrend( idParameter );
        if ( dtvParameterTrend == null )
          return;

        if ( !( m_dtvFamilyData.ContainsTrend( idArgument ) ) )
          return;

        IDtvTrend dtvArgumentTrend = m_dtvFamilyData.GetTrend( idArgument );
        if ( dtvArgumentTrend == null )
          return;

        TrendClass trend = GetParameterTrend( dtvParameterTrend, dtvArgumentTrend, ref timeRange );
        if ( trend == null )
          return;

        familyData.AddTrend( trend );
      }

      /// <summary>
      /// Builds the parameter-against-argument trend from run-down arrays supplied by the track
      /// loader, with the argument acting as the frequency. The header's unit id slot takes the
      /// argument's parameter id, and its unit name slot takes the name of the parameter's own
      /// unit.
      /// </summary>
      private TrendClass GetParameterTrend( IDtvTrend dtvParameterTrend, IDtvTrend dtvArgumentTrend, ref KeyValuePair<DateTime, DateTime> range )
      {
        if ( dtvParameterTrend == null || dtvArgumentTrend == null )
          return null;

        IDtvParameterDescriptor dtvTrendDescriptor = dtvParameterTrend.ParameterDescriptor;
        if ( dtvTrendDescriptor == null )
          return null;

        IDtvParameterDescriptor dtvArgumentTrendDescriptor = dtvArgumentTrend.ParameterDescriptor;
        if ( dtvArgumentTrendDescriptor == null )
          return null;

        TagHeaderClass trendHeader = GetTrendHeader( dtvTrendDescriptor.ParameterId, dtvTrendDescriptor.Name, dtvArgumentTrendDescriptor.ParameterId, m_dtvFamilyData.GetUnitDescriptor( dtvTrendDescriptor.UnitId ).Name, dtvTrendDescriptor.Regions );
        if ( trendHeader == null )
          return null;

        DateTime[] timeArray;
        DtvTrendData[] freqArray,
                       dataArray;
        // Returns false when either trend lacks aligned data or the range holds no samples. In
        // stopway mode it also narrows range to the run-down span.
        if ( !( m_TrackDataLoader.GetDynamicTrackDataArrays( dtvArgumentTrendDescriptor.ParameterId, dtvTrendDescriptor.ParameterId, ref range, out timeArray, out freqArray, out dataArray ) ) )
          return null;

        // The whole returned arrays are used; GetData1_2_Array then orders the points by the
        // direction of the first two argument values.
        Data1_2_ArrayClass data = GetData1_2_Array( dataArray, freqArray, new KeyValuePair<int, int>( 0, freqArray.Length - 1 ) );
        if ( data == null )
          return null;

        TrendClass trend = new TrendClass();
        IOLETrend iTrend;
        iTrend = trend;
        iTrend.Header = (ASTD_TrendsView.TagHeader)trendHeader;
        iTrend.Data = data;

        return trend;
      }

      /// <summary>
      /// Fills a tag header from ids, names and alarm regions. Each active region copies its level
      /// and sets its own bit in fields: alarm high 0x02, warning high 0x01, warning low 0x04,
      /// alarm low 0x08. For example, alarm high plus warning low gives fields 0x06, and the other
      /// two levels stay 0. Returns null when regions is null, which makes callers drop the trend.
      /// </summary>
      private static ASTD_TrendsView.TagHeaderClass GetTrendHeader( uint parameterId, string parameterName, uint argumentId, string argumentName, IDtvParameterRegions regions )
      {
        if ( regions == null )
          return null;

        ASTD_TrendsView.TagHeaderClass trendHeader = new ASTD_TrendsView.TagHeaderClass();
        IOLETagHeader iTrendHeader;
        iTrendHeader = trendHeader;

        ASTD_TrendsView.tTagHeader header = new ASTD_TrendsView.tTagHeader();
        header.fTagID = parameterId;
        header.fTagName = ValueConverter.StringToUShortArray( parameterName, m_MaxDescLen );
        header.fUnitID = argumentId;
        header.fUnitName = ValueConverter.StringToUShortArray( argumentName, m_MaxDescUnitLen );

        header.fields = 0;
        header.fAlarmLevelHigh = 0;
        header.fWarningLevelHigh = 0;
        header.fWarningLevelLow = 0;
        header.fAlarmLevelLow = 0;

        if ( ( (int)regions.ActiveRegions & (byte)EN_PARAM_REGION_tag.ALARM_HIGH ) == (byte)EN_PARAM_REGION_tag.ALARM_HIGH )
        {
          header.fAlarmLevelHigh = regions.AlarmLevelHigh;
          header.fields |= 0x02;
        }
        if ( ( (int)regions.ActiveRegions & (byte)EN_PARAM_REGION_tag.WARN_HIGH ) == (byte)EN_PARAM_REGION_tag.WARN_HIGH )
        {
          header.fWarningLevelHigh = regions.WarningLevelHigh;
          header.fields |= 0x01;
        }
        if ( ( (int)regions.ActiveRegions & (byte)EN_PARAM_REGION_tag.WARN_LOW ) == (byte)EN_PARAM_REGION_tag.WARN_LOW )
        {
          header.fWarningLevelLow = regions.WarningLevelLow;
          header.fields |= 0x04;
        }
        if ( ( (int)regions.ActiveRegions & (byte)EN_PARAM_REGION_tag.ALARM_LOW ) == (byte)EN_PARAM_REGION_tag.ALARM_LOW )
        {
          header.fAlarmLevelLow = regions.AlarmLevelLow;
          header.fields |= 0x08;
        }

        // The integer and float limits are always zeroed; only the region levels carry values.
        header.fIntMin = 0;
        header.fIntMax = 0;
        header.fFloatMin = 0;
        header.fFloatMax = 0;

        iTrendHeader.Data = header;
        return trendHeader;
      }

      /// <summary>
      /// Produces one point per time stamp, with y taken from dataArray[k].m_Data; m_OK is not
      /// carried over. Returns null for null input or an empty time array.
      /// </summary>
      private static Data1_1_ArrayClass GetData1_1_Array( DtvTrendData[] dataArray, DateTime[] timeArray )
      {
        if ( dataArray == null || timeArray == null )
          return null;

        if ( timeArray.Length == 0 )
          return null;

        Data1_1_ArrayClass data = new Data1_1_ArrayClass();
        IOLEData1_1_Array iData;
        iData = data;

        // Space for every time stamp is reserved before any point is added.
        iData.OLE_Alloc( timeArray.Length );

        for ( int k = 0; k < timeArray.Length; k++ )
        {
          ASTD_TrendsView.tData1_1 tData = new ASTD_TrendsView.tData1_1();
          tData.fData = dataArray[ k ].m_Data;
          // The x value is the time converted by ValueConverter.DateTimeToFileTime.
          tData.fArg = ValueConverter.DateTimeToFileTime( timeArray[ k ] );
          iData.OLE_Add( tData );
        }

        return data;
      }

      /// <summary>
      /// Emits data against argument for the inclusive index range. Only the first two argument
      /// values decide the order: if the first is smaller, points go out forward, otherwise
      /// backward. For example, arguments 50, 40, 30, 20 over range 0..3 give points with arguments
      /// 20, 30, 40, 50. A single point takes the backward loop and is emitted once.
      /// </summary>
      private static Data1_2_ArrayClass GetData1_2_Array( DtvTrendData[] dataArray, DtvTrendData[] argumentArray, KeyValuePair<int, int> range )
      {
        if ( dataArray == null || argumentArray == null )
          return null;

        // Inclusive count: range 0..3 gives 4. A range whose end is below its start gives 0 or
        // less and returns null.
        int size = range.Value - range.Key + 1;
        if ( size <= 0 )
          return null;

        bool increaseArgument = ( size > 1 ) && ( argumentArray[ range.Key ].m_Data < argumentArray[ range.Key + 1 ].m_Data );

        Data1_2_ArrayClass data = new Data1_2_ArrayClass();
        IOLEData1_2_Array iData;
        iData = data;

        iData.OLE_Alloc( size );

        if ( increaseArgument )
        {
          for ( int k = range.Key; k <= range.Value; k++ )
          {
            ASTD_TrendsView.tData1_2 tData = new ASTD_TrendsView.tData1_2();
            tData.fData = dataArray[ k ].m_Data;
            tData.fArg = argumentArray[ k ].m_Data;
            iData.OLE_Add( tData );
          }
        }
        else
        {
          for ( int k = range.Value; k >= range.Key; k-- )
          {
            ASTD_TrendsView.tData1_2 tData = new ASTD_TrendsView.tData1_2();
            tData.fData = dataArray[ k ].m_Data;
            tData.fArg = argumentArray[ k ].m_Data;
            iData.OLE_Add( tData );
          }
        }

        return data;
      }

      private static bool IsDataChangeMonotonous( DtvTrendData[] data, KeyValuePair<int, int> range, out int direction, out bool strictly )
      {
        direction = 0;
        strictly = true;

        if ( data == null )
          return false;

        if ( range.Key >= range.Value )
          return false;

        if ( range.Value >= data.Length )
          return false;

        int signOfDifference;
        for ( int k = range.Key + 1; k <= range.Value; k++ )
        {
          signOfDifference = Math.Sign( data[ k ].m_Data - data[ k - 1 ].m_Data );

          if ( signOfDifference == 0 )
            strictly = false;
          else
            if ( signOfDifference > 0 )
            {
              if ( direction < 0 )
                return false;

              direction = 1;
            }
            else
            {
              if ( direction > 0 )
                return false;

              direction = -1;
            }
        }

        return true;
      }

      #endregion
    }

    private class TrackDataLoader
    {
      const int m_Resolution = 10000;

      const float m_MinStep = 0.000001f;

      private readonly DtvoDataModel m_DataModel;

      /// <summary>
      /// Holds three optional floats and serializes them as one custom-data block for the
      /// stationary view. A value that was never set is written with bIsActual 0 and fValue 0.
      /// </summary>
      class CUSTOM_DATA_StationaryRegime_Wrapper
      {
        private enum CustomDataTypes
        {
          CustomData_StationaryRegime = 1,
        }

        /// <summary>
        /// Flag-plus-value pair marshaled as one record; bIsActual is 1 when the value was set.
        /// </summary>
        private struct FVALUE
        {
          public int bIsActual;
          public float fValue;
        }

        #region implementation helper properties

        /// <summary>
        /// These stay null until the matching setter is called.
        /// </summary>
        private Nullable<float> m_WarningLevel;
        private Nullable<float> m_AlarmLevel;
        private Nullable<float> m_DispersionRadius;

        #endregion

        #region public members

        public void SetWarningLevel( float value )
        {
          m_WarningLevel = new Nullable<float>( value );
        }

        public void SetAlarmLevel( float value )
        {
          m_AlarmLevel = new Nullable<float>( value );
        }

        public void SetDispersionRadius( float value )
        {
          m_DispersionRadius = new Nullable<float>( value );
        }

        #endregion

        /// <summary>
        /// Builds a new MemoryStream on every read. It writes, in order, the marker value, the
        /// custom type, the warning level, the alarm level, the dispersion radius and a flag byte,
        /// each as marshaled bytes. The buffer size is the sum of those parts.
        /// </summary>
        public Stream AsStream
        {
          get
          {
            ushort stationaryRegimeValue = 0x5A5A;
            byte[] stationaryRegimeMarshaledArray = ValueConverter.ValueToMarshaledArray( stationaryRegimeValue );

            int customType = (int)CustomDataTypes.CustomData_StationaryRegime;
            byte[] customTypeMarshaledArray = ValueConverter.ValueToMarshaledArray( customType );

            FVALUE warningLevel;
            warningLevel.bIsActual = m_WarningLevel.HasValue ? 1 : 0;
            warningLevel.fValue = m_WarningLevel.HasValue ? m_WarningLevel.Value : 0;
            byte[] warningLevelMarshaledArray = ValueConverter.ValueToMarshaledArray( warningLevel );

            FVALUE alarmLevel;
            alarmLevel.bIsActual = m_AlarmLevel.HasValue ? 1 : 0;
            alarmLevel.fValue = m_AlarmLevel.HasValue ? m_AlarmLevel.Value : 0;
            byte[] alarmLevelMarshaledArray = ValueConverter.ValueToMarshaledArray( alarmLevel );

            FVALUE dispersionRadius;
            dispersionRadius.bIsActual = m_DispersionRadius.HasValue ? 1 : 0;
            dispersionRadius.fValue = m_DispersionRadius.HasValue ? m_DispersionRadius.Value : 0;
            byte[] dispersionRadiusMarshaledArray = ValueConverter.ValueToMarshaledArray( dispersionRadius );

            // The final flag byte is always written as 0.
            byte needToSaveMinMaxFlag = 0;
            byte[] needToSaveMinMaxFlagMarshaledArray = ValueConverter.ValueToMarshaledArray( needToSaveMinMaxFlag );


            int bufferSize = stationaryRegimeMarshaledArray.Length +
                             customTypeMarshaledArray.Length +
                             warningLevelMarshaledArray.Length +
                             alarmLevelMarshaledArray.Length +
                             dispersionRadiusMarshaledArray.Length +
                             needToSaveMinMaxFlagMarshaledArray.Length;

            MemoryStream stream = new MemoryStream( bufferSize );

            stream.Write( stationaryRegimeMarshaledArray, 0, stationaryRegimeMarshaledArray.Length );
            stream.Write( customTypeMarshaledArray, 0, customTypeMarshaledArray.Length );
            stream.Write( warningLevelMarshaledArray, 0, warningLevelMarshaledArray.Length );
            stream.Write( alarmLevelMarshaledArray, 0, alarmLevelMarshaledArray.Length );
            stream.Write( dispersionRadiusMarshaledArray, 0, dispersionRadiusMarshaledArray.Length );
            stream.Write( needToSaveMinMaxFlagMarshaledArray, 0, needToSaveMinMaxFlagMarshaledArray.Length );

            // Rewinds after writing so a reader starts at the first byte instead of at the end.
            stream.Seek( 0, SeekOrigin.Begin );
            return stream;
          }
        }
      }


      #region construction

      /// <summary>
      /// Keeps only the model; the family data is looked up on each call, so results reflect the
      /// model as it is at call time.
      /// </summary>
      public TrackDataLoader( DtvoDataModel dataModel )
      {
        m_DataModel = dataModel;
      }

      #endregion

      #region interface methods

      /// <summary>
      /// Wraps one parameter's unit id, unit name and visible name into new ParamProp objects.
      /// Returns null when the family data, the trend or its descriptor is missing.
      /// </summary>
      public VO_DomainObjects.IAstdDict_ParamProp GetParamProp( uint idParameter )
      {
        if ( m_DataModel.FamilyData == null )
          return null;

        if ( !( m_DataModel.FamilyData.ContainsTrend( idParameter ) ) )
          return null;

        IDtvTrend dtvTrend = m_DataModel.FamilyData.GetTrend( idParameter );
        if ( dtvTrend == null )
          return null;

        IDtvParameterDescriptor dtvTrendDescriptor = dtvTrend.ParameterDescriptor;
        if ( dtvTrendDescriptor == null )
          return null;

        VO_DomainObjects.CoEN_UNIT_TYPES unitType = new VO_DomainObjects.CoEN_UNIT_TYPESClass();
        VO_DomainObjects.IEN_UNIT_TYPES iUnitType = unitType;
        Debug.Assert( iUnitType != null );

        iUnitType.OLE_SetValue( dtvTrendDescriptor.UnitId );
        iUnitType.OLE_SetDescription( m_DataModel.FamilyData.GetUnitDescriptor( dtvTrendDescriptor.UnitId ).Name );

        VO_DomainObjects.CoAstdDict_Description colAstdDict_Description = new VO_DomainObjects.CoAstdDict_DescriptionClass();
        VO_DomainObjects.IAstdDict_Description iAstdDict_Description = colAstdDict_Description;
        Debug.Assert( iAstdDict_Description != null );
        iAstdDict_Description.VisibleName = dtvTrendDescriptor.Name;


        VO_DomainObjects.CoAstdDict_ParamProp colAstdDict_ParamProp = new VO_DomainObjects.CoAstdDict_ParamPropClass();
        VO_DomainObjects.IAstdDict_ParamProp iAstdDict_ParamProp = colAstdDict_ParamProp;
        Debug.Assert( iAstdDict_ParamProp != null );

        iAstdDict_ParamProp.UnitType = unitType;
        iAstdDict_ParamProp.Description = colAstdDict_Description;
        return colAstdDict_ParamProp;
      }

      /// <summary>
      /// Requires idParameter to belong to a track group and to have a trend. The alarm and warning
      /// levels come from idParameter's high regions only. The dispersion radius comes from the
      /// group and is used when its Active flag is set.
      /// </summary>
      public object GetStationaryParamCustomProp( uint idParameter )
      {
        if ( m_DataModel.FamilyData == null )
          return null;

        IDtvTrackParameters dtvTrackParameters = FindTrackParametersByParameter( idParameter );
        if ( dtvTrackParameters == null )
          return null;

        if ( !( m_DataModel.FamilyData.ContainsTrend( idParameter ) ) )
          return null;

        IDtvTrend dtvTrend = m_DataModel.FamilyData.GetTrend( idParameter );
        if ( dtvTrend == null )
          return null;

        IDtvParameterDescriptor dtvTrendDescriptor = dtvTrend.ParameterDescriptor;
        if ( dtvTrendDescriptor == null )
          return null;

        CUSTOM_DATA_StationaryRegime_Wrapper customData = new CUSTOM_DATA_StationaryRegime_Wrapper();

        if ( ( (int)dtvTrendDescriptor.Regions.ActiveRegions & (byte)EN_PARAM_REGION_tag.ALARM_HIGH ) == (byte)EN_PARAM_REGION_tag.ALARM_HIGH )
          customData.SetAlarmLevel( dtvTrendDescriptor.Regions.AlarmLevelHigh );
        if ( ( (int)dtvTrendDescriptor.Regions.ActiveRegions & (byte)EN_PARAM_REGION_tag.WARN_HIGH ) == (byte)EN_PARAM_REGION_tag.WARN_HIGH )
          customData.SetWarningLevel( dtvTrendDescriptor.Regions.WarningLevelHigh );

        if ( dtvTrackParameters.DispersionRadius.Active )
          customData.SetDispersionRadius( dtvTrackParameters.DispersionRadius.Value );

        // UnknownWrapper makes COM interop marshal the wrapped stream object as IUnknown when it
        // is passed as an object.
        UnknownWrapper obj = new UnknownWrapper( new StreamWrapper( customData.AsStream ) );
        return obj;
      }

      /// <summary>
      /// Returns one track record per sample in the range, each holding a single amplitude,
      /// frequency and phase triple. ID is the index within the sliced range, starting at 0, not
      /// the index within the full time array.
      /// </summary>
      public VO_DomainObjects.IAstdDict_TrackData[] GetStationaryTrack( uint idParameter, KeyValuePair<DateTime, DateTime> timeRange )
      {
        DateTime[] timeArray;
        DtvTrendData[] amplArray,
                       freqArray,
                       phaseArray;
        if ( !( GetStationaryTrackDataArrays( idParameter, timeRange, out timeArray, out amplArray, out freqArray, out phaseArray ) ) )
          return null;

        VO_DomainObjects.IAstdDict_TrackData[] result = new VO_DomainObjects.IAstdDict_TrackData[ timeArray.Length ];
        for ( int k = 0; k < timeArray.Length; k++ )
        {
          VO_DomainObjects.CoAstdDict_TrackData colTrackData = new VO_DomainObjects.CoAstdDict_TrackDataClass();
          VO_DomainObjects.IAstdDict_TrackData trackData = colTrackData;
          Debug.Assert( trackData != null );

          // A failure at any sample returns null for the whole result rather than a partly filled
          // array.
          VO_DomainObjects.CoAstdDict_DataAttributes dataAttributes = GetDataAttributes( timeArray[ k ] );
          if ( dataAttributes == null )
            return null;

          VO_DomainObjects.CoAstdDict_TrackRecords staticTrackDataArray = GetStaticTrackDataArray( amplArray[ k ].m_Data, freqArray[ k ].m_Data, phaseArray[ k ].m_Data );
          if ( staticTrackDataArray == null )
            return null;

          trackData.ID = k;
          trackData.Attributes = dataAttributes;
          trackData.Records = staticTrackDataArray;

          result[ k ] = trackData;
        }

        return result;
      }

      /// <summary>
      /// A group qualifies when its amplitude, phase and frequency ids are all non-zero and
      /// present; the nested condition is an OR of those six failure cases. Each qualifying group
      /// adds its amplitude id, so groups that share one add it more than once.
      /// </summary>
      public ICollection<uint> GetAmplParametersForStationaryTrack( KeyValuePair<DateTime, DateTime> timeRange )
      {
        if ( m_DataModel.FamilyData == null )
          return null;

        int count = m_DataModel.FamilyData.TrackParametersCount;
        List<uint> list = new List<uint>();
        for ( int k = 0; k < count; k++ )
        {
          IDtvTrackParameters dtvTrackParameters = m_DataModel.FamilyData.GetTrackParameters( k );
          if ( dtvTrackParameters == null )
            continue;

          if ( dtvTrackParameters.AmplParameterId == 0 ||
               !( m_DataModel.FamilyData.ContainsTrend( dtvTrackParameters.AmplParameterId ) ) ||
               ( dtvTrackParameters.PhaseParameterId == 0 ||
               !( m_DataModel.FamilyData.ContainsTrend( dtvTrackParameters.PhaseParameterId ) ) ||
               ( dtvTrackParameters.FreqParameterId == 0 ||
               !( m_DataModel.FamilyData.ContainsTrend( dtvTrackParameters.FreqParameterId ) ) ) ) )
            continue;

          list.Add( dtvTrackParameters.AmplParameterId );
        }

        return list;
      }

      /// <summary>
      /// Lists amplitude ids whose run-down can be built. Each group is checked against the whole
      /// timeRange, on its own copy, since a build narrows the range through ref.
      /// </summary>
      public ICollection<uint> GetAmplParametersForDynamicTrack( KeyValuePair<DateTime, DateTime> timeRange )
      {
        if ( m_DataModel.FamilyData == null )
          return null;

        int count = m_DataModel.FamilyData.TrackParametersCount;
        List<uint> list = new List<uint>();
        for ( int k = 0; k < count; k++ )
        {
          IDtvTrackParameters dtvTrackParameters = m_DataModel.FamilyData.GetTrackParameters( k );
          if ( dtvTrackParameters == null )
            continue;

          DateTime[] timeArray;
          DtvTrendData[] amplArray,
                         freqArray,
                         phaseArray;
          KeyValuePair<DateTime, DateTime> trackTimeRange = timeRange;
          // The full stationary slice and the run-down or bin reduction run here only to test for
          // success; the arrays are then discarded.
          if ( !( GetDynamicTrackDataArrays( dtvTrackParameters.AmplParameterId, ref trackTimeRange, out timeArray, out amplArray, out freqArray, out phaseArray ) ) )
            continue;

          list.Add( dtvTrackParameters.AmplParameterId );
        }

        return list;
      }

      /// <summary>
      /// Builds a single track record of the run-down or binned curve for idParameter. timeRange is
      /// a by-value copy that GetDynamicTrackDataArrays may narrow. The record's time attribute is
      /// the copy's start, and the out range is the copy itself. Without stopway search the copy
      /// stays unchanged, so the out range equals the input range.
      /// </summary>
      public VO_DomainObjects.IAstdDict_TrackData GetDynamicTrack( uint idParameter, KeyValuePair<DateTime, DateTime> timeRange, out KeyValuePair<DateTime, DateTime> dynamicTrackTimeRange )
      {
        // Set first so that the out range is two DateTime.MinValue values on any failure.
        dynamicTrackTimeRange = new KeyValuePair<DateTime, DateTime>();
        DateTime[] timeArray;
        DtvTrendData[] amplArray,
                       freqArray,
                       phaseArray;
        if ( !( GetDynamicTrackDataArrays( idParameter, ref timeRange, out timeArray, out amplArray, out freqArray, out phaseArray ) ) )
          return null;

        VO_DomainObjects.CoAstdDict_TrackData colTrackData = new VO_DomainObjects.CoAstdDict_TrackDataClass();
        VO_DomainObjects.IAstdDict_TrackData trackData = colTrackData;
        Debug.Assert( trackData != null );

        VO_DomainObjects.CoAstdDict_DataAttributes dataAttributes = GetDataAttributes( timeRange.Key );
        if ( dataAttributes == null )
          return null;

        VO_DomainObjects.CoAstdDict_TrackRecords staticTrackDataArray = GetDynamicTrackDataArray( amplArray, freqArray, phaseArray );
        if ( staticTrackDataArray == null )
          return null;

        trackData.ID = 0;
        trackData.Attributes = dataAttributes;
        trackData.Records = staticTrackDataArray;

        dynamicTrackTimeRange = timeRange;
        return trackData;
      }

      #endregion

      #region implementation helper methods

      /// <summary>
      /// Public and mutable: GetStationaryTrackDataArrays overwrites it on each successful slice
      /// with the frequency trend's unit id cast to the enum.
      /// </summary>
      public static EN_UNIT_TYPES_tag FrequencyUnitID = EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz;

      /// <summary>
      /// Scans the groups in index order and returns the first whose amplitude, frequency or phase
      /// id equals idParameter, or null if none does.
      /// </summary>
      private IDtvTrackParameters FindTrackParametersByParameter( uint idParameter )
      {
        if ( m_DataModel.FamilyData == null )
          return null;

        int count = m_DataModel.FamilyData.TrackParametersCount;
        if ( count == 0 )
          return null;

        for ( int ndx = 0; ndx < count; ndx++ )
        {
          IDtvTrackParameters dtvTrackParameters = m_DataModel.FamilyData.GetTrackParameters( ndx );
          if ( dtvTrackParameters == null )
            continue;

          if ( dtvTrackParameters.AmplParameterId == idParameter || dtvTrackParameters.FreqParameterId == idParameter || dtvTrackParameters.PhaseParameterId == idParameter )
            return dtvTrackParameters;
        }

        return null;
      }

      /// <summary>
      /// Finds the group of idParameter and requires its three trends, with arrays exactly as long
      /// as the family time array and not empty. It then copies the same inclusive index span from
      /// all four arrays. For example, 10 samples with start 3 and end 6 give four samples, indices
      /// 3 to 6.
      /// </summary>
      private bool GetStationaryTrackDataArrays( uint idParameter, KeyValuePair<DateTime, DateTime> timeRange, out DateTime[] time, out DtvTrendData[] ampl, out DtvTrendData[] freq, out DtvTrendData[] phase )
      {
        time = null;
        ampl = null;
        freq = null;
        phase = null;

        if ( m_DataModel.FamilyData == null )
          return false;

        IDtvTrackParameters dtvTrackParameters = FindTrackParametersByParameter( idParameter );
        if ( dtvTrackParameters == null )
          return false;

        if ( !( m_DataModel.FamilyData.ContainsTrend( dtvTrackParameters.AmplParameterId ) ) )
          return false;

        IDtvTrend dtvAmplTrend = m_DataModel.FamilyData.GetTrend( dtvTrackParameters.AmplParameterId );
        if ( dtvAmplTrend == null )
          return false;

        if ( !( m_DataModel.FamilyData.ContainsTrend( dtvTrackParameters.FreqParameterId ) ) )
          return false;

        IDtvTrend dtvFreqTrend = m_DataModel.FamilyData.GetTrend( dtvTrackParameters.FreqParameterId );
        if ( dtvFreqTrend == null )
          return false;

        if ( !( m_DataModel.FamilyData.ContainsTrend( dtvTrackParameters.PhaseParameterId ) ) )
          return false;

        IDtvTrend dtvPhaseTrend = m_DataModel.FamilyData.GetTrend( dtvTrackParameters.PhaseParameterId );
        if ( dtvPhaseTrend == null )
          return false;

        DateTime[] allTimeArray = m_DataModel.FamilyData.TimeArray;
        DtvTrendData[] allAmplArray = dtvAmplTrend.DataArray;
        DtvTrendData[] allFreqArray = dtvFreqTrend.DataArray;
        DtvTrendData[] allPhaseArray = dtvPhaseTrend.DataArray;
        if ( allTimeArray == null || allAmplArray == null || allFreqArray == null || allPhaseArray == null )
          return false;

        if ( allTimeArray.Length != allAmplArray.Length || allTimeArray.Length != allFreqArray.Length || allTimeArray.Length != allPhaseArray.Length )
          return false;

        if ( allTimeArray.Length == 0 )
          return false;

        // A negative start index means the range start was not found in the time array.
        int keyNdx = SearchUtils<DateTime>.BinaryApproxSearch( allTimeArray, 0, allTimeArray.Length, timeRange.Key, new ApproxDateTimeComparer( 1 ) );
        if ( keyNdx < 0 )
          return false;


        int valueNdx = SearchUtils<DateTime>.BinaryApproxSearch( allTimeArray, keyNdx, allTimeArray.Length - keyNdx, timeRange.Value, new ApproxDateTimeComparer( -1 ) );
        if ( valueNdx < keyNdx )
          return false;


        // Inclusive count: end 6 and start 3 give 4.
        int size = valueNdx - keyNdx + 1;

        DateTime[] timeArray = new DateTime[ size ];
        Array.Copy( allTimeArray, keyNdx, timeArray, 0, size );

        DtvTrendData[] freqArray = new DtvTrendData[ size ];
        Array.Copy( allFreqArray, keyNdx, freqArray, 0, size );

        DtvTrendData[] amplArray = new DtvTrendData[ size ];
        Array.Copy( allAmplArray, keyNdx, amplArray, 0, size );

        DtvTrendData[] phaseArray = new DtvTrendData[ size ];
        Array.Copy( allPhaseArray, keyNdx, phaseArray, 0, size );

        time = timeArray;
        ampl = amplArray;
        freq = freqArray;
        phase = phaseArray;

        // Records the source unit. Any unit other than Hz is then passed through
        // ConvertRpmFreqToHzFreq in place on freqArray, the same array returned through freq.
        FrequencyUnitID = (EN_UNIT_TYPES_tag)dtvFreqTrend.ParameterDescriptor.UnitId;
        if ( dtvFreqTrend.ParameterDescriptor.UnitId != (uint)EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz )
        {
          ValueConverter.ConvertRpmFreqToHzFreq( freqArray );
        }

        return true;
      }

      /// <summary>
      /// Two-trend form of the stationary slice: the frequency-like trend and the parameter trend
      /// must exist, with arrays as long as the time array. No track group is involved and no unit
      /// conversion is done, so the frequency values keep their trend's unit.
      /// </summary>
      private bool GetDataArrays( uint idFreqParameter, uint idParameter, KeyValuePair<DateTime, DateTime> timeRange, out DateTime[] time, out DtvTrendData[] freq, out DtvTrendData[] parameter )
      {
        time = null;
        freq = null;
        parameter = null;

        if ( m_DataModel.FamilyData == null )
          return false;

        if ( !( m_DataModel.FamilyData.ContainsTrend( idFreqParameter ) ) )
          return false;

        IDtvTrend dtvFreqTrend = m_DataModel.FamilyData.GetTrend( idFreqParameter );
        if ( dtvFreqTrend == null )
          return false;

        if ( !( m_DataModel.FamilyData.ContainsTrend( idParameter ) ) )
          return false;

        IDtvTrend dtvTrendDescriptor = m_DataModel.FamilyData.GetTrend( idParameter );
        if ( dtvTrendDescriptor == null )
          return false;

        DateTime[] allTimeArray = m_DataModel.FamilyData.TimeArray;
        DtvTrendData[] allFreqArray = dtvFreqTrend.DataArray;
        DtvTrendData[] allParameterArray = dtvTrendDescriptor.DataArray;
        if ( allTimeArray == null || allFreqArray == null || allParameterArray == null )
          return false;

        // Checking time against frequency and frequency against parameter makes all three lengths
        // equal.
        if ( allTimeArray.Length != allFreqArray.Length || allFreqArray.Length != allParameterArray.Length )
          return false;

        if ( allTimeArray.Length == 0 )
          return false;

        int keyNdx = SearchUtils<DateTime>.BinaryApproxSearch( allTimeArray, 0, allTimeArray.Length, timeRange.Key, new ApproxDateTimeComparer( 1 ) );
        if ( keyNdx < 0 )
          return false;

        int valueNdx = SearchUtils<DateTime>.BinaryApproxSearch( allTimeArray, keyNdx, allTimeArray.Length - keyNdx, timeRange.Value, new ApproxDateTimeComparer( -1 ) );
        if ( valueNdx < keyNdx )
          return false;

        int size = valueNdx - keyNdx + 1;
        DateTime[] timeArray = new DateTime[ size ];
        Array.Copy( allTimeArray, keyNdx, timeArray, 0, size );

        DtvTrendData[] freqArray = new DtvTrendData[ size ];
        Array.Copy( allFreqArray, keyNdx, freqArray, 0, size );
        
        DtvTrendData[] parameterArray = new DtvTrendData[ size ];
        Array.Copy( allParameterArray, keyNdx, parameterArray, 0, size );
        
        time = timeArray;
        freq = freqArray;
        parameter = parameterArray;

        return true;
      }

      /// <summary>
      /// Reduces the samples to frequency bins. The bin width is the frequency span divided by
      /// resolution, and never less than m_MinStep. Each bin starts at the next unused sample and
      /// takes the following samples whose frequency is below the current grid position. Frequency,
      /// amplitude and phase are averaged within the bin, while time and m_OK come from the bin's
      /// first sample. The output is in ascending frequency order, not time order.
      /// </summary>
      private static void SliceArrays( DateTime[] time, DtvTrendData[] ampl, DtvTrendData[] freq, DtvTrendData[] phase, out DateTime[] timeResult, out DtvTrendData[] amplResult, out DtvTrendData[] freqResult, out DtvTrendData[] phaseResult, int resolution )
      {
        amplResult = null;
        freqResult = null;
        phaseResult = null;
        timeResult = null;

        // Sorting an index array leaves the four input arrays untouched and lets one ordering
        // serve all of them.
        int[] indexArray = new int[ freq.Length ];
        for ( int i = indexArray.Length; i-- > 0 ; )
        {
          indexArray[ i ] = i;
        }

        // The rest of the method relies on this sort leaving indices in ascending frequency: index
        // 0 holds the lowest frequency and the last index the highest.
        Array.Sort( indexArray, 0, indexArray.Length, new IndirectComparer<DtvTrendData>( freq ) );

        // Empty input returns empty arrays rather than null.
        if ( indexArray.Length <= 0 )
        {
          timeResult = new DateTime[ 0 ];
          amplResult = new DtvTrendData[ 0 ];
          freqResult = new DtvTrendData[ 0 ];
          phaseResult = new DtvTrendData[ 0 ];
          return;
        }

        DateTime[] timeSliceArray = new DateTime[ resolution + 1 ];
        DtvTrendData[] amplSliceArray = new DtvTrendData[ resolution + 1 ];
        DtvTrendData[] freqSliceArray = new DtvTrendData[ resolution + 1 ];
        DtvTrendData[] phaseSliceArray = new DtvTrendData[ resolution + 1 ];

        // For example, frequencies 10, 10.4, 11 and 20 with resolution 10 give a step of 1.0.
        double step = ( (double)freq[ indexArray[ indexArray.Length - 1 ] ].m_Data - freq[ indexArray[ 0 ] ].m_Data ) / resolution;
        // If all frequencies are equal, the step would be 0; it is raised to m_MinStep so the
        // position loop below can advance.
        if ( step < m_MinStep )
          step = m_MinStep;

        double position = freq[ indexArray[ 0 ] ].m_Data;

        int k = 0;
        int sliceArrayNdx = 0;


        while ( k < indexArray.Length )
        {
          int ndx = indexArray[ k ];

          float frequency = freq[ ndx ].m_Data;
          double sum = frequency;
          double amplSum = ampl[ ndx ].m_Data;
          double phaseSum = phase[ ndx ].m_Data;

          // Time and the m_OK flags come from the bin's first sample, which has its lowest
          // frequency.
          timeSliceArray[ sliceArrayNdx ] = time[ ndx ];

          amplSliceArray[ sliceArrayNdx ].m_OK = ampl[ ndx ].m_OK;
          phaseSliceArray[ sliceArrayNdx ].m_OK = phase[ ndx ].m_OK;
          freqSliceArray[ sliceArrayNdx ].m_OK = freq[ ndx ].m_OK;

          // Moves the grid position just past the bin's first frequency: from 10 with step 1.0 it
          // ends at 11, and from 11 it ends at 12.
          while ( position <= frequency )
          {
            position += step;
          }

          int count = 0;
          while ( true )
          {
            count++;
            // k moves past each absorbed sample, so the outer loop resumes at the first sample of
            // the next bin.
            if ( ++k >= indexArray.Length )
              break;

            ndx = indexArray[ k ];

            frequency = freq[ ndx ].m_Data;
            // A sample at or beyond the position opens the next bin. Tracing 10, 10.4, 11, 20:
            // 10.4 joins the first bin, 11 opens a second and 20 a third, giving averages 10.2, 11
            // and 20.
            if ( frequency >= position )
              break;

            sum += frequency;
            amplSum += ampl[ ndx ].m_Data;
            phaseSum += phase[ ndx ].m_Data;
          }

          // count includes the bin's first sample, so it is at least 1 and the division is always
          // defined.
          amplSliceArray[ sliceArrayNdx ].m_Data = (float)( amplSum / count );
          phaseSliceArray[ sliceArrayNdx ].m_Data = (float)( phaseSum / count );
          // The post-increment closes the bin, so sliceArrayNdx ends as the number of bins.
          freqSliceArray[ sliceArrayNdx++ ].m_Data = (float)( sum / count );
        }

        // The slice buffers are sized by resolution plus one. Only the filled prefix is returned.
        timeResult = new DateTime[ sliceArrayNdx ];
        Array.Copy( timeSliceArray, 0, timeResult, 0, sliceArrayNdx );

        amplResult = new DtvTrendData[ sliceArrayNdx ];
        Array.Copy( amplSliceArray, 0, amplResult, 0, sliceArrayNdx );

        freqResult = new DtvTrendData[ sliceArrayNdx ];
        Array.Copy( freqSliceArray, 0, freqResult, 0, sliceArrayNdx );

        phaseResult = new DtvTrendData[ sliceArrayNdx ];
        Array.Copy( phaseSliceArray, 0, phaseResult, 0, sliceArrayNdx );
      }

      /// <summary>
      /// Same binning as the four-array version, for a single parameter. Callers pass the parameter
      /// before the frequency in both the input and output arguments.
      /// </summary>
      private static void SliceArrays( DateTime[] time, DtvTrendData[] param, DtvTrendData[] freq, out DateTime[] timeResult, out DtvTrendData[] paramResult, out DtvTrendData[] freqResult, int resolution )
      {
        timeResult = null;
        paramResult = null;
        freqResult = null;

        int[] indexArray = new int[ freq.Length ];
        for ( int i = indexArray.Length; i-- > 0; )
        {
          indexArray[ i ] = i;
        }

        Array.Sort( indexArray, 0, indexArray.Length, new IndirectComparer<DtvTrendData>( freq ) );

        if ( indexArray.Length <= 0 )
        {
          timeResult = new DateTime[ 0 ];
          paramResult = new DtvTrendData[ 0 ];
          freqResult = new DtvTrendData[ 0 ];
          return;
        }

        DateTime[] timeSliceArray = new DateTime[ resolution + 1 ];
        DtvTrendData[] paramSliceArray = new DtvTrendData[ resolution + 1 ];
        DtvTrendData[] freqSliceArray = new DtvTrendData[ resolution + 1 ];

        double step = ( (double)freq[ indexArray[ indexArray.Length - 1 ] ].m_Data - freq[ indexArray[ 0 ] ].m_Data ) / resolution;
        if ( step < m_MinStep )
          step = m_MinStep;

        double position = freq[ indexArray[ 0 ] ].m_Data;
        int k = 0;
        int sliceArrayNdx = 0;
        while ( k < indexArray.Length )
        {
          int ndx = indexArray[ k ];

          float frequency = freq[ ndx ].m_Data;
          double sum = frequency;
          double paramSum = param[ ndx ].m_Data;

          timeSliceArray[ sliceArrayNdx ] = time[ ndx ];

          paramSliceArray[ sliceArrayNdx ].m_OK = param[ ndx ].m_OK;
          freqSliceArray[ sliceArrayNdx ].m_OK = freq[ ndx ].m_OK;

          while ( position <= frequency )
          {
            position += step;
          }

          int count = 0;
          while ( true )
          {
            count++;
            if ( ++k >= indexArray.Length )
              break;

            ndx = indexArray[ k ];

            frequency = freq[ ndx ].m_Data;
            if ( frequency >= position )
              break;
            
            sum += frequency;
            paramSum += param[ ndx ].m_Data;
          }

          paramSliceArray[ sliceArrayNdx ].m_Data = (float)( paramSum / count );
          freqSliceArray[ sliceArrayNdx++ ].m_Data = (float)( sum / count );
        }

        timeResult = new DateTime[ sliceArrayNdx ];
        Array.Copy( timeSliceArray, 0, timeResult, 0, sliceArrayNdx );

        paramResult = new DtvTrendData[ sliceArrayNdx ];
        Array.Copy( paramSliceArray, 0, paramResult, 0, sliceArrayNdx );

        freqResult = new DtvTrendData[ sliceArrayNdx ];
        Array.Copy( freqSliceArray, 0, freqResult, 0, sliceArrayNdx );
      }

      /// <summary>
      /// Builds the dynamic track arrays from the stationary slice. Without stopway search it
      /// returns frequency bins and leaves timeRange unchanged. With stopway search it keeps the
      /// samples from the frequency maximum to the end of the slice and merges runs where frequency
      /// does not fall into one averaged point. It then reverses the value arrays into ascending
      /// frequency and narrows timeRange to the first and last kept times.
      /// </summary>
      private bool GetDynamicTrackDataArrays( uint idParameter, ref KeyValuePair<DateTime, DateTime> timeRange, out DateTime[] time, out DtvTrendData[] ampl, out DtvTrendData[] freq, out DtvTrendData[] phase )
      {
        time = null;
        ampl = null;
        freq = null;
        phase = null;

        DateTime[] outTime;
        DtvTrendData[] outAmpl,
                       outFreq,
                       outPhase;
        if ( !( GetStationaryTrackDataArrays( idParameter, timeRange, out outTime, out outAmpl, out outFreq, out outPhase ) ) )
          return false;

        if ( !( m_DataModel.UseStopwaySearch ) )
        {
          // Bin averaging replaces run-down extraction here, and timeRange is not touched on this
          // path.
          SliceArrays( outTime, outAmpl, outFreq, outPhase, out time, out ampl, out freq, out phase, m_Resolution );
          return true;
        }

        // -1 is treated as failure; otherwise the run-down is everything from the maximum onward.
        int maxValueNdx = SearchUtils<DtvTrendData>.SearchMaxValueNdx( outFreq );
        if ( maxValueNdx == -1 )
          return false;

        // At least one sample remains when maxValueNdx is a valid index, so length is 1 or more
        // past this check.
        int length = outFreq.Length - maxValueNdx;
        if ( length <= 0 )
          return false;

        // Copying starts at the maximum, so the working arrays begin at the highest frequency.
        DateTime[] timeArray = new DateTime[ length ];
        Array.Copy( outTime, maxValueNdx, timeArray, 0, length );

        DtvTrendData[] freqArray = new DtvTrendData[ length ];
        Array.Copy( outFreq, maxValueNdx, freqArray, 0, length );

        DtvTrendData[] amplArray = new DtvTrendData[ length ];
        Array.Copy( outAmpl, maxValueNdx, amplArray, 0, length );

        DtvTrendData[] phaseArray = new DtvTrendData[ length ];
        Array.Copy( outPhase, maxValueNdx, phaseArray, 0, length );

        int copyToNdx = 0;
        int copyFromNdx = 1;
        int averageFrom = 0; // 0 - no averaging, > 0 - number of the items being averaged
        double sumAmpl = 0;
        double sumPhase = 0;
        float maxX = 0;
        // Compacts the arrays in place: each write lands at or before the index being read, so
        // pending data is not overwritten. Example with frequencies 100, 90, 90, 95, 80: 100 is
        // kept; 90, 90 and 95 merge into one point at 90 with averaged amplitude and phase and the
        // time of the first 90; and 80 is kept. The result is 100, 90, 80.
        while ( copyFromNdx < length )
        {
          // Outside a group the reference is the previous sample's frequency. Inside a group it
          // stays at the group's first frequency, so a later rise still joins the group.
          if ( averageFrom == 0 )
            maxX = freqArray[ copyFromNdx - 1 ].m_Data;

          // A rise or a plateau starts or extends a group; only strictly falling steps stay as
          // separate points.
          if ( freqArray[ copyFromNdx ].m_Data >= maxX )
          {
            // When a group starts, the previous sample becomes its first member, and averageFrom
            // counts both samples.
            if ( averageFrom == 0 )
            {
              maxX = freqArray[ copyFromNdx - 1 ].m_Data;

              sumAmpl = amplArray[ copyFromNdx - 1 ].m_Data;
              sumPhase = phaseArray[ copyFromNdx - 1 ].m_Data;

              averageFrom++;
            }

            sumAmpl += amplArray[ copyFromNdx ].m_Data;
            sumPhase += phaseArray[ copyFromNdx ].m_Data;

            averageFrom++;
          }
          else
          {
            // A fall closes the pending item. A single previous sample is copied as it is, or the
            // group is written with frequency maxX, averaged amplitude and phase, and the time and
            // m_OK of its first member.
            if ( averageFrom == 0 )
            {
              timeArray[ copyToNdx ] = timeArray[ copyFromNdx - 1 ];
              freqArray[ copyToNdx ] = freqArray[ copyFromNdx - 1 ];
              amplArray[ copyToNdx ] = amplArray[ copyFromNdx - 1 ];
              phaseArray[ copyToNdx ] = phaseArray[ copyFromNdx - 1 ];
            }
            else
            {
              freqArray[ copyToNdx ].m_Data = maxX;
              timeArray[ copyToNdx ] = timeArray[ copyFromNdx - averageFrom ];

              amplArray[ copyToNdx ].m_Data = (float)( sumAmpl / averageFrom );
              amplArray[ copyToNdx ].m_OK = amplArray[ copyFromNdx - averageFrom ].m_OK;

              phaseArray[ copyToNdx ].m_Data = (float)( sumPhase / averageFrom );
              phaseArray[ copyToNdx ].m_OK = phaseArray[ copyFromNdx - averageFrom ].m_OK;

              sumAmpl = 0;
              sumPhase = 0;
              averageFrom = 0;
            }

            copyToNdx++;
          }

          copyFromNdx++;
        }

        // post-process
        if ( averageFrom == 0 )
        {
          // The loop leaves the last sample or group pending, and it is written here. With a
          // single sample, that sample is copied onto itself and the result has one point.
          timeArray[ copyToNdx ] = timeArray[ copyFromNdx - 1 ];
          freqArray[ copyToNdx ] = freqArray[ copyFromNdx - 1 ];
          amplArray[ copyToNdx ] = amplArray[ copyFromNdx - 1 ];
          phaseArray[ copyToNdx ] = phaseArray[ copyFromNdx - 1 ];
        }
        else
        {
          freqArray[ copyToNdx ].m_Data = maxX;
          timeArray[ copyToNdx ] = timeArray[ copyFromNdx - averageFrom ];

          amplArray[ copyToNdx ].m_Data = (float)( sumAmpl / averageFrom );
          amplArray[ copyToNdx ].m_OK = amplArray[ copyFromNdx - averageFrom ].m_OK;

          phaseArray[ copyToNdx ].m_Data = (float)( sumPhase / averageFrom );
          phaseArray[ copyToNdx ].m_OK = phaseArray[ copyFromNdx - averageFrom ].m_OK;
        }

        // copyToNdx is the index of the last written point, so the kept length is copyToNdx + 1.
        Array.Resize( ref timeArray, copyToNdx + 1 );

        Array.Resize( ref freqArray, copyToNdx + 1 );
        Array.Resize( ref amplArray, copyToNdx + 1 );
        Array.Resize( ref phaseArray, copyToNdx + 1 );
        // Only the value arrays are reversed into ascending frequency. timeArray stays in
        // chronological order, and the timeRange below is read from it.
        Array.Reverse( freqArray );
        Array.Reverse( amplArray );
        Array.Reverse( phaseArray );

        time = timeArray;
        freq = freqArray;
        ampl = amplArray;
        phase = phaseArray;

        // The narrowed range runs from the time of the frequency maximum to the last kept time.
        timeRange = new KeyValuePair<DateTime, DateTime>( time[ 0 ], time[ time.Length - 1 ] );
        return true;
      }

      /// <summary>
      /// Two-trend version of the run-down build, used by TrendDataLoader with the argument trend
      /// as the frequency. The steps match the three-value version, but the source slice comes from
      /// GetDataArrays, so the frequency-like values are not converted.
      /// </summary>
      public bool GetDynamicTrackDataArrays( uint idFreqParameter, uint idParameter, ref KeyValuePair<DateTime, DateTime> timeRange, out DateTime[] time, out DtvTrendData[] freq, out DtvTrendData[] param )
      {
        time = null;
        freq = null;
        param = null;

        DateTime[] outTime;
        DtvTrendData[] outFreq,
                       outParam;
        if ( !( GetDataArrays( idFreqParameter, idParameter, timeRange, out outTime, out outFreq, out outParam ) ) )
          return false;

        if ( !( m_DataModel.UseStopwaySearch ) )
        {
          SliceArrays( outTime, outParam, outFreq, out time, out param, out freq, m_Resolution );
          return true;
        }

        int maxValueNdx = SearchUtils<DtvTrendData>.SearchMaxValueNdx( outFreq );
        if ( maxValueNdx == -1 )
          return false;

        int length = outFreq.Length - maxValueNdx;
        if ( length <= 0 )
          return false;

        DateTime[] timeArray = new DateTime[ length ];
        Array.Copy( outTime, maxValueNdx, timeArray, 0, length );

        DtvTrendData[] freqArray = new DtvTrendData[ length ];
        Array.Copy( outFreq, maxValueNdx, freqArray, 0, length );

        DtvTrendData[] paramArray = new DtvTrendData[ length ];
        Array.Copy( outParam, maxValueNdx, paramArray, 0, length );

        int copyToNdx = 0;
        int copyFromNdx = 1;
        int averageFrom = 0; // 0 - no averaging, > 0 - number of the items being averaged
        double sumParam = 0;
        float maxX = 0;
        while ( copyFromNdx < length )
        {
          if ( averageFrom == 0 )
            maxX = freqArray[ copyFromNdx - 1 ].m_Data;

          if ( freqArray[ copyFromNdx ].m_Data >= maxX )
          {
            if ( averageFrom == 0 )
            {
              maxX = freqArray[ copyFromNdx - 1 ].m_Data;

              sumParam = paramArray[ copyFromNdx - 1 ].m_Data;

              averageFrom++;
            }

            sumParam += paramArray[ copyFromNdx ].m_Data;

            averageFrom++;
          }
          else
          {
            if ( averageFrom == 0 )
            {
              timeArray[ copyToNdx ] = timeArray[ copyFromNdx - 1 ];
              freqArray[ copyToNdx ] = freqArray[ copyFromNdx - 1 ];
              paramArray[ copyToNdx ] = paramArray[ copyFromNdx - 1 ];
            }
            else
            {
              freqArray[ copyToNdx ].m_Data = maxX;
              timeArray[ copyToNdx ] = timeArray[ copyFromNdx - averageFrom ];

              paramArray[ copyToNdx ].m_Data = (float)( sumParam / averageFrom );
              paramArray[ copyToNdx ].m_OK = paramArray[ copyFromNdx - averageFrom ].m_OK;

              sumParam = 0;
              averageFrom = 0;
            }

            copyToNdx++;
          }

          copyFromNdx++;
        }

        // post-process
        if ( averageFrom == 0 )
        {
          timeArray[ copyToNdx ] = timeArray[ copyFromNdx - 1 ];
          freqArray[ copyToNdx ] = freqArray[ copyFromNdx - 1 ];
          paramArray[ copyToNdx ] = paramArray[ copyFromNdx - 1 ];
        }
        else
        {
          freqArray[ copyToNdx ].m_Data = maxX;
          timeArray[ copyToNdx ] = timeArray[ copyFromNdx - averageFrom ];

          paramArray[ copyToNdx ].m_Data = (float)( sumParam / averageFrom );
          paramArray[ copyToNdx ].m_OK = paramArray[ copyFromNdx - averageFrom ].m_OK;
        }

        Array.Resize( ref timeArray, copyToNdx + 1 );

        Array.Resize( ref freqArray, copyToNdx + 1 );
        Array.Resize( ref paramArray, copyToNdx + 1 );
        Array.Reverse( freqArray );
        Array.Reverse( paramArray );

        time = timeArray;
        freq = freqArray;
        param = paramArray;

        timeRange = new KeyValuePair<DateTime, DateTime>( time[ 0 ], time[ time.Length - 1 ] );
        return true;
      }

      /// <summary>
      /// Creates attributes that carry only the data time.
      /// </summary>
      private static VO_DomainObjects.CoAstdDict_DataAttributes GetDataAttributes( DateTime time )
      {
        VO_DomainObjects.CoAstdDict_DataAttributes colAstdDict_DataAttributes = new VO_DomainObjects.CoAstdDict_DataAttributesClass();
        VO_DomainObjects.IAstdDict_DataAttributes iAstdDict_DataAttributes = colAstdDict_DataAttributes;
        Debug.Assert( iAstdDict_DataAttributes != null );
        iAstdDict_DataAttributes.DataTime = time;
        return colAstdDict_DataAttributes;
      }

      /// <summary>
      /// Builds a one-record set: AddEmptyRecord creates index 0, which then receives the triple.
      /// </summary>
      private static VO_DomainObjects.CoAstdDict_TrackRecords GetStaticTrackDataArray( float ampl, float freq, float phase )
      {
        VO_DomainObjects.CoAstdDict_TrackRecords colAstdDict_TrackRecords = new VO_DomainObjects.CoAstdDict_TrackRecordsClass();
        VO_DomainObjects.IAstdDict_OLETrackRecords iAstdDict_TrackRecords = colAstdDict_TrackRecords;
        Debug.Assert( iAstdDict_TrackRecords != null );

        iAstdDict_TrackRecords.AddEmptyRecord();

        iAstdDict_TrackRecords.set_Ampl( 0, ampl );
        iAstdDict_TrackRecords.set_Freq( 0, freq );
        iAstdDict_TrackRecords.set_Phase( 0, phase );
        return colAstdDict_TrackRecords;
      }

      /// <summary>
      /// Requires three arrays of equal length and copies their m_Data values by index into a
      /// record set sized with OLE_Alloc; the m_OK flags are dropped.
      /// </summary>
      private static VO_DomainObjects.CoAstdDict_TrackRecords GetDynamicTrackDataArray( DtvTrendData[] ampl, DtvTrendData[] freq, DtvTrendData[] phase )
      {
        if ( ampl == null || freq == null || phase == null ||
             ampl.Length != freq.Length || ampl.Length != phase.Length )
          return null;

        VO_DomainObjects.CoAstdDict_TrackRecords colAstdDict_TrackRecords = new VO_DomainObjects.CoAstdDict_TrackRecordsClass();
        VO_DomainObjects.IAstdDict_OLETrackRecords iAstdDict_TrackRecords = colAstdDict_TrackRecords;
        Debug.Assert( iAstdDict_TrackRecords != null );

        iAstdDict_TrackRecords.OLE_Alloc( freq.Length );
        for ( int k = 0; k < freq.Length; k++ )
        {
          iAstdDict_TrackRecords.set_Ampl( k, ampl[ k ].m_Data );
          iAstdDict_TrackRecords.set_Freq( k, freq[ k ].m_Data );
          iAstdDict_TrackRecords.set_Phase( k, phase[ k ].m_Data );
        }

        return colAstdDict_TrackRecords;
      }

      #endregion
    }

#endregion
  }
}
