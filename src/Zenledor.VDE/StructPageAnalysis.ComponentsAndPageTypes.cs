/*
 * Builds the analysis page's child controls and holds static tables naming the data page types
 * shown for each kind of structure node. InitializeComponent creates a DBTreeControl that fills
 * the page and attaches a context menu to it. The menu has export and import submenus, delete and
 * rename items for several point kinds, and four check-on-click toggles. The Opening, DragOver and
 * DragDrop events are wired to handlers of this class. Most tables are two-element arrays: index 0
 * lists the "Tree" pages and index 1 lists the "Tab" pages, with some names passed through
 * StructPage.ReadOnlyDataPage.
 */
#region Using directives

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


#endregion Using directives

namespace Zenledor.VDE
{
    internal partial class StructPageAnalysis : StructPage
    {
        #region Child components

        /// <summary>
        /// Layout is suspended on the menu and the page until every property is set, then resumed
        /// without an immediate relayout. The long-signal submenu items are created last, but they
        /// appear last in their submenus only because of the AddRange order. The four toggles start
        /// checked with CheckOnClick, so each click flips their state with no handler code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dbTreeControl = new Zenledor.VDE.DBTreeControl();
            this.cmnuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuExportData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportDataInsp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportDataORT = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportDataBumpTest = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportDataAPFRunUpCoastDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportDataInsp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportDataTrends = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportDataDiagRep = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportDataORT = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportDataBumpTest = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportDataAPFRunUpCoastDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRecalculate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuDeleteData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteOutroutePoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRenameOutroutePoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteLongSignalPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRenameLongSignalPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteDeviceAPFPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRenameDeviceAPFPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteBumpTestPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRenameBumpTestPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteSyncwaves = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuRegimeParameters = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMachineFormulas = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewObjectTips = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewObjectProp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportDataLongSignals = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportDataLongSignals = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // dbTreeControl
            // 
            this.dbTreeControl.AllowDrop = true;
            this.dbTreeControl.CausesValidation = false;
            this.dbTreeControl.ContextMenuStrip = this.cmnuTree;
            this.dbTreeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dbTreeControl.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.dbTreeControl.HideSelection = false;
            this.dbTreeControl.Location = new System.Drawing.Point(0, 0);
            this.dbTreeControl.Name = "dbTreeControl";
            this.dbTreeControl.ShowNodeToolTips = true;
            this.dbTreeControl.Size = new System.Drawing.Size(284, 486);
            this.dbTreeControl.TabIndex = 0;
            // 
            // cmnuTree
            // 
            this.cmnuTree.AutoSize = false;
            this.cmnuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExportData,
            this.mnuImportData,
            this.mnuRecalculate,
            this.mnuSeparator1,
            this.mnuDeleteData,
            this.mnuDeleteOutroutePoint,
            this.mnuRenameOutroutePoint,
            this.mnuDeleteLongSignalPoint,
            this.mnuRenameLongSignalPoint,
            this.mnuDeleteDeviceAPFPoint,
            this.mnuRenameDeviceAPFPoint,
            this.mnuDeleteBumpTestPoint,
            this.mnuRenameBumpTestPoint,
            this.mnuDeleteSyncwaves,
            this.mnuSeparator2,
            this.mnuRegimeParameters,
            this.mnuMachineFormulas,
            this.mnuViewObjectTips,
            this.mnuSeparator3,
            this.mnuViewObjectProp});
            this.cmnuTree.Name = "cmnuTree";
            this.cmnuTree.Size = new System.Drawing.Size(286, 370);
            this.cmnuTree.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuTree_Opening);
            // 
            // mnuExportData
            // 
            this.mnuExportData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExportDataInsp,
            this.mnuExportDataORT,
            this.mnuExportDataBumpTest,
            this.mnuExportDataAPFRunUpCoastDown,
            this.mnuExportDataLongSignals});
            this.mnuExportData.Name = "mnuExportData";
            this.mnuExportData.Size = new System.Drawing.Size(300, 22);
            this.mnuExportData.Text = "Экспорт данных";
            // 
            // mnuExportDataInsp
            // 
            this.mnuExportDataInsp.Name = "mnuExportDataInsp";
            this.mnuExportDataInsp.Size = new System.Drawing.Size(219, 22);
            this.mnuExportDataInsp.Text = "Экспорт обследований...";
            // 
            // mnuExportDataORT
            // 
            this.mnuExportDataORT.Name = "mnuExportDataORT";
            this.mnuExportDataORT.Size = new System.Drawing.Size(219, 22);
            this.mnuExportDataORT.Text = "Точек вне маршрута...";
            // 
            // mnuExportDataBumpTest
            // 
            this.mnuExportDataBumpTest.Name = "mnuExportDataBumpTest";
            this.mnuExportDataBumpTest.Size = new System.Drawing.Size(219, 22);
            this.mnuExportDataBumpTest.Text = "Ударных тестов...";
            // 
            // mnuExportDataAPFRunUpCoastDown
            // 
            this.mnuExportDataAPFRunUpCoastDown.Name = "mnuExportDataAPFRunUpCoastDown";
            this.mnuExportDataAPFRunUpCoastDown.Size = new System.Drawing.Size(219, 22);
            this.mnuExportDataAPFRunUpCoastDown.Text = "АФЧХ разгонов/выбегов...";
            // 
            // mnuImportData
            // 
            this.mnuImportData.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuImportDataInsp,
            this.mnuImportDataTrends,
            this.mnuImportDataDiagRep,
            this.mnuImportDataORT,
            this.mnuImportDataBumpTest,
            this.mnuImportDataAPFRunUpCoastDown,
            this.mnuImportDataLongSignals});
            this.mnuImportData.Name = "mnuImportData";
            this.mnuImportData.Size = new System.Drawing.Size(300, 22);
            this.mnuImportData.Text = "&Импорт данных";
            // 
            // mnuImportDataInsp
            // 
            this.mnuImportDataInsp.Name = "mnuImportDataInsp";
            this.mnuImportDataInsp.Size = new System.Drawing.Size(224, 22);
            this.mnuImportDataInsp.Text = "&Импорт обследований...";
            // 
            // mnuImportDataTrends
            // 
            this.mnuImportDataTrends.Name = "mnuImportDataTrends";
            this.mnuImportDataTrends.Size = new System.Drawing.Size(224, 22);
            this.mnuImportDataTrends.Text = "Импорт трендов...";
            // 
            // mnuImportDataDiagRep
            // 
            this.mnuImportDataDiagRep.Name = "mnuImportDataDiagRep";
            this.mnuImportDataDiagRep.Size = new System.Drawing.Size(224, 22);
            this.mnuImportDataDiagRep.Text = "Импорт отчета диагноста...";
            // 
            // mnuImportDataORT
            // 
            this.mnuImportDataORT.Name = "mnuImportDataORT";
            this.mnuImportDataORT.Size = new System.Drawing.Size(224, 22);
            this.mnuImportDataORT.Text = "Точек вне маршрута...";
            // 
            // mnuImportDataBumpTest
            // 
            this.mnuImportDataBumpTest.Name = "mnuImportDataBumpTest";
            this.mnuImportDataBumpTest.Size = new System.Drawing.Size(224, 22);
            this.mnuImportDataBumpTest.Text = "Ударных тестов...";
            // 
            // mnuImportDataAPFRunUpCoastDown
            // 
            this.mnuImportDataAPFRunUpCoastDown.Name = "mnuImportDataAPFRunUpCoastDown";
            this.mnuImportDataAPFRunUpCoastDown.Size = new System.Drawing.Size(224, 22);
            this.mnuImportDataAPFRunUpCoastDown.Text = "АФЧХ разгонов/выбегов...";
            // 
            // mnuRecalculate
            // 
            this.mnuRecalculate.Name = "mnuRecalculate";
            this.mnuRecalculate.Size = new System.Drawing.Size(300, 22);
            this.mnuRecalculate.Text = "&Расчет полос и параметров...";
            // 
            // mnuSeparator1
            // 
            this.mnuSeparator1.Name = "mnuSeparator1";
            this.mnuSeparator1.Size = new System.Drawing.Size(282, 6);
            // 
            // mnuDeleteData
            // 
            this.mnuDeleteData.Name = "mnuDeleteData";
            this.mnuDeleteData.Size = new System.Drawing.Size(300, 22);
            this.mnuDeleteData.Text = "Удалить данные...";
            // 
            // mnuDeleteOutroutePoint
            // 
            this.mnuDeleteOutroutePoint.Name = "mnuDeleteOutroutePoint";
            this.mnuDeleteOutroutePoint.Size = new System.Drawing.Size(300, 22);
            this.mnuDeleteOutroutePoint.Text = "Удалить точку вне маршрута";
            // 
            // mnuRenameOutroutePoint
            // 
            this.mnuRenameOutroutePoint.Name = "mnuRenameOutroutePoint";
            this.mnuRenameOutroutePoint.Size = new System.Drawing.Size(300, 22);
            this.mnuRenameOutroutePoint.Text = "Переименовать точку  вне маршрута";
            // 
            // mnuDeleteLongSignalPoint
            // 
            this.mnuDeleteLongSignalPoint.Name = "mnuDeleteLongSignalPoint";
            this.mnuDeleteLongSignalPoint.Size = new System.Drawing.Size(300, 22);
            this.mnuDeleteLongSignalPoint.Text = "Удалить точку длинных сигналов";
            // 
            // mnuRenameLongSignalPoint
            // 
            this.mnuRenameLongSignalPoint.Name = "mnuRenameLongSignalPoint";
            this.mnuRenameLongSignalPoint.Size = new System.Drawing.Size(300, 22);
            this.mnuRenameLongSignalPoint.Text = "Переименовать точку длинных сигналов";
            // 
            // mnuDeleteDeviceAPFPoint
            // 
            this.mnuDeleteDeviceAPFPoint.Name = "mnuDeleteDeviceAPFPoint";
            this.mnuDeleteDeviceAPFPoint.Size = new System.Drawing.Size(300, 22);
            this.mnuDeleteDeviceAPFPoint.Text = "Удалить точку разгонов/выбегов";
            // 
            // mnuRenameDeviceAPFPoint
            // 
            this.mnuRenameDeviceAPFPoint.Name = "mnuRenameDeviceAPFPoint";
            this.mnuRenameDeviceAPFPoint.Size = new System.Drawing.Size(300, 22);
            this.mnuRenameDeviceAPFPoint.Text = "Переименовать точку разгонов/выбегов";
            // 
            // mnuDeleteBumpTestPoint
            // 
            this.mnuDeleteBumpTestPoint.Name = "mnuDeleteBumpTestPoint";
            this.mnuDeleteBumpTestPoint.Size = new System.Drawing.Size(300, 22);
            this.mnuDeleteBumpTestPoint.Text = "Удалить точку ударного теста";
            // 
            // mnuRenameBumpTestPoint
            // 
            this.mnuRenameBumpTestPoint.Name = "mnuRenameBumpTestPoint";
            this.mnuRenameBumpTestPoint.Size = new System.Drawing.Size(300, 22);
            this.mnuRenameBumpTestPoint.Text = "Переименовать точку ударного теста";
            // 
            // mnuDeleteSyncwaves
            // 
            this.mnuDeleteSyncwaves.Name = "mnuDeleteSyncwaves";
            this.mnuDeleteSyncwaves.Size = new System.Drawing.Size(300, 22);
            this.mnuDeleteSyncwaves.Text = "Удалить синхрометки в сигналах";
            // 
            // mnuSeparator2
            // 
            this.mnuSeparator2.Name = "mnuSeparator2";
            this.mnuSeparator2.Size = new System.Drawing.Size(282, 6);
            // 
            // mnuRegimeParameters
            // 
            this.mnuRegimeParameters.Checked = true;
            this.mnuRegimeParameters.CheckOnClick = true;
            this.mnuRegimeParameters.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuRegimeParameters.Name = "mnuRegimeParameters";
            this.mnuRegimeParameters.Size = new System.Drawing.Size(300, 22);
            this.mnuRegimeParameters.Text = "Параметры режима";
            // 
            // mnuMachineFormulas
            // 
            this.mnuMachineFormulas.Checked = true;
            this.mnuMachineFormulas.CheckOnClick = true;
            this.mnuMachineFormulas.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuMachineFormulas.Name = "mnuMachineFormulas";
            this.mnuMachineFormulas.Size = new System.Drawing.Size(300, 22);
            this.mnuMachineFormulas.Text = "Формулы контроля";
            // 
            // mnuViewObjectTips
            // 
            this.mnuViewObjectTips.Checked = true;
            this.mnuViewObjectTips.CheckOnClick = true;
            this.mnuViewObjectTips.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuViewObjectTips.Name = "mnuViewObjectTips";
            this.mnuViewObjectTips.Size = new System.Drawing.Size(300, 22);
            this.mnuViewObjectTips.Text = "Подсказки для объектов";
            // 
            // mnuSeparator3
            // 
            this.mnuSeparator3.Name = "mnuSeparator3";
            this.mnuSeparator3.Size = new System.Drawing.Size(282, 6);
            // 
            // mnuViewObjectProp
            // 
            this.mnuViewObjectProp.Checked = true;
            this.mnuViewObjectProp.CheckOnClick = true;
            this.mnuViewObjectProp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mnuViewObjectProp.Name = "mnuViewObjectProp";
            this.mnuViewObjectProp.Size = new System.Drawing.Size(300, 22);
            this.mnuViewObjectProp.Text = "Свойства объектов";
            // 
            // mnuExportDataLongSignals
            // 
            this.mnuExportDataLongSignals.Name = "mnuExportDataLongSignals";
            this.mnuExportDataLongSignals.Size = new System.Drawing.Size(219, 22);
            this.mnuExportDataLongSignals.Text = "Длинных сигналов...";
            // 
            // mnuImportDataLongSignals
            // 
            this.mnuImportDataLongSignals.Name = "mnuImportDataLongSignals";
            this.mnuImportDataLongSignals.Size = new System.Drawing.Size(224, 22);
            this.mnuImportDataLongSignals.Text = "Длинных сигналов...";
            // 
            // StructPageAnalysis
            // 
            this.AllowDrop = true;
            this.Controls.Add(this.dbTreeControl);
            this.Name = "StructPageAnalysis";
            this.Size = new System.Drawing.Size(284, 486);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.StructPageAnalysis_DragOver);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.StructPageAnalysis_DragDrop);
            this.cmnuTree.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Child components

        #region Attributes

        /// <summary>
        /// Delegate for a method that takes an array of file names.
        /// </summary>
        private delegate void DragFilesDelegate(string[] fileNames);

        /// <summary>
        /// Index 0 is the tree list and index 1 the tab list; only the tab entry is wrapped as
        /// read-only.
        /// </summary>
        private static readonly string[][] sm_PlantNodeDataPageTypesProp =
		{

			// Tree
			new string[] 
			{ 
				"DPInspReport",
				"DPDiagRep",
			},

			// Tab
			new string[] 
			{
				StructPage.ReadOnlyDataPage("DPSimpleStructNodeProp"),
			}
		};

        /// <summary>
        /// Same layout as the plant table, but the tree list omits DPDiagRep.
        /// </summary>
        private static readonly string[][] sm_DivisionNodeDataPageTypesProp =
		{
			// Tree
			new string[] 
			{ 
				"DPInspReport"
			},

			// Tab
			new string[] 
			{
				StructPage.ReadOnlyDataPage("DPSimpleStructNodeProp")
			}
		};

		/// <summary>
		/// Extends the plant layout with DPPortDevConnect in the tree and a read-only
		/// DPWorkshopRoutes tab.
		/// </summary>
		private static readonly string[][] sm_WorkShopNodeDataPageTypes = 
		{
			// Tree
			new string[] 
			{ 
				"DPInspReport",
                "DPDiagRep",
                "DPPortDevConnect",
			},

			// Tab
			new string[]
			{
				StructPage.ReadOnlyDataPage("DPSimpleStructNodeProp"), 
				StructPage.ReadOnlyDataPage("DPWorkshopRoutes")
			}
		};

		/// <summary>
		/// Every tab page here is read-only, while the four tree pages are not wrapped.
		/// </summary>
		private static readonly string[][] sm_MachineNodeDataPageTypes = 
		{
			// Tree
			new string[] 
			{ 
				"DPInspReport",
				"DPMachineInspections",
				"DPMachineTrends",
				"DPMachineFastTrends"
			},

			// Tab
			new string[]			
			{
				StructPage.ReadOnlyDataPage("DPMachineProp"), 
				StructPage.ReadOnlyDataPage("DPMachinePoints"), 
				StructPage.ReadOnlyDataPage("DPMachineRotationFreq"),
                StructPage.ReadOnlyDataPage("DPMachineRegimeParams"),
                StructPage.ReadOnlyDataPage("DPMachineFormulas"),
            }
		};

		/// <summary>
		/// DPMachineElementPoints appears in both lists; only the other two tab pages are
		/// read-only.
		/// </summary>
		private static readonly string[][] sm_MachineElementNodeDataPageTypes = 
		{
			// Tree
			new string[] 
			{ 
				"DPMachineElementPoints"
			},

			// Tab
			new string[]
			{
				StructPage.ReadOnlyDataPage("DPMachineElementLnkProp"), 
				"DPMachineElementPoints",
                StructPage.ReadOnlyDataPage("DPMachineElementBindingFreqs")
			}
		};
        /// <summary>
        /// The tab list is empty, so the single read-only page is the only one listed.
        /// </summary>
        private static readonly string[][] sm_OnlineDeviceNodeDataPageTypes =
		{
			// Tree
			new string[]
			{ 
				StructPage.ReadOnlyDataPage("DPOnlineDevProp")
			},

			// Tab
			new string[]
			{
			}
		};
		/// <summary>
		/// A flat array, unlike the other tables, holding only a tree list with no tab part.
		/// </summary>
		private static readonly string[] sm_VibroPointNode_Config_DataPageTypes = 
			
			// Tree
		{
			StructPage.ReadOnlyDataPage("DPMachinePointProp"),
			"DPPointChannels",
			"DPPointControlParams"
		};

		/// <summary>
		/// The tab list matches the multi-channel table; the tree differs by omitting orbits and
		/// full spectra.
		/// </summary>
		private static readonly string[][] sm_WaveORTPointWaveNodeSingleChannelDataPageTypes = 
		{
			// Tree
			new string[] 
			{ 
				"DPPointTrends",
				"DPPointSignals",
			},

			// Tab
			new string[]
			{
                "DPPointProp",
				"DPPointChannels",
				"DPPointControlParams"
			}
		};

		/// <summary>
		/// Adds DPPointOrbits and DPPointFullSpectra to the single-channel tree list.
		/// </summary>
		private static readonly string[][] sm_WaveORTPointNodeMultiChannelDataPageTypes = 
		{
			// Tree
			new string[] 
			{ 
				"DPPointTrends",
				"DPPointSignals",
				"DPPointOrbits",
				"DPPointFullSpectra",
			},

			// Tab
			new string[]
			{
                "DPPointProp",
                "DPPointChannels",
				"DPPointControlParams"
			}
		};

		private static readonly string[][] sm_EnvelopeORTPointWaveNodeSingleChannelDataPageTypes = 
		{
			// Tree
			new string[] 
			{ 
				"DPPointTrends",
				"DPPointEnvelopes",
			},
			
			// Tab
			new string[]
			{
                "DPPointProp",
                "DPPointChannels",
				"DPPointControlParams"
			}
		};


        /// <summary>
        /// The long-signal, device and bump-test point tables share one tab list and differ only in
        /// their single tree page.
        /// </summary>
        private static readonly string[][] sm_LongSignalSingleChannelPointNodeDataPageTypes =
		{
			// Tree
			new string[] 
			{ 
				"DPLongSignals",
			},
			
			// Tab
			new string[]
			{
                "DPPointProp",
                "DPPointChannels",
				"DPPointControlParams"
			}
		};

        private static readonly string[][] sm_DeviceAPFPointNodeDataPageTypes =
		{
			// Tree
			new string[] 
			{ 
				"DPAPFDeviceData",
			},
			
			// Tab
			new string[]
			{
                "DPPointProp",
                "DPPointChannels",
				"DPPointControlParams"
			}
		};

        private static readonly string[][] sm_BumptestPointNodeDataPageTypes =
		{
			// Tree
			new string[] 
			{ 
				"DPBumpTestData",
			},
			
			// Tab
			new string[]
			{
                "DPPointProp",
                "DPPointChannels",
				"DPPointControlParams"
			}
		};
		/// <summary>
		/// The tab pages repeat two read-only machine tabs.
		/// </summary>
		private static readonly string[][] sm_MachineParametersNodeDataPageTypes =
		{
			// Tree
			new string[] 
			{ 
				"DPParamsTrends",
                "DPMachineParamValues",
			},

			// Tab
			new string[]
			{
				StructPage.ReadOnlyDataPage("DPMachineRotationFreq"),
                StructPage.ReadOnlyDataPage("DPMachineRegimeParams")
			}
		};

		private static readonly string[][] sm_TachoPointNodeDataPageTypes =
		{
			// Tree
			new string[] 
			{ 
				"DPRegimeParamTrend",
			},

			// Tab
			new string[]
			{
				"DPRegimeParamProp",
			}
		};

		/// <summary>
		/// Contents are identical to the tacho point table.
		/// </summary>
		private static readonly string[][] sm_ParamPointNodeDataPageTypes =
		{
			// Tree
			new string[] 
			{ 
				"DPRegimeParamTrend",
			},

			// Tab
			new string[]
			{
				"DPRegimeParamProp",
			}
		};

        private static readonly string[][] sm_MFormulasNodeDataPageTypes =
		{
			// Tree
			new string[] 
			{ 
				StructPage.ReadOnlyDataPage("DPFormulasTrends"),
			},

			// Tab
			new string[]
			{
                StructPage.ReadOnlyDataPage("DPMachineFormulas"),
			}
		};

        /// <summary>
        /// Shares the read-only DPMachineFormulas tab with the formulas table but lists a single
        /// formula trend in the tree.
        /// </summary>
        private static readonly string[][] sm_FormulaNodeDataPageTypes =
		{
			// Tree
			new string[] 
			{ 
				StructPage.ReadOnlyDataPage("DPFormulaTrend"),
			},

			// Tab
			new string[]
			{
                StructPage.ReadOnlyDataPage("DPMachineFormulas"),
			}
		};

        #endregion Attributes
    }
}
