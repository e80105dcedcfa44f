/*
 * COM-visible sink for orbit input: one timestamp plus, per channel, a raw waveform, a
 * synchronised waveform and a rotation frequency.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.VDEConnectivity
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("3EC47B35-F880-4858-9589-A2EDA4AC1BAB")]
	public interface IOrbitCOM_DO
	{
		void Clear();
		void setDateTime(long ftValue);
		/// <summary>
		/// Marshalled as a SAFEARRAY of VT_R4, meaning 4-byte floats, which matches the float[]
		/// element type.
		/// </summary>
		void setWaveData(ushort channelNumber, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R4)] float[] data);
		/// <summary>
		/// Marshalled as a SAFEARRAY of VT_UI4, meaning unsigned 32-bit values matching uint[],
		/// with the resolution passed alongside.
		/// </summary>
		void setSyncWaveData(ushort channelNumber, uint resolution, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI4)] uint[] data);
		void setRotationFrequencies(ushort channelNumber, float rf);
	}
}
