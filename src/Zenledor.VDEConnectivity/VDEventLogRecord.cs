/*
 * Holds one serializable event log entry in public fields: time, user, operation, message type,
 * error code, source, text, reason, recommendation and call stack.
 */
using System;

using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
  [Serializable]public class VDEventLogRecord
  {
    public DateTime m_dtDate;
    public string m_strUserName;
    public string m_strOperationName;
    public MessageType m_enMessageType;
    public int m_iErrorCode;
    public string m_strSource;
    public string m_strMessage;
    public string m_strReason;
    public string m_strRecomendation;
    public string m_strCallStack;

    /// <summary>
    /// Leaves every field at its default: DateTime.MinValue, null strings and zero.
    /// </summary>
    public VDEventLogRecord()
    {
    }

    /// <summary>
    /// Stores each argument as given, with no checks, so null strings are kept as null.
    /// </summary>
    public VDEventLogRecord(DateTime dtDate, string strUserName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource,
      string strMessage, string strReason, string strRecomendation, string strCallStack)
    {
      m_dtDate = dtDate;
      m_strUserName = strUserName;
      m_strOperationName = strOperationName;
      m_enMessageType = enMessageType;
      m_iErrorCode = iErrorCode;
      m_strSource = strSource;
      m_strMessage = strMessage;
      m_strReason = strReason;
      m_strRecomendation = strRecomendation;
      m_strCallStack = strCallStack;

    }
  }
}
