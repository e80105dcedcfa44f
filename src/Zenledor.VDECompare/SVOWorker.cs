/*
 * Hosts the signal view ActiveX control in a Windows Forms parent and exposes both the host
 * control and its view object interface. CreateActiveX must run first, because the other setup
 * methods dereference the fields it fills. DestroyActiveX detaches and disposes the host and
 * clears both fields.
 */
using System.Windows.Forms;
using ASTD_SVO;

namespace Zenledor.VDECompare {
    internal sealed class SVOWorker {
        private AxHost           m_ActiveX;
        private IAstd_SignalViewObject m_ViewObject;

        public AxHost ActiveX {
            get { return m_ActiveX; }
        }
        public IAstd_SignalViewObject ViewObject {
            get { return m_ViewObject; }
        }

        /// <summary>
        /// The parent's layout is suspended while the wrapper is initialized, docked to fill and
        /// added. The view interface is read from GetOcx only after EndInit and the add.
        /// </summary>
        public void CreateActiveX(Control parentControl) {
            m_ActiveX = null;
            m_ViewObject = null;
            parentControl.SuspendLayout();
            m_ActiveX = new AxASTD_SVO.AxASTD_SVOWrapper();
            m_ActiveX.BeginInit();
            m_ActiveX.Dock     = DockStyle.Fill;
            m_ActiveX.TabIndex = 0;
            parentControl.Controls.Add(m_ActiveX);
            m_ActiveX.EndInit();
            parentControl.ResumeLayout(true);
            m_ViewObject = (IAstd_SignalViewObject) m_ActiveX.GetOcx();
        }

        /// <summary>
        /// With no control created, this only clears the fields. Removal goes through
        /// ContainingControl rather than the parent passed to CreateActiveX.
        /// </summary>
        public void DestroyActiveX() {
            m_ViewObject = null;
            if (m_ActiveX != null) {
                m_ActiveX.ContainingControl.Controls.Remove(m_ActiveX);
                m_ActiveX.Dispose();
            }
            m_ActiveX = null;
        }

        public void SetupLanguage() {
            m_ViewObject.setLanguage(Zenledor.VDECommon.CommonLocaleInfo.GetVdeRunningLanguage());
        }

        /// <summary>
        /// Dropping is turned off both in the view object and on the host control.
        /// </summary>
        public void DisableAxDragAndDrop() {
            m_ViewObject.allowAddDragDrop   (false);
            m_ViewObject.allowDeleteDragDrop(false);
            m_ActiveX.AllowDrop = false;
        }

        /// <summary>
        /// The view object is cast to its event interface to subscribe; handlers are only added,
        /// never removed here.
        /// </summary>
        public void SetActiveSignalChangedEvent(_IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler handler) {
            ((_IAstd_SignalViewObjectEvents_Event) m_ViewObject).activeSignalChanged += handler;
        }
    }
}
