// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	using System.Collections.Generic;

	/// <summary>
	/// Keeps the column widths set on it. Its layout is not drawn, so there is none to save to or
	/// read from a storage: SaveConfig writes nothing and LoadConfig reads nothing.
	/// </summary>
	public class ME_ControlClass : IME_Control
	{
		private readonly Dictionary<uint, int> m_ColumnWidths = new Dictionary<uint, int>();

		public IDictionary<uint, int> ColumnWidths { get { return m_ColumnWidths; } }

		public void LoadConfig(IStorage pStorage)
		{
		}

		public void SaveConfig(IStorage pStorage)
		{
		}

		public void SetColumnWidth(uint column, int width)
		{
			m_ColumnWidths[column] = width;
		}
	}
}
