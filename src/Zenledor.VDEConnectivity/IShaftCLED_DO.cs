/*
 * COM-visible holder for one shaft centre-line reading from two vibro channels and one tacho
 * channel, each with a value, a channel index and an int validity flag, all set and read through
 * get/set pairs.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// This is an IUnknown-based interface, so native callers reach each of the eighteen methods by
	/// its slot and their order must not change.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("4EB85561-C7E8-4873-8989-C661D72FF2B2")]
	public interface IShaftCLED_DO
	{
		void getVibroChannel1Value([Out] out float value);
		void setVibroChannel1Value([In] float value);
		void getVibroChannel1Index([Out] out int index);
		void setVibroChannel1Index([In] int index);
		void getVibroChannel1ValueValidity([Out] out int validity);
		void setVibroChannel1ValueValidity([In] int validity);
		void getVibroChannel2Value([Out] out float value);
		void setVibroChannel2Value([In] float value);
		void getVibroChannel2Index([Out] out int index);
		void setVibroChannel2Index([In] int index);
		void getVibroChannel2ValueValidity([Out] out int validity);
		void setVibroChannel2ValueValidity([In] int validity);
		/// <summary>
		/// Unlike the vibro values, the tacho value parameter is named as a frequency.
		/// </summary>
		void getTachoChannelValue([Out] out float frequency);
		void setTachoChannelValue([In] float frequency);
		void getTachoChannelIndex([Out] out int index);
		void setTachoChannelIndex([In] int index);
		void getTachoChannelValueValidity([Out] out int validity);
		void setTachoChannelValueValidity([In] int validity);
	}
}
