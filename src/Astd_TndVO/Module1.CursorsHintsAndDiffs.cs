/*
 * Reads and writes fields of native cursor, graph, cell-array and axis structures at fixed byte
 * offsets, and manages three growable arrays of fixed-size records: hint records of 20 bytes, diff
 * values of 16 bytes and cursor-data records of 40 bytes. All three arrays share one layout: an
 * allocator object at byte 8, then the first, last and end-of-storage pointers held as 32-bit ints
 * at bytes 12, 16 and 20. Reserve sets up storage before records are filled or copied in. Clear
 * destroys the live range from first to last, frees the block and then zeroes all three pointers.
 * Iterators hold a link to their array plus an element pointer at byte 4, and every create,
 * compare and move checks them against that array, calling the runtime's invalid-parameter handler
 * on a mismatch.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ATL;
using NativeInterop;
using WTL;

internal partial class Module1
{
	/// <summary>
	/// Reads the byte at offset 20 of the axis and treats any nonzero value as true; U1 marshals
	/// the result as a single byte.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAxeActive(Axe* axe)
	{
		bool result = *((byte*)axe + 20) != 0;
		return result;
	}

	/// <summary>
	/// Reads the lock byte at offset 48; any nonzero value counts as locked.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsAxeLocked(Axe* axe)
	{
		bool result = *((byte*)axe + 48) != 0;
		return result;
	}

	/// <summary>
	/// A cell counts as merged only when both of the two highest bits of the int at offset 68 are
	/// set (mask 0xC0000000); one of them alone gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCellMerged(TCell* cell)
	{
		int flag;
		if ((*(int*)((byte*)cell + 68) & -1073741824) == -1073741824)
		{
			flag = 1;
		}
		else
		{
			flag = 0;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe int GetArrayCount(TGrArray* array)
	{
		// The difference of the ints at offsets 12 and 16 is shifted right by 2, so it counts
		// 4-byte slots; for example, a difference of 40 gives 10.
		int result = *(int*)((byte*)array + 12) - *(int*)((byte*)array + 16) >> 2;
		return result;
	}

	internal static unsafe TStoredCell* GetStoredCells(TGrArray* array)
	{
		// Returns a pointer into the array object itself, not a loaded pointer, so the result is
		// only valid while the array is alive.
		TStoredCell* result = (TStoredCell*)((byte*)array + 24);
		return result;
	}

	internal static unsafe TCell* GetCells(TGrArray* array)
	{
		byte* cells;
		// The first byte of the stored-cell record at offset 24 works as a presence flag: when it
		// is nonzero, the cell is the data 16 bytes further on, at offset 40; when it is zero, the
		// method returns null, so callers must check for null.
		if (*((byte*)array + 24) != 0)
		{
			cells = (byte*)array + 40;
		}
		else
		{
			cells = null;
		}
		TCell* result = (TCell*)cells;
		return result;
	}

	internal static unsafe TStoredCell* GetSecondaryStoredCells(TGrArray* array)
	{
		// The secondary stored cell follows the same pattern as the primary one, but starts at
		// offset 112.
		TStoredCell* result = (TStoredCell*)((byte*)array + 112);
		return result;
	}

	internal static unsafe TCell* GetSecondaryCells(TGrArray* array)
	{
		byte* cells;
		// This is the same presence test as GetCells: a nonzero byte at 112 yields the cell at
		// 128, otherwise null.
		if (*((byte*)array + 112) != 0)
		{
			cells = (byte*)array + 128;
		}
		else
		{
			cells = null;
		}
		TCell* result = (TCell*)cells;
		return result;
	}

	/// <summary>
	/// Both graph accessors return pointers into the graph object: the size sits at offset 88 and
	/// the rectangle at 72.
	/// </summary>
	internal static unsafe CSize* GetGraphSize(CGraph* graph)
	{
		CSize* result = (CSize*)((byte*)graph + 88);
		return result;
	}

	internal static unsafe CRect* GetGraphRect(CGraph* graph)
	{
		CRect* result = (CRect*)((byte*)graph + 72);
		return result;
	}

	internal static unsafe TGrArray* GetFlatGraphArray(CFlatGraph* flatGraph)
	{
		// The flat graph embeds its cell array at offset 112, so the returned array lives only as
		// long as the flat graph.
		TGrArray* result = (TGrArray*)((byte*)flatGraph + 112);
		return result;
	}

	internal static unsafe CPict* GetCursorPicture(CCursor* cursor)
	{
		// The picture pointer is stored as a 32-bit int at offset 8 and is cast back to a pointer;
		// it may be null, which GetCursorGraph and GetCursorGraphAt test.
		CPict* result = (CPict*)*(int*)((byte*)cursor + 8);
		return result;
	}

	/// <summary>
	/// Writes the scale as a double at offset 32 and then sets the byte at offset 40 to 1, so every
	/// scale change also marks that flag; ApplyCursorScale goes through here too.
	/// </summary>
	internal static unsafe void SetCursorScale(CCursor* cursor, double rArg)
	{
		*(double*)((byte*)cursor + 32) = rArg;
		*(sbyte*)((byte*)cursor + 40) = 1;
	}

	/// <summary>
	/// The cursor's doubles sit at offsets 48 (offset), 88 (X) and 96 (Y), and its flag bytes at
	/// 41, 56, 57 and 104; each flag getter treats any nonzero byte as true.
	/// </summary>
	internal static unsafe double GetCursorOffset(CCursor* cursor)
	{
		double result = *(double*)((byte*)cursor + 48);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCursorFlagA(CCursor* cursor)
	{
		bool result = *((byte*)cursor + 56) != 0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCursorFlagB(CCursor* cursor)
	{
		bool result = *((byte*)cursor + 57) != 0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCursorFlagC(CCursor* cursor)
	{
		bool result = *((byte*)cursor + 41) != 0;
		return result;
	}

	internal static unsafe double GetCursorX(CCursor* cursor)
	{
		double result = *(double*)((byte*)cursor + 88);
		return result;
	}

	internal static unsafe double GetCursorY(CCursor* cursor)
	{
		double result = *(double*)((byte*)cursor + 96);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCursorFlagD(CCursor* cursor)
	{
		bool result = *((byte*)cursor + 104) != 0;
		return result;
	}

	/// <summary>
	/// Copies two adjacent fields out in one call: the raw byte at offset 105 into the bool, and
	/// the int at offset 108 into m_nB.
	/// </summary>
	internal static unsafe void GetCursorState(CCursor* cursor, bool* m_fP, int* m_nB)
	{
		*(byte*)m_fP = *((byte*)cursor + 105);
		*m_nB = *(int*)((byte*)cursor + 108);
	}

	internal static unsafe DEVICE_ATTR_TYPE GetDeviceAttrType(CCursor* cursor)
	{
		// The UI options may be null; in that case the result is the default enum value (zero)
		// rather than a failure.
		CUIOptions* options = GetCursorUiOptions(cursor);
		DEVICE_ATTR_TYPE result;
		if (options != null)
		{
			result = GetDeviceAttrType(options);
		}
		else
		{
			result = default(DEVICE_ATTR_TYPE);
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCursorTypeSpecial(CCursor* cursor)
	{
		int flag;
		// The cross and cross-diff cursor types are the only two that return true; every other
		// type returns false.
		if (GetCursorType(cursor) != CURSOR_TYPE.CT_CROSS && GetCursorType(cursor) != CURSOR_TYPE.CT_CROSS_DIFF)
		{
			flag = 0;
		}
		else
		{
			flag = 1;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe IPictAttr* GetCursorPictureAttributes(CCursor* cursor)
	{
		IPictAttr* result = GetPictAttributes(GetCursorPicture(cursor));
		return result;
	}

	/// <summary>
	/// This is a plain pass-through to SetCursorScale, so it also sets the flag byte at offset 40.
	/// </summary>
	internal static unsafe void ApplyCursorScale(CCursor* cursor, double rArg)
	{
		SetCursorScale(cursor, rArg);
	}

	/// <summary>
	/// Writes -1 into the int at offset 216, which ResetCrossCursor relies on after its own reset.
	/// </summary>
	internal static unsafe void ResetCursorIndex(CCursor* cursor)
	{
		*(int*)((byte*)cursor + 216) = -1;
	}

	internal static unsafe CGraph* GetCursorGraph(CCursor* cursor)
	{
		CGraph* result;
		// A null picture short-circuits to a null graph; otherwise the picture is fetched a second
		// time and its graph is returned.
		if (GetCursorPicture(cursor) == null)
		{
			result = null;
		}
		else
		{
			result = GetPictGraph(GetCursorPicture(cursor));
		}
		return result;
	}

	internal static unsafe CGraph* GetCursorGraphAt(CCursor* cursor, int index)
	{
		CGraph* result;
		// This is the same null guard as GetCursorGraph, but it passes index on to pick one graph
		// of the picture.
		if (GetCursorPicture(cursor) == null)
		{
			result = null;
		}
		else
		{
			result = GetPictGraphAt(GetCursorPicture(cursor), index);
		}
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasCursorPictureMatch(CCursor* cursor)
	{
		// The cursor's own current position is passed to MatchesCursorPicture, so the answer
		// changes as the cursor moves.
		bool result = MatchesCursorPicture(cursor, GetCursorPosition(cursor));
		return result;
	}

	internal static unsafe THintInfo* InitHintInfo(THintInfo* hint)
	{
		// A hint record is a rectangle at offset 0 followed by a string at offset 16, 20 bytes in
		// all; both parts are constructed in place, and the same pointer is returned so the call
		// can be chained.
		InitRect((CRect*)hint);
		ConstructString((NativeCopyHelper*)((byte*)hint + 16));
		return hint;
	}

	internal static unsafe void ResetHintInfo(THintInfo* hint)
	{
		// Only the string at offset 16 owns resources, so resetting a hint destroys just that
		// string; it pairs with InitHintInfo.
		DestroyString((NativeCopyHelper*)((byte*)hint + 16));
	}

	internal static unsafe void ClearCursorList(CCursor* cursor)
	{
		// The cursor embeds a hint vector at offset 64, and this tears that vector down in place.
		DestroyHintVector((HintVector*)((byte*)cursor + 64));
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsCursorYfnFlag(CCursor* cursor)
	{
		// Reads the byte at offset 40 of the cursor's parameter block; any nonzero value means
		// true.
		bool result = *((byte*)GetCursorParamsRef(cursor) + 40) != 0;
		return result;
	}

	internal static unsafe TCursorOptions* GetCursorOptions(CCursor* cursor)
	{
		TCursorOptions* result = GetCursorOptionsRef(cursor);
		return result;
	}

	internal static unsafe void ClearCursorDatas(TCursorDatas* datas)
	{
		// A cursor-data record holds a string at offset 28, which must be destroyed before the
		// record's memory is reused.
		DestroyString((NativeCopyHelper*)((byte*)datas + 28));
	}

	internal static unsafe void ResetCrossCursor(CCrossCursor* crossCursor)
	{
		// Only a cursor being dragged in moving mode has the int at offset 248 cleared; for every
		// drag type the index at 216 is still reset to -1 afterwards.
		if (GetDragCursorType((CCursor*)crossCursor) == DRAG_CURSOR_TYPE.DCT_MOVING)
		{
			*(int*)((byte*)crossCursor + 248) = 0;
		}
		ResetCursorIndex((CCursor*)crossCursor);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEmptyFg(AtlFontRef* fontRef)
	{
		int flag;
		// The font reference counts as empty exactly when its value is 0.
		if (GetFontRefValue(fontRef) == 0)
		{
			flag = 1;
		}
		else
		{
			flag = 0;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe uint GetHintCount(HintVector* list)
	{
		// The live count is (last - first) / 20, using bytes 16 and 12; for example, pointers 1100
		// and 1000 give 100 / 20 = 5 hints.
		uint result = (uint)((*(int*)((byte*)list + 16) - *(int*)((byte*)list + 12)) / 20);
		return result;
	}

	internal static unsafe THintInfo* GetHintAt(HintVector* list, uint _Pos)
	{
		// An index equal to or past the live count goes to the runtime invalid-parameter handler
		// before any address is formed.
		if (_Pos >= GetHintCount(list))
		{
			_invalid_parameter_noinfo();
		}
		// The element address is first + index × 20; for example, index 3 with first at 1000 gives
		// 1060.
		THintInfo* result = (THintInfo*)(*(int*)((byte*)list + 12) + (int)(_Pos * 20u));
		return result;
	}

	internal static unsafe uint GetDiffCount(DiffVector* list)
	{
		// Diff values are 16 bytes each, so the byte difference is shifted right by 4; for
		// example, 64 bytes gives 4 diffs.
		uint result = (uint)(*(int*)((byte*)list + 16) - *(int*)((byte*)list + 12) >> 4);
		return result;
	}

	internal static unsafe CCursor.TDiffValue* GetDiffAt(DiffVector* list, uint _Pos)
	{
		if (_Pos >= GetDiffCount(list))
		{
			_invalid_parameter_noinfo();
		}
		CCursor.TDiffValue* result = (CCursor.TDiffValue*)(*(int*)((byte*)list + 12) + (int)(_Pos * 16u));
		return result;
	}

	internal static unsafe uint GetCursorDataCount(CursorDataVector* list)
	{
		// Cursor-data records are 40 bytes each; for example, a span of 120 bytes holds 3 records.
		uint result = (uint)((*(int*)((byte*)list + 16) - *(int*)((byte*)list + 12)) / 40);
		return result;
	}

	internal static unsafe TCursorDatas* GetCursorDataAt(CursorDataVector* list, uint _Pos)
	{
		if (_Pos >= GetCursorDataCount(list))
		{
			_invalid_parameter_noinfo();
		}
		TCursorDatas* result = (TCursorDatas*)(*(int*)((byte*)list + 12) + (int)(_Pos * 40u));
		return result;
	}

	internal static unsafe void ClearHintStorage(HintVectorStorage* storage)
	{
		// Each Clear...Storage call hands its storage object to the matching allocator teardown,
		// reinterpreted as the value type that the teardown expects.
		DestroyHintAllocator((HintVectorValue*)storage);
	}

	internal static unsafe void ClearDiffStorage(DiffVectorStorage* storage)
	{
		DestroyDiffAllocator((DiffVectorValue*)storage);
	}

	internal static unsafe void ClearCursorStorage(CursorDataVectorStorage* storage)
	{
		DestroyCursorDataAllocator((CursorDataVectorValue*)storage);
	}

	internal static unsafe uint GetHintListSize(HintVector* list)
	{
		int size;
		// This measures capacity, not the live count: it uses end-of-storage at byte 20 minus
		// first. An array that was never allocated (first is 0) reports 0.
		if (*(int*)((byte*)list + 12) == 0)
		{
			size = 0;
		}
		else
		{
			size = (*(int*)((byte*)list + 20) - *(int*)((byte*)list + 12)) / 20;
		}
		uint result = (uint)size;
		return result;
	}

	internal static unsafe HintIterator* GetHintBegin(HintVector* list, HintIterator* iterator)
	{
		// Begin and end iterators are built from the first (12) and last (16) pointers, and each
		// is tied to this array so that later checks can compare arrays.
		InitHintIterator(iterator, (THintInfo*)*(int*)((byte*)list + 12), (_Container_base_aux*)list);
		HintIterator* result = iterator;
		return result;
	}

	internal static unsafe HintIterator* GetHintEnd(HintVector* list, HintIterator* iterator)
	{
		InitHintIterator(iterator, (THintInfo*)*(int*)((byte*)list + 16), (_Container_base_aux*)list);
		HintIterator* result = iterator;
		return result;
	}

	internal static unsafe void ClearHintList(HintVector* list)
	{
		// An empty array has first = 0 and is skipped; otherwise the live range is destroyed
		// before the block is freed, so the record strings are released while their memory is
		// still valid.
		if (*(int*)((byte*)list + 12) != 0)
		{
			DestroyHintRange(list, (THintInfo*)*(int*)((byte*)list + 12), (THintInfo*)*(int*)((byte*)list + 16));
			// The freed element count is computed from capacity ((end - first) / 20), not from the
			// live count.
			DeallocateHints((PtrPairOpsOne*)((byte*)list + 8), (THintInfo*)*(int*)((byte*)list + 12), (uint)((*(int*)((byte*)list + 20) - *(int*)((byte*)list + 12)) / 20));
		}
		*(int*)((byte*)list + 12) = 0;
		*(int*)((byte*)list + 16) = 0;
		*(int*)((byte*)list + 20) = 0;
	}

	internal static unsafe THintInfo* CopyHintsTo(HintVector* list, THintInfo* _Ptr, uint _Count, THintInfo* _Val)
	{
		// Fills _Count slots starting at _Ptr with copies of _Val, then returns the slot just past
		// them; for example, 4 slots from 1000 return 1080.
		FillHints(_Ptr, _Count, _Val, (PtrPairOpsOne*)((byte*)list + 8));
		THintInfo* result = (THintInfo*)((byte*)_Ptr + (int)(_Count * 20u));
		return result;
	}

	/// <summary>
	/// Both overloads return the allocator unchanged; the second argument is ignored.
	/// </summary>
	internal static unsafe PtrPairOpsOne* WrapHintList(PtrPairOpsOne* allocator)
	{
		return allocator;
	}

	[SpecialName]
	internal static unsafe PtrPairOpsOne* WrapHintList(PtrPairOpsOne* allocator, PtrPairOpsOne* source)
	{
		return allocator;
	}

	internal static unsafe DiffIterator* GetDiffBegin(DiffVector* list, DiffIterator* iterator)
	{
		// This is the diff-array counterpart of GetHintBegin and GetHintEnd, reading bytes 12 and
		// 16.
		InitDiffIterator(iterator, (CCursor.TDiffValue*)*(int*)((byte*)list + 12), (_Container_base_aux*)list);
		DiffIterator* result = iterator;
		return result;
	}

	internal static unsafe DiffIterator* GetDiffEnd(DiffVector* list, DiffIterator* iterator)
	{
		InitDiffIterator(iterator, (CCursor.TDiffValue*)*(int*)((byte*)list + 16), (_Container_base_aux*)list);
		DiffIterator* result = iterator;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReserveDiffs(DiffVector* list, uint _Capacity)
	{
		*(int*)((byte*)list + 12) = 0;
		*(int*)((byte*)list + 16) = 0;
		*(int*)((byte*)list + 20) = 0;
		// All three pointers are zeroed first, so a failed or zero-sized reserve leaves an empty
		// array. A capacity of 0 returns false with nothing allocated.
		bool result;
		if (_Capacity == 0u)
		{
			result = false;
		}
		else
		{
			// A request above the maximum count goes to the length-error path. Otherwise the array
			// gets first = last = the new block and end = first + capacity × 16; for example, 10
			// diffs at 2000 give end 2160.
			if (GetDiffCapacity(list) < _Capacity)
			{
				ThrowDiffLengthError();
			}
			else
			{
				*(int*)((byte*)list + 12) = (int)AllocateDiffs((PtrPairOpsTwo*)((byte*)list + 8), _Capacity);
				*(int*)((byte*)list + 16) = *(int*)((byte*)list + 12);
				*(int*)((byte*)list + 20) = *(int*)((byte*)list + 12) + (int)_Capacity * 16;
			}
			result = true;
		}
		return result;
	}

	internal static unsafe void ClearDiffList(DiffVector* list)
	{
		// Diffs follow the same teardown order as hints: destroy the live range, free with a count
		// derived from capacity (shifted right by 4), then zero the pointers.
		if (*(int*)((byte*)list + 12) != 0)
		{
			DestroyDiffRange(list, (CCursor.TDiffValue*)*(int*)((byte*)list + 12), (CCursor.TDiffValue*)*(int*)((byte*)list + 16));
			DeallocateDiffs((PtrPairOpsTwo*)((byte*)list + 8), (CCursor.TDiffValue*)*(int*)((byte*)list + 12), (uint)(*(int*)((byte*)list + 20) - *(int*)((byte*)list + 12) >> 4));
		}
		*(int*)((byte*)list + 12) = 0;
		*(int*)((byte*)list + 16) = 0;
		*(int*)((byte*)list + 20) = 0;
	}

	internal static unsafe PtrPairOpsTwo* WrapDiffAllocator(PtrPairOpsTwo* allocator)
	{
		return allocator;
	}

	[SpecialName]
	internal static unsafe PtrPairOpsTwo* WrapDiffAllocator(PtrPairOpsTwo* allocator, PtrPairOpsTwo* source)
	{
		return allocator;
	}

	/// <summary>
	/// Returns the capacity of the cursor-data array in 40-byte records, or 0 if no block was ever
	/// allocated.
	/// </summary>
	internal static unsafe uint GetCursorDataListSize(CursorDataVector* list)
	{
		int size;
		if (*(int*)((byte*)list + 12) == 0)
		{
			size = 0;
		}
		else
		{
			size = (*(int*)((byte*)list + 20) - *(int*)((byte*)list + 12)) / 40;
		}
		uint result = (uint)size;
		return result;
	}

	internal static unsafe CursorDataIterator* GetCursorDataBegin(CursorDataVector* list, CursorDataIterator* iterator)
	{
		InitCursorDataIterator(iterator, (TCursorDatas*)*(int*)((byte*)list + 12), (_Container_base_aux*)list);
		CursorDataIterator* result = iterator;
		return result;
	}

	internal static unsafe CursorDataIterator* GetCursorDataEnd(CursorDataVector* list, CursorDataIterator* iterator)
	{
		InitCursorDataIterator(iterator, (TCursorDatas*)*(int*)((byte*)list + 16), (_Container_base_aux*)list);
		CursorDataIterator* result = iterator;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReserveCursorData(CursorDataVector* list, uint _Capacity)
	{
		*(int*)((byte*)list + 12) = 0;
		*(int*)((byte*)list + 16) = 0;
		*(int*)((byte*)list + 20) = 0;
		// Cursor-data storage is reserved the same way as diffs, but with a 40-byte stride; for
		// example, capacity 5 at 3000 sets end to 3200.
		bool result;
		if (_Capacity == 0u)
		{
			result = false;
		}
		else
		{
			if (GetCursorDataCapacity(list) < _Capacity)
			{
				ThrowCursorDataLengthError();
			}
			else
			{
				*(int*)((byte*)list + 12) = (int)AllocateCursorData((PtrPairOpsThree*)((byte*)list + 8), _Capacity);
				*(int*)((byte*)list + 16) = *(int*)((byte*)list + 12);
				*(int*)((byte*)list + 20) = *(int*)((byte*)list + 12) + (int)_Capacity * 40;
			}
			result = true;
		}
		return result;
	}

	internal static unsafe void ClearCursorDataList(CursorDataVector* list)
	{
		// Each record's string is destroyed by the range teardown before the block is freed.
		if (*(int*)((byte*)list + 12) != 0)
		{
			DestroyCursorDataRange(list, (TCursorDatas*)*(int*)((byte*)list + 12), (TCursorDatas*)*(int*)((byte*)list + 16));
			DeallocateCursorData((PtrPairOpsThree*)((byte*)list + 8), (TCursorDatas*)*(int*)((byte*)list + 12), (uint)((*(int*)((byte*)list + 20) - *(int*)((byte*)list + 12)) / 40));
		}
		*(int*)((byte*)list + 12) = 0;
		*(int*)((byte*)list + 16) = 0;
		*(int*)((byte*)list + 20) = 0;
	}

	internal static unsafe TCursorDatas* CopyCursorDataTo(CursorDataVector* list, TCursorDatas* _Ptr, uint _Count, TCursorDatas* _Val)
	{
		// Returns _Ptr advanced by _Count × 40 bytes, which is the first slot not filled.
		FillCursorData(_Ptr, _Count, _Val, (PtrPairOpsThree*)((byte*)list + 8));
		TCursorDatas* result = (TCursorDatas*)((byte*)_Ptr + (int)(_Count * 40u));
		return result;
	}

	internal static unsafe PtrPairOpsThree* WrapCursorDataAllocator(PtrPairOpsThree* allocator)
	{
		return allocator;
	}

	[SpecialName]
	internal static unsafe PtrPairOpsThree* WrapCursorDataAllocator(PtrPairOpsThree* allocator, PtrPairOpsThree* source)
	{
		return allocator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ReserveHints(HintVector* list, uint _Capacity)
	{
		*(int*)((byte*)list + 12) = 0;
		*(int*)((byte*)list + 16) = 0;
		*(int*)((byte*)list + 20) = 0;
		// Hints are reserved in the same sequence as diffs and cursor data: zero the pointers,
		// reject 0, check the maximum, then allocate with end = first + capacity × 20.
		bool result;
		if (_Capacity == 0u)
		{
			result = false;
		}
		else
		{
			if (GetHintCapacity(list) < _Capacity)
			{
				ThrowHintLengthError();
			}
			else
			{
				*(int*)((byte*)list + 12) = (int)AllocateHints((PtrPairOpsOne*)((byte*)list + 8), _Capacity);
				*(int*)((byte*)list + 16) = *(int*)((byte*)list + 12);
				*(int*)((byte*)list + 20) = *(int*)((byte*)list + 12) + (int)_Capacity * 20;
			}
			result = true;
		}
		return result;
	}

	internal static unsafe void DestroyHintRange(HintVector* list, THintInfo* _First, THintInfo* _Last)
	{
		// Forwards to the range teardown, passing the array's allocator at byte 8.
		DestroyHintRange(_First, _Last, (PtrPairOpsOne*)((byte*)list + 8));
	}

	internal static unsafe void DeallocateHints(PtrPairOpsOne* allocator, THintInfo* _Ptr, uint count)
	{
		// Frees the whole block through delete; count and allocator play no part in the release.
		delete((void*)_Ptr);
	}

	internal static unsafe uint GetDiffCapacity(DiffVector* list)
	{
		// The maximum diff count comes from GetDiffMaxSize, which ReserveDiffs compares against
		// the requested capacity.
		uint result = GetDiffMaxSize((PtrPairOpsTwo*)((byte*)list + 8));
		return result;
	}

	internal static unsafe void DestroyDiffRange(DiffVector* list, CCursor.TDiffValue* _First, CCursor.TDiffValue* _Last)
	{
		DestroyDiffRange(_First, _Last, (PtrPairOpsTwo*)((byte*)list + 8));
	}

	internal static unsafe void DeallocateDiffs(PtrPairOpsTwo* allocator, CCursor.TDiffValue* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe CCursor.TDiffValue* AllocateDiffs(PtrPairOpsTwo* allocator, uint _Count)
	{
		// The block is obtained from AllocateDiffBuffer with a null hint argument; the allocator
		// parameter is not consulted.
		CCursor.TDiffValue* result = AllocateDiffBuffer(_Count, null);
		return result;
	}

	internal static unsafe uint GetCursorDataCapacity(CursorDataVector* list)
	{
		uint result = GetCursorDataMaxSize((PtrPairOpsThree*)((byte*)list + 8));
		return result;
	}

	internal static unsafe void DestroyCursorDataRange(CursorDataVector* list, TCursorDatas* _First, TCursorDatas* _Last)
	{
		DestroyCursorDataRange(_First, _Last, (PtrPairOpsThree*)((byte*)list + 8));
	}

	internal static unsafe void DeallocateCursorData(PtrPairOpsThree* allocator, TCursorDatas* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	internal static unsafe TCursorDatas* AllocateCursorData(PtrPairOpsThree* allocator, uint _Count)
	{
		TCursorDatas* result = AllocateCursorDataBuffer(_Count, null);
		return result;
	}

	internal static unsafe HintIterator* InitHintIterator(HintIterator* iterator, THintInfo* _Ptr, _Container_base_aux* _Pvector)
	{
		// Builds the iterator through the checked const form, so bounds are validated before the
		// element pointer is stored.
		InitHintIteratorAt((HintConstIterator*)iterator, _Ptr, _Pvector);
		return iterator;
	}

	internal static unsafe int GetHintIteratorDistance(HintConstIterator* iterator, HintConstIterator* _Right)
	{
		// Both iterators must be tied to an array, and to the same one; otherwise the
		// invalid-parameter handler runs.
		if (!HasContainer((_Iterator_base_aux*)iterator) || !SameContainer((_Iterator_base_aux*)iterator, (_Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		// The distance is the byte gap divided by 20; for example, pointers 1100 and 1040 give 3,
		// and the result is negative when the left iterator is earlier.
		int result = (*(int*)((byte*)iterator + 4) - *(int*)((byte*)_Right + 4)) / 20;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HintIteratorNotEquals(HintConstIterator* iterator, HintConstIterator* _Right)
	{
		int flag;
		// This simply inverts HintIteratorEquals, so it performs the same same-array check.
		if (!HintIteratorEquals(iterator, _Right))
		{
			flag = 1;
		}
		else
		{
			flag = 0;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe DiffIterator* InitDiffIterator(DiffIterator* iterator, CCursor.TDiffValue* _Ptr, _Container_base_aux* _Pvector)
	{
		InitDiffIteratorAt((DiffConstIterator*)iterator, _Ptr, _Pvector);
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DiffIteratorNotEquals(DiffConstIterator* iterator, DiffConstIterator* _Right)
	{
		int flag;
		if (!DiffIteratorEquals(iterator, _Right))
		{
			flag = 1;
		}
		else
		{
			flag = 0;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe CursorDataIterator* InitCursorDataIterator(CursorDataIterator* iterator, TCursorDatas* _Ptr, _Container_base_aux* _Pvector)
	{
		InitCursorDataIteratorAt((CursorDataConstIterator*)iterator, _Ptr, _Pvector);
		return iterator;
	}

	internal static unsafe int GetCursorDataIteratorDistance(CursorDataConstIterator* iterator, CursorDataConstIterator* _Right)
	{
		// The cursor-data distance applies the same array check as the hint version and divides
		// the byte gap by 40.
		if (!HasContainer((_Iterator_base_aux*)iterator) || !SameContainer((_Iterator_base_aux*)iterator, (_Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int result = (*(int*)((byte*)iterator + 4) - *(int*)((byte*)_Right + 4)) / 40;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CursorDataIteratorNotEquals(CursorDataConstIterator* iterator, CursorDataConstIterator* _Right)
	{
		int flag;
		if (!CursorDataIteratorEquals(iterator, _Right))
		{
			flag = 1;
		}
		else
		{
			flag = 0;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe uint GetHintCapacity(HintVector* list)
	{
		uint result = GetHintMaxSize((PtrPairOpsOne*)((byte*)list + 8));
		return result;
	}

	internal static unsafe THintInfo* AllocateHints(PtrPairOpsOne* allocator, uint _Count)
	{
		THintInfo* result = AllocateHintBuffer(_Count, null);
		return result;
	}

	internal static unsafe uint GetDiffListSize(DiffVector* list)
	{
		int size;
		if (*(int*)((byte*)list + 12) == 0)
		{
			size = 0;
		}
		else
		{
			size = *(int*)((byte*)list + 20) - *(int*)((byte*)list + 12) >> 4;
		}
		uint result = (uint)size;
		return result;
	}

	internal static unsafe CCursor.TDiffValue* CopyDiffsTo(DiffVector* list, CCursor.TDiffValue* _Ptr, uint _Count, CCursor.TDiffValue* _Val)
	{
		FillDiffs(_Ptr, _Count, _Val, (PtrPairOpsTwo*)((byte*)list + 8));
		CCursor.TDiffValue* result = (CCursor.TDiffValue*)((byte*)_Ptr + (int)(_Count * 16u));
		return result;
	}

	internal static unsafe uint GetDiffMaxSize(PtrPairOpsTwo* allocator)
	{
		// The limit is the largest whole number of 16-byte records: 268435455 × 16 = 4294967280,
		// which still fits in an unsigned 32-bit value. The cursor-data (× 40) and hint (× 20)
		// limits below are computed the same way.
		uint maxCount = 268435455u;
		uint size;
		if (0u < maxCount)
		{
			size = maxCount;
		}
		else
		{
			size = 1u;
		}
		uint result = size;
		return result;
	}

	internal static unsafe uint GetCursorDataMaxSize(PtrPairOpsThree* allocator)
	{
		uint maxCount = 107374182u;
		uint size;
		if (0u < maxCount)
		{
			size = maxCount;
		}
		else
		{
			size = 1u;
		}
		uint result = size;
		return result;
	}

	internal static unsafe HintIterator* AdvanceHintIterator(HintIterator* iterator, int _Off)
	{
		OffsetHintIterator((HintConstIterator*)iterator, _Off);
		HintIterator* result = iterator;
		return result;
	}

	internal static unsafe HintConstIterator* InitHintIteratorAt(HintConstIterator* iterator, THintInfo* _Ptr, _Container_base_aux* _Pvector)
	{
		// The iterator base is initialised first, and only then is the target pointer checked
		// against the array.
		ValidateHintIterator((HintIteratorBase*)iterator);
		// A pointer is accepted if it lies from first (byte 12) up to and including last (byte
		// 16), so the one-past-the-end position is valid; a null array is rejected.
		if (_Pvector == null || (THintInfo*)*(int*)((byte*)_Pvector + 12) > _Ptr || !(_Ptr <= (THintInfo*)*(int*)((byte*)_Pvector + 16)))
		{
			_invalid_parameter_noinfo();
		}
		// The iterator is linked to its array before the element pointer is stored at byte 4.
		AttachContainer((_Iterator_base_aux*)iterator, _Pvector);
		*(int*)((byte*)iterator + 4) = (int)_Ptr;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HintIteratorEquals(HintConstIterator* iterator, HintConstIterator* _Right)
	{
		// Iterators from different arrays, or ones with no array, are rejected before their
		// pointers are compared.
		if (!HasContainer((_Iterator_base_aux*)iterator) || !SameContainer((_Iterator_base_aux*)iterator, (_Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int flag;
		// Two iterators are equal exactly when their element pointers at byte 4 match.
		if (*(int*)((byte*)iterator + 4) == *(int*)((byte*)_Right + 4))
		{
			flag = 1;
		}
		else
		{
			flag = 0;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe DiffIterator* AdvanceDiffIterator(DiffIterator* iterator, int _Off)
	{
		OffsetDiffIterator((DiffConstIterator*)iterator, _Off);
		DiffIterator* result = iterator;
		return result;
	}

	internal static unsafe DiffConstIterator* InitDiffIteratorAt(DiffConstIterator* iterator, CCursor.TDiffValue* _Ptr, _Container_base_aux* _Pvector)
	{
		// Applies the same validation as InitHintIteratorAt, on the diff array.
		ValidateDiffIterator((DiffIteratorBase*)iterator);
		if (_Pvector == null || (CCursor.TDiffValue*)*(int*)((byte*)_Pvector + 12) > _Ptr || !(_Ptr <= (CCursor.TDiffValue*)*(int*)((byte*)_Pvector + 16)))
		{
			_invalid_parameter_noinfo();
		}
		AttachContainer((_Iterator_base_aux*)iterator, _Pvector);
		*(int*)((byte*)iterator + 4) = (int)_Ptr;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool DiffIteratorEquals(DiffConstIterator* iterator, DiffConstIterator* _Right)
	{
		if (!HasContainer((_Iterator_base_aux*)iterator) || !SameContainer((_Iterator_base_aux*)iterator, (_Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int flag;
		if (*(int*)((byte*)iterator + 4) == *(int*)((byte*)_Right + 4))
		{
			flag = 1;
		}
		else
		{
			flag = 0;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe CursorDataIterator* AdvanceCursorDataIterator(CursorDataIterator* iterator, int _Off)
	{
		OffsetCursorDataIterator((CursorDataConstIterator*)iterator, _Off);
		CursorDataIterator* result = iterator;
		return result;
	}

	internal static unsafe CursorDataConstIterator* InitCursorDataIteratorAt(CursorDataConstIterator* iterator, TCursorDatas* _Ptr, _Container_base_aux* _Pvector)
	{
		// Applies the same validation as InitHintIteratorAt, on the cursor-data array.
		ValidateCursorDataIterator((CursorDataIteratorBase*)iterator);
		if (_Pvector == null || (TCursorDatas*)*(int*)((byte*)_Pvector + 12) > _Ptr || !(_Ptr <= (TCursorDatas*)*(int*)((byte*)_Pvector + 16)))
		{
			_invalid_parameter_noinfo();
		}
		AttachContainer((_Iterator_base_aux*)iterator, _Pvector);
		*(int*)((byte*)iterator + 4) = (int)_Ptr;
		return iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CursorDataIteratorEquals(CursorDataConstIterator* iterator, CursorDataConstIterator* _Right)
	{
		if (!HasContainer((_Iterator_base_aux*)iterator) || !SameContainer((_Iterator_base_aux*)iterator, (_Iterator_base_aux*)_Right))
		{
			_invalid_parameter_noinfo();
		}
		int flag;
		if (*(int*)((byte*)iterator + 4) == *(int*)((byte*)_Right + 4))
		{
			flag = 1;
		}
		else
		{
			flag = 0;
		}
		bool result = flag != 0;
		return result;
	}

	internal static unsafe HintIteratorBase* ValidateHintIterator(HintIteratorBase* iterator)
	{
		CheckHintIterator((HintRandomIterator*)iterator);
		return iterator;
	}

	internal static unsafe DiffIteratorBase* ValidateDiffIterator(DiffIteratorBase* iterator)
	{
		CheckDiffIterator((DiffRandomIterator*)iterator);
		return iterator;
	}

	internal static unsafe CursorDataIteratorBase* ValidateCursorDataIterator(CursorDataIteratorBase* iterator)
	{
		CheckCursorDataIterator((CursorDataRandomIterator*)iterator);
		return iterator;
	}

	internal static unsafe HintRandomIterator* CheckHintIterator(HintRandomIterator* iterator)
	{
		// All three Check...Iterator helpers only run the shared base initialisation on the
		// iterator.
		InitIteratorBase((_Iterator_base_aux*)iterator);
		return iterator;
	}

	internal static unsafe DiffRandomIterator* CheckDiffIterator(DiffRandomIterator* iterator)
	{
		InitIteratorBase((_Iterator_base_aux*)iterator);
		return iterator;
	}

	internal static unsafe CursorDataRandomIterator* CheckCursorDataIterator(CursorDataRandomIterator* iterator)
	{
		InitIteratorBase((_Iterator_base_aux*)iterator);
		return iterator;
	}

	internal static unsafe uint GetHintMaxSize(PtrPairOpsOne* allocator)
	{
		uint maxCount = 214748364u;
		uint size;
		if (0u < maxCount)
		{
			size = maxCount;
		}
		else
		{
			size = 1u;
		}
		uint result = size;
		return result;
	}

	internal static unsafe HintConstIterator* OffsetHintIterator(HintConstIterator* iterator, int _Off)
	{
		if (!HasContainer((_Iterator_base_aux*)iterator))
		{
			_invalid_parameter_noinfo();
		}
		// The candidate position is the current pointer + _Off × 20, compared unsigned against
		// last and first. For example, at 1000 with _Off = 2 the target is 1040, which must not
		// exceed last, so a move may land exactly on the end.
		if ((uint)(*(int*)((byte*)iterator + 4) + _Off * 20) > (uint)*(int*)((byte*)GetContainer((_Iterator_base_aux*)iterator) + 16) || (uint)(*(int*)((byte*)iterator + 4) + _Off * 20) < (uint)*(int*)((byte*)GetContainer((_Iterator_base_aux*)iterator) + 12))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((byte*)iterator + 4) = *(int*)((byte*)iterator + 4) + _Off * 20;
		HintConstIterator* result = iterator;
		return result;
	}

	internal static unsafe DiffConstIterator* OffsetDiffIterator(DiffConstIterator* iterator, int _Off)
	{
		if (!HasContainer((_Iterator_base_aux*)iterator))
		{
			_invalid_parameter_noinfo();
		}
		// The same bound test is applied with a 16-byte stride; for example, _Off = -1 from 2016
		// targets 2000, which must not fall below first.
		if ((uint)(*(int*)((byte*)iterator + 4) + _Off * 16) > (uint)*(int*)((byte*)GetContainer((_Iterator_base_aux*)iterator) + 16) || (uint)(*(int*)((byte*)iterator + 4) + _Off * 16) < (uint)*(int*)((byte*)GetContainer((_Iterator_base_aux*)iterator) + 12))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((byte*)iterator + 4) = *(int*)((byte*)iterator + 4) + _Off * 16;
		DiffConstIterator* result = iterator;
		return result;
	}

	internal static unsafe CursorDataConstIterator* OffsetCursorDataIterator(CursorDataConstIterator* iterator, int _Off)
	{
		if (!HasContainer((_Iterator_base_aux*)iterator))
		{
			_invalid_parameter_noinfo();
		}
		// Cursor-data iterators move in 40-byte steps, under the same first-to-last bounds.
		if ((uint)(*(int*)((byte*)iterator + 4) + _Off * 40) > (uint)*(int*)((byte*)GetContainer((_Iterator_base_aux*)iterator) + 16) || (uint)(*(int*)((byte*)iterator + 4) + _Off * 40) < (uint)*(int*)((byte*)GetContainer((_Iterator_base_aux*)iterator) + 12))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)((byte*)iterator + 4) = *(int*)((byte*)iterator + 4) + _Off * 40;
		CursorDataConstIterator* result = iterator;
		return result;
	}

	internal static unsafe THintInfo* UninitCopyHints(HintVector* list, THintInfo* _First, THintInfo* _Last, THintInfo* _Ptr)
	{
		// Copies [_First, _Last) into raw memory at _Ptr using the array's allocator and returns
		// the end of the copied range.
		THintInfo* result = UninitCopyHintRange(_First, _Last, _Ptr, (PtrPairOpsOne*)((byte*)list + 8));
		return result;
	}

	internal static unsafe Functor* WrapHintAllocatorBase(Functor* functor, PtrPairOpsOne* allocator)
	{
		// The allocator is ignored and the functor is returned as is; the diff and cursor-data
		// variants below behave the same way.
		return functor;
	}

	internal static unsafe CCursor.TDiffValue* UninitCopyDiffs(DiffVector* list, CCursor.TDiffValue* _First, CCursor.TDiffValue* _Last, CCursor.TDiffValue* _Ptr)
	{
		CCursor.TDiffValue* result = UninitCopyDiffRange(_First, _Last, _Ptr, (PtrPairOpsTwo*)((byte*)list + 8));
		return result;
	}

	internal static unsafe Functor* WrapDiffAllocatorBase(Functor* functor, PtrPairOpsTwo* allocator)
	{
		return functor;
	}

	internal static unsafe TCursorDatas* UninitCopyCursorData(CursorDataVector* list, TCursorDatas* _First, TCursorDatas* _Last, TCursorDatas* _Ptr)
	{
		TCursorDatas* result = UninitCopyCursorDataRange(_First, _Last, _Ptr, (PtrPairOpsThree*)((byte*)list + 8));
		return result;
	}

	internal static unsafe Functor* WrapCursorDataAllocatorBase(Functor* functor, PtrPairOpsThree* allocator)
	{
		return functor;
	}

	internal static unsafe THintInfo* GetHintUnchecked(THintInfo** _It)
	{
		// An empty tag value selects the overload of GetHintIteratorBase that returns the raw
		// element pointer.
		_Unchanged_checked_iterator_base_type_tag tag = default(_Unchanged_checked_iterator_base_type_tag);
		THintInfo* result = GetHintIteratorBase(_It, tag);
		return result;
	}

	internal static unsafe random_access_iterator_tag* GetRandomAccessTag(random_access_iterator_tag* tag, THintInfo** first, THintInfo** last)
	{
		// These tag helpers return the tag they are given, or a fresh default one, and never read
		// first or last.
		random_access_iterator_tag* result = tag;
		return result;
	}

	internal static unsafe _Nonscalar_ptr_iterator_tag GetNonscalarTag(THintInfo** first, THintInfo** last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal static unsafe CCursor.TDiffValue* GetDiffUnchecked(CCursor.TDiffValue** _It)
	{
		_Unchanged_checked_iterator_base_type_tag tag = default(_Unchanged_checked_iterator_base_type_tag);
		CCursor.TDiffValue* result = GetDiffIteratorBase(_It, tag);
		return result;
	}

	internal static unsafe random_access_iterator_tag* GetDiffRandomAccessTag(random_access_iterator_tag* tag, CCursor.TDiffValue** first, CCursor.TDiffValue** last)
	{
		random_access_iterator_tag* result = tag;
		return result;
	}

	internal static unsafe _Nonscalar_ptr_iterator_tag GetDiffNonscalarTag(CCursor.TDiffValue** first, CCursor.TDiffValue** last)
	{
		_Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal static unsafe TCursorDatas* GetCursorDataUnchecked(TCursorDatas** _It)
	{
		_Unchanged_checked_iterator_base_type_tag tag = default(_Unchanged_checked_iterator_base_type_tag);
		// This uses the same tag-based lookup as GetHintUnchecked and GetDiffUnchecked, for
		// cursor-data records.
		TCursorDatas* result = GetCursorIteratorBase(_It, tag);
		return result;
	}
}
