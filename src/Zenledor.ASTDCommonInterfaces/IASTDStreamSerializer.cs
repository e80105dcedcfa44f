using System;
using System.IO;

namespace Zenledor.ASTDCommonInterfaces
{
	/// <summary>
	/// An object that writes its own fields to a binary stream and reads them back in the same
	/// order. Nested objects and lists go through the given manager.
	/// </summary>
	public interface IASTDStreamSerializer
	{
		/// <summary>
		/// Reads the object's fields in the order WriteToStream wrote them.
		/// </summary>
		void ReadFromStream(IASTDDeSerializerManager mng, BinaryReader br);

		/// <summary>
		/// Writes the object's fields to the stream.
		/// </summary>
		void WriteToStream(IASTDSerializerManager mng, BinaryWriter bw);
	}
}
