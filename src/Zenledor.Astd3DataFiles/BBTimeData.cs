/*
 * Holds the two 32-bit operating-time counters, machine time and module time, that a black-box
 * file writes at the start of its data section. Both start at zero, and their setters throw once
 * the owner locks the object through SetModifyFags.
 */
#region Using directives
using Zenledor.AstdFilesCommon;
#endregion

namespace Zenledor.Astd3DataFiles
{
    class BBTimeData : TndBBObjectBase, IBBTimeData
    {
        #region Variables
        private uint m_MachineTime;
        private uint m_ModuleTime;
        #endregion

        #region Constructions/Destruction

        internal BBTimeData(Astd3TndBBFilesBase file)
            : base(file)
        {
            m_MachineTime = 0;
            m_ModuleTime = 0;
        }
        #endregion

        #region IBBTimeData methods
        public uint MachineTime
        {
            get
            {
                return m_MachineTime;
            }
            set
            {
                CheckModify();
                m_MachineTime = value;
            }
        }

        public uint ModuleTime
        {
            get
            {
                return m_ModuleTime;
            }
            set
            {
                CheckModify();
                m_ModuleTime = value;
            }
        }
        #endregion
    }
}
