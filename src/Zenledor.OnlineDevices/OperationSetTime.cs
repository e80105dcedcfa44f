/*
 * Sets the device clock to a time given to Initialize, on the caller's thread when the operation
 * is requested.
 */
namespace Zenledor.OnlineDevices
{
    internal class OperationSetTime : OperationBaseTcp
    {
        #region Members
        private long m_Time;
        #endregion
        #region Constructor
        public OperationSetTime(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion

        #region Overridden Methods

        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            base.OnInitialize(pIAstdDevConverter, varParams);
            // Unboxing needs exactly a boxed long; an int or a null parameter throws.
            m_Time = (long)varParams;
        }
        protected override void StartOperation()
        {
            m_TcpDriver.SetTime(m_Time);
        }
        #endregion
    }
}
