/*
 * Provides a base comparison window that holds one editable descriptor set and lets the user
 * create, open, save, save under a new name and remove named sets, while subclasses supply storage
 * and editing through virtual hooks. Each menu handler checks a state property, runs an operation,
 * and wraps any exception in a VDECCompareWindowException that goes out through the
 * UnhandledException event instead of being rethrown. Events from the current set update the
 * status bar's name, changed marker and item count. Unsaved changes are checked before another set
 * is opened and before closing. InitForm must be called to attach the window to the main form, and
 * a completed close detaches it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDECompare
{
	// Базовая форма окна сравнения
	public class BaseCompareWindow : System.Windows.Forms.Form
	{
		/// <summary>
		/// Rejects a null main form before any field is written, then stores the number and cap and
		/// subscribes to the main form's Activated event; FormClosing removes that subscription
		/// only when the close actually goes ahead.
		/// </summary>
		public void InitForm(Form mainForm, uint formNumber, uint maxCount)
        {
            if (mainForm == null)
            {
                throw new ArgumentNullException("mainForm");
            }

            m_nFormNumber = formNumber;
            m_nMaxCount = maxCount;
            m_mainForm = mainForm;
            mainForm.Activated += new EventHandler(mainForm_Activated);
        }
		/// <summary>
		/// Empty hook that FormClosing calls after the unsaved-data check passes and before the
		/// main form's Activated handler is detached.
		/// </summary>
		protected virtual void DeInitForm() {}

        /// <summary>
        /// Brings a minimized window back to the state that Shown or Resize recorded, so a window
        /// minimized from maximized comes back maximized; otherwise does nothing.
        /// </summary>
        public void Restore()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = m_LastWindowState;
            }
        }

		/// <summary>
		/// The flag makes FormClosing skip the unsaved-data prompt, and nothing in this class
		/// clears it again.
		/// </summary>
		public void CloseWithoutSaving()
		{
			m_fCloseWOSaving = true;
			Close();
		}
		
        /// <summary>
        /// Appended to the caption in the Load handler.
        /// </summary>
        private uint m_nFormNumber;
		public uint FormNumber
		{
			get { return m_nFormNumber; }
		}
		public uint MaxCount
		{
			get { return m_nMaxCount; }
		}
		/// <summary>
		/// Stays 50 until InitForm replaces it, and is read only through MaxCount.
		/// </summary>
		protected uint m_nMaxCount = 50;
		
		/// <summary>
		/// The flag is set for the lifetime of the dialog and cleared in finally even if ShowDialog
		/// throws, so the main form's Activated handler forwards focus only while a dialog is open.
		/// </summary>
		protected DialogResult ShowModalForm(Form form)
		{
			try
			{
				m_fModalOpened = true;
				return form.ShowDialog(this);
			}
			finally
			{
				m_fModalOpened = false;
			}
		}
		/// <summary>
		/// Same flag handling as ShowModalForm, with this window as owner of the message box.
		/// </summary>
		protected DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			try
			{
				m_fModalOpened = true;
				return MessageBox.Show(this, text, caption, buttons, icon);
			}
			finally
			{
				m_fModalOpened = false;
			}
		}
		protected DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			try
			{
				m_fModalOpened = true;
				return MessageBox.Show(this, text, caption, buttons, icon, defaultButton);
			}
			finally
			{
				m_fModalOpened = false;
			}
		}
		
        private Form m_mainForm = null;
        /// <summary>
        /// Read by mainForm_Activated to decide whether the activation should be redirected.
        /// </summary>
        private bool m_fModalOpened = false;

        /// <summary>
        /// Follows the first owned form of each form, starting at this window, down to the last one
        /// and activates it; for example, if this owns dialog A and A owns B, then B is activated.
        /// If nothing is owned, the window itself is activated.
        /// </summary>
        private void mainForm_Activated(object sender, EventArgs e)
        {
            if (m_fModalOpened)
            {
                Form fLastModal = this;
                Form[] oForms = fLastModal.OwnedForms;
                while (oForms.Length > 0)
                {
                    fLastModal = oForms[0];
                    oForms = fLastModal.OwnedForms;
                }
                fLastModal.Activate();
            }
        }

		/// <summary>
		/// Last non-minimized window state, kept by Shown and Resize for use by Restore.
		/// </summary>
		private FormWindowState m_LastWindowState;
        /// <summary>
        /// The DesignMode exit keeps resource loading out of the designer. Localized texts are
        /// loaded before the caption and labels are set. The number and a closing bracket are
        /// appended to the current caption, so "Window [" with FormNumber 3 becomes "Window [3]".
        /// Clearing stChanged removes the placeholder text set by the designer.
        /// </summary>
        private void BaseCompareWindow_Load(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            
			LoadLocalizationData();
            Text = Text + FormNumber.ToString() + "]";
            stLabel.Text = (IsCollectionDefined) ? m_CurrentSet.Name : "";
            stChanged.Text = "";
        }
        /// <summary>
        /// Records the starting state so that Restore has a value even if the window is minimized
        /// before any Resize.
        /// </summary>
        private void BaseCompareWindow_Shown(object sender, EventArgs e)
        {
            m_LastWindowState = WindowState;
        }
		private void BaseCompareWindow_Resize(object sender, EventArgs e)
		{
			if (WindowState != FormWindowState.Minimized)
			{
				m_LastWindowState = WindowState;
			}
		}
		private bool m_fCloseWOSaving = false;
		/// <summary>
		/// A false result from the save check means the user cancelled or saving stopped, so the
		/// close is cancelled. Removing a new delegate instance works because delegates compare
		/// equal by target and method. An exception goes out through the event and leaves Cancel
		/// unset, so the window still closes.
		/// </summary>
		private void BaseCompareWindow_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				if (!m_fCloseWOSaving && !CheckCurrentDataSaving())
				{
					e.Cancel = true;
					return;
				}
			
				DeInitForm();
				if (m_mainForm != null)
				{
					m_mainForm.Activated -= new EventHandler(mainForm_Activated);
				}
			}
			catch (Exception ex)
			{
				ThrowException(new VDECCompareWindowException(ex, OperationType.Closing));
			}
		}
		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

        private void mnuView_DropDownOpening(object sender, EventArgs e)
        {
            mnuViewAlwaysOnTop.Checked = TopMost;
            mnuViewShowInTaskbar.Checked = ShowInTaskbar;
        }
        private void mnuViewAlwaysOnTop_CheckedChanged(object sender, EventArgs e)
        {
            TopMost = mnuViewAlwaysOnTop.Checked;
        }
        private void mnuViewShowInTaskbar_CheckedChanged(object sender, EventArgs e)
        {
            ShowInTaskbar = mnuViewShowInTaskbar.Checked;
        }

		/// <summary>
		/// Assigned by the subclass in CreateCurrentSet or LoadCurrentSet and null until then; the
		/// save paths and status handlers read it.
		/// </summary>
		protected EditableDescriptorSetBase m_CurrentSet = null;
		/// <summary>
		/// Taken from the warning dialog and reset whenever a set is created or loaded, so each new
		/// set warns again.
		/// </summary>
		private bool m_fSkipSavingWarning = false;

		/// <summary>
		/// Hooks for subclasses. CreateCurrentSet and LoadCurrentSet return true once they have
		/// assigned m_CurrentSet. GenerateFilteredDescriptorSetFromCurrentSet returns how many
		/// items will be saved, and 0 blocks saving.
		/// </summary>
		protected virtual bool CreateCurrentSet() {return false;}
		protected virtual bool LoadCurrentSet(string setName) {return false;}
		protected virtual void SavingSetData(string setName) {}
		protected virtual int GenerateFilteredDescriptorSetFromCurrentSet() {return 0;}

		/// <summary>
		/// Subscribes to the new set's events and then calls the count handler directly so the
		/// status bar shows the item count immediately.
		/// </summary>
		protected void CreateNewSet()
		{
			if (CreateCurrentSet())
			{
				m_CurrentSet.OnChangedSet     += new EditableDescriptorSetBase.OnChangedSetDelegate(CurrentSet_OnChangedSet);
				m_CurrentSet.OnChangedReset   += new EditableDescriptorSetBase.OnChangedResetDelegate(CurrentSet_OnChangedReset);
                m_CurrentSet.OnChanged += new EditableDescriptorSetBase.OnChangedDelegate(CurrentSet_OnChanged);
                CurrentSet_OnChanged(m_CurrentSet);
				m_fSkipSavingWarning = false;
			}
		}

        /// <summary>
        /// Checks unsaved data first so the current set can be saved or the action dropped before a
        /// name is asked for. A load failure is reported as a minimal warning, and the cursor is
        /// restored in finally on every path.
        /// </summary>
        private void OpenSetOperation()
        {
            if (!CheckCurrentDataSaving())
            {
                return;
            }

            OpenNameSelectionForm form = new OpenNameSelectionForm(SetNamesCollection);
            if (ShowModalForm(form) != DialogResult.OK)
            {
                return;
            }
            string setName = form.SetName;

			Cursor savedCursor = Cursor;
			try
			{
				Cursor = Cursors.WaitCursor;
				
                LoadSet(setName);
			}
			catch (Exception ex)
			{
				ThrowExceptionWarning(new VDECCompareWindowException(ex, OperationType.OpeningSet));
				return;
			}
            finally
            {
				Cursor = savedCursor;
            }
        }
        /// <summary>
        /// Wires the loaded set the same way CreateNewSet does, and also shows its name.
        /// </summary>
        private void LoadSet(string setName)
        {
            if (LoadCurrentSet(setName))
            {
		        m_CurrentSet.OnChangedSet     += new EditableDescriptorSetBase.OnChangedSetDelegate(CurrentSet_OnChangedSet);
		        m_CurrentSet.OnChangedReset   += new EditableDescriptorSetBase.OnChangedResetDelegate(CurrentSet_OnChangedReset);
                m_CurrentSet.OnChanged        += new EditableDescriptorSetBase.OnChangedDelegate(CurrentSet_OnChanged);
                CurrentSet_OnChanged(m_CurrentSet);
                stLabel.Text = m_CurrentSet.Name;
                m_fSkipSavingWarning = false;
            }
        }
        /// <summary>
        /// A set that has never been saved asks for a name, and an existing one keeps its own name.
        /// Returns false if filtering or the name dialog stops the save, which
        /// CheckCurrentDataSaving passes on to keep a close from going ahead.
        /// </summary>
        private bool SaveSetOperation()
        {
            if (!PrepareForSaving())
            {
                return false;
            }

            string theSetName = m_CurrentSet.Name;
            if (m_CurrentSet.IsNew)
            {
                if (!SelectSetNameForSaving(out theSetName))
                {
                    return false;
                }
            }

            SetSaving(theSetName);
            return true;
        }
        /// <summary>
        /// Always asks for a name, with the dialog prefilled with the current set's name.
        /// </summary>
        private bool SaveSetAsOperation()
        {
            if (!PrepareForSaving())
            {
                return false;
            }

            string theSetName = m_CurrentSet.Name;
            if (!SelectSetNameForSaving(out theSetName))
            {
                return false;
            }

            SetSaving(theSetName);
            return true;
        }
        /// <summary>
        /// Compares the filtered count with the set size. With 10 items: 0 kept gives the error box
        /// and no save; 7 kept shows the warning dialog unless the user chose to skip it earlier;
        /// 10 kept saves without a dialog.
        /// </summary>
        private bool PrepareForSaving()
        {
            int cMaxCount = GenerateFilteredDescriptorSetFromCurrentSet();
            if (cMaxCount == 0)
            {
                ShowMessageBox(m_msgErrorSavingAllSignalsAreRealtimeText, m_dlgErrorSavingAllSignalsAreRealtimeTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if (!m_fSkipSavingWarning && cMaxCount != m_CurrentSet.Count)
            {
                SaveSignalsWarningForm form = new SaveSignalsWarningForm();
                if (ShowModalForm(form) != DialogResult.OK)
                {
                    return false;
                }
                m_fSkipSavingWarning = form.IsSkipWarning;
            }
            return true;
        }
        /// <summary>
        /// The out parameter gets an empty string on cancel because it must be assigned on every
        /// path.
        /// </summary>
        private bool SelectSetNameForSaving(out string setName)
        {
            SaveNameSelectionForm form = new SaveNameSelectionForm(SetNamesCollection, m_CurrentSet.Name);
            if (ShowModalForm(form) == DialogResult.OK)
            {
                setName = form.SetName;
                return true;
            }
            else
            {
                setName = "";
                return false;
            }
        }
        /// <summary>
        /// Calls the set's OnSaving before the subclass writes the data, then reads the label text
        /// back from the set after both calls.
        /// </summary>
        private void SetSaving(string setName)
        {
            m_CurrentSet.OnSaving(setName);
            SavingSetData(setName);
            stLabel.Text = m_CurrentSet.Name;
        }
        /// <summary>
        /// Returns true when the caller may go on. Yes returns the save result, No returns true and
        /// Cancel returns false. A set with no changes that has been saved stores user settings,
        /// and any failure there is ignored so it never blocks the caller.
        /// </summary>
        private bool CheckCurrentDataSaving()
        {
            if (!IsCollectionDefined)
            {
                return true;
            }

            if (m_CurrentSet.IsChanged)
            {
                DialogResult res = ShowMessageBox(m_msgQuestionCloseWhenUnsavedDataText, m_dlgQuestionCloseWhenUnsavedDataTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    return SaveSetOperation();
                }
                if (res == DialogResult.No)
                {
                    return true;
                }
                return false;
            }
            if (m_CurrentSet.IsSaved)
            {
                try
                {
                    SaveUserSettingsOperation();
                }
                catch {}
            }
            return true;
        }
        protected virtual void SaveUserSettingsOperation() {}
        /// <summary>
        /// Passes each chosen name to RemoveSetFromCollection, and returns false only when the
        /// dialog is cancelled.
        /// </summary>
        private bool RemoveSetsOperation()
        {
            RemoveNamesSelectionForm form = new RemoveNamesSelectionForm(SetNamesCollection);
            if (ShowModalForm(form) != DialogResult.OK)
            {
                return false;
            }

            foreach (string name in form.NamesToRemove)
            {
                RemoveSetFromCollection(name);
            }
            return true;
        }
        private void mnuFileOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // DropDownClosed enables every item again so that shortcut keys reach Click, so
                // the real state has to be checked here too.
                if (!mnuFileOpen_State)
                {
                    return;
                }
                OpenSetOperation();
            }
            catch (Exception ex)
            {
                ThrowException(new VDECCompareWindowException(ex, OperationType.OpeningSet));
            }
        }
		private void mnuFileSave_Click(object sender, EventArgs e)
		{
			try
			{
				if (!mnuFileSave_State)
				{
					return;
				}
				SaveSetOperation();
			}
			catch (Exception ex)
			{
				ThrowException(new VDECCompareWindowException(ex, OperationType.SavingSet));
			}
		}
		private void mnuFileSaveAs_Click(object sender, EventArgs e)
		{
			try
			{
				if (!mnuFileSaveAs_State)
				{
					return;
				}
				SaveSetAsOperation();
			}
			catch (Exception ex)
			{
				ThrowException(new VDECCompareWindowException(ex, OperationType.SavingSet));
			}
		}
		private void mnuFileRemove_Click(object sender, EventArgs e)
		{
			try
			{
				if (!mnuFileRemove_State)
				{
					return;
				}
			    RemoveSetsOperation();
			}
			catch (Exception ex)
			{
				ThrowException(new VDECCompareWindowException(ex, OperationType.RemovingSets));
			}
		}
		/// <summary>
		/// Items are enabled only while the menu is open; the dropdown shows which operations are
		/// valid at that moment.
		/// </summary>
		private void mnuFile_DropDownOpening(object sender, EventArgs e)
		{
			try
			{
				mnuFileOpen.Enabled = mnuFileOpen_State;
				mnuFileSave.Enabled = mnuFileSave_State;
				mnuFileSaveAs.Enabled = mnuFileSaveAs_State;
				mnuFileRemove.Enabled = mnuFileRemove_State;
			}
			catch (Exception ex)
			{
				ThrowException(new VDECCompareWindowException(ex, OperationType.MenuOpening));
			}
		}
        /// <summary>
        /// A disabled menu item does not process its shortcut key, so every item is enabled again
        /// once the menu closes.
        /// </summary>
        private void mnuFile_DropDownClosed(object sender, EventArgs e)
        {
            mnuFileOpen.Enabled = true;
            mnuFileSave.Enabled = true;
            mnuFileSaveAs.Enabled = true;
            mnuFileRemove.Enabled = true;
        }

        /// <summary>
        /// Clears the changed marker when the set reports its changes reset.
        /// </summary>
        private void CurrentSet_OnChangedReset()
        {
            if (IsCollectionDefined)
            {
                stChanged.Text = "";
            }
        }
        private void CurrentSet_OnChangedSet()
        {
            if (IsCollectionDefined)
            {
                stChanged.Text = m_txtChangedText;
            }
        }

        /// <summary>
        /// Picks one of four format strings from the last two digits of the count: 1 gives Text1;
        /// 21 gives 21 % 100 = 21, tens 2, units 1, so Text1m; 11 has tens 1 and gives Text5_20; 23
        /// gives Text2_4; 112 gives 12 and so Text5_20.
        /// </summary>
        private void CurrentSet_OnChanged(EditableDescriptorSetBase sender)
        {
            string txt = m_txtNItemsText1;
            int n = sender.Count;
            if (n != 1)
            {
                txt = m_txtNItemsText5_20;
                int n100 = n % 100;
                if (n100 / 10 != 1)
                {
                    int n10 = n100 % 10;
                    if (n10 == 1)
                    {
                        txt = m_txtNItemsText1m;
                    }
                    else if ((n10 >= 2) && (n10 <= 4))
                    {
                        txt = m_txtNItemsText2_4;
                    }
                }
            }

            // Formats the chosen string with the count as its first argument, and leaves the label
            // empty for an empty set.
            stNone.Text = (sender.Count > 0) ? String.Format(txt, sender.Count) : "";
        }

		private bool mnuFileOpen_State
		{
			get { return IsCollectionDefined; }
		}
		/// <summary>
		/// Save needs a set that has items and unsaved changes, while Save As needs only items.
		/// </summary>
		private bool mnuFileSave_State
		{
			get { return IsCollectionDefined && (m_CurrentSet.Count > 0) && m_CurrentSet.IsChanged; }
		}
		private bool mnuFileSaveAs_State
		{
			get { return IsCollectionDefined && (m_CurrentSet.Count > 0); }
		}
		private bool mnuFileRemove_State
		{
			get { return IsCollectionDefined; }
		}
        /// <summary>
        /// With the default false, every File item is disabled and CheckCurrentDataSaving passes at
        /// once.
        /// </summary>
        protected virtual bool IsCollectionDefined {get {return false;}}
        protected virtual StringCollection SetNamesCollection {get {return null;}}
        protected virtual bool RemoveSetFromCollection(string setName) {return false;}

        protected virtual void OperationCopy() {}
        protected virtual void OperationPaste() {}
        protected virtual void OperationRemove() {}
        protected virtual void OperationClear() {}

        /// <summary>
        /// A VDECCompareWindowException from the override is passed on unchanged, and any other
        /// exception is wrapped with the operation type.
        /// </summary>
        private void mnuEditCopy_Click(object sender, EventArgs e)
        {
            try
            {
                if (!mnuEditCopy_State)
                {
                    return;
                }
                OperationCopy();
            }
            catch (VDECCompareWindowException cw_ex)
            {
                ThrowException(cw_ex);
            }
            catch (Exception ex)
            {
                ThrowException(new VDECCompareWindowException(ex, OperationType.CopyDataToClipboard));
            }
        }
        private void mnuEditPaste_Click(object sender, EventArgs e)
        {
            try
            {
                if (!mnuEditPaste_State)
                {
                    return;
                }

                OperationPaste();
            }
            catch (VDECCompareWindowException cw_ex)
            {
                ThrowException(cw_ex);
            }
            catch (Exception ex)
            {
                ThrowException(new VDECCompareWindowException(ex, OperationType.PasteDataFromClipboard));
            }
        }
        private void mnuEditRemove_Click(object sender, EventArgs e)
        {
            try
            {
                if (!mnuEditRemove_State)
                {
                    return;
                }
                OperationRemove();
            }
            catch (VDECCompareWindowException cw_ex)
            {
                ThrowException(cw_ex);
            }
            catch (Exception ex)
            {
                ThrowException(new VDECCompareWindowException(ex, OperationType.RemoveFromComparing));
            }
        }
        /// <summary>
        /// The cursor is saved and restored in finally, so an override that sets a wait cursor
        /// leaves it as it was, whether it succeeds or throws.
        /// </summary>
        private void mnuEditClear_Click(object sender, EventArgs e)
        {
            Cursor savedCursor = Cursor;
            try
            {
				if (!mnuEditClear_State)
				{
					return;
				}
				OperationClear();
            }
            catch (VDECCompareWindowException cw_ex)
            {
                ThrowException(cw_ex);
            }
            catch (Exception ex)
            {
                ThrowException(new VDECCompareWindowException(ex, OperationType.RemoveFromComparing));
            }
            finally
			{
				Cursor = savedCursor;
			}
        }

        private void mnuEdit_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                mnuEditCopy.Enabled = mnuEditCopy_State;
                mnuEditPaste.Enabled = mnuEditPaste_State;
                mnuEditRemove.Enabled = mnuEditRemove_State;
                mnuEditClear.Enabled = mnuEditClear_State;
            }
            catch (Exception ex)
            {
                ThrowException(new VDECCompareWindowException(ex, OperationType.MenuOpening));
            }
        }
        private void mnuEdit_DropDownClosed(object sender, EventArgs e)
        {
            mnuEditCopy.Enabled = true;
            mnuEditPaste.Enabled = true;
            mnuEditRemove.Enabled = true;
            mnuEditClear.Enabled = true;
        }

        /// <summary>
        /// Default false disables all Edit items and makes their handlers return without doing
        /// anything.
        /// </summary>
        protected virtual bool mnuEditCopy_State { get { return false; } }
        protected virtual bool mnuEditPaste_State { get { return false; } }
        protected virtual bool mnuEditRemove_State { get { return false; } }
        protected virtual bool mnuEditClear_State { get { return false; } }

		public delegate void UnhandledExceptionDelegate(object sender, VDClientException ex);
        private UnhandledExceptionDelegate m_UnhandledException;

		/// <summary>
		/// Synchronized accessors lock the instance while handlers are added or removed.
		/// </summary>
		public event UnhandledExceptionDelegate UnhandledException
		{
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add {m_UnhandledException += value;}
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove {m_UnhandledException -= value;}
		}

        /// <summary>
        /// Nothing is thrown: the exception goes to subscribers, and when there are none nothing
        /// happens.
        /// </summary>
        protected void ThrowException(VDECCompareWindowException cwex)
        {
            if (m_UnhandledException != null)
            {
                m_UnhandledException(this, cwex);
            }
        }

        /// <summary>
        /// Marks the exception as a warning with a minimal report before raising it.
        /// </summary>
        protected void ThrowExceptionWarning(VDECCompareWindowException cwex)
        {
            cwex.MessageType = MessageType.Warning;
            cwex.ReportType = ReportType.Minimal;

            if (m_UnhandledException != null)
            {
                m_UnhandledException(this, cwex);
            }
        }
		/// <summary>
		/// Only m_txtChangedText is loaded in this class; the protected strings are read here but
		/// not assigned here.
		/// </summary>
		protected string m_dlgErrorLoadingDataSetTitle;
		protected string m_msgErrorLoadingDataSetText;
		protected string m_dlgErrorSavingAllSignalsAreRealtimeTitle;
		protected string m_msgErrorSavingAllSignalsAreRealtimeText;
		protected string m_dlgQuestionCloseWhenUnsavedDataTitle;
		protected string m_msgQuestionCloseWhenUnsavedDataText;
		private string m_txtChangedText;
		protected string m_txtNItemsText1;
		protected string m_txtNItemsText1m;
		protected string m_txtNItemsText2_4;
		protected string m_txtNItemsText5_20;
		protected string m_txtNewSetNameText;
		protected string m_msgRemoveAreYouSureText;
		protected string m_dlgRemoveAreYouSureTitle;
		protected string m_msgRemoveAllAreYouSureText;
		protected string m_dlgRemoveAllAreYouSureTitle;
        /// <summary>
        /// Sets the menu captions from resource keys, loads the exception texts, and then loads the
        /// changed-marker text that CurrentSet_OnChangedSet uses.
        /// </summary>
        private void LoadLocalizationData()
        {
            mnuFile.Text = ResourceLoaderStr.GetString("mnuFileText");
            mnuEdit.Text = ResourceLoaderStr.GetString("mnuEditText");
            mnuView.Text = ResourceLoaderStr.GetString("mnuViewText");
            mnuFileOpen.Text = ResourceLoaderStr.GetString("mnuFileOpenText");
            mnuFileSave.Text = ResourceLoaderStr.GetString("mnuFileSaveText");
            mnuFileSaveAs.Text = ResourceLoaderStr.GetString("mnuFileSaveAsText");
            mnuFileRemove.Text = ResourceLoaderStr.GetString("mnuFileRemoveText");
            mnuFileClose.Text = ResourceLoaderStr.GetString("mnuFileCloseText");
            mnuEditCopy.Text = ResourceLoaderStr.GetString("mnuEditCopyText");
            mnuEditPaste.Text = ResourceLoaderStr.GetString("mnuEditPasteText");
            mnuEditRemove.Text = ResourceLoaderStr.GetString("mnuEditRemoveText");
            mnuEditClear.Text = ResourceLoaderStr.GetString("mnuEditClearText");
            mnuViewAlwaysOnTop.Text = ResourceLoaderStr.GetString("mnuViewAlwaysOnTopText");
            mnuViewShowInTaskbar.Text = ResourceLoaderStr.GetString("mnuViewShowInTaskbarText");
            mnuViewSelectionWindow.Text = ResourceLoaderStr.GetString("mnuViewSelectionWindowText");

            VDECCompareWindowException.LoadLocalizationData();
            m_txtChangedText = ResourceLoaderStr.GetString("txtChangedText");
        }

		#region Designer generated code
		
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.MenuStrip menuStrip_MainMenu;
		protected System.Windows.Forms.ToolStripMenuItem mnuFile;
		protected System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
		protected System.Windows.Forms.ToolStripMenuItem mnuFileSave;
		protected System.Windows.Forms.ToolStripMenuItem mnuFileSaveAs;
		protected System.Windows.Forms.ToolStripMenuItem mnuEdit;
		protected System.Windows.Forms.ToolStripMenuItem mnuView;
		protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		protected System.Windows.Forms.ToolStripMenuItem mnuFileClose;
		protected System.Windows.Forms.ToolStripMenuItem mnuEditCopy;
		protected System.Windows.Forms.ToolStripMenuItem mnuEditPaste;
		protected System.Windows.Forms.ToolStripMenuItem mnuEditRemove;
        protected System.Windows.Forms.ToolStripMenuItem mnuViewSelectionWindow;
		protected System.Windows.Forms.StatusStrip statusStrip;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        protected System.Windows.Forms.ToolStripStatusLabel stLabel;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        protected System.Windows.Forms.ToolStripMenuItem mnuFileRemove;
        protected System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        protected System.Windows.Forms.ToolStripMenuItem mnuEditClear;
        protected System.Windows.Forms.ToolStripStatusLabel stChanged;
        protected System.Windows.Forms.ToolStripStatusLabel stNone;
        private ToolStripMenuItem mnuViewAlwaysOnTop;
        private ToolStripMenuItem mnuViewShowInTaskbar;
        private ToolStripSeparator toolStripSeparator5;
		/// <summary>
		/// Internal, so only types in this assembly can create or derive from the window directly.
		/// </summary>
		internal BaseCompareWindow()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();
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
		/// Builds the menus and status bar and wires Load, Shown, Resize and FormClosing. It sets
		/// shortcuts Ctrl+O, Ctrl+S, Ctrl+C, Ctrl+V and Delete, hides the Selection Window item
		/// with its separator, and leaves the window out of the taskbar by default.
		/// </summary>
		private void InitializeComponent()
		{
            this.menuStrip_MainMenu = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditClear = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewShowInTaskbar = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewAlwaysOnTop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewSelectionWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.stLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.stChanged = new System.Windows.Forms.ToolStripStatusLabel();
            this.stNone = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip_MainMenu.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip_MainMenu
            // 
            this.menuStrip_MainMenu.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip_MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView});
            this.menuStrip_MainMenu.Location = new System.Drawing.Point(0, 0);
            this.menuStrip_MainMenu.Name = "menuStrip_MainMenu";
            this.menuStrip_MainMenu.Size = new System.Drawing.Size(833, 24);
            this.menuStrip_MainMenu.TabIndex = 0;
            this.menuStrip_MainMenu.Text = "menuStrip_Main";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileOpen,
            this.mnuFileSave,
            this.mnuFileSaveAs,
            this.toolStripSeparator3,
            this.mnuFileRemove,
            this.toolStripSeparator1,
            this.mnuFileClose});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(35, 20);
            this.mnuFile.Text = "File";
            this.mnuFile.DropDownOpening += new System.EventHandler(this.mnuFile_DropDownOpening);
            this.mnuFile.DropDownClosed += new System.EventHandler(this.mnuFile_DropDownClosed);
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.mnuFileOpen.Size = new System.Drawing.Size(163, 22);
            this.mnuFileOpen.Text = "Open...";
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
            // 
            // mnuFileSave
            // 
            this.mnuFileSave.Name = "mnuFileSave";
            this.mnuFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.mnuFileSave.Size = new System.Drawing.Size(163, 22);
            this.mnuFileSave.Text = "Save";
            this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
            // 
            // mnuFileSaveAs
            // 
            this.mnuFileSaveAs.Name = "mnuFileSaveAs";
            this.mnuFileSaveAs.Size = new System.Drawing.Size(163, 22);
            this.mnuFileSaveAs.Text = "Save As...";
            this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveAs_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(160, 6);
            // 
            // mnuFileRemove
            // 
            this.mnuFileRemove.Name = "mnuFileRemove";
            this.mnuFileRemove.Size = new System.Drawing.Size(163, 22);
            this.mnuFileRemove.Text = "Remove...";
            this.mnuFileRemove.Click += new System.EventHandler(this.mnuFileRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(160, 6);
            // 
            // mnuFileClose
            // 
            this.mnuFileClose.Name = "mnuFileClose";
            this.mnuFileClose.Size = new System.Drawing.Size(163, 22);
            this.mnuFileClose.Text = "Close";
            this.mnuFileClose.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditCopy,
            this.mnuEditPaste,
            this.toolStripSeparator2,
            this.mnuEditRemove,
            this.toolStripSeparator4,
            this.mnuEditClear});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(37, 20);
            this.mnuEdit.Text = "Edit";
            this.mnuEdit.DropDownOpening += new System.EventHandler(this.mnuEdit_DropDownOpening);
            this.mnuEdit.DropDownClosed += new System.EventHandler(this.mnuEdit_DropDownClosed);
            // 
            // mnuEditCopy
            // 
            this.mnuEditCopy.Name = "mnuEditCopy";
            this.mnuEditCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.mnuEditCopy.Size = new System.Drawing.Size(150, 22);
            this.mnuEditCopy.Text = "Copy";
            this.mnuEditCopy.Click += new System.EventHandler(this.mnuEditCopy_Click);
            // 
            // mnuEditPaste
            // 
            this.mnuEditPaste.Name = "mnuEditPaste";
            this.mnuEditPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.mnuEditPaste.Size = new System.Drawing.Size(150, 22);
            this.mnuEditPaste.Text = "Paste";
            this.mnuEditPaste.Click += new System.EventHandler(this.mnuEditPaste_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(147, 6);
            // 
            // mnuEditRemove
            // 
            this.mnuEditRemove.Name = "mnuEditRemove";
            this.mnuEditRemove.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.mnuEditRemove.Size = new System.Drawing.Size(150, 22);
            this.mnuEditRemove.Text = "Remove";
            this.mnuEditRemove.Click += new System.EventHandler(this.mnuEditRemove_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(147, 6);
            // 
            // mnuEditClear
            // 
            this.mnuEditClear.Name = "mnuEditClear";
            this.mnuEditClear.Size = new System.Drawing.Size(150, 22);
            this.mnuEditClear.Text = "Clear";
            this.mnuEditClear.Click += new System.EventHandler(this.mnuEditClear_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewShowInTaskbar,
            this.mnuViewAlwaysOnTop,
            this.toolStripSeparator5,
            this.mnuViewSelectionWindow});
            this.mnuView.Name = "mnuView";
            this.mnuView.Size = new System.Drawing.Size(41, 20);
            this.mnuView.Text = "View";
            this.mnuView.DropDownOpening += new System.EventHandler(this.mnuView_DropDownOpening);
            // 
            // mnuViewShowInTaskbar
            // 
            this.mnuViewShowInTaskbar.CheckOnClick = true;
            this.mnuViewShowInTaskbar.Name = "mnuViewShowInTaskbar";
            this.mnuViewShowInTaskbar.Size = new System.Drawing.Size(181, 22);
            this.mnuViewShowInTaskbar.Text = "Show in taskbar";
            this.mnuViewShowInTaskbar.CheckedChanged += new System.EventHandler(this.mnuViewShowInTaskbar_CheckedChanged);
            // 
            // mnuViewAlwaysOnTop
            // 
            this.mnuViewAlwaysOnTop.CheckOnClick = true;
            this.mnuViewAlwaysOnTop.Name = "mnuViewAlwaysOnTop";
            this.mnuViewAlwaysOnTop.Size = new System.Drawing.Size(181, 22);
            this.mnuViewAlwaysOnTop.Text = "Always on top";
            this.mnuViewAlwaysOnTop.CheckedChanged += new System.EventHandler(this.mnuViewAlwaysOnTop_CheckedChanged);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(178, 6);
            this.toolStripSeparator5.Visible = false;
            // 
            // mnuViewSelectionWindow
            // 
            this.mnuViewSelectionWindow.Name = "mnuViewSelectionWindow";
            this.mnuViewSelectionWindow.Size = new System.Drawing.Size(181, 22);
            this.mnuViewSelectionWindow.Text = "Selection Window...";
            this.mnuViewSelectionWindow.Visible = false;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stLabel,
            this.stChanged,
            this.stNone});
            this.statusStrip.Location = new System.Drawing.Point(0, 551);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(833, 22);
            this.statusStrip.TabIndex = 1;
            // 
            // stLabel
            // 
            this.stLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.stLabel.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stLabel.Name = "stLabel";
            this.stLabel.Size = new System.Drawing.Size(376, 17);
            this.stLabel.Spring = true;
            this.stLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // stChanged
            // 
            this.stChanged.AutoSize = false;
            this.stChanged.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.stChanged.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stChanged.Name = "stChanged";
            this.stChanged.Size = new System.Drawing.Size(65, 17);
            this.stChanged.Text = "Изменён";
            // 
            // stNone
            // 
            this.stNone.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.stNone.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.stNone.Name = "stNone";
            this.stNone.Size = new System.Drawing.Size(376, 17);
            this.stNone.Spring = true;
            this.stNone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BaseCompareWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(833, 573);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip_MainMenu);
            this.MainMenuStrip = this.menuStrip_MainMenu;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "BaseCompareWindow";
            this.ShowInTaskbar = false;
            this.Text = "Compare Window";
            this.Load += new System.EventHandler(this.BaseCompareWindow_Load);
            this.Shown += new System.EventHandler(this.BaseCompareWindow_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseCompareWindow_FormClosing);
            this.Resize += new System.EventHandler(this.BaseCompareWindow_Resize);
            this.menuStrip_MainMenu.ResumeLayout(false);
            this.menuStrip_MainMenu.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }
}
