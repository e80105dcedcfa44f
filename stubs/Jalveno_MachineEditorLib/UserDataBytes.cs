// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The user data bytes of a point or a parameter.
	/// </summary>
	internal class UserDataBytes
	{
		private byte[] m_Bytes = new byte[0];

		/// <summary>
		/// Keeps a copy of the size bytes that start at pData.
		/// </summary>
		public unsafe void Set(ref byte pData, uint size)
		{
			byte[] bytes = new byte[size];
			fixed (byte* p = &pData)
				Marshal.Copy((IntPtr)p, bytes, 0, bytes.Length);
			m_Bytes = bytes;
		}

		/// <summary>
		/// Copies the kept bytes, at most size of them, to the buffer at pData and returns the count
		/// copied in size.
		/// </summary>
		public unsafe void Get(ref byte pData, ref uint size)
		{
			int count = (int)Math.Min(size, (uint)m_Bytes.Length);
			fixed (byte* p = &pData)
				Marshal.Copy(m_Bytes, 0, (IntPtr)p, count);
			size = (uint)count;
		}
	}
}
