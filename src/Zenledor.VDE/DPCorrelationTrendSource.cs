/*
 * Extends the trend-copy page with three toggle commands, regime-to-regime, regime-to-vibro and
 * vibro-to-vibro correlations, each bound to a button on a second toolbar. All three act on
 * m_TrendCorrelations; while it is null, each command is disabled and unchecked and its execute
 * handler does nothing. Each execute handler shows its correlation view if hidden and hides it if
 * shown, and the matching update handler reports the shown state as the button's checked state.
 * The correlation toolbar is merged into the base toolbar through MergeToolBarWithChild.
 */
using System.Text;
using System.Windows.Forms;

using Zenledor.VDEFacade;
using Zenledor.VDECommonGUI;
using Zenledor.VDETrendCorrelations;
using Zenledor.AstdGUITools;


namespace Zenledor.VDE
{
	/// <summary>
	/// Base Class for "Параметрические тренды" and "Ф(t)-тренды" pages
	/// </summary>
	internal partial class DPCorrelationTrendSource: DPCompareTrendSource
	{
		/// <summary>
		/// Correlation data behind the three commands; the page sets nothing here, so it stays null
		/// until assigned elsewhere.
		/// </summary>
		protected TrendCorrelations m_TrendCorrelations;

		public DPCorrelationTrendSource()
		{
			InitializeComponent();

			if (!this.DesignMode)
			{
				// Moves the correlation toolbar outside the visible area at run time, as the base
				// class does with its own toolbar.
				tbrCorrelationTrendToolbar.Location = new System.Drawing.Point(-100,-100);
			}
		}

		protected override void CreateAdditionalTrendCommands()
		{
			// The base call clears the command list and adds the copy command, so it must come
			// before the three additions below.
			base.CreateAdditionalTrendCommands();

			Command cmd;

			cmd = new Command("DPCorrelationTrendSource.TrendR2RCorrel", 
				new Command.ExecuteHandler(TrendR2RCorrelCmdExecuteHandler),
				new Command.UpdateHandler(TrendR2RCorrelCmdUpdateHandler));
			this.m_PageCmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbTrendR2RCorrel);

			cmd = new Command("DPCorrelationTrendSource.TrendR2VCorrel" ,
				new Command.ExecuteHandler(TrendR2VCorrelCmdExecuteHandler),
				new Command.UpdateHandler(TrendR2VCorrelCmdUpdateHandler));
			this.m_PageCmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbTrendR2VCorrel);

			cmd = new Command("DPCorrelationTrendSource.TrendV2VCorrel" ,
				new Command.ExecuteHandler(TrendV2VCorrelCmdExecuteHandler),
				new Command.UpdateHandler(TrendV2VCorrelCmdUpdateHandler));
			this.m_PageCmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbTrendV2VCorrel);
		}

		protected override void LocalizeAndLoadImages()
		{
			// The base toolbar is loaded first; then this class's own image lists are filled for
			// the correlation toolbar, guarded by that toolbar's Tag in the same way.
			base.LocalizeAndLoadImages();

			if (tbrCorrelationTrendToolbar==null)
				return ;
			if (tbrCorrelationTrendToolbar.Tag!=null)
				return ;
			img16x16.Images.Clear();
			img24x24.Images.Clear();

			img16x16.Images.Add("TrendCorrR2R", ResourceLoaderGra.GetBitmap("TrendCorrR2R_16x16"));
			img16x16.Images.Add("TrendCorrR2V", ResourceLoaderGra.GetBitmap("TrendCorrR2V_16x16"));
			img16x16.Images.Add("TrendCorrV2V", ResourceLoaderGra.GetBitmap("TrendCorrV2V_16x16"));

			img24x24.Images.Add("TrendCorrR2R", ResourceLoaderGra.GetBitmap("TrendCorrR2R_24x24"));
			img24x24.Images.Add("TrendCorrR2V", ResourceLoaderGra.GetBitmap("TrendCorrR2V_24x24"));
			img24x24.Images.Add("TrendCorrV2V", ResourceLoaderGra.GetBitmap("TrendCorrV2V_24x24"));

			tsbTrendR2RCorrel.Text = ResourceLoaderStr.GetString("tsbTrendR2RCorrelText");
			tsbTrendR2RCorrel.ToolTipText = ResourceLoaderStr.GetString("tsbTrendR2RCorrelToolTip");

			tsbTrendR2VCorrel.Text = ResourceLoaderStr.GetString("tsbTrendR2VCorrelText");
			tsbTrendR2VCorrel.ToolTipText = ResourceLoaderStr.GetString("tsbTrendR2VCorrelToolTip");

			tsbTrendV2VCorrel.Text = ResourceLoaderStr.GetString("tsbTrendV2VCorrelText");
			tsbTrendV2VCorrel.ToolTipText = ResourceLoaderStr.GetString("tsbTrendV2VCorrelToolTip");

			ToolBarIcons tagInfo = new ToolBarIcons(img16x16, img24x24);
			tbrCorrelationTrendToolbar.Tag = tagInfo;

			tbrCorrelationTrendToolbar.ImageList = this.img16x16;
			tsbTrendR2RCorrel.ImageKey = "TrendCorrR2R";
			tsbTrendR2VCorrel.ImageKey = "TrendCorrR2V";
			tsbTrendV2VCorrel.ImageKey = "TrendCorrV2V";

		}

		/// <summary>
		/// Declared with the same signature as the non-virtual base method, so it hides it; the
		/// base version is reached through the explicit base calls below.
		/// </summary>
		protected void MergeToolBarWithChild(ToolStrip childToolBar)
		{
			if (tbrCorrelationTrendToolbar == null)
				return ;

			if (childToolBar == null)
			{
				// With no child toolbar, only the correlation buttons are merged into the base
				// toolbar.
				base.MergeToolBarWithChild(tbrCorrelationTrendToolbar);
				return ;
			}
			else
			{
				// A child's items go into the correlation toolbar first; that toolbar, now holding
				// both sets, is then merged into the base toolbar.
				Zenledor.VDECommonGUI.ToolBarTools.MergeToolStrips(childToolBar, tbrCorrelationTrendToolbar);
				base.MergeToolBarWithChild(tbrCorrelationTrendToolbar);
			}
		}
		
		private void TrendR2RCorrelCmdExecuteHandler(Command cmd)
		{
			try
			{
				if (m_TrendCorrelations!=null)
				{
					// Toggle: a second press on the button hides the view that the first press
					// opened.
					if (m_TrendCorrelations.IsRegimeToRegimeCorrelationsShowing())
					{
						m_TrendCorrelations.HideRegimeToRegimeCorrelations();
					}
					else
					{
						m_TrendCorrelations.ShowRegimeToRegimeCorrelations(MainForm.TheForm);
					}
				}
			}
			catch(VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
		}

		private void TrendR2RCorrelCmdUpdateHandler(Command cmd)
		{
			if (m_TrendCorrelations != null)
			{
				cmd.Enabled = m_TrendCorrelations.HasRegimeToRegimeCorrelations();
				// Checked is forced false whenever the command is disabled, so a shown view of
				// unavailable correlations never appears pressed.
				cmd.Checked = cmd.Enabled && m_TrendCorrelations.IsRegimeToRegimeCorrelationsShowing();
			}
			else
			{
				cmd.Enabled = false;
				cmd.Checked = false;
			}
		}

		private void TrendR2VCorrelCmdExecuteHandler(Command cmd)
		{
			try
			{
                if (m_TrendCorrelations != null)
                {
                    if (m_TrendCorrelations.IsRegimeToVibroCorrelationsShowing())
                    {
                        m_TrendCorrelations.HideRegimeToVibroCorrelations();
                    }
                    else
                    {
                        m_TrendCorrelations.ShowRegimeToVibroCorrelations(MainForm.TheForm);
                    }
                }
			}
			catch(VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
		}

		private void TrendR2VCorrelCmdUpdateHandler(Command cmd)
		{
			// On DPParamsTrends pages this command is hidden and its Enabled and Checked states
			// are left untouched.
			if (this is DPParamsTrends)
			{
				cmd.Visible = false;
				return ;
			}

			if (m_TrendCorrelations != null)
			{
				cmd.Enabled = m_TrendCorrelations.HasRegimeToVibroCorrelations();
				cmd.Checked = cmd.Enabled && m_TrendCorrelations.IsRegimeToVibroCorrelationsShowing();
			}
			else
			{
				cmd.Enabled = false;
				cmd.Checked = false;
			}
		}

		private void TrendV2VCorrelCmdExecuteHandler(Command cmd)
		{
			try
			{
                if (m_TrendCorrelations != null)
                {
                    if (m_TrendCorrelations.IsVibroToVibroCorrelationsShowing())
                    {
                        m_TrendCorrelations.HideVibroToVibroCorrelations();
                    }
                    else
                    {
                        m_TrendCorrelations.ShowVibroToVibroCorrelations(MainForm.TheForm);
                    }
                }
			}
			catch(VDException ex)
			{
				MainForm.TreatVDException(ex);
			}
		}

		private void TrendV2VCorrelCmdUpdateHandler(Command cmd)
		{
			// Same rule as the regime-to-vibro command: hidden on DPParamsTrends pages.
			if (this is DPParamsTrends)
			{
				cmd.Visible = false;
				return ;
			}

			if (m_TrendCorrelations !=null)
			{
				cmd.Enabled = m_TrendCorrelations.HasVibroToVibroCorrelations();
				cmd.Checked = cmd.Enabled && m_TrendCorrelations.IsVibroToVibroCorrelationsShowing();
			}
			else
			{
				cmd.Enabled = false;
				cmd.Checked = false;
			}
		}


	}


}
