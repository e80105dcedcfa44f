/*
 * Checks how the trend view passes families and pens to its chart. A probe subclass reaches the
 * chart through the view's ActiveX host and calls the view's protected loading and pen methods.
 * The chart's own family interface then reports which family it holds and which trends it shows.
 */
using System.Drawing;
using ASTD_TrendsView;
using Xunit;
using Zenledor.ApfTrendView;
using Zenledor.ApfTrendView.View;

namespace Zenledor.Tests
{
	public class ApftvoTrendViewTests
	{
		// The view builds its ActiveX host in its constructor and takes the chart from it.
		private class TrendViewProbe : ApftvoTrendView
		{
			/// <summary>
			/// The chart is the object the view's ActiveX host gives out through GetOcx.
			/// </summary>
			public TrendsViewXClass Chart
			{
				get { return (TrendsViewXClass)m_ActiveX.GetOcx(); }
			}

			public void Load(IOLEFamilyData family)
			{
				LoadData(family);
			}

			public void SetPens(Color[] colors, ApftvoPenStyle[] styles)
			{
				SetViewPropModelScreenLineTrendColorsAndStyles(colors, styles);
			}
		}

		/// <summary>
		/// Builds a family with one trend per tag id; each trend's header is read, given its tag id
		/// and assigned back through Data.
		/// </summary>
		private static IOLEFamilyData NewFamily(params uint[] tagIds)
		{
			IOLEFamilyData family = new FamilyDataClass();
			foreach (uint id in tagIds)
			{
				TrendClass trend = new TrendClass();
				tTagHeader header = trend.Header.Data;
				header.fTagID = id;
				trend.Header.Data = header;
				family.AddTrend(trend);
			}
			return family;
		}

		/// <summary>
		/// Copies the tag ids the chart shows into an array, in the order the chart lists them.
		/// </summary>
		private static uint[] Showing(TrendsViewXClass chart)
		{
			object list;
			((ITrendsFamily)chart).getShowingTrends(out list);
			TagID_Array ids = (TagID_Array)list;
			uint[] result = new uint[ids.OLE_GetCount()];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = ids.get_OLE_GetAt(i);
			}
			return result;
		}

		[Fact]
		public void ReloadingKeepsShownOnlyTheTrendsThatWereShownBefore()
		{
			TrendViewProbe view = new TrendViewProbe();
			TrendsViewXClass chart = view.Chart;

			view.Load(NewFamily(3, 5));
			Assert.Equal(new uint[] { 3, 5 }, Showing(chart));
			((ITrendsFamily)chart).showTrend(5, false);

			// Trend 5 was hidden before this reload and 7 is new, so afterwards only 3, the one
			// shown before, stays shown, while the chart takes the new family object itself.
			IOLEFamilyData next = NewFamily(3, 5, 7);
			view.Load(next);

			object shown;
			((ITrendsFamily)chart).getFamily(out shown);
			Assert.Same(next, shown);
			Assert.Equal(new uint[] { 3 }, Showing(chart));
		}

		[Fact]
		public void LoadingNoFamilyClearsTheChart()
		{
			TrendViewProbe view = new TrendViewProbe();
			TrendsViewXClass chart = view.Chart;
			view.Load(NewFamily(1));

			view.Load(null);

			object shown;
			((ITrendsFamily)chart).getFamily(out shown);
			Assert.Null(shown);
		}

		[Fact]
		public void TrendPensGoToTheChartAsColorrefsAndGdiPenStyles()
		{
			TrendViewProbe view = new TrendViewProbe();
			TrendsViewXClass chart = view.Chart;

			// With no colours nothing is passed on, so the chart records no setting.
			view.SetPens(null, new ApftvoPenStyle[] { ApftvoPenStyle.Dash });
			Assert.Null(chart.GetSetting("setTrendsProp_scr"));

			view.SetPens(new Color[] { Color.Red, Color.Blue }, new ApftvoPenStyle[] { ApftvoPenStyle.Dash, ApftvoPenStyle.Dot });
			object[] args = chart.GetSetting("setTrendsProp_scr");
			// Colours go as COLORREFs, with red in the low byte: Red is 0x0000FF and Blue is
			// 0xFF0000.
			Assert.Equal(new int[] { 0x0000FF, 0xFF0000 }, (int[])args[0]);
			Assert.Equal(new int[] { 1, 2 }, (int[])args[1]); // PS_DASH, PS_DOT
		}
	}
}
