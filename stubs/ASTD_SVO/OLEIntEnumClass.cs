// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// Keeps the value set on it; 0 until one is set.
	/// </summary>
	public class OLEIntEnumClass : Stubs.ComObject, IEN_DIRECTION_TYPES
	{
		static OLEIntEnumClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private uint m_Value;

		public OLEIntEnumClass()
		{
		}

		public OLEIntEnumClass(uint value)
		{
			m_Value = value;
		}

		public void OLE_SetValue(uint value)
		{
			m_Value = value;
		}

		public uint OLE_GetValue()
		{
			return m_Value;
		}
	}
}
