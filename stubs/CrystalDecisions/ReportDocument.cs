// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	using System.ComponentModel;
	using System.Data;
	using CrystalDecisions.Shared;

	/// <summary>
	/// A report: keeps its data source and the parameter values set on it. There is no engine to
	/// format or export it.
	/// </summary>
	public class ReportDocument : Component
	{
		private DataSet m_DataSource;
		private DataDefinition m_DataDefinition;
		private readonly ReportDefinition m_ReportDefinition = new ReportDefinition();
		private readonly FormatEngine m_FormatEngine = new FormatEngine();

		public DataDefinition DataDefinition
		{
			get
			{
				if (m_DataDefinition == null)
				{
					m_DataDefinition = new DataDefinition();
					m_DataDefinition.ParameterFields.Define(this);
				}
				return m_DataDefinition;
			}
		}

		public ReportDefinition ReportDefinition
		{
			get { return m_ReportDefinition; }
		}

		public FormatEngine FormatEngine
		{
			get { return m_FormatEngine; }
		}

		public void SetDataSource(DataSet dataSet)
		{
			m_DataSource = dataSet;
		}

		public void SetParameterValue(string name, object val)
		{
			SetParameterValue(name, val, "");
		}

		public void SetParameterValue(string name, object val, string subreport)
		{
			DataDefinition.ParameterFields.Find(name, subreport).CurrentValue = val;
		}

		public void ExportToDisk(ExportFormatType formatType, string fileName)
		{
			throw new System.NotSupportedException("Crystal Reports is not installed");
		}

		public void Close()
		{
			m_DataSource = null;
		}
	}
}
