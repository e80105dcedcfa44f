using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Zenledor.PointReports
{
    internal abstract class Cloner
    {
        /// <remarks>
        /// Clone an object using ICloneable interface
        /// </remarks>
        public static T Clone<T>(T obj) where T : class
        {
            // A class that is not ICloneable is returned as the same instance, so the result is a
            // deep copy only for cloneable types. Null comes back as null.
            ICloneable cloneable = obj as ICloneable;
            if (cloneable != null)
                return cloneable.Clone() as T;
            return obj;
        }

        /// <remarks>
        /// Clone both lists and its members using ICloneable interface
        /// </remarks>
        public static List<T> Clone<T>(List<T> array) where T : class
        {
            if (array == null)
                return null;

            // The result always has the same count and order as the source; null members stay
            // null.
            List<T> clonedArray = new List<T>(array.Count);
            for (Int32 i = 0; i < array.Count; i++)
                clonedArray.Add(Clone(array[i]));
            return clonedArray;
        }

        /// <remarks>
        /// Clone both lists and its members using serialization (slow, but fully independent)
        /// </remarks>
        public static T CloneBinary<T>(T obj) where T : class
        {
            // Every type in the object graph must be [Serializable], or Serialize throws.
            if (obj == null)
                return null;

            BinaryFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();

            formatter.Serialize(stream, obj);

            // Rewind so Deserialize reads from the start of what was just written.
            stream.Position = 0;

            return formatter.Deserialize(stream) as T;
        }

        /// <remarks>
        /// Copy references to elements
        /// </remarks>
        public static List<T> Copy<T>(List<T> array)
        {
            if (array == null)
                return null;

            List<T> clonedArray = new List<T>(array.Count);
            for (Int32 i = 0; i < array.Count; i++)
                clonedArray.Add(array[i]);
            return clonedArray;
        }

    }
}
