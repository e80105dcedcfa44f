namespace Zenledor.VDEConnectivity
{
    using System;

    using VDEFacade;

    /// <summary>
    /// Класс для представления команд выполнения периодических знаочений.
    /// </summary>
    /// <CreatedDate>24.03.2020</CreatedDate>
    /// <OR>3428-00-009.020.001</OR>
    [Serializable]
    public class PeriodicCommandDO: IEquatable<PeriodicCommandDO>
    {
        /// <summary>
        /// Тип операций на удаленной системе для получения значений.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public enum OperationTypes
        {
            /// <summary>
            /// Тип операции нетипизирован.
            /// </summary>
            /// <CreatedDate>25.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            Undefined = -1,

            /// <summary>
            /// Тип операции - получение метаданных для желаемой записи устройства.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            GetDeviceFileMetaData = 1,

            /// <summary>
            /// Тип операции - получение метаданных для загруженных с устройства сеансов.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            GetSeanceMetaDataList = 2,

            /// <summary>
            /// Тип операции - получение метаданных для всех записей, оставшихся на устройстве.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            GetDeviceMemoryInfo = 3,

            /// <summary>
            /// Тип операции - получение метаданных для сеанса, производимого в данный момент.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            GetExecutingSeanceMetaData = 4,
            Empty = Undefined,
            GetDeviceMemoryInfoData = GetDeviceMemoryInfo,
            GetDeviceCurrentSeanceInfo = GetExecutingSeanceMetaData,
            GetSeanceList = GetSeanceMetaDataList,
        }

        /// <summary>
        /// Состояния операций.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public enum OperationStatuses
        {
            /// <summary>
            /// Тип операции нетипизирован.
            /// </summary>
            /// <CreatedDate>25.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            Undefined = -1,

            /// <summary>
            /// Тип операции - создание итерационной операции.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            CreateOperation = 0,

            /// <summary>
            /// Тип операции - сброс взвешенных данных, полученных на операции (от выполнения команды до перехода операции в статус уничтожения).
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            ResetData,

            /// <summary>
            /// Тип операции - приостановка операции до дальнейшего извещения.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            SuspendOperation,

            /// <summary>
            /// Тип операции - уничтожение операции и всех её данных.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            DestroyOperation,

            /// <summary>
            /// Тип операции - продолжение операции после приостановки.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            ResumeOperation,
            New = CreateOperation,
            Continued = ResumeOperation,
            Suspended = SuspendOperation,
            CancelPending = DestroyOperation,
            Started = ResetData,
            NewOperation = CreateOperation,
            ExcludeFromPeriodicExecution = DestroyOperation,
        }

        /// <summary>
        /// Результат выполнения периодического запроса.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        [Serializable]
        public class PeriodicResultDO: IEquatable<PeriodicResultDO>
        {
            /// <summary>
            /// Целочисленное представление типа исполняемой операции.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            private readonly int m_OperationType;

            /// <summary>
            /// Инициализация нового экземпляра контейнера, хранящего результат запроса.
            /// </summary>
            /// <param name="operationTypeAsInt">Тип выполняемой операции.</param>
            /// <param name="operationID">Ключ выполняемой операции.</param>
            /// <param name="commandLastModifiedTime">Время актуализации комдны управления итерациями.</param>
            /// <param name="executingStartTime">Время начала выполнения требуемой операции.</param>
            /// <param name="executingEndTime">Время окончания выполнения требуемой операции.</param>
            /// <param name="rezult">Объект, содержащий результаты выполнения операции.</param>
            /// <param name="hasErrors">Признак, указывающий на наличие ошибок выполнения запроса.</param>
            /// <param name="errorText">Описание ошибок, полученных при выполнении запроса.</param>
            /// <exception cref="ArgumentOutOfRangeException">Неверный ключ выполняемой операции. Некорректный период выполнения операции.</exception>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public PeriodicResultDO(int operationTypeAsInt, Guid operationID, DateTime commandLastModifiedTime, DateTime executingStartTime, DateTime executingEndTime, object rezult, bool hasErrors, string errorText)
            {
                if (operationID.Equals(Guid.Empty))
                    throw new ArgumentOutOfRangeException("PeriodicResultDO: Ключ исполняемой операции не может быть null.");

                if (executingStartTime > executingEndTime)
                    throw new ArgumentOutOfRangeException("PeriodicResultDO: Некорректный период выполнения операции.");

                m_OperationType        = operationTypeAsInt;

                OperationID            = operationID;
                CommandLastModifiedTime= commandLastModifiedTime;

                ExecutingStartTime     = executingStartTime;
                ExecutingEndTime       = executingEndTime;

                Result                 = rezult;

                HasErrors              = hasErrors;
                ErrorText              = HasErrors ? errorText : "";
            }

            /// <summary>
            /// Целочисленное представление типа исполняемой операции.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public int OperationTypeAsInt
            {
                get
                { return m_OperationType; }
            }

            /// <summary>
            /// Тип исполняемой операции.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public PeriodicCommandDO.OperationTypes OperationType
            {
                get
                { return (PeriodicCommandDO.OperationTypes) m_OperationType; }
            }

            /// <summary>
            /// Ключ выполняемой операции.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public Guid OperationID
            {
                get;
                private set;
            }

            /// <summary>
            /// Время начала выполнения требуемых действий.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public DateTime ExecutingStartTime
            {
                get;
                private set;
            }

            /// <summary>
            /// Время завершения выполнения требуемых действий.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public DateTime ExecutingEndTime
            {
                get;
                private set;
            }

            /// <summary>
            /// Результаты выполнения удаленной операции.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public object Result
            {
                get;
                private set;
            }

            /// <summary>
            /// Признак наличия ошибок в обрабатываемом запросе.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public bool HasErrors
            {
                get;
                private set;
            }

            /// <summary>
            /// Описание ошибок, полученных при выполнении операции.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public string ErrorText
            {
                get; 
                private set;
            }

            /// <summary>
            /// Время актуализации комдны управления итерациями.
            /// </summary>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public DateTime CommandLastModifiedTime
            {
                get;
                private set;
            }

            #region "IEquatable<PeriodicCommandDO.PeriodicResultDO>"

            /// <summary>
            /// Этот метод определяет равенство.
            /// </summary>
            /// <returns>
            /// True - объекты равны, False - объекты различны.
            /// </returns>
            /// <param name="other">Проверяемый на равенство объект.</param>
            /// <CreatedDate>24.03.2020</CreatedDate>
            /// <OR>3428-00-009.020.001</OR>
            public bool Equals(PeriodicCommandDO.PeriodicResultDO other)
            {
                if (OperationTypeAsInt.Equals(other.OperationTypeAsInt))
                {
                    if (OperationID.Equals(other.OperationID))
                         return CommandLastModifiedTime.Equals(other.CommandLastModifiedTime);
                }

                return false;
            }

            #endregion
        }

        /// <summary>
        /// Целочисленное представление типа выполняемой операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private int m_OperationTypeAsInt = -1;

        /// <summary>
        /// Тип выполняемой операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        [NonSerialized]
        private OperationTypes m_OperationType = OperationTypes.Undefined;

        /// <summary>
        /// Целочисленное представление текущего состояния операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private int m_OperationStatusAsInt;

        /// <summary>
        /// Уникальный идентификатор операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private readonly Guid m_OperationID = Guid.Empty;

        /// <summary>
        /// Время актуализации комдны управления итерациями.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private DateTime m_LastModifiedTime;

        /// <summary>
        /// Создает экземпляр объекта команды выполнения указанной операции.
        /// </summary>
        /// <param name="commandType">Тип добавляемой команды.</param>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public PeriodicCommandDO(OperationTypes commandType)
        {
            if (commandType.Equals(OperationTypes.Undefined))
            {
                 SetUndefinedOperationType();
                 m_OperationType      = OperationTypes.Undefined;
            }
            else
            { 
                 m_OperationTypeAsInt = (int) commandType;
                 m_OperationType      = commandType;
            }
            
            m_OperationID      = Guid.NewGuid();
            m_LastModifiedTime = DateTime.Now;

        } // End PeriodicCommandDO(...)

        /// <summary>
        /// Создает экземпляр объекта команды выполнения указанной операции.
        /// </summary>
        /// <param name="prototype">Копия объекта.</param>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private PeriodicCommandDO(PeriodicCommandDO prototype)
          : this(prototype.OperationType)
        {
            m_OperationID = prototype.OperationID;
        } // End PeriodicCommandDO(...)

        #region "Команда"

        /// <summary>
        /// Тип выполняемой операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public OperationTypes OperationType
        {
            get { return m_OperationType; }
        } // End OperationType

        /// <summary>
        /// Целое значение, отражающее тип комманды.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public int OperationTypeAsInt
        {
            get { return m_OperationTypeAsInt; }
        } // End OperationTypeAsInt

        /// <summary>
        /// Период выполнения повторяемой операции.
        /// Значения: -1 - выполнение операции прекращено до дальнейщего извещения, Int32.MaxValue - выполнение операции бесконечно, x - кол-во миллисекунд.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public int ExecutingPeriod
        {
            get;
            set;
        }

        /// <summary>
        /// Кол-во выполняемых итераций.
        /// Значения: -1 - выполнение операции прекращено до дальнейщего извещения, Int32.MaxValue - выполнение операции бесконечно.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public int IterationCount
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Приоритетность выполнения операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public int Priority
        {
            get;
            set;
        }

        /// <summary>
        /// Уникальный идентификатор операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public Guid OperationID
        {
            get { return m_OperationID; }
        } // End OperationID

        /// <summary>
        /// Получение или изменение состояния операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public OperationStatuses OperationStatus
        {
            get 
            {
                foreach (int val in Enum.GetValues(typeof (OperationStatuses)))
                {
                    if (m_OperationStatusAsInt.Equals(val))
                        return (OperationStatuses) m_OperationStatusAsInt;
                }

                return OperationStatuses.Undefined;
            }

            set { m_OperationStatusAsInt = (int) value; }
        } // End OperationStatus

        /// <summary>
        /// Время актуализации комдны управления итерациями.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public DateTime LastModifiedTime
        {
            get { return m_LastModifiedTime; }
        } // End LastModifiedTime

        /// <summary>
        /// Объект транспортных данных периодической операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public object OperationData
        {
            get;
            set;
        } = null;

        /// <summary>
        /// Метод создает копию переданного объекта.
        /// </summary>
        /// <param name="prototype">Копия объекта.</param>
        /// <returns>Созданная копия объекта в памяти.</returns>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public static PeriodicCommandDO CreateNewCommandFrom(PeriodicCommandDO prototype)
        {
            if (prototype == null)
                return null;

            return new PeriodicCommandDO(prototype);
        } // End CreateNewCommandFrom(...)

        /// <summary>
        /// Обновление времени актуализации команды.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public void ResetCommandCreatedTime()
        {
            m_LastModifiedTime = DateTime.Now;
        } // End ResetCommandCreatedTime(...)

        /// <summary>
        /// Метод копирует параметры свойств в другой объект.
        /// Осуществляется копирование только тех объектов, ключи которых совпадают.
        /// </summary>
        /// <param name="other">Объект, свойства которого назначаются равными свойствам другого объекта.</param>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public void SetPropertiesTo(PeriodicCommandDO other)
        {
            if (!OperationID.Equals(other.OperationID) || !OperationType.Equals(other.OperationType))
                return;

            other.m_OperationStatusAsInt = m_OperationStatusAsInt;
            other.m_LastModifiedTime     = m_LastModifiedTime;
            other.ExecutingPeriod        = ExecutingPeriod;
            other.IterationCount         = IterationCount;
            other.Priority               = Priority;
            other.OperationData          = OperationData;
        } // End SetPropertiesTo(...)

        /// <summary>
        /// Установка внутренних признаков нетипизированной операции.
        /// </summary>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        protected void SetUndefinedOperationType()
        {
            m_OperationTypeAsInt = -1;
        } // End SetUndefinedOperationType()

        /// <summary>
        /// Метод, вызываемый после процесса десериализации объекта.
        /// </summary>
        /// <param name="context">Объект StreamingContext, описывающий источник и пункт назначения для данного сериализованного потока.</param>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        [System.Runtime.Serialization.OnDeserialized()]
        private void _SetOperationTypes(System.Runtime.Serialization.StreamingContext context)
        {
            foreach (int val in Enum.GetValues(typeof(OperationTypes)))
            {
                if (m_OperationTypeAsInt.Equals(val))
                {
                    m_OperationType = (OperationTypes)m_OperationTypeAsInt;
                    return;
                }
            }

            m_OperationType = OperationTypes.Undefined;
        } // End _SetOperationTypes(...)

        #endregion

        #region "IEquatable<PeriodicCommandDO>"

        /// <summary>
        /// Этот метод определяет равенство.
        /// </summary>
        /// <returns>
        /// True - объекты равны, False - объекты различны.
        /// </returns>
        /// <param name="other">Проверяемый на равенство объект.</param>
        /// <CreatedDate>24.03.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public bool Equals(PeriodicCommandDO other)
        {
            return m_OperationID.Equals(other.m_OperationID) && m_LastModifiedTime.Equals(other.m_LastModifiedTime);
        } // End Equals(...)

        #endregion
    } // End PeriodicCommandDO

} // End namespace
