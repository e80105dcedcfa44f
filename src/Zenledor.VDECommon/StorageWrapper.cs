/*
 * Keeps a COM compound-file storage in memory and moves its contents to and from byte arrays and
 * files. The constructor creates an HGLOBAL-backed ILockBytes and builds a storage on top of it.
 * AsByteArray commits the storage and then reads or replaces the raw bytes of that ILockBytes.
 * LoadFromFile and SaveToFile pass file contents through AsByteArray.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace Zenledor.VDECommon
{
	/// <summary>
	/// Абстракция от интерфейса IStorage
	/// </summary>
	public class StorageWrapper
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		public StorageWrapper()
		{
			// Создание обертки ILockBytes
			m_LockBytes = UnsafeNativeMethods.CreateILockBytesOnHGlobal(new HandleRef(null, IntPtr.Zero), true);

			// Создание IStorage-объекта
			m_Storage = UnsafeNativeMethods.StgCreateDocfileOnILockBytes(m_LockBytes, 0x1012, 0);
		}

		/// <summary>
		/// Свойство, возвращающее ссылку на IStorage-объект
		/// </summary>
		public UnsafeNativeMethods.IStorage Storage
		{
			get
			{
				return m_Storage;
			}
		}

		/// <summary>
		/// Получить содержимое <see cref="StorageWrapper"/> в виде массива байт
		/// </summary>
		public byte[] AsByteArray
		{
			get 
			{
				// Committing first pushes pending storage changes into the lock-bytes buffer
				// before its size is read.
				m_Storage.Commit(UnsafeNativeMethods.STGC_DEFAULT);				
				
				System.Runtime.InteropServices.ComTypes.STATSTG stg = new System.Runtime.InteropServices.ComTypes.STATSTG();
				
				m_LockBytes.Stat(out stg, UnsafeNativeMethods.STATFLAG_NONAME);
				
				byte[] buff = new byte[stg.cbSize];
				uint nbytes;
				m_LockBytes.ReadAt(0, buff, (uint)buff.Length, out nbytes);

				return buff;
			}
			set
			{
				m_Storage.Commit(UnsafeNativeMethods.STGC_DEFAULT);
				m_LockBytes.SetSize((ulong)value.Length);
				
				uint nbytes;
				m_LockBytes.WriteAt(0, value, (uint)value.Length, out nbytes);
				m_LockBytes.Flush();
				// The old storage object does not match the rewritten bytes, so a new one is
				// opened over them in exclusive read-write mode, and Storage returns this new
				// object from then on.
				m_Storage = UnsafeNativeMethods.StgOpenStorageOnILockBytes(m_LockBytes, null, UnsafeNativeMethods.STGM_READWRITE | UnsafeNativeMethods.STGM_SHARE_EXCLUSIVE, 0, 0);
			}
		}

		/// <summary>
		/// Загрузка содержимого IStorage из файла
		/// </summary>
		public bool LoadFromFile(string fileName)
		{
			// A missing file returns false before any open attempt; the catch handles a file that
			// disappears between the check and the open.
			if (!File.Exists(fileName))
				return false;

			FileStream stream;
			
			try
			{
				stream = new FileStream(fileName, FileMode.Open);
			}
			catch(FileNotFoundException)
			{
				return false;
			}
			byte[] buff = new byte[stream.Length];
			stream.Read(buff, 0, (int)stream.Length);
			
			stream.Close();

			AsByteArray = buff;

			return true;
		}

		/// <summary>
		/// Сохранение содержимого IStorage в файл
		/// </summary>
		public bool SaveToFile(string fileName)
		{
			FileStream stream;

			try
			{
				stream = new FileStream(fileName, FileMode.Create);
			}
			catch(FileNotFoundException)
			{
				return false;
			}

			byte[] buff = AsByteArray;
			stream.Write(buff, 0, buff.Length);
			stream.Close();
			
			return true;
		}

		#region
		private UnsafeNativeMethods.IStorage m_Storage;
		private UnsafeNativeMethods.ILockBytes m_LockBytes;
		#endregion
	}
}
