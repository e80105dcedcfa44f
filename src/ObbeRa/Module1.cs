internal partial class Module1 {
    /// <summary>
    /// Copies the pointer range [_First, _Last) to _Dest and returns the slot just past the last
    /// copied one. The element count is the byte distance shifted right by 2, so pointers are taken
    /// as 4 bytes wide. For example, a 12-byte range gives count 3, byteCount 12 and a result of
    /// _Dest + 12. memmove_s is used, so source and destination may overlap. An empty range copies
    /// nothing and returns _Dest unchanged. The last three parameters are not read.
    /// </summary>
    internal static unsafe CTrendTag** CopyTagPointers(CTrendTag** _First, CTrendTag** _Last, CTrendTag** _Dest, std.NativeValueThree* unusedValue, std._Scalar_ptr_iterator_tag iteratorCategory, std._Range_checked_iterator_tag rangeChecked) {
        int byteCount;
        uint count = (uint)(int)((nint)_Last - (nint)_First >> 2);
        byteCount = (int)count * 4;
        nint end = byteCount + (nint)_Dest;
        if (count > 0u) {
            memmove_s((void*)_Dest, (uint)byteCount, (void*)_First, (uint)byteCount);
        }
        return (CTrendTag**)end;
    }
    /// <summary>
    /// Writes the 4-byte value read from *_Val into _Count consecutive pointer slots starting at
    /// _First, advancing 4 bytes per slot. A count of zero writes nothing.
    /// </summary>
    internal static unsafe void FillTagPointers(CTrendTag** _First, uint _Count, CTrendTag** _Val, std._Range_checked_iterator_tag rangeChecked) {
        if (0u < _Count) {
            do {
                *(int*)_First = *(int*)_Val;
                _Count = _Count - 1u;
                _First = (CTrendTag**)((nint)_First + 4);
            } while (_Count > 0u);
        }
    }
    /// <summary>
    /// Initializes the native critical section in place and returns the same pointer. One
    /// structured exception code raised by InitializeCriticalSection is caught and passed to
    /// ThrowHResult as an HRESULT. Any other exception passes through unchanged.
    /// </summary>
    internal static unsafe ATL.CCriticalSection* InitCriticalSection(ATL.CCriticalSection* section) {
        try {
            InitializeCriticalSection((_RTL_CRITICAL_SECTION*)section);
        } catch when (-1073741801 == System.Runtime.InteropServices.Marshal.GetExceptionCode()) {
            ThrowHResult(-2147024882);
        }
        return section;
    }
    /// <summary>
    /// Must be paired with an earlier InitCriticalSection on the same memory, and the section must
    /// not be entered after this call.
    /// </summary>
    internal static unsafe void ReleaseCriticalSection(ATL.CCriticalSection* section) {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
    }
    /// <summary>
    /// The event, mutex and semaphore variants all transfer ownership the same way through
    /// MoveHandle: target takes the handle and source is left holding zero, so only target is
    /// responsible for closing it later. Each returns target.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CEvent* MoveEvent(ATL.CEvent* target, ATL.CEvent* source) {
        MoveHandle((ATL.CHandle*)target, (ATL.CHandle*)source);
        return target;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CMutex* MoveMutex(ATL.CMutex* target, ATL.CMutex* source) {
        MoveHandle((ATL.CHandle*)target, (ATL.CHandle*)source);
        return target;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CSemaphore* MoveSemaphore(ATL.CSemaphore* target, ATL.CSemaphore* source) {
        MoveHandle((ATL.CHandle*)target, (ATL.CHandle*)source);
        return target;
    }
    internal static unsafe int GetAxisFlags(CTrendAxis* axis) {
        return *(int*)((nint)axis + 40);
    }
    internal static unsafe double GetAxisMinimum(CTrendTagAxis* axis) {
        return *(double*)((nint)axis + 672);
    }
    /// <summary>
    /// Subtracts the minimum at offset 672 (the value GetAxisMinimum reads) from the value at 680.
    /// For example, 10 and 110 give 100. If the later field is smaller, the result is negative.
    /// </summary>
    internal static unsafe double GetAxisRange(CTrendTagAxis* axis) {
        return *(double*)((nint)axis + 680) - *(double*)((nint)axis + 672);
    }
    /// <summary>
    /// Context fields are read at fixed byte offsets, with pointer-valued fields stored as 32-bit
    /// ints, so these accessors only fit a 32-bit layout of the draw context.
    /// </summary>
    internal static unsafe CTrendTag* GetContextTag(CTrendDrawContext* context) {
        return (CTrendTag*)*(int*)((nint)context + 8);
    }
    internal static unsafe uint GetContextRowCount(CTrendDrawContext* context) {
        return (uint)(*(int*)((nint)context + 84));
    }
    internal static unsafe TTagItem* GetContextTagItem(CTrendDrawContext* context) {
        return (TTagItem*)*(int*)((nint)context + 88);
    }
    internal static unsafe int GetContextXOrigin(CTrendDrawContext* context) {
        return *(int*)((nint)context + 92);
    }
    /// <summary>
    /// Returns the value it stored, so the call can be used as an expression.
    /// </summary>
    internal static unsafe int SetContextXOrigin(CTrendDrawContext* context, int nXOrg) {
        *(int*)((nint)context + 92) = nXOrg;
        return nXOrg;
    }
    internal static unsafe uint GetContextYOrigin(CTrendDrawContext* context) {
        return (uint)(*(int*)((nint)context + 96));
    }
    internal static unsafe long GetContextLastDataTime(CTrendDrawContext* context) {
        return *(long*)((nint)context + 104);
    }
    internal static unsafe void SetContextLastDataTime(CTrendDrawContext* context, long wiLastDataTime) {
        *(long*)((nint)context + 104) = wiLastDataTime;
    }
    /// <summary>
    /// Zeroes exactly the first 16 bytes with two 64-bit writes; any fields past that are
    /// untouched.
    /// </summary>
    internal static unsafe TTimeProperties* ResetTimeProperties(TTimeProperties* properties) {
        *(long*)properties = 0L;
        *(long*)((nint)properties + 8) = 0L;
        return properties;
    }
    /// <summary>
    /// Stores the trend type at offset 0 and zeroes only the fields at 4, 24, 64 and 68. Every
    /// other byte keeps whatever it held before, including the span at 32 and the start at 48 that
    /// ConvertTimeToCoord reads.
    /// </summary>
    internal static unsafe CTrendMainView.TTrendData* InitTrendData(CTrendMainView.TTrendData* data, TRENDTYPE eTrendType) {
        *(int*)data = (int)eTrendType;
        *(int*)((nint)data + 4) = 0;
        *(int*)((nint)data + 24) = 0;
        *(int*)((nint)data + 64) = 0;
        *(int*)((nint)data + 68) = 0;
        return data;
    }
    /// <summary>
    /// Treats the window object as a WindowHolder, resets it through InitWindowHolder and returns
    /// the same pointer.
    /// </summary>
    internal static unsafe ATL.WindowImplBase* ClearDeviceContextHandle(ATL.WindowImplBase* window) {
        InitWindowHolder((ATL.WindowHolder*)window);
        return window;
    }
    /// <summary>
    /// The thunk pointer lives at offset 12 of the CWndProcThunk embedded 8 bytes into the window
    /// object, and it is freed only when nonzero. FreeWndProcThunkOf, FreeThunkFromMessage and
    /// FreeWndProcThunkPointer read the same slot the same way.
    /// </summary>
    internal static unsafe void FreeWndProcThunk(ATL.WindowImplBase* window) {
        uint thunk;
        ATL.CWndProcThunk* procThunk = (ATL.CWndProcThunk*)((nint)window + 8);
        thunk = (uint)(*(int*)((nint)procThunk + 12));
        if (thunk != 0u) {
            FreeMemory((void*)thunk);
        }
    }
    /// <summary>
    /// Maps a time to a pixel offset: (wiTime minus the start at offset 48) times wiCoordRange,
    /// divided by the span at offset 32, plus 0.5, then truncated. Example: start 1000, span 500,
    /// range 200 and time 1250 give 250*200/500 = 100, then 100.5, truncated to 100. The product is
    /// formed in double, so it does not overflow long. Truncation goes toward zero, so -0.7 becomes
    /// -0.2 and then 0.
    /// </summary>
    internal static unsafe int ConvertTimeToCoord(CTrendMainView* view, CTrendMainView.TTrendData* sTrendData, long wiCoordRange, long wiTime) {
        return (int)((double)(wiTime - *(long*)((nint)sTrendData + 48)) * (double)wiCoordRange / *(long*)((nint)sTrendData + 32) + 0.5);
    }
    /// <summary>
    /// Paints in layers: background, then grid, then curves, so each later pass draws over the
    /// earlier ones, and changing the order changes which layer ends up on top. The three results
    /// are ignored and 1 is returned.
    /// </summary>
    internal static unsafe int DrawTrendContent(CTrendMainView* view, CTrendMainView.TTrendData* sTrendData, WTL.DeviceContextHolder* DC, WTL.CRect* rctRect) {
        DrawTrendBackground(view, sTrendData, DC, rctRect);
        DrawTrendGrid(view, sTrendData, DC, rctRect);
        DrawTrendCurves(view, sTrendData, DC, rctRect);
        return 1;
    }
    /// <summary>
    /// Draws every item from index 0 to count-1, even after one fails. The result is 1 only if
    /// every DrawTagItem returned nonzero; once cleared it stays 0, so results 1, 0, 1 give 0. With
    /// no items the loop is skipped and 1 is returned.
    /// </summary>
    internal static unsafe int DrawAllTags(CTrendMainView* view, WTL.DeviceContextHolder* DC, CTrendDrawContext* pTDC) {
        uint index;
        int result = 1;
        uint count = GetTagItemCount(pTDC);
        index = 0u;
        if (0u < count) {
            do {
                if (DrawTagItem(view, DC, pTDC, index) != 0 && result != 0) {
                    result = 1;
                } else {
                    result = 0;
                }
                index = index + 1u;
            } while (index < count);
        }
        return result;
    }
    /// <summary>
    /// The window handle is read 92 bytes before the view pointer, so view must point into a larger
    /// object that holds the handle at that negative offset. The whole client area is invalidated
    /// with erase set, and pObject does not narrow it.
    /// </summary>
    internal static unsafe int InvalidateTrendView(CTrendMainView* view, CTrendObject* pObject) {
        InvalidateRect((HWND__*)*(int*)((nint)view - 92), null, 1);
        return 1;
    }
    /// <summary>
    /// Trims the rectangle by the width stored at view offset 328. For type 0 only the right edge
    /// shrinks. For type 1 both left and right move left by that width. Any other type leaves the
    /// rectangle as it is. Example: left 0, right 500, width 40 gives 0..460 for type 0 and
    /// -40..460 for type 1.
    /// </summary>
    internal static unsafe int AdjustRectForAxis(CTrendMainView* view, CTrendMainView.TTrendData* sTrendData, WTL.CRect* rctRect) {
        int trendType = *(int*)sTrendData;
        if (trendType == 0) {
            *(int*)((nint)rctRect + 8) = *(int*)((nint)rctRect + 8) - *(int*)((nint)view + 328);
        } else if (trendType == 1) {
            *(int*)rctRect = *(int*)rctRect - *(int*)((nint)view + 328);
            *(int*)((nint)rctRect + 8) = *(int*)((nint)rctRect + 8) - *(int*)((nint)view + 328);
        }
        return 1;
    }
    /// <summary>
    /// The message arguments are ignored: the redraw runs and 0 is returned, and fHandled is not
    /// written.
    /// </summary>
    internal static unsafe int HandleRedrawMessage(CTrendMainView* view, uint uMsg, uint wParam, int lParam, int* fHandled) {
        RedrawTrend(view);
        return 0;
    }
    /// <summary>
    /// The view embeds two TTrendData blocks, at offsets 184 and 256, and both are laid out again
    /// on each size message, the block at 184 first.
    /// </summary>
    internal static unsafe int HandleSizeMessage(CTrendMainView* view, uint uMsg, uint wParam, int lParam, int* fHandled) {
        UpdateTrendLayout(view, (CTrendMainView.TTrendData*)((nint)view + 184), 1);
        UpdateTrendLayout(view, (CTrendMainView.TTrendData*)((nint)view + 256), 1);
        return 0;
    }
    internal static unsafe HDC__* GetMemoryDC(WTL.DeviceContextHolder* dc) {
        return (HDC__*)*(int*)dc;
    }
    /// <summary>
    /// Stores the new handle in the holder even when CreateCompatibleDC returns null, so a failure
    /// leaves the holder empty. A handle held before is overwritten without DeleteDC.
    /// </summary>
    internal static unsafe HDC__* CreateMemoryDC(WTL.DeviceContextHolder* dc, HDC__* hDC) {
        HDC__* memoryDC = CreateCompatibleDC(hDC);
        *(int*)dc = (int)memoryDC;
        return memoryDC;
    }
    /// <summary>
    /// Returns the object that was selected before, which the caller needs to restore the DC before
    /// the bitmap can be deleted.
    /// </summary>
    internal static unsafe HBITMAP__* SelectBitmapIntoDC(WTL.DeviceContextHolder* dc, HBITMAP__* hBitmap) {
        return (HBITMAP__*)SelectObject((HDC__*)*(int*)dc, (void*)hBitmap);
    }
    internal static unsafe int SetBackgroundMode(WTL.DeviceContextHolder* dc, int nBkMode) {
        return SetBkMode((HDC__*)*(int*)dc, nBkMode);
    }
    internal static unsafe int CopyBitmapToDC(WTL.DeviceContextHolder* dc, int x, int y, int nWidth, int nHeight, HDC__* hSrcDC, int xSrc, int ySrc, uint dwRop) {
        return BitBlt((HDC__*)*(int*)dc, x, y, nWidth, nHeight, hSrcDC, xSrc, ySrc, dwRop);
    }
    internal static unsafe int DrawTextLine(WTL.DeviceContextHolder* dc, char* lpstrText, int cchText, tagRECT* lpRect, uint uFormat) {
        return DrawTextW((HDC__*)*(int*)dc, lpstrText, cchText, lpRect, uFormat);
    }
    /// <summary>
    /// Sets the background color, then calls ExtTextOutW with no string and zero length, which
    /// fills lpRect with that color. The DC keeps the new background color after the call.
    /// </summary>
    internal static unsafe void FillRectWithColor(WTL.DeviceContextHolder* dc, tagRECT* lpRect, uint clr) {
        SetBkColor((HDC__*)*(int*)dc, clr);
        ExtTextOutW((HDC__*)*(int*)dc, 0, 0, 2u, lpRect, null, 0u, null);
    }
    /// <summary>
    /// A string handle points 16 bytes past its CStringData header. The header is found by
    /// subtracting 16 and cloned, and the clone's text address (header + 16) is stored into target.
    /// AssignStringFrom does the same for AtlNode.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.AtlBase* AssignStringData(ATL.AtlBase* target, ATL.AtlBase* strSrc) {
        ATL.CStringData* data = CloneStringData((ATL.CStringData*)(*(int*)strSrc - 16));
        *(int*)target = (int)((nint)data + 16);
        return target;
    }
    /// <summary>
    /// Delegates to CopyStringFrom, reinterpreting both AtlBase pointers as AtlNode.
    /// </summary>
    internal static unsafe ATL.AtlBase* AssignString(ATL.AtlBase* target, ATL.AtlBase* strSrc) {
        CopyStringFrom((ATL.AtlNode*)target, (ATL.AtlNode*)strSrc);
        return target;
    }
    /// <summary>
    /// Only stores the handle; a pen already in the holder is not deleted.
    /// </summary>
    internal static unsafe WTL.PenHolder* AttachPen(WTL.PenHolder* pen, HPEN__* hPen) {
        *(int*)pen = (int)hPen;
        return pen;
    }
    /// <summary>
    /// Clears the holder only when DeleteObject succeeds, so on failure the handle stays and a
    /// later call tries again. An empty holder skips the call.
    /// </summary>
    internal static unsafe void DeletePen(WTL.PenHolder* pen) {
        uint handle = (uint)(*(int*)pen);
        if (handle != 0u && DeleteObject((void*)handle) != 0) {
            *(int*)pen = 0;
        }
    }
    /// <summary>
    /// Like CreateMemoryDC, stores the result even when it is null.
    /// </summary>
    internal static unsafe HPEN__* CreatePenHandle(WTL.PenHolder* pen, int nPenStyle, int nWidth, uint crColor) {
        HPEN__* handle = CreatePen(nPenStyle, nWidth, crColor);
        *(int*)pen = (int)handle;
        return handle;
    }
    /// <summary>
    /// Asks for 16 bytes, the size of LOGPEN, and returns what GetObjectW returns, which is 0 on
    /// failure.
    /// </summary>
    internal static unsafe int GetPenInfo(WTL.PenHolder* pen, tagLOGPEN* pLogPen) {
        return GetObjectW((void*)*(int*)pen, 16, (void*)pLogPen);
    }
    internal static unsafe TrendInterfaceHolder* SetTrendInterface(TrendInterfaceHolder* holder, ISDKOTrend* pItf) {
        *(int*)holder = (int)pItf;
        return holder;
    }
    internal static unsafe ISDKOTrend* GetTrendInterface(TrendInterfaceHolder* holder) {
        return (ISDKOTrend*)*(int*)holder;
    }
    internal static unsafe ISDKOTrend* GetTrendPointer(TrendInterfaceHolder* holder) {
        return (ISDKOTrend*)*(int*)holder;
    }
    /// <summary>
    /// Allocates a normal GCHandle, which keeps the dictionary alive while native code holds only
    /// the 32-bit value stored in handle. The dictionary stays reachable until
    /// FreeResourceStringHandle runs.
    /// </summary>
    internal static unsafe ResourceStringsHandle* AllocResourceStringHandle(ResourceStringsHandle* handle, System.Collections.Generic.Dictionary<ObbeRa.WelnozaTrendViewResourceStringIDs, string> strings) {
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc((object)strings);
        *(int*)handle = (int)pointer.ToPointer();
        return handle;
    }
    /// <summary>
    /// Frees the GCHandle and zeroes the slot, so it must run once per allocation. The Get and Read
    /// accessors cannot be used afterwards, since converting a zero IntPtr back to a GCHandle
    /// throws.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeResourceStringHandle(ResourceStringsHandle* handle) {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        gcHandle.Free();
        *(int*)handle = 0;
    }
    /// <summary>
    /// Converts the stored value back to its GCHandle and returns the Target; ReadResourceStrings
    /// does exactly the same.
    /// </summary>
    internal static unsafe System.Collections.Generic.Dictionary<ObbeRa.WelnozaTrendViewResourceStringIDs, string> GetResourceStrings(ResourceStringsHandle* handle) {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (System.Collections.Generic.Dictionary<ObbeRa.WelnozaTrendViewResourceStringIDs, string>)gcHandle.Target;
    }
    internal static unsafe System.Collections.Generic.Dictionary<ObbeRa.WelnozaTrendViewResourceStringIDs, string> ReadResourceStrings(ResourceStringsHandle* handle) {
        System.IntPtr pointer = new System.IntPtr(*(int*)handle);
        System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (System.Collections.Generic.Dictionary<ObbeRa.WelnozaTrendViewResourceStringIDs, string>)gcHandle.Target;
    }
    internal static unsafe TrendDataInterfaceHolder* SetTrendDataInterface(TrendDataInterfaceHolder* holder, ISDKOTrendData* pItf) {
        *(int*)holder = (int)pItf;
        return holder;
    }
    internal static unsafe ISDKOTrendData* GetTrendDataInterface(TrendDataInterfaceHolder* holder) {
        return (ISDKOTrendData*)*(int*)holder;
    }
    internal static unsafe ISDKOTrendData* GetTrendDataPointer(TrendDataInterfaceHolder* holder) {
        return (ISDKOTrendData*)*(int*)holder;
    }
    internal static unsafe WTL.BitmapHolder* AttachBitmap(WTL.BitmapHolder* bitmap, HBITMAP__* hBitmap) {
        *(int*)bitmap = (int)hBitmap;
        return bitmap;
    }
    /// <summary>
    /// Same success-only clearing rule as DeletePen.
    /// </summary>
    internal static unsafe void DeleteBitmapHandle(WTL.BitmapHolder* bitmap) {
        uint handle = (uint)(*(int*)bitmap);
        if (handle != 0u && DeleteObject((void*)handle) != 0) {
            *(int*)bitmap = 0;
        }
    }
    internal static unsafe HBITMAP__* GetBitmapHandle(WTL.BitmapHolder* bitmap) {
        return (HBITMAP__*)*(int*)bitmap;
    }
    /// <summary>
    /// Creates an nWidth by nHeight bitmap in hDC's format. The holder receives null if creation
    /// fails.
    /// </summary>
    internal static unsafe HBITMAP__* CreateBitmapHandle(WTL.BitmapHolder* bitmap, HDC__* hDC, int nWidth, int nHeight) {
        HBITMAP__* handle = CreateCompatibleBitmap(hDC, nWidth, nHeight);
        *(int*)bitmap = (int)handle;
        return handle;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.AtlNode* AssignStringFrom(ATL.AtlNode* target, ATL.AtlNode* strSrc) {
        ATL.CStringData* data = (ATL.CStringData*)(*(int*)strSrc - 16);
        *(int*)target = (int)((nint)CloneStringData(data) + 16);
        return target;
    }
    /// <summary>
    /// Unlike DeletePen, this calls DeleteObject even when the holder is zero and returns its
    /// result. The holder is cleared only on success, and ReleaseBitmapHandle follows the same
    /// rule.
    /// </summary>
    internal static unsafe int ReleasePenHandle(WTL.PenHolder* pen) {
        int result = DeleteObject((void*)*(int*)pen);
        if (result != 0) {
            *(int*)pen = 0;
        }
        return result;
    }
    internal static unsafe int ReleaseBitmapHandle(WTL.BitmapHolder* bitmap) {
        int result = DeleteObject((void*)*(int*)bitmap);
        if (result != 0) {
            *(int*)bitmap = 0;
        }
        return result;
    }
    /// <summary>
    /// Reports 1 for every view, and IsViewActive does the same.
    /// </summary>
    internal static unsafe uint IsViewVisible(RALROTIXView* view) {
        return 1u;
    }
    internal static unsafe uint IsViewActive(RALROTIXView* view) {
        return 1u;
    }
    /// <summary>
    /// Atomically increments the reference count at offset 12 of the string header, so copies taken
    /// on different threads are each counted.
    /// </summary>
    internal static unsafe void AddStringRef(ATL.CStringData* data) {
        InterlockedIncrement((int*)((nint)data + 12));
    }
    /// <summary>
    /// Stores the section at offset 0 and clears the locked flag at offset 4 before any locking, so
    /// UnlockIfLocked on a holder that never locked does nothing. A negative lock result is passed
    /// to ThrowHResult.
    /// </summary>
    internal static unsafe ATL.CriticalSectionLock* InitCriticalSectionLock(ATL.CriticalSectionLock* lockHolder, ATL.CComCriticalSection* cs, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInitialLock) {
        *(int*)lockHolder = (int)cs;
        *(sbyte*)((nint)lockHolder + 4) = 0;
        int hr;
        if (bInitialLock) {
            hr = LockCriticalSectionLock(lockHolder);
            if (hr < 0) {
                ThrowHResult(hr);
            }
        }
        return lockHolder;
    }
    internal static unsafe int LeaveCriticalSectionSafe(ATL.CComCriticalSection* section) {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)section);
        return 0;
    }
    /// <summary>
    /// Leaves the section and clears the flag without checking it, so it must follow a successful
    /// LockCriticalSectionLock.
    /// </summary>
    internal static unsafe void UnlockCriticalSectionLock(ATL.CriticalSectionLock* lockHolder) {
        LeaveCriticalSectionSafe((ATL.CComCriticalSection*)*(int*)lockHolder);
        *(sbyte*)((nint)lockHolder + 4) = 0;
    }
    /// <summary>
    /// Checks the flag first, so a holder that is already unlocked, or never locked, does not leave
    /// the section a second time.
    /// </summary>
    internal static unsafe void UnlockIfLocked(ATL.CriticalSectionLock* lockHolder) {
        if (*(byte*)((nint)lockHolder + 4) != 0) {
            UnlockCriticalSectionLock(lockHolder);
        }
    }
    internal static unsafe int EnterCriticalSectionSafe(ATL.CComCriticalSection* section) {
        EnterCriticalSection((_RTL_CRITICAL_SECTION*)section);
        return 0;
    }
    /// <summary>
    /// Sets the flag only when the enter result is non-negative, and returns that result; 0 means
    /// the lock is held.
    /// </summary>
    internal static unsafe int LockCriticalSectionLock(ATL.CriticalSectionLock* lockHolder) {
        int result;
        int hr = EnterCriticalSectionSafe((ATL.CComCriticalSection*)*(int*)lockHolder);
        if (hr < 0) {
            result = hr;
        } else {
            *(sbyte*)((nint)lockHolder + 4) = 1;
            result = 0;
        }
        return result;
    }
    internal static unsafe void* GetModuleThunk(ATL.CAtlWinModule* module) {
        void* data = ExtractCreateWindowData((ATL._ATL_WIN_MODULE70*)module);
        return data;
    }
    /// <summary>
    /// Returns GetThreadStorage's result; the size argument is not passed on.
    /// </summary>
    internal static unsafe void* AllocateThunk(uint size) {
        void* memory = GetThreadStorage();
        return memory;
    }
    /// <summary>
    /// Writes a 13-byte thunk: a fixed 32-bit value at offset 0, pThis at 4, a fixed byte at 8, and
    /// at 9 a 32-bit displacement to proc measured from the end of the thunk. Example: a thunk at
    /// 0x1000 and proc at 0x2000 give 0x2000 - 0x100D = 0xFF3. The instruction cache is then
    /// flushed over those 13 bytes because they are run as code.
    /// </summary>
    internal static unsafe int WriteStdCallThunk(ATL._stdcallthunk* thunk, uint proc, void* pThis) {
        *(int*)thunk = 69485767;
        *(int*)((nint)thunk + 4) = (int)pThis;
        *(sbyte*)((nint)thunk + 8) = unchecked((sbyte)233);
        *(int*)((nint)thunk + 9) = (int)((int)proc - ((nint)thunk + 13));
        FlushInstructionCache(GetCurrentProcess(), (void*)thunk, 13u);
        return 1;
    }
    /// <summary>
    /// Allocates 13 bytes on first use only and keeps the pointer in the holder, so later calls
    /// rewrite the same memory with the new proc and pThis. Returns 0 when the allocation yields
    /// null, leaving the holder empty.
    /// </summary>
    internal static unsafe int EnsureStdCallThunk(ATL.CDynamicStdCallThunk* thunkHolder, uint proc, void* pThis) {
        if (*(int*)thunkHolder == 0) {
            ATL._stdcallthunk* thunk = (ATL._stdcallthunk*)AllocateThunk(13u);
            *(int*)thunkHolder = (int)thunk;
            if (*(int*)thunkHolder == 0) {
                return 0;
            }
        }
        return WriteStdCallThunk((ATL._stdcallthunk*)*(int*)thunkHolder, proc, pThis);
    }
    internal static unsafe void ClearWindowHandle(ATL.WindowHolder* window, HWND__* hWnd) {
    }
    internal static unsafe void* GetThunkAddress(ATL._stdcallthunk* thunk) {
        return (void*)thunk;
    }
    /// <summary>
    /// Reads the thunk pointer from the holder; it is null until EnsureStdCallThunk has succeeded.
    /// </summary>
    internal static unsafe void* GetDynamicThunkAddress(ATL.CDynamicStdCallThunk* thunkHolder) {
        void* address = GetThunkAddress((ATL._stdcallthunk*)*(int*)thunkHolder);
        return address;
    }
    /// <summary>
    /// Forwards to SetWindowLongW with a 32-bit value, matching the 32-bit layout used throughout,
    /// and returns the previous value.
    /// </summary>
    internal static unsafe int SetWindowLongPtrW(HWND__* hWnd, int nIndex, int dwNewLong) {
        int previous = SetWindowLongW(hWnd, nIndex, dwNewLong);
        return previous;
    }
    internal static unsafe int GetObject(void* h, int bufferSize, void* pv) {
        return GetObjectW(h, bufferSize, pv);
    }
    internal static unsafe int DrawText(HDC__* hdc, char* lpchText, int cchText, tagRECT* lprc, uint format) {
        return DrawTextW(hdc, lpchText, cchText, lprc, format);
    }
    /// <summary>
    /// Stores hDC without deleting a DC already held.
    /// </summary>
    internal static unsafe WTL.DeviceContextHolder* AttachDC(WTL.DeviceContextHolder* dc, HDC__* hDC) {
        *(int*)dc = (int)hDC;
        return dc;
    }
    /// <summary>
    /// Hands ownership to the caller: the holder is zeroed, so a later DeleteDCHandle on it does
    /// nothing.
    /// </summary>
    internal static unsafe HDC__* DetachDC(WTL.DeviceContextHolder* dc) {
        int handle = *(int*)dc;
        *(int*)dc = 0;
        return (HDC__*)handle;
    }
    /// <summary>
    /// Zeroes the holder before DeleteDC runs, so the holder is empty afterwards whether or not the
    /// deletion succeeds.
    /// </summary>
    internal static unsafe void DeleteDCHandle(WTL.DeviceContextHolder* dc) {
        uint handle = (uint)(*(int*)dc);
        if (handle != 0u) {
            *(int*)dc = 0;
            DeleteDC((HDC__*)handle);
        }
    }
    internal static unsafe int GetClientRectOf(ATL.CWindow* window, tagRECT* lpRect) {
        return GetClientRect((HWND__*)*(int*)window, lpRect);
    }
    /// <summary>
    /// Leaves the section without checking the flag; ReleaseCritSecIfLocked is the variant that
    /// tests offset 4 first.
    /// </summary>
    internal static unsafe void ReleaseCritSecLock(ATL.CCritSecLock* lockHolder) {
        LeaveCriticalSection((_RTL_CRITICAL_SECTION*)*(int*)lockHolder);
        *(sbyte*)((nint)lockHolder + 4) = 0;
    }
    internal static unsafe void ReleaseCritSecIfLocked(ATL.CCritSecLock* lockHolder) {
        if (*(byte*)((nint)lockHolder + 4) != 0) {
            LeaveCriticalSection((_RTL_CRITICAL_SECTION*)*(int*)lockHolder);
            *(sbyte*)((nint)lockHolder + 4) = 0;
        }
    }
    /// <summary>
    /// One structured exception code from the enter is passed to ThrowHResult, as in
    /// InitCriticalSection. The flag at offset 4 is written after the try block.
    /// </summary>
    internal static unsafe void AcquireCritSecLock(ATL.CCritSecLock* lockHolder) {
        try {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)*(int*)lockHolder);
        } catch when (-1073741801 == System.Runtime.InteropServices.Marshal.GetExceptionCode()) {
            ThrowHResult(-2147024882);
        }
        *(sbyte*)((nint)lockHolder + 4) = 1;
    }
    /// <summary>
    /// Stores the raw section at 0 and clears the flag before the optional acquire, so
    /// ReleaseCritSecIfLocked works whether or not the initial lock was taken.
    /// </summary>
    internal static unsafe ATL.CCritSecLock* InitCritSecLock(ATL.CCritSecLock* lockHolder, _RTL_CRITICAL_SECTION* cs, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInitialLock) {
        *(int*)lockHolder = (int)cs;
        *(sbyte*)((nint)lockHolder + 4) = 0;
        if (bInitialLock) {
            AcquireCritSecLock(lockHolder);
        }
        return lockHolder;
    }
    internal static unsafe int IsRectEqual(WTL.CRect* rect, tagRECT* lpRect) {
        return EqualRect((tagRECT*)rect, lpRect);
    }
    /// <summary>
    /// Splits the packed value into two signed 16-bit halves: the low word goes to cx and the high
    /// word to cy, each sign-extended. Example: 0x00050003 gives cx 3 and cy 5, while 0xFFFF0002
    /// gives cx 2 and cy -1.
    /// </summary>
    internal static unsafe WTL.CSize* SetSizeFromDword(WTL.CSize* size, uint dwSize) {
        *(int*)size = (short)dwSize;
        *(int*)((nint)size + 4) = (short)(dwSize >> 16);
        return size;
    }
    /// <summary>
    /// Right minus left, so an inverted rectangle yields a negative width.
    /// </summary>
    internal static unsafe int GetRectWidth(WTL.CRect* rect) {
        return *(int*)((nint)rect + 8) - *(int*)rect;
    }
    internal static unsafe HWND__* CaptureWindowMouse(ATL.CWindow* window) {
        return SetCapture((HWND__*)*(int*)window);
    }
    internal static unsafe int IsPointInRect(WTL.CRect* rect, tagPOINT point) {
        return PtInRect((tagRECT*)rect, point);
    }
    /// <summary>
    /// Relies on CRect sharing RECT's layout; the cast reinterprets the same memory.
    /// </summary>
    internal static unsafe tagRECT* AsNativeRect(WTL.CRect* rect) {
        return (tagRECT*)rect;
    }
    internal static unsafe int ConvertClientToScreen(ATL.CWindow* window, tagPOINT* lpPoint) {
        return ClientToScreen((HWND__*)*(int*)window, lpPoint);
    }
    internal static unsafe void ClearRect(WTL.CRect* rect) {
        SetRectEmpty((tagRECT*)rect);
    }
    internal static unsafe int InvalidateWindowRect(ATL.CWindow* window, int bErase) {
        return InvalidateRect((HWND__*)*(int*)window, null, bErase);
    }
    /// <summary>
    /// WindowHolder keeps its HWND at offset 4, whereas CWindow keeps it at offset 0.
    /// </summary>
    internal static unsafe int DestroyWindowHandle(ATL.WindowHolder* window) {
        return DestroyWindow((HWND__*)*(int*)((nint)window + 4));
    }
    internal static unsafe void FreeWndProcThunkOf(ATL.WindowHolder* window) {
        uint thunk;
        ATL.CWndProcThunk* procThunk = (ATL.CWndProcThunk*)((nint)window + 8);
        thunk = (uint)(*(int*)((nint)procThunk + 12));
        if (thunk != 0u) {
            FreeMemory((void*)thunk);
        }
    }
    internal static unsafe ATL.CWindow* AttachWindowHandle(ATL.CWindow* window, HWND__* hWnd) {
        *(int*)window = (int)hWnd;
        return window;
    }
    internal static unsafe ATL.CMessageMap* GetMessageMapSelf(ATL.CMessageMap* messageMap) {
        return messageMap;
    }
    /// <summary>
    /// Clears the pointer slot without freeing what it held.
    /// </summary>
    internal static unsafe ATL.CDynamicStdCallThunk* ResetStdCallThunk(ATL.CDynamicStdCallThunk* thunkHolder) {
        *(int*)thunkHolder = 0;
        return thunkHolder;
    }
    /// <summary>
    /// Zeroes the pointer at offset 12, the slot the free functions test for nonzero.
    /// </summary>
    internal static unsafe ATL.CWndProcThunk* ResetWndProcThunk(ATL.CWndProcThunk* procThunk) {
        *(int*)((nint)procThunk + 12) = 0;
        return procThunk;
    }
    internal static unsafe void FreeThunkMemory(void* pThunk) {
        FreeMemory(pThunk);
    }
    internal static unsafe void FreeStdCallThunk(ATL.CDynamicStdCallThunk* thunkHolder) {
        uint thunk = (uint)(*(int*)thunkHolder);
        if (thunk != 0u) {
            FreeMemory((void*)thunk);
        }
    }
    internal static unsafe void FreeWndProcThunkPointer(ATL.CWndProcThunk* procThunk) {
        uint thunk = (uint)(*(int*)((nint)procThunk + 12));
        if (thunk != 0u) {
            FreeMemory((void*)thunk);
        }
    }
    internal static unsafe void FreeThunkFromMessage(ATL.ThunkWindowHolder* window) {
        uint thunk;
        ATL.CWndProcThunk* procThunk = (ATL.CWndProcThunk*)((nint)window + 8);
        thunk = (uint)(*(int*)((nint)procThunk + 12));
        if (thunk != 0u) {
            FreeMemory((void*)thunk);
        }
    }
    /// <summary>
    /// Writes the four edges in RECT order: left, top, right, bottom.
    /// </summary>
    internal static unsafe WTL.CRect* SetRectCoords(WTL.CRect* rect, int left, int top, int right, int bottom) {
        *(int*)rect = left;
        *(int*)((nint)rect + 4) = top;
        *(int*)((nint)rect + 8) = right;
        *(int*)((nint)rect + 12) = bottom;
        return rect;
    }
    internal static unsafe void SetHandleValue(ATL.CHandle* handle, void* value) {
        *(int*)handle = (int)value;
    }
    /// <summary>
    /// Returns the handle and empties the slot, so the caller now owns the handle.
    /// </summary>
    internal static unsafe void* ReleaseHandleValue(ATL.CHandle* handle) {
        void* value = (void*)*(int*)handle;
        *(int*)handle = 0;
        return value;
    }
    /// <summary>
    /// Zeroes target, then moves in source's value through ReleaseHandleValue, which empties
    /// source. Whatever target held before is dropped without CloseHandle.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe ATL.CHandle* MoveHandle(ATL.CHandle* target, ATL.CHandle* source) {
        *(int*)target = 0;
        SetHandleValue(target, ReleaseHandleValue(source));
        return target;
    }
    /// <summary>
    /// The slot is zeroed after CloseHandle whatever CloseHandle returns. CloseHandleIfValid
    /// repeats the nonzero test that this function already makes.
    /// </summary>
    internal static unsafe void CloseHandleValue(ATL.CHandle* handle) {
        if (*(int*)handle != 0) {
            CloseHandle((void*)*(int*)handle);
            *(int*)handle = 0;
        }
    }
    internal static unsafe void CloseHandleIfValid(ATL.CHandle* handle) {
        if (*(int*)handle != 0) {
            CloseHandleValue(handle);
        }
    }
    /// <summary>
    /// Reports 1 for every view and object pair.
    /// </summary>
    internal static unsafe int CanDrawObject(CTrendObjectView* view, CTrendObject* trendObject) {
        return 1;
    }
    /// <summary>
    /// Increments the count at offset 28 with a plain read-modify-write rather than the interlocked
    /// increment AddStringRef uses, and returns the new value; for example, 1 becomes 2 and 2 is
    /// returned.
    /// </summary>
    internal static unsafe uint IncrementObjectRef(CTrendObject* trendObject) {
        *(int*)((nint)trendObject + 28) = *(int*)((nint)trendObject + 28) + 1;
        return (uint)(*(int*)((nint)trendObject + 28));
    }
    /// <summary>
    /// Zeroes four floats at offsets 0 to 12 and four bytes at 16 to 19, 20 bytes in all.
    /// </summary>
    internal static unsafe TRegionsConfig* ResetRegionsConfig(TRegionsConfig* config) {
        *(float*)config = 0f;
        *(float*)((nint)config + 4) = 0f;
        *(float*)((nint)config + 8) = 0f;
        *(float*)((nint)config + 12) = 0f;
        *(sbyte*)((nint)config + 16) = 0;
        *(sbyte*)((nint)config + 17) = 0;
        *(sbyte*)((nint)config + 18) = 0;
        *(sbyte*)((nint)config + 19) = 0;
        return config;
    }
    internal static unsafe long GetTagLastTime(CTrendTag* tag) {
        return *(long*)((nint)tag + 32);
    }
    internal static unsafe double GetTagMinValue(CTrendTag* tag) {
        return *(double*)((nint)tag + 48);
    }
    internal static unsafe double GetTagMaxValue(CTrendTag* tag) {
        return *(double*)((nint)tag + 56);
    }
    internal static unsafe int GetTagFlags(CTrendTag* tag) {
        return *(int*)((nint)tag + 40);
    }
    internal static unsafe CTrendTagAxis* GetTagAxis(CTrendTag* tag) {
        return (CTrendTagAxis*)*(int*)((nint)tag + 64);
    }
    internal static unsafe COLORLINEPAD* GetTagColorPad(CTrendTag* tag) {
        return (COLORLINEPAD*)*(int*)((nint)tag + 68);
    }
    internal static unsafe COLORLINEPAD* GetTagLinePad(CTrendTag* tag) {
        return (COLORLINEPAD*)*(int*)((nint)tag + 72);
    }
    /// <summary>
    /// The tag embeds a vector at offset 80 whose begin and end pointers sit at its offsets 12 and
    /// 16. The count is their byte distance divided by 4, so begin 0x100 and end 0x110 give 4.
    /// </summary>
    internal static unsafe uint GetTagPointCount(CTrendTag* tag) {
        return (uint)(*(int*)((nint)tag + 80 + 16) - *(int*)((nint)tag + 80 + 12) >> 2);
    }
    /// <summary>
    /// Only the pen handle at offset 16 is cleared; the other fields keep their values.
    /// </summary>
    internal static unsafe LEVELMARKER* ResetLevelMarker(LEVELMARKER* marker) {
        *(int*)((nint)marker + 16) = 0;
        return marker;
    }
    /// <summary>
    /// Deletes the pen at offset 16, clearing it on success, then frees the marker itself when bit
    /// 0 of flags is set. The returned pointer is the original address, which no longer refers to
    /// live memory if the marker was freed.
    /// </summary>
    internal static unsafe void* DestroyLevelMarker(LEVELMARKER* marker, uint flags) {
        uint handle;
        WTL.PenHolder* pen = (WTL.PenHolder*)((nint)marker + 16);
        handle = (uint)(*(int*)pen);
        if (handle != 0u && DeleteObject((void*)handle) != 0) {
            *(int*)pen = 0;
        }
        if ((flags & 1u) != 0u) {
            delete((void*)marker);
        }
        return (void*)marker;
    }
    /// <summary>
    /// Performs the same pen release as DestroyLevelMarker but never frees the marker.
    /// </summary>
    internal static unsafe void ReleaseLevelMarkerBitmap(LEVELMARKER* marker) {
        uint handle;
        WTL.PenHolder* pen = (WTL.PenHolder*)((nint)marker + 16);
        handle = (uint)(*(int*)pen);
        if (handle != 0u && DeleteObject((void*)handle) != 0) {
            *(int*)pen = 0;
        }
    }
    /// <summary>
    /// Same pattern for a standalone pen holder: the handle is deleted first, then the holder is
    /// freed when bit 0 of flags is set.
    /// </summary>
    internal static unsafe void* DestroyPenWrapper(WTL.PenHolder* pen, uint flags) {
        uint handle = (uint)(*(int*)pen);
        if (handle != 0u && DeleteObject((void*)handle) != 0) {
            *(int*)pen = 0;
        }
        if ((flags & 1u) != 0u) {
            delete((void*)pen);
        }
        return (void*)pen;
    }
    /// <summary>
    /// Builds a two-word iterator: the value at the vector's offset 0, then the begin pointer from
    /// offset 12. It first checks that begin does not exceed the end pointer at offset 16 and calls
    /// _invalid_parameter_noinfo otherwise. The view and marker builders follow the same steps.
    /// </summary>
    internal static unsafe std.ObjectVectorIterator* GetObjectIteratorBegin(std.ObjectVector* vector, std.ObjectVectorIterator* iterator) {
        CTrendObject** first = (CTrendObject**)*(int*)((nint)vector + 12);
        *(int*)iterator = 0;
        if (!((nuint)(nint)first <= (uint)(*(int*)((nint)vector + 16)))) {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)first;
        return iterator;
    }
    /// <summary>
    /// Same as the begin builder, but it places the iterator at the end pointer.
    /// </summary>
    internal static unsafe std.ObjectVectorIterator* GetObjectIteratorEnd(std.ObjectVector* vector, std.ObjectVectorIterator* iterator) {
        CTrendObject** last = (CTrendObject**)*(int*)((nint)vector + 16);
        *(int*)iterator = 0;
        if (!((uint)(*(int*)((nint)vector + 12)) <= (nuint)(nint)last)) {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)last;
        return iterator;
    }
    internal static unsafe std.ViewVectorIterator* GetViewIteratorBegin(std.ViewVector* vector, std.ViewVectorIterator* iterator) {
        CTrendObjectView** first = (CTrendObjectView**)*(int*)((nint)vector + 12);
        *(int*)iterator = 0;
        if (!((nuint)(nint)first <= (uint)(*(int*)((nint)vector + 16)))) {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)first;
        return iterator;
    }
    internal static unsafe std.ViewVectorIterator* GetViewIteratorEnd(std.ViewVector* vector, std.ViewVectorIterator* iterator) {
        CTrendObjectView** last = (CTrendObjectView**)*(int*)((nint)vector + 16);
        *(int*)iterator = 0;
        if (!((uint)(*(int*)((nint)vector + 12)) <= (nuint)(nint)last)) {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)last;
        return iterator;
    }
    internal static unsafe std.MarkerVectorIterator* GetMarkerIteratorBegin(std.MarkerVector* vector, std.MarkerVectorIterator* iterator) {
        LEVELMARKER** first = (LEVELMARKER**)*(int*)((nint)vector + 12);
        *(int*)iterator = 0;
        if (!((nuint)(nint)first <= (uint)(*(int*)((nint)vector + 16)))) {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)first;
        return iterator;
    }
    internal static unsafe std.MarkerVectorIterator* GetMarkerIteratorEnd(std.MarkerVector* vector, std.MarkerVectorIterator* iterator) {
        LEVELMARKER** last = (LEVELMARKER**)*(int*)((nint)vector + 16);
        *(int*)iterator = 0;
        if (!((uint)(*(int*)((nint)vector + 12)) <= (nuint)(nint)last)) {
            _invalid_parameter_noinfo();
        }
        *(int*)iterator = *(int*)vector;
        *(int*)((nint)iterator + 4) = (int)last;
        return iterator;
    }
    /// <summary>
    /// Counts elements as the byte distance between end (offset 16) and begin (offset 12) divided
    /// by 4; GetObjectVectorSize computes the same.
    /// </summary>
    internal static unsafe uint GetMarkerCount(std.MarkerVector* vector) {
        return (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 2);
    }
    /// <summary>
    /// Calls _invalid_parameter_noinfo when _Pos is not below the current count. The result is
    /// begin plus _Pos * 4, so _Pos 2 gives begin + 8.
    /// </summary>
    internal static unsafe LEVELMARKER** GetMarkerAt(std.MarkerVector* vector, uint _Pos) {
        if (_Pos >= (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 2)) {
            _invalid_parameter_noinfo();
        }
        return (LEVELMARKER**)((int)(_Pos * 4u) + *(int*)((nint)vector + 12));
    }
    /// <summary>
    /// Calls _invalid_parameter_noinfo when left has no container (zero) or the two cursors belong
    /// to different containers, before comparing the position words at offset 4. The view and
    /// marker variants make the same check.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreObjectCursorsEqual(std.ObjectCursor* left, std.ObjectCursor* _Right) {
        uint container = (uint)(*(int*)left);
        if (container == 0u || (int)container != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)left + 4) != *(int*)((nint)_Right + 4);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreViewCursorsEqual(std.ViewCursor* left, std.ViewCursor* _Right) {
        uint container = (uint)(*(int*)left);
        if (container == 0u || (int)container != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)left + 4) != *(int*)((nint)_Right + 4);
    }
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool AreMarkerCursorsEqual(std.MarkerCursor* left, std.MarkerCursor* _Right) {
        uint container = (uint)(*(int*)left);
        if (container == 0u || (int)container != *(int*)_Right) {
            _invalid_parameter_noinfo();
        }
        return *(int*)((nint)left + 4) != *(int*)((nint)_Right + 4);
    }
    /// <summary>
    /// Frees the object whose address is stored in the box; the view and marker variants do the
    /// same.
    /// </summary>
    internal static unsafe void DeleteObjectPointer(std.ObjectPointerBox* box) {
        delete((void*)*(int*)box);
    }
    internal static unsafe void DeleteViewPointer(std.ViewPointerBox* box) {
        delete((void*)*(int*)box);
    }
    internal static unsafe void DeleteMarkerPointer(std.MarkerPointerBox* box) {
        delete((void*)*(int*)box);
    }
    internal static unsafe uint GetObjectVectorSize(std.ObjectVector* vector) {
        return (uint)(*(int*)((nint)vector + 16) - *(int*)((nint)vector + 12) >> 2);
    }
}
