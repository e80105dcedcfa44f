/*
 * Pointer-offset helpers over native memory laid out as fixed structures. The first group runs a
 * contiguous array of 144-byte CScalesAxesData elements. The container keeps its begin pointer at
 * offset 12 and its end pointer at offset 16, and its allocator part sits at offset 8. Checked
 * iterators hold their current element pointer at offset 4, and out-of-range use is sent to
 * _invalid_parameter_noinfo. The other methods read or write fixed offsets in UI option, picture,
 * axis, pane, line and label attribute blocks. They also move ownership of BSTRs, VARIANTs,
 * handles and registry keys, split time values into units and carry overflow, and copy or join
 * strings.
 */
using System.Runtime.InteropServices;
using NativeInterop;

internal partial class Module1 {
    /// <summary>
    /// Checks _Pos against lxj(vector), then adds _Pos * 144 to the begin pointer at offset 12. For
    /// example, _Pos 2 gives begin + 288.
    /// </summary>
    internal static unsafe CScalesAxesData* ElementAt(kq* vector, uint _Pos) {
        if (_Pos >= lxj(vector)) {
            _invalid_parameter_noinfo();
        }
        CScalesAxesData* result = (CScalesAxesData*)(*(byte**)((byte*)vector + 12) + (int)(_Pos * 144u));
        return result;
    }

    /// <summary>
    /// Treats a 144-byte element as two 72-byte CScaleAxeData halves and runs mqu on the half at
    /// offset 0 and on the half at offset 72.
    /// </summary>
    internal static unsafe CScalesAxesData* InitAxesPair(CScalesAxesData* data) {
        mqu((CScaleAxeData*)data);
        mqu((CScaleAxeData*)((byte*)data + 72));
        return data;
    }

    /// <summary>
    /// Positions the iterator on the pointer at offset 12, the same begin pointer ElementAt and
    /// Size use, whatever the method name says.
    /// </summary>
    internal static unsafe ks* ResizeToSize(kq* vector, ks* iterator) {
        SetRange(iterator, *(CScalesAxesData**)((byte*)vector + 12), (_Container_base_aux*)vector);
        return iterator;
    }

    /// <summary>
    /// Positions the iterator on the pointer at offset 16, which Size uses as the end of the used
    /// range. Since SeekTo accepts a pointer equal to that end, this position passes the check.
    /// </summary>
    internal static unsafe ks* ResizeToCapacity(kq* vector, ks* iterator) {
        SetRange(iterator, *(CScalesAxesData**)((byte*)vector + 16), (_Container_base_aux*)vector);
        return iterator;
    }

    /// <summary>
    /// A null begin pointer means an empty container, and 0 is returned without reading offset 16.
    /// Otherwise the byte distance is divided by 144, so a 432-byte span gives 3.
    /// </summary>
    internal static unsafe uint Size(kq* vector) {
        byte* first = *(byte**)((byte*)vector + 12);
        int count;
        if (first == null) {
            count = 0;
        } else {
            count = (int)((*(byte**)((byte*)vector + 16) - first) / 144);
        }
        uint result = (uint)count;
        return result;
    }

    /// <summary>
    /// Passes the allocator part at offset 8. DestroyRange, FillRange and CopyRange hand the same
    /// address to their helpers.
    /// </summary>
    internal static unsafe uint MaxSize(kq* vector) {
        uint result = MaxElementCount((Relay*)((byte*)vector + 8));
        return result;
    }

    internal static unsafe void DestroyRange(kq* vector, CScalesAxesData* _First, CScalesAxesData* _Last) {
        lym(_First, _Last, (Relay*)((byte*)vector + 8));
    }

    /// <summary>
    /// lyn fills _Count elements starting at _Ptr, and the returned pointer is just past the last
    /// one. For _Count 3 that is _Ptr + 432 bytes.
    /// </summary>
    internal static unsafe CScalesAxesData* FillRange(kq* vector, CScalesAxesData* _Ptr, uint _Count, CScalesAxesData* _Val) {
        lyn(_Ptr, _Count, _Val, (Relay*)((byte*)vector + 8));
        CScalesAxesData* result = (CScalesAxesData*)((byte*)_Ptr + (int)(_Count * 144u));
        return result;
    }

    /// <summary>
    /// The allocator and _Count are ignored, and the whole buffer goes to delete.
    /// </summary>
    internal static unsafe void FreeBuffer(Relay* allocator, CScalesAxesData* _Ptr, uint _Count) {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// The allocator is ignored. The count and a typed null pointer are handed to lyo, whose result
    /// is returned unchanged.
    /// </summary>
    internal static unsafe CScalesAxesData* AllocateBuffer(Relay* allocator, uint _Count) {
        CScalesAxesData* result = lyo(_Count, (CScalesAxesData*)null);
        return result;
    }

    internal static unsafe ks* SetRange(ks* iterator, CScalesAxesData* _Ptr, _Container_base_aux* _Pvector) {
        SeekTo((kh*)iterator, _Ptr, _Pvector);
        return iterator;
    }

    internal static unsafe ks* AdvanceVector(ks* iterator, int _Off) {
        AdvanceBy((kh*)iterator, _Off);
        return iterator;
    }

    /// <summary>
    /// Returns the negation of IsEqual, so it performs the same validity checks.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool NotEqual(kh* iterator, kh* _Right) {
        return !IsEqual(iterator, _Right);
    }

    /// <summary>
    /// Always yields the fixed constant, because the 1 fallback applies only when that constant is
    /// zero.
    /// </summary>
    internal static unsafe uint MaxElementCount(Relay* allocator) {
        uint count = 29826161u;
        uint result;
        if (0u < count) {
            result = count;
        } else {
            result = 1u;
        }
        return result;
    }

    /// <summary>
    /// Validates the iterator first. _Ptr must then lie between the container's begin at 12 and end
    /// at 16, end included, or _invalid_parameter_noinfo is called. After that the iterator is
    /// attached to the container by luj, and _Ptr is stored at offset 4.
    /// </summary>
    internal static unsafe kh* SeekTo(kh* iterator, CScalesAxesData* _Ptr, _Container_base_aux* _Pvector) {
        ValidateWrapper((kw*)iterator);
        if (_Pvector == null || *(byte**)((byte*)_Pvector + 12) > (byte*)_Ptr || (byte*)_Ptr > *(byte**)((byte*)_Pvector + 16)) {
            _invalid_parameter_noinfo();
        }
        luj((_Iterator_base_aux*)iterator, _Pvector);
        *(CScalesAxesData**)((byte*)iterator + 4) = _Ptr;
        return iterator;
    }

    /// <summary>
    /// The iterator must pass lum. The new pointer is the current one plus _Off * 144 and must stay
    /// within begin and end of the container returned by luk. For example, _Off -1 on the first
    /// element falls below begin and triggers _invalid_parameter_noinfo, while moving onto the end
    /// pointer is accepted.
    /// </summary>
    internal static unsafe kh* AdvanceBy(kh* iterator, int _Off) {
        if (!lum((_Iterator_base_aux*)iterator)) {
            _invalid_parameter_noinfo();
        }
        byte* target = *(byte**)((byte*)iterator + 4) + _Off * 144;
        if (target > *(byte**)((byte*)luk((_Iterator_base_aux*)iterator) + 16) || target < *(byte**)((byte*)luk((_Iterator_base_aux*)iterator) + 12)) {
            _invalid_parameter_noinfo();
        }
        *(byte**)((byte*)iterator + 4) = target;
        return iterator;
    }

    /// <summary>
    /// Both iterators must pass lum and lul before their stored pointers at offset 4 are compared
    /// for identity.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqual(kh* iterator, kh* _Right) {
        if (!lum((_Iterator_base_aux*)iterator) || !lul((_Iterator_base_aux*)iterator, (_Iterator_base_aux*)_Right)) {
            _invalid_parameter_noinfo();
        }
        return *(byte**)((byte*)iterator + 4) == *(byte**)((byte*)_Right + 4);
    }

    /// <summary>
    /// Chains to ValidateIterator and then lui. SeekTo runs this before its range check.
    /// </summary>
    internal static unsafe kw* ValidateWrapper(kw* iterator) {
        ValidateIterator((kx*)iterator);
        return iterator;
    }

    internal static unsafe kx* ValidateIterator(kx* iterator) {
        lui((_Iterator_base_aux*)iterator);
        return iterator;
    }

    /// <summary>
    /// Passes the allocator part at offset 8 and returns whatever lyt returns.
    /// </summary>
    internal static unsafe CScalesAxesData* CopyRange(kq* vector, CScalesAxesData* _First, CScalesAxesData* _Last, CScalesAxesData* _Ptr) {
        CScalesAxesData* result = lyt(_First, _Last, _Ptr, (Relay*)((byte*)vector + 8));
        return result;
    }

    /// <summary>
    /// Forwards to the tag overload, which just dereferences _It.
    /// </summary>
    internal static unsafe CScalesAxesData* Unwrap(CScalesAxesData** _It) {
        CScalesAxesData* result = Unwrap(_It, default(_Unchanged_checked_iterator_base_type_tag));
        return result;
    }

    /// <summary>
    /// These category helpers return their tags without reading the pointer arguments.
    /// </summary>
    internal static unsafe random_access_iterator_tag* IteratorCategory(random_access_iterator_tag* tag, CScalesAxesData** first, CScalesAxesData** last) {
        return tag;
    }

    internal static unsafe _Nonscalar_ptr_iterator_tag PtrCategory(CScalesAxesData** first, CScalesAxesData** last) {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    internal static unsafe _Undefined_move_tag MoveCategory(CScalesAxesData** first) {
        return default(_Undefined_move_tag);
    }

    /// <summary>
    /// Steps through [_First, _Last) in 144-byte strides, calling DestroyAt for each element.
    /// DestroyAt ends in DestroyNoop, whose body is empty, so no element memory changes. The loop
    /// stops only on exact equality, so _Last must be a whole number of strides from _First.
    /// </summary>
    internal static unsafe void DestroyElements(CScalesAxesData* _First, CScalesAxesData* _Last, Relay* _Al, _Nonscalar_ptr_iterator_tag tag) {
        while (_First != _Last) {
            DestroyAt(_Al, _First);
            _First = (CScalesAxesData*)((byte*)_First + 144);
        }
    }

    /// <summary>
    /// Construction is delegated entirely to lzd, and the allocator is not used.
    /// </summary>
    internal static unsafe void ConstructAt(Relay* allocator, CScalesAxesData* _Ptr, CScalesAxesData* _Val) {
        lzd(_Ptr, _Val);
    }

    internal static unsafe void DestroyAt(Relay* allocator, CScalesAxesData* _Ptr) {
        DestroyNoop(_Ptr);
    }

    internal static unsafe CScalesAxesData* Unwrap(CScalesAxesData** _It, _Unchanged_checked_iterator_base_type_tag tag) {
        return *_It;
    }

    internal static unsafe CScalesAxesData* MoveRange(CScalesAxesData* _First, CScalesAxesData* _Last, CScalesAxesData* _Dest, Relay* _Al, _Undefined_move_tag moveTag, _Range_checked_iterator_tag rangeTag) {
        CScalesAxesData* result = lzf(_First, _Last, _Dest, _Al);
        return result;
    }

    internal static unsafe void DestroyNoop(CScalesAxesData* _Ptr) {
    }

    /// <summary>
    /// Ignores size and returns _Where, so construction happens in memory the caller already owns.
    /// </summary>
    internal static unsafe void* PlacementNew(uint size, void* _Where) {
        return _Where;
    }

    /// <summary>
    /// Reads the first int of the font and reinterprets it as unsigned, so a negative height such
    /// as -12 comes back as 4294967284.
    /// </summary>
    internal static unsafe uint GetFontHeight(CLogFont* pFont) {
        uint result = (uint)(*(int*)pFont);
        return result;
    }

    /// <summary>
    /// Reads the int at offset 12 of the pen as unsigned, with the same reinterpretation of
    /// negative values as GetFontHeight.
    /// </summary>
    internal static unsafe uint GetPenWidth(CLogPen* pLogPen) {
        uint result = (uint)(*(int*)((byte*)pLogPen + 12));
        return result;
    }

    internal static unsafe int GetStgSize(CStgParams* pStgParams) {
        return *(int*)((byte*)pStgParams + 8);
    }

    internal static unsafe int GetUserAttrValue(TndVO_UserAttrDev* pDev) {
        return *(int*)((byte*)pDev + 16);
    }

    internal static unsafe void SetUserAttrValue(TndVO_UserAttrDev* pDev, int value) {
        *(int*)((byte*)pDev + 16) = value;
    }

    /// <summary>
    /// The mark count lives at offset 32, the same slot SetAxeMarkCount writes.
    /// </summary>
    internal static unsafe int GetAxeMarkCount(TndVO_AxeAttr* pAxeAttr) {
        return *(int*)((byte*)pAxeAttr + 32);
    }

    /// <summary>
    /// The three axis colour setters write offsets 20, 28 and 24 for A, B and C, so their letters
    /// do not follow offset order.
    /// </summary>
    internal static unsafe void SetAxeColorA(TndVO_AxeAttr* pAxeAttr, uint value) {
        *(uint*)((byte*)pAxeAttr + 20) = value;
    }

    internal static unsafe void SetAxeColorB(TndVO_AxeAttr* pAxeAttr, uint value) {
        *(uint*)((byte*)pAxeAttr + 28) = value;
    }

    internal static unsafe void SetAxeColorC(TndVO_AxeAttr* pAxeAttr, uint value) {
        *(uint*)((byte*)pAxeAttr + 24) = value;
    }

    internal static unsafe void SetAxeMarkCount(TndVO_AxeAttr* pAxeAttr, int value) {
        *(int*)((byte*)pAxeAttr + 32) = value;
    }

    /// <summary>
    /// Offset 24 is the slot SetPaneColorB writes. SetPaneColorA writes 20, which no getter here
    /// reads.
    /// </summary>
    internal static unsafe uint GetPaneColor(TndVO_PaneAttr* pPaneAttr) {
        return *(uint*)((byte*)pPaneAttr + 24);
    }

    /// <summary>
    /// Stores the flag as a single byte at offset 28, just after the colour at 24.
    /// </summary>
    internal static unsafe void SetPaneVisible(TndVO_PaneAttr* pPaneAttr, [MarshalAs(UnmanagedType.U1)] bool value) {
        *(bool*)((byte*)pPaneAttr + 28) = value;
    }

    internal static unsafe void SetPaneColorA(TndVO_PaneAttr* pPaneAttr, uint value) {
        *(uint*)((byte*)pPaneAttr + 20) = value;
    }

    internal static unsafe void SetPaneColorB(TndVO_PaneAttr* pPaneAttr, uint value) {
        *(uint*)((byte*)pPaneAttr + 24) = value;
    }

    /// <summary>
    /// Width and height are adjacent ints at offsets 96 and 100, and the setters below use the same
    /// two slots.
    /// </summary>
    internal static unsafe int GetLineWidth(TndVO_LineAttr* pLineAttr) {
        return *(int*)((byte*)pLineAttr + 96);
    }

    internal static unsafe int GetLineHeight(TndVO_LineAttr* pLineAttr) {
        return *(int*)((byte*)pLineAttr + 100);
    }

    internal static unsafe void SetLineWidth(TndVO_LineAttr* pLineAttr, int nWidth) {
        *(int*)((byte*)pLineAttr + 96) = nWidth;
    }

    internal static unsafe void SetLineHeight(TndVO_LineAttr* pLineAttr, int nWidth) {
        *(int*)((byte*)pLineAttr + 100) = nWidth;
    }

    /// <summary>
    /// Each line colour sits before its style int: A at 180 and 184, B at 212 and 216, C at 248 and
    /// 252. Colour D is at 280.
    /// </summary>
    internal static unsafe uint GetLineColorA(TndVO_LineAttr* pLineAttr) {
        return *(uint*)((byte*)pLineAttr + 180);
    }

    internal static unsafe int GetLineStyleA(TndVO_LineAttr* pLineAttr) {
        return *(int*)((byte*)pLineAttr + 184);
    }

    internal static unsafe uint GetLineColorB(TndVO_LineAttr* pLineAttr) {
        return *(uint*)((byte*)pLineAttr + 212);
    }

    internal static unsafe int GetLineStyleB(TndVO_LineAttr* pLineAttr) {
        return *(int*)((byte*)pLineAttr + 216);
    }

    internal static unsafe uint GetLineColorC(TndVO_LineAttr* pLineAttr) {
        return *(uint*)((byte*)pLineAttr + 248);
    }

    internal static unsafe int GetLineStyleC(TndVO_LineAttr* pLineAttr) {
        return *(int*)((byte*)pLineAttr + 252);
    }

    internal static unsafe uint GetLineColorD(TndVO_LineAttr* pLineAttr) {
        return *(uint*)((byte*)pLineAttr + 280);
    }

    /// <summary>
    /// Returns pointers into the attribute block, not copies, so writing through a pen changes the
    /// block. Pen A at 188, B at 220 and C at 256 each follow their style slots.
    /// </summary>
    internal static unsafe CLogPen* GetLinePenA(TndVO_LineAttr* pLineAttr) {
        return (CLogPen*)((byte*)pLineAttr + 188);
    }

    internal static unsafe CLogPen* GetLinePenB(TndVO_LineAttr* pLineAttr) {
        return (CLogPen*)((byte*)pLineAttr + 220);
    }

    internal static unsafe CLogPen* GetLinePenC(TndVO_LineAttr* pLineAttr) {
        return (CLogPen*)((byte*)pLineAttr + 256);
    }

    internal static unsafe void SetLineColorA(TndVO_LineAttr* pLineAttr, uint value) {
        *(uint*)((byte*)pLineAttr + 180) = value;
    }

    internal static unsafe void SetLineStyleA(TndVO_LineAttr* pLineAttr, int value) {
        *(int*)((byte*)pLineAttr + 184) = value;
    }

    internal static unsafe void SetLineColorB(TndVO_LineAttr* pLineAttr, uint value) {
        *(uint*)((byte*)pLineAttr + 212) = value;
    }

    internal static unsafe void SetLineStyleB(TndVO_LineAttr* pLineAttr, int value) {
        *(int*)((byte*)pLineAttr + 216) = value;
    }

    /// <summary>
    /// Offset 244 has no getter here. The slot at 248 is the one GetLineColorC reads, and 280 is
    /// the one GetLineColorD reads, so match setters to getters by offset rather than by letter.
    /// </summary>
    internal static unsafe void SetLineColorC(TndVO_LineAttr* pLineAttr, uint value) {
        *(uint*)((byte*)pLineAttr + 244) = value;
    }

    internal static unsafe void SetLineColorD(TndVO_LineAttr* pLineAttr, uint value) {
        *(uint*)((byte*)pLineAttr + 248) = value;
    }

    internal static unsafe void SetLineStyleC(TndVO_LineAttr* pLineAttr, int value) {
        *(int*)((byte*)pLineAttr + 252) = value;
    }

    internal static unsafe void SetLineColorE(TndVO_LineAttr* pLineAttr, uint value) {
        *(uint*)((byte*)pLineAttr + 280) = value;
    }

    internal static unsafe int GetLabelFontSize(TndVO_LabelAttr* pLabelAttr) {
        return *(int*)((byte*)pLabelAttr + 32);
    }

    /// <summary>
    /// GetLabelColorA reads offset 24, which SetLabelColorB writes. GetLabelColorB reads 28, which
    /// SetLabelColorC writes. SetLabelColorA writes 20, which no getter here reads.
    /// </summary>
    internal static unsafe uint GetLabelColorA(TndVO_LabelAttr* pLabelAttr) {
        return *(uint*)((byte*)pLabelAttr + 24);
    }

    internal static unsafe uint GetLabelColorB(TndVO_LabelAttr* pLabelAttr) {
        return *(uint*)((byte*)pLabelAttr + 28);
    }

    internal static unsafe void SetLabelColorA(TndVO_LabelAttr* pLabelAttr, uint value) {
        *(uint*)((byte*)pLabelAttr + 20) = value;
    }

    internal static unsafe void SetLabelFontSize(TndVO_LabelAttr* pLabelAttr, int value) {
        *(int*)((byte*)pLabelAttr + 32) = value;
    }

    internal static unsafe void SetLabelColorB(TndVO_LabelAttr* pLabelAttr, uint value) {
        *(uint*)((byte*)pLabelAttr + 24) = value;
    }

    internal static unsafe void SetLabelColorC(TndVO_LabelAttr* pLabelAttr, uint value) {
        *(uint*)((byte*)pLabelAttr + 28) = value;
    }

    /// <summary>
    /// The visibility flag is one byte at offset 36, right after the font size int at 32.
    /// </summary>
    internal static unsafe void SetLabelVisible(TndVO_LabelAttr* pLabelAttr, [MarshalAs(UnmanagedType.U1)] bool value) {
        *(bool*)((byte*)pLabelAttr + 36) = value;
    }

    /// <summary>
    /// Returns the address of the formatter embedded at offset 20, so callers work on the block's
    /// own storage.
    /// </summary>
    internal static unsafe CTndVO_DateTimeFormatter* GetDateTimeFormatter(TndVO_DateTimeAttr* pDTAttr) {
        return (CTndVO_DateTimeFormatter*)((byte*)pDTAttr + 20);
    }

    /// <summary>
    /// The three counts sit at offsets 28, 284 and 412 of the trend list block, and each setter
    /// below writes the same slot as its matching getter.
    /// </summary>
    internal static unsafe int GetTrendListCountA(TndVO_TrendListAttr* pTrendListAttr) {
        return *(int*)((byte*)pTrendListAttr + 28);
    }

    internal static unsafe int GetTrendListCountB(TndVO_TrendListAttr* pTrendListAttr) {
        return *(int*)((byte*)pTrendListAttr + 284);
    }

    internal static unsafe int GetTrendListCountC(TndVO_TrendListAttr* pTrendListAttr) {
        return *(int*)((byte*)pTrendListAttr + 412);
    }

    internal static unsafe void SetTrendListCountA(TndVO_TrendListAttr* pTrendListAttr, int value) {
        *(int*)((byte*)pTrendListAttr + 28) = value;
    }

    internal static unsafe void SetTrendListCountB(TndVO_TrendListAttr* pTrendListAttr, int value) {
        *(int*)((byte*)pTrendListAttr + 284) = value;
    }

    internal static unsafe void SetTrendListCountC(TndVO_TrendListAttr* pTrendListAttr, int value) {
        *(int*)((byte*)pTrendListAttr + 412) = value;
    }

    internal static unsafe TndVO_TrendListAttr* GetTrendListAttr(TndVO_PictAttr* pPictAttr) {
        return (TndVO_TrendListAttr*)((byte*)pPictAttr + 32);
    }

    internal static unsafe TndVO_AxeAttr* GetAxeAttr(TndVO_PictAttr* pPictAttr) {
        return (TndVO_AxeAttr*)((byte*)pPictAttr + 568);
    }

    internal static unsafe TndVO_PaneAttr* GetPaneAttr(TndVO_PictAttr* pPictAttr) {
        return (TndVO_PaneAttr*)((byte*)pPictAttr + 768);
    }

    internal static unsafe TndVO_LineAttr* GetLineAttrA(TndVO_PictAttr* pPictAttr) {
        return (TndVO_LineAttr*)((byte*)pPictAttr + 844);
    }

    internal static unsafe TndVO_LineAttr* GetLineAttrB(TndVO_PictAttr* pPictAttr) {
        return (TndVO_LineAttr*)((byte*)pPictAttr + 1128);
    }

    internal static unsafe TndVO_LabelAttr* GetLabelAttrA(TndVO_PictAttr* pPictAttr) {
        return (TndVO_LabelAttr*)((byte*)pPictAttr + 1416);
    }

    internal static unsafe TndVO_LabelAttr* GetLabelAttrB(TndVO_PictAttr* pPictAttr) {
        return (TndVO_LabelAttr*)((byte*)pPictAttr + 1624);
    }

    internal static unsafe TndVO_DateTimeAttr* GetDateTimeAttr(TndVO_PictAttr* pPictAttr) {
        return (TndVO_DateTimeAttr*)((byte*)pPictAttr + 1832);
    }

    /// <summary>
    /// The two user attribute blocks are 20 bytes apart, at offsets 2152 and 2172.
    /// </summary>
    internal static unsafe TndVO_UserAttrDev* GetUserAttrA(CTndVO_UIOptions* pUIOptions) {
        return (TndVO_UserAttrDev*)((byte*)pUIOptions + 2152);
    }

    internal static unsafe TndVO_UserAttrDev* GetUserAttrB(CTndVO_UIOptions* pUIOptions) {
        return (TndVO_UserAttrDev*)((byte*)pUIOptions + 2172);
    }

    /// <summary>
    /// The two picture blocks sit at offsets 2192 and 4120. GetCurrentPictAttr chooses between
    /// these same two offsets.
    /// </summary>
    internal static unsafe TndVO_PictAttr* GetPictAttrA(CTndVO_UIOptions* pUIOptions) {
        return (TndVO_PictAttr*)((byte*)pUIOptions + 2192);
    }

    internal static unsafe TndVO_PictAttr* GetPictAttrB(CTndVO_UIOptions* pUIOptions) {
        return (TndVO_PictAttr*)((byte*)pUIOptions + 4120);
    }

    /// <summary>
    /// Sets bie from big, so big must already hold its value and this must run before anything
    /// reads bie.
    /// </summary>
    internal static void InitBie() {
        bie = big / 12d;
    }

    internal static int AbsoluteValue(int _X) {
        return labs(_X);
    }

    /// <summary>
    /// Stores x in the first int and y at offset 4, then returns the same point.
    /// </summary>
    internal static unsafe WTL.CPoint* InitPoint(WTL.CPoint* point, int initX, int initY) {
        *(int*)point = initX;
        *(int*)((byte*)point + 4) = initY;
        return point;
    }

    /// <summary>
    /// Deletes the critical section and always reports 0, whatever its state was.
    /// </summary>
    internal static unsafe int ReleaseSection(ATL.CComCriticalSection* section) {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
        return 0;
    }

    /// <summary>
    /// Reads the raw pointer in the first field of lp and hands it to mgt for target. The AssignPtr
    /// variants below follow the same pattern with their own helpers.
    /// </summary>
    internal static unsafe ATL.lk* AssignPtr(ATL.lk* target, ATL.lk* lp) {
        mgt((ATL.ot*)target, *(void**)lp);
        return target;
    }

    internal static unsafe ATL.lq* AssignPtrB(ATL.lq* target, ATL.lq* lp) {
        AttachUnknown((ATL.lr*)target, *(IUnknown**)lp);
        return target;
    }

    internal static unsafe void ReleasePtr(ATL.lr* ptr) {
        mgw((ATL.ov*)ptr);
    }

    /// <summary>
    /// Overwrites target's pointer with a fresh copy of src. If src held a string but the copy came
    /// back null, lrj is called with the fixed error code. An empty src leaves target null with no
    /// error.
    /// </summary>
    internal static unsafe ATL.CComBSTR* AssignBstr(ATL.CComBSTR* target, ATL.CComBSTR* src) {
        *(char**)target = CopyBstrValue(src);
        if (!IsBstrEmpty(src) && IsBstrEmpty(target)) {
            lrj(-2147024882);
        }
        return target;
    }

    /// <summary>
    /// Returns null for an empty source. Otherwise it allocates by byte length, so the copy keeps
    /// the exact byte count, including any odd trailing byte or embedded zero.
    /// </summary>
    internal static unsafe char* CopyBstrValue(ATL.CComBSTR* bstr) {
        if (IsBstrEmpty(bstr)) {
            return null;
        }
        char* str = *(char**)bstr;
        return SysAllocStringByteLen((sbyte*)str, SysStringByteLen(str));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBstrEmpty(ATL.CComBSTR* bstr) {
        return *(char**)bstr == null;
    }

    internal static unsafe void FreeBstr(ATL.CComBSTR* bstr) {
        SysFreeString(*(char**)bstr);
    }

    /// <summary>
    /// Sets the type field to 0 (VT_EMPTY) before copying, so VariantCopy, which clears its
    /// destination first, does not try to free whatever target held before.
    /// </summary>
    internal static unsafe ATL.CComVariant* AssignVariant(ATL.CComVariant* target, ATL.CComVariant* varSrc) {
        *(short*)target = 0;
        SetVariant(target, (tagVARIANT*)varSrc);
        return target;
    }

    internal static unsafe int CopyVariant(ATL.CComVariant* variant, tagVARIANT* pSrc) {
        return VariantCopy((tagVARIANT*)variant, pSrc);
    }

    /// <summary>
    /// On a failing HRESULT, target is left as VT_ERROR with the code in the value slot at offset
    /// 8, and then lrj is called with that same code.
    /// </summary>
    internal static unsafe void SetVariant(ATL.CComVariant* variant, tagVARIANT* pSrc) {
        int result = CopyVariant(variant, pSrc);
        if (result < 0) {
            *(short*)variant = (short)VarEnum.VT_ERROR;
            *(int*)((byte*)variant + 8) = result;
            lrj(result);
        }
    }

    /// <summary>
    /// Moves ownership. Target is nulled, then takes h's value, and DetachHandle leaves h null. So
    /// after assigning from a handle holding a value, h holds null and target holds the value.
    /// </summary>
    internal static unsafe ATL.CHandle* AssignHandle(ATL.CHandle* target, ATL.CHandle* h) {
        *(void**)target = null;
        SetHandleValue(target, DetachHandle(h));
        return target;
    }

    internal static unsafe void SetHandleValue(ATL.CHandle* handle, void* h) {
        *(void**)handle = h;
    }

    internal static unsafe void* DetachHandle(ATL.CHandle* handle) {
        void* result = *(void**)handle;
        *(void**)handle = null;
        return result;
    }

    internal static unsafe ATL.CAtlReleaseManagedClassFactories* SelfRef(ATL.CAtlReleaseManagedClassFactories* factories) {
        return factories;
    }

    /// <summary>
    /// The int at offset 4 is copied from key before DetachRegKey zeroes it. AttachRegKey then
    /// resets target's slot at offset 4 to 0, so target ends with its key handle and 0 there.
    /// </summary>
    internal static unsafe ATL.CRegKey* AssignRegKey(ATL.CRegKey* target, ATL.CRegKey* key) {
        *(HKEY__**)target = null;
        *(int*)((byte*)target + 4) = *(int*)((byte*)key + 4);
        AttachRegKey(target, DetachRegKey(key));
        return target;
    }

    internal static unsafe HKEY__* DetachRegKey(ATL.CRegKey* key) {
        HKEY__* result = *(HKEY__**)key;
        *(HKEY__**)key = null;
        *(int*)((byte*)key + 4) = 0;
        return result;
    }

    internal static unsafe void AttachRegKey(ATL.CRegKey* key, HKEY__* hKey) {
        *(HKEY__**)key = hKey;
        *(int*)((byte*)key + 4) = 0;
    }

    /// <summary>
    /// Treats the start of the entry as a BSTR and frees it with SysFreeString.
    /// </summary>
    internal static unsafe void FreeDispId(ATL.CComTypeInfoHolder.stringdispid* entry) {
        FreeBstr((ATL.CComBSTR*)entry);
    }

    /// <summary>
    /// Copies the whole 64-bit value of the span in one assignment.
    /// </summary>
    internal static unsafe ATL.CFileTimeSpan* AssignTimeSpan(ATL.CFileTimeSpan* target, ATL.CFileTimeSpan* span) {
        *(long*)target = *(long*)span;
        return target;
    }

    internal static unsafe ATL.lr* AttachUnknown(ATL.lr* ptr, IUnknown* lp) {
        mha((ATL.ov*)ptr, lp);
        return ptr;
    }

    internal static unsafe ATL.ly* AssignPtrC(ATL.ly* target, ATL.ly* lp) {
        mhb((ATL.pr*)target, *(void**)lp);
        return target;
    }

    /// <summary>
    /// The body is empty, so calling this releases nothing.
    /// </summary>
    internal static unsafe void ReleaseDeviceContext(WTL.NativeBlock* block) {
    }

    /// <summary>
    /// Hands back the stored device context and nulls the block, so the caller now owns it.
    /// </summary>
    internal static unsafe DeviceContext* DetachDc(WTL.NativeBlock* block) {
        DeviceContext* result = *(DeviceContext**)block;
        *(DeviceContext**)block = null;
        return result;
    }

    /// <summary>
    /// The font handle sits at offset 96 of the font, while its height is the int at offset 0.
    /// </summary>
    internal static unsafe HFONT__* GetFontHandle(CLogFont* font) {
        return *(HFONT__**)((byte*)font + 96);
    }

    /// <summary>
    /// The attribute type at offset 8 decides which picture block GetCurrentPictAttr returns.
    /// </summary>
    internal static unsafe DEVICE_ATTR_TYPE GetDeviceAttrType(CUIOptions* options) {
        return (DEVICE_ATTR_TYPE)(*(int*)((byte*)options + 8));
    }

    internal static unsafe TViewObjectType GetViewObjectType(CUIOptions* options) {
        return (TViewObjectType)(*(int*)((byte*)options + 1888));
    }

    /// <summary>
    /// The axis keeps its picture mode at offset 4, its scale pointer at 16 and its options pointer
    /// at 28.
    /// </summary>
    internal static unsafe CUIOptions* GetOptions(Axe* axe) {
        return *(CUIOptions**)((byte*)axe + 28);
    }

    internal static unsafe TPictMode GetPictMode(Axe* axe) {
        return (TPictMode)(*(int*)((byte*)axe + 4));
    }

    internal static unsafe IAxeScale* GetScale(Axe* axe) {
        return *(IAxeScale**)((byte*)axe + 16);
    }

    internal static unsafe void SetPictMode(Axe* axe, TPictMode value) {
        *(int*)((byte*)axe + 4) = (int)value;
    }

    /// <summary>
    /// Reads the double at offset 8 without checking the enable byte at offset 16. Any nonzero byte
    /// counts as enabled.
    /// </summary>
    internal static unsafe double GetMultiplier(CScaleMult* scaleMult) {
        return *(double*)((byte*)scaleMult + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMultiplierEnabled(CScaleMult* scaleMult) {
        return *((byte*)scaleMult + 16) != 0;
    }

    /// <summary>
    /// A zero device attribute type selects the block at offset 2192, and any other value selects
    /// 4120.
    /// </summary>
    internal static unsafe TndVO_PictAttr* GetCurrentPictAttr(CTndVO_UIOptions* pUIOptions) {
        byte* result;
        if (GetDeviceAttrType((CUIOptions*)pUIOptions) == default(DEVICE_ATTR_TYPE)) {
            result = (byte*)pUIOptions + 2192;
        } else {
            result = (byte*)pUIOptions + 4120;
        }
        return (TndVO_PictAttr*)result;
    }

    /// <summary>
    /// SplitUnitsK divides by bvk, so this must run after bvm is set and before any SplitUnitsK
    /// call.
    /// </summary>
    internal static void InitBvk() {
        bvk = bvm / 12d;
    }

    /// <summary>
    /// Runs mkg on the whole object and sai on the Axe embedded at offset 140. The step and min/max
    /// helpers below expect a pointer to that embedded part.
    /// </summary>
    internal static unsafe void InitSecLineAxe(CTndVO_SecLineAxe* axe) {
        mkg(axe);
        sai((Axe*)((byte*)axe + 140));
    }

    /// <summary>
    /// The step methods take the embedded pointer and step back 140 bytes to read per-index steps
    /// at outer offsets 108, 112 and 116. For example, index 3 with a step of 5 gives 15.
    /// </summary>
    internal static unsafe int ScaleMarkStep(CTndVO_SecLineAxe* axe, int nMarkIndex) {
        return nMarkIndex * *(int*)((byte*)axe - 140 + 108);
    }

    internal static unsafe int ScaleRiskStep(CTndVO_SecLineAxe* axe, int nRiskIndex) {
        return nRiskIndex * *(int*)((byte*)axe - 140 + 112);
    }

    internal static unsafe int ScaleTimeStep(CTndVO_SecLineAxe* axe, int nMarkIndex) {
        return nMarkIndex * *(int*)((byte*)axe - 140 + 116);
    }

    /// <summary>
    /// Takes the outer pointer, unlike the step methods. The position is (value minus the offset at
    /// 88) divided by the multiplier of the CScaleMult at 64. With offset 100 and multiplier 2,
    /// value 110 gives 5. A zero multiplier gives an infinite or NaN result.
    /// </summary>
    internal static unsafe double ValueToPosition(CTndVO_SecLineAxe* axe, double value) {
        return (value - *(double*)((byte*)axe + 88)) / GetMultiplier((CScaleMult*)((byte*)axe + 64));
    }

    /// <summary>
    /// The inverse of ValueToPosition: with offset 100 and multiplier 2, position 5 gives 110.
    /// </summary>
    internal static unsafe double PositionToValue(CTndVO_SecLineAxe* axe, double value) {
        return value * GetMultiplier((CScaleMult*)((byte*)axe + 64)) + *(double*)((byte*)axe + 88);
    }

    /// <summary>
    /// Converts the embedded pointer to the outer one, asks sfp for the low bound of the CAxeBuild
    /// at outer offset 68 and maps it through PositionToValue. GetMaxValue does the same with sfq.
    /// </summary>
    internal static unsafe double GetMinValue(CTndVO_SecLineAxe* axe) {
        return PositionToValue((CTndVO_SecLineAxe*)((byte*)axe - 140), sfp((CAxeBuild*)((byte*)axe - 140 + 68)));
    }

    internal static unsafe double GetMaxValue(CTndVO_SecLineAxe* axe) {
        return PositionToValue((CTndVO_SecLineAxe*)((byte*)axe - 140), sfq((CAxeBuild*)((byte*)axe - 140 + 68)));
    }

    /// <summary>
    /// Splits off whole units and leaves the remainder in *rData. With a unit of 10 and 25 in, the
    /// result is 2 and *rData becomes 5. With fRound the result is 3 and *rData becomes -5. The int
    /// cast truncates toward zero, so -25 gives -2. The sibling methods work the same with their
    /// own unit fields.
    /// </summary>
    internal static unsafe int SplitUnitsM(double* rData, [MarshalAs(UnmanagedType.U1)] bool fRound) {
        double rounding = fRound ? 0.5 : 0d;
        int result = (int)(*rData / bvm + rounding);
        *rData = *rData - result * bvm;
        return result;
    }

    internal static unsafe int SplitUnitsK(double* rData, [MarshalAs(UnmanagedType.U1)] bool fRound) {
        double rounding = fRound ? 0.5 : 0d;
        int result = (int)(*rData / bvk + rounding);
        *rData = *rData - result * bvk;
        return result;
    }

    internal static unsafe int SplitUnitsJ(double* rData, [MarshalAs(UnmanagedType.U1)] bool fRound) {
        double rounding = fRound ? 0.5 : 0d;
        int result = (int)(*rData / bvj + rounding);
        *rData = *rData - result * bvj;
        return result;
    }

    internal static unsafe int SplitUnitsI(double* rData, [MarshalAs(UnmanagedType.U1)] bool fRound) {
        double rounding = fRound ? 0.5 : 0d;
        int result = (int)(*rData / bvi + rounding);
        *rData = *rData - result * bvi;
        return result;
    }

    internal static unsafe int SplitUnitsH(double* rData, [MarshalAs(UnmanagedType.U1)] bool fRound) {
        double rounding = fRound ? 0.5 : 0d;
        int result = (int)(*rData / bvh + rounding);
        *rData = *rData - result * bvh;
        return result;
    }

    internal static unsafe int SplitUnitsG(double* rData, [MarshalAs(UnmanagedType.U1)] bool fRound) {
        double rounding = fRound ? 0.5 : 0d;
        int result = (int)(*rData / bvg + rounding);
        *rData = *rData - result * bvg;
        return result;
    }

    internal static unsafe int SplitUnitsF(double* rData, [MarshalAs(UnmanagedType.U1)] bool fRound) {
        double rounding = fRound ? 0.5 : 0d;
        int result = (int)(*rData / bvf + rounding);
        *rData = *rData - result * bvf;
        return result;
    }

    /// <summary>
    /// Carries at most once per call. With 25 in CarryToDays the input becomes 1 and the days grow
    /// by 1, while 50 only drops to 26. The thresholds are 12, 24, 60, 60 and 1000.
    /// </summary>
    internal static unsafe void CarryToYears(int* nData, int* nYears) {
        if (*nData >= 12) {
            *nYears = *nYears + 1;
            *nData = *nData - 12;
        }
    }

    internal static unsafe void CarryToDays(int* nData, int* nDays) {
        if (*nData >= 24) {
            *nDays = *nDays + 1;
            *nData = *nData - 24;
        }
    }

    internal static unsafe void CarryToHours(int* nData, int* nHours) {
        if (*nData >= 60) {
            *nHours = *nHours + 1;
            *nData = *nData - 60;
        }
    }

    internal static unsafe void CarryToMinutes(int* nData, int* nMinutes) {
        if (*nData >= 60) {
            *nMinutes = *nMinutes + 1;
            *nData = *nData - 60;
        }
    }

    internal static unsafe void CarryToSeconds(int* nData, int* nSeconds) {
        if (*nData >= 1000) {
            *nSeconds = *nSeconds + 1;
            *nData = *nData - 1000;
        }
    }

    /// <summary>
    /// Both assignment helpers return the same string object so calls can be chained.
    /// </summary>
    internal static unsafe ATL.NativeCopyHelper* AssignString(ATL.NativeCopyHelper* target, ATL.NativeCopyHelper* strSrc) {
        CopyString((ATL.AtlFontRef*)target, (ATL.AtlFontRef*)strSrc);
        return target;
    }

    internal static unsafe ATL.NativeCopyHelper* AssignFromManager(ATL.NativeCopyHelper* str, ATL.IAtlStringMgr* pStringMgr) {
        lqa((ATL.AtlFontRef*)str, pStringMgr);
        return str;
    }

    /// <summary>
    /// Identical data buffers need no work. If lqr(oldData) holds or the first pointer-sized fields
    /// differ, the characters are copied via lrn. Otherwise lpz is called on the source data before
    /// lqw releases the old data, and lra stores the result. Taking the new reference first keeps
    /// the shared data alive.
    /// </summary>
    internal static unsafe ATL.AtlFontRef* CopyString(ATL.AtlFontRef* target, ATL.AtlFontRef* strSrc) {
        ATL.CStringData* srcData = lrk(strSrc);
        ATL.CStringData* oldData = lrk(target);
        if (srcData != oldData) {
            if (lqr(oldData) || *(void**)srcData != *(void**)oldData) {
                lrn(target, lqu(strSrc), lqt(strSrc));
            } else {
                ATL.CStringData* newData = lpz(srcData);
                lqw(oldData);
                lra(target, newData);
            }
        }
        return target;
    }

    /// <summary>
    /// Gets a buffer for the combined length, copies the first string to the start and the second
    /// right after nLength1 characters, then sets the final length. For lengths 3 and 4, the second
    /// part starts at index 3 and the length becomes 7.
    /// </summary>
    internal static unsafe void ConcatStrings(ATL.AtlFontRef* strResult, char* psz1, int nLength1, char* psz2, int nLength2) {
        int length = nLength1 + nLength2;
        char* buffer = lre(strResult, length);
        lrg(buffer, (uint)nLength1, psz1, nLength1);
        lrg(buffer + nLength1, (uint)nLength2, psz2, nLength2);
        lrm(strResult, length);
    }

    /// <summary>
    /// Returns _Right only when it is strictly smaller, so ties return _Left. A NaN on either side
    /// makes the comparison false, so _Left is returned.
    /// </summary>
    internal static unsafe double* MinPointer(double* _Left, double* _Right) {
        double* result;
        if (*_Right < *_Left) {
            result = _Right;
        } else {
            result = _Left;
        }
        return result;
    }
}
