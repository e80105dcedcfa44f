using System;
using System.Collections.Generic;
using System.Xml;
using Zenledor.DomainObjects;
using Zenledor.OnlineDevices;
using Zenledor.VD_SCADA_Facade;
using Zenledor.VDEConnectivity;
using SyncWaveData = Zenledor.VD_SCADA_Facade.SyncWaveData;

namespace Zenledor.VDESrv.RT.SCADADrivers
{
	/// <summary>
	/// Класс для получения осциллограмм системы SCADA
	/// </summary>
	internal class OperationOrbit : BaseOperation
	{
		#region Поля

		/// <summary>
		/// The facade is stored twice: OperationOrbit keeps it through IOrbit and OperationParamsED
		/// through IParamsED, so one facade object serves both operations.
		/// </summary>
		private IOrbit m_FacadeOrbit;
		private OrbitCOM_DO m_DataObject;
		private bool m_DataObjectCreated;
		private string m_DeviceCfg;
		private List<ushort> m_VibroChannels;
		private bool m_HasFinished;

		#endregion

		#region Конструкторы

		/// <summary>
		/// Конструктор
		/// </summary>
		public OperationOrbit( string dbName, ClientHandler clientHandler, string deviceName, VDScadaFacade facade, uint deviceIndex ) :
			base( dbName, clientHandler, deviceName, deviceIndex )
		{
			m_FacadeOrbit = facade;
			m_DataObject = null;
			m_DataObjectCreated = false;
			m_DeviceCfg = null;
			m_VibroChannels = new List<ushort>();
			m_HasFinished = false;

			m_SCADAOperationName = ResourceLoaderStr.GetString( "RTName_SCADAOperation_Orbit" );
		}

		#endregion

		#region Методы

		/// <summary>
		/// Абстрактная функция. Выполняет инициализацию операции
		/// </summary>
		protected override void OnInitialize( IAstdDevConverter pIAstdDevConverter, object varParams )
		{
			// The converter must be a ConverterOrbit. Any other type gives null here, and the
			// member access then throws.
			m_DataObject = (pIAstdDevConverter as ConverterOrbit).DataObject;
			m_DeviceCfg = (pIAstdDevConverter as ConverterOrbit).DeviceCfg;
			XmlDocument doc = new XmlDocument();
			
			// Channels are cleared before parsing, so a repeated initialization replaces the list
			// instead of appending duplicates.
			m_VibroChannels.Clear();

			// varParams must be an XML string. A non-string becomes null and LoadXml fails on it.
			doc.LoadXml( varParams as string );
			XmlNodeList nodeList = doc.DocumentElement.SelectNodes( @"VibroChannels/VibroChannel" );
			foreach ( XmlNode node in nodeList )
			{
				// Every VibroChannel node needs a "number" attribute in the range 0 to 65535, or
				// parsing throws.
				ushort channel = ushort.Parse( node.Attributes["number"].Value );
				m_VibroChannels.Add( channel );
			}
		}

		/// <summary>
		/// Абстрактная функция. Выполняет завершение операции
		/// </summary>
		protected override void OnFinalize()
		{
			// If the state query throws, the default state is kept and no cancel is attempted.
			OperationState state = new OperationState();
			
			try
			{
				state = m_FacadeOrbit.GetOrbitOperationState();
			}
			catch( Exception ex )
			{
				ProcessException( ex );
			}

			// A cancel is sent only while the recording is still running. A finished or failed
			// recording is left as it is.
			if ( state.ExecutionState == ExecutionState.StateExecuted )
			{
				try
				{
					m_FacadeOrbit.CancelOrbitAsync();
				}
				catch( Exception ex )
				{
					ProcessException( ex );
				}
			}

			// The loop polls every 100 ms until the recording stops running or
			// WAIT_FOR_CANCEL_INTERVAL elapses. For example, an interval of 1000 gives at most 10
			// polls, and the method then returns even if the recording is still running.
			int delay = 0;
			do
			{
				try
				{
					state = m_FacadeOrbit.GetOrbitOperationState();
				}
				catch( Exception ex )
				{
					ProcessException( ex );
				}
			
				if ( state.ExecutionState != ExecutionState.StateExecuted )
				{
					return;
				}

				System.Threading.Thread.Sleep( 100 );

				delay += 100;
			}
			while( delay < WAIT_FOR_CANCEL_INTERVAL );
		}

		/// <summary>
		/// Абстрактная функция. Выполняет запрос на получение данных от модуля
		/// </summary>
		protected override void OnRequestData( E_ASTDDEV_CMD_STEP_TYPE eCmdStep )
		{
			if ( eCmdStep == E_ASTDDEV_CMD_STEP_TYPE.E_ASTDDEV_CMD_STEP_TYPE_BEGIN )
			{
				// очистка
				((IOrbitCOM_DO)m_DataObject).Clear();
				// Resetting both flags makes the next OnGetData fetch a new recording rather than
				// return the previous one.
				m_DataObjectCreated = false;
				m_HasFinished = false;

				// запрос на осциллограммы
				try
				{
					m_FacadeOrbit.GetOrbitAsync( m_DeviceIndex, m_VibroChannels );
				}
				catch( Exception ex )
				{
					ProcessException( ex );
				}
			}
		}

		/// <summary>
		/// Абстрактная функция. Выполняет получение данных от модуля
		/// </summary>
		protected override void OnGetData( out object ppUnk )
		{
			ppUnk = null;

			// Once the finished result has been returned, later calls give null until a new BEGIN
			// step resets the flag.
			if ( m_HasFinished )
			{
				return; // все данные по осциллограммам получены и отправлены
			}

			OperationState state = new OperationState();

			try
			{
				state = m_FacadeOrbit.GetOrbitOperationState();
			}
			catch( Exception ex )
			{
				ProcessException( ex );
			}

			// в первую очередь проверяется наличие объекта OrbitDO в буфере
			if ( !m_DataObjectCreated )
			{
				// Waveforms are requested while the recording is running as well as after it
				// finishes, so data may be copied before completion. After one successful copy the
				// flag stops any further copies.
				if ( state.ExecutionState == ExecutionState.StateExecuted || state.ExecutionState == ExecutionState.StateFinished )
				{
					VD_SCADA_Facade.OrbitDO orbits = null;
					bool bRes = false;
					try
					{
						bRes = m_FacadeOrbit.GetOrbitDO ( out orbits );
					}
					catch( Exception ex )
					{
						ProcessException( ex );
					}

					// On failure or an exception nothing is copied, and the next call tries again.
					if ( bRes )
					{
						// Дата записи осциллограмм копируется отдельно от осциллограмм
						m_DataObject.DateTime = orbits.DateTime;
					
						// копируются данные по осциллограммам 
						foreach ( KeyValuePair<ushort, float[]> data in orbits.WaveAsFloat )
						{
							((IOrbitCOM_DO)m_DataObject).setWaveData( data.Key, data.Value );
						}

						// копируются данные по синхронным осциллограммам 
						foreach ( KeyValuePair<ushort, SyncWaveData> data in orbits.SyncWave )
						{
							((IOrbitCOM_DO)m_DataObject).setSyncWaveData( data.Key, data.Value.Resolution, data.Value.Data );
						}

						// копируются данные по частоте вращения
						foreach ( KeyValuePair<ushort, float> data in orbits.RP_Hz )
						{
							((IOrbitCOM_DO)m_DataObject).setRotationFrequencies( data.Key, data.Value );
						}

						m_DataObjectCreated = true;
					}
				}
			}

			// Returned as progress: the percentage while running. Returned as the data object:
			// once finished. A failed or cancelled state also reports progress, never data.
			m_HasFinished = state.ExecutionState == ExecutionState.StateFinished; 

			// если данные еще не все получены, то отправляется в клиента класс прогресса ( Percent ) 
			if ( !m_HasFinished )
			{
				ppUnk = new Percent( state.ProgressValue );
			}
			// если все получено, то отправляется в клиента класс DataObject
			else
			{
				ppUnk = m_DataObject; 
			}
		}
		#endregion
	}
}
