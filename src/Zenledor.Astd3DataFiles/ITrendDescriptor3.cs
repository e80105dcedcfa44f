namespace Zenledor.Astd3DataFiles {

    using System;                           // Управляемые типы framework
    using System.Collections.Generic;       // List<T>
    using System.Collections.ObjectModel;   // Для Collection

	using System.Runtime.InteropServices;   // Для интерфейсов

	using Astd3DataFileLib;
	using Zenledor.DomainObjects;

    /// <summary>
    /// Интерфейс для дескриптора цепочки
    /// </summary>
    [Guid("3D5B5C75-FF05-4585-9024-30186F24A7C5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface ITrendDescriptor3 {

        /// <summary>
        /// Порядковый номер цепи 
        /// </summary>
        int OrderNumber { get; set; }
        
        
        /// <summary>
        /// Флаг компрессии/декомпрессии цепочки
        /// </summary>
        bool Compressed { get; set; }

        /// <summary>
        /// Шаг записи цепочки
        /// </summary>
        long TimeStep { get; set; }

        /// <summary>
        /// Максимальное количество записей, которые могут быть записаны в цепочке
        /// </summary>
        int MaxValuesCount { get; }
        
        /// <summary>
        /// Размер массива данных, используемый системой
        /// </summary>
        int WriteValuesCount { get; }
        
        
        /// <summary>
        /// Граничные значения определяются в том случае когда значения элементов хранятся как целые
        /// </summary>
        IIntBoundaries IntBoundaries { get; }           // Набор минимальных и максимальных значений
 
        /// <summary>
        /// Граничные значения определяются в том случае, когда значения элементов хранят как float
        /// </summary>
        IFloatBoundaries FloatBoundaries { get; }       // Набор минимальных и максимальных значений

        /// <summary>
        /// Свойства параметра
        /// </summary>

        ParameterProperties PProperties { get; }
        
        /// <summary>
        /// Тип сигнала
        /// </summary>
        SignalTypes SignalType { get; set; }
        
        /// <summary>
        /// Свойства региона, в котором находится цепочка
        /// </summary>
        ParamRegionProperties Region { get; }  
       
        /// <summary>
        /// Тип данных, записанных в цепочку
        /// </summary>
        DataTypes TrendDataType { get; }

        /// <summary>
        /// Тип цепочки
        /// </summary>
        TrendTypes TrendType { get; }

        /// <summary>
        /// Тип полосы, изменение которой записывается в цепочку
        /// </summary>
        BandTypes BandType { get; }
		
        /// <summary>
        /// Краткое описание цепочки
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Создать граничные значения для целочисленных цепочек
        /// </summary>
        void CreateIntBoundaries();

        /// <summary>
        /// Создать граничные значения для цепочек с типом значений float
        /// </summary>
        void CreateFloatBoundaries();
    }

	/// <summary>
	/// Описание того, какие состояния/параметры/фазы записываются в цепочку
	/// </summary>
	
    public enum TrendTypes : short
    {
        /// <summary>
        /// A value of -1 means the type was never set or failed to be set, so it is not a valid
        /// trend type.
        /// </summary>
        TrendTypeUndefined = -1,  	// Некорректный/неустановленный тип цепочки. Возникает при ошибке в приложении. 
		/// <summary>
		/// Used for trends that record a parameter value or a value derived from it.
		/// </summary>
		TrendTypeParameter = 0,	// Цепочка создана для записи значений параметра/произведного значения параметра. 
		/// <summary>
		/// Used for trends that record machine-state values.
		/// </summary>
		TrendTypeState = 1,		// Цепочка создана для записи значений состояния
		/// <summary>
		/// Used for trends that record flag values.
		/// </summary>
		TrendTypeFlag = 2,		// Цепочка создана для записи значений флага. 
		Float = TrendTypeParameter,
		Int = TrendTypeState,
		Bool = TrendTypeFlag,
		DoublePrecise = TrendTypeParameter
    }
}
