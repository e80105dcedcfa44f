// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
namespace ASTD_OVOLib
{
	/// <summary>
	/// Loading and saving the view's user and view settings.
	/// </summary>
	public interface IOrbitVO_Storage
	{
		void InitStorage(IStorage pUserPropStorage, IStorage pViewPropStorage);
		void LoadUserProp(IStorage pStorage);
		void SaveUserProp(IStorage pStorage);
		void LoadViewProp(IStorage pStorage);
		void SaveViewProp(IStorage pStorage);
	}
}
