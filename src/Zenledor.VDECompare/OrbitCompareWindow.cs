/*
 * A Windows Forms window for comparing orbits. It hosts an orbit-view COM object in the upper
 * panel and lists the added orbits in a grid below it. Orbits arrive by paste, by drag-and-drop or
 * through the IOrbitCompare add methods. Each one becomes a grid row, is indexed in
 * m_LoadedOrbitsMap by its descriptor and, unless suppressed, is also recorded in the current
 * editable set. Selecting a row loads that orbit into the view through the data loader, and a flag
 * suppresses these reloads during bulk changes. InitForm must run before the view, worker and
 * loader are used, and named sets round-trip through the orbit-set collection together with
 * serialized user properties.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Zenledor.VDECommon;
using Zenledor.DomainObjects;


namespace Zenledor.VDECompare
{
	public sealed class OrbitCompareWindow : BaseCompareWindow, IOrbitCompare
	{
		#region Data
		/// <summary>
		/// Owns the hosted ActiveX control; it is created in InitForm and destroyed in DeInitForm.
		/// </summary>
		private OVOWorker												m_Worker;
		/// <summary>
		/// View object taken from the worker. It is null before InitForm and after DeInitForm, and
		/// the menu-state properties, CheckDataComparing and CheckDraggingObject treat null as
		/// "window not usable".
		/// </summary>
		private ASTD_OVOLib.IAstd_OrbitViewObject						m_OVO;
		/// <summary>
		/// Named orbit sets. Only the six-argument InitForm assigns it, and while it is null
		/// IsCollectionDefined reports false.
		/// </summary>
		private ICollectionOfOrbitSetsFilteredByDataSource				m_OrbitsCollection;
		/// <summary>
		/// Turns a stored descriptor set into transfer objects when a set is loaded.
		/// </summary>
		private ICompareOrbitDataSource									m_DataSource;
		/// <summary>
		/// Loads one orbit into m_OVO or clears the view.
		/// </summary>
		private OVODataLoader											m_DataLoader;

		/// <summary>
		/// Localized captions and texts filled by LoadLocalizationData. The two Max texts are
		/// format strings that receive m_nMaxCount as argument {0}.
		/// </summary>
		private string													m_dlgAddDataToCompareAlreadyExistTitle;
		private string													m_msgAddDataToCompareAlreadyExistText;
		private string													m_dlgAddDataToCompareMaxTitle;
		private string													m_msgAddDataToCompareMaxText;
		private string													m_dlgAddDataToCompareManyAlreadyExistTitle;
		private string													m_msgAddDataToCompareManyAlreadyExistText;
		private string													m_dlgAddDataToCompareManyMaxTitle;
		private string													m_msgAddDataToCompareManyMaxText;

		/// <summary>
		/// While true, dgvOrbits_SelectionChanged does not load the selected orbit. Bulk operations
		/// set it so that the chart is loaded at most once afterwards instead of once per row.
		/// </summary>
		private bool													m_fDisableUpdateOrbitFromSelection;
		/// <summary>
		/// While true, AddDataToCompare adds grid rows but leaves the current set untouched.
		/// LoadCurrentSet sets it because the set it builds already contains those descriptors.
		/// </summary>
		private bool													m_fDisableAddToSet;
		/// <summary>
		/// Descriptor to grid row. Its count is the list size, its keys give duplicate detection,
		/// and it is kept in step with the grid rows by the internal add and remove methods and by
		/// RemoveAllOrbitsFromList.
		/// </summary>
		private Dictionary<OrbitDescriptor, DataGridViewRow>			m_LoadedOrbitsMap = new Dictionary<OrbitDescriptor, DataGridViewRow>();
		/// <summary>
		/// Image placed in the first column of every row.
		/// </summary>
		private System.Drawing.Icon										m_OrbitIconForList;
		/// <summary>
		/// Letters written into the code columns for horizontal and vertical channels; other
		/// directions get "?".
		/// </summary>
		private string													m_txtHorDirectionLetter;
		private string													m_txtVertDirectionLetter;

		private System.ComponentModel.IContainer						components = null;
		private System.Windows.Forms.SplitContainer						splitContainer;
		private System.Windows.Forms.Panel								axPanel;
		private System.Windows.Forms.DataGridView						dgvOrbits;
		private System.Windows.Forms.DataGridViewImageColumn			colIcon;
		private System.Windows.Forms.DataGridViewTextBoxColumn			colDateTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn			colCodeX;
		private System.Windows.Forms.DataGridViewTextBoxColumn			colCodeY;
		private System.Windows.Forms.DataGridViewTextBoxColumn			colPoint;
		private System.Windows.Forms.DataGridViewTextBoxColumn			colMachine;
		private System.Windows.Forms.DataGridViewTextBoxColumn			colWorkShop;
		#endregion

		#region Edit operations and test state equations
			/// <summary>
			/// Puts the selected row's transfer object on the clipboard; does nothing unless
			/// exactly one row is selected.
			/// </summary>
			protected override void OperationCopy()
			{
				OrbitTransferDO	odo;
				if (GetCurrentOrbitData(out odo))
					Clipboard.SetDataObject(odo);
			}

			/// <summary>
			/// The clipboard format name is the full type name, for a single object or an array,
			/// and the single-object format is checked first. Adding goes through AddDataToCompare,
			/// so the duplicate and limit checks apply.
			/// </summary>
			protected override void OperationPaste()
			{
				DataFormats.Format formatTranfObject	= DataFormats.GetFormat(typeof(OrbitTransferDO).ToString());
				DataFormats.Format formatTranfArray		= DataFormats.GetFormat(typeof(OrbitTransferDO[]).ToString());
				IDataObject iData = Clipboard.GetDataObject();

				if(iData.GetDataPresent(formatTranfObject.Name))
				{
					OrbitTransferDO	odo = (OrbitTransferDO)iData.GetData(formatTranfObject.Name);
					AddDataToCompare(odo);
				}
				else if (iData.GetDataPresent(formatTranfArray.Name))
				{
					OrbitTransferDO[]	odoList = (OrbitTransferDO[])iData.GetData(formatTranfArray.Name);
					AddDataToCompare(odoList);
				}
			}

			/// <summary>
			/// Asks for confirmation with No as the default button before removing the selected
			/// orbit. The descriptor it passes on is a clone of the one stored with the row.
			/// </summary>
			protected override void OperationRemove()
			{
				OrbitDescriptor	od;
				if (GetCurrentOrbitDescriptor(out od))
					if (ShowMessageBox(m_msgRemoveAreYouSureText, m_dlgRemoveAreYouSureTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
						RemoveDataFromCompare(od);
			}

			protected override void OperationClear()
			{
				// After confirmation, clears the grid, the chart and the current set together.
				if (ShowMessageBox(m_msgRemoveAllAreYouSureText, m_dlgRemoveAllAreYouSureTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					RemoveAllOrbitsFromComparing();
				}
			}

			protected override bool mnuEditCopy_State
			{
				get
				{
					OrbitDescriptor	od;
					// Copy and Remove are enabled only when the view exists and exactly one row is
					// selected.
					return m_OVO != null && GetCurrentOrbitDescriptor(out od);
				}
			}

			protected override bool mnuEditPaste_State
			{
				get
				{
					DataFormats.Format formatTranfObject	= DataFormats.GetFormat(typeof(OrbitTransferDO).ToString());
					DataFormats.Format formatTranfArray		= DataFormats.GetFormat(typeof(OrbitTransferDO[]).ToString());
					IDataObject iData = Clipboard.GetDataObject();

					// Paste is enabled when the view exists and the clipboard holds either the
					// single-object or the array format.
					return m_OVO != null && (iData.GetDataPresent(formatTranfObject.Name) || iData.GetDataPresent(formatTranfArray.Name));
				}
			}

			protected override bool mnuEditRemove_State
			{
				get
				{
					OrbitDescriptor	od;
					return m_OVO != null && GetCurrentOrbitDescriptor(out od);
				}
			}

			protected override bool mnuEditClear_State
			{
				get
				{
					return m_OVO != null && OrbitsInListCount > 0;
				}
			}
		#endregion // Edit operations and test state equations

		#region Creation and destroying
			/// <summary>
			/// Builds the controls and loads localized text; the view object itself is created
			/// later, in InitForm.
			/// </summary>
			public OrbitCompareWindow()
			{
				InitializeComponent();
				LoadLocalizationData();
			}

			public void InitForm(Form mainForm, uint formNumber, uint maxCount, ICollectionOfOrbitSetsFilteredByDataSource sigColl, ICompareOrbitDataSource dataSource, CalcNotations calcNotation)
			{
				// The arguments are checked before anything is initialized, so a null argument
				// leaves the window untouched.
				if (sigColl == null)
					throw new ArgumentNullException("sigColl");
				if (dataSource == null)
					throw new ArgumentNullException("dataSource");

				InitForm(mainForm, formNumber, maxCount);

				// The amplitude-phase notation maps to polar units; every other notation maps to
				// rectangular units.
				m_Worker.ViewObject.Init().SetSystemOfUnits(calcNotation == CalcNotations.CalcAmplitudePhase ? ASTD_OVOLib.EN_CALC_NOTATIONS_tag.CALC_POLAR : ASTD_OVOLib.EN_CALC_NOTATIONS_tag.CALC_RECTANGLE);

				m_DataSource = dataSource;
				m_OrbitsCollection = sigColl;
			}

			/// <summary>
			/// Order matters here: base initialization, then the ActiveX control inside axPanel,
			/// then language and drag-drop setup on the control, then the loader and m_OVO, and
			/// only then the new set and the layout. Any failure is rethrown wrapped as an
			/// Initialization error.
			/// </summary>
			public void InitForm(Form mainForm, uint formNumber, uint maxCount)
			{
				try
				{
					base.InitForm(mainForm, formNumber, maxCount);

					m_Worker = new OVOWorker();
					m_Worker.CreateActiveX(axPanel);
					m_Worker.SetupLanguage();
					m_Worker.DisableAxDragAndDrop();

					m_DataLoader = new OVODataLoader();

					m_OVO = m_Worker.ViewObject;

					CreateNewSet();

					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();
					// The minimum wave width is a third of the panel width; for the designer width
					// of 833 px that gives 277. The config interface is released right after use,
					// like in every configuration method below.
					özVOConfig.SetMinWaveWidth(axPanel.Width/3);
					Marshal.ReleaseComObject(özVOConfig);
					
					// Puts the splitter at four fifths of the height; with the designer height of
					// 527 this gives 421, leaving the remainder for the grid.
					splitContainer.SplitterDistance = splitContainer.Height*4/5;
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Initialization);
				}
			}

			/// <summary>
			/// Shuts the view down before the control that hosts it is destroyed. Both fields are
			/// nulled, so a repeated call does nothing and the menu states afterwards report
			/// disabled.
			/// </summary>
			protected override void DeInitForm()
			{
				if (m_OVO != null)
				{
					m_OVO.ShutDown();
					m_OVO = null;
				}
				if (m_Worker != null)
				{
					m_Worker.DestroyActiveX();
					m_Worker = null;
				}
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing && (components != null))
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}

			/// <summary>
			/// Wraps the saved bytes as a storage and loads them as user properties into the view;
			/// GetUserProp below does the reverse. LoadCurrentSet and SavingSetData use this pair.
			/// </summary>
			private void SetUserProp(byte[] UserPropData)
			{
				StorageWrapper UserPropWrapper = new StorageWrapper();
				UserPropWrapper.AsByteArray = UserPropData;

				this.LoadUserProp(UserPropWrapper.Storage);
			}

			private byte[] GetUserProp()
			{
				StorageWrapper UserPropWrapper = new StorageWrapper();

				this.SaveUserProp(UserPropWrapper.Storage);

				return UserPropWrapper.AsByteArray;
			}

			private void LoadLocalizationData()
			{
				this.			Text								= ResourceLoaderStr.GetString("frmOrbitCompareWindowTitleText");
										Icon							= ResourceLoaderGra.GetIcon("OrbitsCompareViewer");
				OpenNameSelectionForm.LoadLocalizationData	(enCompareWindowsType.CwtOrbitCompareWindow);
				SaveNameSelectionForm.LoadLocalizationData	(enCompareWindowsType.CwtOrbitCompareWindow);
				SaveSignalsWarningForm.LoadLocalizationData	(enCompareWindowsType.CwtOrbitCompareWindow);
				RemoveNamesSelectionForm.LoadLocalizationData	(enCompareWindowsType.CwtOrbitCompareWindow);
				RemoveSetsWarningForm.LoadLocalizationData	(enCompareWindowsType.CwtOrbitCompareWindow);
				m_msgAddDataToCompareMaxText					= ResourceLoaderStr.GetString("msgOrbitAddDataToCompareMaxText");
				m_dlgAddDataToCompareMaxTitle						= ResourceLoaderStr.GetString("dlgOrbitAddDataToCompareMaxTitle");
				m_msgAddDataToCompareManyMaxText				= ResourceLoaderStr.GetString("msgOrbitAddDataToCompareManyMaxText");
				m_dlgAddDataToCompareManyMaxTitle					= ResourceLoaderStr.GetString("dlgOrbitAddDataToCompareManyMaxTitle");
				m_msgAddDataToCompareAlreadyExistText			= ResourceLoaderStr.GetString("msgOrbitAddDataToCompareAlreadyExistText");
				m_dlgAddDataToCompareAlreadyExistTitle				= ResourceLoaderStr.GetString("dlgOrbitAddDataToCompareAlreadyExistTitle");
				m_msgAddDataToCompareManyAlreadyExistText		= ResourceLoaderStr.GetString("msgOrbitAddDataToCompareManyAlreadyExistText");
				m_dlgAddDataToCompareManyAlreadyExistTitle		= ResourceLoaderStr.GetString("dlgOrbitAddDataToCompareManyAlreadyExistTitle");
				m_msgRemoveAreYouSureText							= ResourceLoaderStr.GetString("msgOrbitRemoveAreYouSureText");
				m_dlgRemoveAreYouSureTitle							= ResourceLoaderStr.GetString("dlgOrbitRemoveAreYouSureTitle");
				m_msgRemoveAllAreYouSureText						= ResourceLoaderStr.GetString("msgOrbitRemoveAllAreYouSureText");
				m_dlgRemoveAllAreYouSureTitle						= ResourceLoaderStr.GetString("dlgOrbitRemoveAllAreYouSureTitle");
				m_txtNewSetNameText									= ResourceLoaderStr.GetString("txtOrbitNewSetNameText");
				m_txtNItemsText1									= ResourceLoaderStr.GetString("txtOrbitNItemsText1");
				m_txtNItemsText1m									= ResourceLoaderStr.GetString("txtOrbitNItemsText1m");
				m_txtNItemsText2_4									= ResourceLoaderStr.GetString("txtOrbitNItemsText2to4");
				m_txtNItemsText5_20									= ResourceLoaderStr.GetString("txtOrbitNItemsText5to20");
				m_dlgErrorLoadingDataSetTitle						= ResourceLoaderStr.GetString("dlgOrbitErrorLoadingDataSetTitle");
				m_msgErrorLoadingDataSetText						= ResourceLoaderStr.GetString("msgOrbitErrorLoadingDataSetText");
				m_dlgErrorSavingAllSignalsAreRealtimeTitle			= ResourceLoaderStr.GetString("dlgOrbitErrorSavingAllSignalsAreRealtimeTitle");
				m_msgErrorSavingAllSignalsAreRealtimeText			= ResourceLoaderStr.GetString("msgOrbitErrorSavingAllSignalsAreRealtimeText");
				m_dlgQuestionCloseWhenUnsavedDataTitle				= ResourceLoaderStr.GetString("dlgOrbitQuestionCloseWhenUnsavedDataTitle");
				m_msgQuestionCloseWhenUnsavedDataText				= ResourceLoaderStr.GetString("msgOrbitQuestionCloseWhenUnsavedDataText");
				m_txtHorDirectionLetter = ResourceLoaderStr.GetString("txtHorDirectionLetter");
				m_txtVertDirectionLetter = ResourceLoaderStr.GetString("txtVertDirectionLetter");
				m_OrbitIconForList			= ResourceLoaderGra.GetIcon("Orbits");
				// Headers are set by column index 1 to 6, which must match the AddRange order in
				// InitializeComponent. Column 0 is the icon column and keeps its empty header.
				dgvOrbits.Columns[1].HeaderText = ResourceLoaderStr.GetString("txtOrbitListDateTimeColumnHeaderText");
				dgvOrbits.Columns[2].HeaderText = ResourceLoaderStr.GetString("txtOrbitListCodeXColumnHeaderText");
				dgvOrbits.Columns[3].HeaderText = ResourceLoaderStr.GetString("txtOrbitListCodeYColumnHeaderText");
				dgvOrbits.Columns[4].HeaderText = ResourceLoaderStr.GetString("txtOrbitListPointColumnHeaderText");
				dgvOrbits.Columns[5].HeaderText = ResourceLoaderStr.GetString("txtOrbitListMachineColumnHeaderText");
				dgvOrbits.Columns[6].HeaderText = ResourceLoaderStr.GetString("txtOrbitListWorkShopColumnHeaderText");
			}

			/// <summary>
			/// The view is shown only once the form itself is shown, and only if InitForm created
			/// it.
			/// </summary>
			private void OrbitCompareWindow_Shown(object sender, EventArgs e)
			{
				if (m_OVO != null)
					m_OVO.Show();
			}
		#endregion // Creation and destroying

		#region Windows Form Designer generated code
			private void InitializeComponent()
			{
				System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
				System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
				System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
				this.splitContainer = new System.Windows.Forms.SplitContainer();
				this.axPanel = new System.Windows.Forms.Panel();
				this.dgvOrbits = new System.Windows.Forms.DataGridView();
				this.colIcon = new System.Windows.Forms.DataGridViewImageColumn();
				this.colDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.colCodeX = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.colCodeY = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.colPoint = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.colMachine = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.colWorkShop = new System.Windows.Forms.DataGridViewTextBoxColumn();
				this.splitContainer.Panel1.SuspendLayout();
				this.splitContainer.Panel2.SuspendLayout();
				this.splitContainer.SuspendLayout();
				((System.ComponentModel.ISupportInitialize)(this.dgvOrbits)).BeginInit();
				this.SuspendLayout();
				// 
				// splitContainer
				// 
				this.splitContainer.AllowDrop = true;
				this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
				this.splitContainer.Location = new System.Drawing.Point(0, 24);
				this.splitContainer.Name = "splitContainer";
				this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
				this.splitContainer.Panel1.Controls.Add(this.axPanel);
				this.splitContainer.Panel2.Controls.Add(this.dgvOrbits);
				this.splitContainer.Size = new System.Drawing.Size(833, 527);
				this.splitContainer.SplitterDistance = 378;
				this.splitContainer.TabIndex = 4;
				this.splitContainer.DragDrop += new System.Windows.Forms.DragEventHandler(this.splitContainer_DragDrop);
				this.splitContainer.DragEnter += new System.Windows.Forms.DragEventHandler(this.splitContainer_DragEnter);
				// 
				// axPanel
				// 
				this.axPanel.Dock = System.Windows.Forms.DockStyle.Fill;
				this.axPanel.Location = new System.Drawing.Point(0, 0);
				this.axPanel.Name = "axPanel";
				this.axPanel.Size = new System.Drawing.Size(833, 378);
				this.axPanel.TabIndex = 4;
				// 
				// dgvOrbits
				// 
				this.dgvOrbits.AllowUserToAddRows = false;
				this.dgvOrbits.AllowUserToDeleteRows = false;
				this.dgvOrbits.AllowUserToResizeRows = false;
				this.dgvOrbits.BackgroundColor = System.Drawing.SystemColors.ControlLight;
				this.dgvOrbits.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
				dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
				dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
				dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
				dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
				dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
				dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
				dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
				this.dgvOrbits.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
				this.dgvOrbits.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
				this.dgvOrbits.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
					this.colIcon,
					this.colDateTime,
					this.colCodeX,
					this.colCodeY,
					this.colPoint,
					this.colMachine,
					this.colWorkShop});
				dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
				dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
				dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
				dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
				dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
				dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
				dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
				this.dgvOrbits.DefaultCellStyle = dataGridViewCellStyle2;
				this.dgvOrbits.Dock = System.Windows.Forms.DockStyle.Fill;
				this.dgvOrbits.Enabled = false;
				this.dgvOrbits.Location = new System.Drawing.Point(0, 0);
				this.dgvOrbits.MultiSelect = false;
				this.dgvOrbits.Name = "dgvOrbits";
				this.dgvOrbits.ReadOnly = true;
				dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
				dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
				dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
				dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
				dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
				dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
				dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
				this.dgvOrbits.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
				this.dgvOrbits.RowHeadersVisible = false;
				this.dgvOrbits.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
				this.dgvOrbits.RowTemplate.Height = 17;
				this.dgvOrbits.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
				this.dgvOrbits.Size = new System.Drawing.Size(833, 145);
				this.dgvOrbits.TabIndex = 5;
				this.dgvOrbits.SelectionChanged += new System.EventHandler(this.dgvOrbits_SelectionChanged);
				// 
				// colIcon
				// 
				this.colIcon.FillWeight = 16F;
				this.colIcon.HeaderText = "";
				this.colIcon.Name = "colIcon";
				this.colIcon.ReadOnly = true;
				this.colIcon.Resizable = System.Windows.Forms.DataGridViewTriState.False;
				this.colIcon.Width = 16;
				// 
				// colDateTime
				// 
				this.colDateTime.FillWeight = 200F;
				this.colDateTime.HeaderText = "Дата/Время";
				this.colDateTime.Name = "colDateTime";
				this.colDateTime.ReadOnly = true;
				this.colDateTime.Width = 200;
				// 
				// colCodeX
				// 
				this.colCodeX.HeaderText = "Код (X)";
				this.colCodeX.Name = "colCodeX";
				this.colCodeX.ReadOnly = true;
				this.colCodeX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
				// 
				// colCodeY
				// 
				this.colCodeY.HeaderText = "Код (Y)";
				this.colCodeY.Name = "colCodeY";
				this.colCodeY.ReadOnly = true;
				this.colCodeY.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
				// 
				// colPoint
				// 
				this.colPoint.HeaderText = "Точка";
				this.colPoint.Name = "colPoint";
				this.colPoint.ReadOnly = true;
				this.colPoint.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
				// 
				// colMachine
				// 
				this.colMachine.FillWeight = 130F;
				this.colMachine.HeaderText = "Агрегат";
				this.colMachine.Name = "colMachine";
				this.colMachine.ReadOnly = true;
				this.colMachine.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
				this.colMachine.Width = 130;
				// 
				// colWorkShop
				// 
				this.colWorkShop.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
				this.colWorkShop.FillWeight = 130F;
				this.colWorkShop.HeaderText = "Цех";
				this.colWorkShop.Name = "colWorkShop";
				this.colWorkShop.ReadOnly = true;
				this.colWorkShop.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
				// 
				// OrbitCompareWindow
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.ClientSize = new System.Drawing.Size(833, 573);
				this.Controls.Add(this.splitContainer);
				this.Name = "OrbitCompareWindow";
				this.Text = "Orbit Compare Window";
				this.Shown += new System.EventHandler(this.OrbitCompareWindow_Shown);
				this.Controls.SetChildIndex(this.splitContainer, 0);
				this.splitContainer.Panel1.ResumeLayout(false);
				this.splitContainer.Panel2.ResumeLayout(false);
				this.splitContainer.ResumeLayout(false);
				((System.ComponentModel.ISupportInitialize)(this.dgvOrbits)).EndInit();
				this.ResumeLayout(false);
				this.PerformLayout();
			}
		#endregion

		#region IOrbitCompare Members
			/// <summary>
			/// The checks run in order: null, then already listed, then the count limit. For
			/// example, with a limit of 4 and 4 orbits listed, the orbit is rejected with a
			/// message. Every exception, including the null-argument one, is rethrown wrapped as
			/// AddDataToCompare.
			/// </summary>
			public void AddDataToCompare(OrbitTransferDO odo)
			{
				try
				{
					if (odo == null)
						throw new ArgumentNullException("odo");

					if (IsOrbitInList(odo.OrbitDescriptor))
					{
						ShowMessageBox(m_msgAddDataToCompareAlreadyExistText, m_dlgAddDataToCompareAlreadyExistTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
					if (OrbitsInListCount >= m_nMaxCount)
					{
						ShowMessageBox(string.Format(m_msgAddDataToCompareMaxText, m_nMaxCount), m_dlgAddDataToCompareMaxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}

					// Adding the row also selects it, which, with the suppress flag clear, lets
					// the selection handler load the new orbit into the chart.
					AddOrbitToList(odo);

					if (!m_fDisableAddToSet)
						((EditableOrbitDescriptorSet)m_CurrentSet).Add(odo.OrbitDescriptor);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.AddDataToCompare);
				}
			}

			/// <summary>
			/// The sequence is enumerated twice, first to size the list and then to keep only the
			/// orbits not already listed. If nothing is left, an "already exist" message is shown.
			/// If everything fits, all of it is added. Otherwise only the leading part that fits is
			/// added and a limit message follows. For example, with a limit of 5, 3 listed and 4
			/// new orbits, the first 2 are added and the message is still shown.
			/// </summary>
			public void AddDataToCompare(IEnumerable<OrbitTransferDO> odoList)
			{
				Cursor cursorOld = this.Cursor;
				try
				{
					if (odoList == null)
						throw new ArgumentNullException("odoList");

					int nMaxCount = (int)m_nMaxCount;
					int n = 0;
					foreach(OrbitTransferDO	odo in odoList)
						n++;
					List<OrbitTransferDO> odoConditionedList = new List<OrbitTransferDO>(n);
					foreach(OrbitTransferDO	odo in odoList)
						if (!IsOrbitInList(odo.OrbitDescriptor))
							odoConditionedList.Add(odo);

					if (odoConditionedList.Count == 0)
						ShowMessageBox(m_msgAddDataToCompareManyAlreadyExistText, m_dlgAddDataToCompareManyAlreadyExistTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					else
					{
						this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
						int nInListCount = OrbitsInListCount;
						if (nInListCount + odoConditionedList.Count <= nMaxCount)
						{
							AddOrbitsToList(odoConditionedList);

							if (!m_fDisableAddToSet)
								((EditableOrbitDescriptorSet)m_CurrentSet).Add(odoConditionedList);
						}
						else
						{
							// This can be zero or less when the list is already full; then no rows
							// are added and only the message appears.
							int nAddedCount = nMaxCount-nInListCount;
							if (nAddedCount > 0)
							{
								List<OrbitTransferDO> odoSubList = new List<OrbitTransferDO>(nAddedCount);
								for (int i=0;i<nAddedCount;i++)
									odoSubList.Add(odoConditionedList[i]);
								AddOrbitsToList(odoSubList);

								if (!m_fDisableAddToSet)
									((EditableOrbitDescriptorSet)m_CurrentSet).Add(odoSubList);
							}

							// The cursor is restored before the message box appears; the finally
							// block restores it again on every path.
							this.Cursor = cursorOld;
							ShowMessageBox(string.Format(m_msgAddDataToCompareManyMaxText, m_nMaxCount), m_dlgAddDataToCompareManyMaxTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						}
					}
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.AddDataToCompare);
				}
				finally
				{
					this.Cursor = cursorOld;
				}
			}

			/// <summary>
			/// Removes the grid row first and then the descriptor from the current set; failures
			/// are wrapped as RemoveDataFromCompare.
			/// </summary>
			public void RemoveDataFromCompare(OrbitDescriptor od)
			{
				try
				{
					RemoveOrbitFromList(od);

					((EditableOrbitDescriptorSet)m_CurrentSet).Remove(od);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.RemoveDataFromCompare);
				}
			}

			public void RemoveDataFromCompare(IEnumerable<OrbitDescriptor> odList)
			{
				Cursor cursorOld = this.Cursor;
				try
				{
					if (odList == null)
						throw new ArgumentNullException("odList");

					this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
					RemoveOrbitsFromList(odList);

					((EditableOrbitDescriptorSet)m_CurrentSet).Remove(odList);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.RemoveDataFromCompare);
				}
				finally
				{
					this.Cursor = cursorOld;
				}
			}

			/// <summary>
			/// Reports false whenever the view does not exist, regardless of the map contents.
			/// </summary>
			public bool CheckDataComparing(OrbitDescriptor od)
			{
				try
				{
					return m_OVO != null && IsOrbitInList(od);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.CheckDataComparing);
				}
			}

			private void RemoveAllOrbitsFromComparing()
			{
				RemoveAllOrbitsFromList();

				((EditableOrbitDescriptorSet)m_CurrentSet).Clear();
			}

			/// <summary>
			/// Every storage method follows one pattern: get the storage interface from the view,
			/// cast the storage arguments to the view library's IStorage type, call, then release
			/// the interface. Failures are wrapped as Configuration.
			/// </summary>
			public void InitStorage(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pUserPropStorage, Zenledor.VDECommon.UnsafeNativeMethods.IStorage pViewPropStorage)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Storage özVOStorage = m_OVO.Storage();

					özVOStorage.InitStorage((ASTD_OVOLib.IStorage)pUserPropStorage, (ASTD_OVOLib.IStorage)pViewPropStorage);

					Marshal.ReleaseComObject(özVOStorage);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void LoadUserProp(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pStorage)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Storage özVOStorage = m_OVO.Storage();

					özVOStorage.LoadUserProp((ASTD_OVOLib.IStorage)pStorage);

					Marshal.ReleaseComObject(özVOStorage);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void LoadViewProp(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pStorage)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Storage özVOStorage = m_OVO.Storage();

					özVOStorage.LoadViewProp((ASTD_OVOLib.IStorage)pStorage);

					Marshal.ReleaseComObject(özVOStorage);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void SaveUserProp(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pStorage)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Storage özVOStorage = m_OVO.Storage();

					özVOStorage.SaveUserProp((ASTD_OVOLib.IStorage)pStorage);

					Marshal.ReleaseComObject(özVOStorage);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void SaveViewProp(Zenledor.VDECommon.UnsafeNativeMethods.IStorage pStorage)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Storage özVOStorage = m_OVO.Storage();

					özVOStorage.SaveViewProp((ASTD_OVOLib.IStorage)pStorage);

					Marshal.ReleaseComObject(özVOStorage);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void Commit()
			{
				// There is nothing to do!
			}

			/// <summary>
			/// The configuration setters below all get the config interface from the view, forward
			/// the single value unchanged, then release the interface. Failures are wrapped as
			/// Configuration.
			/// </summary>
			public void EnableActions(uint dwActionSet)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();

					özVOConfig.EnableActions(dwActionSet);

					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void EnableDragDropAdd(bool fAllow)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();

					özVOConfig.EnableDragDropAdd(fAllow);

					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void EnableDragDropDelete(bool fAllow)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();

					özVOConfig.EnableDragDropDelete(fAllow);

					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void EnablePanels(uint dwPanelSet)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();

					özVOConfig.EnablePanels(dwPanelSet);

					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void EnablePopupMenu(bool fShow)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();

					özVOConfig.EnablePopupMenu(fShow);

					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void EnableToolbar(bool fShow)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();

					özVOConfig.EnableToolbar(fShow);

					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void SetBtnTextStyle(uint dwStyle)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();

					özVOConfig.SetBtnTextStyle(dwStyle);

					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void SetImageSize(bool fLarge)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();

					özVOConfig.SetImageSize(fLarge);

					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void SetMinOrbitWidth(int lWidth)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();
					özVOConfig.SetMinOrbitWidth(lWidth);
					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}

			public void SetMinWaveWidth(int lWidth)
			{
				try
				{
					ASTD_OVOLib.IOrbitVO_Config özVOConfig = m_OVO.Configuration();
					özVOConfig.SetMinWaveWidth(lWidth);
					Marshal.ReleaseComObject(özVOConfig);
				}
				catch (Exception excp)
				{
					throw new VDECCompareWindowException(excp, OperationType.Configuration);
				}
			}
		#endregion

		#region Channels list methods
			/// <summary>
			/// Counted from the map, not from the grid rows.
			/// </summary>
			private int OrbitsInListCount
			{
				get
				{
					return m_LoadedOrbitsMap.Count;
				}
			}

			/// <summary>
			/// The grid starts disabled, so it is enabled when the first orbit arrives.
			/// </summary>
			private void AddOrbitToList(OrbitTransferDO odo)
			{
				if (OrbitsInListCount == 0)
					dgvOrbits.Enabled = true;

				InternalAddOrbitToList(odo);
			}

			/// <summary>
			/// Reloads are suppressed during the loop. Each added row becomes selected, but only
			/// the index selected right after the first add is kept. After the loop, that first
			/// orbit is loaded and its row is reselected, so the first added orbit ends up shown.
			/// For example, adding three orbits to a list of two shows the one added at index 2.
			/// </summary>
			private void AddOrbitsToList(IEnumerable<OrbitTransferDO> odoList)
			{
				if (OrbitsInListCount == 0)
					dgvOrbits.Enabled = true;

				m_fDisableUpdateOrbitFromSelection = true;
				dgvOrbits.SuspendLayout();
				OrbitTransferDO	odoFirst = null;
				int				nSelectedIndex = -1;
				foreach(OrbitTransferDO odo in odoList)
				{
					InternalAddOrbitToList(odo);
					if (odoFirst == null)
					{
						odoFirst = odo;
						nSelectedIndex = dgvOrbits.SelectedRows[0].Index;
					}
				}
				if (odoFirst != null)
				{
					// This is the only chart load for the whole batch, because the selection
					// handler was suppressed while the rows were added.
					m_DataLoader.LoadOrbit(odoFirst, m_OVO);
					dgvOrbits.Rows[nSelectedIndex].Selected = true;
				}
				dgvOrbits.ResumeLayout(false);
				dgvOrbits.PerformLayout();
				m_fDisableUpdateOrbitFromSelection = false;
			}

			/// <summary>
			/// Removing the selected row moves the selection to a neighbour, which reloads the
			/// chart through the handler. When the last row goes, the chart is cleared and the grid
			/// disabled.
			/// </summary>
			private void RemoveOrbitFromList(OrbitDescriptor od)
			{
				InternalRemoveOrbitFromList(od);

				if (OrbitsInListCount == 0)
				{
					m_DataLoader.Clear(m_OVO);
					dgvOrbits.Enabled = false;
				}
			}

			/// <summary>
			/// Selection reloads are suppressed during the loop. The chart is reloaded once for the
			/// row that ends up selected here.
			/// </summary>
			private void RemoveOrbitsFromList(IEnumerable<OrbitDescriptor> odList)
			{
				m_fDisableUpdateOrbitFromSelection = true;
				dgvOrbits.SuspendLayout();
				foreach(OrbitDescriptor od in odList)
					InternalRemoveOrbitFromList(od);
				dgvOrbits.ResumeLayout(false);
				dgvOrbits.PerformLayout();
				m_fDisableUpdateOrbitFromSelection = false;

				// This runs after the flag is cleared, so this branch alone decides whether the
				// chart is cleared or shows the surviving selection.
				if (OrbitsInListCount == 0)
				{
					m_DataLoader.Clear(m_OVO);
					dgvOrbits.Enabled = false;
				}
				else if (dgvOrbits.SelectedRows.Count == 1)
					m_DataLoader.LoadOrbit((OrbitTransferDO)dgvOrbits.SelectedRows[0].Tag, m_OVO);
			}

			/// <summary>
			/// The rows are cleared with reloads suppressed, then the map, then the chart once;
			/// afterwards the grid is disabled as at startup.
			/// </summary>
			private void RemoveAllOrbitsFromList()
			{
				m_fDisableUpdateOrbitFromSelection = true;
				dgvOrbits.SuspendLayout();
				dgvOrbits.Rows.Clear();
				dgvOrbits.ResumeLayout(false);
				dgvOrbits.PerformLayout();
				m_fDisableUpdateOrbitFromSelection = false;
				m_LoadedOrbitsMap.Clear();

				m_DataLoader.Clear(m_OVO);

				dgvOrbits.Enabled = false;
			}

			private bool IsOrbitInList(OrbitDescriptor od)
			{
				return m_LoadedOrbitsMap.ContainsKey(od);
			}

			/// <summary>
			/// The row Tag holds the transfer object that InternalAddOrbitToList stored there.
			/// </summary>
			private bool GetCurrentOrbitData(out OrbitTransferDO odo)
			{
				if (dgvOrbits.SelectedRows.Count == 1)
				{
					odo = (OrbitTransferDO)dgvOrbits.SelectedRows[0].Tag;
					return true;
				}
				else
				{
					odo = null;
					return false;
				}
			}

			/// <summary>
			/// Hands out a clone of the stored descriptor rather than the instance used as the map
			/// key.
			/// </summary>
			private bool GetCurrentOrbitDescriptor(out OrbitDescriptor od)
			{
				if (dgvOrbits.SelectedRows.Count == 1)
				{
					OrbitTransferDO	odo = (OrbitTransferDO)dgvOrbits.SelectedRows[0].Tag;
					od = (OrbitDescriptor)odo.OrbitDescriptor.Clone();
					return true;
				}
				else
				{
					od = null;
					return false;
				}
			}

			/// <summary>
			/// Builds one grid row from a transfer object and registers it in the map. Callers
			/// filter out descriptors that are already listed, because Dictionary.Add would throw
			/// on a duplicate key.
			/// </summary>
			private void InternalAddOrbitToList(OrbitTransferDO odo)
			{
				DataGridViewCell	cellIcon = new DataGridViewImageCell(true);
				cellIcon.Value = m_OrbitIconForList;
				DataGridViewCell	cellDateTime = new DataGridViewTextBoxCell();
				cellDateTime.Value = odo.DateTime;
				// By default channel 0 is X and channel 1 is Y. Horizontal or axial-end moves X,
				// and vertical or axial-side moves Y. For example, channel 0 vertical and channel
				// 1 horizontal gives X=1 and Y=0. Other directions keep the defaults.
				int nChXIndex = 0;
				int nChYIndex = 1;
				for (int i = 0; i < 2; i++)
				{
					switch (odo.Channels[i].Properties.Direction)
					{
						case DirectionTypes.Horizontal:
						case DirectionTypes.AxialEnd:
							nChXIndex = i;
							break;
						case DirectionTypes.Vertical:
						case DirectionTypes.AxialSide:
							nChYIndex = i;
							break;
					}
				}
				DataGridViewCell	cellCodeX = new DataGridViewTextBoxCell();
					// The code text is the point number, the direction letter and the point
					// suffix, separated by spaces. Axial channels show "?" because
					// getDirectionLetter knows only horizontal and vertical.
					cellCodeX.Value = odo.Point.MachinePoint.Number + " " + getDirectionLetter(odo.Channels[nChXIndex].Properties.Direction) + " " +  odo.Point.ModelPointProperties.Suffix;
				DataGridViewCell	cellCodeY = new DataGridViewTextBoxCell();
					cellCodeY.Value = odo.Point.MachinePoint.Number + " " + getDirectionLetter(odo.Channels[nChYIndex].Properties.Direction) + " " +  odo.Point.ModelPointProperties.Suffix;
				DataGridViewCell	cellPoint = new DataGridViewTextBoxCell();
					cellPoint.Value = odo.Point.MachinePoint.Name;
				DataGridViewCell	cellMachine = new DataGridViewTextBoxCell();
					cellMachine.Value = odo.Point.Machine.Name;
				DataGridViewCell	cellWorkShop = new DataGridViewTextBoxCell();
					cellWorkShop.Value = odo.Point.MachinePath.WorkShopFullName;

				// Cloning the template keeps its 17-pixel height. The cells are added in the same
				// order as the grid columns.
				DataGridViewRow		row = (DataGridViewRow)dgvOrbits.RowTemplate.Clone();
				row.Cells.AddRange(cellIcon, cellDateTime, cellCodeX, cellCodeY, cellPoint, cellMachine, cellWorkShop);
				row.Tag = odo;

				dgvOrbits.Rows.Add(row);
				// Selecting the new row is what triggers the chart load for single adds; bulk adds
				// read this selection back to find the first added row.
				row.Selected = true;

				m_LoadedOrbitsMap.Add(odo.OrbitDescriptor, row);
			}

			/// <summary>
			/// An unknown descriptor is ignored. If the row is selected, the selection first moves
			/// to the previous row, or to the next row when it is row 0 and others remain. For
			/// example, removing selected row 0 of 3 selects row 1, which becomes row 0 after the
			/// removal.
			/// </summary>
			private void InternalRemoveOrbitFromList(OrbitDescriptor od)
			{
				if (m_LoadedOrbitsMap.ContainsKey(od))
				{
					DataGridViewRow	row = m_LoadedOrbitsMap[od];
					int				rowIndex = dgvOrbits.Rows.IndexOf(row);
					if (row.Selected)
					{
						if (rowIndex > 0)
						{
							row.Selected = false;
							dgvOrbits.Rows[rowIndex-1].Selected = true;
						}
						else if (dgvOrbits.Rows.Count > 1)
						{
							row.Selected = false;
							dgvOrbits.Rows[rowIndex+1].Selected = true;
						}
					}
					dgvOrbits.Rows.Remove(row);
					m_LoadedOrbitsMap.Remove(od);
				}
			}

			/// <summary>
			/// Maps a direction to its localized letter; directions other than horizontal and
			/// vertical return "?".
			/// </summary>
			private string getDirectionLetter(DirectionTypes directionTypes)
			{
				switch (directionTypes)
				{
					case DirectionTypes.Horizontal:
						return m_txtHorDirectionLetter;
					case DirectionTypes.Vertical:
						return m_txtVertDirectionLetter;
					default:
						return "?";
				}
			}

			/// <summary>
			/// Acts only when exactly one row is selected and bulk operations are not suppressing
			/// reloads. The grid is repainted before the orbit is loaded.
			/// </summary>
			private void dgvOrbits_SelectionChanged(object sender, EventArgs e)
			{
				if (!m_fDisableUpdateOrbitFromSelection && dgvOrbits.SelectedRows.Count == 1)
				{
					dgvOrbits.Update();
					DataGridViewRow	row = dgvOrbits.SelectedRows[0];
					m_DataLoader.LoadOrbit((OrbitTransferDO)row.Tag, m_OVO);
				}
			}
		#endregion

		#region Drag and drop
			/// <summary>
			/// Accepts the same two formats as paste, single object first, and adds through
			/// AddDataToCompare.
			/// </summary>
			private void OperationDragDrop(DragEventArgs e)
			{
				DataFormats.Format formatTranfObject	= DataFormats.GetFormat(typeof(OrbitTransferDO).ToString());
				DataFormats.Format formatTranfArray		= DataFormats.GetFormat(typeof(OrbitTransferDO[]).ToString());

				if (e.Data.GetDataPresent(formatTranfObject.Name))
				{
					OrbitTransferDO	odo = (OrbitTransferDO)e.Data.GetData(formatTranfObject.Name);
					AddDataToCompare(odo);
				}
				else if (e.Data.GetDataPresent(formatTranfArray.Name))
				{
					OrbitTransferDO[]	odoList = (OrbitTransferDO[])e.Data.GetData(formatTranfArray.Name);
					AddDataToCompare(odoList);
				}
			}

			/// <summary>
			/// A drag is accepted only when the view exists and the data holds either orbit format.
			/// </summary>
			private bool CheckDraggingObject(DragEventArgs e)
			{
				if (m_OVO != null)
				{
					DataFormats.Format formatTranfObject	= DataFormats.GetFormat(typeof(OrbitTransferDO).ToString());
					DataFormats.Format formatTranfArray		= DataFormats.GetFormat(typeof(OrbitTransferDO[]).ToString());
					return e.Data.GetDataPresent(formatTranfObject.Name) || e.Data.GetDataPresent(formatTranfArray.Name);
				}
				else
					return false;
			}

			/// <summary>
			/// Exceptions that are already wrapped are passed on as they are, and any other
			/// exception is wrapped as DragAndDrop. Both are handed to ThrowException instead of
			/// leaving the event handler.
			/// </summary>
			private void splitContainer_DragDrop(object sender, DragEventArgs e)
			{
				try
				{
					OperationDragDrop(e);
				}
				catch (VDECCompareWindowException excp)
				{
					ThrowException(excp);
				}
				catch (Exception excp)
				{
					ThrowException(new VDECCompareWindowException(excp, OperationType.DragAndDrop));
				}
			}

			/// <summary>
			/// Move is preferred over Copy whenever the source allows it; anything else gets no
			/// effect.
			/// </summary>
			private void splitContainer_DragEnter(object sender, DragEventArgs e)
			{
				if(CheckDraggingObject(e))
				{
					if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
						e.Effect = DragDropEffects.Move;
					else if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
						e.Effect = DragDropEffects.Copy;
					else
						e.Effect = DragDropEffects.None;
				}
				else
					e.Effect = DragDropEffects.None;
			}
		#endregion

		#region Save/Open selection set
			protected override bool IsCollectionDefined
			{
				get
				{
					return m_OrbitsCollection != null;
				}
			}

			protected override StringCollection SetNamesCollection
			{
				get
				{
					// Returns null when no collection was supplied to InitForm.
					if (m_OrbitsCollection == null)
						return null;
					else
						return m_OrbitsCollection.Names;
				}
			}

			protected override bool RemoveSetFromCollection(string setName)
			{
				return m_OrbitsCollection.Remove(setName);
			}

			protected override bool CreateCurrentSet()
			{
				// The new set's name comes from formatting m_txtNewSetNameText with this window's
				// FormNumber; adding to the set is re-enabled.
				m_CurrentSet = new EditableOrbitDescriptorSet(string.Format(m_txtNewSetNameText, FormNumber));
				m_fDisableAddToSet = false;
				return true;
			}

			/// <summary>
			/// Order: fetch the named set and its orbit data, replace the current set, clear the
			/// list, then add the orbits with set updates switched off, because the new set already
			/// contains them. Last, the user properties stored with the set are restored into the
			/// view.
			/// </summary>
			protected override bool LoadCurrentSet(string setName)
			{
				// Add data to compare
				DescriptorSet<OrbitDescriptor>	sigdSet = m_OrbitsCollection.Get(setName);
				IEnumerable<OrbitTransferDO>	odoList;
				m_DataSource.GetOrbitData(sigdSet, out odoList);
				m_CurrentSet = new EditableOrbitDescriptorSet(sigdSet);

				RemoveAllOrbitsFromList();

				m_fDisableAddToSet = true;
				AddDataToCompare(odoList);
				m_fDisableAddToSet = false;

				// Set user prop
				SetUserProp(sigdSet.UserSettings);

				return true;
			}

			/// <summary>
			/// Filters the current set against the collection and keeps the result for
			/// SavingSetData; the returned count tells the caller whether anything remains to save.
			/// </summary>
			protected override int GenerateFilteredDescriptorSetFromCurrentSet()
			{
				m_FilteredSet = ((EditableOrbitDescriptorSet)m_CurrentSet).GetFilteredSet(m_OrbitsCollection);
				return m_FilteredSet.Count;
			}

			private DescriptorSet<OrbitDescriptor> m_FilteredSet;

			/// <summary>
			/// Requires GenerateFilteredDescriptorSetFromCurrentSet to have run first. The set gets
			/// the name and the current user properties, then replaces an existing entry of that
			/// name or is added as a new one.
			/// </summary>
			protected override void SavingSetData(string setName)
			{
				m_FilteredSet.Name = setName;
				m_FilteredSet.UserSettings = GetUserProp();
				if (m_OrbitsCollection.Names.IndexOf(setName) != -1)
					m_OrbitsCollection.Set(setName, m_FilteredSet);
				else
					m_OrbitsCollection.Add(setName, m_FilteredSet);
			}

			protected override void SaveUserSettingsOperation()
			{
				// Saves only when the filtered set is non-empty and compares equal (==) to the set
				// stored under the current set's name.
				if (GenerateFilteredDescriptorSetFromCurrentSet() > 0 &&
					m_FilteredSet == m_OrbitsCollection.Get(m_CurrentSet.Name))
					SavingSetData(m_CurrentSet.Name);
			}
		#endregion // Save/Open selection set
	}
}
