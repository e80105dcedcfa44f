/*
 * Copies objects and lists. Clone uses an object's ICloneable implementation, or returns the same
 * instance when the object has none. It can also record each original–copy pair, so that later
 * requests for the same original on this Cloner return the one shared copy. The List overload
 * applies Clone to each element, so elements shared in the source stay shared in the result.
 * CloneBinary makes a deep copy by serializing to memory and reading it back. Copy makes a shallow
 * list copy that holds the same element references.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary; 
using System.IO;
using System.Xml.Serialization;

#endregion
namespace Zenledor.RouteEditor 
{
    internal class Cloner
    {
        #region Private structures
        /// <summary>
        /// Records one original object and the copy made from it, for lookup by GetClonedObject.
        /// </summary>
        private struct ClonePair
        {
            public object Original;          
            public object Clone;
        }            
        #endregion Private structures
        //--------------------------  Fields ------------------------------
        private List<ClonePair> ClonePairList = new List<ClonePair>();
        //--------------------------  Methods -------------------------------------
        #region Private Methods

        private object GetClonedObject(object original)
        {
            // Scans from the newest pair back to the oldest. == on object compares references, so
            // only the identical instance matches, not an equal one, and each lookup is linear in
            // the number of recorded pairs.
            for (int i = ClonePairList.Count - 1; i >= 0; i--)
            {
                if (ClonePairList[i].Original == original)
                {
                    return ClonePairList[i].Clone;
                }
            }
            // null means this original has not been copied yet, and Clone then makes a new copy.
            return null;
        }

        /// <summary>
        /// Pairs are only ever appended, so the list keeps every pair for the life of this Cloner.
        /// </summary>
        private void AddClonedObject(object original, object clone)
        {
            ClonePair pair;
            pair.Original = original;
            pair.Clone = clone;
            ClonePairList.Add(pair);                                
        }
        #endregion Private Methods
        #region Public Methods
        /// <summary>
        /// Objects that are not ICloneable, including null, come back as the same reference, so the
        /// result may alias the input. With useCommonObjects, cloning the same instance A twice
        /// returns one copy A' both times.
        /// </summary>
        public T Clone<T>(T obj, bool useCommonObjects)
            where T : class
        {
            System.ICloneable icloneable = obj as System.ICloneable;
            if (icloneable != null)
            {
                T newObject = null;
                if (useCommonObjects) {
                    newObject = (T)GetClonedObject(obj);
                }
                if(newObject == null){ 
                    newObject = icloneable.Clone() as T;
                    if (useCommonObjects) {
                        AddClonedObject(obj, newObject);
                    }
                }                
                return newObject;
            }
            else
            {
                return obj;
            }
        }

        /// <summary>
        /// A null list gives null. Each element goes through Clone, so with useCommonObjects a list
        /// [a, a] becomes [a', a'] with a single shared copy.
        /// </summary>
        public List<T> Clone<T>(List<T> array, bool useCommonObjects)
            where T : class
        {
            if (array == null) return null;
            List<T> newArray = new List<T>(array.Count);
            for (int i = 0; i < array.Count; i++)
            {
                newArray.Add(Clone<T>(array[i], useCommonObjects));
            }
            return newArray;
        }
        /// <summary>
        /// Creates a deep copy of the object
        /// </summary>
        /// <typeparam name="T">the object type</typeparam>
        /// <param name="obj">the object</param>
        /// <returns>the deep copy</returns>
        public static T CloneBinary<T>(T obj)
            where T : class
        {
            // Returns null before any serialization. Every object in the graph must be
            // serializable by BinaryFormatter, otherwise Serialize throws.
            if (obj == null) return null;
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            binaryFormatter.Serialize(stream, obj);
            // Rewinds the stream so that Deserialize reads from the start of what was just
            // written.
            stream.Position = 0;
            object res = binaryFormatter.Deserialize(stream);
            return res as T;
        }       
        /// <summary>
        /// Makes a shallow copy: a new list holding the same element references. A null list gives
        /// null.
        /// </summary>
        public static List<T> Copy<T>(List<T> array)
        {
            if (array == null) return null;
            List<T> newArray = new List<T>(array.Count);
            for (int i = 0; i < array.Count; i++)
                newArray.Add(array[i]);
            return newArray;
        }
        #endregion Public Methods
    }
}
