/*
 * Hosts the orbit view ActiveX control in a Windows Forms parent and keeps its COM view object.
 * CreateActiveX must run first, because the other calls use both fields.
 */
namespace Zenledor.VDECompare {
	using System.Windows.Forms;

	using Zenledor.VDECommon;

	/// <summary>
	/// Summary description for OVOWorker.
	/// </summary>
	sealed class OVOWorker {
		private AxHost m_ActiveX;
		public AxHost ActiveX {
			get { return m_ActiveX; }
		}

		private ASTD_OVOLib.IAstd_OrbitViewObject m_ViewObject;
		public ASTD_OVOLib.IAstd_OrbitViewObject ViewObject {
			get { return m_ViewObject; }
		}

		public void CreateActiveX(Control parentControl) {
			m_ActiveX=null;
			m_ViewObject=null;
			// Layout stays suspended while the control is initialized and docked. GetOcx is read
			// only after EndInit and after the control is added to the parent.
			parentControl.SuspendLayout();
			m_ActiveX=new AxASTD_OVOLib.AxASTD_OVOWrapper();
			m_ActiveX.BeginInit();
			m_ActiveX.Dock=DockStyle.Fill;
			m_ActiveX.TabIndex=0;
			parentControl.Controls.Add(m_ActiveX);
			m_ActiveX.EndInit();
			parentControl.ResumeLayout(true);
			m_ViewObject=(ASTD_OVOLib.IAstd_OrbitViewObject)m_ActiveX.GetOcx();
		}

		public void DestroyActiveX() {
			m_ViewObject=null;
			// The null check means a second call does nothing but clear the fields.
			if (m_ActiveX!=null) {
				m_ActiveX.ContainingControl.Controls.Remove(m_ActiveX);
				m_ActiveX.Dispose();
			}
			m_ActiveX=null;
		}

		public void SetupLanguage() {
			ASTD_OVOLib.IOrbitVO_Init vInit=m_ViewObject.Init();
			vInit.SetLanguage(CommonLocaleInfo.GetVdeRunningLanguage());
            // Each COM interface fetched from the view is released right after use.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(vInit);
		}

		public void DisableAxDragAndDrop() {
			ASTD_OVOLib.IOrbitVO_Config vCfg=m_ViewObject.Configuration();
			vCfg.EnableDragDropAdd(false);
			vCfg.EnableDragDropDelete(false);
            System.Runtime.InteropServices.Marshal.ReleaseComObject(vCfg);
			m_ActiveX.AllowDrop=false;
		}
	}
}
