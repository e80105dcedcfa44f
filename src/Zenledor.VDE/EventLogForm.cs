/*
 * Shows an event log in a modal-style window: a list of records on top and a rich-text detail pane
 * below. Records come from an EventLogController and are cached in m_Events. OnRefresh redraws the
 * list from that cache and reloads it only on first load or when the refresh or clear button is
 * the sender. Filtering combines a date range edited through FiltersDlg, three type toggle buttons
 * and a free-text box, all checked by CanAddItem. FillAdditionalInfo renders the selected record
 * as RTF through GetTextDetails and TextToRTF, and DisplayStatusBarInfo summarises counts and
 * active filters.
 */
namespace Zenledor.VDE
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;


	using Zenledor.VDEFacade;
    using Zenledor.VDEConnectivity;
	using Zenledor.VDEAppControllers;

	///<summary>
	/// Представляет форму для работы с журналом событий
	///</summary>
	internal class EventLogForm : Form
	{
		///<summary>
		/// Контроллер для работы с журналом событий
		///</summary>
		private readonly EventLogController m_eventLogController;
		
		/// <summary>
		/// Date-filter settings read by CanAddItem and DisplayStatusBarInfo; the same instance is
		/// handed to FiltersDlg, so the dialog works on this object.
		/// </summary>
		private readonly FilterStatus m_status = new FilterStatus();
		/// <summary>
		/// Earliest and latest event times, recomputed on every refresh over all cached records,
		/// not just the displayed ones, and passed to FiltersDlg.
		/// </summary>
		private readonly FilterRestrictions m_Restrictions = new FilterRestrictions();

		/// <summary>
		/// Cached records, null until the first refresh; SortedDictionary iterates in ascending key
		/// order, which OnRefresh relies on for display order.
		/// </summary>
		private SortedDictionary<int, VDEventLogRecord> m_Events;
		/// <summary>
		/// Count reported by the controller on the last reload, shown as the total in the status
		/// bar regardless of filtering.
		/// </summary>
		private int m_TotalRecordsCount;

		private IContainer components;
		private ImageList imgList;
		private ToolStrip tbrToolStrip;
		private ToolStripButton butRefresh;
		private ToolStripButton butClear;
		private ToolStripButton butFilter;
		private StatusStrip barStatusStrip;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton butCopy;
		private ToolStripButton butDetailed;
		private ToolStripStatusLabel tsslTotalRecords;
		private ToolStripStatusLabel tsslDisplayedRecords;
		private ToolStripStatusLabel tsslFiltersInfo;
		private SplitContainer splitContainer1;
		private ListView lstvEvents;
		private ColumnHeader colMsgType;
		private ColumnHeader colDateTime;
		private ColumnHeader colMsg;
		private ColumnHeader colOperation;
		private Label lblDetailsCaption;
		private RichTextBox rtxtDetails;
		private ToolStripButton butInformation;
		private ToolStripButton butWarning;
		private ToolStripButton butError;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripTextBox txtMessageText;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripButton butSaveToFile;
		private SaveFileDialog sfdJournalArchive;
        private ToolStripSeparator toolStripSeparator6;

		///<summary>
		/// Конструктор с параметрами
		///</summary>
		///<param name="eventLogController">контроллер журнала событий</param>
		public EventLogForm(EventLogController eventLogController)
		{
			m_eventLogController = eventLogController;

			InitializeComponent();

			// An empty database name means the log belongs to the server, so the caption names the
			// server instead of the database.
			if (String.IsNullOrEmpty(m_eventLogController.DBName))
			{
				Text = ResourceLoaderStr.GetString("EventLogCaption") + String.Format(ResourceLoaderStr.GetString("EventLogCaptionServerLog"), m_eventLogController.ServerName);
			}
			else
			{
				Text = ResourceLoaderStr.GetString("EventLogCaption") + String.Format(ResourceLoaderStr.GetString("EventLogCaptionDbName"), m_eventLogController.DBName);
			}

			colMsgType.Text = ResourceLoaderStr.GetString("EventLogType");
			colDateTime.Text = ResourceLoaderStr.GetString("EventLogDateTime");
			colMsg.Text = ResourceLoaderStr.GetString("EventLogMsg");
			colOperation.Text = ResourceLoaderStr.GetString("EventLogOperation");
			lblDetailsCaption.Text = ResourceLoaderStr.GetString("EventLogDetailInfoCaption");

			butRefresh.ToolTipText = ResourceLoaderStr.GetString("EventLogRefresh");
			butClear.ToolTipText = ResourceLoaderStr.GetString("EventLogClear");
			butFilter.ToolTipText = ResourceLoaderStr.GetString("EventLogFilter");
			butCopy.ToolTipText = ResourceLoaderStr.GetString("EventLogCopy");
			butDetailed.ToolTipText = ResourceLoaderStr.GetString("EventLogDetailInfo");
			butSaveToFile.ToolTipText = ResourceLoaderStr.GetString("EventLogSave");

			Icon = Icon.FromHandle(ResourceLoaderGra.GetBitmap("Journal_16x16").GetHicon());
			butRefresh.Image = ResourceLoaderGra.GetBitmap("Refresh");
			butClear.Image = ResourceLoaderGra.GetBitmap("Clear_16x16");
			butFilter.Image = ResourceLoaderGra.GetBitmap("Filter");
			butSaveToFile.Image = ResourceLoaderGra.GetBitmap("Save");

			//если нет администраторских прав - не даем очищать журнал
			butClear.Enabled = MainForm.TheForm.UserRights.Contains("A");

			// Indices follow the image list keys set in InitializeComponent: 0 error, 1 warning, 2
			// information, the same indices OnRefresh assigns to items.
			butInformation.Image = imgList.Images[2];
			butWarning.Image = imgList.Images[1];
			butError.Image = imgList.Images[0];

			// All three message types start visible, so the first load shows every record the date
			// filter lets through.
			butInformation.Checked = true;
			butWarning.Checked = true;
			butError.Checked = true;

			butError.Text = ResourceLoaderStr.GetString("ErrorText");
			butWarning.Text = ResourceLoaderStr.GetString("WarningText");
			butInformation.Text = ResourceLoaderStr.GetString("InformationText");

			butCopy.Image = ResourceLoaderGra.GetBitmap("Copy_16x16");
			butDetailed.Image = ResourceLoaderGra.GetBitmap("Details");

			// When visual themes are off, the professional renderer replaces the system renderer
			// set in InitializeComponent.
			if (Windows_UxTheme.IsThemeActive() == 0)
			{
				tbrToolStrip.RenderMode = ToolStripRenderMode.Professional;
			}
		}

		private void OnLoad(object sender, EventArgs e)
		{
            // Since m_Events is still null here, this first refresh reads from the controller even
            // though the sender is the form.
            OnRefresh(sender, e);
		}

		private void EventLogForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			MainForm.UseWaitCursorForLongOperation();

			// The icon came from GetHicon in the constructor; Icon.FromHandle does not own that
			// handle, so it is destroyed explicitly here.
			tbrToolStrip.Dispose();
			imgList.Dispose();
			IconTools.DestroyIcon(Icon.Handle);
		}

		///<summary>
		/// Обновить журнал событий
		///</summary>
		private void OnRefresh(object sender, EventArgs e)
		{
			// Repaints the form before the wait cursor and the possibly slow controller calls.
			Refresh();

			MainForm.UseWaitCursorForLongOperation();

			try
			{
				// The selection is remembered before the list is cleared so it can be restored
				// after the items are rebuilt.
				VDEventLogRecord selectedRecord = null;
				if (lstvEvents.SelectedItems.Count != 0)
				{
					selectedRecord = lstvEvents.SelectedItems[0].Tag as VDEventLogRecord;
				}

				lstvEvents.BeginUpdate();
				lstvEvents.Items.Clear();

				// Filter changes pass other senders and reuse the cache; only refresh, clear or a
				// first load query the controller again.
				if (ReferenceEquals(sender, butRefresh) || ReferenceEquals(sender, butClear) || m_Events == null)
				{
					m_TotalRecordsCount = m_eventLogController.GetRecordsCount();
					m_Events = m_eventLogController.ReadEvents(m_TotalRecordsCount);
				}

				//запоминаем дату последнего просмотра журнала
				ModeWindow1DB.CurrentDBUserSettings.LastViewEventLog.Data = DateTime.Now;

				// Min and max are seeded from the record with key 0, then widened by the loop
				// below.
				if (m_Events.Count > 0)
				{
					m_Restrictions.MinEventTime = m_Events[0].m_dtDate;
					m_Restrictions.MaxEventTime = m_Events[0].m_dtDate;
				}

				foreach (KeyValuePair<int, VDEventLogRecord> kvp in m_Events)
				{
					VDEventLogRecord record = kvp.Value;

					if (record.m_dtDate < m_Restrictions.MinEventTime)
					{
						m_Restrictions.MinEventTime = record.m_dtDate;
					}
					if (record.m_dtDate > m_Restrictions.MaxEventTime)
					{
						m_Restrictions.MaxEventTime = record.m_dtDate;
					}

					// Every record widens the time range, but only records passing CanAddItem
					// become list items.
					if (CanAddItem(record))
					{
						int imageIndex = 0;
						string messageText = "";

						switch (record.m_enMessageType)
						{
							case MessageType.ERROR:
								imageIndex = 0;
								messageText = ResourceLoaderStr.GetString("ErrorText");
								break;
							case MessageType.WARNING:
								imageIndex = 1;
								messageText = ResourceLoaderStr.GetString("WarningText");
								break;
							case MessageType.INFORMATION:
								imageIndex = 2;
								messageText = ResourceLoaderStr.GetString("InformationText");
								break;
						}

						ListViewItem item = new ListViewItem(messageText);
						item.Tag = record;
						item.ImageIndex = imageIndex;
						
						// Selection is restored by comparing field values rather than references,
						// because a reload creates new record objects.
						if (selectedRecord != null && selectedRecord.m_dtDate == record.m_dtDate &&
							selectedRecord.m_enMessageType == record.m_enMessageType &&
							selectedRecord.m_strMessage == record.m_strMessage &&
							selectedRecord.m_strOperationName == record.m_strOperationName &&
							selectedRecord.m_strSource == record.m_strSource)
						{
							item.Selected = true;
						}

						ListViewItem.ListViewSubItem subLVI = new ListViewItem.ListViewSubItem(item, record.m_dtDate.ToString());
						item.SubItems.Add(subLVI);

						// Null strings are replaced in the cached record itself, so later calls
						// such as GetTextDetails see empty strings for these fields on listed
						// records.
						if (record.m_strMessage == null)
						{
							record.m_strMessage = "";
						}
						subLVI = new ListViewItem.ListViewSubItem(item, record.m_strMessage.Replace("\r\n", " "));
						item.SubItems.Add(subLVI);

						if (record.m_strOperationName == null)
						{
							record.m_strOperationName = "";
						}
						subLVI = new ListViewItem.ListViewSubItem(item, record.m_strOperationName.Replace("\r\n", " "));
						item.SubItems.Add(subLVI);

						if (record.m_strSource == null)
						{
							record.m_strSource = "";
						}
						subLVI = new ListViewItem.ListViewSubItem(item, record.m_strSource.Replace("\r\n", " "));
						item.SubItems.Add(subLVI);

						if (record.m_strCallStack == null)
						{
							record.m_strCallStack = "";
						}
						subLVI = new ListViewItem.ListViewSubItem(item, record.m_strCallStack.Replace("\r\n", " "));
						item.SubItems.Add(subLVI);

						//добавляем в начало списка
						lstvEvents.Items.Insert(0, item);
					}
				}

				// If the old record was filtered out or the list was reloaded without it, the top
				// item is selected instead.
				if (lstvEvents.SelectedItems.Count == 0 && lstvEvents.Items.Count > 0)
				{
					lstvEvents.Items[0].Selected = true;
				}
				// With an empty list this passes 0, which FillAdditionalInfo treats as out of
				// range and clears the detail pane.
				FillAdditionalInfo(lstvEvents.SelectedItems.Count != 0 ? lstvEvents.SelectedItems[0].Index : 0);

				DisplayStatusBarInfo();
			}
			finally
			{
				// Ends the batch update even when reading the log throws, so the list view is not
				// left frozen.
				lstvEvents.EndUpdate();
			}
		}

		/// <summary>
		/// Returns true when a record passes every active filter: date range, message type toggles
		/// and search text.
		/// </summary>
		private bool CanAddItem(VDEventLogRecord value)
		{
			if (m_status.m_bDateTimeFilter)
			{
				// A time type of 0 leaves that bound open; only the date part is compared, so a
				// record at 23:59 on the end date still passes.
				if (m_status.m_iStartTimeType != 0)
				{
					if (value.m_dtDate.Date < m_status.m_dtStart.Date)
						return false;
				}

				if (m_status.m_iEndTimeType != 0)
				{
					if (value.m_dtDate.Date > m_status.m_dtEnd.Date)
						return false;
				}
			}

			// Message types other than these three are not filtered by the toggle buttons.
			switch (value.m_enMessageType)
			{
				case MessageType.INFORMATION:
					if (!butInformation.Checked)
						return false;
					break;
				case MessageType.WARNING:
					if (!butWarning.Checked)
						return false;
					break;
				case MessageType.ERROR:
					if (!butError.Checked)
						return false;
					break;
			}

			// The search is case-insensitive because both sides are upper-cased; surrounding
			// spaces in the box are ignored.
			string text = txtMessageText.Text.Trim().ToUpper();
			
			bool textIsFounded = false;
			
			if (!String.IsNullOrEmpty(text))
			{
				if (
					(value.m_strMessage != null && value.m_strMessage.ToUpper().Contains(text))
					||
					(value.m_strOperationName != null && value.m_strOperationName.ToUpper().Contains(text))
					||
					(value.m_strUserName != null && value.m_strUserName.ToUpper().Contains(text))
					||
					(value.m_strSource != null && value.m_strSource.ToUpper().Contains(text))
				)
				{
					textIsFounded = true;
				}
			}
	
			// The call stack is searched only in detailed mode, matching what the detail pane
			// shows; e.g. text "NULLREF" that appears only in the stack hides the record unless
			// detailed mode is on.
			if (!String.IsNullOrEmpty(text) && butDetailed.Checked && value.m_strCallStack != null && value.m_strCallStack.ToUpper().Contains(text))
			{
				textIsFounded = true;
			}

			// An empty search box disables text filtering entirely.
			if (!String.IsNullOrEmpty(text) && !textIsFounded)
			{
				return false;
			}
			
			return true;
		}

		///<summary>
		/// Очистить журнал событий
		///</summary>
		private void OnClear(object sender, EventArgs e)
		{
			// The second button, No, is the default, so pressing Enter does not clear the log.
			DialogResult result = MessageBox.Show(this,
								ResourceLoaderStr.GetString("EventLogConfirmClearText"),
								ResourceLoaderStr.GetString("EventLogCaption"),
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Question,
								MessageBoxDefaultButton.Button2);

			if (result != DialogResult.Yes)
			{
				return;
			}

			//чистим журнал событий
			m_eventLogController.ClearEventLog();

			// The sender here is butClear, which makes OnRefresh reload from the controller rather
			// than redraw the stale cache.
			OnRefresh(sender, e);
		}

		///<summary>
		/// Применить фильтры
		///</summary>
		private void OnFilter(object sender, EventArgs e)
		{
			// Refreshes only on OK; the sender is the filter button, so the cached records are
			// re-filtered without a reload.
			FiltersDlg frmFilters = new FiltersDlg(m_status, m_Restrictions);
			if (frmFilters.ShowDialog(this) == DialogResult.OK)
			{
				OnRefresh(sender, e);
			}
		}

		private void butCopy_Click(object sender, EventArgs e)
		{

			try
			{
				// The capacity is only a starting hint; each line is appended followed by CR LF so
				// the clipboard text has Windows line breaks.
				StringBuilder sb = new StringBuilder(rtxtDetails.Lines.Length);

				foreach (string txt in rtxtDetails.Lines)
				{
					sb.AppendFormat("{0}{1}{2}", txt, '\r', '\n');
				}

				Clipboard.SetText(sb.ToString(), TextDataFormat.UnicodeText);
			}
			catch
			{
			}
		}

		/// <summary>
		/// butDetailed toggles itself through CheckOnClick before this runs, so the detail pane is
		/// re-rendered in the new mode.
		/// </summary>
		private void butDetailed_Click(object sender, EventArgs e)
		{
			if (lstvEvents.SelectedIndices.Count == 0)
				return;

			FillAdditionalInfo(lstvEvents.SelectedIndices[0]);
		}

		/// <summary>
		/// This event also fires when an item is deselected; FillAdditionalInfo then returns early
		/// while nothing is selected.
		/// </summary>
		private void OnItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			FillAdditionalInfo(e.ItemIndex);
		}

		///<summary>
		/// Вывести детальную информацию о записи
		///</summary>
		///<param name="recordIndex">индекс записи в журнале</param>
		protected void FillAdditionalInfo(int recordIndex)
		{
			// An index past the end, e.g. 0 with an empty list, clears the pane and disables
			// copying.
			if (lstvEvents.Items.Count < recordIndex + 1)
			{
				butCopy.Enabled = false;
				rtxtDetails.Text = String.Empty;
				return;
			}

			// With nothing selected the pane keeps its previous content.
			if (lstvEvents.SelectedItems.Count == 0)
				return;

			butCopy.Enabled = true;
			// The pane always shows the selected item; recordIndex only serves the range check
			// above.
			VDEventLogRecord record = lstvEvents.SelectedItems[0].Tag as VDEventLogRecord;

			rtxtDetails.Rtf = GetTextDetails(record, butDetailed.Checked);
		}

		private static string GetTextDetails(VDEventLogRecord record, bool detailedInfo)
		{
			string type = "";

			switch(record.m_enMessageType)
			{
				case MessageType.ERROR:
					type = ResourceLoaderStr.GetString("ErrorText");
					break;
				case MessageType.WARNING:
					type = ResourceLoaderStr.GetString("WarningText");
					break;
				case MessageType.INFORMATION:
					type = ResourceLoaderStr.GetString("InformationText");
					break;
			}

            
			// Information records use a shorter layout without reason and recommendation sections.
			if (record.m_enMessageType == MessageType.INFORMATION)
				return String.Format(
				@"{{\rtf1\ansi\ansicpg1251\deff0\deflang1049{{\fonttbl{{\f0\fnil Tahoma;}}}}
\viewkind4\uc1\pard\fs16\b{0}\par\b0{1}\par\b{2}\par\b0{3}\par\b{4}\par\b0{5}\par
\b{6}\b0\par{7}\par\b{8}\par\b0{9}}}",
						TextToRTF(ResourceLoaderStr.GetString("EventLogMsg") + ": "),
						TextToRTF("    " + record.m_strMessage),
						TextToRTF(ResourceLoaderStr.GetString("EventLogOperation") + ": "),
						TextToRTF("    " + record.m_strOperationName),
						TextToRTF(ResourceLoaderStr.GetString("EventLogDateTime") + ": "),
						TextToRTF("    " + record.m_dtDate),
						TextToRTF(ResourceLoaderStr.GetString("EventLogType") + ": "),
						TextToRTF("    " + type),
						TextToRTF(ResourceLoaderStr.GetString("EventLogUserName") + ": "),
						TextToRTF("    " + record.m_strUserName),
						TextToRTF(ResourceLoaderStr.GetString("EventLogSoftwareInfo") + ": "),
						TextToRTF("    " + ResourceLoaderStr.GetString("EventLogErrorCode") + ": " + record.m_iErrorCode),
						TextToRTF("    " + ResourceLoaderStr.GetString("EventLogSource") + ": " + record.m_strSource),
						TextToRTF("    " + ResourceLoaderStr.GetString("EventLogCallStack") + ": " + record.m_strCallStack)
						);

			// Empty reason, recommendation, source and call stack are shown as a dash so each
			// heading keeps a value line.
			string reason = record.m_strReason.Trim();
			if (String.IsNullOrEmpty(reason))
				reason = "-";

			string recommendation = record.m_strRecomendation.Trim();
			if (String.IsNullOrEmpty(recommendation))
				recommendation = "-";

			string source = record.m_strSource.Trim();
			if (String.IsNullOrEmpty(source))
				source = "-";

			string callStack = record.m_strCallStack.Trim();
			if (String.IsNullOrEmpty(callStack))
				callStack = "-";

			// The brief template stops at placeholder 13, so source and call stack appear only in
			// detailed mode; the doubled braces are literal RTF braces escaped for String.Format.
			return String.Format(
				detailedInfo
				? @"{{\rtf1\ansi\ansicpg1251\deff0\deflang1049{{\fonttbl{{\f0\fnil Tahoma;}}}}
\viewkind4\uc1\pard\fs16\b{0}\par\b0{1}\par\b{2}\par\b0{3}\par\b{4}\par\b0{5}\par
\b{6}\b0\par{7}\par\b{8}\par\b0{9}\b\par{10}\par\b0{11}\par\b{12}\par\b0{13}\b\par
{14}\par\b0{15}\par{16}\par{17}}}"

				: @"{{\rtf1\ansi\ansicpg1251\deff0\deflang1049{{\fonttbl{{\f0\fnil Tahoma;}}}}
\viewkind4\uc1\pard\fs16\b{0}\par\b0{1}\par\b{2}\par\b0{3}\par\b{4}\par\b0{5}\par
\b{6}\b0\par{7}\par\b{8}\par\b0{9}\b\par{10}\par\b0{11}\par\b{12}\par\b0{13}}}",

				TextToRTF(ResourceLoaderStr.GetString("EventLogMsg") + ": "),
				TextToRTF("    " + record.m_strMessage.Trim()),
				TextToRTF(ResourceLoaderStr.GetString("EventLogReason") + ": "),
				TextToRTF("    " + reason),
				TextToRTF(ResourceLoaderStr.GetString("EventLogRecomendation") + ": "),
				TextToRTF("    " + recommendation),
				TextToRTF(ResourceLoaderStr.GetString("EventLogOperation") + ": "),
				TextToRTF("    " + record.m_strOperationName.Trim()),
				TextToRTF(ResourceLoaderStr.GetString("EventLogDateTime") + ": "),
				TextToRTF("    " + record.m_dtDate),
				TextToRTF(ResourceLoaderStr.GetString("EventLogType") + ": "),
				TextToRTF("    " + type),
				TextToRTF(ResourceLoaderStr.GetString("EventLogUserName") + ": "),
				TextToRTF("    " + record.m_strUserName),
				TextToRTF(ResourceLoaderStr.GetString("EventLogSoftwareInfo") + ": "),
				TextToRTF("    " + ResourceLoaderStr.GetString("EventLogErrorCode") + ": " + record.m_iErrorCode),
				TextToRTF("    " + ResourceLoaderStr.GetString("EventLogSource") + ": " + source),
				TextToRTF("    " + ResourceLoaderStr.GetString("EventLogCallStack") + ": " + callStack)
				);
		}

		private static string TextToRTF(string text)
		{
			StringBuilder sb = new StringBuilder("");

			foreach (char symbol in text)
			{
				sb.Append(@"\u" + (int)symbol + "?");
			}

			return sb.ToString();
		}

		///<summary>
		/// Отобразить информацию в панели статуса
		///</summary>
		private void DisplayStatusBarInfo()
		{
			tsslTotalRecords.Text = String.Format(ResourceLoaderStr.GetString("EventLogTotalRecords"), m_TotalRecordsCount);
			tsslDisplayedRecords.Text = String.Format(ResourceLoaderStr.GetString("EventLogDisplayedRecords"), lstvEvents.Items.Count);

			// A type filter counts as active when any of the three toggle buttons is unchecked.
			bool filterByMessageType = !butInformation.Checked || !butWarning.Checked || !butError.Checked;

			string text = txtMessageText.Text.Trim();

			if (!m_status.m_bDateTimeFilter & String.IsNullOrEmpty(text) & !filterByMessageType)
			{
				tsslFiltersInfo.Text = ResourceLoaderStr.GetString("EventLogFiltersDisabled");
				return;
			}

			string filter = String.Empty;

			// Active filter names are joined with commas; with date and type filters on and no
			// text, the label ends with the date-time name, a comma, then the message-type name.
			if (m_status.m_bDateTimeFilter)
				filter += (filter != String.Empty ? ", " : String.Empty) + ResourceLoaderStr.GetString("EventLogFiltersByDateTime");

			if (!String.IsNullOrEmpty(text))
				filter += (filter != String.Empty ? ", " : String.Empty) + ResourceLoaderStr.GetString("EventLogFiltersByContent");

			if (filterByMessageType)
				filter += (filter != String.Empty ? ", " : String.Empty) + ResourceLoaderStr.GetString("EventLogFiltersByMessageType");

			tsslFiltersInfo.Text = ResourceLoaderStr.GetString("EventLogFilters") + filter;
		}

		private void EventLogForm_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview is set in InitializeComponent, so Escape closes the form whichever
			// control has focus.
			if (e.KeyChar == (char)Keys.Escape)
			{
				Close();
			}
		}

		/// <summary>
		/// Shared by the information, warning and error buttons; they lack CheckOnClick, so the
		/// check state is flipped here before re-filtering the cached records.
		/// </summary>
		private void butInformation_Click(object sender, EventArgs e)
		{
			ToolStripButton button = sender as ToolStripButton;
			if (button == null)
				return;

			button.Checked = !button.Checked;

			OnRefresh(sender, e);
		}

		private void butSaveToFile_Click(object sender, EventArgs e)
		{
			// These settings are applied on every click and override the DefaultExt set in
			// InitializeComponent.
			sfdJournalArchive.DefaultExt = ".zip";
			sfdJournalArchive.FileName = ResourceLoaderStr.GetString("EventLogSaveDefaultFileName");
			sfdJournalArchive.Filter = ResourceLoaderStr.GetString("EventLogSaveFilter");
			if (sfdJournalArchive.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					// The controller supplies the whole file as a byte array; FileMode.Create
					// overwrites an existing file of the same name.
					byte[] journalBytes = m_eventLogController.GetEventLogInFile();

					using (System.IO.FileStream fileStream = new System.IO.FileStream(sfdJournalArchive.FileName, System.IO.FileMode.Create))
					{
						fileStream.Write(journalBytes, 0, journalBytes.Length);
						fileStream.Close();
					}
				}
				catch (VDException ex)
				{
					// Application exceptions are reported as they are; any other failure, such as
					// a file write error, is wrapped in VDClientException first.
					MainForm.TreatVDException(ex);
				}
				catch (Exception ex)
				{
					MainForm.TreatVDException(new VDClientException(ex));
				}
			}
		}

		/// <summary>
		/// Each keystroke re-filters the cached records; no controller call is made because the
		/// sender is the text box.
		/// </summary>
		private void txtMessageText_TextChanged(object sender, EventArgs e)
		{
			OnRefresh(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the toolbar, status bar, split list and detail pane and wires every
		/// event handler; the constructor then replaces most captions, tooltips and images with
		/// resource strings and bitmaps.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(EventLogForm));
			imgList = new ImageList(components);
			tbrToolStrip = new ToolStrip();
			butRefresh = new ToolStripButton();
			butClear = new ToolStripButton();
			toolStripSeparator1 = new ToolStripSeparator();
			butCopy = new ToolStripButton();
			butSaveToFile = new ToolStripButton();
			toolStripSeparator2 = new ToolStripSeparator();
			butInformation = new ToolStripButton();
			toolStripSeparator3 = new ToolStripSeparator();
			butWarning = new ToolStripButton();
			toolStripSeparator4 = new ToolStripSeparator();
			butError = new ToolStripButton();
			toolStripSeparator5 = new ToolStripSeparator();
			txtMessageText = new ToolStripTextBox();
			butFilter = new ToolStripButton();
			toolStripSeparator6 = new ToolStripSeparator();
			butDetailed = new ToolStripButton();
			barStatusStrip = new StatusStrip();
			tsslTotalRecords = new ToolStripStatusLabel();
			tsslDisplayedRecords = new ToolStripStatusLabel();
			tsslFiltersInfo = new ToolStripStatusLabel();
			splitContainer1 = new SplitContainer();
			lstvEvents = new ListView();
			colMsgType = new ColumnHeader();
			colDateTime = new ColumnHeader();
			colMsg = new ColumnHeader();
			colOperation = new ColumnHeader();
			lblDetailsCaption = new Label();
			rtxtDetails = new RichTextBox();
			sfdJournalArchive = new SaveFileDialog();
			tbrToolStrip.SuspendLayout();
			barStatusStrip.SuspendLayout();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			SuspendLayout();

			// imgList
			imgList.ImageStream = (ImageListStreamer)resources.GetObject("imgList.ImageStream");
			imgList.TransparentColor = Color.Magenta;
			imgList.Images.SetKeyName(0, "type_error.ico");
			imgList.Images.SetKeyName(1, "type_warning.ico");
			imgList.Images.SetKeyName(2, "type_info.ico");

			// tbrToolStrip
			tbrToolStrip.BackColor = SystemColors.Control;
			tbrToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			tbrToolStrip.Items.AddRange(new ToolStripItem[] {
				butRefresh,
				butClear,
				toolStripSeparator1,
				butCopy,
				butSaveToFile,
				toolStripSeparator2,
				butInformation,
				toolStripSeparator3,
				butWarning,
				toolStripSeparator4,
				butError,
				toolStripSeparator5,
				txtMessageText,
				butFilter,
				toolStripSeparator6,
				butDetailed});
			tbrToolStrip.Location = new Point(0, 0);
			tbrToolStrip.Name = "tbrToolStrip";
			tbrToolStrip.RenderMode = ToolStripRenderMode.System;
			tbrToolStrip.Size = new Size(834, 25);
			tbrToolStrip.TabIndex = 8;
			tbrToolStrip.Text = "toolStrip1";

			// butRefresh
			butRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
			butRefresh.Image = (Image)resources.GetObject("butRefresh.Image");
			butRefresh.ImageTransparentColor = Color.Magenta;
			butRefresh.Name = "butRefresh";
			butRefresh.Size = new Size(23, 22);
			butRefresh.Text = "toolStripButton1";
			butRefresh.ToolTipText = "Обновить";
			butRefresh.Click += new EventHandler(OnRefresh);

			// butClear
			butClear.DisplayStyle = ToolStripItemDisplayStyle.Image;
			butClear.Image = (Image)resources.GetObject("butClear.Image");
			butClear.ImageTransparentColor = Color.Magenta;
			butClear.Name = "butClear";
			butClear.Size = new Size(23, 22);
			butClear.Text = "toolStripButton2";
			butClear.ToolTipText = "Очистить";
			butClear.Click += new EventHandler(OnClear);

			// toolStripSeparator1
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(6, 25);

			// butCopy
			butCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
			butCopy.Image = (Image)resources.GetObject("butCopy.Image");
			butCopy.ImageTransparentColor = Color.Magenta;
			butCopy.Name = "butCopy";
			butCopy.Size = new Size(23, 22);
			butCopy.Text = "toolStripButton1";
			butCopy.Click += new EventHandler(butCopy_Click);

			// butSaveToFile
			butSaveToFile.DisplayStyle = ToolStripItemDisplayStyle.Image;
			butSaveToFile.Image = (Image)resources.GetObject("butSaveToFile.Image");
			butSaveToFile.ImageTransparentColor = Color.Magenta;
			butSaveToFile.Name = "butSaveToFile";
			butSaveToFile.Size = new Size(23, 22);
			butSaveToFile.Text = "toolStripButton1";
			butSaveToFile.Click += new EventHandler(butSaveToFile_Click);

			// toolStripSeparator2
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(6, 25);

			// butInformation
			butInformation.Image = (Image)resources.GetObject("butInformation.Image");
			butInformation.ImageTransparentColor = Color.Magenta;
			butInformation.Name = "butInformation";
			butInformation.Size = new Size(92, 22);
			butInformation.Text = "Информация";
			butInformation.Click += new EventHandler(butInformation_Click);

			// toolStripSeparator3
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new Size(6, 25);

			// butWarning
			butWarning.Image = (Image)resources.GetObject("butWarning.Image");
			butWarning.ImageTransparentColor = Color.Magenta;
			butWarning.Name = "butWarning";
			butWarning.Size = new Size(112, 22);
			butWarning.Text = "Предупреждение";
			butWarning.Click += new EventHandler(butInformation_Click);

			// toolStripSeparator4
			toolStripSeparator4.Name = "toolStripSeparator4";
			toolStripSeparator4.Size = new Size(6, 25);

			// butError
			butError.Image = (Image)resources.GetObject("butError.Image");
			butError.ImageTransparentColor = Color.Magenta;
			butError.Name = "butError";
			butError.Size = new Size(64, 22);
			butError.Text = "Ошибка";
			butError.Click += new EventHandler(butInformation_Click);

			// toolStripSeparator5
			toolStripSeparator5.Name = "toolStripSeparator5";
			toolStripSeparator5.Size = new Size(6, 25);

			// txtMessageText
			txtMessageText.Name = "txtMessageText";
			txtMessageText.Size = new Size(220, 25);
			txtMessageText.TextChanged += new EventHandler(txtMessageText_TextChanged);

			// butFilter
			butFilter.DisplayStyle = ToolStripItemDisplayStyle.Image;
			butFilter.Image = (Image)resources.GetObject("butFilter.Image");
			butFilter.ImageScaling = ToolStripItemImageScaling.None;
			butFilter.ImageTransparentColor = Color.Magenta;
			butFilter.Name = "butFilter";
			butFilter.Size = new Size(23, 22);
			butFilter.Text = "toolStripButton3";
			butFilter.ToolTipText = "Фильтр";
			butFilter.Click += new EventHandler(OnFilter);

			// toolStripSeparator6
			toolStripSeparator6.Name = "toolStripSeparator6";
			toolStripSeparator6.Size = new Size(6, 25);

			// butDetailed
			butDetailed.CheckOnClick = true;
			butDetailed.DisplayStyle = ToolStripItemDisplayStyle.Image;
			butDetailed.Image = (Image)resources.GetObject("butDetailed.Image");
			butDetailed.ImageTransparentColor = Color.Magenta;
			butDetailed.Name = "butDetailed";
			butDetailed.Size = new Size(23, 22);
			butDetailed.Text = "Подробней";
			butDetailed.Click += new EventHandler(butDetailed_Click);

			// barStatusStrip
			barStatusStrip.Items.AddRange(new ToolStripItem[] {
				tsslTotalRecords,
				tsslDisplayedRecords,
				tsslFiltersInfo});
			barStatusStrip.Location = new Point(0, 457);
			barStatusStrip.Name = "barStatusStrip";
			barStatusStrip.Size = new Size(834, 22);
			barStatusStrip.TabIndex = 10;
			barStatusStrip.Text = "statusStrip1";

			// tsslTotalRecords
			tsslTotalRecords.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
			tsslTotalRecords.Name = "tsslTotalRecords";
			tsslTotalRecords.Size = new Size(89, 17);
			tsslTotalRecords.Text = "tsslTotalRecords";

			// tsslDisplayedRecords
			tsslDisplayedRecords.Name = "tsslDisplayedRecords";
			tsslDisplayedRecords.Size = new Size(110, 17);
			tsslDisplayedRecords.Text = "tsslDisplayedRecords";

			// tsslFiltersInfo
			tsslFiltersInfo.BorderSides = ToolStripStatusLabelBorderSides.Left | ToolStripStatusLabelBorderSides.Right;
			tsslFiltersInfo.Name = "tsslFiltersInfo";
			tsslFiltersInfo.Size = new Size(73, 17);
			tsslFiltersInfo.Text = "tsslFiltersInfo";

			// splitContainer1
			splitContainer1.Dock = DockStyle.Fill;
			splitContainer1.Location = new Point(0, 25);
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Orientation = Orientation.Horizontal;
			splitContainer1.Panel1.Controls.Add(lstvEvents);
			splitContainer1.Panel1MinSize = 50;
			splitContainer1.Panel2.Controls.Add(lblDetailsCaption);
			splitContainer1.Panel2.Controls.Add(rtxtDetails);
			splitContainer1.Panel2MinSize = 50;
			splitContainer1.Size = new Size(834, 432);
			splitContainer1.SplitterDistance = 178;
			splitContainer1.TabIndex = 11;

			// lstvEvents
			lstvEvents.Columns.AddRange(new ColumnHeader[] {
				colMsgType,
				colDateTime,
				colMsg,
				colOperation});
			lstvEvents.Dock = DockStyle.Fill;
			lstvEvents.FullRowSelect = true;
			lstvEvents.HideSelection = false;
			lstvEvents.Location = new Point(0, 0);
			lstvEvents.MultiSelect = false;
			lstvEvents.Name = "lstvEvents";
			lstvEvents.Size = new Size(834, 178);
			lstvEvents.SmallImageList = imgList;
			lstvEvents.TabIndex = 10;
			lstvEvents.UseCompatibleStateImageBehavior = false;
			lstvEvents.View = View.Details;
			lstvEvents.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(OnItemSelectionChanged);

			// colMsgType
			colMsgType.Text = "Тип";
			colMsgType.Width = 120;

			// colDateTime
			colDateTime.Text = "Дата и время";
			colDateTime.Width = 140;

			// colMsg
			colMsg.Text = "Сообщение";
			colMsg.Width = 360;

			// colOperation
			colOperation.Text = "Операция";
			colOperation.Width = 170;

			// lblDetailsCaption
			lblDetailsCaption.AutoSize = true;
			lblDetailsCaption.Location = new Point(5, 5);
			lblDetailsCaption.Name = "lblDetailsCaption";
			lblDetailsCaption.Size = new Size(33, 12);
			lblDetailsCaption.TabIndex = 17;
			lblDetailsCaption.Text = "label1";

			// rtxtDetails
			rtxtDetails.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			rtxtDetails.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
			rtxtDetails.Location = new Point(0, 18);
			rtxtDetails.Name = "rtxtDetails";
			rtxtDetails.ReadOnly = true;
			rtxtDetails.Size = new Size(834, 232);
			rtxtDetails.TabIndex = 16;
			rtxtDetails.Text = " ";

			// sfdJournalArchive
			sfdJournalArchive.DefaultExt = "*.zip";

			// EventLogForm
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(834, 479);
			Controls.Add(splitContainer1);
			Controls.Add(tbrToolStrip);
			Controls.Add(barStatusStrip);
			Icon = (Icon)resources.GetObject("$this.Icon");
			KeyPreview = true;
			MinimizeBox = false;
			MinimumSize = new Size(400, 372);
			Name = "EventLogForm";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Журнал событий";
			Load += new EventHandler(OnLoad);
			FormClosed += new FormClosedEventHandler(EventLogForm_FormClosed);
			KeyPress += new KeyPressEventHandler(EventLogForm_KeyPress);
			tbrToolStrip.ResumeLayout(false);
			tbrToolStrip.PerformLayout();
			barStatusStrip.ResumeLayout(false);
			barStatusStrip.PerformLayout();
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			splitContainer1.Panel2.PerformLayout();
			splitContainer1.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
