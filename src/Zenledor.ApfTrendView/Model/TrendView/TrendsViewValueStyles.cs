/*
 * Passes arrays of value styles for discrete trends through to the ITrendsViewValueStyles set by
 * Initialize. It holds no other state, so Initialize must run before LoadValueStyles is called.
 */
using System;
using Zenledor.Astd_TndDO;

namespace Zenledor.ApfTrendView.Model.TrendView
{
    // TrendsViewValueStyles
    // Стили для дискретных трендов
    internal sealed class TrendsViewValueStyles : IApftvo_TrendsViewValueStyles
    {
        #region Поля

        private ITrendsViewValueStyles m_TrendsViewValueStyles;

        #endregion


        #region Методы - конструкторы, деструкторы

        // инициализация
        public Boolean Initialize(ITrendsViewValueStyles trendsViewValueStyles)
        {
            // Replaces any earlier target, and nothing rejects null here.
            m_TrendsViewValueStyles = trendsViewValueStyles;
            return true;
        }

        // деинициализация
        public void _Finalize()
        { }

        #endregion


        #region Методы - управление

        /// <summary>Загрузка стилей значений.</summary>
        void IApftvo_TrendsViewValueStyles.LoadValueStyles(TrendsViewValueStyle[] items)
        { m_TrendsViewValueStyles.LoadValueStyles(items); }

        #endregion
    }
}
