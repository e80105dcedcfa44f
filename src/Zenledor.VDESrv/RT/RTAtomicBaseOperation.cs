using System;
using Zenledor.VDEConnectivity;
using Zenledor.DeviceDataConverters;
using Zenledor.VDFObjects;

namespace Zenledor.VDESrv.RT
{
	/// <summary>
	/// Base of the atomic real-time operations. Each instance gets a new Guid and starts with
	/// weight 1, an Undefined type and m_Executed set to false.
	/// </summary>
	abstract class RTAtomicBaseOperation
	{
		/// <summary>
		/// тип метода для вызова первичного выполнения атомарной операции
		/// </summary>
		/// <param name="provider"></param>
		public delegate void ExecuteMethod( RTAtomicOperationProvider provider );

		//для того, чтобы отличать операции по типу
		public enum RTAtomicOperationTypes
		{ 
			/// <summary>
			/// The only declared value, used as the default type until a subclass assigns its own.
			/// </summary>
			Undefined = -1,
		}

		/// <summary>
		/// Была ли выполнена операция
		/// </summary>
		private Boolean m_Executed;

		private UInt32 m_OperationWeight;

		/// <summary>
		/// Ид операции
		/// </summary>
		protected readonly Guid m_OperationID;

		/// <summary>
		/// Тип операции
		/// </summary>
		protected RTAtomicOperationTypes m_RTAtomicOperationType;
		
		protected RTAtomicBaseOperation()
		{
			m_Executed = false;

			m_OperationID = Guid.NewGuid();

			m_OperationWeight = 1;

			m_RTAtomicOperationType = RTAtomicOperationTypes.Undefined;
		}

		/// <summary>
		/// Вес операции (может быть только положительным и не равным 0)
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public UInt32 OperationWeight
		{
			get { return m_OperationWeight; }
			// Subclasses can change the weight, but 0 is rejected with an exception, so the weight
			// always stays at least 1.
			protected set
			{
				if ( value < 1 )
				{
					throw new ArgumentOutOfRangeException( String.Format( "RTAtomicBaseOperation: Попытка присвоить значение веса операции меньше допустимого - 1. Присваиваемое значение: {0}", value ) );
				}
				m_OperationWeight = value; 
			}
		}
		
		/// <summary>
		/// ID операции
		/// </summary>
		public Guid OperationID
		{
			get { return m_OperationID; }
		}
		
		/// <summary>
		/// Тип атомарной операции
		/// </summary>
		public RTAtomicOperationTypes RTAtomicOperationType
		{
			get { return m_RTAtomicOperationType; }
		}

		/// <summary>
		/// Выполнили ли операцию
		/// </summary>
		public Boolean Executed
		{
			get
			{
				return m_Executed;
			}
		}

		/// <summary>
		/// Первоначальное выполнение операции. И только его, больше нигде этот метод не вызывается!
		/// </summary>
		public abstract ExecuteMethod PrimaryExecute( RTAtomicOperationProvider provider );
	}
}
