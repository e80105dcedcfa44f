// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace AxASTD_SVO
{
	/// <summary>
	/// Hosts the signal view ActiveX control; its view object (GetOcx) is an
	/// ASTD_SVO.Astd_SignalViewObjectClass made with it. The native control's CLSID is not known
	/// here: the one below is the stand-in's own, so no control is created from it. The events are
	/// not raised, as the view object raises none.
	/// </summary>
	[AxHost.Clsid("{40540ea7-677e-441c-8190-0af18ff5eb26}")]
	[System.ComponentModel.DesignTimeVisible(true)]
	public class AxASTD_SVOWrapper : Stubs.ViewObjectHost
	{
		private _IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler m_ActiveSignalChanged;
		private _IAstd_SignalViewObjectEvents_runSpeedValueChangedEventHandler m_RunSpeedValueChanged;
		private _IAstd_SignalViewObjectEvents_signalSortChangedEventHandler m_SignalSortChanged;
		private _IAstd_SignalViewObjectEvents_signalTypeChangedEventHandler m_SignalTypeChanged;
		private _IAstd_SignalViewObjectEvents_unitTypeChangedEventHandler m_UnitTypeChanged;

		/// <summary>
		/// The CLSID passed to the base must match the ClsidAttribute on the class.
		/// </summary>
		public AxASTD_SVOWrapper() : base("40540ea7-677e-441c-8190-0af18ff5eb26", new ASTD_SVO.Astd_SignalViewObjectClass())
		{
		}

		public event _IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler activeSignalChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_ActiveSignalChanged = (_IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler)Delegate.Combine(m_ActiveSignalChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_ActiveSignalChanged = (_IAstd_SignalViewObjectEvents_activeSignalChangedEventHandler)Delegate.Remove(m_ActiveSignalChanged, value); }
		}

		public event _IAstd_SignalViewObjectEvents_runSpeedValueChangedEventHandler runSpeedValueChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_RunSpeedValueChanged = (_IAstd_SignalViewObjectEvents_runSpeedValueChangedEventHandler)Delegate.Combine(m_RunSpeedValueChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_RunSpeedValueChanged = (_IAstd_SignalViewObjectEvents_runSpeedValueChangedEventHandler)Delegate.Remove(m_RunSpeedValueChanged, value); }
		}

		public event _IAstd_SignalViewObjectEvents_signalSortChangedEventHandler signalSortChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_SignalSortChanged = (_IAstd_SignalViewObjectEvents_signalSortChangedEventHandler)Delegate.Combine(m_SignalSortChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_SignalSortChanged = (_IAstd_SignalViewObjectEvents_signalSortChangedEventHandler)Delegate.Remove(m_SignalSortChanged, value); }
		}

		public event _IAstd_SignalViewObjectEvents_signalTypeChangedEventHandler signalTypeChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_SignalTypeChanged = (_IAstd_SignalViewObjectEvents_signalTypeChangedEventHandler)Delegate.Combine(m_SignalTypeChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_SignalTypeChanged = (_IAstd_SignalViewObjectEvents_signalTypeChangedEventHandler)Delegate.Remove(m_SignalTypeChanged, value); }
		}

		public event _IAstd_SignalViewObjectEvents_unitTypeChangedEventHandler unitTypeChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { m_UnitTypeChanged = (_IAstd_SignalViewObjectEvents_unitTypeChangedEventHandler)Delegate.Combine(m_UnitTypeChanged, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { m_UnitTypeChanged = (_IAstd_SignalViewObjectEvents_unitTypeChangedEventHandler)Delegate.Remove(m_UnitTypeChanged, value); }
		}
	}
}
