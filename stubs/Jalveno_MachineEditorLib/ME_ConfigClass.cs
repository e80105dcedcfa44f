// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	using System.Collections.Generic;

	/// <summary>
	/// Grid settings: keeps each value set on it.
	/// </summary>
	public class ME_ConfigClass : IME_Config
	{
		private readonly Dictionary<uint, uint> m_CellsColors = new Dictionary<uint, uint>();

		public IMachineCallback Callback { get; private set; }
		public IDictionary<uint, uint> CellsColors { get { return m_CellsColors; } }
		public uint HiddenGroups { get; private set; }
		public uint Regime { get; private set; }
		public int RegimeParam { get; private set; }
		public bool PointNumberColVisible { get; private set; }

		public void SetCallback(IMachineCallback pICallback)
		{
			Callback = pICallback;
		}

		public void SetCellsColor(uint cellClass, uint color)
		{
			m_CellsColors[cellClass] = color;
		}

		/// <summary>
		/// Groups hidden before stay hidden.
		/// </summary>
		public void HideGroups(uint groups)
		{
			HiddenGroups |= groups;
		}

		public void SetRegime(uint regime, int param)
		{
			Regime = regime;
			RegimeParam = param;
		}

		public void SetPointNumberColVisible(bool fVisible)
		{
			PointNumberColVisible = fVisible;
		}
	}
}
