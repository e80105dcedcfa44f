// Stand-in for the maker's native serial port library of the online devices (COM), whose interop
// assembly is not here: only the members the callers use.
namespace Zenledor.OnlineDevices
{
	/// <summary>
	/// The serial port coclass. It keeps the name it was opened on; it talks to no device.
	/// </summary>
	public class AstdDevCommPort2Class : IAstdDevCommPort2
	{
		private string m_PortName;

		public void Open(string portName)
		{
			m_PortName = portName;
		}

		public void Close()
		{
			m_PortName = null;
		}
	}
}
