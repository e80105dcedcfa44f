/*
 * COM-visible getter and setter pairs for a time value, a regime, a vibro-protection state and a
 * bad-channel mask, each passed as a plain integer.
 */
using System;
using System.Runtime.InteropServices;


namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// This is an IUnknown-based interface, so native callers reach methods by slot and the
	/// getter/setter order must stay fixed.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("701A68A8-D462-4D8E-AD77-5304407D38E1")]
	public interface IAstdDevParamsED_DO
	{
		void Clear();
		void getTime([Out] out long ftValue);
		void setTime([In] long ftValue);
		void getRegime([Out] out int regime);
		void setRegime([In] int regime);
		void getVibroProtection([Out] out int state);
		void setVibroProtection([In] int state);
		void getBadChannelMask([Out] out uint dwValue);
		void setBadChannelMask([In] uint dwValue);
	}
}
