using System;
using System.Runtime.InteropServices;          

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Класс для работы с компонентом контроля состояния электротока.
	/// </summary>
    /// <CreatedDate>20.02.2013</CreatedDate>
	/// <OR>3428-00-009.008.005</OR>
    public class PowerUtilites
    {
        /// <summary>
        /// Код статуса выполняемой функции - без ошибок.
        /// </summary>
        /// <CreatedDate>20.02.2013</CreatedDate>
        /// <OR>3428-00-009.008.005</OR>
        private const uint STATUS_SUCCESS = 0;

        /// <summary>
        /// Код запроса времени последнего состояния "спящего режима".
        /// </summary>
        /// <CreatedDate>20.02.2013</CreatedDate>
        /// <OR>3428-00-009.008.005</OR>
        private const int CMD_LAST_SLEEP_TICKS = 15;

        /// <summary>
        /// Код статуса выполняемой функции.
        /// </summary>
        /// <CreatedDate>20.02.2013</CreatedDate>
        /// <OR>3428-00-009.008.005</OR>
        public  uint StatusCode;

        /// <summary>
        /// Описание функции CallNtPowerInformation для DLL powrprof.dll.
        /// </summary>
        /// <param name="InformationLevel">Code of an information.</param>
		/// <param name="lpInputBuffer">()Buffer for an input parametrs.</param>
        /// <param name="nInputBufferSize">Buffer size for an input parametrs.</param>
        /// <param name="lpOutputBuffer">Buffer for ouput parametrs.</param>
        /// <param name="nOutputBufferSize">Buffer size for ouput parametrs.</param>
        /// <CreatedDate>20.02.2013</CreatedDate>
        /// <OR>3428-00-009.008.005</OR>
        [DllImport("powrprof.dll", SetLastError=true)]
        static extern uint CallNtPowerInformation ( 
            int InformationLevel, 
            IntPtr lpInputBuffer, 
            uint nInputBufferSize,
            out UInt64 lpOutputBuffer, 
            uint nOutputBufferSize );

        [DllImport("kernel32.dll")]
        static extern UInt64 GetTickCount64();

        /// <summary>
        /// Метод определяет интервал последнего перехода системы в "спящий режим".
        /// </summary>
        /// <param name="lastSleepTicks">Последний перехода системы в "спящий режим".</param>
        /// <returns>True - ошибки отсуствуют, False - ошибки в параметрах.</returns>
        /// <CreatedDate>20.02.2013</CreatedDate>
        /// <OR>3428-00-009.008.005</OR>
        public bool GetLastSleepTicks( out UInt64 lastSleepTicks)
        {
            StatusCode = CallNtPowerInformation(CMD_LAST_SLEEP_TICKS, IntPtr.Zero, 0, out lastSleepTicks, 8 /*sizeof(UInt64)*/);

            switch (StatusCode)
            {
                case STATUS_SUCCESS: return true;
            }

            return false;
        } // End GetLastSleepTicks(...)

        /// <summary>
        /// Определяет момент последнего перехода системы в "спящий режим".
        /// </summary>
        /// <param name="lastSleepMoment">Момент последнего перехода системы в "спящий режим".</param>
        /// <returns>True - ошибки отсуствуют, False - ошибки в параметрах.</returns>
        /// <CreatedDate>20.02.2013</CreatedDate>
        /// <OR>3428-00-009.008.005</OR>
        public  bool GetLastSleepMoment(out DateTime lastSleepMoment)
        {
            lastSleepMoment = DateTime.MinValue;

            UInt64 curMomentDbl;
            GetLastSleepTicks(out curMomentDbl);

            if (StatusCode != STATUS_SUCCESS)
                return false;

            // Из количества тиков последнего состояния определяем тики от старта прцесса до текущего моменномента времени.
            DateTime initialMoment = DateTime.Now.AddMilliseconds(-(double)GetTickCount64());

            // Вычисляем момент последнего перехода в "спящий режим".
            lastSleepMoment = initialMoment.AddTicks((long) curMomentDbl);

            return true;
        } // End GetLastSleepMoment(...)
    } // End PowerUtilites
} // End namespace
