// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// The regime point editor control coclass: a plain object that keeps what is set on it and owns one
	/// grid. It draws nothing.
	/// </summary>
	public class RegimePointEditor : IJalveno_MachineEditor
	{
		private readonly MachineEditorGrid m_Grid = new MachineEditorGrid();

		public string Name { get; private set; }
		public ushort LanguageID { get; private set; }
		public int SmallIcons { get; private set; }
		public int ShowText { get; private set; }
		public bool SwitchButtonsHidden { get; private set; }

		public void SetName(string sStr)
		{
			Name = sStr;
		}

		public void SetLanguage(ushort wLangID)
		{
			LanguageID = wLangID;
		}

		public void CreateToolbar(int bSmallIcons, int bShowText)
		{
			SmallIcons = bSmallIcons;
			ShowText = bShowText;
		}

		public MachineEditorGrid GetGrid()
		{
			return m_Grid;
		}

		public void HideSwitchButtons()
		{
			SwitchButtonsHidden = true;
		}
	}
}
