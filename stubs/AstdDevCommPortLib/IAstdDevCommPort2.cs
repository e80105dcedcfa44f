// Stand-in for the maker's native serial port library of the online devices (COM), whose interop
// assembly is not here: only the members the callers use.
namespace Zenledor.OnlineDevices
{
	/// <summary>
	/// A serial port the drivers of the serial online devices talk through: opened on the port
	/// name of the device topology (e.g. COM1), closed when the port is given back.
	/// </summary>
	public interface IAstdDevCommPort2
	{
		void Open(string portName);

		void Close();
	}
}
