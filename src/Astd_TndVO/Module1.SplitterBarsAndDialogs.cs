/*
 * Reads and writes native structures through fixed byte offsets. It covers a 2-D transform built
 * from two axis vectors and an origin, accessors for UI option and block attribute fields, thin
 * Win32 wrappers, and the message handlers of a vertical splitter. Splitter state lives in a
 * SplitterPane block that SplitPaneHost and CVertSplitPane hold 36 bytes in, so CVertSplitPane
 * offsets equal SplitterPane offsets plus 36. Handlers step back 36 bytes from the splitter to
 * reach the host window handle at host+4. Mouse handlers turn a pointer x into a position, then
 * SetSplitOffset or SetSplitPosition clamp and store it.
 */
using System;

internal unsafe partial class Module1
{
    /// <summary>
    /// Layout: two axis vectors of two doubles each at offsets 0 and 16, and an origin offset at 32
    /// and 40. The origin is pushed through the freshly built vectors, so the vectors must be
    /// filled before TransformPoint runs. For example, if the vectors held (1,0) and (0,1) and the
    /// origin were (5,3), the offset would be (5,3).
    /// </summary>
    internal static void BuildTransform(CXYTransformer* transformer, double dXOrg, double dYOrg, ushort wXAngle, ushort wYAngle, bool fXReflection, bool fYReflection) {
        // Fills the two doubles at offset 0 from the X angle; they are the column that multiplies
        // the source x in TransformPoint.
        ComputeRotationVector(wXAngle, (double*)transformer);
        ComputeRotationVector(wYAngle, (double*)((nint)transformer + 16));
        TransformPoint(transformer, dXOrg, dYOrg, (double*)((nint)transformer + 32), (double*)((nint)transformer + 40));
        // Reflection flips one vector and the matching offset component together, so
        // TransformPointFromOrigin still maps the origin to (0,0).
        if (fXReflection) {
            NegateVectorComponents(transformer, 0);
            *(double*)((nint)transformer + 32) = -*(double*)((nint)transformer + 32);
        }
        if (fYReflection) {
            NegateVectorComponents(transformer, 1);
            *(double*)((nint)transformer + 40) = -*(double*)((nint)transformer + 40);
        }
    }
    /// <summary>
    /// Matrix product with the vector at offset 0 as the x column and the vector at offset 16 as
    /// the y column. For example, vectors (1,0) and (0,1) leave (7,4) as (7,4). The origin offset
    /// is not applied here.
    /// </summary>
    internal static void TransformPoint(CXYTransformer* transformer, double dXSrc, double dYSrc, double* pdXRes, double* pdYRes) {
        *pdXRes = dXSrc * *(double*)transformer + dYSrc * *(double*)((nint)transformer + 16);
        *pdYRes = dXSrc * *(double*)((nint)transformer + 8) + dYSrc * *(double*)((nint)transformer + 24);
    }
    /// <summary>
    /// Subtracts the stored origin offset after transforming. With identity vectors and origin
    /// (5,3), the point (7,4) yields (2,1), and the origin itself yields (0,0).
    /// </summary>
    internal static void TransformPointFromOrigin(CXYTransformer* transformer, double dXSrc, double dYSrc, double* pdXRes, double* pdYRes) {
        TransformPoint(transformer, dXSrc, dYSrc, pdXRes, pdYRes);
        *pdXRes = *pdXRes - *(double*)((nint)transformer + 32);
        *pdYRes = *pdYRes - *(double*)((nint)transformer + 40);
    }
    /// <summary>
    /// Handles are kept in 32-bit slots and widened back to pointers when read. The bitmap handle
    /// is at offset 8 and the DC handle at offset 0.
    /// </summary>
    internal static HBITMAP__* GetBitmapHandle(CToDIB* dib) {
        HBITMAP__* handle = (HBITMAP__*)*(int*)((nint)dib + 8);
        return handle;
    }
    internal static DeviceContext* GetDCHandle(CToDIB* dib) {
        DeviceContext* handle = (DeviceContext*)*(int*)dib;
        return handle;
    }
    /// <summary>
    /// The next four helpers release or reset thunk state through a base-type cast and return the
    /// same pointer, so the call can be chained.
    /// </summary>
    internal static WndThunkOwner* ResetCommandState(WndThunkOwner* owner) {
        ReleaseThunkHolder((WndThunkHolder*)owner);
        return owner;
    }
    internal static ProgressState* ResetProgressState(ProgressState* state) {
        ResetThunkState((CtrlBase*)state);
        return state;
    }
    internal static SaveParamsDialogBase* ResetToolbarState(SaveParamsDialogBase* dialog) {
        ResetThunkState((CtrlBase*)dialog);
        return dialog;
    }
    internal static DialogBase2* ResetStatusState(DialogBase2* dialog) {
        ResetThunkState((CtrlBase*)dialog);
        return dialog;
    }
    /// <summary>
    /// Returns a pointer into the options block at offset 1872, not a copy, so writes through it
    /// change the options directly.
    /// </summary>
    internal static NativeCopyHelper* GetFontOptions(CUIOptions* options) {
        NativeCopyHelper* fontOptions = (NativeCopyHelper*)((nint)options + 1872);
        return fontOptions;
    }
    /// <summary>
    /// Goes through AssignString rather than a raw copy, so the field at offset 1872 is updated by
    /// that helper's own rules.
    /// </summary>
    internal static void SetFontOptions(CUIOptions* options, NativeCopyHelper* value) {
        AssignString((NativeCopyHelper*)((nint)options + 1872), value);
    }
    internal static void* GetFileHandle(CAutoWFile* file) {
        void* handle = (void*)*(int*)((nint)file + 4);
        return handle;
    }
    /// <summary>
    /// Sets three byte flags at offsets 4, 5 and 6 and the int at offset 0, all to 1.
    /// </summary>
    internal static void setDefaultLabelParams(TLabelParams* pParams) {
        *(sbyte*)((nint)pParams + 6) = 1;
        *(sbyte*)((nint)pParams + 5) = 1;
        *(sbyte*)((nint)pParams + 4) = 1;
        *(int*)pParams = 1;
    }
    /// <summary>
    /// Sets byte flags at offsets 0, 1 and 8 to 1, and the int at offset 4 to 10.
    /// </summary>
    internal static void setDefaultExtremumParams(TExtremumParams* pParams) {
        *(sbyte*)pParams = 1;
        *(sbyte*)((nint)pParams + 1) = 1;
        *(int*)((nint)pParams + 4) = 10;
        *(sbyte*)((nint)pParams + 8) = 1;
    }
    /// <summary>
    /// Produces the COM VARIANT_BOOL convention, where true is -1 (all bits set) and false is 0.
    /// </summary>
    internal static short boolToVarBool(bool fValue) {
        short varBool;
        if (fValue) {
            varBool = -1;
        }
        else {
            varBool = 0;
        }
        short result = varBool;
        return result;
    }
    /// <summary>
    /// Only exactly -1 maps to true; any other nonzero value, such as 1, maps to false.
    /// </summary>
    internal static bool varBoolToBool(short fvValue) {
        int flag;
        if (fvValue == -1) {
            flag = 1;
        }
        else {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    internal static ushort GetLangId(CUIOptions* options) {
        ushort langId = *(ushort*)((nint)options + 1856);
        return langId;
    }
    /// <summary>
    /// Returns 1 when the stored language id already equals wLangID and nothing is written, and 0
    /// when the value was replaced.
    /// </summary>
    internal static int SetLangId(CUIOptions* options, ushort wLangID) {
        int result;
        if (*(ushort*)((nint)options + 1856) == wLangID) {
            result = 1;
        }
        else {
            *(ushort*)((nint)options + 1856) = wLangID;
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Same 1/0 convention as SetLangId. The window handle is stored and compared as a 32-bit value
    /// at offset 1868.
    /// </summary>
    internal static int SetHandlerWindow(CUIOptions* options, HWND__* hHandlerWnd) {
        int result;
        if ((nint)(nuint)(uint)(*(int*)((nint)options + 1868)) == (nint)hHandlerWnd) {
            result = 1;
        }
        else {
            *(int*)((nint)options + 1868) = (int)hHandlerWnd;
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Returns its input unchanged; the options block is not read.
    /// </summary>
    internal static int PassThroughHzDigits(CUIOptions* options, int nInHzDigits) {
        int digits = nInHzDigits;
        return digits;
    }
    internal static int PassThroughSecDigits(CUIOptions* options, int nInSecDigits) {
        int digits = nInSecDigits;
        return digits;
    }
    /// <summary>
    /// The int at offset 1888 is the value the three spacing getters below test against 2.
    /// </summary>
    internal static void SetViewObjectType(CUIOptions* options, TViewObjectType nViewObjectType) {
        *(int*)((nint)options + 1888) = (int)nViewObjectType;
    }
    /// <summary>
    /// View type 2 gives 6, and any other type gives 4.
    /// </summary>
    internal static int GetCompactSpacing(CUIOptions* options) {
        int spacing;
        if (*(int*)((nint)options + 1888) == 2) {
            spacing = 6;
        }
        else {
            spacing = 4;
        }
        return spacing;
    }
    /// <summary>
    /// View type 2 gives 10, and any other type gives 8.
    /// </summary>
    internal static int GetWideSpacing(CUIOptions* options) {
        int spacing;
        if (*(int*)((nint)options + 1888) == 2) {
            spacing = 10;
        }
        else {
            spacing = 8;
        }
        return spacing;
    }
    /// <summary>
    /// View type 2 gives 10, and any other type gives 4.
    /// </summary>
    internal static int GetPaddingForViewType(CUIOptions* options) {
        int padding;
        if (*(int*)((nint)options + 1888) == 2) {
            padding = 10;
        }
        else {
            padding = 4;
        }
        return padding;
    }
    internal static void SetModalState(CUIOptions* options, bool fModal) {
    }
    /// <summary>
    /// Copies nChars UTF-16 units, which is nChars*2 bytes, through memcpy, so source and
    /// destination must not overlap.
    /// </summary>
    internal static void CopyCharBuffer(char* pchDest, char* pchSrc, int nChars) {
        memcpy((void*)pchDest, (void*)pchSrc, (UInt32)(nChars * 2));
    }
    /// <summary>
    /// C# char is already UTF-16, so the same pointer is returned without conversion.
    /// </summary>
    internal static char* ConvertWideToTChar(char* lp) {
        char* result = lp;
        return result;
    }
    /// <summary>
    /// Returns 0 without calling the API when no list is held. The stored handle is cleared only
    /// when ImageList_Destroy succeeds, so after a failed destroy the handle stays for a later
    /// attempt.
    /// </summary>
    internal static int DestroyImageList(WTL.CImageList* imageList) {
        int destroyed, result;
        if (*(int*)imageList == 0) {
            result = 0;
        }
        else {
            destroyed = ImageList_Destroy(*(int*)imageList);
            if (destroyed != 0) {
                *(int*)imageList = 0;
            }
            result = destroyed;
        }
        return result;
    }
    /// <summary>
    /// Keeps only the low 16 bits of nID in the int slot and leaves the upper bits zero. For
    /// example, 0x12345 is stored as 0x2345.
    /// </summary>
    internal static ATL._U_STRINGorID* SetResourceId(ATL._U_STRINGorID* target, UInt32 nID) {
        *(int*)target = (UInt16)nID;
        return target;
    }
    /// <summary>
    /// Always reports the message as not handled (0) and leaves lResult untouched.
    /// </summary>
    internal static int OnFileDialogMessage(WTL.CFileDialog* dialog, HWND__* hWnd, UInt32 uMsg, UInt32 wParam, int lParam, int* lResult, UInt32 dwMsgMapID) {
        int handled = 0;
        return handled;
    }
    internal static void ResetFileDialogBase(FileDialogBase* dialog) {
        ReleaseWndProcThunk((CtrlBase*)dialog);
    }
    internal static void ResetFileDialog(WTL.CFileDialog* dialog) {
        ResetFileDialogBase((FileDialogBase*)dialog);
    }
    /// <summary>
    /// Returns 0 for every message.
    /// </summary>
    internal static UInt32 GetDefaultDialogResult(HWND__* hWnd, UInt32 uMsg, UInt32 wParam, int lParam) {
        UInt32 result = 0u;
        return result;
    }
    internal static int OnPageSetupMessage(PageSetupDialogBase* dialog, HWND__* hWnd, UInt32 uMsg, UInt32 wParam, int lParam, int* lResult, UInt32 dwMsgMapID) {
        int handled = 0;
        return handled;
    }
    internal static void ResetPageSetupDialog(WTL.CPageSetupDialog* dialog) {
        ResetPageSetupDialogBase((PageSetupDialogBase*)dialog);
    }
    internal static void ResetPrintDialogBase(PrintDialogBase* dialog) {
        ResetCommonDialogBase((WTL.CCommonDialogImplBase*)dialog);
    }
    internal static void ResetPrintDialog(WTL.CPrintDialog* dialog) {
        ResetPrintDialogBase((PrintDialogBase*)dialog);
    }
    /// <summary>
    /// Returns 1 without reading the message or touching bHandled.
    /// </summary>
    internal static int OnSplitPaneMessage(CVertSplitPane* pane, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        int result = 1;
        return result;
    }
    internal static int OnSplitPaneCommand(CVertSplitPane* pane, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        int result = 0;
        return result;
    }
    internal static void ResetSplitPaneHost(SplitPaneHost* host) {
        ResetSplitPaneBase((SplitPaneBase*)host);
    }
    internal static void ResetSplitPaneBase(SplitPaneBase* splitBase) {
        ResetFrame((FrameBase*)splitBase);
    }
    internal static FrameBase* ResetFrameBase(FrameBase* frame) {
        ResetWindowHolder((WindowHolder*)frame);
        return frame;
    }
    internal static void ResetFrame(FrameBase* frame) {
        ClearWindowHolder((WindowHolder*)frame);
    }
    /// <summary>
    /// Destroys the window only if IsWindow still accepts the handle at offset 4. The handle is
    /// zeroed in every case, so a second call does nothing but clear it again.
    /// </summary>
    internal static void DestroySplitPane(CVertSplitPane* pane) {
        if (IsWindow(*(int*)((nint)pane + 4)) != 0) {
            DestroyWindowHandle((WindowHolder*)pane);
        }
        *(int*)((nint)pane + 4) = 0;
    }
    /// <summary>
    /// Pane offsets are the embedded splitter's plus 36: 44 and 52 are the left and right bounds,
    /// 60 is the position, 68 and 76 are the bar and edge widths, and 104 and 108 are the first and
    /// second minimums. When the two minimums do not fit in the width, the position is never stored
    /// and false is returned.
    /// </summary>
    internal static bool SetSplitPosition(CVertSplitPane* pane, int xyPos, bool bUpdate) {
        bool changed;
        int total = *(int*)((nint)pane + 52) - *(int*)((nint)pane + 44);
        int fits;
        if (total >= *(int*)((nint)pane + 104) + *(int*)((nint)pane + 108)) {
            fits = 1;
        }
        else {
            fits = 0;
        }
        changed = fits != 0;
        if (changed) {
            // Example: left 0, right 500, bar 4, edge 4, minimums 50 and 60. Then total is 500,
            // the upper limit is 432 and 450 becomes 432. A request of 30 falls below 50+4, so it
            // becomes 50.
            if (xyPos > total - *(int*)((nint)pane + 68) - *(int*)((nint)pane + 76) - *(int*)((nint)pane + 108)) {
                xyPos = total - *(int*)((nint)pane + 68) - *(int*)((nint)pane + 76) - *(int*)((nint)pane + 108);
            }
            else if (xyPos < *(int*)((nint)pane + 104) + *(int*)((nint)pane + 76)) {
                xyPos = *(int*)((nint)pane + 104);
            }
        }
        int moved;
        if (*(int*)((nint)pane + 60) != xyPos) {
            moved = 1;
        }
        else {
            moved = 0;
        }
        // The result is true only when the pane fit and the clamped value differs from the stored
        // one.
        changed = ((changed ? 1 : 0) & moved) != 0;
        if (changed) {
            *(int*)((nint)pane + 60) = xyPos;
        }
        // The stored size is recomputed on every call after the first, even when the position did
        // not move. The first call only sets the byte at 92.
        if (*(byte*)((nint)pane + 92) != 0) {
            if (IsFixedFirstPane((SplitterPane*)((nint)pane + 36))) {
                UpdateProportionalSize((SplitterPane*)((nint)pane + 36));
            }
            else if (IsFixedSecondPane((SplitterPane*)((nint)pane + 36))) {
                UpdateFixedSize((SplitterPane*)((nint)pane + 36));
            }
        }
        else {
            *(sbyte*)((nint)pane + 92) = 1;
        }
        // Layout is refreshed only for real moves that ask for it. Ghost-bar drags pass false and
        // redraw the ghost instead.
        if (bUpdate && changed) {
            UpdateSplitLayout((SplitterPane*)((nint)pane + 36));
        }
        bool result = changed;
        return result;
    }
    /// <summary>
    /// Coordinates come from the signed low and high words of lParam, so negative positions
    /// survive. Dragging is recognised only when the left button bit (MK_LBUTTON, 1) is set and
    /// this pane's window holds the capture.
    /// </summary>
    internal static int OnSplitPaneMouseMove(CVertSplitPane* pane, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        int newPos;
        int x = (short)(lParam & 65535);
        int result;
        int y = (short)(lParam >>> 16 & 65535);
        if ((wParam & 1u) != 0u && (nint)GetCapture() == (nint)(nuint)(uint)(*(int*)((nint)pane + 4))) {
            // The grab offset at 84 keeps the bar under the same point of the cursor it was
            // grabbed at.
            newPos = x - *(int*)((nint)pane + 44) - *(int*)((nint)pane + 84);
            if (*(int*)((nint)pane + 60) != newPos) {
                // With full-window drag on, the layout moves live. Otherwise DrawGhostBar is
                // called before and after SetSplitPosition with no layout update.
                if (*(byte*)((nint)pane + 80) != 0) {
                    if (SetSplitPosition(pane, newPos, true)) {
                        UpdateWindowContent((ATL.CWindow*)((nint)pane + 4));
                    }
                }
                else {
                    DrawGhostBar((SplitterPane*)((nint)pane + 36));
                    SetSplitPosition(pane, newPos, false);
                    DrawGhostBar((SplitterPane*)((nint)pane + 36));
                }
            }
        }
        else {
            // When no drag is in progress, only the cursor is set. Clearing bHandled lets other
            // handlers still see the message.
            if (IsPointOnSplitter((SplitterPane*)((nint)pane + 36), x, y)) {
                SetCursor(splitCursor);
            }
            *bHandled = 0;
        }
        result = 0;
        return result;
    }
    internal static int OnSplitPaneButtonUp(CVertSplitPane* pane, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        // The split state is updated and the current position reapplied only when wParam is not 1.
        // The window is repainted if that reapply moved the bar.
        if (wParam != 1u) {
            UpdateSplitState((SplitterPane*)((nint)pane + 36), 0, true);
            if (SetSplitPosition(pane, *(int*)((nint)pane + 60), true)) {
                UpdateWindowContent((ATL.CWindow*)((nint)pane + 4));
            }
        }
        *bHandled = 0;
        int result = 1;
        return result;
    }
    /// <summary>
    /// Caps the first minimum so the two minimums never exceed the available size. The int at 72
    /// then takes the smaller minimum. Finally the bar is pushed right if it now sits left of the
    /// new minimum.
    /// </summary>
    internal static void SetFirstPaneMinimum(CVertSplitPane* pane, int value) {
        int smallest, firstMin;
        int available = GetSplitAvailableSize(pane);
        if (value < available - *(int*)((nint)pane + 108)) {
            firstMin = value;
        }
        else {
            firstMin = available - *(int*)((nint)pane + 108);
        }
        *(int*)((nint)pane + 104) = firstMin;
        if (*(int*)((nint)pane + 104) < *(int*)((nint)pane + 108)) {
            smallest = *(int*)((nint)pane + 104);
        }
        else {
            smallest = *(int*)((nint)pane + 108);
        }
        *(int*)((nint)pane + 72) = smallest;
        if (*(int*)((nint)pane + 60) < *(int*)((nint)pane + 104) && SetSplitPosition(pane, *(int*)((nint)pane + 104), true)) {
            UpdateWindowContent((ATL.CWindow*)((nint)pane + 4));
        }
    }
    /// <summary>
    /// Mirror of SetFirstPaneMinimum. If the bar now intrudes into the second pane's minimum, it is
    /// pulled back to available minus that minimum.
    /// </summary>
    internal static void SetSecondPaneMinimum(CVertSplitPane* pane, int value) {
        int available = GetSplitAvailableSize(pane);
        int smallest, secondMin;
        if (value < available - *(int*)((nint)pane + 104)) {
            secondMin = value;
        }
        else {
            secondMin = available - *(int*)((nint)pane + 104);
        }
        *(int*)((nint)pane + 108) = secondMin;
        if (*(int*)((nint)pane + 104) < *(int*)((nint)pane + 108)) {
            smallest = *(int*)((nint)pane + 104);
        }
        else {
            smallest = *(int*)((nint)pane + 108);
        }
        *(int*)((nint)pane + 72) = smallest;
        if (*(int*)((nint)pane + 60) > available - *(int*)((nint)pane + 108) && SetSplitPosition(pane, available - *(int*)((nint)pane + 108), true)) {
            UpdateWindowContent((ATL.CWindow*)((nint)pane + 4));
        }
    }
    /// <summary>
    /// Available size is the width minus the bar and edge widths. For example, 500 - (4 + 4) = 492.
    /// </summary>
    internal static int GetSplitAvailableSize(CVertSplitPane* pane) {
        int available = *(int*)((nint)pane + 52) - *(int*)((nint)pane + 44) - (*(int*)((nint)pane + 68) + *(int*)((nint)pane + 76));
        return available;
    }
    /// <summary>
    /// A zero mask replaces the whole style. Otherwise only the masked bits change. Example: old
    /// 101b, style 010b, mask 011b gives (101b &amp; ~011b) | 010b = 110b. The old value is
    /// returned.
    /// </summary>
    internal static UInt32 SetSplitExtendedStyle(SplitterPane* splitter, UInt32 dwExtendedStyle, UInt32 dwMask) {
        UInt32 result;
        UInt32 previous = (UInt32)(*(int*)((nint)splitter + 60));
        if (dwMask == 0u) {
            *(int*)((nint)splitter + 60) = (int)dwExtendedStyle;
        }
        else {
            *(int*)((nint)splitter + 60) = *(int*)((nint)splitter + 60) & ~(int)dwMask | (int)(dwExtendedStyle & dwMask);
        }
        result = previous;
        return result;
    }
    /// <summary>
    /// False in single-pane mode (offset 64 not -1), when no position is set (offset 24 is -1), or
    /// when the point is outside the bounds. Otherwise x must lie in [left+pos, left+pos+bar+edge).
    /// The y check is left to IsPointInBounds.
    /// </summary>
    internal static bool IsPointOnSplitter(SplitterPane* splitter, int x, int y) {
        bool result;
        if (*(int*)((nint)splitter + 64) != -1) {
            result = false;
        }
        else if (*(int*)((nint)splitter + 24) == -1 || !IsPointInBounds(splitter, x, y)) {
            result = false;
        }
        else {
            int inside, origin;
            int pos = x;
            origin = *(int*)((nint)splitter + 8);
            if (pos >= origin + *(int*)((nint)splitter + 24) && pos < origin + *(int*)((nint)splitter + 24) + *(int*)((nint)splitter + 32) + *(int*)((nint)splitter + 40)) {
                inside = 1;
            }
            else {
                inside = 0;
            }
            result = inside != 0;
        }
        return result;
    }
    /// <summary>
    /// Tests style bit 1. SetSplitOffset and SetSplitPosition use this bit to choose
    /// UpdateProportionalSize.
    /// </summary>
    internal static bool IsFixedFirstPane(SplitterPane* splitter) {
        int flag;
        if ((*(int*)((nint)splitter + 60) & 1) != 0) {
            flag = 1;
        }
        else {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    /// <summary>
    /// Stores the position as a ratio out of 10000 of the usable size. For example, position 200 of
    /// usable 400 stores 5000. MulDiv rounds the result, and a non-positive size stores 0 so there
    /// is no division by zero.
    /// </summary>
    internal static void UpdateProportionalSize(SplitterPane* splitter) {
        int size = *(int*)((nint)splitter + 16) - *(int*)((nint)splitter + 8) - *(int*)((nint)splitter + 32) - *(int*)((nint)splitter + 40);
        if (size > 0) {
            *(int*)((nint)splitter + 52) = MulDiv(*(int*)((nint)splitter + 24), 10000, size);
        }
        else {
            *(int*)((nint)splitter + 52) = 0;
        }
    }
    /// <summary>
    /// Tests style bit 4. SetSplitOffset and SetSplitPosition use this bit to choose
    /// UpdateFixedSize.
    /// </summary>
    internal static bool IsFixedSecondPane(SplitterPane* splitter) {
        int flag;
        if ((*(int*)((nint)splitter + 60) & 4) != 0) {
            flag = 1;
        }
        else {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    /// <summary>
    /// Stores the distance from the bar to the far edge. For example, usable 400 with position 150
    /// stores 250, and a non-positive size stores 0.
    /// </summary>
    internal static void UpdateFixedSize(SplitterPane* splitter) {
        int size = *(int*)((nint)splitter + 16) - *(int*)((nint)splitter + 8) - *(int*)((nint)splitter + 32) - *(int*)((nint)splitter + 40);
        if (size > 0) {
            *(int*)((nint)splitter + 52) = size - *(int*)((nint)splitter + 24);
        }
        else {
            *(int*)((nint)splitter + 52) = 0;
        }
    }
    internal static BrushHolder* SetBrushHandle(BrushHolder* holder, HBRUSH__* hBrush) {
        *(int*)holder = (int)hBrush;
        return holder;
    }
    /// <summary>
    /// Does nothing; the held brush is neither deleted nor cleared.
    /// </summary>
    internal static void ResetBrush(BrushHolder* holder) {
    }
    internal static HBRUSH__* GetBrushHandle(BrushHolder* holder) {
        HBRUSH__* brush = (HBRUSH__*)*(int*)holder;
        return brush;
    }
    /// <summary>
    /// Returns the brush that was selected before, so the caller can select it back when done.
    /// </summary>
    internal static HBRUSH__* SelectBrush(DcHolder* dc, HBRUSH__* hBrush) {
        HBRUSH__* previous = (HBRUSH__*)SelectObject(*(int*)dc, (void*)hBrush);
        return previous;
    }
    internal static int FillPatternRect(DcHolder* dc, int x, int y, int nWidth, int nHeight, UInt32 dwRop) {
        int result = PatBlt(*(int*)dc, x, y, nWidth, nHeight, dwRop);
        return result;
    }
    /// <summary>
    /// Returns 1 without reading the message.
    /// </summary>
    internal static int OnBarMessage(SplitPaneBase* splitBase, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        int result = 1;
        return result;
    }
    /// <summary>
    /// Resets the split state unless wParam is 1. bHandled is cleared so other handlers still run.
    /// </summary>
    internal static int OnBarCommand(SplitPaneBase* splitBase, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        if (wParam != 1u) {
            UpdateSplitState((SplitterPane*)((nint)splitBase + 36), 0, true);
        }
        *bHandled = 0;
        int result = 1;
        return result;
    }
    /// <summary>
    /// Returns null rather than a pointer to an empty string.
    /// </summary>
    internal static char* GetEmptyCharPointer() {
        char* result = null;
        return result;
    }
    /// <summary>
    /// Fails in single-pane mode or with no position set. Otherwise the rectangle spans the bar
    /// horizontally at left+pos, with width bar plus edge, and covers the full height of the
    /// bounds.
    /// </summary>
    internal static bool GetSplitBounds(SplitterPane* splitter, tagRECT* lpRect) {
        bool result;
        if (*(int*)((nint)splitter + 64) != -1 || *(int*)((nint)splitter + 24) == -1) {
            result = false;
        }
        else {
            *(int*)lpRect = *(int*)((nint)splitter + 8) + *(int*)((nint)splitter + 24);
            *(int*)((nint)lpRect + 4) = *(int*)((nint)splitter + 12);
            *(int*)((nint)lpRect + 8) = *(int*)((nint)splitter + 8) + *(int*)((nint)splitter + 24) + *(int*)((nint)splitter + 32) + *(int*)((nint)splitter + 40);
            *(int*)((nint)lpRect + 12) = *(int*)((nint)splitter + 20);
            result = true;
        }
        return result;
    }
    /// <summary>
    /// A coordinate of -1 matches any value on that axis. The bounds are inclusive on both ends, so
    /// x == right still counts as inside.
    /// </summary>
    internal static bool IsPointInBounds(SplitterPane* splitter, int x, int y) {
        int inside = 0;
        if (x == -1 || x >= *(int*)((nint)splitter + 8) && x <= *(int*)((nint)splitter + 16)) {
            if (y == -1 || y >= *(int*)((nint)splitter + 12) && y <= *(int*)((nint)splitter + 20)) {
                inside = 1;
            }
        }
        bool result = inside != 0;
        return result;
    }
    /// <summary>
    /// Clears the held handle only after DeleteObject succeeds.
    /// </summary>
    internal static int DeleteBrushHandle(BrushHolder* holder) {
        int deleted = DeleteObject(*(int*)holder);
        if (deleted != 0) {
            *(int*)holder = 0;
        }
        int result = deleted;
        return result;
    }
    /// <summary>
    /// Passing -1 centres the bar: (right-left-bar-edge)/2. Example: width 500, bar 4 and edge 4
    /// give 246. Unlike SetSplitPosition, the clamped value is always stored, and the result only
    /// reports whether it changed.
    /// </summary>
    internal static bool SetSplitOffset(SplitterPane* splitter, int xyPos, bool bUpdate) {
        if (xyPos == -1) {
            xyPos = (*(int*)((nint)splitter + 16) - *(int*)((nint)splitter + 8) - *(int*)((nint)splitter + 32) - *(int*)((nint)splitter + 40)) / 2;
        }
        int size = *(int*)((nint)splitter + 16) - *(int*)((nint)splitter + 8);
        // The minimum at 36 is compared after adding the edge width, but the position is set to
        // the bare minimum.
        if (xyPos < *(int*)((nint)splitter + 36) + *(int*)((nint)splitter + 40)) {
            xyPos = *(int*)((nint)splitter + 36);
        }
        else if (xyPos > size - *(int*)((nint)splitter + 32) - *(int*)((nint)splitter + 40) - *(int*)((nint)splitter + 36)) {
            xyPos = size - *(int*)((nint)splitter + 32) - *(int*)((nint)splitter + 40) - *(int*)((nint)splitter + 36);
        }
        int moved;
        if (*(int*)((nint)splitter + 24) != xyPos) {
            moved = 1;
        }
        else {
            moved = 0;
        }
        bool changed = moved != 0;
        *(int*)((nint)splitter + 24) = xyPos;
        // As in SetSplitPosition, the first call only marks the byte at 56, and later calls
        // refresh the stored proportional or fixed size.
        if (*(byte*)((nint)splitter + 56) != 0) {
            if (IsFixedFirstPane(splitter)) {
                UpdateProportionalSize(splitter);
            }
            else if (IsFixedSecondPane(splitter)) {
                UpdateFixedSize(splitter);
            }
        }
        else {
            *(sbyte*)((nint)splitter + 56) = 1;
        }
        if (bUpdate && changed) {
            UpdateSplitLayout(splitter);
        }
        bool result = changed;
        return result;
    }
    /// <summary>
    /// Loads bar metrics without a layout pass; bHandled is cleared so default processing
    /// continues.
    /// </summary>
    internal static int OnBarInit(SplitterPane* splitter, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        RefreshBarMetrics(splitter, false);
        *bHandled = 0;
        int result = 1;
        return result;
    }
    /// <summary>
    /// The host sits 36 bytes before the splitter. A null splitter yields a null host instead of a
    /// bogus address.
    /// </summary>
    internal static int OnBarMouseMove(SplitterPane* splitter, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        nint hostAddress;
        if (splitter != null) {
            hostAddress = (nint)splitter - 36;
        }
        else {
            hostAddress = 0;
        }
        int newPos;
        SplitPaneHost* host = (SplitPaneHost*)hostAddress;
        int y;
        int x = (short)(lParam & 65535);
        y = (short)(lParam >>> 16 & 65535);
        if ((wParam & 1u) != 0u && (nint)GetCapture() == (nint)(nuint)(uint)(*(int*)((nint)host + 4))) {
            newPos = x - *(int*)((nint)splitter + 8) - *(int*)((nint)splitter + 48);
            // A computed -1 would make SetSplitOffset centre the bar, so it is shifted to -2,
            // which the clamp then handles like any low value.
            if (newPos == -1) {
                newPos = -2;
            }
            if (*(int*)((nint)splitter + 24) != newPos) {
                if (*(byte*)((nint)splitter + 44) != 0) {
                    if (SetSplitOffset((SplitterPane*)((nint)host + 36), newPos, true)) {
                        UpdateWindowContent((ATL.CWindow*)((nint)host + 4));
                    }
                }
                else {
                    DrawGhostBar(splitter);
                    SetSplitOffset((SplitterPane*)((nint)host + 36), newPos, false);
                    DrawGhostBar(splitter);
                }
            }
        }
        else {
            if (IsPointOnSplitter(splitter, x, y)) {
                SetCursor(splitCursor);
            }
            *bHandled = 0;
        }
        int result = 0;
        return result;
    }
    /// <summary>
    /// Starts a drag only when the press lands on the bar. The grab offset stored at 48 is x - left
    /// - pos. Example: left 0, pos 100 and a click at 103 give an offset of 3, so a later move to x
    /// 150 yields position 147.
    /// </summary>
    internal static int OnBarLButtonDown(SplitterPane* splitter, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        int y;
        int x = (short)(lParam & 65535);
        y = (short)(lParam >>> 16 & 65535);
        int result;
        if (IsPointOnSplitter(splitter, x, y)) {
            nint hostAddress;
            if (splitter != null) {
                hostAddress = (nint)splitter - 36;
            }
            else {
                hostAddress = 0;
            }
            SplitPaneHost* host = (SplitPaneHost*)hostAddress;
            CaptureMouse((ATL.CWindow*)((nint)host + 4));
            SetCursor(splitCursor);
            // Without full-window drag, the ghost bar is drawn once at the start of the drag.
            if (*(byte*)((nint)splitter + 44) == 0) {
                DrawGhostBar(splitter);
            }
            *(int*)((nint)splitter + 48) = x - *(int*)((nint)splitter + 8) - *(int*)((nint)splitter + 24);
        }
        *bHandled = 0;
        result = 1;
        return result;
    }
    /// <summary>
    /// Releases the capture. The position was already stored by the mouse-move handler.
    /// </summary>
    internal static int OnBarLButtonUp(SplitterPane* splitter, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        ReleaseCapture();
        *bHandled = 0;
        int result = 1;
        return result;
    }
    /// <summary>
    /// Reapplies the position as -1, which SetSplitOffset turns into the centred position, and
    /// updates the layout.
    /// </summary>
    internal static int OnBarCancelCapture(SplitterPane* splitter, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        nint hostAddress;
        if (splitter != null) {
            hostAddress = (nint)splitter - 36;
        }
        else {
            hostAddress = 0;
        }
        int result;
        SplitPaneHost* host = (SplitPaneHost*)hostAddress;
        SetSplitOffset((SplitterPane*)((nint)host + 36), -1, true);
        result = 0;
        return result;
    }
    /// <summary>
    /// Has effect only in ghost-bar mode. It draws the ghost, lays the panes out at the stored
    /// position, and refreshes the host window.
    /// </summary>
    internal static int OnBarActivate(SplitterPane* splitter, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        int result;
        if (*(byte*)((nint)splitter + 44) == 0) {
            DrawGhostBar(splitter);
            UpdateSplitLayout(splitter);
            nint hostAddress;
            if (splitter != null) {
                hostAddress = (nint)splitter - 36;
            }
            else {
                hostAddress = 0;
            }
            SplitPaneHost* host = (SplitPaneHost*)hostAddress;
            UpdateWindowContent((ATL.CWindow*)((nint)host + 4));
        }
        result = 0;
        return result;
    }
    /// <summary>
    /// Pane window handles are the ints at offsets 0 and 4, indexed by pane number. With both panes
    /// shown, focus goes to the pane named at offset 28 if that is 0 or 1. Otherwise it goes to the
    /// single pane at offset 64.
    /// </summary>
    internal static int OnBarSetFocus(SplitterPane* splitter, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        if (*(int*)((nint)splitter + 64) == -1) {
            if (*(int*)((nint)splitter + 28) == 0 || *(int*)((nint)splitter + 28) == 1) {
                SetFocus(*(int*)((nint)splitter + *(int*)((nint)splitter + 28) * 4));
            }
        }
        else {
            SetFocus(*(int*)((nint)splitter + *(int*)((nint)splitter + 64) * 4));
        }
        *bHandled = 0;
        int result = 1;
        return result;
    }
    internal static int OnBarSettingsChanged(SplitterPane* splitter, UInt32 uMsg, UInt32 wParam, int lParam, int* bHandled) {
        RefreshBarMetrics(splitter, true);
        int result = 0;
        return result;
    }
    /// <summary>
    /// True when style bit 2 is clear.
    /// </summary>
    internal static bool IsResizable(SplitterPane* splitter) {
        int flag;
        if ((*(int*)((nint)splitter + 60) & 2) == 0) {
            flag = 1;
        }
        else {
            flag = 0;
        }
        bool result = flag != 0;
        return result;
    }
    /// <summary>
    /// Bar width comes from SM_CXSIZEFRAME. If the host has WS_EX_CLIENTEDGE, twice SM_CXEDGE goes
    /// to the edge width at 40 and the minimum at 36 becomes 0; otherwise the two swap. The
    /// full-drag setting comes from SPI_GETDRAGFULLWINDOWS.
    /// </summary>
    internal static void RefreshBarMetrics(SplitterPane* splitter, bool bUpdate) {
        *(int*)((nint)splitter + 32) = GetSystemMetrics(32);
        nint hostAddress;
        if (splitter != null) {
            hostAddress = (nint)splitter - 36;
        }
        else {
            hostAddress = 0;
        }
        SplitPaneHost* host = (SplitPaneHost*)hostAddress;
        if ((GetWindowStyle2((ATL.CWindow*)((nint)host + 4)) & 512u) != 0u) {
            *(int*)((nint)splitter + 40) = GetSystemMetrics(45) * 2;
            *(int*)((nint)splitter + 36) = 0;
        }
        else {
            *(int*)((nint)splitter + 40) = 0;
            *(int*)((nint)splitter + 36) = GetSystemMetrics(45) * 2;
        }
        SystemParametersInfoW(38u, 0u, (void*)((nint)splitter + 44), 0u);
        if (bUpdate) {
            UpdateSplitLayout(splitter);
        }
    }
    internal static int DrawBarEdge(NativeBlock* dc, tagRECT* lpRect, UInt32 nEdge, UInt32 nFlags) {
        int result = DrawEdge(*(int*)dc, lpRect, nEdge, nFlags);
        return result;
    }
    internal static int FillBarRect(NativeBlock* dc, tagRECT* lpRect, int nColorIndex) {
        // Win32 accepts a system colour index plus 1 in place of a brush handle, so nColorIndex is
        // a colour index, not a handle.
        int result = FillRect(*(int*)dc, lpRect, nColorIndex + 1);
        return result;
    }
    /// <summary>
    /// Index -20 is GWL_EXSTYLE, so this returns the extended style, which RefreshBarMetrics tests
    /// for WS_EX_CLIENTEDGE.
    /// </summary>
    internal static UInt32 GetWindowStyle2(ATL.CWindow* window) {
        UInt32 style = (UInt32)GetWindowLongW(*(int*)window, -20);
        return style;
    }
    /// <summary>
    /// Returns the window that held the capture before.
    /// </summary>
    internal static HWND__* CaptureMouse(ATL.CWindow* window) {
        HWND__* previous = SetCapture(*(int*)window);
        return previous;
    }
    internal static int InvalidateBarRect(ATL.CWindow* window, tagRECT* lpRect, int bErase) {
        int result = InvalidateRect(*(int*)window, lpRect, bErase);
        return result;
    }
    /// <summary>
    /// Offsets here are taken from four bytes before attr, so they land on attr+16 through attr+48.
    /// The preset is chosen by the int at attr+48. A value of 0 or 1 writes a fixed preset; any
    /// other value skips both presets.
    /// </summary>
    internal static void ApplyBlockAttrPreset(CV_BlockAttr* attr) {
        if (*(int*)((nint)attr - 4 + 52) == 0) {
            *(int*)((nint)attr - 4 + 20) = 4227327;
            *(int*)((nint)attr - 4 + 24) = 12058623;
            *(int*)((nint)attr - 4 + 28) = 64;
            *(int*)((nint)attr - 4 + 32) = 0;
            *(int*)((nint)attr - 4 + 36) = 15;
            *(int*)((nint)attr - 4 + 48) = 0;
            *(int*)((nint)attr - 4 + 40) = 40;
        }
        else if (*(int*)((nint)attr - 4 + 52) == 1) {
            *(int*)((nint)attr - 4 + 20) = 0;
            *(int*)((nint)attr - 4 + 24) = 16777215;
            *(int*)((nint)attr - 4 + 28) = 0;
            *(int*)((nint)attr - 4 + 32) = 0;
            *(int*)((nint)attr - 4 + 36) = 15;
            *(int*)((nint)attr - 4 + 48) = 0;
            *(int*)((nint)attr - 4 + 40) = 0;
        }
        *(int*)((nint)attr - 4 + 44) = *(int*)((nint)attr - 4 + 40);
    }
    /// <summary>
    /// Returns target so calls can be chained.
    /// </summary>
    internal static CV_BlockAttr* CopyBlockAttr(CV_BlockAttr* target, CV_BlockAttr* source) {
        CopyBlockAttrFields(target, source);
        CV_BlockAttr* result = target;
        return result;
    }
    /// <summary>
    /// Block attributes are ints from offset 20 to 48. The colour and width getters reinterpret
    /// them as UInt32 without checking the range.
    /// </summary>
    internal static UInt32 GetFillColor(CV_BlockAttr* attr) {
        UInt32 value = (UInt32)(*(int*)((nint)attr + 20));
        return value;
    }
    internal static UInt32 GetTextColor(CV_BlockAttr* attr) {
        UInt32 value = (UInt32)(*(int*)((nint)attr + 24));
        return value;
    }
    internal static UInt32 GetLineWidth(CV_BlockAttr* attr) {
        UInt32 value = (UInt32)(*(int*)((nint)attr + 28));
        return value;
    }
    internal static UInt32 GetGapWidth(CV_BlockAttr* attr) {
        UInt32 value = (UInt32)(*(int*)((nint)attr + 32));
        return value;
    }
    internal static int GetOffsetX(CV_BlockAttr* attr) {
        int value = *(int*)((nint)attr + 36);
        return value;
    }
    internal static int GetMarginRight(CV_BlockAttr* attr) {
        int value = *(int*)((nint)attr + 48);
        return value;
    }
    internal static int GetMarginLeft(CV_BlockAttr* attr) {
        int value = *(int*)((nint)attr + 40);
        return value;
    }
    internal static int GetIndentLevel(CV_BlockAttr* attr) {
        int value = *(int*)((nint)attr + 44);
        return value;
    }
    /// <summary>
    /// Offset 44 is also the slot ApplyBlockAttrPreset overwrites from offset 36 (as measured
    /// there), so a preset replaces any value set here.
    /// </summary>
    internal static void SetIndentLevel(CV_BlockAttr* attr, int value) {
        *(int*)((nint)attr + 44) = value;
    }
    internal static void SetFillColor(CV_BlockAttr* attr, UInt32 value) {
        *(int*)((nint)attr + 20) = (int)value;
    }
    internal static void SetTextColor2(CV_BlockAttr* attr, UInt32 value) {
        *(int*)((nint)attr + 24) = (int)value;
    }
    internal static void SetLineWidth(CV_BlockAttr* attr, UInt32 value) {
        *(int*)((nint)attr + 28) = (int)value;
    }
    internal static void SetGapWidth(CV_BlockAttr* attr, UInt32 value) {
        *(int*)((nint)attr + 32) = (int)value;
    }
    internal static void SetOffsetX(CV_BlockAttr* attr, int value) {
        *(int*)((nint)attr + 36) = value;
    }
    internal static void SetMarginLeft(CV_BlockAttr* attr, int value) {
        *(int*)((nint)attr + 40) = value;
    }
    internal static void SetMarginRight(CV_BlockAttr* attr, int value) {
        *(int*)((nint)attr + 48) = value;
    }
};
