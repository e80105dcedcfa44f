using System;
using System.Security.Cryptography;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Information the server's crypting sink keeps on one client connection: the shared key
	/// and the time (UTC) the connection was last used, by which old connections are swept.
	/// </summary>
	public class ClientConnectionInfo : IDisposable
	{
		/// <summary>
		/// Connection identifier.
		/// </summary>
		private readonly Guid m_TransactID;

		/// <summary>
		/// Shared key of the connection; null until the client has sent its public key.
		/// </summary>
		private SymmetricAlgorithm m_Provider = null;

		/// <summary>
		/// Time (UTC) of the last use.
		/// </summary>
		private DateTime m_LastUsed;

		/// <summary>
		/// Creates the information of a connection just registered; it counts as used now.
		/// </summary>
		/// <param name="transactID">Connection identifier.</param>
		public ClientConnectionInfo(Guid transactID)
		{
			m_TransactID = transactID;
			m_LastUsed   = DateTime.UtcNow;
		} // End ClientConnectionInfo(...)

		/// <summary>
		/// Shared key of the connection.
		/// </summary>
		public SymmetricAlgorithm Provider
		{
			get { return m_Provider; }
			set { m_Provider = value; }
		} // End Provider

		/// <summary>
		/// Time (UTC) of the last use.
		/// </summary>
		public DateTime LastUsed
		{
			get { return m_LastUsed; }
		} // End LastUsed

		/// <summary>
		/// Marks the connection as used now.
		/// </summary>
		public void UpdateLastUsed()
		{
			m_LastUsed = DateTime.UtcNow;
		} // End UpdateLastUsed()

		/// <summary>
		/// Clears the shared key of a connection that is dropped.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (m_Provider != null)
			{
				m_Provider.Clear();
				m_Provider = null;
			}
		} // End Dispose()
	} // End ClientConnectionInfo
} // End namespace
