// Stand-in for Crystal Reports for .NET (CrystalDecisions.*), an outside product no package registry
// serves: only the members the callers use. No report engine is behind it.
namespace CrystalDecisions.CrystalReports.Engine
{
	using System.Collections.Generic;
	using System.Reflection;
	using CrystalDecisions.Shared;

	/// <summary>
	/// The parameter fields of a report. With no layout file to read them from, the fields are the
	/// ones the typed report class defines (its Parameter_Name properties, each at the position its
	/// getter reads) and the ones set on the report by name.
	/// </summary>
	public class ParameterFieldDefinitions
	{
		private const string PropertyPrefix = "Parameter_";
		private readonly List<ParameterFieldDefinition> m_Fields = new List<ParameterFieldDefinition>();
		private bool m_Defining;

		internal void Define(ReportDocument report)
		{
			m_Defining = true;
			foreach (PropertyInfo property in report.GetType().GetProperties())
			{
				if (property.PropertyType != typeof(IParameterField) || !property.Name.StartsWith(PropertyPrefix)
					|| property.GetIndexParameters().Length != 0)
					continue;
				ParameterFieldDefinition field = (ParameterFieldDefinition)property.GetValue(report, null);
				field.ParameterFieldName = property.Name.Substring(PropertyPrefix.Length);
			}
			m_Defining = false;
		}

		public ParameterFieldDefinition this[int index]
		{
			get
			{
				if (m_Defining)
				{
					while (m_Fields.Count <= index)
						m_Fields.Add(new ParameterFieldDefinition("", ""));
				}
				return m_Fields[index];
			}
		}

		internal ParameterFieldDefinition Find(string name, string reportName)
		{
			foreach (ParameterFieldDefinition field in m_Fields)
			{
				if (field.ParameterFieldName == name && field.ReportName == reportName)
					return field;
			}
			ParameterFieldDefinition added = new ParameterFieldDefinition(name, reportName);
			m_Fields.Add(added);
			return added;
		}
	}
}
