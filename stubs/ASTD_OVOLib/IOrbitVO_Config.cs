// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
namespace ASTD_OVOLib
{
	/// <summary>
	/// Configuration of the orbit view; changes take effect on Commit.
	/// </summary>
	public interface IOrbitVO_Config
	{
		void EnableActions(uint dwActionSet);
		void EnablePanels(uint dwPanelSet);
		void EnableDragDropAdd(bool fAllow);
		void EnableDragDropDelete(bool fAllow);
		void EnablePopupMenu(bool fShow);
		void EnableToolbar(bool fShow);
		void SetBtnTextStyle(uint dwStyle);
		void SetImageSize(bool fLarge);
		void SetMinOrbitWidth(int lWidth);
		void SetMinWaveWidth(int lWidth);
		void Commit();
	}
}
