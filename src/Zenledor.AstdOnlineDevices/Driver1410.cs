/*
 * Exposes the device driver to COM and turns each requested operation ID into a new operation
 * object. Every operation object shares the Ethernet port object and locale that Initialize
 * stored, so Initialize has to run before GetOperation. GetOperation builds a fresh object on each
 * call and keeps no reference to it. Errors leave GetOperation only as COMException, so COM
 * callers receive an HRESULT rather than a managed exception. Finalize and GetStatistics hold no
 * state of their own.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdOnlineDevices
{
    /// <summary>
    /// AutoDual makes COM generate a dual class interface, so both late-bound and early-bound
    /// clients can call the class. The operations themselves are reached through the explicit
    /// IAstdDevDriver members.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Driver1410 : Zenledor.OnlineDevices.IAstdDevDriver
    {
        #region Members
        
        /// <summary>
        /// Lower Driver, для связи с устройством
        /// </summary>
        private Zenledor.OnlineDevices.IEthernetDriver m_PortAccessObject;
        /// <summary>
        /// Локаль
        /// </summary>
        private int m_LangID;
        #endregion
        #region Constructor
        /// <summary>
        /// COM activation needs a public parameterless constructor; all setup is left to
        /// Initialize.
        /// </summary>
        public Driver1410()
        { }
        #endregion

        #region IAstdDevDriver Members

      
        void Zenledor.OnlineDevices.IAstdDevDriver.Initialize(object pPortAccessObject, string bstrAddress, uint dwLangID)
        {
            // The explicit cast throws InvalidCastException when the port object is not an
            // IEthernetDriver. GetOperation later passes this object to every operation it builds.
            m_PortAccessObject = (Zenledor.OnlineDevices.IEthernetDriver)pPortAccessObject;
            // The locale ID is narrowed to int and handed to each operation. OperationBase uses it
            // as the LCID for the worker thread's culture.
            m_LangID = (int)dwLangID;
        }

        /// <summary>
        /// This is the explicit implementation of the interface's Finalize member, not a
        /// destructor. The driver keeps nothing that needs releasing.
        /// </summary>
        void Zenledor.OnlineDevices.IAstdDevDriver.Finalize()
        {

        }

        void Zenledor.OnlineDevices.IAstdDevDriver.GetOperation(uint dwOperationID, out Zenledor.OnlineDevices.IAstdDevOperation pIAstdDevOperation)
        {
            try
            {
                // The cast to the enum never fails: an ID with no matching member still converts
                // and falls to the default branch.
                Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS e = (Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS)dwOperationID;
                switch (e)
                {
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_DEVICE_INFO:
                        //Reading Device Information
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationED(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_GET_CONFIG:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationCfg(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_INIT_DEVICE:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationInit(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SET_DEVICE_TIME:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationSetTime(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_START_INSPECTION:
                    // The inspection ID and the new-seance ID share one operation type, so they
                    // behave the same once built.
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_START_NEW_SEANCE:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationInspection(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_START:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationSeanceStart(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_STOP:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationSeanceStop(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCES_LIST:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationSeanceList(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_DELETE:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationSeanceDelete(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_GET_STATE:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationGetState(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_SET_CUSTOM_INFO:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationSeanceCustomInfo(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_GET_DEVICE_MEMORY_INFO:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationDeviceMemoryInfo(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_READ_CONFIGURATION:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationReadSeanceConfiguration(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_READ_DATAFILE:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationReadDataFile(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_SEANCE_FILEs_LIST:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationSeanceFilesList(m_PortAccessObject, m_LangID);
                        break;
                    case Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS.E_ASTDDEV_OPERATION_ID_RESET:
                        pIAstdDevOperation = new Zenledor.OnlineDevices.OperationLoadTrends(m_PortAccessObject, m_LangID);
                        break;                    
                    default:
                        // Unknown IDs raise a COMException whose HRESULT is E_NO_SUCH_OPERATION.
                        // The unchecked cast keeps its bit pattern as a negative int.
                        throw new COMException(null, unchecked((int)WinAPIErrorCodes.E_NO_SUCH_OPERATION));
                }
            }
            catch (COMException)
            {
                // COMExceptions, including the unknown-ID one, pass through with their HRESULT
                // intact.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as one thrown by an operation constructor, is wrapped in
                // a COMException that keeps only the message.
                throw new COMException(ex.Message);
            }
        }

        void Zenledor.OnlineDevices.IAstdDevDriver.GetStatistics(out Zenledor.OnlineDevices.IAstdDevStatistics pIAstdDevStatistics)
        {
            // No statistics are provided; callers receive null.
            pIAstdDevStatistics = null;
        }
        #endregion

        #region Constants
        protected static class WinAPIErrorCodes
        {
            #region winerror.h
            /// <summary>
            /// The top bit of this value is set, so the unchecked cast at the throw site gives a
            /// negative HRESULT.
            /// </summary>
            public const uint E_NO_SUCH_OPERATION = 0xee100007;
            #endregion
        }
        #endregion
    }
}
