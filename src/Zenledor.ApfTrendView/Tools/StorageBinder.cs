using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Zenledor.ApfTrendView.Tools
{
    /// <summary>
    /// Admits only the types a saved settings storage holds: the storage classes given and the
    /// storage wrappers in them. A stream naming any other type fails to load.
    /// </summary>
    internal sealed class StorageBinder : SerializationBinder
    {
        private static readonly Type[] s_WrapperTypes = new Type[] {
            typeof(StorageWrapper<UnsafeNativeMethods.IStorage>),
            typeof(StorageWrapper<SysaBex.IStorage>)
        };

        private readonly Type[] m_StorageTypes;

        public StorageBinder(params Type[] storageTypes)
        {
            m_StorageTypes = storageTypes;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + new AssemblyName(assemblyName).Name, false);
            if (Array.IndexOf(m_StorageTypes, type) < 0 && Array.IndexOf(s_WrapperTypes, type) < 0)
                throw new SerializationException(typeName);
            return type;
        }
    }
}
