/*
 * Exposes fields of native panel, picture, graph and undo objects by reading and writing at fixed
 * byte offsets from raw pointers, and routes scale-panel focus, popup-menu and selection events to
 * the managed trend object reached through offset 328. It also supplies checked iterator, count
 * and capacity helpers for two vectors, one of TExtremum records and one of TExtEventInfo
 * pointers; each vector keeps its first, last and end-of-storage pointers at offsets 12, 16 and
 * 20. Iterators store their current element pointer at offset 4 and call _invalid_parameter_noinfo
 * when a position leaves the [first, last] range or two iterators belong to different containers.
 * The single-pointer wrappers (ParamsPictPtr, GraphHolderPtr, TileLineCursorPtr, OwnedPtr,
 * UndoRedoOpPtr) are zeroed or set by Init, read by Get, cleared by Detach and released by Destroy
 * through a matching Free call. Pointers are read and stored as 32-bit int fields, so each pointer
 * occupies 4 bytes in these layouts.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Jalveno_TndDO;
using JalvenoGUICmdController;

unsafe internal partial class Module1
{
    internal static CCursor* GetCursor(ScalePanel* b)
    {
        // Reads the pointer held by the cursor wrapper embedded at offset 320 and reinterprets it
        // as a CCursor; an empty wrapper yields null.
        CCursor* c = (CCursor*)GetTileLineCursor((ATL.TileLineCursorPtr*)((nint)b + 320));
        return c;
    }
    internal static IScaleSetController* GetScaleSetController(ScalePanel* b)
    {
        // Offset 316 holds an object pointer as an int. GetDragScaleY reads the same slot as an
        // AxeSetPtr wrapper.
        int c = *(int*)((nint)b + 316);
        IScaleSetController* h;
        // The 4-byte adjustment is applied only to a non-null pointer, so a zero field stays null
        // instead of becoming 4; for example, a field holding 0x2000 yields 0x2004.
        if (c != 0)
        {
            h = (IScaleSetController*)(c + 4);
        }
        else
        {
            h = null;
        }
        IScaleSetController* e = h;
        return e;
    }
    internal static HWND__* GetPanelWindow(ScalePanel* b)
    {
        // The window is found through the options object whose pointer sits at offset 312, by
        // taking that object's parent window.
        HWND__* c = GetParentWindow((CUIOptions*)*(int*)((nint)b + 312));
        return c;
    }
    internal static CDragScaleX* GetDragScaleX(ScalePanel* b)
    {
        // Returns the pointer stored at offset 324 without checking it, so a zero field returns
        // null.
        CDragScaleX* c = (CDragScaleX*)*(int*)((nint)b + 324);
        return c;
    }
    internal static CDragScaleY* GetDragScaleY(ScalePanel* b)
    {
        // Goes from the axe set held in the wrapper at offset 316 to its Y drag object, then casts
        // that object to CDragScaleY.
        CDragScaleY* c = (CDragScaleY*)GetAxeSetDragY(GetAxeSet((ATL.AxeSetPtr*)((nint)b + 316)));
        return c;
    }
    internal static int GetScaleState(ScalePanel* b)
    {
        int c = 0;
        return c;
    }
    internal static CDragRotate* GetDragRotate(PanelBase* b)
    {
        CDragRotate* c = (CDragRotate*)((void*)0);
        return c;
    }
    internal static bool IsAnyDragActive(PanelBase* b)
    {
        int c;
        // The checks run in the order X drag, Y drag, rotate and stop at the first active one. The
        // method returns true if any of the three is active.
        if (!IsDragXActive(b) && !IsDragYActive(b) && !IsRotateActive(b))
        {
            c = 0;
        }
        else
        {
            c = 1;
        }
        bool e = c != 0;
        return e;
    }
    /// <summary>
    /// Writes the visibility byte at offset 240 directly; nothing here repaints or notifies the
    /// panel.
    /// </summary>
    internal static void SetVisibleFlag(PanelBase* b, bool value)
    {
        *(bool*)((nint)b + 240) = value;
    }
    internal static void OnPanelUpdate(PanelBase* b)
    {
    }
    internal static void OnPanelReset(PanelBase* b)
    {
    }
    internal static void SetPanelFocus(PanelBase* b)
    {
        // The panel's window object is embedded 4 bytes into PanelBase, which is why the focus
        // call is given b + 4.
        SetWindowFocus((ATL.CWindow*)((nint)b + 4));
    }
    internal static void OnPanelRefresh(PanelBase* b)
    {
    }
    internal static void OnPictUpdate(PictPanel* b)
    {
    }
    internal static NativeInterop.ItemList* GetLabelList(PictPanel* b)
    {
        NativeInterop.ItemList* c = (NativeInterop.ItemList*)((void*)0);
        return c;
    }
    internal static void ConvertValue(PictPanel* b, double* rValue, double* rArg)
    {
    }
    internal static bool IsScaleLocked(PictPanel* b)
    {
        bool c = false;
        return c;
    }
    internal static bool IsCursorVisible(PictPanel* b)
    {
        bool c = false;
        return c;
    }
    internal static void DestroyLabelWindows(PictPanel* b)
    {
        // The label window handle at offset 176 is destroyed only while IsWindow still reports it
        // valid. The slot is zeroed either way, so a repeated call finds zero and skips the
        // destroy.
        if (IsWindow((HWND__*)*(int*)((nint)b + 176)) != 0)
        {
            DestroyWindowHandle((ATL.CWindow*)((nint)b + 176));
        }
        *(int*)((nint)b + 176) = 0;
        // Offset 4 holds the panel's own window handle. It is destroyed after the label window,
        // through the WindowBase view of b itself, and is likewise zeroed unconditionally.
        if (IsWindow((HWND__*)*(int*)((nint)b + 4)) != 0)
        {
            DestroyWindowHandle((ATL.WindowBase*)b);
        }
        *(int*)((nint)b + 4) = 0;
    }
    internal static void OnLabelsChanged(PictPanel* b)
    {
    }
    internal static void OnAxeTypeChanged(PictPanel* b, TAxeType nAxeType)
    {
    }
    internal static CPanelOptions* GetPanelOptions(PictPanel* b)
    {
        // Returns the address of the options block embedded at offset 180 rather than a stored
        // pointer, so the result is valid only as long as the panel itself.
        CPanelOptions* c = (CPanelOptions*)((nint)b + 180);
        return c;
    }
    internal static void OnOptionsChanged(PictPanel* b)
    {
    }
    internal static void OnLabelClicked(PictPanel* b, CPict* pPict, CGraph* pGraph, CLabel* pLabel)
    {
    }
    internal static void ShowPopupMenuX(PictPanel* b, WTL.CPoint pt)
    {
    }
    internal static void ShowPopupMenuY(PictPanel* b, WTL.CPoint pt)
    {
    }
    internal static void ShowPopupMenuPict(PictPanel* b, WTL.CPoint pt)
    {
    }
    /// <summary>
    /// An empty wrapper is a zero pointer field; Get and Access on it return null.
    /// </summary>
    internal static ATL.ParamsPictPtr* InitParamsPictPtr(ATL.ParamsPictPtr* b)
    {
        *(int*)b = 0;
        return b;
    }
    internal static void DestroyParamsPictPtr(ATL.ParamsPictPtr* b)
    {
        // Release of the held object is left entirely to FreeParamsPictPtr.
        FreeParamsPictPtr(b);
    }
    internal static CTndVO_ParamsPict* GetParamsPict(ATL.ParamsPictPtr* b)
    {
        // Get and Access perform the same read of the single pointer field and neither checks it
        // for zero.
        var c = (CTndVO_ParamsPict*)*(int*)b;
        return c;
    }
    internal static CTndVO_ParamsPict* AccessParamsPict(ATL.ParamsPictPtr* b)
    {
        var c = (CTndVO_ParamsPict*)*(int*)b;
        return c;
    }
    internal static void AttachParamsPict(ATL.ParamsPictPtr* b, CTndVO_ParamsPict* p)
    {
        *(int*)b = (int)p;
    }
    internal static IGrLineAttr* GetGraphLineAttr(GraphHolder* b)
    {
        IGrLineAttr* c;
        // With no UI options pointer at offset 440 the result is null. Otherwise the flag at
        // offset 444 chooses between the two line attributes of the current picture attribute:
        // zero selects A and nonzero selects B.
        if (*(int*)((nint)b + 440) != 0)
        {
            if (*(int*)((nint)b + 444) == 0)
            {
                c = (IGrLineAttr*)GetLineAttrA(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((nint)b + 440)));
            }
            else
            {
                c = (IGrLineAttr*)GetLineAttrB(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((nint)b + 440)));
            }
        }
        else
        {
            c = (IGrLineAttr*)((void*)0);
        }
        return c;
    }
    internal static bool GetValueRange(GraphHolder* b, int nUnit, double rArgMin, double rArgMax, double* rMin, double* rMax)
    {
        bool c = true;
        return c;
    }
    internal static double GetTrendStep(GraphHolder* b)
    {
        // The trend step and shift are adjacent doubles at offsets 448 and 456.
        double c = *(double*)((nint)b + 448);
        return c;
    }
    internal static double GetTrendShift(GraphHolder* b)
    {
        double c = *(double*)((nint)b + 456);
        return c;
    }
    internal static void DrawGraph(GraphHolder* b, DeviceContext* hDC, WTL.CRect* rcBounds)
    {
        // The base graph is drawn first, so the extremums drawn below are painted over it.
        DrawGraphBase((CGraph*)b, hDC, rcBounds);
        // Extremums are drawn only when the base reports the graph as drawn and the byte at offset
        // 4 of the user attribute's extra-line parameters is nonzero.
        if (IsGraphDrawn((CGraph*)b))
        {
            TExtraLinesParams* c = GetExtraLinesParams(GetTndUserAttr((CTndVO_UIOptions*)*(int*)((nint)b + 440)));
            if (*(byte*)((nint)c + 4) != 0)
            {
                DrawExtremums(b, hDC, rcBounds);
            }
        }
    }
    internal static double ConvertArgument(AttrHolder* b, double value)
    {
        double c = value;
        return c;
    }
    internal static int GetArgumentType(AttrHolder* b)
    {
        // The argument type, step and shift live at offsets 336, 344 and 352 of AttrHolder; step
        // and shift are doubles.
        int c = *(int*)((nint)b + 336);
        return c;
    }
    internal static double GetArgumentStep(AttrHolder* b)
    {
        double c = *(double*)((nint)b + 344);
        return c;
    }
    internal static double GetArgumentShift(AttrHolder* b)
    {
        double c = *(double*)((nint)b + 352);
        return c;
    }
    /// <summary>
    /// Stores p as the wrapper's held pointer.
    /// </summary>
    internal static ATL.GraphHolderPtr* InitGraphHolderPtr(ATL.GraphHolderPtr* b, GraphHolder* p)
    {
        *(int*)b = (int)p;
        return b;
    }
    internal static void DestroyGraphHolderPtr(ATL.GraphHolderPtr* b)
    {
        FreeGraphHolderPtr(b);
    }
    internal static GraphHolder* GetGraphHolder(ATL.GraphHolderPtr* b)
    {
        var c = (GraphHolder*)*(int*)b;
        return c;
    }
    internal static GraphHolder* AccessGraphHolder(ATL.GraphHolderPtr* b)
    {
        var c = (GraphHolder*)*(int*)b;
        return c;
    }
    /// <summary>
    /// Returns the held pointer and zeroes the field, so afterwards the wrapper no longer refers to
    /// the object and the caller holds the only reference.
    /// </summary>
    internal static GraphHolder* DetachGraphHolder(ATL.GraphHolderPtr* b)
    {
        GraphHolder* c;
        var e = (GraphHolder*)*(int*)b;
        *(int*)b = 0;
        c = e;
        return c;
    }
    internal static void DestroyChildWindow(ATL.ChildWindow* b)
    {
        ReleaseWindowBase((ATL.WindowBase*)b);
    }
    internal static CTileLineCursor* GetTileLineCursor(ATL.TileLineCursorPtr* b)
    {
        CTileLineCursor* c = (CTileLineCursor*)*(int*)b;
        return c;
    }
    internal static int OnEraseBackground(PictPanel* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        int c = 1;
        return c;
    }
    internal static int OnPanelMessage(PictPanel* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        int c = 0;
        return c;
    }
    internal static bool HasPopupChildStyle(FlagHolder* b)
    {
        int e;
        // -1073741824 is 0xC0000000, so the test passes only when both top bits of the field at
        // offset 32 are set. For example, 0x80000000 alone gives 0x80000000 after masking, which
        // does not equal the mask, so the result is false.
        if ((*(int*)((nint)b + 32) & -1073741824) == -1073741824)
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;
        return c;
    }
    /// <summary>
    /// Builds an iterator in the caller-supplied storage c, starting at the first element pointer
    /// (offset 12) and bound to the vector for later range checks; ExtremumsEnd does the same with
    /// the last pointer at offset 16.
    /// </summary>
    internal static NativeInterop.ExtremumIterator* ExtremumsBegin(NativeInterop.ExtremumVector* b, NativeInterop.ExtremumIterator* c)
    {
        InitExtremumIterator(c, (TExtremum*)*(int*)((nint)b + 12), (NativeInterop._Container_base_aux*)b);
        NativeInterop.ExtremumIterator* e = c;
        return e;
    }
    internal static NativeInterop.ExtremumIterator* ExtremumsEnd(NativeInterop.ExtremumVector* b, NativeInterop.ExtremumIterator* c)
    {
        InitExtremumIterator(c, (TExtremum*)*(int*)((nint)b + 16), (NativeInterop._Container_base_aux*)b);
        NativeInterop.ExtremumIterator* e = c;
        return e;
    }
    /// <summary>
    /// Produces an iterator with no container and a zero element pointer.
    /// </summary>
    internal static NativeInterop.ExtremumIterator* InitExtremumIterator(NativeInterop.ExtremumIterator* b)
    {
        InitExtremumConstIterator((NativeInterop.ExtremumConstIterator*)b);
        return b;
    }
    /// <summary>
    /// Capacity is (end of storage at offset 20 minus first at offset 12) divided by
    /// sizeof(TExtremum), and 0 when no storage exists. For example, storage from A to A +
    /// 5·sizeof(TExtremum) gives 5, however many elements are in use.
    /// </summary>
    internal static uint GetExtremumsCapacity(NativeInterop.ExtremumVector* b)
    {
        int e;
        if (*(int*)((nint)b + 12) == 0)
        {
            e = 0;
        }
        else
        {
            e = (*(int*)((nint)b + 20) - *(int*)((nint)b + 12)) / sizeof(TExtremum);
        }
        uint c = (uint)e;
        return c;
    }
    /// <summary>
    /// Copy-constructs _Count copies of *_Val into raw memory starting at _Ptr, using the allocator
    /// helper embedded at offset 8 of the vector. It returns the address just past the last copy,
    /// which is _Ptr itself when _Count is 0.
    /// </summary>
    internal static TExtremum* FillExtremums(NativeInterop.ExtremumVector* b, TExtremum* _Ptr, uint _Count, TExtremum* _Val)
    {
        UninitializedFillExtremums(_Ptr, _Count, _Val, (NativeInterop.AssignForwarderC*)((nint)b + 8));
        TExtremum* c = (TExtremum*)((nint)_Ptr + sizeof(TExtremum) * (int)_Count);
        return c;
    }
    internal static NativeInterop.ExtremumIterator* InitExtremumIterator(NativeInterop.ExtremumIterator* b, TExtremum* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitExtremumConstIterator((NativeInterop.ExtremumConstIterator*)b, _Ptr, _Pvector);
        return b;
    }
    /// <summary>
    /// Moves by _Off elements through the const-iterator logic, so the same container and range
    /// checks apply.
    /// </summary>
    internal static NativeInterop.ExtremumIterator* AdvanceExtremumIterator(NativeInterop.ExtremumIterator* b, int _Off)
    {
        AdvanceExtremumConstIterator((NativeInterop.ExtremumConstIterator*)b, _Off);
        NativeInterop.ExtremumIterator* c = b;
        return c;
    }
    /// <summary>
    /// The element pointer at offset 4 is zeroed after base initialisation, which leaves the
    /// iterator detached and pointing nowhere.
    /// </summary>
    internal static NativeInterop.ExtremumConstIterator* InitExtremumConstIterator(NativeInterop.ExtremumConstIterator* b)
    {
        InitExtremumRanit((NativeInterop.ExtremumRanit*)b);
        *(int*)((nint)b + 4) = 0;
        return b;
    }
    internal static NativeInterop.ExtremumRanit* InitExtremumRanit(NativeInterop.ExtremumRanit* b)
    {
        InitIteratorBase((NativeInterop.IteratorBase*)b);
        return b;
    }
    internal static NativeInterop.IteratorBase* InitIteratorBase(NativeInterop.IteratorBase* b)
    {
        InitIteratorBaseAux((NativeInterop._Iterator_base_aux*)b);
        return b;
    }
    internal static NativeInterop.ExtremumConstIterator* InitExtremumConstIterator(NativeInterop.ExtremumConstIterator* b, TExtremum* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitExtremumRanit((NativeInterop.ExtremumRanit*)b);
        // _Ptr must lie within [first, last] of the container, with last allowed so that end
        // iterators can be built, and the container must be non-null. The addresses are compared
        // as unsigned 32-bit values.
        if (_Pvector == null || (uint)*(int*)((nint)_Pvector + 12) > (nuint)_Ptr || !((nuint)_Ptr <= (uint)*(int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        AdoptContainer((NativeInterop._Iterator_base_aux*)b, _Pvector);
        *(int*)((nint)b + 4) = (int)_Ptr;
        return b;
    }
    internal static NativeInterop.ExtremumConstIterator* AdvanceExtremumConstIterator(NativeInterop.ExtremumConstIterator* b, int _Off)
    {
        // Advancing requires an iterator bound to a container.
        if (!HasContainer((NativeInterop._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }
        // The target address is current + _Off·sizeof(TExtremum), and it must stay within [first,
        // last]. For example, advancing an iterator at first by -1 falls below first and triggers
        // _invalid_parameter_noinfo.
        if ((uint)(*(int*)((nint)b + 4) + _Off * sizeof(TExtremum)) > (uint)*(int*)((nint)GetContainer((NativeInterop._Iterator_base_aux*)b) + 16) || (uint)(*(int*)((nint)b + 4) + _Off * sizeof(TExtremum)) < (uint)*(int*)((nint)GetContainer((NativeInterop._Iterator_base_aux*)b) + 12))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((nint)b + 4) = *(int*)((nint)b + 4) + _Off * sizeof(TExtremum);
        NativeInterop.ExtremumConstIterator* c = b;
        return c;
    }
    internal static int DiffExtremumIterators(NativeInterop.ExtremumConstIterator* b, NativeInterop.ExtremumConstIterator* _Right)
    {
        // Both iterators must belong to the same container.
        if (!HasContainer((NativeInterop._Iterator_base_aux*)b) || !HasSameContainer((NativeInterop._Iterator_base_aux*)b, (NativeInterop._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        // Divides the byte distance by the element size, so the result can be negative; b at first
        // + 3 elements and _Right at first gives 3.
        int c = (*(int*)((nint)b + 4) - *(int*)((nint)_Right + 4)) / sizeof(TExtremum);
        return c;
    }
    internal static bool ExtremumIteratorsDiffer(NativeInterop.ExtremumConstIterator* b, NativeInterop.ExtremumConstIterator* _Right)
    {
        int e;
        // This is the negation of ExtremumIteratorsEqual and inherits its container checks.
        if (!ExtremumIteratorsEqual(b, _Right))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;
        return c;
    }
    internal static bool ExtremumIteratorsEqual(NativeInterop.ExtremumConstIterator* b, NativeInterop.ExtremumConstIterator* _Right)
    {
        if (!HasContainer((NativeInterop._Iterator_base_aux*)b) || !HasSameContainer((NativeInterop._Iterator_base_aux*)b, (NativeInterop._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        int e;
        // Once the container check passes, equality is decided only by the stored element
        // pointers.
        if (*(int*)((nint)b + 4) == *(int*)((nint)_Right + 4))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;
        return c;
    }
    internal static int OnSizeMessage(PictPanel* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        // Layout is recalculated before invalidating, so the repaint triggered next sees the new
        // sizes; the returned 0 leaves bHandled untouched.
        RecalcLayout(b);
        InvalidatePanel(b);
        int c = 0;
        return c;
    }
    internal static int OnKeyDownMessage(PanelBase* b, uint __unnamed000, uint wParam, int __unnamed002, int* __unnamed003)
    {
        // Key-down passes 1 and key-up passes 0 as the second ProcessKey argument; both pass the
        // virtual key from wParam and 1 as the last argument.
        ProcessKey(b, 1, wParam, 1);
        int c = 0;
        return c;
    }
    internal static int OnKeyUpMessage(PanelBase* b, uint __unnamed000, uint wParam, int __unnamed002, int* __unnamed003)
    {
        ProcessKey(b, 0, wParam, 1);
        int c = 0;
        return c;
    }
    internal static IScale* GetScaleX(ScalePanel* b)
    {
        // The X scale comes from the panels object whose pointer is stored at offset 308.
        IScale* c = (IScale*)GetAxeScale((CTndVO_Panels*)*(int*)((nint)b + 308));
        return c;
    }
    internal static bool MoveScale(ScalePanel* b, uint moveType, int nShift)
    {
        // Subtracting 304 converts the ScalePanel pointer into a pointer to the object that
        // contains it, where the PanelBase part starts; HasAxeX, HasOwnerPanel and
        // GetSelectedTrend use the same adjustment.
        bool c = MovePanelScale((PanelBase*)((nint)b - 304), moveType, nShift);
        return c;
    }
    internal static ElreRix.TrendBase GetSelectedTrend(ScalePanel* b)
    {
        ElreRix.TrendBase c;
        // With no selected graph the result is null. Otherwise the graph's index is used as the
        // trend ID in a lookup on the managed trend object held at offset 328 of the containing
        // object.
        CGraph* e = GetSelectedGraph((PictPanel*)((nint)b - 304));
        if (e != null)
        {
            c = GetTrendObject((TrendsHost*)((nint)b - 304 + 328)).GetTrendByID((uint)GetIndex(e));
        }
        else
        {
            c = (ElreRix.TrendBase)null;
        }
        return c;
    }
    internal static void ResetPanel(ScalePanel* b)
    {
        ResetPictPanel((PictPanel*)b);
    }
    internal static void RemoveScales(ScalePanel* b, bool fRemoveHand, bool fRemoveAuto)
    {
        // Passes both flags through unchanged, so the picture panel decides which hand-set and
        // automatic scales are removed.
        RemovePictScales((PictPanel*)b, fRemoveHand, fRemoveAuto);
    }
    internal static int GetScalesCount(ScalePanel* b)
    {
        int c = GetPictScalesCount((PictPanel*)b);
        return c;
    }
    internal static void UpdateScales(ScalePanel* b)
    {
        UpdatePictScales((PictPanel*)b);
    }
    internal static bool HasScales(ScalePanel* b)
    {
        bool c = HasPictScales((PictPanel*)b);
        return c;
    }
    internal static bool HasAxeX(ScalePanel* b)
    {
        int e;
        // Reads the panels pointer at offset 308 of the containing object and reports whether that
        // object has an X axe.
        if (GetAxeX((CTndVO_Panels*)*(int*)((nint)b - 304 + 308)) != null)
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;
        return c;
    }
    internal static bool HasOwnerPanel(ScalePanel* b)
    {
        int e;
        if (GetOwnerPanel((ScalePanel*)((nint)b - 304)) != null)
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        bool c = e != 0;
        return c;
    }
    internal static void SetFocusToPanel(ScalePanel* b)
    {
        // Window focus is set first, and only then is the trend object told that panel focus
        // changed.
        SetPanelFocus((PanelBase*)b);
        GetTrendObject((TrendsHost*)((nint)b + 328)).TrendsPanelFocusChanged((void*)b);
    }
    internal static void RepaintPanel(ScalePanel* b, DeviceContext* hDC, bool fRepaint)
    {
    }
    internal static void ShowPopupMenuX(ScalePanel* b, WTL.CPoint pt)
    {
        // Popup menus for the X axis, Y axis and picture are delegated to the trend object,
        // together with the panel pointer and the click point.
        GetTrendObject((TrendsHost*)((nint)b + 328)).OnPopupMenuX((void*)b, pt);
    }
    internal static void ShowPopupMenuY(ScalePanel* b, WTL.CPoint pt)
    {
        GetTrendObject((TrendsHost*)((nint)b + 328)).OnPopupMenuY((void*)b, pt);
    }
    internal static void ShowPopupMenuPict(ScalePanel* b, WTL.CPoint pt)
    {
        GetTrendObject((TrendsHost*)((nint)b + 328)).OnPopupMenuPict((void*)b, pt);
    }
    internal static void ScrollScaleX(ScalePanel* b, bool bFromScroll)
    {
        // Forwards bFromScroll so the panels object at offset 308 can tell scroll-driven updates
        // from others.
        UpdateAxeScale((CTndVO_Panels*)*(int*)((nint)b + 308), bFromScroll);
    }
    internal static bool MoveAxeScale(ScalePanel* b, uint moveType, int nShift)
    {
        ScalePanel* c;
        // The +304 adjustment is applied only to a non-null b, so a null panel stays null rather
        // than becoming address 304.
        if (b != null)
        {
            c = (ScalePanel*)((nint)b + 304);
        }
        else
        {
            c = (ScalePanel*)((void*)0);
        }
        bool e = ShiftAxeScale((CTndVO_Panels*)*(int*)((nint)b + 308), (ITndVO_Panel*)c, moveType, nShift);
        return e;
    }
    internal static int OnSetFocusMessage(ScalePanel* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        // WM_SETFOCUS and WM_MOUSEACTIVATE handling both raise the same focus-changed notification
        // and return 0.
        GetTrendObject((TrendsHost*)((nint)b + 328)).TrendsPanelFocusChanged((void*)b);
        int c = 0;
        return c;
    }
    internal static int OnMouseActivateMessage(ScalePanel* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        GetTrendObject((TrendsHost*)((nint)b + 328)).TrendsPanelFocusChanged((void*)b);
        int c = 0;
        return c;
    }
    internal static TExtremum* CopyExtremumRange(NativeInterop.ExtremumVector* b, NativeInterop.ExtremumIterator _First, NativeInterop.ExtremumIterator _Last, TExtremum* _Ptr)
    {
        // Copy-constructs the elements of [_First, _Last) into raw memory at _Ptr with the
        // vector's allocator helper at offset 8, and returns the address just past the last copy;
        // CopyExtremumPtrs does the same for a plain pointer range.
        TExtremum* c = UninitializedCopyIterators(_First, _Last, _Ptr, (NativeInterop.AssignForwarderC*)((nint)b + 8));
        return c;
    }
    internal static TExtremum* CopyExtremumPtrs(NativeInterop.ExtremumVector* b, TExtremum* _First, TExtremum* _Last, TExtremum* _Ptr)
    {
        TExtremum* c = UninitializedCopyPtrs(_First, _Last, _Ptr, (NativeInterop.AssignForwarderC*)((nint)b + 8));
        return c;
    }
    /// <summary>
    /// The cursor wrapper and OwnedPtr both start empty with a zero pointer, and their Destroy
    /// methods leave release to the matching Free routine.
    /// </summary>
    internal static ATL.TileLineCursorPtr* InitTileLineCursorPtr(ATL.TileLineCursorPtr* b)
    {
        *(int*)b = 0;
        return b;
    }
    internal static void DestroyTileLineCursorPtr(ATL.TileLineCursorPtr* b)
    {
        FreeTileLineCursorPtr(b);
    }
    internal static ATL.OwnedPtr* InitOwnedPtr(ATL.OwnedPtr* b)
    {
        *(int*)b = 0;
        return b;
    }
    internal static void DestroyOwnedPtr(ATL.OwnedPtr* b)
    {
        FreeOwnedPtr(b);
    }
    internal static void SetPanelName(PictPanel* b, ATL.NativeCopyHelper* value)
    {
        // Assigns into the string object embedded at offset 36 of the picture panel.
        AssignString((ATL.NativeCopyHelper*)((nint)b + 36), value);
    }
    /// <summary>
    /// Stores p as the held undo/redo operation.
    /// </summary>
    internal static ATL.UndoRedoOpPtr* InitUndoRedoOpPtr(ATL.UndoRedoOpPtr* b, ScalePanel.CScaleUndoRedoOp* p)
    {
        *(int*)b = (int)p;
        return b;
    }
    internal static void DestroyUndoRedoOpPtr(ATL.UndoRedoOpPtr* b)
    {
        FreeUndoRedoOpPtr(b);
    }
    internal static ScalePanel.CScaleUndoRedoOp* GetUndoRedoOp(ATL.UndoRedoOpPtr* b)
    {
        var c = (ScalePanel.CScaleUndoRedoOp*)*(int*)b;
        return c;
    }
    /// <summary>
    /// Returns the held operation and zeroes the field, leaving the wrapper empty.
    /// </summary>
    internal static ScalePanel.CScaleUndoRedoOp* DetachUndoRedoOp(ATL.UndoRedoOpPtr* b)
    {
        ScalePanel.CScaleUndoRedoOp* c;
        var e = (ScalePanel.CScaleUndoRedoOp*)*(int*)b;
        *(int*)b = 0;
        c = e;
        return c;
    }
    internal static ATL.ChildWindow* InitChildWindow(ATL.ChildWindow* b)
    {
        InitWindowBase((ATL.WindowBase*)b);
        return b;
    }
    internal static void PrepareUndoData(ScalePanel.CScaleUndoRedoOp* b)
    {
        // An undo/redo operation holds four 72-byte CScaleAxeData blocks: the undo pair at offsets
        // 8 and 80 and the redo pair at 152 and 224. Each Prepare method fills one pair.
        PrepareScaleAxeData((CScaleAxeData*)((nint)b + 8));
        PrepareScaleAxeData((CScaleAxeData*)((nint)b + 80));
    }
    internal static void PrepareRedoData(ScalePanel.CScaleUndoRedoOp* b)
    {
        PrepareScaleAxeData((CScaleAxeData*)((nint)b + 152));
        PrepareScaleAxeData((CScaleAxeData*)((nint)b + 224));
    }
    internal static void ApplyUndo(ScalePanel.CScaleUndoRedoOp* b)
    {
        // Undo and redo pass the same int from offset 4 and differ only in which pair of data
        // blocks is applied.
        ApplyScaleAxeData(*(int*)((nint)b + 4), (CScaleAxeData*)((nint)b + 8), (CScaleAxeData*)((nint)b + 80));
    }
    internal static void ApplyRedo(ScalePanel.CScaleUndoRedoOp* b)
    {
        ApplyScaleAxeData(*(int*)((nint)b + 4), (CScaleAxeData*)((nint)b + 152), (CScaleAxeData*)((nint)b + 224));
    }
    internal static TExtremum* UncheckExtremumIterator(NativeInterop.ExtremumIterator* _It)
    {
        TExtremum* b;
        NativeInterop._Different_checked_iterator_base_type_tag c = default;
        // Overload resolution on the tag selects UncheckIterator, which returns the raw element
        // pointer stored at offset 4 of the iterator.
        b = UncheckIterator(_It, c);
        return b;
    }
    internal static TExtremum* GetValueTypePtr(NativeInterop.ExtremumIterator b)
    {
        TExtremum* c = (TExtremum*)((void*)0);
        return c;
    }
    internal static TExtremum* UncheckPointer(TExtremum** _It)
    {
        TExtremum* b;
        NativeInterop._Unchanged_checked_iterator_base_type_tag c = default;
        // The tag overload simply dereferences _It and returns the element pointer unchanged.
        b = UncheckPointer(_It, c);
        return b;
    }
    internal static NativeInterop.random_access_iterator_tag* GetIteratorCategory(NativeInterop.random_access_iterator_tag* b, TExtremum** c, TExtremum** e)
    {
        NativeInterop.random_access_iterator_tag* h = b;
        return h;
    }
    internal static NativeInterop._Undefined_move_tag GetMoveCategory(TExtremum** b)
    {
        NativeInterop._Undefined_move_tag c, e = default;
        c = e;
        return c;
    }
    internal static void DestroyUndoRedoOp(ScalePanel.CScaleUndoRedoOp* b)
    {
        DestroyBaseUndoRedoOp((CTndVO_BaseUndoRedoOp*)b);
    }
    internal static void ConstructExtremum(NativeInterop.AssignForwarderC* b, TExtremum* _Ptr, TExtremum* _Val)
    {
        ConstructExtremumCopy(_Ptr, _Val);
    }
    internal static TExtremum* UncheckIterator(NativeInterop.ExtremumIterator* _It, NativeInterop._Different_checked_iterator_base_type_tag __unnamed001)
    {
        TExtremum* b = GetIteratorPtr(_It);
        return b;
    }
    internal static int* GetDistanceTypePtr(TExtremum* b)
    {
        int* c = (int*)((void*)0);
        return c;
    }
    internal static TExtremum* UninitializedMoveExtremums(TExtremum* _First, TExtremum* _Last, TExtremum* _Dest, NativeInterop.AssignForwarderC* _Al, NativeInterop._Undefined_move_tag __unnamed004, NativeInterop._Range_checked_iterator_tag __unnamed005)
    {
        // With the undefined-move tag, a move is carried out as an uninitialized copy; the source
        // elements are left as they were.
        TExtremum* b = UninitializedCopyExtremums(_First, _Last, _Dest, _Al);
        return b;
    }
    internal static TExtremum* UncheckPointer(TExtremum** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        TExtremum* b = (TExtremum*)*(int*)_It;
        return b;
    }
    internal static TExtremum* GetIteratorPtr(NativeInterop.ExtremumIterator* b)
    {
        TExtremum* c = (TExtremum*)*(int*)((nint)b + 4);
        return c;
    }
    internal static TExtremum* GetExtremumValueTypePtr(TExtremum* b)
    {
        var c = (TExtremum*)((void*)0);
        return c;
    }
    internal static void SortExtremumHeap(TExtremum* _First, TExtremum* _Last)
    {
        // Precondition: [_First, _Last) is already a heap. Each pass pops the top element to the
        // end and shrinks the range by one element until one element remains, so 4 elements take 3
        // pops.
        while (1 < ((nint)_Last - (nint)_First) / sizeof(TExtremum))
        {
            PopExtremumHeap(_First, _Last);
            _Last = (TExtremum*)((nint)_Last - sizeof(TExtremum));
        }
    }
    internal static double GetLabelCoordX(CLabel* b)
    {
        // The label's X coordinate is a double at offset 8.
        double c = *(double*)((nint)b + 8);
        return c;
    }
    internal static CPanelOptions* GetPictOptions(CPict* b)
    {
        // A CPict keeps its options pointer at offset 72, the composite-update flag at 76 and the
        // copy-axes byte at 78.
        CPanelOptions* c = (CPanelOptions*)*(int*)((nint)b + 72);
        return c;
    }
    internal static bool IsUpdateComposite(CPict* b)
    {
        bool c = *(bool*)((nint)b + 76);
        return c;
    }
    internal static void SetUpdateComposite(CPict* b, bool fValue)
    {
        *(bool*)((nint)b + 76) = fValue;
    }
    internal static bool IsCopyAxes(CPict* b)
    {
        bool c = *(byte*)((nint)b + 78) != 0;
        return c;
    }
    internal static IPictAxeSetXY* GetAxeSetXY(CPictXY* b)
    {
        IPictAxeSetXY* c = (IPictAxeSetXY*)*(int*)((nint)b + 124);
        return c;
    }
    internal static uint GetPenStyle(TndVO_AxeAttr* b, uint uStyle)
    {
        uint c = GetLogPenStyle((CLogPen*)((nint)b + 152), uStyle);
        return c;
    }
    internal static void InitMonthDuration()
    {
        // Must run after YearDuration is set; for example, a YearDuration of 360 gives a
        // MonthDuration of 30.
        MonthDuration = YearDuration / 12d;
    }
    internal static WTL.CSize* GetPictSize(CSimplePict* b)
    {
        // These getters return addresses of embedded fields spaced 8 bytes apart: size at 128,
        // offset at 136, minimum size at 144, maximum size at 152 and cell size at 160. Writing
        // through the result changes the picture directly.
        WTL.CSize* c = (WTL.CSize*)((nint)b + 128);
        return c;
    }
    internal static WTL.CPoint* GetPictOffset(CSimplePict* b)
    {
        WTL.CPoint* c = (WTL.CPoint*)((nint)b + 136);
        return c;
    }
    internal static WTL.CSize* GetPictMinSize(CSimplePict* b)
    {
        WTL.CSize* c = (WTL.CSize*)((nint)b + 144);
        return c;
    }
    internal static WTL.CSize* GetPictMaxSize(CSimplePict* b)
    {
        WTL.CSize* c = (WTL.CSize*)((nint)b + 152);
        return c;
    }
    internal static WTL.CSize* GetPictCellSize(CSimplePict* b)
    {
        WTL.CSize* c = (WTL.CSize*)((nint)b + 160);
        return c;
    }
    internal static void SetPictUpdateComposite(CTndVO_Pict* b, bool fValue)
    {
        // The flag is set on the picture itself and then reported to the owning panel at offset
        // 180, passing the picture pointer along with the value.
        SetUpdateComposite((CPict*)b, fValue);
        SetPanelComposite((PictPanel*)*(int*)((nint)b + 180), (void*)b, fValue);
    }
    internal static bool IsPictUpdateComposite(CTndVO_Pict* b)
    {
        int c;
        // True if either the picture's own flag or its panel reports composite update; the panel
        // is asked only when the picture's flag is false.
        if (!IsUpdateComposite((CPict*)b) && !IsPanelComposite((PictPanel*)*(int*)((nint)b + 180)))
        {
            c = 0;
        }
        else
        {
            c = 1;
        }
        bool e = c != 0;
        return e;
    }
    internal static IGrLineAttr* GetTrendsLineAttr(CTndVO_TrendsPict* b)
    {
        IGrLineAttr* c;
        // Trends pictures take line attribute A from the UI options at offset 184, while params
        // and histogram pictures take attribute B; all three return null when that options pointer
        // is zero.
        if (*(int*)((nint)b + 184) != 0)
        {
            c = (IGrLineAttr*)GetLineAttrA(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((nint)b + 184)));
        }
        else
        {
            c = (IGrLineAttr*)((void*)0);
        }
        return c;
    }
    internal static WTL.CSize* GetTrendsPictSize(CTndVO_TrendsPict* b, WTL.CSize* c)
    {
        // Fills the caller's c with the simple-picture size and returns c.
        GetSimplePictSize((CSimplePict*)b, c);
        WTL.CSize* e = c;
        return e;
    }
    internal static void SetParamsPict(CTndVO_TrendsPict* b, CTndVO_ParamsPict* pParamsPict)
    {
        *(int*)((nint)b + 192) = (int)pParamsPict;
    }
    internal static void SetHistogramPict(CTndVO_TrendsPict* b, CTndVO_HistogramPict* pHistogramPict)
    {
        *(int*)((nint)b + 196) = (int)pHistogramPict;
    }
    internal static void ClearExtEvents(CTndVO_TrendsPict* b)
    {
        // The count is read again on every pass but stays fixed, because entries are deleted in
        // place and not removed until the final clear.
        for (int c = 0; c < (int)GetEventInfoCount((NativeInterop.EventInfoVector*)((nint)b + 200)); c++)
        {
            var e = *GetEventInfoAt((NativeInterop.EventInfoVector*)((nint)b + 200), (uint)c);
            if (e != null)
            {
                // Null entries are skipped. Flag 1 both destroys an entry and frees its memory;
                // the vector is then cleared so no freed pointers remain in it.
                DeleteEventInfo(e, 1u);
            }
        }
        ClearEventInfos((NativeInterop.EventInfoVector*)((nint)b + 200));
    }
    internal static void* DeleteEventInfo(TExtEventInfo* b, uint c)
    {
        DestroyEventInfo(b);
        // Destruction always happens, and memory is freed only when bit 0 of c is set; c = 0
        // destroys the handle but keeps the block. The pointer is returned in both cases.
        if ((c & 1u) != 0u)
        {
            delete((void*)b);
        }
        void* e = (void*)b;
        return e;
    }
    internal static void DestroyEventInfo(TExtEventInfo* b)
    {
        // The GCHandle slot sits at offset 8 of each event info.
        FreeEventHandle((EventHandle*)((nint)b + 8));
    }
    internal static IGrLineAttr* GetParamsLineAttr(CTndVO_ParamsPict* b)
    {
        IGrLineAttr* c;
        if (*(int*)((nint)b + 184) != 0)
        {
            c = (IGrLineAttr*)GetLineAttrB(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((nint)b + 184)));
        }
        else
        {
            c = (IGrLineAttr*)((void*)0);
        }
        return c;
    }
    internal static void InstallParamsPict(CTndVO_ParamsPict* b)
    {
        *(sbyte*)((nint)b + 216) = 1;
        LayoutHistogram(b, (CTndVO_HistogramPict*)*(int*)((nint)b + 192), (WTL.CRect*)((nint)b + 200), true);
    }
    internal static WTL.CSize* GetParamsPictSize(CTndVO_ParamsPict* b, WTL.CSize* c)
    {
        GetSimplePictSize((CSimplePict*)b, c);
        WTL.CSize* e = c;
        return e;
    }
    internal static void SetHistogramPict(CTndVO_ParamsPict* b, CTndVO_HistogramPict* pHistogramPict)
    {
        *(int*)((nint)b + 192) = (int)pHistogramPict;
    }
    internal static IGrLineAttr* GetHistogramLineAttr(CTndVO_HistogramPict* b)
    {
        IGrLineAttr* c;
        if (*(int*)((nint)b + 184) != 0)
        {
            c = (IGrLineAttr*)GetLineAttrB(GetCurrentPictAttr((CTndVO_UIOptions*)*(int*)((nint)b + 184)));
        }
        else
        {
            c = (IGrLineAttr*)((void*)0);
        }
        return c;
    }
    internal static CGraph* GetGraphAt(CTndVO_HistogramPict* b, int nX, int nY)
    {
        // Returns the first graph regardless of nX and nY.
        CGraph* c = GetFirstGraph((CPict*)b);
        return c;
    }
    internal static WTL.CSize* GetHistogramPictSize(CTndVO_HistogramPict* b, WTL.CSize* c)
    {
        GetSimplePictSize((CSimplePict*)b, c);
        WTL.CSize* e = c;
        return e;
    }
    [DebuggerStepThrough]
    internal static void FreeEventHandle(EventHandle* b)
    {
        // Rebuilds the GCHandle from the int stored in the slot, frees it and zeroes the slot.
        // Converting a zero value throws InvalidOperationException, so each allocated handle must
        // be freed exactly once.
        IntPtr c = new IntPtr(*(int*)b);
        GCHandle e = (GCHandle)c;
        e.Free();
        *(int*)b = 0;
    }
    internal static ValueType GetEventTarget(EventHandle* b)
    {
        ValueType c;
        IntPtr e = new IntPtr(*(int*)b);
        GCHandle h = (GCHandle)e;
        // A null target yields null; a target that is not a boxed value type makes the cast throw
        // InvalidCastException.
        c = (ValueType)h.Target;
        return c;
    }
    internal static uint GetEventInfoCount(NativeInterop.EventInfoVector* b)
    {
        // Each element is a 4-byte pointer, so (last − first) >> 2 is the element count; first =
        // 1000 and last = 1012 give 3, and an empty vector gives 0.
        uint c = (uint)(*(int*)((nint)b + 16) - *(int*)((nint)b + 12) >> 2);
        return c;
    }
    internal static TExtEventInfo** GetEventInfoRef(NativeInterop.EventInfoVector* b, uint _Pos)
    {
        // _Pos must be below the current count. The element address is first + 4·_Pos, and
        // GetEventInfoAt performs the same checked computation.
        if (_Pos >= GetEventInfoCount(b))
        {
            _invalid_parameter_noinfo();
        }
        TExtEventInfo** c = (TExtEventInfo**)(*(int*)((nint)b + 12) + (int)(sizeof(int) * _Pos));
        return c;
    }
    internal static TExtEventInfo** GetEventInfoAt(NativeInterop.EventInfoVector* b, uint _Pos)
    {
        if (_Pos >= GetEventInfoCount(b))
        {
            _invalid_parameter_noinfo();
        }
        TExtEventInfo** c = (TExtEventInfo**)(*(int*)((nint)b + 12) + (int)(sizeof(int) * _Pos));
        return c;
    }
    internal static void DestroyTypedList(NativeInterop.TypedList* b)
    {
        DestroyTypedListBase((NativeInterop.TypedListBase*)b);
    }
    internal static uint GetEventInfoCapacity(NativeInterop.EventInfoVector* b)
    {
        int e;
        if (*(int*)((nint)b + 12) == 0)
        {
            e = 0;
        }
        else
        {
            // Capacity counts 4-byte slots from first to end of storage and is 0 when no storage
            // has been allocated.
            e = *(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2;
        }
        uint c = (uint)e;
        return c;
    }
    internal static NativeInterop.EventInfoIterator* EventInfosBegin(NativeInterop.EventInfoVector* b, NativeInterop.EventInfoIterator* c)
    {
        // The begin and end iterators are bound to the vector and start at the first pointer
        // (offset 12) and the last pointer (offset 16) respectively.
        ConstructIterator(c, (TExtEventInfo**)*(int*)((nint)b + 12), (NativeInterop._Container_base_aux*)b);
        NativeInterop.EventInfoIterator* e = c;
        return e;
    }
    internal static NativeInterop.EventInfoIterator* EventInfosEnd(NativeInterop.EventInfoVector* b, NativeInterop.EventInfoIterator* c)
    {
        ConstructIterator(c, (TExtEventInfo**)*(int*)((nint)b + 16), (NativeInterop._Container_base_aux*)b);
        NativeInterop.EventInfoIterator* e = c;
        return e;
    }
}
