using System;
using System.Collections.Generic;

namespace Zenledor.VDE
{
	/// <summary>
	/// The unit types of the family now shown, with their display limits.
	/// </summary>
	internal class UnitTypesCollectionChangedEventArgs : EventArgs
	{
		private readonly List<UnitTypeVisualizationLimits> m_UnitTypesOfCurrentFamily;

		public UnitTypesCollectionChangedEventArgs(List<UnitTypeVisualizationLimits> unitTypesOfCurrentFamily)
		{
			m_UnitTypesOfCurrentFamily = unitTypesOfCurrentFamily;
		}

		public List<UnitTypeVisualizationLimits> UnitTypesOfCurrentFamily
		{
			get { return m_UnitTypesOfCurrentFamily; }
		}
	}
}
