/*
 * Lists the measurement events of one loaded point whose times fall inside the user's time
 * interval, and draws the data of the selected events in an ActiveX track viewer. LoadDataFrom
 * fills the list, and user selection changes only raise m_NeedUpdate. The reload then runs on
 * Application.Idle, where UpdateSignalsInViewer fetches and caches each selected event's data by
 * rel band and direction, rebuilds the rel band list and calls LoadSignalsInViewer to push the
 * current band and tab direction to the viewer. The selected events, the cache, the band table and
 * the saved original amplitudes are shared across these calls. FreeDataLoaded must undo the event
 * subscriptions made by LoadDataFrom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Zenledor.AstdGUITools;
using Zenledor.VDEFacade;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.VDEHModel;
using Zenledor.VDECommon;

using Zenledor.VDEaxTrackVO;

namespace Zenledor.VDE
{
	internal class DPAPFDeviceData : DataPage
	{
		/// <summary>
		/// Resource key for the caption of the units warning box; IconResName is both the key added
		/// to imgIcons and the ImageKey given to items whose event has data for the current tab's
		/// direction.
		/// </summary>
		public static string CaptionResName = "DPAPFPointMachineLongSignals_Title";
		public static string IconResName = @"StopWays";

		/// <summary>
		/// Item text is the event time alone, or the time and the tacho channel name joined by a
		/// space when the event is a MachineEventDO2.
		/// </summary>
		const string DATETIME_FORMAT = @"{0}";
		const string DATETIME_TACHOCHANNELNAME_FORMAT = @"{0} {1}";

		private SignalOrbitPoint	m_PointLoaded;

		/// <summary>
		/// Maps each data ID returned by the viewer to the event it belongs to. It is rebuilt on
		/// every load by pairing dataIDs[i] with loadedDOs[i], so the viewer must fill the IDs in
		/// the order the data was passed.
		/// </summary>
		private readonly Dictionary<int, Guid>															m_DataIDs				=
			new Dictionary<int, Guid>();

		private AnalysisModeController			m_AnalysisModeController;
		/// <summary>
		/// Read from application settings in LoadDataFrom and written back in FreeDataLoaded.
		/// </summary>
		private bool							m_IsInspListSortOrderAscending;
		/// <summary>
		/// Raised by user selection changes and by a deletion, and consumed by the idle handler, so
		/// a burst of selection events costs one reload.
		/// </summary>
		private bool							m_NeedUpdate;
		/// <summary>
		/// True while the code itself changes selection or focus, so
		/// lstvSignals_ItemSelectionChanged does not schedule another reload from that change.
		/// </summary>
		private bool							m_IsItemPrograSelecting;

		private TrackViewerWorkerAPFDevice		m_APFVO;
		/// <summary>
		/// Cache of event ID, then rel band ID, then direction, to the data object. It is filled
		/// only for selected events, and entries of deselected events are dropped in
		/// UpdateSignalsInViewer.
		/// </summary>
		private readonly Dictionary<Guid, Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>>>	m_APFData =
			new Dictionary<Guid, Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>>>();
		/// <summary>
		/// Sorted by band ID, so GetParameterList hands the bands to the viewer in ascending ID
		/// order.
		/// </summary>
		private readonly SortedDictionary<int, RelBandProperties>	m_RelBands			=
			new SortedDictionary<int, RelBandProperties>();
		/// <summary>
		/// Copy of each data object's AvgAmplitudes taken before its first scaling, keyed by the
		/// object reference, so RestoreSignalData can undo the scaling.
		/// </summary>
		private readonly Dictionary<TrendsAPFDataDO, Array>		m_OrigAmplitudes	=
			new Dictionary<TrendsAPFDataDO, Array>();
		/// <summary>
		/// -1 means no band has been chosen yet; it is reset to -1 in LoadDataFrom.
		/// </summary>
		private int					 m_CurrentRelBandID;

		private System.ComponentModel.IContainer	components;
		private ImageList							imgIcons;
		private ContextMenuStrip					cmnuSignals;
		private ToolStripMenuItem					mnuEditMeasComment;
		private ToolStripMenuItem					mnuDeleteMeasData;
		private PointChannelTabs					pointChannelTabs;
		private ListView							lstvSignals;
		private ColumnHeader						colDate;
		private Splitter							splitter;

		/// <summary>
		/// Registers the two list commands with the page command controller, each bound to its
		/// context menu item and given an execute and an enable-update callback.
		/// </summary>
		public DPAPFDeviceData()
		{
			InitializeComponent();

			// A width of -2 makes the ListView size the column to its header, and the last column
			// takes the rest of the control's width.
			lstvSignals.Columns[0].Width = -2;

			Command cmd;

			m_PageCmdController.Commands.Add(
				cmd = new Command(@"EditMeasComment", CmdEditMeasComment_Execute, CmdEditMeasComment_Update));
			cmd.CommandInstances.Add(mnuEditMeasComment);

			m_PageCmdController.Commands.Add(
				cmd = new Command(@"DeleteMeasData", CmdDeleteMeasData_Execute, CmdDeleteMeasData_Update));
			cmd.CommandInstances.Add(mnuDeleteMeasData);

			m_CurrentRelBandID = -1;
		}

		/// <summary>
		/// Per-node viewer settings blob kept in the user settings under the loaded point's
		/// UserPropNodeId, so m_PointLoaded must be set before this is read or written.
		/// </summary>
		private byte[] CurrentTrackvoUserProp
		{
			get
			{
				return ModeWindow1DB.CurrentDBUserSettings.APFTrackVOUserProps[m_PointLoaded.UserPropNodeId];
			}
			set
			{
				ModeWindow1DB.CurrentDBUserSettings.APFTrackVOUserProps[m_PointLoaded.UserPropNodeId] = value;
			}
		}

		/// <summary>
		/// Applies the stored user blob, then the view settings; it does nothing before the viewer
		/// exists.
		/// </summary>
		private void LoadViewerUserProp()
		{
			if(m_APFVO == null)
				return;
			
			m_APFVO.LoadUserProp(CurrentTrackvoUserProp);
			m_APFVO.LoadViewProp();
		}

		/// <summary>
		/// Mirror of LoadViewerUserProp: the viewer serialises its user settings into the per-node
		/// blob and then saves its view settings.
		/// </summary>
		private void SaveViewerUserProp()
		{
			if(m_APFVO == null)
				return;

			byte[]	customUserProp;
			m_APFVO.SaveUserProp(out customUserProp);
			CurrentTrackvoUserProp = customUserProp;
			m_APFVO.SaveViewProp();
		}

		/// <summary>
		/// Creates the viewer once, hosts its ActiveX control in the tab panel and gives it the
		/// list's sort order so both show events in the same order.
		/// </summary>
		private void InitializeViewer()
		{
			if(m_APFVO != null)
				return;

			m_APFVO	= new TrackViewerWorkerAPFDevice(RefTable);
			m_APFVO.CreateActiveX(pointChannelTabs.panViewer);
			m_APFVO.ActivateControl();
			m_APFVO.SetSorting(m_IsInspListSortOrderAscending);
		}

		/// <summary>
		/// Destroys the ActiveX control and drops the reference, so a later InitializeViewer builds
		/// a new one.
		/// </summary>
		private void FinalizeViewer()
		{
			if(m_APFVO == null)
				return;
			
			m_APFVO.DestroyActiveX();
			m_APFVO	= null;
		}

		/// <summary>
		/// Yields one name per event, an empty string for events that are not MachineEventDO2, so
		/// the sequence stays index-aligned with the data list sent to the viewer.
		/// </summary>
		private static IEnumerable<string> GetTachoChannelNames(IEnumerable<MachineEventDO> eventDOs)
		{
			foreach(MachineEventDO eventDO in eventDOs)
			{
				MachineEventDO2	eventDO2	= eventDO as MachineEventDO2;
				if(eventDO2 == null)
				{
					yield return string.Empty;
					continue;
				}

				yield return eventDO2.TachoChannelName;
			}
		}

		/// <summary>
		/// Walks the selected items in list order. The first selected item with data for the
		/// current band takes focus and sets the reference. Later items whose data for the current
		/// tab direction has a different unit type than the band are deselected and trigger one
		/// warning after the loop. Each selected item must already have an entry in m_APFData,
		/// which UpdateSignalsInViewer guarantees.
		/// </summary>
		private void LoadSignalsInViewer()
		{
			// Undoes earlier scaling first, so the factors applied below always start from the
			// stored amplitudes.
			RestoreSignalData();

			bool					isShowWarning	= false;
			List<TrendsAPFDataDO>	dataDOs			= new List<TrendsAPFDataDO>();
			bool					isCurfocus		= false;
			List<MachineEventDO>	loadedDOs		= new List<MachineEventDO>();

			for(int i = 0; i < lstvSignals.Items.Count; i++)
			{
				if(lstvSignals.Items[i].Selected)
				{   
					MachineEventDO	eventDO	= (MachineEventDO)lstvSignals.Items[i].Tag;

					Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>>	eventData	=
						m_APFData[eventDO.EventId];

					Dictionary<DirectionTypes, TrendsAPFDataDO>	relbandData;
					if(eventData.TryGetValue(m_CurrentRelBandID, out relbandData))
					{
                        // The event has data for the band in the direction of the shown tab.
                        if (relbandData.ContainsKey(pointChannelTabs.CurrentTabData.DirType))
                        {
                            if (!isCurfocus)
                            {
                                dataDOs.Add(relbandData[pointChannelTabs.CurrentTabData.DirType]);
                                loadedDOs.Add(eventDO);
                                m_IsItemPrograSelecting = true;
                                lstvSignals.Items[i].Focused = true;
                                m_IsItemPrograSelecting = false;
                                isCurfocus = true;
                            }
                            else if (relbandData[pointChannelTabs.CurrentTabData.DirType].ParamProps.UnitType ==
                                m_RelBands[m_CurrentRelBandID].UnitType)
                            {
                                dataDOs.Add(relbandData[pointChannelTabs.CurrentTabData.DirType]);
                                loadedDOs.Add(eventDO);

                                ValueTypes inType = relbandData[pointChannelTabs.CurrentTabData.DirType].ParamProps.ParameterValueType;

                                // UpdateSignalData multiplies AvgAmplitudes in place on the object
                                // cached in m_APFData. The original values are restored at the
                                // start of each reload, so the factor is applied only once.
                                UpdateSignalData(relbandData[pointChannelTabs.CurrentTabData.DirType],
                                                inType, m_RelBands[m_CurrentRelBandID].ValueType);
                            }
                            else
                            {
                                // Deselecting under the flag keeps the selection handler from
                                // queuing another reload; the warning is shown once, however many
                                // items are dropped.
                                isShowWarning = true;
                                m_IsItemPrograSelecting = true;
                                lstvSignals.Items[i].Selected = false;
                                m_IsItemPrograSelecting = false;
                            }
                        }
                        else
                        {
                            // The event has the band but not this tab's direction: only its first
                            // data object is checked, for focus or unit type, and nothing of it is
                            // sent to the viewer.
                            using (IEnumerator<TrendsAPFDataDO> e = relbandData.Values.GetEnumerator())
                            {
                                e.Reset();
                                if (e.MoveNext())
                                {
                                    TrendsAPFDataDO dd = e.Current;

                                    if (!isCurfocus)
                                    {
                                        isCurfocus = true;
                                        m_IsItemPrograSelecting = true;
                                        lstvSignals.Items[i].Focused = true;
                                        m_IsItemPrograSelecting = false;
                                    }
                                    else if (dd.ParamProps.UnitType != m_RelBands[m_CurrentRelBandID].UnitType)
                                    {
                                        isShowWarning = true;
                                        m_IsItemPrograSelecting = true;
                                        lstvSignals.Items[i].Selected = false;
                                        m_IsItemPrograSelecting = false;
                                    }
                                }
                            }
                        }
					}
				}
			}

			// The viewer fills dataIDs with one ID per data object passed.
			if(dataDOs.Count > 0)
			{
				List<uint>			dataIDs	= new List<uint>();
				m_APFVO.InitTrackVOControlWithData(dataDOs, GetTachoChannelNames(loadedDOs),
					m_RelBands[m_CurrentRelBandID].Name, dataIDs);

				// Example: with two loaded events and dataIDs [7, 9], ID 7 maps to the first
				// event's ID and 9 to the second's.
				m_DataIDs.Clear();

				for(int i = 0; i < dataIDs.Count; i++)
					m_DataIDs.Add((int)dataIDs[i], loadedDOs[i].EventId);
			}
			else
			{
				// Nothing matched, so the viewer is emptied and does not keep showing the previous
				// selection.
				m_APFVO.ClearData();
			}
					
			m_APFVO.ActiveX.Update();
			// The warning comes after the viewer update, so the remaining signals are already
			// drawn when the box appears.
			if(isShowWarning)
			{
				string				caption			= ResourceLoaderStr.GetString(CaptionResName);
				string				note			= ResourceLoaderStr.GetString(@"DPAPFDeviceData_UnitsWarning");

				MessageBox.Show(this, note, caption, MessageBoxButtons.OK, MessageBoxIcon.Information,
					MessageBoxDefaultButton.Button1);
			}
		}

		/// <summary>
		/// Yields band ID and short name pairs for the viewer's parameter list.
		/// </summary>
		private IEnumerable<KeyValuePair<int, string>> GetParameterList()
		{
			foreach(KeyValuePair<int, RelBandProperties> relBand in m_RelBands)
			{
				yield return
					new KeyValuePair<int, string>(relBand.Key, relBand.Value.Name);
			}
		}

		/// <summary>
		/// Creates the viewer on demand, restores its stored settings and takes the current band ID
		/// from the viewer, so the band chosen in the viewer survives reloads. It then prunes and
		/// fills the cache, rebuilds the band table and loads the signals.
		/// </summary>
		private void UpdateSignalsInViewer()
		{
			// Cleared first, so a selection change raised while this runs schedules a fresh pass.
			m_NeedUpdate					= false;

			if(m_APFVO == null)
			{
				InitializeViewer();
			}

			LoadViewerUserProp();
			int					curRelBandID		= m_APFVO.CurrentParameterID;
			
			Guid				machineID			= m_PointLoaded.ParentMachine.Identifier;
			Guid				commonPointID		= m_PointLoaded.CommonPoint.Identifier;

			// Limiting of m_APFData
			m_RelBands.Clear();
			for(int i = 0; i < lstvSignals.Items.Count; i++)
			{
				MachineEventDO	eventDO	= (MachineEventDO)lstvSignals.Items[i].Tag;

				if(!lstvSignals.Items[i].Selected)
				{
					m_APFData.Remove(eventDO.EventId);
				}
				else
				{
					Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>>	eventData;

					if (!m_APFData.TryGetValue(eventDO.EventId, out eventData))
					{
						eventData = m_AnalysisModeController.GetAPFDataForStartStopWays(
							machineID, commonPointID, eventDO.EventId);
						
						m_APFData.Add(eventDO.EventId, eventData);
					}

                    // A band's value type, unit type and short name come from the first data
                    // object found for it. Later events with the same band key do not change it.
                    foreach (KeyValuePair<int, Dictionary<DirectionTypes, TrendsAPFDataDO>> data in eventData)
                    {
                        if (!m_RelBands.ContainsKey(data.Key))
                        {
                            foreach (TrendsAPFDataDO dd in data.Value.Values)
                            {
                                // The name uses key + 1, so band 0 is shown with number 1.
                                string shortName = CommonRoutines.MakeRelBandShortName(dd.ParamProps.ParameterValueType,
                                                                                        data.Key + 1);
                                m_RelBands.Add(data.Key,
                                    new RelBandProperties(dd.ParamProps.ParameterValueType,
                                        dd.ParamProps.UnitType, shortName));
                                break;
                            }
                        }
                    }
				}
			}
			
			m_APFVO.SetRelBandList(GetParameterList());

			// If the previous band is absent from the new selection, band 0 is chosen and pushed
			// back to the viewer.
			if(!m_RelBands.ContainsKey(curRelBandID))
			{
				curRelBandID	= 0;
				m_APFVO.CurrentParameterID	= curRelBandID;
			}

			m_CurrentRelBandID				= curRelBandID;

			LoadSignalsInViewer();
		}

        /// <summary>
        /// Converts a data object's amplitudes in place from inType to outType with a fixed factor,
        /// after saving the original array once. Equal types return with no change. Example:
        /// eVelocity to eAcceleration uses 0.5, so an amplitude of 4.0 becomes 2.0. An inType
        /// outside the three cases keeps the factor 1.0.
        /// </summary>
        private void UpdateSignalData(TrendsAPFDataDO data, ValueTypes inType, ValueTypes outType)
        {
            if (inType == outType)
            {
                return;
            }

            // Saved only on the first call per object, so the stored copy is never an already
            // scaled array.
            if (!m_OrigAmplitudes.ContainsKey(data))
            {
                m_OrigAmplitudes.Add(data, (Array)data.AvgAmplitudes.Clone());
            }

            float coef = 1.0f;

            // For each input type, one output type has its own factor and every other output type
            // takes the else branch.
            switch (inType)
            {
                case ValueTypes.eAcceleration:
                    if (outType == ValueTypes.eVelocity)
                    {
                        coef = (float)2.0;
                    }
                    else
                    {
                        coef = (float)(1.0/Math.Sqrt(2.0));
                    }
                    break;
                case ValueTypes.eVelocity:
                    if (outType == ValueTypes.eAcceleration)
                    {
                        coef = (float)0.5;
                    }
                    else
                    {
                        coef = (float)(1.0/(2.0*Math.Sqrt(2.0)));
                    }
                    break;
                case ValueTypes.eDisplacement:
                    if (outType == ValueTypes.eAcceleration)
                    {
                        coef = (float)Math.Sqrt(2.0);
                    }
                    else
                    {
                        coef = (float)(2.0*Math.Sqrt(2.0));
                    }
                    break;
            }

            for (int i = 0, count = data.AvgAmplitudes.Length; i < count; i++)
            {
                data.AvgAmplitudes[i] *= coef;
            }
        }

		/// <summary>
		/// Copies each saved array back into the same AvgAmplitudes object. Entries stay in the map
		/// until LoadDataFrom or FreeDataLoaded clears it.
		/// </summary>
		private void RestoreSignalData()
		{
			foreach(KeyValuePair<TrendsAPFDataDO, Array> pair in m_OrigAmplitudes)
			{
				Array.Copy(pair.Value, pair.Key.AvgAmplitudes, pair.Value.Length);
			}
		}

		/// <summary>
		/// Rebuilds the event list for the loaded point. It returns false when no event falls in
		/// the interval (after showing a message label) or when the controller throws a
		/// VDException. On success one item is selected.
		/// </summary>
		private bool TryLoadStartStopWaysDates()
		{
			try
			{
				lstvSignals.BeginUpdate();
				lstvSignals.Items.Clear();
				// Repaints the main form so the emptied list shows before the long query.
				MainForm.TheForm.Update();

				MainForm.UseWaitCursorForLongOperation();

				Guid	machineID	= m_PointLoaded.ParentMachine.Identifier;
				Guid	commonPointID	= m_PointLoaded.CommonPoint.Identifier;

				Dictionary<Guid, MachineEventDO>	machineEvents	=
					m_AnalysisModeController.GetEventDatesForAPFStartCoastDown(machineID, commonPointID);

				TimeIntervalForDataAnalysis	interval	= ModeWindow1DB.CurrentDBUserSettings.TimeInterval;

				foreach(KeyValuePair<Guid, MachineEventDO> eventStartStopWayPair in machineEvents)
				{
					// Both interval bounds are inclusive; events outside are skipped.
					if((eventStartStopWayPair.Value.EventTime < interval.Begin) ||
						(eventStartStopWayPair.Value.EventTime > interval.End))
					{
						continue;
					}

					// Descending inserts each event at the top, ascending appends it, so the list
					// holds the events in reverse or forward order of the dictionary enumeration.
					int	index				= !m_IsInspListSortOrderAscending ? 0 : lstvSignals.Items.Count;

					string	tachoChannelName	= string.Empty;
					string	valueFormat			= DATETIME_FORMAT;

					MachineEventDO2	machineEvent2	= eventStartStopWayPair.Value as MachineEventDO2;
					if(machineEvent2 != null)
					{
						tachoChannelName	= machineEvent2.TachoChannelName;
						valueFormat			= DATETIME_TACHOCHANNELNAME_FORMAT;
					}

					ListViewItem		item			= lstvSignals.Items.Insert(index, string.Format(valueFormat,
						CommonRoutines.DateTimeToString(eventStartStopWayPair.Value.EventTime), tachoChannelName));

					item.Tag = eventStartStopWayPair.Value;
					item.ImageIndex = 0;
				}

				// The list was cleared above, so the first item becomes the selection and focus,
				// and SelectedItems[0] below exists.
				if(lstvSignals.Items.Count > 0)
				{
					if(lstvSignals.SelectedItems.Count == 0)
					{
						lstvSignals.Items[0].Selected = true;
						lstvSignals.Items[0].Focused = true;
					}

					lstvSignals.Columns[0].Width = -2;
					lstvSignals.SelectedItems[0].EnsureVisible();
					ShowHideMessageLabel(this, @"");
				}
				else
				{
					// With no interval set the message says there is no data at all; otherwise it
					// names the interval's start and end dates.
					string	message	= (interval.IntervalType == TimeIntervalForDataAnalysisTypes.eNone) ?
					  ResourceLoaderStr.GetString(@"MsgNoDataAtAll") :
						String.Format(ResourceLoaderStr.GetString(@"MsgNoDataForInterval"), interval.Begin.ToShortDateString(),
						interval.End.ToShortDateString());

					ShowHideMessageLabel(this, message);
					return false;
				}

				SetSignalsSorting(m_IsInspListSortOrderAscending ? SortOrder.Ascending : SortOrder.Descending);
				ListViewHeaderImages.SetHeaderSortImage(lstvSignals, 0, m_IsInspListSortOrderAscending);
			}
			catch(VDException ex)
			{
				MainForm.TreatVDException(ex);
				return false;
			}
			finally
			{
				// EndUpdate runs on every exit path, including the early return and the exception
				// path, unless the list is already disposed.
				if(lstvSignals != null && !lstvSignals.IsDisposed)
					lstvSignals.EndUpdate();
			}

			lstvSignals.Update();
			return true;
		}

		/// <summary>
		/// Shows the same no-data text as TryLoadStartStopWaysDates, used after the last item is
		/// deleted.
		/// </summary>
		private void ShowNoDataMessage()
		{
			TimeIntervalForDataAnalysis	interval	= ModeWindow1DB.CurrentDBUserSettings.TimeInterval;

            string message = (interval.IntervalType == TimeIntervalForDataAnalysisTypes.eNone) ?
                ResourceLoaderStr.GetString(@"MsgNoDataAtAll") :
                String.Format(ResourceLoaderStr.GetString(@"MsgNoDataForInterval"), interval.Begin.ToShortDateString(),
                interval.End.ToShortDateString());
			
			ShowHideMessageLabel(this, message);
		}
		
        /// <summary>
        /// Shows the icon only when the event has data in the current tab's direction. Other
        /// direction types, or no current tab, leave the item's icon as it is.
        /// </summary>
        private void RefreshListImage(MachineEventDO eventData, ListViewItem item)
        {
            if(pointChannelTabs.CurrentTabData != null)
            {
                switch (pointChannelTabs.CurrentTabData.DirType)
                {
                    case DirectionTypes.eHorizontal:
                        item.ImageKey = eventData.ContainsDirectionHor ? IconResName : string.Empty;
                        break;
                    case DirectionTypes.eVertical:
                        item.ImageKey = eventData.ContainsDirectionVert ? IconResName : string.Empty;
                        break;
                    case DirectionTypes.eAxial:
                        item.ImageKey = eventData.ContainsDirectionAxial ? IconResName : string.Empty;
                        break;
                }
            }
        }

		/// <summary>
		/// Resets each item's tooltip to its text plus the comment, or empty when there is no
		/// comment, and refreshes its icon.
		/// </summary>
		private void RefreshComments()
		{
			for(int i = 0; i < lstvSignals.Items.Count; i++)
			{
				ListViewItem	item	= lstvSignals.Items[i];
				item.ToolTipText = @"";

				MachineEventDO	eventData	= (MachineEventDO)item.Tag;
				if(eventData != null)
				{
					if(!String.IsNullOrEmpty(eventData.Comment))
					{
						item.ToolTipText = item.Text + ":\n" + eventData.Comment;
					}

					RefreshListImage(eventData, item);
                }
			}

			lstvSignals.Refresh();
		}

		/// <summary>
		/// Does nothing when the order is unchanged. Reordering runs under the flag so the
		/// selection events it raises do not schedule a reload, and the viewer is given the same
		/// order.
		/// </summary>
		private void SetSignalsSorting(SortOrder sortOrder)
		{
			if(m_IsInspListSortOrderAscending == (sortOrder == SortOrder.Ascending))
				return;

			m_IsInspListSortOrderAscending	= (sortOrder == SortOrder.Ascending);

			
			try
			{
				m_IsItemPrograSelecting		= true;

				ListViewTools.QuickChangeSort(lstvSignals, m_IsInspListSortOrderAscending);
				if(m_APFVO != null)
				{
					m_APFVO.SetSorting(m_IsInspListSortOrderAscending);
					m_APFVO.ActiveX.Update();
				}
			}
			finally
			{
				m_IsItemPrograSelecting		= false;
			}
		}

		private void lstvSignals_ColumnClick(Object sender, ColumnClickEventArgs e)
		{
			if(m_IsInspListSortOrderAscending)
			{
				SetSignalsSorting(SortOrder.Descending);
			}
			else
			{
				SetSignalsSorting(SortOrder.Ascending);
			}
		}

		/// <summary>
		/// Only marks the need; the reload itself waits for the idle handler.
		/// </summary>
		private void lstvSignals_ItemSelectionChanged(Object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if(m_IsItemPrograSelecting)
				return;

			if(lstvSignals.SelectedItems.Count != 0)
			{
				m_NeedUpdate				= true;
			}
		}

		/// <summary>
		/// Owner drawing: items use the shared red custom draw plus a marker for items that carry a
		/// tooltip.
		/// </summary>
		private void lstvSignals_DrawItem(object sender, DrawListViewItemEventArgs e)
		{
			ListViewTools.CustomDrawItem(sender, e, Color.Red);
			ListViewTools.DrawItemToolTipMarker(e);
		}

		private void lstvSignals_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
		{
			e.DrawDefault	= true;
		}

		/// <summary>
		/// Refits the single column to the new list width.
		/// </summary>
		private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			lstvSignals.Columns[0].Width = -2;
		}

		/// <summary>
		/// Saves the viewer settings before the tab changes, so the next load reads the latest
		/// ones.
		/// </summary>
		private void pointChannelTabs_TabPageHiding(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			SaveViewerUserProp();
		}
		
		/// <summary>
		/// Reloads tooltips, icons and signals for the new tab. A COM failure from the viewer is
		/// shown as a label on the viewer panel instead of propagating.
		/// </summary>
		private void pointChannelTabs_TabPageShown(object sender, PointChannelTabs.ChannelTabEventArgs e)
		{
			if(e.TabData == null)
				return;
			
			try
			{
				RefreshComments();
				UpdateSignalsInViewer();
			}
			catch(System.Runtime.InteropServices.COMException ex)
			{
				ShowHideMessageLabel(pointChannelTabs.panViewer, ex.Message);
			}
			catch(VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
			
		}

		/// <summary>
		/// Set by a right click just before the menu opens. When false, as for a keyboard opening,
		/// the menu is placed under the first selected item, 16 pixels in and 2 above its bottom.
		/// </summary>
		bool isCmnuInvokedByMouse = false;
		private void cmnuSignals_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(lstvSignals.SelectedItems.Count != 0 && !isCmnuInvokedByMouse)
			{
				System.Drawing.Rectangle	firstRect	= lstvSignals.SelectedItems[0].Bounds;
				cmnuSignals.Show(lstvSignals, new System.Drawing.Point(firstRect.Left + 16, firstRect.Bottom - 2));
			}
			isCmnuInvokedByMouse = false;
		}

		private void lstvSignals_MouseClick(object sender, MouseEventArgs e)
		{
			isCmnuInvokedByMouse = e.Button == MouseButtons.Right;
		}
		
		/// <summary>
		/// Focuses the selected item whose event owns the chart made active in the viewer. The data
		/// ID must be one recorded by the last load.
		/// </summary>
		private void ChangedActiveChartEventHandler(object sender, TrackViewEventArgs<uint> e)
		{
			uint	dataID	= e.Value;
			Guid	eventID	= m_DataIDs[(int)dataID];

			for (int k = 0; k < lstvSignals.SelectedItems.Count; k++)
			{
				MachineEventDO eventDO = (MachineEventDO) lstvSignals.SelectedItems[k].Tag;

				if (eventDO.EventId == eventID)
				{
					m_IsItemPrograSelecting = true;
					lstvSignals.SelectedItems[k].Focused = true;
					m_IsItemPrograSelecting = false;
				}
			}
		}

		/// <summary>
		/// A band change only reloads from the cache; no data is fetched again.
		/// </summary>
		private void ChangedCurrentParameterEventHandler(object sender, TrackViewEventArgs<int> e)
		{
			if(e.Value == m_CurrentRelBandID)
				return;

			m_CurrentRelBandID	= e.Value;
			LoadSignalsInViewer();
		}

		/// <summary>
		/// Rebuilds the list for the new interval, then the tabs, whose shown event then reloads
		/// the viewer.
		/// </summary>
		private void TimeIntervalChangedEventHandler(object sender, EventArgs e)
		{
			MainForm.UseWaitCursorForLongOperation();
			if(TryLoadStartStopWaysDates())
			{
				RefreshComments();
				pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
			}
		}

		/// <summary>
		/// Runs the queued reload once the message queue is idle, saving the viewer settings first
		/// so the reload restores them. If the list has no selection, the focused item is selected
		/// again so one event always stays selected.
		/// </summary>
		private void ApplicationIdleEventHandler(object sender, EventArgs e)
		{
			if(m_NeedUpdate && lstvSignals.SelectedItems.Count != 0)
			{
				m_NeedUpdate = false;
				try
				{
					SaveViewerUserProp();
					UpdateSignalsInViewer();
				}
				catch(VDException ex)
				{
					MainForm.TreatVDException(ex);
				}
			}
			else if(lstvSignals.SelectedItems.Count == 0)
			{
				m_IsItemPrograSelecting	= true;
				if(lstvSignals.FocusedItem != null)
					lstvSignals.FocusedItem.Selected = true;
				m_IsItemPrograSelecting	= false;
			}
		}

		/// <summary>
		/// Edits the first selected event's comment. The comment is stored through the controller
		/// first and copied into the event object only if that succeeds.
		/// </summary>
		private void CmdEditMeasComment_Execute(Command cmd)
		{
			MachineEventDO	eventData	= (MachineEventDO)lstvSignals.SelectedItems[0].Tag;

			CommentDlg	dlg = new CommentDlg();
			dlg.Text = ResourceLoaderStr.GetString(@"DPPointSignals_CommentsTitle") + " '" + lstvSignals.SelectedItems[0].Text + "'";
			dlg.txtComment.Text = eventData.Comment;

			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					m_AnalysisModeController.SetInspectionComment(eventData.EventId, dlg.txtComment.Text);
					eventData.Comment = dlg.txtComment.Text;
				}
				catch(VDException ex)
				{
					MainForm.TreatVDException(ex);
					return;
				}
			}

			RefreshComments();
		}

		/// <summary>
		/// Enabled only for exactly one selected item and only when the user rights contain "W".
		/// </summary>
		private void CmdEditMeasComment_Update(Command cmd)
		{
			bool	userRight	= false;

			if(MainForm.TheForm.UserRights != null)
				userRight		= MainForm.TheForm.UserRights.Contains(@"W");

			cmd.Enabled = (lstvSignals.SelectedItems.Count == 1) && userRight;
		}

		/// <summary>
		/// Deletes the first selected event's data after a Yes/No confirmation that defaults to No.
		/// It then removes the item, shows the no-data label if the list is empty, notifies
		/// listeners of the data change and queues a viewer reload.
		/// </summary>
		private void CmdDeleteMeasData_Execute(Command cmd)
		{
			try
			{
				MainForm.UseWaitCursorForLongOperation();

				ListViewItem	itemToDelete	= lstvSignals.SelectedItems[0];
				MachineEventDO	eventData	    = (MachineEventDO)lstvSignals.SelectedItems[0].Tag;

				if(MessageBox.Show(this, ResourceLoaderStr.GetString(@"DPAPFDeviceData_DeleteAllChannelsDataMessage"),
					ResourceLoaderStr.GetString(@"DPPointSignals_DeleteDataTitle"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button2) != DialogResult.Yes)
					return;

				m_AnalysisModeController.DeleteMachineEventData(eventData.EventId);

				lstvSignals.Items.Remove(itemToDelete);
				if(lstvSignals.Items.Count == 0)
					ShowNoDataMessage();

				RefreshComments();
                OnExternalDataChanged(EventArgs.Empty);

                m_NeedUpdate                    = true;
			}
			catch(VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
		}

		private void CmdDeleteMeasData_Update(Command cmd)
		{
			bool	userRight	= false;

			if(MainForm.TheForm.UserRights != null)
				userRight		= MainForm.TheForm.UserRights.Contains(@"W");

			cmd.Enabled = (lstvSignals.SelectedItems.Count == 1) && userRight;
		}

		/// <summary>
		/// Adds the page icon plus two combined icons, each laid over the base icon at its size,
		/// then localises the column and menu texts.
		/// </summary>
		protected override void LocalizeAndLoadImages()
		{
			IconTools.AddIconFromResources(imgIcons, IconResName);

			Icon	icLongSignal		= ResourceLoaderGra.GetIcon(@"LongSignal");
			Icon	icExclamationAlarm	= ResourceLoaderGra.GetIcon(@"ExclamationAlarm");
			Icon	icExclamationWarning	= ResourceLoaderGra.GetIcon(@"ExclamationWarning");

			Icon	icLongSignalWithAlarm	= IconTools.CombineIcons(
				new Icon[] { icLongSignal, icExclamationAlarm }, icLongSignal.Size);

			imgIcons.Images.Add(@"LongSignal_ExclamationAlarm", icLongSignalWithAlarm);

			Icon	icLongSignalWithWarning	= IconTools.CombineIcons(
				new Icon[] { icLongSignal, icExclamationWarning }, icLongSignal.Size);

			imgIcons.Images.Add(@"LongSignal_ExclamationWarning", icLongSignalWithWarning);

			lstvSignals.Columns[0].Text = ResourceLoaderStr.GetString(@"DPPointSignals_DateTime");

			mnuEditMeasComment.Text	= ResourceLoaderStr.GetString(@"DPPointSignals_EditCommentsMenu");
			mnuDeleteMeasData.Text	= ResourceLoaderStr.GetString(@"DPPointSignals_DeleteDataMenu");
		}

		/// <summary>
		/// Resets all caches and the band choice, sets up the point and controller, fills the list
		/// and, if it has events, sets up the tabs. Viewer handlers are removed before being added
		/// so repeated loads do not attach them twice.
		/// </summary>
		public override void LoadDataFrom(object dataObject)
		{
			m_APFData.Clear();
			m_OrigAmplitudes.Clear();
			m_RelBands.Clear();
			m_CurrentRelBandID						= -1;
			
			m_PointLoaded							= new SignalOrbitPoint(dataObject as PointNode);
			m_IsInspListSortOrderAscending			= Properties.Settings.Default.InspectionList_IsSortOrderAscending;
			m_AnalysisModeController				= new AnalysisModeController(MainForm.CurConnectController);

			if(TryLoadStartStopWaysDates())
			{
				RefreshComments();
				pointChannelTabs.SetSignalType(SignalTypes.NotSignal);
				pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
			}
			
			Application.Idle						+= ApplicationIdleEventHandler;
			if(m_APFVO != null)
			{
				m_APFVO.ChangedActiveChartEvent		-= ChangedActiveChartEventHandler;
				m_APFVO.ChangedActiveChartEvent		+= ChangedActiveChartEventHandler;
				m_APFVO.ChangedCurrentParameterEvent-= ChangedCurrentParameterEventHandler;
				m_APFVO.ChangedCurrentParameterEvent+= ChangedCurrentParameterEventHandler;
			}

			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged += TimeIntervalChangedEventHandler;
		}

		/// <summary>
		/// Does nothing if no point is loaded. Otherwise it saves viewer settings and sort order,
		/// removes every subscription made by LoadDataFrom, empties the caches and drops the item
		/// tags.
		/// </summary>
		public override void FreeDataLoaded()
		{
			if(m_PointLoaded == null)
				return;

			m_DataIDs.Clear();
			if(m_APFVO != null)
			{
				SaveViewerUserProp();
				m_APFVO.ChangedActiveChartEvent			-= ChangedActiveChartEventHandler;
				m_APFVO.ChangedCurrentParameterEvent	-= ChangedCurrentParameterEventHandler;
			}

			m_RelBands.Clear();
			m_APFData.Clear();
			m_OrigAmplitudes.Clear();

			ModeWindow1DB.CurrentDBUserSettings.TimeIntervalChanged	-= TimeIntervalChangedEventHandler;
			Application.Idle							-= ApplicationIdleEventHandler;

			foreach(ListViewItem item in lstvSignals.Items)
			{
				item.Tag = null;
			}

			Properties.Settings.Default.InspectionList_IsSortOrderAscending		= m_IsInspListSortOrderAscending;
			m_PointLoaded = null;
		}

		/// <summary>
		/// Rebuilds the tabs after a rename, saving the viewer settings first; skipped while no
		/// viewer exists.
		/// </summary>
		public override void ObjectRenamed(string newName)
		{   
			if(m_APFVO == null)
				return;
			
			SaveViewerUserProp();
			pointChannelTabs.RenewTabPages(m_PointLoaded.CommonPoint);
		}

		/// <summary>
		/// The ActiveX viewer is destroyed before the base page is torn down.
		/// </summary>
		public override void BeforeDestroy()
		{
			FinalizeViewer();
			base.BeforeDestroy();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// The list docks left, the splitter follows it and the tabs fill the rest. The tabs are
		/// added first because the first added docked control is laid out last and so takes the
		/// remaining space.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmnuSignals = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuEditMeasComment = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteMeasData = new System.Windows.Forms.ToolStripMenuItem();
			this.imgIcons = new System.Windows.Forms.ImageList(this.components);
			this.pointChannelTabs = new PointChannelTabs();
			this.lstvSignals = new System.Windows.Forms.ListView();
			this.colDate = new System.Windows.Forms.ColumnHeader();
			this.splitter = new System.Windows.Forms.Splitter();
			System.Windows.Forms.ToolStripSeparator toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.cmnuSignals.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripMenuItem1
			// 
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new System.Drawing.Size(237, 6);
			// 
			// cmnuSignals
			// 
			this.cmnuSignals.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuEditMeasComment,
				toolStripMenuItem1,
				this.mnuDeleteMeasData});
			this.cmnuSignals.Name = "cmnuEditing";
			this.cmnuSignals.ShowImageMargin = false;
			this.cmnuSignals.ShowItemToolTips = false;
			this.cmnuSignals.Size = new System.Drawing.Size(241, 54);
			// 
			// mnuEditMeasComment
			// 
			this.mnuEditMeasComment.Name = "mnuEditMeasComment";
			this.mnuEditMeasComment.Size = new System.Drawing.Size(240, 22);
			this.mnuEditMeasComment.Text = "Задать комментарий к измерению";
			// 
			// mnuDeleteMeasData
			// 
			this.mnuDeleteMeasData.Name = "mnuDeleteMeasData";
			this.mnuDeleteMeasData.Size = new System.Drawing.Size(240, 22);
			this.mnuDeleteMeasData.Text = "Удалить данные измерения";
			// 
			// imgIcons
			// 
			this.imgIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imgIcons.ImageSize = new System.Drawing.Size(16, 16);
			this.imgIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pointChannelTabs
			// 
			this.pointChannelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pointChannelTabs.Location = new System.Drawing.Point(153, 0);
			this.pointChannelTabs.Name = "pointChannelTabs";
			this.pointChannelTabs.Size = new System.Drawing.Size(379, 517);
			this.pointChannelTabs.TabIndex = 10;
			this.pointChannelTabs.TabPageShown += new System.EventHandler<PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageShown);
			this.pointChannelTabs.TabPageHiding += new System.EventHandler<PointChannelTabs.ChannelTabEventArgs>(this.pointChannelTabs_TabPageHiding);
			// 
			// lstvSignals
			// 
			this.lstvSignals.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colDate});
			this.lstvSignals.ContextMenuStrip = this.cmnuSignals;
			this.lstvSignals.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstvSignals.FullRowSelect = true;
			this.lstvSignals.HideSelection = false;
			this.lstvSignals.LabelWrap = false;
			this.lstvSignals.Location = new System.Drawing.Point(0, 0);
			this.lstvSignals.Name = "lstvSignals";
			this.lstvSignals.OwnerDraw = true;
			this.lstvSignals.ShowItemToolTips = true;
			this.lstvSignals.Size = new System.Drawing.Size(150, 517);
			this.lstvSignals.SmallImageList = this.imgIcons;
			this.lstvSignals.TabIndex = 9;
			this.lstvSignals.UseCompatibleStateImageBehavior = false;
			this.lstvSignals.View = System.Windows.Forms.View.Details;
			this.lstvSignals.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstvSignals_DrawColumnHeader);
			this.lstvSignals.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstvSignals_DrawItem);
			this.lstvSignals.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstvSignals_ColumnClick);
			this.lstvSignals.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lstvSignals_ItemSelectionChanged);
			// 
			// colDate
			// 
			this.colDate.Text = "Дата/Время";
			this.colDate.Width = 91;
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(150, 0);
			this.splitter.MinExtra = 200;
			this.splitter.MinSize = 70;
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(3, 517);
			this.splitter.TabIndex = 11;
			this.splitter.TabStop = false;
			this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
			// 
			// DPAPFDeviceData
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pointChannelTabs);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.lstvSignals);
			this.Name = "DPAPFDeviceData";
			this.Size = new System.Drawing.Size(532, 517);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.cmnuSignals.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region	Private Class

		/// <summary>
		/// Immutable description of one rel band: its target value type for scaling, the unit type
		/// that later events must match and its display name.
		/// </summary>
		private class	RelBandProperties
		{
			public readonly ValueTypes			ValueType;
			public readonly UnitTypes			UnitType;
			public readonly string				Name;

			public RelBandProperties(ValueTypes valueType, UnitTypes unitType, string name)
			{
				ValueType	= valueType;
				UnitType	= unitType;
				Name		= name;
			}
		}

		#endregion
	}
}
