/*
 * Defines periodic operations that answer device queries through the business logic, along with an
 * older reader base class. BusinessLogicPeriodicOperation takes the BusinessLogic and
 * OperationHandler from the interaction objects, and each derived operation checks its command
 * type and the type of its OperationData when it is built. Each Execute accepts only
 * ParamsEDEventArgs input. It returns Skipped for non-data events or for another device's GUID,
 * and otherwise calls the business logic and stores a PeriodicResultDO in m_Result. Exceptions
 * from that call become Skipped, while wrong input types throw. ExceptionSubstitutionOperation
 * does no device work and only reports its stored error text.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;



namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Устаревшая штука...
	/// </summary>
	abstract class BusinessLogicDataReader : IDisposable
	{
		/// <summary>
		/// Business-logic object fixed at construction for the lifetime of the reader.
		/// </summary>
		protected readonly BusinessLogic m_BusinessLogic;

		/// <summary>
		/// Assigned only through OperationHandlerInitialize, so it stays null until that has been
		/// called.
		/// </summary>
		protected OperationHandler m_CurrentHandler;

		protected BusinessLogicDataReader( BusinessLogic businessLogic )
		{
			m_BusinessLogic = businessLogic;
		}

		protected void OperationHandlerInitialize( OperationHandler currentHandler )
		{
			// A null handler is rejected before assignment, so a failed call leaves any previously
			// set handler unchanged.
			if ( currentHandler == null )
			{
				throw new ArgumentNullException( "BusinessLogicDataReader: currentHandler не может быть null" );
			}

			m_CurrentHandler = currentHandler;
		}

		#region IDisposable Members

		/// <summary>
		/// Does nothing here; it is virtual so a derived reader can add its own cleanup.
		/// </summary>
		public virtual void Dispose()
		{
		}

		#endregion
	}

	/// <summary>
	/// Operation that stands in for a failed one: it runs no query and only reports the error text
	/// it was created with.
	/// </summary>
	class ExceptionSubstitutionOperation : PeriodicOperationsWorkSpace.PeriodicOperation
	{
		public ExceptionSubstitutionOperation( PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, params object[] interactionData )
			: base( commandDO, operationDispatcher, interactionData )
		{
			// The first interaction object supplies the text, so an empty array or a null first
			// element makes construction throw.
			m_ErrorText = interactionData[ 0 ].ToString();
		}

		/// <summary>
		/// Weight 0, the lowest among the operations here; the others report 1, 2, or a computed
		/// value of at least 2.
		/// </summary>
		public override uint Weight
		{
			get { return 0; }
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses InitializeOperation()
		{
			return OperationStatuses.Ready;
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses Execute( object inputData )
		{
			// The data slot is null and the flag is true with the stored text, whereas the query
			// operations pass false and an empty string.
			m_Result = new PeriodicCommandDO.PeriodicResultDO( m_CommandDO.OperationTypeAsInt, m_CommandDO.OperationID, m_CommandDO.LastModifiedTime,
					m_PreviousStartTime, DateTime.Now, null, true, m_ErrorText );

			// Returns NeedsToRemove instead of Ready, unlike every other Execute in this file.
			return OperationStatuses.NeedsToRemove;
		}
	}

	/// <summary>
	/// Вид операции, выполняемой периодически TimedUpdateRecurrentCallbacker-ом. Она может использовать
	/// работу с бизнес-логикой - это отличает её от родительской операции с периодически выполняемыми командами.
	/// </summary>
	abstract class BusinessLogicPeriodicOperation : PeriodicOperationsWorkSpace.PeriodicOperation
	{
		/// <summary>
		/// Both references are readonly and are set only by the constructor's scan of the
		/// interaction objects.
		/// </summary>
		protected readonly BusinessLogic m_BusinessLogic;
		protected readonly OperationHandler m_CurrentHandler;

		public BusinessLogicPeriodicOperation( PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, object[] interactionData )
			: base( commandDO, operationDispatcher, interactionData )
		{
			if ( interactionData == null )
			{
				throw new ArgumentNullException( "BisnessLogicPeriodicOperation: Массив объектов взаимодействия не может отсутствовать." );
			}

			// Scan rule: the first BusinessLogic and the first OperationHandler in the array win,
			// and later duplicates and null elements are ignored because "is" is false for null.
			bool bBusinessLogicIsFound = false;
			bool bOperationHandlerIsFound = false;
			//перебираем массив объектов взаимодействия
			foreach ( object interactionDataElement in interactionData )
			{
				//если нужная информация ещё не найдена...
				if ( !bBusinessLogicIsFound && ( interactionDataElement is BusinessLogic ) )
				{
					m_BusinessLogic = (BusinessLogic)interactionDataElement;
					bBusinessLogicIsFound = true;
				}

				// Not an else branch, so one element is tested against both types.
				if ( !bOperationHandlerIsFound && ( interactionDataElement is OperationHandler ) )
				{
					m_CurrentHandler = (OperationHandler)interactionDataElement;
					bOperationHandlerIsFound = true;
				}

				//попав сюда, мы уже найдём всё, что нам нужно
				if ( bBusinessLogicIsFound )
				{
					// The loop stops as soon as both references are found, so elements after that
					// point are never inspected.
					if ( bOperationHandlerIsFound )
					{
						break;
					}
				}
			}
			// A missing reference throws ArgumentOutOfRangeException, so every constructed
			// operation has both fields non-null.
			if ( !bBusinessLogicIsFound )
			{
				throw new ArgumentOutOfRangeException( "BisnessLogicPeriodicOperation: Отсутствует ссылка на BusinessLogic." );
			}
			if ( !bOperationHandlerIsFound )
			{
				throw new ArgumentOutOfRangeException( "BisnessLogicPeriodicOperation: Отсутствует ссылка на OperationHandler." );
			}
		}
	}

	class GetDeviceFileMetaDataOperation : BusinessLogicPeriodicOperation
	{
		/// <summary>
		/// Floor for the weight computed in Execute.
		/// </summary>
		private const uint WEIGHT_MIN_VALUE = 2;
		/// <summary>
		/// Weight reported before the first successful Execute, since nothing is known yet about
		/// the result size.
		/// </summary>
		private const uint START_WEIGHT = 10;

		private readonly DeviceFileMetaDataQueryDO m_QueryParameters;
		/// <summary>
		/// The only mutable weight in this file; Execute recomputes it from the number of files
		/// read.
		/// </summary>
		private uint m_Weight;

		public GetDeviceFileMetaDataOperation( PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, object[] interactionData )
			: base( commandDO, operationDispatcher, interactionData )
		{
			// The command must be of the matching operation type, otherwise construction fails
			// before any data is read.
			if ( !commandDO.OperationType.Equals( PeriodicCommandDO.OperationTypes.GetDeviceFileMetaData ) )
			{
				throw new ArgumentOutOfRangeException( "GetDeviceFileMetaDataOperation: Несоответствие типа формируемой операции." );
			}

			// "as" yields null for the wrong type as well as for missing data, and both cases end
			// in ArgumentNullException.
			m_QueryParameters = commandDO.OperationData as DeviceFileMetaDataQueryDO;

			if ( m_QueryParameters == null )
			{
				throw new ArgumentNullException( "GetDeviceFileMetaDataOperation: Тип исходных данных для операции не соответствует типу DeviceFileMetaDataQueryDO." );
			}

			m_Weight = START_WEIGHT;
		}

		public override uint Weight
		{
			get { return m_Weight; }
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses InitializeOperation()
		{
			// Sets up the shared FileMetaDataReader with this query and handler; Execute later
			// reads metadata from that same reader.
			m_BusinessLogic.FileMetaDataReader.Initialize( m_QueryParameters, m_CurrentHandler );

			return OperationStatuses.Ready;
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses Execute( object inputData )
		{
			ParamsEDEventArgs paramsED = inputData as ParamsEDEventArgs;

			// Wrong input types throw, and this check sits outside the try block, so the exception
			// reaches the caller instead of becoming Skipped.
			if ( paramsED == null )
			{
				throw new ArgumentOutOfRangeException( "GetDeviceFileMetaDataOperation: Входные данные - не из экспресс-диагностики!" );
			}

			//если мы получили не данные, а что-то другое, то нам это никаким боком...
			if ( !paramsED.DataType.Equals( ParamsEDArgsType.Data ) )
			{
				return OperationStatuses.Skipped;
			}

			//если id устройства, от которого пришли данные экспресс-диагностики, не совпадает с тем, для которого
			//мы попросили прочитать список файлов, то нам это тоже никаким боком...
			if ( !paramsED.DeviceGuid.Equals( m_QueryParameters.DeviceID ) )
			{
				// Events from other devices are ignored, so only data from the queried DeviceID
				// produces a result.
				return OperationStatuses.Skipped;
			}

			try
			{
				// Copies the enumeration into a list so the result holds a fixed snapshot and the
				// count can be taken for the weight.
				List<DeviceFileMetaDataDO> listResult = new List<DeviceFileMetaDataDO>();

				foreach ( DeviceFileMetaDataDO fileMetaData in m_BusinessLogic.FileMetaDataReader.GetFileMetaDatas() )
				{
					listResult.Add( fileMetaData );
				}

				m_Result = new PeriodicCommandDO.PeriodicResultDO( m_CommandDO.OperationTypeAsInt, m_CommandDO.OperationID, m_CommandDO.LastModifiedTime,
					m_PreviousStartTime, DateTime.Now, listResult, false, "" );

				// Integer division, then clamped to at least 2: 95 files give 95/30 = 3 and a
				// weight of 3, while 40 files give 1, raised to 2.
				uint weight = (uint)( listResult.Count / 30 );

				m_Weight =  ( weight > WEIGHT_MIN_VALUE ) ? weight : WEIGHT_MIN_VALUE;

				return OperationStatuses.Ready;
			}
			catch
			{
				// Any failure while reading or building the result leaves m_Result and m_Weight as
				// they were and reports Skipped.
				return OperationStatuses.Skipped;
			}
		}
	}

	/// <summary>
	/// Получить список мета-данных сеансов, сохранённых в памяти прибора.
	/// Периодическая операция.
	/// </summary>
	class GetSeanceMetaDataListOperation : BusinessLogicPeriodicOperation
	{
		/// <summary>
		/// Carries the DeviceID used to filter events and the ProgramID passed on to GetSeanceList.
		/// </summary>
		private readonly DeviceMetaDataDO m_DeviceMetaDataDO;

		public GetSeanceMetaDataListOperation( PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, object[] interactionData )
			: base( commandDO, operationDispatcher, interactionData )
		{
			if ( !commandDO.OperationType.Equals( PeriodicCommandDO.OperationTypes.GetSeanceMetaDataList ) )
			{
				throw new ArgumentOutOfRangeException( "GetSeanceMetaDataListOperation: Несоответствие типа формируемой операции." );
			}

			m_DeviceMetaDataDO = commandDO.OperationData as DeviceMetaDataDO;

			if ( m_DeviceMetaDataDO == null )
			{
				throw new ArgumentNullException( "GetSeanceMetaDataListOperation: Тип исходных данных для операции не соответствует типу DeviceMetaDataDO." );
			}
		}

		/// <summary>
		/// Fixed weight of 2, not dependent on how many seances are returned.
		/// </summary>
		public override uint Weight
		{
			get { return 2; }
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses InitializeOperation()
		{
			return OperationStatuses.Ready;
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses Execute( object inputData )
		{
			ParamsEDEventArgs paramsED = inputData as ParamsEDEventArgs;

			if ( paramsED == null )
			{
				throw new ArgumentOutOfRangeException( "GetSeanceMetaDataListOperation: Входные данные - не из экспресс-диагностики!" );
			}

			//если мы получили не данные, а что-то другое, то нам это никаким боком...
			if ( !paramsED.DataType.Equals( ParamsEDArgsType.Data ) )
			{
				return OperationStatuses.Skipped;
			}

			//если id устройства, от которого пришли данные экспресс-диагностики, не совпадает с тем, для которого
			//мы попросили прочитать список сеансов, то нам это тоже никаким боком...
			if ( !paramsED.DeviceGuid.Equals( m_DeviceMetaDataDO.DeviceID ) )
			{
				return OperationStatuses.Skipped;
			}

			try
			{
				SeanceDescriptionDO[] arrSeanceDataDescription = null;
				bool bIsDisconnected = false;

				// The false argument is passed the same way by the file-metadata, memory-info and
				// executing-seance calls below.
				m_BusinessLogic.GetSeanceList( m_CurrentHandler.CurrentClientHandler,
					m_DeviceMetaDataDO.DeviceID, m_DeviceMetaDataDO.ProgramID, false, out arrSeanceDataDescription, out bIsDisconnected );

				// A null list is replaced with an empty array, so the result always carries an
				// array and never null.
				if ( arrSeanceDataDescription == null )
				{
					arrSeanceDataDescription = new SeanceDescriptionDO[ 0 ];
				}

				m_Result = new PeriodicCommandDO.PeriodicResultDO( m_CommandDO.OperationTypeAsInt, m_CommandDO.OperationID, m_CommandDO.LastModifiedTime,
					m_PreviousStartTime, DateTime.Now, arrSeanceDataDescription, false, "" );

				return OperationStatuses.Ready;
			}
			catch
			{
				// Exceptions from GetSeanceList are swallowed here, and the operation reports
				// Skipped.
				return OperationStatuses.Skipped;
			}
		}
	}

	/// <summary>
	/// Получить информацию о памяти прибора.
	/// Периодическая операция
	/// </summary>
	class GetDeviceMemoryInfoDataOperation : BusinessLogicPeriodicOperation
	{
		/// <summary>
		/// Only its DeviceID is used, both to filter events and for the memory-info read.
		/// </summary>
		private readonly SeanceMetaDataBaseDO m_SeanceMetaDataBaseDO;

		public GetDeviceMemoryInfoDataOperation( PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, object[] interactionData )
			: base( commandDO, operationDispatcher, interactionData )
		{
			if ( !commandDO.OperationType.Equals( PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo ) )
			{
				throw new ArgumentOutOfRangeException( "GetDeviceMemoryInfoDataOperation: Несоответствие типа формируемой операции." );
			}

			m_SeanceMetaDataBaseDO = commandDO.OperationData as SeanceMetaDataBaseDO;

			if ( m_SeanceMetaDataBaseDO == null )
			{
				throw new ArgumentNullException( "GetDeviceMemoryInfoDataOperation: Тип исходных данных для операции не соответствует типу SeanceMetaDataBaseDO." );
			}
		}

		/// <summary>
		/// Fixed weight of 1, the lowest among the query operations here.
		/// </summary>
		public override uint Weight
		{
			get { return 1; }
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses InitializeOperation()
		{
			return OperationStatuses.Ready;
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses Execute( object inputData )
		{
			ParamsEDEventArgs paramsED = inputData as ParamsEDEventArgs;

			if ( paramsED == null )
			{
				throw new ArgumentOutOfRangeException( "GetDeviceMemoryInfoDataOperation: Входные данные - не из экспресс-диагностики!" );
			}

			//если мы получили не данные, а что-то другое, то нам это никаким боком...
			if ( !paramsED.DataType.Equals( ParamsEDArgsType.Data ) )
			{
				return OperationStatuses.Skipped;
			}

			//если id устройства, от которого пришли данные экспресс-диагностики, не совпадает с тем, для которого
			//мы попросили прочитать информацию о памяти, то нам это тоже никаким боком...
			if ( !paramsED.DeviceGuid.Equals( m_SeanceMetaDataBaseDO.DeviceID ) )
			{
				return OperationStatuses.Skipped;
			}

			try
			{
				DeviceMemoryInfoDO deviceMemoryInfo = null;

				// deviceMemoryInfo goes into the result as the call leaves it, and no substitute
				// is made for null.
				m_BusinessLogic.ReadDeviceMemoryInfo( m_CurrentHandler.CurrentClientHandler,
					m_SeanceMetaDataBaseDO.DeviceID, false, out deviceMemoryInfo );

				m_Result = new PeriodicCommandDO.PeriodicResultDO( m_CommandDO.OperationTypeAsInt, m_CommandDO.OperationID, m_CommandDO.LastModifiedTime,
					m_PreviousStartTime, DateTime.Now, deviceMemoryInfo, false, "" );

				return OperationStatuses.Ready;
			}
			catch
			{
				return OperationStatuses.Skipped;
			}
		}
	}

	/// <summary>
	///  Получить информацию об исполняемом сеансе из прибора.
	///	 Периодическая операция
	/// </summary>
	class GetExecutingSeanceMetaDataOperation : BusinessLogicPeriodicOperation
	{
		/// <summary>
		/// Supplies DeviceID for event filtering and, together with ProgramID, the arguments to
		/// GetExecutingSeance.
		/// </summary>
		private readonly DeviceMetaDataDO m_DeviceMetaDataDO;

		public GetExecutingSeanceMetaDataOperation( PeriodicCommandDO commandDO, IPeriodicOperationDispatcher operationDispatcher, object[] interactionData )
			: base( commandDO, operationDispatcher, interactionData )
		{
			if ( !commandDO.OperationType.Equals( PeriodicCommandDO.OperationTypes.GetExecutingSeanceMetaData ) )
			{
				throw new ArgumentOutOfRangeException( "GetExecutingSeanceMetaDataOperation: Несоответствие типа формируемой операции." );
			}

			m_DeviceMetaDataDO = commandDO.OperationData as DeviceMetaDataDO;

			if ( m_DeviceMetaDataDO == null )
			{
				throw new ArgumentNullException( "GetExecutingSeanceMetaDataOperation: Тип исходных данных для операции не соответствует типу DeviceMetaDataDO." );
			}
		}

		public override uint Weight
		{
			get { return 2; }
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses InitializeOperation()
		{
			return OperationStatuses.Ready;
		}

		protected override PeriodicOperationsWorkSpace.PeriodicOperation.OperationStatuses Execute( object inputData )
		{
			ParamsEDEventArgs paramsED = inputData as ParamsEDEventArgs;

			if ( paramsED == null )
			{
				throw new ArgumentOutOfRangeException( "GetExecutingSeanceMetaDataOperation: Входные данные - не из экспресс-диагностики!" );
			}

			//если мы получили не данные, а что-то другое, то нам это никаким боком...
			if ( !paramsED.DataType.Equals( ParamsEDArgsType.Data ) )
			{
				return OperationStatuses.Skipped;
			}

			//если id устройства, от которого пришли данные экспресс-диагностики, не совпадает с тем, для которого
			//мы попросили прочитать исполняемый сеанс, то нам это тоже никаким боком...
			if ( !paramsED.DeviceGuid.Equals( m_DeviceMetaDataDO.DeviceID ) )
			{
				return OperationStatuses.Skipped;
			}

			try
			{
				bool bIsDisconnected = false;
				SeanceDescriptionDO executingSeance = null;

				m_BusinessLogic.GetExecutingSeance( m_CurrentHandler.CurrentClientHandler,
					m_DeviceMetaDataDO.DeviceID, m_DeviceMetaDataDO.ProgramID, false, 
					out executingSeance, out bIsDisconnected );

				// executingSeance is stored as returned, possibly null, unlike the seance list,
				// which is replaced with an empty array.
				m_Result = new PeriodicCommandDO.PeriodicResultDO( m_CommandDO.OperationTypeAsInt, m_CommandDO.OperationID, m_CommandDO.LastModifiedTime,
					m_PreviousStartTime, DateTime.Now, executingSeance, false, "" );

				return OperationStatuses.Ready;
			}
			catch
			{
				return OperationStatuses.Skipped;
			}
		}
	}
}
