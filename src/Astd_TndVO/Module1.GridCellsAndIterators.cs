/*
 * Supplies low-level helpers that work on raw native memory at fixed byte offsets: a grid of chart
 * cells, label and point storage, and a few dialog and GDI wrappers. The grid structure keeps a
 * cell count at offset 0, scan start and end slots at 4 and 8, a cursor at 12 and the row of cell
 * pointers at 16. InitGrArray zeroes it, ResizeRows and FreeGrArrayRows manage the row,
 * setCellData merges samples into a cell, and the Find and Get routines pick visible cells by
 * comparing the flag word at cell offset 68. The iterator helpers check a stored position against
 * the container's begin (offset 12) and end (offset 16) before any dereference or step. Pointers
 * and slot strides are 4 bytes throughout, as the >>2 and *4 arithmetic shows.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1 {
    /// <summary>
    /// Reads the label slot pointer held by the iterator through UnwrapLabelIteratorBase; the
    /// default tag only selects that helper and carries no data.
    /// </summary>
    internal static unsafe CLabel** UnwrapLabelIterator(CLabel*** _It) {
        CLabel** result;
        NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag = default;

        result = UnwrapLabelIteratorBase(_It, baseTag);
        return result;
    }

    /// <summary>
    /// Returns the caller's tag pointer untouched; first and last are never read, so this only
    /// passes the iterator category along.
    /// </summary>
    internal static unsafe NativeInterop.random_access_iterator_tag* ForwardIteratorBase(NativeInterop.random_access_iterator_tag* tag, CLabel*** first, CLabel*** last) {
        NativeInterop.random_access_iterator_tag* result = tag;
        return result;
    }

    /// <summary>
    /// Copies the slot range [_First, _Last) to _Dest and returns the slot just past the last one
    /// written. The count is the byte distance shifted right by 2, so for a 12-byte range the count
    /// is 3 and the result is _Dest plus 12 bytes. memmove_s keeps overlapping ranges correct, and
    /// a zero count skips the copy and returns _Dest.
    /// </summary>
    internal static unsafe CLabel** CopyLabelsForward(CLabel** _First, CLabel** _Last, CLabel** _Dest, NativeInterop.random_access_iterator_tag iteratorTag, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag) {
        int count = (int)((nint)_Last - (nint)_First >> 2);
        CLabel** result;
        CLabel** end = (CLabel**)((nint)_Dest + count * 4);

        if (count > 0) {
            memmove_s((void*)_Dest, unchecked((uint)(count * 4)), (void*)_First, unchecked((uint)(count * 4)));
        }

        result = end;
        return result;
    }

    /// <summary>
    /// Forwards to FillLabelsAt; the allocator and tag arguments are not read.
    /// </summary>
    internal static unsafe void FillLabels(CLabel** _First, uint _Count, CLabel** _Val, NativeInterop.AssignForwarderD* allocator, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag) {
        FillLabelsAt(_First, _Count, _Val);
    }

    /// <summary>
    /// Only produces a default tag value; the point range is not inspected.
    /// </summary>
    internal static unsafe NativeInterop._Nonscalar_ptr_iterator_tag MakeNonscalarTag(tagPOINT** first, tagPOINT** last) {
        NativeInterop._Nonscalar_ptr_iterator_tag result, tag = default;

        result = tag;
        return result;
    }

    /// <summary>
    /// Writes *_Val into every slot from _First up to but not including _Last; equal pointers write
    /// nothing.
    /// </summary>
    internal static unsafe void AssignLabelRange(CLabel** _First, CLabel** _Last, CLabel** _Val) {
        for (; _First != _Last; ++_First) {
            *_First = *_Val;
        }

    }

    internal static unsafe NativeInterop._Undefined_move_tag MakeUndefinedMoveTagLabel(CLabel*** iterator) {
        NativeInterop._Undefined_move_tag result, tag = default;

        result = tag;
        return result;
    }

    /// <summary>
    /// Calls DestroyPoint on each element of [_First, _Last); because ReleasePoint has an empty
    /// body, the walk leaves point memory unchanged.
    /// </summary>
    internal static unsafe void DestroyPointRange(tagPOINT* _First, tagPOINT* _Last, NativeInterop.PtrPairOpsFour* _Al, NativeInterop._Nonscalar_ptr_iterator_tag pointerTag) {
        for (; _First != _Last; ++_First) {
            DestroyPoint(_Al, _First);
        }

    }

    /// <summary>
    /// Reads the point pointer held by the iterator through UnwrapPointIteratorBase; the tag
    /// carries no data.
    /// </summary>
    internal static unsafe tagPOINT* UnwrapPointIterator(tagPOINT** _It) {
        tagPOINT* result;
        NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag = default;

        result = UnwrapPointIteratorBase(_It, baseTag);
        return result;
    }

    internal static unsafe NativeInterop.random_access_iterator_tag* ForwardPointIteratorBase(NativeInterop.random_access_iterator_tag* tag, tagPOINT** first, tagPOINT** last) {
        NativeInterop.random_access_iterator_tag* result = tag;
        return result;
    }

    internal static unsafe NativeInterop._Undefined_move_tag MakeUndefinedMoveTagPoint(tagPOINT** iterator) {
        NativeInterop._Undefined_move_tag result, tag = default;

        result = tag;
        return result;
    }

    /// <summary>
    /// Forwards to ConstructPointInPlace with the target slot and the source value; the allocator
    /// is ignored.
    /// </summary>
    internal static unsafe void ConstructPoint(NativeInterop.PtrPairOpsFour* allocator, tagPOINT* _Ptr, tagPOINT* _Val) {
        ConstructPointInPlace(_Ptr, _Val);
    }

    internal static unsafe void DestroyPoint(NativeInterop.PtrPairOpsFour* allocator, tagPOINT* _Ptr) {
        ReleasePoint(_Ptr);
    }

    /// <summary>
    /// Dereferences the iterator to get the raw slot pointer, so _It must point to readable memory.
    /// </summary>
    internal static unsafe CLabel** UnwrapLabelIteratorBase(CLabel*** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag) {
        CLabel** result = *_It;
        return result;
    }

    /// <summary>
    /// Hands the whole copy of [_First, _Last) to _Dest over to UninitializedCopyLabels and returns
    /// its result; the copy order and the use of the allocator are decided there, and the tag
    /// arguments are ignored.
    /// </summary>
    internal static unsafe CLabel** MoveLabelsBackwardAlloc(CLabel** _First, CLabel** _Last, CLabel** _Dest, NativeInterop.AssignForwarderD* _Al, NativeInterop._Undefined_move_tag moveTag, NativeInterop._Range_checked_iterator_tag checkedTag) {
        CLabel** result = UninitializedCopyLabels(_First, _Last, _Dest, _Al);
        return result;
    }

    /// <summary>
    /// Copies [_First, _Last) so that the block ends at _Dest. It starts count slots before _Dest,
    /// and that start is returned. For example, two labels put the start 8 bytes below _Dest.
    /// memmove_s keeps the copy correct when elements are shifted toward the end of the same buffer
    /// and the ranges overlap.
    /// </summary>
    internal static unsafe CLabel** CopyLabelsBackward(CLabel** _First, CLabel** _Last, CLabel** _Dest, NativeInterop.random_access_iterator_tag iteratorTag, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag) {
        int count = (int)((nint)_Last - (nint)_First >> 2);
        CLabel** start = (CLabel**)((nint)_Dest - count * 4);

        if (count > 0) {
            memmove_s((void*)start, unchecked((uint)(count * 4)), (void*)_First, unchecked((uint)(count * 4)));
        }

        CLabel** result = start;
        return result;
    }

    /// <summary>
    /// Hands the point copy over to UninitializedCopyPoints and returns its result; the tags are
    /// ignored.
    /// </summary>
    internal static unsafe tagPOINT* MovePointsBackwardAlloc(tagPOINT* _First, tagPOINT* _Last, tagPOINT* _Dest, NativeInterop.PtrPairOpsFour* _Al, NativeInterop._Undefined_move_tag moveTag, NativeInterop._Range_checked_iterator_tag checkedTag) {
        tagPOINT* result = UninitializedCopyPoints(_First, _Last, _Dest, _Al);
        return result;
    }

    internal static unsafe tagPOINT* UnwrapPointIteratorBase(tagPOINT** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag) {
        tagPOINT* result = *_It;
        return result;
    }

    /// <summary>
    /// The body is empty, so DestroyPoint and DestroyPointRange change no memory.
    /// </summary>
    internal static unsafe void ReleasePoint(tagPOINT* _Ptr) {

    }

    /// <summary>
    /// Returns the tag pointer unchanged; the iterator argument is not read.
    /// </summary>
    internal static unsafe NativeInterop.random_access_iterator_tag* ForwardLabelIteratorBase(NativeInterop.random_access_iterator_tag* tag, CLabel*** iterator) {
        NativeInterop.random_access_iterator_tag* result = tag;
        return result;
    }

    /// <summary>
    /// Writes *_Val into _Count consecutive slots starting at _First. The count is unsigned, so a
    /// count of 0 writes nothing and the count can never go negative.
    /// </summary>
    internal static unsafe void FillLabelRange(CLabel** _First, uint _Count, CLabel** _Val, NativeInterop._Range_checked_iterator_tag checkedTag) {
        for (; _Count > 0; --_Count) {
            *_First = *_Val;
            ++_First;
        }

    }

    /// <summary>
    /// Works like CopyLabelsForward but with an unsigned count. The signed slot difference is
    /// reinterpreted as uint, so a useful range needs _Last at or after _First. A zero count copies
    /// nothing and returns _Dest.
    /// </summary>
    internal static unsafe CLabel** CopyLabelsUnsigned(CLabel** _First, CLabel** _Last, CLabel** _Dest, NativeInterop.AssignForwarderD* allocator, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag) {
        uint count = unchecked((uint)(int)((nint)_Last - (nint)_First >> 2));
        CLabel** result;
        CLabel** end = (CLabel**)((nint)_Dest + unchecked((int)(count * 4u)));

        if (count > 0u) {
            memmove_s((void*)_Dest, count * 4u, (void*)_First, count * 4u);
        }

        result = end;
        return result;
    }

    /// <summary>
    /// Sets _Count bytes at _First to _Val. memset stores only the low byte of _Val, so 0x1FF fills
    /// the bytes with 0xFF.
    /// </summary>
    internal static unsafe void FillBytes(byte* _First, uint _Count, int _Val, NativeInterop._Range_checked_iterator_tag checkedTag) {
        memset((void*)_First, _Val, _Count);
    }

    /// <summary>
    /// A cell counts as visible when its flag word at offset 68, read as unsigned, is at least
    /// fVisibility. setCellData copies that word from samples. Because the compare is unsigned,
    /// words with the top bit set rank above every threshold below 0x80000000; for example, flag
    /// 0x80000001 passes a threshold of 0x40000000.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCellVisible(TCell* cell, uint fVisibility) {
        int visible;

        if ((uint)(*(int*)((nint)cell + 68)) >= fVisibility) {
            visible = 1;
        } else {
            visible = 0;
        }

        bool result = visible != 0;
        return result;
    }

    /// <summary>
    /// Zeroes exactly 88 bytes and returns the same pointer, so InitGrArray can clear its embedded
    /// stored cells in place.
    /// </summary>
    internal static unsafe TStoredCell* ClearStoredCell(TStoredCell* storedCell) {
        memset((void*)storedCell, 0, 88u);
        return storedCell;
    }

    /// <summary>
    /// Zeroes the count (0), scan start (4), scan end (8), cursor (12) and row pointer (16), then
    /// clears the two 88-byte stored cells at 24 and 112; the second begins where the first ends.
    /// This must run before ResizeRows, because initRow receives the old count from here.
    /// </summary>
    internal static unsafe TGrArray* InitGrArray(TGrArray* array) {
        *(int*)array = 0;
        *(int*)((nint)array + 4) = 0;
        *(int*)((nint)array + 8) = 0;
        *(int*)((nint)array + 12) = 0;
        *(int*)((nint)array + 16) = 0;
        ClearStoredCell((TStoredCell*)((nint)array + 24));
        ClearStoredCell((TStoredCell*)((nint)array + 112));
        return array;
    }

    /// <summary>
    /// Frees the row at offset 16 using the count at offset 0. freeRow nulls the row pointer, so a
    /// second call frees nothing, but the count at offset 0 is left as it was.
    /// </summary>
    internal static unsafe void FreeGrArrayRows(TGrArray* array) {
        freeRow((TCell***)((nint)array + 16), *(int*)array);
    }

    /// <summary>
    /// initRow receives both the new count and the old count that is still stored. The count at
    /// offset 0 must be overwritten only after this call; otherwise initRow would see the new size
    /// twice.
    /// </summary>
    internal static unsafe void ResizeRows(TGrArray* array, int nCellCnt) {
        initRow((TCell***)((nint)array + 16), nCellCnt, *(int*)array);
        *(int*)array = nCellCnt;
    }

    /// <summary>
    /// Clears the cells of the row. Unlike FreeGrArrayRows, it leaves the row buffer allocated.
    /// </summary>
    internal static unsafe void ClearRows(TGrArray* array) {
        clearRow((TCell**)*(int*)((nint)array + 16), *(int*)array);
    }

    /// <summary>
    /// Positions outside 0..count-1 return null. Otherwise the cursor at offset 12 is pointed at
    /// slot nPos, FindVisibleCellFromCursor searches from there, and the old cursor is written
    /// back, so the array's cursor ends as it was found. For example, nPos 3 puts the cursor 12
    /// bytes past the row base.
    /// </summary>
    internal static unsafe TCell* GetCellAtPosition(TGrArray* array, int nPos, uint fVisibility) {
        TCell* result;

        if (nPos < 0 || nPos >= *(int*)array) {
            result = null;
        } else {
            TCell* found;
            // The cursor is saved because FindVisibleCellFromCursor takes no position argument and
            // reads the position from this shared field, so the field must hold nPos only for the
            // duration of the search.
            TCell** savedCursor = (TCell**)*(int*)((nint)array + 12);

            *(int*)((nint)array + 12) = unchecked(*(int*)((nint)array + 16) + nPos * 4);
            found = FindVisibleCellFromCursor(array, fVisibility);
            *(int*)((nint)array + 12) = unchecked((int)savedCursor);
            result = found;
        }

        return result;
    }

    /// <summary>
    /// Uses the same save, point, search and restore pattern as GetCellAtPosition, but searches
    /// with FindVisibleCellBeforeCursor.
    /// </summary>
    internal static unsafe TCell* GetCellAtPositionReverse(TGrArray* array, int nPos, uint fVisibility) {
        TCell* result;

        if (nPos < 0 || nPos >= *(int*)array) {
            result = null;
        } else {
            TCell* found;
            TCell** savedCursor = (TCell**)*(int*)((nint)array + 12);

            *(int*)((nint)array + 12) = unchecked(*(int*)((nint)array + 16) + nPos * 4);
            found = FindVisibleCellBeforeCursor(array, fVisibility);
            *(int*)((nint)array + 12) = unchecked((int)savedCursor);
            result = found;
        }

        return result;
    }

    /// <summary>
    /// Clamps into 0..count-1: with count 5, nPos 7 becomes 4 and nPos -3 becomes 0. With count 0
    /// both tests fire and the result is -1, so the count must be checked before the value is used
    /// as an index.
    /// </summary>
    internal static unsafe int ClampPosition(TGrArray* array, int nPos) {

        if (nPos < 0) {
            nPos = 0;
        }

        if (nPos >= *(int*)array) {
            nPos = unchecked(*(int*)array - 1);
        }

        int result = nPos;
        return result;
    }

    /// <summary>
    /// Scans forward from the slot pointer at offset 4, skipping empty slots and cells that fail
    /// IsCellVisible, and stops at the last slot of the row. A zero start pointer returns null. If
    /// the scan stops at the last slot, that slot's content is returned without another visibility
    /// test.
    /// </summary>
    internal static unsafe TCell* FindFirstVisibleCell(TGrArray* array, uint fVisibility) {
        TCell** current;
        TCell* result;

        if (*(int*)((nint)array + 4) == 0) {
            result = null;
        } else {
            current = (TCell**)*(int*)((nint)array + 4);

            while (*(int*)current == 0 || !IsCellVisible((TCell*)*(int*)current, fVisibility)) {
                // The limit is the address of the last slot: the row base plus count*4 minus 4.
                // For a row at base B with 5 cells, the limit is B+16.
                if ((nuint)current >= unchecked((uint)(*(int*)((nint)array + 16) + *(int*)array * 4 - 4))) {
                    break;
                }

                current = (TCell**)((nint)current + 4);
            }

            int found;

            if (current == null) {
                found = 0;
            } else {
                found = *(int*)current;
            }

            result = (TCell*)found;
        }

        return result;
    }

    /// <summary>
    /// Mirrors FindFirstVisibleCell: it starts from the slot pointer at offset 8, walks backward,
    /// stops at the row base stored at offset 16, and returns the cell found there without another
    /// visibility test.
    /// </summary>
    internal static unsafe TCell* FindLastVisibleCell(TGrArray* array, uint fVisibility) {
        TCell** current;
        TCell* result;

        if (*(int*)((nint)array + 8) == 0) {
            result = null;
        } else {
            current = (TCell**)*(int*)((nint)array + 8);

            while (*(int*)current == 0 || !IsCellVisible((TCell*)*(int*)current, fVisibility)) {
                if ((nuint)current <= unchecked((uint)(*(int*)((nint)array + 16)))) {
                    break;
                }

                current = (TCell**)((nint)current - 4);
            }

            int found;

            if (current == null) {
                found = 0;
            } else {
                found = *(int*)current;
            }

            result = (TCell*)found;
        }

        return result;
    }

    /// <summary>
    /// Classifies a span against the band from bottom to top, using the ints at offsets 4 and 8 of
    /// pPoint, and writes their truncated average to yAve. pos is 0 when the offset-8 value is
    /// below bottom, 2 when the offset-4 value is above top, and 1 otherwise; yAve is clamped only
    /// in case 1. Example: values 10 and 30 with bottom 0 and top 15 give an average of 20, then
    /// pos 1 and yAve 15.
    /// </summary>
    internal static unsafe void getPos(TGrPoint* pPoint, int bottom, int top, TPos* pos, int* yAve) {
        *yAve = (*(int*)((nint)pPoint + 4) + *(int*)((nint)pPoint + 8)) / 2;

        if (*(int*)((nint)pPoint + 8) < bottom) {
            *(int*)pos = 0;
        } else if (*(int*)((nint)pPoint + 4) > top) {
            *(int*)pos = 2;
        } else {
            *(int*)pos = 1;
            // Both upper and limited hold min(yAve, top), so the block computes max(bottom,
            // min(yAve, top)); when top is less than bottom, bottom wins.
            int upper;

            if (*yAve < top) {
                upper = *yAve;
            } else {
                upper = top;
            }

            int clamped;

            if (upper > bottom) {
                int limited;

                if (*yAve < top) {
                    limited = *yAve;
                } else {
                    limited = top;
                }

                clamped = limited;
            } else {
                clamped = bottom;
            }

            *yAve = clamped;
        }

    }

    /// <summary>
    /// Does nothing when the row pointer is already null. Otherwise it clears the nCellCnt cells,
    /// frees the buffer with CoTaskMemFree and nulls the pointer, so the buffer has to come from
    /// the COM task allocator.
    /// </summary>
    internal static unsafe void freeRow(TCell*** pRow, int nCellCnt) {
        if (*(int*)pRow != 0) {
            clearRow((TCell**)*(int*)pRow, nCellCnt);
            CoTaskMemFree((void*)*(int*)pRow);
            *(int*)pRow = 0;
        }

    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool setCellData(CellSample* pValue, double rArg, TCell** pRow, int index) {
        initCell((TCell**)((nint)pRow + index * 4));
        TCell* cell = (TCell*)*(int*)((nint)pRow + index * 4);
        uint newFlags;
        bool sameKind = false;
        double extreme;
        int isNewer, isSameKind;
        uint oldFlags;
        bool replace = true;

        // Once the cell holds samples, only the top two bits of the flag words decide. The kinds
        // match when those bits are equal and the top bit is set; otherwise the sample replaces
        // the cell only if its bits are greater. Example: cell 0x80000000 with sample 0xC0000000
        // replaces; sample 0x40000000 over cell 0x80000000 neither replaces nor matches, so only
        // the count changes.
        if (*(int*)((nint)cell + 64) > 0) {
            oldFlags = (uint)(*(int*)((nint)cell + 68) & -1073741824);
            newFlags = (uint)(*(int*)((nint)pValue + 32) & -1073741824);

            if (oldFlags == newFlags && newFlags >= 2147483648u) {
                isSameKind = 1;
            } else {
                isSameKind = 0;
            }

            sameKind = isSameKind != 0;

            if (!sameKind && oldFlags < newFlags) {
                isNewer = 1;
            } else {
                isNewer = 0;
            }

            replace = isNewer != 0;
        }

        *(int*)((nint)cell + 64) = unchecked(*(int*)((nint)cell + 64) + 1);

        // Full overwrite, also taken for the first sample because replace starts true. Four
        // doubles are copied from offsets 0 to 24. The value at 16 or 24 with the larger magnitude
        // goes to 32, with ties going to 24. rArg is stamped on the positions at 40, 48 and 56,
        // and the flag word is copied.
        if (replace) {
            *(double*)cell = *(double*)pValue;
            *(double*)((nint)cell + 8) = *(double*)((nint)pValue + 8);
            *(double*)((nint)cell + 16) = *(double*)((nint)pValue + 16);
            *(double*)((nint)cell + 24) = *(double*)((nint)pValue + 24);

            if (fabs(*(double*)((nint)pValue + 16)) > fabs(*(double*)((nint)pValue + 24))) {
                extreme = *(double*)((nint)pValue + 16);
            } else {
                extreme = *(double*)((nint)pValue + 24);
            }

            *(double*)((nint)cell + 32) = extreme;
            *(double*)((nint)cell + 40) = rArg;
            *(double*)((nint)cell + 48) = rArg;
            *(double*)((nint)cell + 56) = rArg;
            *(int*)((nint)cell + 68) = *(int*)((nint)pValue + 32);
        } else if (sameKind) {
            *(double*)((nint)cell + 8) = *(double*)((nint)pValue + 8);

            // Samples of the same kind accumulate. Offset 8 is overwritten, offset 16 keeps the
            // running minimum and offset 24 the running maximum, each with the rArg where it was
            // reached, and offset 0 keeps its earlier value. Ties also update, so the latest rArg
            // wins.
            if (*(double*)((nint)pValue + 16) <= *(double*)((nint)cell + 16)) {
                *(double*)((nint)cell + 16) = *(double*)((nint)pValue + 16);
                *(double*)((nint)cell + 48) = rArg;
            }

            if (*(double*)((nint)pValue + 24) >= *(double*)((nint)cell + 24)) {
                *(double*)((nint)cell + 24) = *(double*)((nint)pValue + 24);
                *(double*)((nint)cell + 56) = rArg;
            }

            // The peak at 32 takes either new extreme whose magnitude is at least as large, along
            // with its rArg and flags. The offset-24 test runs second, so on a tie it wins.
            // Example: peak -5 with sample values -7 and 7 first stores -7, then 7.
            if (fabs(*(double*)((nint)pValue + 16)) >= fabs(*(double*)((nint)cell + 32))) {
                *(double*)((nint)cell + 32) = *(double*)((nint)pValue + 16);
                *(double*)((nint)cell + 40) = rArg;
                *(int*)((nint)cell + 68) = *(int*)((nint)pValue + 32);
            }

            if (fabs(*(double*)((nint)pValue + 24)) >= fabs(*(double*)((nint)cell + 32))) {
                *(double*)((nint)cell + 32) = *(double*)((nint)pValue + 24);
                *(double*)((nint)cell + 40) = rArg;
                *(int*)((nint)cell + 68) = *(int*)((nint)pValue + 32);
            }
        }

        int firstSample;

        if (*(int*)((nint)cell + 64) == 1) {
            firstSample = 1;
        } else {
            firstSample = 0;
        }

        bool result = firstSample != 0;
        return result;
    }

    internal static unsafe NativeInterop.random_access_iterator_tag* ForwardByteIteratorBase(NativeInterop.random_access_iterator_tag* tag, byte** iterator) {
        NativeInterop.random_access_iterator_tag* result = tag;
        return result;
    }

    internal static unsafe NativeInterop.random_access_iterator_tag* ForwardCellIteratorBase(NativeInterop.random_access_iterator_tag* tag, TCell*** iterator) {
        NativeInterop.random_access_iterator_tag* result = tag;
        return result;
    }

    internal static unsafe byte* UnwrapByteIterator(byte** _It) {
        byte* result;
        NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag = default;

        result = UnwrapByteIteratorBase(_It, baseTag);
        return result;
    }

    internal static unsafe TCell** UnwrapCellIterator(TCell*** _It) {
        TCell** result;
        NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag = default;

        result = UnwrapCellIteratorBase(_It, baseTag);
        return result;
    }

    /// <summary>
    /// Writes *_Val into _Count slots; a zero or negative count writes nothing because the loop
    /// requires 0 &lt; _Count.
    /// </summary>
    internal static unsafe void FillCellRange(TCell** _First, int _Count, TCell** _Val, NativeInterop._Range_checked_iterator_tag checkedTag) {
        for (; 0 < _Count; --_Count) {
            *_First = *_Val;
            _First = unchecked(_First + 1);
        }

    }

    internal static unsafe byte* UnwrapByteIteratorBase(byte** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag) {
        byte* result;

        result = *_It;
        return result;
    }

    internal static unsafe TCell** UnwrapCellIteratorBase(TCell*** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag) {
        TCell** result;

        result = *_It;
        return result;
    }

    /// <summary>
    /// InflateRect grows the rectangle by x on the left and right and by y on the top and bottom;
    /// negative values shrink it. The CRect is passed as a RECT, so their layouts must match.
    /// </summary>
    internal static unsafe void InflateRectangle(WTL.CRect* rect, int x, int y) {
        InflateRect((tagRECT*)rect, x, y);
    }

    /// <summary>
    /// Clears the base graph first. It then frees the buffer at offset 108 with CoTaskMemFree,
    /// nulls that pointer and zeroes the int at 104, so a second call skips the free.
    /// </summary>
    internal static unsafe void ClearGraphPath(CGraphPath* path) {
        ClearGraph((CGraph*)path);

        if (*(int*)((nint)path + 108) != 0) {
            CoTaskMemFree((void*)*(int*)((nint)path + 108));
            *(int*)((nint)path + 108) = 0;
        }

        *(int*)((nint)path + 104) = 0;
    }

    internal static unsafe void GetPathValues(CGraphPath* path, double* dValueX, double* dValueY) {

    }

    internal static unsafe void MapGraphIndex(CGraphPath* path, int nLogIndex, int nPhysIndex) {

    }

    /// <summary>
    /// Saves the dialog's state, then closes it with result 1 and returns 0. The cancel handler
    /// below also saves before closing with 2, so cancelling does not skip the save.
    /// </summary>
    internal static unsafe int OnInformationOk(CInformationMsgDlg* dialog, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) {
        SaveInformationState(dialog);
        EndDialogWithCode((ATL.InformationDialogImpl*)dialog, 1);
        int result = 0;
        return result;
    }

    internal static unsafe int OnInformationCancel(CInformationMsgDlg* dialog, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) {
        SaveInformationState(dialog);
        EndDialogWithCode((ATL.InformationDialogImpl*)dialog, 2);
        int result = 0;
        return result;
    }

    /// <summary>
    /// Sends message 240 with zero parameters to the window whose handle is the wrapper's first
    /// field, and returns the reply.
    /// </summary>
    internal static unsafe int SendDialogMessage(WTL.CheckBoxWrapper* checkBox) {
        int result = SendMessage((HWND__*)*(int*)checkBox, 240u, 0u, 0);
        return result;
    }

    /// <summary>
    /// EndDialog receives the window handle stored at offset 4 of the dialog object, and nRetCode
    /// becomes the modal result.
    /// </summary>
    internal static unsafe int EndDialogWithCode(ATL.InformationDialogImpl* dialog, int nRetCode) {
        int result = EndDialog((HWND__*)*(int*)((nint)dialog + 4), nRetCode);
        return result;
    }

    /// <summary>
    /// Closes with code 2 without saving any state, unlike the information dialog handlers.
    /// </summary>
    internal static unsafe int OnCommentsClose(CLabelCommentsDlg* dialog, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) {
        EndDialogAs((ATL.CommentsDialogImpl*)dialog, 2);
        int result = 0;
        return result;
    }

    /// <summary>
    /// Sends message 197 with nMax as wParam to the window handle held in the wrapper's first
    /// field.
    /// </summary>
    internal static unsafe void SetTextLimit(WTL.FilterWrapper* edit, uint nMax) {
        SendMessage((HWND__*)*(int*)edit, 197u, nMax, 0);
    }

    internal static unsafe int EndDialogAs(ATL.CommentsDialogImpl* dialog, int nRetCode) {
        int result = EndDialog((HWND__*)*(int*)((nint)dialog + 4), nRetCode);
        return result;
    }

    /// <summary>
    /// Zeroes the four rectangle coordinates and the int after them at offset 16, then returns the
    /// same pointer.
    /// </summary>
    internal static unsafe TRectImage* ResetImageRect(TRectImage* image) {
        SetRectangle((WTL.CRect*)image, 0, 0, 0, 0);
        *(int*)((nint)image + 16) = 0;
        return image;
    }

    /// <summary>
    /// Returns an interior pointer into the label, usable only while the label itself stays alive.
    /// </summary>
    internal static unsafe WTL.CRect* GetLabelRect(CLabel* label) {
        WTL.CRect* result = (WTL.CRect*)((nint)label + 56);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLabelMarked(CLabel* label) {
        int marked;

        if (*(int*)((nint)label + 44) != 0) {
            marked = 1;
        } else {
            marked = 0;
        }

        bool result = marked != 0;
        return result;
    }

    /// <summary>
    /// Builds an iterator at the pointer stored at offset 12 of the vector, which the iterator
    /// checks treat as begin; ReserveCapacityByEnd uses offset 16, the end.
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator2* ReserveCapacityByBegin(NativeInterop.NativeVector* vector, NativeInterop.VectorIterator2* iterator) {
        InitVectorIterator(iterator, (ATL.NativeCopyHelper*)*(int*)((nint)vector + 12), (NativeInterop._Container_base_aux*)vector);
        NativeInterop.VectorIterator2* result = iterator;
        return result;
    }

    internal static unsafe NativeInterop.VectorIterator2* ReserveCapacityByEnd(NativeInterop.NativeVector* vector, NativeInterop.VectorIterator2* iterator) {
        InitVectorIterator(iterator, (ATL.NativeCopyHelper*)*(int*)((nint)vector + 16), (NativeInterop._Container_base_aux*)vector);
        NativeInterop.VectorIterator2* result = iterator;
        return result;
    }

    /// <summary>
    /// Before the dereference, reports through the CRT invalid-parameter handler if the iterator
    /// has no container or its position is at or past the container's end at offset 16.
    /// </summary>
    internal static unsafe ATL.NativeCopyHelper* GetIteratorValue(NativeInterop.VectorIterator2* iterator) {

        if (!HasContainer((NativeInterop._Iterator_base_aux*)iterator)) {
            _invalid_parameter_noinfo();
        }

        if ((uint)(*(int*)((nint)iterator + 4)) >= (uint)(*(int*)((nint)GetContainer((NativeInterop._Iterator_base_aux*)iterator) + 16))) {
            _invalid_parameter_noinfo();
        }

        ATL.NativeCopyHelper* result = (ATL.NativeCopyHelper*)*(int*)((nint)iterator + 4);
        return result;
    }

    /// <summary>
    /// Stores the handle without deleting any earlier one; AssignBrush is the path that deletes the
    /// old object.
    /// </summary>
    internal static unsafe WTL.BrushHandle* SetBrushHandle(WTL.BrushHandle* brush, HBRUSH__* hBrush) {
        *(int*)brush = unchecked((int)hBrush);
        return brush;
    }

    /// <summary>
    /// Deletes only a non-null handle; DeleteBrush nulls the field when the delete succeeds.
    /// </summary>
    internal static unsafe void ReleaseBrush(WTL.BrushHandle* brush) {

        if (*(int*)brush != 0) {
            DeleteBrush(brush);
        }

    }

    /// <summary>
    /// Forwards to ReplaceBrush and returns the same wrapper.
    /// </summary>
    internal static unsafe WTL.BrushHandle* AssignBrush(WTL.BrushHandle* brush, HBRUSH__* hBrush) {
        ReplaceBrush(brush, hBrush);
        WTL.BrushHandle* result = brush;
        return result;
    }

    internal static unsafe HBRUSH__* GetBrushHandle(WTL.BrushHandle* brush) {
        HBRUSH__* result = (HBRUSH__*)*(int*)brush;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBrushNull(WTL.BrushHandle* brush) {
        int isNull;

        if (*(int*)brush == 0) {
            isNull = 1;
        } else {
            isNull = 0;
        }

        bool result = isNull != 0;
        return result;
    }

    internal static unsafe ATL.NativeCopyHelper* AppendChars(ATL.NativeCopyHelper* text, char* pch, int nLength, ATL.IAtlStringMgr* pStringMgr) {
        InitStringData((ATL.AtlFontRef*)text, pch, nLength, pStringMgr);
        return text;
    }

    /// <summary>
    /// Runs the same checks as GetIteratorValue, then moves forward one 4-byte slot. A step
    /// starting at end is rejected, but a step landing on end is allowed.
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator2* AdvanceIterator(NativeInterop.VectorIterator2* iterator) {

        if (!HasContainer((NativeInterop._Iterator_base_aux*)iterator)) {
            _invalid_parameter_noinfo();
        }

        if ((uint)(*(int*)((nint)iterator + 4)) >= (uint)(*(int*)((nint)GetContainer((NativeInterop._Iterator_base_aux*)iterator) + 16))) {
            _invalid_parameter_noinfo();
        }

        *(int*)((nint)iterator + 4) = unchecked(*(int*)((nint)iterator + 4) + 4);
        NativeInterop.VectorIterator2* result = iterator;
        return result;
    }

    /// <summary>
    /// Deletes the old GDI object only when it is non-null and differs from hBrush, so reassigning
    /// the same handle keeps it alive. The new handle is stored either way.
    /// </summary>
    internal static unsafe void ReplaceBrush(WTL.BrushHandle* brush, HBRUSH__* hBrush) {

        if (*(int*)brush != 0 && !(*(int*)brush == (nint)hBrush)) {
            DeleteObject((void*)*(int*)brush);
        }

        *(int*)brush = unchecked((int)hBrush);
    }

    /// <summary>
    /// Clears the stored handle only when DeleteObject reports success, so after a failed delete
    /// the wrapper still holds the handle.
    /// </summary>
    internal static unsafe int DeleteBrush(WTL.BrushHandle* brush) {
        int deleted = DeleteObject((void*)*(int*)brush);

        if (deleted != 0) {
            *(int*)brush = 0;
        }

        int result = deleted;
        return result;
    }

    /// <summary>
    /// Example: 5 plus 3 writes 8 and returns 0. int.MaxValue - 1 plus 2 fails the test, since 1
    /// &lt; 2, so it returns 0x80070057 and leaves *ptResult untouched.
    /// </summary>
    internal static unsafe int AddIntChecked(int* ptResult, int tLeft, int tRight) {
        int result;

        if (unchecked(int.MaxValue - tLeft) < tRight) {
            result = unchecked((int)0x80070057u);
        } else {
            *ptResult = unchecked(tLeft + tRight);
            result = 0;
        }

        return result;
    }

    /// <summary>
    /// Splits a packed 32-bit value into a point. The low 16 bits become x and the high 16 bits
    /// become y, each sign-extended through short, so 0xFFFF0005 gives x 5 and y -1.
    /// </summary>
    internal static unsafe WTL.CPoint* SetPointFromDword(WTL.CPoint* point, uint dwPoint) {
        *(int*)point = unchecked((short)(dwPoint & 65535u));
        *(int*)((nint)point + 4) = unchecked((short)(dwPoint >> 16 & 65535u));
        return point;
    }

    internal static unsafe void SetSize(WTL.CSize* size, int CX, int CY) {
        *(int*)size = CX;
        *(int*)((nint)size + 4) = CY;
    }

    /// <summary>
    /// Finds entry dwResID in a resource of type 6 that is laid out in blocks of 16 entries. The
    /// block name is (dwResID &gt;&gt; 4) + 1, passed as an integer identifier, and the entry is
    /// the low 4 bits; for example, id 35 reads block 3, entry 3. Returns 65535 for a null module,
    /// GetLastError when the block cannot be found or loaded, and 0 after copying.
    /// </summary>
    internal static unsafe uint loadLocaleStr(HINSTANCE__* hInst, ushort wLang, uint dwResID, char* wszDst, ushort wLen) {
        uint length;
        char* text;

        uint index, result;

        if (hInst == null) {
            result = 65535u;
        } else {
            void* resourceData = null;
            HRSRC__* resource;
            uint entry;

            char* blockName;

            uint block = (dwResID >> 4) + 1u;

            blockName = (char*)(ushort)block;

            resource = FindResourceExW(hInst, 6, blockName, wLang);

            if (resource != null) {
                resourceData = LoadResource(hInst, resource);
            }

            if (resourceData != null) {
                text = (char*)LockResource(resourceData);
                entry = dwResID & 15u;
                length = 0u;

                // Each entry is a 16-bit length followed by that many UTF-16 chars. Each pass
                // skips the chars of the previous entry, then reads a length and steps past it.
                // After the loop, text points at the wanted entry's chars and length holds its
                // length.
                for (index = 0u; index <= entry; ++index) {
                    if (index != 0u) {
                        text = text + length;
                    }

                    length = *(ushort*)text;
                    text = text + 1;
                }

                uint copied;

                // The copy is cut to at most wLen chars and a terminator is written after them, so
                // wszDst needs room for wLen + 1 chars. An empty entry yields just the terminator.
                if (length < wLen) {
                    copied = length;
                } else {
                    copied = wLen;
                }

                length = copied;

                CopyChars(text, text + length, wszDst);

                *(short*)(wszDst + length) = 0;
                result = 0u;
            } else {
                result = GetLastError();
            }
        }

        return result;
    }

    internal static unsafe char* UnwrapCharIterator(char** _It) {
        char* result;
        NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag = default;

        result = UnwrapCharIteratorBase(_It, baseTag);
        return result;
    }

    internal static unsafe NativeInterop.random_access_iterator_tag* ForwardCharIteratorBase(NativeInterop.random_access_iterator_tag* tag, char** first, char** last) {
        NativeInterop.random_access_iterator_tag* result = tag;
        return result;
    }

    internal static unsafe NativeInterop._Scalar_ptr_iterator_tag MakeScalarTag(char** first, char** last) {
        NativeInterop._Scalar_ptr_iterator_tag result, tag = default;

        result = tag;
        return result;
    }

    /// <summary>
    /// The char count is the byte distance shifted right by 1. The copy goes through memmove_s, and
    /// the result is _Dest advanced by count chars; for example, 3 chars end 6 bytes past _Dest.
    /// </summary>
    internal static unsafe char* CopyCharsForward(char* _First, char* _Last, char* _Dest, NativeInterop.random_access_iterator_tag iteratorTag, NativeInterop._Scalar_ptr_iterator_tag pointerTag, NativeInterop._Range_checked_iterator_tag checkedTag) {
        int count = (int)((nint)_Last - (nint)_First >> 1);
        char* result;
        char* end = (char*)((nint)_Dest + count * 2);

        if (count > 0) {
            memmove_s((void*)_Dest, unchecked((uint)(count * 2)), (void*)_First, unchecked((uint)(count * 2)));
        }

        result = end;
        return result;
    }

    internal static unsafe char* UnwrapCharIteratorBase(char** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag baseTag) {
        char* result;

        result = *_It;
        return result;
    }

    /// <summary>
    /// Returns an interior pointer 8 bytes into the picture object.
    /// </summary>
    internal static unsafe NativeInterop.PictIndexHolder* GetPictBase(CPict* pict) {
        NativeInterop.PictIndexHolder* result = (NativeInterop.PictIndexHolder*)((nint)pict + 8);
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPictFlagSet(CPict* pict) {
        bool result = *(byte*)((nint)pict + 40) != 0;
        return result;
    }

    internal static unsafe void Draw3DPict(C3DPict* pict, DeviceContext* hDC) {

    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShouldShowScrollbar(C3DPict* pict) {
        int show;

        // Both conditions must hold: the flag byte at 180 is nonzero and GetPictIndex reports more
        // than one.
        if (*(byte*)((nint)pict + 180) != 0 && GetPictIndex((CPict*)pict) > 1) {
            show = 1;
        } else {
            show = 0;
        }

        bool result = show != 0;
        return result;
    }

    /// <summary>
    /// Projects pt.y onto a slanted line. offsetY is pt.y minus the int at offset 140, and gridX is
    /// the int at 136 plus offsetY scaled by the ratio of the ints at 200 and 204, truncated. The
    /// point snaps, with x set to gridX + 3, when x is within xShift of gridX and offsetY lies more
    /// than 8 inside 0 to (int at 204)*(GetPictIndex - 1). Example: base (100, 50), ratio 10/20,
    /// index 3, point (112, 70), xShift 5: offsetY 20, gridX 110, limit 32, so x becomes 113.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TrySnapToGrid(C3DPict* pict, WTL.CPoint* pt, int xShift) {
        int offsetY = *(int*)((nint)pt + 4) - *(int*)((nint)pict + 136 + 4);
        bool snapped;
        int near;

        int gridX = *(int*)((nint)pict + 136) + (int)((double)offsetY * (double)(*(int*)((nint)pict + 200)) / *(int*)((nint)pict + 200 + 4));

        if (AbsoluteValue(unchecked(gridX - *(int*)pt)) <= xShift && offsetY > 8 && offsetY < unchecked(*(int*)((nint)pict + 200 + 4) * (GetPictIndex((CPict*)pict) - 1) - 8)) {
            near = 1;
        } else {
            near = 0;
        }

        snapped = near != 0;

        if (snapped) {
            *(int*)pt = unchecked(gridX + 3);
        }

        bool result = snapped;
        return result;
    }

    /// <summary>
    /// Builds an iterator at the vector's begin pointer (offset 12); the End variant below uses
    /// offset 16.
    /// </summary>
    internal static unsafe NativeInterop.GraphVectorIterator* ReserveVectorCapacityByBegin(NativeInterop.PictIndexHolder* vector, NativeInterop.GraphVectorIterator* iterator) {
        AssignVectorIterator(iterator, (CGraph**)*(int*)((nint)vector + 12), (NativeInterop._Container_base_aux*)vector);
        NativeInterop.GraphVectorIterator* result = iterator;
        return result;
    }

    internal static unsafe NativeInterop.GraphVectorIterator* ReserveVectorCapacityByEnd(NativeInterop.PictIndexHolder* vector, NativeInterop.GraphVectorIterator* iterator) {
        AssignVectorIterator(iterator, (CGraph**)*(int*)((nint)vector + 16), (NativeInterop._Container_base_aux*)vector);
        NativeInterop.GraphVectorIterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Initializes the reverse iterator from the copy of _Right passed by value.
    /// </summary>
    internal static unsafe NativeInterop.GraphReverseIterator* AssignVector(NativeInterop.GraphReverseIterator* reverse, NativeInterop.GraphVectorIterator _Right) {
        InitReverseIterator((NativeInterop.GraphReverseIteratorBase*)reverse, _Right);
        return reverse;
    }

    /// <summary>
    /// Steps the wrapped forward iterator back one slot through ClearVectorRange and
    /// RetreatVectorIterator, which is how this reverse iterator advances; DecrementIterator
    /// rejects a step from begin.
    /// </summary>
    internal static unsafe NativeInterop.GraphReverseIterator* ClearVector(NativeInterop.GraphReverseIterator* reverse) {
        ClearVectorRange((NativeInterop.GraphReverseIteratorBase*)reverse);
        NativeInterop.GraphReverseIterator* result = reverse;
        return result;
    }

    internal static unsafe CGraph** GetVectorElement(NativeInterop.GraphVectorIterator* iterator) {
        CGraph** result = GetIteratorElement((NativeInterop.GraphConstIterator*)iterator);
        return result;
    }

    internal static unsafe NativeInterop.GraphVectorIterator* RetreatVectorIterator(NativeInterop.GraphVectorIterator* iterator) {
        DecrementIterator((NativeInterop.GraphConstIterator*)iterator);
        NativeInterop.GraphVectorIterator* result = iterator;
        return result;
    }

    internal static unsafe NativeInterop.GraphVectorIterator* AssignVectorIterator(NativeInterop.GraphVectorIterator* iterator, CGraph** _Ptr, NativeInterop._Container_base_aux* _Pvector) {
        SetIteratorPointer((NativeInterop.GraphConstIterator*)iterator, _Ptr, _Pvector);
        return iterator;
    }

    /// <summary>
    /// Reports through the invalid-parameter handler when the iterator has no container or its
    /// position is at or past end, then returns the slot pointer.
    /// </summary>
    internal static unsafe CGraph** GetIteratorElement(NativeInterop.GraphConstIterator* iterator) {

        if (!HasContainer((NativeInterop._Iterator_base_aux*)iterator)) {
            _invalid_parameter_noinfo();
        }

        if ((uint)(*(int*)((nint)iterator + 4)) >= (uint)(*(int*)((nint)GetContainer((NativeInterop._Iterator_base_aux*)iterator) + 16))) {
            _invalid_parameter_noinfo();
        }

        CGraph** result = (CGraph**)*(int*)((nint)iterator + 4);
        return result;
    }

    /// <summary>
    /// Rejects a step back when the position is at or before begin (offset 12), then moves back 4
    /// bytes.
    /// </summary>
    internal static unsafe NativeInterop.GraphConstIterator* DecrementIterator(NativeInterop.GraphConstIterator* iterator) {

        if (!HasContainer((NativeInterop._Iterator_base_aux*)iterator)) {
            _invalid_parameter_noinfo();
        }

        if ((uint)(*(int*)((nint)iterator + 4)) <= (uint)(*(int*)((nint)GetContainer((NativeInterop._Iterator_base_aux*)iterator) + 12))) {
            _invalid_parameter_noinfo();
        }

        *(int*)((nint)iterator + 4) = unchecked(*(int*)((nint)iterator + 4) - 4);
        NativeInterop.GraphConstIterator* result = iterator;
        return result;
    }

    internal static unsafe NativeInterop.GraphReverseIteratorBase* ClearVectorRange(NativeInterop.GraphReverseIteratorBase* reverse) {
        RetreatVectorIterator((NativeInterop.GraphVectorIterator*)reverse);
        NativeInterop.GraphReverseIteratorBase* result = reverse;
        return result;
    }

    /// <summary>
    /// Resets the iterator's base first, then requires a non-null container with begin ≤ _Ptr ≤
    /// end; end itself is accepted, so an end iterator can be formed. The container and position
    /// are stored only after these checks.
    /// </summary>
    internal static unsafe NativeInterop.GraphConstIterator* SetIteratorPointer(NativeInterop.GraphConstIterator* iterator, CGraph** _Ptr, NativeInterop._Container_base_aux* _Pvector) {
        ResetIteratorBase((NativeInterop.GraphIteratorBase*)iterator);

        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)(nint)_Ptr || !((nuint)(nint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16)))) {
            _invalid_parameter_noinfo();
        }

        AdoptContainer((NativeInterop._Iterator_base_aux*)iterator, _Pvector);
        *(int*)((nint)iterator + 4) = unchecked((int)_Ptr);
        return iterator;
    }

    internal static unsafe NativeInterop.GraphIteratorBase* ResetIteratorBase(NativeInterop.GraphIteratorBase* iterator) {
        ResetIteratorAux((NativeInterop.GraphIteratorAux*)iterator);
        return iterator;
    }

    internal static unsafe NativeInterop.GraphIteratorAux* ResetIteratorAux(NativeInterop.GraphIteratorAux* iterator) {
        InitIteratorBase((NativeInterop._Iterator_base_aux*)iterator);
        return iterator;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqualsVector(NativeInterop.GraphReverseIterator* _Left, NativeInterop.GraphReverseIterator* _Right) {
        int differs;

        if (!EqualsVector(_Left, _Right)) {
            differs = 1;
        } else {
            differs = 0;
        }

        bool result = differs != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EqualsVector(NativeInterop.GraphReverseIterator* _Left, NativeInterop.GraphReverseIterator* _Right) {
        bool result = EqualsReverseIterator((NativeInterop.GraphReverseIteratorBase*)_Left, (NativeInterop.GraphReverseIteratorBase*)_Right);
        return result;
    }

    /// <summary>
    /// Reports through the invalid-parameter handler when the left iterator has no container or the
    /// two belong to different containers, then compares the raw positions at offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameIterator(NativeInterop.GraphConstIterator* iterator, NativeInterop.GraphConstIterator* _Right) {

        if (!HasContainer((NativeInterop._Iterator_base_aux*)iterator) || !IsSameContainer((NativeInterop._Iterator_base_aux*)iterator, (NativeInterop._Iterator_base_aux*)_Right)) {
            _invalid_parameter_noinfo();
        }

        int same;

        if (*(int*)((nint)iterator + 4) == *(int*)((nint)_Right + 4)) {
            same = 1;
        } else {
            same = 0;
        }

        bool result = same != 0;
        return result;
    }

    /// <summary>
    /// Swaps left with right and top with bottom as needed so that left ≤ right and top ≤ bottom;
    /// for example, (10, 40, 2, 5) becomes (2, 5, 10, 40).
    /// </summary>
    internal static unsafe void NormalizeRect(WTL.CRect* rect) {
        int swap;

        if (*(int*)rect > *(int*)((nint)rect + 8)) {
            swap = *(int*)rect;
            *(int*)rect = *(int*)((nint)rect + 8);
            *(int*)((nint)rect + 8) = swap;
        }

        if (*(int*)((nint)rect + 4) > *(int*)((nint)rect + 12)) {
            swap = *(int*)((nint)rect + 4);
            *(int*)((nint)rect + 4) = *(int*)((nint)rect + 12);
            *(int*)((nint)rect + 12) = swap;
        }

    }

    internal static unsafe double GetLabelValue2(CLabel* label) {
        double result = *(double*)((nint)label + 88);
        return result;
    }

    /// <summary>
    /// Writes a one-byte bool at offset 77, which is a different field from the byte at offset 40
    /// that IsPictFlagSet reads.
    /// </summary>
    internal static unsafe void SetPictFlag(CPict* pict, [MarshalAs(UnmanagedType.U1)] bool fValue) {
        *(bool*)((nint)pict + 77) = fValue;
    }
}
