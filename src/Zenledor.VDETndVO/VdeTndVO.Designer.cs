namespace Zenledor.VDETndVO
{
	partial class VdeTndVO
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VdeTndVO));
			this.lblArgValue = new System.Windows.Forms.Label();
			this.tbrTndVOToolbar = new System.Windows.Forms.ToolStrip();
			this.tsbZoomAutoXY = new System.Windows.Forms.ToolStripButton();
			this.tssAxeX = new System.Windows.Forms.ToolStripSplitButton();
			this.tsiZoomAutoX = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiZoomInX = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiZoomOutX = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiZoomShowOptionsX = new System.Windows.Forms.ToolStripMenuItem();
			this.tssAxeY = new System.Windows.Forms.ToolStripSplitButton();
			this.tsiZoomAutoY = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiZoomInY = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiZoomOutY = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiZoomShowOptionsY = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsdCursor = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsiCursorSetShow = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiCursorSetShowLabels = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiCursorSetFixed = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiCursorSetNonFixed = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiCursorSetCommon = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiCursorSetDiff = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiCursorSearch = new System.Windows.Forms.ToolStripMenuItem();
			this.tsdLabels = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsiLabelAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiLabelDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiLabelDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiLabelShowExtremums = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiLabelsView = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiLabelViewVertical = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiLabelViewHorizontal = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiLabelViewShowValue = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiLabelViewShowArgument = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiLabelViewShowComments = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiLabelComments = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbUndo = new System.Windows.Forms.ToolStripButton();
			this.tsbRedo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.tsdView = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsiApproximation = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiShowLongApproximation = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiShowShortApproximation = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiShowApproximationDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiPrognosis = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiShowLongPrognosis = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiShowShortPrognosis = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiShowPrognosisDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiShowThresholds = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
			this.tsiTrendList = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiViewPanelsLayout1 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiViewPanelsLayout2 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiViewPanelsLayout3 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiViewPanelsLayout4 = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiViewShowDiscreteTrends = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiViewTrendsSep = new System.Windows.Forms.ToolStripSeparator();
			this.tsiViewScrOptionsShowDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiViewPrnOptionsShowDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.tsdPrint = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsiPrintPageSetupShowDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiPrintPreviewShowDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiPrintShowDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.tsdSave = new System.Windows.Forms.ToolStripDropDownButton();
			this.tsiSaveToBMP = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiSaveToExcel = new System.Windows.Forms.ToolStripMenuItem();
			this.tsiSaveToCSV = new System.Windows.Forms.ToolStripMenuItem();
			this.tbrTndVOToolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblArgValue
			// 
			this.lblArgValue.BackColor = System.Drawing.SystemColors.Control;
			this.lblArgValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblArgValue.Location = new System.Drawing.Point(502, 44);
			this.lblArgValue.Name = "lblArgValue";
			this.lblArgValue.Size = new System.Drawing.Size(124, 23);
			this.lblArgValue.TabIndex = 2;
			this.lblArgValue.Text = "lblArgValue";
			this.lblArgValue.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tbrTndVOToolbar
			// 
			this.tbrTndVOToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tbrTndVOToolbar.ImageScalingSize = new System.Drawing.Size(20, 20);
			this.tbrTndVOToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsbZoomAutoXY,
			this.tssAxeX,
			this.tssAxeY,
			this.toolStripSeparator1,
			this.tsdCursor,
			this.tsdLabels,
			this.toolStripSeparator2,
			this.tsbUndo,
			this.tsbRedo,
			this.toolStripSeparator4,
			this.tsdView,
			this.tsdPrint,
			this.toolStripSeparator5,
			this.tsdSave});
			this.tbrTndVOToolbar.Location = new System.Drawing.Point(0, 0);
			this.tbrTndVOToolbar.Name = "tbrTndVOToolbar";
			this.tbrTndVOToolbar.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tbrTndVOToolbar.Size = new System.Drawing.Size(714, 25);
			this.tbrTndVOToolbar.TabIndex = 4;
			this.tbrTndVOToolbar.Resize += new System.EventHandler(this.tbrTndVOToolbar_Resize);
			// 
			// tsbZoomAutoXY
			// 
			this.tsbZoomAutoXY.Name = "tsbZoomAutoXY";
			this.tsbZoomAutoXY.Size = new System.Drawing.Size(40, 22);
			this.tsbZoomAutoXY.Text = "Авто";
			this.tsbZoomAutoXY.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tssAxeX
			// 
			this.tssAxeX.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiZoomAutoX,
			this.tsiZoomInX,
			this.tsiZoomOutX,
			this.toolStripMenuItem1,
			this.tsiZoomShowOptionsX});
			this.tssAxeX.Name = "tssAxeX";
			this.tssAxeX.Size = new System.Drawing.Size(58, 22);
			this.tssAxeX.Text = "Ось X";
			this.tssAxeX.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsiZoomAutoX
			// 
			this.tsiZoomAutoX.Name = "tsiZoomAutoX";
			this.tsiZoomAutoX.Size = new System.Drawing.Size(155, 22);
			this.tsiZoomAutoX.Text = "Полностью";
			// 
			// tsiZoomInX
			// 
			this.tsiZoomInX.Name = "tsiZoomInX";
			this.tsiZoomInX.Size = new System.Drawing.Size(155, 22);
			this.tsiZoomInX.Text = "Увеличить";
			// 
			// tsiZoomOutX
			// 
			this.tsiZoomOutX.Name = "tsiZoomOutX";
			this.tsiZoomOutX.Size = new System.Drawing.Size(155, 22);
			this.tsiZoomOutX.Text = "Уменьшить";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(152, 6);
			// 
			// tsiZoomShowOptionsX
			// 
			this.tsiZoomShowOptionsX.Image = ((System.Drawing.Image)(resources.GetObject("tsiZoomShowOptionsX.Image")));
			this.tsiZoomShowOptionsX.Name = "tsiZoomShowOptionsX";
			this.tsiZoomShowOptionsX.Size = new System.Drawing.Size(155, 22);
			this.tsiZoomShowOptionsX.Text = "Точно...";
			// 
			// tssAxeY
			// 
			this.tssAxeY.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiZoomAutoY,
			this.tsiZoomInY,
			this.tsiZoomOutY,
			this.toolStripMenuItem2,
			this.tsiZoomShowOptionsY});
			this.tssAxeY.Name = "tssAxeY";
			this.tssAxeY.Size = new System.Drawing.Size(57, 22);
			this.tssAxeY.Text = "Ось Y";
			this.tssAxeY.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsiZoomAutoY
			// 
			this.tsiZoomAutoY.Name = "tsiZoomAutoY";
			this.tsiZoomAutoY.Size = new System.Drawing.Size(155, 22);
			this.tsiZoomAutoY.Text = "Полностью";
			// 
			// tsiZoomInY
			// 
			this.tsiZoomInY.Name = "tsiZoomInY";
			this.tsiZoomInY.Size = new System.Drawing.Size(155, 22);
			this.tsiZoomInY.Text = "Увеличить";
			// 
			// tsiZoomOutY
			// 
			this.tsiZoomOutY.Name = "tsiZoomOutY";
			this.tsiZoomOutY.Size = new System.Drawing.Size(155, 22);
			this.tsiZoomOutY.Text = "Уменьшить";
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(152, 6);
			// 
			// tsiZoomShowOptionsY
			// 
			this.tsiZoomShowOptionsY.Image = ((System.Drawing.Image)(resources.GetObject("tsiZoomShowOptionsY.Image")));
			this.tsiZoomShowOptionsY.Name = "tsiZoomShowOptionsY";
			this.tsiZoomShowOptionsY.Size = new System.Drawing.Size(155, 22);
			this.tsiZoomShowOptionsY.Text = "Точно...";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsdCursor
			// 
			this.tsdCursor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiCursorSetShow,
			this.tsiCursorSetShowLabels,
			this.toolStripSeparator3,
			this.tsiCursorSetFixed,
			this.tsiCursorSetNonFixed,
			this.toolStripMenuItem6,
			this.tsiCursorSetCommon,
			this.tsiCursorSetDiff,
			this.toolStripMenuItem7,
			this.tsiCursorSearch});
			this.tsdCursor.Name = "tsdCursor";
			this.tsdCursor.Size = new System.Drawing.Size(61, 22);
			this.tsdCursor.Text = "Курсор";
			this.tsdCursor.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsiCursorSetShow
			// 
			this.tsiCursorSetShow.Name = "tsiCursorSetShow";
			this.tsiCursorSetShow.Size = new System.Drawing.Size(210, 22);
			this.tsiCursorSetShow.Text = "Показывать курсор";
			// 
			// tsiCursorSetShowLabels
			// 
			this.tsiCursorSetShowLabels.Name = "tsiCursorSetShowLabels";
			this.tsiCursorSetShowLabels.Size = new System.Drawing.Size(210, 22);
			this.tsiCursorSetShowLabels.Text = "Показывать метки";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(207, 6);
			// 
			// tsiCursorSetFixed
			// 
			this.tsiCursorSetFixed.Name = "tsiCursorSetFixed";
			this.tsiCursorSetFixed.Size = new System.Drawing.Size(210, 22);
			this.tsiCursorSetFixed.Text = "С фиксацией";
			// 
			// tsiCursorSetNonFixed
			// 
			this.tsiCursorSetNonFixed.Name = "tsiCursorSetNonFixed";
			this.tsiCursorSetNonFixed.Size = new System.Drawing.Size(210, 22);
			this.tsiCursorSetNonFixed.Text = "Без фиксации";
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new System.Drawing.Size(207, 6);
			// 
			// tsiCursorSetCommon
			// 
			this.tsiCursorSetCommon.Name = "tsiCursorSetCommon";
			this.tsiCursorSetCommon.Size = new System.Drawing.Size(210, 22);
			this.tsiCursorSetCommon.Text = "Обычный";
			// 
			// tsiCursorSetDiff
			// 
			this.tsiCursorSetDiff.Name = "tsiCursorSetDiff";
			this.tsiCursorSetDiff.Size = new System.Drawing.Size(210, 22);
			this.tsiCursorSetDiff.Text = "Разностный";
			// 
			// toolStripMenuItem7
			// 
			this.toolStripMenuItem7.Name = "toolStripMenuItem7";
			this.toolStripMenuItem7.Size = new System.Drawing.Size(207, 6);
			// 
			// tsiCursorSearch
			// 
			this.tsiCursorSearch.Name = "tsiCursorSearch";
			this.tsiCursorSearch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.tsiCursorSearch.Size = new System.Drawing.Size(210, 22);
			this.tsiCursorSearch.Text = "Найти курсор";
			// 
			// tsdLabels
			// 
			this.tsdLabels.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiLabelAdd,
			this.tsiLabelDelete,
			this.tsiLabelDeleteAll,
			this.toolStripMenuItem3,
			this.tsiLabelShowExtremums,
			this.toolStripMenuItem4,
			this.tsiLabelsView,
			this.toolStripMenuItem12,
			this.tsiLabelComments});
			this.tsdLabels.Name = "tsdLabels";
			this.tsdLabels.Size = new System.Drawing.Size(57, 22);
			this.tsdLabels.Text = "Метки";
			this.tsdLabels.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsiLabelAdd
			// 
			this.tsiLabelAdd.Name = "tsiLabelAdd";
			this.tsiLabelAdd.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Insert)));
			this.tsiLabelAdd.Size = new System.Drawing.Size(259, 22);
			this.tsiLabelAdd.Text = "Добавить метку";
			// 
			// tsiLabelDelete
			// 
			this.tsiLabelDelete.Name = "tsiLabelDelete";
			this.tsiLabelDelete.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete)));
			this.tsiLabelDelete.Size = new System.Drawing.Size(259, 22);
			this.tsiLabelDelete.Text = "Удалить метку";
			// 
			// tsiLabelDeleteAll
			// 
			this.tsiLabelDeleteAll.Name = "tsiLabelDeleteAll";
			this.tsiLabelDeleteAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Delete)));
			this.tsiLabelDeleteAll.Size = new System.Drawing.Size(259, 22);
			this.tsiLabelDeleteAll.Text = "Удалить все метки";
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new System.Drawing.Size(256, 6);
			// 
			// tsiLabelShowExtremums
			// 
			this.tsiLabelShowExtremums.Name = "tsiLabelShowExtremums";
			this.tsiLabelShowExtremums.Size = new System.Drawing.Size(259, 22);
			this.tsiLabelShowExtremums.Text = "Показать экстремумы...";
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(256, 6);
			// 
			// tsiLabelsView
			// 
			this.tsiLabelsView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiLabelViewVertical,
			this.tsiLabelViewHorizontal,
			this.toolStripMenuItem5,
			this.tsiLabelViewShowValue,
			this.tsiLabelViewShowArgument,
			this.tsiLabelViewShowComments});
			this.tsiLabelsView.Name = "tsiLabelsView";
			this.tsiLabelsView.Size = new System.Drawing.Size(259, 22);
			this.tsiLabelsView.Text = "Вид";
			// 
			// tsiLabelViewVertical
			// 
			this.tsiLabelViewVertical.Name = "tsiLabelViewVertical";
			this.tsiLabelViewVertical.Size = new System.Drawing.Size(243, 22);
			this.tsiLabelViewVertical.Text = "Вертикальные";
			// 
			// tsiLabelViewHorizontal
			// 
			this.tsiLabelViewHorizontal.Name = "tsiLabelViewHorizontal";
			this.tsiLabelViewHorizontal.Size = new System.Drawing.Size(243, 22);
			this.tsiLabelViewHorizontal.Text = "Горизонтальные";
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new System.Drawing.Size(240, 6);
			// 
			// tsiLabelViewShowValue
			// 
			this.tsiLabelViewShowValue.Name = "tsiLabelViewShowValue";
			this.tsiLabelViewShowValue.Size = new System.Drawing.Size(243, 22);
			this.tsiLabelViewShowValue.Text = "Отображать значение";
			// 
			// tsiLabelViewShowArgument
			// 
			this.tsiLabelViewShowArgument.Name = "tsiLabelViewShowArgument";
			this.tsiLabelViewShowArgument.Size = new System.Drawing.Size(243, 22);
			this.tsiLabelViewShowArgument.Text = "Отображать аргумент";
			// 
			// tsiLabelViewShowComments
			// 
			this.tsiLabelViewShowComments.Name = "tsiLabelViewShowComments";
			this.tsiLabelViewShowComments.Size = new System.Drawing.Size(243, 22);
			this.tsiLabelViewShowComments.Text = "Отображать комментарий";
			// 
			// toolStripMenuItem12
			// 
			this.toolStripMenuItem12.Name = "toolStripMenuItem12";
			this.toolStripMenuItem12.Size = new System.Drawing.Size(256, 6);
			// 
			// tsiLabelComments
			// 
			this.tsiLabelComments.Name = "tsiLabelComments";
			this.tsiLabelComments.Size = new System.Drawing.Size(259, 22);
			this.tsiLabelComments.Text = "Комментарий к метке...";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbUndo
			// 
			this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbUndo.Name = "tsbUndo";
			this.tsbUndo.Size = new System.Drawing.Size(69, 22);
			this.tsbUndo.Text = "Отменить";
			this.tsbUndo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsbRedo
			// 
			this.tsbRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbRedo.Name = "tsbRedo";
			this.tsbRedo.Size = new System.Drawing.Size(59, 22);
			this.tsbRedo.Text = "Вернуть";
			this.tsbRedo.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// tsdView
			// 
			this.tsdView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiApproximation,
			this.tsiPrognosis,
			this.tsiShowThresholds,
			this.toolStripMenuItem13,
			this.tsiTrendList,
			this.tsiViewShowDiscreteTrends,
			this.tsiViewTrendsSep,
			this.tsiViewScrOptionsShowDialog,
			this.tsiViewPrnOptionsShowDialog});
			this.tsdView.Name = "tsdView";
			this.tsdView.Size = new System.Drawing.Size(42, 22);
			this.tsdView.Text = "Вид";
			this.tsdView.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsiApproximation
			// 
			this.tsiApproximation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiShowLongApproximation,
			this.tsiShowShortApproximation,
			this.tsiShowApproximationDialog});
			this.tsiApproximation.Name = "tsiApproximation";
			this.tsiApproximation.Size = new System.Drawing.Size(334, 22);
			this.tsiApproximation.Text = "Линия аппроксимации";
			// 
			// tsiShowLongApproximation
			// 
			this.tsiShowLongApproximation.Name = "tsiShowLongApproximation";
			this.tsiShowLongApproximation.Size = new System.Drawing.Size(177, 22);
			this.tsiShowLongApproximation.Text = "Долгосрочная";
			// 
			// tsiShowShortApproximation
			// 
			this.tsiShowShortApproximation.Name = "tsiShowShortApproximation";
			this.tsiShowShortApproximation.Size = new System.Drawing.Size(177, 22);
			this.tsiShowShortApproximation.Text = "Краткосрочная";
			// 
			// tsiShowApproximationDialog
			// 
			this.tsiShowApproximationDialog.Name = "tsiShowApproximationDialog";
			this.tsiShowApproximationDialog.Size = new System.Drawing.Size(177, 22);
			this.tsiShowApproximationDialog.Text = "Настроить...";
			// 
			// tsiPrognosis
			// 
			this.tsiPrognosis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiShowLongPrognosis,
			this.tsiShowShortPrognosis,
			this.tsiShowPrognosisDialog});
			this.tsiPrognosis.Name = "tsiPrognosis";
			this.tsiPrognosis.Size = new System.Drawing.Size(334, 22);
			this.tsiPrognosis.Text = "Линия прогноза";
			// 
			// tsiShowLongPrognosis
			// 
			this.tsiShowLongPrognosis.Name = "tsiShowLongPrognosis";
			this.tsiShowLongPrognosis.Size = new System.Drawing.Size(177, 22);
			this.tsiShowLongPrognosis.Text = "Долгосрочная";
			// 
			// tsiShowShortPrognosis
			// 
			this.tsiShowShortPrognosis.Name = "tsiShowShortPrognosis";
			this.tsiShowShortPrognosis.Size = new System.Drawing.Size(177, 22);
			this.tsiShowShortPrognosis.Text = "Краткосрочная";
			// 
			// tsiShowPrognosisDialog
			// 
			this.tsiShowPrognosisDialog.Name = "tsiShowPrognosisDialog";
			this.tsiShowPrognosisDialog.Size = new System.Drawing.Size(177, 22);
			this.tsiShowPrognosisDialog.Text = "Настроить...";
			// 
			// tsiShowThresholds
			// 
			this.tsiShowThresholds.Name = "tsiShowThresholds";
			this.tsiShowThresholds.Size = new System.Drawing.Size(334, 22);
			this.tsiShowThresholds.Text = "Линии уставок";
			// 
			// toolStripMenuItem13
			// 
			this.toolStripMenuItem13.Name = "toolStripMenuItem13";
			this.toolStripMenuItem13.Size = new System.Drawing.Size(331, 6);
			// 
			// tsiTrendList
			// 
			this.tsiTrendList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiViewPanelsLayout1,
			this.tsiViewPanelsLayout2,
			this.tsiViewPanelsLayout3,
			this.tsiViewPanelsLayout4});
			this.tsiTrendList.Name = "tsiTrendList";
			this.tsiTrendList.Size = new System.Drawing.Size(334, 22);
			this.tsiTrendList.Text = "Список трендов";
			// 
			// tsiViewPanelsLayout1
			// 
			this.tsiViewPanelsLayout1.Name = "tsiViewPanelsLayout1";
			this.tsiViewPanelsLayout1.Size = new System.Drawing.Size(248, 22);
			this.tsiViewPanelsLayout1.Text = "Отображать слева";
			// 
			// tsiViewPanelsLayout2
			// 
			this.tsiViewPanelsLayout2.Name = "tsiViewPanelsLayout2";
			this.tsiViewPanelsLayout2.Size = new System.Drawing.Size(248, 22);
			this.tsiViewPanelsLayout2.Text = "Отображать снизу";
			// 
			// tsiViewPanelsLayout3
			// 
			this.tsiViewPanelsLayout3.Name = "tsiViewPanelsLayout3";
			this.tsiViewPanelsLayout3.Size = new System.Drawing.Size(248, 22);
			this.tsiViewPanelsLayout3.Text = "Отображать под панелями";
			// 
			// tsiViewPanelsLayout4
			// 
			this.tsiViewPanelsLayout4.Name = "tsiViewPanelsLayout4";
			this.tsiViewPanelsLayout4.Size = new System.Drawing.Size(248, 22);
			this.tsiViewPanelsLayout4.Text = "Не отображать";
			// 
			// tsiViewShowDiscreteTrends
			// 
			this.tsiViewShowDiscreteTrends.Name = "tsiViewShowDiscreteTrends";
			this.tsiViewShowDiscreteTrends.Size = new System.Drawing.Size(334, 22);
			this.tsiViewShowDiscreteTrends.Text = "Отображать дискретные тренды";
			// 
			// tsiViewTrendsSep
			// 
			this.tsiViewTrendsSep.Name = "tsiViewTrendsSep";
			this.tsiViewTrendsSep.Size = new System.Drawing.Size(331, 6);
			// 
			// tsiViewScrOptionsShowDialog
			// 
			this.tsiViewScrOptionsShowDialog.Name = "tsiViewScrOptionsShowDialog";
			this.tsiViewScrOptionsShowDialog.Size = new System.Drawing.Size(334, 22);
			this.tsiViewScrOptionsShowDialog.Text = "Параметры отображения для экрана...";
			// 
			// tsiViewPrnOptionsShowDialog
			// 
			this.tsiViewPrnOptionsShowDialog.Name = "tsiViewPrnOptionsShowDialog";
			this.tsiViewPrnOptionsShowDialog.Size = new System.Drawing.Size(334, 22);
			this.tsiViewPrnOptionsShowDialog.Text = "Параметры отображения для принтера...";
			// 
			// tsdPrint
			// 
			this.tsdPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiPrintPageSetupShowDialog,
			this.tsiPrintPreviewShowDialog,
			this.tsiPrintShowDialog});
			this.tsdPrint.Name = "tsdPrint";
			this.tsdPrint.Size = new System.Drawing.Size(63, 22);
			this.tsdPrint.Text = "Печать";
			this.tsdPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsiPrintPageSetupShowDialog
			// 
			this.tsiPrintPageSetupShowDialog.Name = "tsiPrintPageSetupShowDialog";
			this.tsiPrintPageSetupShowDialog.Size = new System.Drawing.Size(267, 22);
			this.tsiPrintPageSetupShowDialog.Text = "Параметры страницы...";
			// 
			// tsiPrintPreviewShowDialog
			// 
			this.tsiPrintPreviewShowDialog.Name = "tsiPrintPreviewShowDialog";
			this.tsiPrintPreviewShowDialog.Size = new System.Drawing.Size(267, 22);
			this.tsiPrintPreviewShowDialog.Text = "Предварительный просмотр...";
			// 
			// tsiPrintShowDialog
			// 
			this.tsiPrintShowDialog.Name = "tsiPrintShowDialog";
			this.tsiPrintShowDialog.Size = new System.Drawing.Size(267, 22);
			this.tsiPrintShowDialog.Text = "Печать...";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// tsdSave
			// 
			this.tsdSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsiSaveToBMP,
			this.tsiSaveToExcel,
			this.tsiSaveToCSV});
			this.tsdSave.Name = "tsdSave";
			this.tsdSave.Size = new System.Drawing.Size(83, 22);
			this.tsdSave.Text = "Сохранить";
			this.tsdSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			// 
			// tsiSaveToBMP
			// 
			this.tsiSaveToBMP.Name = "tsiSaveToBMP";
			this.tsiSaveToBMP.Size = new System.Drawing.Size(270, 22);
			this.tsiSaveToBMP.Text = "Сохранить в формате BMP...";
			// 
			// tsiSaveToExcel
			// 
			this.tsiSaveToExcel.Name = "tsiSaveToExcel";
			this.tsiSaveToExcel.Size = new System.Drawing.Size(270, 22);
			this.tsiSaveToExcel.Text = "Сохранить в формате EXCEL...";
			// 
			// tsiSaveToCSV
			// 
			this.tsiSaveToCSV.Name = "tsiSaveToCSV";
			this.tsiSaveToCSV.Size = new System.Drawing.Size(270, 22);
			this.tsiSaveToCSV.Text = "Сохранить в формате CSV...";
			// 
			// VdeTndVO
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tbrTndVOToolbar);
			this.Controls.Add(this.lblArgValue);
			this.Name = "VdeTndVO";
			this.Size = new System.Drawing.Size(714, 228);
			this.Resize += new System.EventHandler(this.VdeTndVO_Resize);
			this.tbrTndVOToolbar.ResumeLayout(false);
			this.tbrTndVOToolbar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblArgValue;
		private System.Windows.Forms.ToolStrip tbrTndVOToolbar;
		private System.Windows.Forms.ToolStripButton tsbZoomAutoXY;
		private System.Windows.Forms.ToolStripSplitButton tssAxeX;
		private System.Windows.Forms.ToolStripMenuItem tsiZoomAutoX;
		private System.Windows.Forms.ToolStripMenuItem tsiZoomInX;
		private System.Windows.Forms.ToolStripMenuItem tsiZoomOutX;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem tsiZoomShowOptionsX;
		private System.Windows.Forms.ToolStripSplitButton tssAxeY;
		private System.Windows.Forms.ToolStripMenuItem tsiZoomAutoY;
		private System.Windows.Forms.ToolStripMenuItem tsiZoomInY;
		private System.Windows.Forms.ToolStripMenuItem tsiZoomOutY;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
		private System.Windows.Forms.ToolStripMenuItem tsiZoomShowOptionsY;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripDropDownButton tsdCursor;
		private System.Windows.Forms.ToolStripMenuItem tsiCursorSetShow;
		private System.Windows.Forms.ToolStripMenuItem tsiCursorSetShowLabels;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripMenuItem tsiCursorSetFixed;
		private System.Windows.Forms.ToolStripMenuItem tsiCursorSetNonFixed;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
		private System.Windows.Forms.ToolStripMenuItem tsiCursorSetCommon;
		private System.Windows.Forms.ToolStripMenuItem tsiCursorSetDiff;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
		private System.Windows.Forms.ToolStripMenuItem tsiCursorSearch;
		private System.Windows.Forms.ToolStripDropDownButton tsdLabels;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelAdd;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelDelete;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelDeleteAll;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelShowExtremums;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelsView;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelViewVertical;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelViewHorizontal;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelViewShowValue;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelViewShowArgument;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelViewShowComments;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
		private System.Windows.Forms.ToolStripMenuItem tsiLabelComments;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton tsbUndo;
		private System.Windows.Forms.ToolStripButton tsbRedo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripDropDownButton tsdView;
		private System.Windows.Forms.ToolStripMenuItem tsiApproximation;
		private System.Windows.Forms.ToolStripMenuItem tsiShowLongApproximation;
		private System.Windows.Forms.ToolStripMenuItem tsiShowShortApproximation;
		private System.Windows.Forms.ToolStripMenuItem tsiShowApproximationDialog;
		private System.Windows.Forms.ToolStripMenuItem tsiPrognosis;
		private System.Windows.Forms.ToolStripMenuItem tsiShowLongPrognosis;
		private System.Windows.Forms.ToolStripMenuItem tsiShowShortPrognosis;
		private System.Windows.Forms.ToolStripMenuItem tsiShowPrognosisDialog;
		private System.Windows.Forms.ToolStripMenuItem tsiShowThresholds;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
		private System.Windows.Forms.ToolStripMenuItem tsiTrendList;
		private System.Windows.Forms.ToolStripMenuItem tsiViewPanelsLayout1;
		private System.Windows.Forms.ToolStripMenuItem tsiViewPanelsLayout2;
		private System.Windows.Forms.ToolStripMenuItem tsiViewPanelsLayout3;
		private System.Windows.Forms.ToolStripMenuItem tsiViewPanelsLayout4;
		private System.Windows.Forms.ToolStripMenuItem tsiViewShowDiscreteTrends;
		private System.Windows.Forms.ToolStripSeparator tsiViewTrendsSep;
		private System.Windows.Forms.ToolStripMenuItem tsiViewScrOptionsShowDialog;
		private System.Windows.Forms.ToolStripMenuItem tsiViewPrnOptionsShowDialog;
		private System.Windows.Forms.ToolStripDropDownButton tsdPrint;
		private System.Windows.Forms.ToolStripMenuItem tsiPrintPageSetupShowDialog;
		private System.Windows.Forms.ToolStripMenuItem tsiPrintPreviewShowDialog;
		private System.Windows.Forms.ToolStripMenuItem tsiPrintShowDialog;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripDropDownButton tsdSave;
		private System.Windows.Forms.ToolStripMenuItem tsiSaveToBMP;
		private System.Windows.Forms.ToolStripMenuItem tsiSaveToExcel;
		private System.Windows.Forms.ToolStripMenuItem tsiSaveToCSV;
	}
}
