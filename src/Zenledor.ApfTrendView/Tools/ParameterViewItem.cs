using ASTD_TrendsView;

namespace Zenledor.ApfTrendView.Tools
{
    /// <summary>
    /// Вспомогательные типы, характеризующие списки выбора параметров в
    /// экземпляре объекта
    /// <see cref="T:Zenledor.ApfTrendView.ApfTrendViewObject"/>.
    /// </summary>
    sealed internal class ParameterViewItem
    {
        /// <summary>
        /// Both fields are fixed at construction; the item is read-only.
        /// </summary>
        readonly uint m_Id;
        readonly string m_Name;

        /// <summary>Конструктор класса.</summary>
        /// <param name="id">Идентификатор параметра.</param>
        /// <param name="name">Название параметра.</param>
        public ParameterViewItem(uint id, string name)
        {
            m_Id = id;
            m_Name = name;
        }

        /// <summary>
        /// Идентификатор параметра.
        /// </summary>
        public uint Id
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get { return m_Id; }
        }

        /// <summary>
        /// The name is what a list control displays for this item; a null name gives a null display
        /// text.
        /// </summary>
        public override string ToString()
        {
            return m_Name;
        }
    }
}
