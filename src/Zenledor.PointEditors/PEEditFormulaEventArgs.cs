/*
 * Carries the data for a formula-editing event: a Cancel flag, the editor service, a signal type
 * and the formula text, each a plain settable property with no checks.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Zenledor.DomainObjects;

namespace Zenledor.PointEditors
{
    public class PEEditFormulaEventArgs : EventArgs
    {
        private bool m_Cancel;
        private IWindowsFormsEditorService m_EditorService;
        /// <summary>
        /// SignalType starts as NotSignal, while EditorService and Text start null.
        /// </summary>
        private SignalTypes m_SignalType = SignalTypes.NotSignal;
        private string m_Text;

        public PEEditFormulaEventArgs()
        {
        }

        /// <summary>
        /// Sets only Cancel; the other properties keep their defaults until assigned.
        /// </summary>
        public PEEditFormulaEventArgs(bool cancel)
        {
            m_Cancel = cancel;
        }

        public bool Cancel
        {
            get
            {
                return m_Cancel;
            }
            set
            {
                m_Cancel = value;
            }
        }

        public IWindowsFormsEditorService EditorService
        {
            get
            {
                return m_EditorService;
            }

            set
            {
                m_EditorService = value;
            }
        }

        public SignalTypes SignalType
        {
            get
            {
                return m_SignalType;
            }

            set
            {
                m_SignalType = value;
            }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }

            set
            {
                m_Text = value;
            }
        }
    }
}
