/*
 * Holds the data state behind a trends view: a family of trend data plus derived values that each
 * sit in their own change-tracking holder. Family data follows a staged path: it is assigned
 * through IDtvo_Data, and then Commit raises a cancellable BeforeUpdate, validates the pending
 * value, accepts it and raises AfterUpdate. Derived values set through IDtvo_ConvertedData are
 * accepted at once, and the time range and cursor setters also raise public events. The internal
 * events forward each holder's ValueChanged. A per-trend visibility map is synced in both
 * directions with an ITrendsViewX control attached through SetTrendsViewX.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ASTD_TrendsView;
using VO_DomainObjects;
using Zenledor.ApfTrendView.Tools;

namespace Zenledor.DeviceTrendView.Model
{
    /// <summary>
    /// Of all the stored values, only family data waits for Commit; every converted-data setter and
    /// the stopway flag accept their value in the same call, and the presenter reads all of them
    /// through the internal properties and events below.
    /// </summary>
    internal sealed class DtvoDataModel : IDtvo_Data, IDtvo_Update, IDtvo_DataState, IDtvo_ConvertedData, IDtvo_UpdateEvents, IDtvo_TrendsParameterState, IDtvo_Algorithm
    {
		/// <summary>
		/// Backing delegates for the two public events; their accessors lock on this instance while
		/// combining, and the converted-data setters invoke them directly.
		/// </summary>
		private DtvoCurrentTimeRangeChangedDelegate m_CurrentTimeRangeChanged;
		private DtvoCursorPositionChangedDelegate m_CursorPositionChanged;
        /// <summary>
        /// Maps a trend id to a flag; true means the trend is passed to the control as shown.
        /// InitTrendsParameterState fills it, UpdateDataByTrendsParameter rebuilds it from the
        /// control, and GetTrendsParameterState reports the ids whose flag is false.
        /// </summary>
        private Dictionary<int, bool> m_TrendsParamStates = new Dictionary<int, bool>();
	/// <summary>
	/// Set only when SetActiveParameter finds a trend with a matching name and a graph control is
	/// attached; otherwise it is reset to null.
	/// </summary>
	public string 				  m_ActiveParamName = null;
        #region IDtvo_Data members

        /// <summary>
        /// The getter returns the holder's current Value, while the setter only assigns it; Commit
        /// then validates the holder's NewValue before AcceptChanges.
        /// </summary>
        IDtvFamilyData IDtvo_Data.FamilyData
        {
            get { return FamilyData; }
            set { m_FamilyData.Value = value; }
        }

        /// <summary>
        /// A null family is what ValidateData treats as the default state, so a Commit after Clear
        /// passes validation.
        /// </summary>
        void IDtvo_Data.Clear()
        {
            m_FamilyData.Value = null;
        }

        #endregion

        #region IDtvo_DataState members

	public event DtvoCurrentTimeRangeChangedDelegate CurrentTimeRangeChanged
	{
	    // Synchronized on an instance accessor locks this instance, so concurrent subscribe and
	    // unsubscribe calls are serialized.
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    add
	    {
		m_CurrentTimeRangeChanged += value;
	    }
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    remove
	    {
		m_CurrentTimeRangeChanged -= value;
	    }
	}

	/// <summary>
	/// Begin is the pair's Key and end its Value, as stored by SetActiveTimeRange; a range sent
	/// with SetCurrentTimeRange appears here only once it comes back through that setter.
	/// </summary>
	public void GetCurrentTimeRange(out DateTime begin, out DateTime end)
	{
		begin = m_ActiveTimeRange.Value.Key;
		end = m_ActiveTimeRange.Value.Value;
	}

	/// <summary>
	/// Sends the range to the control as OLE Automation dates (fractional days, via ToOADate) and
	/// leaves the stored range unchanged; a control must already be attached through
	/// SetTrendsViewX, because the field is used without a null check.
	/// </summary>
	public void SetCurrentTimeRange(DateTime begin, DateTime end)
	{
		m_TrendsViewX.SetArgRange(begin.ToOADate(), end.ToOADate());
	}


	public event DtvoCursorPositionChangedDelegate CursorPositionChanged
	{
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    add
	    {
		m_CursorPositionChanged += value;
	    }
	    [MethodImpl(MethodImplOptions.Synchronized)]
	    remove
	    {
		m_CursorPositionChanged -= value;
	    }
	}

	/// <summary>
	/// Returns the index last stored by SetCursorPosition through its holder.
	/// </summary>
	public void GetCursorPosition(out int index)
	{
		index = m_CursorPosIndex.Value;
	}

        #endregion

        #region IDtvo_ConvertedData members

        /// <summary>
        /// Each setter in this region assigns the holder and accepts it in the same call, so these
        /// values never wait for Commit.
        /// </summary>
        void IDtvo_ConvertedData.SetParameterDependenceFromTime(IOLEFamilyData data)
        {
            m_ParameterDependenceFromTime.Value = data;
            m_ParameterDependenceFromTime.AcceptChanges();
        }

        /// <summary>
        /// The event is raised only after the range has been accepted, so a handler that calls
        /// GetCurrentTimeRange reads the new pair; begin and end come from Key and Value.
        /// </summary>
        void IDtvo_ConvertedData.SetActiveTimeRange(KeyValuePair<DateTime, DateTime> data)
        {
            m_ActiveTimeRange.Value = data;
            m_ActiveTimeRange.AcceptChanges();

            if (null != m_CurrentTimeRangeChanged)
            {
                m_CurrentTimeRangeChanged(new DtvoCurrentTimeRangeChangedEventArgs(data.Key, data.Value));
            }
        }

        /// <summary>
        /// The new index is accepted before CursorPositionChanged is raised, so handlers that call
        /// GetCursorPosition see the new index.
        /// </summary>
        void IDtvo_ConvertedData.SetCursorPosition(int data)
        {
            m_CursorPosIndex.Value = data;
            m_CursorPosIndex.AcceptChanges();

            if (null != m_CursorPositionChanged)
                m_CursorPositionChanged(new DtvoCursorPositionChangedEventArgs(data));
        }

        void IDtvo_ConvertedData.SetParametersForDependenceFromFreq(ICollection<uint> data)
        {
            m_ParametersForDependenceFromFreq.Value = data;
            m_ParametersForDependenceFromFreq.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetParameterDependenceFromFreq(IOLEFamilyData data)
        {
            m_ParameterDependenceFromFreq.Value = data;
            m_ParameterDependenceFromFreq.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetParametersForStationaryTrack(ICollection<uint> data)
        {
            m_ParametersForStationaryTrack.Value = data;
            m_ParametersForStationaryTrack.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetStationaryTrackParamProp(IAstdDict_ParamProp data)
        {
            m_StationaryTrackParamProp.Value = data;
            m_StationaryTrackParamProp.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetStationaryTrackParamCustomProp(object data)
        {
            m_StationaryTrackParamCustomProp.Value = data;
            m_StationaryTrackParamCustomProp.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetStationaryTrack(IAstdDict_TrackData[] data)
        {
            m_StationaryTrack.Value = data;
            m_StationaryTrack.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetDynamicTrackActiveTimeRange(KeyValuePair<DateTime, DateTime> data)
        {
            m_DynamicTrackActiveTimeRange.Value = data;
            m_DynamicTrackActiveTimeRange.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetParametersForDynamicTrack(ICollection<uint> data)
        {
            m_ParametersForDynamicTrack.Value = data;
            m_ParametersForDynamicTrack.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetDynamicTrackParamProp(IAstdDict_ParamProp data)
        {
            m_DynamicTrackParamProp.Value = data;
            m_DynamicTrackParamProp.AcceptChanges();
        }

        void IDtvo_ConvertedData.SetDynamicTrack(IAstdDict_TrackData data)
        {
            m_DynamicTrack.Value = data;
            m_DynamicTrack.AcceptChanges();
        }

        #endregion

        #region IDtvo_Update members

        /// <summary>
        /// Order matters: a BeforeUpdate handler can abort by throwing through OnBeforeUpdate
        /// before anything is checked, and ValidateData throws before AcceptChanges. A rejected
        /// family therefore never becomes the current value, and AfterUpdate fires only after a
        /// successful acceptance.
        /// </summary>
        void IDtvo_Update.Commit()
        {
            OnBeforeUpdate();

            ValidateData(m_FamilyData.NewValue);

            m_FamilyData.AcceptChanges();

            OnAfterUpdate();
        }

        #endregion

        #region IDtvo_UpdateEvents members

        /// <summary>
        /// Handlers cancel a Commit by setting CancelReason on the shared arguments; that exception
        /// is then thrown out of Commit.
        /// </summary>
        public event EventHandler<CancelUpdateEventArgs> BeforeUpdate;

        public event EventHandler<UpdateEventArgs> AfterUpdate;

        #endregion

        #region IDtvo_TrendsParameterState members

		/// <summary>
		/// Ids listed in unchId get the flag false and all other trend ids get true. Example:
		/// TrendsIds [1,3,5] with unchId [3] gives {1:true, 3:false, 5:true}. The map is cleared
		/// first, so a null family leaves it empty, and the result is then pushed to the control.
		/// </summary>
		void IDtvo_TrendsParameterState.InitTrendsParameterState(int[] unchId)
		{
			ClearTrendsParameterState();

			if (FamilyData == null)
				return;
			
			// A nested linear scan is used, so the cost grows with TrendsIds length times unchId
			// length.
			for (int i=0; i < FamilyData.TrendsIds.Length; ++i)
			{
				bool bVisible = false;
			
				for (int j=0; j < unchId.Length; ++j)
				{
					if (FamilyData.TrendsIds[i] == unchId[j])
					{
						bVisible = true;
						break;
					}
				}
			
				// Dictionary.Add throws on a key that is already present, so a trend id repeated
				// in TrendsIds makes this method throw with the map partly filled.
				m_TrendsParamStates.Add((int)FamilyData.TrendsIds[i], !bVisible);
			}

			// Pushes the new flags to the control; this does nothing when no ITrendsFamily control
			// is attached.
			UpdateTrendsParameterByData();
		}


		/// <summary>
		/// Produces the inverse of InitTrendsParameterState's input. With the map {1:true, 3:false,
		/// 5:true}, unchId comes back as [3], so saving and restoring the state round-trips. The
		/// order of the ids follows the dictionary's enumeration order.
		/// </summary>
		void IDtvo_TrendsParameterState.GetTrendsParameterState(out int[] unchId)
		{
			List<int>	InvisibleParams = new List<int>();

			foreach (KeyValuePair<int, bool> pr in m_TrendsParamStates)
			{
				if (!pr.Value)
					InvisibleParams.Add(pr.Key);
			}
			
			unchId = InvisibleParams.ToArray();
		}


		/// <summary>
		/// Returns a fresh char array built from the stored name, or null when no parameter is
		/// active.
		/// </summary>
		void IDtvo_TrendsParameterState.GetActiveParameterName(out char[] activeParam)
		{
			if (m_ActiveParamName == null)
				activeParam = null;
			else 
				activeParam = m_ActiveParamName.ToCharArray();
		}

		/// <summary>
		/// Looks up a trend whose parameter descriptor name equals the given characters. When a
		/// match is found and a graph control is attached, it records the name and, unless
		/// bNameOnly is set, makes that trend active in the graph. A null argument or a null family
		/// returns early and keeps the previous name.
		/// </summary>
		void IDtvo_TrendsParameterState.SetActiveParameter(char[] activeParam, bool bNameOnly)
		{
			if (activeParam == null)
				return;

			if (FamilyData == null)
				return;

			String strName = new String(activeParam);

			int nTrendId = -1;

			// String == is an ordinal, case-sensitive comparison, and the first trend that matches
			// wins.
			for (int i = 0; i < FamilyData.TrendsIds.Length; ++i)
			{
				IDtvTrend oTrend = FamilyData.GetTrend(FamilyData.TrendsIds[i]);

				if (oTrend.ParameterDescriptor.Name == strName)
				{
					nTrendId = (int)FamilyData.TrendsIds[i];
					break;
				}
			}

			// The control may not implement ITndGraph, or may be absent; in both cases the name is
			// cleared below, as it is when no trend matched.
			ITndGraph	oGraph = m_TrendsViewX as ITndGraph;

			if (oGraph != null && nTrendId >= 0)
			{
				m_ActiveParamName = strName;

				// When bNameOnly is true, only the remembered name changes and the graph's active
				// trend is left as it is.
				if (!bNameOnly)
					oGraph.setActiveTrend((uint)nTrendId);
			}
			else
			{
				m_ActiveParamName = null;
			}	
		}
		#endregion

	private void ClearTrendsParameterState()
	{
		m_TrendsParamStates.Clear();
	}

	/// <summary>
	/// Passes every stored flag to showTrend; when no ITrendsFamily control is attached, this is a
	/// no-op.
	/// </summary>
	private void UpdateTrendsParameterByData()
	{
		ITrendsFamily	oFam = m_TrendsViewX as ITrendsFamily;

		if (oFam == null)
			return;

		foreach (KeyValuePair<int, bool> pr in m_TrendsParamStates)
		{
			oFam.showTrend((uint)pr.Key, pr.Value);
		}
	}

	/// <summary>
	/// Reads the ids the control reports as showing and rewrites the flags of the known trends.
	/// Example: the known ids {1,3,5} with the control reporting [5,9] give {1:false, 3:false,
	/// 5:true}; 9 is ignored. If there is no control, or it returns something other than a
	/// TagID_Array, the map is left untouched.
	/// </summary>
	public void UpdateDataByTrendsParameter()
	{
		ITrendsFamily	oFam = m_TrendsViewX as ITrendsFamily;

		if (oFam == null)
			return;

		object		objTrendIdArray = null;
		oFam.getShowingTrends(out objTrendIdArray);

		TagID_Array		TrendIdArray = objTrendIdArray as TagID_Array;
		if (TrendIdArray == null)
			return;


		// Starts from a new map with every known id false, so a trend no longer reported as
		// showing ends up false; the set of keys stays exactly that of the old map.
		Dictionary<int, bool> m_NewTrendsParamStates = new Dictionary<int, bool>();

		foreach (int nTrendId in m_TrendsParamStates.Keys)
		{
			m_NewTrendsParamStates.Add(nTrendId, false);
		}

		m_TrendsParamStates = m_NewTrendsParamStates;

		int nTagCount = TrendIdArray.OLE_GetCount();

		for (int i = 0; i < nTagCount; ++i)
		{
			int		nTrendId = (int)TrendIdArray.get_OLE_GetAt(i);

			bool	bVisible;

			// Only ids already in the map are updated; ids the control reports but the map lacks
			// are skipped, so no new keys are added here.
			if (m_TrendsParamStates.TryGetValue(nTrendId, out bVisible))
			{
				m_TrendsParamStates[nTrendId] = true;
			}
		}
	}

	#region IDtvo_Algorithm
	/// <summary>
	/// The setter accepts the flag at once, like the converted-data setters, instead of waiting for
	/// Commit.
	/// </summary>
	bool IDtvo_Algorithm.UseStopwaySearch
	{
	    get
	    {
		return UseStopwaySearch;
	    }
	    set
	    {
		m_UseStopwaySearch.Value = value;
		m_UseStopwaySearch.AcceptChanges();
		
	    }
	}
	#endregion	

        #region Private members

        /// <summary>
        /// A single arguments object is shared by all subscribed handlers, so whichever
        /// CancelReason is left set after the last handler runs is the one thrown; with no
        /// subscribers, nothing can cancel.
        /// </summary>
        private void OnBeforeUpdate()
        {
            EventHandler<CancelUpdateEventArgs> handlers = BeforeUpdate;

            if (handlers != null)
            {
                CancelUpdateEventArgs e = new CancelUpdateEventArgs(DtvoModelType.Data);
                handlers(this, e);

                // Throwing here stops Commit before validation and acceptance, so the family
                // holder keeps its previous accepted value.
                if (e.CancelReason != null)
                    throw e.CancelReason;
            }
        }

        /// <summary>
        /// Runs only after AcceptChanges has succeeded in Commit, so handlers can read FamilyData
        /// as the committed value.
        /// </summary>
        private void OnAfterUpdate()
        {
            EventHandler<UpdateEventArgs> handlers = AfterUpdate;

            if (handlers != null)
                handlers(this, new UpdateEventArgs(DtvoModelType.Data));
        }

        #endregion
        /// <summary>
        /// Внутренние методы/свойства, к которым имеет доступ только презентер (Dtvp_Presenter)
        /// </summary>
        #region Internal members

        private readonly ChangeTrackingValue<IDtvFamilyData> m_FamilyData = new ChangeTrackingValue<IDtvFamilyData>();
        internal IDtvFamilyData FamilyData
        {
            get { return m_FamilyData.Value; }
        }

        private readonly ChangeTrackingValue<KeyValuePair<DateTime, DateTime>> m_ActiveTimeRange = new ChangeTrackingValue<KeyValuePair<DateTime, DateTime>>();
        internal KeyValuePair<DateTime, DateTime> ActiveTimeRange
        {
            get { return m_ActiveTimeRange.Value; }
        }

        private readonly ChangeTrackingValue<int> m_CursorPosIndex = new ChangeTrackingValue<int>();
        internal int CursorPosIndex
        {
            get { return m_CursorPosIndex.Value; }
        }

        private readonly ChangeTrackingValue<uint> m_ActiveParameterId = new ChangeTrackingValue<uint>();
        internal uint ActiveParameterId
        {
            get { return m_ActiveParameterId.Value; }
        }


        private readonly ChangeTrackingValue<IOLEFamilyData> m_ParameterDependenceFromTime = new ChangeTrackingValue<IOLEFamilyData>();
        internal IOLEFamilyData ParameterDependenceFromTime
        {
            get { return m_ParameterDependenceFromTime.Value; }
        }

        private readonly ChangeTrackingValue<ICollection<uint>> m_ParametersForDependenceFromFreq = new ChangeTrackingValue<ICollection<uint>>();
        internal ICollection<uint> ParametersForDependenceFromFreq
        {
            get { return m_ParametersForDependenceFromFreq.Value; }
        }

        private readonly ChangeTrackingValue<IOLEFamilyData> m_ParameterDependenceFromFreq = new ChangeTrackingValue<IOLEFamilyData>();
        internal IOLEFamilyData ParameterDependenceFromParameter
        {
            get { return m_ParameterDependenceFromFreq.Value; }
        }

        private readonly ChangeTrackingValue<ICollection<uint>> m_ParametersForStationaryTrack = new ChangeTrackingValue<ICollection<uint>>();
        internal ICollection<uint> ParametersForStationaryTrack
        {
            get { return m_ParametersForStationaryTrack.Value; }
        }

        private readonly ChangeTrackingValue<IAstdDict_ParamProp> m_StationaryTrackParamProp = new ChangeTrackingValue<IAstdDict_ParamProp>();
        internal IAstdDict_ParamProp StationaryTrackParamProp
        {
            get { return m_StationaryTrackParamProp.Value; }
        }

        private readonly ChangeTrackingValue<object> m_StationaryTrackParamCustomProp = new ChangeTrackingValue<object>();
        internal object StationaryTrackParamCustomProp
        {
            get { return m_StationaryTrackParamCustomProp.Value; }
        }

        private readonly ChangeTrackingValue<IAstdDict_TrackData[]> m_StationaryTrack = new ChangeTrackingValue<IAstdDict_TrackData[]>();
        internal IAstdDict_TrackData[] StationaryTrack
        {
            get { return m_StationaryTrack.Value; }
        }

        private readonly ChangeTrackingValue<KeyValuePair<DateTime, DateTime>> m_DynamicTrackActiveTimeRange = new ChangeTrackingValue<KeyValuePair<DateTime, DateTime>>();
        internal KeyValuePair<DateTime, DateTime> DynamicTrackActiveTimeRange
        {
            get { return m_DynamicTrackActiveTimeRange.Value; }
        }

        private readonly ChangeTrackingValue<ICollection<uint>> m_ParametersForDynamicTrack = new ChangeTrackingValue<ICollection<uint>>();
        internal ICollection<uint> ParametersForDynamicTrack
        {
            get { return m_ParametersForDynamicTrack.Value; }
        }

        private readonly ChangeTrackingValue<IAstdDict_ParamProp> m_DynamicTrackParamProp = new ChangeTrackingValue<IAstdDict_ParamProp>();
        internal IAstdDict_ParamProp DynamicTrackParamProp
        {
            get { return m_DynamicTrackParamProp.Value; }
        }

        private readonly ChangeTrackingValue<IAstdDict_TrackData> m_DynamicTrack = new ChangeTrackingValue<IAstdDict_TrackData>();
        internal IAstdDict_TrackData DynamicTrack
        {
            get { return m_DynamicTrack.Value; }
        }

        /// <summary>
        /// Unlike the other holders, this one is constructed with an explicit initial value of
        /// false.
        /// </summary>
        private readonly ChangeTrackingValue<bool> m_UseStopwaySearch = new ChangeTrackingValue<bool>(false);
        
        internal bool UseStopwaySearch
        {
            get { return m_UseStopwaySearch.Value; }
        }

        /// <summary>
        /// These internal events subscribe directly to the holders' ValueChanged, so the moment
        /// they fire is decided by ChangeTrackingValue and follows each setter's AcceptChanges or
        /// Commit.
        /// </summary>
        internal event EventHandler<ValueChangedEventArgs<IDtvFamilyData>> FamilyDataChanged
        {
            add { m_FamilyData.ValueChanged += value; }
            remove { m_FamilyData.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>> ActiveTimeRangeChanged
        {
            add { m_ActiveTimeRange.ValueChanged += value; }
            remove { m_ActiveTimeRange.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<int>> CursorPositionIndexChanged
        {
            add { m_CursorPosIndex.ValueChanged += value; }
            remove { m_CursorPosIndex.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<uint>> ActiveParameterIdChanged
        {
            add { m_ActiveParameterId.ValueChanged += value; }
            remove { m_ActiveParameterId.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IOLEFamilyData>> ParameterDependenceFromTimeChanged
        {
            add { m_ParameterDependenceFromTime.ValueChanged += value; }
            remove { m_ParameterDependenceFromTime.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<ICollection<uint>>> ParametersForDependenceFromFreqChanged
        {
            add { m_ParametersForDependenceFromFreq.ValueChanged += value; }
            remove { m_ParametersForDependenceFromFreq.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IOLEFamilyData>> ParameterDependenceFromFreqChanged
        {
            add { m_ParameterDependenceFromFreq.ValueChanged += value; }
            remove { m_ParameterDependenceFromFreq.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<ICollection<uint>>> ParametersForStationaryTrackChanged
        {
            add { m_ParametersForStationaryTrack.ValueChanged += value; }
            remove { m_ParametersForStationaryTrack.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IAstdDict_ParamProp>> StationaryTrackParamPropChanged
        {
            add { m_StationaryTrackParamProp.ValueChanged += value; }
            remove { m_StationaryTrackParamProp.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<object>> StationaryTrackParamCustomPropChanged
        {
            add { m_StationaryTrackParamCustomProp.ValueChanged += value; }
            remove { m_StationaryTrackParamCustomProp.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IAstdDict_TrackData[]>> StationaryTrackChanged
        {
            add { m_StationaryTrack.ValueChanged += value; }
            remove { m_StationaryTrack.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<KeyValuePair<DateTime, DateTime>>> DynamicTrackActiveTimeRangeChanged
        {
            add { m_DynamicTrackActiveTimeRange.ValueChanged += value; }
            remove { m_DynamicTrackActiveTimeRange.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<ICollection<uint>>> ParametersForDynamicTrackChanged
        {
            add { m_ParametersForDynamicTrack.ValueChanged += value; }
            remove { m_ParametersForDynamicTrack.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IAstdDict_ParamProp>> DynamicTrackParamPropChanged
        {
            add { m_DynamicTrackParamProp.ValueChanged += value; }
            remove { m_DynamicTrackParamProp.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<IAstdDict_TrackData>> DynamicTrackChanged
        {
            add { m_DynamicTrack.ValueChanged += value; }
            remove { m_DynamicTrack.ValueChanged -= value; }
        }

        internal event EventHandler<ValueChangedEventArgs<bool>> UseStopwaySearchChanged
        {
            add { m_UseStopwaySearch.ValueChanged += value; }
            remove { m_UseStopwaySearch.ValueChanged -= value; }
        }

	private ITrendsViewX m_TrendsViewX = null;
	/// <summary>
	/// Attaches the control used by SetCurrentTimeRange, SetActiveParameter and the visibility
	/// sync; passing null makes the sync methods and SetActiveParameter fall back to their
	/// no-control paths.
	/// </summary>
	public void SetTrendsViewX(ITrendsViewX trendsViewX)
	{
	    m_TrendsViewX = trendsViewX;
	}

        #endregion

        /// <summary>
        /// Throws a specific exception for the first rule that the family breaks, and returns
        /// normally for a null family. It checks the overall counts, each trend's descriptor, the
        /// ordering of its alarm and warning levels, its unit descriptor and the length of its data
        /// array, and finally the ids referenced by the track parameters.
        /// </summary>
        private static void ValidateData(IDtvFamilyData familyData)
        {
            // сделаем так, что если все данные объявлены NULL'ами,
            // то считаем, что модель данных имеет состояние по-умолчанию
            if(familyData == null)
                return;

            // провека кол-ва дескрипторов значений параметров
            if (familyData.UnitDescriptorsCount < 0)
                throw new DtvWrongNumberOfUnitDescriptorsException(familyData.UnitDescriptorsCount);

            // проверка основного времени
            if(familyData.TimeArray == null)
                throw new DtvTimeArrayNotSetException();
            
            // проверка кол-ва трендов
            if (familyData.TrendsCount < 0 || familyData.TrendsCount > 32)
                throw new DtvWrongNumberOfTrendsException(familyData.TrendsCount);

            // для каждого тренда проверяем:
            // 1) правильность регионов
            // 2) наличие дескриптора значений
            // 3) наличие массива значений
            uint[] trendsIds = familyData.TrendsIds;

            // A null id array skips the per-trend checks entirely, while TrackParametersCount is
            // still checked below.
            if(trendsIds != null)
            {
                foreach (uint trendId in trendsIds)
                {
                    // 3) наличие фактического тренда
                    if(!familyData.ContainsTrend(trendId))
                        throw new DtvWrongNumberOfTrendsException(trendsIds.Length);

                    // A trend must pass ContainsTrend and GetTrend must also return an object for
                    // it; either failure is reported as a wrong trend count carrying the id
                    // array's length, not the bad id.
                    IDtvTrend trend = familyData.GetTrend(trendId);
                    if (trend == null)
                        throw new DtvWrongNumberOfTrendsException(trendsIds.Length);

                    // 1) дескриптор
                    if (trend.ParameterDescriptor == null)
                        throw new DtvTrendParameterDescriptorNotSetException(trendId);

                    // 2) правильность регионов
                    // алгоритм предполагает, что все предупреждения и ошибки задаются,
                    // но если хоть одна устновка уровня возникает раньше, то все, что после
                    // должны быть еще больше
                    float lastLevel = float.MinValue;

                    // A region counts as active when all bits of its flag are set in
                    // ActiveRegions. The active levels must not decrease in the order low alarm,
                    // low warning, high warning, high alarm. Example: with only LowWarning and
                    // HighAlarm active, WarningLevelLow 10 and AlarmLevelHigh 5 fail, because 10 >
                    // 5.
                    if (((int)trend.ParameterDescriptor.Regions.ActiveRegions & (int)DtvParameterRegions.LowAlarmLevel) == (int)DtvParameterRegions.LowAlarmLevel)
                    {
                            lastLevel = trend.ParameterDescriptor.Regions.AlarmLevelLow;                            
                    }

                    if (((int)trend.ParameterDescriptor.Regions.ActiveRegions & (int)DtvParameterRegions.LowWarningLevel) == (int)DtvParameterRegions.LowWarningLevel)
                    {
                        // Only a strictly greater previous level throws, so equal adjacent levels
                        // are accepted; lastLevel starts at float.MinValue, so the first active
                        // level is never rejected.
                        if (lastLevel > trend.ParameterDescriptor.Regions.WarningLevelLow)
                            throw new DtvWrongParameterRegionsException(trend.ParameterDescriptor.ParameterId);

                        lastLevel = trend.ParameterDescriptor.Regions.WarningLevelLow;
                    }

                    if (((int)trend.ParameterDescriptor.Regions.ActiveRegions & (int)DtvParameterRegions.HighWarningLevel) == (int)DtvParameterRegions.HighWarningLevel)
                    {
                        if (lastLevel > trend.ParameterDescriptor.Regions.WarningLevelHigh)
                            throw new DtvWrongParameterRegionsException(trend.ParameterDescriptor.ParameterId);

                        lastLevel = trend.ParameterDescriptor.Regions.WarningLevelHigh;
                    }

                    // The high alarm is the last level checked, so lastLevel is not updated after
                    // it.
                    if (((int)trend.ParameterDescriptor.Regions.ActiveRegions & (int)DtvParameterRegions.HighAlarmLevel) == (int)DtvParameterRegions.HighAlarmLevel)
                    {
                        if (lastLevel > trend.ParameterDescriptor.Regions.AlarmLevelHigh)
                            throw new DtvWrongParameterRegionsException(trend.ParameterDescriptor.ParameterId);
                    }

                    // 4) наличие дескриптора значений
                    IDtvUnitDescriptor unitDescriptor = familyData.GetUnitDescriptor(trend.ParameterDescriptor.UnitId);
                    // The unit id comes from the trend's descriptor and must resolve to a unit
                    // descriptor in the same family.
                    if (unitDescriptor == null)
                        throw new DtvParameterUnitDescriptorNotFoundException(trend.ParameterDescriptor.UnitId);

                    // 5) наличие массива значений
                    if (trend.DataArray == null)
                        throw new DtvTrendDataArrayNotSetException(trend.ParameterDescriptor.ParameterId);

                    // 6) проверка соответствия таблицы времен и массива данных трендов
                    if(trend.DataArray.Length != familyData.TimeArray.Length)
                        throw new DtvArraysSizesDifferentException(trend.ParameterDescriptor.ParameterId);
                }
            }

            // проверить, что частота и фаза относятся к параметрам параметру
            int trackParametersCount = familyData.TrackParametersCount;

            // Each track entry needs an existing frequency trend and at least one of amplitude or
            // phase. An id of 0 means that amplitude or phase is absent and is not looked up; the
            // frequency id gets no such exception.
            for(int i = 0; i < trackParametersCount; i++)
            {
                IDtvTrackParameters track = familyData.GetTrackParameters(i);

                // 1) реально есть такой параметр
                if(!familyData.ContainsTrend(track.FreqParameterId))
                    throw new DtvTrackParameterDescriptorNotFoundException(track.FreqParameterId);

                // 2) Есть параметр амплитуды или параметр фазы

                if(track.AmplParameterId == 0 &&
                   track.PhaseParameterId == 0)
                    throw new DtvTrackParameterDescriptorNotFoundException("AmplParameterId == PhaseParameterId == 0");

                // 3) Имеет место параметра амплитуды или параметра фазы

                // проверить, что параметры - действительно параметры

                if(track.AmplParameterId != 0 &&
                   !familyData.ContainsTrend(track.AmplParameterId))
                    throw new DtvTrackParameterDescriptorNotFoundException(track.AmplParameterId);

                // A non-zero phase id must name an existing trend in the family, the same rule
                // applied to the amplitude id just above.
                if(track.PhaseParameterId != 0 &&
                   !familyData.ContainsTrend(track.PhaseParameterId))
                    throw new DtvTrackParameterDescriptorNotFoundException(track.PhaseParameterId);
            }
        }
    }
}
