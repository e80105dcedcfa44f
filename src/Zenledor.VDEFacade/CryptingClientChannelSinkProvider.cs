/*
 * Remoting client sink provider that places a CryptingClientChannelSink in the channel's sink
 * chain. It builds the rest of the chain first through the next provider, then passes that sink,
 * the attempt limit and a shared client id to the new sink.
 */
using System;
using System.Runtime.Remoting.Channels;
using System.Net.Sockets;
using System.Security;

namespace Zenledor.VDEFacade
{
	public class CryptingClientChannelSinkProvider : IClientChannelSinkProvider 
	{
		/// <summary>
		/// Created once when the type is initialized and shared by every sink this class creates.
		/// </summary>
		static readonly Guid s_ClientId = Guid.NewGuid();

		IClientChannelSinkProvider m_NextProvider = null;
		/// <summary>
		/// Attempt count handed to each sink; it stays 2 unless a constructor sets it.
		/// </summary>
		readonly int m_MaxAttempts = 2;

		public CryptingClientChannelSinkProvider() 
		{		
		}

		public CryptingClientChannelSinkProvider(System.Collections.IDictionary properties, System.Collections.ICollection providerData)
		{
			foreach(System.Collections.DictionaryEntry entry in properties)
			{
				string key = (string)entry.Key;

				switch(key)
				{
					case "maxRetries":
						m_MaxAttempts = Convert.ToInt32(((string)entry.Value));
						// maxRetries counts repeats, so one is added for the first try: "3" gives
						// 4 attempts.
						++m_MaxAttempts;
						break;
				}
			}
		}

		public CryptingClientChannelSinkProvider(int maxAttempts)
		{
			m_MaxAttempts = maxAttempts;
		}

		public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData) 
		{
			IClientChannelSink nextSink = null;
			if(m_NextProvider != null) 
			{
				nextSink = m_NextProvider.CreateSink(channel, url, remoteChannelData);
				// If the next provider yields no sink, no sink is created here either.
				if(nextSink == null) return null;
			}

			return new CryptingClientChannelSink(nextSink, m_MaxAttempts, s_ClientId);
		}

		public IClientChannelSinkProvider Next 
		{
			get 
			{
				return m_NextProvider;
			}
			set 
			{
				m_NextProvider = value;
			}
		}
	}
}
