/*
 * Provides the unmanaged helpers behind three vectors of 4-byte pointer slots (CTrendObject*,
 * CTrendObjectView* and LEVELMARKER*): forward and backward block copies through memmove_s, and
 * fills that repeat one slot value. It also assigns ATL and COM wrapper structs by reading and
 * writing their raw fields, and wraps the critical sections held by the lockable and thread types.
 * The numeric part finds decimal digit counts and orders of magnitude, and rounds values up to
 * "nice" steps, which fits picking axis spacing. The draw-context part owns a heap buffer of
 * 8-byte tag items: BindTagToDrawContext calls ResetDrawContext, which calls FreeTagItems, and
 * ResetTagItems only works after AllocateTagItems has created the buffer. Rectangle helpers shrink
 * a rect by border widths or merge two border rects side by side.
 */
using System;

internal partial class Module1
{
	/// <summary>
	/// Returns a default-constructed tag; neither iterator argument is read.
	/// </summary>
	internal static unsafe std._Scalar_ptr_iterator_tag MakeScalarIteratorTag(LEVELMARKER*** first, LEVELMARKER*** last)
	{
		std._Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = default(std._Scalar_ptr_iterator_tag);
		return _Scalar_ptr_iterator_tag;
	}

	/// <summary>
	/// Copies the slots in [_First, _Last) to _Dest and returns _Dest advanced by the copied byte
	/// count, one past the last written slot. The byte distance is shifted right by 2 and
	/// multiplied by 4, so it is rounded down to whole 4-byte slots: a 12-byte distance copies 3
	/// slots and returns _Dest + 12.
	/// </summary>
	internal static unsafe LEVELMARKER** CopyForwardPointers(LEVELMARKER** _First, LEVELMARKER** _Last, LEVELMARKER** _Dest, std.random_access_iterator_tag categoryTag, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		LEVELMARKER** result;
		int byteCount;
		byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		LEVELMARKER** ptr = (LEVELMARKER**)((byte*)_Dest + byteCount);
		// An empty range gives a count of 0, so memmove_s is skipped and the result is _Dest
		// itself.
		if (((int)((byte*)_Last - (byte*)_First) >> 2) * 4 > 0)
		{
			// The copy size is also passed as the destination size, so the destination must have
			// room for byteCount bytes. memmove semantics let the source and destination overlap
			// within one buffer.
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Forward copy with an allocator argument. The count is tested as unsigned, so the caller must
	/// pass _First &lt;= _Last.
	/// </summary>
	internal static unsafe LEVELMARKER** CopyForwardPointersAlloc(LEVELMARKER** _First, LEVELMARKER** _Last, LEVELMARKER** _Dest, std.NativeValueSix* _Al)
	{
		LEVELMARKER** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		LEVELMARKER** ptr = (LEVELMARKER**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

    /// <summary>
    /// Writes the 4-byte value stored at _Val into every slot from _First up to _Last. The distance
    /// must be a multiple of 4 bytes so that the stepping pointer lands exactly on _Last. When
    /// _First == _Last, nothing is written.
    /// </summary>
    internal static unsafe void FillPointerRange(LEVELMARKER** _First, LEVELMARKER** _Last, LEVELMARKER** _Val)
    {
        if (_First != _Last)
        {
            do
            {
                *(int*)_First = *(int*)_Val;
                _First = (LEVELMARKER**)((byte*)_First + 4);
            }
            while (_First != _Last);
        }
    }

    /// <summary>
    /// Returns a default-constructed tag; the iterator is not read.
    /// </summary>
    internal static unsafe std._Undefined_move_tag MakeUndefinedMoveTag(LEVELMARKER*** iterator)
    {
        std._Undefined_move_tag result = default(std._Undefined_move_tag);
        return result;
    }

    /// <summary>
    /// Backward copy: _Dest marks the end of the destination, so the block lands in [_Dest -
    /// byteCount, _Dest) and that start address is returned. For example, 3 slots with _Dest = D
    /// fill D-12 through D and return D-12. This is the direction to use when shifting elements
    /// toward the end of the same buffer.
    /// </summary>
    internal static unsafe LEVELMARKER** CopyBackwardPointers(LEVELMARKER** _First, LEVELMARKER** _Last, LEVELMARKER** _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
	{
		LEVELMARKER** result;
        int total_bytes = (int)((byte*)_Last - (byte*)_First) >> 2;
		uint byteCount = (uint)(total_bytes * 4);
		LEVELMARKER** ptr = (LEVELMARKER**)((byte*)_Dest - byteCount);
		// total_bytes holds the slot count, not bytes. Zero slots skip the copy and return _Dest
		// unchanged.
		if (total_bytes > 0)
		{
			memmove_s((void*)ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}
   
    /// <summary>
    /// Writes the 4-byte value at _Val into _Count consecutive slots starting at _First, for
    /// example _First[0.._2] when _Count is 3. The caller guarantees the room.
    /// </summary>
    internal static unsafe void FillCTrendObjectRange(CTrendObject** _First, uint _Count, CTrendObject** _Val, std.NativeValueFour* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
    {
        CTrendObject** ptr;
        uint remaining = _Count;
        ptr = _First;
        // Zero is tested before the do-while because the loop body runs at least once;
        // decrementing 0 would wrap to uint.MaxValue.
        if (_Count > 0u)
        {
            do
            {
                *(int*)ptr = *(int*)_Val;
                remaining -= 1u;
                ptr = (CTrendObject**)((byte*)ptr + 4);
            }
            while (remaining > 0u);
        }
    }

    /// <summary>
    /// Count-based fill for view slots, with the same zero-count guard and 4-byte stride.
    /// </summary>
    internal static unsafe void FillCTrendObjectViewRange(CTrendObjectView** _First, uint _Count, CTrendObjectView** _Val, std.NativeValueFive* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
    {
        CTrendObjectView** ptr;
        uint remaining;
        remaining = _Count;
        ptr = _First;
        if (_Count > 0u)
        {
            do
            {
                *(int*)ptr = *(int*)_Val;
                remaining -= 1u;
                ptr = (CTrendObjectView**)((byte*)ptr + 4);
            }
            while (remaining > 0u); 
        }
    }

    /// <summary>
    /// Takes a range, an allocator and a tag, and has an empty body.
    /// </summary>
    internal static unsafe void DestroyLevelMarkerRange(LEVELMARKER** _First, LEVELMARKER** _Last, std.NativeValueSix* _Al, std._Scalar_ptr_iterator_tag scalarTag)
	{
	}

	/// <summary>
	/// Count-based fill for LEVELMARKER slots: _Count copies of *_Val starting at _First.
	/// </summary>
	internal static unsafe void FillLevelMarkerRange(LEVELMARKER** _First, uint _Count, LEVELMARKER** _Val, std.NativeValueSix* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		LEVELMARKER** ptr;
		uint remaining;
		remaining = _Count;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				remaining -= 1u;
				ptr = (LEVELMARKER**)((byte*)ptr + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Unwraps the iterator by reading the slot pointer it refers to.
	/// </summary>
	internal static unsafe CTrendObject** UnwrapCTrendObjectIterator(CTrendObject*** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return *_It;
	}

	/// <summary>
	/// Unwraps the view iterator by dereferencing it.
	/// </summary>
	internal static unsafe CTrendObjectView** UnwrapCTrendObjectViewIterator(CTrendObjectView*** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return *_It;
	}

	/// <summary>
	/// Forward copy of CTrendObject slots with the same rounding and end-pointer result as
	/// CopyForwardPointers.
	/// </summary>
	internal static unsafe CTrendObject** CopyForwardCTrendObjects(CTrendObject** _First, CTrendObject** _Last, CTrendObject** _Dest, std.NativeValueFour* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObject** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		CTrendObject** ptr = (CTrendObject**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Backward copy of CTrendObject slots: fills the bytes just before _Dest and returns the start
	/// of the written block.
	/// </summary>
	internal static unsafe CTrendObject** CopyBackwardCTrendObjects(CTrendObject** _First, CTrendObject** _Last, CTrendObject** _Dest, std.random_access_iterator_tag categoryTag, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObject** result;
		int byteCount;
		byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		CTrendObject** ptr = (CTrendObject**)((byte*)_Dest - byteCount);
		if (((int)((byte*)_Last - (byte*)_First) >> 2) * 4 > 0)
		{
			memmove_s((void*)ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Forward copy of view slots, returning _Dest plus the copied byte count.
	/// </summary>
	internal static unsafe CTrendObjectView** CopyForwardCTrendObjectViews(CTrendObjectView** _First, CTrendObjectView** _Last, CTrendObjectView** _Dest, std.NativeValueFive* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObjectView** result;
		int byteCount;
		byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		CTrendObjectView** ptr = (CTrendObjectView**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Backward copy of view slots ending at _Dest; returns the new start.
	/// </summary>
	internal static unsafe CTrendObjectView** CopyBackwardCTrendObjectViews(CTrendObjectView** _First, CTrendObjectView** _Last, CTrendObjectView** _Dest, std.random_access_iterator_tag categoryTag, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObjectView** result;
		int byteCount;
		byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		CTrendObjectView** ptr = (CTrendObjectView**)((byte*)_Dest - byteCount);
		if (((int)((byte*)_Last - (byte*)_First) >> 2) * 4 > 0)
		{
			memmove_s((void*)ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Unwraps a LEVELMARKER iterator by dereferencing it.
	/// </summary>
	internal static unsafe LEVELMARKER** UnwrapLevelMarkerIterator(LEVELMARKER*** _It, std._Unchanged_checked_iterator_base_type_tag baseTag)
	{
		return *_It;
	}

	/// <summary>
	/// Forward copy of LEVELMARKER slots, returning the end of the written block.
	/// </summary>
	internal static unsafe LEVELMARKER** CopyForwardLevelMarkers(LEVELMARKER** _First, LEVELMARKER** _Last, LEVELMARKER** _Dest, std.NativeValueSix* _Al, std._Undefined_move_tag moveTag, std._Range_checked_iterator_tag checkedTag)
	{
		LEVELMARKER** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		LEVELMARKER** ptr = (LEVELMARKER**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Backward copy of LEVELMARKER slots ending at _Dest; returns _Dest minus the copied bytes.
	/// </summary>
	internal static unsafe LEVELMARKER** CopyBackwardLevelMarkers(LEVELMARKER** _First, LEVELMARKER** _Last, LEVELMARKER** _Dest, std.random_access_iterator_tag categoryTag, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		LEVELMARKER** result;
		int byteCount;
		byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		LEVELMARKER** ptr = (LEVELMARKER**)((byte*)_Dest - byteCount);
		if (((int)((byte*)_Last - (byte*)_First) >> 2) * 4 > 0)
		{
			memmove_s((void*)ptr, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Count-based fill without allocator or tag arguments; the loop is the same as in
	/// FillCTrendObjectRange.
	/// </summary>
	internal static unsafe void FillCTrendObjectCount(CTrendObject** _First, uint _Count, CTrendObject** _Val)
	{
		CTrendObject** ptr;
		uint remaining;
		remaining = _Count;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				remaining -= 1u;
				ptr = (CTrendObject**)((byte*)ptr + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Count-based fill of view slots; zero count writes nothing.
	/// </summary>
	internal static unsafe void FillCTrendObjectViewCount(CTrendObjectView** _First, uint _Count, CTrendObjectView** _Val)
	{
		CTrendObjectView** ptr;
		uint remaining = _Count;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				remaining -= 1u;
				ptr = (CTrendObjectView**)((byte*)ptr + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Count-based fill of LEVELMARKER slots; zero count writes nothing.
	/// </summary>
	internal static unsafe void FillLevelMarkerCount(LEVELMARKER** _First, uint _Count, LEVELMARKER** _Val)
	{
		LEVELMARKER** ptr;
		uint remaining;
		remaining = _Count;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				remaining -= 1u;
				ptr = (LEVELMARKER**)((byte*)ptr + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Forward copy of CTrendObject slots; the result points just past the copied slots.
	/// </summary>
	internal static unsafe CTrendObject** CopyCTrendObjectsAlloc(CTrendObject** _First, CTrendObject** _Last, CTrendObject** _Dest, std.NativeValueFour* _Al)
	{
		CTrendObject** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		CTrendObject** ptr = (CTrendObject**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Forward copy of view slots; the result points just past the copied slots.
	/// </summary>
	internal static unsafe CTrendObjectView** CopyCTrendObjectViewsAlloc(CTrendObjectView** _First, CTrendObjectView** _Last, CTrendObjectView** _Dest, std.NativeValueFive* _Al)
	{
		CTrendObjectView** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		CTrendObjectView** ptr = (CTrendObjectView**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Forward copy of LEVELMARKER slots; the result points just past the copied slots.
	/// </summary>
	internal static unsafe LEVELMARKER** CopyLevelMarkersAlloc(LEVELMARKER** _First, LEVELMARKER** _Last, LEVELMARKER** _Dest, std.NativeValueSix* _Al)
	{
		LEVELMARKER** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		LEVELMARKER** ptr = (LEVELMARKER**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Returns the tag pointer it receives; the iterator is not read.
	/// </summary>
	internal static unsafe std.random_access_iterator_tag* IdentityRandomAccessTag(std.random_access_iterator_tag* tag, CTrendObject*** iterator)
	{
		return tag;
	}

	/// <summary>
	/// Count-based fill of CTrendObject slots with *_Val.
	/// </summary>
	internal static unsafe void FillCTrendObjectsChecked(CTrendObject** _First, uint _Count, CTrendObject** _Val, std.random_access_iterator_tag categoryTag, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObject** ptr;
		uint remaining;
		remaining = _Count;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				remaining -= 1u;
				ptr = (CTrendObject**)((byte*)ptr + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Returns the tag pointer it receives.
	/// </summary>
	internal static unsafe std.random_access_iterator_tag* IdentityRandomAccessTagView(std.random_access_iterator_tag* tag, CTrendObjectView*** iterator)
	{
		return tag;
	}

	/// <summary>
	/// Count-based fill of view slots with *_Val.
	/// </summary>
	internal static unsafe void FillCTrendObjectViewsChecked(CTrendObjectView** _First, uint _Count, CTrendObjectView** _Val, std.random_access_iterator_tag categoryTag, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObjectView** ptr;
		uint remaining;
		remaining = _Count;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				remaining -= 1u;
				ptr = (CTrendObjectView**)((byte*)ptr + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Returns the tag pointer it receives.
	/// </summary>
	internal static unsafe std.random_access_iterator_tag* IdentityRandomAccessTagLevel(std.random_access_iterator_tag* tag, LEVELMARKER*** iterator)
	{
		return tag;
	}

	/// <summary>
	/// Count-based fill of LEVELMARKER slots with *_Val.
	/// </summary>
	internal static unsafe void FillLevelMarkersChecked(LEVELMARKER** _First, uint _Count, LEVELMARKER** _Val, std.random_access_iterator_tag categoryTag, std._Range_checked_iterator_tag checkedTag)
	{
		LEVELMARKER** ptr;
		uint remaining;
		remaining = _Count;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				remaining -= 1u;
				ptr = (LEVELMARKER**)((byte*)ptr + 4);
			}
			while (remaining > 0u);
		}
	}

	/// <summary>
	/// Forward copy of CTrendObject slots; an empty range returns _Dest.
	/// </summary>
	internal static unsafe CTrendObject** CopyCTrendObjectsChecked(CTrendObject** _First, CTrendObject** _Last, CTrendObject** _Dest, std.NativeValueFour* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObject** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		CTrendObject** ptr = (CTrendObject**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Forward copy of view slots; an empty range returns _Dest.
	/// </summary>
	internal static unsafe CTrendObjectView** CopyCTrendObjectViewsChecked(CTrendObjectView** _First, CTrendObjectView** _Last, CTrendObjectView** _Dest, std.NativeValueFive* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObjectView** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		CTrendObjectView** ptr = (CTrendObjectView**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Forward copy of LEVELMARKER slots; an empty range returns _Dest.
	/// </summary>
	internal static unsafe LEVELMARKER** CopyLevelMarkersChecked(LEVELMARKER** _First, LEVELMARKER** _Last, LEVELMARKER** _Dest, std.NativeValueSix* allocator, std._Scalar_ptr_iterator_tag scalarTag, std._Range_checked_iterator_tag checkedTag)
	{
		LEVELMARKER** result;
		int byteCount = ((int)((byte*)_Last - (byte*)_First) >> 2) * 4;
		uint unsignedByteCount = (uint)byteCount;
		LEVELMARKER** ptr = (LEVELMARKER**)((byte*)_Dest + byteCount);
		if (unsignedByteCount > 0u)
		{
			memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
		}
		result = ptr;
		return result;
	}

	/// <summary>
	/// Fills by counting the _Count parameter itself down to zero, so no separate counter is kept.
	/// </summary>
	internal static unsafe void FillCTrendObjectsUnchecked(CTrendObject** _First, uint _Count, CTrendObject** _Val, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObject** ptr;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				_Count = (uint)_Count - 1u;
				ptr = (CTrendObject**)((byte*)ptr + 4);
			}
			while (_Count > 0u);
		}
	}

	/// <summary>
	/// Same in-place countdown fill for view slots.
	/// </summary>
	internal static unsafe void FillCTrendObjectViewsUnchecked(CTrendObjectView** _First, uint _Count, CTrendObjectView** _Val, std._Range_checked_iterator_tag checkedTag)
	{
		CTrendObjectView** ptr;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				_Count = (uint)_Count - 1u;
				ptr = (CTrendObjectView**)((byte*)ptr + 4);
			}
			while (_Count > 0u);
		}
	}

	/// <summary>
	/// Same in-place countdown fill for LEVELMARKER slots.
	/// </summary>
	internal static unsafe void FillLevelMarkersUnchecked(LEVELMARKER** _First, uint _Count, LEVELMARKER** _Val, std._Range_checked_iterator_tag checkedTag)
	{
		LEVELMARKER** ptr;
		ptr = _First;
		if (_Count > 0u)
		{
			do
			{
				*(int*)ptr = *(int*)_Val;
				_Count = (uint)_Count - 1u;
				ptr = (LEVELMARKER**)((byte*)ptr + 4);
			}
			while (_Count > 0u);
		}
	}

	/// <summary>
	/// Treats the wrapper's own address as the critical section and deletes it; returns 0.
	/// </summary>
	internal static unsafe int DestroyCriticalSectionWrapper(ATL.CComCriticalSection* self)
	{
		DeleteCriticalSection((_RTL_CRITICAL_SECTION*)self);
		int result = 0;
		return result;
	}

	/// <summary>
	/// Passes self, viewed as ComHandleBaseA, and the first 4 bytes of lp read as an int to byl.
	/// Returns self so that assignments can chain.
	/// </summary>
	internal static unsafe ATL.ComPointerWrapperA* AssignComPointerA(ATL.ComPointerWrapperA* self, ATL.ComPointerWrapperA* lp)
	{
		byl((ATL.ComHandleBaseA*)self, *(int*)lp);
		return self;
	}

	/// <summary>
	/// Reads the IUnknown pointer at the start of lp and routes it through
	/// AssignComPointerFromUnknown, so B and C wrappers share that assignment path.
	/// </summary>
	internal static unsafe ATL.ComPointerWrapperB* AssignComPointerB(ATL.ComPointerWrapperB* self, ATL.ComPointerWrapperB* lp)
	{
		AssignComPointerFromUnknown((ATL.ComPointerWrapperC*)self, *(IUnknown**)lp);
		return self;
	}

	/// <summary>
	/// Hands self, viewed as ComHandleBaseB, to byo.
	/// </summary>
	internal static unsafe void ReleaseComPointerC(ATL.ComPointerWrapperC* self)
	{
		byo((ATL.ComHandleBaseB*)self);
	}

	/// <summary>
	/// Replaces self's string pointer with a fresh copy of src. The copy is made first so that a
	/// failed allocation shows up afterward as self being empty while src is not. In that case bdo
	/// receives a fixed negative HRESULT. An empty src simply leaves self empty with no error.
	/// </summary>
	internal static unsafe ATL.CComBSTR* AssignCComBstr(ATL.CComBSTR* self, ATL.CComBSTR* src)
	{
		*(char**)self = AllocBstrCopy(src);
		if (!IsBstrEmpty(src) && IsBstrEmpty(self))
		{
			bdo(-2147024882);
		}
		ATL.CComBSTR* result = self;
		return result;
	}

	/// <summary>
	/// Returns null for an empty wrapper. Otherwise it allocates a new BSTR of exactly
	/// SysStringByteLen bytes from the source, so embedded nulls and odd byte lengths survive. The
	/// caller owns the returned string and frees it with SysFreeString, for example through
	/// FreeBstr.
	/// </summary>
	internal static unsafe char* AllocBstrCopy(ATL.CComBSTR* self)
	{
		char* result;
		if (IsBstrEmpty(self))
		{
			result = null;
		}
		else
		{
			if (*(int*)self != 0)
			{
				result = SysAllocStringByteLen(*(sbyte**)self, SysStringByteLen(*(char**)self));
			}
			else
			{
				result = SysAllocStringByteLen(null, 0u);
			}
		}
		return result;
	}

	/// <summary>
	/// A wrapper counts as empty when its 4-byte pointer field is zero.
	/// </summary>
	internal static unsafe bool IsBstrEmpty(ATL.CComBSTR* self)
	{
		return *(int*)self == 0;
	}

	internal static unsafe void FreeBstr(ATL.CComBSTR* self)
	{
		SysFreeString(*(char**)self);
	}

	/// <summary>
	/// Setting the type field to 0 first means VariantCopy, which clears its destination before
	/// copying, finds nothing to release in whatever self held.
	/// </summary>
	internal static unsafe ATL.CComVariant* AssignCComVariant(ATL.CComVariant* self, ATL.CComVariant* varSrc)
	{
		*(short*)self = 0;
		CopyVariantChecked(self, (tagVARIANT*)varSrc);
		return self;
	}

	/// <summary>
	/// Returns VariantCopy's HRESULT unchanged; negative means failure.
	/// </summary>
	internal static unsafe int CopyVariant(ATL.CComVariant* self, tagVARIANT* pSrc)
	{
		int result = VariantCopy((tagVARIANT*)self, pSrc);
		return result;
	}

	/// <summary>
	/// On failure the variant is given type code 10 with the HRESULT at offset 8, so it already
	/// holds the error when bdo is called with the same code.
	/// </summary>
	internal static unsafe void CopyVariantChecked(ATL.CComVariant* self, tagVARIANT* pSrc)
	{
		int hr = CopyVariant(self, pSrc);
		if (hr < 0)
		{
			*(short*)self = 10;
			*(int*)((byte*)self + 8) = hr;
			bdo(hr);
		}
	}

	/// <summary>
	/// Returns self unchanged.
	/// </summary>
	internal static unsafe ATL.CAtlReleaseManagedClassFactories* IdentityReleaseManagedFactories(ATL.CAtlReleaseManagedClassFactories* self)
	{
		return self;
	}

	/// <summary>
	/// Registers bxu with _atexit_m so that it runs at exit.
	/// </summary>
	internal static unsafe void RegisterExitHandler()
	{
		_atexit_m((delegate*<void>)(&bxu));
	}

	/// <summary>
	/// Moves the registry handle from key to self. Self's handle is zeroed and key's field at
	/// offset 4 is copied, then key is detached, which leaves both of its fields zero, and its
	/// handle is attached to self. Afterward only self holds the handle.
	/// </summary>
	internal static unsafe ATL.CRegKey* AssignRegKey(ATL.CRegKey* self, ATL.CRegKey* key)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = *(int*)((byte*)key + 4);
		AttachRegKeyHandle(self, DetachRegKeyHandle(key));
		return self;
	}

	/// <summary>
	/// Reads the handle, zeroes both fields, and returns the handle, which the caller now holds.
	/// </summary>
	internal static unsafe HKEY__* DetachRegKeyHandle(ATL.CRegKey* self)
	{
		HKEY__* result;
		HKEY__* handle = *(HKEY__**)self;
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		result = handle;
		return result;
	}

	/// <summary>
	/// Stores hKey and zeroes the field at offset 4; a handle already in self is overwritten.
	/// </summary>
	internal static unsafe void AttachRegKeyHandle(ATL.CRegKey* self, HKEY__* hKey)
	{
		*(HKEY__**)self = hKey;
		*(int*)((byte*)self + 4) = 0;
	}

	/// <summary>
	/// Frees only the BSTR at the start of the struct, viewed as a CComBSTR.
	/// </summary>
	internal static unsafe void FreeStringDispId(ATL.CComTypeInfoHolder.stringdispid* self)
	{
		FreeBstr((ATL.CComBSTR*)self);
	}

	/// <summary>
	/// Returns self; no fields are copied.
	/// </summary>
	internal static unsafe std._Container_base_aux* AssignContainerBase(std._Container_base_aux* self, std._Container_base_aux* other)
	{
		return self;
	}

	/// <summary>
	/// Negative HRESULTs go to _com_issue_error; zero and positive codes return normally.
	/// </summary>
	internal static void ThrowIfComFailed(int hr)
	{
		if (hr < 0)
		{
			_com_issue_error(hr);
		}
	}

	/// <summary>
	/// Self now points at s's shared data block, and AddRefBstrT bumps that block's count so that
	/// both holders are counted.
	/// </summary>
	internal static unsafe _bstr_t* AssignBstrT(_bstr_t* self, _bstr_t* s)
	{
		*(int*)self = *(int*)s;
		AddRefBstrT(self);
		return self;
	}

	/// <summary>
	/// A null data pointer means an empty _bstr_t, and the increment is skipped.
	/// </summary>
	internal static unsafe void AddRefBstrT(_bstr_t* self)
	{
		if (*(int*)self != 0)
		{
			IncrementBstrRefCount(*(_bstr_t.Data_t**)self);
		}
	}

	/// <summary>
	/// The reference count sits at offset 8 of the data block and is incremented atomically; the
	/// returned value is read back after the increment.
	/// </summary>
	internal static unsafe uint IncrementBstrRefCount(_bstr_t.Data_t* self)
	{
		InterlockedIncrement((int*)((byte*)self + 8));
		uint result = (uint)(*(int*)((byte*)self + 8));
		return result;
	}

	/// <summary>
	/// VariantInit marks self empty so that VariantCopy, which clears its destination first,
	/// releases nothing. A failed copy is turned into an exception by ThrowIfComFailed.
	/// </summary>
	internal static unsafe _variant_t* AssignVariantT(_variant_t* self, _variant_t* varSrc)
	{
		VariantInit((tagVARIANT*)self);
		ThrowIfComFailed(VariantCopy((tagVARIANT*)self, (tagVARIANT*)varSrc));
		return self;
	}

	/// <summary>
	/// Returns 1 regardless of self.
	/// </summary>
	internal static unsafe uint GetThreadStateOne(RALROTIXThread* self)
	{
		uint result = 1u;
		return result; 
	}

	/// <summary>
	/// Returns 1 regardless of self.
	/// </summary>
	internal static unsafe uint GetThreadStateOneAlt(RALROTIXThread* self)
	{
		uint result = 1u; 
		return result;
	}

    /// <summary>
    /// Passes lp to byr with self viewed as ComHandleBaseB, and returns self.
    /// </summary>
    internal static unsafe ATL.ComPointerWrapperC* AssignComPointerFromUnknown(ATL.ComPointerWrapperC* self, IUnknown* lp)
    {
        byr((ATL.ComHandleBaseB*)self, lp);
        return self;
    }

	/// <summary>
	/// Passes self, as ComHandleBaseC, and the first 4 bytes of lp read as an int to bys.
	/// </summary>
	internal static unsafe ATL.ComPointerWrapperD* AssignComPointerD(ATL.ComPointerWrapperD* self, ATL.ComPointerWrapperD* lp)
	{
		bys((ATL.ComHandleBaseC*)self, *(int*)lp);
		return self;
	}

	/// <summary>
	/// Copies the current grid default color, so the grid global must be set before this runs.
	/// </summary>
	internal static void ResetShadowedAxisColor()
	{
		g_clrDefaultGraphicsAxisShadowedColor = g_clrDefaultGraphicsGridColor;
	}

	/// <summary>
	/// Copies the current axis default color into the mark default.
	/// </summary>
	internal static void ResetMarkColor()
	{
		g_clrDefaultGraphicsMarkColor = g_clrDefaultGraphicsAxisColor;
	}

	/// <summary>
	/// Copies the current grid default color into the shadowed mark default.
	/// </summary>
	internal static void ResetMarkShadowedColor()
	{
		g_clrDefaultGraphicsMarkShadowedColor = g_clrDefaultGraphicsGridColor;
	}

	/// <summary>
	/// Counts decimal places up to the last non-zero digit, at most 10, ignoring sign. For 2.125
	/// the fraction 0.125 yields digits 1, 2 and 5; after the third the remainder is exactly 0, so
	/// the result is 3.
	/// </summary>
	internal static uint GetDigitsAfterComma(double rlValue)
	{
		rlValue = Math.Abs(rlValue);
		uint digit = 0u;
		uint wholePart;
        int result = 0;
		// The uint cast truncates toward zero, which removes the integer part of the non-negative
		// value.
		rlValue -= (uint)rlValue;
		if (rlValue != 0.0)
		{
			while (digit < 10u)
			{
				digit += 1u;
				rlValue *= 10.0;
				wholePart = (uint)rlValue;
				// Only non-zero digits update result, so zeros are not counted unless a later
				// digit follows. For 0.05 the first digit, 0, leaves result at 0; the second, 5,
				// sets it to 2.
				if (wholePart != 0u)
				{
					result = (int)digit;
				}
				rlValue -= wholePart;
				// Stops as soon as the fraction is exactly zero. Values whose binary remainder
				// never reaches zero run all 10 steps.
				if (rlValue == 0.0)
				{
					break;
				}
			}
		}
		return (uint)result;
	}

	/// <summary>
	/// Returns the decimal exponent n with 10^n &lt;= |rlValue| &lt; 10^(n+1). For example, 1234
	/// gives 3 after three divisions and 0.05 gives -2 after two multiplications. Values below the
	/// tiny threshold return 0.
	/// </summary>
	internal static int GetValueOrder(double rlValue)
	{
		rlValue = Math.Abs(rlValue);
		if (Math.Abs(rlValue) < 2.220446049250313E-16)
		{
			return 0;
		}
		int result;
		if (rlValue < 1.0)
		{
			result = 0;
			do
			{
				rlValue *= 10.0;
				result--;
			}
			while (rlValue < 1.0);
			return result;
		}
		// Values in [1, 10) have exponent 0 and need no loop.
		if (rlValue < 10.0)
		{
			return 0;
		}
		result = 0;
		if (!(rlValue < 10.0))
		{
			do
			{
				rlValue /= 10.0;
				result++;
			}
			while (!(rlValue < 10.0));
		}
		return result;
	}

	/// <summary>
	/// Rounds |rlValue| up to a "nice" value and then restores the sign. The value is first
	/// normalized into [0.1, 1) while counting the shifts. It is then rounded by the chosen mode
	/// and scaled back by the same number of shifts.
	/// </summary>
	internal static double GetRoundTo(double rlValue, uint dwDigits, uint dwMode)	
	{
		uint orderShift;
		double result;
		double rounded;
		double scaleFactor, precisionFactor;
		int isNegative = 0;
		precisionFactor = 0.0;
		if (Math.Abs(rlValue) < 2.220446049250313E-16)
		{
			return 0.0;
		}
		// A dwDigits of 0 or more than 8 returns the input unchanged. With at most 8,
		// precisionFactor is at most 10^9 and precisionFactor*rlValue stays under 10^9, which fits
		// the uint casts.
		if (dwDigits > 8u)
		{
			return rlValue;
		}
		if (dwDigits == 0u)
		{
			return rlValue;
		}
		if (rlValue < 0.0)
		{
			isNegative = 1;
			rlValue = -rlValue;
		}
		// Inputs below 1 are multiplied by 10 until at least 0.1 and later undone with scaleFactor
		// 0.1. Inputs of 1 or more are divided until below 1 and later undone with scaleFactor 10.
		// For example, 1234 becomes 0.1234 with orderShift 4.
		if (rlValue < 1.0)
		{
			orderShift = 0u;
			if (rlValue < 0.1)
			{
				do
				{
					rlValue *= 10.0;
					orderShift += 1u;
				}
				while (rlValue < 0.1);
			}
			scaleFactor = 0.1;
		}
		else
		{
			orderShift = 0u;
			if (!(rlValue < 1.0))
			{
				do
				{
					rlValue /= 10.0;
					orderShift += 1u;
				}
				while (!(rlValue < 1.0));
			}
			scaleFactor = 10.0;
		}
		// For modes 0 to 2, precisionFactor becomes 10^(dwDigits+1), so dwDigits 2 gives 1000.
		// Modes 3 and 4 use fixed tables and don't need it.
		if (dwMode < 3u)
		{
			precisionFactor = 10.0;
			do
			{
				precisionFactor *= 10.0;
				dwDigits -= 1u;
			}
			while (dwDigits != 0u);
		}
		// dwMode-1 is unsigned, so mode 0 wraps to uint.MaxValue and falls to default. Modes 1 to
		// 4 hit cases 0 to 3.
		switch (dwMode - 1u)
		{
		    case 0u:
				// Mode 1 rounds up to steps of 20 units of precisionFactor. For 0.1234 with
				// p=1000, ceil gives 124, (124+19)/20 = 7, and 7/50 = 0.14, so 1234 becomes 1400.
				rounded = (double)(((uint)Math.Ceiling(precisionFactor * rlValue) + 19u) / 20u);
				rlValue = rounded / (precisionFactor * 0.05);
                break;
            case 1u:
                // Mode 2 rounds up to steps of 50 units. For the same input, (124+49)/50 = 3 and
                // 3/20 = 0.15, so 1234 becomes 1500.
                rounded = (double)(((uint)Math.Ceiling(precisionFactor * rlValue) + 49u) / 50u);
                rlValue = rounded / (precisionFactor * 0.02); 
                break;
            case 2u:
                // Mode 3 picks the smallest table entry not below the value, for example 0.45
                // becomes 0.5 and 0.1234 becomes 0.15. Exactly 0.1 stays as it is.
                if (rlValue > 0.8)
                {
                    rlValue = 1;
                }
                else if (rlValue > 0.5)
                {
                    rlValue = 0.8;
                }
                else if (rlValue > 0.4)
                {
                    rlValue = 0.5;
                }
                else if (rlValue > 0.25)
                {
                    rlValue = 0.4;
                }
                else if (rlValue > 0.2)
                {
                    rlValue = 0.25;
                }
                else if (rlValue > 0.15)
                {
                    rlValue = 0.2;
                }
                else if (rlValue > 0.1)
                {
                    rlValue = 0.15;
                }
                break;
            case 3u:
                // Mode 4 uses a finer table, so 0.1234 becomes 0.125 and 1234 ends as 1250.
                if (rlValue > 0.8)
                {
                    rlValue = 1;
                }
                else if (rlValue > 0.6)
                {
                    rlValue = 0.8;
                }
                else if (rlValue > 0.5)
                {
                    rlValue = 0.6;
                }
                else if (rlValue > 0.4)
                {
                    rlValue = 0.5;
                }
                else if (rlValue > 0.3)
                {
                    rlValue = 0.4;
                }
                else if (rlValue > 0.25)
                {
                    rlValue = 0.3;
                }
                else if (rlValue > 0.2)
                {
                    rlValue = 0.25;
                }
                else if (rlValue > 0.15)
                {
                    rlValue = 0.2;
                }
                else if (rlValue > 0.125)
                {
                    rlValue = 0.15;
                }
                else if (rlValue > 0.1)
                {
                    rlValue = 0.125;
                }
                break;
            default:
                // Mode 0 rounds up to steps of 10 units: ceil gives 124, (124+9)/10 = 13, and
                // 13/100 = 0.13, so 1234 ends as 1300.
                rounded = (double)(((uint)Math.Ceiling(precisionFactor * rlValue) + 9u) / 10u);
                rlValue = rounded / (precisionFactor * 0.1);
                break;       
        }
		// Repeats the normalizing scale orderShift times, so 0.13 with shift 4 becomes 1300 and
		// small inputs are shrunk back by 0.1 per step.
		if (orderShift != 0u)
		{
			do
			{
				rlValue = scaleFactor * rlValue;
				orderShift -= 1u;
			}
			while (orderShift != 0u);
		}
		if (isNegative == 0)
		    result = rlValue;
		else
			result = -rlValue;
		return result;
	}

	/// <summary>
	/// Setting both 16-bit fields to -1 marks the item as undefined; returns 1.
	/// </summary>
	internal static unsafe int InitTagItem(TTagItem* pTagItem)
	{
		*(short*)pTagItem = -1;
		*(short*)((byte*)pTagItem + 2) = -1;
		return 1;
	}

	/// <summary>
	/// An item is defined unless both fields are -1; one set field is enough.
	/// </summary>
	internal static unsafe int IsTagItemDefined(TTagItem* pTagItem)
	{
		int result;
		if (*(short*)pTagItem == -1)
		{
			if (*(short*)((byte*)pTagItem + 2) == -1)
			{
				result = 0;
				return result;
			}
			result = 1;
			return result;
		}
		result = 1;
		return result;
	}

	/// <summary>
	/// Resets first, so a null tag leaves the context cleared and returns 0. Otherwise three
	/// 24-byte line pads at offsets 12, 36 and 60 are loaded from the tag through bom, and the tag
	/// pointer is stored as a 32-bit value at offset 8.
	/// </summary>
	internal static unsafe int BindTagToDrawContext(CTrendDrawContext* self, CTrendTag* pTag)
	{
		int result;
		ResetDrawContext(self);
		if (pTag == null)
		{
			result = 0;
		}
		else
		{
			bom((CColorLinePad*)((byte*)self + 12), GetTagLinePad(pTag));
			bom((CColorLinePad*)((byte*)self + 36), bnx(pTag));
			bom((CColorLinePad*)((byte*)self + 60), bny(pTag));
			*(int*)((byte*)self + 8) = (int)pTag;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Frees the item buffer, clears the tag pointer at offset 8, sets offset 92 to 0 and offsets
	/// 96 and 104 to -1, and returns 1.
	/// </summary>
	internal static unsafe int ResetDrawContext(CTrendDrawContext* self)
	{
		FreeTagItems(self);
		*(int*)((byte*)self + 8) = 0;
		*(int*)((byte*)self + 92) = 0;
		*(int*)((byte*)self + 96) = -1;
		*(long*)((byte*)self + 104) = -1L;
		return 1;
	}

	/// <summary>
	/// Makes sure there is a buffer of dwNumber 8-byte items. A matching count keeps the existing
	/// buffer and its contents, so call ResetTagItems to clear them. Any other count frees the
	/// buffer first, and a count of 0 stops there and returns 1.
	/// </summary>
	internal static unsafe int AllocateTagItems(CTrendDrawContext* self, uint dwNumber)
	{
		int result;
		if (*(int*)((byte*)self + 84) == (int)dwNumber)
		{
			result = 1;
		}
		else
		{
			FreeTagItems(self);
			if (dwNumber == 0u)
			{
				result = 1;
			}
			else
			{
				uint size;
				// 536870911 is the largest count whose size times 8 fits in a uint (536870911 × 8
				// = 4294967288). Larger counts request uint.MaxValue instead of wrapping to a
				// small size.
				if (dwNumber <= 536870911u)
				{
					size = dwNumber << 3;
				}
				else
				{
					size = uint.MaxValue;
				}
				void* ptr = AllocateMemory(size);
                *(int*)((byte*)self + 88) = (int)ptr;
				// On failure the count stays 0 from FreeTagItems and the pointer field holds null;
				// returns 0.
				if (ptr == null)
				{
					result = 0;
				}
				else
				{
					*(int*)((byte*)self + 84) = (int)dwNumber;
					result = 1;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Releases the buffer if present and zeroes the count and pointer. A second call sees a null
	/// pointer and only rewrites the fields.
	/// </summary>
	internal static unsafe int FreeTagItems(CTrendDrawContext* self)
	{
		uint items = (uint)(*(int*)((byte*)self + 88));
		if (items != 0u)
		{
			ReleaseMemory((void*)items);
		}
		*(int*)((byte*)self + 84) = 0;
		*(int*)((byte*)self + 88) = 0;
		*(long*)((byte*)self + 104) = -1L;
		return 1;
	}

	/// <summary>
	/// Returns 0 when no buffer exists. Otherwise each item at base + index·8 (item 3 at +24) is
	/// marked undefined, and offset 104 is set to -1.
	/// </summary>
	internal static unsafe int ResetTagItems(CTrendDrawContext* self)
	{
		int result;
		if (*(int*)((byte*)self + 88) == 0)
		{
			result = 0;
		}
		else
		{
			uint index = 0u;
			if (0u < (uint)(*(int*)((byte*)self + 84)))
			{
				do
				{
                    InitTagItem((TTagItem*)((int)(index * 8u) + *(int*)((byte*)self + 88)));
					index += 1u;
				}
				while (index < (uint)(*(int*)((byte*)self + 84)));
			}
			*(long*)((byte*)self + 104) = -1L;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// tagRECT holds left, top, right and bottom at offsets 0, 4, 8 and 12. A rect of (0,0,100,50)
	/// with lWidth 2 becomes (2,2,98,48); a negative width grows the rect. A null rect returns 0.
	/// </summary>
	internal static unsafe int GetRectInsideBorders(tagRECT* pRect, int lWidth)
	{
		int result;
		if (pRect == null)
		{
			result = 0;
		}
		else
		{
			*(int*)pRect += lWidth;
			*(int*)((byte*)pRect + 4) += lWidth;
			*(int*)((byte*)pRect + 8) -= lWidth;
			*(int*)((byte*)pRect + 12) -= lWidth;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Shrinks each side by its own border width. Null borders leave the rect unchanged and still
	/// return 1.
	/// </summary>
	internal static unsafe int GetRectInsideBorders(tagRECT* pRect, tagRECT* pRectBorders)
	{
		int result;
		if (pRect == null)
		{
			result = 0;
		}
		else
		{
			if (pRectBorders == null)
			{
				result = 1;
			}
			else
			{
				*(int*)pRect += *(int*)pRectBorders;
				*(int*)((byte*)pRect + 4) += *(int*)((byte*)pRectBorders + 4);
				*(int*)((byte*)pRect + 8) -= *(int*)((byte*)pRectBorders + 8);
				*(int*)((byte*)pRect + 12) -= *(int*)((byte*)pRectBorders + 12);
				result = 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Keeps the larger value on every side, for example (1,2,3,4) merged with (2,1,5,0) gives
	/// (2,2,5,4). The order of the four checks does not matter.
	/// </summary>
	internal static unsafe int UnifyBorderRect(tagRECT* pRect, tagRECT* pRectToAdd)
	{
		int left;
		int top;
		int right;
		int bottom;
		left = *(int*)pRectToAdd;
		if (*(int*)pRect < left)
		{
			*(int*)pRect = left;
		}
		right = *(int*)((byte*)pRectToAdd + 8);
		if (*(int*)((byte*)pRect + 8) < right)
		{
			*(int*)((byte*)pRect + 8) = right;
		}
		top = *(int*)((byte*)pRectToAdd + 4);
		if (*(int*)((byte*)pRect + 4) < top)
		{
			*(int*)((byte*)pRect + 4) = top;
		}
		bottom = *(int*)((byte*)pRectToAdd + 12);
		if (*(int*)((byte*)pRect + 12) < bottom)
		{
			*(int*)((byte*)pRect + 12) = bottom;
		}
		return 1;
	}

	/// <summary>
	/// Returns 1 regardless of self.
	/// </summary>
	internal static unsafe uint GetLockableOne(RALROTIXLockable* self)
	{
		return 1u;
	}

	internal static unsafe uint GetLockableOneAlt(RALROTIXLockable* self)
	{
		return 1u;
	}

	/// <summary>
	/// refIID is not read: ppIUnk is always set to null and the same negative HRESULT is returned.
	/// </summary>
	internal static unsafe int QueryLockableInterface(RALROTIXLockable* self, _GUID* refIID, void** ppIUnk)
	{
		*(int*)ppIUnk = 0;
		return -2147467262;
	}

	/// <summary>
	/// The critical section sits at offset 4. Each enter must be matched by LeaveLockable on the
	/// same thread.
	/// </summary>
	internal static unsafe void EnterLockable(RALROTIXLockable* self)
	{
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)self + 4));
	}

	internal static unsafe void LeaveLockable(RALROTIXLockable* self)
	{
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)self + 4));
	}

	/// <summary>
	/// Returns nonzero when the section was taken without blocking, which must then be matched by
	/// LeaveLockable. It returns 0 while another thread holds it.
	/// </summary>
	internal static unsafe int TryEnterLockable(RALROTIXLockable* self)
	{
		return TryEnterCriticalSection((_RTL_CRITICAL_SECTION*)((byte*)self + 4));
	}

	/// <summary>
	/// refIID is not read: ppIUnk is nulled and the same negative HRESULT is returned.
	/// </summary>
	internal static unsafe int QueryRalrotixThreadInterface(RALROTIXThread* self, _GUID* refIID, void** ppIUnk)
	{
		*(int*)ppIUnk = 0;
		return -2147467262;
	}	

	internal static unsafe int GetThreadBodyOne(RALROTIXThreadBody* self)
	{
		return 1;
	}

	/// <summary>
	/// Returns the calling thread's last-error value, which is meaningful only right after a
	/// failing call on that thread.
	/// </summary>
	internal static unsafe uint GetThreadBodyLastError(RALROTIXThreadBody* self)
	{
		return GetLastError();
	}
}
