using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A parameter calculated by a monitoring formula: adds the formula text.
	/// </summary>
	[Serializable]
	public class MonitoringFormulaProperties : ParameterProperties
	{
		private string m_Formula = string.Empty;

		public MonitoringFormulaProperties()
		{
		}

		public string Formula
		{
			get { return m_Formula; }
			set { SetValue(ref m_Formula, value); }
		}

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			((MonitoringFormulaProperties)target).m_Formula = m_Formula;
		}

		/// <summary>
		/// Also takes the formula when source is a formula.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			MonitoringFormulaProperties formula = source as MonitoringFormulaProperties;
			if (formula != null)
			{
				Formula = formula.m_Formula;
			}
		}
	}
}
