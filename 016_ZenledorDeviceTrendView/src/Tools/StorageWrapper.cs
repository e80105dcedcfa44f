using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// An OLE compound storage kept in memory, handed to a view as the storage interface type it
    /// expects. It serializes as the bytes of the storage, so a deserialized wrapper opens the same
    /// content.
    /// </summary>
    [Serializable]
    internal class StorageWrapper<ExternalIStorage> : ISerializable
    {
        private const uint STGM_READWRITE = 0x00000002;
        private const uint STGM_SHARE_EXCLUSIVE = 0x00000010;
        private const uint STGM_CREATE = 0x00001000;

        [NonSerialized]
        private readonly UnsafeNativeMethods.ILockBytes m_LockBytes;
        [NonSerialized]
        private readonly UnsafeNativeMethods.IStorage m_Storage;

        /// <summary>
        /// Creates a new empty storage.
        /// </summary>
        public StorageWrapper()
        {
            m_LockBytes = UnsafeNativeMethods.CreateILockBytesOnHGlobal(new HandleRef(null, IntPtr.Zero), true);
            m_Storage = UnsafeNativeMethods.StgCreateDocfileOnILockBytes(m_LockBytes, STGM_CREATE | STGM_SHARE_EXCLUSIVE | STGM_READWRITE, 0);
        }

        /// <summary>
        /// Opens the storage held in storageAsByteArray.
        /// </summary>
        public StorageWrapper(byte[] storageAsByteArray)
        {
            m_LockBytes = UnsafeNativeMethods.CreateILockBytesOnHGlobal(new HandleRef(null, IntPtr.Zero), true);
            m_LockBytes.SetSize((UInt64)storageAsByteArray.Length);
            UInt32 written;
            m_LockBytes.WriteAt(0, storageAsByteArray, (UInt32)storageAsByteArray.Length, out written);
            m_LockBytes.Flush();
            m_Storage = UnsafeNativeMethods.StgOpenStorageOnILockBytes(m_LockBytes, null, STGM_SHARE_EXCLUSIVE | STGM_READWRITE, IntPtr.Zero, 0);
        }

        protected StorageWrapper(SerializationInfo info, StreamingContext context)
            : this((byte[])info.GetValue("StorageAsByteArray", typeof(byte[])))
        {
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("StorageAsByteArray", AsByteArray, typeof(byte[]));
        }

        /// <summary>
        /// The storage as the interface type the view expects.
        /// </summary>
        public ExternalIStorage Storage
        {
            get { return (ExternalIStorage)(object)m_Storage; }
        }

        /// <summary>
        /// The committed bytes of the storage.
        /// </summary>
        public byte[] AsByteArray
        {
            get
            {
                m_Storage.Commit(0);

                System.Runtime.InteropServices.ComTypes.STATSTG stat;
                m_LockBytes.Stat(out stat, 1);
                byte[] bytes = new byte[stat.cbSize];
                UInt32 read;
                m_LockBytes.ReadAt(0, bytes, (UInt32)bytes.Length, out read);
                return bytes;
            }
        }
    }
}
