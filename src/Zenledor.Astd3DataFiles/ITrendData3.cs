namespace Zenledor.Astd3DataFiles {

    using System;   // All of the various exceptions in C#
    using System.Collections.Generic;   // List<T>
    using System.Collections.ObjectModel;   // For Collection
	using System.Runtime.InteropServices;   // For Interfaces

    /// <summary>
    /// Holds the element values of one trend, and optionally validity and machine-state bytes for
    /// the same elements.
    /// </summary>
    [Guid("B7D54B1C-304C-4f3b-8C80-CFE4E399F626")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface ITrendData3 {

        /// <summary>
        /// Содержит ли класс данные валидностей
        /// </summary>
        bool HaveValidities { get; }

        /// <summary>
        /// Содержит ли класс данные состояний машин
        /// </summary>
        bool HaveStates { get; }

        /// <summary>
        /// Установить значения элементов тренда
        /// </summary>
        void SetValues(float[] values);
        /// <summary>
        /// Each overload takes the array for one element type. The type to use should follow the
        /// trend's TrendDataType.
        /// </summary>
        void SetValues(Int16[] values);
        void SetValues(UInt16[] values);
        void SetValues(byte[] values);
        void SetValues(sbyte[] values);
        void SetValues(Int32[] values);
        void SetValues(UInt32[] values);
        /// <summary>
        /// Int64 values are used for date-time trends, as GetDateTimeValues returns Int64.
        /// </summary>
        void SetValues(Int64[] values);

        /// <summary>
        /// Установить данные валидности
        /// </summary>
        void SetValidities(sbyte[] validities);

        /// <summary>
        /// Установить данные состояний машины
        /// </summary>
        void SetStates(sbyte[] states);

        /// <summary>
        /// Вставить значения элементов в цепочку, с указанной позиции
        /// </summary>
        void InsertValues(float[] values, UInt32 startIndex);
        /// <summary>
        /// The start position is unsigned, so a negative index cannot be passed. The overloads
        /// follow the same element types as SetValues.
        /// </summary>
        void InsertValues(Int16[] values, UInt32 startIndex);
        void InsertValues(Int32[] values, UInt32 startIndex);
        void InsertValues(UInt16[] values, UInt32 startIndex);
        void InsertValues(UInt32[] values, UInt32 startIndex);
        void InsertValues(byte[] values, UInt32 startIndex);
        void InsertValues(sbyte[] values, UInt32 startIndex);
        /// <summary>
        /// Inserts Int64 date-time values, the same as the matching SetValues overload.
        /// </summary>
        void InsertValues(Int64[] values, UInt32 startIndex);

        /// <summary>
        /// Вставить данные валидности в с указанной позиции
        /// </summary>
        void InsertValidities(sbyte[] validities, UInt32 startIndex);

        /// <summary>
        /// Вставить информацию о состоиниях машины, начиная с указанной позиции
        /// </summary>
        void InsertStates(sbyte[] states, UInt32 startIndex);

        /// <summary>
        /// Получить значения элементов
        /// </summary>
        float[] GetFloatValues();
        /// <summary>
        /// Each getter returns the values as one element type. Call the getter that matches the
        /// trend's TrendDataType.
        /// </summary>
        byte[] GetByteValues();
        sbyte[] GetSByteValues();
        Int16[] GetInt16Values();
        UInt16[] GetUInt16Values();
        Int32[] GetInt32Values();
        UInt32[] GetUInt32Values();
        /// <summary>
        /// Date-time values are returned as Int64, not as DateTime.
        /// </summary>
        Int64[] GetDateTimeValues();

        /// <summary>
        /// Получить значения данных валидностей
        /// </summary>
        sbyte[] GetValidities();

        /// <summary>
        /// Получить данные состояний машины
        /// </summary>
        sbyte[] GetStates();
    }
}
