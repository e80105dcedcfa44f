/*
 * Keeps the converter passed to Initialize and restarts an empty trend file list at position zero
 * each time. Running it goes through the base worker, whose DoOperation leaves the zero percent as
 * the data object.
 */
using System.Collections.Generic;

namespace Zenledor.OnlineDevices
{
    internal class OperationLoadTrends : OperationBaseTcp
    {
        private IAstdDevConverter m_Converter;
        private int FilesPos = 0;
        private List<ISeanceFileInfo> TrendFiles ;

        public OperationLoadTrends(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }

        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            base.OnInitialize(pIAstdDevConverter, varParams);
            m_Converter = pIAstdDevConverter ;
            TrendFiles = new List<ISeanceFileInfo>();
            FilesPos = 0;
        }

        #region Overridden Methods
        #endregion

    }
}
