/*
 * Declares the lookup of a long-signal point, which returns a bool and hands out the signal's
 * properties and inspection identifiers. It also declares adding such a point to a machine cache.
 */
using Zenledor.VDFObjects;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Информация для поиска длительного сигнала
    /// </summary>
    public interface ILongSignalDataFinder
    {
        bool FindLongSignal(InspLongSignalPointDO longSignalPoint,
            out LongSignalProperties longSignalProperties,
            out InspParameterFullIDDO inspectionInfo);

        void AddLongSignalPointToMachineCache(InspLongSignalPointDO addedLongSignal);
    }
}
