using System;

namespace Zenledor.VDEOldDatabaseImport
{
    /// <summary>
    /// Класс для описания прогресса операций
    /// </summary>
    internal class OperationProgress
    {
        /// <summary>
        /// Делегат, обрабатывающий изменения весобщего процесса
        /// </summary>
        public delegate void ProgressChangedDelegate(object sender, ProgressEventArgs e);

        /// <summary>
        /// Backing field for the explicit event so derived code can raise it with the
        /// null-conditional call.
        /// </summary>
        private ProgressChangedDelegate ProgressChangedEvent;

        /// <summary>
        /// Событие, генерирующееся при изменении ProgressBar
        /// </summary>
        public event ProgressChangedDelegate ProgressChanged
        {
            add { ProgressChangedEvent += value; }
            remove { ProgressChangedEvent -= value; }
        }

        private int m_CurrentProgressPercentsInt;
        /// <summary>
        /// The float accumulates fractional increments, while the int holds the last reported whole
        /// percent.
        /// </summary>
        private float m_CurrentProgressPercentsFloat;
        /// <summary>
	    /// Текущий прогресс в процентах.
	    /// </summary>
        protected int CurrentProgress
        {
            get { return m_CurrentProgressPercentsInt; }
            set 
            { 
                m_CurrentProgressPercentsInt = value; 
                m_CurrentProgressPercentsFloat = value;
            }
        }

        private float m_ProgressStart;
        private float m_ProgressMultiplier;

        private float m_ProgressStep;
        private int m_ProgressFinish;
     
        /// <summary>
        /// Initializes the progress with a {[start],[finish]}
        /// </summary>
        /// <param name="interval">[start] и [finish]</param>
        protected void InitProgress(ProgressInterval interval)
        {
            InitProgress(interval, 100);
        }
        /// <summary>
        /// Initializes the progress with a {[start],[finish]}
        /// </summary>
        /// <param name="percentInterval">[start] и [finish]</param>
        protected void InitProgress(ProgressInterval percentInterval, Int32 nSteps)
        {
            this.CurrentProgress = percentInterval.Start;
            // Step per unit of work, e.g. an interval of 40 over 100 steps gives 0.4 percent per
            // step; nSteps of 0 gives infinity.
            m_ProgressStep = Convert.ToSingle(percentInterval.Interval) / nSteps;
            m_ProgressFinish = percentInterval.Finish;
        }
        protected void InitRelativeProgress(float progressMultiplier)
        {
            // Relative progress starts from the current percent, e.g. start 20 with multiplier 0.5
            // and relative value 60 gives 50.
            m_ProgressStart = CurrentProgress;
            m_ProgressMultiplier = progressMultiplier; 
        }
        /// <summary>
        /// Sets next progress step using m_ProgressStep
        /// </summary>
        protected void IncrementProgress()
        {
            FireProgressChangedIncrement(m_ProgressStep);
        }
        /// <summary>
        /// Sets progress step using m_ProgressStep*nSteps
        /// </summary>
        protected void IncrementProgress(float nSteps)
        {
            FireProgressChangedIncrement(m_ProgressStep * nSteps);
        }
        /// <summary>
        /// Finalizes the progress
        /// </summary>
        protected void FinalizeProgress()
        {
            FireProgressChanged(m_ProgressFinish);
        }
        /// <summary>
        /// Generates ProgressChanged event
        /// </summary>
        protected void FireProgressChanged(Int32 percent)
        {
            ProgressChangedEvent?.Invoke(this, new ProgressEventArgs(m_CurrentProgressPercentsInt = percent));
        }
        /// <summary>
        /// Generates ProgressChanged event
        /// </summary>
        protected void FireProgressChangedRelative(float relativePercentValue)
        {
            float newProc = m_ProgressStart + relativePercentValue * m_ProgressMultiplier;
            // An event is raised only when at least one whole percent has passed, to avoid
            // flooding the UI with identical values.
            if (newProc >= m_CurrentProgressPercentsInt + 1)
            {
                // Convert.ToInt32 rounds to nearest with ties to even, so 20.5 reports 20 and 21.5
                // reports 22.
                m_CurrentProgressPercentsInt = Convert.ToInt32(newProc);
                ProgressChangedEvent?.Invoke(this, new ProgressEventArgs(m_CurrentProgressPercentsInt));
            }
        }

        protected void FireProgressChangedIncrement(float incrementValue)
        {
            m_CurrentProgressPercentsFloat += incrementValue;
            // Example: from 10 with step 0.4, the event fires at 11.2 (after 3 steps), reporting
            // 11.
            if (m_CurrentProgressPercentsFloat >= m_CurrentProgressPercentsInt + 1)
            {
                m_CurrentProgressPercentsInt = Convert.ToInt32(m_CurrentProgressPercentsFloat);
                ProgressChangedEvent?.Invoke(this, new ProgressEventArgs(m_CurrentProgressPercentsInt));
            }
        }

        #region Методы

        /// <summary>
	    /// Обработчик события ProgressChanged для любой формы
	    /// </summary>
	    protected void ProgressChangedHandler(object sender, ProgressEventArgs e)
        {
            // Passes on a child operation's percent as this object's own and stores it as the
            // current whole value.
            ProgressChangedEvent?.Invoke(this, new ProgressEventArgs(m_CurrentProgressPercentsInt = e.Percent));
        } 
        #endregion
    }
}
