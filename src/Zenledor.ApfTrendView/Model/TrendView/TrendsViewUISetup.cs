/*
 * Forwards every image, menu and layout setting of IApftvo_TrendsViewUISetup to the
 * ITrendsViewUISetup given to Initialize. Each member makes one call and passes its argument
 * through unchanged; ShowCheckBoxes assigns a property instead of calling a method. Besides that
 * target the class holds no state, and it keeps no record of earlier settings. Initialize must
 * come before any interface call, because until then every member dereferences a null field.
 */
using System;
using System.Drawing;
using Zenledor.Astd_TndDO;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    // TrendsViewUISetup
    // Управление интерфейсом TrendsView
    internal sealed class TrendsViewUISetup : IApftvo_TrendsViewUISetup
    {
        #region Поля

        /// <summary>
        /// The only state. Every interface member delegates to it, and nothing here checks it for
        /// null.
        /// </summary>
        private ITrendsViewUISetup m_TrendsViewUISetup;

        #endregion


        #region Методы - конструкторы, деструкторы

        // инициализация
        public Boolean Initialize(ITrendsViewUISetup trendsViewUISetup)
        {
            // Stores the target as given. A null is accepted, and a second call replaces the
            // earlier target.
            m_TrendsViewUISetup = trendsViewUISetup;
            // Always true, so callers cannot detect a bad argument from the result.
            return true;
        }

        // деинициализация
        public void _Finalize() { }

        #endregion


        #region Методы - управление элементом управления

        // Загрузка изображений
        void IApftvo_TrendsViewUISetup.LoadImages(TrendsViewImage imageID, Image img)
        { m_TrendsViewUISetup.LoadImages(imageID, img); }

        // Активизация/деактивизация меню прогноза
        void IApftvo_TrendsViewUISetup.EnableMenuPrognosis(bool enabled)
        { m_TrendsViewUISetup.EnableMenuPrognosis(enabled); }

        // Активизация/деактивизация отображения внешнего события
        void IApftvo_TrendsViewUISetup.EnableMenuExternalEvents(bool enabled)
        { m_TrendsViewUISetup.EnableMenuExternalEvents(enabled); }

        // Активизация/деактивизация отображения дискретных трендов
        void IApftvo_TrendsViewUISetup.EnableMenuDiscreteTrends(bool enabled)
        { m_TrendsViewUISetup.EnableMenuDiscreteTrends(enabled); }

        // Активизация/деактивизация гистограмм
        void IApftvo_TrendsViewUISetup.EnableMenuHistogram(bool enabled)
        { m_TrendsViewUISetup.EnableMenuHistogram(enabled); }

        // Активизация/деактивизация меню Экспорт данных в CSV-файлы
        void IApftvo_TrendsViewUISetup.EnableMenuExportCsv(bool enabled)
        { m_TrendsViewUISetup.EnableMenuExportCsv(enabled); }

        // Активизация/деактивизация меню Экспорт данных в файлы Excel
        void IApftvo_TrendsViewUISetup.EnableMenuExportExcel(bool enabled)
        { m_TrendsViewUISetup.EnableMenuExportExcel(enabled); }

        // Задание расположения трендов
        void IApftvo_TrendsViewUISetup.SetSingleTrendLayout(bool single)
        { m_TrendsViewUISetup.SetSingleTrendLayout(single); }

        // Отображение флажков выбора трендов
        void IApftvo_TrendsViewUISetup.ShowCheckBoxes(bool show)
        { m_TrendsViewUISetup.ShowCheckBoxes = show; }

        // Активизация/деактивизация опции "Скрыть не выбранные непрерывные"
        void IApftvo_TrendsViewUISetup.EnableHideUncheckedContinueTrends(bool enabled)
        { m_TrendsViewUISetup.EnableHideUncheckedContinueTrends(enabled); }

        // Активизация/деактивизация опции "Скрыть не выбранные дискретные"
        void IApftvo_TrendsViewUISetup.EnableHideUncheckedDiscreteTrends(bool enabled)
        { m_TrendsViewUISetup.EnableHideUncheckedDiscreteTrends(enabled); }

        #endregion
    }
}
