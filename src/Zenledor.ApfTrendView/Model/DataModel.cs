/*
 * Holds the trend view's state: the loaded trend family, derived chart data, active time range,
 * cursor index, per-trend visibility flags and an algorithm switch, each in a change-tracking
 * holder whose ValueChanged is re-exposed as an internal event. Family data is only staged through
 * IApftvo_Data, and Commit then raises BeforeUpdate, validates the staged family, accepts it and
 * raises AfterUpdate. Derived values are written and accepted at once by the IApftvo_ConvertedData
 * setters. An optional trends-view OLE object receives time-range, active-trend and visibility
 * changes, and visibility is read back from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TwFamData = ASTD_TrendsView.IOLEFamilyData;
using Zenledor.ApfTrendView.Tools;
using ASTD_TrendsView;                                       //ITrendsViewX, TagID_Array
using VO_DomainObjects;                                     //IAstdDict_TrackData
using Zenledor.Astd_TndDO;

namespace Zenledor.ApfTrendView.Model
{
    /// <summary>
    /// One object serves every interface it implements, so consumers using different interfaces
    /// read and change the same stored values.
    /// </summary>
    internal sealed class DataModel : IApftvo_Data, IApftvo_Update, IApftvo_DataState, IApftvo_ConvertedData, IApftvo_UpdateEvents, IApftvo_TrendsParameterState, IApftvo_Algorithm
    {
        /// <summary>
        /// Written only by SetActiveParameter; null when no trend matched or the view has no
        /// ITndGraph, and GetActiveParameterName then reports null.
        /// </summary>
        public string m_ActiveParamName;
        /// <summary>
        /// Null until SetTrendsViewX; while null, or when the object lacks the interface a method
        /// casts it to, the view-syncing methods return without doing anything.
        /// </summary>
        ASTD_TrendsView.ITrendsViewX m_TrendsViewX = null;              //reference to trends view OLE interface <= used to sync trends view state and model state(in some cases)

        #region Data: IApftvo_Data

        /// <summary>
        /// Reading returns the holder's current Value; writing only stages the new family, which
        /// Commit validates and accepts.
        /// </summary>
        IApftvFamilyData IApftvo_Data.FamilyData
        {
            get
            {
                return this.FamilyData;
            }
            set
            {
                this.m_FamilyData.Value = value;
            }
        }

        /// <summary>
        /// Staging null is allowed because ValidateData returns at once for null, so the next
        /// Commit clears the model.
        /// </summary>
        void IApftvo_Data.Clear()
        {
            this.m_FamilyData.Value = null;
        }

        #region APFTrendView data model

        /// <summary>
        /// Each holder below backs one getter-only property and one event, so outside code sees
        /// changes only through the events and the interface setters.
        /// </summary>
        private readonly ChangeTrackingValue<IApftvFamilyData> m_FamilyData = new ChangeTrackingValue<IApftvFamilyData>();
        private readonly ChangeTrackingValue<KeyValuePair<DateTime, DateTime>> m_ActiveTimeRange = new ChangeTrackingValue<KeyValuePair<DateTime, DateTime>>();
        private readonly ChangeTrackingValue<int> m_CursorPosIndex = new ChangeTrackingValue<int>();
        private readonly ChangeTrackingValue<uint> m_ActiveParameterId = new ChangeTrackingValue<uint>();

        internal IApftvFamilyData FamilyData
        {
            get { return this.m_FamilyData.Value; }
        }

        internal KeyValuePair<DateTime, DateTime> ActiveTimeRange
        {
            get { return this.m_ActiveTimeRange.Value; }
        }

        internal int CursorPosIndex
        {
            get { return this.m_CursorPosIndex.Value; }
        }

        internal uint ActiveParameterId
        {
            get { return this.m_ActiveParameterId.Value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IApftvFamilyData>> FamilyDataChanged
        {
            add { this.m_FamilyData.ValueChanged += value; }
            remove { this.m_FamilyData.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>> ActiveTimeRangeChanged
        {
            add { this.m_ActiveTimeRange.ValueChanged += value; }
            remove { this.m_ActiveTimeRange.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<int>> CursorPositionIndexChanged
        {
            add { this.m_CursorPosIndex.ValueChanged += value; }
            remove { this.m_CursorPosIndex.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<uint>> ActiveParameterIdChanged
        {
            add { this.m_ActiveParameterId.ValueChanged += value; }
            remove { this.m_ActiveParameterId.ValueChanged -= value; }
        }

        #endregion

        #endregion

        #region ConvertedData: IApftvo_ConvertedData

        public event ApftvoCurrentTimeRangeChangedDelegate CurrentTimeRangeChanged;
        /// <summary>
        /// Returns the range last stored by SetActiveTimeRange, not the one SetCurrentTimeRange
        /// asked the view for.
        /// </summary>
        public void GetCurrentTimeRange(out DateTime begin, out DateTime end) 
        {
            begin = m_ActiveTimeRange.Value.Key;
            end = m_ActiveTimeRange.Value.Value;
        }

        /// <summary>
        /// Only forwards the range to the view as OLE Automation date doubles; the model's own
        /// range is not touched here and changes only through SetActiveTimeRange.
        /// </summary>
        public void SetCurrentTimeRange(DateTime begin, DateTime end) {
            if (m_TrendsViewX == null)
                return;
            m_TrendsViewX.SetArgRange((double)begin.ToOADate(), (double)end.ToOADate());
        }

        public event ApftvoCursorPositionChangedDelegate CursorPositionChanged;
        public void GetCursorPosition(out int index) 
        {
            index = m_CursorPosIndex.Value;
        }

        #region APFTrendView converted data

        /// <summary>
        /// Derived data has no staging step: each setter below writes and accepts in one call,
        /// bypassing ValidateData and the Before/AfterUpdate events.
        /// </summary>
        private readonly ChangeTrackingValue<TwFamData> m_ParameterDependenceFromTime = new ChangeTrackingValue<TwFamData>();
        private readonly ChangeTrackingValue<ICollection<uint>> m_ParametersForDependenceFromFreq = new ChangeTrackingValue<ICollection<uint>>();
        private readonly ChangeTrackingValue<TwFamData> m_ParameterDependenceFromFreq = new ChangeTrackingValue<TwFamData>();
        private readonly ChangeTrackingValue<ICollection<uint>> m_ParametersForStationaryTrack = new ChangeTrackingValue<ICollection<uint>>();
        private readonly ChangeTrackingValue<IAstdDict_ParamProp> m_StationaryTrackParamProp = new ChangeTrackingValue<IAstdDict_ParamProp>();
        private readonly ChangeTrackingValue<Object> m_StationaryTrackParamCustomProp = new ChangeTrackingValue<Object>();
        private readonly ChangeTrackingValue<IAstdDict_TrackData[]> m_StationaryTrack = new ChangeTrackingValue<IAstdDict_TrackData[]>();
        private readonly ChangeTrackingValue<KeyValuePair<DateTime, DateTime>> m_DynamicTrackActiveTimeRange = new ChangeTrackingValue<KeyValuePair<DateTime, DateTime>>();
        private readonly ChangeTrackingValue<ICollection<uint>> m_ParametersForDynamicTrack = new ChangeTrackingValue<ICollection<uint>>();
        private readonly ChangeTrackingValue<IAstdDict_ParamProp> m_DynamicTrackParamProp = new ChangeTrackingValue<IAstdDict_ParamProp>();
        private readonly ChangeTrackingValue<IAstdDict_TrackData> m_DynamicTrack = new ChangeTrackingValue<IAstdDict_TrackData>();

        internal TwFamData ParameterDependenceFromTime
        {
            get { return this.m_ParameterDependenceFromTime.Value; }
        }

        internal ICollection<uint> ParametersForDependenceFromFreq
        {
            get { return this.m_ParametersForDependenceFromFreq.Value; }
        }

        /// <summary>
        /// Exposes the value written by SetParameterDependenceFromFreq.
        /// </summary>
        internal TwFamData ParameterDependenceFromParameter
        {
            get { return this.m_ParameterDependenceFromFreq.Value; }
        }

        internal ICollection<uint> ParametersForStationaryTrack
        {
            get { return this.m_ParametersForStationaryTrack.Value; }
        }

        internal IAstdDict_ParamProp StationaryTrackParamProp
        {
            get { return this.m_StationaryTrackParamProp.Value; }
        }

        internal Object StationaryTrackParamCustomProp
        {
            get { return this.m_StationaryTrackParamCustomProp.Value; }
        }

        internal IAstdDict_TrackData[] StationaryTrack
        {
            get { return this.m_StationaryTrack.Value; }
        }

        internal KeyValuePair<DateTime, DateTime> DynamicTrackActiveTimeRange
        {
            get { return this.m_DynamicTrackActiveTimeRange.Value; }
        }

        internal ICollection<uint> ParametersForDynamicTrack
        {
            get { return this.m_ParametersForDynamicTrack.Value; }
        }

        internal IAstdDict_ParamProp DynamicTrackParamProp
        {
            get { return this.m_DynamicTrackParamProp.Value; }
        }

        internal IAstdDict_TrackData DynamicTrack
        {
            get { return this.m_DynamicTrack.Value; }
        }

        internal event EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>> DynamicTrackActiveTimeRangeChanged
        {
            add { this.m_DynamicTrackActiveTimeRange.ValueChanged += value; }
            remove { this.m_DynamicTrackActiveTimeRange.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<ICollection<uint>>> ParametersForDynamicTrackChanged
        {
            add { this.m_ParametersForDynamicTrack.ValueChanged += value; }
            remove { this.m_ParametersForDynamicTrack.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IAstdDict_ParamProp>> DynamicTrackParamPropChanged
        {
            add { this.m_DynamicTrackParamProp.ValueChanged += value; }
            remove { this.m_DynamicTrackParamProp.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IAstdDict_TrackData>> DynamicTrackChanged
        {
            add { this.m_DynamicTrack.ValueChanged += value; }
            remove { this.m_DynamicTrack.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<TwFamData>> ParameterDependenceFromTimeChanged
        {
            add { this.m_ParameterDependenceFromTime.ValueChanged += value; }
            remove { this.m_ParameterDependenceFromTime.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<ICollection<uint>>> ParametersForDependenceFromFreqChanged
        {
            add { this.m_ParametersForDependenceFromFreq.ValueChanged += value; }
            remove { this.m_ParametersForDependenceFromFreq.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<TwFamData>> ParameterDependenceFromFreqChanged
        {
            add { this.m_ParameterDependenceFromFreq.ValueChanged += value; }
            remove { this.m_ParameterDependenceFromFreq.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<ICollection<uint>>> ParametersForStationaryTrackChanged
        {
            add { this.m_ParametersForStationaryTrack.ValueChanged += value; }
            remove { this.m_ParametersForStationaryTrack.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IAstdDict_ParamProp>> StationaryTrackParamPropChanged
        {
            add { this.m_StationaryTrackParamProp.ValueChanged += value; }
            remove { this.m_StationaryTrackParamProp.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<Object>> StationaryTrackParamCustomPropChanged
        {
            add { this.m_StationaryTrackParamCustomProp.ValueChanged += value; }
            remove { this.m_StationaryTrackParamCustomProp.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IAstdDict_TrackData[]>> StationaryTrackChanged
        {
            add { this.m_StationaryTrack.ValueChanged += value; }
            remove { this.m_StationaryTrack.ValueChanged -= value; }
        }

        /// <summary>
        /// The next view-syncing call uses the new object; passing null turns view syncing off.
        /// </summary>
        public void SetTrendsViewX(ASTD_TrendsView.ITrendsViewX trendsViewX)
        {
            this.m_TrendsViewX = trendsViewX;
        }

        void IApftvo_ConvertedData.SetParameterDependenceFromTime(TwFamData data)
        {
            this.m_ParameterDependenceFromTime.Value = data;
            this.m_ParameterDependenceFromTime.AcceptChanges();
        }

        /// <summary>
        /// The holder is updated and accepted before the public delegate fires, so a subscriber
        /// calling GetCurrentTimeRange already sees data.Key and data.Value.
        /// </summary>
        void IApftvo_ConvertedData.SetActiveTimeRange(KeyValuePair<DateTime, DateTime> data)
        {
            this.m_ActiveTimeRange.Value = data;
            this.m_ActiveTimeRange.AcceptChanges();

            if (this.CurrentTimeRangeChanged != null)
                this.CurrentTimeRangeChanged(new ApftvoCurrentTimeRangeChangedEventArgs(data.Key, data.Value));
        }

        /// <summary>
        /// As with the time range, GetCursorPosition already returns the new index while
        /// CursorPositionChanged runs.
        /// </summary>
        void IApftvo_ConvertedData.SetCursorPosition(int data)
        {
            this.m_CursorPosIndex.Value = data;
            this.m_CursorPosIndex.AcceptChanges();

            if (this.CursorPositionChanged != null)
                this.CursorPositionChanged(new ApftvoCursorPositionChangedEventArgs(data)); 
        }

        void IApftvo_ConvertedData.SetParametersForDependenceFromFreq(ICollection<uint> data)
        {
            this.m_ParametersForDependenceFromFreq.Value = data;
            this.m_ParametersForDependenceFromFreq.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetParameterDependenceFromFreq(TwFamData data)
        {
            this.m_ParameterDependenceFromFreq.Value = data;
            this.m_ParameterDependenceFromFreq.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetParametersForStationaryTrack(ICollection<uint> data)
        {
            this.m_ParametersForStationaryTrack.Value = data;
            this.m_ParametersForStationaryTrack.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetStationaryTrackParamProp(IAstdDict_ParamProp data)
        {
            this.m_StationaryTrackParamProp.Value = data;
            this.m_StationaryTrackParamProp.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetStationaryTrackParamCustomProp(Object data)
        {
            this.m_StationaryTrackParamCustomProp.Value = data;
            this.m_StationaryTrackParamCustomProp.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetStationaryTrack(IAstdDict_TrackData[] data)
        {
            this.m_StationaryTrack.Value = data;
            this.m_StationaryTrack.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetDynamicTrackActiveTimeRange(KeyValuePair<DateTime, DateTime> data)
        {
            this.m_DynamicTrackActiveTimeRange.Value = data;
            this.m_DynamicTrackActiveTimeRange.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetParametersForDynamicTrack(ICollection<uint> data)
        {
            this.m_ParametersForDynamicTrack.Value = data;
            this.m_ParametersForDynamicTrack.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetDynamicTrackParamProp(IAstdDict_ParamProp data)
        {
            this.m_DynamicTrackParamProp.Value = data;
            this.m_DynamicTrackParamProp.AcceptChanges();
        }

        void IApftvo_ConvertedData.SetDynamicTrack(IAstdDict_TrackData data)
        {
            this.m_DynamicTrack.Value = data;
            this.m_DynamicTrack.AcceptChanges();
        }

        #endregion

        #endregion

        #region Update: IApftvo_Update

        /// <summary>
        /// Order matters: a cancelling BeforeUpdate handler throws out of here before validation,
        /// and a failing ValidateData throws before AcceptChanges, so in both cases the staged
        /// family is not accepted and AfterUpdate is not raised.
        /// </summary>
        void IApftvo_Update.Commit()
        {
            this.OnBeforeUpdate();

            ValidateData(m_FamilyData.NewValue);
            this.m_FamilyData.AcceptChanges();

            this.OnAfterUpdate();
        }

        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate;
        public event EventHandler<UpdateEventArgs> AfterUpdate;

        #endregion

        #region TrendsParameterState: IApftvo_TrendsParameterState

        /// <summary>
        /// Maps trend id to visibility, true meaning shown and false hidden;
        /// InitTrendsParameterState rebuilds it and UpdateDataByTrendsParameter replaces it.
        /// </summary>
        private Dictionary<int, bool> m_TrendsParamStates = new Dictionary<int, bool>();

        /// <summary>
        /// unchId lists hidden trend ids and must be non-null when family data exists; ids not in
        /// the family are ignored, and a repeated id in TrendsIds makes Dictionary.Add throw.
        /// Example: TrendsIds {3,5,7} and unchId {5} give {3:true, 5:false, 7:true}. With no family
        /// the flags are left empty and nothing is sent to the view.
        /// </summary>
        void IApftvo_TrendsParameterState.InitTrendsParameterState(int[] unchId) 
        {
            this.ClearTrendsParameterState();

            if (this.FamilyData == null)
                return;

            for (int i = 0; i < this.FamilyData.TrendsIds.Length; i++)
            {
                bool b = false;
                for (int j = 0; j < unchId.Length; j++)
                {
                    if (this.FamilyData.TrendsIds[i]== unchId[j])
                    {
                        b = true;
                        break;
                    }
                }
                m_TrendsParamStates.Add((int)this.FamilyData.TrendsIds[i], !b);//!b - means the trend is used
            }

            // Pushes the rebuilt flags to the view so its shown trends match the map.
            this.UpdateTrendsParameterByData();
        }

        /// <summary>
        /// Returns the hidden ids, the inverse of how the flags are stored; the example above
        /// yields {5}. The array is empty when no flags are held.
        /// </summary>
        void IApftvo_TrendsParameterState.GetTrendsParameterState(out int[] unchId)
        {
            List<int> unusedTrends = new List<int>();

            foreach (KeyValuePair<int, bool> item in m_TrendsParamStates)
            {
                if (item.Value == false) // <= (!b)This means the trend is NOT used
                    unusedTrends.Add(item.Key);
            }
            unchId = unusedTrends.ToArray<int>();
        }

        /// <summary>
        /// ToCharArray returns a new array, so callers cannot change the stored name through it.
        /// </summary>
        void IApftvo_TrendsParameterState.GetActiveParameterName(out char[] activeParam)
        {
            if (this.m_ActiveParamName == null)
                activeParam = null;
            else
                activeParam = this.m_ActiveParamName.ToCharArray();
        }

        /// <summary>
        /// Picks the first trend whose descriptor name equals the given text exactly (string ==). A
        /// null argument or missing family returns early and keeps the previous name. Otherwise the
        /// name is stored only when a trend matched and the view supports ITndGraph, and is cleared
        /// in every other case. With bNameOnly true the view's active trend is left as it is.
        /// </summary>
        void IApftvo_TrendsParameterState.SetActiveParameter(char[] activeParam, Boolean bNameOnly) 
        {
            if ((activeParam == null) || (this.FamilyData == null))
                return;

            string activeName = new string(activeParam);
            int activeId = -1;

            int i;
            IApftvTrend Trend;
            for (i = 0; i < this.FamilyData.TrendsIds.Length; i++)
            {
                Trend = this.FamilyData.GetTrend(this.FamilyData.TrendsIds[i]);
                if (Trend.ParameterDescriptor.Name == activeName)
                {
                    activeId = (int)this.FamilyData.TrendsIds[i];
                    break;
                }
            }

            ITndGraph tndGraph = m_TrendsViewX as ITndGraph;
            if ((tndGraph != null) && (activeId >= 0))
            {
                this.m_ActiveParamName = activeName;
                if (!bNameOnly)
                {
                    tndGraph.setActiveTrend((uint)activeId);//sync. state of Trends View with active param
                }
            } 
            else
                this.m_ActiveParamName = null;
        }

        private void ClearTrendsParameterState()
        {
            m_TrendsParamStates.Clear();
        }
        /// <summary>
        /// Sends every stored flag to the view through showTrend; does nothing when the view lacks
        /// ITrendsFamily.
        /// </summary>
        private void UpdateTrendsParameterByData()
        {
            ITrendsFamily trendsFamily = m_TrendsViewX as ITrendsFamily;
            if (trendsFamily == null)
                return;

            foreach (KeyValuePair<int, bool> item in m_TrendsParamStates)
            {
                trendsFamily.showTrend((uint)item.Key, item.Value);
            }
        }

        /// <summary>
        /// Works the other way from UpdateTrendsParameterByData: it reads which trends the view
        /// shows and rewrites the flags. It returns early and keeps the old flags if there is no
        /// ITrendsFamily or the result is not a TagID_Array.
        /// </summary>
        public void UpdateDataByTrendsParameter()
        {
            ITrendsFamily trendsFamily = m_TrendsViewX as ITrendsFamily;
            if (trendsFamily == null)
                return;

            Object shTrends = null;
            trendsFamily.getShowingTrends(out shTrends);
            TagID_Array tagIdArr = shTrends as TagID_Array;
            if (tagIdArr == null)
                return;

            // A new dictionary is built instead of assigning values while enumerating Keys, which
            // would invalidate the enumerator; every known id starts hidden.
            Dictionary<int, bool> updTrendsParamStates = new Dictionary<int, bool>();
            foreach (int key in m_TrendsParamStates.Keys)
            {
                updTrendsParamStates.Add(key, false);
            }
            m_TrendsParamStates = updTrendsParamStates;

            // Only ids already in the map are marked shown, and ids the view reports that are not
            // in it are dropped, so the key set never grows here. Example: flags {3:true, 5:false}
            // with the view showing {5, 9} become {3:false, 5:true}.
            int nLength = tagIdArr.OLE_GetCount();
            for (int i = 0; i < nLength; i++)
            {
                int curTr = (int)tagIdArr.get_OLE_GetAt(i);
                bool unused;
                if (m_TrendsParamStates.TryGetValue(curTr, out unused))
                {
                    m_TrendsParamStates[curTr] = true;
                }
            }
        }
        #endregion

        #region Tndparam: StopwaySearchPar

        /// <summary>
        /// Constructed with false as its starting value.
        /// </summary>
        private readonly ChangeTrackingValue<bool> m_UseStopwaySearch = new ChangeTrackingValue<bool>(false);

        internal bool UseStopwaySearch
        {
            get { return m_UseStopwaySearch.Value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> UseStopwaySearchChanged
        {
            add { this.m_UseStopwaySearch.ValueChanged += value; }
            remove { this.m_UseStopwaySearch.ValueChanged -= value; }
        }

        /// <summary>
        /// The setter accepts the value at once, like the converted-data setters;
        /// UseStopwaySearchChanged exposes the holder's ValueChanged.
        /// </summary>
        bool IApftvo_Algorithm.UseStopwaySearch
        {
            
            get
            {
                return this.UseStopwaySearch;
            }
            set
            {
                m_UseStopwaySearch.Value = value;
                this.m_UseStopwaySearch.AcceptChanges();
            }
        }
        #endregion

        #region APFTrendView tools

        /// <summary>
        /// Copies the delegate to a local so that a handler removed between the null check and the
        /// call cannot cause a null invocation. All handlers share one args object; once they have
        /// run, a non-null CancelReason is thrown, which aborts Commit.
        /// </summary>
        private void OnBeforeUpdate()
        {
            EventHandler<CancelUpdateEventArgs> handler = this.BeforeUpdate;
            if (handler != null)
            {
                CancelUpdateEventArgs e = new CancelUpdateEventArgs(ApftvoModelType.Data);
                handler(this, e);
                if (e.CancelReason != null)
                    throw e.CancelReason;
            }
        }

        /// <summary>
        /// Reached only when validation succeeded and the family was accepted.
        /// </summary>
        private void OnAfterUpdate()
        {
            EventHandler<UpdateEventArgs> handler = this.AfterUpdate;
            if (handler != null)
                handler(this, new UpdateEventArgs(ApftvoModelType.Data));
        }

        /// <summary>
        /// Upper bound for TrendsCount in ValidateData.
        /// </summary>
        private const int MAX_TREND_COUNT = 50;
        /// <summary>
        /// Checks a staged family and throws on the first rule it breaks; null passes. TrendsCount
        /// is range-checked, but the per-trend loop walks TrendsIds and is skipped entirely when
        /// TrendsIds is null.
        /// </summary>
        private static void ValidateData(IApftvFamilyData familyData)
        {
            if (familyData == null) //will be cleared
                return;

            //{UnitDescriptorsCount} >= 0
            if (familyData.UnitDescriptorsCount < 0)
                throw new ApftvWrongNumberOfUnitDescriptorsException(familyData.UnitDescriptorsCount);

            //{TrendsCount} <= MAX_TREND_COUNT
            if ((familyData.TrendsCount < 0) || (familyData.TrendsCount > MAX_TREND_COUNT))
                throw new ApftvWrongNumberOfTrendsException(familyData.TrendsCount);

            //foreach(Тренд в {GetTrendsId} есть, причем положенной длинны)
            uint[] trendIds = familyData.TrendsIds;
            // Each id must resolve through both ContainsTrend and GetTrend; either failure is
            // reported as a wrong trend count that carries the array length, not the id.
            if (trendIds != null)
                foreach (uint id in trendIds)
                {
                    //проверяем наличие данного тренда в return-Array (если его нет, то никто не гарантирует что он есть в памяти(в Dictonary))
                    if (!familyData.ContainsTrend(id))
                        throw new ApftvWrongNumberOfTrendsException(trendIds.Length);


                    IApftvTrend trend = familyData.GetTrend(id);
                    if (trend == null)
                        throw new ApftvWrongNumberOfTrendsException(trendIds.Length);


                    //{GetSamples} is Set
                    if (trend.TimeArray == null)
                        throw new ApftvTimeArrayNotSetException();

                    //{ParameterDescriptor} is Set
                    if (trend.ParameterDescriptor == null)
                        throw new ApftvTrendParameterDescriptorNotSetException(id);

                    // Regions is OK
                    float low = float.MinValue;
                    // Active levels must not decrease in the order low alarm, low warning, high
                    // warning, high alarm. low holds the last active level and starts at
                    // float.MinValue, so the first active level always passes and inactive ones
                    // are skipped; equal values pass. Example: active low alarm 10 and low warning
                    // 5 give 10 > 5 and throw, while low alarm 10 with only high alarm 20 passes.
                    if ((trend.ParameterDescriptor.Regions.ActiveRegions & ApftvParameterRegions.LowAlarmLevel) == ApftvParameterRegions.LowAlarmLevel)
                        low = trend.ParameterDescriptor.Regions.AlarmLevelLow;
                    if ((trend.ParameterDescriptor.Regions.ActiveRegions & ApftvParameterRegions.LowWarningLevel) == ApftvParameterRegions.LowWarningLevel)
                    {
                        if (low > trend.ParameterDescriptor.Regions.WarningLevelLow)
                            throw new ApftvWrongParameterRegionsException(trend.ParameterDescriptor.ParameterId);
                        low = trend.ParameterDescriptor.Regions.WarningLevelLow;
                    }
                    if ((trend.ParameterDescriptor.Regions.ActiveRegions & ApftvParameterRegions.HighWarningLevel) == ApftvParameterRegions.HighWarningLevel)
                    {
                        if (low > trend.ParameterDescriptor.Regions.WarningLevelHigh)
                            throw new ApftvWrongParameterRegionsException(trend.ParameterDescriptor.ParameterId);
                        low = trend.ParameterDescriptor.Regions.WarningLevelHigh;
                    }
                    // High alarm is last in the chain, so low is not updated after it.
                    if ((trend.ParameterDescriptor.Regions.ActiveRegions & ApftvParameterRegions.HighAlarmLevel) == ApftvParameterRegions.HighAlarmLevel)
                        if (low > trend.ParameterDescriptor.Regions.AlarmLevelHigh)
                            throw new ApftvWrongParameterRegionsException(trend.ParameterDescriptor.ParameterId);

                    // After the region check the descriptor's UnitId must resolve to a unit.
                    // DataArray must then be set and have exactly as many entries as TimeArray.
                    IApftvUnitDescriptor unit = familyData.GetUnitDescriptor(trend.ParameterDescriptor.UnitId);
                    if (unit == null)
                        throw new ApftvParameterUnitDescriptorNotFoundException(trend.ParameterDescriptor.UnitId);

                    //{GetDataArray} is Set
                    if (trend.DataArray == null)
                        throw new ApftvTrendDataArrayNotSetException(trend.ParameterDescriptor.ParameterId);

                    //size and 'data exists'
                    if (trend.DataArray.Length != trend.TimeArray.Length)
                        throw new ApftvArraysSizesDifferentException(trend.ParameterDescriptor.ParameterId);
                }


            //foreach(Параметр в {GetTrackParameters} указывает на существующей тренд)
            int trackCount = familyData.TrackParametersCount;
            // Every track entry must point at existing trends: FreqParameterId in every case, and
            // at least one of AmplParameterId and PhaseParameterId, where 0 means unused. Example:
            // Ampl 0 with Phase 12 passes only if trend 12 exists, and both 0 throws.
            for (int i = 0; i < trackCount; i++)
            {
                IApftvTrackParameters trackParametrs = familyData.GetTrackParameters(i);

                if (!familyData.ContainsTrend(trackParametrs.FreqParameterId))
                    throw new ApftvTrackParameterDescriptorNotFoundException(trackParametrs.FreqParameterId);

                if (trackParametrs.AmplParameterId == 0 && trackParametrs.PhaseParameterId == 0)
                    throw new ApftvTrackParameterDescriptorNotFoundException("AmplParameterId == PhaseParameterId == 0");

                if (trackParametrs.AmplParameterId != 0 && !familyData.ContainsTrend(trackParametrs.AmplParameterId))
                    throw new ApftvTrackParameterDescriptorNotFoundException(trackParametrs.AmplParameterId);

                if (trackParametrs.PhaseParameterId != 0 && !familyData.ContainsTrend(trackParametrs.PhaseParameterId))
                    throw new ApftvTrackParameterDescriptorNotFoundException(trackParametrs.PhaseParameterId);
            }
        }
        #endregion

    }
}
