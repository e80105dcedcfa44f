namespace Zenledor.VDECommonSrv
{
    using System;

    /// <summary>
    /// Преобразователь UInt16 в Single
    /// </summary>
    public class UInt16ToSingleConverter
    {
        #region Статические поля

        /// <summary>
        /// Специфическое значение UInt16, не подлежащее калибровке
        /// </summary>
        private const UInt16 INCORRECT_WORD_PARAM = 65535;

        /// <summary>
        /// Специфическое значение Single, игнорирующее калибровку
        /// </summary>
        private static float s_IncorrectFloatParam = BitConverter.ToSingle(BitConverter.GetBytes(UInt32.MaxValue), 0);

        #endregion

        #region Поля

        /// <summary>
        /// Коэффициент зависимости входа от выхода
        /// </summary>
        private float m_K;

        /// <summary>
        /// Минимальное значение выхода
        /// </summary>
        private float m_OutMin;

        /// <summary>
        /// Минимальное значение входа
        /// </summary>
        private UInt16 m_InMin;

        #endregion

        #region Конструкторы

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="inMin">минимум входа</param>
        /// <param name="inMax">максимум входа</param>
        /// <param name="outMin">минимум выхода</param>
        /// <param name="outMax">максимум выхода</param>
        public UInt16ToSingleConverter(UInt16 inMin, UInt16 inMax, float outMin, float outMax)
        {
            m_OutMin = outMin;
            m_InMin = inMin;

            // The subtraction is done in int, so inMax below inMin gives a negative span instead
            // of wrapping.
            int deltaIn = inMax - inMin;

            // For example, inMin 0, inMax 1000, outMin 0 and outMax 10 give K = 0.01.
            m_K = (outMax - outMin) / deltaIn;

            // Equal input bounds divide by zero and yield infinity or NaN. K is then set to 0, so
            // every reading maps to outMin.
            if (float.IsInfinity(m_K) || float.IsNaN(m_K))
            {
                m_K = 0;
            }
        }

        #endregion

        #region Методы

        /// <summary>
        /// Выполнить преобразование
        /// </summary>
        /// <param name="value">входные данные</param>
        /// <returns>выходные данные</returns>
        public float Convert(UInt16 value)
        {
            // 65535 is the no-data marker and is passed through without calibration. The float
            // with all bits set is a NaN, so an == comparison never matches it.
            if (UInt16ToSingleConverter.INCORRECT_WORD_PARAM == value)
            {
                return s_IncorrectFloatParam;
            }
            // Linear scaling in int and float arithmetic. With the example above, 500 gives 0 +
            // 500 * 0.01 = 5. A value below inMin gives a result below outMin, because the
            // difference is negative rather than wrapped.
            return m_OutMin + (value - m_InMin) * m_K;
        }
        #endregion
    }
}
