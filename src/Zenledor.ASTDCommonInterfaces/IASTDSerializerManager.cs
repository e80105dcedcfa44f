using System;
using System.Collections;
using System.IO;

namespace Zenledor.ASTDCommonInterfaces
{
	/// <summary>
	/// Writes objects and lists of objects to a binary stream, in the order it is called.
	/// </summary>
	public interface IASTDSerializerManager
	{
		/// <summary>
		/// Writes one object (null allowed).
		/// </summary>
		void WriteObjectToStream(object obj, BinaryWriter bw);

		/// <summary>
		/// Writes a list: its count, then each element (null list allowed).
		/// </summary>
		void WriteListObjectsToStream(IList list, BinaryWriter bw);
	}
}
