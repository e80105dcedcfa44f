namespace Zenledor.Astd3DataFiles {

    using System;   // All of the various exceptions in C#
    using System.Collections.Generic;   // List<T>
    using System.Collections.ObjectModel;   // For Collection
	using System.Runtime.InteropServices;   // For Interfaces

    /// <summary>
    /// Минимальное и максимальное значение, определяемое согласно полю
    /// BitsCount структуры ASTD3TREND.DIMENSION и TYPE структуры
    /// ASTD3TREND.TAG для типа значений элементов тренда AS_INT16,
    /// AS_UINT16, AS_INT32, AS_UINT32 и AS_INT8, AS_UINT8 для, например,
    /// состояния.
    /// </summary>
    [Guid("A497FD4B-6B24-43ce-A3AC-AB4207E8296C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    public interface IIntBoundaries { 
        /// <summary>
        /// Минимальное значение элемента тренда
        /// </summary>
        UInt16 MinInt { get; set; }
        /// <summary>
        /// Максимальное значение элемента тренда
        /// </summary>
        UInt16 MaxInt { get; set; }
    }

    /// <summary>
    /// Holds the minimum and maximum element values of an integer trend, and can be locked so that
    /// later writes fail.
    /// </summary>
    internal sealed class IntBoundaries : IIntBoundaries
    {
        private bool m_fCanModify = true;
        /// <summary>
        /// Passing false makes every following MinInt or MaxInt setter throw, and true allows
        /// writes again. New instances start writable.
        /// </summary>
        internal void SetModifyFags(bool fCanModify)
        {
            m_fCanModify = fCanModify;
        }
        /// <summary>
        /// Throws NotSupportedException when modification has been switched off. Both setters call
        /// it before storing the value.
        /// </summary>
        internal void CheckModify()
        {
            if (!m_fCanModify)
            {
                throw new NotSupportedException();
            }
        }
        private UInt16 m_MinInt;
        public UInt16 MinInt
        {
            get { return m_MinInt; }
            set 
            { 
                // The check runs before the assignment, so a locked instance keeps its old
                // minimum.
                CheckModify();
                m_MinInt = value; 
            }
        }
        private UInt16 m_MaxInt;
        public UInt16 MaxInt
        {
            get { return m_MaxInt; }
            set 
            { 
                // The same guard as MinInt. The setter does not check that the maximum is at least
                // the minimum.
                CheckModify();
                m_MaxInt = value; 
            }
        }
    }
}
