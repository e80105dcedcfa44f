/*
 * Helpers that lay out and draw a set of dialog controls and drag tools, working through raw
 * pointers at fixed byte offsets rather than managed fields. Range helpers copy, fill, move and
 * destroy arrays of hint, diff and cursor records one element at a time; their tag arguments are
 * never read. Window wrappers read an HWND, at offset 0 of a CWindow or offset 4 of a control or
 * dialog, and pass it to Win32 calls such as SendMessage, EndDialog and SetWindowPos. Range edits
 * take each bound from a linked range edit when one is set, otherwise from their own stored
 * double, and the width edits derive a span from those bounds. Drawing helpers erase a button
 * rectangle, select a pen or font, draw, and restore the earlier device context state.
 */
using System.Runtime.InteropServices;
using ATL;
using NativeInterop;
using WTL;

internal partial class Module1
{
    unsafe internal static random_access_iterator_tag* PassIteratorTag(random_access_iterator_tag* b, TCursorDatas** c, TCursorDatas** e)
    {
        // Returns the first argument unchanged; the two cursor pointers are not read.
        random_access_iterator_tag* h = b;
        return (h);
    }
    unsafe internal static _Nonscalar_ptr_iterator_tag MakeNonscalarTag(TCursorDatas** b, TCursorDatas** c)
    {
        _Nonscalar_ptr_iterator_tag e;
        _Nonscalar_ptr_iterator_tag h;

        return (e = h);
    }
    /// <summary>
    /// Destroys each element in [_First, _Last) in place, leaving the memory allocated; an empty
    /// range does nothing. The allocator pointer is only passed through to DestroyHintInfo.
    /// </summary>
    unsafe internal static void DestroyHintRange(THintInfo* _First, THintInfo* _Last, PtrPairOpsOne* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            DestroyHintInfo(_Al, _First);
            _First++;
        }
    }
    /// <summary>
    /// Assigns the same value *_Val to every element of [_First, _Last); the range must already
    /// hold constructed elements, because AssignHintInfo assigns over existing values.
    /// </summary>
    unsafe internal static void FillHintRange(THintInfo* _First, THintInfo* _Last, THintInfo* _Val)
    {
        while (_First != _Last)
        {
            AssignHintInfo(_First, _Val);
            _First++;
        }
    }
    unsafe internal static _Undefined_move_tag MakeUndefinedMoveTagForHint(THintInfo** b)
    {
        _Undefined_move_tag c, e;
        return (c = e);
    }
    /// <summary>
    /// Destroys each TDiffValue in [_First, _Last) through DestroyDiffValue; equal pointers mean an
    /// empty range and nothing is touched.
    /// </summary>
    unsafe internal static void DestroyDiffRange(CCursor.TDiffValue* _First, CCursor.TDiffValue* _Last, PtrPairOpsTwo* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            DestroyDiffValue(_Al, _First);
            _First++;
        }
    }
    unsafe internal static _Undefined_move_tag MakeUndefinedMoveTagForDiff(CCursor.TDiffValue** b)
    {
        _Undefined_move_tag c, e;
        return (c = e);
    }
    /// <summary>
    /// Destroys each TCursorDatas in [_First, _Last) without freeing memory, because FreeCursorData
    /// calls DeleteCursorData with bit 0 clear.
    /// </summary>
    unsafe internal static void DestroyCursorDataRange(TCursorDatas* _First, TCursorDatas* _Last, PtrPairOpsThree* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            DestroyCursorData(_Al, _First);
            _First++;
        }
    }
    /// <summary>
    /// Copies *_Val into every element with CopyCursorData, which assigns field by field, so the
    /// targets must already be constructed records that own valid strings.
    /// </summary>
    unsafe internal static void FillCursorDataRange(TCursorDatas* _First, TCursorDatas* _Last, TCursorDatas* _Val)
    {
        while (_First != _Last)
        {
            CopyCursorData(_First, _Val);
            _First++;
        }
    }
    unsafe internal static _Undefined_move_tag MakeUndefinedMoveTagForCursor(TCursorDatas** b)
    {
        _Undefined_move_tag c, e;
        return (c = e);
    }
    /// <summary>
    /// Copies one record field by field at fixed offsets: doubles at 0 and 8, ints at 16 and 20,
    /// one byte at 24, a string at 28 and an int at 32. Bytes 25 to 27 are not copied. The string
    /// goes through AssignString rather than a raw copy, so each record keeps its own string and
    /// the source is not shared.
    /// </summary>
    unsafe internal static TCursorDatas* CopyCursorData(TCursorDatas* b, TCursorDatas* c)
    {
        byte* dst = (byte*)b;
        byte* src = (byte*)c;
        *(double*)dst = *(double*)src;
        *(double*)(dst + 8) = *(double*)(src + 8);
        *(int*)(dst + 16) = *(int*)(src + 16);
        *(int*)(dst + 20) = *(int*)(src + 20);
        *(dst + 24) = *(src + 24);
        // String assignment here, instead of copying the pointer bits, keeps both records from
        // owning the same buffer.
        AssignString((NativeCopyHelper*)(dst + 28), (NativeCopyHelper*)(src + 28));
        *(int*)(dst + 32) = *(int*)(src + 32);
        // Returns the destination so calls can be chained, as the range copies below do.
        TCursorDatas* e = b;
        return (e);
    }
    /// <summary>
    /// Constructs a hint record at _Ptr from _Val; the allocator argument is not used.
    /// </summary>
    unsafe internal static void ConstructHintInfo(PtrPairOpsOne* b, THintInfo* _Ptr, THintInfo* _Val)
    {
        PlaceHintInfo(_Ptr, _Val);
    }
    unsafe internal static void DestroyHintInfo(PtrPairOpsOne* b, THintInfo* _Ptr)
    {
        FreeHintInfo(_Ptr);
    }
    unsafe internal static void ConstructDiffValue(PtrPairOpsTwo* b, CCursor.TDiffValue* _Ptr, CCursor.TDiffValue* _Val)
    {
        PlaceDiffValue(_Ptr, _Val);
    }
    unsafe internal static void DestroyDiffValue(PtrPairOpsTwo* b, CCursor.TDiffValue* _Ptr)
    {
        FreeDiffValue(_Ptr);
    }
    unsafe internal static void ConstructCursorData(PtrPairOpsThree* b, TCursorDatas* _Ptr, TCursorDatas* _Val)
    {
        PlaceCursorData(_Ptr, _Val);
    }
    unsafe internal static void DestroyCursorData(PtrPairOpsThree* b, TCursorDatas* _Ptr)
    {
        FreeCursorData(_Ptr);
    }
    /// <summary>
    /// Yields the raw element pointer behind an iterator; for a plain pointer iterator this is just
    /// the stored pointer.
    /// </summary>
    unsafe internal static THintInfo* GetHintIteratorBase(THintInfo** _It, _Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        THintInfo* b = (*_It);
        return (b);
    }
    /// <summary>
    /// Forward copy from [_First, _Last) into _Dest by assignment, returning one past the last
    /// element written. With source {a,b,c} the destination receives a,b,c and the result is
    /// _Dest+3.
    /// </summary>
    unsafe internal static THintInfo* CopyHintRange(THintInfo* _First, THintInfo* _Last, THintInfo* _Dest, forward_iterator_tag __unnamed003, _Nonscalar_ptr_iterator_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
    {
        while (_First != _Last)
        {
            AssignHintInfo(_Dest, _First);
            _Dest++;
            _First++;
        }
        THintInfo* b = _Dest;
        return (b);
    }
    unsafe internal static CCursor.TDiffValue* GetDiffIteratorBase(CCursor.TDiffValue** _It, _Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        CCursor.TDiffValue* b = (*_It);
        return (b);
    }
    unsafe internal static TCursorDatas* GetCursorIteratorBase(TCursorDatas** _It, _Unchanged_checked_iterator_base_type_tag __unnamed001)
    {	// get base
        TCursorDatas* b = (*_It);
        return (b);
    }
    /// <summary>
    /// Same forward copy for cursor records, using CopyCursorData for each element, so destinations
    /// must hold constructed records.
    /// </summary>
    unsafe internal static TCursorDatas* CopyCursorDataRange(TCursorDatas* _First, TCursorDatas* _Last, TCursorDatas* _Dest, forward_iterator_tag __unnamed003, _Nonscalar_ptr_iterator_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
    {
        while (_First != _Last)
        {
            CopyCursorData(_Dest, _First);
            _Dest++;
            _First++;
        }
        TCursorDatas* b = _Dest;
        return (b);
    }
    /// <summary>
    /// Delegates to UninitMoveHintRange; the tag arguments are not read.
    /// </summary>
    unsafe internal static THintInfo* MoveHintRange(THintInfo* _First, THintInfo* _Last, THintInfo* _Dest, PtrPairOpsOne* _Al, _Undefined_move_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
    {
        THintInfo* b;
        return (b = UninitMoveHintRange(_First, _Last, _Dest, _Al));
    }
    unsafe internal static CCursor.TDiffValue* MoveDiffRange(CCursor.TDiffValue* _First, CCursor.TDiffValue* _Last, CCursor.TDiffValue* _Dest, PtrPairOpsTwo* _Al, _Undefined_move_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
    {
        CCursor.TDiffValue* b;
        return (b = UninitMoveDiffRange(_First, _Last, _Dest, _Al));
    }
    unsafe internal static TCursorDatas* MoveCursorDataRange(TCursorDatas* _First, TCursorDatas* _Last, TCursorDatas* _Dest, PtrPairOpsThree* _Al, _Undefined_move_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
    {
        TCursorDatas* b;
        return (b = UninitMoveCursorDataRange(_First, _Last, _Dest, _Al));
    }
    /// <summary>
    /// Destroys without freeing: flag 0 leaves bit 0 clear, so DeleteHintInfo resets the record but
    /// skips delete.
    /// </summary>
    unsafe internal static void FreeHintInfo(THintInfo* _Ptr)
    {
        DeleteHintInfo(_Ptr, 0);
    }
    unsafe internal static void FreeDiffValue(CCursor.TDiffValue* _Ptr)
    {
    }

    unsafe internal static void FreeCursorData(TCursorDatas* _Ptr)
    {
        DeleteCursorData(_Ptr, 0);
    }
    /// <summary>
    /// Always resets the record; memory is released only when bit 0 of c is set. Passing 1 destroys
    /// and frees, while 0 (as FreeHintInfo does) only resets. The pointer is returned either way.
    /// </summary>
    unsafe internal static void* DeleteHintInfo(THintInfo* b, uint c)
    {
        ResetHintInfo(b);
        if ((c & 1) != 0)
            delete((void*)b);
        void* e = (void*)b;
        return (e);
    }
    /// <summary>
    /// Clears the cursor record, then frees it only when bit 0 of c is set.
    /// </summary>
    unsafe internal static void* DeleteCursorData(TCursorDatas* b, uint c)
    {	// destroy object at _Ptr
        ClearCursorDatas(b);
        if ((c & 1) != 0)
            delete((void*)b);
        void* e = (void*)b;
        return (e);
    }
    /// <summary>
    /// Copies backwards: _Last and _Dest are one-past-end positions and both step down before each
    /// assignment. A destination that overlaps the source at a higher address therefore reads each
    /// source element before it is overwritten. Returns the first element written, e.g. _Dest-3 for
    /// three elements.
    /// </summary>
    unsafe internal static THintInfo* CopyHintRangeBackward(THintInfo* _First, THintInfo* _Last, THintInfo* _Dest, forward_iterator_tag __unnamed003, _Nonscalar_ptr_iterator_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
    {
        while (_First != _Last)
        {
            _Last--;
            _Dest--;
            AssignHintInfo(_Dest, _Last);
        }
        THintInfo* b = _Dest;
        return (b);
    }
    /// <summary>
    /// Backward copy for cursor records, with the same one-past-end convention and return value as
    /// CopyHintRangeBackward.
    /// </summary>
    unsafe internal static TCursorDatas* CopyCursorDataRangeBackward(TCursorDatas* _First, TCursorDatas* _Last, TCursorDatas* _Dest, forward_iterator_tag __unnamed003, _Nonscalar_ptr_iterator_tag __unnamed004, _Range_checked_iterator_tag __unnamed005)
    {
        while (_First != _Last)
        {
            _Last--;
            _Dest--;
            CopyCursorData(_Dest, _Last);
        }
        TCursorDatas* b = _Dest;
        return (b);
    }
    unsafe internal static CPoint* RectToPoint(CRect* b)
    {
        // Reinterprets the rectangle's first two ints, left and top, as its top-left point.
        CPoint* e = (CPoint*)b;
        return (e);
    }
    /// <summary>
    /// Splits a packed 32-bit size: the low word goes to cx and the high word to cy, each
    /// sign-extended through short. Example: 0xFFFF0010 gives cx = 16 and cy = -1.
    /// </summary>
    unsafe internal static CSize* UnpackSize(CSize* b, uint dwSize)
    {
        *(int*)b = (short)((dwSize) & 0xFFFF);
        *(int*)((byte*)b + 4) = (short)(((dwSize) >> 16) & 0xFFFF);
        return (b);
    }
    unsafe internal static uint GetColorButtonColor(CColorButton* b)
    {
        uint c;
        // The button color is stored as an int at offset 36; DrawColorButton fills with the same
        // field.
        c = (uint)(*(int*)((byte*)b + 36));
        return (c);
    }
    unsafe internal static void DestroyWndThunkOwner(WndThunkOwner* b)
    {
        DestroyWndThunkHolder((WndThunkHolder*)b);
    }
    unsafe internal static CLogPen* GetLineButtonPen(CLineButton* b)
    {
        // The pen sits inline at offset 44 of the button, so the returned pointer lives only as
        // long as the button.
        CLogPen* c = (CLogPen*)&((byte*)b)[44];
        return (c);
    }
    unsafe internal static int ProcessRotationEditMessage(CWidthInRotationEdit* b, HWND__* hWnd, uint uMsg, uint wParam, int lParam, int* lResult, uint dwMsgMapID)
    {
        // Handles only message map 0, by forwarding to the range edit's map with map ID 0. Returns
        // 1 only when that map handled the message.
        return (dwMsgMapID == 0 && ProcessRangeEditMessage((CRangeEdit*)b, hWnd, uMsg, wParam, lParam, lResult, 0) != 0) ? 1 : 0;
    }
    unsafe internal static int ProcessSecEditMessage(CWidthInSecEdit* b, HWND__* hWnd, uint uMsg, uint wParam, int lParam, int* lResult, uint dwMsgMapID)
    {
        return (dwMsgMapID == 0 && ProcessRangeEditMessage((CRangeEdit*)b, hWnd, uMsg, wParam, lParam, lResult, 0) != 0) ? 1 : 0;
    }
    unsafe internal static void DrawColorButton(CColorButton* b, DeviceContext* hDC, tagRECT* rc)
    {
        // Fills the rectangle with the color at offset 36, using the HWND stored at offset 4.
        EraseBackground(*(HWND__**)((byte*)b + 4), hDC, rc, (uint)(*(int*)((byte*)b + 36)));
    }
    /// <summary>
    /// Sets *bHandled and returns 0, so the message is treated as handled and default processing
    /// does not run.
    /// </summary>
    unsafe internal static int OnColorButtonMessage(CColorButton* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        *bHandled = 1;
        return (0);
    }
    /// <summary>
    /// Draws a horizontal line across the middle of the rectangle after erasing it. Nothing is
    /// drawn without a pen.
    /// </summary>
    unsafe internal static void DrawLineButton(HWND__* hWnd, DeviceContext* hDC, tagRECT* rc, uint crBack, CLogPen* pPen)
    {	// Erase background
        EraseBackground(hWnd, hDC, rc, crBack);

        // Select specified pen
        if (pPen != null)
        {
            // Vertical midpoint from top and bottom; with top 10 and bottom 30, y is 20. The line
            // is inset 6 pixels from each side.
            int y = (((int*)rc)[3] + ((int*)rc)[1]) / 2;
            // The previous pen is kept so it can be selected back after drawing; the background
            // color is saved and restored in the same way.
            HPEN__* hPen = (HPEN__*)SelectObject(hDC, (void*)GetPenHandle(pPen));
            uint c = SetBkColor(hDC, crBack);
            MoveToEx(hDC, ((int*)rc)[0] + 6, y, null);
            LineTo(hDC, ((int*)rc)[2] - 6, y);
            SetBkColor(hDC, c);
            SelectObject(hDC, (void*)hPen);
        }
    }
    /// <summary>
    /// Erases the button, then draws the string inside the rectangle with the given font and
    /// background mode; with no font only the erase happens.
    /// </summary>
    unsafe internal static void DrawTextButton(HWND__* hWnd, DeviceContext* hDC, tagRECT* rc, uint crBack, CLogFont* pFont, int nBkMode, NativeCopyHelper* sText)
    {	// Erase background
        EraseBackground(hWnd, hDC, rc, crBack);

        if (pFont == null)
            return;

        // Select specified font and text color
        HFONT__* hFont = (HFONT__*)SelectObject(hDC, (void*)GetFontHandle(pFont));
        // Text color is taken from the font object, and both the earlier color and background mode
        // are saved so they can be restored in reverse order.
        uint prevColor = SetTextColor(hDC, GetFontHeight(pFont));
        int prevMode = SetBkMode(hDC, nBkMode);

        // Flags 37 combine DT_CENTER, DT_VCENTER and DT_SINGLELINE (1 + 4 + 32): one line centered
        // both ways in rc.
        DrawText(hDC, GetStringPointer((AtlFontRef*)sText), GetStringLength((AtlFontRef*)sText), rc, 37u);

        SetBkMode(hDC, prevMode);
        SetTextColor(hDC, prevColor);
        SelectObject(hDC, (void*)hFont);
    }
    /// <summary>
    /// The lower bound comes from the linked edit at offset 56 when one is set, using that edit's
    /// current value; otherwise from the stored double at offset 40. SetRangeEditLeftLink and
    /// SetRangeEditMin write these two fields.
    /// </summary>
    unsafe internal static double GetRangeEditMin(CRangeEdit* b)
    {
        double c;
        CRangeEdit* pRangeMin = *(CRangeEdit**)((byte*)b + 56);
        if (pRangeMin != null)
            c = GetRangeEditValue(pRangeMin);
        else
            c = *(double*)((byte*)b + 40);
        return (c);
    }
    /// <summary>
    /// The upper bound mirrors GetRangeEditMin: linked edit at offset 60 if set, otherwise the
    /// stored double at offset 48.
    /// </summary>
    unsafe internal static double GetRangeEditMax(CRangeEdit* b)
    {
        double c;
        CRangeEdit* pRangeMax = *(CRangeEdit**)((byte*)b + 60);
        if (pRangeMax != null)
            c = GetRangeEditValue(pRangeMax);
        else
            c = *(double*)((byte*)b + 48);
        return (c);
    }
    /// <summary>
    /// On losing focus the edit first validates its value, then clears the selection, hides the
    /// caret, and tells the buddy window which edit lost focus.
    /// </summary>
    unsafe internal static int OnRangeEditKillFocus(CRangeEdit* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        ValidateRangeEdit(b);
        HWND__* hWnd = *(HWND__**)((byte*)b + 4);

        // Clear the selection of the edit contents
        SendMessage(hWnd, 177u, uint.MaxValue, 0);

        // Make sure caret doesn't show up
        HideCaret(hWnd);

        // Notify the buddy window that the edit lost focus
        HWND__* hBuddy = *(HWND__**)((byte*)b + 64);
        // The buddy at offset 64 is optional and is set through SetRangeEditBuddy; the edit's own
        // HWND is sent as lParam.
        if (hBuddy != null)
            SendMessage(hBuddy, WM_EDIT_KILL_FOCUS, 0, (int)hWnd);

        *bHandled = 0;
        return (0);
    }
    unsafe internal static double GetRotationEditMinWidth(CWidthInRotationEdit* b)
    {
        double c = 0;
        return (c);
    }
    unsafe internal static double GetRotationEditWidth(CWidthInRotationEdit* b)
    {
        double c;
        // The factor at offset 80 scales the span between bounds, and values below 0.000001 count
        // as no factor. Example: bounds 0 and 360 with factor 0.5 give 180; with factor 0 the
        // width is 360.
        if (*(double*)((byte*)b + 80) < 0.000001)
            c = GetRangeEditMax((CRangeEdit*)b) - GetRangeEditMin((CRangeEdit*)b);
        else
            c = (GetRangeEditMax((CRangeEdit*)b) - GetRangeEditMin((CRangeEdit*)b)) * *(double*)((byte*)b + 80);
        return (c);
    }
    unsafe internal static double GetSecEditMinWidth(CWidthInSecEdit* b)
    {
        double c = 0;
        return (c);
    }
    /// <summary>
    /// Width is the plain span between the current bounds, which may come from linked edits.
    /// </summary>
    unsafe internal static double GetSecEditWidth(CWidthInSecEdit* b)
    {
        double c = GetRangeEditMax((CRangeEdit*)b) - GetRangeEditMin((CRangeEdit*)b);
        return (c);
    }
    /// <summary>
    /// Compacts the string in place, keeping every character that is not chRemove, and returns how
    /// many were removed. NextChar steps by one character unit, and the inner loop copies that many
    /// units. Example: "a,b,c" without ',' becomes "abc"; the read pointer ends 2 past the write
    /// pointer, the buffer is released with length 3, and 2 is returned.
    /// </summary>
    unsafe internal static int RemoveChars(NativeCopyHelper* b, [MarshalAs(UnmanagedType.U2)] char chRemove)
    {	// remove all instances of character chRemove from string
        char* pszRead;
        char* pszWrite;

        int nLength = GetStringLength((AtlFontRef*)b);
        char* szTarget = GetStringBuffer((AtlFontRef*)b, nLength);
        pszWrite = pszRead = szTarget;
        char* pEnd = szTarget + nLength;
        while (pszRead < pEnd)
        {
            char* pszNext = NextChar(pszRead);
            if (*pszRead != chRemove)
            {
                uint Size = (uint)((pszNext - pszRead));
                char* pDest = pszWrite + (Size);
                for (uint i = 0; pszWrite != pDest && i < Size; i++)
                {
                    *pszWrite = *pszRead;
                    pszRead++;
                    pszWrite++;
                }
            }
            pszRead = pszNext;
        }
        *pszWrite = '\0';
        // The gap between the read and write positions is the number of removed characters, not
        // the new length.
        int nDestLength = (int)(pszRead - pszWrite);
        ReleaseStringBuffer((AtlFontRef*)b, nLength - nDestLength);
        return (nDestLength);
    }
    /// <summary>
    /// Returns the index of pszSub at or after iStart, counted from the start of the whole string,
    /// or -1 when pszSub is null, iStart is out of range or nothing matches. iStart equal to the
    /// length is allowed. Example: "abcabc", "bc", start 2 gives 4.
    /// </summary>
    unsafe internal static int FindSubstring(NativeCopyHelper* b, char* pszSub, int iStart)
    {
        if (pszSub == null)
            return (-1);

        int nLength = GetStringLength((AtlFontRef*)b);
        if (iStart < 0 || iStart > nLength)
            return (-1);

        // find first matching substring
        char* psz = FindSubstring(GetStringChars((AtlFontRef*)b) + iStart, pszSub);
        return ((psz == null) ? -1 : (int)(psz - GetStringChars((AtlFontRef*)b)));
    }
    unsafe internal static int GetWindowTextBuffer(CWindow* b, char* lpszStringBuf, int nMaxCount)
    {
        int r = GetWindowTextW(*(HWND__**)b, lpszStringBuf, nMaxCount);
        return (r);
    }
    unsafe internal static int GetWindowTextLength(CWindow* b)
    {
        int r = GetWindowTextLengthW(*(HWND__**)b);
        return (r);
    }
    unsafe internal static char* GetBstrPointer(CComBSTR* b)
    {
        return (*(char**)b);
    }
    unsafe internal static uint GetBstrLength(CComBSTR* b)
    {
        return SysStringLen(*(char**)b);
    }
    unsafe internal static char* ConvertToWide(char* lp)
    {
        char* b = (char*)lp;
        return (b);
    }
    /// <summary>
    /// Converts an edge rectangle to origin plus size: {10,20,50,80} becomes x 10, y 20, width 40,
    /// height 60.
    /// </summary>
    unsafe internal static tagRECTF2D* ConvertRectToFloat(tagRECTF2D* b, tagRECT* rc)
    {
        float* dst = (float*)b;
        int* src = (int*)rc;
        dst[0] = src[0]; dst[1] = src[1]; dst[2] = src[2] - src[0]; dst[3] = src[3] - src[1];
        return (b);
    }
    unsafe internal static _ATL_SAFE_ALLOCA_IMPL.AllocaState* ClearAllocaState(_ATL_SAFE_ALLOCA_IMPL.AllocaState* b)
    {
        *(int*)b = 0;
        return (b);
    }
    unsafe internal static void FreeMemory(void* p) { free(p); }
    /// <summary>
    /// Converts a null-terminated ANSI string (length -1) to a BSTR. An empty result is treated as
    /// failed allocation and throws E_OUTOFMEMORY; a null source gives a null BSTR.
    /// </summary>
    unsafe internal static CComBSTR* AssignBstrFromAnsi(CComBSTR* b, sbyte* pSrc)
    {
        if (pSrc != null)
        {
            *(char**)b = A2WBSTR(pSrc, -1);		// convert it
            if (IsBstrEmpty(b))
                ThrowHResult(-2147024882);
        }
        else
            *(char**)b = null;
        return b;
    }
    /// <summary>
    /// Turns a color into a GDI+ ARGB value. A nonzero high byte marks a system color whose index
    /// is the low byte, resolved with GetSysColor. Red and blue are swapped from the 0x00BBGGRR
    /// layout and transparence becomes alpha: 0x00332211 with 255 gives 0xFF112233.
    /// </summary>
    unsafe internal static uint ComposeArgbColor(tagGDIP* b, uint color, byte transparence)
    {
        uint c = (uint)(((color >> 24) != 0) ? GetSysColor((byte)color) : color);
        uint b32 = ((c >> 16) & 0xFF) | (((c >> 8) & 0xFF) << 8) | ((c & 0xFF) << 16) | ((uint)transparence << 24);
        return (b32);
    }
    /// <summary>
    /// Places rcCentered against rcParent while keeping its size. h and v pick the edge: 0 aligns
    /// to left or top, 1 to right or bottom, 2 centers; any other value leaves that coordinate as
    /// it was. x and y are extra offsets. Example: parent 0 to 100, width 20, h 2, x 0 gives 40 to
    /// 60.
    /// </summary>
    unsafe internal static void PositionRectRelative(tagGDIP* b, tagRECT* rcParent, tagRECT* rcCentered, int h, int v, int x, int y)
    {
        int* parent = (int*)rcParent;
        int* centered = (int*)rcCentered;
        int nWidth = centered[2] - centered[0];
        int nHeight = centered[3] - centered[1];

        // map left coordinate
        if (h == 0)
            centered[0] = parent[0] + x;
        else if (h == 1)
            centered[0] = parent[2] + x - nWidth;
        else if (h == 2)
            centered[0] = parent[0] + x + ((parent[2] - parent[0]) - nWidth) / 2;

        // map top coordinate
        if (v == 0)
            centered[1] = parent[1] + y;
        else if (v == 1)
            centered[1] = parent[3] + y - nHeight;
        else if (v == 2)
            centered[1] = parent[1] + y + ((parent[3] - parent[1]) - nHeight) / 2;

        // apply new width and height
        centered[2] = centered[0] + nWidth;
        // Right and bottom are rebuilt from the saved width and height, so the size never changes.
        centered[3] = centered[1] + nHeight;
    }
    unsafe internal static HFONT__* GetWindowFont(CWindow* b)
    {	// return current font
        const int WM_GETFONT = 0x0031;
        // WM_GETFONT returns null when the control uses the system font.
        HFONT__* _fVal = (HFONT__*)SendMessage(*(HWND__**)b, WM_GETFONT, 0, 0);
        return (_fVal);
    }
    /// <summary>
    /// Converts the top-left and then the bottom-right corner; the second call runs only if the
    /// first succeeds, and 0 is returned on any failure.
    /// </summary>
    unsafe internal static int ScreenToClientRect(CWindow* b, tagRECT* lpRect) { return (ScreenToClient(*(HWND__**)b, (tagPOINT*)lpRect) != 0) ? ScreenToClient(*(HWND__**)b, (tagPOINT*)((int*)lpRect + 2)) : 0; }
    unsafe internal static int SetWindowTextValue(CWindow* b, char* lpszString)
    {
        return SetWindowTextW(*(HWND__**)b, lpszString);
    }
    unsafe internal static int SetWindowPosition(CWindow* b, HWND__* hWndInsertAfter, int x, int y, int cx, int cy, uint nFlags)
    {
        return (SetWindowPos(*(HWND__**)b, hWndInsertAfter, x, y, cx, cy, nFlags));
    }
    unsafe internal static int GetWindowRectValue(CWindow* b, tagRECT* lpRect)
    {
        return GetWindowRect(*(HWND__**)b, lpRect);
    }
    /// <summary>
    /// Writes the child's handle into c and returns c; a missing ID leaves c holding a null handle.
    /// </summary>
    unsafe internal static CWindow* GetDlgItemWindow(CWindow* b, CWindow* c, int nID)
    {
        CWindow* e;
        SetWindowHandle(c, GetDlgItem(*(HWND__**)b, nID));
        e = c;
        return (e);
    }
    unsafe internal static void DestroyWndThunkHolder(WndThunkHolder* b) { DestroyWndThunkCore((WndThunkCore*)b); }
    /// <summary>
    /// The window-proc thunk sits at offset 8 of the core object and is freed here.
    /// </summary>
    unsafe internal static void DestroyWndThunkCore(WndThunkCore* b) { FreeWndProcThunk((CWndProcThunk*)((byte*)b + 8)); }
    unsafe internal static int CallOriginalWindowProc(WndThunkHolder* b, uint uMsg, uint wParam, int lParam)
    {
        int cb;
        // Calls the window procedure saved at offset 32 for the HWND at offset 4, so unhandled
        // messages reach the procedure that was in place before.
        cb = CallWindowProcW(*(void**)((byte*)b + 32), *(HWND__**)((byte*)b + 4), uMsg, wParam, lParam);
        return (cb);
    }
    unsafe internal static void InitializeWndThunk(WndThunkHolder* b, HWND__* hWnd)
    {
    }
    /// <summary>
    /// The drag-scale object keeps its picture at 4, origin x and y at 8 and 12, two flags at 20
    /// and 21, and the scale interface at 24.
    /// </summary>
    unsafe internal static CPict* GetDragScalePict(CDragScale* b)
    {
        return (*(CPict**)((byte*)b + 4));
    }
    unsafe internal static int GetScaleOriginX(CDragScale* b)
    {
        return (*(int*)((byte*)b + 8));
    }
    unsafe internal static int GetScaleOriginY(CDragScale* b)
    {
        return (*(int*)((byte*)b + 12));
    }
    unsafe internal static CPict* GetDragRotatePict(CDragRotate* b)
    {
        return (*(CPict**)((byte*)b + 4));
    }
    unsafe internal static IScale* GetScaleInterface(CDragScale* b)
    {
        return (*(IScale**)((byte*)b + 24));
    }
    unsafe internal static void SetScaleOriginX(CDragScale* b, int value)
    {
        *(int*)((byte*)b + 8) = value;
    }
    unsafe internal static void SetScaleOriginY(CDragScale* b, int value)
    {
        *(int*)((byte*)b + 12) = value;
    }
    unsafe internal static void SetScaleFlag1(CDragScale* b, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((byte*)b + 20) = value;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool GetScaleFlag1(CDragScale* b) { return (*((byte*)b + 20) != 0); }
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool GetScaleFlag2(CDragScale* b) { return (*((byte*)b + 21) != 0); }
    unsafe internal static void SetScaleFlag2(CDragScale* b, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((byte*)b + 21) = value;
    }
    unsafe internal static void DrawScaleMarks(CDragScale* b, DeviceContext* hDC, [MarshalAs(UnmanagedType.U1)] bool fMark)
    {
    }
    unsafe internal static void DrawScaleX(CDragScaleX* b, DeviceContext* hDC)
    {
    }
    unsafe internal static void DrawScaleY(CDragScaleY* b, DeviceContext* hDC)
    {
    }
    unsafe internal static void DrawScaleYMarks(CDragScaleY* b, DeviceContext* hDC)
    {
    }
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool HasRotateTarget(CDragRotate* b)
    {
        // True when the pointer slot at offset 4, the one GetDragRotatePict reads, is non-null.
        bool c = *(int*)((byte*)b + 4) != 0;
        return (c);
    }
    unsafe internal static void SetRotateFlag1(CDragRotate* b, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((byte*)b + 24) = value;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool GetRotateFlag1(CDragRotate* b) { return (*((byte*)b + 24) != 0); }
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe internal static bool GetRotateFlag2(CDragRotate* b) { return (*((byte*)b + 25) != 0); }
    unsafe internal static void SetRotateFlag2(CDragRotate* b, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((byte*)b + 25) = value;
    }
    unsafe internal static void SetRangeEditMin(CRangeEdit* b, double value)
    {
        *(double*)((byte*)b + 40) = value;
    }
    unsafe internal static void SetRangeEditMax(CRangeEdit* b, double value)
    {
        *(double*)((byte*)b + 48) = value;
    }
    unsafe internal static void SetRangeEditText(CRangeEdit* b, NativeCopyHelper* value)
    {
        // The text is assigned as a string at offset 68, not copied raw.
        AssignString((NativeCopyHelper*)((byte*)b + 68), value);
    }
    unsafe internal static void SetRangeEditBuddy(CRangeEdit* b, HWND__* value)
    {
        *(HWND__**)((byte*)b + 64) = value;
    }
    unsafe internal static int OnExtremumsCancel(CExtremumsDlg* b, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled)
    {
        EndDialogWithCode((DialogBase*)b, 2);
        return (0);
    }
    unsafe internal static int OnExtremumsCheckChanged(CExtremumsDlg* b, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* __unnamed003)
    {
        // Checkboxes 724 and 725 set the byte at 120 to 1 or 0, and 709 and 710 do the same for
        // the byte at 121; other IDs change nothing.
        if (wID == 724 || wID == 725)
            *(sbyte*)((byte*)b + 120) = (sbyte)(wID == 724 ? 1 : 0);
        if (wID == 709 || wID == 710)
            *(sbyte*)((byte*)b + 121) = (sbyte)(wID == 709 ? 1 : 0);
        return (0);
    }
    unsafe internal static CheckBoxWrapper* AssignCheckBoxHandle(CheckBoxWrapper* b, HWND__* hWnd)
    {
        *(HWND__**)b = hWnd;
        return (b);
    }
    unsafe internal static void SetCheckState(CheckBoxWrapper* b, int nCheck)
    {
        // Message 241 is BM_SETCHECK with the new state in wParam.
        SendMessage(*(HWND__**)b, 241u, (uint)nCheck, 0);
    }
    unsafe internal static int EndDialogWithCode(DialogBase* b, int nRetCode)
    {
        // EndDialog with the HWND at offset 4; return code 2 is IDCANCEL.
        return EndDialog(*(HWND__**)((byte*)b + 4), nRetCode);
    }
    unsafe internal static SpinWrapper* AssignSpinHandle(SpinWrapper* b, HWND__* hWnd)
    {
        *(HWND__**)b = hWnd;
        return (b);
    }
    unsafe internal static CWindow* SetSpinBuddy(SpinWrapper* b, CWindow* c, HWND__* hWndBuddy)
    {
        const uint UDM_SETBUDDY = 0x0469;
        // UDM_SETBUDDY returns the previous buddy, which is stored into c and returned.
        SetWindowHandle(c, (HWND__*)SendMessage(*(HWND__**)b, UDM_SETBUDDY, (uint)hWndBuddy, 0));

        return (c);
    }

    unsafe internal static int SetSpinPosition(SpinWrapper* b, int nPos)
    {
        const uint UDM_SETPOS = 0x0467;
        // UDM_SETPOS takes the position in the low word and returns the previous one,
        // sign-extended from 16 bits: a previous value of 0xFFFF comes back as -1.
        int b16 = SendMessage(*(HWND__**)b, UDM_SETPOS, 0, nPos & 0xFFFF);
        int c = (short)(b16 & 65535);
        return (c);
    }

    unsafe internal static void SetSpinRange(SpinWrapper* b, int nLower, int nUpper)
    {
        const uint UDM_SETRANGE = 0x0465;
        // UDM_SETRANGE packs the upper limit into the low word and the lower limit into the high
        // word: lower 0 and upper 100 give 0x00000064.
        SendMessage(*(HWND__**)b, UDM_SETRANGE, 0, (nUpper & 0xFFFF) | ((nLower & 0xFFFF) << 16));
    }

    unsafe internal static uint GetWindowStyle(CWindow* b)
    {
        // Index -16 is GWL_STYLE, so this returns the window style bits.
        return (uint)GetWindowLongW(*(HWND__**)b, -16);
    }
    unsafe internal static HWND__* GetWindowHandle(CWindow* b) { return (*(HWND__**)b); }
    unsafe internal static CheckBoxWrapper* AttachCheckBoxWrapper(CheckBoxWrapper* b, HWND__* hWnd)
    {
        SetWindowHandle((CWindow*)b, hWnd);
        return (b);
    }
    unsafe internal static void SetRangeEditLeftLink(CRangeEdit* b, CRangeEdit* value)
    {
        *(CRangeEdit**)((byte*)b + 56) = value;
    }
    unsafe internal static void SetRangeEditRightLink(CRangeEdit* b, CRangeEdit* value)
    {
        *(CRangeEdit**)((byte*)b + 60) = value;
    }
    unsafe internal static void DestroyDialogWrapper(DialogWrapper* b)
    {
        ReleaseWndProcThunk((CtrlBase*)b);
    }
    unsafe internal static int OnFilterPropCheckChanged(CFilterPropDlg* b, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled)
    {
        // The byte at 36 chooses the result: nonzero ends the dialog with 1 (IDOK), zero with 2
        // (IDCANCEL).
        if (*((byte*)b + 36) != 0)
            EndFilterDialog((DialogWrapper*)b, 1);
        else
            EndFilterDialog((DialogWrapper*)b, 2);
        return (0);
    }
    unsafe internal static int OnFilterPropCancel(CFilterPropDlg* b, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled)
    {
        EndFilterDialog((DialogWrapper*)b, 2);
        return (0);
    }
    unsafe internal static int OnFilterPropSetFocus(CFilterPropDlg* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        // lParam is taken as a window handle. The HWND at 44 belongs to the range edit at 40 and
        // the one at 124 to the edit at 120, since a range edit keeps its HWND at offset 4. Focus
        // moving to one edit therefore validates the other.
        HWND__* hWndFocus = (HWND__*)lParam;
        if (hWndFocus == *(HWND__**)((byte*)b + 44))
            ValidateRangeEdit((CRangeEdit*)((byte*)b + 120));
        else if (hWndFocus == *(HWND__**)((byte*)b + 124))
            ValidateRangeEdit((CRangeEdit*)((byte*)b + 40));
        return (0);
    }
    unsafe internal static FilterWrapper* AssignFilterHandle(FilterWrapper* b, HWND__* hWnd)
    {
        *(HWND__**)b = hWnd;
        return (b);
    }
    unsafe internal static int EndFilterDialog(DialogWrapper* b, int nRetCode)
    {
        return EndDialog(*(HWND__**)((byte*)b + 4), nRetCode);
    }
    /// <summary>
    /// The LOGFONTW data starts at offset 4 of the font object.
    /// </summary>
    unsafe internal static tagLOGFONTW* GetLogFontData(CLogFont* b) { tagLOGFONTW* c = (tagLOGFONTW*)((byte*)b + 4); return (c); }
    unsafe internal static tagLOGPEN* GetLogPenData(CLogPen* b) { tagLOGPEN* c = (tagLOGPEN*)(b); return (c); }
    unsafe internal static uint GetLogPenColor(CLogPen* b)
    {
        // The pen color is read as an int at offset 20 of the pen object.
        return (uint)(*(int*)((byte*)b + 20));
    }
    unsafe internal static tagLOGBRUSH* GetLogBrushData(CLogBrush* b) { tagLOGBRUSH* c = (tagLOGBRUSH*)(b); return (c); }
}
