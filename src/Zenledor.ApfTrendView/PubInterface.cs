/*
 * Declares COM-visible user and view property interfaces, both extending IApftvo_Update, plus an
 * internal view contract that saves and loads user, screen and printer property groups through an
 * IStorage and activates or deactivates a control.
 */
using System;
using System.Runtime.InteropServices;

using Zenledor.ApfTrendView.Tools;


namespace Zenledor.ApfTrendView {
	/// <summary>
	/// The fixed Guid is the COM interface ID, so changing it or reordering members breaks COM
	/// clients built against this layout.
	/// </summary>
	[ComVisible(true),
	 Guid("FD190053-04F9-44eb-96FF-9E623BF193D9")]
	public interface IApftvo_UserProp: IApftvo_Update {
		IApftvo_LabelsProp	LabelsProp			{  get;  }
		IApftvo_AdditionalLinesShowing	AdditionalLinesShowing	{  get;  }

		void	SetFixedCursor(bool fixedCursor);
		void	SetTrackFrequencyUnit(ApftvoFrequencyUnits unit);
		void	SetTrackSortType(bool ascending);
	}

	[ComVisible(true),
	 Guid("4D765631-2401-42d4-9190-F6F2C12EEAC1")]
	public interface IApftvo_ViewProp: IApftvo_Update {
		IApftvo_GraphProp		Screen			{  get;  }
		IApftvo_GraphProp		Printer			{  get;  }
	}

	/// <summary>
	/// Not COM-visible, since it is internal; the view properties have separate screen and printer
	/// save/load methods.
	/// </summary>
	internal interface IApftvo_View {
		ApftvoView ViewType  {  get;  }

		void ActivateControl();
		void SaveUserProp(UnsafeNativeMethods.IStorage storage);
		void SaveScreenUserProp(UnsafeNativeMethods.IStorage storage);
		void SavePrinterUserProp(UnsafeNativeMethods.IStorage storage);
		void LoadUserProp(UnsafeNativeMethods.IStorage storage);
		void LoadScreenUserProp(UnsafeNativeMethods.IStorage storage);
		void LoadPrinterUserProp(UnsafeNativeMethods.IStorage storage);
		void SaveScreenViewProp(UnsafeNativeMethods.IStorage storage);
		void SavePrinterViewProp(UnsafeNativeMethods.IStorage storage);
		void LoadScreenViewProp(UnsafeNativeMethods.IStorage storage);
		void LoadPrinterViewProp(UnsafeNativeMethods.IStorage storage);
		void DeactivateControl();
	}
}
