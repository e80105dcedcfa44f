/*
 * Deletes the seance whose ID string was given to Initialize, converting the ID to ASCII bytes for
 * the TCP driver on the caller's thread. No data object is set.
 */
using System;
using System.Text;

namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Удаление сеанса
    /// </summary>
    internal class OperationSeanceDelete : OperationBaseTcp
    {
        #region Member
        string m_SeanceID;
        #endregion
        #region Constructor
        public OperationSeanceDelete(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
        }
        #endregion

        #region Overridden Methods

        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            base.OnInitialize(pIAstdDevConverter, varParams);
            //Clone Session Name;
            m_SeanceID = varParams as string;
        }
        protected override void StartOperation()
        {

            CTD_1410Lib.SeanceID SeanceID = new CTD_1410Lib.SeanceID();
            
            // A null or non-string parameter leaves the ID null, and GetBytes then throws
            // ArgumentNullException out of RequestData.
            byte[] ba = Encoding.ASCII.GetBytes(m_SeanceID);
            SeanceID.ID = Array.ConvertAll<byte, sbyte>(ba, delegate(byte b) { return Convert.ToSByte(b); });
            m_TcpDriver.DeleteSeance(SeanceID);
        }

        #endregion
    }
}
