/*
 * Reads and writes native objects through fixed byte offsets and raw pointers. The helpers cover
 * checked iterator compare and advance; copy, fill and move of ranges of 4-byte uints and 24-byte
 * pen records; getters and setters on panel, cursor, storage and axis objects; a GCHandle slot
 * that holds a boxed value; panel window creation; and axis arithmetic. Uint ranges are copied as
 * one memmove_s block, which copes with overlapping source and destination, while pen records are
 * copied one at a time through upk. The fixed-axis and axis-build getters receive a pointer that
 * sits 116 or 68 bytes into the object and subtract that back before reading, so callers must pass
 * that inner pointer.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using ATL;
using NativeInterop;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

/// <summary>
/// All members are static and act only on memory reached through their pointer arguments, apart
/// from the static fields fnv, fnx and fzp.
/// </summary>
internal class Module1 {
	/// <summary>
	/// If lum fails on self, or lul fails on the pair, _invalid_parameter_noinfo runs before the
	/// comparison. Two iterators are equal when the position each stores at offset 4 is the same.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GraphParamsIteratorEquals(GraphParamsIteratorBase* self,  GraphParamsIteratorBase* _Right) {
		if (!lum((_Iterator_base_aux*)self) || !lul((_Iterator_base_aux*)self,  (_Iterator_base_aux*)_Right)) {
			_invalid_parameter_noinfo();
		}
		int equal;
		if (*(int*)((nint)self + 4) == *(int*)((nint)_Right + 4)) {
			equal = 1;
		} else {
			equal = 0;
		}
		bool result = equal != 0;
		return result;
	}


	/// <summary>
	/// Moves the stored position by _Off records of 24 bytes each and returns the same iterator, so
	/// calls can be chained.
	/// </summary>
	internal static unsafe LogPenIteratorBase* LogPenIteratorAdvance(LogPenIteratorBase* self, int _Off) {
		if (!lum((_Iterator_base_aux*)self)) {
			_invalid_parameter_noinfo();
		}
		// The new position must lie between the values at offsets 12 and 16 of the object luk
		// returns, with both ends inclusive, so a one-past-end position is accepted. For example,
		// a position of 0x1000 with _Off 2 asks for 0x1030. The comparison is unsigned.
		if ((uint)(*(int*)((nint)self + 4) + _Off * 24) > (uint)(*(int*)((nint)luk((_Iterator_base_aux*)self) + 16)) || (uint)(*(int*)((nint)self + 4) + _Off * 24) < (uint)(*(int*)((nint)luk((_Iterator_base_aux*)self) + 12))) {
			_invalid_parameter_noinfo();
		}
		*(int*)((nint)self + 4) = *(int*)((nint)self + 4) + _Off * 24;
		LogPenIteratorBase* result = self;
		return self;
	}


	/// <summary>
	/// Hands the range to rrl, together with the allocator that sits 8 bytes into the vector, and
	/// returns whatever rrl returns. The three copy helpers that follow work the same way, each
	/// with its own worker.
	/// </summary>
	internal static unsafe uint* UintVectorCopy(UintVector* self, uint* _First, uint* _Last, uint* _Ptr) {
		uint* result = rrl(_First, _Last, _Ptr, (UintAllocator*)((nint)self + 8));
		return result;
	}


	/// <summary>
	/// Ignores the allocator and returns self unchanged. Each FunctorFrom overload below behaves
	/// the same way.
	/// </summary>
	internal static unsafe Functor* FunctorFromUintAllocator(Functor* self, UintAllocator* allocator) {
		return self;
	}


	internal static unsafe uint* LabelCollectionCopy(LabelCollection* self, uint* _First, uint* _Last, uint* _Ptr) {
		uint* result = rrs(_First, _Last, _Ptr, (UintBufferAllocator*)((nint)self + 8));
		return result;
	}


	internal static unsafe Functor* FunctorFromUintBufferAllocator(Functor* self, UintBufferAllocator* allocator) {
		return self;
	}


	internal static unsafe TTndVO_GraphParams* GraphParamsVectorCopy(GraphParamsVector* self, TTndVO_GraphParams* _First, TTndVO_GraphParams* _Last, TTndVO_GraphParams* _Ptr) {
        TTndVO_GraphParams* result = rrz(_First, _Last, _Ptr, (AssignForwarderH*)((nint)self + 8));
		return result;
	}


	internal static unsafe Functor* FunctorFromAssignForwarderH(Functor* self, AssignForwarderH* allocator) {
		return self;
	}


	internal static unsafe CLogPen* LogPenVectorCopy(LogPenVector* self, CLogPen* _First, CLogPen* _Last, CLogPen* _Ptr) {
		CLogPen* result = rsd(_First, _Last, _Ptr, (AssignForwarderI*)((nint)self + 8));
		return result;
	}


	internal static unsafe Functor* FunctorFromAssignForwarderI(Functor* self, AssignForwarderI* allocator) {
		return self;
	}


	/// <summary>
	/// The allocator and the two tag arguments only select this overload. The actual fill is done
	/// by rsj.
	/// </summary>
	internal static unsafe void UintFillCount(uint* _First, uint _Count, uint* _Val, UintAllocator* allocator, _Scalar_ptr_iterator_tag scalarTag, _Range_checked_iterator_tag rangeTag) {
		rsj(_First, _Count, _Val);
	}


	internal static unsafe void UintBufferFillCount(uint* _First, uint _Count, uint* _Val, UintBufferAllocator* allocator, _Scalar_ptr_iterator_tag scalarTag, _Range_checked_iterator_tag rangeTag) {
		rsk(_First, _Count, _Val);
	}


	/// <summary>
	/// Builds the default base-type tag and calls the two-argument overload, which just
	/// dereferences _It.
	/// </summary>
	internal static unsafe CLogPen* LogPenCheckedBase(CLogPen** _It) {
		CLogPen* result;
		_Unchanged_checked_iterator_base_type_tag baseTag = default(_Unchanged_checked_iterator_base_type_tag);
		result = LogPenCheckedBase(_It, baseTag);
		return result;
	}


	/// <summary>
	/// Returns self unchanged. The range arguments only select the random-access category.
	/// </summary>
	internal static unsafe random_access_iterator_tag* LogPenIteratorCategory(random_access_iterator_tag* self, CLogPen** first, CLogPen** last) {
		random_access_iterator_tag* result = self;
		return result;
	}


	internal static unsafe uint* UintCheckedBase(uint** _It) {
		uint* result;
		_Unchanged_checked_iterator_base_type_tag baseTag = default(_Unchanged_checked_iterator_base_type_tag);
		result = UintCheckedBase(_It, baseTag);
		return result;
	}


	internal static unsafe random_access_iterator_tag* UintIteratorCategory(random_access_iterator_tag* self, uint** first, uint** last) {
		random_access_iterator_tag* result = self;
		return result;
	}


	/// <summary>
	/// count is the byte distance shifted right by 2, so 12 bytes gives 3 elements. The return
	/// value is _Dest plus count elements, which is one past the last element written. An empty
	/// range copies nothing and returns _Dest.
	/// </summary>
	internal static unsafe uint* UintCopyRange(uint* _First, uint* _Last, uint* _Dest, random_access_iterator_tag iteratorTag, _Scalar_ptr_iterator_tag scalarTag, _Range_checked_iterator_tag rangeTag) {
		int count = (int)((nint)_Last - (nint)_First >> 2);
		uint* result;
		uint* end = (uint*)((nint)_Dest + count * 4);
		if (count > 0) {
			// memmove_s is given a destination size equal to the copy length, so the caller must
			// have room for count elements at _Dest.
			memmove_s((void*)_Dest, (uint)(count * 4), (void*)_First, (uint)(count * 4));
		}
		result = end;
		return result;
	}


	/// <summary>
	/// Writes *_Val into each 4-byte slot up to _Last. _Last must be reachable from _First in whole
	/// 4-byte steps, or the loop never ends.
	/// </summary>
	internal static unsafe void UintFillRange(uint* _First, uint* _Last, uint* _Val) {
		while ((nint)_First != (nint)_Last) {
			*(int*)_First = *(int*)_Val;
			_First = (uint*)((nint)_First + 4);
		}
	}


	/// <summary>
	/// Always returns the undefined-move tag. This sends uint moves to the copy-based move helpers.
	/// </summary>
	internal static unsafe _Undefined_move_tag UintMoveCategory(uint** iterator) {
		_Undefined_move_tag result;
		_Undefined_move_tag moveTag = default(_Undefined_move_tag);
		result = moveTag;
		return result;
	}


	internal static unsafe uint* UintBufferCheckedBase(uint** _It) {
		uint* result;
		_Unchanged_checked_iterator_base_type_tag baseTag = default(_Unchanged_checked_iterator_base_type_tag);
		result = UintBufferCheckedBase(_It, baseTag);
		return result;
	}


	internal static unsafe random_access_iterator_tag* UintBufferIteratorCategory(random_access_iterator_tag* self, uint** first, uint** last) {
		random_access_iterator_tag* result = self;
		return result;
	}


	/// <summary>
	/// Same arithmetic as UintCopyRange, applied to the buffer element type.
	/// </summary>
	internal static unsafe uint* UintBufferCopyRange(uint* _First, uint* _Last, uint* _Dest, random_access_iterator_tag iteratorTag, _Scalar_ptr_iterator_tag scalarTag, _Range_checked_iterator_tag rangeTag) {
		int count = (int)((nint)_Last - (nint)_First >> 2);
		uint* result;
		uint* end = (uint*)((nint)_Dest + count * 4);
		if (count > 0) {
			memmove_s((void*)_Dest, (uint)(count * 4), (void*)_First, (uint)(count * 4));
		}
		result = end;
		return result;
	}


	internal static unsafe void UintBufferFillRange(uint* _First, uint* _Last, uint* _Val) {
		while ((nint)_First != (nint)_Last) {
			*(int*)_First = *(int*)_Val;
			_First = (uint*)((nint)_First + 4);
		}
	}


	internal static unsafe _Undefined_move_tag UintBufferMoveCategory(uint** iterator) {
		_Undefined_move_tag result;
		_Undefined_move_tag moveTag = default(_Undefined_move_tag);
		result = moveTag;
		return result;
	}


	internal static unsafe TTndVO_GraphParams* GraphParamsCheckedBase(TTndVO_GraphParams** _It) {
		TTndVO_GraphParams* result;
		_Unchanged_checked_iterator_base_type_tag baseTag = default(_Unchanged_checked_iterator_base_type_tag);
		result = GraphParamsCheckedBase(_It, baseTag);
		return result;
	}


	internal static unsafe random_access_iterator_tag* GraphParamsIteratorCategory(random_access_iterator_tag* self, TTndVO_GraphParams** first, TTndVO_GraphParams** last) {
		random_access_iterator_tag* result = self;
		return result;
	}


	internal static unsafe _Undefined_move_tag GraphParamsMoveCategory(TTndVO_GraphParams** iterator) {
		_Undefined_move_tag result;
		_Undefined_move_tag moveTag = default(_Undefined_move_tag);
		result = moveTag;
		return result;
	}


	/// <summary>
	/// Assigns *_Val into each 24-byte record through upk, stepping by the record size until it
	/// reaches _Last.
	/// </summary>
	internal static unsafe void LogPenFillRange(CLogPen* _First, CLogPen* _Last, CLogPen* _Val) {
		while ((nint)_First != (nint)_Last) {
			upk(_First, _Val);
			_First = (CLogPen*)((nint)_First + 24);
		}
	}


	internal static unsafe _Undefined_move_tag LogPenMoveCategory(CLogPen** iterator) {
		_Undefined_move_tag result;
		_Undefined_move_tag moveTag = default(_Undefined_move_tag);
		result = moveTag;
		return result;
	}


	/// <summary>
	/// self is unused. The value is built in place at _Ptr by rsv.
	/// </summary>
	internal static unsafe void GraphParamsConstruct(AssignForwarderH* self, TTndVO_GraphParams* _Ptr, TTndVO_GraphParams* _Val) {
		rsv(_Ptr, _Val);
	}


	internal static unsafe void LogPenConstruct(AssignForwarderI* self, CLogPen* _Ptr, CLogPen* _Val) {
		rsw(_Ptr, _Val);
	}


	/// <summary>
	/// Returns the raw pointer held in _It unchanged. The tag only selects this overload.
	/// </summary>
	internal static unsafe CLogPen* LogPenCheckedBase(CLogPen** _It, _Unchanged_checked_iterator_base_type_tag baseTag) {
		CLogPen* _Next = *_It;
		return _Next;
	}


	/// <summary>
	/// Copies from front to back with upk and returns one past the last record written. This order
	/// is correct when the destination does not start inside the source.
	/// </summary>
	internal static unsafe CLogPen* LogPenCopyForward(CLogPen* _First, CLogPen* _Last, CLogPen* _Dest, forward_iterator_tag iteratorTag, _Nonscalar_ptr_iterator_tag nonscalarTag, _Range_checked_iterator_tag rangeTag) {
		while ((nint)_First != (nint)_Last) {
			upk(_Dest, _First);
			_Dest = (CLogPen*)((nint)_Dest + 24);
			_First = (CLogPen*)((nint)_First + 24);
		}
		CLogPen* _Next = _Dest;
		return _Next;
	}


	internal static unsafe uint* UintCheckedBase(uint** _It, _Unchanged_checked_iterator_base_type_tag baseTag) {
		uint* _Next = *_It;
		return _Next;
	}


	/// <summary>
	/// Moves are done by rtb using the allocator; the move tag only selects this overload.
	/// </summary>
	internal static unsafe uint* UintMoveRange(uint* _First, uint* _Last, uint* _Dest, UintAllocator* _Al, _Undefined_move_tag moveTag, _Range_checked_iterator_tag rangeTag) {
		uint* result = rtb(_First, _Last, _Dest, _Al);
		return result;
	}


	/// <summary>
	/// _Dest marks the end of the destination. Writing starts at _Dest minus count elements, and
	/// that start is returned. For example, 3 elements with _Dest at 0x2010 write 0x2004 through
	/// 0x200F and return 0x2004.
	/// </summary>
	internal static unsafe uint* UintCopyBackward(uint* _First, uint* _Last, uint* _Dest, random_access_iterator_tag iteratorTag, _Scalar_ptr_iterator_tag scalarTag, _Range_checked_iterator_tag rangeTag) {
		int count = (int)((nint)_Last - (nint)_First >> 2);
		uint* _Dest_new = (uint*)((nint)_Dest - count * 4);
		if (count > 0) {
			memmove_s((void*)_Dest_new, (uint)(count * 4), (void*)_First, (uint)(count * 4));
		}
		uint* result = _Dest_new;
		return result;
	}


	internal static unsafe uint* UintBufferCheckedBase(uint** _It, _Unchanged_checked_iterator_base_type_tag baseTag) {
		uint* _Next = *_It;
		return _Next;
	}


	internal static unsafe uint* UintBufferMoveRange(uint* _First, uint* _Last, uint* _Dest, UintBufferAllocator* _Al, _Undefined_move_tag moveTag, _Range_checked_iterator_tag rangeTag) {
		uint* result = rtc(_First, _Last, _Dest, _Al);
		return result;
	}


	internal static unsafe uint* UintBufferCopyBackward(uint* _First, uint* _Last, uint* _Dest, random_access_iterator_tag iteratorTag, _Scalar_ptr_iterator_tag scalarTag, _Range_checked_iterator_tag rangeTag) {
		int count = (int)((nint)_Last - (nint)_First >> 2);
		uint* _Dest_new = (uint*)((nint)_Dest - count * 4);
		if (count > 0) {
			memmove_s((void*)_Dest_new, (uint)(count * 4), (void*)_First, (uint)(count * 4));
		}
		uint* result = _Dest_new;
		return result;
	}


	internal static unsafe TTndVO_GraphParams* GraphParamsCheckedBase(TTndVO_GraphParams** _It, _Unchanged_checked_iterator_base_type_tag baseTag) {
		TTndVO_GraphParams* _Next = *_It;
		return _Next;
	}


	/// <summary>
	/// Forwards to rtd. The pen variant below forwards to rtf in the same way.
	/// </summary>
	internal static unsafe TTndVO_GraphParams* GraphParamsMoveRange(TTndVO_GraphParams* _First, TTndVO_GraphParams* _Last, TTndVO_GraphParams* _Dest, AssignForwarderH* _Al, _Undefined_move_tag moveTag, _Range_checked_iterator_tag rangeTag) {
		TTndVO_GraphParams* result = rtd(_First, _Last, _Dest, _Al);
		return result;
	}


	internal static unsafe CLogPen* LogPenMoveRange(CLogPen* _First, CLogPen* _Last, CLogPen* _Dest, AssignForwarderI* _Al, _Undefined_move_tag moveTag, _Range_checked_iterator_tag rangeTag) {
		CLogPen* result = rtf(_First, _Last, _Dest, _Al);
		return result;
	}


	internal static unsafe random_access_iterator_tag* UintPointerCategory(random_access_iterator_tag* self, uint** iterator) {
		random_access_iterator_tag* result = self;
		return result;
	}


	internal static unsafe random_access_iterator_tag* UintBufferPointerCategory(random_access_iterator_tag* self, uint** iterator) {
		random_access_iterator_tag* result = self;
		return result;
	}


	/// <summary>
	/// Steps both _Last and _Dest back one record before each upk, so the last source record is
	/// copied first. This is safe when the destination overlaps the source further to the right.
	/// The return value is the first record written.
	/// </summary>
	internal static unsafe CLogPen* LogPenCopyBackward(CLogPen* _First, CLogPen* _Last, CLogPen* _Dest, forward_iterator_tag iteratorTag, _Nonscalar_ptr_iterator_tag nonscalarTag, _Range_checked_iterator_tag rangeTag) {
		while ((nint)_First != (nint)_Last) {
			_Last = (CLogPen*)((nint)_Last - 24);
			_Dest = (CLogPen*)((nint)_Dest - 24);
			upk(_Dest, _Last);
		}
		CLogPen* _Next = _Dest;
		return _Next;
	}


	/// <summary>
	/// Writes *_Val _Count times. A count of zero writes nothing.
	/// </summary>
	internal static unsafe void UintFillCountChecked(uint* _First, uint _Count, uint* _Val, _Range_checked_iterator_tag rangeTag) {
		while (0u < _Count) {
			*(int*)_First = *(int*)_Val;
			_Count = _Count - 1;
			_First = (uint*)((nint)_First + 4);
		}
	}


	internal static unsafe void UintBufferFillCountChecked(uint* _First, uint _Count, uint* _Val, _Range_checked_iterator_tag rangeTag) {
		while (0u < _Count) {
			*(int*)_First = *(int*)_Val;
			_Count = _Count - 1;
			_First = (uint*)((nint)_First + 4);
		}
	}


	/// <summary>
	/// Uses the same block copy as UintCopyRange. The element count is kept as uint, and memmove_s
	/// gets count times 4 bytes for both the size and the length.
	/// </summary>
	internal static unsafe uint* UintUninitializedCopy(uint* _First, uint* _Last, uint* _Dest, UintAllocator* allocator, _Scalar_ptr_iterator_tag scalarTag, _Range_checked_iterator_tag rangeTag) {
		uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
		uint* result;
		uint* end = (uint*)((nint)_Dest + (int)(count * 4u));
		if (count > 0u) {
			memmove_s((void*)_Dest, count * 4u, (void*)_First, count * 4u);
		}
		result = end;
		return result;
	}


	internal static unsafe uint* UintBufferUninitializedCopy(uint* _First, uint* _Last, uint* _Dest, UintBufferAllocator* allocator, _Scalar_ptr_iterator_tag scalarTag, _Range_checked_iterator_tag rangeTag) {
		uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
		uint* result;
		uint* end = (uint*)((nint)_Dest + (int)(count * 4u));
		if (count > 0u) {
			memmove_s((void*)_Dest, count * 4u, (void*)_First, count * 4u);
		}
		result = end;
		return result;
	}


	/// <summary>
	/// Takes the buffer from lre for nLength first, then applies lrl with the same length. The
	/// pointer returned is the one obtained before lrl ran.
	/// </summary>
	internal static unsafe char* GetBufferSetLength(AtlFontRef* self, int nLength) {
		char* result;
		char* buffer = lre(self, nLength);
		lrl(self, nLength);
		result = buffer;
		return result;
	}


	/// <summary>
	/// Stores the handle at offset 1896 of the options object; no window call is made.
	/// </summary>
	internal static unsafe void SetOwnerWindow(CUIOptions* self, HWND__* hOwner) {
        *(HWND__**)((nint)self + 1896) = hOwner;
	}


	/// <summary>
	/// Writes into the parameter block that GetCursorParams returns, not into the cursor itself.
	/// </summary>
	internal static unsafe void SetCursorFixed(CCursor* self, [MarshalAs(UnmanagedType.U1)] bool fFixed) {
		*(bool*)((nint)GetCursorParams(self) + 1) = fFixed;
	}


	internal static unsafe void SetCursorShowLabels(CCursor* self, [MarshalAs(UnmanagedType.U1)] bool fShowLabels) {
		*(bool*)((nint)GetCursorParams(self) + 40) = fShowLabels;
	}


	/// <summary>
	/// Equality looks only at the int at offset 0 and the bytes at offsets 4 and 5; no other bytes
	/// are compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LayoutAttrEquals(TTndVO_LayoutAttr* self, TTndVO_LayoutAttr* rhs) {
		int equal;
		if (*(int*)self == *(int*)rhs && *(byte*)((nint)self + 4) == *(byte*)((nint)rhs + 4) && *(byte*)((nint)self + 5) == *(byte*)((nint)rhs + 5)) {
			equal = 1;
		} else {
			equal = 0;
		}
		bool result = equal != 0;
		return result;
	}


	/// <summary>
	/// Only the first two bytes take part in the comparison.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ListBoxAttrEquals(TTndVO_ListBoxAttr* self, TTndVO_ListBoxAttr* rhs) {
		int equal;
		if (*(byte*)self == *(byte*)rhs && *(byte*)((nint)self + 1) == *(byte*)((nint)rhs + 1)) {
			equal = 1;
		} else {
			equal = 0;
		}
		bool result = equal != 0;
		return result;
	}


	/// <summary>
	/// Compares the first two bytes, the same check ListBoxAttrEquals makes.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GuiOptionsEquals(TTndVO_GuiOptions* self, TTndVO_GuiOptions* rhs) {
		int equal;
		if (*(byte*)self == *(byte*)rhs && *(byte*)((nint)self + 1) == *(byte*)((nint)rhs + 1)) {
			equal = 1;
		} else {
			equal = 0;
		}
		bool result = equal != 0;
		return result;
	}


	/// <summary>
	/// Returns the address of the attribute block embedded at offset 24, so writes through it
	/// change self.
	/// </summary>
	internal static unsafe TTndVO_ListBoxAttr* GetListBoxAttr(TndVO_UserAttr* self) {
		TTndVO_ListBoxAttr* pAttr = (TTndVO_ListBoxAttr*)((nint)self + 24);
		return pAttr;
	}


	internal static unsafe void SetLineAttrValue(TndVO_LineAttr* self, uint value) {
        *(int*)((nint)self + 152) = (int)value;
	}


	internal static unsafe void SetUIOptionsFlag(CTndVO_UIOptions* self, [MarshalAs(UnmanagedType.U1)] bool value) {
        *(bool*)((nint)self + 6077) = value;
	}


	/// <summary>
	/// fnx is converted to double before dividing, so the fraction is kept: a value of 30 gives
	/// 2.5.
	/// </summary>
	internal static void InitTwelfthValue() {
		fnv = (double)fnx / 12.0;
	}


	internal static unsafe void SetHistogramFlag(CTndVO_HistogramPict* self, [MarshalAs(UnmanagedType.U1)] bool value) {
		*(bool*)((nint)self + 212) = value;
	}


	internal static unsafe void SetPanelsUIWindow(CTndVO_Panels* self, HWND__* hWndUI) {
		*(HWND__**)((nint)self + 208) = hWndUI;
	}


	/// <summary>
	/// Returns the address of a panel embedded at offset 44. The pict getters below instead read a
	/// pointer stored in the object.
	/// </summary>
	internal static unsafe CTndVO_ListBox* GetListBoxPanel(CTndVO_Panels* self) {
		CTndVO_ListBox* pListBoxPanel = (CTndVO_ListBox*)((nint)self + 44);
		return pListBoxPanel;
	}


	internal static unsafe CTndVO_TrendsPict* GetTrendsPict(CTndVO_TrendsPanel* self) {
		CTndVO_TrendsPict* pTrendsPict = *(CTndVO_TrendsPict**)((nint)self + 336);
		return pTrendsPict;
	}


	internal static unsafe CTndVO_ParamsPict* GetParamsPict(CTndVO_ParamsPanel* self) {
		CTndVO_ParamsPict* pParamsPict = *(CTndVO_ParamsPict**)((nint)self + 336);
		return pParamsPict;
	}


	/// <summary>
	/// Stores the pointer at offset 324 without taking ownership or checking for null.
	/// </summary>
	internal static unsafe void SetHistogramAxeSet(CTndVO_PanelHistogram* self, CTndVO_AxeSet* pAxeSet) {
        *(CTndVO_AxeSet**)((nint)self + 324) = pAxeSet;
	}


	internal static unsafe CTndVO_HistogramPict* GetHistogramPict(CTndVO_PanelHistogram* self) {
		CTndVO_HistogramPict* pHistogramPict = *(CTndVO_HistogramPict**)((nint)self + 408);
		return pHistogramPict;
	}


	/// <summary>
	/// Goes through DestroyStorageBase to rxh, which runs on the storage holder.
	/// </summary>
	internal static unsafe void DestroyStorageRef(ahc* self) {
		DestroyStorageBase((ahd*)self);
	}


	internal static unsafe void DestroyStorageBase(ahd* self) {
		rxh((StorageHolder*)self);
	}


	/// <summary>
	/// Runs nhl first. The memory is freed only when bit 0 of flags is set. self is returned either
	/// way.
	/// </summary>
	internal static unsafe void* ListBoxScalarDelete(CTndVO_ListBox* self, uint flags) {
		nhl(self);
		if ((flags & 1u) != 0) {
			delete((void*)self);
		}
		void* result = (void*)self;
		return result;
	}


	/// <summary>
	/// Allocates a normal GCHandle with a null target and stores its value in the first 4 bytes.
	/// This must run before EventHandleAssign or EventHandleGetValue use the slot.
	/// </summary>
	[DebuggerStepThrough]
	internal static unsafe EventHandle* EventHandleInit(EventHandle* self) {
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(int*)self = (int)(IntPtr)gCHandle;
		return self;
	}


	[DebuggerStepThrough]
	internal static unsafe EventHandle* EventHandleAssign(EventHandle* self, ValueType t) {
		EventHandle* result;
		IntPtr value = new IntPtr(*(int*)self);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Target = t;
		result = self;
		return result;
	}


	/// <summary>
	/// A slot that has never been assigned returns null, because its target is still null.
	/// </summary>
	internal static unsafe ValueType EventHandleGetValue(EventHandle* self) {
		ValueType result;
		IntPtr value = new IntPtr(*(int*)self);
		GCHandle gCHandle = (GCHandle)value;
		result = (ValueType)gCHandle.Target;
		return result;
	}


	/// <summary>
	/// Both flag setters write 1 to the same offset, 237, in their own types.
	/// </summary>
	internal static unsafe void SetPanelBase2Flag(PanelBase2* self) {
		*(sbyte*)((nint)self + 237) = 1;
	}

	internal static unsafe void SetPictPanelFlag(PictPanel* self) {
		*(sbyte*)((nint)self + 237) = 1;
	}


	/// <summary>
	/// Returns the interface pointer held in the first field. After InitStorageHolder this is null
	/// until something stores a pointer there.
	/// </summary>
	internal static unsafe IStorage* GetStorage(StorageHolder* self) {
		IStorage* pStorage = *(IStorage**)self;
		return pStorage;
	}


	internal static unsafe ahd* InitStorageBase(ahd* self) {
		InitStorageHolder((StorageHolder*)self);
		return self;
	}


	internal static unsafe StorageHolder* InitStorageHolder(StorageHolder* self) {
		*(int*)self = 0;
		return self;
	}


	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CreateAxisScaling(AxisScaling* self, HWND__* hWndParent) {
        bool result;
        if (IsWindow(hWndParent) == 0) {
			result = false;
		} else {
            bool created = CreatePanelWindowBase((PanelWindowBase*)self, hWndParent);
			if (!created) {
				result = false;
			} else {
                result = true;
            }
        }
        return result;
	}


	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CreateScalePanel(ScalePanel* self, HWND__* hWndParent) {
        bool result;
        if (IsWindow(hWndParent) == 0) {
			result = false;
		} else {
            bool created = CreatePanelBase((PanelBase*)self, hWndParent);
			if (!created) {
				result = false;
			} else {
                result = true;
            }
        }
        return result;
	}


	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CreatePanelWindowBase(PanelWindowBase* self, HWND__* hWndParent) {
		int existed;
		if (IsWindow(*(HWND__**)((nint)self + 4)) == 1) {
			existed = 1;
		} else {
			existed = 0;
		}
		bool result;
		bool wasWindow = existed != 0;
		if (!rxp((PanelBase2*)self, hWndParent, *(byte*)((nint)self + 240) != 0, *(byte*)((nint)self + 272) != 0)) {
			result = false;
		} else {
			// Only a window that did not exist before gets its class cursor cleared (GCL_HCURSOR,
			// index -12, set to 0) and the follow-up call rxq. SetClassLongW changes the whole
			// window class, not just this window.
			if (!wasWindow) {
				SetClassLongW(*(HWND__**)((nint)self + 4), -12, 0);
				rxq(self);
			}
			result = true;
		}
		return result;
	}


	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CreatePanelBase(PanelBase* self, HWND__* hWndParent) {
		int existed;
		if (IsWindow(*(HWND__**)((nint)self + 4)) == 1) {
			existed = 1;
		} else {
			existed = 0;
		}
		bool result;
		bool wasWindow = existed != 0;
		if (!rxr((PictPanel*)self, hWndParent, *(byte*)((nint)self + 240) != 0, *(byte*)((nint)self + 272) != 0)) {
			result = false;
		} else {
			if (!wasWindow) {
				SetClassLongW(*(HWND__**)((nint)self + 4), -12, 0);
				rxs(self);
			}
			result = true;
		}
		return result;
	}


	/// <summary>
	/// Both resource type getters return null.
	/// </summary>
	internal static unsafe char* GetResourceType() {
		char* szResType = null;
		return szResType;
	}


	internal static unsafe char* GetResourceType2() {
		char* szResType = null;
		return szResType;
	}


	/// <summary>
	/// Turns the rectangle's left, top, right and bottom into a position and a size. For example,
	/// {10,20,110,70} becomes x 10, y 20, width 100, height 50. The handle is read from the first
	/// field of the CWindow.
	/// </summary>
	internal static unsafe int SetWindowPosition(CWindow* self, HWND__* hWndInsertAfter, tagRECT* lpRect, uint nFlags) {
		int result = SetWindowPos(*(HWND__**)self, hWndInsertAfter, *(int*)lpRect, *(int*)((nint)lpRect + 4), *(int*)((nint)lpRect + 8) - *(int*)lpRect, *(int*)((nint)lpRect + 12) - *(int*)((nint)lpRect + 4), nFlags);
		return result;
	}


	/// <summary>
	/// An axe is valid only when both of the ints at offsets 16 and 28 are nonzero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAxeValid(Axe* self) {
		int valid;
		if (*(int*)((nint)self + 16) != 0 && *(int*)((nint)self + 28) != 0) {
			valid = 1;
		} else {
			valid = 0;
		}
		bool result = valid != 0;
		return result;
	}


	internal static unsafe int GetAxeLength(Axe* self) {
		int result = *(int*)((nint)self + 24);
		return result;
	}


	internal static unsafe NativeCopyHelper* GetScaleTitle(Axe* self) {
		NativeCopyHelper* pScaleTitle = (NativeCopyHelper*)((nint)self + 8);
		return pScaleTitle;
	}


	internal static unsafe NativeCopyHelper* GetMarkFormatter(Axe* self) {
		NativeCopyHelper* pMarkFormatter = (NativeCopyHelper*)((nint)self + 40);
		return pMarkFormatter;
	}


	/// <summary>
	/// This base mapping returns the value unchanged, and so does FromScaleValue.
	/// </summary>
	internal static unsafe double ToScaleValue(Axe* self, double rData) {
		double result = rData;
		return result;
	}


	internal static unsafe double FromScaleValue(Axe* self, double rData) {
		double result = rData;
		return result;
	}


	/// <summary>
	/// This base version produces no text and leaves sText untouched.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetMarkText(Axe* self, double rData, NativeCopyHelper* sText) {
		bool result = false;
		return result;
	}


	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CanBuild(Axe* self) {
		bool result = true;
		return result;
	}


	internal static unsafe int GetOptionValue(Axe* self) {
		int result = xse(GetOptions(self));
		return result;
	}


	internal static unsafe void SetAxeLength(Axe* self, int value) {
		*(int*)((nint)self + 24) = value;
	}


	/// <summary>
	/// Prepare does nothing here.
	/// </summary>
	internal static unsafe void Prepare(Axe* self, DeviceContext* hDC, int nSize) {
	}


	/// <summary>
	/// Tears down in this order: the part at offset 36, then the line axe at offset 180, then the
	/// Axe base at offset 36, which goes last.
	/// </summary>
	internal static unsafe void DestroyPercentAxe(CPercentAxe* self) {
		sgo((CPercentAxe*)((nint)self + 36));
		sga((CParLineAxe*)((nint)self + 180));
		sai((Axe*)((nint)self + 36));
	}


	internal static unsafe void DestroyBuildTileAxeY(CBuildTileAxeY* self) {
		sha((CBuildTileAxeY*)((nint)self + 8));
		sga((CParLineAxe*)((nint)self + 156));
		sai((Axe*)((nint)self + 8));
	}


	/// <summary>
	/// self points 108 bytes into the object. The int at offset 88 of the whole object is truncated
	/// to 16 bits, so 70000 becomes 4464.
	/// </summary>
	internal static unsafe ushort GetParLogValue(CParLogAxe* self) {
		ushort value = (ushort)(*(int*)((nint)self - 108 + 88));
		return value;
	}


	internal static unsafe void DestroyParLogAxe(CParLogAxe* self) {
		sid((CParLogAxe*)((nint)self + 108));
		sai((Axe*)((nint)self + 108));
	}


	internal static unsafe void DestroyDbAxis(DbAxis* self) {
		shc((DbAxis*)((nint)self + 108));
		sai((Axe*)((nint)self + 108));
	}


	internal static unsafe void DestroySecLineAxe(CSecLineAxe* self) {
		shn((CSecLineAxe*)((nint)self + 100));
		sai((Axe*)((nint)self + 100));
	}


	internal static unsafe void DestroyParLineAxeWithScaleMult(CParLineAxeWithScaleMult* self) {
		siz(self);
		sai((Axe*)((nint)self + 116));
	}


	internal static unsafe void DestroyParLogAxeWithScaleMult(CParLogAxeWithScaleMult* self) {
		sjg(self);
		sai((Axe*)((nint)self + 132));
	}


	/// <summary>
	/// Sets fzp to 10000.
	/// </summary>
	internal static void InitPowerConstant() {
		fzp = (int)(double)pow(10f, 4);
	}


	internal static unsafe TMarkInfo* InitMarkInfo(TMarkInfo* self) {
		lqb((NativeCopyHelper*)self);
		return self;
	}


	internal static unsafe void DestroyFixedAxeBuild(CFixedAxeBuild* self) {
		sed((CFixedAxeBuild*)((nint)self + 116));
		sai((Axe*)((nint)self + 116));
	}


	/// <summary>
	/// shift = start (offset 68) + index times the risk step (offset 60). For example, start 5,
	/// step 12 and index 3 give 41.
	/// </summary>
	internal static unsafe int GetRiskShift(CFixedAxeBuild* self, int nRiskIndex) {
		int shift = *(int*)((nint)self - 116 + 68) + nRiskIndex * *(int*)((nint)self - 116 + 60);
		return shift;
	}


	internal static unsafe int GetMarkOffset(CFixedAxeBuild* self, int nMarkIndex) {
		int offset = nMarkIndex * *(int*)((nint)self - 116 + 56);
		return offset;
	}


	/// <summary>
	/// Counts the vector at offset 32. GetMarkCount counts the same vector.
	/// </summary>
	internal static unsafe int GetRiskCount(CFixedAxeBuild* self) {
		int count = (int)PointerVectorCount((en*)((nint)self - 116 + 32));
		return count;
	}


	internal static unsafe int GetExtraSize(CFixedAxeBuild* self) {
		int result = 0;
		return result;
	}


	/// <summary>
	/// The index is rData truncated to an int, minus the first value at offset 72. With a first
	/// value of 10, an rData of 12.7 gives index 2. A label is copied, and true returned, only when
	/// the index is inside the label vector at offset 8.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetMarkLabel(CFixedAxeBuild* self, double rData, NativeCopyHelper* sText) {
		int index = (int)rData - *(int*)((nint)self - 116 + 72);
		bool result;
		if (index >= 0 && index < (int)MarkVectorCount((em*)((nint)self - 116 + 8))) {
			AssignString(sText, (NativeCopyHelper*)MarkVectorAt((em*)((nint)self - 116 + 8), (uint)index));
			result = true;
		} else {
			result = false;
		}
		return result;
	}


	internal static unsafe double GetMinValue(CFixedAxeBuild* self) {
		double result = *(double*)((nint)self - 116 + 88);
		return result;
	}


	internal static unsafe double GetMaxValue(CFixedAxeBuild* self) {
		double result = *(double*)((nint)self - 116 + 96);
		return result;
	}


	/// <summary>
	/// This build always reports a linear scale.
	/// </summary>
	internal static unsafe TScaleType GetScaleType(CFixedAxeBuild* self) {
		TScaleType result = TScaleType.LINEAR_SCALE;
		return result;
	}


	internal static unsafe int GetMarkCount(CFixedAxeBuild* self) {
		int result = (int)PointerVectorCount((en*)((nint)self - 116 + 32));
		return result;
	}


	/// <summary>
	/// Uses the mark step at offset 64, whereas GetRiskShift uses the risk step at offset 60.
	/// </summary>
	internal static unsafe int GetMarkShift(CFixedAxeBuild* self, int nMarkIndex) {
		int shift = *(int*)((nint)self - 116 + 68) + nMarkIndex * *(int*)((nint)self - 116 + 64);
		return shift;
	}


	internal static unsafe int CalcExtraSize(CFixedAxeBuild* self, int nBuildSize) {
		int result = 0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool NeedsRebuild(CFixedAxeBuild* self) {
		bool result = false;
		return result;
	}


	/// <summary>
	/// Inverse of GetMarkShift. With start 5, step 20 and first value 10, a shift of 45 gives 45
	/// minus 5 is 40, divided by 20 is 2, plus 10 is 12.
	/// </summary>
	internal static unsafe double ShiftToValue(CFixedAxeBuild* self, int nLogShift) {
		double value = (double)(nLogShift - *(int*)((nint)self - 116 + 68)) / (double)(*(int*)((nint)self - 116 + 64)) + (double)(*(int*)((nint)self - 116 + 72));
		return value;
	}


	/// <summary>
	/// self points 68 bytes into the object. This getter and the four below read fields of the
	/// whole object.
	/// </summary>
	internal static unsafe int GetBuildStart(CAxeBuild* self) {
		int result = *(int*)((nint)self - 68 + 36);
		return result;
	}


	internal static unsafe int GetBuildSize(CAxeBuild* self) {
		int result = *(int*)((nint)self - 68 + 16);
		return result;
	}


	internal static unsafe int GetBuildEnd(CAxeBuild* self) {
		int result = *(int*)((nint)self - 68 + 32);
		return result;
	}


	internal static unsafe double GetBuildMin(CAxeBuild* self) {
		double result = *(double*)((nint)self - 68 + 48);
		return result;
	}


	internal static unsafe double GetBuildMax(CAxeBuild* self) {
		double result = *(double*)((nint)self - 68 + 56);
		return result;
	}


	/// <summary>
	/// Recomputes the int at offset 24 as a decimal count for rStep scaled by 10 to the power of
	/// the int at offset 20, minus 1. The loop ends only for a positive step.
	/// </summary>
	internal static unsafe void UpdateDecimals(CAxeBuild* self, double rStep) {
		double scaledStep = rStep * pow(10.0, *(int*)((nint)self + 20) - 1);
		double normalized = scaledStep;
		*(int*)((nint)self + 24) = 0;
		// Each multiplication by 10 needed to reach at least 1 adds one decimal.
		while (normalized < 1.0) {
			normalized *= 10.0;
			*(int*)((nint)self + 24) = *(int*)((nint)self + 24) + 1;
		}
		// A step whose quarter is exactly 1 or 3 times a power of ten, with normalized below 8,
		// needs one more digit. For example, 0.25 normalizes to 2.5, giving quarterSteps 10, which
		// raises the count from 1 to 2.
		int quarterSteps = (int)(normalized * 4.0);
		int quarterExponent = (int)log10((double)quarterSteps);
		int quarterPower = (int)pow(10.0, quarterExponent);
		if (quarterSteps == quarterPower || quarterSteps == quarterPower * 3) {
			if (normalized < 8.0) {
				*(int*)((nint)self + 24) = *(int*)((nint)self + 24) + 1;
			}
		}
		// A step whose eighth is 1, 3, 5 or 7 times a power of ten needs more digits. For example,
		// 0.125 normalizes to 1.25, giving eighthSteps 10, so 2 is added to the 1 already counted,
		// for 3 decimals in total.
		int eighthSteps = (int)(normalized * 8.0);
		int eighthExponent = (int)log10((double)eighthSteps);
		int eighthPower = (int)pow(10.0, eighthExponent);
		if (eighthSteps == eighthPower || eighthSteps == eighthPower * 3 || eighthSteps == eighthPower * 5 || eighthSteps == eighthPower * 7) {
			if (scaledStep < 10.0) {
				*(int*)((nint)self + 24) = *(int*)((nint)self + 24) + 2;
			} else if (scaledStep < 100.0) {
				*(int*)((nint)self + 24) = *(int*)((nint)self + 24) + 1;
			}
		}
	}
}
