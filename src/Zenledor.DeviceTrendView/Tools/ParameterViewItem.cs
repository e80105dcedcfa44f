/*
 * Pairs a parameter id with a display name for list-style controls.
 */
#region Using Directives

using System;

#endregion

namespace Zenledor.DeviceTrendView.Tools {
    internal sealed class ParameterViewItem {
        public ParameterViewItem( UInt32 id, String name ) {
            m_Id = id;
            m_Name = name;
        }

        public UInt32 Id {
            get { return m_Id; }
        }

        #region Overrides

        /// <summary>
        /// Returns the name, so list controls that display ToString show it.
        /// </summary>
        public override String ToString() {
            return m_Name;
        }

        #endregion

        #region Data members

        private readonly UInt32 m_Id;        
        private readonly String m_Name;

        #endregion
    }
}
