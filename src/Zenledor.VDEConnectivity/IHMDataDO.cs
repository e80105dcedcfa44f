/*
 * Per-parameter record of a value, its units and its point, channel and parameter ids, which also
 * acts as an indexed collection of such records.
 */
using System;

namespace Zenledor.VDEConnectivity
{
    public interface IHMDataDO
    {
        Boolean IsHaveData { get; set; }
        String ParameterName { get; set; }
        Guid PointId { get; set; }
        int ShortPointId { get; set; }
        Guid ChannelId { get; set; }
        Guid ParameterId { get; set; }
        Single Value { get; set; }
        int MeasuredUnits { get; set; }
        //Индексатор
        int Entrys { get; set; }
        /// <summary>
        /// The same type serves as one record and as the collection that holds it, reached by
        /// index.
        /// </summary>
        IHMDataDO this[int index] { get; set; }
        //Возвращает запись с заданными свойствами
        IHMDataDO Locate(Guid PointId, Guid ChannelId, Guid ParameterId);
    }
}
