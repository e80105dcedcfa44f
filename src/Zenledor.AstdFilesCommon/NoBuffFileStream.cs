using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// Открывает файл с помощью платформ ,
	/// исключая внутриоперационных осведомления,
	/// но с прямым доступом к диску.
	/// </summary>
	public sealed class NoBuffFileStream
	{
		#region Open Flags
		/// <summary>
		/// Без кэширования данных. При этом размер блока работы должен быть кратен размеру сектора диска.
		/// </summary>
		private const int FILE_FLAG_NO_BUFFERING = 0x20000000;

		/// <summary>
		/// Включена возможность работы нескольких потоков с файлом.
		/// </summary>
		private const int FILE_FLAG_OVERLAPPED = 0x40000000;

		/// <summary>
		/// Последовательный доступ к файлу. Ускоряет работу с последовательно записанными файлами.
		/// </summary>
		private const int FILE_FLAG_SEQUENTIAL_SCAN = 0x08000000;
		#endregion

		#region Data Members
		private FileStream stream = null;
		private SafeFileHandle handle = null;
		#endregion

		#region Imports
		/// <summary>
		/// Создание или открытие файла на носителе данных.
		/// </summary>
		[
		    DllImport("KERNEL32", CharSet=CharSet.Auto, SetLastError=true, BestFitMapping=false)
		]
		private static extern SafeFileHandle CreateFile(
		    string fileName, 
		    int desiredAccess, 
		    FileShare shareMode, 
		    IntPtr securityAttrs, 
		    FileMode creationDisposition,
		    int flagsAndAttributes,
		    IntPtr templateFile);
		#endregion

		#region Methods
		/// <summary>
		/// Открывает поток файла без буферизации.
		/// </summary>
		public FileStream openStream(string path, FileMode mode, FileAccess acc, FileShare share, 
									bool sequential, bool async, int blockSize)
		{
			// Buffering is always disabled; the other flags are added only on request.
			int flags = FILE_FLAG_NO_BUFFERING;
    
			if (sequential)
			    flags = flags | FILE_FLAG_SEQUENTIAL_SCAN;
    
			if (async)
			    flags = flags | FILE_FLAG_OVERLAPPED;
    
			// Open direct file stream
			handle = CreateFile(path, (int) acc, share, IntPtr.Zero, mode, flags, IntPtr.Zero);
    
			// On an invalid handle both fields are cleared and null is returned, so callers must
			// check the result. blockSize is passed to FileStream as its buffer size.
			if(!handle.IsInvalid)
			   stream = new FileStream(handle,acc,blockSize,async);
			else
			{
			   stream = null;
			   handle = null;
			}
    
			return stream;
		}
    
		// Close direct file stream
		public void closeStream()
		{
			// Must be called before the object is collected; the finalizer treats an open stream
			// as fatal.
			if(stream != null)
			{
			   stream.Close();
			   stream = null;
			}
		}
    
		/// <summary>
		/// If the stream was never closed, this prints a message and ends the whole process with
		/// code -1.
		/// </summary>
		~NoBuffFileStream()
		{
			if(stream != null)
			{
			    System.Console.WriteLine("FATAL ERROR: closeStream() not called, aborting program!");
			    System.Environment.Exit(-1);
			}
		}
		#endregion
	}
}
