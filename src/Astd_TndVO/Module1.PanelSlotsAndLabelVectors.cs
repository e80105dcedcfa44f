/*
 * Thin accessors over natively laid-out objects that are reached by raw byte offsets, with pointer
 * slots read and written as 4-byte ints. Holder slots keep one native pointer in their first 4
 * bytes, and that pointer is cleared, set, read, taken (read then zeroed) or released through a
 * matching delete routine. Vector-like structures keep an allocator part at offset 8 and their
 * first, one-past-last and end-of-storage pointers at offsets 12, 16 and 20. Counts, capacities,
 * bounds-checked element access, filling and release are all worked out from those three pointers,
 * and checked iterators tie a position at offset 4 to their container and validate moves against
 * it. Histogram bar data steps an index across its bars and turns it into an argument value; an
 * optional managed bool array, held through a GCHandle, decides which bars are enabled. The panel
 * helpers create the panel's windows, route their messages and destroy them; the window handles
 * sit at offsets 4 and 176.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// The window-procedure thunk lives inline at byte offset 8 of the holder, so FreeWndProcThunk
    /// gets the address of that spot rather than a pointer read from it.
    /// </summary>
    internal static unsafe void ReleaseThunk(ATL.ThunkHolder* b)
    {
        FreeWndProcThunk((ATL.CWndProcThunk*)((int)b + 8));
    }
    /// <summary>
    /// Offsets 12 and 16 are treated as the first and one-past-last pointers of a buffer of 4-byte
    /// elements. The byte difference shifted right by 2 is the count, e.g. 0x2000 and 0x2014 are 20
    /// bytes apart, which gives 5.
    /// </summary>
    internal static unsafe uint GetElementCount(NativeInterop.PictIndexHolder* b)
    {
        uint result = (uint)((*(int*)((int)b + 16) - *(int*)((int)b + 12)) >> 2);
        return result;
    }
    /// <summary>
    /// Stores hWnd in the wrapper's CWindow part and returns the same pointer so calls can be
    /// chained.
    /// </summary>
    internal static unsafe WTL.SpinWrapper* AttachWindow(WTL.SpinWrapper* b, HWND__* hWnd)
    {
        SetWindowHandle((ATL.CWindow*)b, hWnd);
        return b;
    }
    /// <summary>
    /// The first 4 bytes of the host hold a GCHandle stored as an int. The handle is rebuilt from
    /// that int and its target is cast back to the managed trend view. A zero slot makes the
    /// GCHandle conversion throw, and a target of another type makes the cast throw.
    /// </summary>
    internal static unsafe ElreRix.TrendViewObject GetManagedTarget(TrendsHost* b)
    {
        ElreRix.TrendViewObject result;
        IntPtr ptr = new IntPtr(*(int*)b);
        GCHandle handle = (GCHandle)ptr;
        result = (ElreRix.TrendViewObject)handle.Target;
        return result;
    }
    /// <summary>
    /// Clearing writes zero into the slot and returns the holder for chaining. No object is freed,
    /// so clear only a slot whose object is owned elsewhere or has already been released.
    /// </summary>
    internal static unsafe ATL.AxeScaleHolder* ClearPointer(ATL.AxeScaleHolder* b)
    {
        *(int*)b = 0;
        return b;
    }
    /// <summary>
    /// DeleteAxeScale receives the holder itself, not the pointer stored in it.
    /// </summary>
    internal static unsafe void ReleaseBuffer(ATL.AxeScaleHolder* b)
    {
        DeleteAxeScale(b);
    }
    /// <summary>
    /// Reads the raw pointer back without changing ownership; a cleared slot yields null.
    /// </summary>
    internal static unsafe CAxeScale* GetAxeScalePointer(ATL.AxeScaleHolder* b)
    {
        CAxeScale* result = (CAxeScale*)*(int*)b;
        return result;
    }
    /// <summary>
    /// Overwrites the slot without releasing the previous pointer, so the old object must be
    /// released or taken first if the slot owns it.
    /// </summary>
    internal static unsafe void SetAxeScalePointer(ATL.AxeScaleHolder* b, CAxeScale* p)
    {
        *(int*)b = (int)p;
    }
    /// <summary>
    /// Zeroes the slot and frees nothing, the same pattern as ClearPointer.
    /// </summary>
    internal static unsafe ATL.AxeXHolder* ClearAxeXSlot(ATL.AxeXHolder* b)
    {
        *(int*)b = 0;
        return b;
    }
    /// <summary>
    /// Release is delegated to DeleteAxeX with the holder, not with the stored pointer.
    /// </summary>
    internal static unsafe void ReleaseAxeXSlot(ATL.AxeXHolder* b)
    {
        DeleteAxeX(b);
    }
    internal static unsafe CAxeX* GetAxeXPointer(ATL.AxeXHolder* b)
    {
        CAxeX* result = (CAxeX*)*(int*)b;
        return result;
    }
    /// <summary>
    /// Reads the slot exactly as GetAxeXPointer does; both return the slot's current contents.
    /// </summary>
    internal static unsafe CAxeX* GetAxeXPointerCopy(ATL.AxeXHolder* b)
    {
        CAxeX* result = (CAxeX*)*(int*)b;
        return result;
    }
    /// <summary>
    /// Replaces the stored pointer without releasing the old one.
    /// </summary>
    internal static unsafe void SetAxeXPointer(ATL.AxeXHolder* b, CAxeX* p)
    {
        *(int*)b = (int)p;
    }
    internal static unsafe CDragRotate* GetDragRotateNull(PanelHost* b)
    {
        CDragRotate* result = null;
        return result;
    }
    /// <summary>
    /// The three checks run in order and stop at the first one that is true, because &amp;&amp;
    /// short-circuits as soon as a negated check is false. The int temp is then turned into the
    /// bool result.
    /// </summary>
    internal static unsafe bool HasAnyFlag(PanelHost* b)
    {
        int temp;
        if (!(HasFirstFlag(b)) && !(HasSecondFlag(b)) && !(HasThirdFlag(b)))
        {
            temp = 0;
        }
        else
        {
            temp = 1;
        }
        bool result = (int)(temp) != 0;
        return result;
    }
    /// <summary>
    /// Offset 272 is the byte that CreateOwnedWindow later passes as CreatePanel's fourth argument,
    /// so it only takes effect if written before that call.
    /// </summary>
    internal static unsafe void SetPrimaryFlag(PanelHost* b, bool value)
    {
        *(bool*)((int)b + 272) = value;
    }
    /// <summary>
    /// Offset 240 feeds CreatePanel's third argument in CreateOwnedWindow, so it too must be set
    /// before the window is created.
    /// </summary>
    internal static unsafe void SetSecondaryFlag(PanelHost* b, bool value)
    {
        *(bool*)((int)b + 240) = value;
    }
    internal static unsafe void ResetState(PanelHost* b)
    {
    }
    internal static unsafe void ResetLayout(PanelHost* b)
    {
    }
    /// <summary>
    /// Hands the CWindow embedded at offset 4 to SetWindowFocus. Offset 4 is also where
    /// DestroyChildWindows and CreateOwnedWindow read the panel's own handle.
    /// </summary>
    internal static unsafe void CloseOwnedWindow(PanelHost* b)
    {
        SetWindowFocus((ATL.CWindow*)((int)b + 4));
    }
    internal static unsafe void ClearSelection(PanelHost* b)
    {
    }
    internal static unsafe void NotifyChanged(PanelBase* b)
    {
    }
    internal static unsafe NativeInterop.LabelsVector* GetNullPointer(PanelBase* b)
    {
        NativeInterop.LabelsVector* result = null;
        return result;
    }
    internal static unsafe void ComputeValues(PanelBase* b, double* rValue, double* rArg)
    {
    }
    internal static unsafe bool IsEnabledState(PanelBase* b)
    {
        bool result = false;
        return result;
    }
    internal static unsafe bool IsVisibleState(PanelBase* b)
    {
        bool result = false;
        return result;
    }
    /// <summary>
    /// Destroys the child window whose handle sits at offset 176 before the panel's own window at
    /// offset 4.
    /// </summary>
    internal static unsafe void DestroyChildWindows(PanelBase* b)
    {
        // IsWindow guards each destroy, so a handle whose window is already gone is skipped
        // instead of being passed to DestroyWindowHandle.
        if (IsWindow((HWND__*)*(int*)((int)b + 176)) != 0)
        {
            DestroyWindowHandle((ATL.CWindow*)((int)b + 176));
        }
        *(int*)((int)b + 176) = 0;
        // The slot at 176 has just been zeroed whatever the outcome, and the main handle gets the
        // same treatment below, so a repeated call finds only null handles.
        if (IsWindow((HWND__*)*(int*)((int)b + 4)) != 0)
        {
            DestroyWindowHandle((ATL.WindowBase*)b);
        }
        *(int*)((int)b + 4) = 0;
    }
    internal static unsafe void InvalidateLayout(PanelBase* b)
    {
    }
    internal static unsafe void SetAxeType(PanelBase* b, TAxeType nAxeType)
    {
    }
    /// <summary>
    /// Returns the address of the options block stored inline at offset 180. The pointer is valid
    /// only while the panel is, and it is not a separate allocation.
    /// </summary>
    internal static unsafe CPanelOptions* GetPanelOptions(PanelBase* b)
    {
        CPanelOptions* result = (CPanelOptions*)((int)b + 180);
        return result;
    }
    internal static unsafe void RefreshPanel(PanelBase* b)
    {
    }
    internal static unsafe void SetPictureGraphLabel(PanelBase* b, CPict* pPict, CGraph* pGraph, CLabel* pLabel)
    {
    }
    internal static unsafe void OnMouseDown(PanelBase* b, WTL.CPoint pt)
    {
    }
    internal static unsafe void OnMouseMove(PanelBase* b, WTL.CPoint pt)
    {
    }
    internal static unsafe void OnMouseUp(PanelBase* b, WTL.CPoint pt)
    {
    }
    internal static unsafe void SetParentWindow(ATL.WindowBase* b, HWND__* c)
    {
    }
    /// <summary>
    /// Zeroes the axe-set slot and returns the holder; the object it referred to is not freed.
    /// </summary>
    internal static unsafe ATL.AxeSetHolder* ClearAxeSetSlot(ATL.AxeSetHolder* b)
    {
        *(int*)b = 0;
        return b;
    }
    internal static unsafe void ReleaseAxeSetSlot(ATL.AxeSetHolder* b)
    {
        DeleteAxeSet(b);
    }
    /// <summary>
    /// Returns the stored axe-set pointer, or null after ClearAxeSetSlot.
    /// </summary>
    internal static unsafe CTndVO_AxeSet* GetAxeSet(ATL.AxeSetHolder* b)
    {
        CTndVO_AxeSet* result = (CTndVO_AxeSet*)*(int*)b;
        return result;
    }
    /// <summary>
    /// Overwrites the slot with p and releases nothing.
    /// </summary>
    internal static unsafe void SetAxeSet(ATL.AxeSetHolder* b, CTndVO_AxeSet* p)
    {
        *(int*)b = (int)p;
    }
    /// <summary>
    /// Zeroes the histogram picture slot and frees nothing.
    /// </summary>
    internal static unsafe ATL.HistogramPictHolder* ClearHistogramSlot(ATL.HistogramPictHolder* b)
    {
        *(int*)b = 0;
        return b;
    }
    internal static unsafe void ReleaseHistogramSlot(ATL.HistogramPictHolder* b)
    {
        DeleteHistogramPict(b);
    }
    internal static unsafe CTndVO_HistogramPict* GetHistogramPict(ATL.HistogramPictHolder* b)
    {
        CTndVO_HistogramPict* result = (CTndVO_HistogramPict*)*(int*)b;
        return result;
    }
    /// <summary>
    /// Reads the slot exactly as GetHistogramPict does.
    /// </summary>
    internal static unsafe CTndVO_HistogramPict* GetHistogramPictCurrent(ATL.HistogramPictHolder* b)
    {
        CTndVO_HistogramPict* result = (CTndVO_HistogramPict*)*(int*)b;
        return result;
    }
    /// <summary>
    /// Replaces the stored picture pointer without releasing the old one.
    /// </summary>
    internal static unsafe void SetHistogramPict(ATL.HistogramPictHolder* b, CTndVO_HistogramPict* p)
    {
        *(int*)b = (int)p;
    }
    /// <summary>
    /// Copies the single int behind rValue into four consecutive 4-byte slots at offsets 0, 4, 8
    /// and 12; e.g. a value of 7 makes all four slots 7.
    /// </summary>
    internal static unsafe void SetAllSlots(SlotQuad* b, int* rValue)
    {
        *(int*)b = *rValue;
        *(int*)((int)b + 4) = *rValue;
        *(int*)((int)b + 8) = *rValue;
        *(int*)((int)b + 12) = *rValue;
    }
    /// <summary>
    /// Offset 132 holds a UI options pointer and offset 136 a selector. With no options the result
    /// is null. Otherwise selector 0 picks GetLineAttrA and any other value picks GetLineAttrB,
    /// both applied to the options' current picture attributes.
    /// </summary>
    internal static unsafe IGrLineAttr* GetLineAttr(HistogramBarData* b)
    {
        IGrLineAttr* result;
        if (*(int*)((int)b + 132) != 0)
        {
            if (*(int*)((int)b + 136) == 0)
            {
                result = (IGrLineAttr*)GetLineAttrA(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((int)b + 132)));
            }
            else
            {
                result = (IGrLineAttr*)GetLineAttrB(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((int)b + 132)));
            }
        }
        else
        {
            result = null;
        }
        return result;
    }
    /// <summary>
    /// Bar stepping uses the current index at 160, the bar count at 164, the starting argument at
    /// 144 and the step at 152.
    /// </summary>
    internal static unsafe bool TryStepForward(HistogramBarData* b, double* rArg)
    {
        int temp;
        // A forward step is allowed only while the index is below count minus one. With a count of
        // 0 the limit is -1, so no step happens.
        if (*(int*)((int)b + 160) < *(int*)((int)b + 164) - 1)
        {
            temp = 1;
        }
        else
        {
            temp = 0;
        }
        bool result = (int)(temp) != 0;
        // On success the index advances and rArg receives begin + delta * index. E.g. begin 10 and
        // delta 2.5 with index 1 gives index 2 and rArg 15. On failure rArg is left untouched.
        if (result)
        {
            *(int*)((int)b + 160) = *(int*)((int)b + 160) + 1;
            *(double*)rArg = *(double*)((int)b + 144) + *(double*)((int)b + 152) * *(int*)((int)b + 160);
        }
        return result;
    }
    internal static unsafe bool TryStepBackward(HistogramBarData* b, double* rArg)
    {
        int temp;
        // A backward step stops at index 0. E.g. from index 3 with begin 10 and delta 2.5, the
        // index becomes 2 and rArg becomes 15.
        if (*(int*)((int)b + 160) > 0)
        {
            temp = 1;
        }
        else
        {
            temp = 0;
        }
        bool result = (int)(temp) != 0;
        if (result)
        {
            *(int*)((int)b + 160) = *(int*)((int)b + 160) - 1;
            *(double*)rArg = *(double*)((int)b + 144) + *(double*)((int)b + 152) * *(int*)((int)b + 160);
        }
        return result;
    }
    /// <summary>
    /// A missing enable array, or one too short to cover the current index, counts as enabled, so
    /// bars default to on. Only an entry that exists can turn a bar off.
    /// </summary>
    internal static unsafe bool IsEnabledAt(HistogramBarData* b)
    {
        bool result;
        if (GetBoolArray((BoolArrayHandle*)((int)b + 180)) == null)
        {
            result = true;
        }
        else if (GetBoolArrayCopy((BoolArrayHandle*)((int)b + 180)).Length > *(int*)((int)b + 160))
        {
            result = GetBoolArray((BoolArrayHandle*)((int)b + 180))[*(int*)((int)b + 160)];
        }
        else
        {
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Returns the bar count stored by SetData, which is also the upper bound for TryStepForward.
    /// </summary>
    internal static unsafe int GetDataCount(HistogramBarData* b)
    {
        int result = *(int*)((int)b + 164);
        return result;
    }
    /// <summary>
    /// Only stores the first argument and the step; the stepping methods compute each bar's
    /// argument from these two values.
    /// </summary>
    internal static unsafe void SetArgRange(HistogramBarData* b, double rArgBegin, double rArgDelta)
    {
        *(double*)((int)b + 144) = rArgBegin;
        *(double*)((int)b + 152) = rArgDelta;
    }
    /// <summary>
    /// Keeps pData itself, not a copy: offsets 168 and 176 get its start and 172 its end, nDataCnt
    /// floats past it (e.g. 5 bars end 20 bytes later). The caller must keep the data alive while
    /// the bars use it. The current index at 160 is not reset here.
    /// </summary>
    internal static unsafe void SetData(HistogramBarData* b, int nDataCnt, float* pData, bool[] pBarEnabled)
    {
        *(int*)((int)b + 164) = nDataCnt;
        *(int*)((int)b + 168) = (int)pData;
        *(int*)((int)b + 172) = (int)pData + nDataCnt * sizeof(float);
        *(int*)((int)b + 176) = (int)pData;
        // The bool array becomes the target of the GCHandle already stored at offset 180.
        // AllocBoolArrayHandle must have run on that slot first, because a zero slot makes the
        // handle conversion throw.
        SetHandleTarget((BoolArrayHandle*)((int)b + 180), pBarEnabled);
    }
    /// <summary>
    /// Stores p without releasing any earlier graph and returns the holder for chaining.
    /// </summary>
    internal static unsafe ATL.HistogramGraphHolder* SetGraph(ATL.HistogramGraphHolder* b, CHistogramGraph* p)
    {
        *(int*)b = (int)p;
        return b;
    }
    internal static unsafe void ReleaseGraphSlot(ATL.HistogramGraphHolder* b)
    {
        DeleteGraph(b);
    }
    /// <summary>
    /// Reads the stored graph pointer and leaves ownership with the holder.
    /// </summary>
    internal static unsafe CHistogramGraph* GetGraph(ATL.HistogramGraphHolder* b)
    {
        CHistogramGraph* result = (CHistogramGraph*)*(int*)b;
        return result;
    }
    internal static unsafe CHistogramGraph* GetGraphCurrent(ATL.HistogramGraphHolder* b)
    {
        CHistogramGraph* result = (CHistogramGraph*)*(int*)b;
        return result;
    }
    /// <summary>
    /// Transfers ownership to the caller: the pointer is read, the slot is zeroed and the pointer
    /// is returned, so the holder no longer refers to the graph.
    /// </summary>
    internal static unsafe CHistogramGraph* TakeGraph(ATL.HistogramGraphHolder* b)
    {
        CHistogramGraph* temp;
        CHistogramGraph* result = (CHistogramGraph*)*(int*)b;
        *(int*)b = 0;
        temp = result;
        return temp;
    }
    /// <summary>
    /// Stores the operation pointer without releasing an earlier one and returns the holder.
    /// </summary>
    internal static unsafe ATL.ScaleOpHolder* SetScaleUndoRedoOp(ATL.ScaleOpHolder* b, CTndVO_PanelHistogram.CScaleUndoRedoOp* p)
    {
        *(int*)b = (int)p;
        return b;
    }
    internal static unsafe void ReleaseScaleOp(ATL.ScaleOpHolder* b)
    {
        DeleteScaleOp(b);
    }
    internal static unsafe CTndVO_PanelHistogram.CScaleUndoRedoOp* GetScaleOp(ATL.ScaleOpHolder* b)
    {
        CTndVO_PanelHistogram.CScaleUndoRedoOp* result = (CTndVO_PanelHistogram.CScaleUndoRedoOp*)*(int*)b;
        return result;
    }
    /// <summary>
    /// Uses the same read-then-zero transfer as TakeGraph, for the scale undo/redo operation.
    /// </summary>
    internal static unsafe CTndVO_PanelHistogram.CScaleUndoRedoOp* TakeScaleOp(ATL.ScaleOpHolder* b)
    {
        CTndVO_PanelHistogram.CScaleUndoRedoOp* temp;
        CTndVO_PanelHistogram.CScaleUndoRedoOp* result = (CTndVO_PanelHistogram.CScaleUndoRedoOp*)*(int*)b;
        *(int*)b = 0;
        temp = result;
        return temp;
    }
    /// <summary>
    /// Release goes down the chain from SubclassedWindow to WindowBase to ReleaseDynamicThunk; each
    /// step only reinterprets the same pointer.
    /// </summary>
    internal static unsafe void ReleaseAbxBase(ATL.SubclassedWindow* b)
    {
        ReleaseWindowBase((ATL.WindowBase*)b);
    }
    internal static unsafe void ReleaseWindowBase(ATL.WindowBase* b)
    {
        ReleaseDynamicThunk((ATL.DynamicThunkWindow*)b);
    }
    /// <summary>
    /// Returns 1 for any message and never writes bHandled.
    /// </summary>
    internal static unsafe int HandleMessagePass(PanelBase* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        int result = 1;
        return result;
    }
    /// <summary>
    /// Returns 0 for any message and never writes bHandled.
    /// </summary>
    internal static unsafe int HandleMessageUnhandled(PanelBase* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        int result = 0;
        return result;
    }
    /// <summary>
    /// Reads the HWND from offset 4 and returns DestroyWindow's result, which is nonzero on
    /// success. The slot is not cleared here, so callers such as DestroyChildWindows zero it
    /// themselves.
    /// </summary>
    internal static unsafe int DestroyWindowHandle(ATL.WindowBase* b)
    {
        int result = DestroyWindow((HWND__*)*(int*)((int)b + 4));
        return result;
    }
    /// <summary>
    /// GCHandle.Alloc creates a normal handle that keeps the array reachable by the garbage
    /// collector. The handle's value is stored as an int in the slot and stays valid until
    /// FreeHandle releases it.
    /// </summary>
    internal static unsafe BoolArrayHandle* AllocBoolArrayHandle(BoolArrayHandle* b, bool[] t)
    {
        IntPtr temp = (IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)temp.ToPointer();
        return b;
    }
    /// <summary>
    /// Frees the handle, then zeroes the slot so that GetBoolArray and SetHandleTarget no longer
    /// see the dead handle value. Calling this on an already zero slot makes the conversion throw.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(BoolArrayHandle* b)
    {
        IntPtr ptr = new IntPtr(*(int*)b);
        GCHandle handle = (GCHandle)ptr;
        handle.Free();
        *(int*)b = 0;
    }
    /// <summary>
    /// Changes the target of the existing handle instead of allocating a new one, so the slot value
    /// stays the same and no extra handle needs freeing.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe BoolArrayHandle* SetHandleTarget(BoolArrayHandle* b, bool[] t)
    {
        BoolArrayHandle* result;
        IntPtr ptr = new IntPtr(*(int*)b);
        GCHandle handle = (GCHandle)ptr;
        handle.Target = t;
        result = b;
        return result;
    }
    /// <summary>
    /// Returns the handle's current target, which is null if null was last set through
    /// SetHandleTarget.
    /// </summary>
    internal static unsafe bool[] GetBoolArray(BoolArrayHandle* b)
    {
        bool[] result;
        IntPtr ptr = new IntPtr(*(int*)b);
        GCHandle handle = (GCHandle)ptr;
        result = (bool[])handle.Target;
        return result;
    }
    /// <summary>
    /// Reads the target exactly as GetBoolArray does.
    /// </summary>
    internal static unsafe bool[] GetBoolArrayCopy(BoolArrayHandle* b)
    {
        bool[] result;
        IntPtr ptr = new IntPtr(*(int*)b);
        GCHandle handle = (GCHandle)ptr;
        result = (bool[])handle.Target;
        return result;
    }
    /// <summary>
    /// Runs InitWindowBase on the window base part and returns the same pointer for chaining.
    /// </summary>
    internal static unsafe ATL.SubclassedWindow* ReleaseAbxSlot(ATL.SubclassedWindow* b)
    {
        InitWindowBase((ATL.WindowBase*)b);
        return b;
    }
    /// <summary>
    /// Stores hWnd in the wrapper's CWindow part and returns the wrapper, as AttachWindow does.
    /// </summary>
    internal static unsafe WTL.FilterWrapper* AttachFlWindow(WTL.FilterWrapper* b, HWND__* hWnd)
    {
        SetWindowHandle((ATL.CWindow*)b, hWnd);
        return b;
    }
    /// <summary>
    /// On destroy, object cleanup runs before data cleanup; the handler returns 0 and does not
    /// write bHandled.
    /// </summary>
    internal static unsafe int OnDestroyCleanup(PanelBase* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        CleanupPanelObjects(b);
        CleanupPanelData(b);
        int result = 0;
        return result;
    }
    /// <summary>
    /// Records whether the panel's HWND at offset 4 was already a live window before CreatePanel
    /// runs.
    /// </summary>
    internal static unsafe bool CreateOwnedWindow(PanelHost* b, HWND__* hWndParent)
    {
        int temp;
        if ((IsWindow((HWND__*)*(int*)((int)b + 4))) == 1)
        {
            temp = 1;
        }
        else
        {
            temp = 0;
        }
        bool result;
        bool bIsCreated = (int)(temp) != 0;
        // CreatePanel receives the flag bytes at 240 and 272; if it fails, false is returned with
        // no further setup.
        if (!(CreatePanel((PanelBase*)b, hWndParent, *(byte*)((int)b + 240) != 0, *(byte*)((int)b + 272) != 0)))
        {
            result = false;
        }
        else
        {
            // Only a window that did not exist before the call gets its class long at index -12
            // set to 0 and InitOwnedWindow run, so a repeat call on a live window skips that
            // one-time setup.
            if (!(bIsCreated))
            {
                SetClassLongW((HWND__*)*(int*)((int)b + 4), -12, 0);
                InitOwnedWindow(b);
            }
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Calls UpdateActivation with 1 and the incoming wParam; HandleDeactivate differs only in
    /// passing 0. Both return 0.
    /// </summary>
    internal static unsafe int HandleActivate(PanelHost* b, uint __unnamed000, uint wParam, int __unnamed002, int* __unnamed003)
    {
        UpdateActivation(b, 1, wParam, 1);
        int result = 0;
        return result;
    }
    internal static unsafe int HandleDeactivate(PanelHost* b, uint __unnamed000, uint wParam, int __unnamed002, int* __unnamed003)
    {
        UpdateActivation(b, 0, wParam, 1);
        int result = 0;
        return result;
    }
    /// <summary>
    /// Runs the destructor first, then frees the memory only when bit 0 of c is set: c = 1 destroys
    /// and frees, c = 0 only destroys. b is returned in both cases, so when bit 0 is set it no
    /// longer points at live memory.
    /// </summary>
    internal static unsafe void* DeleteAndReturn(NativeInterop.GraphSource* b, uint c)
    {
        DestroyGraphSource(b);
        if ((c & 1) != 0)
        {
            delete((void*)b);
        }
        void* result = (void*)b;
        return result;
    }
    /// <summary>
    /// Takes str2's text through GetString and passes it with str1 to FindStringIndex; any nonzero
    /// result from that call becomes true.
    /// </summary>
    internal static unsafe bool StringsEqual(ATL.NativeCopyHelper* str1, ATL.NativeCopyHelper* str2)
    {
        int temp;
        if ((FindStringIndex(str1, GetString((ATL.AtlFontRef*)str2))) != 0)
        {
            temp = 1;
        }
        else
        {
            temp = 0;
        }
        bool result = (int)(temp) != 0;
        return result;
    }
    /// <summary>
    /// Sends message 1048 with wParam 0 and the width as lParam to the HWND held in the first 4
    /// bytes, and returns SendMessage's result.
    /// </summary>
    internal static unsafe int SetTrackbarWidth(WTL.TrackbarWrapper* b, int nWidth)
    {
        int result = SendMessage((HWND__*)*(int*)b, 1048, 0, nWidth);
        return result;
    }
    /// <summary>
    /// Forwards the message to the window procedure stored at offset 32, together with the HWND
    /// from offset 4, and returns its result.
    /// </summary>
    internal static unsafe int CallPreviousWndProc(ATL.ContainedWindow* b, uint uMsg, uint wParam, int lParam)
    {
        int result = CallWindowProcW(*(int*)((int)b + 32), (HWND__*)*(int*)((int)b + 4), uMsg, wParam, lParam);
        return result;
    }
    /// <summary>
    /// Bounds are checked against the live count, not the capacity. Elements are 8 bytes, so
    /// position 3 lies 24 bytes past the start pointer at offset 12.
    /// </summary>
    internal static unsafe TGraphLabel* GetGraphLabelAt(NativeInterop.PictDataHolder* b, uint _Pos)
    {
        if (_Pos >= GetCountTGraph(b))
        {
            _invalid_parameter_noinfo();
        }
        TGraphLabel* result = (TGraphLabel*)(*(int*)((int)b + 12) + (int)(_Pos * 8));
        return result;
    }
    /// <summary>
    /// The title string lives inline at offset 36, and AssignString copies value into it.
    /// </summary>
    internal static unsafe void SetTitleValue(PanelBase* b, ATL.NativeCopyHelper* value)
    {
        AssignString((ATL.NativeCopyHelper*)((int)b + 36), value);
    }
    internal static unsafe int CallPreviousWndProcBase(ATL.WindowBase* b, uint uMsg, uint wParam, int lParam)
    {
        int result = CallWindowProcW(*(int*)((int)b + 32), (HWND__*)*(int*)((int)b + 4), uMsg, wParam, lParam);
        return result;
    }
    /// <summary>
    /// Sets c to the first element (offset 12) and ties it to this vector, so the checked
    /// operations can later compare it with an end iterator.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIterator* CreateFromBegin(NativeInterop.LabelsVector* b, NativeInterop.LabelsIterator* c)
    {
        ResetIteratorAt(c, (TLabelsInfo*)*(int*)((int)b + 12), (NativeInterop._Container_base_aux*)b);
        NativeInterop.LabelsIterator* result = c;
        return result;
    }
    /// <summary>
    /// Uses the one-past-last pointer at offset 16. Together with CreateFromBegin this gives a
    /// half-open range that a loop can walk with AdvanceIterator and IsNotEqual.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIterator* CreateFromEnd(NativeInterop.LabelsVector* b, NativeInterop.LabelsIterator* c)
    {
        ResetIteratorAt(c, (TLabelsInfo*)*(int*)((int)b + 16), (NativeInterop._Container_base_aux*)b);
        NativeInterop.LabelsIterator* result = c;
        return result;
    }
    /// <summary>
    /// Elements are 24 bytes; e.g. a 72-byte span between offsets 12 and 16 gives 3 labels.
    /// </summary>
    internal static unsafe uint GetLabelsCount(NativeInterop.LabelsVector* b)
    {
        uint result = (uint)((*(int*)((int)b + 16) - *(int*)((int)b + 12)) / 24);
        return result;
    }
    /// <summary>
    /// Position 2 resolves to the start plus 48 bytes; a position at or past the count is reported
    /// as an invalid parameter.
    /// </summary>
    internal static unsafe TLabelsInfo* GetLabelsInfoAt(NativeInterop.LabelsVector* b, uint _Pos)
    {
        if (_Pos >= GetLabelsCount(b))
        {
            _invalid_parameter_noinfo();
        }
        TLabelsInfo* result = (TLabelsInfo*)(*(int*)((int)b + 12) + (int)(_Pos * 24));
        return result;
    }
    /// <summary>
    /// GraphSource stores CLabel pointers of 4 bytes each, so the byte span is shifted right by 2.
    /// </summary>
    internal static unsafe uint GetCountInt(NativeInterop.GraphSource* b)
    {
        uint result = (uint)((*(int*)((int)b + 16) - *(int*)((int)b + 12)) >> 2);
        return result;
    }
    /// <summary>
    /// Returns the address of the slot, not the label; e.g. position 1 is 4 bytes past the start.
    /// </summary>
    internal static unsafe CLabel** GetLabelPtrAt(NativeInterop.GraphSource* b, uint _Pos)
    {
        if (_Pos >= GetCountInt(b))
        {
            _invalid_parameter_noinfo();
        }
        CLabel** result = (CLabel**)(*(int*)((int)b + 12) + (int)(_Pos * 4));
        return result;
    }
    /// <summary>
    /// Detaches the iterator through ResetIteratorBase and returns it.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIterator* ResetIterator(NativeInterop.LabelsIterator* b)
    {
        ResetIteratorBase((NativeInterop.LabelsIteratorBase*)b);
        return b;
    }
    internal static unsafe TLabelsInfo* GetIteratorTarget(NativeInterop.LabelsIterator* b)
    {
        TLabelsInfo* result = DereferenceLabelsIterator(b);
        return result;
    }
    /// <summary>
    /// True when IteratorEquals reports false. That call first requires both iterators to belong to
    /// the same container.
    /// </summary>
    internal static unsafe bool IsNotEqual(NativeInterop.LabelsIteratorBase* b, NativeInterop.LabelsIteratorBase* value)
    {
        int temp;
        if (!(IteratorEquals(b, value)))
        {
            temp = 1;
        }
        else
        {
            temp = 0;
        }
        bool result = (int)(temp) != 0;
        return result;
    }
    internal static unsafe void ClearStrings(NativeInterop.StringListHolder* b)
    {
        ClearStringList((NativeInterop.StringListCore*)b);
    }
    internal static unsafe void ClearList(NativeInterop.ItemListHolder* b)
    {
        ClearItemList((NativeInterop.ItemListCore*)b);
    }
    /// <summary>
    /// psz is checked by IsNonNullString with int.MaxValue as the length limit. If that check
    /// returns 0, ThrowHResult is called with a fixed failure code.
    /// </summary>
    internal static unsafe int FindStringIndex(ATL.NativeCopyHelper* b, char* psz)
    {
        int temp;
        if ((IsNonNullString(psz, 2147483647u)) != 0)
        {
            temp = 1;
        }
        else
        {
            temp = 0;
        }
        int result;
        int bValid = (int)(temp);
        if (bValid == 0)
        {
            ThrowHResult(-2147467259);
        }
        // The value returned is the raw CompareWideStrings result between the stored buffer and
        // psz.
        result = (CompareWideStrings((GetStringBuffer((ATL.AtlFontRef*)b)), psz));
        return result;
    }
    /// <summary>
    /// Gives the capacity, because offset 20 is the end of the allocated storage. A vector with a
    /// null start gives 0; otherwise, e.g., 64 bytes of storage hold 8 labels of 8 bytes.
    /// </summary>
    internal static unsafe uint GetSize(NativeInterop.PictDataHolder* b)
    {
        int temp;
        if ((*(int*)((int)b + 12)) == 0)
        {
            temp = 0;
        }
        else
        {
            temp = (*(int*)((int)b + 20) - *(int*)((int)b + 12)) >> 3;
        }
        uint result = (uint)(temp);
        return result;
    }
    /// <summary>
    /// The iterator is set to the pointer at offset 16, one past the last element; CopyBegin uses
    /// offset 12, the first element.
    /// </summary>
    internal static unsafe NativeInterop.GraphLabelIterator* CopyBeginIterator(NativeInterop.PictDataHolder* b, NativeInterop.GraphLabelIterator* c)
    {
        InitGraphLabelVector(c, (TGraphLabel*)*(int*)((int)b + 16), (NativeInterop._Container_base_aux*)b);
        NativeInterop.GraphLabelIterator* result = c;
        return result;
    }
    /// <summary>
    /// Live count from the start and one-past-last pointers, at 8 bytes per label; e.g. 40 bytes
    /// gives 5.
    /// </summary>
    internal static unsafe uint GetCountTGraph(NativeInterop.PictDataHolder* b)
    {
        uint result = (uint)((*(int*)((int)b + 16) - *(int*)((int)b + 12)) >> 3);
        return result;
    }
    /// <summary>
    /// Fills _Count uninitialized slots with copies of *_Val through the allocator at offset 8. It
    /// returns the first slot after them, e.g. 5 labels advance 40 bytes.
    /// </summary>
    internal static unsafe TGraphLabel* UninitFillCopy(NativeInterop.PictDataHolder* b, TGraphLabel* _Ptr, uint _Count, TGraphLabel* _Val)
    {
        UninitFillGraphLabels(_Ptr, _Count, _Val, (NativeInterop.AssignForwarderE*)((int)b + 8));
        TGraphLabel* result = (TGraphLabel*)((int)_Ptr + (int)(_Count * 8));
        return result;
    }
    /// <summary>
    /// Same capacity rule as GetSize but with 24-byte elements; e.g. 96 bytes of storage hold 4.
    /// </summary>
    internal static unsafe uint GetLabelsSize(NativeInterop.LabelsVector* b)
    {
        int temp;
        if ((*(int*)((int)b + 12)) == 0)
        {
            temp = 0;
        }
        else
        {
            temp = (*(int*)((int)b + 20) - *(int*)((int)b + 12)) / 24;
        }
        uint result = (uint)(temp);
        return result;
    }
    /// <summary>
    /// Destroys the elements in [_First, _Last) through the allocator at offset 8 but frees no
    /// memory.
    /// </summary>
    internal static unsafe void DestroyLabelRange(NativeInterop.LabelsVector* b, TLabelsInfo* _First, TLabelsInfo* _Last)
    {
        DestroyLabelsRange(_First, _Last, (NativeInterop.LabelsAllocator*)((int)b + 8));
    }
    /// <summary>
    /// Same fill as UninitFillCopy with 24-byte elements, so 2 entries advance 48 bytes.
    /// </summary>
    internal static unsafe TLabelsInfo* UninitFillLabels(NativeInterop.LabelsVector* b, TLabelsInfo* _Ptr, uint _Count, TLabelsInfo* _Val)
    {
        UninitFillLabelsInfo(_Ptr, _Count, _Val, (NativeInterop.LabelsAllocator*)((int)b + 8));
        TLabelsInfo* result = (TLabelsInfo*)((int)_Ptr + (int)(_Count * 24));
        return result;
    }
    /// <summary>
    /// Destroys the live label pointers, then frees storage sized by capacity ((end of storage
    /// minus start) / 4). Start, last and end are zeroed afterward so the vector reads as empty.
    /// When the start is already null, both steps are skipped.
    /// </summary>
    internal static unsafe void ReleaseLabelsVector(NativeInterop.GraphSource* b)
    {
        if ((*(int*)((int)b + 12)) != 0)
        {
            ReleaseLabels(b, (CLabel**)*(int*)((int)b + 12), (CLabel**)*(int*)((int)b + 16));
            FreeNodeBlock((NativeInterop.AssignForwarderD*)((int)b + 8), (CLabel**)*(int*)((int)b + 12), (uint)((*(int*)((int)b + 20) - *(int*)((int)b + 12)) >> 2));
        }
        *(int*)((int)b + 12) = 0;
        *(int*)((int)b + 16) = 0;
        *(int*)((int)b + 20) = 0;
    }
    internal static unsafe NativeInterop.LabelsIterator* ResetIteratorAt(NativeInterop.LabelsIterator* b, TLabelsInfo* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        ResetIteratorBaseAt((NativeInterop.LabelsIteratorBase*)b, _Ptr, _Pvector);
        return b;
    }
    internal static unsafe TLabelsInfo* DereferenceLabelsIterator(NativeInterop.LabelsIterator* b)
    {
        TLabelsInfo* result = DereferenceIteratorBase((NativeInterop.LabelsIteratorBase*)b);
        return result;
    }
    /// <summary>
    /// Moves one element forward through the checked increment, which rejects stepping past the
    /// end.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIterator* AdvanceIterator(NativeInterop.LabelsIterator* b)
    {
        IncrementIteratorBase((NativeInterop.LabelsIteratorBase*)b);
        NativeInterop.LabelsIterator* result = b;
        return result;
    }
    /// <summary>
    /// Orphans the iterator from its container and nulls its element pointer at offset 4.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIteratorBase* ResetIteratorBase(NativeInterop.LabelsIteratorBase* b)
    {
        DestroyIterator((NativeInterop.CheckedIterator*)b);
        *(int*)((int)b + 4) = 0;
        return b;
    }
    /// <summary>
    /// Only iterators of the same, attached container may be compared; otherwise an invalid
    /// parameter is reported. Equality is then a plain comparison of the element pointers at offset
    /// 4.
    /// </summary>
    internal static unsafe bool IteratorEquals(NativeInterop.LabelsIteratorBase* b, NativeInterop.LabelsIteratorBase* _Right)
    {
        if (!(HasContainer((NativeInterop._Iterator_base_aux*)b)) || !(SameContainer((NativeInterop._Iterator_base_aux*)b, (NativeInterop._Iterator_base_aux*)_Right)))
        {
            _invalid_parameter_noinfo();
        }
        int temp;
        if ((*(int*)((int)b + 4)) == (*(int*)((int)_Right + 4)))
        {
            temp = 1;
        }
        else
        {
            temp = 0;
        }
        bool result = (int)(temp) != 0;
        return result;
    }
    /// <summary>
    /// Starts by zeroing start, last and end, so a capacity of 0 leaves an empty vector and returns
    /// false.
    /// </summary>
    internal static unsafe bool ReserveCapacity(NativeInterop.ExtremaVector* b, uint _Capacity)
    {
        *(int*)((int)b + 12) = 0;
        *(int*)((int)b + 16) = 0;
        *(int*)((int)b + 20) = 0;
        bool result;
        if (_Capacity == 0)
        {
            result = false;
        }
        else
        {
            // A capacity above GetMaxSize goes to ThrowLengthError instead of being allocated.
            if (GetMaxSize(b) < _Capacity)
            {
                ThrowLengthError();
            }
            else
            {
                *(int*)((int)b + 12) = (int)AllocExtrema((NativeInterop.AssignForwarderC*)((int)b + 8), _Capacity);
                *(int*)((int)b + 16) = *(int*)((int)b + 12);
                *(int*)((int)b + 20) = *(int*)((int)b + 12) + (int)_Capacity * 24;
            }
            // After allocation, last equals start and end lies 24 bytes per slot beyond it; e.g.
            // capacity 3 puts end 72 bytes past start.
            result = true;
        }
        return result;
    }
    /// <summary>
    /// Destroys [start, last), frees storage sized by capacity ((end minus start) / 24) and zeroes
    /// all three pointers; a null start skips destruction and freeing.
    /// </summary>
    internal static unsafe void ReleaseExtrema(NativeInterop.ExtremaVector* b)
    {
        if ((*(int*)((int)b + 12)) != 0)
        {
            ReleaseExtremaRange(b, (TExtremum*)*(int*)((int)b + 12), (TExtremum*)*(int*)((int)b + 16));
            FreeExtremaBuffer((NativeInterop.AssignForwarderC*)((int)b + 8), (TExtremum*)*(int*)((int)b + 12), (uint)((*(int*)((int)b + 20) - *(int*)((int)b + 12)) / 24));
        }
        *(int*)((int)b + 12) = 0;
        *(int*)((int)b + 16) = 0;
        *(int*)((int)b + 20) = 0;
    }
    /// <summary>
    /// Returns the allocator pointer unchanged.
    /// </summary>
    internal static unsafe NativeInterop.AssignForwarderC* GetExtremaBegin(NativeInterop.AssignForwarderC* b)
    {
        return b;
    }
    /// <summary>
    /// Returns b unchanged and reads nothing from c.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal static unsafe NativeInterop.AssignForwarderC* AssignExtrema(NativeInterop.AssignForwarderC* b, NativeInterop.AssignForwarderC* c)
    {
        return b;
    }
    /// <summary>
    /// Destroying a checked iterator means orphaning it from its container; the pointer is returned
    /// for chaining.
    /// </summary>
    internal static unsafe NativeInterop.CheckedIterator* DestroyIterator(NativeInterop.CheckedIterator* b)
    {
        DestroyIteratorBase((NativeInterop.CheckedIteratorBase*)b);
        return b;
    }
    internal static unsafe NativeInterop.CheckedIteratorBase* DestroyIteratorBase(NativeInterop.CheckedIteratorBase* b)
    {
        OrphanIterator((NativeInterop._Iterator_base_aux*)b);
        return b;
    }
    /// <summary>
    /// Uses offset 12, the first element, whereas CopyBeginIterator uses offset 16.
    /// </summary>
    internal static unsafe NativeInterop.GraphLabelIterator* CopyBegin(NativeInterop.PictDataHolder* b, NativeInterop.GraphLabelIterator* c)
    {
        InitGraphLabelVector(c, (TGraphLabel*)*(int*)((int)b + 12), (NativeInterop._Container_base_aux*)b);
        NativeInterop.GraphLabelIterator* result = c;
        return result;
    }
    /// <summary>
    /// Destroys the pointed-to range through the allocator at offset 8; the array itself is freed
    /// separately by FreeNodeBlock.
    /// </summary>
    internal static unsafe void ReleaseLabels(NativeInterop.GraphSource* b, CLabel** _First, CLabel** _Last)
    {
        DestroyScalarRange(_First, _Last, (NativeInterop.AssignForwarderD*)((int)b + 8));
    }
    /// <summary>
    /// Frees the block with delete; the element count argument is not used.
    /// </summary>
    internal static unsafe void FreeNodeBlock(NativeInterop.AssignForwarderD* b, CLabel** _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    /// <summary>
    /// The old container link is dropped first. The target must lie between the container's first
    /// element (offset 12) and its one-past-last pointer (offset 16), inclusive, so an end iterator
    /// is accepted. A null container or an out-of-range pointer reports an invalid parameter.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIteratorBase* ResetIteratorBaseAt(NativeInterop.LabelsIteratorBase* b, TLabelsInfo* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        DestroyIterator((NativeInterop.CheckedIterator*)b);
        if (_Pvector == null || (uint)(*(int*)((int)_Pvector + 12)) > (uint)_Ptr || !(((uint)_Ptr <= (uint)(*(int*)((int)_Pvector + 16)))))
        {
            _invalid_parameter_noinfo();
        }
        AdoptContainer((NativeInterop._Iterator_base_aux*)b, _Pvector);
        *(int*)((int)b + 4) = (int)_Ptr;
        return b;
    }
    /// <summary>
    /// Requires an attached container and a position strictly before the one-past-last pointer, so
    /// the end iterator cannot be dereferenced.
    /// </summary>
    internal static unsafe TLabelsInfo* DereferenceIteratorBase(NativeInterop.LabelsIteratorBase* b)
    {
        if (!(HasContainer((NativeInterop._Iterator_base_aux*)b)))
        {
            _invalid_parameter_noinfo();
        }
        if ((uint)(*(int*)((int)b + 4)) >= (uint)(*(int*)((int)GetContainer((NativeInterop._Iterator_base_aux*)b) + 16)))
        {
            _invalid_parameter_noinfo();
        }
        TLabelsInfo* result = (TLabelsInfo*)*(int*)((int)b + 4);
        return result;
    }
    /// <summary>
    /// Uses the same guard as dereferencing, then steps 24 bytes. From the last element the
    /// iterator becomes the end iterator, and a further step is rejected.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIteratorBase* IncrementIteratorBase(NativeInterop.LabelsIteratorBase* b)
    {
        if (!(HasContainer((NativeInterop._Iterator_base_aux*)b)))
        {
            _invalid_parameter_noinfo();
        }
        if ((uint)(*(int*)((int)b + 4)) >= (uint)(*(int*)((int)GetContainer((NativeInterop._Iterator_base_aux*)b) + 16)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((int)b + 4) = *(int*)((int)b + 4) + 24;
        NativeInterop.LabelsIteratorBase* result = b;
        return result;
    }
    /// <summary>
    /// Signed distance in elements: positions 120 bytes apart give 5, and the result is negative
    /// when b lies before _Right.
    /// </summary>
    internal static unsafe int IteratorDistance(NativeInterop.LabelsIteratorBase* b, NativeInterop.LabelsIteratorBase* _Right)
    {
        if (!(HasContainer((NativeInterop._Iterator_base_aux*)b)) || !(SameContainer((NativeInterop._Iterator_base_aux*)b, (NativeInterop._Iterator_base_aux*)_Right)))
        {
            _invalid_parameter_noinfo();
        }
        int result = (*(int*)((int)b + 4) - *(int*)((int)_Right + 4)) / 24;
        return result;
    }
    /// <summary>
    /// Delegates to the allocator part at offset 8.
    /// </summary>
    internal static unsafe uint GetMaxSize(NativeInterop.ExtremaVector* b)
    {
        uint result = GetMaxSizeExtrema((NativeInterop.AssignForwarderC*)((int)b + 8));
        return result;
    }
    internal static unsafe void ReleaseExtremaRange(NativeInterop.ExtremaVector* b, TExtremum* _First, TExtremum* _Last)
    {
        DestroyExtremumRange(_First, _Last, (NativeInterop.AssignForwarderC*)((int)b + 8));
    }
    /// <summary>
    /// Frees the buffer with delete; the count argument is not used.
    /// </summary>
    internal static unsafe void FreeExtremaBuffer(NativeInterop.AssignForwarderC* b, TExtremum* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    /// <summary>
    /// Allocates _Count extrema through AllocateExtrema with a null hint.
    /// </summary>
    internal static unsafe TExtremum* AllocExtrema(NativeInterop.AssignForwarderC* b, uint _Count)
    {
        TExtremum* result = AllocateExtrema(_Count, null);
        return result;
    }
    internal static unsafe NativeInterop.GraphLabelIterator* InitGraphLabelVector(NativeInterop.GraphLabelIterator* b, TGraphLabel* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitGraphIterator((NativeInterop.GraphLabelIteratorBase*)b, _Ptr, _Pvector);
        return b;
    }
    /// <summary>
    /// Graph labels are 8 bytes, so the byte difference is shifted right by 3; e.g. 40 bytes apart
    /// gives 5. Both iterators must share an attached container.
    /// </summary>
    internal static unsafe int IteratorDifference(NativeInterop.GraphLabelIteratorBase* b, NativeInterop.GraphLabelIteratorBase* _Right)
    {
        if (!(HasContainer((NativeInterop._Iterator_base_aux*)b)) || !(SameContainer((NativeInterop._Iterator_base_aux*)b, (NativeInterop._Iterator_base_aux*)_Right)))
        {
            _invalid_parameter_noinfo();
        }
        int result = (*(int*)((int)b + 4) - *(int*)((int)_Right + 4)) >> 3;
        return result;
    }
    internal static unsafe uint GetMaxSizeGraph(NativeInterop.PictDataHolder* b)
    {
        uint result = GetMaxSizeGraphLabels((NativeInterop.AssignForwarderE*)((int)b + 8));
        return result;
    }
    internal static unsafe void ReleaseGraphLabelRange(NativeInterop.PictDataHolder* b, TGraphLabel* _First, TGraphLabel* _Last)
    {
        DestroyGraphLabelRange(_First, _Last, (NativeInterop.AssignForwarderE*)((int)b + 8));
    }
    /// <summary>
    /// Frees the label buffer with delete; the count argument is not used.
    /// </summary>
    internal static unsafe void FreeGraphLabelBuffer(NativeInterop.AssignForwarderE* b, TGraphLabel* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe TGraphLabel* AllocGraphLabels(NativeInterop.AssignForwarderE* b, uint _Count)
    {
        TGraphLabel* result = AllocateGraphLabels(_Count, null);
        return result;
    }
    internal static unsafe uint GetMaxSizeLabels(NativeInterop.LabelsVector* b)
    {
        uint result = GetMaxSizeLabelsInfo((NativeInterop.LabelsAllocator*)((int)b + 8));
        return result;
    }
    /// <summary>
    /// Frees the label info buffer with delete; the count argument is not used.
    /// </summary>
    internal static unsafe void FreeLabelsBuffer(NativeInterop.LabelsAllocator* b, TLabelsInfo* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }
    internal static unsafe TLabelsInfo* AllocLabels(NativeInterop.LabelsAllocator* b, uint _Count)
    {
        TLabelsInfo* result = AllocateLabelsInfo(_Count, null);
        return result;
    }
    /// <summary>
    /// Moves by _Off elements in either direction through AdvanceIteratorBy, which checks that the
    /// result stays in range.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIterator* OffsetIterator(NativeInterop.LabelsIterator* b, int _Off)
    {
        AdvanceIteratorBy((NativeInterop.LabelsIteratorBase*)b, _Off);
        NativeInterop.LabelsIterator* result = b;
        return result;
    }
    /// <summary>
    /// Returns the fixed element limit that ReserveCapacity compares against.
    /// </summary>
    internal static unsafe uint GetMaxSizeExtrema(NativeInterop.AssignForwarderC* b)
    {
        uint count = 178956970;
        uint temp;
        if (0 < count)
        {
            temp = count;
        }
        else
        {
            temp = 1;
        }
        uint result = (uint)(temp);
        return result;
    }
    /// <summary>
    /// Moves by _Off graph labels through AdvanceIterator.
    /// </summary>
    internal static unsafe NativeInterop.GraphLabelIterator* OffsetGraphIterator(NativeInterop.GraphLabelIterator* b, int _Off)
    {
        AdvanceIterator((NativeInterop.GraphLabelIteratorBase*)b, _Off);
        NativeInterop.GraphLabelIterator* result = b;
        return result;
    }
    /// <summary>
    /// Follows the same rule as ResetIteratorBaseAt: the pointer may equal the one-past-last
    /// pointer but may not fall outside, and the old container link is dropped before the new one
    /// is adopted.
    /// </summary>
    internal static unsafe NativeInterop.GraphLabelIteratorBase* InitGraphIterator(NativeInterop.GraphLabelIteratorBase* b, TGraphLabel* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        DestroyGraphIteratorBase((NativeInterop.GraphCheckedIterator*)b);
        if (_Pvector == null || (uint)(*(int*)((int)_Pvector + 12)) > (uint)_Ptr || !(((uint)_Ptr <= (uint)(*(int*)((int)_Pvector + 16)))))
        {
            _invalid_parameter_noinfo();
        }
        AdoptContainer((NativeInterop._Iterator_base_aux*)b, _Pvector);
        *(int*)((int)b + 4) = (int)_Ptr;
        return b;
    }
    internal static unsafe NativeInterop.GraphCheckedIterator* DestroyGraphIteratorBase(NativeInterop.GraphCheckedIterator* b)
    {
        DestroyGraphIteratorCore((NativeInterop.GraphCheckedIteratorBase*)b);
        return b;
    }
    internal static unsafe NativeInterop.GraphCheckedIteratorBase* DestroyGraphIteratorCore(NativeInterop.GraphCheckedIteratorBase* b)
    {
        OrphanIterator((NativeInterop._Iterator_base_aux*)b);
        return b;
    }
    /// <summary>
    /// Fixed limit that GetMaxSizeGraph reports for graph label storage.
    /// </summary>
    internal static unsafe uint GetMaxSizeGraphLabels(NativeInterop.AssignForwarderE* b)
    {
        uint count = 536870911;
        uint temp;
        if (0 < count)
        {
            temp = count;
        }
        else
        {
            temp = 1;
        }
        uint result = (uint)(temp);
        return result;
    }
    /// <summary>
    /// Fixed limit that GetMaxSizeLabels reports for label info storage.
    /// </summary>
    internal static unsafe uint GetMaxSizeLabelsInfo(NativeInterop.LabelsAllocator* b)
    {
        uint count = 178956970;
        uint temp;
        if (0 < count)
        {
            temp = count;
        }
        else
        {
            temp = 1;
        }
        uint result = (uint)(temp);
        return result;
    }
    /// <summary>
    /// The target is the current position plus _Off * 24 and must stay within [first,
    /// one-past-last]. E.g. from the third element, an offset of -2 moves back 48 bytes to the
    /// first, while -3 falls before the start and is rejected.
    /// </summary>
    internal static unsafe NativeInterop.LabelsIteratorBase* AdvanceIteratorBy(NativeInterop.LabelsIteratorBase* b, int _Off)
    {
        if (!(HasContainer((NativeInterop._Iterator_base_aux*)b)))
        {
            _invalid_parameter_noinfo();
        }
        if ((uint)(*(int*)((int)b + 4) + _Off * 24) > (uint)(*(int*)((int)GetContainer((NativeInterop._Iterator_base_aux*)b) + 16)) || (uint)(*(int*)((int)b + 4) + _Off * 24) < (uint)(*(int*)((int)GetContainer((NativeInterop._Iterator_base_aux*)b) + 12)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((int)b + 4) = *(int*)((int)b + 4) + _Off * 24;
        NativeInterop.LabelsIteratorBase* result = b;
        return result;
    }
}
