using System;
using System.Drawing;
using Zenledor.DomainObjects;

namespace Zenledor.VDE
{
	/// <summary>
	/// A parameter selected or deselected in the trend viewer: its unit type and the colour it is
	/// drawn in.
	/// </summary>
	internal class SelectedTagEventArgs : EventArgs
	{
		private readonly UnitTypes m_UnitType;
		private readonly Color m_SelectedColor;

		public SelectedTagEventArgs(UnitTypes unitType, Color selectedColor)
		{
			m_UnitType = unitType;
			m_SelectedColor = selectedColor;
		}

		public UnitTypes UnitType
		{
			get { return m_UnitType; }
		}

		public Color SelectedColor
		{
			get { return m_SelectedColor; }
		}
	}
}
