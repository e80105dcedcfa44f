/*
 * Supports a print preview dialog with a toolbar, page setup and print parameters, and also copies
 * and fills raw arrays of CGraph pointers. The dialog holds its toolbar at offset 40, its preview
 * window at offset 92 and the chosen scale ID at offset 88. Command handlers first change the
 * preview window's page counter or the stored scale, then re-enable toolbar buttons or call
 * UpdatePreview. Print settings pass between a TPrintParams block, a DEVMODE locked from the page
 * setup dialog's global handle, and GetDeviceCaps values, with millimetre/pixel scaling. Other
 * wrappers send toolbar messages, drive popup menus, tear down window objects through a fixed
 * chain of destroy calls, and keep scroll-state flag words in step.
 */
using System.Runtime.InteropServices;

internal partial class Module1 {
  /// <summary>
  /// Copies the pointer range [_First, _Last) to _Dest with one memmove_s and returns the slot just
  /// past the last one written. Pointers are taken as 4 bytes wide, so a 12-byte span gives a count
  /// of 3 and a result of _Dest + 12 bytes. The tag parameters are never read.
  /// </summary>
  internal static unsafe CGraph** CopyGraphPtrs(
    CGraph** _First,
    CGraph** _Last,
    CGraph** _Dest,
    NativeInterop.random_access_iterator_tag iteratorCategory,
    NativeInterop._Scalar_ptr_iterator_tag pointerCategory,
    NativeInterop._Range_checked_iterator_tag rangeChecked) {
    int _Count = (int)(((byte*)_Last - (byte*)_First) >> 2);
    CGraph** result;
    CGraph** end = (CGraph**)((byte*)_Dest + _Count * 4);
    // An empty or reversed range skips the copy but still returns _Dest offset by the count.
    if (_Count > 0) {
      memmove_s((void*)_Dest, (uint)(_Count * 4), (void*)_First, (uint)(_Count * 4));
    }
    result = end;
    return result;
  }
  internal static unsafe void DestroyGraphPtrs(
    CGraph** _First,
    CGraph** _Last,
    NativeInterop.PtrPairOpsSix* _Al,
    NativeInterop._Scalar_ptr_iterator_tag pointerCategory) {
  }
  /// <summary>
  /// Stores the pointer held at *_Val into every slot from _First up to but not including _Last;
  /// when _First equals _Last, nothing is written.
  /// </summary>
  internal static unsafe void FillGraphPtrs(
    CGraph** _First,
    CGraph** _Last,
    CGraph** _Val) {
    while (_First != _Last) {
      *_First = *_Val;
      ++_First;
    }
  }
  /// <summary>
  /// Ignores _It and returns a freshly built tag.
  /// </summary>
  internal static unsafe NativeInterop._Undefined_move_tag GetGraphMoveCategory(CGraph*** _It) {
    NativeInterop._Undefined_move_tag category = new NativeInterop._Undefined_move_tag();
    return category;
  }
  internal static unsafe CGraph** UnwrapGraphIter(
    CGraph*** _It,
    NativeInterop._Unchanged_checked_iterator_base_type_tag baseTypeTag) {
    CGraph** result = *_It;
    return result;
  }
  /// <summary>
  /// Hands the whole range and _Al on to CopyGraphRange and returns whatever that call returns; the
  /// two tag arguments are not read.
  /// </summary>
  internal static unsafe CGraph** MoveGraphPtrs(
    CGraph** _First,
    CGraph** _Last,
    CGraph** _Dest,
    NativeInterop.PtrPairOpsSix* _Al,
    NativeInterop._Undefined_move_tag moveCategory,
    NativeInterop._Range_checked_iterator_tag rangeChecked) {
    CGraph** result = CopyGraphRange(_First, _Last, _Dest, _Al);
    return result;
  }
  /// <summary>
  /// Backward variant of the copy. Here _Dest marks the end of the target, so the block lands in
  /// the slots just before it. With 3 pointers and _Dest at byte 100, the copy starts at byte 88
  /// and 88 is returned. Since memmove_s is used, a target that overlaps the source is handled.
  /// </summary>
  internal static unsafe CGraph** CopyGraphPtrsBackward(
    CGraph** _First,
    CGraph** _Last,
    CGraph** _Dest,
    NativeInterop.random_access_iterator_tag iteratorCategory,
    NativeInterop._Scalar_ptr_iterator_tag pointerCategory,
    NativeInterop._Range_checked_iterator_tag rangeChecked) {
    int _Count = (int)(((byte*)_Last - (byte*)_First) >> 2);
    CGraph** start = (CGraph**)((byte*)_Dest - _Count * 4);
    if (_Count > 0) {
      memmove_s((void*)start, (uint)(_Count * 4), (void*)_First, (uint)(_Count * 4));
    }
    CGraph** result = start;
    return result;
  }
  /// <summary>
  /// Hands back the caller's own category pointer unchanged and ignores _It.
  /// </summary>
  internal static unsafe NativeInterop.random_access_iterator_tag* GetGraphIterCategory(
    NativeInterop.random_access_iterator_tag* category,
    CGraph*** _It) {
    NativeInterop.random_access_iterator_tag* result = category;
    return result;
  }
  /// <summary>
  /// Counted fill: writes *_Val into _Count consecutive slots from _First. A count of 0 writes
  /// nothing.
  /// </summary>
  internal static unsafe void FillGraphPtrsN(
    CGraph** _First,
    uint _Count,
    CGraph** _Val,
    NativeInterop._Range_checked_iterator_tag rangeChecked) {
    while (_Count > 0U) {
      *_First = *_Val;
      --_Count;
      ++_First;
    }
  }
  /// <summary>
  /// Same work as CopyGraphPtrs, except the count is held unsigned; _Al and the tags are not read.
  /// </summary>
  internal static unsafe CGraph** UninitCopyGraphPtrs(
    CGraph** _First,
    CGraph** _Last,
    CGraph** _Dest,
    NativeInterop.PtrPairOpsSix* _Al,
    NativeInterop._Scalar_ptr_iterator_tag pointerCategory,
    NativeInterop._Range_checked_iterator_tag rangeChecked) {
    uint _Count = (uint)(int)(((byte*)_Last - (byte*)_First) >> 2);
    CGraph** result;
    CGraph** end = (CGraph**)((byte*)_Dest + (int)(_Count * 4U));
    if (_Count > 0U) {
      memmove_s((void*)_Dest, _Count * 4U, (void*)_First, _Count * 4U);
    }
    result = end;
    return result;
  }
  /// <summary>
  /// Reads the int at offset 44 of the Axe; SetTickSec below writes that same field.
  /// </summary>
  internal static unsafe int GetTickSec(Axe* axe) {
    int result = *(int*)((byte*)axe + 44);
    return result;
  }
  internal static unsafe void SetTickSec(Axe* axe, int value) {
    *(int*)((byte*)axe + 44) = value;
  }
  internal static unsafe void SetAxeFlag(
    Axe* axe,
    [MarshalAs(UnmanagedType.U1)] bool value) {
    *(bool*)((byte*)axe + 48) = value;
  }
  internal static unsafe int GetElsCount(CSimplePict* pict) {
    int result = *(int*)((byte*)pict + 176);
    return result;
  }
  /// <summary>
  /// When both pointers address the same int, the swap is skipped.
  /// </summary>
  internal static unsafe void SwapInts(int* _Left, int* _Right) {
    if (_Left != _Right) {
      int _Val = *_Left;
      *_Left = *_Right;
      *_Right = _Val;
    }
  }
  /// <summary>
  /// Computes a vertical offset for group nGrIndex; an index of -1 yields (0, 0).
  /// </summary>
  internal static unsafe WTL.CSize* GetGroupOffset(
    CTilePict* pict,
    WTL.CSize* size,
    int nGrIndex) {
    WTL.CSize* result;
    if (nGrIndex == -1) {
      InitSize(size, 0, 0);
      result = size;
    } else {
      // Counts the groups from this one up to the last index, based on GetPictIndex. With
      // GetPictIndex 3 and nGrIndex 0 the count is 2.
      int height = GetPictIndex((CPict*)pict) - 1 - nGrIndex;
      // y = a + (b + a) * count, where a is the int at offset 180 and b the int at offset 156.
      // With a = 10, b = 50 and count 2, y is 10 + 60 * 2 = 130.
      InitSize(size, 0, *(int*)((byte*)pict + 180) + (*(int*)((byte*)pict + 152 + 4) + *(int*)((byte*)pict + 180)) * height);
      result = size;
    }
    return result;
  }
  /// <summary>
  /// If either pointer is null, nothing happens. Otherwise it sets the int at DEVMODE offset 72 to
  /// 3, then copies the two shorts at params offsets 0 and 2 to DEVMODE offsets 76 and 78.
  /// copyDevModeToParams does the reverse copy, except that it leaves offset 72 alone.
  /// </summary>
  internal static unsafe void copyParamsToDevMode(
    TPrintParams* pParams,
    _devicemodeW* pDevMode) {
    if (pParams == null || pDevMode == null) {
    } else {
      *(int*)((byte*)pDevMode + 72) = 3;
      *(short*)((byte*)pDevMode + 76) = *(short*)pParams;
      *(short*)((byte*)pDevMode + 78) = *(short*)((byte*)pParams + 2);
    }
  }
  internal static unsafe void copyDevModeToParams(
    _devicemodeW* pDevMode,
    TPrintParams* pParams) {
    if (pParams == null || pDevMode == null) {
    } else {
      *(short*)pParams = *(short*)((byte*)pDevMode + 76);
      *(short*)((byte*)pParams + 2) = *(short*)((byte*)pDevMode + 78);
    }
  }
  /// <summary>
  /// Reads the page setup dialog's DEVMODE into the params, unlocks the global handle at dialog
  /// offset 44 that GetDevMode locked, and then copies the rectangle at dialog offset 80 into
  /// params offset 4.
  /// </summary>
  internal static unsafe void copyPageSetupDlgToParams(
    WTL.CPageSetupDialog* pDlg,
    TPrintParams* pParams) {
    if (pParams == null || pDlg == null) {
    } else {
      copyDevModeToParams(GetDevMode((WTL.PageSetupDialogBase*)pDlg), pParams);
      GlobalUnlock(*(int*)((byte*)pDlg + 44));
      CopyFromRect((WTL.CRect*)((byte*)pParams + 4), (tagRECT*)((byte*)pDlg + 80));
    }
  }
  /// <summary>
  /// Converts nCnt (x, y) pairs in place, each pair being 8 bytes. Every coordinate is divided by
  /// 25.4 / the device value at index 88 for x, or 90 for y.
  /// </summary>
  internal static unsafe void mmToPixels(
    DeviceContext* hDC,
    tagPOINT* pPoints,
    int nCnt) {
    // A null context, a null array or a zero count leaves the points untouched. A negative count
    // gets through this check, but the loop then never runs.
    if (hDC == null || pPoints == null || nCnt == 0) {
    } else {
      int i;
      double dScaleY;
      double dScaleX = 25.4 / GetDeviceCaps(hDC, 88);
      dScaleY = 25.4 / GetDeviceCaps(hDC, 90);
      i = 0;
      // The int cast truncates. With a device value of 300, x = 10 becomes 10 / 0.08467 = 118.1,
      // stored as 118.
      while (i < nCnt) {
        *(int*)((byte*)pPoints + i * 8) = (int)(*(int*)((byte*)pPoints + i * 8) / dScaleX);
        *(int*)((byte*)pPoints + i * 8 + 4) = (int)(*(int*)((byte*)pPoints + i * 8 + 4) / dScaleY);
        ++i;
      }
    }
  }
  /// <summary>
  /// Inverse of mmToPixels: each coordinate is multiplied by the same factor. Both directions
  /// truncate, so a round trip can lose a unit: 118 becomes 9.99, stored as 9, not 10.
  /// </summary>
  internal static unsafe void pixelsToMM(
    DeviceContext* hDC,
    tagPOINT* pPoints,
    int nCnt) {
    if (hDC == null || pPoints == null || nCnt == 0) {
    } else {
      int i;
      double dScaleY;
      double dScaleX = 25.4 / GetDeviceCaps(hDC, 88);
      dScaleY = 25.4 / GetDeviceCaps(hDC, 90);
      i = 0;
      while (i < nCnt) {
        *(int*)((byte*)pPoints + i * 8) = (int)(*(int*)((byte*)pPoints + i * 8) * dScaleX);
        *(int*)((byte*)pPoints + i * 8 + 4) = (int)(*(int*)((byte*)pPoints + i * 8 + 4) * dScaleY);
        ++i;
      }
    }
  }
  /// <summary>
  /// Same conversion as the tagPOINT overload, applied to width/height pairs that share the 8-byte
  /// layout.
  /// </summary>
  internal static unsafe void mmToPixels(
    DeviceContext* hDC,
    tagSIZE* pPoints,
    int nCnt) {
    if (hDC == null || pPoints == null || nCnt == 0) {
    } else {
      int i;
      double dScaleY;
      double dScaleX = 25.4 / GetDeviceCaps(hDC, 88);
      dScaleY = 25.4 / GetDeviceCaps(hDC, 90);
      i = 0;
      while (i < nCnt) {
        *(int*)((byte*)pPoints + i * 8) = (int)(*(int*)((byte*)pPoints + i * 8) / dScaleX);
        *(int*)((byte*)pPoints + i * 8 + 4) = (int)(*(int*)((byte*)pPoints + i * 8 + 4) / dScaleY);
        ++i;
      }
    }
  }
  /// <summary>
  /// Fills in printable size (device indices 8 and 10), paper size (110 and 111) and the top-left
  /// offset (112 and 113), all as raw device values. Returns false only when hDC is null.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool defPaperSizesDP(
    DeviceContext* hDC,
    tagSIZE* szPrnSize,
    tagSIZE* szPaperSize,
    tagPOINT* ptLeftTop) {
    bool result;
    if (hDC == null) {
      result = false;
    } else {
      *(int*)szPrnSize = GetDeviceCaps(hDC, 8);
      *(int*)((byte*)szPrnSize + 4) = GetDeviceCaps(hDC, 10);
      *(int*)szPaperSize = GetDeviceCaps(hDC, 110);
      *(int*)((byte*)szPaperSize + 4) = GetDeviceCaps(hDC, 111);
      *(int*)ptLeftTop = GetDeviceCaps(hDC, 112);
      *(int*)((byte*)ptLeftTop + 4) = GetDeviceCaps(hDC, 113);
      result = true;
    }
    return result;
  }
  /// <summary>
  /// Like defPaperSizesDP, but the printable size comes from indices 4 and 6 as they stand. Paper
  /// size and offset are converted as value * 25.4 / the index 88 or 90 value, and then truncated.
  /// For example, 2550 * 25.4 / 300 = 215.9, stored as 215.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool defPaperSizesMM(
    DeviceContext* hDC,
    tagSIZE* szPrnSize,
    tagSIZE* szPaperSize,
    tagPOINT* ptLeftTop) {
    int dScaleY;
    int dScaleX;
    bool result;
    if (hDC == null) {
      result = false;
    } else {
      *(int*)szPrnSize = GetDeviceCaps(hDC, 4);
      *(int*)((byte*)szPrnSize + 4) = GetDeviceCaps(hDC, 6);
      dScaleX = GetDeviceCaps(hDC, 88);
      dScaleY = GetDeviceCaps(hDC, 90);
      *(int*)szPaperSize = (int)(GetDeviceCaps(hDC, 110) * 25.4 / dScaleX);
      *(int*)((byte*)szPaperSize + 4) =
        (int)(GetDeviceCaps(hDC, 111) * 25.4 / dScaleY);
      *(int*)ptLeftTop =
        (int)(GetDeviceCaps(hDC, 112) * 25.4 / dScaleX);
      *(int*)((byte*)ptLeftTop + 4) = (int)(GetDeviceCaps(hDC, 113) * 25.4
        / dScaleY);
      result = true;
    }
    return result;
  }
  /// <summary>
  /// If the handle at offset 44 is zero, returns null. Otherwise returns the locked DEVMODE, and
  /// the caller must balance that with GlobalUnlock, as copyPageSetupDlgToParams does.
  /// </summary>
  internal static unsafe _devicemodeW* GetDevMode(WTL.PageSetupDialogBase* dlg) {
    _devicemodeW* devMode;
    if (*(int*)((byte*)dlg + 44) == 0) {
      devMode = null;
    } else {
      devMode = (_devicemodeW*)GlobalLock(*(int*)((byte*)dlg + 44));
    }
    return devMode;
  }
  /// <summary>
  /// Points at the second point of the rectangle, 8 bytes in. BottomRightPoint below does exactly
  /// the same.
  /// </summary>
  internal static unsafe WTL.CPoint* GetBottomRight(WTL.CRect* rect) {
    WTL.CPoint* result = (WTL.CPoint*)((byte*)rect + 8);
    return result;
  }
  internal static unsafe WTL.CPoint* BottomRightPoint(WTL.CRect* rect) {
    WTL.CPoint* result = (WTL.CPoint*)((byte*)rect + 8);
    return result;
  }
  /// <summary>
  /// The first point shares its address with the rectangle itself.
  /// </summary>
  internal static unsafe WTL.CPoint* TopLeftPoint(WTL.CRect* rect) {
    WTL.CPoint* result = (WTL.CPoint*)rect;
    return result;
  }
  internal static unsafe void CopyFromRect(WTL.CRect* rect, tagRECT* srcRect) {
    CopyRect((tagRECT*)rect, srcRect);
  }
  /// <summary>
  /// The LOGFONT structure sits 4 bytes into the CLogFont.
  /// </summary>
  internal static unsafe tagLOGFONTW* GetLogFont(CLogFont* font) {
    tagLOGFONTW* logFont = (tagLOGFONTW*)((byte*)font + 4);
    return logFont;
  }
  internal static unsafe void SetButtonColor(CColorButton* button, uint value) {
    *(int*)((byte*)button + 36) = (int)value;
  }
  internal static unsafe void ReleaseDialogThunk(ATL.DialogWindowBase* window) {
    ReleaseWndProcThunk((ATL.CtrlBase*)window);
  }
  /// <summary>
  /// Closes the dialog with return code 2 and reports 0.
  /// </summary>
  internal static unsafe int OnPrintParamsCancel(
    CPrintParamsDlg* dlg,
    ushort wNotifyCode,
    ushort wID,
    HWND__* hWndCtl,
    int* bHandled) {
    EndDialogWindow((ATL.DialogWindowBase*)dlg, 2);
    return 0;
  }
  internal static unsafe uint GetColorResult(WTL.ColorDialogBase* dlg) {
    uint result = (uint)*(int*)((byte*)dlg + 48);
    return result;
  }
  /// <summary>
  /// Ends the dialog whose window handle is stored at offset 4.
  /// </summary>
  internal static unsafe int EndDialogWindow(ATL.DialogWindowBase* window, int nRetCode) {
    int result = EndDialog(*(int*)((byte*)window + 4), nRetCode);
    return result;
  }
  /// <summary>
  /// Binds the lock object to the critical section at offset 16 of AtlModulePtr, without acquiring
  /// it. Call LockStaticData and then UnlockStaticData between this call and DestroyStaticDataLock;
  /// the destroy call releases the lock only if it is still held.
  /// </summary>
  internal static unsafe WTL.CStaticDataInitCriticalSectionLock* InitStaticDataLock(
    WTL.CStaticDataInitCriticalSectionLock* lockObj) {
    InitializeLock((ATL.CritSecLock*)lockObj, (ATL.CComCriticalSection*)((byte*)AtlModulePtr + 16), false);
    return lockObj;
  }
  internal static unsafe void DestroyStaticDataLock(WTL.CStaticDataInitCriticalSectionLock* lockObj) {
    ReleaseLockIfHeld((ATL.CritSecLock*)lockObj);
  }
  internal static unsafe int LockStaticData(WTL.CStaticDataInitCriticalSectionLock* lockObj) {
    int result = AcquireLock((ATL.CritSecLock*)lockObj);
    return result;
  }
  internal static unsafe void UnlockStaticData(WTL.CStaticDataInitCriticalSectionLock* lockObj) {
    ReleaseLock((ATL.CritSecLock*)lockObj);
  }
  /// <summary>
  /// Returns 0 for every message and never writes lResult; FontDialogMessageMap and
  /// ToolBarMessageMap below behave the same way.
  /// </summary>
  internal static unsafe int ColorDialogMessageMap(
    WTL.CColorDialog* dlg,
    HWND__* hWnd,
    uint uMsg,
    uint wParam,
    int lParam,
    int* lResult,
    uint dwMsgMapID) {
    return 0;
  }
  /// <summary>
  /// Color and font dialogs both go through DestroyCommonDialog and DestroyWindowHolder, ending
  /// with the release of the dynamic thunk.
  /// </summary>
  internal static unsafe void DestroyColorDialogBase(WTL.ColorDialogBase* dlg) {
    DestroyCommonDialog((WTL.CCommonDialogImplBase*)dlg);
  }
  internal static unsafe void DestroyColorDialog(WTL.CColorDialog* dlg) {
    DestroyColorDialogBase((WTL.ColorDialogBase*)dlg);
  }
  internal static unsafe WTL.CCommonDialogImplBase* ConstructCommonDialog(
    WTL.CCommonDialogImplBase* dlg) {
    InitWindowHolder((ATL.WindowHolder*)dlg);
    return dlg;
  }
  internal static unsafe int FontDialogMessageMap(
    WTL.CFontDialog* dlg,
    HWND__* hWnd,
    uint uMsg,
    uint wParam,
    int lParam,
    int* lResult,
    uint dwMsgMapID) {
    return 0;
  }
  internal static unsafe void DestroyWindowHolder(ATL.WindowHolder* window) {
    ReleaseDynamicThunk((ATL.DynamicThunkWindow*)window);
  }
  internal static unsafe void DestroyCommonDialog(WTL.CCommonDialogImplBase* dlg) {
    DestroyWindowHolder((ATL.WindowHolder*)dlg);
  }
  internal static unsafe void DestroyFontDialogBase(WTL.FontDialogBase* dlg) {
    DestroyCommonDialog((WTL.CCommonDialogImplBase*)dlg);
  }
  internal static unsafe void DestroyFontDialog(WTL.CFontDialog* dlg) {
    DestroyFontDialogBase((WTL.FontDialogBase*)dlg);
  }
  /// <summary>
  /// Forwards the message to the procedure stored at offset 32, for the window whose handle is at
  /// offset 4.
  /// </summary>
  internal static unsafe int CallDefaultWindowProc(
    ATL.WindowHolder* window,
    uint uMsg,
    uint wParam,
    int lParam) {
    int result =
      CallWindowProcW(*(int*)((byte*)window + 32), *(int*)((byte*)window + 4), uMsg,
        wParam, lParam);
    return result;
  }
  internal static unsafe void OnHolderFinalMessage(
    ATL.WindowHolder* window,
    HWND__* hWnd) {
  }
  /// <summary>
  /// Sizes the buffer to the reported text length plus one for the terminator. The string's length
  /// is then set to the count actually copied, which can be shorter than the first estimate.
  /// </summary>
  internal static unsafe int GetWindowTextString(ATL.CWindow* window, ATL.AtlFontRef* strText) {
    int nNewLength = GetWindowTextLength(window);
    char* lpsz = GetStringBuffer(strText, nNewLength + 1);
    nNewLength = GetWindowTextBuffer(window, lpsz, nNewLength + 1);
    ReleaseStringBuffer(strText, nNewLength);
    return nNewLength;
  }
  /// <summary>
  /// A length of -1 means the length is unknown. In that case it is found from the buffer contents,
  /// bounded by the allocation size read at offset 8 of the string data.
  /// </summary>
  internal static unsafe void ReleaseStringBuffer(ATL.AtlFontRef* str, int nNewLength) {
    if (nNewLength == -1) {
      int allocLength = *(int*)((byte*)GetStringData(str) + 8);
      nNewLength = GetBoundedLength(*(int*)str, (uint)allocLength);
    }
    SetStringLength(str, nNewLength);
  }
  internal static unsafe int EnableWindowCtrl(ATL.CWindow* window, int bEnable) {
    int result = EnableWindow(*(int*)window, bEnable);
    return result;
  }
  /// <summary>
  /// The two image lists sit next to each other, at offsets 1860 and 1864.
  /// </summary>
  internal static unsafe WTL.CImageList* GetFirstImageList(CUIOptions* options) {
    WTL.CImageList* imageList = (WTL.CImageList*)((byte*)options + 1860);
    return imageList;
  }
  internal static unsafe WTL.CImageList* GetSecondImageList(CUIOptions* options) {
    WTL.CImageList* imageList = (WTL.CImageList*)((byte*)options + 1864);
    return imageList;
  }
  internal static unsafe int ToolBarMessageMap(
    CPreviewToolBar* toolBar,
    HWND__* hWnd,
    uint uMsg,
    uint wParam,
    int lParam,
    int* lResult,
    uint dwMsgMapID) {
    return 0;
  }
  internal static unsafe void SetPreviewFlag(
    CPreviewWnd* wnd,
    [MarshalAs(UnmanagedType.U1)] bool value) {
    *(bool*)((byte*)wnd + 124) = value;
  }
  /// <summary>
  /// The current page lives at offset 132 and the page count at offset 128. PreviousPage and
  /// NextPage keep the current page between 1 and the count.
  /// </summary>
  internal static unsafe int GetCurrentPage(CPreviewWnd* wnd) {
    int result = *(int*)((byte*)wnd + 132);
    return result;
  }
  internal static unsafe int GetPageCount(CPreviewWnd* wnd) {
    int result = *(int*)((byte*)wnd + 128);
    return result;
  }
  /// <summary>
  /// Reports 1 without erasing anything.
  /// </summary>
  internal static unsafe int OnPreviewEraseBackground(
    CPreviewWnd* wnd,
    uint uMsg,
    uint wParam,
    int lParam,
    int* bHandled) {
    return 1;
  }
  internal static unsafe void DestroyWindowImplBase(WTL.WindowImplBase* window) {
    DestroyWindowImpl((ATL.WindowImplCore*)window);
  }
  internal static unsafe ATL.WindowImplCore* ConstructWindowImpl(ATL.WindowImplCore* window) {
    InitWindowHolder((ATL.WindowHolder*)window);
    return window;
  }
  internal static unsafe void DestroyWindowImpl(ATL.WindowImplCore* window) {
    DestroyWindowHolder((ATL.WindowHolder*)window);
  }
  internal static unsafe int OnPreviewDlgDefault(
    CPreviewDlg* dlg,
    uint uMsg,
    uint wParam,
    int lParam,
    int* bHandled) {
    return 0;
  }
  internal static unsafe ATL.WindowImplHolder* ConstructWindowImplHolder(ATL.WindowImplHolder* window) {
    InitSubclassedWindow((ATL.SubclassedWindow*)window);
    return window;
  }
  internal static unsafe void DestroyWindowImplHolder(ATL.WindowImplHolder* window) {
    DestroySubclassedWindow((ATL.SubclassedWindow*)window);
  }
  internal static unsafe void DestroySubclassedWindow(ATL.SubclassedWindow* window) {
    DestroyThunkedWindow((ATL.ThunkedWindow*)window);
  }
  /// <summary>
  /// Destroys the window only while its handle at offset 4 still names a live window. The handle is
  /// zeroed in every case, so a second call does nothing.
  /// </summary>
  internal static unsafe void DestroyToolBar(CPreviewToolBar* toolBar) {
    if (IsWindow(*(int*)((byte*)toolBar + 4)) != 0) {
      DestroySubclassedHandle((ATL.SubclassedWindow*)toolBar);
    }
    *(int*)((byte*)toolBar + 4) = 0;
  }
  /// <summary>
  /// Button 1025 is enabled only past page 1, and button 1026 only before the last page. Page 1 of
  /// 3 enables only 1026, page 3 of 3 enables only 1025, and a count of 0 disables both.
  /// </summary>
  internal static unsafe void UpdatePageButtons(
    CPreviewToolBar* toolBar,
    int nCurPage,
    int nCountPage) {
    int enableNext;
    int enablePrev;
    if (nCurPage > 1) {
      enablePrev = 1;
    } else {
      enablePrev = 0;
    }
    EnableButton((WTL.ToolbarHolder*)((byte*)toolBar + 4), 1025, enablePrev);
    if (nCurPage < nCountPage) {
      enableNext = 1;
    } else {
      enableNext = 0;
    }
    EnableButton((WTL.ToolbarHolder*)((byte*)toolBar + 4), 1026, enableNext);
  }
  /// <summary>
  /// Caches system metric 3 plus one; InitScrollBarWidth does the same with metric 2.
  /// </summary>
  internal static void InitScrollBarHeight() {
    ScrollBarHeight = GetSystemMetrics(3) + 1;
  }
  internal static void InitScrollBarWidth() {
    ScrollBarWidth = GetSystemMetrics(2) + 1;
  }
  /// <summary>
  /// Same guard-and-zero pattern as DestroyToolBar, applied to the preview window.
  /// </summary>
  internal static unsafe void DestroyPreviewWnd(CPreviewWnd* wnd) {
    if (IsWindow(*(int*)((byte*)wnd + 4)) != 0) {
      DestroyWindowHandle((ATL.WindowHolder*)wnd);
    }
    *(int*)((byte*)wnd + 4) = 0;
  }
  /// <summary>
  /// Moves back only when past page 1, and repaints only when the page actually changes.
  /// </summary>
  internal static unsafe void PreviousPage(CPreviewWnd* wnd) {
    if (*(int*)((byte*)wnd + 132) > 1) {
      *(int*)((byte*)wnd + 132) = *(int*)((byte*)wnd + 132) - 1;
      InvalidateWindowRect((ATL.CWindow*)((byte*)wnd + 4), 1);
    }
  }
  /// <summary>
  /// Moves forward only while below the page count at offset 128.
  /// </summary>
  internal static unsafe void NextPage(CPreviewWnd* wnd) {
    if (*(int*)((byte*)wnd + 132) < *(int*)((byte*)wnd + 128)) {
      *(int*)((byte*)wnd + 132) = *(int*)((byte*)wnd + 132) + 1;
      InvalidateWindowRect((ATL.CWindow*)((byte*)wnd + 4), 1);
    }
  }
  /// <summary>
  /// Maps scale IDs 2050 to 2055 onto 2, 1.5, 1, 0.75, 0.5 and 0.25. Any other ID, including 2048
  /// and 2049, which OnScaleCommand accepts, gives 1.
  /// </summary>
  internal static double getScaleMult(SCALE_IDS nScale) {
    double result;
    switch ((int)nScale - 2050) {
    case 0:
      result = 2;
      break;
    case 1:
      result = 1.5;
      break;
    case 2:
      result = 1;
      break;
    case 3:
      result = 0.75;
      break;
    case 4:
      result = 0.5;
      break;
    case 5:
      result = 0.25;
      break;
    default:
      result = 1;
      break;
    }
    return result;
  }
  internal static unsafe ATL.DialogImpl* ConstructDialogImpl(ATL.DialogImpl* dlg) {
    ResetThunkState((ATL.CtrlBase*)dlg);
    return dlg;
  }
  internal static unsafe void DestroyDialogImpl(ATL.DialogImpl* dlg) {
    ReleaseWndProcThunk((ATL.CtrlBase*)dlg);
  }
  /// <summary>
  /// Releases the bitmap at offset 272 only if it is nonzero, passing the handle at offset 36. It
  /// then tears down the embedded toolbar and the preview window.
  /// </summary>
  internal static unsafe int OnPreviewDlgDestroy(
    CPreviewDlg* dlg,
    uint uMsg,
    uint wParam,
    int lParam,
    int* bHandled) {
    if (*(int*)((byte*)dlg + 272) != 0) {
      ReleasePreviewBitmap(*(int*)((byte*)dlg + 36), *(int*)((byte*)dlg + 272));
    }
    DestroyToolBar((CPreviewToolBar*)((byte*)dlg + 40));
    DestroyPreviewWnd((CPreviewWnd*)((byte*)dlg + 92));
    return 0;
  }
  internal static unsafe int OnPreviewDlgClose(
    CPreviewDlg* dlg,
    ushort wNotifyCode,
    ushort wID,
    HWND__* hWndCtl,
    int* bHandled) {
    EndDialogImpl((ATL.DialogImpl*)dlg, 2);
    return 0;
  }
  internal static unsafe void RefreshPreview(CPreviewDlg* dlg) {
    UpdatePreview(dlg);
  }
  internal static unsafe int OnPreviewDlgSize(
    CPreviewDlg* dlg,
    uint uMsg,
    uint wParam,
    int lParam,
    int* bHandled) {
    LayoutControls(dlg);
    return 0;
  }
  /// <summary>
  /// Brings the toolbar buttons in line with the preview window's page state; no page is changed
  /// here.
  /// </summary>
  internal static unsafe int OnPreviewPagesChanged(
    CPreviewDlg* dlg,
    uint uMsg,
    uint wParam,
    int lParam,
    int* bHandled) {
    UpdatePageButtons((CPreviewToolBar*)((byte*)dlg + 40),
      GetCurrentPage((CPreviewWnd*)((byte*)dlg + 92)),
      GetPageCount((CPreviewWnd*)((byte*)dlg + 92)));
    return 0;
  }
  /// <summary>
  /// Returns -1 when the int at offset 32 is zero, when CheckParentWindow fails on the handle at
  /// offset 36, or when PrintPages fails. Returns 0 only after a successful print.
  /// </summary>
  internal static unsafe int OnPrintCommand(
    CPreviewDlg* dlg,
    ushort wNotifyCode,
    ushort wID,
    HWND__* hWndCtl,
    int* bHandled) {
    int result;
    if (*(int*)((byte*)dlg + 32) == 0) {
      result = -1;
    } else {
      bool parentReady = CheckParentWindow(*(int*)((byte*)dlg + 36));
      if (parentReady) {
        if (!PrintPages(dlg)) {
          result = -1;
        } else {
          result = 0;
        }
      } else {
        result = -1;
      }
    }
    return result;
  }
  /// <summary>
  /// The buttons are refreshed after the page changes, so they match the new page. The next-page
  /// handler follows the same order.
  /// </summary>
  internal static unsafe int OnPrevPageCommand(
    CPreviewDlg* dlg,
    ushort wNotifyCode,
    ushort wID,
    HWND__* hWndCtl,
    int* bHandled) {
    PreviousPage((CPreviewWnd*)((byte*)dlg + 92));
    UpdatePageButtons((CPreviewToolBar*)((byte*)dlg + 40),
      GetCurrentPage((CPreviewWnd*)((byte*)dlg + 92)),
      GetPageCount((CPreviewWnd*)((byte*)dlg + 92)));
    return 0;
  }
  internal static unsafe int OnNextPageCommand(
    CPreviewDlg* dlg,
    ushort wNotifyCode,
    ushort wID,
    HWND__* hWndCtl,
    int* bHandled) {
    NextPage((CPreviewWnd*)((byte*)dlg + 92));
    UpdatePageButtons((CPreviewToolBar*)((byte*)dlg + 40),
      GetCurrentPage((CPreviewWnd*)((byte*)dlg + 92)),
      GetPageCount((CPreviewWnd*)((byte*)dlg + 92)));
    return 0;
  }
  /// <summary>
  /// IDs outside 2048 to 2055 return 1 and change nothing. The preview is rebuilt only when the ID
  /// differs from the one stored at offset 88, so choosing the current scale again does no work.
  /// </summary>
  internal static unsafe int OnScaleCommand(
    CPreviewDlg* dlg,
    ushort wNotifyCode,
    ushort wID,
    HWND__* hWndCtl,
    int* bHandled) {
    int result;
    if (wID < 2048 || wID > 2055) {
      result = 1;
    } else {
      if (*(int*)((byte*)dlg + 88) != wID) {
        *(int*)((byte*)dlg + 88) = wID;
        UpdatePreview(dlg);
      }
      result = 0;
    }
    return result;
  }
  internal static unsafe int OnPreviewRefresh(
    CPreviewDlg* dlg,
    uint uMsg,
    uint wParam,
    int lParam,
    int* bHandled) {
    RefreshPreview(dlg);
    return 0;
  }
  /// <summary>
  /// Sends message 1059 to the toolbar and attaches the returned handle to the caller's tooltip
  /// holder, which is then returned.
  /// </summary>
  internal static unsafe WTL.ToolTipHolder* GetToolTips(
    WTL.ToolbarHolder* toolBar,
    WTL.ToolTipHolder* toolTip) {
    AttachWindowHandle(toolTip, (HWND__*)SendMessage(*(int*)toolBar, 1059U, 0U, 0));
    WTL.ToolTipHolder* result = toolTip;
    return result;
  }
  /// <summary>
  /// Attaches the handle that the toolbar returns for message 1072 to imageList. SetHotImageList
  /// does the same with message 1076.
  /// </summary>
  internal static unsafe WTL.CImageList* SetImageList(
    WTL.ToolbarHolder* toolBar,
    WTL.CImageList* imageList,
    _IMAGELIST* hImageList) {
    AttachImageList(imageList, (_IMAGELIST*)SendMessage(*(int*)toolBar, 1072U, 0U, (int)hImageList));
    WTL.CImageList* result = imageList;
    return result;
  }
  internal static unsafe WTL.CImageList* SetHotImageList(
    WTL.ToolbarHolder* toolBar,
    WTL.CImageList* imageList,
    _IMAGELIST* hImageList) {
    AttachImageList(imageList, (_IMAGELIST*)SendMessage(*(int*)toolBar, 1076U, 0U, (int)hImageList));
    WTL.CImageList* result = imageList;
    return result;
  }
  internal static unsafe void SetToolBarStyle(
    WTL.ToolbarHolder* toolBar,
    uint dwStyle) {
    SendMessage(*(int*)toolBar, 1080U, 0U, (int)dwStyle);
  }
  /// <summary>
  /// The low word becomes the first field and the high word the second. A result of 0x00180020
  /// gives 32 and 24.
  /// </summary>
  internal static unsafe void GetButtonSize(WTL.ToolbarHolder* toolBar, tagSIZE* size) {
    uint lResult = (uint)SendMessage(*(int*)toolBar, 1082U, 0U, 0);
    *(int*)size = (ushort)(lResult & 65535U);
    *(int*)((byte*)size + 4) = (ushort)(lResult >> 16 & 65535U);
  }
  /// <summary>
  /// Packs cxMin into the low word and cxMax into the high word. For example, 16 and 100 give 100
  /// &lt;&lt; 16 | 16 = 6553616.
  /// </summary>
  internal static unsafe int SetButtonWidth(
    WTL.ToolbarHolder* toolBar,
    int cxMin,
    int cxMax) {
    int result = SendMessage(*(int*)toolBar, 1083U, 0U,
      (ushort)(cxMin & 65535) | (ushort)(cxMax & 65535) << 16);
    return result;
  }
  internal static unsafe int SetButtonInfo(
    WTL.ToolbarHolder* toolBar,
    int nID,
    TBBUTTONINFOW* lptbbi) {
    int result = SendMessage(*(int*)toolBar, 1088U, (uint)nID, (int)lptbbi);
    return result;
  }
  internal static unsafe uint SetToolBarExtendedStyle(
    WTL.ToolbarHolder* toolBar,
    uint dwStyle) {
    uint result = (uint)SendMessage(*(int*)toolBar, 1108U, 0U, (int)dwStyle);
    return result;
  }
  /// <summary>
  /// Only the low 16 bits of bEnable are sent.
  /// </summary>
  internal static unsafe int EnableButton(
    WTL.ToolbarHolder* toolBar,
    int nID,
    int bEnable) {
    int result = SendMessage(*(int*)toolBar, 1025U, (uint)nID,
      (ushort)(bEnable & 65535));
    return result;
  }
  internal static unsafe int DestroySubclassedHandle(ATL.SubclassedWindow* window) {
    int result = DestroyWindow(*(int*)((byte*)window + 4));
    return result;
  }
  internal static unsafe void OnSubclassedFinalMessage(
    ATL.SubclassedWindow* window,
    HWND__* hWnd) {
  }
  internal static unsafe void DestroyThunkedWindow(ATL.ThunkedWindow* window) {
    FreeWndProcThunk((ATL.CWndProcThunk*)((byte*)window + 8));
  }
  /// <summary>
  /// Zeroes the scroll fields and sets offset 44 to 3. The SetScrollExtendedStyle call with mask 0
  /// then replaces the style word at offset 52 with 3 and recomputes the flag word at offset 48.
  /// </summary>
  internal static unsafe WTL.ScrollState* ConstructScrollState(WTL.ScrollState* state) {
    *(int*)((byte*)state + 40) = 0;
    *(int*)((byte*)state + 44) = 3;
    *(int*)((byte*)state + 48) = 0;
    *(int*)((byte*)state + 52) = 0;
    *(int*)state = 0;
    *(int*)((byte*)state + 4) = 0;
    *(int*)((byte*)state + 8) = 0;
    *(int*)((byte*)state + 12) = 0;
    *(int*)((byte*)state + 24) = 0;
    *(int*)((byte*)state + 28) = 0;
    *(int*)((byte*)state + 16) = 0;
    *(int*)((byte*)state + 20) = 0;
    *(int*)((byte*)state + 32) = 0;
    *(int*)((byte*)state + 36) = 0;
    SetScrollExtendedStyle(state, 3U, 0U);
    return state;
  }
  internal static unsafe int EndDialogImpl(ATL.DialogImpl* dlg, int nRetCode) {
    int result = EndDialog(*(int*)((byte*)dlg + 4), nRetCode);
    return result;
  }
  internal static unsafe WTL.MenuHolder* AttachMenu(WTL.MenuHolder* menu, HMENU__* hMenu) {
    *(int*)menu = (int)hMenu;
    return menu;
  }
  /// <summary>
  /// A zero handle is not released.
  /// </summary>
  internal static unsafe void DestroyMenuHolder(WTL.MenuHolder* menu) {
    if (*(int*)menu != 0) {
      ReleaseMenu(menu);
    }
  }
  /// <summary>
  /// Returns 1 if a menu handle was created and 0 otherwise; in both cases the handle is stored in
  /// the holder.
  /// </summary>
  internal static unsafe int CreatePopupMenuHandle(WTL.MenuHolder* menu) {
    *(int*)menu = CreatePopupMenu();
    int created;
    if (*(int*)menu != 0) {
      created = 1;
    } else {
      created = 0;
    }
    return created;
  }
  internal static unsafe int TrackMenu(
    WTL.MenuHolder* menu,
    uint nFlags,
    int x,
    int y,
    HWND__* hWnd,
    tagRECT* lpRect) {
    int result = TrackPopupMenu(*(int*)menu, nFlags, x, y, 0,
      hWnd, lpRect);
    return result;
  }
  internal static unsafe int AppendMenuItem(WTL.MenuHolder* menu,
    uint nFlags,
    uint nIDNewItem,
    char* lpszNewItem) {
    int result = AppendMenuW(*(int*)menu, nFlags, nIDNewItem,
      lpszNewItem);
    return result;
  }
  internal static unsafe int GetItemCount(WTL.MenuHolder* menu) {
    int result = GetMenuItemCount(*(int*)menu);
    return result;
  }
  internal static unsafe int RemoveMenuItem(
    WTL.MenuHolder* menu,
    uint nPosition,
    uint nFlags) {
    int result = RemoveMenu(*(int*)menu, nPosition, nFlags);
    return result;
  }
  internal static unsafe char* GetWndClassName() {
    char* value = null;
    return value;
  }
  internal static uint GetWndStyle(uint dwStyle) {
    uint result = NormalizeWindowStyle(dwStyle);
    return result;
  }
  internal static uint GetWndExStyle(uint dwExStyle) {
    uint result = NormalizeExtendedStyle(dwExStyle);
    return result;
  }
  internal static unsafe char* GetDefaultWndClassName() {
    char* value = null;
    return value;
  }
  /// <summary>
  /// Mask 0 replaces the style at offset 52 outright; otherwise only the masked bits change. With
  /// an old style of 5, style 2 and mask 3, the result is (5 &amp; ~3) | 2 = 6. The old style is
  /// returned.
  /// </summary>
  internal static unsafe uint SetScrollExtendedStyle(
    WTL.ScrollState* state,
    uint dwExtendedStyle,
    uint dwMask) {
    int flag8;
    int flag2;
    int flag1;
    uint result;
    uint old = (uint)*(int*)((byte*)state + 52);
    if (dwMask == 0U) {
      *(int*)((byte*)state + 52) = (int)dwExtendedStyle;
    } else {
      *(int*)((byte*)state + 52) = *(int*)((byte*)state + 52) & ~(int)dwMask |
        (int)(dwExtendedStyle & dwMask);
    }
    // The flag checks run after offset 52 has been written, so offset 48 is rebuilt as 2 plus 1, 4
    // and 16 according to their results.
    if (IsFlag1Set(state)) {
      flag1 = 1;
    } else {
      flag1 = 0;
    }
    if (IsFlag2Set(state)) {
      flag2 = 4;
    } else {
      flag2 = 0;
    }
    *(int*)((byte*)state + 48) = flag1 | 2 | flag2;
    if (IsFlag8Set(state)) {
      flag8 = 16;
    } else {
      flag8 = 0;
    }
    *(int*)((byte*)state + 48) = *(int*)((byte*)state + 48) | flag8;
    result = old;
    return result;
  }
  /// <summary>
  /// Steps back 36 bytes from the scroll state to reach the enclosing preview window, then steps
  /// forward again, so DoScroll gets the same state pointer. The state keeps paired fields, x at
  /// offsets 0, 8, 16 and 24 and y at 4, 12, 20 and 28. This vertical handler passes the y fields
  /// with bar 1, and the scroll code comes from the low word of wParam.
  /// </summary>
  internal static unsafe int OnVertScroll(
    WTL.ScrollState* state,
    uint uMsg,
    uint wParam,
    int lParam,
    int* bHandled) {
    CPreviewWnd* wnd;
    if (state != null) {
      wnd = (CPreviewWnd*)((byte*)state - 36);
    } else {
      wnd = null;
    }
    DoScroll((WTL.ScrollState*)((byte*)wnd + 36), 1, (short)(wParam & 65535U),
      (int*)((byte*)state + 4), *(int*)((byte*)state + 12), *(int*)((byte*)state + 28),
      *(int*)((byte*)state + 20));
    return 0;
  }
  /// <summary>
  /// Horizontal counterpart: passes bar 0 and the x fields at offsets 0, 8, 24 and 16.
  /// </summary>
  internal static unsafe int OnHorzScroll(
    WTL.ScrollState* state,
    uint uMsg,
    uint wParam,
    int lParam,
    int* bHandled) {
    CPreviewWnd* wnd;
    if (state != null) {
      wnd = (CPreviewWnd*)((byte*)state - 36);
    } else {
      wnd = null;
    }
    DoScroll((WTL.ScrollState*)((byte*)wnd + 36), 0, (short)(wParam & 65535U),
      (int*)state, *(int*)((byte*)state + 8), *(int*)((byte*)state + 24),
      *(int*)((byte*)state + 16));
    return 0;
  }
}
