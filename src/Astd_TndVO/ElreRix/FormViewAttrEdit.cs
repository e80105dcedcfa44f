/*
 * Dialog that edits trend-view display settings through unmanaged attribute structures, one tab
 * per area: panel, axes, graphs, labels, trend list, lines and date-time format. Each control
 * handler writes its value into working copies held in m_pPictAttr and m_pUserAttrDev, usually
 * runs SyncPictAttrs, and enables Apply. btnApply_Click copies those working copies into the live
 * sets chosen by m_nDeviceType and then raises ApplySettings. Several getters pick attribute set A
 * or B from the state of a radio button, so those radios must be set before values are read or
 * written. Tag fields and n_bDisableApplyAttrs mark changes made by code, so handlers do not
 * record them as user edits.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using MeasureTrend_v60;
using MeasureViewActiveX; // CTndVO_UIOptions


namespace ElreRix
{
	internal partial class FormViewAttrEdit : System.Windows.Forms.Form
	{
		/// <summary>
		/// Names the tab to open. SetPageLocation consumes it.
		/// </summary>
		public class PageLocation {
			/// <summary>
			/// Cast to int and used directly as the tab index, so the Page values must follow the
			/// order of the pages added to tabControl.
			/// </summary>
			public Page m_Page;
		}
		/// <summary>
		/// Adds a trend type and a graph position. SetPageLocation detects this subtype with an
		/// "as" cast.
		/// </summary>
		public class PageLocationGraphs : PageLocation {
			public TTnd_VO_OptionType m_Type;
			/// <summary>
			/// Zero-based index into lbGraphs after that list is rebuilt for m_Type. A value
			/// outside the list is ignored.
			/// </summary>
			public int m_TndIndex;
		}

		/// <summary>
		/// Values match tab positions from tpPanel (0) to tpLines (5). The date-time tab sits at
		/// index 6 and has no member.
		/// </summary>
		public enum Page { Panel = 0, Axes = 1, Graphs = 2, Labels = 3, TrendList = 4, Lines = 5 }

		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tpPanel;
		private System.Windows.Forms.TabPage tpAxes;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.TabPage tpGraphs;
		private System.Windows.Forms.TabPage tpLabels;
		private System.Windows.Forms.TabPage tpTrendList;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.GroupBox grpPanelColors;
		private System.Windows.Forms.GroupBox grpPanelColor;
		private System.Windows.Forms.CheckBox chkShowGrid;
		private System.Windows.Forms.Button btnPanelBack;
		private System.Windows.Forms.Button btnPanelFrame;
		private System.Windows.Forms.Label lblPanelBack;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.Label lblAxesTextHeight;
		private System.Windows.Forms.GroupBox grpAxesColors;
		private System.Windows.Forms.Label lblAxesLine;
		private System.Windows.Forms.Button btnAxesLine;
		private System.Windows.Forms.NumericUpDown nudAxesTextHeight;
		private System.Windows.Forms.GroupBox grpTndName;
		private System.Windows.Forms.Label lblTndNameTextHeight;
		private System.Windows.Forms.NumericUpDown nudTndNameTextHeight;
		private System.Windows.Forms.GroupBox grpTndData;
		private System.Windows.Forms.Label lblTndDataTextHeight;
		private System.Windows.Forms.NumericUpDown nudTndDataTextHeight;
		private System.Windows.Forms.GroupBox grpTndUnit;
		private System.Windows.Forms.Label lblTndUnitTextHeight;
		private System.Windows.Forms.NumericUpDown nudTndUnitTextHeight;
		private System.Windows.Forms.GroupBox grpLabelsColors;
		private System.Windows.Forms.Label lblLabelsBack;
		private System.Windows.Forms.Button btnLabelsBack;
		private System.Windows.Forms.Label lblLabelsTextHeight;
		private System.Windows.Forms.NumericUpDown nudLabelsTextHeight;
		private System.Windows.Forms.Label lblLabelsTextColor;
		private System.Windows.Forms.Button btnLabelsText;
		private System.Windows.Forms.Label lblLabelsRisks;
		private System.Windows.Forms.Button btnLabelsRisks;
		private System.Windows.Forms.Label lblAxesTextColor;
		private System.Windows.Forms.Button btnAxesText;
		private System.Windows.Forms.Label lblAxesFillLine;
		private System.Windows.Forms.Button btnAxesFillLine;
		private System.Windows.Forms.GroupBox grpGraph;
		private System.Windows.Forms.ComboBox cbGraphStyle;
		private System.Windows.Forms.Label lblGraphColor;
		private System.Windows.Forms.Button btnGraphColor;
		private System.Windows.Forms.ListBox lbGraphs;
		private System.Windows.Forms.CheckBox cbLabelsTransparent;
		private System.Windows.Forms.RadioButton rbLabelsAutomatic;
		private System.Windows.Forms.RadioButton rbLabelsManual;
		private System.Windows.Forms.RadioButton rbContinueTrends;
		private System.Windows.Forms.RadioButton rbDiscreteTrends;
		private System.Windows.Forms.TabPage tpLines;
		private System.Windows.Forms.GroupBox grpThrsLines;
		private System.Windows.Forms.ComboBox cbThrsLineStyle;
		private System.Windows.Forms.Label lblThrsLineStyle;
		private System.Windows.Forms.Label lblThrsLineColor;
		private System.Windows.Forms.Button btnThrsLineColor;
		private System.Windows.Forms.GroupBox grpLongPrognosisLines;
		private System.Windows.Forms.ComboBox cbLongPrognosisLineStyle;
		private System.Windows.Forms.Label lblLongPrognosisLineStyle;
		private System.Windows.Forms.Label lblLongPrognosisLineWidth;
		private System.Windows.Forms.NumericUpDown nudLongPrognosisLineWidth;
		private System.Windows.Forms.GroupBox grpShortPrognosisLines;
		private System.Windows.Forms.Label lblShortPrognosisLineWidth;
		private System.Windows.Forms.NumericUpDown nudShortPrognosisLineWidth;
		private System.Windows.Forms.ComboBox cbShortPrognosisLineStyle;
		private System.Windows.Forms.Label lblShortPrognosisLineStyle;
		private System.Windows.Forms.Label lblThrsLineWidth;
		private System.Windows.Forms.NumericUpDown nudThrsLineWidth;
		private System.Windows.Forms.ComboBox cbGraphPointsShape;
		private System.Windows.Forms.Label lblMaxCountAxeY;
		private System.Windows.Forms.NumericUpDown nudMaxCountAxeY;
		private System.Windows.Forms.Label lblActiveGraphLineWidth;
		private System.Windows.Forms.NumericUpDown nudActiveGraphLineWidth;
		private System.Windows.Forms.Label lblGraphLineWidth;
		private System.Windows.Forms.NumericUpDown nudGraphLineWidth;
		private System.Windows.Forms.CheckBox cbUseGraphStyle;
		private System.Windows.Forms.CheckBox cbUseGraphPointsShape;
		private System.Windows.Forms.GroupBox grpExternalEvents;
		private System.Windows.Forms.Label lblExtEventsColor;
		private System.Windows.Forms.Button btnExtEventsColor;
		private System.Windows.Forms.TabPage tpDateTime;
		private System.Windows.Forms.Label lblDateTimeExample;
		private System.Windows.Forms.Label lblDateTimeFormat;
		private System.Windows.Forms.TextBox tbDateTimeExample;
		private System.Windows.Forms.TextBox tbDateTimeFormat;
		private System.Windows.Forms.TextBox tbDateTimeHelp;
		private System.Windows.Forms.Label lblPanelFrame;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Public delegate field, invoked by btnApply_Click with the form as sender after the live
		/// attributes are synced. While it is null, nothing is notified.
		/// </summary>
		public EventHandler ApplySettings;

		/// <summary>
		/// Passed to the Module1 getters that return the live attribute sets. Apply is the only
		/// place those live sets are written.
		/// </summary>
		private unsafe CTndVO_UIOptions* m_pUIOptions = null;
		/// <summary>
		/// Supplies the ContinueTrends and DiscreteTrends arrays whose lengths set how many entries
		/// lbGraphs has. It must be set before rbTrends_CheckedChanged runs.
		/// </summary>
		private TrendViewObject m_TndVO_DO = null;
		/// <summary>
		/// Compared with U_ATTR_GRP to choose between the A and B live attribute sets. It starts at
		/// 0.
		/// </summary>
		private DEVICE_ATTR_TYPE m_nDeviceType = 0;
		/// <summary>
		/// Working user attributes, written by nudMaxCountAxeY_ValueChanged and copied into the
		/// live set on Apply.
		/// </summary>
		private unsafe TndVO_UserAttrDev* m_pUserAttrDev = null;
		/// <summary>
		/// Working picture attributes. Every pane, axe, label, line and trend-list pointer in this
		/// form is derived from it on each call.
		/// </summary>
		private unsafe TndVO_PictAttr* m_pPictAttr = null;
		/// <summary>
		/// Checked only by the text-height and line-width ValueChanged handlers, which do nothing
		/// while it is true.
		/// </summary>
		private bool n_bDisableApplyAttrs;

		/// <summary>
		/// Number of items, 0 to 4, that InitLineStyleComboBox adds to each line-style combo.
		/// </summary>
		private static int cPenStyleCount = 5;

		/// <summary>
		/// Designer layout. It wires handlers only for a few controls. Colour buttons, text-height
		/// and line-width edits, and line-style combos get their handlers later through the Init
		/// helpers. nudMaxCountAxeY starts at its minimum of 1.
		/// </summary>
		protected void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tpPanel = new System.Windows.Forms.TabPage();
			this.grpPanelColors = new System.Windows.Forms.GroupBox();
			this.grpPanelColor = new System.Windows.Forms.GroupBox();
			this.lblPanelFrame = new System.Windows.Forms.Label();
			this.lblPanelBack = new System.Windows.Forms.Label();
			this.btnPanelFrame = new System.Windows.Forms.Button();
			this.btnPanelBack = new System.Windows.Forms.Button();
			this.chkShowGrid = new System.Windows.Forms.CheckBox();
			this.tpAxes = new System.Windows.Forms.TabPage();
			this.lblMaxCountAxeY = new System.Windows.Forms.Label();
			this.nudMaxCountAxeY = new System.Windows.Forms.NumericUpDown();
			this.lblAxesTextHeight = new System.Windows.Forms.Label();
			this.grpAxesColors = new System.Windows.Forms.GroupBox();
			this.lblAxesTextColor = new System.Windows.Forms.Label();
			this.btnAxesText = new System.Windows.Forms.Button();
			this.lblAxesFillLine = new System.Windows.Forms.Label();
			this.lblAxesLine = new System.Windows.Forms.Label();
			this.btnAxesFillLine = new System.Windows.Forms.Button();
			this.btnAxesLine = new System.Windows.Forms.Button();
			this.nudAxesTextHeight = new System.Windows.Forms.NumericUpDown();
			this.tpGraphs = new System.Windows.Forms.TabPage();
			this.lblActiveGraphLineWidth = new System.Windows.Forms.Label();
			this.nudActiveGraphLineWidth = new System.Windows.Forms.NumericUpDown();
			this.lblGraphLineWidth = new System.Windows.Forms.Label();
			this.nudGraphLineWidth = new System.Windows.Forms.NumericUpDown();
			this.rbContinueTrends = new System.Windows.Forms.RadioButton();
			this.rbDiscreteTrends = new System.Windows.Forms.RadioButton();
			this.lbGraphs = new System.Windows.Forms.ListBox();
			this.grpGraph = new System.Windows.Forms.GroupBox();
			this.cbUseGraphPointsShape = new System.Windows.Forms.CheckBox();
			this.cbUseGraphStyle = new System.Windows.Forms.CheckBox();
			this.cbGraphPointsShape = new System.Windows.Forms.ComboBox();
			this.cbGraphStyle = new System.Windows.Forms.ComboBox();
			this.lblGraphColor = new System.Windows.Forms.Label();
			this.btnGraphColor = new System.Windows.Forms.Button();
			this.tpLabels = new System.Windows.Forms.TabPage();
			this.grpLabelsColors = new System.Windows.Forms.GroupBox();
			this.rbLabelsAutomatic = new System.Windows.Forms.RadioButton();
			this.cbLabelsTransparent = new System.Windows.Forms.CheckBox();
			this.rbLabelsManual = new System.Windows.Forms.RadioButton();
			this.lblLabelsTextColor = new System.Windows.Forms.Label();
			this.btnLabelsText = new System.Windows.Forms.Button();
			this.lblLabelsRisks = new System.Windows.Forms.Label();
			this.btnLabelsRisks = new System.Windows.Forms.Button();
			this.lblLabelsBack = new System.Windows.Forms.Label();
			this.btnLabelsBack = new System.Windows.Forms.Button();
			this.lblLabelsTextHeight = new System.Windows.Forms.Label();
			this.nudLabelsTextHeight = new System.Windows.Forms.NumericUpDown();
			this.tpTrendList = new System.Windows.Forms.TabPage();
			this.grpTndUnit = new System.Windows.Forms.GroupBox();
			this.lblTndUnitTextHeight = new System.Windows.Forms.Label();
			this.nudTndUnitTextHeight = new System.Windows.Forms.NumericUpDown();
			this.grpTndData = new System.Windows.Forms.GroupBox();
			this.lblTndDataTextHeight = new System.Windows.Forms.Label();
			this.nudTndDataTextHeight = new System.Windows.Forms.NumericUpDown();
			this.grpTndName = new System.Windows.Forms.GroupBox();
			this.lblTndNameTextHeight = new System.Windows.Forms.Label();
			this.nudTndNameTextHeight = new System.Windows.Forms.NumericUpDown();
			this.tpLines = new System.Windows.Forms.TabPage();
			this.grpExternalEvents = new System.Windows.Forms.GroupBox();
			this.lblExtEventsColor = new System.Windows.Forms.Label();
			this.btnExtEventsColor = new System.Windows.Forms.Button();
			this.grpShortPrognosisLines = new System.Windows.Forms.GroupBox();
			this.lblShortPrognosisLineWidth = new System.Windows.Forms.Label();
			this.nudShortPrognosisLineWidth = new System.Windows.Forms.NumericUpDown();
			this.cbShortPrognosisLineStyle = new System.Windows.Forms.ComboBox();
			this.lblShortPrognosisLineStyle = new System.Windows.Forms.Label();
			this.grpThrsLines = new System.Windows.Forms.GroupBox();
			this.lblThrsLineWidth = new System.Windows.Forms.Label();
			this.nudThrsLineWidth = new System.Windows.Forms.NumericUpDown();
			this.cbThrsLineStyle = new System.Windows.Forms.ComboBox();
			this.lblThrsLineStyle = new System.Windows.Forms.Label();
			this.lblThrsLineColor = new System.Windows.Forms.Label();
			this.btnThrsLineColor = new System.Windows.Forms.Button();
			this.grpLongPrognosisLines = new System.Windows.Forms.GroupBox();
			this.lblLongPrognosisLineWidth = new System.Windows.Forms.Label();
			this.nudLongPrognosisLineWidth = new System.Windows.Forms.NumericUpDown();
			this.cbLongPrognosisLineStyle = new System.Windows.Forms.ComboBox();
			this.lblLongPrognosisLineStyle = new System.Windows.Forms.Label();
			this.tpDateTime = new System.Windows.Forms.TabPage();
			this.tbDateTimeHelp = new System.Windows.Forms.TextBox();
			this.tbDateTimeExample = new System.Windows.Forms.TextBox();
			this.tbDateTimeFormat = new System.Windows.Forms.TextBox();
			this.lblDateTimeExample = new System.Windows.Forms.Label();
			this.lblDateTimeFormat = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnApply = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.tabControl.SuspendLayout();
			this.tpPanel.SuspendLayout();
			this.grpPanelColors.SuspendLayout();
			this.grpPanelColor.SuspendLayout();
			this.tpAxes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxCountAxeY)).BeginInit();
			this.grpAxesColors.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAxesTextHeight)).BeginInit();
			this.tpGraphs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudActiveGraphLineWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGraphLineWidth)).BeginInit();
			this.grpGraph.SuspendLayout();
			this.tpLabels.SuspendLayout();
			this.grpLabelsColors.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLabelsTextHeight)).BeginInit();
			this.tpTrendList.SuspendLayout();
			this.grpTndUnit.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTndUnitTextHeight)).BeginInit();
			this.grpTndData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTndDataTextHeight)).BeginInit();
			this.grpTndName.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTndNameTextHeight)).BeginInit();
			this.tpLines.SuspendLayout();
			this.grpExternalEvents.SuspendLayout();
			this.grpShortPrognosisLines.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudShortPrognosisLineWidth)).BeginInit();
			this.grpThrsLines.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudThrsLineWidth)).BeginInit();
			this.grpLongPrognosisLines.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLongPrognosisLineWidth)).BeginInit();
			this.tpDateTime.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.tpPanel,
																					 this.tpAxes,
																					 this.tpGraphs,
																					 this.tpLabels,
																					 this.tpTrendList,
																					 this.tpLines,
																					 this.tpDateTime});
			this.tabControl.Location = new System.Drawing.Point(6, 7);
			this.tabControl.Multiline = true;
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(326, 413);
			this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			this.tabControl.TabIndex = 0;
			// 
			// tpPanel
			// 
			this.tpPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.grpPanelColors,
																				  this.chkShowGrid});
			this.tpPanel.Location = new System.Drawing.Point(4, 40);
			this.tpPanel.Name = "tpPanel";
			this.tpPanel.Padding = new System.Windows.Forms.Padding(3);
			this.tpPanel.Size = new System.Drawing.Size(318, 369);
			this.tpPanel.TabIndex = 0;
			this.tpPanel.Text = "tpPanel";
			this.tpPanel.UseVisualStyleBackColor = true;
			// 
			// grpPanelColors
			// 
			this.grpPanelColors.Controls.AddRange(new System.Windows.Forms.Control[] {
																						 this.grpPanelColor});
			this.grpPanelColors.Location = new System.Drawing.Point(15, 38);
			this.grpPanelColors.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
			this.grpPanelColors.Name = "grpPanelColors";
			this.grpPanelColors.Size = new System.Drawing.Size(288, 111);
			this.grpPanelColors.TabIndex = 1;
			this.grpPanelColors.TabStop = false;
			this.grpPanelColors.Text = "grpPanelColors";
			// 
			// grpPanelColor
			// 
			this.grpPanelColor.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.lblPanelFrame,
																						this.lblPanelBack,
																						this.btnPanelFrame,
																						this.btnPanelBack});
			this.grpPanelColor.Location = new System.Drawing.Point(12, 18);
			this.grpPanelColor.Margin = new System.Windows.Forms.Padding(9, 3, 9, 12);
			this.grpPanelColor.Name = "grpPanelColor";
			this.grpPanelColor.Size = new System.Drawing.Size(264, 81);
			this.grpPanelColor.TabIndex = 0;
			this.grpPanelColor.TabStop = false;
			this.grpPanelColor.Text = "grpPanelColor";
			// 
			// lblPanelFrame
			// 
			this.lblPanelFrame.Location = new System.Drawing.Point(6, 50);
			this.lblPanelFrame.Name = "lblPanelFrame";
			this.lblPanelFrame.Size = new System.Drawing.Size(124, 13);
			this.lblPanelFrame.TabIndex = 3;
			this.lblPanelFrame.Text = "lblPanelFrame";
			this.lblPanelFrame.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblPanelBack
			// 
			this.lblPanelBack.Location = new System.Drawing.Point(6, 23);
			this.lblPanelBack.Name = "lblPanelBack";
			this.lblPanelBack.Size = new System.Drawing.Size(124, 13);
			this.lblPanelBack.TabIndex = 2;
			this.lblPanelBack.Text = "lblPanelBack";
			this.lblPanelBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnPanelFrame
			// 
			this.btnPanelFrame.Location = new System.Drawing.Point(136, 46);
			this.btnPanelFrame.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnPanelFrame.Name = "btnPanelFrame";
			this.btnPanelFrame.Size = new System.Drawing.Size(116, 21);
			this.btnPanelFrame.TabIndex = 1;
			this.btnPanelFrame.Text = "btnPanelFrame";
			this.btnPanelFrame.UseVisualStyleBackColor = true;
			// 
			// btnPanelBack
			// 
			this.btnPanelBack.Location = new System.Drawing.Point(136, 19);
			this.btnPanelBack.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnPanelBack.Name = "btnPanelBack";
			this.btnPanelBack.Size = new System.Drawing.Size(116, 21);
			this.btnPanelBack.TabIndex = 0;
			this.btnPanelBack.Text = "btnPanelBack";
			this.btnPanelBack.UseVisualStyleBackColor = true;
			// 
			// chkShowGrid
			// 
			this.chkShowGrid.AutoSize = true;
			this.chkShowGrid.Location = new System.Drawing.Point(15, 15);
			this.chkShowGrid.Margin = new System.Windows.Forms.Padding(12, 12, 12, 3);
			this.chkShowGrid.Name = "chkShowGrid";
			this.chkShowGrid.Size = new System.Drawing.Size(90, 17);
			this.chkShowGrid.TabIndex = 0;
			this.chkShowGrid.Text = "chkShowGrid";
			this.chkShowGrid.UseVisualStyleBackColor = true;
			this.chkShowGrid.CheckedChanged += new System.EventHandler(this.chkShowGrid_CheckedChanged);
			// 
			// tpAxes
			// 
			this.tpAxes.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.lblMaxCountAxeY,
																				 this.nudMaxCountAxeY,
																				 this.lblAxesTextHeight,
																				 this.grpAxesColors,
																				 this.nudAxesTextHeight});
			this.tpAxes.Location = new System.Drawing.Point(4, 40);
			this.tpAxes.Name = "tpAxes";
			this.tpAxes.Padding = new System.Windows.Forms.Padding(3);
			this.tpAxes.Size = new System.Drawing.Size(318, 369);
			this.tpAxes.TabIndex = 1;
			this.tpAxes.Text = "tpAxes";
			this.tpAxes.UseVisualStyleBackColor = true;
			// 
			// lblMaxCountAxeY
			// 
			this.lblMaxCountAxeY.Location = new System.Drawing.Point(15, 189);
			this.lblMaxCountAxeY.Name = "lblMaxCountAxeY";
			this.lblMaxCountAxeY.Size = new System.Drawing.Size(222, 13);
			this.lblMaxCountAxeY.TabIndex = 5;
			this.lblMaxCountAxeY.Text = "lblMaxCountAxeY";
			this.lblMaxCountAxeY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudMaxCountAxeY
			// 
			this.nudMaxCountAxeY.Location = new System.Drawing.Point(243, 187);
			this.nudMaxCountAxeY.Margin = new System.Windows.Forms.Padding(3, 12, 12, 3);
			this.nudMaxCountAxeY.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.nudMaxCountAxeY.Name = "nudMaxCountAxeY";
			this.nudMaxCountAxeY.Size = new System.Drawing.Size(48, 20);
			this.nudMaxCountAxeY.TabIndex = 4;
			this.nudMaxCountAxeY.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.nudMaxCountAxeY.ValueChanged += new System.EventHandler(this.nudMaxCountAxeY_ValueChanged);
			// 
			// lblAxesTextHeight
			// 
			this.lblAxesTextHeight.Location = new System.Drawing.Point(15, 17);
			this.lblAxesTextHeight.Name = "lblAxesTextHeight";
			this.lblAxesTextHeight.Size = new System.Drawing.Size(222, 13);
			this.lblAxesTextHeight.TabIndex = 3;
			this.lblAxesTextHeight.Text = "lblAxesTextHeight";
			this.lblAxesTextHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// grpAxesColors
			// 
			this.grpAxesColors.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.lblAxesTextColor,
																						this.btnAxesText,
																						this.lblAxesFillLine,
																						this.lblAxesLine,
																						this.btnAxesFillLine,
																						this.btnAxesLine});
			this.grpAxesColors.Location = new System.Drawing.Point(15, 41);
			this.grpAxesColors.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
			this.grpAxesColors.Name = "grpAxesColors";
			this.grpAxesColors.Size = new System.Drawing.Size(288, 130);
			this.grpAxesColors.TabIndex = 2;
			this.grpAxesColors.TabStop = false;
			this.grpAxesColors.Text = "grpAxesColors";
			// 
			// lblAxesTextColor
			// 
			this.lblAxesTextColor.Location = new System.Drawing.Point(6, 88);
			this.lblAxesTextColor.Name = "lblAxesTextColor";
			this.lblAxesTextColor.Size = new System.Drawing.Size(148, 13);
			this.lblAxesTextColor.TabIndex = 5;
			this.lblAxesTextColor.Text = "lblAxesTextColor";
			this.lblAxesTextColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnAxesText
			// 
			this.btnAxesText.Location = new System.Drawing.Point(160, 73);
			this.btnAxesText.Margin = new System.Windows.Forms.Padding(3, 3, 9, 12);
			this.btnAxesText.Name = "btnAxesText";
			this.btnAxesText.Size = new System.Drawing.Size(116, 42);
			this.btnAxesText.TabIndex = 4;
			this.btnAxesText.Text = "btnAxesText";
			this.btnAxesText.UseVisualStyleBackColor = true;
			// 
			// lblAxesFillLine
			// 
			this.lblAxesFillLine.Location = new System.Drawing.Point(6, 50);
			this.lblAxesFillLine.Name = "lblAxesFillLine";
			this.lblAxesFillLine.Size = new System.Drawing.Size(148, 13);
			this.lblAxesFillLine.TabIndex = 3;
			this.lblAxesFillLine.Text = "lblAxesFillLine";
			this.lblAxesFillLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblAxesLine
			// 
			this.lblAxesLine.Location = new System.Drawing.Point(6, 23);
			this.lblAxesLine.Name = "lblAxesLine";
			this.lblAxesLine.Size = new System.Drawing.Size(148, 13);
			this.lblAxesLine.TabIndex = 2;
			this.lblAxesLine.Text = "lblAxesLine";
			this.lblAxesLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnAxesFillLine
			// 
			this.btnAxesFillLine.Location = new System.Drawing.Point(160, 46);
			this.btnAxesFillLine.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnAxesFillLine.Name = "btnAxesFillLine";
			this.btnAxesFillLine.Size = new System.Drawing.Size(116, 21);
			this.btnAxesFillLine.TabIndex = 1;
			this.btnAxesFillLine.Text = "btnAxesFillLine";
			this.btnAxesFillLine.UseVisualStyleBackColor = true;
			// 
			// btnAxesLine
			// 
			this.btnAxesLine.Location = new System.Drawing.Point(160, 19);
			this.btnAxesLine.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnAxesLine.Name = "btnAxesLine";
			this.btnAxesLine.Size = new System.Drawing.Size(116, 21);
			this.btnAxesLine.TabIndex = 0;
			this.btnAxesLine.Text = "btnAxesLine";
			this.btnAxesLine.UseVisualStyleBackColor = true;
			// 
			// nudAxesTextHeight
			// 
			this.nudAxesTextHeight.Location = new System.Drawing.Point(243, 15);
			this.nudAxesTextHeight.Margin = new System.Windows.Forms.Padding(3, 12, 12, 3);
			this.nudAxesTextHeight.Name = "nudAxesTextHeight";
			this.nudAxesTextHeight.Size = new System.Drawing.Size(48, 20);
			this.nudAxesTextHeight.TabIndex = 0;
			// 
			// tpGraphs
			// 
			this.tpGraphs.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.lblActiveGraphLineWidth,
																				   this.nudActiveGraphLineWidth,
																				   this.lblGraphLineWidth,
																				   this.nudGraphLineWidth,
																				   this.rbContinueTrends,
																				   this.rbDiscreteTrends,
																				   this.lbGraphs,
																				   this.grpGraph});
			this.tpGraphs.Location = new System.Drawing.Point(4, 40);
			this.tpGraphs.Name = "tpGraphs";
			this.tpGraphs.Padding = new System.Windows.Forms.Padding(3);
			this.tpGraphs.Size = new System.Drawing.Size(318, 369);
			this.tpGraphs.TabIndex = 2;
			this.tpGraphs.Text = "tpGraphs";
			this.tpGraphs.UseVisualStyleBackColor = true;
			// 
			// lblActiveGraphLineWidth
			// 
			this.lblActiveGraphLineWidth.Location = new System.Drawing.Point(15, 46);
			this.lblActiveGraphLineWidth.Name = "lblActiveGraphLineWidth";
			this.lblActiveGraphLineWidth.Size = new System.Drawing.Size(234, 13);
			this.lblActiveGraphLineWidth.TabIndex = 9;
			this.lblActiveGraphLineWidth.Text = "lblActiveGraphLineWidth";
			this.lblActiveGraphLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudActiveGraphLineWidth
			// 
			this.nudActiveGraphLineWidth.Location = new System.Drawing.Point(255, 44);
			this.nudActiveGraphLineWidth.Margin = new System.Windows.Forms.Padding(3, 6, 12, 3);
			this.nudActiveGraphLineWidth.Name = "nudActiveGraphLineWidth";
			this.nudActiveGraphLineWidth.Size = new System.Drawing.Size(48, 20);
			this.nudActiveGraphLineWidth.TabIndex = 1;
			// 
			// lblGraphLineWidth
			// 
			this.lblGraphLineWidth.Location = new System.Drawing.Point(15, 17);
			this.lblGraphLineWidth.Name = "lblGraphLineWidth";
			this.lblGraphLineWidth.Size = new System.Drawing.Size(234, 13);
			this.lblGraphLineWidth.TabIndex = 7;
			this.lblGraphLineWidth.Text = "lblGraphLineWidth";
			this.lblGraphLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudGraphLineWidth
			// 
			this.nudGraphLineWidth.Location = new System.Drawing.Point(255, 15);
			this.nudGraphLineWidth.Margin = new System.Windows.Forms.Padding(3, 12, 12, 3);
			this.nudGraphLineWidth.Name = "nudGraphLineWidth";
			this.nudGraphLineWidth.Size = new System.Drawing.Size(48, 20);
			this.nudGraphLineWidth.TabIndex = 0;
			// 
			// rbContinueTrends
			// 
			this.rbContinueTrends.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.rbContinueTrends.AutoSize = true;
			this.rbContinueTrends.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rbContinueTrends.Checked = true;
			this.rbContinueTrends.Location = new System.Drawing.Point(45, 80);
			this.rbContinueTrends.Margin = new System.Windows.Forms.Padding(12, 12, 12, 6);
			this.rbContinueTrends.Name = "rbContinueTrends";
			this.rbContinueTrends.Size = new System.Drawing.Size(109, 17);
			this.rbContinueTrends.TabIndex = 2;
			this.rbContinueTrends.TabStop = true;
			this.rbContinueTrends.Text = "rbContinueTrends";
			this.rbContinueTrends.UseVisualStyleBackColor = true;
			this.rbContinueTrends.CheckedChanged += new System.EventHandler(this.rbTrends_CheckedChanged);
			// 
			// rbDiscreteTrends
			// 
			this.rbDiscreteTrends.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.rbDiscreteTrends.AutoSize = true;
			this.rbDiscreteTrends.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rbDiscreteTrends.Location = new System.Drawing.Point(197, 80);
			this.rbDiscreteTrends.Margin = new System.Windows.Forms.Padding(12, 12, 12, 6);
			this.rbDiscreteTrends.Name = "rbDiscreteTrends";
			this.rbDiscreteTrends.Size = new System.Drawing.Size(106, 17);
			this.rbDiscreteTrends.TabIndex = 3;
			this.rbDiscreteTrends.Text = "rbDiscreteTrends";
			this.rbDiscreteTrends.UseVisualStyleBackColor = true;
			this.rbDiscreteTrends.CheckedChanged += new System.EventHandler(this.rbTrends_CheckedChanged);
			// 
			// lbGraphs
			// 
			this.lbGraphs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbGraphs.FormattingEnabled = true;
			this.lbGraphs.Location = new System.Drawing.Point(15, 106);
			this.lbGraphs.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
			this.lbGraphs.Name = "lbGraphs";
			this.lbGraphs.Size = new System.Drawing.Size(288, 108);
			this.lbGraphs.TabIndex = 4;
			this.lbGraphs.SelectedIndexChanged += new System.EventHandler(this.lbGraphs_SelectedIndexChanged);
			// 
			// grpGraph
			// 
			this.grpGraph.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grpGraph.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.cbUseGraphPointsShape,
																				   this.cbUseGraphStyle,
																				   this.cbGraphPointsShape,
																				   this.cbGraphStyle,
																				   this.lblGraphColor,
																				   this.btnGraphColor});
			this.grpGraph.Location = new System.Drawing.Point(15, 230);
			this.grpGraph.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
			this.grpGraph.Name = "grpGraph";
			this.grpGraph.Size = new System.Drawing.Size(288, 109);
			this.grpGraph.TabIndex = 5;
			this.grpGraph.TabStop = false;
			this.grpGraph.Text = "grpGraph";
			// 
			// cbUseGraphPointsShape
			// 
			this.cbUseGraphPointsShape.Location = new System.Drawing.Point(9, 75);
			this.cbUseGraphPointsShape.Name = "cbUseGraphPointsShape";
			this.cbUseGraphPointsShape.Size = new System.Drawing.Size(145, 17);
			this.cbUseGraphPointsShape.TabIndex = 7;
			this.cbUseGraphPointsShape.Text = "cbUseGraphPointsShape";
			this.cbUseGraphPointsShape.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbUseGraphPointsShape.UseVisualStyleBackColor = true;
			this.cbUseGraphPointsShape.CheckedChanged += new System.EventHandler(this.cbUseGraphPointsShape_CheckedChanged);
			// 
			// cbUseGraphStyle
			// 
			this.cbUseGraphStyle.Location = new System.Drawing.Point(9, 48);
			this.cbUseGraphStyle.Name = "cbUseGraphStyle";
			this.cbUseGraphStyle.Size = new System.Drawing.Size(145, 17);
			this.cbUseGraphStyle.TabIndex = 6;
			this.cbUseGraphStyle.Text = "cbUseGraphStyle";
			this.cbUseGraphStyle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbUseGraphStyle.UseVisualStyleBackColor = true;
			this.cbUseGraphStyle.CheckedChanged += new System.EventHandler(this.cbUseGraphStyle_CheckedChanged);
			// 
			// cbGraphPointsShape
			// 
			this.cbGraphPointsShape.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbGraphPointsShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGraphPointsShape.FormattingEnabled = true;
			this.cbGraphPointsShape.Location = new System.Drawing.Point(160, 73);
			this.cbGraphPointsShape.Margin = new System.Windows.Forms.Padding(3, 3, 9, 12);
			this.cbGraphPointsShape.Name = "cbGraphPointsShape";
			this.cbGraphPointsShape.Size = new System.Drawing.Size(116, 21);
			this.cbGraphPointsShape.TabIndex = 4;
			this.cbGraphPointsShape.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbGraphPointsShape_DrawItem);
			this.cbGraphPointsShape.SelectedIndexChanged += new System.EventHandler(this.cbGraphPointsShape_SelectedIndexChanged);
			// 
			// cbGraphStyle
			// 
			this.cbGraphStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbGraphStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGraphStyle.FormattingEnabled = true;
			this.cbGraphStyle.Location = new System.Drawing.Point(160, 46);
			this.cbGraphStyle.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.cbGraphStyle.Name = "cbGraphStyle";
			this.cbGraphStyle.Size = new System.Drawing.Size(116, 21);
			this.cbGraphStyle.TabIndex = 1;
			// 
			// lblGraphColor
			// 
			this.lblGraphColor.Location = new System.Drawing.Point(6, 23);
			this.lblGraphColor.Name = "lblGraphColor";
			this.lblGraphColor.Size = new System.Drawing.Size(148, 13);
			this.lblGraphColor.TabIndex = 2;
			this.lblGraphColor.Text = "lblGraphColor";
			this.lblGraphColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnGraphColor
			// 
			this.btnGraphColor.Location = new System.Drawing.Point(160, 19);
			this.btnGraphColor.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnGraphColor.Name = "btnGraphColor";
			this.btnGraphColor.Size = new System.Drawing.Size(116, 21);
			this.btnGraphColor.TabIndex = 0;
			this.btnGraphColor.Text = "btnGraphColor";
			this.btnGraphColor.UseVisualStyleBackColor = true;
			// 
			// tpLabels
			// 
			this.tpLabels.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.grpLabelsColors,
																				   this.lblLabelsTextHeight,
																				   this.nudLabelsTextHeight});
			this.tpLabels.Location = new System.Drawing.Point(4, 40);
			this.tpLabels.Name = "tpLabels";
			this.tpLabels.Padding = new System.Windows.Forms.Padding(3);
			this.tpLabels.Size = new System.Drawing.Size(318, 369);
			this.tpLabels.TabIndex = 3;
			this.tpLabels.Text = "tpLabels";
			this.tpLabels.UseVisualStyleBackColor = true;
			// 
			// grpLabelsColors
			// 
			this.grpLabelsColors.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.rbLabelsAutomatic,
																						  this.cbLabelsTransparent,
																						  this.rbLabelsManual,
																						  this.lblLabelsTextColor,
																						  this.btnLabelsText,
																						  this.lblLabelsRisks,
																						  this.btnLabelsRisks,
																						  this.lblLabelsBack,
																						  this.btnLabelsBack});
			this.grpLabelsColors.Location = new System.Drawing.Point(15, 41);
			this.grpLabelsColors.Margin = new System.Windows.Forms.Padding(12, 3, 12, 12);
			this.grpLabelsColors.Name = "grpLabelsColors";
			this.grpLabelsColors.Size = new System.Drawing.Size(288, 205);
			this.grpLabelsColors.TabIndex = 1;
			this.grpLabelsColors.TabStop = false;
			this.grpLabelsColors.Text = "grpLabelsColors";
			// 
			// rbLabelsAutomatic
			// 
			this.rbLabelsAutomatic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.rbLabelsAutomatic.AutoSize = true;
			this.rbLabelsAutomatic.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rbLabelsAutomatic.Location = new System.Drawing.Point(164, 38);
			this.rbLabelsAutomatic.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.rbLabelsAutomatic.Name = "rbLabelsAutomatic";
			this.rbLabelsAutomatic.Size = new System.Drawing.Size(112, 17);
			this.rbLabelsAutomatic.TabIndex = 1;
			this.rbLabelsAutomatic.Text = "rbLabelsAutomatic";
			this.rbLabelsAutomatic.UseVisualStyleBackColor = true;
			this.rbLabelsAutomatic.CheckedChanged += new System.EventHandler(this.rbLabels_CheckedChanged);
			// 
			// cbLabelsTransparent
			// 
			this.cbLabelsTransparent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbLabelsTransparent.AutoSize = true;
			this.cbLabelsTransparent.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbLabelsTransparent.Location = new System.Drawing.Point(150, 71);
			this.cbLabelsTransparent.Margin = new System.Windows.Forms.Padding(3, 9, 9, 3);
			this.cbLabelsTransparent.Name = "cbLabelsTransparent";
			this.cbLabelsTransparent.Size = new System.Drawing.Size(126, 17);
			this.cbLabelsTransparent.TabIndex = 2;
			this.cbLabelsTransparent.Text = "cbLabelsTransparent";
			this.cbLabelsTransparent.UseVisualStyleBackColor = true;
			this.cbLabelsTransparent.CheckedChanged += new System.EventHandler(this.cbLabelsTransparent_CheckedChanged);
			// 
			// rbLabelsManual
			// 
			this.rbLabelsManual.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.rbLabelsManual.AutoSize = true;
			this.rbLabelsManual.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.rbLabelsManual.Checked = true;
			this.rbLabelsManual.Location = new System.Drawing.Point(176, 19);
			this.rbLabelsManual.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.rbLabelsManual.Name = "rbLabelsManual";
			this.rbLabelsManual.Size = new System.Drawing.Size(100, 17);
			this.rbLabelsManual.TabIndex = 0;
			this.rbLabelsManual.TabStop = true;
			this.rbLabelsManual.Text = "rbLabelsManual";
			this.rbLabelsManual.UseVisualStyleBackColor = true;
			this.rbLabelsManual.CheckedChanged += new System.EventHandler(this.rbLabels_CheckedChanged);
			// 
			// lblLabelsTextColor
			// 
			this.lblLabelsTextColor.Location = new System.Drawing.Point(6, 163);
			this.lblLabelsTextColor.Name = "lblLabelsTextColor";
			this.lblLabelsTextColor.Size = new System.Drawing.Size(148, 13);
			this.lblLabelsTextColor.TabIndex = 9;
			this.lblLabelsTextColor.Text = "lblLabelsTextColor";
			this.lblLabelsTextColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnLabelsText
			// 
			this.btnLabelsText.Location = new System.Drawing.Point(160, 148);
			this.btnLabelsText.Margin = new System.Windows.Forms.Padding(3, 3, 9, 12);
			this.btnLabelsText.Name = "btnLabelsText";
			this.btnLabelsText.Size = new System.Drawing.Size(116, 42);
			this.btnLabelsText.TabIndex = 5;
			this.btnLabelsText.Text = "btnLabelsText";
			this.btnLabelsText.UseVisualStyleBackColor = true;
			// 
			// lblLabelsRisks
			// 
			this.lblLabelsRisks.Location = new System.Drawing.Point(6, 125);
			this.lblLabelsRisks.Name = "lblLabelsRisks";
			this.lblLabelsRisks.Size = new System.Drawing.Size(148, 13);
			this.lblLabelsRisks.TabIndex = 7;
			this.lblLabelsRisks.Text = "lblLabelsRisks";
			this.lblLabelsRisks.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnLabelsRisks
			// 
			this.btnLabelsRisks.Location = new System.Drawing.Point(160, 121);
			this.btnLabelsRisks.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnLabelsRisks.Name = "btnLabelsRisks";
			this.btnLabelsRisks.Size = new System.Drawing.Size(116, 21);
			this.btnLabelsRisks.TabIndex = 4;
			this.btnLabelsRisks.Text = "btnLabelsRisks";
			this.btnLabelsRisks.UseVisualStyleBackColor = true;
			// 
			// lblLabelsBack
			// 
			this.lblLabelsBack.Location = new System.Drawing.Point(6, 98);
			this.lblLabelsBack.Name = "lblLabelsBack";
			this.lblLabelsBack.Size = new System.Drawing.Size(148, 13);
			this.lblLabelsBack.TabIndex = 2;
			this.lblLabelsBack.Text = "lblLabelsBack";
			this.lblLabelsBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnLabelsBack
			// 
			this.btnLabelsBack.Location = new System.Drawing.Point(160, 94);
			this.btnLabelsBack.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnLabelsBack.Name = "btnLabelsBack";
			this.btnLabelsBack.Size = new System.Drawing.Size(116, 21);
			this.btnLabelsBack.TabIndex = 3;
			this.btnLabelsBack.Text = "btnLabelsBack";
			this.btnLabelsBack.UseVisualStyleBackColor = true;
			// 
			// lblLabelsTextHeight
			// 
			this.lblLabelsTextHeight.Location = new System.Drawing.Point(6, 17);
			this.lblLabelsTextHeight.Name = "lblLabelsTextHeight";
			this.lblLabelsTextHeight.Size = new System.Drawing.Size(243, 13);
			this.lblLabelsTextHeight.TabIndex = 5;
			this.lblLabelsTextHeight.Text = "lblLabelsTextHeight";
			this.lblLabelsTextHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudLabelsTextHeight
			// 
			this.nudLabelsTextHeight.Location = new System.Drawing.Point(255, 15);
			this.nudLabelsTextHeight.Margin = new System.Windows.Forms.Padding(3, 12, 12, 3);
			this.nudLabelsTextHeight.Name = "nudLabelsTextHeight";
			this.nudLabelsTextHeight.Size = new System.Drawing.Size(48, 20);
			this.nudLabelsTextHeight.TabIndex = 0;
			// 
			// tpTrendList
			// 
			this.tpTrendList.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.grpTndUnit,
																					  this.grpTndData,
																					  this.grpTndName});
			this.tpTrendList.Location = new System.Drawing.Point(4, 40);
			this.tpTrendList.Name = "tpTrendList";
			this.tpTrendList.Padding = new System.Windows.Forms.Padding(3);
			this.tpTrendList.Size = new System.Drawing.Size(318, 369);
			this.tpTrendList.TabIndex = 4;
			this.tpTrendList.Text = "tpTrendList";
			this.tpTrendList.UseVisualStyleBackColor = true;
			// 
			// grpTndUnit
			// 
			this.grpTndUnit.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.lblTndUnitTextHeight,
																					 this.nudTndUnitTextHeight});
			this.grpTndUnit.Location = new System.Drawing.Point(15, 117);
			this.grpTndUnit.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
			this.grpTndUnit.Name = "grpTndUnit";
			this.grpTndUnit.Size = new System.Drawing.Size(288, 45);
			this.grpTndUnit.TabIndex = 5;
			this.grpTndUnit.TabStop = false;
			this.grpTndUnit.Text = "grpTndUnit";
			// 
			// lblTndUnitTextHeight
			// 
			this.lblTndUnitTextHeight.Location = new System.Drawing.Point(6, 21);
			this.lblTndUnitTextHeight.Name = "lblTndUnitTextHeight";
			this.lblTndUnitTextHeight.Size = new System.Drawing.Size(216, 13);
			this.lblTndUnitTextHeight.TabIndex = 7;
			this.lblTndUnitTextHeight.Text = "lblTndUnitTextHeight";
			this.lblTndUnitTextHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudTndUnitTextHeight
			// 
			this.nudTndUnitTextHeight.Location = new System.Drawing.Point(228, 19);
			this.nudTndUnitTextHeight.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.nudTndUnitTextHeight.Name = "nudTndUnitTextHeight";
			this.nudTndUnitTextHeight.Size = new System.Drawing.Size(48, 20);
			this.nudTndUnitTextHeight.TabIndex = 6;
			// 
			// grpTndData
			// 
			this.grpTndData.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.lblTndDataTextHeight,
																					 this.nudTndDataTextHeight});
			this.grpTndData.Location = new System.Drawing.Point(15, 66);
			this.grpTndData.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
			this.grpTndData.Name = "grpTndData";
			this.grpTndData.Size = new System.Drawing.Size(288, 45);
			this.grpTndData.TabIndex = 4;
			this.grpTndData.TabStop = false;
			this.grpTndData.Text = "grpTndData";
			// 
			// lblTndDataTextHeight
			// 
			this.lblTndDataTextHeight.Location = new System.Drawing.Point(6, 21);
			this.lblTndDataTextHeight.Name = "lblTndDataTextHeight";
			this.lblTndDataTextHeight.Size = new System.Drawing.Size(216, 13);
			this.lblTndDataTextHeight.TabIndex = 7;
			this.lblTndDataTextHeight.Text = "lblTndDataTextHeight";
			this.lblTndDataTextHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudTndDataTextHeight
			// 
			this.nudTndDataTextHeight.Location = new System.Drawing.Point(228, 19);
			this.nudTndDataTextHeight.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.nudTndDataTextHeight.Name = "nudTndDataTextHeight";
			this.nudTndDataTextHeight.Size = new System.Drawing.Size(48, 20);
			this.nudTndDataTextHeight.TabIndex = 6;
			// 
			// grpTndName
			// 
			this.grpTndName.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.lblTndNameTextHeight,
																					 this.nudTndNameTextHeight});
			this.grpTndName.Location = new System.Drawing.Point(15, 15);
			this.grpTndName.Margin = new System.Windows.Forms.Padding(12, 12, 12, 3);
			this.grpTndName.Name = "grpTndName";
			this.grpTndName.Size = new System.Drawing.Size(288, 45);
			this.grpTndName.TabIndex = 3;
			this.grpTndName.TabStop = false;
			this.grpTndName.Text = "grpTndName";
			// 
			// lblTndNameTextHeight
			// 
			this.lblTndNameTextHeight.Location = new System.Drawing.Point(6, 21);
			this.lblTndNameTextHeight.Name = "lblTndNameTextHeight";
			this.lblTndNameTextHeight.Size = new System.Drawing.Size(216, 13);
			this.lblTndNameTextHeight.TabIndex = 7;
			this.lblTndNameTextHeight.Text = "lblTndNameTextHeight";
			this.lblTndNameTextHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudTndNameTextHeight
			// 
			this.nudTndNameTextHeight.Location = new System.Drawing.Point(228, 19);
			this.nudTndNameTextHeight.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.nudTndNameTextHeight.Name = "nudTndNameTextHeight";
			this.nudTndNameTextHeight.Size = new System.Drawing.Size(48, 20);
			this.nudTndNameTextHeight.TabIndex = 6;
			// 
			// tpLines
			// 
			this.tpLines.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.grpExternalEvents,
																				  this.grpShortPrognosisLines,
																				  this.grpThrsLines,
																				  this.grpLongPrognosisLines});
			this.tpLines.Location = new System.Drawing.Point(4, 40);
			this.tpLines.Name = "tpLines";
			this.tpLines.Padding = new System.Windows.Forms.Padding(3);
			this.tpLines.Size = new System.Drawing.Size(318, 369);
			this.tpLines.TabIndex = 5;
			this.tpLines.Text = "tpLines";
			this.tpLines.UseVisualStyleBackColor = true;
			// 
			// grpExternalEvents
			// 
			this.grpExternalEvents.Controls.AddRange(new System.Windows.Forms.Control[] {
																							this.lblExtEventsColor,
																							this.btnExtEventsColor});
			this.grpExternalEvents.Location = new System.Drawing.Point(15, 306);
			this.grpExternalEvents.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
			this.grpExternalEvents.Name = "grpExternalEvents";
			this.grpExternalEvents.Size = new System.Drawing.Size(288, 51);
			this.grpExternalEvents.TabIndex = 3;
			this.grpExternalEvents.TabStop = false;
			this.grpExternalEvents.Text = "grpExternalEvents";
			// 
			// lblExtEventsColor
			// 
			this.lblExtEventsColor.Location = new System.Drawing.Point(6, 23);
			this.lblExtEventsColor.Name = "lblExtEventsColor";
			this.lblExtEventsColor.Size = new System.Drawing.Size(148, 13);
			this.lblExtEventsColor.TabIndex = 2;
			this.lblExtEventsColor.Text = "lblExtEventsColor";
			this.lblExtEventsColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnExtEventsColor
			// 
			this.btnExtEventsColor.Location = new System.Drawing.Point(160, 19);
			this.btnExtEventsColor.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnExtEventsColor.Name = "btnExtEventsColor";
			this.btnExtEventsColor.Size = new System.Drawing.Size(116, 21);
			this.btnExtEventsColor.TabIndex = 0;
			this.btnExtEventsColor.Text = "btnExtEventsColor";
			this.btnExtEventsColor.UseVisualStyleBackColor = true;
			// 
			// grpShortPrognosisLines
			// 
			this.grpShortPrognosisLines.Controls.AddRange(new System.Windows.Forms.Control[] {
																								  this.lblShortPrognosisLineWidth,
																								  this.nudShortPrognosisLineWidth,
																								  this.cbShortPrognosisLineStyle,
																								  this.lblShortPrognosisLineStyle});
			this.grpShortPrognosisLines.Location = new System.Drawing.Point(15, 105);
			this.grpShortPrognosisLines.Margin = new System.Windows.Forms.Padding(12, 12, 12, 3);
			this.grpShortPrognosisLines.Name = "grpShortPrognosisLines";
			this.grpShortPrognosisLines.Size = new System.Drawing.Size(288, 81);
			this.grpShortPrognosisLines.TabIndex = 1;
			this.grpShortPrognosisLines.TabStop = false;
			this.grpShortPrognosisLines.Text = "grpShortPrognosisLines";
			// 
			// lblShortPrognosisLineWidth
			// 
			this.lblShortPrognosisLineWidth.Location = new System.Drawing.Point(6, 48);
			this.lblShortPrognosisLineWidth.Name = "lblShortPrognosisLineWidth";
			this.lblShortPrognosisLineWidth.Size = new System.Drawing.Size(148, 13);
			this.lblShortPrognosisLineWidth.TabIndex = 5;
			this.lblShortPrognosisLineWidth.Text = "lblShortPrognosisLineWidth";
			this.lblShortPrognosisLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudShortPrognosisLineWidth
			// 
			this.nudShortPrognosisLineWidth.Location = new System.Drawing.Point(160, 46);
			this.nudShortPrognosisLineWidth.Margin = new System.Windows.Forms.Padding(3, 3, 9, 12);
			this.nudShortPrognosisLineWidth.Name = "nudShortPrognosisLineWidth";
			this.nudShortPrognosisLineWidth.Size = new System.Drawing.Size(48, 20);
			this.nudShortPrognosisLineWidth.TabIndex = 1;
			// 
			// cbShortPrognosisLineStyle
			// 
			this.cbShortPrognosisLineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbShortPrognosisLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbShortPrognosisLineStyle.FormattingEnabled = true;
			this.cbShortPrognosisLineStyle.Location = new System.Drawing.Point(160, 19);
			this.cbShortPrognosisLineStyle.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.cbShortPrognosisLineStyle.Name = "cbShortPrognosisLineStyle";
			this.cbShortPrognosisLineStyle.Size = new System.Drawing.Size(116, 21);
			this.cbShortPrognosisLineStyle.TabIndex = 0;
			// 
			// lblShortPrognosisLineStyle
			// 
			this.lblShortPrognosisLineStyle.Location = new System.Drawing.Point(6, 22);
			this.lblShortPrognosisLineStyle.Name = "lblShortPrognosisLineStyle";
			this.lblShortPrognosisLineStyle.Size = new System.Drawing.Size(148, 13);
			this.lblShortPrognosisLineStyle.TabIndex = 3;
			this.lblShortPrognosisLineStyle.Text = "lblShortPrognosisLineStyle";
			this.lblShortPrognosisLineStyle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// grpThrsLines
			// 
			this.grpThrsLines.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.lblThrsLineWidth,
																					   this.nudThrsLineWidth,
																					   this.cbThrsLineStyle,
																					   this.lblThrsLineStyle,
																					   this.lblThrsLineColor,
																					   this.btnThrsLineColor});
			this.grpThrsLines.Location = new System.Drawing.Point(15, 192);
			this.grpThrsLines.Margin = new System.Windows.Forms.Padding(12, 3, 12, 3);
			this.grpThrsLines.Name = "grpThrsLines";
			this.grpThrsLines.Size = new System.Drawing.Size(288, 108);
			this.grpThrsLines.TabIndex = 2;
			this.grpThrsLines.TabStop = false;
			this.grpThrsLines.Text = "grpThrsLines";
			// 
			// lblThrsLineWidth
			// 
			this.lblThrsLineWidth.Location = new System.Drawing.Point(6, 75);
			this.lblThrsLineWidth.Name = "lblThrsLineWidth";
			this.lblThrsLineWidth.Size = new System.Drawing.Size(148, 13);
			this.lblThrsLineWidth.TabIndex = 7;
			this.lblThrsLineWidth.Text = "lblThrsLineWidth";
			this.lblThrsLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudThrsLineWidth
			// 
			this.nudThrsLineWidth.Location = new System.Drawing.Point(160, 73);
			this.nudThrsLineWidth.Margin = new System.Windows.Forms.Padding(3, 3, 9, 12);
			this.nudThrsLineWidth.Name = "nudThrsLineWidth";
			this.nudThrsLineWidth.Size = new System.Drawing.Size(48, 20);
			this.nudThrsLineWidth.TabIndex = 2;
			// 
			// cbThrsLineStyle
			// 
			this.cbThrsLineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbThrsLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbThrsLineStyle.FormattingEnabled = true;
			this.cbThrsLineStyle.Location = new System.Drawing.Point(160, 46);
			this.cbThrsLineStyle.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.cbThrsLineStyle.Name = "cbThrsLineStyle";
			this.cbThrsLineStyle.Size = new System.Drawing.Size(116, 21);
			this.cbThrsLineStyle.TabIndex = 1;
			// 
			// lblThrsLineStyle
			// 
			this.lblThrsLineStyle.Location = new System.Drawing.Point(6, 49);
			this.lblThrsLineStyle.Name = "lblThrsLineStyle";
			this.lblThrsLineStyle.Size = new System.Drawing.Size(148, 13);
			this.lblThrsLineStyle.TabIndex = 3;
			this.lblThrsLineStyle.Text = "lblThrsLineStyle";
			this.lblThrsLineStyle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblThrsLineColor
			// 
			this.lblThrsLineColor.Location = new System.Drawing.Point(6, 23);
			this.lblThrsLineColor.Name = "lblThrsLineColor";
			this.lblThrsLineColor.Size = new System.Drawing.Size(148, 13);
			this.lblThrsLineColor.TabIndex = 2;
			this.lblThrsLineColor.Text = "lblThrsLineColor";
			this.lblThrsLineColor.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnThrsLineColor
			// 
			this.btnThrsLineColor.Location = new System.Drawing.Point(160, 19);
			this.btnThrsLineColor.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.btnThrsLineColor.Name = "btnThrsLineColor";
			this.btnThrsLineColor.Size = new System.Drawing.Size(116, 21);
			this.btnThrsLineColor.TabIndex = 0;
			this.btnThrsLineColor.Text = "btnThrsLineColor";
			this.btnThrsLineColor.UseVisualStyleBackColor = true;
			// 
			// grpLongPrognosisLines
			// 
			this.grpLongPrognosisLines.Controls.AddRange(new System.Windows.Forms.Control[] {
																								 this.lblLongPrognosisLineWidth,
																								 this.nudLongPrognosisLineWidth,
																								 this.cbLongPrognosisLineStyle,
																								 this.lblLongPrognosisLineStyle});
			this.grpLongPrognosisLines.Location = new System.Drawing.Point(15, 15);
			this.grpLongPrognosisLines.Margin = new System.Windows.Forms.Padding(12, 12, 12, 3);
			this.grpLongPrognosisLines.Name = "grpLongPrognosisLines";
			this.grpLongPrognosisLines.Size = new System.Drawing.Size(288, 81);
			this.grpLongPrognosisLines.TabIndex = 0;
			this.grpLongPrognosisLines.TabStop = false;
			this.grpLongPrognosisLines.Text = "grpLongPrognosisLines";
			// 
			// lblLongPrognosisLineWidth
			// 
			this.lblLongPrognosisLineWidth.Location = new System.Drawing.Point(6, 48);
			this.lblLongPrognosisLineWidth.Name = "lblLongPrognosisLineWidth";
			this.lblLongPrognosisLineWidth.Size = new System.Drawing.Size(148, 13);
			this.lblLongPrognosisLineWidth.TabIndex = 5;
			this.lblLongPrognosisLineWidth.Text = "lblLongPrognosisLineWidth";
			this.lblLongPrognosisLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// nudLongPrognosisLineWidth
			// 
			this.nudLongPrognosisLineWidth.Location = new System.Drawing.Point(160, 46);
			this.nudLongPrognosisLineWidth.Margin = new System.Windows.Forms.Padding(3, 3, 9, 12);
			this.nudLongPrognosisLineWidth.Name = "nudLongPrognosisLineWidth";
			this.nudLongPrognosisLineWidth.Size = new System.Drawing.Size(48, 20);
			this.nudLongPrognosisLineWidth.TabIndex = 1;
			// 
			// cbLongPrognosisLineStyle
			// 
			this.cbLongPrognosisLineStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbLongPrognosisLineStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLongPrognosisLineStyle.FormattingEnabled = true;
			this.cbLongPrognosisLineStyle.Location = new System.Drawing.Point(160, 19);
			this.cbLongPrognosisLineStyle.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
			this.cbLongPrognosisLineStyle.Name = "cbLongPrognosisLineStyle";
			this.cbLongPrognosisLineStyle.Size = new System.Drawing.Size(116, 21);
			this.cbLongPrognosisLineStyle.TabIndex = 0;
			// 
			// lblLongPrognosisLineStyle
			// 
			this.lblLongPrognosisLineStyle.Location = new System.Drawing.Point(6, 22);
			this.lblLongPrognosisLineStyle.Name = "lblLongPrognosisLineStyle";
			this.lblLongPrognosisLineStyle.Size = new System.Drawing.Size(148, 13);
			this.lblLongPrognosisLineStyle.TabIndex = 3;
			this.lblLongPrognosisLineStyle.Text = "lblLongPrognosisLineStyle";
			this.lblLongPrognosisLineStyle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tpDateTime
			// 
			this.tpDateTime.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.tbDateTimeHelp,
																					 this.tbDateTimeExample,
																					 this.tbDateTimeFormat,
																					 this.lblDateTimeExample,
																					 this.lblDateTimeFormat});
			this.tpDateTime.Location = new System.Drawing.Point(4, 40);
			this.tpDateTime.Name = "tpDateTime";
			this.tpDateTime.Padding = new System.Windows.Forms.Padding(3);
			this.tpDateTime.Size = new System.Drawing.Size(318, 369);
			this.tpDateTime.TabIndex = 6;
			this.tpDateTime.Text = "tpDateTime";
			this.tpDateTime.UseVisualStyleBackColor = true;
			// 
			// tbDateTimeHelp
			// 
			this.tbDateTimeHelp.Location = new System.Drawing.Point(15, 77);
			this.tbDateTimeHelp.Multiline = true;
			this.tbDateTimeHelp.Name = "tbDateTimeHelp";
			this.tbDateTimeHelp.ReadOnly = true;
			this.tbDateTimeHelp.Size = new System.Drawing.Size(288, 279);
			this.tbDateTimeHelp.TabIndex = 15;
			this.tbDateTimeHelp.Text = "tbDateTimeHelp";
			// 
			// tbDateTimeExample
			// 
			this.tbDateTimeExample.Location = new System.Drawing.Point(114, 44);
			this.tbDateTimeExample.Name = "tbDateTimeExample";
			this.tbDateTimeExample.ReadOnly = true;
			this.tbDateTimeExample.Size = new System.Drawing.Size(189, 20);
			this.tbDateTimeExample.TabIndex = 14;
			this.tbDateTimeExample.Text = "tbDateTimeExample";
			this.tbDateTimeExample.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// tbDateTimeFormat
			// 
			this.tbDateTimeFormat.Location = new System.Drawing.Point(114, 15);
			this.tbDateTimeFormat.Name = "tbDateTimeFormat";
			this.tbDateTimeFormat.Size = new System.Drawing.Size(189, 20);
			this.tbDateTimeFormat.TabIndex = 14;
			this.tbDateTimeFormat.Text = "tbDateTimeFormat";
			this.tbDateTimeFormat.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbDateTimeFormat.TextChanged += new System.EventHandler(this.tbDateTimeFormat_TextChanged);
			// 
			// lblDateTimeExample
			// 
			this.lblDateTimeExample.Location = new System.Drawing.Point(15, 46);
			this.lblDateTimeExample.Name = "lblDateTimeExample";
			this.lblDateTimeExample.Size = new System.Drawing.Size(93, 13);
			this.lblDateTimeExample.TabIndex = 13;
			this.lblDateTimeExample.Text = "lblDateTimeExample";
			this.lblDateTimeExample.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblDateTimeFormat
			// 
			this.lblDateTimeFormat.Location = new System.Drawing.Point(15, 17);
			this.lblDateTimeFormat.Name = "lblDateTimeFormat";
			this.lblDateTimeFormat.Size = new System.Drawing.Size(93, 13);
			this.lblDateTimeFormat.TabIndex = 12;
			this.lblDateTimeFormat.Text = "lblDateTimeFormat";
			this.lblDateTimeFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(256, 424);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(90, 424);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnReset
			// 
			this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnReset.Location = new System.Drawing.Point(6, 424);
			this.btnReset.Name = "btnReset";
			this.btnReset.Size = new System.Drawing.Size(75, 23);
			this.btnReset.TabIndex = 1;
			this.btnReset.Text = "btnReset";
			this.btnReset.UseVisualStyleBackColor = true;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnApply
			// 
			this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnApply.Location = new System.Drawing.Point(172, 424);
			this.btnApply.Name = "btnApply";
			this.btnApply.Size = new System.Drawing.Size(75, 23);
			this.btnApply.TabIndex = 3;
			this.btnApply.Text = "btnApply";
			this.btnApply.UseVisualStyleBackColor = true;
			this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
			// 
			// FormViewAttrEdit
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(338, 454);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnReset,
																		  this.btnApply,
																		  this.tabControl,
																		  this.btnCancel,
																		  this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormViewAttrEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FormViewAttrEdit";
			this.tabControl.ResumeLayout(false);
			this.tpPanel.ResumeLayout(false);
			this.tpPanel.PerformLayout();
			this.grpPanelColors.ResumeLayout(false);
			this.grpPanelColor.ResumeLayout(false);
			this.tpAxes.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudMaxCountAxeY)).EndInit();
			this.grpAxesColors.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudAxesTextHeight)).EndInit();
			this.tpGraphs.ResumeLayout(false);
			this.tpGraphs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudActiveGraphLineWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudGraphLineWidth)).EndInit();
			this.grpGraph.ResumeLayout(false);
			this.tpLabels.ResumeLayout(false);
			this.grpLabelsColors.ResumeLayout(false);
			this.grpLabelsColors.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudLabelsTextHeight)).EndInit();
			this.tpTrendList.ResumeLayout(false);
			this.grpTndUnit.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudTndUnitTextHeight)).EndInit();
			this.grpTndData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudTndDataTextHeight)).EndInit();
			this.grpTndName.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudTndNameTextHeight)).EndInit();
			this.tpLines.ResumeLayout(false);
			this.grpExternalEvents.ResumeLayout(false);
			this.grpShortPrognosisLines.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudShortPrognosisLineWidth)).EndInit();
			this.grpThrsLines.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudThrsLineWidth)).EndInit();
			this.grpLongPrognosisLines.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudLongPrognosisLineWidth)).EndInit();
			this.tpDateTime.ResumeLayout(false);
			this.tpDateTime.PerformLayout();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// On explicit disposal, managed components go first and then the unmanaged parts. The
		/// finally blocks make sure base.Dispose runs even if cleanup throws.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					// Releases the designer container first and then the unmanaged part, the same
					// call the finalizer path uses.
					DisposeForm();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				// From the finalizer only the unmanaged cleanup runs, because other managed
				// objects may already be gone.
				try
				{
					DisposeFormUnsaveCode();
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}

		/// <summary>
		/// components stays null if InitializeComponent never ran, so the guard keeps disposal from
		/// failing in that case.
		/// </summary>
		private void DisposeForm()
		{
			if (components != null)
			{
				components.Dispose();
			}
			DisposeFormUnsaveCode();
		}

		/// <summary>
		/// Opens the requested tab and, for a PageLocationGraphs, also selects the trend type and
		/// the graph within it.
		/// </summary>
		private void SetPageLocation(PageLocation pageLocation)
		{
			int nPage = (int)pageLocation.m_Page;
			// Page values outside the tab range are ignored and the current tab is kept.
			if (nPage >= 0 && nPage < tabControl.TabPages.Count)
			{
				tabControl.SelectedIndex = nPage;
			}
			PageLocationGraphs pageLocationGraphs = pageLocation as PageLocationGraphs;
			if (pageLocationGraphs != null)
			{
				// Setting these raises rbTrends_CheckedChanged, which rebuilds lbGraphs. The index
				// below is therefore checked against the rebuilt list.
				rbContinueTrends.Checked = pageLocationGraphs.m_Type == TTnd_VO_OptionType.ContinueType;
				rbDiscreteTrends.Checked = pageLocationGraphs.m_Type == TTnd_VO_OptionType.DiscrereType;
				// Setting a radio to the value it already has raises no event, so the list keeps
				// its current contents. The index check then runs against that list.
				if(pageLocationGraphs.m_TndIndex >= 0 && pageLocationGraphs.m_TndIndex < lbGraphs.Items.Count)
				{
					lbGraphs.SelectedIndex = pageLocationGraphs.m_TndIndex;
				}
			}
		}

		/// <summary>
		/// Returns the live picture attributes. btnApply_Click uses them as the copy target.
		/// </summary>
		private unsafe TndVO_PictAttr* GetPictAttr()
		{
			// U_ATTR_GRP selects the A attribute set; every other device type uses B.
			return (m_nDeviceType == DEVICE_ATTR_TYPE.U_ATTR_GRP)
				? Module1.GetPictAttrA(m_pUIOptions)
				: Module1.GetPictAttrB(m_pUIOptions);
		}

		/// <summary>
		/// Same device-type rule as GetPictAttr, applied to the live user attributes.
		/// </summary>
		private unsafe TndVO_UserAttrDev* GetUserAttrDev()
		{
			return (m_nDeviceType == DEVICE_ATTR_TYPE.U_ATTR_GRP)
				? Module1.GetUserAttrA(m_pUIOptions)
				: Module1.GetUserAttrB(m_pUIOptions);
		}


		private unsafe TndVO_LabelAttr* GetLabelAttr()
		{
			// All label reads and writes follow the current manual/automatic choice, so that radio
			// must be set before the label colours are read.
			return (rbLabelsManual.Checked)
				? Module1.GetLabelAttrA(m_pPictAttr)
				: Module1.GetLabelAttrB(m_pPictAttr);
		}

		private unsafe TndVO_LineAttr* GetLineAttr()
		{
			// Graph line reads and writes follow the continuous/discrete choice in the same way.
			return (rbContinueTrends.Checked)
				? Module1.GetLineAttrA(m_pPictAttr)
				: Module1.GetLineAttrB(m_pPictAttr);
		}

		/// <summary>
		/// Clicks go to btnColorButton_Click, which reads through GetButtonColor and writes through
		/// SetButtonColor.
		/// </summary>
		private void InitButtonColorBtn(System.Windows.Forms.Button button)
		{
			// Colour buttons are left out of the tab order and all share one tooltip string.
			button.TabStop = false;
			button.Paint += new System.Windows.Forms.PaintEventHandler(this.btnColorButton_Paint);
			button.Click += new System.EventHandler(this.btnColorButton_Click);
			this.toolTip.SetToolTip(button, ResourceLoader.loadLocaleString(151));
		}

		/// <summary>
		/// Clicks go to btnLineButton_Click. SetButtonPenColor handles btnPanelFrame, btnAxesLine,
		/// btnAxesFillLine, btnGraphColor, btnThrsLineColor and btnLabelsRisks, and throws for any
		/// other button.
		/// </summary>
		private void InitLineColorBtn(System.Windows.Forms.Button button)
		{
			button.TabStop = false;
			button.Paint += new System.Windows.Forms.PaintEventHandler(this.btnLineButton_Paint);
			button.Click += new System.EventHandler(this.btnLineButton_Click);
			this.toolTip.SetToolTip(button, ResourceLoader.loadLocaleString(151));
		}

		/// <summary>
		/// Clicks go to btnTextButton_Click. SetButtonFontColor handles only btnAxesText and
		/// btnLabelsText.
		/// </summary>
		private void InitTextColorBtn(System.Windows.Forms.Button button)
		{
			button.TabStop = false;
			button.Paint += new System.Windows.Forms.PaintEventHandler(this.btnTextButton_Paint);
			button.Click += new System.EventHandler(this.btnTextButton_Click);
			this.toolTip.SetToolTip(button, ResourceLoader.loadLocaleString(151));
		}

		/// <summary>
		/// The bounds are set before the handler is attached. When a Value of 0 is raised to 9 by
		/// the new Minimum, the resulting ValueChanged is not stored as an edit.
		/// </summary>
		private void InitTextHeightEdit(System.Windows.Forms.NumericUpDown edit)
		{
			// Text heights are limited to the range 9 to 36.
			const int nTextHeightMin = 9;
			const int nTextHeightMax = 36;
			edit.Minimum = nTextHeightMin;
			edit.Maximum = nTextHeightMax;
			edit.ValueChanged += new System.EventHandler(this.nudTextHeight_ValueChanged);
		}

		/// <summary>
		/// Same order as InitTextHeightEdit: a Value of 0 is pulled up to 1 before
		/// nudLineWidth_ValueChanged is attached.
		/// </summary>
		private void InitLineWidthEdit(System.Windows.Forms.NumericUpDown edit)
		{
			// Line widths are limited to the range 1 to 6.
			const int nLineWidthMin	= 1;
			const int nLineWidthMax	= 6;
			edit.Minimum = nLineWidthMin;
			edit.Maximum = nLineWidthMax;
			edit.ValueChanged += new System.EventHandler(this.nudLineWidth_ValueChanged);
		}

		private void InitLineStyleComboBox(System.Windows.Forms.ComboBox comboBox)
		{
			// Items are the ints 0 to cPenStyleCount-1, so an item's value equals its pen style.
			// cbLineStyle_SelectedIndexChanged casts the item back to int.
			for (int nStyle = 0; nStyle < cPenStyleCount; nStyle++) 
			{
				comboBox.Items.Add(nStyle);
			}
			// Every combo passed here is owner-drawn, so cbLineStyle_DrawItem does all of its
			// painting.
			comboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbLineStyle_DrawItem);
			comboBox.SelectedIndexChanged += new System.EventHandler(this.cbLineStyle_SelectedIndexChanged);
		}

		/// <summary>
		/// Writes into the working copy only. Unlike the pen, font, height, width and style
		/// setters, no SyncPictAttrs call follows.
		/// </summary>
		private unsafe void SetButtonColor(System.Windows.Forms.Button button, uint crColor)
		{
			TndVO_PaneAttr* pPaneAttr = Module1.GetPaneAttr(m_pPictAttr);
			TndVO_LabelAttr* pLabelAttr = GetLabelAttr();
			// Fixed to line set A, whatever the continuous/discrete choice.
			TndVO_LineAttr* pEventLineAttr = Module1.GetLineAttrA(m_pPictAttr);

			// Any button not handled here throws, so every button set up through
			// InitButtonColorBtn needs a branch.
			if (button == btnPanelBack)
				Module1.SetPaneColorB(pPaneAttr, crColor);
			else if (button == btnLabelsBack)
				Module1.SetLabelColorB(pLabelAttr, crColor);
			else if (button == btnExtEventsColor)
				Module1.SetLineColorE(pEventLineAttr, crColor);
			else
				throw new ArgumentException();
		}

		/// <summary>
		/// Reads through the pen that GetButtonPen returns for the button. A null pen throws
		/// ArgumentException, and btnLineButton_Click does not catch it.
		/// </summary>
		private unsafe uint GetButtonPenColor(System.Windows.Forms.Button button)
		{
			CLogPen* pLogPen = GetButtonPen(button);
			if(pLogPen != null)
			{
				return Module1.GetPenWidth(pLogPen);
			}
			throw new ArgumentException();
		}

		private unsafe void SetButtonPenColor(System.Windows.Forms.Button button, uint crColor)
		{
			TndVO_PaneAttr* pPaneAttr = Module1.GetPaneAttr(m_pPictAttr);
			TndVO_AxeAttr* pAxeAttr = Module1.GetAxeAttr(m_pPictAttr);
			// Follows the continuous/discrete radio. The threshold colour below always uses line
			// set A.
			TndVO_LineAttr* pGraphLineAttr = GetLineAttr();
			TndVO_LabelAttr* pLabelAttr = GetLabelAttr();
			TndVO_LineAttr* pAxeLineAttr = Module1.GetLineAttrA(m_pPictAttr);

			// btnGraphColor writes to the graph selected in lbGraphs. That button is disabled when
			// the list is empty, which keeps the index from being -1 through a user click.
			if (button == btnPanelFrame )
				Module1.SetPaneColorA(pPaneAttr, crColor);
			else if (button == btnAxesLine)
				Module1.SetAxeColorA(pAxeAttr, crColor);
			else if (button == btnAxesFillLine)
				Module1.SetAxeColorB(pAxeAttr, crColor);
			else if (button == btnGraphColor)
				Module1.SetLinePointX(pGraphLineAttr, lbGraphs.SelectedIndex, crColor);
			else if (button == btnThrsLineColor)
				Module1.SetLineColorC(pAxeLineAttr, crColor);
			else if (button == btnLabelsRisks )
				Module1.SetLabelColorC(pLabelAttr, crColor);
			else
				throw new ArgumentException();

			// Sync is run after each edit so that dependent attributes match the changed value.
			Module1.SyncPictAttrs(m_pPictAttr);
		}

		/// <summary>
		/// Mirror of GetButtonPenColor for text buttons. A null font from GetButtonFont throws
		/// ArgumentException.
		/// </summary>
		private unsafe uint GetButtonFontColor(System.Windows.Forms.Button button)
		{
			CLogFont* pLogFont = GetButtonFont(button);
			if(pLogFont != null)
			{
				return Module1.GetFontHeight(pLogFont);
			}
			throw new ArgumentException();
		}

		/// <summary>
		/// Handles the two text-colour buttons. The label text colour goes to whichever label set
		/// the manual/automatic radio selects.
		/// </summary>
		private unsafe void SetButtonFontColor(System.Windows.Forms.Button button, uint crColor)
		{
			TndVO_AxeAttr* pAxeAttr = Module1.GetAxeAttr(m_pPictAttr);
			TndVO_LabelAttr* pLabelAttr = GetLabelAttr();

			if (button == btnAxesText)
				Module1.SetAxeColorC(pAxeAttr, crColor);
			else if (button == btnLabelsText)
				Module1.SetLabelColorA(pLabelAttr, crColor);
			else
				throw new ArgumentException();

			Module1.SyncPictAttrs(m_pPictAttr);
		}

		/// <summary>
		/// Reads the label value from the set chosen by the current manual/automatic radio.
		/// SetEditTextHeight, by contrast, writes both label sets.
		/// </summary>
		private unsafe int GetEditTextHeight(System.Windows.Forms.NumericUpDown edit)
		{
			int nHeight;
			TndVO_AxeAttr* pAxeAttr =  Module1.GetAxeAttr(m_pPictAttr);
			TndVO_LabelAttr* pLabelAttr =  GetLabelAttr();
			TndVO_TrendListAttr* pTndListAttr =  Module1.GetTrendListAttr(m_pPictAttr);

			if (edit == nudAxesTextHeight )
				nHeight = Module1.GetAxeMarkCount(pAxeAttr);
			else if (edit == nudLabelsTextHeight )
				nHeight = Module1.GetLabelFontSize(pLabelAttr);
			else if (edit == nudTndNameTextHeight )
				nHeight = Module1.GetTrendListCountA(pTndListAttr);
			else if (edit == nudTndDataTextHeight )
				nHeight = Module1.GetTrendListCountB(pTndListAttr);
			else if (edit == nudTndUnitTextHeight )
				nHeight = Module1.GetTrendListCountC(pTndListAttr);
			else
				throw new ArgumentException();

			// The stored value is clamped to the edit's range so that assigning it to
			// NumericUpDown.Value cannot throw. For example, 40 becomes 36 and 4 becomes 9.
			nHeight = Math.Max(nHeight, (int)edit.Minimum);
			nHeight = Math.Min(nHeight, (int)edit.Maximum);
			return nHeight;
		}

		/// <summary>
		/// Called from nudTextHeight_ValueChanged with the edit's whole-number value, which
		/// InitTextHeightEdit keeps within 9 to 36.
		/// </summary>
		private unsafe void SetEditTextHeight(System.Windows.Forms.NumericUpDown edit, int nHeight)
		{
			TndVO_AxeAttr* pAxeAttr =  Module1.GetAxeAttr(m_pPictAttr);
			TndVO_TrendListAttr* pTndListAttr =  Module1.GetTrendListAttr(m_pPictAttr);
			if (edit == nudAxesTextHeight )
				Module1.SetAxeMarkCount(pAxeAttr, nHeight);
			else if (edit == nudLabelsTextHeight )
			{
				// The label size is written to both label attribute sets, so switching between
				// manual and automatic keeps the same size.
				Module1.SetLabelFontSize(Module1.GetLabelAttrA(m_pPictAttr), nHeight);
				Module1.SetLabelFontSize(Module1.GetLabelAttrB(m_pPictAttr), nHeight);
			}
			else if (edit == nudTndNameTextHeight )
				Module1.SetTrendListCountA(pTndListAttr, nHeight);
			else if (edit == nudTndDataTextHeight )
				Module1.SetTrendListCountB(pTndListAttr, nHeight);
			else if (edit == nudTndUnitTextHeight )
				Module1.SetTrendListCountC(pTndListAttr, nHeight);
			else
				throw new ArgumentException();
			Module1.SyncPictAttrs(m_pPictAttr);
		}

		/// <summary>
		/// The two graph widths come from the line set chosen by the continuous/discrete radio. The
		/// three line widths always come from line set A.
		/// </summary>
		private unsafe int GetEditLineWidth(System.Windows.Forms.NumericUpDown edit)
		{
			TndVO_LineAttr* pGraphLineAttr = GetLineAttr();
			TndVO_LineAttr* pLineAttr = Module1.GetLineAttrA(m_pPictAttr);
			int nWidth;
			if (edit == nudGraphLineWidth )
				nWidth = Module1.GetLineWidth(pGraphLineAttr);
			else if (edit == nudActiveGraphLineWidth )
				nWidth = Module1.GetLineHeight(pGraphLineAttr);
			else if (edit == nudLongPrognosisLineWidth )
				nWidth = Module1.GetLineStyleA(pLineAttr);
			else if (edit == nudShortPrognosisLineWidth )
				nWidth = Module1.GetLineStyleB(pLineAttr);
			else if (edit == nudThrsLineWidth )
				nWidth = Module1.GetLineStyleC(pLineAttr);
			else
				throw new ArgumentException();
			// Same clamp for widths: a stored 0 shows as 1 and 8 shows as 6.
			nWidth = Math.Max(nWidth, (int)edit.Minimum);
			nWidth = Math.Min(nWidth, (int)edit.Maximum);
			return nWidth;
		}

		/// <summary>
		/// Writes the targets GetEditLineWidth reads, so a value loaded from one edit and written
		/// back lands in the same place.
		/// </summary>
		private unsafe void SetEditLineWidth(System.Windows.Forms.NumericUpDown edit, int nWidth)
		{
			TndVO_LineAttr* pGraphLineAttr = GetLineAttr();
            TndVO_LineAttr* pLineAttr =	Module1.GetLineAttrA(m_pPictAttr);
			if (edit == nudGraphLineWidth )
				Module1.SetLineWidth(pGraphLineAttr, nWidth);
			else if (edit == nudActiveGraphLineWidth )
				Module1.SetLineHeight(pGraphLineAttr, nWidth);
			else if (edit == nudLongPrognosisLineWidth )
				Module1.SetLineStyleA(pLineAttr, nWidth);
			else if (edit == nudShortPrognosisLineWidth )
				Module1.SetLineStyleB(pLineAttr, nWidth);
			else if (edit == nudThrsLineWidth )
				Module1.SetLineStyleC(pLineAttr, nWidth);
			else
				throw new ArgumentException();
			Module1.SyncPictAttrs(m_pPictAttr);
		}

		/// <summary>
		/// Items are the ints 0 to 4, so nStyle is both the combo index and the stored value.
		/// cbGraphStyle writes only to the graph selected in lbGraphs.
		/// </summary>
		private unsafe void SetComboBoxLineStyle(System.Windows.Forms.ComboBox comboBox, int nStyle)
		{
			TndVO_LineAttr* pGraphLineAttr = GetLineAttr();
			TndVO_LineAttr* pLineAttr =	Module1.GetLineAttrA(m_pPictAttr);
			if (comboBox == cbGraphStyle )
				Module1.SetLinePointY(pGraphLineAttr, lbGraphs.SelectedIndex, (uint)nStyle);
			else if (comboBox == cbLongPrognosisLineStyle )
				Module1.SetLineColorA(pLineAttr, (uint)nStyle);
			else if (comboBox == cbShortPrognosisLineStyle )
				Module1.SetLineColorB(pLineAttr, (uint)nStyle);
			else if (comboBox == cbThrsLineStyle )
				Module1.SetLineColorD(pLineAttr, (uint)nStyle);
			else
				throw new ArgumentException();

			Module1.SyncPictAttrs(m_pPictAttr);
		}

		/// <summary>
		/// If the colour dialog is cancelled, nothing is written and the Apply state stays as it
		/// was.
		/// </summary>
		private void btnColorButton_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Button button = null;
			button = (System.Windows.Forms.Button)sender;
			// The stored value is a Win32 COLORREF. FromWin32 and ToWin32 convert between it and
			// Color for the dialog.
			System.Drawing.Color color = System.Drawing.ColorTranslator.FromWin32((int)GetButtonColor(button));
			this.colorDialog.Color = color;
			if (colorDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				color = colorDialog.Color;
				// ToWin32 packs the colour as 0x00BBGGRR, so pure red becomes 0x000000FF (255)
				// before the cast to uint.
				SetButtonColor((System.Windows.Forms.Button)sender, (uint)System.Drawing.ColorTranslator.ToWin32(color));
				btnApply.Enabled = true;
				// Refresh repaints the owner-drawn swatch buttons with the new colour.
				this.Refresh();
			}
		}

		private void btnLineButton_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Button button = null;
			button = (System.Windows.Forms.Button)sender;
			System.Drawing.Color color = System.Drawing.ColorTranslator.FromWin32((int)GetButtonPenColor(button));
			this.colorDialog.Color = color;
			if (colorDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				color = colorDialog.Color;
				SetButtonPenColor((System.Windows.Forms.Button)sender, (uint)System.Drawing.ColorTranslator.ToWin32(color));
				btnApply.Enabled = true;
				this.Refresh();
			}
		}

		private void btnTextButton_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Button button = null;
			button = (System.Windows.Forms.Button)sender;
			System.Drawing.Color color = System.Drawing.ColorTranslator.FromWin32((int)GetButtonFontColor(button));
			this.colorDialog.Color = color;
			if (colorDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				color = colorDialog.Color;
				SetButtonFontColor((System.Windows.Forms.Button)sender, (uint)System.Drawing.ColorTranslator.ToWin32(color));
				btnApply.Enabled = true;
				this.Refresh();
			}
		}

		private void nudTextHeight_ValueChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.NumericUpDown edit = null;

			// While this flag is set, values are being loaded into the edits. The change is then
			// neither stored nor counted as a pending edit.
			if (n_bDisableApplyAttrs)
				return;

			edit = (System.Windows.Forms.NumericUpDown)sender;
			// NumericUpDown has no decimal places here, so the cast to int below drops nothing.
			decimal nValue = edit.Value;
			SetEditTextHeight(edit, (int)nValue);
			btnApply.Enabled = true;
			this.Refresh();
		}

		private void nudLineWidth_ValueChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.NumericUpDown edit = null;

			if (n_bDisableApplyAttrs)
				return;

			edit = (System.Windows.Forms.NumericUpDown)sender;
			decimal nValue = edit.Value;
			SetEditLineWidth(edit, (int)nValue);
			btnApply.Enabled = true;
			this.Refresh();
		}

		private void cbLineStyle_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ComboBox comboBox = null;
			comboBox = (System.Windows.Forms.ComboBox)sender;

			// A non-null Tag means the code is filling the combo. Index -1 means the selection was
			// cleared. In neither case is anything stored.
			if(comboBox.Tag != null || comboBox.SelectedIndex < 0)
				return;

			// Items are boxed ints, so this unboxing cast succeeds. An item of any other type
			// would throw InvalidCastException.
			SetComboBoxLineStyle(comboBox, (int)comboBox.Items[comboBox.SelectedIndex]);
			btnApply.Enabled = true;
			this.Refresh();
		}

		private unsafe void chkShowGrid_CheckedChanged(object sender, System.EventArgs e)
		{
			TndVO_PaneAttr* pPaneAttr = Module1.GetPaneAttr(m_pPictAttr);
			// Grid visibility is written at once to the working pane attributes, with no repaint.
			Module1.SetPaneVisible(pPaneAttr, chkShowGrid.Checked);
			btnApply.Enabled = true;
		}

		/// <summary>
		/// The designer minimum of 1 keeps the stored count at 1 or above.
		/// </summary>
		private unsafe void nudMaxCountAxeY_ValueChanged(object sender, System.EventArgs e)
		{
			decimal value = nudMaxCountAxeY.Value;
			// The Y-axis count is stored in the working user-attribute copy and reaches the view
			// only on Apply.
			Module1.SetUserAttrValue(m_pUserAttrDev, (int)value);
			btnApply.Enabled = true;
		}

		/// <summary>
		/// Code calls this with a null sender to rebuild the list for the current trend type while
		/// keeping the selected graph.
		/// </summary>
		private void rbTrends_CheckedChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.RadioButton radioButton = null;
			if (sender != null)
			{
				radioButton = (System.Windows.Forms.RadioButton)sender;
				// Both radio buttons raise CheckedChanged when the choice flips, so only the one
				// that became checked rebuilds the list.
				if(!radioButton.Checked)
					return;
			}

			// The selection is saved before the list is rebuilt. It is restored only on a
			// programmatic refresh (sender null). A real switch between continuous and discrete
			// trends starts again at index 0.
			int nTndSelected = lbGraphs.SelectedIndex;

			lbGraphs.BeginUpdate();
			lbGraphs.Items.Clear();
			int nCount;

			// Item count comes from the current trend array. Items are numbered from 1, for
			// example "<label> 1" to "<label> 3" for three trends.
			nCount = (rbContinueTrends.Checked) ? m_TndVO_DO.ContinueTrends.Length : m_TndVO_DO.DiscreteTrends.Length;

			for (int nIndex = 0; nIndex < nCount; nIndex++)
			{
				lbGraphs.Items.Add(ResourceLoader.loadLocaleString(1206) + ' ' + (nIndex + 1).ToString());
			}
			lbGraphs.EndUpdate();
			
			// With an empty list the per-graph controls are disabled, so no edit can run with
			// SelectedIndex -1.
			btnGraphColor.Enabled = lbGraphs.Items.Count > 0;
			cbUseGraphStyle.Enabled = (lbGraphs.Items.Count > 0);
			cbGraphStyle.Enabled = (lbGraphs.Items.Count > 0);
			cbUseGraphPointsShape.Enabled = (lbGraphs.Items.Count > 0);
			cbGraphPointsShape.Enabled = (lbGraphs.Items.Count > 0);
			
			if (lbGraphs.Items.Count > 0)
			{
				// For a null-sender refresh, the saved index must still be below the new item
				// count, because ListBox throws for an index past the end.
				if (sender == null && nTndSelected >= 0)
					lbGraphs.SelectedIndex = nTndSelected;
				else
					lbGraphs.SelectedIndex = 0;
			}
			else
			{
				// With no graphs, the per-graph group is emptied so no stale style or shape stays
				// visible.
				grpGraph.Text = null;
				cbGraphStyle.SelectedIndex = -1;
				cbGraphPointsShape.SelectedIndex = -1;
			}

			// The width edits are reloaded because GetLineAttr now returns the attributes for the
			// newly chosen trend type.
			decimal nGraphLineWidthValue = (decimal)GetEditLineWidth(nudGraphLineWidth);
			// If the value differs, ValueChanged fires. Unless n_bDisableApplyAttrs is set, the
			// clamped width is then written back and Apply is enabled.
			nudGraphLineWidth.Value = nGraphLineWidthValue;
			decimal nActiveGraphLineWidthValue = (decimal)GetEditLineWidth(nudActiveGraphLineWidth);
			nudActiveGraphLineWidth.Value = nActiveGraphLineWidthValue;
		}

		/// <summary>
		/// Loads the per-graph controls from the selected graph's pen. Index -1 appears while the
		/// list is cleared during a rebuild.
		/// </summary>
		private unsafe void lbGraphs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lbGraphs.SelectedIndex < 0)
				return;
			// The group title repeats the list entry, for example the entry numbered 3 for the
			// third graph.
			grpGraph.Text = lbGraphs.SelectedItem.ToString();

			TndVO_LineAttr* pLineAttr = GetLineAttr();
			cbUseGraphStyle.Tag = this;
			// Tag is set so that cbUseGraphStyle_CheckedChanged only reloads the style combo and
			// does not write the flag back or enable Apply. The handler is then called directly
			// because setting Checked to the value it already has raises no event.
			cbUseGraphStyle.Checked = *((byte*)Module1.GetLinePen(pLineAttr, lbGraphs.SelectedIndex) + 12) != 0;
			cbUseGraphStyle_CheckedChanged(null, null);
			cbUseGraphStyle.Tag = null;
				
			cbUseGraphPointsShape.Tag = this;
			// The byte at offset 13 of the selected graph's pen is read as the points-shape flag,
			// and offset 12 as the style flag. The same offsets are written back by the
			// CheckedChanged handlers.
			cbUseGraphPointsShape.Checked = *((byte*)Module1.GetLinePen(pLineAttr, lbGraphs.SelectedIndex) + 13) != 0;
			cbUseGraphPointsShape_CheckedChanged(null, null);
			cbUseGraphPointsShape.Tag = null;
			// Repaints the owner-drawn combos and colour buttons with the newly selected graph's
			// values.
			this.Refresh();
		}

		/// <summary>
		/// The Tag check keeps selections made by code from being written as user edits.
		/// </summary>
		private unsafe void cbGraphPointsShape_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(cbGraphPointsShape.Tag != null || cbGraphPointsShape.SelectedIndex < 0)
				return;

			TndVO_LineAttr* pLineAttr = GetLineAttr();
			// The combo index is cast straight to TPointShape, so the item order must match that
			// enum.
			Module1.SetLinePointShape(pLineAttr, lbGraphs.SelectedIndex, (TPointShape)cbGraphPointsShape.SelectedIndex);
			// Unlike the combo and width setters, no SyncPictAttrs call follows this write.
			btnApply.Enabled = true;
		}

		/// <summary>
		/// lbGraphs_SelectedIndexChanged calls this with null arguments and a non-null
		/// cbUseGraphStyle.Tag, so only the reload part runs.
		/// </summary>
		private unsafe void cbUseGraphStyle_CheckedChanged(object sender, System.EventArgs e)
		{
			TndVO_LineAttr* pLineAttr = GetLineAttr();
			// Tag marks this selection as programmatic, so a SelectedIndexChanged handler that
			// checks Tag does not write it back as a user edit.
			cbGraphStyle.Tag = this;
			cbGraphStyle.Enabled = cbUseGraphStyle.Checked;
			// IndexOf returns -1 when the stored style is outside 0 to 4. For example, a stored 7
			// leaves the combo with no selection.
			if (cbGraphStyle.Enabled)
				cbGraphStyle.SelectedIndex = cbGraphStyle.Items.IndexOf((int)Module1.GetLinePenStyle(pLineAttr, lbGraphs.SelectedIndex));
			else
				cbGraphStyle.SelectedIndex = -1;
			cbGraphStyle.Tag = null;
			
			// When the checkbox is being loaded from a graph, Tag is non-null and the method stops
			// here, so the stored pen flag and the Apply button are left as they were.
			if(cbUseGraphStyle.Tag != null)
				return;
			// At least one of "use style" and "use points shape" is always left on. Clearing the
			// style flag while the shape flag is off turns the shape flag on.
			if (!cbUseGraphStyle.Checked && !cbUseGraphPointsShape.Checked)
				cbUseGraphPointsShape.Checked = true;

			*(bool*)((byte*)Module1.GetLinePen(pLineAttr, lbGraphs.SelectedIndex) + 12) = cbUseGraphStyle.Checked;
			// Reached only for a user toggle, since a load through lbGraphs_SelectedIndexChanged
			// returns before this point.
			btnApply.Enabled = true;
		}

		/// <summary>
		/// Both radios share this handler. Only the one that became checked continues, so a single
		/// switch reloads once.
		/// </summary>
		private void rbLabels_CheckedChanged(object sender, System.EventArgs e)
		{
			System.Windows.Forms.RadioButton r = null;
			if (sender != null)
			{
				r = (System.Windows.Forms.RadioButton)sender;
				if (!r.Checked)
					return;
			}
			// After a mode switch, the transparency handler is reused with null arguments to
			// reload its state from the other label attribute set. Refresh runs only for a user
			// switch.
			cbLabelsTransparent_CheckedChanged(null, null);
			// With a null sender the caller repaints, so no Refresh runs here.
			if (sender != null)
				this.Refresh();
			return;
		}

		/// <summary>
		/// btnOK's DialogResult of OK closes the dialog after this returns, unless btnApply_Click
		/// sets DialogResult to None.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// OK applies only when there are pending changes. The dialog result itself comes from
			// the button's DialogResult.
			if (btnApply.Enabled)
				btnApply_Click(sender, e);
		}

		/// <summary>
		/// Also called from btnOK_Click. The early return then cancels the close as well as the
		/// apply.
		/// </summary>
		private unsafe void btnApply_Click(object sender, System.EventArgs e)
		{
			// A non-null Tag on the example box marks the date-time format as rejected.
			// DialogResult None keeps the dialog open when this runs from OK.
			if (tbDateTimeExample.Tag != null)
			{
				this.DialogResult = System.Windows.Forms.DialogResult.None;
				MessageBox.Show(ResourceLoader.loadLocaleString(1278),
					this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			// Edits are made on the working copies held by this form. Only here are they copied
			// into the live attributes chosen by device type. The live attributes are then synced
			// before listeners are told.
			TndVO_UserAttrDev* pUserAttrDevOld = GetUserAttrDev();
			// The first argument is the destination. Here the live user attributes receive the
			// working copy.
			Module1.CopyUserAttrDev(pUserAttrDevOld, m_pUserAttrDev);

			TndVO_PictAttr* pPictAttr = GetPictAttr();
			Module1.CopyPictAttr(pPictAttr, m_pPictAttr);
			// The sync runs on the live copy, so listeners see attributes that have already been
			// synced.
			Module1.SyncPictAttrs(pPictAttr);
			if (ApplySettings != null)
				ApplySettings(this, new EventArgs());
			// Apply stays disabled until the next edit, and OK uses this state to skip a redundant
			// apply.
			btnApply.Enabled = false;
		}
	}
}
