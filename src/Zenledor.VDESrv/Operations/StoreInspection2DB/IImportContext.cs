using Zenledor.DomainObjects;
using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// интерфейс для уставновки контекста загрузки данных контрольных измерений
    /// </summary>
    public interface IImportContext
    {
        /// <summary>
        /// Установка цеха, точек, каналов
        /// </summary>
        bool SetCurrentWShop(InspWShopDO newUsedWorkshop);

        /// <summary>
        /// Установить текущий Machine для импорта данных
        /// </summary>
        bool SetCurrentMachine(ref InspMachineDO subject);

        /// <summary>
        /// Установить текущую точки прибора для импорта данных
        /// </summary>
        bool SetCurrentPoint(ref InspPointDO subject);

        /// <summary>
        /// Установка текущей точки топки Tacho данных файла Astd3
        /// </summary>
		bool SetCurrentTachoPoint(ref InspPointDO subject);

        /// <summary>
        /// Установка текущей точки топки SAU данных файла Astd3
        /// </summary>
		bool SetCurrentSAUPoint(ref InspPointDO subject);

        /// <summary>
        /// Установка текущего канала данных файла Astd3
        /// </summary>
        bool SetCurrentChannel(SignalTypes signaltype, ref InspChannelDO subject);

        /// <summary>
        /// Возвращает идентификатор текущей точки исходников для этого каталога
        /// </summary>
		System.Guid GetCurrentPointGuid();
    }
}
