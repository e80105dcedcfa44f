namespace Zenledor.Astd3DataFiles {

    using System;                               // Управляемые типы framework
    using System.Collections.Generic;           // List<T>
	using System.Runtime.InteropServices;   // Для интерфейсов
	using Astd3DataFileLib;
	using Zenledor.DomainObjects;

    /// <summary>
    /// Интерфейс для файла данных машины ITND64
    /// </summary>
	[Guid("E0B1DC71-7108-45f1-BAB9-4F31E85C7F1E")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	[ComVisible(true)]
	public interface ITndFile3 {

		// System layer
        /// <summary>
        /// Идентификатор контроллера, от которого получены данные
        /// </summary>
        ASTD3_SYSTEM_ID SystemID { get; set; }

        /// <summary>
        /// Идентификатор части данных среза, которая получена этим контроллером.
        /// </summary>
        Guid SliceID { get; set; }
        
        /// <summary>
        /// Идентификатор машины
        /// </summary>
		UInt32 MachineID { get; set; }

        /// <summary>
        /// Уникальный идентификатор машины
        /// </summary>
		Guid MachineUniqueID { get; set; }

        /// <summary>
        /// Имя машины
        /// </summary>
		string MachineName { get; set; }
        
        /// <summary>
        /// Признак записи состояния запуска машины
        /// </summary>
		bool HasRunningState { get; set; }

		/// <summary>
		/// Класс состояния машины
		/// </summary>
		/// <value>The machine state.</value>
		MachineStateTypes MachineState { get; set; }
        
        /// <summary>
		/// Начальная дата записи - дата-время первой цепочки в файле
		/// </summary>
		/// <value>The begin time.</value>
		DateTime BeginTime { get; }

        /// <summary>
        /// Конечная дата записи - дата-время последней цепочки
        /// </summary>
        /// <value>The end time.</value>
		DateTime EndTime { get; }

        /// <summary>
        /// Шаг записи цепочек
        /// </summary>
        long TimeStep { get; }

        /// <summary>
        /// Количество цепочек в файле
        /// </summary>
        int TrendCount { get; }

        /// <summary>
        /// Теги параметров
        /// </summary>
        IList<IParamTag3> ParamTags { get; }

        /// <summary>
        /// Семейства тегов
        /// </summary>
        IList<IFamily3> Families { get; }

        /// <summary>
        /// Получить тег параметра по его индексу
        /// </summary>
        /// <param name="index">индекс</param>
        /// <param name="paramTag">тег параметра</param>
        void GetParamTag(int index, out IParamTag3 paramTag);

        /// <summary>
        /// Получить семейство тегов по его индексу
        /// </summary>
        /// <param name="index">индекс</param>
        /// <param name="family">семейство тегов</param>
        void GetFamily(int index, out IFamily3 family);

        /// <summary>
        /// Opens the named file in the given mode from Astd3DataFileLib.
        /// </summary>
        void Open(string fileName, E_ASTD3_FILE_OPEN_MODE openMode);

        /// <summary>
        /// Closes the file that Open opened.
        /// </summary>
        void Close();


        /// <summary>
        /// Создать цепочку
        /// </summary>
        void CreateTrend(int valuesCount, BandTypes bandType, TrendTypes trendType, DataTypes TrendDataType,
            out IParamTag3 paramTag, out ITrendDescriptor3 trendDescriptor, out ITrendData3 trendData);
 
        /// <summary>
        /// Получить дескриптор цепочки
        /// </summary>
        ITrendDescriptor3 GetTrendDescriptor(int trendIndex);
        
        /// <summary>
        /// Получить данные цепочки
        /// </summary>
        ITrendData3 GetTrendData(int trendIndex);

        /// <summary>
        /// Получить индекс тенденции по ее идентификатору
        /// </summary>
        int GetIndexByTag(long tagID);
         
        /// <summary>
        /// Создать семейство
        /// </summary>
         IFamily3 CreateFamily();
    }
}
