/*
 * Reads the stored configuration of a named seance from the device on the caller's thread and
 * publishes the raw bytes as the data object. It first asks for the size with an empty buffer,
 * then fetches into an array of that size. Any non-OK status becomes a COMException carrying the
 * status as its HRESULT.
 */
using System;
using System.Text;

namespace Zenledor.OnlineDevices
{
    // Чтение конфигурации сеанса с устройства
    internal class OperationReadSeanceConfiguration : OperationBaseTcp
    {
        #region Members
        private string m_SessionName;
        #endregion
        #region Constructor
        public OperationReadSeanceConfiguration(IEthernetDriver portAccessObject, int langID)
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
        protected override void StartOperation()
        {
            CTD_1410Lib.MvStatus rc = 0;
            //First run implicit - get Buffer Size
            uint size = 0;
            byte[] data = null;
            CTD_1410Lib.SeanceID SeanceID = new CTD_1410Lib.SeanceID();
            if (m_SessionName != null)
            {

                // Without a session name, the ID keeps its default value.
                byte[] ba = Encoding.ASCII.GetBytes(m_SessionName);
                // ASCII encoding turns non-ASCII characters into '?', so every byte is at most 127
                // and Convert.ToSByte cannot overflow.
                SeanceID.ID = Array.ConvertAll<byte, sbyte>(ba, delegate(byte b) { return Convert.ToSByte(b); });
            }
            rc = CTD_1410Lib.MV03MSock.MV_GetConfig(ref SeanceID, data, ref size);
            if (rc != CTD_1410Lib.MvStatus.OK)
            {
                throw new System.Runtime.InteropServices.COMException("MV_GetConfig() CheckSize", (int)rc);
            }
            // A zero size is treated as an error rather than as an empty configuration.
            if (size > 0)
            {
                data = new byte[size];
                rc = CTD_1410Lib.MV03MSock.MV_GetConfig(ref SeanceID, data, ref size);
                if (rc != CTD_1410Lib.MvStatus.OK)
                {
                    throw new System.Runtime.InteropServices.COMException("MV_GetConfig() GetData", (int)rc);
                }
                SetDataObject(data);
            }
            else
            {
                throw new System.Runtime.InteropServices.COMException("MV_GetConfig() " + data + " CheckSize ListSize<0");
            }


        }

        #endregion

    }
}
