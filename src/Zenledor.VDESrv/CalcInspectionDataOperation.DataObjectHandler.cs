using Zenledor.VDEScripting;

namespace Zenledor.VDESrv
{
    internal partial class CalcInspectionDataOperation
    {
        /// <summary>
        /// Resolves the data object names of a point formula (registered by
        /// FormulaExecutionInfo): WAV and ENV are the channel data of the current wave or envelope,
        /// WAVPARAMS and ENVPARAMS the stored parameters of its channel. Other names get no object.
        /// </summary>
        private void OnGetDataObject(object sender, GetDataObjectEventArgs e)
        {
            switch (e.Name.ToUpper())
            {
                case "WAV":
                case "ENV":
                    e.DataObject = m_CurrentVDEPointData;
                    break;
                case "WAVPARAMS":
                case "ENVPARAMS":
                    e.DataObject = m_VibroParamsScriptObject;
                    break;
            }
        }
    }
}
