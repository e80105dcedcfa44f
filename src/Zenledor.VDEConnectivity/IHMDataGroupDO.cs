using System;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Group-level list DO; each group exposes its machines through MachineData.
    /// </summary>
    public interface IHMDataGroupDO
    {
        int GroupIndex { get; set; }
        Guid GroupId { get; set; }
        //Доступ к данным об отдельных машинах
        IHMMachineDataDO MachineData { get; }

        //Индексатор
        int Entrys { get; set; }
        IHMDataGroupDO this[int index] { get; set; }
        //Возвращает запись с уникальным свойством (!UniqueName!)
        IHMDataGroupDO Locate(Guid GroupId);
        /// <summary>
        /// Lookup by index, beside the lookup by GUID.
        /// </summary>
        IHMDataGroupDO Locate(int GroupIndex);
    }
}
