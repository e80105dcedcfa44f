/*
 * Collects one complete block of vibration and tacho data for the channels named in an XML
 * parameter, using the base worker thread. Initialize turns the two channel lists into bit masks
 * and sets a zero percent as the data object. The worker then polls the device every 100 ms until
 * a block is ready, a stop is requested, or a call throws. A ready block goes through the
 * received-data buffer and final conversion, and the result replaces the progress object.
 */
using System;
using System.Xml;

namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// Данные от сенсоров вибрации и тахо по выбранным каналам.
    /// </summary>
    internal class OperationInspection : OperationBaseTcp
    {
        #region Constants
        private const int WAIT_TIMEOUT_MS = 100;
        #endregion
        #region Constructor
        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="portAccessObject"></param>
        public OperationInspection(IEthernetDriver portAccessObject, int langID)
            : base(portAccessObject, langID)
        {
            m_ZeroPercent = new Percent(0);
        }
        #endregion

        #region Members
        /// <summary>
        /// Маска каналов вибро
        /// </summary>
        private uint m_VibroChannelMask = 0;
        /// <summary>
        /// Маска каналов тахо
        /// </summary>
        private uint m_TachoChannelMask = 0;
        private Percent m_ZeroPercent = null;
        #endregion
        #region Overridden Methods
        /// <summary>
        /// Разбор XML
        /// </summary>
        /// <param name="pIAstdDevConverter"></param>
        /// <param name="varParams"></param>
        protected override void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            //Parse XML and Generate the Bit Mask
            XmlDocument doc = new XmlDocument();
            // A non-string parameter fails the cast and malformed XML throws XmlException, so
            // Initialize reports the error to its caller before the base initialization runs.
            doc.LoadXml((string)varParams);
            XmlNodeList vibroChannelList = doc.SelectNodes("/Data/VibroChannels/VibroChannel");
            foreach (XmlNode node in vibroChannelList)
            {
                // Channel numbers are one-based: channels 1 and 3 set bits 0 and 2, which gives a
                // mask of 5.
                m_VibroChannelMask |= ((uint)1 << (int.Parse(node.Attributes["number"].Value) - 1));
            }
            XmlNodeList tachoChannelList = doc.SelectNodes("/Data/TachoChannels/TachoChannel");
            foreach (XmlNode node in tachoChannelList)
            {
                m_TachoChannelMask |= ((uint)1 << (int.Parse(node.Attributes["number"].Value) - 1));
            }
            #region Init Data Object
            SetDataObject(m_ZeroPercent);
            #endregion

            base.OnInitialize(pIAstdDevConverter, varParams);
        }
        /// <summary>
        /// Начинает закачку данных
        /// </summary>
        protected override void DoOperation()
        {
            #region Get Blocks Size
            // The buffer is sized once for the chosen masks and reused for every poll, since
            // OnReceiveData copies the bytes it keeps.
            uint dataSize = m_TcpDriver.GetInspectionBufferSize(m_VibroChannelMask, m_TachoChannelMask);
            byte[] data = new byte[dataSize];
            bool isReady = false;
            #endregion
            #region Main Loop
            while (true)
            {
                #region Exit If User Stop
                // This wait serves both as the 100 ms poll interval and as the exit on
                // StopOperation.
                if (StoppedEvent.WaitOne(WAIT_TIMEOUT_MS))
                {
                    return;
                }
                #endregion
                #region Get One Full Second
                m_TcpDriver.GetInspection(m_VibroChannelMask, m_TachoChannelMask, data, out dataSize, out isReady);
                if (isReady)
                {
                    OnReceiveData(data, (int)dataSize);
                    SetDataObject(FinalConvertReceivedData());
                    return;
                }
                else
                {
                    // Until data is ready, the progress stays at zero percent.
                    SetDataObject(m_ZeroPercent );
                }
                #endregion
            }
            #endregion
        }
        #endregion
    }

}
