/*
 * Hosts a trends view control inside a panel and lets the user compare trends against each other,
 * one window per form number. Trends arrive by drag and drop, clipboard paste or the ICompareTrend
 * methods. Each one passes duplicate, unit and count checks, is loaded into the view through
 * TndVODataLoader, and is recorded in the current editable set unless m_fDisableAddToSet is
 * raised. Sets are saved to and loaded from a named collection along with the view's user
 * settings. InitForm must run before the trend operations, because it creates the worker, the view
 * object and the loader. The floating-point control word is swapped whenever visibility changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

using ASTD_TrendsView;
using Zenledor.VDECommon;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Окно сравнения трендов
	/// </summary>
	public sealed class TrendCompareWindow : BaseCompareWindow, ITrendCompare
	{
		#region Private fields

		/// <summary>
		/// Owns the ActiveX trends view: created in InitForm, destroyed in DeInitForm; m_TndVO is
		/// the view object it exposes, and null before init and after teardown.
		/// </summary>
		private TndVOWorker m_Worker = null;
		private TrendsViewX m_TndVO = null;

		/// <summary>
		/// Both stay null until the five-argument InitForm succeeds; IsCollectionDefined and
		/// SetNamesCollection test the collection for that.
		/// </summary>
		private ICollectionOfTrendSetsFilteredByDataSource m_TrendsCollection = null;
		private ICompareTrendDataSource m_DataSource = null;

		/// <summary>
		/// Built by GenerateFilteredDescriptorSetFromCurrentSet and read by SavingSetData, so the
		/// generator must run first.
		/// </summary>
		private DescriptorSet<TrendDescriptor> m_FilteredSet = null;

		/// <summary>
		/// Floating-point control words: the default is captured in the constructor, the other on
		/// the first hide, and m_ControlFPIsStored keeps that capture from repeating.
		/// </summary>
		private int m_StopwaysControlFP = 0;
		private int m_DefaultControlFP = 0;
		private bool m_ControlFPIsStored = false;

		private TndVODataLoader m_DataLoader = null;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Panel axPanel;
		/// <summary>
		/// Raised while LoadCurrentSet replays a stored set through AddDataToCompare, so trends
		/// already in the freshly built current set are not added a second time.
		/// </summary>
		private bool m_fDisableAddToSet = false;

		#endregion
		#region Add DataToCompare

		/// <summary>
		/// Titles and texts for the add-trend message boxes, all filled by LoadLocalizationData.
		/// </summary>
		private string m_dlgAddDataToCompareAlreadyExistTitle = null;
		private string m_msgAddDataToCompareAlreadyExistText = null;
		private string m_dlgAddDataToCompareMaxTitle = null;
		private string m_msgAddDataToCompareMaxText = null;
		private string m_dlgAddDataToCompareMaxUnitTitle = null;
		private string m_msgAddDataToCompareMaxUnitText = null;
		private string m_dlgAddDataToCompareManyAlreadyExistTitle = null;
		private string m_msgAddDataToCompareManyAlreadyExistText = null;
		private string m_dlgAddDataToCompareManyMaxTitle = null;
		private string m_msgAddDataToCompareManyMaxText = null;
		private string m_dlgAddDataToCompareManyUnitsFullTitle = null;
		private string m_msgAddDataToCompareManyUnitsFullText = null;
		private string m_dlgAddDataToCompareManyUnitsPartialTitle = null;
		private string m_msgAddDataToCompareManyUnitsPartialText = null;

		/// <summary>
		/// Both formats are looked up by the full type name, which is the same name the copy and
		/// paste paths use. A single trend is checked first, so a data object carrying both formats
		/// adds only the single trend.
		/// </summary>
		private void OperationDragDrop(DragEventArgs e)
		{
			DataFormats.Format fTrendTransferDO = DataFormats.GetFormat(typeof(TrendTransferDO).ToString());
			DataFormats.Format fTrendTransferDOArray = DataFormats.GetFormat(typeof(TrendTransferDO[]).ToString());
			
			if (e.Data.GetDataPresent(fTrendTransferDO.Name)) 
			{
				TrendTransferDO tdo = (TrendTransferDO)e.Data.GetData(fTrendTransferDO.Name);
				AddDataToCompare(tdo);
				return;
			}
			if (e.Data.GetDataPresent(fTrendTransferDOArray.Name)) 
			{
				TrendTransferDO[] tdoList = (TrendTransferDO[])e.Data.GetData(fTrendTransferDOArray.Name);
				AddDataToCompare(tdoList);
			}
		}
		/// <summary>
		/// Accepts a drag only after the view exists and the data carries a single trend or an
		/// array of trends.
		/// </summary>
		private bool CheckDraggingObject(DragEventArgs e)
		{
			if (m_TndVO != null) 
			{
				DataFormats.Format fTrendTransferDO = DataFormats.GetFormat(typeof(TrendTransferDO).ToString());
				DataFormats.Format fTrendTransferDOArray = DataFormats.GetFormat(typeof(TrendTransferDO[]).ToString());
				return 
					e.Data.GetDataPresent(fTrendTransferDO.Name) || e.Data.GetDataPresent(fTrendTransferDOArray.Name);
			}
			return false;
		}
		/// <summary>
		/// Exceptions are not left to escape the drop event: window exceptions are passed on to
		/// ThrowException as they are, and any other exception is wrapped with the DragAndDrop
		/// operation type.
		/// </summary>
		private void axPanel_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try 
			{
				OperationDragDrop(e);
			}
			catch(VDECCompareWindowException CE)
			{
				ThrowException(CE);
			}
			catch(Exception ex)
			{
				ThrowException(new VDECCompareWindowException(ex, OperationType.DragAndDrop));
			}
		}
		/// <summary>
		/// Move is preferred over Copy when the source allows both; an unsupported payload, or a
		/// view that does not exist yet, gets None.
		/// </summary>
		private void axPanel_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (CheckDraggingObject(e)) 
			{
				if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move ) 
				{
					e.Effect = DragDropEffects.Move;
				}
				else if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy ) 
				{
					e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		#endregion
		#region Operation

		/// <summary>
		/// Puts the current trend on the clipboard only when the loader reports one; otherwise the
		/// clipboard is left untouched.
		/// </summary>
		protected override void OperationCopy()
		{
			TrendTransferDO tdo = null;
			if (m_DataLoader.GetCurrentTrendData(out tdo, m_TndVO)) 
			{
				Clipboard.SetDataObject(tdo);
			}
		}
		/// <summary>
		/// Mirrors OperationDragDrop, but reads from the clipboard: a single trend wins over an
		/// array when both formats are present.
		/// </summary>
		protected override void OperationPaste()
		{
			DataFormats.Format fTrendTransferDO = DataFormats.GetFormat(typeof(TrendTransferDO).ToString());
			DataFormats.Format fTrendTransferDOArray = DataFormats.GetFormat(typeof(TrendTransferDO[]).ToString());
			IDataObject dataObject = Clipboard.GetDataObject();
			
			if (dataObject.GetDataPresent(fTrendTransferDO.Name)) 
			{
				TrendTransferDO tdo = (TrendTransferDO)dataObject.GetData(fTrendTransferDO.Name);
				AddDataToCompare(tdo);
				return;
			}
			if (dataObject.GetDataPresent(fTrendTransferDOArray.Name)) 
			{
				TrendTransferDO[] tdoList = (TrendTransferDO[])dataObject.GetData(fTrendTransferDOArray.Name);
				AddDataToCompare(tdoList);
			}
		}

		/// <summary>
		/// Nothing is removed unless there is a current trend and the user answers Yes; the dialog
		/// defaults to No (Button2).
		/// </summary>
		protected override void OperationRemove()
		{
			TrendDescriptor td = null;
			if (	m_DataLoader.GetCurrentTrendDescriptor(out td) && 
				ShowMessageBox(m_msgRemoveAreYouSureText, m_dlgRemoveAreYouSureTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
			{
				RemoveDataFromCompare(td);
			}
		}

		/// <summary>
		/// Sets the wait cursor before the removal; the cursor is not restored here.
		/// </summary>
		protected override void OperationClear()
		{
			if (ShowMessageBox(m_msgRemoveAllAreYouSureText, m_dlgRemoveAllAreYouSureTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)				
			{
				Cursor = Cursors.WaitCursor;
				RemoveAllTrendsFromComparing();
			}
		}

		/// <summary>
		/// Each menu state tests m_TndVO first, so the items stay disabled before InitForm and the
		/// loader is never queried before it exists.
		/// </summary>
		protected override bool mnuEditCopy_State 
		{ get { TrendDescriptor td = null; return (m_TndVO != null) && m_DataLoader.GetCurrentTrendDescriptor(out td); } }
		/// <summary>
		/// Reads the clipboard on every query, so the Paste item follows whatever another window
		/// has copied.
		/// </summary>
		protected override bool mnuEditPaste_State 
		{ 
			get 
			{ 
				DataFormats.Format fDOTrend = DataFormats.GetFormat(typeof(TrendTransferDO).ToString());
				DataFormats.Format fDOTrendArray = DataFormats.GetFormat(typeof(TrendTransferDO[]).ToString());
				IDataObject dataObject = Clipboard.GetDataObject();
				return (m_TndVO != null) && ( dataObject.GetDataPresent(fDOTrend.Name) || dataObject.GetDataPresent(fDOTrendArray.Name));
			}
		}
		protected override bool mnuEditRemove_State 
		{ get { TrendDescriptor td = null; return (m_TndVO != null) && m_DataLoader.GetCurrentTrendDescriptor(out td); } }
		/// <summary>
		/// Clear is enabled only while at least one trend is loaded.
		/// </summary>
		protected override bool mnuEditClear_State { get { return (m_TndVO != null) && m_DataLoader.TrendsCount > 0; } }
		#endregion

		/// <summary>
		/// Конструктор класса без параметров
		/// </summary>
		public TrendCompareWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Strings are loaded here, before InitForm, so set names and message boxes have text.
			// The statement that follows reads the floating-point control word in effect at
			// construction; OnVisibleChanged puts that word back while the window is hidden.
			LoadLocalizationData();

			// Get default control state
			m_DefaultControlFP = UnsafeNativeMethods._controlfp(0, 0);
		}

		/// <summary>
		/// Validates the collection and data source, runs the three-argument InitForm, then stores
		/// both; if that init throws, they stay null.
		/// </summary>
		public void InitForm(
			Form mainForm, 
			uint formNumber, 
			uint maxCount, 
			ICollectionOfTrendSetsFilteredByDataSource sigColl,
			ICompareTrendDataSource dataSource)
		{
			if (sigColl == null)
			{
				throw new ArgumentNullException("sigColl");
			}
			if (dataSource == null)
			{
				throw new ArgumentNullException("dataSource");
			}
			// sets up our form for use by the rest of the app
			InitForm(mainForm, formNumber, maxCount);
			m_DataSource = dataSource;
			m_TrendsCollection = sigColl;
		}
		/// <summary>
		/// Creates the trends view inside axPanel and the loader that feeds it. Any failure is
		/// wrapped as an Initialization error.
		/// </summary>
		public void InitForm(Form mainForm, uint formNumber, uint maxCount)
		{
			try
			{
				base.InitForm(mainForm, formNumber, maxCount);

				// Order matters: the control is created inside axPanel, initialised, sized to the
				// form's font and given the error handler before its own drag-drop is turned off,
				// which leaves drops to axPanel (AllowDrop is set in InitializeComponent).
				m_Worker = new TndVOWorker();
				m_Worker.CreateActiveX(axPanel);
				m_Worker.InitControl(null, null);
				m_Worker.SetControlSettings(Font.Size);
				m_Worker.SetOnError(new ITrendsViewXEvents_OnErrorEventHandler(TrendsView_OnError));
				m_Worker.DisableAxDragAndDrop();

				m_DataLoader = new TndVODataLoader();

				// m_TndVO is taken from the worker only after setup, and the checks all over the
				// class rely on it being non-null.
				m_TndVO = m_Worker.ViewObject;

				CreateNewSet();
			}
			catch (Exception excp)
			{
				throw new VDECCompareWindowException(excp, OperationType.Initialization);
			}
		}
		/// <summary>
		/// Clears the view reference before destroying the control, so the m_TndVO checks fail from
		/// then on.
		/// </summary>
		protected override void DeInitForm()
		{
			m_TndVO = null;
			if (m_Worker != null)
			{
				m_Worker.DestroyActiveX();
			}
			m_Worker = null;
		}

		/// <summary>
		/// Warnings go to ThrowExceptionWarning and errors to ThrowException, both carrying the
		/// operation, HRESULT and message; any other type is ignored.
		/// </summary>
		private void TrendsView_OnError(ASTD_TrendsView.TRENDVIEW_ERROR_TYPES type ,string bstOperation ,int hrCode ,string bstMessage)
		{
			switch (type)
			{
				case ASTD_TrendsView.TRENDVIEW_ERROR_TYPES.en_TRENDVIEW_Warning_Message:
					ThrowExceptionWarning(new VDECCompareWindowException(bstOperation, hrCode, bstMessage));
					break;
				case ASTD_TrendsView.TRENDVIEW_ERROR_TYPES.en_TRENDVIEW_Error_Message:
					ThrowException(new VDECCompareWindowException(bstOperation, hrCode, bstMessage));
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Turns the saved byte array into a storage object through StorageWrapper and hands it to
		/// the control's loadUserProp. It is the inverse of GetUserProp.
		/// </summary>
		private void SetUserProp(byte[] UserPropData)
		{
			StorageWrapper sVO = new StorageWrapper();
			sVO.AsByteArray = UserPropData;
			loadUserProp(sVO.Storage);
		}
		private byte[] GetUserProp()
		{
			StorageWrapper sVO = new StorageWrapper(); 
			saveUserProp(sVO.Storage);
			return sVO.AsByteArray;
		}
		/// <summary>
		/// When the window is hidden, the control word in use while it was shown is captured once
		/// and the construction-time default is applied. When it is shown again, that captured word
		/// is reapplied with the same mask.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (this.Visible)
			{
				if (m_ControlFPIsStored)
				{
					UnsafeNativeMethods._controlfp(m_StopwaysControlFP, 0xFFFFF);	
				}
			}
			else
			{
				if (!m_ControlFPIsStored)
				{
					m_ControlFPIsStored = true;
					m_StopwaysControlFP = UnsafeNativeMethods._controlfp(0, 0);
				}
				UnsafeNativeMethods._controlfp(m_DefaultControlFP, 0xFFFFF);	
			}
			base.OnVisibleChanged(e);
		}

		/// <summary>
		/// Uses the Trend-prefixed resource keys, so this window shares the base class's dialogs
		/// but shows trend-specific wording.
		/// </summary>
		private void LoadLocalizationData()
		{
			// Main window
			this.Text = ResourceLoaderStr.GetString("frmTrendCompareWindowTitleText");
			Icon = ResourceLoaderGra.GetIcon("TrendsCompareViewer");

			// Dialog open set
			OpenNameSelectionForm.LoadLocalizationData(enCompareWindowsType.CwtTrendCompareWindow);

			// Dialog save set
			SaveNameSelectionForm.LoadLocalizationData(enCompareWindowsType.CwtTrendCompareWindow);
			SaveSignalsWarningForm.LoadLocalizationData(enCompareWindowsType.CwtTrendCompareWindow);

			// Dialog remove sets
			RemoveNamesSelectionForm.LoadLocalizationData(enCompareWindowsType.CwtTrendCompareWindow);
			RemoveSetsWarningForm.LoadLocalizationData(enCompareWindowsType.CwtTrendCompareWindow);		

			// Dataloader
			TndVODataLoader.LoadLocalizationData();

			// AddDataToCompare
			m_msgAddDataToCompareMaxText = ResourceLoaderStr.GetString("msgTrendAddDataToCompareMaxText");
			m_dlgAddDataToCompareMaxTitle = ResourceLoaderStr.GetString("dlgTrendAddDataToCompareMaxTitle");
			m_msgAddDataToCompareMaxUnitText = ResourceLoaderStr.GetString("msgTrendAddDataToCompareMaxUnitText");
			m_dlgAddDataToCompareMaxUnitTitle = ResourceLoaderStr.GetString("dlgTrendAddDataToCompareMaxUnitTitle");
			m_msgAddDataToCompareManyMaxText = ResourceLoaderStr.GetString("msgTrendAddDataToCompareManyMaxText");
			m_dlgAddDataToCompareManyMaxTitle = ResourceLoaderStr.GetString("dlgTrendAddDataToCompareManyMaxTitle");
			m_msgAddDataToCompareManyUnitsFullText = ResourceLoaderStr.GetString("msgTrendAddDataToCompareManyUnitsFullText");
			m_dlgAddDataToCompareManyUnitsFullTitle = ResourceLoaderStr.GetString("dlgTrendAddDataToCompareManyUnitsFullTitle");
			m_msgAddDataToCompareManyUnitsPartialText = ResourceLoaderStr.GetString("msgTrendAddDataToCompareManyUnitsPartialText");
			m_dlgAddDataToCompareManyUnitsPartialTitle = ResourceLoaderStr.GetString("dlgTrendAddDataToCompareManyUnitsPartialTitle");
			m_msgAddDataToCompareAlreadyExistText = ResourceLoaderStr.GetString("msgTrendAddDataToCompareAlreadyExistText");
			m_dlgAddDataToCompareAlreadyExistTitle = ResourceLoaderStr.GetString("dlgTrendAddDataToCompareAlreadyExistTitle");
			m_msgAddDataToCompareManyAlreadyExistText = ResourceLoaderStr.GetString("msgTrendAddDataToCompareManyAlreadyExistText");
			m_dlgAddDataToCompareManyAlreadyExistTitle = ResourceLoaderStr.GetString("dlgTrendAddDataToCompareManyAlreadyExistTitle");
			m_msgRemoveAreYouSureText = ResourceLoaderStr.GetString("msgTrendRemoveAreYouSureText");
			m_dlgRemoveAreYouSureTitle = ResourceLoaderStr.GetString("dlgTrendRemoveAreYouSureTitle");
			m_msgRemoveAllAreYouSureText = ResourceLoaderStr.GetString("msgTrendRemoveAllAreYouSureText");
			m_dlgRemoveAllAreYouSureTitle = ResourceLoaderStr.GetString("dlgTrendRemoveAllAreYouSureTitle");

			// other
			m_txtNewSetNameText = ResourceLoaderStr.GetString("txtTrendNewSetNameText");
			
			m_txtNItemsText1= ResourceLoaderStr.GetString("txtTrendNItemsText1");
			m_txtNItemsText1m= ResourceLoaderStr.GetString("txtTrendNItemsText1m");
			m_txtNItemsText2_4= ResourceLoaderStr.GetString("txtTrendNItemsText2to4");
			m_txtNItemsText5_20= ResourceLoaderStr.GetString("txtTrendNItemsText5to20");
	
			m_dlgErrorLoadingDataSetTitle = ResourceLoaderStr.GetString("dlgTrendErrorLoadingDataSetTitle");
			m_msgErrorLoadingDataSetText = ResourceLoaderStr.GetString("msgTrendErrorLoadingDataSetText");
			m_dlgErrorSavingAllSignalsAreRealtimeTitle = ResourceLoaderStr.GetString("dlgTrendErrorSavingAllSignalsAreRealtimeTitle");
			m_msgErrorSavingAllSignalsAreRealtimeText = ResourceLoaderStr.GetString("msgTrendErrorSavingAllSignalsAreRealtimeText");
			m_dlgQuestionCloseWhenUnsavedDataTitle = ResourceLoaderStr.GetString("dlgTrendQuestionCloseWhenUnsavedDataTitle");
			m_msgQuestionCloseWhenUnsavedDataText = ResourceLoaderStr.GetString("msgTrendQuestionCloseWhenUnsavedDataText");	
		}
	
		#region ICompareTrend members

		/// <summary>
		/// Checks run in a fixed order: already loaded, then unit limit, then trend count. Each
		/// failure shows a message box and returns without throwing, while real exceptions are
		/// wrapped as AddDataToCompare.
		/// </summary>
		public void AddDataToCompare(TrendTransferDO tdo)
		{
			try
			{
				if (tdo == null)
				{
					throw new ArgumentNullException("tdo");
				}

				// check for exist
				if (m_DataLoader.CheckTrendInTrendsView(tdo.TrendDescriptor))
				{
					ShowMessageBox(m_msgAddDataToCompareAlreadyExistText, m_dlgAddDataToCompareAlreadyExistTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// check 4 unit
				List<uint> unitsList = new List<uint>();
				// Units already in the view, for example {1,2,3,4}: a trend in unit 3 passes, but
				// a trend in unit 5 is refused because four units are present.
				m_DataLoader.GetUnitsList(ref unitsList, m_TndVO);
				uint unitID = TndVODataLoader.GetTrendUnitID(tdo);
				if (unitsList.IndexOf(unitID) == -1 && unitsList.Count >= 4)
				{
					ShowMessageBox(m_msgAddDataToCompareMaxUnitText, m_dlgAddDataToCompareMaxUnitTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}

				// check 4 max
				if (m_DataLoader.TrendsCount >= m_nMaxCount)
				{
					ShowMessageBox(string.Format(m_msgAddDataToCompareMaxText, m_nMaxCount), m_dlgAddDataToCompareMaxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				
				// add trend
				m_DataLoader.LoadTrendToTrendsView(tdo, m_TndVO);
				// The current set is updated only after the view accepted the trend, so a loader
				// exception leaves the set unchanged.
				if (!m_fDisableAddToSet)
				{
					((EditableTrendDescriptorSet)m_CurrentSet).Add(tdo.TrendDescriptor);
				}
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.AddDataToCompare);
			}
		}
		/// <summary>
		/// The sequence is enumerated once to count it (the count is only used as list capacity)
		/// and again in FindTrendsAndMakeAbsentList, so it must yield the same items each time.
		/// </summary>
		public void AddDataToCompare(IEnumerable<TrendTransferDO> tdoList)
		{
			Cursor prevCursor = Cursor;
			try
			{
				if (tdoList == null)
				{
					throw new ArgumentNullException("tdoList");
				}
				
				int trendsCount = 0;
				foreach (TrendTransferDO tdo in tdoList)
				{
					trendsCount ++;
				}

				List<TrendTransferDO> absentList = new List<TrendTransferDO>(trendsCount);
				// find all trends and make list that absent in trendsview
				if (!FindTrendsAndMakeAbsentList(tdoList, ref absentList))
				{
					return;
				}

				List<TrendTransferDO> allowedList = new List<TrendTransferDO>(absentList.Count);
				// find all trends and make list that allowed unit count
				if (!FindTrendsAndMakeAllowedList(absentList, ref allowedList))
				{
					return;
				}

				// The wait cursor starts only after the filter dialogs, so those boxes are shown
				// with the normal cursor.
				Cursor = Cursors.WaitCursor;

				// add trends
				int maxCount = (int)m_nMaxCount;
				int initialCount = m_DataLoader.TrendsCount;
				// Example with maxCount 10: 8 loaded and 5 allowed gives 13 > 10, so
				// addTrendsCount is 2 and only the first two are loaded, then the limit message
				// appears. If 10 are already loaded, nothing is loaded but the message still
				// shows.
				if (initialCount + allowedList.Count <= maxCount)
				{
					// Add all trends
					m_DataLoader.LoadTrendSetToTrendsView(allowedList, m_TndVO);
					if (!m_fDisableAddToSet)
					{
						((EditableTrendDescriptorSet)m_CurrentSet).Add(allowedList);
					}
				}
				else
				{
					// Add part of trends
					// 1 calc how many we can add
					int addTrendsCount = maxCount - initialCount;
					if (addTrendsCount > 0)
					{
						// 2 make list
						List<TrendTransferDO> tList = new List<TrendTransferDO>(addTrendsCount);
						for (int i = 0; i < addTrendsCount; i++)
						{
							tList.Add(allowedList[i]);
						}

						// 3 load this list
						m_DataLoader.LoadTrendSetToTrendsView(tList, m_TndVO);
						if (!m_fDisableAddToSet)
						{
							((EditableTrendDescriptorSet)m_CurrentSet).Add(tList);
						}
					}

					// Restored before the message box so it is not shown with the wait cursor;
					// finally restores the cursor again on every path.
					Cursor = prevCursor;
					ShowMessageBox(string.Format(m_msgAddDataToCompareManyMaxText, m_nMaxCount), m_dlgAddDataToCompareManyMaxTitle, 
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.AddDataToCompare);
			}
			finally
			{
				Cursor = prevCursor;
			}					
		}
		/// <summary>
		/// Removes the trend from the view first, then from the current set, so a loader failure
		/// leaves the set untouched.
		/// </summary>
		public void RemoveDataFromCompare(TrendDescriptor td)
		{
			try
			{
				m_DataLoader.RemoveTrendFromTrendsView(td,  m_TndVO);
				((EditableTrendDescriptorSet)m_CurrentSet).Remove(td);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.RemoveDataFromCompare);
			}
		}
		/// <summary>
		/// Same order as the single removal, but under the wait cursor, which finally restores.
		/// </summary>
		public void RemoveDataFromCompare(IEnumerable<TrendDescriptor> tdList)
		{
			Cursor prevCursor = Cursor;
			try
			{
				if (tdList == null)
				{
					throw new ArgumentNullException("tdList");
				}
				Cursor = Cursors.WaitCursor;
				m_DataLoader.RemoveTrendSetFromTrendsView(tdList, m_TndVO);		
				((EditableTrendDescriptorSet)m_CurrentSet).Remove(tdList);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.RemoveDataFromCompare);
			}
			finally
			{
				Cursor = prevCursor;
			}
		}
		/// <summary>
		/// Returns false before InitForm instead of querying a view that does not exist.
		/// </summary>
		public bool CheckDataComparing(TrendDescriptor td)
		{
			try
			{
				return (m_TndVO != null) && (m_DataLoader.CheckTrendInTrendsView(td));
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.CheckDataComparing);
			}
		}
		#endregion

		/// <summary>
		/// Keeps only the trends the view does not already hold. If none remain, it shows the
		/// already-exist message and returns false, which stops the caller.
		/// </summary>
		private bool FindTrendsAndMakeAbsentList(IEnumerable<TrendTransferDO> inList, ref List<TrendTransferDO> absentList)
		{
			foreach (TrendTransferDO tdo in inList)
			{
				if (!m_DataLoader.CheckTrendInTrendsView(tdo.TrendDescriptor))
				{
					absentList.Add(tdo);
				}
			}
			if (absentList.Count == 0)
			{
				ShowMessageBox(m_msgAddDataToCompareManyAlreadyExistText, m_dlgAddDataToCompareManyAlreadyExistTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Starts from the units already in the view and admits new units until there are four.
		/// Example with view units {1,2,3} and incoming units 5, 6, 3, 5: 5 is admitted and makes
		/// four, 6 is skipped, 3 passes, and the second 5 passes. Three of four are allowed, so the
		/// partial message is shown and true is returned.
		/// </summary>
		private bool FindTrendsAndMakeAllowedList(IEnumerable<TrendTransferDO> inList, ref List<TrendTransferDO> allowedList)
		{
			// make units list
			List<uint> unitsList = new List<uint>();
			m_DataLoader.GetUnitsList(ref unitsList, m_TndVO);
			int origCount = 0;
			foreach (TrendTransferDO tdo in inList)
			{
				origCount++;
				uint unitID = TndVODataLoader.GetTrendUnitID(tdo);
				if (unitsList.IndexOf(unitID) == -1)
				{
					if (unitsList.Count >= 4)
					{
						continue;
					}
					unitsList.Add(unitID);
				}
				allowedList.Add(tdo);
			}
			if (allowedList.Count == 0)
			{
				ShowMessageBox(m_msgAddDataToCompareManyUnitsFullText, m_dlgAddDataToCompareManyUnitsFullTitle, 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			if (allowedList.Count < origCount)
			{
				ShowMessageBox(m_msgAddDataToCompareManyUnitsPartialText, m_dlgAddDataToCompareManyUnitsPartialTitle, 
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			return true;
		}

		/// <summary>
		/// Empties the view, then the current set, keeping the two in step.
		/// </summary>
		private void RemoveAllTrendsFromComparing()
		{
			m_DataLoader.RemoveAllDataFromTrendsView(m_TndVO);
			((EditableTrendDescriptorSet)m_CurrentSet).Clear();
		}

		/// <summary>
		/// Do cleanin up
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region smart designer tool generated code
		private void InitializeComponent()
		{
			this.axPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// axPanel
			// 
			this.axPanel.AllowDrop = true;
			this.axPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axPanel.Location = new System.Drawing.Point(0, 24);
			this.axPanel.Name = "axPanel";
			this.axPanel.Size = new System.Drawing.Size(833, 527);
			this.axPanel.TabIndex = 3;
			this.axPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.axPanel_DragDrop);
			this.axPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.axPanel_DragEnter);
			// 
			// TrendCompareWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.ClientSize = new System.Drawing.Size(833, 573);
			this.Controls.Add(this.axPanel);
			this.Name = "TrendCompareWindow";
			this.Text = "Trend Compare Window";
			this.Controls.SetChildIndex(this.axPanel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region BaseCompareWindow.ICompareBase members
		protected override bool IsCollectionDefined 
		{ get { return m_TrendsCollection != null; } }
		protected override StringCollection SetNamesCollection 
		{ get { return (m_TrendsCollection == null)?null:m_TrendsCollection.Names; } }
		protected override bool RemoveSetFromCollection(string setName)
		{
			return m_TrendsCollection.Remove(setName);
		}
		/// <summary>
		/// New sets are named from the localized template and the form number; the add flag is
		/// lowered so later additions are recorded.
		/// </summary>
		protected override bool CreateCurrentSet()
		{
			m_CurrentSet = new EditableTrendDescriptorSet(string.Format(m_txtNewSetNameText, FormNumber));
			m_fDisableAddToSet = false;
			return true;
		} 
		/// <summary>
		/// Fetches the stored descriptors, asks the data source for their data, and rebuilds the
		/// current set from them. It clears the view, then replays the trends through the list
		/// AddDataToCompare so the same unit and count limits apply. User settings are restored
		/// last, after the trends are loaded.
		/// </summary>
		protected override bool LoadCurrentSet(string setName)
		{
			DescriptorSet<TrendDescriptor> trendDescriptorSet = m_TrendsCollection.Get(setName);
			IEnumerable<TrendTransferDO> tdList; 
			m_DataSource.GetTrendData(trendDescriptorSet, out tdList);
			
			m_CurrentSet = new EditableTrendDescriptorSet(trendDescriptorSet);

            m_DataLoader.RemoveAllDataFromTrendsView(m_TndVO);
            // Lowered again right after the replay so later user additions reach the set.
            m_fDisableAddToSet = true;
            AddDataToCompare(tdList);
            m_fDisableAddToSet = false;
            // UserProp settings load
            SetUserProp(trendDescriptorSet.UserSettings);
            return true;
		}
		/// <summary>
		/// Stores the filtered set for SavingSetData and returns its count, which callers use to
		/// decide whether to save.
		/// </summary>
		protected override int GenerateFilteredDescriptorSetFromCurrentSet()
		{
			m_FilteredSet = ((EditableTrendDescriptorSet)m_CurrentSet).GetFilteredSet(m_TrendsCollection);
			return m_FilteredSet.Count;
		}
		protected override void SavingSetData(string setName)
		{
			m_FilteredSet.Name = setName;		
			m_FilteredSet.UserSettings = GetUserProp();
			// An existing name is overwritten in place; a new name is added.
			if (m_TrendsCollection.Names.IndexOf(setName) != -1)
			{
				m_TrendsCollection.Set(setName, m_FilteredSet);
			}
			else
			{
				m_TrendsCollection.Add(setName, m_FilteredSet);
			}
		}
		protected override void SaveUserSettingsOperation()
		{
			// Writes back only when the filtered set has items and matches (by ==) the set stored
			// under the current set's name.
			if (GenerateFilteredDescriptorSetFromCurrentSet() > 0 && m_FilteredSet == m_TrendsCollection.Get(m_CurrentSet.Name))
			{
				SavingSetData(m_CurrentSet.Name);
			}
		} 
		#endregion
		#region ASTD_TrendsView.AxTrendsView.IViewProp and other members
		#region AxTrendsView.IViewProp members
		/// <summary>
		/// Each configuration member casts the view object to the matching control interface and
		/// forwards the call; any failure is wrapped as a Configuration error.
		/// </summary>
		public void editProp(object pStorage)
		{
			try
			{
				((IViewProp)m_TndVO).editProp(pStorage);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}
		public void loadProp(object pStorage)
		{
			try
			{
				((IViewProp)m_TndVO).loadProp(pStorage);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}
		public void saveProp(object pStorage)
		{
			try
			{
				((IViewProp)m_TndVO).saveProp(pStorage);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}
		#endregion
		#region AxTrendsView.IUserProp members
		public void loadUserProp(object pStorage)
		{
			try
			{
				((IUserProp)m_TndVO).loadUserProp(pStorage);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}
		public void saveUserProp(object pStorage)
		{
			try
			{
				((IUserProp)m_TndVO).saveUserProp(pStorage);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}
		#endregion
		#region AxTrendsView.IToolBarProp members
		/// <summary>
		/// The style arrives as object and is unboxed to eBtnTextStyle before it is passed on.
		/// </summary>
		public void setBtnTextStyle(object style_)
		{
			try
			{
				((IToolBarProp)m_TndVO).setBtnTextStyle((eBtnTextStyle)style_);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}
		public void setLargeImages(bool large_)
		{
			try
			{
				((IToolBarProp)m_TndVO).setLargeImages(large_);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}
		public void showBtns(int btnSet_)
		{
			try
			{
				((IToolBarProp)m_TndVO).showBtns(btnSet_);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}
		public void showToolBar(bool show_)
		{
			try
			{
				((IToolBarProp)m_TndVO).showToolBar(show_);
			}
			catch(Exception e)
			{
				throw new VDECCompareWindowException(e, OperationType.Configuration);
			}
		}		
		#endregion
		#endregion
	}
}
