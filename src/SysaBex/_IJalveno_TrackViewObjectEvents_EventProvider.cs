namespace SysaBex
{
	// 
	// Rest of the event provider of Interface _IJalveno_TrackViewObjectEvents (Interop.SysaBex.cs)
	// 
	internal sealed partial class _IJalveno_TrackViewObjectEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every helper still connected and releases the connection point. Dispose runs
		/// it at once and then suppresses finalization.
		/// </summary>
		~_IJalveno_TrackViewObjectEvents_EventProvider()
		{
			try
			{
				lock (this)
				{
					if (m_ConnectionPoint == null)
						return;
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						_IJalveno_TrackViewObjectEvents_SinkHelper helper = (_IJalveno_TrackViewObjectEvents_SinkHelper) (m_aEventSinkHelpers[i]);
						m_ConnectionPoint.Unadvise (helper.m_dwCookie);
					}
					System.Runtime.InteropServices.Marshal.ReleaseComObject (m_ConnectionPoint);
				}
			}
			catch (System.Exception)
			{
			}
		}
	}
}
