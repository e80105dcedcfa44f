/*
 * Holds a Guid identifier and a begin/end time pair, set once by the constructor and afterwards
 * readable only through get-only properties, so an instance never changes.
 */
using System;

namespace Zenledor.VDE
{
    /// <summary>
    /// Параметры попадания временного интервала в интервалы валидности эталонной кривой
    /// </summary>
    class ShaftCLRefSliceProps
    {
        private Guid m_Identifier;
        public Guid Identifier {
            get { return m_Identifier; }
        }

        private DateTime m_Begin;
        public DateTime Begin
        {
            get { return m_Begin; }
        }

        private DateTime m_End;
        public DateTime End
        {
            get { return m_End; }
        }

        /// <summary>
        /// Values are stored exactly as passed, with no comparison between begin and end.
        /// </summary>
        public ShaftCLRefSliceProps(Guid id, DateTime begin, DateTime end)
        {
            m_Begin = begin;
            m_End = end;
            m_Identifier = id;
        }
    }
}
