// Stand-in for the orbit view ActiveX type library (ASTD_OVOLib), whose interop assembly is not
// here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_OVOLib
{
	/// <summary>
	/// The Init, Configuration, Storage and Data parts of an orbit view that draws nothing, one COM
	/// object made with the view, as callers release each part they are given. It keeps the view's
	/// settings (configuration changes as soon as they are made, Commit having nothing to redraw)
	/// and the orbits loaded into it. Storages are not read or written.
	/// </summary>
	public class Astd_OrbitViewPartsClass : Stubs.ComObject, IOrbitVO_Init, IOrbitVO_Config, IOrbitVO_Storage, IOrbitVO_Data
	{
		static Astd_OrbitViewPartsClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private readonly List<VO_DomainObjects.IAstdDict_Orbit2> m_Orbits = new List<VO_DomainObjects.IAstdDict_Orbit2>();

		public ushort Language { get; private set; }
		public EN_CALC_NOTATIONS_tag SystemOfUnits { get; private set; }
		public bool WavesCentering { get; private set; }
		public uint EnabledActions { get; private set; }
		public uint EnabledPanels { get; private set; }
		public bool DragDropAddEnabled { get; private set; }
		public bool DragDropDeleteEnabled { get; private set; }
		public bool PopupMenuEnabled { get; private set; }
		public bool ToolbarEnabled { get; private set; }
		public uint BtnTextStyle { get; private set; }
		public bool LargeImages { get; private set; }
		public int MinOrbitWidth { get; private set; }
		public int MinWaveWidth { get; private set; }

		/// <summary>
		/// The orbits loaded, in order.
		/// </summary>
		public IList<VO_DomainObjects.IAstdDict_Orbit2> Orbits
		{
			get { return m_Orbits.AsReadOnly(); }
		}

		public void SetLanguage(ushort wLangID)
		{
			Language = wLangID;
		}

		public void SetSystemOfUnits(EN_CALC_NOTATIONS_tag nSystemId)
		{
			SystemOfUnits = nSystemId;
		}

		public void SetWavesCentering(bool fCenter)
		{
			WavesCentering = fCenter;
		}

		public void EnableActions(uint dwActionSet)
		{
			EnabledActions = dwActionSet;
		}

		public void EnablePanels(uint dwPanelSet)
		{
			EnabledPanels = dwPanelSet;
		}

		public void EnableDragDropAdd(bool fAllow)
		{
			DragDropAddEnabled = fAllow;
		}

		public void EnableDragDropDelete(bool fAllow)
		{
			DragDropDeleteEnabled = fAllow;
		}

		public void EnablePopupMenu(bool fShow)
		{
			PopupMenuEnabled = fShow;
		}

		public void EnableToolbar(bool fShow)
		{
			ToolbarEnabled = fShow;
		}

		public void SetBtnTextStyle(uint dwStyle)
		{
			BtnTextStyle = dwStyle;
		}

		public void SetImageSize(bool fLarge)
		{
			LargeImages = fLarge;
		}

		public void SetMinOrbitWidth(int lWidth)
		{
			MinOrbitWidth = lWidth;
		}

		public void SetMinWaveWidth(int lWidth)
		{
			MinWaveWidth = lWidth;
		}

		public void Commit()
		{
		}

		public void InitStorage(IStorage pUserPropStorage, IStorage pViewPropStorage)
		{
		}

		public void LoadUserProp(IStorage pStorage)
		{
		}

		public void SaveUserProp(IStorage pStorage)
		{
		}

		public void LoadViewProp(IStorage pStorage)
		{
		}

		public void SaveViewProp(IStorage pStorage)
		{
		}

		public void Load(VO_DomainObjects.IAstdDict_Orbit2 pOrbit)
		{
			m_Orbits.Add(pOrbit);
		}

		public void Remove()
		{
			m_Orbits.Clear();
		}
	}
}
