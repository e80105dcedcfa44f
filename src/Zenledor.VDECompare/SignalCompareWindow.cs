/*
 * Hosts an ActiveX signal viewer inside a docked panel and manages which signals are shown side by
 * side for comparison. Signals arrive by drag-and-drop, clipboard paste or the public
 * AddDataToCompare overloads. Each one passes a duplicate check and a capacity check against
 * m_nMaxCount, is loaded into the viewer through the SVODataLoader, and is recorded in the current
 * editable descriptor set unless m_fDisableAddToSet is true. Named sets live in the collection
 * passed to the data-source InitForm: loading one clears the viewer, re-adds the set's signal data
 * without recording it again, and restores the viewer's saved user properties from a byte array.
 * Saving filters the current set against the collection, attaches the viewer's user properties and
 * adds or replaces the named entry. The long pass-through region forwards viewer configuration
 * calls and wraps every failure as a Configuration error.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;


using Zenledor.VDECommon;
using Zenledor.DomainObjects;
using AxASTD_SVO;
using ASTD_SVO;


namespace Zenledor.VDECompare
{
	/// <summary>
	/// Контрол окно сравнения сигналов.
	/// </summary>
	public sealed class SignalCompareWindow: BaseCompareWindow, ISignalCompare
	{
		/// <summary>
		/// Worker обьект.
		/// </summary>
		private SVOWorker				m_Worker;
		/// <summary>
		/// ActiveX контрол.
		/// </summary>
		private IAstd_SignalViewObject	m_SVO;
		/// <summary>
		/// Коллекция наборов сигналов.
		/// </summary>
		private ICollectionOfSignalSetsFilteredByDataSource	m_SignalsCollection;
		/// <summary>
		/// Источник данных.
		/// </summary>
		private ICompareSignalDataSource	m_DataSource;

		/// <summary>
		/// Отображение (компоновка) элементов окна.
		/// </summary>
		private System.Windows.Forms.Panel axPanel;
		/// <summary>
		/// Обязательная переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Разрешить (false)/запретить (true) добавление в группу при добавлении сигнала на сравнение.
		/// </summary>
		private bool m_fDisableAddToSet;
		/// <summary>
		/// Отфильтрованный дескриптор группы сигналов.
		/// </summary>
		private DescriptorSet<SignalDescriptor> m_FilteredSet;
		/// <summary>
		/// Обьект, отвечающий за загрузку данных в Active X контрол.
		/// </summary>
		private SVODataLoader			m_DataLoader;

		#region Локализация контрола окна
		/// <summary>
		/// The eight strings below are filled once by LoadLocalizationData; the two Max texts are
		/// later used as format strings, with m_nMaxCount substituted for the first placeholder.
		/// </summary>
		private string					m_dlgAddDataToCompareAlreadyExistTitle;
		private string					m_msgAddDataToCompareAlreadyExistText;
		private string					m_dlgAddDataToCompareMaxTitle;
		private string					m_msgAddDataToCompareMaxText;
		private string					m_dlgAddDataToCompareManyAlreadyExistTitle;
		private string					m_msgAddDataToCompareManyAlreadyExistText;
		private string					m_dlgAddDataToCompareManyMaxTitle;
		private string					m_msgAddDataToCompareManyMaxText;
		#endregion

		/// <summary>
		/// Конструктор.
		/// </summary>
		public SignalCompareWindow()
		{
			// Must run first so that axPanel exists; the later localization call then overwrites
			// the designer's fixed window title with the localized one.
			InitializeComponent();

			// Runs for every instance, so the message fields are set before any add operation can
			// show a box.
			LoadLocalizationData();
		}

		#region ISignalCompare methods

		/// <summary>
		/// Инициализация формы.
		/// </summary>
		/// <param name="mainForm">Главное окно для окна сравнения.</param>
		/// <param name="formNumber">Номер окна.</param>
		/// <param name="maxCount">Максимальное возможное количество элементов на сравнении.</param>
		/// <param name="sigColl">Коллекция наборов сигналов.</param>
		/// <param name="dataSource">Источник данных.</param>
		/// <param name="calcNotation">Система единиц измерения.</param>
		public void		InitForm(Form mainForm, uint formNumber, uint maxCount,
			ICollectionOfSignalSetsFilteredByDataSource sigColl, ICompareSignalDataSource dataSource, CalcNotations calcNotation)
		{
			// Both arguments are checked before anything else runs, so a null argument leaves the
			// window without a viewer and without a collection.
			if ( sigColl == null )
				throw new ArgumentNullException("sigColl");
			if ( dataSource == null )
				throw new ArgumentNullException("dataSource");

			// Creates m_Worker and the viewer; the unit and reference-level calls below depend on
			// m_Worker.ViewObject already existing.
			InitForm(mainForm, formNumber, maxCount);

			// CalcNotations.MSC selects the metric system; every other notation value falls
			// through to imperial.
			m_Worker.ViewObject.setSystemOfUnits((calcNotation == CalcNotations.MSC) ? EN_CALC_NOTATIONS_tag.NOTAT_METRIC :
				EN_CALC_NOTATIONS_tag.NOTAT_IMPERIAL);

			double	maxVelocity, maxAccel, maxFreq;
			// The reference levels for the chosen notation come back as three out values and are
			// passed to the viewer together with the fixed value 20.
			CommonRoutines.GetReferenceLevels(calcNotation, out maxVelocity, out maxAccel, out maxFreq);
			m_Worker.ViewObject.setTransParamsToDb(maxVelocity, maxAccel, maxFreq, 20);

			// Assigned only after every viewer call above has succeeded, so if one of them throws,
			// IsCollectionDefined stays false and SetNamesCollection keeps returning null.
			m_DataSource = dataSource;
			m_SignalsCollection = sigColl;
		}
		#endregion

		/// <summary>
		/// Creates the signal viewer inside axPanel and the loader that feeds it. Any failure is
		/// wrapped as an Initialization error.
		/// </summary>
		public void		InitForm(Form mainForm, uint formNumber, uint maxCount)
		{
			// The try also covers the base initialization, so a failure anywhere in setup surfaces
			// as a single Initialization exception.
			try
			{
				base.InitForm(mainForm, formNumber, maxCount);

				m_Worker = new SVOWorker();
				// The ActiveX control is created as a child of axPanel, which the designer docks
				// to fill the window.
				m_Worker.CreateActiveX(axPanel);
				m_Worker.SetupLanguage();
				// Drops are handled by the DragEnter and DragDrop handlers that
				// InitializeComponent attaches to axPanel, which route through the same duplicate
				// and capacity checks as paste.
				m_Worker.DisableAxDragAndDrop();

				m_DataLoader = new SVODataLoader();
				// The loader is subscribed before any signal is loaded, so it sees every
				// active-signal change that Copy, Remove and the menu-state properties later query
				// it about.
				m_Worker.SetActiveSignalChangedEvent(new ASTD_SVO._IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler(m_DataLoader.ActiveSignalChangedEventHandler));

				// m_SVO doubles as the "initialized" marker: the menu states, drag check and
				// CheckDataComparing all return false while it is null.
				m_SVO = m_Worker.ViewObject;

				// Runs last, once the viewer and the loader exist.
				CreateNewSet();
			}
			catch (Exception excp)
			{
				// Wraps any exception, including one thrown by the base initialization, with the
				// Initialization operation type.
				throw new VDECCompareWindowException(excp, OperationType.Initialization);
			}
		}

		/// <summary>
		/// Деинициализация формы.
		/// </summary>
		protected override void		DeInitForm()
		{
			// The viewer is shut down before the worker destroys the ActiveX host; nulling each
			// field makes a second call a no-op and turns the m_SVO-guarded menu states off.
			if ( m_SVO != null )
			{
				m_SVO.shutDown();
				m_SVO = null;
			}

			if ( m_Worker != null )
			{
				m_Worker.DestroyActiveX();
				m_Worker = null;
			}
		}

		/// <summary>
		/// Установить пользовательские данные в Active X контрол.
		/// </summary>
		/// <param name="UserPropData">Массив байтов, представляющий структуру данных.</param>
		private void	SetUserProp(byte[] UserPropData)
		{
			// The byte array is turned into a storage object so that loadUserProp can read it;
			// this is the reverse of GetUserProp.
			StorageWrapper	sw = new StorageWrapper();
			sw.AsByteArray = UserPropData;

			// Goes through the wrapper, so a viewer failure is raised as a Configuration
			// exception.
			loadUserProp(sw.Storage);
		}

		/// <summary>
		/// Получить пользовательские данные из Active X контрола.
		/// </summary>
		/// <returns>Массив байтов, представляющий структуру данных.</returns>
		private byte[]	GetUserProp()
		{
			// An empty wrapper is created, the viewer writes its user properties into its storage,
			// and the result is read back as bytes for SavingSetData.
			StorageWrapper	sw = new StorageWrapper();

			saveUserProp(sw.Storage);

			return sw.AsByteArray;
		}

		/// <summary>
		/// Загрузка локализованных строк.
		/// </summary>
		private void	LoadLocalizationData()
		{
			// Common Text
			Text = ResourceLoaderStr.GetString("frmSignalCompareWindowTitleText");
			Icon = ResourceLoaderGra.GetIcon("SignalsCompareViewer");

			// The five helper dialogs are localized for the signal compare window type, so they
			// show signal-specific wording.
			OpenNameSelectionForm.LoadLocalizationData(enCompareWindowsType.CwtSignalCompareWindow);
			SaveNameSelectionForm.LoadLocalizationData(enCompareWindowsType.CwtSignalCompareWindow);
			SaveSignalsWarningForm.LoadLocalizationData(enCompareWindowsType.CwtSignalCompareWindow);
			RemoveNamesSelectionForm.LoadLocalizationData(enCompareWindowsType.CwtSignalCompareWindow);
			RemoveSetsWarningForm.LoadLocalizationData(enCompareWindowsType.CwtSignalCompareWindow);

			// The loader's strings are loaded through a static call, once per window construction.
			SVODataLoader.LoadLocalizationData();

			// Add Signals To Compare section
			m_msgAddDataToCompareMaxText = ResourceLoaderStr.GetString("msgSignalAddDataToCompareMaxText");
			// Shown by the single-signal add when the limit is reached; formatted with
			// m_nMaxCount.
			m_dlgAddDataToCompareMaxTitle = ResourceLoaderStr.GetString("dlgSignalAddDataToCompareMaxTitle");
			m_msgAddDataToCompareManyMaxText = ResourceLoaderStr.GetString("msgSignalAddDataToCompareManyMaxText");
			m_dlgAddDataToCompareManyMaxTitle = ResourceLoaderStr.GetString("dlgSignalAddDataToCompareManyMaxTitle");

			// The AlreadyExist pair is used when one dropped signal is already loaded; the
			// ManyAlreadyExist pair is used when no signal in a batch is new.
			m_msgAddDataToCompareAlreadyExistText = ResourceLoaderStr.GetString("msgSignalAddDataToCompareAlreadyExistText");
			m_dlgAddDataToCompareAlreadyExistTitle = ResourceLoaderStr.GetString("dlgSignalAddDataToCompareAlreadyExistTitle");
			m_msgAddDataToCompareManyAlreadyExistText = ResourceLoaderStr.GetString("msgSignalAddDataToCompareManyAlreadyExistText");
			m_dlgAddDataToCompareManyAlreadyExistTitle = ResourceLoaderStr.GetString("dlgSignalAddDataToCompareManyAlreadyExistTitle");

			// Remove Signals From Compare section
			m_msgRemoveAreYouSureText = ResourceLoaderStr.GetString("msgSignalRemoveAreYouSureText");
			m_dlgRemoveAreYouSureTitle = ResourceLoaderStr.GetString("dlgSignalRemoveAreYouSureTitle");
			m_msgRemoveAllAreYouSureText = ResourceLoaderStr.GetString("msgSignalRemoveAllAreYouSureText");
			m_dlgRemoveAllAreYouSureTitle = ResourceLoaderStr.GetString("dlgSignalRemoveAllAreYouSureTitle");

			// Signal Compare Window section
			m_txtNewSetNameText = ResourceLoaderStr.GetString("txtSignalNewSetNameText");
			m_txtNItemsText1 = ResourceLoaderStr.GetString("txtSignalNItemsText1");
			m_txtNItemsText1m = ResourceLoaderStr.GetString("txtSignalNItemsText1m");
			m_txtNItemsText2_4 = ResourceLoaderStr.GetString("txtSignalNItemsText2to4");
			m_txtNItemsText5_20 = ResourceLoaderStr.GetString("txtSignalNItemsText5to20");
			m_dlgErrorLoadingDataSetTitle = ResourceLoaderStr.GetString("dlgSignalErrorLoadingDataSetTitle");
			m_msgErrorLoadingDataSetText = ResourceLoaderStr.GetString("msgSignalErrorLoadingDataSetText");

			// Dialogs Text
			m_dlgErrorSavingAllSignalsAreRealtimeTitle = ResourceLoaderStr.GetString("dlgSignalErrorSavingAllSignalsAreRealtimeTitle");
			m_msgErrorSavingAllSignalsAreRealtimeText = ResourceLoaderStr.GetString("msgSignalErrorSavingAllSignalsAreRealtimeText");
			m_dlgQuestionCloseWhenUnsavedDataTitle = ResourceLoaderStr.GetString("dlgSignalQuestionCloseWhenUnsavedDataTitle");
			m_msgQuestionCloseWhenUnsavedDataText = ResourceLoaderStr.GetString("msgSignalQuestionCloseWhenUnsavedDataText");
		}

		/// <summary>
		/// Освобождение ресурсов.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only designer components are disposed here; the viewer and worker are released in
			// DeInitForm.
			if ( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Private methods generated by designer
		/// <summary>
		/// Обязательный метод для поддержки конструктора - не изменяйте
		/// содержимое данного метода при помощи редактора кода.
		///</summary>
		private void InitializeComponent()
		{
			this.axPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();

			// axPanel
			this.axPanel.AllowDrop = true;
			this.axPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axPanel.Location = new System.Drawing.Point(0, 24);
			this.axPanel.Name = "axPanel";
			this.axPanel.Size = new System.Drawing.Size(833, 527);
			this.axPanel.TabIndex = 3;
			this.axPanel.DragDrop += new DragEventHandler(axPanel_DragDrop);
			this.axPanel.DragEnter += new DragEventHandler(axPanel_DragEnter);
			// SignalCompareWindow
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(833, 573);
			this.Controls.Add(this.axPanel);
			this.Name = "SignalCompareWindow";
			this.Text = "Signal Compare Window";
			this.Controls.SetChildIndex(this.axPanel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Overrides
		/// <summary>
		/// Проверка возможности Active X контролу работать с набором ID групп сигналов.
		/// </summary>
		protected override bool			IsCollectionDefined
		{
			get
			{
				// True only after the data-source InitForm has finished successfully.
				return m_SignalsCollection != null;
			}
		}

		/// <summary>
		/// Получить названия всех доступных групп сигналов для текущего источника данных.
		/// </summary>
		protected override StringCollection	SetNamesCollection
		{
			get
			{
				// Returns null rather than throwing while no collection is assigned.
				if ( m_SignalsCollection == null )
					return null;

				return m_SignalsCollection.Names;
			}
		}

		/// <summary>
		/// Удалить набор сигналов из коллекции.
		/// </summary>
		/// <param name="setName">Название сигнального набора.</param>
		/// <returns>True - если операция прошла успешно; false - в противном случае.</returns>
		protected override bool			RemoveSetFromCollection(string setName)
		{
			// Requires IsCollectionDefined to be true, because m_SignalsCollection is used without
			// a null check.
			return m_SignalsCollection.Remove(setName);
		}

		/// <summary>
		/// Создать текущую группу сигналов.
		/// </summary>
		/// <returns>True - если операция выполнена успешно; иначе - ложь.</returns>
		protected override bool CreateCurrentSet()
		{
			// Set new set
			m_CurrentSet = new EditableSignalDescriptorSet(string.Format(m_txtNewSetNameText, FormNumber));
			// With FormNumber 2, the {0} placeholder in the new-set text becomes 2. Clearing the
			// flag makes later adds record their descriptors in this fresh set.
			m_fDisableAddToSet = false;

			// Always succeeds; there is no failure path.
			return true;
		}

		/// <summary>
		/// Загрузить заданную группу сигналов в сравнение.
		/// </summary>
		/// <param name="setName">Название сигнального набора.</param>
		/// <returns>True - если операция прошла успешно; false - в противном случае (набор сигналов не найден в коллекции).</returns>
		protected override bool LoadCurrentSet(string setName)
		{
			// Get simgnals set from collection
			DescriptorSet<SignalDescriptor>	sd = m_SignalsCollection.Get(setName);

			// Get signals data from data source
			IEnumerable<SignalTransferDO>	sdlist;
			// The signal data is fetched before the current set or the viewer changes, so a
			// failure here leaves the displayed comparison as it was.
			m_DataSource.GetSignalData(sd, out sdlist);

			// Set new set
			m_CurrentSet = new EditableSignalDescriptorSet(sd);
			// The viewer is emptied first so that the duplicate check in AddDataToCompare sees
			// only the signals of the set being loaded.
			m_DataLoader.RemoveAllDataFromSVO(m_SVO);

			// Load signal's data to SVO
			m_fDisableAddToSet = true;
			// The flag stops AddDataToCompare from adding descriptors that the set built from sd
			// already contains. Capacity still applies: with m_nMaxCount 4 and six signals, only
			// the first four reach the viewer. If the data source returns nothing, the
			// all-already-present message is shown.
			AddDataToCompare(sdlist);
			// Recording is switched back on so that later drops and pastes extend the loaded set.
			m_fDisableAddToSet = false;

			// Set signal's user settings
			SetUserProp(sd.UserSettings);

			// A set name that the collection cannot find is handled by its Get method, not here.
			return true;
		}

		/// <summary>
		/// Сгенерировать фильтрованный набор дескрипторов сигналов из списка добавленных сравнения.
		/// </summary>
		/// <returns>Количество дескрипторов в отфильтрованном наборе.</returns>
		protected override int		GenerateFilteredDescriptorSetFromCurrentSet()
		{
			// The cast holds because CreateCurrentSet and LoadCurrentSet both assign an
			// EditableSignalDescriptorSet; filtering uses the collection, so the collection must
			// be set.
			m_FilteredSet = ((EditableSignalDescriptorSet) m_CurrentSet).GetFilteredSet(m_SignalsCollection);

			// Callers treat a count of 0 as "nothing to save".
			return m_FilteredSet.Count;
		}

		/// <summary>
		/// Сохранение данных для группы сигналов.
		/// </summary>
		/// <param name="setName">Название сохраняемой группы.</param>
		protected override void SavingSetData(string setName)
		{
			// Depends on m_FilteredSet from an earlier GenerateFilteredDescriptorSetFromCurrentSet
			// call; the viewer's user properties are captured at save time.
			m_FilteredSet.Name = setName;
			m_FilteredSet.UserSettings = GetUserProp();

			// An existing name (IndexOf is not -1) is overwritten with Set; a new name is added,
			// so saving never creates two entries with the same name.
			if ( m_SignalsCollection.Names.IndexOf(setName) != -1 )
				m_SignalsCollection.Set(setName, m_FilteredSet);
			else
				m_SignalsCollection.Add(setName, m_FilteredSet);
		}

		/// <summary>
		/// Сохранить текущие настройки.
		/// </summary>
		protected override void SaveUserSettingsOperation()
		{
			// Add current set
			if ( GenerateFilteredDescriptorSetFromCurrentSet() > 0 )
			{
				// Writes only when the filtered set compares equal (==) to the set already stored
				// under the current name; otherwise nothing is saved.
				if ( m_FilteredSet == m_SignalsCollection.Get(m_CurrentSet.Name) )
					SavingSetData(m_CurrentSet.Name);
			}
		}
		#endregion

		#region Menu items operations
		/// <summary>
		/// Копирование данных текущего трэнда в буфер обмена.
		/// </summary>
		protected override void		OperationCopy()
		{
			SignalTransferDO	syncDescr;

			// Copies only when the loader reports a current signal; the object placed on the
			// clipboard is a single SignalTransferDO, which OperationPaste reads back through the
			// first format.
			if ( m_DataLoader.GetCurrentSignalData(out syncDescr, m_SVO) )
				Clipboard.SetDataObject(syncDescr);
		}

		/// <summary>
		/// Вставка данных из буфера обмена в сравнение.
		/// </summary>
		protected override void		OperationPaste()
		{
			// The format names come from the full type names of SignalTransferDO and its array.
			// Paste, the paste-menu state, the drag check and the drop use the same pair, so all
			// of them agree.
			DataFormats.Format	df1 = DataFormats.GetFormat(typeof(SignalTransferDO).ToString());
			DataFormats.Format	df2 = DataFormats.GetFormat(typeof(SignalTransferDO[]).ToString());
			IDataObject			obj = Clipboard.GetDataObject();

			// The single-object format is tested first, so if both formats are present only the
			// single signal is added.
			if ( obj.GetDataPresent(df1.Name) )
			{
				SignalTransferDO	val = (SignalTransferDO) obj.GetData(df1.Name);

				AddDataToCompare(val);
			}
			else if ( obj.GetDataPresent(df2.Name) )
			{
				// An array goes through the batch overload, which filters out duplicates and
				// applies the capacity limit as a whole.
				SignalTransferDO[]	val = (SignalTransferDO[]) obj.GetData(df2.Name);

				AddDataToCompare(val);
			}
		}

		/// <summary>
		/// Удаление текущей отображаемой кривой из сравнения.
		/// </summary>
		protected override void		OperationRemove()
		{
			SignalDescriptor	sd;

			// Does nothing when no signal is current; Button2 makes No the default answer, so
			// pressing Enter keeps the signal.
			if ( m_DataLoader.GetCurrentSignalDescriptor(out sd) )
			{
				if ( ShowMessageBox(m_msgRemoveAreYouSureText, m_dlgRemoveAreYouSureTitle,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes )
					RemoveDataFromCompare(sd);
			}
		}

		/// <summary>
		/// Удаление всех данных из окна сравнения.
		/// </summary>
		protected override void		OperationClear()
		{
			// Confirms with No as the default before everything is removed from both the viewer
			// and the current set.
			if ( ShowMessageBox(m_msgRemoveAllAreYouSureText, m_dlgRemoveAllAreYouSureTitle,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes )
			{
				Cursor = Cursors.WaitCursor;

				RemoveAllSignalsFromComparing();
			}
		}

		/// <summary>
		/// Проверка доступности опции "Копировать в буфер" в списке "Редактировать".
		/// </summary>
		protected override bool		mnuEditCopy_State
		{
			get
			{
				SignalDescriptor	sd;

				// m_SVO is tested first so that the loader, which exists only after InitForm, is
				// not touched before initialization.
				return m_SVO != null && m_DataLoader.GetCurrentSignalDescriptor(out sd);
			}
		}

		/// <summary>
		/// Проверка доступности опции "Вставить из буфера" в списке "Редактировать".
		/// </summary>
		protected override bool		mnuEditPaste_State
		{
			get
			{
				DataFormats.Format	df1 = DataFormats.GetFormat(typeof(SignalTransferDO).ToString());
				DataFormats.Format	df2 = DataFormats.GetFormat(typeof(SignalTransferDO[]).ToString());
				IDataObject			obj = Clipboard.GetDataObject();

				// Paste is enabled only when the viewer exists and the clipboard holds one of the
				// two signal formats.
				return m_SVO != null && ( obj.GetDataPresent(df1.Name) || obj.GetDataPresent(df2.Name) );
			}
		}

		/// <summary>
		/// Проверка доступности опции "Убрать" в списке "Редактировать".
		/// </summary>
		protected override bool		mnuEditRemove_State
		{
			get
			{
				SignalDescriptor	sd;

				// Same test as the copy state: remove is possible exactly when a current signal
				// exists.
				return m_SVO != null && m_DataLoader.GetCurrentSignalDescriptor(out sd);
			}
		}

		/// <summary>
		/// Проверка доступности опции "Удалить все кривые" в списке "Редактировать".
		/// </summary>
		protected override bool		mnuEditClear_State
		{
			get
			{
				// Clear is enabled while at least one signal is loaded.
				return m_SVO != null && m_DataLoader.SignalsCount > 0;
			}
		}
		#endregion

		#region Drag'n'Drop event handlers
		/// <summary>
		/// Операция перетаскивания с операцией "перетащить".
		/// </summary>
		/// <param name="e">Аргументы.</param>
		private void		OperationDragDrop(DragEventArgs e)
		{
			// Follows the paste logic: a single signal is checked before an array, and each is
			// passed to the matching AddDataToCompare overload.
			DataFormats.Format	df1 = DataFormats.GetFormat(typeof(SignalTransferDO).ToString());
			DataFormats.Format	df2 = DataFormats.GetFormat(typeof(SignalTransferDO[]).ToString());

			if ( e.Data.GetDataPresent(df1.Name) )
			{
				SignalTransferDO	syncDescr = (SignalTransferDO) e.Data.GetData(df1.Name);

				AddDataToCompare(syncDescr);
			}
			else if ( e.Data.GetDataPresent(df2.Name) )
			{
				SignalTransferDO[]	syncDescr = (SignalTransferDO[]) e.Data.GetData(df2.Name);

				AddDataToCompare(syncDescr);
			}
		}

		/// <summary>
		/// Проверка возможности перетаскивания.
		/// </summary>
		/// <param name="e">Аргументы.</param>
		/// <returns>True - выбранный обьект явл. дескриптором трэнда; иначе - ложь.</returns>
		private bool		CheckDraggingObject(DragEventArgs e)
		{
			// Drags are rejected until the viewer exists.
			if ( m_SVO != null )
			{
				DataFormats.Format	df1 = DataFormats.GetFormat(typeof(SignalTransferDO).ToString());
				DataFormats.Format	df2 = DataFormats.GetFormat(typeof(SignalTransferDO[]).ToString());

				// True when either signal format is present, matching what OperationDragDrop can
				// handle.
				return e.Data.GetDataPresent(df1.Name) || e.Data.GetDataPresent(df2.Name);
			}
			else
				return false;
		}

		/// <summary>
		/// Событие перетаскивания в контроле.
		/// </summary>
		/// <param name="sender">Отправитель события.</param>
		/// <param name="e">Аргументы.</param>
		private void axPanel_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// Exceptions are not rethrown from the event handler; they are passed to
				// ThrowException instead.
				OperationDragDrop(e);
			}
			catch ( VDECCompareWindowException ex )
			{
				// An exception that is already a compare-window exception is passed on unchanged,
				// so it is not wrapped twice.
				ThrowException(ex);
			}
			catch ( Exception ex )
			{
				// Any other failure is wrapped with the DragAndDrop operation type.
				ThrowException(new VDECCompareWindowException(ex, OperationType.DragAndDrop));
			}
		}

		/// <summary>
		/// Событие входа обьекта в контрол.
		/// </summary>
		/// <param name="sender">Отправитель события.</param>
		/// <param name="e">Аргументы.</param>
		private void axPanel_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Move is chosen when the source allows it, otherwise Copy; OperationDragDrop adds the
			// data the same way for both effects.
			if ( CheckDraggingObject(e) )
			{
				if ( (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move )
					e.Effect = DragDropEffects.Move;
				else if ( (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy )
					e.Effect = DragDropEffects.Copy;
				else
					e.Effect = DragDropEffects.None;
			}
			else
				e.Effect = DragDropEffects.None;
		}
		#endregion

		#region Methods from IAstd_SignalViewObject
		/// <summary>
		/// Every member in this region forwards its arguments to m_SVO unchanged and wraps any
		/// exception as Configuration, including the NullReferenceException raised when a member is
		/// called before InitForm or after DeInitForm.
		/// </summary>
		public void		initStorage(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pUserPropStorage,
			Zenledor.VDECommon.UnsafeNativeMethods.IStorage pViewPropStorage)
		{
			try
			{
				// The storages are converted with "as", so an object that does not implement
				// ASTD_SVO.IStorage reaches the viewer as null instead of raising a cast error.
				m_SVO.initStorage(pUserPropStorage as ASTD_SVO.IStorage, pViewPropStorage as ASTD_SVO.IStorage);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		saveUserProp(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pStorage)
		{
			try
			{
				// GetUserProp saves the viewer's user properties through this method.
				m_SVO.saveUserProp(pStorage as ASTD_SVO.IStorage);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		loadUserProp(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pStorage)
		{
			try
			{
				// SetUserProp loads saved set settings into the viewer through this method when a
				// set is opened.
				m_SVO.loadUserProp(pStorage as ASTD_SVO.IStorage);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		saveViewProp(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pStorage)
		{
			try
			{
				// View properties are kept apart from user properties; only user properties are
				// stored with a signal set.
				m_SVO.saveViewProp(pStorage as ASTD_SVO.IStorage);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		loadViewProp(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pStorage)
		{
			try
			{
				m_SVO.loadViewProp(pStorage as ASTD_SVO.IStorage);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		allowActions(uint dwActionSet)
		{
			try
			{
				m_SVO.allowActions(dwActionSet);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		allowAddDragDrop(bool fAllow)
		{
			try
			{
				m_SVO.allowAddDragDrop(fAllow);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		allowDeleteDragDrop(bool fAllow)
		{
			try
			{
				m_SVO.allowDeleteDragDrop(fAllow);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		getSystemOfUnits(out EN_CALC_NOTATIONS_tag pnSystemId)
		{
			try
			{
				// The out value is assigned by the viewer; if the call throws, the exception
				// propagates and the value is not used.
				m_SVO.getSystemOfUnits(out pnSystemId);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		setBtnTextStyle(uint dwStyle)
		{
			try
			{
				m_SVO.setBtnTextStyle(dwStyle);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		setGraphPanelMinHeight(int lHeight)
		{
			try
			{
				m_SVO.setGraphPanelMinHeight(lHeight);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		setImageSize(bool fLarge)
		{
			try
			{
				m_SVO.setImageSize(fLarge);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		setLanguage(ushort wLangID)
		{
			try
			{
				m_SVO.setLanguage(wLangID);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		setSignalListDefaultHeight(int lHeight)
		{
			try
			{
				m_SVO.setSignalListDefaultHeight(lHeight);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		setSignalListMinHeight(int lHeight)
		{
			try
			{
				m_SVO.setSignalListMinHeight(lHeight);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		setSystemOfUnits(EN_CALC_NOTATIONS_tag nSystemId)
		{
			try
			{
				// InitForm sets the units directly on m_Worker.ViewObject, so an error there is
				// raised as an Initialization failure, not through this wrapper.
				m_SVO.setSystemOfUnits(nSystemId);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		showPopupMenu(bool fShow)
		{
			try
			{
				m_SVO.showPopupMenu(fShow);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		showViewPanels(uint dwPanelSet)
		{
			try
			{
				m_SVO.showViewPanels(dwPanelSet);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			}
		}

		public void		getSignalSortType(out uint pdwType, out bool pfDateTimeAsc, out bool pfRunSpeedAsc)
		{
			try
			{
				// All three sort settings are returned in one call.
				m_SVO.getSignalSortType(out pdwType, out pfDateTimeAsc, out pfRunSpeedAsc);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setSignalSortType(uint dwType, bool fDateTimeAsc, bool fRunSpeedAsc)
		{
			try
			{
				m_SVO.setSignalSortType(dwType, fDateTimeAsc, fRunSpeedAsc);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setViewSignalType(int nSignalType)
		{
			try
			{
				m_SVO.setViewSignalType(nSignalType);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public int		getViewSignalType()
		{
			try
			{
				// The viewer's value is returned directly; any failure becomes a Configuration
				// exception.
				return m_SVO.getViewSignalType();
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setViewUnitType(int nUnitType)
		{
			try
			{
				m_SVO.setViewUnitType(nUnitType);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public int		getViewUnitType()
		{
			try
			{
				return m_SVO.getViewUnitType();
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getSpectrumCursorProp(out bool pfShow, out bool pfFixed, out bool pfSpecial)
		{
			try
			{
				m_SVO.getSpectrumCursorProp(out pfShow, out pfFixed, out pfSpecial);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setSpectrumCursorProp(bool fShow, bool fFixed, bool fSpecial)
		{
			try
			{
				m_SVO.setSpectrumCursorProp(fShow, fFixed, fSpecial);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getWaveCursorProp(out bool pfShow, out bool pfFixed, out bool pfSpecial)
		{
			try
			{
				m_SVO.getWaveCursorProp(out pfShow, out pfFixed, out pfSpecial);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setWaveCursorProp(bool fShow, bool fFixed, bool fSpecial)
		{
			try
			{
				m_SVO.setWaveCursorProp(fShow, fFixed, fSpecial);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getSpectrumLabelProp(out bool pfShowArg, out bool pfShowVal, out bool pfShowComments, out bool pfHorz)
		{
			try
			{
				m_SVO.getSpectrumLabelProp(out pfShowArg, out pfShowVal, out pfShowComments, out pfHorz);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setSpectrumLabelProp(bool fShowArg, bool fShowVal, bool fShowComments, bool fHorz)
		{
			try
			{
				m_SVO.setSpectrumLabelProp(fShowArg, fShowVal, fShowComments, fHorz);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getWaveLabelProp(out bool pfShowArg, out bool pfShowVal, out bool pfShowComments, out bool pfHorz)
		{
			try
			{
				m_SVO.getWaveLabelProp(out pfShowArg, out pfShowVal, out pfShowComments, out pfHorz);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setWaveLabelProp(bool fShowArg, bool fShowVal, bool fShowComments, bool fHorz)
		{
			try
			{
				m_SVO.setWaveLabelProp(fShowArg, fShowVal, fShowComments, fHorz);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getExtremumParams(out bool pfCalcMax, out bool pfCurGrOnly, out int pnExtremumCnt)
		{
			try
			{
				m_SVO.getExtremumParams(out pfCalcMax, out pfCurGrOnly, out pnExtremumCnt);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setExtremumParams(bool fCalcMax, bool fCurGrOnly, int nExtremumCnt)
		{
			try
			{
				m_SVO.setExtremumParams(fCalcMax, fCurGrOnly, nExtremumCnt);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getSpectrumAxeXType(out uint pdwScaleType, out uint pdwFreqType)
		{
			try
			{
				m_SVO.getSpectrumAxeXType(out pdwScaleType, out pdwFreqType);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setSpectrumAxeXType(uint dwScaleType, uint dwFreqType)
		{
			try
			{
				m_SVO.setSpectrumAxeXType(dwScaleType, dwFreqType);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public uint		getSpectrumAxeYType()
		{
			try
			{
				// Returns the viewer's value unchanged.
				return m_SVO.getSpectrumAxeYType();
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setSpectrumAxeYType(uint dwScaleType)
		{
			try
			{
				m_SVO.setSpectrumAxeYType(dwScaleType);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public uint		getSpectrumViewType()
		{
			try
			{
				return m_SVO.getSpectrumViewType();
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setSpectrumViewType(uint dwSpectrumView)
		{
			try
			{
				m_SVO.setSpectrumViewType(dwSpectrumView);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getProfileParams(out bool pfShowProfile, out int pnBandWidth)
		{
			try
			{
				m_SVO.getProfileParams(out pfShowProfile, out pnBandWidth);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setProfileParams(bool fShowProfile, int nBandWidth)
		{
			try
			{
				m_SVO.setProfileParams(fShowProfile, nBandWidth);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getExtraLinesParams(out bool pfShowSpectrumMask, out bool pfShowAbsoluteBands,
			out bool pfShowRelativeBands, out bool pfShowFeatureFreqs, out bool pfShowFeatureFreqLabels)
		{
			try
			{
				// All five flags come back from one viewer call.
				m_SVO.getExtraLinesParams(out pfShowSpectrumMask, out pfShowAbsoluteBands,
					out pfShowRelativeBands, out pfShowFeatureFreqs, out pfShowFeatureFreqLabels);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setExtraLinesParams(bool fShowSpectrumMask, bool fShowAbsoluteBands,
			bool fShowRelativeBands, bool fShowFeatureFreqs, bool fShowFeatureFreqLabels)
		{
			try
			{
				m_SVO.setExtraLinesParams(fShowSpectrumMask, fShowAbsoluteBands,
					fShowRelativeBands, fShowFeatureFreqs, fShowFeatureFreqLabels);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		getWaveParams(out bool pfShowOriginalWave, out bool pfShowFilters)
		{
			try
			{
				m_SVO.getWaveParams(out pfShowOriginalWave, out pfShowFilters);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setWaveParams(bool fShowOriginalWave, bool fShowFilters)
		{
			try
			{
				m_SVO.setWaveParams(fShowOriginalWave, fShowFilters);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		isRunSpeedInHz(out bool pfInHz)
		{
			try
			{
				// The flag is passed straight from the viewer's out parameter.
				m_SVO.isRunSpeedInHz(out pfInHz);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		setRunSpeedInHz(bool fInHz)
		{
			try
			{
				m_SVO.setRunSpeedInHz(fInHz);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}

		public void		enablePhaseMarks(bool fShow)
		{
			try
			{
				// Like the other members here, this forwards to the viewer and wraps any failure.
				m_SVO.enablePhaseMarks(fShow);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.Configuration);
			} 
		}
		#endregion

		#region ISignalCompare Members

		/// <summary>
		/// Загрузить сигнал в Active X контрол.
		/// </summary>
		/// <param name="sdo">Данные сигнала.</param>
		public void AddDataToCompare(SignalTransferDO sdo)
		{
			try
			{
				// The null check is inside the try, so a null argument is also wrapped as an
				// AddDataToCompare exception.
				if ( sdo == null )
					throw new ArgumentNullException("sdo");

				// Duplicates are tested before capacity, so re-adding a loaded signal when the
				// window is full shows the already-present message, not the limit message.
				if ( m_DataLoader.CheckSignalInSVO(sdo.SignalDescriptor) )
				{
					ShowMessageBox(m_msgAddDataToCompareAlreadyExistText, m_dlgAddDataToCompareAlreadyExistTitle,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if ( m_DataLoader.SignalsCount >= m_nMaxCount )
				{
					ShowMessageBox(string.Format(m_msgAddDataToCompareMaxText, m_nMaxCount), m_dlgAddDataToCompareMaxTitle,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					// The signal goes to the viewer first; its descriptor is recorded in the
					// current set only when recording is enabled.
					m_DataLoader.LoadSignalToSVO(sdo, m_SVO);

					if ( !m_fDisableAddToSet )
						((EditableSignalDescriptorSet)m_CurrentSet).Add(sdo.SignalDescriptor);
				}
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.AddDataToCompare);
			}
		}

		/// <summary>
		/// Загрузить набор сигналов в Active X контрол.
		/// </summary>
		/// <param name="sdoList">Список данных сигналов.</param>
		public void AddDataToCompare(IEnumerable<SignalTransferDO> sdoList)
		{
			// The cursor is saved before the try so the finally block can restore it on every exit
			// path.
			Cursor	oldCursor = Cursor;

			try
			{
				if ( sdoList == null )
					throw new ArgumentNullException("sdoList");

				int		maxCount = (int) m_nMaxCount;
				int		len = 0;

				// The sequence is enumerated twice, so it must be re-enumerable; the count only
				// sizes the temporary list.
				foreach ( SignalTransferDO sdo in sdoList )
					len++;

				List<SignalTransferDO>	tempo = new List<SignalTransferDO>(len);

				// Only signals not already in the viewer are kept; repeats inside the input itself
				// are not filtered here.
				foreach ( SignalTransferDO sdo in sdoList )
					if ( !m_DataLoader.CheckSignalInSVO(sdo.SignalDescriptor) )
						tempo.Add(sdo);

				// An empty input also ends here and shows the all-already-present message.
				if ( tempo.Count == 0 )
				{
					ShowMessageBox(m_msgAddDataToCompareManyAlreadyExistText, m_dlgAddDataToCompareManyAlreadyExistTitle,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
					// Returns before the wait cursor is set; the finally block still runs.
					return;
				}

				Cursor = Cursors.WaitCursor;

				int	curSignalsCount = m_DataLoader.SignalsCount;

				// If everything fits, all new signals are loaded in one call. With a limit of 10,
				// 7 loaded and 5 new, the total of 12 goes to the partial branch.
				if ( curSignalsCount + tempo.Count <= maxCount )
				{
					m_DataLoader.LoadSignalSetToSVO(tempo, m_SVO);

					if ( !m_fDisableAddToSet )
						((EditableSignalDescriptorSet)m_CurrentSet).Add(tempo);
				}
				else
				{
					// In that example 10 - 7 = 3, so the first three new signals in input order
					// are loaded. At or over the limit this is 0 or less, nothing is loaded, and
					// the warning is still shown.
					int		addSignalCount = maxCount - curSignalsCount;

					if ( addSignalCount > 0 )
					{
						List<SignalTransferDO>	tempo1 = new List<SignalTransferDO>(addSignalCount);

						for ( int i = 0; i < addSignalCount; i++ )
							tempo1.Add(tempo[i]);

						m_DataLoader.LoadSignalSetToSVO(tempo1, m_SVO);

						if ( !m_fDisableAddToSet )
							((EditableSignalDescriptorSet)m_CurrentSet).Add(tempo1);
					}

					// The normal cursor is restored before the warning so that the message box is
					// not shown under the wait cursor.
					Cursor = oldCursor;

					ShowMessageBox(string.Format(m_msgAddDataToCompareManyMaxText, m_nMaxCount),
						m_dlgAddDataToCompareManyMaxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			catch ( Exception ex )
			{
				// Any failure, including the null check, is wrapped as AddDataToCompare.
				throw new VDECCompareWindowException(ex, OperationType.AddDataToCompare);
			}
			finally
			{
				Cursor = oldCursor;
			}
		}

		/// <summary>
		/// Удалить сигнал из Active X контрола.
		/// </summary>
		/// <param name="sd">Дескриптор сигнала.</param>
		public void RemoveDataFromCompare(SignalDescriptor sd)
		{
			try
			{
				// The signal leaves the viewer before the set; if the viewer removal throws, the
				// set is left unchanged.
				m_DataLoader.RemoveSignalFromSVO(sd, m_SVO);
				((EditableSignalDescriptorSet)m_CurrentSet).Remove(sd);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.RemoveDataFromCompare);
			}
		}

		/// <summary>
		/// Удалить набор сигналов из Active X контрола.
		/// </summary>
		/// <param name="sdList">Список дескрипторов сигналов.</param>
		public void RemoveDataFromCompare(IEnumerable<SignalDescriptor> sdList)
		{
			Cursor	oldCursor = Cursor;

			try
			{
				if ( sdList == null )
					throw new ArgumentNullException("sdList");

				// There is no confirmation here; callers are expected to ask before calling.
				Cursor = Cursors.WaitCursor;

				// remove specified signals from SVO
				m_DataLoader.RemoveSignalSetFromSVO(sdList, m_SVO);
				((EditableSignalDescriptorSet)m_CurrentSet).Remove(sdList);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.RemoveDataFromCompare);
			}
			finally
			{
				Cursor = oldCursor;
			}
		}

		/// <summary>
		/// Проверить, участвует ли сигнал в сравнении.
		/// </summary>
		/// <param name="sd">Дескриптор сигнала.</param>
		/// <returns>True - если сигнал участвует в сравнении; иначе - ложь.</returns>
		public bool CheckDataComparing(SignalDescriptor sd)
		{
			try
			{
				// Returns false before initialization instead of querying the loader.
				return m_SVO != null && m_DataLoader.CheckSignalInSVO(sd);
			}
			catch ( Exception ex )
			{
				throw new VDECCompareWindowException(ex, OperationType.CheckDataComparing);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Удалить все сигналы из Active X контрола.
		/// </summary>
		private void		RemoveAllSignalsFromComparing()
		{
			// Called only by OperationClear after confirmation; the viewer is emptied first, then
			// the current set is cleared, keeping the two in step.
			m_DataLoader.RemoveAllDataFromSVO(m_SVO);
			((EditableSignalDescriptorSet)m_CurrentSet).Clear();
		}
		#endregion
	}
}
