using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommonSrv;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Интерфейс доступа к журналу событий.
	/// </summary>
	public interface IVDEventLog : IVDEventLogWriter
	{
        /// <summary>
        /// Чтение иначиная с последней записи
        /// </summary>
        /// <param name="iRecodsCount">Число записей для чтения</param>
		SortedDictionary<int, VDEventLogRecord> Read(int iRecodsCount);
        /// <summary>
        /// Немедленная запись содержимого буфера на диск
        /// </summary>
        void FlushRecords();
        /// <summary>
        /// Очистить журнал событий
        /// </summary>
        void Clear();
        /// <summary>
        /// Удалить файлы журнала событий
        /// </summary>
        void Delete();
        /// <summary>
        /// Получить количество записей в журнал событий
        /// </summary>
        int GetCount();
        /// <summary>
        /// определить имеются ли новые сообщения в жунале с момента указанного времени
        /// </summary>
        /// <param name="messageType"> самый приоритетный тип сообщения</param>
        bool GetEventLogState(DateTime lastCheckTime, out Zenledor.VDEFacade.MessageType messageType );
        /// <summary>
        /// Extract current FIFO.MDB file from the session cache
        /// </summary>
        byte[] GetEventLogInFile();
        /// <summary>
        /// Tells whether the log was opened despite errors.
        /// </summary>
        bool IsOpenedWithErrors();
	}
}
