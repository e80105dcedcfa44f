/*
 * Builds the VdeTndVO control and checks its trend chart: that the chart is a child control, which
 * named toolbar items are bound to which chart actions, one image and one layout default, and that
 * FormatDateTime follows the chart's screen date format.
 */
using System;
using System.Windows.Forms;
using Xunit;
using Zenledor.Astd_TndDO;
using Zenledor.VDETndVO;

namespace Zenledor.Tests
{
	// Creates a control: needs a display (xvfb-run under CI).
	public class VdeTndVOTests
	{
		[Fact]
		public void ToolbarItemsAreBoundToTheChartActions()
		{
			// The using block disposes the control and its toolbar after each test.
			using (VdeTndVO view = new VdeTndVO())
			{
				Astd_TndVO.TrendsView chart = view.TrendControl;
				Assert.True(view.Controls.Contains(chart));
				Assert.Equal("tsiCursorSetDiff", ((ToolStripItem)chart.GetBoundControl(TrendsViewUserAction.CursorSetDiff)).Name);
				// ViewPanelsLayout is bound to the item named tsiTrendList, so the expected name
				// does not follow the action's name.
				Assert.Equal("tsiTrendList", ((ToolStripItem)chart.GetBoundControl(TrendsViewUserAction.ViewPanelsLayout)).Name);
				Assert.Equal("tsiViewPanelsLayout3", ((ToolStripItem)chart.GetBoundControl(TrendsViewUserAction.ViewPanelsLayout3)).Name);
				Assert.Equal("tsiSaveToBMP", ((ToolStripItem)chart.GetBoundControl(TrendsViewUserAction.SaveToBmp)).Name);
				// The approximation and prognosis dialog items run one action: the later binding holds.
				Assert.Equal("tsiShowPrognosisDialog", ((ToolStripItem)chart.GetBoundControl(TrendsViewUserAction.ShowPrognosisDialog)).Name);
				Assert.NotNull(chart.GetImage(TrendsViewImage.CursorOptions));
				// The histogram is expected to be off by default.
				Assert.False(chart.UserProp.Layout.ShowHistogram);
			}
		}

		[Fact]
		public void CursorDatesFollowTheChartsScreenFormat()
		{
			using (VdeTndVO view = new VdeTndVO())
			{
				// The format has no seconds, so the 7 seconds do not appear in the expected text.
				view.TrendControl.ScreenViewProp.DateTime.DateTimeFormat = "yyyy-MM-dd HH:mm";
				Assert.Equal("2021-03-04 05:06", view.FormatDateTime(new DateTime(2021, 3, 4, 5, 6, 7)));
			}
		}
	}
}
