/*
 * Holds a raw CTndVO_Panels pointer next to an a.PanelCallback value, with no code of its own.
 */
using System.Windows.Forms;

using Microsoft.VisualC;
using a;
using Itm;
using NativeInterop;
using JalvenoGUICmdController;
using CTndDO;

namespace ElreRix
{
    class PanelsHandle
    {
        private unsafe CTndVO_Panels* m_pObj;
        private a.PanelCallback m_pMethod;
    }
}
