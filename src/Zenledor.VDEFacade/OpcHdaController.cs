using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// Контроллер работы с HDA сервером. Основная цель класса - упрощение работы со сложной моделью COM Custom-интерфейса
    /// </summary>
    public class OpcHdaController
    {
        /// <summary>
        /// Every read goes through this controller's connection check and exception handling, so
        /// the three read methods share the same pattern of failing fast when disconnected.
        /// </summary>
        private readonly ConnectionController m_connectionController;
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="connectionController">Контроллер соединения</param>
        public OpcHdaController(ConnectionController connectionController)
        {
            // The connection controller is held, not owned; the remote object is fetched from it
            // on each call, so a reconnect is picked up without rebuilding this controller.
            m_connectionController = connectionController;
        }

        /// <summary>
        ///Читает сырые данные.
        ///Значения можно осреднить, если заполнить атрибуты значениями AVERAGING_TYPE.
        /// Параметры:
        /// startTime   [in, out] - начало запрашиваемого периода, в формате UnixTime,
        ///             если 0, то чтение велось из кэша сервера.
        /// 
        /// endTime     [in, out] - конец запрашиваемого периода, в формате UnixTime,
        ///             если 0, то чтение велось из кэша сервера.
        /// 
        /// numValues   [in] - кол-во значений,состояний и времен для возврата по каждому идентификатору.
        ///             Если sTime, eTime и количество представляют временной интервал равный нулю,
        ///             в таком случае сервер должен просто вернуть док-во значений 
        /// 
        /// startBounds [in] -флаги, указывающие состояние нижней границы(времени sTime):
        /// INCLUDE_BOUNDS - прочитать значения включая нижнюю границу sTime;
        /// IGNORE_BOUNDS - прочитать значения не включая нижнюю границу sTime.
        /// 
        /// endBounds   [in] -флаги, указывающие состояние верхней границы(времени eTime):
        /// INCLUDE_BOUNDS - прочитать значения включая верхнюю границу eTime;
        /// IGNORE_BOUNDS - прочитать значения не включая верхнюю границу eTime.
        /// 
        /// nodeIDs     [in] - идентификаторы элемента, для которого необходимо прочитать значения.
        ///             Заполняется полный идентификатор элемента.
        /// 
        /// ppItemValues[out] - массив значений и их признаков;
        /// 
        /// itemErrors  [out] - массив указателей на возможные ошибки для каждого значения.
        ///             NULL - если не были ошибок.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="numValues"></param>
        /// <param name="startBounds"></param>
        /// <param name="endBounds"></param>
        /// <param name="nodeIDs"></param>
        /// <param name="itemValues"></param>
        /// <param name="errors"></param>
        public void ReadRaw(ref Int64[] startTime, ref Int64[] endTime, Int32 numValues, Int32 startBounds, Int32 endBounds, StructNodeID[] nodeIDs, out OpcHDAItem[] itemValues, out UInt32[] errors)
        {
            // The connection check runs before the out arrays are set, so a disconnected call
            // throws and never hands empty arrays back to the caller.
            m_connectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpReadRaw"));
            // Out arrays start empty so that if the remote call throws and CheckException does not
            // rethrow, callers still get non-null arrays of length zero.
            itemValues = new OpcHDAItem[0];
            errors = new UInt32[0];
            try
            {
                // The cast uses as, so a remote object that does not implement IOPCSyncRead gives
                // null here and the call below fails inside the try.
                IOPCSyncRead remoteType = m_connectionController.RemoteType as IOPCSyncRead;
                // Start and end times are passed by ref because the server may write back the
                // period it actually read, with zero meaning the server cache was used.
                remoteType.ReadRaw(ref startTime, ref endTime, numValues, startBounds, endBounds, nodeIDs, out itemValues, out errors);
            }
            catch (Exception ex)
            {
                // Errors from the remote call are handed to the connection controller, which
                // decides whether they are rethrown; the operation name is only used for the
                // message.
                m_connectionController.CheckException(ex, ResourceLoaderStr.GetString("OpReadRaw"));
            }
        }
        /// <summary>
        /// Чтение значений тэгов в заданный момент
        /// Параметры:
	    /// timeStamps  [in]  - время UTC, в которое производится чтение, в секундах UnixTime;
        /// nodeIDs     [in]  - идентификаторы элемента, для которого необходимо прочитать значения.
        ///             Заполняется полный идентификатор элемента;
        /// ppItemValues[out] - массив значений и их признаков;
        /// itemErrors  [out] - массив указателей на возможные ошибки для каждого значения.
        ///             NULL - если не были ошибок.
        /// </summary>
        /// <param name="timeStamps"></param>
        /// <param name="nodeIDs"></param>
        /// <param name="itemValues"></param>
        /// <param name="errors"></param>
        public void ReadAtTime(Int64[] timeStamps, StructNodeID[] nodeIDs, out OpcHDAItem[] itemValues, out UInt32[] errors)
        {
            // Same order as ReadRaw: check the connection first, then preset empty outputs, then
            // call the server.
            m_connectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpReadAtTime"));
            itemValues = new OpcHDAItem[0];
            errors = new UInt32[0];
            try
            {
                IOPCSyncRead remoteType = m_connectionController.RemoteType as IOPCSyncRead;
                // Time stamps are UTC seconds in UnixTime; one value set is returned per requested
                // identifier.
                remoteType.ReadAtTime(timeStamps, nodeIDs, out itemValues, out errors);
            }
            catch (Exception ex)
            {
                // This reports under the OpReadRaw name, not OpReadAtTime, so error messages from
                // this method carry the raw read operation name.
                m_connectionController.CheckException(ex, ResourceLoaderStr.GetString("OpReadRaw"));
            }
        }
        /// <summary>
        /// Чтение атрибутов элемента.
        ///
        /// Параметры:
	    /// startTime   [in, out] - начало запрашиваемого периода, в формате UnixTime,
        ///             если 0, то чтение велось из кэша сервера.
        /// endTime     [in, out] - конец запрашиваемого периода, в формате UnixTime,
        ///             если 0, то чтение велось из кэша сервера.
        /// 
        /// nodeID      [in] - идентификаторы элемента, для которого необходимо прочитать значения.
        ///             Заполняется полный идентификатор элемента;
        /// attributeIDs[in] - идентификаторы чтения атрибутов;
        /// 
        /// attributeValues [out] - массив значений атрибутов, соответствующих attibuteIDs;
        /// 
        /// itemErrors  [out] - массив указателей на возможные ошибки для каждого атрибута.
        ///             NULL - если не были ошибок.
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="nodeID"></param>
        /// <param name="attributeIDs"></param>
        /// <param name="attributeValues"></param>
        /// <param name="errors"></param>
        public void ReadAttribute(ref Int64 startTime, ref Int64 endTime, StructNodeID nodeID, UInt32[] attributeIDs, out OPCHDA_ATTRIBUTE[] attributeValues, out uint[] errors)
        {
            // Unlike the raw read, the period here is a single pair of values for one element,
            // passed by ref so the server can adjust it.
            m_connectionController.CheckConnectionException(ResourceLoaderStr.GetString("OpReadAttribute"));
            attributeValues = new OPCHDA_ATTRIBUTE[0];
            errors = new uint[0];
            try
            {
                IOPCSyncRead remoteType = m_connectionController.RemoteType as IOPCSyncRead;
                // Attribute values come back in the same order as attributeIDs; the errors array,
                // when present, lines up with it too.
                remoteType.ReadAttribute(ref startTime, ref endTime, nodeID, attributeIDs, out attributeValues, out errors);
            }
            catch (Exception ex)
            {
                // Failures here are also reported under the OpReadRaw operation name.
                m_connectionController.CheckException(ex, ResourceLoaderStr.GetString("OpReadRaw"));
            }
        }
    }
}
