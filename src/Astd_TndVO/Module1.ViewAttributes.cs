/*
 * Works on caller-owned native memory through raw pointers: a three-pointer vector of
 * CTndVO_BaseUndoRedoOp* elements, and the attribute records for axis, pane, line, label, trend
 * list and date-time parts of a picture. Vector helpers allocate, fill, copy and move the pointer
 * buffer with memmove_s. Checked iterators are kept inside the range bounds of their container
 * proxy. Reset routines write default field values and then call the matching Update*Objects
 * routine, which rebuilds pens and brushes from those fields, so field writes must come before
 * that call. No managed state is kept; every result is read from or written to the passed
 * structures.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    /// <summary>
    /// Returns the element count from _Myfirst to _Myend, which is the allocated capacity rather
    /// than the _Mylast fill point. A vector with no buffer reports 0.
    /// </summary>
    internal static uint GetSize(NativeInterop.VectorLayout* vector)
    {
        uint result;
        int count;
        if ((vector->_Myfirst == null))
        {
            count = 0;
        }
        else
        {
            count = ((int)(vector->_Myend - vector->_Myfirst));
        }
        // The pointer difference is in elements, not bytes: a buffer of 8 slots gives 8.
        result = (uint)(count);
        return result;
    }

    internal static NativeInterop.VectorIterator3* GetBeginIterator(NativeInterop.VectorLayout* vector, NativeInterop.VectorIterator3* iterator)
    {
        // The vector itself is passed as the container base so that ConstructIterator can check
        // the start pointer against the vector's proxy bounds.
        InitIterator(iterator, vector->_Myfirst, ((NativeInterop._Container_base_aux*)(vector)));
        NativeInterop.VectorIterator3* result = iterator;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AllocateBuffer(NativeInterop.VectorLayout* vector, uint _Capacity)
    {
        // All three pointers are cleared first, so a zero-capacity request leaves an empty vector
        // with no buffer and returns false.
        vector->_Myfirst = null;
        vector->_Mylast = null;
        vector->_Myend = null;
        bool result;
        if ((_Capacity == 0U))
        {
            result = false;
        }
        else
        {
            // Requests above GetMaxSize, which is always 1073741823, go to ThrowLengthError
            // instead of allocating.
            if ((GetMaxSize(vector) < _Capacity))
            {
                ThrowLengthError();
            }
            else
            {
                vector->_Myfirst = Allocate(&vector->_Alval, _Capacity);
                // A new buffer starts empty: _Mylast equals _Myfirst, and _Myend marks capacity.
                // For a capacity of 8, _Myend - _Myfirst is 8 and GetSize returns 8.
                vector->_Mylast = vector->_Myfirst;
                vector->_Myend = (vector->_Myfirst + _Capacity);
            }

            result = true;
        }

        return result;
    }

    internal static void DestroyRange(NativeInterop.VectorLayout* vector, CTndVO_BaseUndoRedoOp** _First, CTndVO_BaseUndoRedoOp** _Last)
    {
        DestroyRangeWithAllocator(_First, _Last, &vector->_Alval);
    }

    internal static void ReleaseBuffer(NativeInterop.VectorLayout* vector)
    {
        if ((vector->_Myfirst != null))
        {
            // Destroys only the filled part, [_Myfirst, _Mylast), but frees the whole allocation,
            // whose size is _Myend - _Myfirst.
            DestroyRange(vector, vector->_Myfirst, vector->_Mylast);
            Deallocate(&vector->_Alval, vector->_Myfirst, ((uint)(vector->_Myend - vector->_Myfirst)));
        }

        // The pointers are nulled even when there was no buffer, so a second call finds _Myfirst
        // null and does no freeing.
        vector->_Myfirst = null;
        vector->_Mylast = null;
        vector->_Myend = null;
        return;
    }

    internal static CTndVO_BaseUndoRedoOp** UninitializedFillN(NativeInterop.VectorLayout* vector, CTndVO_BaseUndoRedoOp** _Ptr, uint _Count, CTndVO_BaseUndoRedoOp** _Val)
    {
        UninitializedFillNWithAllocator(_Ptr, _Count, _Val, &vector->_Alval);
        // Returns one past the last slot filled. Filling 3 slots from p returns p + 3.
        CTndVO_BaseUndoRedoOp** result = _Ptr + _Count;
        return result;
    }

    internal static NativeInterop.AssignForwarderJ* GetAllocator(NativeInterop.AssignForwarderJ* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// The second allocator argument is ignored, and the first one is returned unchanged.
    /// </summary>
    [global::System.Runtime.CompilerServices.SpecialName]
    internal static NativeInterop.AssignForwarderJ* GetAllocator(NativeInterop.AssignForwarderJ* allocator, NativeInterop.AssignForwarderJ* other)
    {
        return allocator;
    }

    internal static NativeInterop.VectorIterator3* InitIterator(NativeInterop.VectorIterator3* iterator, CTndVO_BaseUndoRedoOp** _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        // The vector iterator is handled as its base iterator type, so the bounds check and
        // container binding happen in ConstructIterator.
        ConstructIterator(((NativeInterop.IteratorBase2*)(iterator)), _Ptr, _Pvector);
        return iterator;
    }

    internal static NativeInterop.VectorIterator3* AdvanceIterator(NativeInterop.VectorIterator3* iterator, int _Off)
    {
        // The offset is checked against the container bounds in OffsetIterator before the pointer
        // moves.
        OffsetIterator(((NativeInterop.IteratorBase2*)(iterator)), _Off);
        NativeInterop.VectorIterator3* result = iterator;
        return result;
    }

    internal static uint GetMaxSize(NativeInterop.VectorLayout* vector)
    {
        uint result = GetMaxAllocationCount(&vector->_Alval);
        return result;
    }

    internal static void Deallocate(NativeInterop.AssignForwarderJ* allocator, CTndVO_BaseUndoRedoOp** _Ptr, uint count)
    {
        // Frees the whole block through _Ptr. The allocator and count arguments take no part.
        delete(_Ptr);
    }

    internal static CTndVO_BaseUndoRedoOp** Allocate(NativeInterop.AssignForwarderJ* allocator, uint _Count)
    {
        CTndVO_BaseUndoRedoOp** result = AllocateArray(_Count, null);
        return result;
    }

    internal static NativeInterop.IteratorBase2* ConstructIterator(NativeInterop.IteratorBase2* iterator, CTndVO_BaseUndoRedoOp** _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        // The iterator state is reset before binding, so a reused iterator carries no earlier
        // container link.
        InitCheckedIterator(((NativeInterop.CheckedIterator*)(iterator)));
        // The start pointer must lie within [_Myfirstiter, _Mylastiter] of the container proxy,
        // and a null container always fails. Either failure goes to _invalid_parameter_noinfo.
        if (((_Pvector == null) || ((_Pvector->_Myproxy->_Myfirstiter > ((NativeInterop._Iterator_base_aux*)(_Ptr))) || (((NativeInterop._Iterator_base_aux*)(_Ptr)) > _Pvector->_Myproxy->_Mylastiter))))
        {
            _invalid_parameter_noinfo();
        }

        // Binding to the container comes before the pointer is stored, so later checks in
        // OffsetIterator and IteratorEquals can find the proxy.
        AdoptContainer(((NativeInterop._Iterator_base_aux*)(iterator)), _Pvector);
        iterator->_Ptr = _Ptr;
        return iterator;
    }

    internal static NativeInterop.IteratorBase2* OffsetIterator(NativeInterop.IteratorBase2* iterator, int _Off)
    {
        // An iterator with no container cannot be moved.
        if ((!HasContainer(((NativeInterop._Iterator_base_aux*)(iterator)))))
        {
            _invalid_parameter_noinfo();
        }

        // The target position is computed twice and checked against both proxy bounds before
        // anything is written. For example, an iterator at the first slot with offset 2 is
        // accepted only if first + 2 does not pass _Mylastiter. A negative offset is checked
        // against _Myfirstiter.
        if (((((NativeInterop._Iterator_base_aux*)(iterator->_Ptr + _Off)) > GetContainerProxy(((NativeInterop._Iterator_base_aux*)(iterator)))->_Mylastiter) || (((NativeInterop._Iterator_base_aux*)(iterator->_Ptr + _Off)) < GetContainerProxy(((NativeInterop._Iterator_base_aux*)(iterator)))->_Myfirstiter)))
        {
            _invalid_parameter_noinfo();
        }

        // The stored pointer changes only after both checks pass.
        iterator->_Ptr = iterator->_Ptr + _Off;
        NativeInterop.IteratorBase2* result = iterator;
        return result;
    }

    internal static int IteratorDifference(NativeInterop.IteratorBase2* iterator, NativeInterop.IteratorBase2* _Right)
    {
        // Both iterators must belong to the same container; otherwise the pointer difference has
        // no meaning.
        if (((!HasContainer(((NativeInterop._Iterator_base_aux*)(iterator)))) || (!IsSameContainer(((NativeInterop._Iterator_base_aux*)(iterator)), ((NativeInterop._Iterator_base_aux*)(_Right))))))
        {
            _invalid_parameter_noinfo();
        }

        // The result is in elements: iterators at slots 5 and 2 give 3.
        int result = ((int)(iterator->_Ptr - _Right->_Ptr));
        return result;
    }

    internal static NativeInterop.CheckedIterator* InitCheckedIterator(NativeInterop.CheckedIterator* iterator)
    {
        ResetIteratorState(((NativeInterop.IteratorState*)(iterator)));
        return iterator;
    }

    internal static NativeInterop.IteratorState* ResetIteratorState(NativeInterop.IteratorState* state)
    {
        InitIteratorBase(((NativeInterop._Iterator_base_aux*)(state)));
        return state;
    }

    internal static uint GetMaxAllocationCount(NativeInterop.AssignForwarderJ* allocator)
    {
        uint count;
        // The condition compares two constants, so the result is always 1073741823, and the else
        // branch is never taken.
        if ((1073741823U > 1U))
        {
            count = 1073741823U;
        }
        else
        {
            count = 1U;
        }

        uint result = count;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorNotEquals(NativeInterop.IteratorBase2* iterator, NativeInterop.IteratorBase2* _Right)
    {
        int flag;
        // Equal to the negation of IteratorEquals, so it runs the same container checks.
        if ((!IteratorEquals(iterator, _Right)))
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

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IteratorEquals(NativeInterop.IteratorBase2* iterator, NativeInterop.IteratorBase2* _Right)
    {
        // Comparing iterators from different containers, or from one with no container, is
        // rejected before the pointers are compared.
        if (((!HasContainer(((NativeInterop._Iterator_base_aux*)(iterator)))) || (!IsSameContainer(((NativeInterop._Iterator_base_aux*)(iterator)), ((NativeInterop._Iterator_base_aux*)(_Right))))))
        {
            _invalid_parameter_noinfo();
        }

        int flag;
        if ((iterator->_Ptr == _Right->_Ptr))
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

    internal static CTndVO_BaseUndoRedoOp** CopyRangeToPointer(NativeInterop.VectorLayout* vector, CTndVO_BaseUndoRedoOp** _First, CTndVO_BaseUndoRedoOp** _Last, CTndVO_BaseUndoRedoOp** _Ptr)
    {
        // Returns the destination position just past the last copied element, as given by
        // UninitializedCopyWithAllocator.
        CTndVO_BaseUndoRedoOp** result = UninitializedCopyWithAllocator(_First, _Last, _Ptr, &vector->_Alval);
        return result;
    }

    internal static NativeInterop.Functor* GetFunctorBase(NativeInterop.Functor* functor, NativeInterop.AssignForwarderJ* allocator)
    {
        return functor;
    }

    internal static CTndVO_BaseUndoRedoOp** UnwrapIterator(CTndVO_BaseUndoRedoOp*** _It)
    {
        CTndVO_BaseUndoRedoOp** result;
        // The tag is an empty marker that selects the overload; it carries no data.
        NativeInterop._Unchanged_checked_iterator_base_type_tag tag = default;
        result = UnwrapUncheckedIterator(_It, tag);
        return result;
    }

    internal static NativeInterop.random_access_iterator_tag* SelectRandomAccessTag(NativeInterop.random_access_iterator_tag* tag, CTndVO_BaseUndoRedoOp*** first, CTndVO_BaseUndoRedoOp*** last)
    {
        NativeInterop.random_access_iterator_tag* result;
        // Returns the tag pointer passed in; the range arguments are not read.
        result = tag;
        return result;
    }

    internal static NativeInterop._Scalar_ptr_iterator_tag SelectScalarPtrTag(CTndVO_BaseUndoRedoOp*** first, CTndVO_BaseUndoRedoOp*** last)
    {
        // Both locals are default, empty marker values; only the type matters to overload choice.
        NativeInterop._Scalar_ptr_iterator_tag result = default, tag = default;
        result = tag;
        return result;
    }

    internal static CTndVO_BaseUndoRedoOp** MoveUnchecked(CTndVO_BaseUndoRedoOp** _First, CTndVO_BaseUndoRedoOp** _Last, CTndVO_BaseUndoRedoOp** _Dest, NativeInterop.random_access_iterator_tag iteratorTag, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag)
    {
        CTndVO_BaseUndoRedoOp** result;
        // memmove_s allows the source and destination to overlap. The byte count uses four bytes
        // per pointer element, so 3 elements move 12 bytes.
        int count = ((int)(_Last - _First));
        // The end position is computed before the copy and is returned even when the count is
        // zero, in which case it equals _Dest.
        CTndVO_BaseUndoRedoOp** end = _Dest + count;
        if ((count > 0))
        {
            memmove_s(_Dest, (uint)((count * 4)), _First, (uint)((count * 4)));
        }

        result = end;
        return result;
    }

    internal static void DestroyUnchecked(CTndVO_BaseUndoRedoOp** _First, CTndVO_BaseUndoRedoOp** _Last, NativeInterop.AssignForwarderJ* _Al, NativeInterop._Scalar_ptr_iterator_tag pointerTag)
    {
        // Returns without touching the range. The elements are pointers, so the undo/redo objects
        // they point to are not destroyed here.
        return;
    }

    internal static void FillNUnchecked(CTndVO_BaseUndoRedoOp** _First, uint _Count, CTndVO_BaseUndoRedoOp** _Val, NativeInterop.AssignForwarderJ* allocator, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag)
    {
        // The allocator and tags are dropped; the fill itself is done by FillN.
        FillN(_First, _Count, _Val);
    }

    internal static void FillRange(CTndVO_BaseUndoRedoOp** _First, CTndVO_BaseUndoRedoOp** _Last, CTndVO_BaseUndoRedoOp** _Val)
    {
        // *_Val is read again for each slot, and an empty range (_First equal to _Last) writes
        // nothing.
        while ((_First != _Last))
        {
            *_First = *_Val;
            _First = _First + 1;
        }

        return;
    }

    internal static NativeInterop._Undefined_move_tag SelectUndefinedMoveTag(CTndVO_BaseUndoRedoOp*** iterator)
    {
        NativeInterop._Undefined_move_tag result = default, tag = default;
        result = tag;
        return result;
    }

    internal static CTndVO_BaseUndoRedoOp** UnwrapUncheckedIterator(CTndVO_BaseUndoRedoOp*** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag tag)
    {
        // Unwrapping only loads the pointer stored at _It.
        CTndVO_BaseUndoRedoOp** result = *_It;
        return result;
    }

    internal static CTndVO_BaseUndoRedoOp** MoveRangeWithAllocator(CTndVO_BaseUndoRedoOp** _First, CTndVO_BaseUndoRedoOp** _Last, CTndVO_BaseUndoRedoOp** _Dest, NativeInterop.AssignForwarderJ* _Al, NativeInterop._Undefined_move_tag moveTag, NativeInterop._Range_checked_iterator_tag checkedTag)
    {
        // The move tag and checked tag only pick this overload; the work is done by
        // UninitializedMoveWithAllocator.
        CTndVO_BaseUndoRedoOp** result = UninitializedMoveWithAllocator(_First, _Last, _Dest, _Al);
        return result;
    }

    internal static CTndVO_BaseUndoRedoOp** MoveBackwardUnchecked(CTndVO_BaseUndoRedoOp** _First, CTndVO_BaseUndoRedoOp** _Last, CTndVO_BaseUndoRedoOp** _Dest, NativeInterop.random_access_iterator_tag iteratorTag, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag)
    {
        // Here _Dest marks the end of the target range. With 3 elements, the copy starts at _Dest
        // - 3 and that start is returned.
        int count = ((int)(_Last - _First));
        CTndVO_BaseUndoRedoOp** start = _Dest - count;
        if ((count > 0))
        {
            // memmove_s is used so that ranges which overlap on the destination's right side are
            // still copied correctly.
            memmove_s(start, (uint)((count * 4)), _First, (uint)((count * 4)));
        }

        CTndVO_BaseUndoRedoOp** result = start;
        return result;
    }

    internal static NativeInterop.random_access_iterator_tag* SelectRandomAccessTagFrom(NativeInterop.random_access_iterator_tag* tag, CTndVO_BaseUndoRedoOp*** iterator)
    {
        NativeInterop.random_access_iterator_tag* result;
        result = tag;
        return result;
    }

    internal static void FillNValues(CTndVO_BaseUndoRedoOp** _First, uint _Count, CTndVO_BaseUndoRedoOp** _Val, NativeInterop._Range_checked_iterator_tag checkedTag)
    {
        // Writes exactly _Count slots, counting down to zero. A count of 0 writes nothing.
        while ((0U < _Count))
        {
            *_First = *_Val;
            _Count = (_Count - 1U);
            _First = _First + 1;
        }

        return;
    }

    internal static CTndVO_BaseUndoRedoOp** MoveRangeUnchecked(CTndVO_BaseUndoRedoOp** _First, CTndVO_BaseUndoRedoOp** _Last, CTndVO_BaseUndoRedoOp** _Dest, NativeInterop.AssignForwarderJ* allocator, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag)
    {
        CTndVO_BaseUndoRedoOp** result;
        // Same as MoveUnchecked, but the count is unsigned. A range of 2 elements moves 8 bytes
        // and returns _Dest + 2.
        uint count = ((uint)(_Last - _First));
        CTndVO_BaseUndoRedoOp** end = _Dest + count;
        if ((count > 0U))
        {
            memmove_s(_Dest, (uint)(count * 4U), _First, (uint)(count * 4U));
        }

        result = end;
        return result;
    }

    internal static DEVICE_ATTR_TYPE GetAxeDeviceType(TndVO_AxeAttr* axe)
    {
        DEVICE_ATTR_TYPE result = axe->Attr;
        return result;
    }

    /// <summary>
    /// The axis getters return stored fields unchanged. Minimum, maximum and step come from
    /// dwColor, dwBkColor and dwFlash.
    /// </summary>
    internal static uint GetAxeMinimum(TndVO_AxeAttr* axe)
    {
        uint result = (uint)(axe->dwColor);
        return result;
    }

    internal static uint GetAxeMaximum(TndVO_AxeAttr* axe)
    {
        uint result = axe->dwBkColor;
        return result;
    }

    internal static uint GetAxeStep(TndVO_AxeAttr* axe)
    {
        uint result = axe->dwFlash;
        return result;
    }

    internal static DEVICE_ATTR_TYPE GetPaneDeviceType(TndVO_PaneAttr* pane)
    {
        DEVICE_ATTR_TYPE result = pane->Attr;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPaneVisible(TndVO_PaneAttr* pane)
    {
        bool result;
        // Any nonzero bFlash reads as true.
        result = (pane->bFlash != 0);
        return result;
    }

    internal static uint GetPaneBackColor(TndVO_PaneAttr* pane)
    {
        uint result = (uint)(pane->dwLineColor);
        return result;
    }

    internal static DEVICE_ATTR_TYPE GetLineDeviceType(TndVO_LineAttr* line)
    {
        DEVICE_ATTR_TYPE result = line->Attr;
        return result;
    }

    internal static int GetLineCount(TndVO_LineAttr* line)
    {
        // The dwLimitNo member is reinterpreted as a UintVector, so its size is the count of
        // stored values.
        int result = ((int)GetUintVectorSize((NativeInterop.UintVector*)(&line->dwLimitNo)));
        return result;
    }

    internal static void SetLineCount(TndVO_LineAttr* line, int value)
    {
        // The count is cast to uint before the resize, so the caller must pass a non-negative
        // value.
        ResizeUintVector((NativeInterop.UintVector*)(&line->dwLimitNo), (uint)(value));
        return;
    }

    internal static uint GetLineValue(TndVO_LineAttr* line, int index)
    {
        // The index is cast to uint; values are read from the dwLimitNo vector.
        uint result = ((uint)(*GetUintVectorItem((NativeInterop.UintVector*)(&line->dwLimitNo), (uint)(index))));
        return result;
    }

    internal static void SetLineValue(TndVO_LineAttr* line, int index, uint value)
    {
        *GetUintVectorItemRef((NativeInterop.UintVector*)(&line->dwLimitNo), (uint)(index)) = (value);
        return;
    }

    internal static int GetLineLabelCount(TndVO_LineAttr* line)
    {
        // Label counts and values come from the dwLimitColor member, reinterpreted as a label
        // collection.
        int result = ((int)GetLabelCollectionSize((NativeInterop.LabelCollection*)(&line->dwLimitColor)));
        return result;
    }

    internal static void SetLineLabelCount(TndVO_LineAttr* line, int value)
    {
        ResizeLabelCollection((NativeInterop.LabelCollection*)(&line->dwLimitColor), (uint)(value));
        return;
    }

    internal static uint GetLineLabelValue(TndVO_LineAttr* line, int index)
    {
        uint result = ((uint)(*GetLabelCollectionItem((NativeInterop.LabelCollection*)(&line->dwLimitColor), (uint)(index))));
        return result;
    }

    internal static void SetLineLabelValue(TndVO_LineAttr* line, int index, uint value)
    {
        *GetLabelCollectionItemRef((NativeInterop.LabelCollection*)(&line->dwLimitColor), (uint)(index)) = (value);
        return;
    }

    internal static int GetLineItemCount(TndVO_LineAttr* line)
    {
        // Each item in the dwLimitLens vector holds the parameters for one line point; see
        // SetLinePointX.
        int result = ((int)GetGraphParamsSize((NativeInterop.GraphParamsVector*)(&line->dwLimitLens)));
        return result;
    }

    internal static uint GetLineSeriesColor(TndVO_LineAttr* line)
    {
        uint result = line->LM_LineColor;
        return result;
    }

    /// <summary>
    /// This overload reads index 0. It gives the same result as GetLineDisplayValue and
    /// GetLineIndexValue without an index.
    /// </summary>
    internal static uint GetLineValueAt(TndVO_LineAttr* line)
    {
        uint result = (uint)(*GetLineValuePtr(line, (0)));
        return result;
    }

    internal static uint GetLineValueAt(TndVO_LineAttr* line, int index)
    {
        uint result = (uint)(*GetLineValuePtr(line, (index)));
        return result;
    }

    internal static uint GetLineDisplayValue(TndVO_LineAttr* line)
    {
        uint result = (uint)(*GetLineValuePtr(line, (0)));
        return result;
    }

    internal static uint GetLineDisplayValue(TndVO_LineAttr* line, int index)
    {
        uint result = (uint)(*GetLineValuePtr(line, (index)));
        return result;
    }

    internal static CLogPen* GetLinePen(TndVO_LineAttr* line)
    {
        // Returns the address of the embedded pen, so changes through it modify the line record.
        CLogPen* result = ((CLogPen*)(&line->penNormal));
        return result;
    }

    internal static uint GetLineIndexValue(TndVO_LineAttr* line)
    {
        uint result = (uint)(*GetLineValuePtr(line, (0)));
        return result;
    }

    internal static uint GetLineWidth2(TndVO_LineAttr* line)
    {
        uint result = line->dwNonIncLimitCol;
        return result;
    }

    internal static DEVICE_ATTR_TYPE GetLabelDeviceType(TndVO_LabelAttr* label)
    {
        DEVICE_ATTR_TYPE result = label->Attr;
        return result;
    }

    internal static uint GetLabelTextColor(TndVO_LabelAttr* label)
    {
        uint result = label->dwOffColor;
        return result;
    }

    internal static CLogFont* GetLabelFont(TndVO_LabelAttr* label)
    {
        CLogFont* result = ((CLogFont*)(&label->fontInfo));
        return result;
    }

    internal static CLogPen* GetLabelPen(TndVO_LabelAttr* label)
    {
        CLogPen* result = ((CLogPen*)(&label->penOn));
        return result;
    }

    internal static CLogBrush* GetLabelBrush(TndVO_LabelAttr* label)
    {
        CLogBrush* result = ((CLogBrush*)(&label->brushOn));
        return result;
    }

    internal static CLogBrush* GetLabelFillBrush(TndVO_LabelAttr* label)
    {
        CLogBrush* result = ((CLogBrush*)(&label->brushOn));
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLabelVisible(TndVO_LabelAttr* label)
    {
        bool result;
        result = (label->bFlash != 0);
        return result;
    }

    internal static uint GetLabelBorderWidth(TndVO_LabelAttr* label)
    {
        // GetLabelBorderWidth and GetLabelMargin both read dwLineColor, so they always agree.
        uint result = label->dwLineColor;
        return result;
    }

    internal static uint GetLabelMargin(TndVO_LabelAttr* label)
    {
        uint result = label->dwLineColor;
        return result;
    }

    internal static DEVICE_ATTR_TYPE GetTrendListDeviceType(TndVO_TrendListAttr* trendList)
    {
        DEVICE_ATTR_TYPE result = trendList->Attr;
        return result;
    }

    internal static uint GetTrendListCount(TndVO_TrendListAttr* trendList)
    {
        // The list count is read from dwAlrmColor and cast to uint.
        uint result = (uint)(trendList->dwAlrmColor);
        return result;
    }

    internal static TndVO_TrendListAttr* GetTrendListAttr2(TndVO_PictAttr* pict)
    {
        // The picture accessors return addresses of members inside the picture record, not copies.
        TndVO_TrendListAttr* result = ((TndVO_TrendListAttr*)(&pict->TrendList));
        return result;
    }

    internal static TndVO_AxeAttr* GetAxeAttr2(TndVO_PictAttr* pict)
    {
        TndVO_AxeAttr* result = ((TndVO_AxeAttr*)(&pict->AxeAttr));
        return result;
    }

    internal static TndVO_PaneAttr* GetPaneAttr2(TndVO_PictAttr* pict)
    {
        TndVO_PaneAttr* result = ((TndVO_PaneAttr*)(&pict->PaneAttr));
        return result;
    }

    internal static TndVO_LineAttr* GetLineAttr(TndVO_PictAttr* pict)
    {
        TndVO_LineAttr* result = ((TndVO_LineAttr*)(&pict->LineAttr));
        return result;
    }

    internal static TndVO_LineAttr* GetSecondLineAttr(TndVO_PictAttr* pict)
    {
        TndVO_LineAttr* result = ((TndVO_LineAttr*)(&pict->CurvLineAttr));
        return result;
    }

    internal static TndVO_LabelAttr* GetLabelAttr(TndVO_PictAttr* pict)
    {
        // The first label is the BarMiddle member; GetSecondLabelAttr returns CurvMiddle.
        TndVO_LabelAttr* result = ((TndVO_LabelAttr*)(&pict->BarMiddle));
        return result;
    }

    internal static TndVO_LabelAttr* GetSecondLabelAttr(TndVO_PictAttr* pict)
    {
        TndVO_LabelAttr* result = ((TndVO_LabelAttr*)(&pict->CurvMiddle));
        return result;
    }

    internal static TndVO_DateTimeAttr* GetDateTimeAttr2(TndVO_PictAttr* pict)
    {
        TndVO_DateTimeAttr* result = ((TndVO_DateTimeAttr*)(&pict->DateTimeAttr));
        return result;
    }

    internal static CV_BlockAttr* GetBlockAttr(TndVO_PictAttr* pict)
    {
        CV_BlockAttr* result = ((CV_BlockAttr*)(&pict->blockAttr));
        return result;
    }

    internal static IRotationDirectionAttr* GetRotationDirectionAttr(TndVO_PictAttr* pict)
    {
        // Always returns null; this picture has no rotation-direction part.
        IRotationDirectionAttr* result = null;
        return result;
    }

    internal static ITransducersAttr* GetTransducersAttr(TndVO_PictAttr* pict)
    {
        // Always returns null, as above, for the transducer part.
        ITransducersAttr* result = null;
        return result;
    }

    internal static void ResetAxeAttr(TndVO_AxeAttr* axe)
    {
        // Fields are written through a pointer 4 bytes below the argument, so callers pass an
        // address 4 bytes past the start of the record.
        TndVO_AxeAttr* owner = (TndVO_AxeAttr*)((byte*)axe - 4);
        uint color;
        // Analog inputs get 12632256 for both color and back color; every other device type gets
        // 0.
        if ((GetAxeDeviceType(owner) == DEVICE_ATTR_TYPE.ATTR_AnalogIn))
        {
            color = 12632256;
        }
        else
        {
            color = 0;
        }

        owner->dwColor = color;
        owner->dwFlash = 65535;
        uint backColor;
        if ((GetAxeDeviceType(owner) == DEVICE_ATTR_TYPE.ATTR_AnalogIn))
        {
            backColor = 12632256;
        }
        else
        {
            backColor = 0;
        }

        owner->dwBkColor = backColor;
        owner->dwExtra = 17;
        // The axis objects are rebuilt after all fields are set, so they reflect the new defaults.
        UpdateAxeObjects(owner);
    }

    internal static TndVO_AxeAttr* AssignAxeAttr(TndVO_AxeAttr* axe, TndVO_AxeAttr* source)
    {
        CopyAxeAttr(axe, source);
        TndVO_AxeAttr* result = axe;
        return result;
    }

    internal static CLogFont* GetAxeFont(TndVO_AxeAttr* axe)
    {
        CLogFont* result = ((CLogFont*)(&axe->fontInfo));
        return result;
    }

    internal static CLogPen* GetAxeMajorPen(TndVO_AxeAttr* axe)
    {
        CLogPen* result = ((CLogPen*)(&axe->penLeft));
        return result;
    }

    internal static CLogPen* GetAxeMinorPen(TndVO_AxeAttr* axe)
    {
        CLogPen* result = ((CLogPen*)(&axe->penRight));
        return result;
    }

    internal static uint GetAxeTickColor(TndVO_AxeAttr* axe)
    {
        uint result = axe->dwFlash;
        return result;
    }

    internal static void UpdatePaneObjects(TndVO_PaneAttr* pane)
    {
        // The pane pen is 1 wide in dwLineColor, and the brush uses dwFillColor. Call this after
        // changing either color.
        CreateLogPen(&(pane->penMain), 1, pane->dwLineColor, 0);
        CreateLogBrush(&(pane->brMain), pane->dwFillColor);
        return;
    }

    internal static void ResetPaneAttr(TndVO_PaneAttr* pane)
    {
        // The same 4-byte step back as in ResetAxeAttr.
        TndVO_PaneAttr* owner = (TndVO_PaneAttr*)((byte*)pane - 4);
        owner->bFlash = 1;
        owner->dwLineColor = 12632256;
        uint fillColor;
        // Analog inputs get fill 7829367; all other types get 16777215.
        if ((GetPaneDeviceType(owner) == DEVICE_ATTR_TYPE.ATTR_AnalogIn))
        {
            fillColor = 7829367;
        }
        else
        {
            fillColor = 16777215;
        }

        owner->dwFillColor = fillColor;
        UpdatePaneObjects(owner);
    }

    internal static TndVO_PaneAttr* AssignPaneAttr(TndVO_PaneAttr* pane, TndVO_PaneAttr* source)
    {
        CopyPaneAttr(pane, source);
        TndVO_PaneAttr* result = pane;
        return result;
    }

    internal static CLogPen* GetPaneBorderPen(TndVO_PaneAttr* pane)
    {
        CLogPen* result = ((CLogPen*)(&pane->penMain));
        return result;
    }

    internal static CLogPen* GetPaneOutlinePen(TndVO_PaneAttr* pane)
    {
        // GetPaneBorderPen and GetPaneOutlinePen return the same pen; both brush getters return
        // brMain.
        CLogPen* result = ((CLogPen*)(&pane->penMain));
        return result;
    }

    internal static CLogBrush* GetPaneBrush(TndVO_PaneAttr* pane)
    {
        CLogBrush* result = ((CLogBrush*)(&pane->brMain));
        return result;
    }

    internal static CLogBrush* GetPaneFillBrush(TndVO_PaneAttr* pane)
    {
        CLogBrush* result = ((CLogBrush*)(&pane->brMain));
        return result;
    }

    internal static uint GetPaneFillColor(TndVO_PaneAttr* pane)
    {
        uint result = pane->dwFillColor;
        return result;
    }

    internal static uint GetPaneTextColor(TndVO_PaneAttr* pane)
    {
        // The text color getter reads dwFillColor, the same field as GetPaneFillColor.
        uint result = pane->dwFillColor;
        return result;
    }

    internal static void UpdateLineObjects(TndVO_LineAttr* line)
    {
        // Both pen lists are emptied before the four single pens are rebuilt, so no stale list
        // entries remain.
        ClearLogPenVector((NativeInterop.LogPenVector*)(&line->penNormalList));
        ClearLogPenVector((NativeInterop.LogPenVector*)(&line->penNonIncList));
        CreateLogPen(&(line->penNormal), 1, line->dwNonIncLimitCol, 0);
        // The non-increasing and NI_LM pens get their widths from the record and their colors in
        // the fourth argument. The LM line pen passes both LM colors.
        CreateLogPen(&(line->penNonInc), line->iNonIncWidth, 0, line->dwNonIncColor);
        CreateLogPen(&(line->penNI_LM), line->iNI_LMWidth, 0, line->dwNI_LMColor);
        CreateLogPen(&(line->penLM_Line), line->iLM_LineWidth, line->LM_LineColor, line->LM_LineColor_HH);
        return;
    }

    internal static void ResizeLinePoints(TndVO_LineAttr* line)
    {
        uint larger;
        // The point count is the larger of the two collection sizes. With 3 values and 5 labels, 5
        // point entries are kept.
        if ((GetUintVectorSize((NativeInterop.UintVector*)(&line->dwLimitNo)) > GetLabelCollectionSize((NativeInterop.LabelCollection*)(&line->dwLimitColor))))
        {
            larger = GetUintVectorSize((NativeInterop.UintVector*)(&line->dwLimitNo));
        }
        else
        {
            larger = GetLabelCollectionSize((NativeInterop.LabelCollection*)(&line->dwLimitColor));
        }

        uint count = larger;
        ResizeGraphParams((NativeInterop.GraphParamsVector*)(&line->dwLimitLens), count);
        for (int i = 0; i < (int)GetGraphParamsSize((NativeInterop.GraphParamsVector*)(&line->dwLimitLens)); i++)
        {
            // Each point entry is refreshed by ApplyLinePoint with its index, from 0 up to the new
            // size minus 1.
            ApplyLinePoint(line, GetGraphParamsItemRef((NativeInterop.GraphParamsVector*)(&line->dwLimitLens), (uint)(i)), i);
        }

        return;
    }

    internal static void ResetLineAttr(TndVO_LineAttr* line)
    {
        TndVO_LineAttr* owner = (TndVO_LineAttr*)((byte*)line - 4);
        // Point entries are resized before the defaults are written, and UpdateLineObjects runs
        // last, so the pens are built from the new default values.
        ResizeLinePoints(owner);
        owner->dwNonIncLimitCol = 65535;
        owner->iType = LineType.LT_Line;
        owner->iLineWidth = 3;
        owner->dwNonIncColor = 2;
        owner->iNonIncWidth = 1;
        owner->dwNI_LMColor = 1;
        owner->iNI_LMWidth = 1;
        owner->LM_LineColor = 12632256;
        owner->LM_LineColor_HH = 0;
        owner->iLM_LineWidth = 3;
        owner->dwBkColor = 16776960;
        UpdateLineObjects(owner);
    }

    internal static TndVO_LineAttr* AssignLineAttr(TndVO_LineAttr* line, TndVO_LineAttr* source)
    {
        CopyLineAttr(line, source);
        TndVO_LineAttr* result = line;
        return result;
    }

    internal static void SetLinePointX(TndVO_LineAttr* line, int index, uint value)
    {
        // The point list grows to at least index + 1 entries before the write, so index 4 ensures
        // 5 entries.
        EnsureLinePointCount(line, (index + 1));
        *(uint*)GetGraphParamsItemRef((NativeInterop.GraphParamsVector*)(&line->dwLimitLens), (uint)(index)) = (value);
        return;
    }

    internal static void SetLinePointY(TndVO_LineAttr* line, int index, uint value)
    {
        EnsureLinePointCount(line, (index + 1));
        *((uint*)GetGraphParamsItemRef((NativeInterop.GraphParamsVector*)(&line->dwLimitLens), (uint)(index)) + 1) = (value);
        return;
    }

    internal static void SetLinePointShape(TndVO_LineAttr* line, int index, TPointShape value)
    {
        EnsureLinePointCount(line, (index + 1));
        *((int*)GetGraphParamsItemRef((NativeInterop.GraphParamsVector*)(&line->dwLimitLens), (uint)(index)) + 2) = (int)(value);
        return;
    }

    internal static int GetLineDefaultCount(TndVO_LineAttr* line)
    {
        // Always 1, whatever the line holds.
        int result = 1;
        return result;
    }

    internal static void ResetLabelAttr(TndVO_LabelAttr* label)
    {
        TndVO_LabelAttr* owner = (TndVO_LabelAttr*)((byte*)label - 4);
        owner->dwExtra = 15;
        owner->dwOffColor = 16776960;
        owner->dwLineColor = 7829367;
        owner->dwFillColor = 65535;
        owner->bFlash = 0;
        // A digital output replaces the default text and line colors set above. bFlash stays 0 in
        // both cases.
        if ((GetLabelDeviceType(owner) == DEVICE_ATTR_TYPE._ATTR_DigitalOut))
        {
            owner->dwOffColor = 8355711;
            owner->dwLineColor = 16777215;
            owner->bFlash = 0;
        }

        UpdateLabelObjects(owner);
        return;
    }

    internal static void CopyLabelAttr(TndVO_LabelAttr* label, TndVO_LabelAttr* @params)
    {
        // Copying a label onto itself returns at once and leaves it unchanged.
        if ((label == @params))
        {
            return;
        }

        TndVO_LabelAttr* source;
        if (@params == null)
        {
            source = null;
        }
        else
        {
            // The shared base part sits 4 bytes into each record, and a null @params gives a null
            // source for that base copy.
            source = ((TndVO_LabelAttr*)((byte*)@params + 4));
        }

        CopyStgParams(((CStgParams*)((byte*)label + 4)), ((CStgParams*)(source)));
        // After the base copy, each field is taken from @params through its getter. The label
        // objects are then rebuilt so they use the copied values.
        label->dwOffColor = GetLabelTextColor(@params);
        label->iLogFontSize = GetLabelFontSize(@params);
        label->iBarType = GetLabelColorA(@params);
        label->iBkType = GetLabelColorB(@params);
        label->bFlash = @params->bFlash;
        UpdateLabelObjects(label);
        return;
    }

    internal static TndVO_LabelAttr* AssignLabelAttr(TndVO_LabelAttr* label, TndVO_LabelAttr* source)
    {
        CopyLabelAttr(label, source);
        TndVO_LabelAttr* result = label;
        return result;
    }

    internal static TndVO_DateTimeAttr* AssignDateTimeAttr(TndVO_DateTimeAttr* dateTime, TndVO_DateTimeAttr* @params)
    {
        CopyDateTimeAttr(dateTime, @params);
        TndVO_DateTimeAttr* result = dateTime;
        return result;
    }

    internal static void SetDateTimeValue(TndVO_DateTimeAttr* dateTime, NativeCopyHelper* sValue)
    {
        // The string is stored first, and the formatter then gets the address of the stored copy.
        // This setter sets the date format.
        AssignString(&(dateTime->m_strDateFormat), sValue);
        SetDateFormat(&(dateTime->m_DateTimeFormatter), &(dateTime->m_strDateFormat));
        return;
    }

    internal static void SetDateTimeMaxValue(TndVO_DateTimeAttr* dateTime, NativeCopyHelper* sValue)
    {
        // Despite its name, this setter stores and applies the time format.
        AssignString(&(dateTime->m_strTimeFormat), sValue);
        SetTimeFormat(&(dateTime->m_DateTimeFormatter), &(dateTime->m_strTimeFormat));
        return;
    }

    internal static void SetDateTimeMinValue(TndVO_DateTimeAttr* dateTime, NativeCopyHelper* sValue)
    {
        // Despite its name, this setter stores and applies the combined date-time format.
        AssignString(&(dateTime->m_strDateTimeFormat), sValue);
        SetDateTimeFormat(&(dateTime->m_DateTimeFormatter), &(dateTime->m_strDateTimeFormat));
        return;
    }
}
