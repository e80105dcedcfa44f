// Stand-in for the ActiveX wrapper of the trends view (AxASTD_TrendsView), which is not here:
// only the members the callers use.
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace AxASTD_TrendsView
{
	/// <summary>
	/// Hosts the trends view ActiveX control; its view object (GetOcx) is an
	/// ASTD_TrendsView.TrendsViewXClass made with it. The native control's CLSID is not known here:
	/// the one below is the stand-in's own, so no control is created from it. The events are not
	/// raised, as the view object raises none.
	/// </summary>
	[AxHost.Clsid("{0502c822-4ca0-4b94-9c2a-f8d6285405ac}")]
	[System.ComponentModel.DesignTimeVisible(true)]
	public class AxTrendsViewX : Stubs.ViewObjectHost
	{
		private ITrendsViewXEvents_OnScaleXEventHandler m_OnScaleX;
		private ITrendsViewXEvents_TrendDataChangeEventHandler m_TrendDataChange;

		/// <summary>
		/// The CLSID passed to the base must match the ClsidAttribute on the class.
		/// </summary>
		public AxTrendsViewX() : base("0502c822-4ca0-4b94-9c2a-f8d6285405ac", new ASTD_TrendsView.TrendsViewXClass())
		{
		}

		public event ITrendsViewXEvents_OnScaleXEventHandler OnScaleX
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_OnScaleX = (ITrendsViewXEvents_OnScaleXEventHandler)Delegate.Combine(m_OnScaleX, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_OnScaleX = (ITrendsViewXEvents_OnScaleXEventHandler)Delegate.Remove(m_OnScaleX, value); }
		}

		public event ITrendsViewXEvents_TrendDataChangeEventHandler TrendDataChange
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_TrendDataChange = (ITrendsViewXEvents_TrendDataChangeEventHandler)Delegate.Combine(m_TrendDataChange, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_TrendDataChange = (ITrendsViewXEvents_TrendDataChangeEventHandler)Delegate.Remove(m_TrendDataChange, value); }
		}
	}
}
