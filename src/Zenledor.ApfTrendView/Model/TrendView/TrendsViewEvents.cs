/*
 * Exposes the trend view's outgoing notifications and export callbacks through
 * IApftvo_TrendsViewEvents. Handlers added to the two interface events are stored in internal
 * delegate fields, which other code in the assembly can read and invoke. The CSV and Excel export
 * delegates are not stored here: they are read from and written to the TrendsView passed to
 * Initialize. Initialize must therefore run before either export property is used, or every access
 * to it throws.
 */
using System;
using Zenledor.Astd_TndDO;
using Astd_TndVO;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    // TrendsViewEvents
    // События TrendsView
    internal sealed class TrendsViewEvents : IApftvo_TrendsViewEvents
    {
        #region Поля

        #region Экспортируемые события

        /// <summary>
        /// Backing delegate for the interface event. It is internal, so code in this assembly can
        /// invoke it directly, and it stays null until a handler is added.
        /// </summary>
        internal Apftvo_TrendsViewOpenViewDelegate OpenView ;
        internal Apftvo_TrendsViewCursorPositionChangedDelegate CursorPositionChanged ;

        #endregion

        /// <summary>
        /// Set only by Initialize; both export properties throw while it is null.
        /// </summary>
        private TrendsView m_Control;                // Объект управления

        #endregion


        #region Методы - конструкторы, деструкторы

        // инициализация
        public Boolean Initialize(TrendsView control)
        {
            // A null control is accepted and still returns true; the failure appears later, at the
            // export properties.
            m_Control = control;

            return true;
        }

        // деинициализация
        public void _Finalize()
        { }

        #endregion


        #region Методы - специальные

        // Переключение отображения представлений
        event Apftvo_TrendsViewOpenViewDelegate IApftvo_TrendsViewEvents.OpenView
        {
            // The explicit accessors route interface subscriptions into the internal field.
            // Removing a handler that was never added leaves the field unchanged.
            add {OpenView += value; }
            remove { OpenView -= value; }
        }

        // Перемещение курсора
        event Apftvo_TrendsViewCursorPositionChangedDelegate IApftvo_TrendsViewEvents.CursorPositionChanged
        {
            add { CursorPositionChanged += value; }
            remove { CursorPositionChanged -= value; }
        }

        // экспорт в CSV
        TrendsViewSaveToCsvDelegate IApftvo_TrendsViewEvents.SaveToCsv
        {
            get
            {
                // Get and set share this guard, so reading or assigning an export delegate before
                // Initialize raises an exception instead of being ignored.
                if (m_Control == null)
                    throw new Exception("m_Control == null");
                else
                    return m_Control.SaveToCsv;
            }

            set
            {
                if (m_Control == null)
                    throw new Exception("m_Control == null");
                else
                    m_Control.SaveToCsv = value;
            }
        }

        // экспорт в Excel
        TrendsViewSaveToExcelDelegate IApftvo_TrendsViewEvents.SaveToExcel
        {
            get
            {
                if (m_Control == null)
                    throw new Exception("m_Control == null");
                else
                    return m_Control.SaveToExcel;
            }

            set
            {
                if (m_Control == null)
                    throw new Exception("m_Control == null");
                else
                    m_Control.SaveToExcel = value;
            }
        }

        #endregion
    }
}
