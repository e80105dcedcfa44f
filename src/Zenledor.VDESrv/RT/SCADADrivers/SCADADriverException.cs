/*
 * Exception for driver failures whose base message is empty; the explanation travels in Reason and
 * the advice in Recommendation, both set once by the constructor.
 */
using System;

namespace Zenledor.VDESrv.RT.SCADADrivers {
  [Serializable()]
  public class SCADADriverException : System.Exception {

    string m_Reason = "";
    public string Reason { get { return m_Reason; } }

    string m_Recommendation = "";
    public string Recommendation { get { return m_Recommendation; } }

    public SCADADriverException(System.Exception innerException, string reason, string recommendation)
      : base("", innerException)
    {
      m_Reason = reason;
      m_Recommendation = recommendation;
    }
  }
}
