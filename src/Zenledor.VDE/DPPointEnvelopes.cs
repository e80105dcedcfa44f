/*
 * Specialises the DPPointSignals viewer through overrides that the base class calls. It keeps each
 * point's user settings as a byte array in the SVOEnvUserProps store of the current database
 * settings. It supplies a SignalViewerWorkerAE as its worker and reports Calculated as the signal
 * type and a fixed unit type of 0.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Zenledor.DomainObjects;
using Zenledor.VDEaxME;
using Zenledor.VDEaxSVO;

using Microsoft.Win32;
using Zenledor.VDEFacade;

namespace Zenledor.VDE
{
    internal class DPPointEnvelopes : DPPointSignals
    {
        private System.ComponentModel.IContainer components;

        protected SignalTypes m_ShowSignalType = SignalTypes.Calculated;

        public static string CaptionResName = "DPPointEnvelopes_Title";
        public static string IconResName = "Envelope";

        public DPPointEnvelopes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Indexed by the loaded point's UserPropNodeId, so m_PointLoaded must be set before this
        /// is read or written; points with equal ids share one stored entry.
        /// </summary>
        protected override byte[] CurrentSvoUserProp
        {
            get { return ModeWindow1DB.CurrentDBUserSettings.SVOEnvUserProps[m_PointLoaded.UserPropNodeId]; }
            set
            {
                ModeWindow1DB.CurrentDBUserSettings.SVOEnvUserProps[m_PointLoaded.UserPropNodeId] = value;
            }
        }

        /// <summary>
        /// Always reports unit type 0; any assigned value is discarded.
        /// </summary>
        protected override int CurrentSvoUserUnitType
        {
            get { return 0; }
            set { ;}
        }

        protected override string InspectionListIconResName
        {
            get { return IconResName; }
        }

        protected override SignalTypes ShowSignalType
        {
            get { return SignalTypes.Calculated; }
            set { m_ShowSignalType = value; }
        }

        /// <summary>
        /// Puts the stored field back to Calculated, the same value the ShowSignalType getter
        /// returns.
        /// </summary>
        protected override void ResetShowSignalTypeToDefault()
        {
            this.m_ShowSignalType = SignalTypes.Calculated;
        }

        protected override Zenledor.VDEaxSVO.SignalViewerWorkerA CreateSignalViewerWorker()
        {
            return new SignalViewerWorkerAE();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
