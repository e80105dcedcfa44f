// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.Windows.Forms
{
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// The report viewer: a control that draws nothing. It keeps what is set on it; with no engine
	/// no page is ever formatted, so paging and printing do nothing and the current page is the
	/// first one while a report is shown, none otherwise.
	/// </summary>
	public class CrystalReportViewer : Control
	{
		private object m_ReportSource;
		private int m_ZoomLevel = 100;

		public object ReportSource
		{
			get { return m_ReportSource; }
			set { m_ReportSource = value; }
		}

		public BorderStyle BorderStyle { get; set; }
		public int ActiveViewIndex { get; set; }
		public bool DisplayGroupTree { get; set; }
		public bool DisplayStatusBar { get; set; }
		public bool DisplayToolbar { get; set; }
		public bool EnableDrillDown { get; set; }
		public string SelectionFormula { get; set; }
		public string ViewTimeSelectionFormula { get; set; }

		public void Zoom(int zoomLevel)
		{
			m_ZoomLevel = zoomLevel;
		}

		public int GetCurrentPageNumber()
		{
			return m_ReportSource != null ? 1 : 0;
		}

		public void PrintReport()
		{
		}

		public void ShowFirstPage()
		{
		}

		public void ShowPreviousPage()
		{
		}

		public void ShowNextPage()
		{
		}

		public void ShowLastPage()
		{
		}
	}
}
