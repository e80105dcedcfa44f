/*
 * Exposes trend-view display settings as managed properties over native attribute structures
 * reached through pointers. Each property either reads or writes a field in unmanaged memory
 * directly, or goes through Module1 accessors. A single TrendsViewPropUpdater is handed down to
 * every wrapper, and each setter invokes its PropChanged delegate before storing the new value, so
 * a listener is told of a change while the old value is still in place. TrendsViewUserProp and
 * TrendsViewViewProp build their child wrappers once, in their constructors, from sub-pointers
 * derived from their own pointer, and return them as interface references. No wrapper frees the
 * memory it points to, so the pointers must stay valid for as long as any wrapper is used.
 */
using System;
using Zenledor.Astd_TndDO;

namespace Astd_TndVO
{
	/// <summary>
	/// Класс-монитор свойств для извещения о внесении изменений в свойства списка
	/// </summary>
	internal class TrendsViewPropUpdater : IDisposable
	{
		public TrendsViewPropUpdater()
		{
		}

		#region IDisposable Members

		/// <summary>
		/// Both branches end in Cleanup, which has no body, so disposing releases nothing and
		/// leaves PropChanged and its listener attached.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Tells the runtime not to finalize this object after an explicit Dispose. The class
			// declares no finalizer of its own.
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion

		/// <summary>
		/// This is the shared notification delegate, and it is null until a listener assigns it.
		/// Every setter in the wrappers below calls it directly with no null check, so it must be
		/// set before any property is written, or that setter throws NullReferenceException before
		/// storing anything. Handlers receive the wrapper as sender and null event args. Assigning
		/// with = replaces any earlier handler.
		/// </summary>
		public EventHandler PropChanged = null;
	}
	
	/// <summary>
	/// Реализация интерфейса ITrendsViewLayout
	/// </summary>
	internal class TrendsViewLayout : ITrendsViewLayout, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		/// <summary>
		/// Points into layout attributes that the caller owns. This class neither allocates nor
		/// frees them, and reads and writes them in place.
		/// </summary>
		private unsafe TTndVO_LayoutAttr* m_pLayoutAttr;

		public unsafe TrendsViewLayout(TrendsViewPropUpdater updater, TTndVO_LayoutAttr* pLayoutAttr)
		{
			m_Updater = updater;
			m_pLayoutAttr = pLayoutAttr;
		}

		#region ITrendsViewLayout Members

		/// <summary>
		/// This property has a setter only, so the stored panels layout cannot be read back through
		/// this wrapper.
		/// </summary>
		public virtual unsafe TrendsViewPanelsLayout PanelsLayout
		{
			set
			{
				// The notification runs before the store. If a handler throws, the new layout is
				// never written.
				m_Updater.PropChanged(this, null);
				*&m_pLayoutAttr->ePanelsLayout = value;
			}
		}

		public virtual unsafe bool ShowDiscreteTrends
		{
			get
			{
				// The *& pair takes the field's address and dereferences it again, so this amounts
				// to reading the field through the pointer.
				bool value = *&m_pLayoutAttr->bShowDiscreteTrends;
				return value;
			}
			set
			{
				// Fires on every assignment, even when the value is unchanged, because no
				// comparison is made first. A handler that reads ShowDiscreteTrends here still
				// sees the old value.
				m_Updater.PropChanged(this, null);
				*&m_pLayoutAttr->bShowDiscreteTrends = value;
			}
		}

		public virtual unsafe bool ShowHistogram
		{
			get
			{
				bool value = *&m_pLayoutAttr->bShowHistogram;
				return value;
			}
			set
			{
				// Same order as the other setters: notify first, then write the native field.
				m_Updater.PropChanged(this, null);
				*&m_pLayoutAttr->bShowHistogram = value;
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewListBoxProp
	/// </summary>
	internal class TrendsViewListBoxProp : ITrendsViewListBoxProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		/// <summary>
		/// Points into list box attributes owned elsewhere. Both properties below read and write
		/// its fields in place.
		/// </summary>
		private unsafe TTndVO_ListBoxAttr* m_pListBoxAttr;

		public unsafe TrendsViewListBoxProp(TrendsViewPropUpdater updater, TTndVO_ListBoxAttr* pListBoxAttr)
		{
			m_Updater = updater;
			m_pListBoxAttr = pListBoxAttr;
		}

		#region ITrendsViewListBoxProp Members

		public virtual unsafe bool ShowUncheckedContinueTrends
		{
			get
			{
				bool value = *&m_pListBoxAttr->bShowUncheckedContinueTrends;
				return value;
			}
			set
			{
				// Notifies first, so a handler that reads ShowUncheckedContinueTrends gets the
				// value from before this assignment.
				m_Updater.PropChanged(this, null);
				*&m_pListBoxAttr->bShowUncheckedContinueTrends = value;
			}
		}

		public virtual unsafe bool ShowUncheckedDiscreteTrends
		{
			get
			{
				bool value = *&m_pListBoxAttr->bShowUncheckedDiscreteTrends;
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				*&m_pListBoxAttr->bShowUncheckedDiscreteTrends = value;
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewCursorProp
	/// </summary>
	internal class TrendsViewCursorProp : ITrendsViewCursorProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		/// <summary>
		/// Points into cursor options owned elsewhere. All three flags below live in this one
		/// native structure.
		/// </summary>
		private unsafe TCursorOptions* m_pCursorOptions;
		

		public unsafe TrendsViewCursorProp(TrendsViewPropUpdater updater, TCursorOptions* pCursorOptions)
		{
			m_Updater = updater;
			m_pCursorOptions = pCursorOptions;
		}

		#region ITrendsViewCursorProp Members

		public virtual unsafe bool ShowCursor
		{
			get
			{
				bool value = *&m_pCursorOptions->bShowCursor;
				return value;
			}
			set
			{
				// Setting ShowCursor to the value it already has still raises PropChanged, because
				// no comparison is made.
				m_Updater.PropChanged(this, null);
				*&m_pCursorOptions->bShowCursor = value;
			}
		}

		public virtual unsafe bool FixedCursor
		{
			get
			{
				bool value = *&m_pCursorOptions->bFixedCursor;
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				*&m_pCursorOptions->bFixedCursor = value;
			}
		}

		public virtual unsafe bool ShowCursorLabels
		{
			get
			{
				bool value = *&m_pCursorOptions->bShowCursorLabels;
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				*&m_pCursorOptions->bShowCursorLabels = value;
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewUserProp
	/// </summary>
	internal class TrendsViewUserProp : ITrendsViewUserProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		private unsafe TndVO_UserAttr* m_pUserAttr;
		/// <summary>
		/// The three children are created once and kept, so every read of Layout, ListBox or Cursor
		/// returns the same instance.
		/// </summary>
		private TrendsViewLayout m_LayoutProp;
		private TrendsViewListBoxProp m_ListBoxProp;
		private TrendsViewCursorProp m_CursorProp;

		public unsafe TrendsViewUserProp(TrendsViewPropUpdater updater, TndVO_UserAttr* pUserAttr)
		{
			m_Updater = updater;
			m_pUserAttr = pUserAttr;
			// Each child gets the same updater, so a change made through any nested wrapper raises
			// the one shared PropChanged. Its sub-pointer comes from a Module1 accessor applied to
			// the user attribute pointer, so that pointer must be valid here.
			m_LayoutProp = new TrendsViewLayout(m_Updater, Module1.GetLayoutAttr(m_pUserAttr));
			m_ListBoxProp = new TrendsViewListBoxProp(m_Updater, Module1.GetListBoxAttr(m_pUserAttr));
			m_CursorProp = new TrendsViewCursorProp(m_Updater, Module1.GetCursorOptions(m_pUserAttr));
		}

		#region ITrendsViewUserProp Members

		public virtual ITrendsViewLayout Layout
		{
			get
			{
				ITrendsViewLayout value = m_LayoutProp;
				return value;
			}
		}

		public virtual ITrendsViewListBoxProp ListBox
		{
			get
			{
				ITrendsViewListBoxProp value = m_ListBoxProp;
				return value;
			}
		}

		public virtual ITrendsViewCursorProp Cursor
		{
			get
			{
				ITrendsViewCursorProp value = m_CursorProp;
				return value;
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		/// <summary>
		/// The child wrappers are not disposed here. Their own Dispose would release nothing
		/// either, because their Cleanup is also empty.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewDevUserProp
	/// </summary>
	internal class TrendsViewDevUserProp : ITrendsViewDevUserProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		private unsafe TndVO_UserAttrDev* m_pUserAttr;
		private int m_MaxCountAxeY;

		public unsafe TrendsViewDevUserProp(TrendsViewPropUpdater updater, TndVO_UserAttrDev* pUserAttr)
		{
			m_Updater = updater;
			m_pUserAttr = pUserAttr;
		}

		#region ITrendsViewDevUserProp Members

		/// <summary>
		/// Both reads and writes go through Module1 accessors on the device user attribute pointer,
		/// not through a direct field.
		/// </summary>
		public virtual unsafe int MaxCountAxeY
		{
			get
			{
				int value = Module1.GetUserAttrValue(m_pUserAttr);
				return value;
			}
			set
			{
				// Notifies before SetUserAttrValue runs, so a handler that reads MaxCountAxeY
				// still gets the previous count.
				m_Updater.PropChanged(this, null);
				Module1.SetUserAttrValue(m_pUserAttr, value);
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewPaneProp
	/// </summary>
	internal class TrendsViewPaneProp : ITrendsViewPaneProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		private unsafe TndVO_PaneAttr* m_pPaneAttr;

		public unsafe TrendsViewPaneProp(TrendsViewPropUpdater updater, TndVO_PaneAttr* pPaneAttr)
		{
			m_Updater = updater;
			m_pPaneAttr = pPaneAttr;
		}

		#region ITrendsViewPaneProp Members

		/// <summary>
		/// This property has a setter only. The flag reaches native memory through SetPaneVisible.
		/// </summary>
		public virtual unsafe bool VisibleGrid
		{
			set
			{
				m_Updater.PropChanged(this, null);
				Module1.SetPaneVisible(m_pPaneAttr, value);
			}
		}

		public virtual unsafe System.Drawing.Color BackColor
		{
			get
			{
				// The native value is cast to int for ColorTranslator.FromWin32, which takes the
				// low byte as red, the next as green and the third as blue. For example, a stored
				// 0x0000FF gives red 255, green 0, blue 0.
				System.Drawing.Color value = System.Drawing.ColorTranslator.FromWin32((int)Module1.GetPaneColor(m_pPaneAttr));
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				// ToWin32 packs only red, green and blue, so alpha is dropped. For example,
				// Color.FromArgb(128, 10, 20, 30) is stored as 0x1E140A, and the getter returns it
				// fully opaque.
				Module1.SetPaneColorB(m_pPaneAttr, (uint)System.Drawing.ColorTranslator.ToWin32(value));
			}
		}

		public virtual unsafe System.Drawing.Color FrameColor
		{
			get
			{
				System.Drawing.Color value = System.Drawing.ColorTranslator.FromWin32((int)Module1.GetPaneBackColor(m_pPaneAttr));
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				// Uses the same packing as BackColor: the alpha channel is lost on the way into
				// native memory.
				Module1.SetPaneColorA(m_pPaneAttr, (uint)System.Drawing.ColorTranslator.ToWin32(value));
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewAxisProp
	/// </summary>
	internal class TrendsViewAxisProp : ITrendsViewAxisProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		/// <summary>
		/// Points into axis attributes owned elsewhere. Colors here are converted to and from Win32
		/// form on every access.
		/// </summary>
		private unsafe TndVO_AxeAttr* m_pAxeAttr;

		public unsafe TrendsViewAxisProp(TrendsViewPropUpdater updater, TndVO_AxeAttr* pAxeAttr)
		{
			m_Updater = updater;
			m_pAxeAttr = pAxeAttr;
		}

		#region ITrendsViewAxisProp Members

		public virtual unsafe System.Drawing.Color AxisColor
		{
			get
			{
				System.Drawing.Color value = System.Drawing.ColorTranslator.FromWin32((int)Module1.GetAxeMinimum(m_pAxeAttr));
				return value;
			}
			set
			{
				// Notifies before the color is packed and written, so a handler sees the earlier
				// axis color.
				m_Updater.PropChanged(this, null);
				Module1.SetAxeColorA(m_pAxeAttr, (uint)System.Drawing.ColorTranslator.ToWin32(value));
			}
		}

		/// <summary>
		/// This property has a setter only, so the stored text color cannot be read through this
		/// wrapper.
		/// </summary>
		public virtual unsafe System.Drawing.Color TextColor
		{
			set
			{
				m_Updater.PropChanged(this, null);
				Module1.SetAxeColorC(m_pAxeAttr, (uint)System.Drawing.ColorTranslator.ToWin32(value));
			}
		}

		public virtual unsafe int TextHeight
		{
			get
			{
				int value = Module1.GetAxeMarkCount(m_pAxeAttr);
				return value;
			}
			set
			{
				// The integer goes to native memory unchanged, with no range check on this side.
				m_Updater.PropChanged(this, null);
				Module1.SetAxeMarkCount(m_pAxeAttr, value);
			}
		}

		public virtual unsafe System.Drawing.Color ScalingColor
		{
			get
			{
				System.Drawing.Color value = System.Drawing.ColorTranslator.FromWin32((int)Module1.GetAxeStep(m_pAxeAttr));
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				Module1.SetAxeColorB(m_pAxeAttr, (uint)System.Drawing.ColorTranslator.ToWin32(value));
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewLineProp
	/// </summary>
	internal class TrendsViewLineProp : ITrendsViewLineProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		private unsafe TndVO_LineAttr* m_pLineAttr;

		public unsafe TrendsViewLineProp(TrendsViewPropUpdater updater, TndVO_LineAttr* pLineAttr)
		{
			m_Updater = updater;
			m_pLineAttr = pLineAttr;
		}

		#region ITrendsViewLineProp Members

		/// <summary>
		/// Each read allocates a new array and fills it from native memory, so changing the
		/// returned array's elements does not change the stored colors. To store them, assign the
		/// whole array back.
		/// </summary>
		public virtual unsafe System.Drawing.Color[] GraphColor
		{
			get
			{
				System.Drawing.Color [] value = null;
				
				// A count of zero gives an empty array, and the loop below then does not run.
				value = new System.Drawing.Color[Module1.GetLineCount(m_pLineAttr)];

				for(int i = 0; i < value.Length; ++i)
					value[i] = System.Drawing.ColorTranslator.FromWin32((int)Module1.GetLineValue(m_pLineAttr, i));
				
				return value;
			}
			set
			{
				// The value is dereferenced only after the notification. A null array therefore
				// still raises PropChanged, then throws NullReferenceException at value.Length,
				// leaving native memory untouched.
				m_Updater.PropChanged(this, null);

				// The count is set first, then each index from 0 to Length-1 is written in order,
				// then ResizeLinePoints runs once. Three colors give a count of 3, writes at 0, 1
				// and 2, and one resize.
				Module1.SetLineCount(m_pLineAttr, value.Length);
				for(int i = 0; i < value.Length; ++i)
					Module1.SetLineValue(m_pLineAttr, i, (uint)System.Drawing.ColorTranslator.ToWin32(value[i]));
				Module1.ResizeLinePoints(m_pLineAttr);
			}
		}

		public virtual unsafe System.Drawing.Drawing2D.DashStyle[] GraphStyle
		{
			get
			{
				System.Drawing.Drawing2D.DashStyle[] value = null;
				
				// Each stored number is cast to DashStyle with no range check, so an unknown
				// number comes back as an undefined enum value, not as an error.
				value = new System.Drawing.Drawing2D.DashStyle[Module1.GetLineLabelCount(m_pLineAttr)];

				for(int i = 0; i < value.Length; ++i)
					value[i] = (System.Drawing.Drawing2D.DashStyle)Module1.GetLineLabelValue(m_pLineAttr, i);
				
				return value;
			}
			set
			{
				// This setter and GraphColor's both end in ResizeLinePoints, so assigning colors
				// and then styles resizes twice.
				m_Updater.PropChanged(this, null);
				
				Module1.SetLineLabelCount(m_pLineAttr, value.Length);
				for(int i = 0; i < value.Length; ++i)
					Module1.SetLineLabelValue(m_pLineAttr, i, (uint)value[i]);
				Module1.ResizeLinePoints(m_pLineAttr);
			}
		}

		/// <summary>
		/// This property has a setter only. The packed Win32 color loses any alpha.
		/// </summary>
		public virtual unsafe System.Drawing.Color CursorColor
		{
			set
			{
				m_Updater.PropChanged(this, null);
				Module1.SetLineCursorColor(m_pLineAttr, (uint)System.Drawing.ColorTranslator.ToWin32(value));
			}
		}

		public virtual unsafe int GraphLineWidth
		{
			get
			{
				int value = Module1.GetLineWidth(m_pLineAttr);
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				Module1.SetLineWidth(m_pLineAttr, value);
			}
		}

		public virtual unsafe int ActiveGraphLineWidth
		{
			get
			{
				int value = Module1.GetLineHeight(m_pLineAttr);
				return value;
			}
			set
			{
				// Notifies first, then hands the integer to Module1 unchanged.
				m_Updater.PropChanged(this, null);
				Module1.SetLineHeight(m_pLineAttr, value);
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewLabelProp
	/// </summary>
	internal class TrendsViewLabelProp : ITrendsViewLabelProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		/// <summary>
		/// Points into one label attribute block. The view holds two of these wrappers over
		/// different blocks.
		/// </summary>
		private unsafe TndVO_LabelAttr* m_pLabelAttr;

		public unsafe TrendsViewLabelProp(TrendsViewPropUpdater updater, TndVO_LabelAttr* pLabelAttr)
		{
			m_Updater = updater;
			m_pLabelAttr = pLabelAttr;
		}

		#region ITrendsViewLabelProp Members

		public virtual unsafe System.Drawing.Color TextColor
		{
			get
			{
				System.Drawing.Color value = System.Drawing.ColorTranslator.FromWin32((int)Module1.GetLabelTextColor(m_pLabelAttr));
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				// Packs the color without alpha before storing it, so the getter returns it fully
				// opaque.
				Module1.SetLabelColorA(m_pLabelAttr, (uint)System.Drawing.ColorTranslator.ToWin32(value));
			}
		}

		public virtual unsafe System.Drawing.Color BackColor
		{
			get
			{
				System.Drawing.Color value = System.Drawing.ColorTranslator.FromWin32((int)Module1.GetLabelColorA(m_pLabelAttr));
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				Module1.SetLabelColorB(m_pLabelAttr, (uint)System.Drawing.ColorTranslator.ToWin32(value));
			}
		}

		/// <summary>
		/// This property has a setter only. The flag reaches native memory through SetLabelVisible.
		/// </summary>
		public virtual unsafe bool Transparent
		{
			set
			{
				m_Updater.PropChanged(this, null);
				Module1.SetLabelVisible(m_pLabelAttr, value);
			}
		}

		public virtual unsafe int TextHeight
		{
			get
			{
				int value = Module1.GetLabelFontSize(m_pLabelAttr);
				return value;
			}
			set
			{
				m_Updater.PropChanged(this, null);
				// The size is passed through as given, so zero or negative numbers reach native
				// memory unchecked.
				Module1.SetLabelFontSize(m_pLabelAttr, value);
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewListProp
	/// </summary>
	internal class TrendsViewListProp : ITrendsViewListProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		/// <summary>
		/// This wrapper keeps the trend list pointer and the updater but declares no properties
		/// over them, so nothing of that structure can be read or written through it.
		/// </summary>
		private unsafe TndVO_TrendListAttr* m_pTrendListAttr;

		public unsafe TrendsViewListProp(TrendsViewPropUpdater updater, TndVO_TrendListAttr* pTrendListAttr)
		{
			m_Updater = updater;
			m_pTrendListAttr = pTrendListAttr;
		}

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewDateTimeProp
	/// </summary>
	internal class TrendsViewDateTimeProp : ITrendsViewDateTimeProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		/// <summary>
		/// Like the list wrapper, this one declares no properties, so the date-time attributes are
		/// held but not exposed.
		/// </summary>
		private unsafe TndVO_DateTimeAttr* m_pDateTimeAttr;

		public unsafe TrendsViewDateTimeProp(TrendsViewPropUpdater updater, TndVO_DateTimeAttr* pDateTimeAttr)
		{
			m_Updater = updater;
			m_pDateTimeAttr = pDateTimeAttr;
		}

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}

	/// <summary>
	/// Реализация интерфейса ITrendsViewViewProp
	/// </summary>
	internal class TrendsViewViewProp : ITrendsViewViewProp, IDisposable
	{
		private TrendsViewPropUpdater m_Updater;
		private unsafe TndVO_PictAttr* m_pPictAttr;
		/// <summary>
		/// All eight children are built once in the constructor and returned as the same instances
		/// on every read.
		/// </summary>
		private TrendsViewPaneProp m_PaneProp;
		private TrendsViewAxisProp m_AxisProp;
		/// <summary>
		/// These are two separate line wrappers over different sub-pointers, from GetLineAttrA and
		/// GetLineAttrB. Apart from the updater they share no state, so changing one set of line
		/// colors leaves the other alone.
		/// </summary>
		private TrendsViewLineProp m_LineContinueTrends;
		private TrendsViewLineProp m_LineDiscreteTrends;
		/// <summary>
		/// The hand and auto labels likewise wrap different blocks, from GetLabelAttrA and
		/// GetLabelAttrB.
		/// </summary>
		private TrendsViewLabelProp m_HandLabelProp;
		private TrendsViewLabelProp m_AutoLabelProp;
		private TrendsViewListProp m_ListProp;
		private TrendsViewDateTimeProp m_DateTimeProp;

		public unsafe TrendsViewViewProp(TrendsViewPropUpdater updater, TndVO_PictAttr* pPictAttr)
		{
			m_Updater = updater;
			m_pPictAttr = pPictAttr;
			// Every child is derived from the picture attribute pointer here, so that pointer must
			// be valid at construction. Afterwards the children use only their own sub-pointers.
			m_PaneProp = new TrendsViewPaneProp(m_Updater, Module1.GetPaneAttr(m_pPictAttr));
			m_AxisProp = new TrendsViewAxisProp(m_Updater, Module1.GetAxeAttr(m_pPictAttr));
			m_LineContinueTrends = new TrendsViewLineProp(m_Updater, Module1.GetLineAttrA(m_pPictAttr));
			m_LineDiscreteTrends = new TrendsViewLineProp(m_Updater, Module1.GetLineAttrB(m_pPictAttr));
			m_HandLabelProp = new TrendsViewLabelProp(m_Updater, Module1.GetLabelAttrA(m_pPictAttr));
			m_AutoLabelProp = new TrendsViewLabelProp(m_Updater, Module1.GetLabelAttrB(m_pPictAttr));
			m_ListProp = new TrendsViewListProp(m_Updater, Module1.GetTrendListAttr(m_pPictAttr));
			m_DateTimeProp = new TrendsViewDateTimeProp(m_Updater, Module1.GetDateTimeAttr(m_pPictAttr));
		}

		#region ITrendsViewViewProp Members

		public virtual ITrendsViewPaneProp Panel
		{
			get
			{
				ITrendsViewPaneProp value = m_PaneProp;
				return value;
			}
		}

		public virtual ITrendsViewAxisProp Axis
		{
			get
			{
				ITrendsViewAxisProp value = m_AxisProp;
				return value;
			}
		}

		public virtual ITrendsViewLineProp LineContinueTrends
		{
			get
			{
				ITrendsViewLineProp value = m_LineContinueTrends;
				return value;
			}
		}

		public virtual ITrendsViewLineProp LineDiscreteTrends
		{
			get
			{
				ITrendsViewLineProp value = m_LineDiscreteTrends;
				return value;
			}
		}

		public virtual ITrendsViewLabelProp LabelHand
		{
			get
			{
				ITrendsViewLabelProp value = m_HandLabelProp;
				return value;
			}
		}

		public virtual ITrendsViewLabelProp LabelAuto
		{
			get
			{
				ITrendsViewLabelProp value = m_AutoLabelProp;
				return value;
			}
		}

		public virtual ITrendsViewListProp List
		{
			get
			{
				ITrendsViewListProp value = m_ListProp;
				return value;
			}
		}

		public virtual ITrendsViewDateTimeProp DateTime
		{
			get
			{
				ITrendsViewDateTimeProp value = m_DateTimeProp;
				return value;
			}
		}

		#endregion

		#region IDisposable Members

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				OnDispose();
			}
			else
			{
				Cleanup();
			}
		}

		/// <summary>
		/// The eight children are left undisposed. Each child's Dispose would release nothing,
		/// since every Cleanup in this file is empty.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Cleanup()
		{
		}

		private void OnDispose()
		{
			Cleanup();
		}

		#endregion
	}
}
