/*
 * Keeps the session name passed to Initialize, or null for a non-string parameter. Running it goes
 * through the base worker, whose DoOperation leaves a zero percent as the data object.
 */
namespace Zenledor.OnlineDevices
{
    internal class OperationSeanceCustomInfo : OperationBaseTcp
    {
        #region Member
        string m_SessionName;
        #endregion
        #region Constructor
        public OperationSeanceCustomInfo(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion

        #region Overridden Methods

        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {            
            //Clone Session Name;
            m_SessionName = varParams as string;
            base.OnInitialize(pIAstdDevConverter, varParams);
        }
        #endregion
    }
}
