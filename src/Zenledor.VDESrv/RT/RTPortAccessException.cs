/*
 * Wraps a port-opening failure so the caller receives, besides the message and inner exception, a
 * separate reason and a recommendation text.
 */
using System;
using System.Security.Permissions;
using System.Net.Sockets;

using Zenledor.VDECommon;

namespace Zenledor.VDESrv.RT
{
    [Serializable]
    public class RTPortAccessException : Exception
    {
        /// <summary>
        /// Both texts start as "" and keep whatever is passed in the constructor, so they may be
        /// empty.
        /// </summary>
        private string m_Reason = "";
        private string m_Recommendation = "";

        /// <summary>
        /// The message and inner exception go to the base Exception. Reason and recommendation are
        /// kept only in this class's properties.
        /// </summary>
        public RTPortAccessException(Exception innerException, string message, string reason, string recommendation)
            : base(message, innerException)
        {
            m_Reason = reason;
            m_Recommendation = recommendation;
        }

        public string Reason
        {
            get { return m_Reason; }
        }

        public string Recommendation
        {
            get { return m_Recommendation; }
        }
    }
}
