namespace Zenledor.ApfTrendView.View
{
    partial class ParameterDependenceFromTimeView
    {
        /// <summary>
        /// Контейнер компонентов
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Инициализация компонентов графического окна
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterDependenceFromTimeView));
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.panControl = new System.Windows.Forms.Panel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbZoomAutoXY = new System.Windows.Forms.ToolStripButton();
            this.tsddbAxeX = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiZoomAutoX = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiZoomInX = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiZoomOutX = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiZoomShowOptionsX = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddbAxeY = new System.Windows.Forms.ToolStripSplitButton();
            this.tsmiZoomAutoY = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiZoomInY = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiZoomOutY = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiZoomShowOptionsY = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbUndo = new System.Windows.Forms.ToolStripButton();
            this.tsbRedo = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsddbCursor = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiCursorSetShow = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCursorSetShowLabels = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCursorSetFixed = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCursorSetNonFixed = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCursorSetCommon = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCursorSetDiff = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCursorSearch = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddbLabels = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiLabelAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLabelDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLabelDeleteAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiLabelShowExtremums = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiLabelsView = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLabelViewVertical = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLabelViewHorizontal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiLabelViewShowValue = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLabelViewShowArgument = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiLabelViewShowComments = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiLabelComments = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddbView = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiApproximation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowLongApproximation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowShortApproximation = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowApproximationDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPrognosis = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowLongPrognosis = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowShortPrognosis = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowPrognosisDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiShowThresholds = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewShowExternalEvents = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiViewPanelsLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewPanelsLayout1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewPanelsLayout2 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewPanelsLayout3 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewPanelsLayout4 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewShowDiscreteTrends = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewShowHistogram = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiViewScrOptionsShowDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiViewPrnOptionsShowDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddbPrint = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiPrintPageSetupShowDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPrintPreviewShowDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiPrintShowDialog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddbSave = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiSaveToBMP = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveToExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSaveToCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.tlpanView1 = new System.Windows.Forms.TableLayoutPanel();
            this.tlpanView2 = new System.Windows.Forms.TableLayoutPanel();
            this.lbCursorDateTime = new System.Windows.Forms.Label();
            this.toolStrip.SuspendLayout();
            this.tlpanView1.SuspendLayout();
            this.tlpanView2.SuspendLayout();
            this.SuspendLayout();
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "bmp";
            this.saveFileDialog.Filter = "BMP файлы|*.bmp";
            // 
            // panControl
            // 
            this.panControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panControl.Location = new System.Drawing.Point(0, 31);
            this.panControl.Margin = new System.Windows.Forms.Padding(0);
            this.panControl.Name = "panControl";
            this.panControl.Size = new System.Drawing.Size(937, 397);
            this.panControl.TabIndex = 1;
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbZoomAutoXY,
            this.tsddbAxeX,
            this.tsddbAxeY,
            this.toolStripSeparator1,
            this.tsbUndo,
            this.tsbRedo,
            this.toolStripSeparator2,
            this.tsddbCursor,
            this.tsddbLabels,
            this.tsddbView,
            this.tsddbPrint,
            this.tsddbSave});
            this.toolStrip.Location = new System.Drawing.Point(2, 2);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip.Size = new System.Drawing.Size(703, 27);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip";
            this.toolStrip.Resize += new System.EventHandler(this.toolStrip_Resize);
            // 
            // tsbZoomAutoXY
            // 
            this.tsbZoomAutoXY.Image = ((System.Drawing.Image)(resources.GetObject("tsbZoomAutoXY.Image")));
            this.tsbZoomAutoXY.Name = "tsbZoomAutoXY";
            this.tsbZoomAutoXY.Size = new System.Drawing.Size(66, 24);
            this.tsbZoomAutoXY.Text = "Авто";
            // 
            // tsddbAxeX
            // 
            this.tsddbAxeX.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiZoomAutoX,
            this.tsmiZoomInX,
            this.tsmiZoomOutX,
            this.toolStripMenuItem1,
            this.tsmiZoomShowOptionsX});
            this.tsddbAxeX.Image = ((System.Drawing.Image)(resources.GetObject("tsddbAxeX.Image")));
            this.tsddbAxeX.Name = "tsddbAxeX";
            this.tsddbAxeX.Size = new System.Drawing.Size(84, 24);
            this.tsddbAxeX.Text = "Ось X";
            this.tsddbAxeX.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsddbAxesXY_DropDownItemClicked);
            // 
            // tsmiZoomAutoX
            // 
            this.tsmiZoomAutoX.Image = ((System.Drawing.Image)(resources.GetObject("tsmiZoomAutoX.Image")));
            this.tsmiZoomAutoX.Name = "tsmiZoomAutoX";
            this.tsmiZoomAutoX.Size = new System.Drawing.Size(158, 24);
            this.tsmiZoomAutoX.Text = "Полностью";
            // 
            // tsmiZoomInX
            // 
            this.tsmiZoomInX.Image = ((System.Drawing.Image)(resources.GetObject("tsmiZoomInX.Image")));
            this.tsmiZoomInX.Name = "tsmiZoomInX";
            this.tsmiZoomInX.Size = new System.Drawing.Size(158, 24);
            this.tsmiZoomInX.Text = "Увеличить";
            // 
            // tsmiZoomOutX
            // 
            this.tsmiZoomOutX.Image = ((System.Drawing.Image)(resources.GetObject("tsmiZoomOutX.Image")));
            this.tsmiZoomOutX.Name = "tsmiZoomOutX";
            this.tsmiZoomOutX.Size = new System.Drawing.Size(158, 24);
            this.tsmiZoomOutX.Text = "Уменьшить";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(155, 6);
            // 
            // tsmiZoomShowOptionsX
            // 
            this.tsmiZoomShowOptionsX.Image = ((System.Drawing.Image)(resources.GetObject("tsmiZoomShowOptionsX.Image")));
            this.tsmiZoomShowOptionsX.Name = "tsmiZoomShowOptionsX";
            this.tsmiZoomShowOptionsX.Size = new System.Drawing.Size(158, 24);
            this.tsmiZoomShowOptionsX.Text = "Точно...";
            // 
            // tsddbAxeY
            // 
            this.tsddbAxeY.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiZoomAutoY,
            this.tsmiZoomInY,
            this.tsmiZoomOutY,
            this.toolStripMenuItem2,
            this.tsmiZoomShowOptionsY});
            this.tsddbAxeY.Image = ((System.Drawing.Image)(resources.GetObject("tsddbAxeY.Image")));
            this.tsddbAxeY.Name = "tsddbAxeY";
            this.tsddbAxeY.Size = new System.Drawing.Size(83, 24);
            this.tsddbAxeY.Text = "Ось Y";
            this.tsddbAxeY.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsddbAxesXY_DropDownItemClicked);
            // 
            // tsmiZoomAutoY
            // 
            this.tsmiZoomAutoY.Image = ((System.Drawing.Image)(resources.GetObject("tsmiZoomAutoY.Image")));
            this.tsmiZoomAutoY.Name = "tsmiZoomAutoY";
            this.tsmiZoomAutoY.Size = new System.Drawing.Size(158, 24);
            this.tsmiZoomAutoY.Text = "Полностью";
            // 
            // tsmiZoomInY
            // 
            this.tsmiZoomInY.Image = ((System.Drawing.Image)(resources.GetObject("tsmiZoomInY.Image")));
            this.tsmiZoomInY.Name = "tsmiZoomInY";
            this.tsmiZoomInY.Size = new System.Drawing.Size(158, 24);
            this.tsmiZoomInY.Text = "Увеличить";
            // 
            // tsmiZoomOutY
            // 
            this.tsmiZoomOutY.Image = ((System.Drawing.Image)(resources.GetObject("tsmiZoomOutY.Image")));
            this.tsmiZoomOutY.Name = "tsmiZoomOutY";
            this.tsmiZoomOutY.Size = new System.Drawing.Size(158, 24);
            this.tsmiZoomOutY.Text = "Уменьшить";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(155, 6);
            // 
            // tsmiZoomShowOptionsY
            // 
            this.tsmiZoomShowOptionsY.Image = ((System.Drawing.Image)(resources.GetObject("tsmiZoomShowOptionsY.Image")));
            this.tsmiZoomShowOptionsY.Name = "tsmiZoomShowOptionsY";
            this.tsmiZoomShowOptionsY.Size = new System.Drawing.Size(158, 24);
            this.tsmiZoomShowOptionsY.Text = "Точно...";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            this.toolStripSeparator1.Visible = false;
            // 
            // tsbUndo
            // 
            this.tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbUndo.Image = ((System.Drawing.Image)(resources.GetObject("tsbUndo.Image")));
            this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUndo.Name = "tsbUndo";
            this.tsbUndo.Size = new System.Drawing.Size(24, 24);
            this.tsbUndo.Text = "Отменить";
            this.tsbUndo.Visible = false;
            // 
            // tsbRedo
            // 
            this.tsbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbRedo.Image = ((System.Drawing.Image)(resources.GetObject("tsbRedo.Image")));
            this.tsbRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbRedo.Name = "tsbRedo";
            this.tsbRedo.Size = new System.Drawing.Size(24, 24);
            this.tsbRedo.Text = "Вернуть";
            this.tsbRedo.Visible = false;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // tsddbCursor
            // 
            this.tsddbCursor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCursorSetShow,
            this.tsmiCursorSetShowLabels,
            this.toolStripSeparator3,
            this.tsmiCursorSetFixed,
            this.tsmiCursorSetNonFixed,
            this.toolStripMenuItem6,
            this.tsmiCursorSetCommon,
            this.tsmiCursorSetDiff,
            this.toolStripMenuItem7,
            this.tsmiCursorSearch});
            this.tsddbCursor.Image = ((System.Drawing.Image)(resources.GetObject("tsddbCursor.Image")));
            this.tsddbCursor.Name = "tsddbCursor";
            this.tsddbCursor.Size = new System.Drawing.Size(92, 24);
            this.tsddbCursor.Text = "Курсор";
            // 
            // tsmiCursorSetShow
            // 
            this.tsmiCursorSetShow.Name = "tsmiCursorSetShow";
            this.tsmiCursorSetShow.Size = new System.Drawing.Size(222, 24);
            this.tsmiCursorSetShow.Text = "Показывать курсор";
            // 
            // tsmiCursorSetShowLabels
            // 
            this.tsmiCursorSetShowLabels.Name = "tsmiCursorSetShowLabels";
            this.tsmiCursorSetShowLabels.Size = new System.Drawing.Size(222, 24);
            this.tsmiCursorSetShowLabels.Text = "Показывать метки";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(219, 6);
            // 
            // tsmiCursorSetFixed
            // 
            this.tsmiCursorSetFixed.Name = "tsmiCursorSetFixed";
            this.tsmiCursorSetFixed.Size = new System.Drawing.Size(222, 24);
            this.tsmiCursorSetFixed.Text = "С фиксацией";
            // 
            // tsmiCursorSetNonFixed
            // 
            this.tsmiCursorSetNonFixed.Name = "tsmiCursorSetNonFixed";
            this.tsmiCursorSetNonFixed.Size = new System.Drawing.Size(222, 24);
            this.tsmiCursorSetNonFixed.Text = "Без фиксации";
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(219, 6);
            // 
            // tsmiCursorSetCommon
            // 
            this.tsmiCursorSetCommon.Name = "tsmiCursorSetCommon";
            this.tsmiCursorSetCommon.Size = new System.Drawing.Size(222, 24);
            this.tsmiCursorSetCommon.Text = "Обычный";
            // 
            // tsmiCursorSetDiff
            // 
            this.tsmiCursorSetDiff.Name = "tsmiCursorSetDiff";
            this.tsmiCursorSetDiff.Size = new System.Drawing.Size(222, 24);
            this.tsmiCursorSetDiff.Text = "Разностный";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(219, 6);
            // 
            // tsmiCursorSearch
            // 
            this.tsmiCursorSearch.Name = "tsmiCursorSearch";
            this.tsmiCursorSearch.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.tsmiCursorSearch.Size = new System.Drawing.Size(222, 24);
            this.tsmiCursorSearch.Text = "Найти курсор";
            // 
            // tsddbLabels
            // 
            this.tsddbLabels.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiLabelAdd,
            this.tsmiLabelDelete,
            this.tsmiLabelDeleteAll,
            this.toolStripMenuItem3,
            this.tsmiLabelShowExtremums,
            this.toolStripMenuItem4,
            this.tsmiLabelsView,
            this.toolStripMenuItem12,
            this.tsmiLabelComments});
            this.tsddbLabels.Image = ((System.Drawing.Image)(resources.GetObject("tsddbLabels.Image")));
            this.tsddbLabels.Name = "tsddbLabels";
            this.tsddbLabels.Size = new System.Drawing.Size(85, 24);
            this.tsddbLabels.Text = "Метки";
            // 
            // tsmiLabelAdd
            // 
            this.tsmiLabelAdd.Name = "tsmiLabelAdd";
            this.tsmiLabelAdd.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Insert)));
            this.tsmiLabelAdd.Size = new System.Drawing.Size(278, 24);
            this.tsmiLabelAdd.Text = "Добавить метку";
            // 
            // tsmiLabelDelete
            // 
            this.tsmiLabelDelete.Name = "tsmiLabelDelete";
            this.tsmiLabelDelete.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Delete)));
            this.tsmiLabelDelete.Size = new System.Drawing.Size(278, 24);
            this.tsmiLabelDelete.Text = "Удалить метку";
            // 
            // tsmiLabelDeleteAll
            // 
            this.tsmiLabelDeleteAll.Name = "tsmiLabelDeleteAll";
            this.tsmiLabelDeleteAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Delete)));
            this.tsmiLabelDeleteAll.Size = new System.Drawing.Size(278, 24);
            this.tsmiLabelDeleteAll.Text = "Удалить все метки";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(275, 6);
            // 
            // tsmiLabelShowExtremums
            // 
            this.tsmiLabelShowExtremums.Name = "tsmiLabelShowExtremums";
            this.tsmiLabelShowExtremums.Size = new System.Drawing.Size(278, 24);
            this.tsmiLabelShowExtremums.Text = "Показать экстремумы...";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(275, 6);
            // 
            // tsmiLabelsView
            // 
            this.tsmiLabelsView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiLabelViewVertical,
            this.tsmiLabelViewHorizontal,
            this.toolStripMenuItem5,
            this.tsmiLabelViewShowValue,
            this.tsmiLabelViewShowArgument,
            this.tsmiLabelViewShowComments});
            this.tsmiLabelsView.Name = "tsmiLabelsView";
            this.tsmiLabelsView.Size = new System.Drawing.Size(278, 24);
            this.tsmiLabelsView.Text = "Вид";
            // 
            // tsmiLabelViewVertical
            // 
            this.tsmiLabelViewVertical.Name = "tsmiLabelViewVertical";
            this.tsmiLabelViewVertical.Size = new System.Drawing.Size(263, 24);
            this.tsmiLabelViewVertical.Text = "Вертикальные";
            // 
            // tsmiLabelViewHorizontal
            // 
            this.tsmiLabelViewHorizontal.Name = "tsmiLabelViewHorizontal";
            this.tsmiLabelViewHorizontal.Size = new System.Drawing.Size(263, 24);
            this.tsmiLabelViewHorizontal.Text = "Горизонтальные";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(260, 6);
            // 
            // tsmiLabelViewShowValue
            // 
            this.tsmiLabelViewShowValue.Name = "tsmiLabelViewShowValue";
            this.tsmiLabelViewShowValue.Size = new System.Drawing.Size(263, 24);
            this.tsmiLabelViewShowValue.Text = "Отображать значение";
            // 
            // tsmiLabelViewShowArgument
            // 
            this.tsmiLabelViewShowArgument.Name = "tsmiLabelViewShowArgument";
            this.tsmiLabelViewShowArgument.Size = new System.Drawing.Size(263, 24);
            this.tsmiLabelViewShowArgument.Text = "Отображать аргумент";
            // 
            // tsmiLabelViewShowComments
            // 
            this.tsmiLabelViewShowComments.Name = "tsmiLabelViewShowComments";
            this.tsmiLabelViewShowComments.Size = new System.Drawing.Size(263, 24);
            this.tsmiLabelViewShowComments.Text = "Отображать комментарий";
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(275, 6);
            // 
            // tsmiLabelComments
            // 
            this.tsmiLabelComments.Name = "tsmiLabelComments";
            this.tsmiLabelComments.Size = new System.Drawing.Size(278, 24);
            this.tsmiLabelComments.Text = "Комментарий к метке...";
            // 
            // tsddbView
            // 
            this.tsddbView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiApproximation,
            this.tsmiPrognosis,
            this.tsmiShowThresholds,
            this.tsmiViewShowExternalEvents,
            this.toolStripMenuItem13,
            this.tsmiViewPanelsLayout,
            this.tsmiViewShowDiscreteTrends,
            this.tsmiViewShowHistogram,
            this.toolStripMenuItem9,
            this.tsmiViewScrOptionsShowDialog,
            this.tsmiViewPrnOptionsShowDialog});
            this.tsddbView.Image = ((System.Drawing.Image)(resources.GetObject("tsddbView.Image")));
            this.tsddbView.Name = "tsddbView";
            this.tsddbView.Size = new System.Drawing.Size(68, 24);
            this.tsddbView.Text = "Вид";
            // 
            // tsmiApproximation
            // 
            this.tsmiApproximation.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiShowLongApproximation,
            this.tsmiShowShortApproximation,
            this.tsmiShowApproximationDialog});
            this.tsmiApproximation.Name = "tsmiApproximation";
            this.tsmiApproximation.Size = new System.Drawing.Size(366, 24);
            this.tsmiApproximation.Text = "Линия аппроксимации";
            // 
            // tsmiShowLongApproximation
            // 
            this.tsmiShowLongApproximation.Name = "tsmiShowLongApproximation";
            this.tsmiShowLongApproximation.Size = new System.Drawing.Size(184, 24);
            this.tsmiShowLongApproximation.Text = "Долгосрочная";
            // 
            // tsmiShowShortApproximation
            // 
            this.tsmiShowShortApproximation.Name = "tsmiShowShortApproximation";
            this.tsmiShowShortApproximation.Size = new System.Drawing.Size(184, 24);
            this.tsmiShowShortApproximation.Text = "Краткосрочная";
            // 
            // tsmiShowApproximationDialog
            // 
            this.tsmiShowApproximationDialog.Name = "tsmiShowApproximationDialog";
            this.tsmiShowApproximationDialog.Size = new System.Drawing.Size(184, 24);
            this.tsmiShowApproximationDialog.Text = "Настроить...";
            // 
            // tsmiPrognosis
            // 
            this.tsmiPrognosis.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiShowLongPrognosis,
            this.tsmiShowShortPrognosis,
            this.tsmiShowPrognosisDialog});
            this.tsmiPrognosis.Name = "tsmiPrognosis";
            this.tsmiPrognosis.Size = new System.Drawing.Size(366, 24);
            this.tsmiPrognosis.Text = "Линия прогноза";
            // 
            // tsmiShowLongPrognosis
            // 
            this.tsmiShowLongPrognosis.Name = "tsmiShowLongPrognosis";
            this.tsmiShowLongPrognosis.Size = new System.Drawing.Size(184, 24);
            this.tsmiShowLongPrognosis.Text = "Долгосрочная";
            // 
            // tsmiShowShortPrognosis
            // 
            this.tsmiShowShortPrognosis.Name = "tsmiShowShortPrognosis";
            this.tsmiShowShortPrognosis.Size = new System.Drawing.Size(184, 24);
            this.tsmiShowShortPrognosis.Text = "Краткосрочная";
            // 
            // tsmiShowPrognosisDialog
            // 
            this.tsmiShowPrognosisDialog.Name = "tsmiShowPrognosisDialog";
            this.tsmiShowPrognosisDialog.Size = new System.Drawing.Size(184, 24);
            this.tsmiShowPrognosisDialog.Text = "Настроить...";
            // 
            // tsmiShowThresholds
            // 
            this.tsmiShowThresholds.Name = "tsmiShowThresholds";
            this.tsmiShowThresholds.Size = new System.Drawing.Size(366, 24);
            this.tsmiShowThresholds.Text = "Линии уставок";
            // 
            // tsmiViewShowExternalEvents
            // 
            this.tsmiViewShowExternalEvents.Name = "tsmiViewShowExternalEvents";
            this.tsmiViewShowExternalEvents.Size = new System.Drawing.Size(366, 24);
            this.tsmiViewShowExternalEvents.Text = "Отметки событий";
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(363, 6);
            // 
            // tsmiViewPanelsLayout
            // 
            this.tsmiViewPanelsLayout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiViewPanelsLayout1,
            this.tsmiViewPanelsLayout2,
            this.tsmiViewPanelsLayout3,
            this.tsmiViewPanelsLayout4});
            this.tsmiViewPanelsLayout.Name = "tsmiViewPanelsLayout";
            this.tsmiViewPanelsLayout.Size = new System.Drawing.Size(366, 24);
            this.tsmiViewPanelsLayout.Text = "Список трендов";
            // 
            // tsmiViewPanelsLayout1
            // 
            this.tsmiViewPanelsLayout1.Name = "tsmiViewPanelsLayout1";
            this.tsmiViewPanelsLayout1.Size = new System.Drawing.Size(267, 24);
            this.tsmiViewPanelsLayout1.Text = "Отображать слева";
            // 
            // tsmiViewPanelsLayout2
            // 
            this.tsmiViewPanelsLayout2.Name = "tsmiViewPanelsLayout2";
            this.tsmiViewPanelsLayout2.Size = new System.Drawing.Size(267, 24);
            this.tsmiViewPanelsLayout2.Text = "Отображать снизу";
            // 
            // tsmiViewPanelsLayout3
            // 
            this.tsmiViewPanelsLayout3.Name = "tsmiViewPanelsLayout3";
            this.tsmiViewPanelsLayout3.Size = new System.Drawing.Size(267, 24);
            this.tsmiViewPanelsLayout3.Text = "Отображать под панелями";
            // 
            // tsmiViewPanelsLayout4
            // 
            this.tsmiViewPanelsLayout4.Name = "tsmiViewPanelsLayout4";
            this.tsmiViewPanelsLayout4.Size = new System.Drawing.Size(267, 24);
            this.tsmiViewPanelsLayout4.Text = "Не отображать";
            // 
            // tsmiViewShowDiscreteTrends
            // 
            this.tsmiViewShowDiscreteTrends.Name = "tsmiViewShowDiscreteTrends";
            this.tsmiViewShowDiscreteTrends.Size = new System.Drawing.Size(366, 24);
            this.tsmiViewShowDiscreteTrends.Text = "Отображать дискретные тренды";
            // 
            // tsmiViewShowHistogram
            // 
            this.tsmiViewShowHistogram.Name = "tsmiViewShowHistogram";
            this.tsmiViewShowHistogram.Size = new System.Drawing.Size(366, 24);
            this.tsmiViewShowHistogram.Text = "Отображать гистограммы";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(363, 6);
            // 
            // tsmiViewScrOptionsShowDialog
            // 
            this.tsmiViewScrOptionsShowDialog.Image = ((System.Drawing.Image)(resources.GetObject("tsmiViewScrOptionsShowDialog.Image")));
            this.tsmiViewScrOptionsShowDialog.Name = "tsmiViewScrOptionsShowDialog";
            this.tsmiViewScrOptionsShowDialog.Size = new System.Drawing.Size(366, 24);
            this.tsmiViewScrOptionsShowDialog.Text = "Параметры отображения для экрана...";
            // 
            // tsmiViewPrnOptionsShowDialog
            // 
            this.tsmiViewPrnOptionsShowDialog.Image = ((System.Drawing.Image)(resources.GetObject("tsmiViewPrnOptionsShowDialog.Image")));
            this.tsmiViewPrnOptionsShowDialog.Name = "tsmiViewPrnOptionsShowDialog";
            this.tsmiViewPrnOptionsShowDialog.Size = new System.Drawing.Size(366, 24);
            this.tsmiViewPrnOptionsShowDialog.Text = "Параметры отображения для принтера...";
            // 
            // tsddbPrint
            // 
            this.tsddbPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiPrintPageSetupShowDialog,
            this.tsmiPrintPreviewShowDialog,
            this.tsmiPrintShowDialog});
            this.tsddbPrint.Image = ((System.Drawing.Image)(resources.GetObject("tsddbPrint.Image")));
            this.tsddbPrint.Name = "tsddbPrint";
            this.tsddbPrint.Size = new System.Drawing.Size(91, 24);
            this.tsddbPrint.Text = "Печать";
            // 
            // tsmiPrintPageSetupShowDialog
            // 
            this.tsmiPrintPageSetupShowDialog.Name = "tsmiPrintPageSetupShowDialog";
            this.tsmiPrintPageSetupShowDialog.Size = new System.Drawing.Size(289, 24);
            this.tsmiPrintPageSetupShowDialog.Text = "Параметры страницы...";
            // 
            // tsmiPrintPreviewShowDialog
            // 
            this.tsmiPrintPreviewShowDialog.Name = "tsmiPrintPreviewShowDialog";
            this.tsmiPrintPreviewShowDialog.Size = new System.Drawing.Size(289, 24);
            this.tsmiPrintPreviewShowDialog.Text = "Предварительный просмотр...";
            // 
            // tsmiPrintShowDialog
            // 
            this.tsmiPrintShowDialog.Name = "tsmiPrintShowDialog";
            this.tsmiPrintShowDialog.Size = new System.Drawing.Size(289, 24);
            this.tsmiPrintShowDialog.Text = "Печать...";
            // 
            // tsddbSave
            // 
            this.tsddbSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSaveToBMP,
            this.tsmiSaveToExcel,
            this.tsmiSaveToCSV});
            this.tsddbSave.Image = ((System.Drawing.Image)(resources.GetObject("tsddbSave.Image")));
            this.tsddbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbSave.Name = "tsddbSave";
            this.tsddbSave.Size = new System.Drawing.Size(116, 24);
            this.tsddbSave.Text = "Сохранить";
            // 
            // tsmiSaveToBMP
            // 
            this.tsmiSaveToBMP.Name = "tsmiSaveToBMP";
            this.tsmiSaveToBMP.Size = new System.Drawing.Size(283, 24);
            this.tsmiSaveToBMP.Text = "Сохранить в формате BMP...";
            // 
            // tsmiSaveToExcel
            // 
            this.tsmiSaveToExcel.Name = "tsmiSaveToExcel";
            this.tsmiSaveToExcel.Size = new System.Drawing.Size(283, 24);
            this.tsmiSaveToExcel.Text = "Сохранить в формате EXCEL...";
            // 
            // tsmiSaveToCSV
            // 
            this.tsmiSaveToCSV.Name = "tsmiSaveToCSV";
            this.tsmiSaveToCSV.Size = new System.Drawing.Size(283, 24);
            this.tsmiSaveToCSV.Text = "Сохранить в формате CSV...";
            // 
            // tlpanView1
            // 
            this.tlpanView1.AutoSize = true;
            this.tlpanView1.BackColor = System.Drawing.SystemColors.Control;
            this.tlpanView1.ColumnCount = 1;
            this.tlpanView1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpanView1.Controls.Add(this.tlpanView2, 0, 0);
            this.tlpanView1.Controls.Add(this.panControl, 0, 1);
            this.tlpanView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpanView1.Location = new System.Drawing.Point(0, 0);
            this.tlpanView1.Margin = new System.Windows.Forms.Padding(0);
            this.tlpanView1.Name = "tlpanView1";
            this.tlpanView1.RowCount = 2;
            this.tlpanView1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpanView1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpanView1.Size = new System.Drawing.Size(937, 428);
            this.tlpanView1.TabIndex = 2;
            // 
            // tlpanView2
            // 
            this.tlpanView2.AutoSize = true;
            this.tlpanView2.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Outset;
            this.tlpanView2.ColumnCount = 2;
            this.tlpanView2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpanView2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpanView2.Controls.Add(this.lbCursorDateTime, 1, 0);
            this.tlpanView2.Controls.Add(this.toolStrip, 0, 0);
            this.tlpanView2.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpanView2.Location = new System.Drawing.Point(0, 0);
            this.tlpanView2.Margin = new System.Windows.Forms.Padding(0);
            this.tlpanView2.Name = "tlpanView2";
            this.tlpanView2.RowCount = 1;
            this.tlpanView2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpanView2.Size = new System.Drawing.Size(937, 31);
            this.tlpanView2.TabIndex = 2;
            // 
            // lbCursorDateTime
            // 
            this.lbCursorDateTime.Location = new System.Drawing.Point(707, 2);
            this.lbCursorDateTime.Margin = new System.Windows.Forms.Padding(0);
            this.lbCursorDateTime.Name = "lbCursorDateTime";
            this.lbCursorDateTime.Size = new System.Drawing.Size(228, 26);
            this.lbCursorDateTime.TabIndex = 0;
            this.lbCursorDateTime.Text = "88.88.8888 88:88:88,888";
            this.lbCursorDateTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ParameterDependenceFromTimeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpanView1);
            this.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.Name = "ParameterDependenceFromTimeView";
            this.Size = new System.Drawing.Size(937, 428);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.tlpanView1.ResumeLayout(false);
            this.tlpanView1.PerformLayout();
            this.tlpanView2.ResumeLayout(false);
            this.tlpanView2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.Panel panControl;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsbUndo;
        private System.Windows.Forms.ToolStripButton tsbRedo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbZoomAutoXY;
        private System.Windows.Forms.ToolStripSplitButton tsddbAxeX;
        private System.Windows.Forms.ToolStripMenuItem tsmiZoomAutoX;
        private System.Windows.Forms.ToolStripMenuItem tsmiZoomInX;
        private System.Windows.Forms.ToolStripMenuItem tsmiZoomOutX;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tsmiZoomShowOptionsX;
        private System.Windows.Forms.ToolStripSplitButton tsddbAxeY;
        private System.Windows.Forms.ToolStripMenuItem tsmiZoomAutoY;
        private System.Windows.Forms.ToolStripMenuItem tsmiZoomInY;
        private System.Windows.Forms.ToolStripMenuItem tsmiZoomOutY;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tsmiZoomShowOptionsY;
        private System.Windows.Forms.ToolStripDropDownButton tsddbCursor;
        private System.Windows.Forms.ToolStripMenuItem tsmiCursorSetShow;
        private System.Windows.Forms.ToolStripMenuItem tsmiCursorSetShowLabels;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmiCursorSetFixed;
        private System.Windows.Forms.ToolStripMenuItem tsmiCursorSetNonFixed;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem tsmiCursorSetCommon;
        private System.Windows.Forms.ToolStripMenuItem tsmiCursorSetDiff;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem tsmiCursorSearch;
        private System.Windows.Forms.ToolStripDropDownButton tsddbLabels;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelAdd;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelDelete;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelDeleteAll;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelShowExtremums;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelsView;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelViewVertical;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelViewHorizontal;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelViewShowValue;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelViewShowArgument;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelViewShowComments;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripMenuItem tsmiLabelComments;
        private System.Windows.Forms.ToolStripDropDownButton tsddbView;
        private System.Windows.Forms.ToolStripMenuItem tsmiApproximation;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowLongApproximation;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowShortApproximation;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowApproximationDialog;
        private System.Windows.Forms.ToolStripMenuItem tsmiPrognosis;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowLongPrognosis;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowShortPrognosis;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowPrognosisDialog;
        private System.Windows.Forms.ToolStripMenuItem tsmiShowThresholds;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewShowExternalEvents;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewPanelsLayout;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewPanelsLayout1;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewPanelsLayout2;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewPanelsLayout3;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewPanelsLayout4;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewShowDiscreteTrends;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewShowHistogram;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewScrOptionsShowDialog;
        private System.Windows.Forms.ToolStripMenuItem tsmiViewPrnOptionsShowDialog;
        private System.Windows.Forms.ToolStripDropDownButton tsddbPrint;
        private System.Windows.Forms.ToolStripMenuItem tsmiPrintPageSetupShowDialog;
        private System.Windows.Forms.ToolStripMenuItem tsmiPrintPreviewShowDialog;
        private System.Windows.Forms.ToolStripMenuItem tsmiPrintShowDialog;
        private System.Windows.Forms.ToolStripDropDownButton tsddbSave;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveToBMP;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveToExcel;
        private System.Windows.Forms.ToolStripMenuItem tsmiSaveToCSV;
        private System.Windows.Forms.TableLayoutPanel tlpanView1;
        private System.Windows.Forms.TableLayoutPanel tlpanView2;
        protected internal System.Windows.Forms.Label lbCursorDateTime;
    }
}
