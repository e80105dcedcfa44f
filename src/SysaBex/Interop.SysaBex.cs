#pragma warning disable 1591

namespace SysaBex
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	// 
	// Поставщик событий Interface _IJalveno_TrackViewObjectEvents
	// 
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IJalveno_TrackViewObjectEvents_SinkHelper : _IJalveno_TrackViewObjectEvents
	{
		/// <summary>
		/// Each helper holds at most one non-null delegate. The add_ method that creates it sets
		/// only the field for its own event, so the other five stay null and this helper ignores
		/// those events.
		/// </summary>
		public _IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler m_ChangedBaseChartDelegate;
		public _IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler m_ChangedActiveChartDelegate;
		public _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler m_ChangedMeasureSortDelegate;
		public _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler m_ChangedDiagramTypeDelegate;
		public _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler m_ChangedFreqUnitTypeDelegate;
		public _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler m_ChangedCurrentParameterDelegate;
		/// <summary>
		/// Cookie returned by IConnectionPoint.Advise when this helper was connected. It stays 0
		/// until the provider assigns it after Advise. remove_ methods pass it to Unadvise to
		/// disconnect exactly this helper and no other.
		/// </summary>
		public int m_dwCookie;

		#region _IJalveno_TrackViewObjectEvents Members


		/// <summary>
		/// Passes chart by reference, so a value the handler assigns reaches back to this method's
		/// caller. With no delegate set, the call returns without doing anything.
		/// </summary>
		public void ChangedBaseChart (ref uint chart)
		{
			if (m_ChangedBaseChartDelegate != null)
				m_ChangedBaseChartDelegate(ref chart);
		}

		/// <summary>
		/// Same by-reference forwarding as ChangedBaseChart, for the active chart delegate.
		/// </summary>
		public void ChangedActiveChart (ref uint chart)
		{
			if (m_ChangedActiveChartDelegate != null)
				m_ChangedActiveChartDelegate(ref chart);
		}

		/// <summary>
		/// Forwards the flag unchanged. A helper created for another event has a null field here
		/// and returns at once.
		/// </summary>
		public void ChangedMeasureSort (bool sorted)
		{
			if (m_ChangedMeasureSortDelegate != null)
				m_ChangedMeasureSortDelegate(sorted);
		}

		/// <summary>
		/// Same null-guarded forwarding, passing diagramType as received.
		/// </summary>
		public void ChangedDiagramType (uint diagramType)
		{
			if (m_ChangedDiagramTypeDelegate != null)
				m_ChangedDiagramTypeDelegate(diagramType);
		}

		/// <summary>
		/// The unit value is passed on as received. An enum value from COM is not checked against
		/// the declared members, so it may be a number that EN_UNIT_TYPES_tag does not name.
		/// </summary>
		public void ChangedFreqUnitType (EN_UNIT_TYPES_tag unitType)
		{
			if (m_ChangedFreqUnitTypeDelegate != null)
				m_ChangedFreqUnitTypeDelegate(unitType);
		}

		/// <summary>
		/// Last of the six forwarders. Like the others, it does nothing unless this helper was
		/// created by add_ChangedCurrentParameter.
		/// </summary>
		public void ChangedCurrentParameter (int parameter)
		{
			if (m_ChangedCurrentParameterDelegate != null)
				m_ChangedCurrentParameterDelegate(parameter);
		}

		#endregion


		/// <summary>
		/// Internal, so only code in this assembly, such as the event provider, creates helpers.
		/// The assignments repeat the default values the fields already have.
		/// </summary>
		internal _IJalveno_TrackViewObjectEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ChangedBaseChartDelegate = null;
			m_ChangedActiveChartDelegate = null;
			m_ChangedMeasureSortDelegate = null;
			m_ChangedDiagramTypeDelegate = null;
			m_ChangedFreqUnitTypeDelegate = null;
			m_ChangedCurrentParameterDelegate = null;
		}
	}

	// 
	// Обработчик событий Interface _IJalveno_TrackViewObjectEvents
	// 
	internal sealed partial class _IJalveno_TrackViewObjectEvents_EventProvider : _IJalveno_TrackViewObjectEvents_Event, System.IDisposable
	{
		/// <summary>
		/// Container set once by the constructor. Init asks it for the connection point each time
		/// m_ConnectionPoint is null.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One entry per handler that was added and not yet removed, each a SinkHelper advised on
		/// m_ConnectionPoint. It is null before the first add and again after the last remove, and
		/// remove_ methods check for that before searching.
		/// </summary>
		private System.Collections.ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Connection point that every helper in the list is advised on. Null means either not yet
		/// looked up or released after the last handler was removed; add_ methods call Init in both
		/// cases.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Looks up the connection point and starts an empty helper list. The add_ methods call it
		/// under the lock when m_ConnectionPoint is null. At that point no earlier helper is still
		/// advised, because the list is only dropped when its last entry is removed.
		/// </summary>
		private void Init()
		{
			// This GUID is the interface ID passed to FindConnectionPoint. If the container has no
			// matching connection point, the failure HRESULT surfaces as an exception and no list
			// is created.
			System.Guid guid = new System.Guid(new byte[] {
				23, 19, 96, 25, 10, 18, 159, 67, 147, 152, 59, 218, 221, 10, 158, 90});
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
			m_ConnectionPointContainer.FindConnectionPoint (ref guid, out pCP);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) (pCP);
			m_aEventSinkHelpers = new System.Collections.ArrayList();
		}

		#region Implementation of _IJalveno_TrackViewObjectEvents

		/// <summary>
		/// Each call creates a new sink and a new Advise connection, even for a delegate that was
		/// already added. Adding the same handler twice therefore makes it run twice per event and
		/// needs two removes.
		/// </summary>
		public void add_ChangedBaseChart 
			(_IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler value)
		{

			// The lock serialises the add_ and remove_ methods of this provider, so the list, the
			// connection point and Init are not changed by two of them at once.
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();
				_IJalveno_TrackViewObjectEvents_SinkHelper helper = new _IJalveno_TrackViewObjectEvents_SinkHelper();
				int cookie = 0;
				// If Advise throws, the helper is never stored in the list. The delegate is
				// assigned only after Advise, so an event fired in between finds the field null
				// and is skipped.
				m_ConnectionPoint.Advise (helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ChangedBaseChartDelegate = value;
				m_aEventSinkHelpers.Add (helper);
			}

		}

		/// <summary>
		/// Removes the first helper whose delegate for this event equals value. Delegate equality
		/// compares target and method, so a different delegate instance wrapping the same method on
		/// the same object also matches. A value that was never added is ignored.
		/// </summary>
		public void remove_ChangedBaseChart 
			(_IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;
				int count = m_aEventSinkHelpers.Count;
				// The loop exits with break right after RemoveAt, so the shifted list is never
				// indexed with the old count.
				for (int i = 0; i < count; i++)
				{
					_IJalveno_TrackViewObjectEvents_SinkHelper helper = (_IJalveno_TrackViewObjectEvents_SinkHelper) (m_aEventSinkHelpers[i]);
					if (helper.m_ChangedBaseChartDelegate != null && helper.m_ChangedBaseChartDelegate.Equals (value))
					{
						m_aEventSinkHelpers.RemoveAt (i);
						m_ConnectionPoint.Unadvise (helper.m_dwCookie);
						// count was read before RemoveAt, so 1 means the list is now empty. For
						// example, with helpers A and B, removing A sees count 2 and only
						// unadvises A. Removing B then sees count 1, unadvises B and releases the
						// connection point, so the next add_ calls Init again.
						if (count == 1)
						{
							// Releases the runtime wrapper's reference to the connection point.
							// Both fields are cleared next so neither is used after the release.
							System.Runtime.InteropServices.Marshal.ReleaseComObject (m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}

			}
		}

		/// <summary>
		/// Same pattern as add_ChangedBaseChart, but stores the delegate in
		/// m_ChangedActiveChartDelegate.
		/// </summary>
		public void add_ChangedActiveChart 
			(_IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler value)
		{

			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();
				_IJalveno_TrackViewObjectEvents_SinkHelper helper = new _IJalveno_TrackViewObjectEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise (helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ChangedActiveChartDelegate = value;
				m_aEventSinkHelpers.Add (helper);
			}

		}

		/// <summary>
		/// Same search-and-release pattern as remove_ChangedBaseChart, matched on the active chart
		/// delegate.
		/// </summary>
		public void remove_ChangedActiveChart 
			(_IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IJalveno_TrackViewObjectEvents_SinkHelper helper = (_IJalveno_TrackViewObjectEvents_SinkHelper) (m_aEventSinkHelpers[i]);
					// Helpers made by other add_ methods have a null field here and are skipped.
					// Removing one event's handler therefore never disconnects another event's
					// helper.
					if (helper.m_ChangedActiveChartDelegate != null && helper.m_ChangedActiveChartDelegate.Equals (value))
					{
						m_aEventSinkHelpers.RemoveAt (i);
						m_ConnectionPoint.Unadvise (helper.m_dwCookie);
						if (count == 1)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject (m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}

			}
		}

		/// <summary>
		/// Same pattern as the add_ methods above, for the sort flag event.
		/// </summary>
		public void add_ChangedMeasureSort 
			(_IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler value)
		{

			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();
				_IJalveno_TrackViewObjectEvents_SinkHelper helper = new _IJalveno_TrackViewObjectEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise (helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ChangedMeasureSortDelegate = value;
				m_aEventSinkHelpers.Add (helper);
			}

		}

		/// <summary>
		/// Same pattern as the other remove_ methods. Once the last helper of any event is removed,
		/// the connection point is released.
		/// </summary>
		public void remove_ChangedMeasureSort 
			(_IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IJalveno_TrackViewObjectEvents_SinkHelper helper = (_IJalveno_TrackViewObjectEvents_SinkHelper) (m_aEventSinkHelpers[i]);
					if (helper.m_ChangedMeasureSortDelegate != null && helper.m_ChangedMeasureSortDelegate.Equals (value))
					{
						m_aEventSinkHelpers.RemoveAt (i);
						m_ConnectionPoint.Unadvise (helper.m_dwCookie);
						if (count == 1)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject (m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}

			}
		}

		/// <summary>
		/// Same add pattern, for the diagram type event.
		/// </summary>
		public void add_ChangedDiagramType 
			(_IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler value)
		{

			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();
				_IJalveno_TrackViewObjectEvents_SinkHelper helper = new _IJalveno_TrackViewObjectEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise (helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ChangedDiagramTypeDelegate = value;
				m_aEventSinkHelpers.Add (helper);
			}

		}

		/// <summary>
		/// Same remove pattern, matched on m_ChangedDiagramTypeDelegate.
		/// </summary>
		public void remove_ChangedDiagramType 
			(_IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IJalveno_TrackViewObjectEvents_SinkHelper helper = (_IJalveno_TrackViewObjectEvents_SinkHelper) (m_aEventSinkHelpers[i]);
					if (helper.m_ChangedDiagramTypeDelegate != null && helper.m_ChangedDiagramTypeDelegate.Equals (value))
					{
						m_aEventSinkHelpers.RemoveAt (i);
						m_ConnectionPoint.Unadvise (helper.m_dwCookie);
						if (count == 1)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject (m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}

			}
		}

		/// <summary>
		/// Same add pattern, for the unit type event.
		/// </summary>
		public void add_ChangedFreqUnitType 
			(_IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler value)
		{

			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();
				_IJalveno_TrackViewObjectEvents_SinkHelper helper = new _IJalveno_TrackViewObjectEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise (helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ChangedFreqUnitTypeDelegate = value;
				m_aEventSinkHelpers.Add (helper);
			}

		}

		/// <summary>
		/// Same remove pattern, matched on m_ChangedFreqUnitTypeDelegate.
		/// </summary>
		public void remove_ChangedFreqUnitType 
			(_IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IJalveno_TrackViewObjectEvents_SinkHelper helper = (_IJalveno_TrackViewObjectEvents_SinkHelper) (m_aEventSinkHelpers[i]);
					if (helper.m_ChangedFreqUnitTypeDelegate != null && helper.m_ChangedFreqUnitTypeDelegate.Equals (value))
					{
						m_aEventSinkHelpers.RemoveAt (i);
						m_ConnectionPoint.Unadvise (helper.m_dwCookie);
						if (count == 1)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject (m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}

			}
		}

		/// <summary>
		/// Same add pattern, for the current parameter event.
		/// </summary>
		public void add_ChangedCurrentParameter 
			(_IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler value)
		{

			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();
				_IJalveno_TrackViewObjectEvents_SinkHelper helper = new _IJalveno_TrackViewObjectEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise (helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ChangedCurrentParameterDelegate = value;
				m_aEventSinkHelpers.Add (helper);
			}

		}

		/// <summary>
		/// Same remove pattern, matched on m_ChangedCurrentParameterDelegate.
		/// </summary>
		public void remove_ChangedCurrentParameter 
			(_IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;
				int count = m_aEventSinkHelpers.Count;
				for (int i = 0; i < count; i++)
				{
					_IJalveno_TrackViewObjectEvents_SinkHelper helper = (_IJalveno_TrackViewObjectEvents_SinkHelper) (m_aEventSinkHelpers[i]);
					if (helper.m_ChangedCurrentParameterDelegate != null && helper.m_ChangedCurrentParameterDelegate.Equals (value))
					{
						m_aEventSinkHelpers.RemoveAt (i);
						m_ConnectionPoint.Unadvise (helper.m_dwCookie);
						if (count == 1)
						{
							System.Runtime.InteropServices.Marshal.ReleaseComObject (m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}

			}
		}

		#endregion




		/// <summary>
		/// Casting a COM object queries it for IConnectionPointContainer and throws
		/// InvalidCastException if that interface is not supported. No connection is made here;
		/// that waits for the first add_ call.
		/// </summary>
		public _IJalveno_TrackViewObjectEvents_EventProvider(object pUnkCP)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) (pUnkCP);
		}

		/// <summary>
		/// Looks up the non-public instance method named Finalize through reflection and invokes
		/// it. It then suppresses finalization so the garbage collector does not run that method
		/// again.
		/// </summary>
		public void Dispose()
		{
			this.GetType().GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, null);
			System.GC.SuppressFinalize(this);
		}
	}

	// 
	// Interface: IJalveno_TrackViewObject
	// 
	[CoClass(typeof(Jalveno_TrackViewObjectClass))]
	[Guid("39082BEA-CFD4-4323-9810-171C749236BB")]
	public interface Jalveno_TrackViewObject : IJalveno_TrackViewObject
	{
	}

	// 
	// CoClass: Jalveno_TrackViewObjectClass
	// SrcItf: _IJalveno_TrackViewObjectEvents
	// 
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[Guid("3C837A3B-0B70-4DEA-A744-725A266059BF")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(_IJalveno_TrackViewObjectEvents))]
	[ComImport()]
	public class Jalveno_TrackViewObjectClass : IJalveno_TrackViewObject, Jalveno_TrackViewObject, _IJalveno_TrackViewObjectEvents_Event
	{
		/// <summary>
		/// Members marked extern with InternalCall on this ComImport class have no managed body;
		/// the runtime sends each call to the COM object. The seven methods with DispIds 1 to 7
		/// return interface pointers marshaled as interfaces.
		/// </summary>
		[DispId(1)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ITrackVO_Init Init();

		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ITrackVO_Config Configuration();

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ITrackVO_Data Data();

		[DispId(4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ITrackVO_Storage Storage();

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ITrackVO_ViewProp ViewProp();

		[DispId(6)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ITrackVO_UserProp UserProp();

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ITrackVO_Action Action();

		/// <summary>
		/// Show, Hide and ShutDown take and return nothing. DispIds 8 to 10 identify them to
		/// late-bound callers.
		/// </summary>
		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Show();

		[DispId(9)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Hide();

		[DispId(10)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void ShutDown();

		/// <summary>
		/// The event add_ and remove_ pairs carry no DispId and, like the other extern members,
		/// have their behaviour supplied by the runtime.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void add_ChangedBaseChart (_IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void remove_ChangedBaseChart (_IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void add_ChangedActiveChart (_IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void remove_ChangedActiveChart (_IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void add_ChangedMeasureSort (_IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void remove_ChangedMeasureSort (_IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void add_ChangedDiagramType (_IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void remove_ChangedDiagramType (_IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void add_ChangedFreqUnitType (_IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void remove_ChangedFreqUnitType (_IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void add_ChangedCurrentParameter (_IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler value);

		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void remove_ChangedCurrentParameter (_IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler value);
	}

	/// <summary>
	/// The values are sparse rather than contiguous, so code that loops over them or range-checks
	/// them must use the declared members, not arithmetic on the numbers.
	/// </summary>
	public enum EN_UNIT_TYPES_tag
	{
		EN_UNIT_TYPE_int = 1,
		EN_UNIT_TYPE_real = 2,
		EN_UNIT_TYPE_ascii = 3,
		EN_UNIT_TYPE_string = 4,
		EN_UNIT_TYPE_m_s2 = 101,
		EN_UNIT_TYPE_mm_s = 102,
		EN_UNIT_TYPE_mkm = 103,
		EN_UNIT_TYPE_mv = 104,
		EN_UNIT_TYPE_g = 111,
		EN_UNIT_TYPE_in_s = 112,
		EN_UNIT_TYPE_mils = 113,
		EN_UNIT_TYPE_in_s2 = 121,
		EN_UNIT_TYPE_in = 123,
		EN_UNIT_TYPE_Hz = 201,
		EN_UNIT_TYPE_rpm = 202,
		EN_UNIT_TYPE_cpm = 203,
		EN_UNIT_TYPE_dps = 204,
		EN_UNIT_TYPE_rps = 205,
		EN_UNIT_TYPE_Cels = 301,
		EN_UNIT_TYPE_Kelv = 302,
		EN_UNIT_TYPE_Pa = 303,
		EN_UNIT_TYPE_kPa = 304,
		EN_UNIT_TYPE_MPa = 305,
		EN_UNIT_TYPE_kg_cm2 = 306,
		EN_UNIT_TYPE_Atm = 307,
		EN_UNIT_TYPE_Bar = 308,
		EN_UNIT_TYPE_m3_s = 309,
		EN_UNIT_TYPE_m3_min = 310,
		EN_UNIT_TYPE_m3_hour = 311,
		EN_UNIT_TYPE_kg_s = 313,
		EN_UNIT_TYPE_kg_min = 314,
		EN_UNIT_TYPE_kg_hour = 315,
		EN_UNIT_TYPE_m2_s = 316,
		EN_UNIT_TYPE_W_h = 317,
		EN_UNIT_TYPE_kW_h = 318,
		EN_UNIT_TYPE_W = 319,
		EN_UNIT_TYPE_kW = 320,
		EN_UNIT_TYPE_MW = 321,
		EN_UNIT_TYPE_J_moll = 322,
		EN_UNIT_TYPE_J_m3 = 323,
		EN_UNIT_TYPE_V = 324,
		EN_UNIT_TYPE_kV = 325,
		EN_UNIT_TYPE_percent = 326,
		EN_UNIT_TYPE_m3 = 327,
		EN_UNIT_TYPE_kg_m3 = 328,
		EN_UNIT_TYPE_J = 329,
		EN_UNIT_TYPE_kg_cal = 330,
		EN_UNIT_TYPE_m3_kg = 331,
		EN_UNIT_TYPE_J_cm = 332,
		EN_UNIT_TYPE_kg = 333,
		EN_UNIT_TYPE_mm = 334,
		EN_UNIT_TYPE_cm = 335,
		EN_UNIT_TYPE_m = 336,
		EN_UNIT_TYPE_m_S = 337,
		EN_UNIT_TYPE_L = 338,
		EN_UNIT_TYPE_rad = 501,
		EN_UNIT_TYPE_deg = 502,
		EN_UNIT_TYPE_msec = 601,
		EN_UNIT_TYPE_sec = 602,
		EN_UNIT_TYPE_min = 603,
		EN_UNIT_TYPE_hr = 604,
		EN_UNIT_TYPE_day = 605,
		EN_UNIT_TYPE_month = 606,
		EN_UNIT_TYPE_year = 607,
		EN_UNIT_TYPE_th_hr = 608,
	}

	// 
	// Interface: IJalvenoDict_Description
	// 
	[ComImport()]
	[Guid("4D5B1714-F5A5-4319-99F7-7C30889FE203")]
	[TypeLibType(0x10C0)]
	public interface IJalvenoDict_Description
	{
		/// <summary>
		/// Without an InterfaceType attribute this interface is dual, so declaration order fixes
		/// the method slots. Each getter and setter takes one slot in order, and reordering or
		/// inserting members misaligns every later call.
		/// </summary>
		[DispId(4001)]
		string Name
		{
			// Strings cross the boundary as BSTRs in both directions.
			[DispId(4001)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(4001)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(4002)]
		string VisibleName
		{
			[DispId(4002)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(4002)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		[DispId(4003)]
		string Description
		{
			[DispId(4003)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(4003)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
		/// <summary>
		/// Ident is a plain int, so unlike the string properties it needs no marshaling attribute.
		/// </summary>
		[DispId(4004)]
		int Ident
		{
			[DispId(4004)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(4004)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
		/// <summary>
		/// Last of the read-write string properties. It follows the same BSTR rule and takes the
		/// last two slots of this interface.
		/// </summary>
		[DispId(4005)]
		string TextCode
		{
			[DispId(4005)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(4005)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

	}

	// 
	// Interface: IJalvenoDict_ParamProp
	// 
	[ComImport()]
	[Guid("DE534BD9-17E1-4B7A-AE4C-286C67C8395C")]
	[TypeLibType(0x10C0)]
	public interface IJalvenoDict_ParamProp : IJalvenoDict_SignalProp
	{
		/// <summary>
		/// The new modifier hides the same-named member of the base interface. Calls made through
		/// this interface use this declaration's DispId and slot. DispIds are per interface, so
		/// 4001 here is a different member than Name in IJalvenoDict_Description.
		/// </summary>
		[DispId(4001)]
		new IJalvenoDict_Description Description
		{
			[DispId(4001)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(4001)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}
		/// <summary>
		/// SignalType has only a getter, so it cannot be assigned through this interface.
		/// </summary>
		[DispId(4021)]
		int SignalType
		{
			[DispId(4021)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// This UnitType is an IEN_UNIT_TYPES interface, not the EN_UNIT_TYPES_tag enum that
		/// ChangedFreqUnitType carries.
		/// </summary>
		[DispId(4022)]
		new IEN_UNIT_TYPES UnitType
		{
			[DispId(4022)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(4022)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}
		/// <summary>
		/// UserData travels as an IDispatch pointer, so a value assigned here must be reachable
		/// from COM through IDispatch.
		/// </summary>
		[DispId(4023)]
		new object UserData
		{
			[DispId(4023)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
			[DispId(4023)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.IDispatch)]
			set;
		}
		/// <summary>
		/// Like the other members marked new, ValueType takes this interface's own DispId and slot.
		/// </summary>
		[DispId(4051)]
		new IEN_VALUE_TYPE ValueType
		{
			[DispId(4051)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(4051)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

	}

	// 
	// Interface: _IJalveno_TrackViewObjectEvents
	// 
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("19601317-120A-439F-9398-3BDADD0A9E5A")]
	[TypeLibType(TypeLibTypeFlags.FRestricted | TypeLibTypeFlags.FHidden)]
	public interface _IJalveno_TrackViewObjectEvents
	{
		/// <summary>
		/// Calls on this IDispatch-only interface arrive through IDispatch.Invoke, and SinkHelper
		/// implements them. Both chart events pass chart by reference.
		/// </summary>
		void ChangedBaseChart(ref uint chart);
		void ChangedActiveChart(ref uint chart);
		void ChangedMeasureSort(bool sorted);
		void ChangedDiagramType(uint diagramType);
		void ChangedFreqUnitType(EN_UNIT_TYPES_tag unitType);
		void ChangedCurrentParameter(int parameter);

	}

	// 
	// EventProvider/EventSink for _IJalveno_TrackViewObjectEvents
	// 
	public delegate void _IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler(ref uint chart);
	/// <summary>
	/// Each delegate type matches one sink method's parameters, so SinkHelper passes the arguments
	/// on unchanged.
	/// </summary>
	public delegate void _IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler(ref uint chart);
	public delegate void _IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler(bool sorted);
	public delegate void _IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler(uint diagramType);
	public delegate void _IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler(EN_UNIT_TYPES_tag unitType);
	public delegate void _IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler(int parameter);
	/// <summary>
	/// Holds an add and remove pair for each of the six events. The event provider and the COM
	/// class both implement it.
	/// </summary>
	public interface _IJalveno_TrackViewObjectEvents_Event
	{
			void add_ChangedBaseChart (_IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler value);
			void remove_ChangedBaseChart (_IJalveno_TrackViewObjectEvents_ChangedBaseChartEventHandler value);
			void add_ChangedActiveChart (_IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler value);
			void remove_ChangedActiveChart (_IJalveno_TrackViewObjectEvents_ChangedActiveChartEventHandler value);
			void add_ChangedMeasureSort (_IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler value);
			void remove_ChangedMeasureSort (_IJalveno_TrackViewObjectEvents_ChangedMeasureSortEventHandler value);
			void add_ChangedDiagramType (_IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler value);
			void remove_ChangedDiagramType (_IJalveno_TrackViewObjectEvents_ChangedDiagramTypeEventHandler value);
			void add_ChangedFreqUnitType (_IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler value);
			void remove_ChangedFreqUnitType (_IJalveno_TrackViewObjectEvents_ChangedFreqUnitTypeEventHandler value);
			void add_ChangedCurrentParameter (_IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler value);
			void remove_ChangedCurrentParameter (_IJalveno_TrackViewObjectEvents_ChangedCurrentParameterEventHandler value);
	}
}
