// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	public interface IPoint
	{
		string Name { get; set; }
		string Description { get; set; }
		string Suffix { get; set; }
		uint PointNumber { get; set; }
		/// <summary>
		/// The point's control parameters.
		/// </summary>
		IParameterArray Control();
		/// <summary>
		/// Keeps a copy of the size bytes starting at pData.
		/// </summary>
		void SetUserData(ref byte pData, uint size);
		/// <summary>
		/// Copies the kept bytes into the buffer at pData, which holds size bytes, and returns in
		/// size how many were copied (0 when none are kept).
		/// </summary>
		void GetUserData(ref byte pData, ref uint size);
	}
}
