using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace Zenledor.ApfTrendView.Tools
{
    /// <summary>
    /// Класс-обертка над IStorage, обеспечивающий возможность сериализации.
    /// </summary>
    [Serializable]
    internal class StorageWrapper<ExternalIStorage> : ISerializable
    {
        /// <summary>Хранилище подкладка.</summary>
        [NonSerialized]
        private readonly UnsafeNativeMethods.IStorage m_Storage;
        /// <summary>Хранилище строки байт подкладка.</summary>
        [NonSerialized]
        private readonly UnsafeNativeMethods.ILockBytes m_LockBytes;

        /// <summary>Этот ктор создаёт новое пустое хранилище в памяти.</summary>
        public StorageWrapper()
        {
            // создаем обертку - хранилище строки байтов
            // подробнее см:
            // http://msdn.microsoft.com/msdnmag/issues/04/10/CQA/default.aspx#createstorage
            // и : "Inside OLE. Second Edition" by Kraig Brockschmidt ISBN 1-57231-349-8 стр 132 обзор
            m_LockBytes = UnsafeNativeMethods.CreateILockBytesOnHGlobal(
                new HandleRef(null, System.IntPtr.Zero), true);
            // STGM_CREATE builds a fresh compound file over the empty memory block;
            // SHARE_EXCLUSIVE with READWRITE is the mode this API expects for a single in-process
            // owner.
            m_Storage = UnsafeNativeMethods.StgCreateDocfileOnILockBytes(m_LockBytes,
                0x00001000 /* STGM_CREATE */ | 0x00000010 /* STGM_SHARE_EXCLUSIVE */ | 0x00000002 /* STGM_READWRITE*/, 0);
        }

        /// <summary>Этот ктор вызывается из десериализатора.</summary>
        /// <param name="storageAsByteArray">Строка байтов хранилища конвертируется из строки байтов.</param>
        public StorageWrapper(byte[] storageAsByteArray)
        {
            // создаем(инициализируем) обертку - хранилище строки байтов
            // подробнее см:
            // http://msdn.microsoft.com/msdnmag/issues/04/10/CQA/default.aspx#createstorage
            // и : "Inside OLE. Second Edition" by Kraig Brockschmidt ISBN 1-57231-349-8 стр 132 обзор
            m_LockBytes = UnsafeNativeMethods.CreateILockBytesOnHGlobal(
                new HandleRef(null, System.IntPtr.Zero), true);
            // The memory block is sized first so the whole array is written in one WriteAt from
            // offset 0; an empty array gives an empty block, which the open call below then has to
            // reject.
            m_LockBytes.SetSize((UInt64)storageAsByteArray.Length);
            UInt32 bunch;
            m_LockBytes.WriteAt(0, storageAsByteArray, (UInt32)storageAsByteArray.Length, out bunch);
            m_LockBytes.Flush();

            // No STGM_CREATE here: the storage must be parsed from the bytes just written rather
            // than replaced.
            m_Storage = UnsafeNativeMethods.StgOpenStorageOnILockBytes(m_LockBytes, null,
                0x00000010 /* STGM_SHARE_EXCLUSIVE */ | 0x00000002 /* STGM_READWRITE*/,
                System.IntPtr.Zero, 0);
        }

        /// <summary>Этот ктор инициализируется при десериализации.</summary>
        /// <remarks>
        /// Если наследного класса нету то при ручной сериализации можно не определять.
        /// По автоматике - так по любому абстрактный.
        /// </remarks>
        protected StorageWrapper(SerializationInfo info, StreamingContext context) :
            this((byte[])info.GetValue("StorageAsByteArray", typeof(byte[])))
        {
        }

        //{{ISerializable Members

        void
        ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Goes through AsByteArray, so the storage is committed before its bytes are captured.
            info.AddValue("StorageAsByteArray", this.AsByteArray, typeof(byte[]));
        }
        //}}ISerializable Members

        /// <summary>
        /// Получает упаковщик хранилища.
        /// </summary>
        public ExternalIStorage Storage
        {
            // The double cast lets the caller pick any storage interface type; a type the COM
            // object does not support throws InvalidCastException at this getter.
            [System.Diagnostics.DebuggerStepThrough()]
            get { return (ExternalIStorage)(object)m_Storage; }
        }

        /// <summary>
        /// Получает строку байт, содержащую внутреннее хранилище данных.
        /// </summary>
        public byte[] AsByteArray
        {
            get
            {
                // Without a commit, pending changes would be missing from the bytes read below.
                m_Storage.Commit((uint) 0); // зафиксировать все страницы хранилища
                return this.LockBytesToByteArray(m_LockBytes);
            }
        }

        private byte[] LockBytesToByteArray(UnsafeNativeMethods.ILockBytes lockBytes)
        {
            System.Runtime.InteropServices.ComTypes.STATSTG stat;
            // Flag 1 skips the name in STATSTG, since only the size is needed.
            lockBytes.Stat(out stat, 1);
            // Size comes from the block itself, so the array matches exactly what the storage
            // occupies.
            byte[] bytes = new byte[stat.cbSize];
            uint bunch;
            lockBytes.ReadAt(0, bytes, (uint)bytes.Length, out bunch);
            return bytes;
        }
    }
}
