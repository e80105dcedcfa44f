/*
 * Scrolls a preview window in response to scroll commands and mouse-wheel messages, and supplies
 * thin wrappers over menu, device-context, window, toolbar, image-list, VARIANT, stream and
 * structured-storage handles. It also does the range arithmetic for chart axis scales and sets up
 * rotation and transform values. The scroll code shares one ScrollState block. Its int slots at
 * offsets 0 and 4 go to DoScroll by pointer, the limits at 8 and 12 cap the line sizes (16, 20)
 * and page sizes (24, 28), offset 40 holds the wheel remainder, offset 44 holds lines per wheel
 * notch, and offset 52 holds flag bits. ReadWheelScrollLines has to fill offset 44 before wheel
 * messages are read, and SetLineSizes and SetPageSizes depend on the limits at 8 and 12 already
 * being set.
 */
using System;
using System.Runtime.InteropServices;
using ATL;
using WTL;

unsafe partial class Module1
{
    /// <summary>
    /// Turns the wheel delta into repeated DoScroll calls, one per 120 units of processed amount,
    /// and always returns 0.
    /// </summary>
    internal unsafe static int HandleMouseWheel(ScrollState* @this, uint uMsg, uint wParam, int lParam, int* bHandled) 
    {
        // The ScrollState lies 36 bytes into the preview window object, so subtracting 36 recovers
        // the window. Adding 36 back further down gives the same pointer that was passed in.
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        // The high word of wParam is read as a signed 16-bit value, so 0xFF88 becomes -120 and
        // marks the opposite direction to a positive delta.
        int nZoomAmount = (short)(wParam >> 16 & 65535u);
        int c;
        // A lines-per-notch value of -1 (the system's page-scroll setting) picks scroll codes 2
        // and 3, the page codes used by the PageUp and PageDown methods. Any other value picks the
        // line codes 0 and 1.
        if (*(int*)((byte*)@this + 44) == -1)
        {
            c = nZoomAmount > 0 ? 2 : 3;
        }
        else
        {
            c = nZoomAmount > 0 ? 0 : 1;
        }
        *(int*)((byte*)@this + 40) += nZoomAmount;
        // The delta is added to the stored remainder first, so small deltas build up across
        // messages. After the loops the remainder is reduced modulo 120: 150 leaves 30 and -150
        // leaves -30, because the C# remainder keeps the dividend's sign.
        int zoomAmountToProcess = *(int*)((byte*)@this + 44) == -1 ? WheelDeltaMagnitude(*(int*)((byte*)@this + 40)) : WheelDeltaMagnitude(*(int*)((byte*)@this + 40)) * *(int*)((byte*)@this + 44);
        // WS_VSCROLL
        if ((GetWindowStyle((ATL.CWindow*)((byte*)window + 4)) & 0x200000u) != 0u)
        {
            // A processed amount of 360 runs three iterations (0, 120, 240). An amount below 120,
            // including zero or a negative amount, runs none.
            for (int dZoom = 0; dZoom < zoomAmountToProcess; dZoom += 120)
            {
                // This makes the same call as the ScrollHorizontal methods, with axis argument 1
                // and the fields at offsets 4, 12, 28 and 20. The window is redrawn after each
                // step.
                DoScroll((ScrollState*)((byte*)window + 36), 1, c, (int*)((byte*)@this + 4), *(int*)((byte*)@this + 12), *(int*)((byte*)@this + 28), *(int*)((byte*)@this + 20));
                UpdateWindowContent((ATL.CWindow*)((byte*)window + 4));
            }
        }
        else
        {
            for (int dZoom = 0; dZoom < zoomAmountToProcess; dZoom += 120)
            {
                // This makes the same call as the ScrollVertical methods, with axis argument 0 and
                // the fields at offsets 0, 8, 24 and 16.
                DoScroll((ScrollState*)((byte*)window + 36), 0, c, (int*)@this, *(int*)((byte*)@this + 8), *(int*)((byte*)@this + 24), *(int*)((byte*)@this + 16));
                UpdateWindowContent((ATL.CWindow*)((byte*)window + 4));
            }
        }
        *(int*)((byte*)@this + 40) %= 120;
        return 0;
    }
    /// <summary>
    /// Re-reads the lines-per-notch setting so that later wheel messages follow a changed system
    /// setting.
    /// </summary>
    internal unsafe static int OnSettingChange(ScrollState* @this, uint uMsg, uint wParam, int lParam, int* bHandled) 
    {
        ReadWheelScrollLines(@this);
        return 0;
    }
    internal unsafe static int OnHorizontalLineUp(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollHorizontalLineUp(@this);
        return 0;
    }
    internal unsafe static int OnHorizontalLineDown(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollHorizontalLineDown(@this);
        return 0;
    }
    internal unsafe static int OnHorizontalPageUp(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollHorizontalPageUp(@this);
        return 0;
    }
    internal unsafe static int OnHorizontalPageDown(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollHorizontalPageDown(@this);
        return 0;
    }
    internal unsafe static int OnHorizontalTop(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollHorizontalTop(@this);
        return 0;
    }
    internal unsafe static int OnHorizontalBottom(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollHorizontalBottom(@this);
        return 0;
    }
    internal unsafe static int OnVerticalLineUp(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollVerticalLineUp(@this);
        return 0;
    }
    internal unsafe static int OnVerticalLineDown(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollVerticalLineDown(@this);
        return 0;
    }
    internal unsafe static int OnVerticalPageUp(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollVerticalPageUp(@this);
        return 0;
    }
    internal unsafe static int OnVerticalPageDown(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollVerticalPageDown(@this);
        return 0;
    }
    internal unsafe static int OnVerticalTop(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollVerticalTop(@this);
        return 0;
    }
    internal unsafe static int OnVerticalBottom(ScrollState* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        ScrollVerticalBottom(@this);
        return 0;
    }
    /// <summary>
    /// Returns 0 without calling the system when no menu is held. Otherwise it returns the
    /// DestroyMenu result and clears the handle only when destruction succeeds, so a failed destroy
    /// leaves the handle in place for another attempt.
    /// </summary>
    internal unsafe static int ReleaseMenu(MenuHolder* @this) 
    {
        if (*(HMENU__**)@this == null)
        {
            return 0;
        }
        int destroyed = DestroyMenu(*(HMENU__**)@this);
        if (destroyed != 0)
        {
            *(HMENU__**)@this = null;
        }
        return destroyed;
    }
    internal unsafe static int SetDcViewportOrg(DcHolder* @this, int x, int y, tagPOINT* lpPoint) 
    {
        // The DC handle is the first pointer-sized field of the holder.
        return SetViewportOrgEx(*(DeviceContext**)@this, x, y, lpPoint);
    }
    /// <summary>
    /// Stores hWnd in the wrapper and returns the same pointer, so the call can be chained.
    /// </summary>
    internal unsafe static ToolbarHolder* AttachWindow(ToolbarHolder* @this, HWND__* hWnd) 
    {
        SetWindowHandle((ATL.CWindow*)@this, hWnd);
        return @this;
    }
    internal unsafe static int SetPaintDcViewportOrg(NativeBlock* @this, int x, int y, tagPOINT* lpPoint) 
    {
        return SetViewportOrgEx(*(DeviceContext**)@this, x, y, lpPoint);
    }
    /// <summary>
    /// Line sizes come from ClampScrollLength with divisor 100. A zero request for a limit of 250
    /// gives 250 / 100 = 2, and a limit of 50 gives 0, which is raised to 1.
    /// </summary>
    internal unsafe static void SetLineSizes(ScrollState* @this, int cxLine, int cyLine) 
    {
        *(int*)((byte*)@this + 16) = ClampScrollLength(@this, cxLine, *(int*)((byte*)@this + 8), 100);
        *(int*)((byte*)@this + 20) = ClampScrollLength(@this, cyLine, *(int*)((byte*)@this + 12), 100);
    }
    /// <summary>
    /// Page sizes use divisor 10, so a zero request for a limit of 250 yields 25, and a request
    /// above the limit is cut down to the limit.
    /// </summary>
    internal unsafe static void SetPageSizes(ScrollState* @this, int cxPage, int cyPage) 
    {
        *(int*)((byte*)@this + 24) = ClampScrollLength(@this, cxPage, *(int*)((byte*)@this + 8), 10);
        *(int*)((byte*)@this + 28) = ClampScrollLength(@this, cyPage, *(int*)((byte*)@this + 12), 10);
    }
    /// <summary>
    /// Every ScrollHorizontal method makes this call with axis argument 1 and the fields at offsets
    /// 4, 12, 28 and 20. Only the scroll code varies: 0 and 1 for line, 2 and 3 for page, 6 and 7
    /// for the ends.
    /// </summary>
    internal unsafe static void ScrollHorizontalLineDown(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 1, 1, (int*)((byte*)@this + 4), *(int*)((byte*)@this + 12), *(int*)((byte*)@this + 28), *(int*)((byte*)@this + 20));
    }
    internal unsafe static void ScrollHorizontalLineUp(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 1, 0, (int*)((byte*)@this + 4), *(int*)((byte*)@this + 12), *(int*)((byte*)@this + 28), *(int*)((byte*)@this + 20));
    }
    internal unsafe static void ScrollHorizontalPageDown(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 1, 3, (int*)((byte*)@this + 4), *(int*)((byte*)@this + 12), *(int*)((byte*)@this + 28), *(int*)((byte*)@this + 20));
    }
    internal unsafe static void ScrollHorizontalPageUp(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 1, 2, (int*)((byte*)@this + 4), *(int*)((byte*)@this + 12), *(int*)((byte*)@this + 28), *(int*)((byte*)@this + 20));
    }
    internal unsafe static void ScrollHorizontalTop(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 1, 6, (int*)((byte*)@this + 4), *(int*)((byte*)@this + 12), *(int*)((byte*)@this + 28), *(int*)((byte*)@this + 20));
    }
    internal unsafe static void ScrollHorizontalBottom(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 1, 7, (int*)((byte*)@this + 4), *(int*)((byte*)@this + 12), *(int*)((byte*)@this + 28), *(int*)((byte*)@this + 20));
    }
    /// <summary>
    /// Every ScrollVertical method uses axis argument 0 and the fields at offsets 0, 8, 24 and 16,
    /// with the same scroll codes as the horizontal group.
    /// </summary>
    internal unsafe static void ScrollVerticalLineDown(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 0, 1, (int*)@this, *(int*)((byte*)@this + 8), *(int*)((byte*)@this + 24), *(int*)((byte*)@this + 16));
    }
    internal unsafe static void ScrollVerticalLineUp(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 0, 0, (int*)@this, *(int*)((byte*)@this + 8), *(int*)((byte*)@this + 24), *(int*)((byte*)@this + 16));
    }
    internal unsafe static void ScrollVerticalPageDown(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 0, 3, (int*)@this, *(int*)((byte*)@this + 8), *(int*)((byte*)@this + 24), *(int*)((byte*)@this + 16));
    }
    internal unsafe static void ScrollVerticalPageUp(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 0, 2, (int*)@this, *(int*)((byte*)@this + 8), *(int*)((byte*)@this + 24), *(int*)((byte*)@this + 16));
    }
    internal unsafe static void ScrollVerticalTop(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 0, 6, (int*)@this, *(int*)((byte*)@this + 8), *(int*)((byte*)@this + 24), *(int*)((byte*)@this + 16));
    }
    internal unsafe static void ScrollVerticalBottom(ScrollState* @this) 
    {
        CPreviewWnd* window = (CPreviewWnd*)(@this != null ? (byte*)@this - 36 : null);
        DoScroll((ScrollState*)((byte*)window + 36), 0, 7, (int*)@this, *(int*)((byte*)@this + 8), *(int*)((byte*)@this + 24), *(int*)((byte*)@this + 16));
    }
    /// <summary>
    /// Writes the system's wheel-scroll-lines value straight into the int at offset 44, where
    /// HandleMouseWheel reads it.
    /// </summary>
    internal unsafe static void ReadWheelScrollLines(ScrollState* @this) 
    {
        // SPI_GETWHEELSCROLLLINES
        SystemParametersInfoW(104u, 0u, (void*)((byte*)@this + 44), 0u);
    }
    /// <summary>
    /// The flag tests read single bits (1, 2, 4, 8) of the int at offset 52.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsFlag1Set(ScrollState* @this) 
    {
        return (*(int*)((byte*)@this + 52) & 1) != 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsFlag2Set(ScrollState* @this) 
    {
        return (*(int*)((byte*)@this + 52) & 2) != 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsFlag8Set(ScrollState* @this) 
    {
        return (*(int*)((byte*)@this + 52) & 8) != 0;
    }
    /// <summary>
    /// Zero means "use a default": nMax / nDiv, raised to at least 1. A value above nMax is lowered
    /// to nMax, and any other value, negative ones included, is returned unchanged.
    /// </summary>
    internal unsafe static int ClampScrollLength(ScrollState* @this, int nVal, int nMax, int nDiv) 
    {
        if (nVal == 0)
        {
            nVal = nMax / nDiv;
            if (nVal < 1)
            {
                nVal = 1;
            }
        }
        else if (nVal > nMax)
        {
            nVal = nMax;
        }
        return nVal;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsFlag4Set(ScrollState* @this) 
    {
        return (*(int*)((byte*)@this + 52) & 4) != 0;
    }
    /// <summary>
    /// Forwards the message to the window procedure stored at offset 32, with the window handle
    /// stored at offset 4.
    /// </summary>
    internal unsafe static int CallPreviousWndProc(SubclassedWindow* @this, uint uMsg, uint wParam, int lParam) 
    {
        return CallWindowProcW(*(IntPtr*)((byte*)@this + 32), *(HWND__**)((byte*)@this + 4), uMsg, wParam, lParam);
    }
    internal unsafe static int SetScrollPosition(ATL.CWindow* @this, int nBar, int nPos, int bRedraw) 
    {
        return SetScrollPos(*(HWND__**)@this, nBar, nPos, bRedraw);
    }
    internal unsafe static int FetchScrollInfo(ATL.CWindow* @this, int nBar, tagSCROLLINFO* lpScrollInfo) 
    {
        return GetScrollInfo(*(HWND__**)@this, nBar, lpScrollInfo);
    }
    /// <summary>
    /// Overwrites the held DC without releasing the old one. Pair it with DetachDc or DeleteOwnedDc
    /// to avoid leaking a handle.
    /// </summary>
    internal unsafe static DcHolder* AttachDc(DcHolder* @this, DeviceContext* hDC) 
    {
        *(DeviceContext**)@this = hDC;
        return @this;
    }
    /// <summary>
    /// Hands the DC over to the caller and leaves the holder empty, so the holder no longer owns
    /// it.
    /// </summary>
    internal unsafe static DeviceContext* DetachDc(DcHolder* @this) 
    {
        DeviceContext* result = *(DeviceContext**)@this;
        *(DeviceContext**)@this = null;
        return result;
    }
    internal unsafe static void DeleteOwnedDc(DcHolder* @this) 
    {
        // Detaching before deleting clears the field, so a second call does nothing instead of
        // deleting the same DC again.
        if (*(DeviceContext**)@this != null) DeleteDC(DetachDc(@this));
    }
    internal unsafe static NativeBlock* AttachPaintDc(NativeBlock* @this, DeviceContext* hDC) 
    {
        *(DeviceContext**)@this = hDC;
        return @this;
    }
    internal unsafe static int ScrollWindowRect(ATL.CWindow* @this, int dx, int dy, uint uFlags, tagRECT* lpRectScroll, tagRECT* lpRectClip, HRGN__* hRgnUpdate, tagRECT* lpRectUpdate) 
    {
        // The flags argument moves from fourth position to last to match the ScrollWindowEx
        // parameter order.
        return ScrollWindowEx(*(HWND__**)@this, dx, dy, lpRectScroll, lpRectClip, hRgnUpdate, lpRectUpdate, uFlags);
    }
    internal unsafe static int ApplyScrollInfo(ATL.CWindow* @this, int nBar, tagSCROLLINFO* lpScrollInfo, int bRedraw) 
    {
        return SetScrollInfo(*(HWND__**)@this, nBar, lpScrollInfo, bRedraw);
    }
    internal static uint NormalizeExStyle(uint dwExStyle) 
    {
        // Both branches give back the input, so every extended style, zero included, passes
        // through unchanged.
        return (uint)(dwExStyle == 0 ? 0u:dwExStyle);
    }
    internal static uint ResolveExStyle(uint dwExStyle) 
    {
        return NormalizeExStyle(dwExStyle);
    }
    internal static uint NormalizeStyle(uint dwStyle) 
    {
        // A zero style is replaced by the default 0x56000000, and any nonzero style is kept.
        return (uint)(dwStyle == 0 ? 0x56000000u:dwStyle);
    }
    internal static uint ResolveStyle(uint dwStyle) 
    {
        return NormalizeStyle(dwStyle);
    }
    internal unsafe static WTL.CImageList* AttachImageList(WTL.CImageList* @this, _IMAGELIST* hImageList) 
    {
        *(_IMAGELIST**)@this = hImageList;
        return @this;
    }
    /// <summary>
    /// Fills the caller-supplied wrapper with this window's parent handle and returns that wrapper,
    /// not this.
    /// </summary>
    internal unsafe static ATL.CWindow* GetParentWindow(ATL.CWindow* @this, ATL.CWindow* wCWindow) 
    {
        SetWindowHandle(wCWindow, GetParent(*(HWND__**)@this));
        return wCWindow;
    }
    internal unsafe static int SendWindowMessage(ATL.CWindow* @this, uint message, uint wParam, int lParam) 
    {
        return SendMessage(*(HWND__**)@this, message, wParam, lParam);
    }
    internal unsafe static DeviceContext* GetPaintDcHandle(NativeBlock* @this) 
    {
        return *(DeviceContext**)@this;
    }
    internal unsafe static int DestroyWindowHandle(WindowHolder* @this) 
    {
        // The window handle of this holder is at offset 4, not at offset 0 as in the plain window
        // wrapper.
        return DestroyWindow(*(HWND__**)((byte*)@this + 4));
    }
    /// <summary>
    /// The button array's address is passed as lParam and the count as wParam. The return value is
    /// the message result.
    /// </summary>
    internal unsafe static int SendToolbarButtons(ToolbarHolder* @this, int nNumButtons, _TBBUTTON* lpButtons) 
    {
        // TB_ADDBUTTONSW
        return SendMessage(*(HWND__**)@this, 1092u, (uint)nNumButtons, (int)lpButtons);
    }
    internal unsafe static _IMAGELIST* GetImageListHandle(WTL.CImageList* @this) 
    {
        return *(_IMAGELIST**)@this;
    }
    internal unsafe static void ReleaseDialogState(DialogBase2* @this) 
    {
        ReleaseWndProcThunk((CtrlBase*)@this);
    }
    /// <summary>
    /// Closes the dialog with result code 2, the Win32 IDCANCEL value, and reports the command as
    /// processed by returning 0.
    /// </summary>
    internal unsafe static int OnSaveFileCancel(CSaveFileParamsDlg* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        EndSaveFileDialog((DialogBase2*)@this, 2);
        return 0;
    }
    internal unsafe static int EndSaveFileDialog(DialogBase2* @this, int nRetCode) 
    {
        // The dialog window handle is read from offset 4 of the dialog object.
        return EndDialog(*(HWND__**)((byte*)@this + 4), nRetCode);
    }
    internal unsafe static void ReleaseSaveParamsState(SaveParamsDialogBase* @this) 
    {
        ReleaseWndProcThunk((CtrlBase*)@this);
    }
    internal unsafe static int OnSaveParamsCancel(CSaveParamsDlg* @this, ushort wNotifyCode, ushort wID, HWND__* hWndCtl, int* bHandled) 
    {
        EndSaveParamsDialog((SaveParamsDialogBase*)@this, 2);
        return 0;
    }
    internal unsafe static int EndSaveParamsDialog(SaveParamsDialogBase* @this, int nRetCode) 
    {
        return EndDialog(*(HWND__**)((byte*)@this + 4), nRetCode);
    }
    /// <summary>
    /// The scale keeps the struct pointer at offset 4, the offset at 8, an upper value at 16 and
    /// the step at 24.
    /// </summary>
    internal unsafe static double GetAxisOffset(CAxeScale* @this) 
    {
        return *(double*)((byte*)@this + 8);
    }
    internal unsafe static void SetAxisStep(CAxeScale* @this, double value) 
    {
        *(double*)((byte*)@this + 24) = value;
    }
    internal unsafe static double GetAxisStep(CAxeScale* @this) 
    {
        return *(double*)((byte*)@this + 24);
    }
    /// <summary>
    /// Clamps rValue into [rMin, rMax]: (0, 10, 12) gives 10 and (0, 10, -3) gives 0. When rMin
    /// exceeds rMax, rMax wins.
    /// </summary>
    internal static double valueToRange(double rMin, double rMax, double rValue) 
    {
        double rLower = rValue > rMin ? rValue : rMin;
        return rLower < rMax ? rLower : rMax;
    }
    /// <summary>
    /// Clamps both ends into the limits while trying to keep the original width.
    /// </summary>
    internal unsafe static void setRange(double dLimMin, double dLimMax, double* dMin, double* dMax) 
    {
        // The width is taken before clamping, since clamping can shrink it.
        double rcurrRange = *dMax - *dMin;
        *dMin = valueToRange(dLimMin, dLimMax, *dMin);
        *dMax = valueToRange(dLimMin, dLimMax, *dMax);
        double dTemp1 = *dMin + rcurrRange;
        // Limits [0, 100] with range [90, 110] (width 20): the clamps give [90, 100], the max is
        // re-clamped to 100, then 100 - 20 = 80 is below 90, so the range becomes [80, 100]. A
        // width wider than the limits ends up filling them.
        if (*dMax < dTemp1)
        {
            *dMax = valueToRange(dLimMin, dLimMax, dTemp1);
            double dTemp2 = *dMax - rcurrRange;
            if (dTemp2 < *dMin) *dMin = valueToRange(dLimMin, dLimMax, dTemp2);
        }
    }
    /// <summary>
    /// When the int at offset 56 is 1, the min comes from the limits slot that getLimitsMinEx would
    /// return. Otherwise it comes from the double at offset 32.
    /// </summary>
    internal unsafe static double getMinEx(TScaleStruct* pstScale) 
    {
        return *(int*)((byte*)pstScale + 56) == 1 ? (*(int*)((byte*)pstScale + 48) == 1 ? (*(double*)pstScale) : (*(double*)((byte*)pstScale + 16)) ) : (*(double*)((byte*)pstScale + 32));
    }
    /// <summary>
    /// This mirrors getMinEx: the flag at 56 chooses between the limits slot (offset 8 or 24,
    /// picked by the int at 52) and the double at 40.
    /// </summary>
    internal unsafe static double getMaxEx(TScaleStruct* pstScale) 
    {
        return *(int*)((byte*)pstScale + 56) == 1 ? (*(int*)((byte*)pstScale + 52) == 1 ? (*(double*)((byte*)pstScale + 8)) : (*(double*)((byte*)pstScale + 24)) ) : (*(double*)((byte*)pstScale + 40));
    }
    /// <summary>
    /// The int at offset 48 chooses which of two doubles holds the lower limit, offset 0 when it is
    /// 1 and offset 16 otherwise. setLimitsMinEx writes to the same choice, so a set followed by a
    /// get returns the value that was written.
    /// </summary>
    internal unsafe static double getLimitsMinEx(TScaleStruct* pstScale) 
    {
        return *(int*)((byte*)pstScale + 48) == 1 ? (*(double*)pstScale) : (*(double*)((byte*)pstScale + 16));
    }
    internal unsafe static void setLimitsMinEx(TScaleStruct* pstScale, double rValue) 
    {
        if (*(int*)((byte*)pstScale + 48) == 1) *(double*)pstScale = rValue;
        else *(double*)((byte*)pstScale + 16) = rValue;
    }
    /// <summary>
    /// The int at offset 52 chooses offset 8 when it is 1 and offset 24 otherwise, and
    /// setLimitsMaxEx matches that choice.
    /// </summary>
    internal unsafe static double getLimitsMaxEx(TScaleStruct* pstScale) 
    {
        return *(int*)((byte*)pstScale + 52) == 1 ? (*(double*)((byte*)pstScale + 8)) : (*(double*)((byte*)pstScale + 24));
    }
    internal unsafe static void setLimitsMaxEx(TScaleStruct* pstScale, double rValue) 
    {
        if (*(int*)((byte*)pstScale + 52) == 1) *(double*)((byte*)pstScale + 8) = rValue;
        else *(double*)((byte*)pstScale + 24) = rValue;
    }
    /// <summary>
    /// Widens a range narrower than rDeltaMin around its centre, without letting the min fall below
    /// rScaleMin. The max is not capped.
    /// </summary>
    internal unsafe static void correctRange(double* rMin, double* rMax, double rDeltaMin, double rScaleMin) 
    {
        // For [10, 12] with delta 10 and scale min 0: (22 - 10) / 2 = 6, so the range becomes [6,
        // 16], still centred on 11. For [4, 6] the new min would be 0, which stays 0, giving [0,
        // 10].
        if (*rMax - *rMin < rDeltaMin)
        {
            *rMin = (*rMin + *rMax - rDeltaMin) / 2 > rScaleMin ? ((*rMin + *rMax - rDeltaMin) / 2) : (rScaleMin);
            *rMax = *rMin + rDeltaMin;
        }
    }
    /// <summary>
    /// Narrows an over-wide range by pulling the max down, so [0, 50] with delta 20 becomes [0, 20]
    /// and the min stays fixed.
    /// </summary>
    internal unsafe static void correctRange(double* rMin, double* rMax, double rDeltaMax) 
    {
        if (*rMax - *rMin > rDeltaMax)
        {
            *rMax = *rMin + rDeltaMax;
        }
    }
    /// <summary>
    /// Compares the AbsoluteValue results for the doubles at offsets 0 and 8 and returns the larger
    /// one. On a tie it returns the second.
    /// </summary>
    internal unsafe static double getDataAbsMax(TScaleStruct* pstScale) 
    {
        double rAbsMax0 = AbsoluteValue(*(double*)pstScale);
        double rAbsMax1 = AbsoluteValue(*(double*)((byte*)pstScale + 8));
        return rAbsMax0 > rAbsMax1 ? (rAbsMax0) : (rAbsMax1);
    }
    internal unsafe static TScaleStruct* GetScaleStruct(CAxeScale* @this) 
    {
        return *(TScaleStruct**)((byte*)@this + 4);
    }
    internal unsafe static void SetScaleStruct(CAxeScale* @this, TScaleStruct* value) 
    {
        *(TScaleStruct**)((byte*)@this + 4) = value;
    }
    /// <summary>
    /// Any value below double.MaxValue counts as a real upper value, so double.MaxValue itself
    /// stands for "none".
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasUpperLimit(CAxeScale* @this) 
    {
        return *(double*)((byte*)@this + 16) < double.MaxValue;
    }
    /// <summary>
    /// Reads through the struct pointer at offset 4, so that pointer must be set (see
    /// SetScaleStruct) before either limits getter is called.
    /// </summary>
    internal unsafe static double GetAxisLimitsMin(CAxeScale* @this) 
    {
        return getLimitsMinEx(*(TScaleStruct**)((byte*)@this + 4));
    }
    internal unsafe static double GetAxisLimitsMax(CAxeScale* @this) 
    {
        return getLimitsMaxEx(*(TScaleStruct**)((byte*)@this + 4));
    }
    /// <summary>
    /// Adds half a step to the span before comparing. With min 0, max 9.6 and step 1, the test is
    /// 10.1 &gt;= 10, which is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsRangeWithinLimits(CAxeScale* @this, double rMin, double rMax, double rLimitsRange) 
    {
        double dTemp = rMax - rMin + *(double*)((byte*)@this + 24) / 2;
        return dTemp >= rLimitsRange;
    }
    /// <summary>
    /// Raises a negative min to 0. If that leaves the min above the max, the call does nothing:
    /// (-5, 10) sets [0, 10], while (-5, -1) is ignored.
    /// </summary>
    internal unsafe static void SetZeroBasedRange(CZeroBasedScale* @this, double rMin, double rMax) 
    {
        double rMin_ = rMin > 0 ? (rMin) : (0);
        if (rMin_ > rMax)
        {
            return;
        }
        SetAxisRange((CAxeScale*)@this, rMin_, rMax);
    }
    internal unsafe static uint GetLogPenColor2(CLogPen* @this) 
    {
        return GetPenWidth(@this);
    }
    internal static void InitDegreeScaleFactor() 
    {
        // acos(0) is pi/2, so the factor is pi/180, the radians in one degree. The float overload
        // of acos is the one chosen here, so the factor has float precision.
        DegreeScaleFactor = (float)(acos(0f) / 90d);
    }
    internal static void InitTangentScale() 
    {
        // Reads DegreeScaleFactor, so InitDegreeScaleFactor has to run first. The result is 900 *
        // tan(70 degrees), about 2472 after truncation to int.
        TangentScale = (int)(900d * tan((float)(DegreeScaleFactor * 70d)));
    }
    /// <summary>
    /// The shaft-specific preparation has to run on the DC before the shared path drawing uses it.
    /// </summary>
    internal unsafe static void DrawShaftPict(CShaftPict* @this, DeviceContext* hDC, WTL.CRect* rect) 
    {
        PrepareShaftPict(@this, hDC);
        DrawPathPict((CPathPict*)@this, hDC, rect);
    }
    /// <summary>
    /// Both radius methods return nRadius unchanged, whatever the angle.
    /// </summary>
    internal unsafe static int ShaftRadiusFromAngle(CShaftPict* @this, int nRadius, ushort wAngle) 
    {
        return nRadius;
    }
    internal unsafe static int ShaftRadiusForAngle(CShaftPict* @this, int nRadius, ushort wAngle) 
    {
        return nRadius;
    }
    internal unsafe static ATL.CComVariant* InitVariant(ATL.CComVariant* @this) 
    {
        VariantInit((tagVARIANT*)@this);
        return @this;
    }
    internal unsafe static int ClearVariant(ATL.CComVariant* @this) 
    {
        return VariantClear((tagVARIANT*)@this);
    }
    /// <summary>
    /// The HRESULT from VariantClear is dropped.
    /// </summary>
    internal unsafe static void ReleaseVariant(ATL.CComVariant* @this) 
    {
        ClearVariant(@this);
    }
    /// <summary>
    /// Writes the type tag at offset 0 and the value at offset 8 without clearing earlier content,
    /// so it is only suitable for a fresh VARIANT.
    /// </summary>
    internal unsafe static ATL.CComVariant* InitVariantUShort(ATL.CComVariant* @this, ushort nSrc) 
    {
        // VT_UI2
        *(short*)@this = 18;
        *(ushort*)((byte*)@this + 8) = nSrc;
        return @this;
    }
    /// <summary>
    /// Each float trig helper widens its argument to double, calls the double overload, and narrows
    /// the result back to float. The float-named overloads simply forward to these.
    /// </summary>
    internal static float sinf(float _X) 
    {
        return (float)sin((double)_X);
    }
    internal static float sin(float _X) 
    {
        return sinf(_X);
    }
    internal static float cosf(float _X) 
    {
        return (float)cos((double)_X);
    }
    internal static float cos(float _X) 
    {
        return cosf(_X);
    }
    internal static float tanf(float _X) 
    {
        return (float)tan((double)_X);
    }
    internal static float tan(float _X) 
    {
        return tanf(_X);
    }
    internal static float acosf(float _X) 
    {
        return (float)acos((double)_X);
    }
    internal static float acos(float _X) 
    {
        return acosf(_X);
    }
    /// <summary>
    /// Returns E_INVALIDARG (0x80070057) without touching the file system when either pointer is
    /// null. Without the create flag, the call fails if the file already exists.
    /// </summary>
    internal unsafe static int createStorage(char* pwcsFileName, IStorage** ppStorage) 
    {
        // STGM_READWRITE | STGM_SHARE_EXCLUSIVE
        return (pwcsFileName == null || ppStorage == null) ? (unchecked((int)0x80070057u)) : (StgCreateDocfile(pwcsFileName, 18u, 0u, ppStorage));
    }
    /// <summary>
    /// Same null checks as createStorage, but the added create flag replaces an existing file.
    /// </summary>
    internal unsafe static int reCreateStorage(char* pwcsFileName, IStorage** ppStorage) 
    {
        // STGM_CREATE | STGM_READWRITE | STGM_SHARE_EXCLUSIVE
        return (pwcsFileName == null || ppStorage == null) ? (unchecked((int)0x80070057u)) : (StgCreateDocfile(pwcsFileName, 4114u, 0u, ppStorage));
    }
    /// <summary>
    /// Opens an existing compound file with the same exclusive read-write access and the same null
    /// checks.
    /// </summary>
    internal unsafe static int openStorage(char* pwcsFileName, IStorage** ppStorage) 
    {
        // STGM_READWRITE | STGM_SHARE_EXCLUSIVE
        return (pwcsFileName == null || ppStorage == null) ? (unchecked((int)0x80070057u)) : (StgOpenStorage(pwcsFileName, null, 18u, null, 0u, ppStorage));
    }
    internal unsafe static void ReleaseEnumerator(EnumStatHolder* @this) 
    {
        ReleaseEnumStatList((EnumStatList*)@this);
    }
    /// <summary>
    /// Both existence checks pass the name and storage to isChildExist and differ only in the
    /// element type they ask for: stream or storage.
    /// </summary>
    internal unsafe static int isStreamExist(char* pwcsStreamName, IStorage* pStorage) 
    {
        return isChildExist(pwcsStreamName, tagSTGTY.STGTY_STREAM, pStorage);
    }
    internal unsafe static int isStorageExist(char* pwcsStreamName, IStorage* pStorage) 
    {
        return isChildExist(pwcsStreamName, tagSTGTY.STGTY_STORAGE, pStorage);
    }
    /// <summary>
    /// Clears the handle field without releasing it, so ownership must already have moved
    /// elsewhere.
    /// </summary>
    internal unsafe static EnumStatHolder* ResetEnumeratorChain(EnumStatHolder* @this) 
    {
        ClearEnumHandle((EnumStatList*)@this);
        return @this;
    }
    /// <summary>
    /// Returns the address of the handle field, so a call can fill it as an out parameter.
    /// </summary>
    internal unsafe static IEnumSTATSTG** GetEnumStatPtrRef(EnumStatList* @this) 
    {
        return (IEnumSTATSTG**)(@this);
    }
    internal unsafe static EnumStatPtr* GetEnumStatHandle(EnumStatList* @this) 
    {
        return *(EnumStatPtr**)@this;
    }
    internal unsafe static EnumStatList* ClearEnumHandle(EnumStatList* @this) 
    {
        *(EnumStatPtr**)@this = null;
        return @this;
    }
    /// <summary>
    /// The stream name is kept at offset 4, the size at offset 8 and the view-object type at offset
    /// 12.
    /// </summary>
    internal unsafe static void SetStreamName(CStgParams* @this, NativeCopyHelper* wsStreamName) 
    {
        AssignString((NativeCopyHelper*)((byte*)@this + 4), wsStreamName);
    }
    internal unsafe static TViewObjectType GetViewObjectType(CStgParams* @this) 
    {
        return (TViewObjectType)(*(int*)((byte*)@this + 12));
    }
    /// <summary>
    /// The combined params add a storage name at offset 16, after the base fields.
    /// </summary>
    internal unsafe static NativeCopyHelper* GetStgNameRef(CStgCombiParams* @this) 
    {
        return (NativeCopyHelper*)((byte*)@this + 16);
    }
    internal unsafe static void SetStgName(CStgCombiParams* @this, NativeCopyHelper* wsStgName) 
    {
        AssignString((NativeCopyHelper*)((byte*)@this + 16), wsStgName);
    }
    /// <summary>
    /// The self-assignment check avoids assigning a string to itself. The name, size and view type
    /// are copied field by field.
    /// </summary>
    internal unsafe static void CopyStgParams(CStgParams* @this, CStgParams* wCStgParams) 
    {
        if (wCStgParams == @this)
        {
            return;
        }
        SetStreamName(@this, GetStreamNameRef(wCStgParams));
        *(int*)((byte*)@this + 8) = GetStgSize(wCStgParams);
        *(int*)((byte*)@this + 12) = (int)GetViewObjectType(wCStgParams);
    }
    internal unsafe static CStgParams* AssignStgParams(CStgParams* @this, CStgParams* wCStgParams) 
    {
        CopyStgParams(@this, wCStgParams);
        return @this;
    }
    /// <summary>
    /// Copies the base fields first and then the storage name, with its own self-assignment check.
    /// </summary>
    internal unsafe static void CopyCombiParams(CStgCombiParams* @this, CStgCombiParams* wCStgCombiParams) 
    {
        if (wCStgCombiParams == @this)
        {
            return;
        }
        CopyStgParams((CStgParams*)@this, (CStgParams*)wCStgCombiParams);
        SetStgName(@this, GetStgNameRef(wCStgCombiParams));
    }
    internal unsafe static CStgCombiParams* AssignCombiParams(CStgCombiParams* @this, CStgCombiParams* wCStgCombiParams) 
    {
        CopyCombiParams(@this, wCStgCombiParams);
        return @this;
    }
    /// <summary>
    /// These return either the held pointer or the address of its field, the latter for use as an
    /// out parameter.
    /// </summary>
    internal unsafe static IStorage** GetStoragePtrRef(StorageHolder* @this) 
    {
        return (IStorage**)(@this);
    }
    internal unsafe static IStream* GetStreamHandle(StreamHolder* @this) 
    {
        return *(IStream**)@this;
    }
    internal unsafe static IStream** GetStreamPtrRef(StreamHolder* @this) 
    {
        return (IStream**)(@this);
    }
    internal unsafe static void ReleaseStreamHolder(StreamOwner* @this) 
    {
        ReleaseStreamHandle((StreamHolder*)@this);
    }
    /// <summary>
    /// Nulls the stream pointer without releasing it. ReleaseStreamHolder is the path that hands it
    /// to ReleaseStreamHandle.
    /// </summary>
    internal unsafe static StreamHolder* ClearStreamHandle(StreamHolder* @this) 
    {
        *(IStream**)@this = null;
        return @this;
    }
    internal unsafe static StreamOwner* ResetStreamHolder(StreamOwner* @this) 
    {
        ClearStreamHandle((StreamHolder*)@this);
        return @this;
    }
    /// <summary>
    /// Three pairs of doubles, 16 bytes apart, become (1, 0), (0, 1) and (0, 0), which is an
    /// identity matrix with zero offset.
    /// </summary>
    internal unsafe static CXYTransformer* ResetTransformer(CXYTransformer* @this) 
    {
        *(double*)((byte*)@this + 24) = 1;
        *(double*)@this = 1;
        *(double*)((byte*)@this + 16) = 0;
        *(double*)((byte*)@this + 8) = 0;
        *(double*)((byte*)@this + 40) = 0;
        *(double*)((byte*)@this + 32) = 0;
        return @this;
    }
    /// <summary>
    /// Builds the unit vector for an angle in whole degrees: 90 gives about (0, 1) and 180 about
    /// (-1, 0). Angles above 360 repeat with the period of cos and sin.
    /// </summary>
    internal unsafe static void ComputeRotationVector(ushort wAngle, double* aVector) 
    {
        // Bit 1 of the guard marks the degree factor as computed, so it is worked out only once.
        if ((RotationFactorGuard & 1) == 0)
        {
            RotationFactorGuard = RotationFactorGuard | 1;
            var initialized = false;
            try
            {
                RotationDegreeFactor = acos(0d) / 90;
                initialized = true;
            }
            finally
            {
                // If the computation throws, the bit is cleared again so that the next call
                // retries.
                if (!initialized)
                {
                    RotationFactorGuard = RotationFactorGuard & 0xfffffffe;
                }
            }
        }
        *aVector = cos(RotationDegreeFactor * wAngle);
        // The vector's first slot holds the cosine and the second the sine.
        aVector[1] = sin(RotationDegreeFactor * wAngle);
    }
    /// <summary>
    /// Negates both doubles of pair bIndex in place. Index 1 flips the doubles at offsets 16 and
    /// 24.
    /// </summary>
    internal unsafe static void NegateVectorComponents(CXYTransformer* @this, byte bIndex) 
    {
        for (byte n = 0; n < 2; n++)
        {
            *(double*)((long)@this + bIndex * 0x10 + n * 8) = -*(double*)((long)@this + bIndex * 0x10 + n * 8);
        }
    }
}
