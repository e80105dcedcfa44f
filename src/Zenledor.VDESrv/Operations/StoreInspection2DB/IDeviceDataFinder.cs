using System;
using Zenledor.VDFObjects;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    /// <summary>
    /// Поиск информации о приборах.
    /// </summary>
    public interface IDeviceDataFinder
    {
        /// <summary>
        /// Определяет GUID контрольного объекта, по его LogicalNumber 
        /// </summary>
        /// <param name="devLogicalNumber">LogicalNumber контрольного объекта</param>
        /// <returns>GUID контрольного объекта</returns>
        Guid QueryMachine(int devLogicalNumber);

        /// <summary>
        /// Поиск информации о точке и ее канале
        /// </summary>
        /// <param name="devChannel">Информация о канале прибора;</param>
        /// <param name="pointDO">Информация о точке прибора</param>
        /// <param name="channelDO">Информация о канале</param>
        /// <returns>Результат поиска.</returns>
        bool FindPointChannel(InspDeviceChannel devChannel, out InspPointDO pointDO, out InspChannelDO channelDO);

        /// <summary>
        /// Поиск информации о топке Tacho и ее канале
        /// </summary>
        /// <param name="devChannel">Информация о канале прибора;</param>
        /// <param name="pointDO">Информация о точке прибора</param>
        /// <param name="channelDO">Информация о канале</param>
        /// <returns>Результат поиска точки и канала в контрольном объекте</returns>
        bool FindPointTachoChannel(InspDeviceChannel devChannel, out InspPointDO pointDO, out InspChannelDO channelDO);

        /// <summary>
        /// Поиск информации о топке SAU и ее канале
        /// </summary>
        /// <param name="devChannel">Информация о канале прибора;</param>
        /// <param name="pointDO">Информация о точке прибора</param>
        /// <param name="channelDO">Информация о канале</param>
        /// <returns>Результат поиска точки и канала в контрольном объекте</returns>
        bool FindPointSAUChannel(InspDeviceChannel devChannel, out InspPointDO pointDO, out InspChannelDO channelDO);
    }
}
