/*
 * Per-machine record with number, name and ids that holds its parameter data as IHMDataDO and
 * doubles as an indexed collection of machines.
 */
using System;

namespace Zenledor.VDEConnectivity
{
    public interface IHMMachineDataDO
    {
        int MachineNumber { get; set; }
        String MachineName { get; set; }
        Guid MachineId { get; set; }
        int ShortMachineId { get; set; }
        IHMDataDO Data { get; }
        //Индексатор
        int Entrys { get; set; }
        IHMMachineDataDO this[int index] { get; set; }
        //Возвращает запись с заданными свойствами
        IHMMachineDataDO Locate(Guid MachineId);
        /// <summary>
        /// Lets a caller find a machine by its number as well as by its Guid.
        /// </summary>
        IHMMachineDataDO Locate(int MachineNumber);
    }
}
