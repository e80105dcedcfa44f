// Stand-in for the machine editor ActiveX type library (Jalveno_MachineEditorLib), whose interop
// assembly is not here: only the members the callers use.
namespace Jalveno_MachineEditorLib
{
	/// <summary>
	/// Id/name pairs (units) and the groups they fall in.
	/// </summary>
	public interface INameIDArray
	{
		void Add(uint id, string name);
		void AddGroup(uint groupId, string name);
		/// <summary>
		/// Puts the ids from idFrom to idTo (inclusive) into group groupId.
		/// </summary>
		void GrpInsertRange(uint idFrom, uint idTo, uint groupId);
	}
}
