/*
 * Helpers behind the trend panels of this module, working directly on raw 32-bit memory layouts.
 * Two vector types share one scheme: begin, end-of-data and end-of-capacity pointers at offsets
 * 12, 16 and 20, with the allocator at 8. The TExtEventInfo pointer vector uses 4-byte slots and
 * the axis-data vector uses 144-byte elements. Checked iterators keep their current element
 * pointer at offset 4 and validate it against the owning container's bounds before each
 * dereference, step or comparison. The rest is scale-axis undo/redo, panel field accessors,
 * single-pointer holders and window-message handlers; AxisScaling pointers are sometimes shifted
 * by 304 bytes to reach the enclosing panel object.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>
    /// Resets the vector to empty, then allocates room for _Capacity 4-byte slots with no elements
    /// in use. Begin and end-of-data both point at the new block, and end-of-capacity is begin +
    /// _Capacity * 4; for _Capacity 5 that is begin + 20. Returns false only for a zero capacity,
    /// which leaves all three pointers null.
    /// </summary>
    internal static bool ReserveStorage(NativeInterop.ExtEventInfoVector* self, uint _Capacity)
    {

        *(int*)((byte*)self + 12) = 0;
        *(int*)((byte*)self + 16) = 0;
        *(int*)((byte*)self + 20) = 0;
        // The pointers were zeroed first, so this early exit still leaves a consistent empty
        // vector.
        if (_Capacity == 0U)
        {

            return false;
        }

        // A request above MaxSize goes to ThrowVectorTooLong before any allocation, so the
        // pointers stay null on that path.
        if (MaxSize(self) < _Capacity)
        {

            ThrowVectorTooLong();
        }
        else
        {

            *(int*)((byte*)self + 12) = (int)AllocateStorage((NativeInterop.ExtEventInfoAllocator*)((byte*)self + 8), _Capacity);
            *(int*)((byte*)self + 16) = *(int*)((byte*)self + 12);
            *(int*)((byte*)self + 20) = *(int*)((byte*)self + 12) + (int)_Capacity * 4;
        }

        return true;

    }

    /// <summary>
    /// Empties and frees the vector when it owns a block. The element range [begin, end-of-data) is
    /// destroyed, then the block is freed with its capacity in slots, (end-of-capacity - begin)
    /// &gt;&gt; 2; a 40-byte block gives 10. All three pointers are zeroed afterwards, so a second
    /// call does nothing.
    /// </summary>
    internal static void ReleaseStorage(NativeInterop.ExtEventInfoVector* self)
    {
        if (*(int*)((byte*)self + 12) != 0)
        {

            DestroyRange(self, (TExtEventInfo**)*(int*)((byte*)self + 12), (TExtEventInfo**)*(int*)((byte*)self + 16));
            Deallocate((NativeInterop.ExtEventInfoAllocator*)((byte*)self + 8), (TExtEventInfo**)*(int*)((byte*)self + 12), (uint)(*(int*)((byte*)self + 20) - *(int*)((byte*)self + 12) >> 2));
        }

        *(int*)((byte*)self + 12) = 0;
        *(int*)((byte*)self + 16) = 0;
        *(int*)((byte*)self + 20) = 0;
    }

    /// <summary>
    /// Writes *_Val into _Count raw slots starting at _Ptr and returns the slot just past the last
    /// one written. For _Count 3 the result is _Ptr + 3, which is 12 bytes further on.
    /// </summary>
    internal static TExtEventInfo** UninitializedFillCount(NativeInterop.ExtEventInfoVector* self, TExtEventInfo** _Ptr, uint _Count, TExtEventInfo** _Val)
    {
        UninitializedFillN(_Ptr, _Count, _Val, (NativeInterop.ExtEventInfoAllocator*)((byte*)self + 8));

        return _Ptr + _Count;

    }

    /// <summary>
    /// Identity accessor: the allocator is its own reference.
    /// </summary>
    internal static NativeInterop.ExtEventInfoAllocator* GetAllocatorRef(NativeInterop.ExtEventInfoAllocator* self)
    {

        return self;
    }

    /// <summary>
    /// Reinterprets the mutable iterator as the const iterator, so it gets the same container and
    /// end-of-data checks as DereferenceIterator.
    /// </summary>
    internal static TExtEventInfo** GetIteratorPointer(NativeInterop.ExtEventInfoIterator* self)
    {
        var _Ptr = DereferenceIterator((NativeInterop.ExtEventInfoConstIterator*)self);
        return _Ptr;
    }

    /// <summary>
    /// The limit depends only on the pointer size through ComputeMaxSize, not on the vector's
    /// contents.
    /// </summary>
    internal static uint MaxSize(NativeInterop.ExtEventInfoVector* self)
    {
        uint rval;
        rval = ComputeMaxSize((NativeInterop.ExtEventInfoAllocator*)((byte*)self + 8));

        return rval;
    }

    internal static void DestroyRange(NativeInterop.ExtEventInfoVector* self, TExtEventInfo** _First, TExtEventInfo** _Last)
    {
        DestroyRangeNoOp(_First, _Last, (NativeInterop.ExtEventInfoAllocator*)((byte*)self + 8));


    }

    /// <summary>
    /// Frees the block through delete using the pointer alone; the count argument does not change
    /// what is freed.
    /// </summary>
    internal static void Deallocate(NativeInterop.ExtEventInfoAllocator* self, TExtEventInfo** _Ptr, uint count)
    {

        delete((void*)_Ptr);
    }

    /// <summary>
    /// Allocates _Count 4-byte slots through AllocateElements, passing no placement hint.
    /// </summary>
    internal static TExtEventInfo** AllocateStorage(NativeInterop.ExtEventInfoAllocator* self, uint _Count)
    {
        var rval = AllocateElements(_Count, null);
        return rval;
    }

    /// <summary>
    /// Attaches the iterator to _Pvector at position _Ptr; all bounds checking happens in
    /// InitIterator.
    /// </summary>
    internal static NativeInterop.ExtEventInfoIterator* ConstructIterator(NativeInterop.ExtEventInfoIterator* self, TExtEventInfo** _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitIterator((NativeInterop.ExtEventInfoConstIterator*)self, _Ptr, _Pvector);

        return self;
    }

    /// <summary>
    /// Implemented as an advance by -_Off, so it has the same range checks as AdvanceIteratorBy.
    /// </summary>
    internal static NativeInterop.ExtEventInfoIterator* SubtractIteratorOffset(NativeInterop.ExtEventInfoIterator* self, int _Off)
    {


        return AdvanceIterator(self, -_Off);

    }

    /// <summary>
    /// Returns the slot the iterator points at. The position must lie strictly below the
    /// container's end-of-data pointer (offset 16), so an end iterator cannot be dereferenced. Both
    /// failures go to _invalid_parameter_noinfo, and the comparison is unsigned on the 32-bit
    /// addresses.
    /// </summary>
    internal static TExtEventInfo** DereferenceIterator(NativeInterop.ExtEventInfoConstIterator* self)
    {

        if (!HasContainer((NativeInterop._Iterator_base_aux*)self))
        {

            _invalid_parameter_noinfo();
        }

        if ((uint)*(int*)((byte*)self + 4) >= (uint)*(int*)((byte*)GetContainer((NativeInterop._Iterator_base_aux*)self) + 16))
        {

            _invalid_parameter_noinfo();
        }

        return (TExtEventInfo**)*(int*)((byte*)self + 4);

    }

    /// <summary>
    /// Distance in elements between two iterators of the same container: the byte difference
    /// shifted right by 2. Positions 24 bytes apart give 6, and the result is negative when self is
    /// before _Right.
    /// </summary>
    internal static int IteratorDifference(NativeInterop.ExtEventInfoConstIterator* self, NativeInterop.ExtEventInfoConstIterator* _Right)
    {
        if (!HasContainer((NativeInterop._Iterator_base_aux*)self) || !IsSameContainer((NativeInterop._Iterator_base_aux*)self, (NativeInterop._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }

        // The shift is arithmetic on the signed byte difference, so a negative distance keeps its
        // sign.
        return *(int*)((byte*)self + 4) - *(int*)((byte*)_Right + 4) >> 2;
    }

    /// <summary>
    /// Built on IteratorEquals, so it carries the same same-container requirement.
    /// </summary>
    internal static bool IteratorNotEquals(NativeInterop.ExtEventInfoConstIterator* self, NativeInterop.ExtEventInfoConstIterator* _Right)
    {

        return !IteratorEquals(self, _Right);
    }

    /// <summary>
    /// Largest element count whose byte size fits in 32 bits: ~0u / 4 = 1073741823. Math.Max keeps
    /// the result at least 1.
    /// </summary>
    internal static uint ComputeMaxSize(NativeInterop.ExtEventInfoAllocator* self)
    {
        var _Ux = ~0u / 4u;

        return Math.Max((uint)_Ux, 1U);
    }

    /// <summary>
    /// Moves the iterator by _Off elements through the const version and returns the same iterator,
    /// so calls can be chained.
    /// </summary>
    internal static NativeInterop.ExtEventInfoIterator* AdvanceIterator(NativeInterop.ExtEventInfoIterator* self, int _Off)
    {
        AdvanceIteratorBy((NativeInterop.ExtEventInfoConstIterator*)self, _Off);


        return self;

    }

    /// <summary>
    /// Initialises the iterator base, then requires a non-null container and a _Ptr within [begin,
    /// end-of-data] of that container. The upper bound is inclusive, so an end position is accepted
    /// here even though DereferenceIterator rejects it. Only then is the container adopted and the
    /// raw pointer stored at offset 4.
    /// </summary>
    internal static NativeInterop.ExtEventInfoConstIterator* InitIterator(NativeInterop.ExtEventInfoConstIterator* self, TExtEventInfo** _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitIteratorBase((NativeInterop.ExtEventInfoIteratorBase*)self);

        // Unsigned comparison of the container's begin (offset 12) and end-of-data (offset 16)
        // pointers against the requested position.
        if (_Pvector == null || (uint)*(int*)((byte*)_Pvector + 12) > (uint)_Ptr ||
            (uint)*(int*)((byte*)_Pvector + 16) < (uint)_Ptr)
        {
            _invalid_parameter_noinfo();
        }

        AdoptContainer((NativeInterop._Iterator_base_aux*)self, _Pvector);
        *(int*)((byte*)self + 4) = (int)_Ptr;
        return self;

    }

    /// <summary>
    /// Compares the raw positions, but only after confirming that both iterators belong to the same
    /// container.
    /// </summary>
    internal static bool IteratorEquals(NativeInterop.ExtEventInfoConstIterator* self, NativeInterop.ExtEventInfoConstIterator* _Right)
    {
        if (!HasContainer((NativeInterop._Iterator_base_aux*)self) || !IsSameContainer((NativeInterop._Iterator_base_aux*)self, (NativeInterop._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }


        return *(int*)((byte*)self + 4) == *(int*)((byte*)_Right + 4);


    }

    /// <summary>
    /// Base initialisation passes down through the random-access base to the iterator auxiliary
    /// base.
    /// </summary>
    internal static NativeInterop.ExtEventInfoIteratorBase* InitIteratorBase(NativeInterop.ExtEventInfoIteratorBase* self)
    {

        InitBaseIterator((NativeInterop.ExtEventInfoRanitBase*)self);

        return self;
    }

    internal static NativeInterop.ExtEventInfoRanitBase* InitBaseIterator(NativeInterop.ExtEventInfoRanitBase* self)
    {
        InitIteratorBaseAux((NativeInterop._Iterator_base_aux*)self);

        return self;
    }

    /// <summary>
    /// Steps the position by _Off * 4 bytes. The new position must stay within [begin, end-of-data]
    /// of the owning container. With begin 0x1000, end-of-data 0x1010 and position 0x1008, _Off 2
    /// gives 0x1010 and is accepted, while _Off 3 gives 0x1014 and is reported. A negative _Off
    /// moves backward under the same bounds.
    /// </summary>
    internal static NativeInterop.ExtEventInfoConstIterator* AdvanceIteratorBy(NativeInterop.ExtEventInfoConstIterator* self, int _Off)
    {
        if (!HasContainer((NativeInterop._Iterator_base_aux*)self))
        {
            _invalid_parameter_noinfo();
        }

        // Both bounds are checked on the candidate position before the stored pointer is changed.
        if ((uint)(*(int*)((byte*)self + 4) + _Off * 4) > (uint)*(int*)((byte*)GetContainer((NativeInterop._Iterator_base_aux*)self) + 16) ||
            (uint)(*(int*)((byte*)self + 4) + _Off * 4) < (uint)*(int*)((byte*)GetContainer((NativeInterop._Iterator_base_aux*)self) + 12))
        {
            _invalid_parameter_noinfo();
        }

        *(int*)((byte*)self + 4) += _Off * 4;
        return self;
    }

    /// <summary>
    /// Copies [_First, _Last) into raw storage at _Ptr using the vector's allocator at offset 8,
    /// and returns whatever UninitializedCopy reports as the end of the written range.
    /// </summary>
    internal static TExtEventInfo** CopyRangeToStorage(NativeInterop.ExtEventInfoVector* self, TExtEventInfo** _First, TExtEventInfo** _Last, TExtEventInfo** _Ptr)
    {
        var rval = UninitializedCopy(_First, _Last, _Ptr, (NativeInterop.ExtEventInfoAllocator*)((byte*)self + 8));

        return rval;



    }

    /// <summary>
    /// Identity conversion: returns the functor unchanged and ignores the allocator.
    /// </summary>
    internal static NativeInterop.Functor* ToBaseIterator(NativeInterop.Functor* self, NativeInterop.ExtEventInfoAllocator* _Al)
    {
        return self;
    }

    /// <summary>
    /// Selects the overload below through a tag value; the tag only chooses the overload.
    /// </summary>
    internal static TExtEventInfo** UnwrapIterator(TExtEventInfo*** _It)
    {

        return UnwrapIterator(_It, default(NativeInterop._Unchanged_checked_iterator_base_type_tag));
    }

    /// <summary>
    /// Tag helper: hands back the tag buffer it was given, ignoring the range.
    /// </summary>
    internal static NativeInterop.random_access_iterator_tag* RandomAccessTagIdentity(NativeInterop.random_access_iterator_tag* result, TExtEventInfo*** first, TExtEventInfo*** last)
    {
        return result;
    }

    /// <summary>
    /// Marks pointer-to-pointer ranges as scalar, so the block-copy overloads that take this tag
    /// are chosen.
    /// </summary>
    internal static NativeInterop._Scalar_ptr_iterator_tag ScalarTagIdentity(TExtEventInfo*** first, TExtEventInfo*** last)
    {
        return default(NativeInterop._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Copies the element pointers of [_First, _Last) to _Dest as one memmove_s block, with the
    /// destination size set to the exact byte count. It returns _Dest + count. An empty or reversed
    /// range copies nothing and returns _Dest unchanged.
    /// </summary>
    internal static TExtEventInfo** MoveRangeForward(TExtEventInfo** _First, TExtEventInfo** _Last, TExtEventInfo** _Dest, NativeInterop.random_access_iterator_tag iteratorTag, NativeInterop._Scalar_ptr_iterator_tag scalarTag, NativeInterop._Range_checked_iterator_tag rangeTag)
    {

        // Element count from the byte distance: 12 bytes give 3 pointers.
        int _Diff = (int)((nint)_Last - (nint)_First) >> 2;
        TExtEventInfo** rl;
        var _Result = _Dest + _Diff;
        if (_Diff > 0)
        {
            memmove_s(_Dest, (uint)_Diff * 4, _First, (uint)_Diff * 4);
        }
        rl = _Result;
        return rl;

    }

    /// <summary>
    /// Forwards to FillCount; the allocator and tag parameters only select this overload.
    /// </summary>
    internal static void FillRange(TExtEventInfo** _First, uint _Count, TExtEventInfo** _Val, NativeInterop.ExtEventInfoAllocator* allocator, NativeInterop._Scalar_ptr_iterator_tag scalarTag, NativeInterop._Range_checked_iterator_tag rangeTag)
    {
        FillCount(_First, _Count, _Val);


    }

    /// <summary>
    /// Does nothing: the slots hold plain pointers, so destroying a range releases nothing.
    /// </summary>
    internal static void DestroyRangeNoOp(TExtEventInfo** _First, TExtEventInfo** _Last, NativeInterop.ExtEventInfoAllocator* _Al, NativeInterop._Scalar_ptr_iterator_tag scalarTag)
    {

    }

    /// <summary>
    /// Assigns *_Val to every slot from _First up to _Last; _Val is read again on each pass.
    /// </summary>
    internal static void FillAssignRange(TExtEventInfo** _First, TExtEventInfo** _Last, TExtEventInfo** _Val)
    {
        while (_First != _Last)
        {
            *_First++ = *_Val;
        }
    }

    /// <summary>
    /// Tag helper used to choose the copy overload; its value carries no data.
    /// </summary>
    internal static NativeInterop._Undefined_move_tag UndefinedMoveTag(TExtEventInfo*** src)
    {
        return default(NativeInterop._Undefined_move_tag);
    }

    /// <summary>
    /// Unwrapping is a plain load: the wrapped pointer is the iterator itself.
    /// </summary>
    internal static TExtEventInfo** UnwrapIterator(TExtEventInfo*** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag baseTypeTag)
    {

        return *_It;

    }

    /// <summary>
    /// The move and range tags only choose this overload; the work is an uninitialised copy with
    /// the given allocator.
    /// </summary>
    internal static TExtEventInfo** CopyRangeWithAllocator(TExtEventInfo** _First, TExtEventInfo** _Last, TExtEventInfo** _Dest, NativeInterop.ExtEventInfoAllocator* _Al, NativeInterop._Undefined_move_tag moveTag, NativeInterop._Range_checked_iterator_tag rangeTag)
    {

        return UninitializedCopyRange(_First, _Last, _Dest, _Al);

    }

    /// <summary>
    /// _Dest marks the end of the destination. Count slots are copied into [_Dest - count, _Dest)
    /// and the start of that block is returned. With 3 elements and _Dest = p + 10, the copy fills
    /// p + 7 to p + 9 and returns p + 7.
    /// </summary>
    internal static TExtEventInfo** MoveRangeBackward(TExtEventInfo** _First, TExtEventInfo** _Last, TExtEventInfo** _Dest, NativeInterop.random_access_iterator_tag iteratorTag, NativeInterop._Scalar_ptr_iterator_tag scalarTag, NativeInterop._Range_checked_iterator_tag rangeTag)
    {
        int _Diff = (int)((nint)_Last - (nint)_First) >> 2;
        var _Result = _Dest - _Diff;
        if (_Diff > 0)
        {
            memmove_s(_Result, (uint)_Diff * 4, _First, (uint)_Diff * 4);
        }

        return _Result;

    }

    /// <summary>
    /// Tag helper: returns the caller's tag buffer unchanged.
    /// </summary>
    internal static NativeInterop.random_access_iterator_tag* RandomAccessTagCopy(NativeInterop.random_access_iterator_tag* result, TExtEventInfo*** src)
    {

        return result;
    }

    /// <summary>
    /// Writes *_Val into exactly _Count consecutive slots; a zero count leaves memory untouched.
    /// </summary>
    internal static void FillCountAssign(TExtEventInfo** _First, uint _Count, TExtEventInfo** _Val, NativeInterop._Range_checked_iterator_tag rangeTag)
    {
        while (0 < _Count)
        {
            *_First++ = *_Val;

            _Count--;
        }
    }

    /// <summary>
    /// Same block copy as MoveRangeForward, but the count is computed unsigned, and the destination
    /// size passed to memmove_s equals the copy size.
    /// </summary>
    internal static TExtEventInfo** CopyRangeForward(TExtEventInfo** _First, TExtEventInfo** _Last, TExtEventInfo** _Dest, NativeInterop.ExtEventInfoAllocator* allocator, NativeInterop._Scalar_ptr_iterator_tag scalarTag, NativeInterop._Range_checked_iterator_tag rangeTag)
    {

        uint _Diff2 = (uint)((nint)_Last - (nint)_First) >> 2;

        var _Result = _Dest + _Diff2;

        if (_Diff2 > 0)
        {
            memmove_s(_Dest, _Diff2 * 4, _First, _Diff2 * 4);
        }

        return _Result;

    }

    /// <summary>
    /// Win32 PtInRect treats the left and top edges as inside and the right and bottom edges as
    /// outside; the result is nonzero when the point is inside.
    /// </summary>
    internal static int RectContainsPoint(WTL.CRect* self, tagPOINT point)
    {
        return PtInRect((tagRECT*)self, point);


    }

    /// <summary>
    /// The right margin of a bar is one twelfth of the bar width, so a width of 24 gives 2.0.
    /// </summary>
    internal static void UpdateEgyFromEha()
    {
        DEFAULT_BAR_RIGHTMARGIN = DEFAULT_BAR_WIDTH / 12.0;

    }

    /// <summary>
    /// Appends the axis data to the 144-byte-element vector stored at offset 8 of the operation.
    /// </summary>
    internal static void AddAxeData(CScaleAxesUndoRedoOp* self, CScalesAxesData* axeData)
    {
        PushAxeData((NativeInterop.AxeDataVector*)((byte*)self + 8), axeData);


    }

    /// <summary>
    /// Each 144-byte element holds two 72-byte axis records. Undo restores the record at the start
    /// of every element, then refreshes the scale set at offset 4 with the from-scroll flag set to
    /// false.
    /// </summary>
    internal static void ApplyAxesUndo(CScaleAxesUndoRedoOp* self)
    {

        // The element count is read again on every pass through the loop.
        for (int nIndex = 0; nIndex < (int)GetAxeDataCount((NativeInterop.AxeDataVector*)((byte*)self + 8)); nIndex++)
        {
            RestoreScaleAxeData((CScaleAxeData*)ElementAt((NativeInterop.AxeDataVector*)((byte*)self + 8), (uint)nIndex));
        }

        RefreshScaleSet(*(int*)((byte*)self + 4), false);
    }

    /// <summary>
    /// Redo works like undo but restores the second record of each element, 72 bytes in.
    /// </summary>
    internal static void ApplyAxesRedo(CScaleAxesUndoRedoOp* self)
    {

        for (int nIndex = 0; nIndex < (int)GetAxeDataCount((NativeInterop.AxeDataVector*)((byte*)self + 8)); nIndex++)
        {
            RestoreScaleAxeData((CScaleAxeData*)((byte*)ElementAt((NativeInterop.AxeDataVector*)((byte*)self + 8), (uint)nIndex) + 72));
        }

        RefreshScaleSet(*(int*)((byte*)self + 4), false);

    }

    internal static void ReleaseScaleAxesHolder(NativeInterop.ScalesAxesHolder* self)
    {
        ReleaseScalesAxesHolderBase((NativeInterop.ScalesAxesHolderBase*)self);
    }

    /// <summary>
    /// Same reservation scheme as ReserveStorage, sized for 144-byte axis-data elements. Capacity 3
    /// puts end-of-capacity at begin + 432. It returns false only for zero capacity, with all
    /// pointers left null.
    /// </summary>
    internal static bool ReserveAxeDataList(NativeInterop.AxeDataVector* self, uint _Capacity)
    {
        *(int*)((byte*)self + 12) = 0;
        *(int*)((byte*)self + 16) = 0;
        *(int*)((byte*)self + 20) = 0;
        if (_Capacity == 0U)
        {
            return false;
        }

        if (MaxSize(self) < _Capacity)
        {
            ThrowAxeDataTooLong();
        }
        else
        {

            *(int*)((byte*)self + 12) = (int)AllocateBuffer((NativeInterop.Relay*)((byte*)self + 8), _Capacity);
            *(int*)((byte*)self + 16) = *(int*)((byte*)self + 12);
            *(int*)((byte*)self + 20) = *(int*)((byte*)self + 12) + (int)_Capacity * 144;
        }

        return true;

    }

    /// <summary>
    /// When a buffer exists, destroys [begin, end-of-data) and frees the buffer with its capacity
    /// in elements, (end-of-capacity - begin) / 144; 288 bytes give 2. All three pointers are then
    /// zeroed, so a second call does nothing.
    /// </summary>
    internal static void ReleaseAxeDataList(NativeInterop.AxeDataVector* self)
    {
        if (*(int*)((byte*)self + 12) != 0)
        {

            DestroyRange(self, (CScalesAxesData*)*(int*)((byte*)self + 12), (CScalesAxesData*)*(int*)((byte*)self + 16));
            FreeBuffer((NativeInterop.Relay*)((byte*)self + 8), (CScalesAxesData*)*(int*)((byte*)self + 12), (uint)((*(int*)((byte*)self + 20) - *(int*)((byte*)self + 12)) / 144));
        }

        *(int*)((byte*)self + 12) = 0;
        *(int*)((byte*)self + 16) = 0;
        *(int*)((byte*)self + 20) = 0;
    }

    /// <summary>
    /// Identity accessor for the axis-data store.
    /// </summary>
    internal static NativeInterop.Relay* GetAxeDataStore(NativeInterop.Relay* self)
    {
        return self;
    }

    /// <summary>
    /// Returns self and ignores the other store.
    /// </summary>
    internal static NativeInterop.Relay* GetAxeDataStore(NativeInterop.Relay* self, NativeInterop.Relay* other)
    {
        return self;
    }

    /// <summary>
    /// Element distance for axis-data iterators: the byte difference divided by 144. Positions 432
    /// bytes apart give 3. Both iterators must belong to the same container.
    /// </summary>
    internal static int AxeDataIteratorDifference(NativeInterop.AxeDataConstIterator* self, NativeInterop.AxeDataConstIterator* _Right)
    {
        if (!HasContainer((NativeInterop._Iterator_base_aux*)self) || !IsSameContainer((NativeInterop._Iterator_base_aux*)self, (NativeInterop._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }

        return (*(int*)((byte*)self + 4) - *(int*)((byte*)_Right + 4)) / 144;
    }

    /// <summary>
    /// Identity conversion: the functor is returned as it is and the store is ignored.
    /// </summary>
    internal static NativeInterop.Functor* ToAxeDataStore(NativeInterop.Functor* self, NativeInterop.Relay* store)
    {
        return self;
    }

    /// <summary>
    /// The candle right margin is one twelfth of the candle width, in the same way as the bar
    /// margin.
    /// </summary>
    internal static void UpdateEofFromEoh()
    {
        DEFAULT_CANDLE_RIGHTMARGIN = DEFAULT_CANDLE_WIDTH / 12.0;
    }

    /// <summary>
    /// Reads the picture pointer stored as a 32-bit value at offset 336.
    /// </summary>
    internal static CTndVO_Pict* GetPanelPict(CTndVO_TrendsPanel* self)
    {
        return (CTndVO_Pict*)*(int*)((byte*)self + 336);
    }

    /// <summary>
    /// Always the first value of TTndVO_PanelType, whatever the panel holds.
    /// </summary>
    internal static TTndVO_PanelType GetDefaultPanelType(CTndVO_TrendsPanel* self)
    {
        return default(TTndVO_PanelType);
    }


    /// <summary>
    /// Closing the panel only refreshes its data through RefreshPanelData.
    /// </summary>
    internal static void ClosePanel(CTndVO_TrendsPanel* self)
    {
        RefreshPanelData((AxisScaling*)self);
    }



    /// <summary>
    /// UI options pointer at offset 312 of this view.
    /// </summary>
    internal static CUIOptions* GetUIOptions(AxisScaling* self)
    {

        return (CUIOptions*)*(int*)((byte*)self + 312);
    }

    /// <summary>
    /// This pointer sits 304 bytes into the enclosing panel object; self - 304 recovers that
    /// object's start, and the window handle is read from its offset 4.
    /// </summary>
    internal static HWND__* GetPanelWindowHandle(AxisScaling* self)
    {

        return (HWND__*)*(int*)((byte*)self - 304 + 4);
    }

    /// <summary>
    /// Panels collection pointer at offset 308 of the enclosing object, reached through the same
    /// 304-byte adjustment.
    /// </summary>
    internal static CTndVO_Panels* GetPanels(AxisScaling* self)
    {
        return (CTndVO_Panels*)*(int*)((byte*)self - 304 + 308);
    }

    /// <summary>
    /// Returns the address of the options block embedded in the panel, not a stored pointer.
    /// </summary>
    internal static CPanelOptions* GetPanelOptions(AxisScaling* self)
    {
        return GetOptionsBlock((PanelBase2*)self);
    }

    internal static void RefreshPanelState(AxisScaling* self)
    {
        RefreshPanelStateCore((PanelBase2*)self);
    }

    internal static void ResetPanelLayout(AxisScaling* self)
    {
        ResetPanelLayoutCore((PanelBase2*)self);
    }

    internal static void DrawPanelBounds(AxisScaling* self, DeviceContext* hDC, WTL.CRect* rcDraw)
    {
        DrawPanelBoundsCore((PanelBase2*)self, hDC, rcDraw);
    }

    internal static void DrawPanelContent(AxisScaling* self, DeviceContext* hDC)
    {
        DrawPanelContentCore((PanelBase2*)self, hDC);
    }

    internal static void UpdatePanelLayout(AxisScaling* self)
    {
        UpdatePanelLayoutCore((PanelBase2*)self);
    }

    /// <summary>
    /// Axis set pointer at offset 316 of the enclosing object.
    /// </summary>
    internal static CTndVO_AxeSet* GetAxeSet(AxisScaling* self)
    {
        return (CTndVO_AxeSet*)*(int*)((byte*)self - 304 + 316);
    }

    /// <summary>
    /// The cursor is taken from the holder embedded at offset 320 of this view.
    /// </summary>
    internal static CCursor* GetPanelCursor(AxisScaling* self)
    {
        return (CCursor*)GetCursorHandle((ATL.CursorHolder*)((byte*)self + 320));
    }

    /// <summary>
    /// The controller interface lies 4 bytes into the scale-set object at offset 316. A zero
    /// pointer gives null instead of address 4.
    /// </summary>
    internal static IScaleSetController* GetScaleSetController(AxisScaling* self)
    {
        int scaleSet = *(int*)((byte*)self + 316);
        if (scaleSet != 0)
        {
            return (IScaleSetController*)(scaleSet + 4);
        }

        return null;
    }

    /// <summary>
    /// Asks the UI options at offset 312 for their parent window.
    /// </summary>
    internal static HWND__* GetParentWindowHandle(AxisScaling* self)
    {
        return GetParentWindow((CUIOptions*)*(int*)((byte*)self + 312));
    }

    /// <summary>
    /// Horizontal drag helper pointer stored at offset 324.
    /// </summary>
    internal static CDragScaleX* GetDragScaleX(AxisScaling* self)
    {
        return (CDragScaleX*)*(int*)((byte*)self + 324);
    }

    /// <summary>
    /// The vertical drag helper comes from the axis set held at offset 316, not from a field of
    /// this panel.
    /// </summary>
    internal static CDragScaleY* GetDragScaleY(AxisScaling* self)
    {
        return GetAxeSetDragScaleY(GetAxeSet((ATL.AxeSetPtr*)((byte*)self + 316)));
    }

    internal static int GetNoneHitTest(AxisScaling* self)
    {
        return 0;
    }

    internal static CDragRotate* GetEmptyDragRotate(PanelWindowBase* self)
    {
        return null;
    }

    /// <summary>
    /// True when any of the horizontal, vertical or rotate drags is active. The checks run in that
    /// order and stop at the first active one.
    /// </summary>
    internal static bool HasAnyDragState(PanelWindowBase* self)
    {
        int rl;
        if (!IsDragScaleXActive(self) && !IsDragScaleYActive(self) && !IsDragRotateActive(self))
        {
            rl = 0;
        }
        else
        {
            rl = 1;
        }

        return rl != 0;
    }

    internal static void OnPanelReleased(PanelWindowBase* self)
    {

    }

    internal static void OnPanelLoaded(PanelWindowBase* self)
    {
    }


    /// <summary>
    /// Gives focus to the window at offset 4 of this object; despite the name, no window is
    /// destroyed here.
    /// </summary>
    internal static void DestroyPanelWindow(PanelWindowBase* self)
    {
        SetWindowFocus((ATL.CWindow*)((byte*)self + 4));
    }

    internal static void OnPanelUnloaded(PanelWindowBase* self)
    {
    }

    internal static void OnPanelInvalidated(PanelBase2* self)
    {
    }


    /// <summary>
    /// This panel type exposes no series list and returns null.
    /// </summary>
    internal static NativeInterop.PanelSeriesList* GetPanelSeries(PanelBase2* self)
    {
        return null;
    }

    /// <summary>
    /// Leaves both output values unwritten, so callers keep whatever values they passed in.
    /// </summary>
    internal static void GetPanelValueAtArg(PanelBase2* self, double* rValue, double* rArg)
    {

    }

    /// <summary>
    /// Panels of this type report that they cannot be dragged.
    /// </summary>
    internal static bool CanPanelDrag(PanelBase2* self)
    {
        var rl = false;
        return rl;
    }

    internal static bool CanPanelResize(PanelBase2* self)
    {
        var rl = false;
        return rl;
    }

    /// <summary>
    /// Destroys the child window stored at offset 176, then the main window at offset 4, each only
    /// if IsWindow still reports a live window. Both handles are zeroed either way, so a second
    /// call destroys nothing.
    /// </summary>
    internal static void DestroyPanelHandles(PanelBase2* self)
    {
        if (IsWindow(*(int*)((byte*)self + 176)) != 0)
        {
            DestroyWindowHandle((ATL.CWindow*)((byte*)self + 176));
        }

        *(int*)((byte*)self + 176) = 0;

        if (IsWindow(*(int*)((byte*)self + 4)) != 0)
        {
            DestroyWindowHandle((ATL.WindowBase*)self);
        }

        *(int*)((byte*)self + 4) = 0;

    }

    internal static void OnPanelResized(PanelBase2* self)
    {

    }

    internal static void OnAxeTypeChanged(PanelBase2* self, TAxeType nAxeType)
    {

    }

    /// <summary>
    /// The options block lives inline at offset 180 of the panel; the returned pointer stays valid
    /// only as long as the panel does.
    /// </summary>
    internal static CPanelOptions* GetOptionsBlock(PanelBase2* self)
    {
        return (CPanelOptions*)((byte*)self + 180);
    }

    internal static void OnPanelHovered(PanelBase2* self)
    {

    }

    internal static void OnPanelSelectionChanged(PanelBase2* self, CPict* pPict, CGraph* pGraph, CLabel* pLabel)
    {

    }

    internal static void OnPanelMouseDown(PanelBase2* self, WTL.CPoint pt)
    {

    }

    internal static void OnPanelMouseMove(PanelBase2* self, WTL.CPoint pt)
    {

    }

    internal static void OnPanelMouseUp(PanelBase2* self, WTL.CPoint pt)
    {

    }

    /// <summary>
    /// A new holder starts out null.
    /// </summary>
    internal static ATL.TrendsPictPtr* InitPictHolder(ATL.TrendsPictPtr* self)
    {
        *(int*)self = 0;

        return self;
    }

    /// <summary>
    /// Releasing is delegated to ReleaseTrendsPict; this method does not clear the held pointer
    /// itself.
    /// </summary>
    internal static void ReleasePictHolder(ATL.TrendsPictPtr* self)
    {
        ReleaseTrendsPict(self);
    }

    internal static CTndVO_TrendsPict* GetTrendsPictValue(ATL.TrendsPictPtr* self)
    {
        return (CTndVO_TrendsPict*)*(int*)self;
    }

    internal static CTndVO_TrendsPict* GetTrendsPictRef(ATL.TrendsPictPtr* self)
    {

        return (CTndVO_TrendsPict*)*(int*)self;

    }

    /// <summary>
    /// Overwrites the held pointer directly; the previous value is not released here.
    /// </summary>
    internal static void SetTrendsPict(ATL.TrendsPictPtr* self, CTndVO_TrendsPict* p)
    {
        *(int*)self = (int)p;
    }

    /// <summary>
    /// Copies one float into all four 4-byte fields.
    /// </summary>
    internal static void SetFloatQuad(FloatQuad* self, float* rValue)
    {
        *(float*)self = *rValue;

        *(float*)((byte*)self + 4) = *rValue;
        *(float*)((byte*)self + 8) = *rValue;
        *(float*)((byte*)self + 12) = *rValue;


    }

    /// <summary>
    /// Returns null when the graph has no UI options pointer at offset 440. Otherwise the field at
    /// offset 444 picks the attribute: zero selects line attribute A, anything else line attribute
    /// B, both taken from the current picture attributes.
    /// </summary>
    internal static IGrLineAttr* GetLineAttr(TrendGraph* self)
    {
        IGrLineAttr* rl;
        if (*(int*)((byte*)self + 440) != 0)
        {
            if (*(int*)((byte*)self + 444) == 0)
            {
                rl = (IGrLineAttr*)GetLineAttrA(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((byte*)self + 440)));
            }
            else
            {
                rl = (IGrLineAttr*)GetLineAttrB(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((byte*)self + 440)));
            }
        }
        else
        {
            rl = null;
        }

        return rl;
    }

    /// <summary>
    /// Reports success without writing rMin or rMax.
    /// </summary>
    internal static bool TryGetValueRange(TrendGraph* self, int nUnit, double rArgMin, double rArgMax, double* rMin, double* rMax)
    {

        return true;
    }

    /// <summary>
    /// The prognosis bounds are doubles at offsets 448 (minimum) and 456 (maximum).
    /// </summary>
    internal static double GetPrognosisMin(TrendGraph* self)
    {

        return *(double*)((byte*)self + 448);
    }

    internal static double GetPrognosisMax(TrendGraph* self)
    {

        return *(double*)((byte*)self + 456);
    }

    /// <summary>
    /// The threshold settings occupy consecutive fields: field kind at 472, then the float minimum,
    /// maximum, low and high at 476 to 488.
    /// </summary>
    internal static void SetThresholdField(TrendGraph* self, TTrendsThresholdFields value)
    {

        *(int*)((byte*)self + 472) = (int)value;
    }

    internal static void SetThresholdMin(TrendGraph* self, float value)
    {

        *(float*)((byte*)self + 476) = value;
    }

    internal static void SetThresholdMax(TrendGraph* self, float value)
    {
        *(float*)((byte*)self + 480) = value;
    }

    internal static void SetThresholdLow(TrendGraph* self, float value)
    {
        *(float*)((byte*)self + 484) = value;
    }

    internal static void SetThresholdHigh(TrendGraph* self, float value)
    {

        *(float*)((byte*)self + 488) = value;
    }

    /// <summary>
    /// Each prognosis record is embedded in the graph: the first at offset 496, the second 48 bytes
    /// later at 544.
    /// </summary>
    internal static TrendGraph.TPrognosis* GetPrognosisFirst(TrendGraph* self)
    {

        return (TrendGraph.TPrognosis*)((byte*)self + 496);
    }

    internal static TrendGraph.TPrognosis* GetPrognosisSecond(TrendGraph* self)
    {
        return (TrendGraph.TPrognosis*)((byte*)self + 544);
    }

    /// <summary>
    /// Paints the base graph first. Extra lines are drawn over it only when the graph is visible
    /// and the flag byte at offset 4 of the user extra-line parameters is nonzero. The UI options
    /// at offset 440 are dereferenced only after the visibility check passes.
    /// </summary>
    internal static void PaintGraphWithLines(TrendGraph* self, DeviceContext* hDC, WTL.CRect* rcBounds)
    {
        PaintGraph((CGraph*)self, hDC, rcBounds);
        if (IsGraphVisible((CGraph*)self))
        {
            TExtraLinesParams* extraLines = GetExtraLinesParams(GetTndUserAttr((CTndVO_UIOptions*)*(int*)((byte*)self + 440)));

            if (*((byte*)extraLines + 4) != 0)
            {
                PaintExtraLines(self, hDC, rcBounds);
            }
        }




    }

    /// <summary>
    /// The value is returned unchanged.
    /// </summary>
    internal static double PassThroughValue(TrendScaleParams* self, double value)
    {
        return value;
    }

    /// <summary>
    /// Scale parameters: flags at offset 336, then the offset and factor as doubles at 344 and 352.
    /// </summary>
    internal static int GetScaleFlags(TrendScaleParams* self)
    {
        return *(int*)((byte*)self + 336);
    }

    internal static double GetScaleOffset(TrendScaleParams* self)
    {

        return *(double*)((byte*)self + 344);
    }

    internal static double GetScaleFactor(TrendScaleParams* self)
    {

        return *(double*)((byte*)self + 352);
    }

    /// <summary>
    /// Stores the pointer without releasing the old one and returns the holder so calls can be
    /// chained.
    /// </summary>
    internal static ATL.TrendGraphPtr* AssignGraphHolder(ATL.TrendGraphPtr* self, TrendGraph* p)
    {
        *(int*)self = (int)p;

        return self;
    }

    internal static void ReleaseGraphHolder(ATL.TrendGraphPtr* self)
    {
        ReleaseTrendGraph(self);
    }

    internal static TrendGraph* GetGraphValue(ATL.TrendGraphPtr* self)
    {

        return (TrendGraph*)*(int*)self;

    }

    internal static TrendGraph* GetGraphRef(ATL.TrendGraphPtr* self)
    {
        return (TrendGraph*)*(int*)self;
    }

    /// <summary>
    /// Hands the pointer to the caller and clears the holder, so a later ReleaseGraphHolder no
    /// longer refers to that graph.
    /// </summary>
    internal static TrendGraph* DetachGraph(ATL.TrendGraphPtr* self)
    {
        TrendGraph* rl;

        var _Tmp = (TrendGraph*)*(int*)self;
        *(int*)self = 0;
        rl = _Tmp;

        return rl;
    }

    /// <summary>
    /// Release goes through the window base.
    /// </summary>
    internal static void ReleaseWindowHandle(ATL.WindowPtr* self)
    {
        ReleaseWindowBase((ATL.WindowBase*)self);
    }

    /// <summary>
    /// Returns 1 and leaves bHandled untouched.
    /// </summary>
    internal static int HandleEraseBackground(PanelBase2* self, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        var rl = 1;
        return rl;
    }

    /// <summary>
    /// Returns 0 and leaves bHandled untouched.
    /// </summary>
    internal static int HandleIgnoredMessage(PanelBase2* self, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        var rl = 0;
        return rl;
    }

    /// <summary>
    /// Child windows are created before InitPanelChildren sets them up, so initialisation works on
    /// existing windows.
    /// </summary>
    internal static int HandleWindowCreate(PanelBase2* self, uint uMsg, uint wParam, int lParam, int* bHandled)
    {

        CreatePanelChildren(self);

        InitPanelChildren(self);

        var rl = 0;
        return rl;
    }

    /// <summary>
    /// The second argument picks the direction: 1 here for horizontal scrolling, 0 in the vertical
    /// handler. The raw wParam is passed on.
    /// </summary>
    internal static int OnHorizontalScroll(PanelWindowBase* self, uint uMsg, uint wParam, int lParam, int* bHandled)
    {

        ScrollPanel(self, 1, wParam, 1);

        var rl = 0;
        return rl;

    }

    internal static int OnVerticalScroll(PanelWindowBase* self, uint uMsg, uint wParam, int lParam, int* bHandled)
    {

        ScrollPanel(self, 0, wParam, 1);
        var rl = 0;
        return rl;
    }

    /// <summary>
    /// The scale comes from the panels collection pointer at offset 308 of this view.
    /// </summary>
    internal static IScale* GetScale(AxisScaling* self)
    {

        return (IScale*)GetAxeScale((CTndVO_Panels*)*(int*)((byte*)self + 308));

    }


    /// <summary>
    /// Focus movement runs on the enclosing panel object, 304 bytes before this view.
    /// </summary>
    internal static bool MovePanelFocus(AxisScaling* self, uint moveType, int nShift)
    {
        bool rl;

        rl = MovePanelFocusCore((PanelWindowBase*)((byte*)self - 304), moveType, nShift);

        return rl;



    }

    /// <summary>
    /// Uses the index of the selected graph as the trend ID for the trend object's lookup; returns
    /// null when no graph is selected.
    /// </summary>
    internal static ElreRix.TrendBase FindTrendBase(AxisScaling* self)
    {
        CGraph* graph = GetSelectedGraph((PanelBase2*)((byte*)self - 304));

        if (graph != null)

            return GetTrendObject((TrendsHost*)((byte*)self - 304 + 328)).GetTrendByID((uint)GetIndex(graph));
        else
            return null;


    }

    internal static void OnPanelDestroy(AxisScaling* self)
    {
        OnPanelDestroyCore((PanelBase2*)self);
    }

    internal static void RemovePanelRecords(AxisScaling* self, bool fRemoveHand, bool fRemoveAuto)
    {

        RemovePanelRecordsCore((PanelBase2*)self, fRemoveHand, fRemoveAuto);
    }

    internal static int GetPanelCount(AxisScaling* self)
    {
        int rl;

        rl = GetPanelCountCore((PanelBase2*)self);

        return rl;
    }

    internal static void RefreshPanelData(AxisScaling* self)
    {
        RefreshPanelDataCore((PanelBase2*)self);
    }

    internal static bool IsPanelActive(AxisScaling* self)
    {
        bool rl;

        rl = IsPanelActiveCore((PanelBase2*)self);

        return rl;
    }

    /// <summary>
    /// True when the panels collection reports an X axis.
    /// </summary>
    internal static bool HasScaleSet(AxisScaling* self)
    {
        return GetAxeX((CTndVO_Panels*)*(int*)((byte*)self - 304 + 308)) != null;
    }

    internal static bool HasActivePanel(AxisScaling* self)
    {
        // The enclosing panel, 304 bytes back, is asked for its active panel.
        return GetActivePanel((AxisScaling*)((byte*)self - 304)) != null;
    }

    /// <summary>
    /// Gives focus to the window first, through DestroyPanelWindow, then raises the focus-changed
    /// event with this panel as the argument.
    /// </summary>
    internal static void RaiseFocusChanged(AxisScaling* self)
    {

        DestroyPanelWindow((PanelWindowBase*)self);

        GetTrendObject((TrendsHost*)((byte*)self + 328)).TrendsPanelFocusChanged.Invoke((void*)self);
    }

    internal static void OnPanelRepaint(AxisScaling* self, DeviceContext* hDC, bool fRepaint)
    {
    }


    /// <summary>
    /// The three popup-menu methods forward the click point to the trend object reached through the
    /// host at offset 328.
    /// </summary>
    internal static void RaisePopupMenuX(AxisScaling* self, WTL.CPoint pt)
    {
        GetTrendObject((TrendsHost*)((byte*)self + 328)).OnPopupMenuX((void*)self, pt);
    }

    internal static void RaisePopupMenuY(AxisScaling* self, WTL.CPoint pt)
    {
        GetTrendObject((TrendsHost*)((byte*)self + 328)).OnPopupMenuY((void*)self, pt);
    }

    internal static void RaisePopupMenuPict(AxisScaling* self, WTL.CPoint pt)
    {
        GetTrendObject((TrendsHost*)((byte*)self + 328)).OnPopupMenuPict((void*)self, pt);
    }


    /// <summary>
    /// Refreshes the scale set stored at offset 308, passing on whether the request came from
    /// scrolling.
    /// </summary>
    internal static void ScrollToPanelPosition(AxisScaling* self, bool bFromScroll)
    {

        RefreshScaleSet(*(int*)((byte*)self + 308), bFromScroll);
    }

    /// <summary>
    /// Builds the panel interface view at self + 304, mapping a null self to null, and lets the
    /// scale set at offset 308 carry out the move.
    /// </summary>
    internal static bool MovePanelScroll(AxisScaling* self, uint moveType, int nShift)
    {
        bool rl;
        AxisScaling* @panel;
        if (self == null)
        {
            @panel = null;
        }
        else
        {
            @panel = (AxisScaling*)((byte*)self + 304);
        }


        rl = MoveScaleSetScroll(*(int*)((byte*)self + 308), (ITndVO_Panel*)@panel, moveType, nShift);


        return rl;
    }

    /// <summary>
    /// Focus and activate messages both raise the focus-changed event and return 0 without touching
    /// bHandled.
    /// </summary>
    internal static int HandleFocusMessage(AxisScaling* self, uint uMsg, uint wParam, int lParam, int* bHandled)
    {

        GetTrendObject((TrendsHost*)((byte*)self + 328)).TrendsPanelFocusChanged.Invoke((void*)self);

        var rl = 0;
        return rl;
    }

    internal static int HandleActivateMessage(AxisScaling* self, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        GetTrendObject((TrendsHost*)((byte*)self + 328)).TrendsPanelFocusChanged.Invoke((void*)self);

        var rl = 0;
        return rl;
    }



    /// <summary>
    /// Assigns the new value to the string stored at offset 36 of the panel.
    /// </summary>
    internal static void SetPanelDataValue(PanelBase2* self, ATL.NativeCopyHelper* value)
    {
        AssignString((ATL.NativeCopyHelper*)((byte*)self + 36), value);


    }



    /// <summary>
    /// Stores the operation pointer without releasing the previous one.
    /// </summary>
    internal static ATL.UndoRedoOpPtr* AssignUndoRedoOp(ATL.UndoRedoOpPtr* self, AxisScaling.CScaleUndoRedoOp* p)
    {
        *(int*)self = (int)p;

        return self;

    }

    internal static void ReleaseUndoRedoOp(ATL.UndoRedoOpPtr* self)
    {
        ReleaseUndoRedoOpCore(self);

    }

    internal static AxisScaling.CScaleUndoRedoOp* GetUndoRedoOp(ATL.UndoRedoOpPtr* self)
    {

        return (AxisScaling.CScaleUndoRedoOp*)*(int*)self;


    }

    /// <summary>
    /// Returns the held operation and clears the holder, so later releases skip it.
    /// </summary>
    internal static AxisScaling.CScaleUndoRedoOp* DetachUndoRedoOp(ATL.UndoRedoOpPtr* self)
    {
        AxisScaling.CScaleUndoRedoOp* rl;


        var _Tmp = (AxisScaling.CScaleUndoRedoOp*)*(int*)self;
        *(int*)self = 0;
        rl = _Tmp;
        return rl;

    }


    /// <summary>
    /// Despite the name, this initialises the window base and returns the holder.
    /// </summary>
    internal static ATL.WindowPtr* ReleaseWindowRef(ATL.WindowPtr* self)
    {

        InitWindowBase((ATL.WindowBase*)self);

        return self;
    }

    /// <summary>
    /// Clears two axis records 72 bytes apart, at offsets 8 and 80.
    /// </summary>
    internal static void ClearFirstAxeDataPair(AxisScaling.CScaleUndoRedoOp* self)
    {


        ClearScaleAxeData((CScaleAxeData*)((byte*)self + 8));
        ClearScaleAxeData((CScaleAxeData*)((byte*)self + 80));
    }


    /// <summary>
    /// Clears the next pair of records, at offsets 152 and 224, again 72 bytes apart.
    /// </summary>
    internal static void ClearSecondAxeDataPair(AxisScaling.CScaleUndoRedoOp* self)
    {


        ClearScaleAxeData((CScaleAxeData*)((byte*)self + 152));
        ClearScaleAxeData((CScaleAxeData*)((byte*)self + 224));
    }

}
