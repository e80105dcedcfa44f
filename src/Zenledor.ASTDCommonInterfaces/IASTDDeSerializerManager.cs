using System;
using System.IO;

namespace Zenledor.ASTDCommonInterfaces
{
	/// <summary>
	/// Reads back what IASTDSerializerManager wrote, in the same order.
	/// </summary>
	public interface IASTDDeSerializerManager
	{
		/// <summary>
		/// Reads one object of the given type (null if null was written).
		/// </summary>
		object ReadObjectFromStream(BinaryReader br, Type objectType);

		/// <summary>
		/// Reads a list of the given list type whose elements are of the given element type
		/// (null if null was written).
		/// </summary>
		object ReadListObjectsFromStream(BinaryReader br, Type listType, Type elementType);
	}
}
