namespace Zenledor.VDECommonSrv
{
    using System.Drawing.Design;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Преобразователь Tag32
    /// </summary>
    public class Tag32Converter
    {
        #region Константы

        /// <summary>
        /// Первая частота тахоканала Ф1, логический тахоканал 205
        /// </summary>
        private const uint s_F1_FREQUENCY = 205;

        /// <summary>
        /// Номер первой частоты тахоканала
        /// </summary>
        private const int   s_F1_NUMBER    = 1;

        /// <summary>
        /// Вторая частота тахоканала Ф2, логический тахоканал 206
        /// </summary>
        private const uint s_F2_FREQUENCY = 206;

        /// <summary>
        /// Номер второй частоты тахоканала
        /// </summary>
        private const int   s_F2_NUMBER    = 2;

        /// <summary>
        /// Третья частота тахоканала Ф3, логический тахоканал 207
        /// </summary>
        private const uint s_F3_FREQUENCY = 207;

        /// <summary>
        /// Номер третьей частоты тахоканала
        /// </summary>
        private const int   s_F3_NUMBER    = 3;

        /// <summary>
        /// Начало диапазона режимных параметров
        /// </summary>
        private const uint s_SAU_B = 400;

        /// <summary>
        /// Конец диапазона режимных параметров
        /// </summary>
        private const uint s_SAU_E = 499;

        /// <summary>
        /// Начало диапазона виброканалов 1А
        /// </summary>
        public const int s_VIBROINPUT1 = 20000;

        /// <summary>
        /// Смещение между соседними виброканалами в ячейке Tag32
        /// </summary>
        public const int s_OFFSET_VIBROINPUT = 1000;

        /// <summary>
        /// Инкремент Tag32 для данных с разных устройств
        /// </summary>
        private const uint s_DEVICE_TAGS_INCREMENT = 100000;

        #endregion

        #region Статические члены

        /// <summary>
        /// Разделяет Tag32 на тахокод и код устройства и
        /// возвращает true если значение Tag32 отвечает одному из тахопараметров
        /// </summary>
        /// <param name="tag">переменная Tag32</param>
        /// <param name="number">тахопараметр</param>
        /// <returns>если tag содержал тахопараметр - true, иначе - false</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Везде актуально")]
        public static bool SplitTachoParameterTag(uint tag, ref int number)
        {
            // Strips the device part, since each device shifts its tags by 100000. For example,
            // 300206 becomes 206. The same tacho, mode or vibration code is therefore recognised
            // on any device.
            tag %= s_DEVICE_TAGS_INCREMENT;

            // The number is -1 whenever the method returns false, so callers get a defined value
            // even on a miss.
            number = -1;

            switch (tag)
            {
                // Only the three logical tacho channels 205, 206 and 207 match. They map to
                // frequency numbers 1, 2 and 3, and every other code returns false.
                case (s_F1_FREQUENCY):
                    number = s_F1_NUMBER;
                    break;
                case (s_F2_FREQUENCY):
                    number = s_F2_NUMBER;
                    break;
                case (s_F3_FREQUENCY):
                    number = s_F3_NUMBER;
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Разделяет Tag32 на режимкод и код устройства и
        /// возвращает true если значение Tag32 отвечает одному из режимных параметров
        /// </summary>
        /// <param name="tag">переменная Tag32</param>
        /// <param name="number">режимный параметр</param>
        /// <returns>если tag содержал режимный параметр - true, иначе - false</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Везде актуально")]
        public static bool SplitRegimeParameterTag(uint tag, ref int number)
        {
            // Removes the device offset, as in the tacho case, before the range check.
            tag %= s_DEVICE_TAGS_INCREMENT;

            number = -1;

            // Both bounds are inclusive, so codes 400 to 499 give mode parameters.
            if (s_SAU_B <= tag && s_SAU_E >= tag)
            {
                // Numbering starts at one: 400 gives 1 and 499 gives 100.
                number = ((int)tag - (int)s_SAU_B) + 1;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Разделяет Tag32 на виброкод и код устройства
        /// и возвращает true если значение Tag32 отвечает одному из виброкодов
        /// </summary>
        /// <param name="tag">переменная Tag32</param>
        /// <param name="number">виброкод</param>
        /// <returns>если tag содержал виброкод - true, иначе - false</returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "Везде актуально")]
        public static bool SplitVibroParameterTag(uint tag, ref int number)
        {
            // Removes the device offset, so the code is in 0..99999 before the vibration check.
            tag %= s_DEVICE_TAGS_INCREMENT;

            number = -1;

            // Codes below 20000 belong to other kinds of tags and never count as vibration
            // channels.
            if (tag < s_VIBROINPUT1)
            {
                return false;
            }

            // Each channel covers a block of 1000 codes, and integer division picks the block. For
            // example, 22500 gives 2500 / 1000 + 1 = 3, and 20000..20999 all give channel 1. The
            // largest code 99999 gives 80.
            number = (int)(tag - s_VIBROINPUT1) / s_OFFSET_VIBROINPUT + 1;

            return true;
        }

        #endregion
    }
}
