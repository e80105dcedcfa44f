using System;
using System.IO;
using System.Runtime.InteropServices;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace Zenledor.VDECommon
{
	/// <summary>
	/// Абстракция от интерфейса IStream
	/// </summary>
	[Serializable]
	[ComVisible(true)]
	public sealed class StreamWrapper : IStream
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="stream"><see cref="System.IO.Stream"/>-объект</param>
		public StreamWrapper(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException();

			m_Stream = stream;
		}

		/// <summary>
		/// Создает новый поток, с теми же параметрами, что и существующий поток
		/// </summary>
		/// <param name="ppstm">Ссылка на новый, склонированный поток</param>
		void IStream.Clone(out IStream ppstm)
		{
			// The clone is a separate in-memory copy, so later writes to either stream do not
			// reach the other.
			MemoryStream newStream = new MemoryStream();
			long position = m_Stream.Position;
			// The whole source is copied from its start, and its position is then restored so the
			// caller sees no change.
			m_Stream.Seek(0, SeekOrigin.Begin);
			m_Stream.CopyTo(newStream);
			m_Stream.Seek(position, SeekOrigin.Begin);
			// The clone starts at the same position as the original.
			newStream.Seek(position, SeekOrigin.Begin);
			ppstm = new StreamWrapper(newStream);
		}

		/// <summary>
		/// Извещает "родителя" потока о том, что его содержимое записывается в промежуточный буфер
		/// </summary>
		/// <param name="grfCommitFlags">Флаги сохранения</param>
		void IStream.Commit(int grfCommitFlags){}

		/// <summary>
		/// Копирует заданное количество байт из первого потока в текущий
		/// </summary>
		/// <param name="pstm"><see cref="IStream"/>-объект, из которого путем вызова метода Read читаются данные</param>
		/// <param name="cb">Количество байт для копирования</param>
		/// <param name="pcbRead">Указатель на область памяти, в которую записывается кол-во байт для чтения</param>
		/// <param name="pcbWritten">Указатель на область памяти, в которую записывается количество записанных байт</param>
		void IStream.CopyTo(IStream pstm, long cb, System.IntPtr pcbRead, System.IntPtr pcbWritten)
		{
			if (pstm == null)
				throw new ArgumentNullException();

			// The buffer is sized by cb, limited to what remains in the stream; cb is unsigned.
			long count = Math.Max(0, m_Stream.Length - m_Stream.Position);
			if ((ulong)cb < (ulong)count)
				count = cb;
			byte[] buff = new byte[count];

			int nbytes = m_Stream.Read(buff, 0, buff.Length);

			if (pcbRead != IntPtr.Zero)
				Marshal.WriteInt64(pcbRead, nbytes);

			// Write reports a 32-bit count, so the 64-bit one is cleared first.
			if (pcbWritten != IntPtr.Zero)
				Marshal.WriteInt64(pcbWritten, 0);

			// Only the bytes actually read are passed on, which may be fewer than cb near the end.
			pstm.Write(buff, nbytes, pcbWritten);
		}

		/// <summary>
		/// Ограничивает доступ к одному и более сегментам потоку
		/// </summary>
		/// <param name="libOffset">Смещение, с которого начинается сегмент</param>
		/// <param name="cb">Длина сегмента</param>
		/// <param name="dwLockType">Флаг, задающий тип ограничения, накладываемого на доступ к сегменту</param>
        void IStream.LockRegion(long libOffset, long cb, int dwLockType) { }

		/// <summary>
		/// Выделяет из буфера определенное количество байтов, с данными из потока
		/// </summary>
		/// <param name="pv">Указатель на буфер, в который считываются данные</param>
		/// <param name="cb">Количество байт для чтения</param>
		/// <param name="pcbRead">Количество байт, фактически считанных из потока</param>
		void IStream.Read(byte[] pv, int cb, System.IntPtr pcbRead)
		{
			int nbytes = m_Stream.Read(pv, 0, cb);

			if (pcbRead != IntPtr.Zero)
				Marshal.WriteInt32(pcbRead, nbytes);
		}

		/// <summary>
		/// Отменяет все изменения, внесеные в поток с момента его открытия
		/// </summary>
        void IStream.Revert() { }

		/// <summary>
		/// Вычисляет новую позицию указателя в потоке
		/// </summary>
		/// <param name="dlibMove">Смещение относительно точки начала вычистения</param>
		/// <param name="dwOrigin">Точка, относительно которой вычисляется новое положение</param>
		/// <param name="plibNewPosition">Ссылка на позицию указателя потока после ее изменения</param>
		void IStream.Seek(long dlibMove, int dwOrigin, System.IntPtr plibNewPosition)
		{
			// The cast relies on the COM seek origins 0, 1, 2 having the same values as
			// SeekOrigin.Begin, Current, End.
			long result = m_Stream.Seek(dlibMove, (SeekOrigin)dwOrigin);

			if (plibNewPosition != IntPtr.Zero)
				Marshal.WriteInt64(plibNewPosition, result);
		}

		/// <summary>
		/// Устанавливает новый размер потока
		/// </summary>
		/// <param name="libNewSize">Новый размер потока</param>
		void IStream.SetSize(long libNewSize)
		{
			m_Stream.SetLength(libNewSize);
		}

		/// <summary>
		/// Возвращает информацию о текущем потоке
		/// </summary>
		/// <param name="pstatstg">Ссылка на <see cref="System.Runtime.InteropServices.ComTypes.STATSTG"/>-объект, 
		/// содержащий информацию о текущем потоке</param>
		/// <param name="grfStatFlag">Флаг, задающий тип информации, генерируемой методом</param>
		void IStream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, int grfStatFlag)
		{
			// Returns an empty structure; cbSize and other fields are zero, so callers get no size
			// from here.
			pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
		}

		/// <summary>
		/// Снимает ограничение с записи или чтения в данном сегменте потока
		/// </summary>
		/// <param name="libOffset">Смещение, с которого начинается сегмент</param>
		/// <param name="cb">Длина сегмента</param>
		/// <param name="dwLockType">Флаг, задающий тип ограничения, накладываемого на доступ к сегменту</param>
        void IStream.UnlockRegion(long libOffset, long cb, int dwLockType) { }

		/// <summary>
		/// Запись байтов данных в поток
		/// </summary>
		/// <param name="pv">Буфер данных</param>
		/// <param name="cb">Количество байт для записи</param>
		/// <param name="pcbWritten">Количество байт, которые фактически записаны в поток</param>
		void IStream.Write(byte[] pv, int cb, System.IntPtr pcbWritten)
		{
			// The whole block is written, growing the stream when needed.
			m_Stream.Write(pv, 0, cb);

			if (pcbWritten != IntPtr.Zero)
				Marshal.WriteInt32(pcbWritten, cb);
		}

		/// <summary>
		/// Возвращает <see cref="System.IO.Stream"/>-объект, к которому был подключен <see cref="Zenledor.VDECommon.StreamWrapper"/>
		/// </summary>
		public Stream Stream
		{
			get
			{
				return m_Stream;
			}
		}

		#region
		readonly private Stream m_Stream;
		#endregion
	}
}
