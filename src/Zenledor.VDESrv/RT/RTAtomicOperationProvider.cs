/*
 * Turns real-time read commands into atomic operations under a single lock, and holds its own
 * real-time cache repository. For each command's RealTimeCommandType, SubscribeForPeriodicDataFrom
 * asks _CreateOperationFor for an operation. Undefined yields null and is passed over, while any
 * other type throws NotImplementedException.
 */
using System;
using Zenledor.VDEConnectivity;
using System.Collections.Generic;
using Zenledor.DeviceDataConverters;
using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Занимается провайдингом операций
	/// </summary>
	class RTAtomicOperationProvider
	{
		private readonly ServerRealTimeDataCacheRepository m_ServerRealTimeDataCacheRepository;

		/// <summary>
		/// Guards the whole subscription loop, and the same object is passed to
		/// _CreateOperationFor.
		/// </summary>
		private Object m_Locker;

		public RTAtomicOperationProvider()
		{
			m_ServerRealTimeDataCacheRepository = new ServerRealTimeDataCacheRepository();
			m_Locker = new object();
		}

		/// <summary>
		/// Подписаться на периодические данные от переданных источников
		/// </summary>
		/// <param name="dataForCommands">Источники данных - команды чтения данных от устройств</param>
		public void SubscribeForPeriodicDataFrom( IEnumerable<QueryParameterShellDO> dataForCommands )
		{
			lock ( m_Locker )
			{
				foreach ( QueryParameterShellDO commandQueryParameters in dataForCommands )
				{
					// The inner lock on m_Locker is taken again by the same thread, which is
					// allowed because C# monitor locks are reentrant.
					RTAtomicBaseOperation operation = _CreateOperationFor( commandQueryParameters.RealTimeCommandType, m_Locker );
                    if (operation != null)
                    {
                        throw new NotImplementedException();
                    }
				}
			}
		}

		private static RTAtomicBaseOperation _CreateOperationFor( RealTimeCommandTypes realTimeCommandType, Object locker )
		{
			lock ( locker )
			{
				RTAtomicBaseOperation operation = null;
				switch ( realTimeCommandType )
				{
					// Undefined leaves operation null, so the caller skips that command without
					// throwing.
					case RealTimeCommandTypes.Undefined:
						break;
					case RealTimeCommandTypes.Care:
                        throw new NotImplementedException();
					default:
						throw new System.NotImplementedException( String.Format( "ServerRealTimeDataCacheRepository: Для данного типа команды \"{0}\" отсутствует код.", realTimeCommandType ) );
				}
				return operation;
			}
		}
	}

}
