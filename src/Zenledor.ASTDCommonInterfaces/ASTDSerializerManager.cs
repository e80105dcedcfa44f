using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenledor.ASTDCommonInterfaces
{
	/// <summary>
	/// Serializer manager for IASTDStreamSerializer objects. Each object is written as a presence
	/// flag followed by its data: an IASTDStreamSerializer writes its own fields, any other
	/// [Serializable] object is written with the binary formatter. A list is written as a presence
	/// flag, its count and its elements. The reader names the type to create, so no type name is
	/// stored.
	/// </summary>
	public class ASTDSerializerManager : IASTDSerializerManager, IASTDDeSerializerManager, IDisposable
	{
		private BinaryFormatter m_Formatter = new BinaryFormatter();

		public ASTDSerializerManager()
		{
		}

		#region IASTDSerializerManager Members

		public void WriteObjectToStream(object obj, BinaryWriter bw)
		{
			bw.Write(obj != null);
			if (obj == null)
			{
				return;
			}//if
			IASTDStreamSerializer streamSerializer = obj as IASTDStreamSerializer;
			if (streamSerializer != null)
			{
				streamSerializer.WriteToStream(this, bw);
			}
			else
			{
				bw.Flush();
				m_Formatter.Serialize(bw.BaseStream, obj);
			}//if
		}

		public void WriteListObjectsToStream(IList list, BinaryWriter bw)
		{
			bw.Write(list != null);
			if (list == null)
			{
				return;
			}//if
			bw.Write(list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				WriteObjectToStream(list[i], bw);
			}//for
		}

		#endregion

		#region IASTDDeSerializerManager Members

		public object ReadObjectFromStream(BinaryReader br, Type objectType)
		{
			if (!br.ReadBoolean())
			{
				return null;
			}//if
			if (typeof(IASTDStreamSerializer).IsAssignableFrom(objectType))
			{
				IASTDStreamSerializer obj = (IASTDStreamSerializer)Activator.CreateInstance(objectType, true);
				obj.ReadFromStream(this, br);
				return obj;
			}//if
			return m_Formatter.Deserialize(br.BaseStream);
		}

		public object ReadListObjectsFromStream(BinaryReader br, Type listType, Type elementType)
		{
			if (!br.ReadBoolean())
			{
				return null;
			}//if
			int count = br.ReadInt32();
			IList list = (IList)Activator.CreateInstance(listType);
			for (int i = 0; i < count; i++)
			{
				list.Add(ReadObjectFromStream(br, elementType));
			}//for
			return list;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			m_Formatter = null;
		}

		#endregion
	}
}
