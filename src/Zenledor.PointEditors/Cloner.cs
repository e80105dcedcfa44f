/*
 * Makes copies of single objects and of lists. A single object is cloned through ICloneable when
 * it implements it, and otherwise returned as the same reference. A list is rebuilt element by
 * element, either through that clone or by copying references. CloneBinary makes a deep copy by
 * serializing the object to memory and reading it back.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.PointEditors
{
    abstract class Cloner
    {
        public static T Clone<T>(T obj) where T : class
        {
            // An object that does not implement ICloneable comes back as the same reference, so
            // the caller then shares it. The 'as T' cast yields null if Clone returns some other
            // type.
            ICloneable cloneable = obj as ICloneable;
            if (cloneable != null)
                return cloneable.Clone() as T;
            else
                return obj;
        }

        public static List<T> Clone<T>(List<T> array) where T : class
        {
            if (array == null)
                return null;
            List<T> tmp = new List<T>(array.Count);
            for (int index = 0; index < array.Count; ++index)
            {
                // Each element goes through Clone, so ICloneable items are copied while all others
                // are shared between the old and new list.
                tmp.Add(Cloner.Clone(array[index]));
            }
            return tmp;
        }

        public static T CloneBinary<T>(T obj) where T : class
        {
            if (obj == null)
                return null;

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.Stream str = new System.IO.MemoryStream();

            b.Serialize(str, obj);
            // The stream is rewound to 0 so Deserialize reads from the start of what Serialize
            // just wrote.
            str.Position = 0;
            return b.Deserialize(str) as T;
        }

        public static List<T> Copy<T>(List<T> array)
        {
            if (array == null)
                return null;
            List<T> tmp = new List<T>(array.Count);
            for (int index = 0; index < array.Count; ++index)
            {
                // Only the list itself is new; the elements are the same references, or copied
                // values for value types.
                tmp.Add(array[index]);
            }
            return tmp;
        }
    }
}
