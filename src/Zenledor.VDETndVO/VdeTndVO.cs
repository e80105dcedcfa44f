/*
 * Wraps a trend-view control in a user control with a toolbar above it and a read-out label at the
 * toolbar's right edge. The constructor creates the view, switches off some of its menus, ties
 * toolbar items to its user actions, replaces designer texts and images with resource strings and
 * bitmaps, passes those images to the view, then docks the view into the remaining space. When the
 * view's cursor moves, its argument is shown in the label, which is sized from a sample date in
 * the view's current format. The control's resize handler and the label-sizing method call each
 * other, so the toolbar always leaves room for the label.
 */
using System;
using Astd_TndVO;
using Astd_TndDO = Zenledor.Astd_TndDO;
using System.Drawing;
using System.Windows.Forms;
using Zenledor.VDECommonGUI;
#pragma warning disable 414, 3021, 8981

namespace Zenledor.VDETndVO
{
	public partial class VdeTndVO : UserControl
	{
		/// <summary>
		/// Creates the embedded view and wires it to the toolbar; the order of the steps below
		/// matters because later steps read state set by earlier ones.
		/// </summary>
		public VdeTndVO()
		{            
			// Must run first: every toolbar item and the label used below are created here.
			this.InitializeComponent();		
			
			// The label starts blank and zero-width; it gets its real width only when
			// ResizeArgValueLabel first measures a sample date.
			lblArgValue.Text = string.Empty;
			lblArgValue.Width = 0;

			//initialize TrendsView
			m_Ctrl = new Astd_TndVO.TrendsView();

			// Needs m_Ctrl, so it has to follow the creation of the view.
			SetBaseUserProp();

			//TrendsView controls
			m_Ctrl.CursorChanged += new Astd_TndDO.TrendsViewCursorChangedDelegate(this.TrendsView_CursorChanged);

			// Each BindToAction pairs one TrendsViewUserAction with one toolbar button or menu
			// item; parent drop-downs such as tsdCursor or tsiLabelsView are not bound, only their
			// entries.
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.Undo, tsbUndo);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.Redo, tsbRedo);

			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomAutoXY, tsbZoomAutoXY);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomAutoX, tsiZoomAutoX);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomAutoY, tsiZoomAutoY);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomInX, tsiZoomInX);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomInY, tsiZoomInY);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomOutX, tsiZoomOutX);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomOutY, tsiZoomOutY);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomShowOptionsX, tsiZoomShowOptionsX);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ZoomShowOptionsY, tsiZoomShowOptionsY);

			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.CursorSetCommon, tsiCursorSetCommon);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.CursorSetDiff, tsiCursorSetDiff);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.CursorSetShow, tsiCursorSetShow);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.CursorSetShowLabels, tsiCursorSetShowLabels);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.CursorSetFixed, tsiCursorSetFixed);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.CursorSetNonFixed, tsiCursorSetNonFixed);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.CursorSearch, tsiCursorSearch);

			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelAdd, tsiLabelAdd);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelDelete, tsiLabelDelete);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelDeleteAll, tsiLabelDeleteAll);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelShowExtremums, tsiLabelShowExtremums);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelViewVertical, tsiLabelViewVertical);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelViewHorizontal, tsiLabelViewHorizontal);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelViewShowValue, tsiLabelViewShowValue);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelViewShowArgument, tsiLabelViewShowArgument);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelViewShowComments, tsiLabelViewShowComments);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.LabelComments, tsiLabelComments);

			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ShowLongApproximation, tsiShowLongApproximation);			
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ShowShortApproximation, tsiShowShortApproximation);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ShowLongPrognosis, tsiShowLongPrognosis);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ShowShortPrognosis, tsiShowShortPrognosis);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ShowPrognosisDialog, tsiShowApproximationDialog);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ShowPrognosisDialog, tsiShowPrognosisDialog);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ShowThresholds, tsiShowThresholds);

			// The trend-list submenu parent is bound to its own action, in addition to its four
			// layout entries bound below.
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ViewPanelsLayout, tsiTrendList);

			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ViewPanelsLayout1, tsiViewPanelsLayout1);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ViewPanelsLayout2, tsiViewPanelsLayout2);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ViewPanelsLayout3, tsiViewPanelsLayout3);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ViewPanelsLayout4, tsiViewPanelsLayout4);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ViewShowDiscreteTrends, tsiViewShowDiscreteTrends);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ViewScrOptionsShowDialog, tsiViewScrOptionsShowDialog);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.ViewPrnOptionsShowDialog, tsiViewPrnOptionsShowDialog);

			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.PrintPageSetupShowDialog, tsiPrintPageSetupShowDialog);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.PrintPreviewShowDialog, tsiPrintPreviewShowDialog);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.PrintShowDialog, tsiPrintShowDialog);
			
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.SaveToBmp, tsiSaveToBMP);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.SaveToExcel, tsiSaveToExcel);
			m_Ctrl.BindToAction(Astd_TndDO.TrendsViewUserAction.SaveToCsv, tsiSaveToCSV);

			//axe buttons default items
			tssAxeX.DefaultItem = tsiZoomAutoX;
			// A split button runs its DefaultItem when its main part is clicked, so clicking the
			// axis button itself fits that axis fully.
			tssAxeY.DefaultItem = tsiZoomAutoY;

			//localize the toolbar
			LocalizeToolbar();

			//TrendsView images
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ZoomAutoXY, this.tsbZoomAutoXY.Image);
			// LoadImages reads each item's Image property, which LocalizeToolbar has just
			// replaced, so moving these calls above LocalizeToolbar would hand the view the
			// designer images instead.
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ZoomAutoX, this.tsiZoomAutoX.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ZoomAutoY, this.tsiZoomAutoY.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ZoomInX, this.tsiZoomInX.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ZoomInY, this.tsiZoomInY.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ZoomOutX, this.tsiZoomOutX.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ZoomOutY, this.tsiZoomOutY.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ZoomShowOptions, this.tsiZoomShowOptionsX.Image);
			
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.CursorOptions, this.tsdCursor.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.LabelsOptions, this.tsdLabels.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ViewOptions, this.tsdView.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.PrnOptions, this.tsiViewPrnOptionsShowDialog.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.ScrOptions, this.tsiViewScrOptionsShowDialog.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.Print, this.tsdPrint.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.Save, this.tsdSave.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.Undo, this.tsbUndo.Image);
			m_Ctrl.LoadImages(Astd_TndDO.TrendsViewImage.Redo, this.tsbRedo.Image);

			// Applies the shared toolbar styling once all texts and images are in place.
			UpdateToolBarLook();
			
			// WinForms docks controls from the back of the z-order to the front, so bringing the
			// Fill-docked view to the front makes it dock last and fill only the space left below
			// the toolbar.
			m_Ctrl.Dock = DockStyle.Fill;
			this.Controls.Add(m_Ctrl);
			m_Ctrl.BringToFront();	
		}

		/// <summary>
		/// Gives the host direct access to the embedded view for loading data and changing
		/// settings.
		/// </summary>
		public Astd_TndVO.TrendsView TrendControl
		{
			get
			{                
				return m_Ctrl;
			}
		}

		/// <summary>
		/// Hides the histogram, external-events and discrete-trends menus and turns off histogram
		/// and discrete-trend display in the view's layout; it is public, so a host can call it
		/// again to restore these defaults.
		/// </summary>
		public void SetBaseUserProp()
		{
			m_Ctrl.EnableMenuHistogram(false);
			m_Ctrl.EnableMenuExternalEvents(false);
			m_Ctrl.EnableMenuDiscreteTrends(false);

			m_Ctrl.UserProp.Layout.ShowHistogram = false;
			m_Ctrl.UserProp.Layout.ShowDiscreteTrends = false;
		}

		/// <summary>
		/// Stores the flag locally because the getter does not ask the view; the view is told first
		/// in the setter.
		/// </summary>
		public bool SingleTrendLayout
		{
			get 
			{
				return m_SingleTrendLayout;
			}
			set
			{
				m_Ctrl.SetSingleTrendLayout(value);
				m_SingleTrendLayout = value;
				// The separator under the trend-list items is shown only in multi-trend layout,
				// e.g. setting true hides it.
				tsiViewTrendsSep.Visible = (value == false);
			}
		}

		/// <summary>
		/// Suspending layout batches the styling changes into a single layout pass when it resumes.
		/// </summary>
		public void UpdateToolBarLook()
		{
			this.tbrTndVOToolbar.SuspendLayout();
			ToolBarTools.SetupToolbar(this.tbrTndVOToolbar, 0, false);
			this.tbrTndVOToolbar.ResumeLayout();
		}

		/// <summary>
		/// Formats with the view's screen date-time format string, so the label and the view show
		/// dates the same way; an empty string comes back if the view has not been created.
		/// </summary>
		public string FormatDateTime(DateTime dateTime)
		{
			if(m_Ctrl == null)
				return string.Empty;
			return dateTime.ToString(m_Ctrl.ScreenViewProp.DateTime.DateTimeFormat);
		}

		#region Private methods

		//setup all controls into the toolbar and menu
		private void LocalizeToolbar()
		{
			// Each item's caption and, for top-level buttons, its tooltip come from a resource key
			// of the same name with a _Hint suffix for tooltips; the Excel item uses the key
			// spelled tsiSaveToEXCEL.
			tsbZoomAutoXY.Text = ResourceLoaderStr.GetString("tsbZoomAutoXY");
			tsbZoomAutoXY.ToolTipText = ResourceLoaderStr.GetString("tsbZoomAutoXY_Hint");
			tssAxeX.Text = ResourceLoaderStr.GetString("tssAxeX");
			tssAxeX.ToolTipText = ResourceLoaderStr.GetString("tssAxeX_Hint");
			tsiZoomAutoX.Text = ResourceLoaderStr.GetString("tsiZoomAutoX");
			tsiZoomInX.Text = ResourceLoaderStr.GetString("tsiZoomInX");
			tsiZoomOutX.Text = ResourceLoaderStr.GetString("tsiZoomOutX");
			tsiZoomShowOptionsX.Text = ResourceLoaderStr.GetString("tsiZoomShowOptionsX");
			tssAxeY.Text = ResourceLoaderStr.GetString("tssAxeY");
			tssAxeY.ToolTipText = ResourceLoaderStr.GetString("tssAxeY_Hint");
			tsiZoomAutoY.Text = ResourceLoaderStr.GetString("tsiZoomAutoY");
			tsiZoomInY.Text = ResourceLoaderStr.GetString("tsiZoomInY");
			tsiZoomOutY.Text = ResourceLoaderStr.GetString("tsiZoomOutY");
			tsiZoomShowOptionsY.Text = ResourceLoaderStr.GetString("tsiZoomShowOptionsY");
			tsdCursor.Text = ResourceLoaderStr.GetString("tsdCursor");
			tsdCursor.ToolTipText = ResourceLoaderStr.GetString("tsdCursor_Hint");
			tsiCursorSetShow.Text = ResourceLoaderStr.GetString("tsiCursorSetShow");
			tsiCursorSetShowLabels.Text = ResourceLoaderStr.GetString("tsiCursorSetShowLabels");
			tsiCursorSetFixed.Text = ResourceLoaderStr.GetString("tsiCursorSetFixed");
			tsiCursorSetNonFixed.Text = ResourceLoaderStr.GetString("tsiCursorSetNonFixed");
			tsiCursorSetCommon.Text = ResourceLoaderStr.GetString("tsiCursorSetCommon");
			tsiCursorSetDiff.Text = ResourceLoaderStr.GetString("tsiCursorSetDiff");
			tsiCursorSearch.Text = ResourceLoaderStr.GetString("tsiCursorSearch");
			tsdLabels.Text = ResourceLoaderStr.GetString("tsdLabels");
			tsdLabels.ToolTipText = ResourceLoaderStr.GetString("tsdLabels_Hint");
			tsiLabelAdd.Text = ResourceLoaderStr.GetString("tsiLabelAdd");
			tsiLabelDelete.Text = ResourceLoaderStr.GetString("tsiLabelDelete");
			tsiLabelDeleteAll.Text = ResourceLoaderStr.GetString("tsiLabelDeleteAll");
			tsiLabelShowExtremums.Text = ResourceLoaderStr.GetString("tsiLabelShowExtremums");
			tsiLabelsView.Text = ResourceLoaderStr.GetString("tsiLabelsView");
			tsiLabelViewVertical.Text = ResourceLoaderStr.GetString("tsiLabelViewVertical");
			tsiLabelViewHorizontal.Text = ResourceLoaderStr.GetString("tsiLabelViewHorizontal");
			tsiLabelViewShowValue.Text = ResourceLoaderStr.GetString("tsiLabelViewShowValue");
			tsiLabelViewShowArgument.Text = ResourceLoaderStr.GetString("tsiLabelViewShowArgument");
			tsiLabelViewShowComments.Text = ResourceLoaderStr.GetString("tsiLabelViewShowComments");
			tsiLabelComments.Text = ResourceLoaderStr.GetString("tsiLabelComments");
			tsbUndo.Text = ResourceLoaderStr.GetString("tsbUndo");
			tsbUndo.ToolTipText = ResourceLoaderStr.GetString("tsbUndo_Hint");
			tsbRedo.Text = ResourceLoaderStr.GetString("tsbRedo");
			tsbRedo.ToolTipText = ResourceLoaderStr.GetString("tsbRedo_Hint");
			tsdView.Text = ResourceLoaderStr.GetString("tsdView");
			tsdView.ToolTipText = ResourceLoaderStr.GetString("tsdView_Hint");
			tsiApproximation.Text = ResourceLoaderStr.GetString("tsiApproximation");
			tsiShowLongApproximation.Text = ResourceLoaderStr.GetString("tsiShowLongApproximation");
			tsiShowShortApproximation.Text = ResourceLoaderStr.GetString("tsiShowShortApproximation");
			tsiShowApproximationDialog.Text = ResourceLoaderStr.GetString("tsiShowApproximationDialog");			
			tsiPrognosis.Text = ResourceLoaderStr.GetString("tsiPrognosis");			
			tsiShowLongPrognosis.Text = ResourceLoaderStr.GetString("tsiShowLongPrognosis");
			tsiShowShortPrognosis.Text = ResourceLoaderStr.GetString("tsiShowShortPrognosis");
			tsiShowPrognosisDialog.Text = ResourceLoaderStr.GetString("tsiShowPrognosisDialog");
			tsiShowThresholds.Text = ResourceLoaderStr.GetString("tsiShowThresholds");
			tsiTrendList.Text = ResourceLoaderStr.GetString("tsiTrendList");
			tsiViewPanelsLayout1.Text = ResourceLoaderStr.GetString("tsiViewPanelsLayout1");
			tsiViewPanelsLayout2.Text = ResourceLoaderStr.GetString("tsiViewPanelsLayout2");
			tsiViewPanelsLayout3.Text = ResourceLoaderStr.GetString("tsiViewPanelsLayout3");
			tsiViewPanelsLayout4.Text = ResourceLoaderStr.GetString("tsiViewPanelsLayout4");
			tsiViewShowDiscreteTrends.Text = ResourceLoaderStr.GetString("tsiViewShowDiscreteTrends");
			tsiViewScrOptionsShowDialog.Text = ResourceLoaderStr.GetString("tsiViewScrOptionsShowDialog");
			tsiViewPrnOptionsShowDialog.Text = ResourceLoaderStr.GetString("tsiViewPrnOptionsShowDialog");
			tsdPrint.Text = ResourceLoaderStr.GetString("tsdPrint");
			tsdPrint.ToolTipText = ResourceLoaderStr.GetString("tsdPrint_Hint");
			tsiPrintPageSetupShowDialog.Text = ResourceLoaderStr.GetString("tsiPrintPageSetupShowDialog");
			tsiPrintPreviewShowDialog.Text = ResourceLoaderStr.GetString("tsiPrintPreviewShowDialog");
			tsiPrintShowDialog.Text = ResourceLoaderStr.GetString("tsiPrintShowDialog");
			tsdSave.Text = ResourceLoaderStr.GetString("tsdSave");
			tsdSave.ToolTipText = ResourceLoaderStr.GetString("tsdSave_Hint");
			tsiSaveToBMP.Text = ResourceLoaderStr.GetString("tsiSaveToBMP");
			tsiSaveToExcel.Text = ResourceLoaderStr.GetString("tsiSaveToEXCEL");
			tsiSaveToCSV.Text = ResourceLoaderStr.GetString("tsiSaveToCSV");

			// Replaces the images set by the designer; the axis split buttons start with the same
			// bitmap as their auto-fit default item.
			tsbZoomAutoXY.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomAutoXY");
			tssAxeX.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomAutoX");
			tsiZoomAutoX.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomAutoX");
			tsiZoomInX.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomInX");
			tsiZoomOutX.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomOutX");
			tsiZoomShowOptionsX.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomShowOptions");
			tssAxeY.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomAutoY");
			tsiZoomAutoY.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomAutoY");
			tsiZoomInY.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomInY");
			tsiZoomOutY.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomOutY");
			tsiZoomShowOptionsY.Image = (Image)ResourceLoaderGra.GetBitmap("ZoomShowOptions");
			tsdCursor.Image = (Image)ResourceLoaderGra.GetBitmap("Cursor");
			tsdLabels.Image = (Image)ResourceLoaderGra.GetBitmap("Labels");
			tsbUndo.Image = (Image)ResourceLoaderGra.GetBitmap("Undo");
			tsbRedo.Image = (Image)ResourceLoaderGra.GetBitmap("Redo");
			tsdView.Image = (Image)ResourceLoaderGra.GetBitmap("View");
			tsiViewScrOptionsShowDialog.Image = (Image)ResourceLoaderGra.GetBitmap("ScrOptions");
			tsiViewPrnOptionsShowDialog.Image = (Image)ResourceLoaderGra.GetBitmap("PrnOptions");			
			tsdPrint.Image = (Image)ResourceLoaderGra.GetBitmap("Print");
			tsdSave.Image = (Image)ResourceLoaderGra.GetBitmap("Save");

			// Passes four threshold caption strings to the view in the order PP, PM, AP, AM.
			m_Ctrl.LoadThresholdLabels(ResourceLoaderStr.GetString("Threshold_PP"), ResourceLoaderStr.GetString("Threshold_PM"),
										ResourceLoaderStr.GetString("Threshold_AP"), ResourceLoaderStr.GetString("Threshold_AM"));
		}


		/// <summary>
		/// Makes a split button remember the last picked drop-down item: that item becomes the
		/// default run by the main part of the button and lends it its image.
		/// </summary>
		private void tss_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{			
			var s = sender as ToolStripSplitButton;
			if(s != null)
			{
				s.DefaultItem = e.ClickedItem;
				s.Image = e.ClickedItem.Image;
			}
		}

		/// <summary>
		/// Resizes the label before setting its text so that a changed date format is measured
		/// first, and the measuring text it writes is then overwritten by the real argument.
		/// </summary>
		private void TrendsView_CursorChanged(object sender, Astd_TndDO.TrendsViewCursorChangedEventArgs e)
		{
			ResizeArgValueLabel();
			// Only an argument whose runtime type is exactly DateTime uses the view's date format;
			// any other type is shown with its own ToString.
			if(e.Argument.GetType() == typeof(DateTime))			
				lblArgValue.Text = FormatDateTime((DateTime)e.Argument);
			else
				lblArgValue.Text = e.Argument.ToString();

		}

		/// <summary>
		/// Re-measures the label only the first time or when the view's date-time format differs
		/// from the cached one, so ordinary cursor moves cost nothing here.
		/// </summary>
		private void ResizeArgValueLabel()
		{						
			if(m_CurrentDateTimeFormat == null || m_CurrentDateTimeFormat != m_Ctrl.ScreenViewProp.DateTime.DateTimeFormat)
			{				
				// With AutoSize on, setting the sample text makes the label grow to fit it; the
				// width is then widened by a tenth, e.g. 200 pixels becomes 220, and AutoSize is
				// switched off to freeze that width for every later value.
				lblArgValue.AutoSize = true;
				lblArgValue.Text = FormatDateTime(m_DateTimeTempate);
				lblArgValue.Width = (int)(lblArgValue.Width * 1.1);
				lblArgValue.AutoSize = false;	

				if(m_Ctrl != null)
				{
					// Caching the format before calling VdeTndVO_Resize is what stops the
					// recursion: that handler calls back into this method, which now finds the
					// formats equal and returns at once.
					m_CurrentDateTimeFormat = m_Ctrl.ScreenViewProp.DateTime.DateTimeFormat;					
					// Re-runs the layout so the toolbar shrinks or grows to match the new label
					// width; the handler does not use its sender or event arguments.
					VdeTndVO_Resize(null, null);
				}
			}

		}
		#endregion									

		#region private members

		/// <summary>
		/// The embedded trend view, created in the constructor and used by nearly every member
		/// afterwards.
		/// </summary>
		private Astd_TndVO.TrendsView m_Ctrl;

		private bool m_SingleTrendLayout = false;

		//dependence from DateTimeFormat
		private string m_CurrentDateTimeFormat;
		/// <summary>
		/// Sample date formatted only to measure the label width; its value matters solely through
		/// the length of its formatted text.
		/// </summary>
		private DateTime m_DateTimeTempate = new DateTime(1988, 10, 23, 23, 59, 59, 555);

		#endregion

		/// <summary>
		/// Keeps the label to the right of the toolbar: the toolbar's maximum width is the client
		/// width minus the label width, and the label is placed at the toolbar's right edge with
		/// the same top and height.
		/// </summary>
		private void VdeTndVO_Resize(object sender, System.EventArgs e)
		{
			ResizeArgValueLabel();

			// For example, with a client width of 714 and a label width of 124 the toolbar may be
			// at most 590 wide, and the label starts where the toolbar ends; the height cap is
			// 100.
			tbrTndVOToolbar.MaximumSize = new Size(this.ClientRectangle.Right - lblArgValue.Width, 100);            
			lblArgValue.SetBounds(this.tbrTndVOToolbar.Right, this.tbrTndVOToolbar.Top, 
				lblArgValue.Width, this.tbrTndVOToolbar.Height);
		}

		/// <summary>
		/// Keeps the label as tall as the toolbar whenever the toolbar's own size changes, without
		/// a full relayout.
		/// </summary>
		private void tbrTndVOToolbar_Resize(object sender, System.EventArgs e)
		{
			lblArgValue.Height = tbrTndVOToolbar.Height;
		}
	}
}
