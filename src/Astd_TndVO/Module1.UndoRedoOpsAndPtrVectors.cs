/*
 * Implements the undo, redo and destroy callbacks for chart edit operations held in raw native
 * structs, along with the helpers those callbacks use. GCHandle slots let native memory hold
 * references to list boxes, trend arrays, trends and check boxes. Offset-based accessors reach
 * into option blocks, and a small pointer-vector and iterator layer manages native arrays. The
 * native vectors here store their first and last element pointers as 32-bit ints at offsets 12 and
 * 16, keep end of storage at 20 where capacity matters, and pass the field at offset 8 to their
 * allocator helpers. Toggle undo applies the inverse of one recorded byte, while redo applies the
 * byte as stored.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
internal partial class Module1
{
    /// <summary>
    /// Restores the axis scaling that was in place before the operation. The axis selector at
    /// offset 4 is shared with redo, and the two axis data blocks at offsets 8 and 80 hold the
    /// prior state.
    /// </summary>
    internal unsafe static void ScaleUndo(AxisScaling.CScaleUndoRedoOp* b)
    {
        ApplyScale(*(int*)((nint)b + 4), (CScaleAxeData *)((nint)b + 8), (CScaleAxeData *)((nint)b + 80));
        return;
    }

    /// <summary>
    /// Reapplies the scaling that the operation produced. It uses the same axis selector at offset
    /// 4 as undo, but takes the pair of data blocks at offsets 152 and 224. Those blocks follow the
    /// undo pair with the same 72-byte spacing.
    /// </summary>
    internal unsafe static void ScaleRedo(AxisScaling.CScaleUndoRedoOp* b)
    {
        ApplyScale(*(int*)((nint)b + 4), (CScaleAxeData *)((nint)b + 152), (CScaleAxeData *)((nint)b + 224));
        return;
    }

    internal unsafe static void ScaleDestroy(AxisScaling.CScaleUndoRedoOp* b)
    {
        DestroyBaseOp((CTndVO_BaseUndoRedoOp*)b);
        return;
    }

    /// <summary>
    /// Splits the current scale range into 12 equal steps. For example, a range of 60 gives a step
    /// of 5. Call this again whenever s_scaleRange changes, or the step will no longer match the
    /// range.
    /// </summary>
    internal static void UpdateScaleStep()
    {
        s_scaleStep = s_scaleRange / (double)12;
        return;
    }

    /// <summary>
    /// The byte at offset 20 records the visibility that the operation set. Undo applies the
    /// opposite value, so a recorded 1 restores hidden and a recorded 0 restores visible.
    /// </summary>
    internal unsafe static void TrendsVisibleUndo(CTrendsVisibleUndoRedoOp* b)
    {
        byte c;

        if (*(byte*)((nint)b + 20) == 0)
        {
            c = 1;
        }
        else
        {
            c = 0;
        }
        ApplyTrendsVisible(b, c != 0);
        return;
    }

    /// <summary>
    /// Redo applies the recorded byte directly. This makes it the exact inverse of
    /// TrendsVisibleUndo for the same operation.
    /// </summary>
    internal unsafe static void TrendsVisibleRedo(CTrendsVisibleUndoRedoOp* b)
    {
        ApplyTrendsVisible(b, *(byte*)((nint)b + 20) != 0);
        return;
    }

    /// <summary>
    /// Resolves the three GCHandle slots in the operation (list box at offset 4, trend array at 8,
    /// check box at 12) and rebuilds the list. It then sets the check box so the control shows the
    /// state that was just applied. The handles must still be allocated when this runs.
    /// </summary>
    internal unsafe static void ShowUncheckedTrends(CTrendsShowUncheckedUndoRedoOp* b, [MarshalAs(UnmanagedType.U1)] bool bShow)
    {
        ShowUncheckedTrends(GetListBox((ListBoxHandle *)((nint)b + 4)), GetTrendArray((TrendArrayHandle *)((nint)b + 8)), bShow);
        GetCheckBox((CheckBoxHandle *)((nint)b + 12)).Checked = bShow;
        return;
    }

    /// <summary>
    /// Refills the list box from the trend array while keeping the user's place. The active and
    /// selected items are saved before Items.Clear and restored afterwards. If the selection comes
    /// back null, it falls back to the active item and then to the first row. BeginUpdate and
    /// EndUpdate bracket the rebuild.
    /// </summary>
    internal static void ShowUncheckedTrends(ElreRix.ListBoxExt ListBox, ElreRix.TrendBase[] Trends, [MarshalAs(UnmanagedType.U1)] bool bShow)
    {
        int a;
        ElreRix.TrendBase b;
        object c;
        object d;

        d = null;
        c = null;
        b = null;
        ListBox.BeginUpdate();
        d = ListBox.ActiveItem;
        c = ListBox.SelectedItem;
        ListBox.Items.Clear();
        for (a = 0; a < Trends.Length; a = a + 1)
        {
            b = Trends[a];
            // When bShow is true, every trend is added whatever its visibility. When bShow is
            // false, only trends with Visible set are added.
            if ((bShow && !b.Visible) || b.Visible)
            {
                ListBox.Items.Add(b);
            }
        }
        ListBox.ActiveItem = d;
        ListBox.SelectedItem = c;
        // The saved selection may resolve to null after the rebuild, so the active item is tried
        // next.
        if (ListBox.SelectedItem == null)
        {
            ListBox.SelectedItem = ListBox.ActiveItem;
        }
        // As a last resort, select the first row, but only when the list is not empty. An empty
        // list is left with no selection.
        if (ListBox.SelectedItem == null && ListBox.Items.Count > 0)
        {
            ListBox.SelectedIndex = 0;
        }
        ListBox.Invalidate(TListBoxDrawPart.All);
        ListBox.EndUpdate();
        return;
    }

    /// <summary>
    /// The byte at offset 16 records the show-unchecked state the operation set. Undo applies its
    /// inverse and redo applies it as stored.
    /// </summary>
    internal unsafe static void ShowUncheckedUndo(CTrendsShowUncheckedUndoRedoOp* b)
    {
        byte c;

        if (*(byte*)((nint)b + 16) == 0)
        {
            c = 1;
        }
        else
        {
            c = 0;
        }
        ShowUncheckedTrends(b, c != 0);
        return;
    }

    internal unsafe static void ShowUncheckedRedo(CTrendsShowUncheckedUndoRedoOp* b)
    {
        ShowUncheckedTrends(b, *(byte*)((nint)b + 16) != 0);
        return;
    }

    /// <summary>
    /// Finds the nearest visible trend, starting from the active row (a negative ActiveIndex counts
    /// as row 0). It first scans forward to the end of the list, then scans backward from the start
    /// row down to 0. It moves ActiveIndex to the match, or sets it to -1 and returns null when no
    /// visible trend exists. Example: rows [hidden, visible, hidden] with active row 2 find nothing
    /// going forward, then check row 2 and row 1 going backward, and return row 1.
    /// </summary>
    internal unsafe static ElreRix.TrendBase FindVisibleTrend(CTrendVisibleUndoRedoOp* b, ElreRix.ListBoxExt listBox)
    {
        int a;
        int c;
        int d;
        ElreRix.TrendBase e;
        ElreRix.TrendBase f;

        f = null;
        e = null;
        d = listBox.ActiveIndex;
        if (d < 0)
        {
            d = 0;
        }
        for (c = d; c < listBox.Items.Count; c = c + 1)
        {
            f = listBox.Items[c] as ElreRix.TrendBase;
            if (f != null && f.Visible)
            {
                listBox.ActiveIndex = c;
                return f;
            }
        }
        // The backward pass runs only when the scan did not start at row 0. A start at row 0 has
        // already covered the whole list going forward.
        if (d > 0)
        {
            for (a = d; 0 <= a; a = a - 1)
            {
                e = listBox.Items[a] as ElreRix.TrendBase;
                if (e != null && e.Visible)
                {
                    listBox.ActiveIndex = a;
                    return e;
                }
            }
        }
        listBox.ActiveIndex = -1;
        return null;
    }

    /// <summary>
    /// Makes the trend the active row and also selects that row. If the trend is not in Items,
    /// IndexOf returns -1, ActiveIndex becomes -1 and the selection is left unchanged.
    /// </summary>
    internal unsafe static void SelectTrend(CTrendVisibleUndoRedoOp* b, ElreRix.ListBoxExt listBox, ElreRix.TrendBase trend)
    {
        listBox.ActiveIndex = listBox.Items.IndexOf(trend);
        if (listBox.ActiveIndex >= 0)
        {
            listBox.SelectedIndex = listBox.ActiveIndex;
        }
        return;
    }

    /// <summary>
    /// Uses the same pattern as TrendsVisibleUndo, with the byte at offset 20 as the recorded
    /// visibility for a single trend. Undo passes its inverse to ApplyTrendVisible.
    /// </summary>
    internal unsafe static void TrendVisibleUndo(CTrendVisibleUndoRedoOp* b)
    {
        byte c;

        if (*(byte*)((nint)b + 20) == 0)
        {
            c = 1;
        }
        else
        {
            c = 0;
        }
        ApplyTrendVisible(b, c != 0);
        return;
    }

    internal unsafe static void TrendVisibleRedo(CTrendVisibleUndoRedoOp* b)
    {
        ApplyTrendVisible(b, *(byte*)((nint)b + 20) != 0);
        return;
    }

    internal unsafe static void ExtraLinesDestroy(CExtraLinesParamsUndoRedoOp* b)
    {
        DestroyBaseOp((CTndVO_BaseUndoRedoOp*)b);
        return;
    }

    /// <summary>
    /// Undo reapplies the extra-lines parameter block stored at offset 16, which holds the values
    /// from before the edit.
    /// </summary>
    internal unsafe static void ExtraLinesUndo(CExtraLinesParamsUndoRedoOp* b)
    {
        ApplyExtraLinesParams(b, (TExtraLinesParams *)((nint)b + 16), (TExtraLinesParams *)((nint)b + 16));
        return;
    }

    /// <summary>
    /// Redo reapplies the block at offset 48, which sits 32 bytes after the undo block and holds
    /// the values the edit produced.
    /// </summary>
    internal unsafe static void ExtraLinesRedo(CExtraLinesParamsUndoRedoOp* b)
    {
        ApplyExtraLinesParams(b, (TExtraLinesParams *)((nint)b + 48), (TExtraLinesParams *)((nint)b + 48));
        return;
    }

    /// <summary>
    /// Allocates a normal GCHandle for the list box and stores its value as a 32-bit int in the
    /// first field of the native slot. The handle keeps the control reachable until it is freed.
    /// GetListBox later turns that int back into the object.
    /// </summary>
    internal unsafe static ListBoxHandle *InitListBoxHandle(ListBoxHandle *b, ElreRix.ListBoxExt t)
    {
        IntPtr a;

        a = (IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)a.ToPointer();
        return b;
    }

    /// <summary>
    /// Rebuilds a GCHandle from the int stored in the slot and casts its Target. The slot must hold
    /// a handle from InitListBoxHandle that has not been freed.
    /// </summary>
    internal unsafe static ElreRix.ListBoxExt GetListBox(ListBoxHandle *b)
    {
        ElreRix.ListBoxExt a;
        IntPtr d;
        GCHandle e;
        d = new IntPtr(*(int*)b);
        e = (GCHandle)d;
        a = (ElreRix.ListBoxExt)e.Target;
        return a;
    }

    /// <summary>
    /// Works like InitListBoxHandle, but pins a reference to the trend array so native code can
    /// keep it. The handle stays allocated until FreeTrendArrayHandle runs.
    /// </summary>
    internal unsafe static TrendArrayHandle *InitTrendArrayHandle(TrendArrayHandle *b, ElreRix.TrendBase[] t)
    {
        IntPtr a;

        a = (IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)a.ToPointer();
        return b;
    }

    /// <summary>
    /// Frees the handle and then zeroes the slot. The zero marks the slot as released, so the old
    /// handle value is not left behind for later use.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal unsafe static void FreeTrendArrayHandle(TrendArrayHandle *b)
    {
        IntPtr a;
        GCHandle c;

        a = new IntPtr(*(int*)b);
        c = (GCHandle)a;
        c.Free();
        *(int*)b = 0;
        return;
    }

    /// <summary>
    /// Resolves the stored handle back to the trend array. GetTrendArrayValue resolves it the same
    /// way.
    /// </summary>
    internal unsafe static ElreRix.TrendBase[] GetTrendArray(TrendArrayHandle *b)
    {
        ElreRix.TrendBase[] a;
        IntPtr d;
        GCHandle e;
        d = new IntPtr(*(int*)b);
        e = (GCHandle)d;
        a = (ElreRix.TrendBase[])e.Target;
        return a;
    }

    internal unsafe static ElreRix.TrendBase[] GetTrendArrayValue(TrendArrayHandle *b)
    {
        ElreRix.TrendBase[] a;
        IntPtr d;
        GCHandle e;
        d = new IntPtr(*(int*)b);
        e = (GCHandle)d;
        a = (ElreRix.TrendBase[])e.Target;
        return a;
    }

    /// <summary>
    /// Allocates a handle whose target is null. This gives the slot a valid handle that SetTrend
    /// can point at a trend later without allocating again.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal unsafe static TrendHandle *InitTrendHandle(TrendHandle *b)
    {
        IntPtr a;

        a = (IntPtr)GCHandle.Alloc(null);
        *(int*)b = (int)a.ToPointer();
        return b;
    }

    internal unsafe static TrendHandle *InitTrendHandle(TrendHandle *b, ElreRix.TrendBase t)
    {
        IntPtr a;

        a = (IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)a.ToPointer();
        return b;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    internal unsafe static void FreeTrendHandle(TrendHandle *b)
    {
        IntPtr a;
        GCHandle c;

        a = new IntPtr(*(int*)b);
        c = (GCHandle)a;
        c.Free();
        *(int*)b = 0;
        return;
    }

    /// <summary>
    /// Retargets the existing handle in place instead of allocating a new one. The int stored in
    /// the slot therefore stays the same, and the handle must already exist.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough()]
    internal unsafe static TrendHandle *SetTrend(TrendHandle *b, ElreRix.TrendBase t)
    {
        TrendHandle *a;
        IntPtr d;
        GCHandle e;
        d = new IntPtr(*(int*)b);
        e = (GCHandle)d;
        e.Target = t;
        a = b;
        return a;
    }

    /// <summary>
    /// Returns the trend currently targeted by the slot's handle. The result is null if the handle
    /// was created by the one-argument InitTrendHandle and never set.
    /// </summary>
    internal unsafe static ElreRix.TrendBase GetTrend(TrendHandle *b)
    {
        ElreRix.TrendBase a;
        IntPtr d;
        GCHandle e;
        d = new IntPtr(*(int*)b);
        e = (GCHandle)d;
        a = (ElreRix.TrendBase)e.Target;
        return a;
    }

    internal unsafe static ElreRix.TrendBase GetTrendValue(TrendHandle *b)
    {
        ElreRix.TrendBase a;
        IntPtr d;
        GCHandle e;
        d = new IntPtr(*(int*)b);
        e = (GCHandle)d;
        a = (ElreRix.TrendBase)e.Target;
        return a;
    }

    /// <summary>
    /// Stores a GCHandle to the check box in the slot in the same way as the other Init*Handle
    /// methods. It must be paired with FreeCheckBoxHandle to release the handle.
    /// </summary>
    internal unsafe static CheckBoxHandle *InitCheckBoxHandle(CheckBoxHandle *b, System.Windows.Forms.CheckBox t)
    {
        IntPtr a;

        a = (IntPtr)GCHandle.Alloc(t);
        *(int*)b = (int)a.ToPointer();
        return b;
    }

    [System.Diagnostics.DebuggerStepThrough()]
    internal unsafe static void FreeCheckBoxHandle(CheckBoxHandle *b)
    {
        IntPtr a;
        GCHandle c;

        a = new IntPtr(*(int*)b);
        c = (GCHandle)a;
        c.Free();
        *(int*)b = 0;
        return;
    }

    internal unsafe static System.Windows.Forms.CheckBox GetCheckBox(CheckBoxHandle *b)
    {
        System.Windows.Forms.CheckBox a;
        IntPtr d;
        GCHandle e;
        d = new IntPtr(*(int*)b);
        e = (GCHandle)d;
        a = (System.Windows.Forms.CheckBox)e.Target;
        return a;
    }

    /// <summary>
    /// The cursor options block is embedded in the user attribute struct at offset 32. The print
    /// parameters are at 152 and the label parameters at 172.
    /// </summary>
    internal unsafe static TCursorOptions *GetCursorOptions(TndVO_UserAttr *b)
    {
        TCursorOptions *a;

        a = (TCursorOptions *)((nint)b + 32);
        return a;
    }

    internal unsafe static TPrintParams *GetPrintParams(TndVO_UserAttr *b)
    {
        TPrintParams *a;

        a = (TPrintParams *)((nint)b + 152);
        return a;
    }

    internal unsafe static TLabelParams *GetLabelParams(TndVO_UserAttr *b)
    {
        TLabelParams *a;

        a = (TLabelParams *)((nint)b + 172);
        return a;
    }

    /// <summary>
    /// Destroys both picture attribute blocks, the one at offset 2192 and the one at offset 4120.
    /// GetPictAttr chooses between these same two blocks.
    /// </summary>
    internal unsafe static void DestroyPictAttrs(CTndVO_UIOptions *b)
    {
        DestroyPictAttr((TndVO_PictAttr *)((nint)b + 2192));
        DestroyPictAttr((TndVO_PictAttr *)((nint)b + 4120));
        return;
    }

    /// <summary>
    /// Copies the four level strings into consecutive 4-byte string slots at offsets 6060, 6064,
    /// 6068 and 6072, in the order high warning, low warning, high alarm, low alarm.
    /// </summary>
    internal unsafe static void SetWarningLevels(CTndVO_UIOptions *b, NativeCopyHelper *sHighWarningLevel, NativeCopyHelper *sLowWarningLevel, NativeCopyHelper *sHighAlarmLevel, NativeCopyHelper *sLowAlarmLevel)
    {
        AssignString((NativeCopyHelper *)((nint)b + 6060), sHighWarningLevel);
        AssignString((NativeCopyHelper *)((nint)b + 6064), sLowWarningLevel);
        AssignString((NativeCopyHelper *)((nint)b + 6068), sHighAlarmLevel);
        AssignString((NativeCopyHelper *)((nint)b + 6072), sLowAlarmLevel);
        return;
    }

    /// <summary>
    /// Reaches the label parameters through the user attribute struct. GetUICursorOptions and
    /// GetUIPrintParams reach their blocks the same way.
    /// </summary>
    internal unsafe static TLabelParams *GetUILabelParams(CTndVO_UIOptions *b)
    {
        TLabelParams *a;

        a = GetLabelParams(GetTndUserAttr(b));
        return a;
    }

    internal unsafe static TCursorOptions *GetUICursorOptions(CTndVO_UIOptions *b)
    {
        TCursorOptions *a;

        a = GetCursorOptions(GetTndUserAttr(b));
        return a;
    }

    internal unsafe static TExtremumParams *GetExtremumParams(CTndVO_UIOptions *b)
    {
        TExtremumParams *a;

        a = (TExtremumParams *)((nint)b + 6048);
        return a;
    }

    /// <summary>
    /// A device attribute type of 0 selects the picture attribute block at offset 2192. Any other
    /// value selects the block at 4120.
    /// </summary>
    internal unsafe static IPictAttr *GetPictAttr(CTndVO_UIOptions *b)
    {
        IPictAttr *a;

        if (GetDeviceAttrType((CUIOptions *)b) == 0)
        {
            a = (IPictAttr *)((nint)b + 2192);
        }
        else
        {
            a = (IPictAttr *)((nint)b + 4120);
        }
        return a;
    }

    internal unsafe static TPrintParams *GetUIPrintParams(CTndVO_UIOptions *b)
    {
        TPrintParams *a;

        a = GetPrintParams(GetTndUserAttr(b));
        return a;
    }

    internal unsafe static void ShowUIOptions(CTndVO_UIOptions *b, [MarshalAs(UnmanagedType.U1)] bool fModal)
    {
        return;
    }

    /// <summary>
    /// Reports whether the pointer vector embedded at offset 6080 holds at least one element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool HasItems(CTndVO_UIOptions *b)
    {
        int c;
        bool a;

        if (PtrVectorSize((NativeInterop.PtrVector *)((nint)b + 6080)) > 0u)
        {
            c = 1;
        }
        else
        {
            c = 0;
        }
        a = c != 0;
        return a;
    }

    /// <summary>
    /// Builds an iterator positioned at the vector's first element (offset 12) and bound to the
    /// vector. The iterator is written into c, and c is returned.
    /// </summary>
    internal unsafe static NativeInterop.PtrVectorIterator *PtrVectorBegin(NativeInterop.PtrVector *b, NativeInterop.PtrVectorIterator *c)
    {
        NativeInterop.PtrVectorIterator *a;

        InitPtrIterator(c, (void **)*(int*)((nint)b + 12), (NativeInterop._Container_base_aux *)b);
        a = c;
        return a;
    }

    /// <summary>
    /// Computes the element count as the byte distance from first to last, shifted right by 2 for
    /// 4-byte pointers. For example, first at 1000 and last at 1016 give 16 &gt;&gt; 2 = 4
    /// elements.
    /// </summary>
    internal unsafe static uint PtrVectorSize(NativeInterop.PtrVector *b)
    {
        uint a;

        a = (uint)(*(int*)((nint)b + 16) - *(int*)((nint)b + 12) >> 2);
        return a;
    }

    /// <summary>
    /// Checks the index against PtrVectorSize before computing the slot address as first + _Pos *
    /// 4. For example, _Pos 3 in a 4-element vector gives first + 12.
    /// </summary>
    internal unsafe static void **PtrVectorAt(NativeInterop.PtrVector *b, uint _Pos)
    {
        void **a;

        if (_Pos >= PtrVectorSize(b))
        {
            _invalid_parameter_noinfo();
        }
        a = (void **)(*(int*)((nint)b + 12) + (int)(_Pos * 4u));
        return a;
    }

    internal unsafe static void DestroyVector1(NativeInterop.VectorBase1 *b)
    {
        DestroyVectorValue1((NativeInterop.VectorValue1 *)b);
        return;
    }

    internal unsafe static void DestroyVector2(NativeInterop.VectorBase2 *b)
    {
        DestroyVectorValue2((NativeInterop.VectorValue2 *)b);
        return;
    }

    internal unsafe static void DestroyVector3(NativeInterop.VectorBase3 *b)
    {
        DestroyVectorValue3((NativeInterop.VectorValue3 *)b);
        return;
    }

    internal unsafe static void DestroyVector4(NativeInterop.VectorBase4 *b)
    {
        DestroyVectorValue4((NativeInterop.VectorValue4 *)b);
        return;
    }

    internal unsafe static void DestroyVector5(NativeInterop.VectorBase5 *b)
    {
        DestroyVectorValue5((NativeInterop.VectorValue5 *)b);
        return;
    }

    /// <summary>
    /// Releases the vector's storage. If a buffer exists, the elements in [first, last) are
    /// destroyed and then the whole capacity, (end - first) &gt;&gt; 2 elements, is deallocated.
    /// All three pointers are zeroed afterwards, so a second call sees first as 0 and does nothing.
    /// </summary>
    internal unsafe static void TidyUintVector(NativeInterop.UintVector *b)
    {
        if (*(int*)((nint)b + 12) != 0)
        {
            DestroyUintRange(b, (uint *)*(int*)((nint)b + 12), (uint *)*(int*)((nint)b + 16));
            DeallocateUints((NativeInterop.UintAllocator *)((nint)b + 8), (uint *)*(int*)((nint)b + 12), (uint)(*(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2));
        }
        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
        return;
    }

    internal unsafe static void TidyLabelCollection(NativeInterop.LabelCollection *b)
    {
        if (*(int*)((nint)b + 12) != 0)
        {
            DestroyLabelRange(b, (uint *)*(int*)((nint)b + 12), (uint *)*(int*)((nint)b + 16));
            DeallocateUintBuffer((NativeInterop.UintBufferAllocator *)((nint)b + 8), (uint *)*(int*)((nint)b + 12), (uint)(*(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2));
        }
        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
        return;
    }

    /// <summary>
    /// Follows the same tidy pattern with 16-byte elements, so the capacity is (end - first)
    /// &gt;&gt; 4. For example, 64 bytes of storage give 4 elements.
    /// </summary>
    internal unsafe static void TidyGraphParamsVector(NativeInterop.GraphParamsVector *b)
    {
        if (*(int*)((nint)b + 12) != 0)
        {
            DestroyGraphParamsRange(b, (TTndVO_GraphParams *)*(int*)((nint)b + 12), (TTndVO_GraphParams *)*(int*)((nint)b + 16));
            DeallocateGraphParams((NativeInterop.AssignForwarderH *)((nint)b + 8), (TTndVO_GraphParams *)*(int*)((nint)b + 12), (uint)(*(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 4));
        }
        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
        return;
    }

    /// <summary>
    /// Follows the same tidy pattern with 24-byte elements, so the capacity is computed by dividing
    /// by 24 instead of shifting. For example, 72 bytes of storage give 3 pens.
    /// </summary>
    internal unsafe static void TidyLogPenVector(NativeInterop.LogPenVector *b)
    {
        if (*(int*)((nint)b + 12) != 0)
        {
            DestroyLogPenRange(b, (CLogPen *)*(int*)((nint)b + 12), (CLogPen *)*(int*)((nint)b + 16));
            DeallocateLogPens((NativeInterop.AssignForwarderI *)((nint)b + 8), (CLogPen *)*(int*)((nint)b + 12), (uint)((*(int*)((nint)b + 20) - *(int*)((nint)b + 12)) / 24));
        }
        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
        return;
    }

    /// <summary>
    /// Returns 0 for a vector with no buffer. Otherwise it returns the number of 4-byte slots
    /// between first and end of storage.
    /// </summary>
    internal unsafe static uint PtrVectorCapacity(NativeInterop.PtrVector *b)
    {
        int c;
        uint a;

        if (*(int*)((nint)b + 12) == 0)
        {
            c = 0;
        }
        else
        {
            c = *(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2;
        }
        a = (uint)c;
        return a;
    }

    internal unsafe static NativeInterop.PtrVectorIterator *PtrVectorEnd(NativeInterop.PtrVector *b, NativeInterop.PtrVectorIterator *c)
    {
        NativeInterop.PtrVectorIterator *a;

        InitPtrIterator(c, (void **)*(int*)((nint)b + 16), (NativeInterop._Container_base_aux *)b);
        a = c;
        return a;
    }

    /// <summary>
    /// Allocates fresh storage for the vector. The pointers are reset before anything else, so a
    /// zero capacity returns false and leaves an empty vector. A capacity above PtrVectorMaxSize
    /// goes to ThrowLengthError. Otherwise last starts equal to first, and end is first + _Capacity
    /// * 4. For example, a capacity of 5 puts end 20 bytes past first.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool PtrVectorBuy(NativeInterop.PtrVector *b, uint _Capacity)
    {
        bool a;

        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
        if (_Capacity == 0u)
        {
            a = false;
        }
        else
        {
            if (PtrVectorMaxSize(b) < _Capacity)
            {
                ThrowLengthError();
            }
            else
            {
                *(int*)((nint)b + 12) = (int)AllocatePtrs((NativeInterop.AssignForwarderG *)((nint)b + 8), _Capacity);
                *(int*)((nint)b + 16) = *(int*)((nint)b + 12);
                *(int*)((nint)b + 20) = *(int*)((nint)b + 12) + (int)_Capacity * 4;
            }
            a = true;
        }
        return a;
    }

    internal unsafe static void PtrVectorDestroy(NativeInterop.PtrVector *b, void **_First, void **_Last)
    {
        DestroyRange(_First, _Last, (NativeInterop.AssignForwarderG *)((nint)b + 8));
        return;
    }

    /// <summary>
    /// Same tidy pattern for pointer elements. PtrVectorDestroy resolves to the scalar
    /// DestroyRange, then the block is deallocated and the pointers are zeroed.
    /// </summary>
    internal unsafe static void TidyPtrVector(NativeInterop.PtrVector *b)
    {
        if (*(int*)((nint)b + 12) != 0)
        {
            PtrVectorDestroy(b, (void **)*(int*)((nint)b + 12), (void **)*(int*)((nint)b + 16));
            DeallocatePtrs((NativeInterop.AssignForwarderG *)((nint)b + 8), (void **)*(int*)((nint)b + 12), (uint)(*(int*)((nint)b + 20) - *(int*)((nint)b + 12) >> 2));
        }
        *(int*)((nint)b + 12) = 0;
        *(int*)((nint)b + 16) = 0;
        *(int*)((nint)b + 20) = 0;
        return;
    }

    /// <summary>
    /// Writes _Count copies of the pointer value at _Val starting at _Ptr and returns the address
    /// just past them. For example, a count of 3 returns _Ptr + 12.
    /// </summary>
    internal unsafe static void **PtrVectorUninitializedFill(NativeInterop.PtrVector *b, void **_Ptr, uint _Count, void **_Val)
    {
        void **a;

        UninitializedFill(_Ptr, _Count, _Val, (NativeInterop.AssignForwarderG *)((nint)b + 8));
        a = (void **)((nint)_Ptr + (int)(_Count * 4u));
        return a;
    }

    internal unsafe static NativeInterop.AssignForwarderG *InitAllocator(NativeInterop.AssignForwarderG *b)
    {
        return b;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static NativeInterop.AssignForwarderG *InitAllocator(NativeInterop.AssignForwarderG *b, NativeInterop.AssignForwarderG *c)
    {
        return b;
    }

    internal unsafe static NativeInterop.PtrVectorIterator *InitPtrIterator(NativeInterop.PtrVectorIterator *b, void **_Ptr, NativeInterop._Container_base_aux *_Pvector)
    {
        InitConstIterator((NativeInterop.PtrVectorConstIterator *)b, _Ptr, _Pvector);
        return b;
    }

    /// <summary>
    /// Moves the iterator by _Off elements through the range-checked const iterator and returns the
    /// same iterator.
    /// </summary>
    internal unsafe static NativeInterop.PtrVectorIterator *AdvancePtrIterator(NativeInterop.PtrVectorIterator *b, int _Off)
    {
        NativeInterop.PtrVectorIterator *a;

        AdvanceConstIterator((NativeInterop.PtrVectorConstIterator *)b, _Off);
        a = b;
        return a;
    }

    internal unsafe static void DestroyUintRange(NativeInterop.UintVector *b, uint *_First, uint *_Last)
    {
        DestroyRange(_First, _Last, (NativeInterop.UintAllocator *)((nint)b + 8));
        return;
    }

    /// <summary>
    /// The element count argument is ignored, and the whole block is released with one delete. The
    /// other Deallocate* helpers below work the same way.
    /// </summary>
    internal unsafe static void DeallocateUints(NativeInterop.UintAllocator *b, uint *_Ptr, uint __unnamed001)
    {
        delete((void *)_Ptr);
        return;
    }

    internal unsafe static void DestroyLabelRange(NativeInterop.LabelCollection *b, uint *_First, uint *_Last)
    {
        DestroyRange(_First, _Last, (NativeInterop.UintBufferAllocator *)((nint)b + 8));
        return;
    }

    internal unsafe static void DeallocateUintBuffer(NativeInterop.UintBufferAllocator *b, uint *_Ptr, uint __unnamed001)
    {
        delete((void *)_Ptr);
        return;
    }

    internal unsafe static void DestroyGraphParamsRange(NativeInterop.GraphParamsVector *b, TTndVO_GraphParams *_First, TTndVO_GraphParams *_Last)
    {
        DestroyRange(_First, _Last, (NativeInterop.AssignForwarderH *)((nint)b + 8));
        return;
    }

    internal unsafe static void DeallocateGraphParams(NativeInterop.AssignForwarderH *b, TTndVO_GraphParams *_Ptr, uint __unnamed001)
    {
        delete((void *)_Ptr);
        return;
    }

    internal unsafe static void DestroyLogPenRange(NativeInterop.LogPenVector *b, CLogPen *_First, CLogPen *_Last)
    {
        DestroyRange(_First, _Last, (NativeInterop.AssignForwarderI *)((nint)b + 8));
        return;
    }

    internal unsafe static void DeallocateLogPens(NativeInterop.AssignForwarderI *b, CLogPen *_Ptr, uint __unnamed001)
    {
        delete((void *)_Ptr);
        return;
    }

    /// <summary>
    /// The limit comes from AllocatorMaxSize. PtrVectorBuy compares requested capacities against
    /// it.
    /// </summary>
    internal unsafe static uint PtrVectorMaxSize(NativeInterop.PtrVector *b)
    {
        uint a;

        a = AllocatorMaxSize((NativeInterop.AssignForwarderG *)((nint)b + 8));
        return a;
    }

    internal unsafe static void DeallocatePtrs(NativeInterop.AssignForwarderG *b, void **_Ptr, uint __unnamed001)
    {
        delete((void *)_Ptr);
        return;
    }

    /// <summary>
    /// Asks AllocateRaw for _Count pointer slots. PtrVectorBuy uses the result as the new first
    /// pointer.
    /// </summary>
    internal unsafe static void **AllocatePtrs(NativeInterop.AssignForwarderG *b, uint _Count)
    {
        void **a;

        a = AllocateRaw(_Count, 0);
        return a;
    }

    /// <summary>
    /// Accepts a pointer only if it lies between the container's first and last pointers, with both
    /// ends included. This lets an end iterator equal to last pass the check. A null container or
    /// an out-of-range pointer triggers _invalid_parameter_noinfo. The iterator then records the
    /// container and stores the position at offset 4.
    /// </summary>
    internal unsafe static NativeInterop.PtrVectorConstIterator *InitConstIterator(NativeInterop.PtrVectorConstIterator *b, void **_Ptr, NativeInterop._Container_base_aux *_Pvector)
    {
        InitRandomAccessIteratorBase((NativeInterop.RandomAccessIteratorBase *)b);
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)(nint)_Ptr || (nuint)(nint)_Ptr > (uint)(*(int*)((nint)_Pvector + 16)))
        {
            _invalid_parameter_noinfo();
        }
        AdoptContainer((NativeInterop._Iterator_base_aux *)b, _Pvector);
        *(int*)((nint)b + 4) = (int)_Ptr;
        return b;
    }

    /// <summary>
    /// The target position must stay within [first, last] of the owning container. For example,
    /// with the iterator 8 bytes past first and _Off of -3, the target is 4 bytes before first,
    /// which triggers _invalid_parameter_noinfo. The comparisons use unsigned values.
    /// </summary>
    internal unsafe static NativeInterop.PtrVectorConstIterator *AdvanceConstIterator(NativeInterop.PtrVectorConstIterator *b, int _Off)
    {
        NativeInterop.PtrVectorConstIterator *a;

        if (!HasContainer((NativeInterop._Iterator_base_aux *)b))
        {
            _invalid_parameter_noinfo();
        }
        if ((uint)(*(int*)((nint)b + 4) + _Off * 4) > (uint)(*(int*)((nint)GetContainer((NativeInterop._Iterator_base_aux *)b) + 16)) || (uint)(*(int*)((nint)b + 4) + _Off * 4) < (uint)(*(int*)((nint)GetContainer((NativeInterop._Iterator_base_aux *)b) + 12)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((nint)b + 4) = *(int*)((nint)b + 4) + _Off * 4;
        a = b;
        return a;
    }

    /// <summary>
    /// Both iterators must belong to the same container. The result is the byte gap shifted right
    /// by 2. For example, positions 12 bytes apart give 3.
    /// </summary>
    internal unsafe static int IteratorDifference(NativeInterop.PtrVectorConstIterator *b, NativeInterop.PtrVectorConstIterator *_Right)
    {
        int a;

        if (!HasContainer((NativeInterop._Iterator_base_aux *)b) || !SameContainer((NativeInterop._Iterator_base_aux *)b, (NativeInterop._Iterator_base_aux *)_Right))
        {
            _invalid_parameter_noinfo();
        }
        a = *(int*)((nint)b + 4) - *(int*)((nint)_Right + 4) >> 2;
        return a;
    }

    internal unsafe static NativeInterop.RandomAccessIteratorBase *InitRandomAccessIteratorBase(NativeInterop.RandomAccessIteratorBase *b)
    {
        InitIteratorBase((NativeInterop.IteratorBase *)b);
        return b;
    }

    internal unsafe static NativeInterop.IteratorBase *InitIteratorBase(NativeInterop.IteratorBase *b)
    {
        InitIteratorBaseAux((NativeInterop._Iterator_base_aux *)b);
        return b;
    }

    /// <summary>
    /// Returns the fixed limit 1073741823 (the else branch is never reached because the constant is
    /// positive). With this limit, PtrVectorBuy accepts a capacity of 1073741823 and rejects
    /// 1073741824.
    /// </summary>
    internal unsafe static uint AllocatorMaxSize(NativeInterop.AssignForwarderG *b)
    {
        uint c;
        uint a;
        uint d;

        c = 1073741823u;
        if (0u < c)
        {
            d = c;
        }
        else
        {
            d = 1u;
        }
        a = d;
        return a;
    }

    /// <summary>
    /// Moves pointers into uninitialized storage. Because the move tag is undefined, this becomes a
    /// plain copy through UninitializedCopy.
    /// </summary>
    internal unsafe static void **PtrVectorUninitializedMove(NativeInterop.PtrVector *b, void **_First, void **_Last, void **_Ptr)
    {
        void **a;

        a = UninitializedMove(_First, _Last, _Ptr, (NativeInterop.AssignForwarderG *)((nint)b + 8));
        return a;
    }

    internal unsafe static NativeInterop.Functor *InitFunctor(NativeInterop.Functor *b, NativeInterop.AssignForwarderG *c)
    {
        return b;
    }

    /// <summary>
    /// Calls the tagged overload, which returns the raw pointer held in the iterator slot.
    /// </summary>
    internal unsafe static void **CheckedBase(void ***_It)
    {
        void **a;
        NativeInterop._Unchanged_checked_iterator_base_type_tag b;

        a = CheckedBase(_It, b);
        return a;
    }

    internal unsafe static NativeInterop.random_access_iterator_tag *IteratorCategory(NativeInterop.random_access_iterator_tag *b, void ***c, void ***d)
    {
        NativeInterop.random_access_iterator_tag *a;

        a = b;
        return a;
    }

    /// <summary>
    /// These category helpers only return a default tag value. Overloads of DestroyRange,
    /// UninitializedFill and the copy routines are chosen by tag type, with scalar tags for
    /// pointers and uints and nonscalar tags for graph params and log pens.
    /// </summary>
    internal unsafe static NativeInterop._Scalar_ptr_iterator_tag PtrCategory(void ***b, void ***c)
    {
        NativeInterop._Scalar_ptr_iterator_tag a;
        NativeInterop._Scalar_ptr_iterator_tag d;

        a = d;
        return a;
    }

    /// <summary>
    /// Copies count = (last - first) &gt;&gt; 2 pointers forward with memmove_s, which copes with
    /// overlapping ranges. It returns the destination end. For example, 3 pointers copied to D
    /// return D + 12. An empty range copies nothing and returns _Dest.
    /// </summary>
    internal unsafe static void **CopyPtrs(void **_First, void **_Last, void **_Dest, NativeInterop.random_access_iterator_tag __unnamed003, NativeInterop._Scalar_ptr_iterator_tag __unnamed004, NativeInterop._Range_checked_iterator_tag __unnamed005)
    {
        int c;
        void **a;
        void **b;

        c = (int)((nint)_Last - (nint)_First >> 2);
        b = (void **)((nint)_Dest + c * 4);
        if (c > 0)
        {
            memmove_s((void *)_Dest, (uint)(c * 4), (void *)_First, (uint)(c * 4));
        }
        a = b;
        return a;
    }

    /// <summary>
    /// Pointer elements need no per-element cleanup, so this overload does nothing. The uint and
    /// uint-buffer overloads below behave the same way.
    /// </summary>
    internal unsafe static void DestroyRange(void **_First, void **_Last, NativeInterop.AssignForwarderG *_Al, NativeInterop._Scalar_ptr_iterator_tag __unnamed003)
    {
        return;
    }

    internal unsafe static void UninitializedFill(void **_First, uint _Count, void **_Val, NativeInterop.AssignForwarderG *__unnamed003, NativeInterop._Scalar_ptr_iterator_tag __unnamed004, NativeInterop._Range_checked_iterator_tag __unnamed005)
    {
        FillN(_First, _Count, _Val);
        return;
    }

    internal unsafe static NativeInterop._Scalar_ptr_iterator_tag UintPtrCategory(uint **b, uint **c)
    {
        NativeInterop._Scalar_ptr_iterator_tag a;
        NativeInterop._Scalar_ptr_iterator_tag d;

        a = d;
        return a;
    }

    internal unsafe static void DestroyRange(uint *_First, uint *_Last, NativeInterop.UintAllocator *_Al, NativeInterop._Scalar_ptr_iterator_tag __unnamed003)
    {
        return;
    }

    internal unsafe static NativeInterop._Scalar_ptr_iterator_tag UintBufferPtrCategory(uint **b, uint **c)
    {
        NativeInterop._Scalar_ptr_iterator_tag a;
        NativeInterop._Scalar_ptr_iterator_tag d;

        a = d;
        return a;
    }

    internal unsafe static void DestroyRange(uint *_First, uint *_Last, NativeInterop.UintBufferAllocator *_Al, NativeInterop._Scalar_ptr_iterator_tag __unnamed003)
    {
        return;
    }

    internal unsafe static NativeInterop._Nonscalar_ptr_iterator_tag GraphParamsPtrCategory(TTndVO_GraphParams **b, TTndVO_GraphParams **c)
    {
        NativeInterop._Nonscalar_ptr_iterator_tag a;
        NativeInterop._Nonscalar_ptr_iterator_tag d;

        a = d;
        return a;
    }

    /// <summary>
    /// Walks the range in 16-byte steps and destroys each element through the allocator. Memory is
    /// released separately by DeallocateGraphParams.
    /// </summary>
    internal unsafe static void DestroyRange(TTndVO_GraphParams *_First, TTndVO_GraphParams *_Last, NativeInterop.AssignForwarderH *_Al, NativeInterop._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            AllocatorDestroy(_Al, _First);
            _First = (TTndVO_GraphParams *)((nint)_First + 16);
        }
        return;
    }

    internal unsafe static NativeInterop._Nonscalar_ptr_iterator_tag LogPenPtrCategory(CLogPen **b, CLogPen **c)
    {
        NativeInterop._Nonscalar_ptr_iterator_tag a;
        NativeInterop._Nonscalar_ptr_iterator_tag d;

        a = d;
        return a;
    }

    /// <summary>
    /// Walks the range in 24-byte steps and destroys each pen in place. Freeing the block is left
    /// to DeallocateLogPens.
    /// </summary>
    internal unsafe static void DestroyRange(CLogPen *_First, CLogPen *_Last, NativeInterop.AssignForwarderI *_Al, NativeInterop._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            AllocatorDestroy(_Al, _First);
            _First = (CLogPen *)((nint)_First + 24);
        }
        return;
    }

    /// <summary>
    /// Copies the 32-bit pointer value at _Val into every slot of [_First, _Last).
    /// </summary>
    internal unsafe static void FillRange(void **_First, void **_Last, void **_Val)
    {
        while (_First != _Last)
        {
            *(int*)_First = *(int*)_Val;
            _First = (void **)((nint)_First + 4);
        }
        return;
    }

    internal unsafe static NativeInterop._Undefined_move_tag MoveCategory(void ***b)
    {
        NativeInterop._Undefined_move_tag a;
        NativeInterop._Undefined_move_tag c;

        a = c;
        return a;
    }

    internal unsafe static void AllocatorDestroy(NativeInterop.AssignForwarderH *b, TTndVO_GraphParams *_Ptr)
    {
        DestroyObject(_Ptr);
        return;
    }

    internal unsafe static void AllocatorDestroy(NativeInterop.AssignForwarderI *b, CLogPen *_Ptr)
    {
        DestroyObject(_Ptr);
        return;
    }

    internal unsafe static void **CheckedBase(void ***_It, NativeInterop._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        void **a;

        a = (void **)*(int*)_It;
        return a;
    }

    internal unsafe static void **UninitializedMove(void **_First, void **_Last, void **_Dest, NativeInterop.AssignForwarderG *_Al, NativeInterop._Undefined_move_tag __unnamed004, NativeInterop._Range_checked_iterator_tag __unnamed005)
    {
        void **a;

        a = UninitializedCopy(_First, _Last, _Dest, _Al);
        return a;
    }

    /// <summary>
    /// _Dest is the end of the destination range. The count elements are written to [_Dest - count
    /// * 4, _Dest), and that start address is returned. For example, 3 pointers with _Dest at D
    /// land at D - 12, which is also the return value.
    /// </summary>
    internal unsafe static void **CopyPtrsBackward(void **_First, void **_Last, void **_Dest, NativeInterop.random_access_iterator_tag __unnamed003, NativeInterop._Scalar_ptr_iterator_tag __unnamed004, NativeInterop._Range_checked_iterator_tag __unnamed005)
    {
        int c;
        void **a;
        void **b;

        c = (int)((nint)_Last - (nint)_First >> 2);
        b = (void **)((nint)_Dest - c * 4);
        if (c > 0)
        {
            memmove_s((void *)b, (uint)(c * 4), (void *)_First, (uint)(c * 4));
        }
        a = b;
        return a;
    }

    internal unsafe static void DestroyObject(TTndVO_GraphParams *_Ptr)
    {
        return;
    }

    /// <summary>
    /// Passes a flag of 0 so that the pen is only destructed. Its storage belongs to the vector's
    /// block and is freed all at once by DeallocateLogPens.
    /// </summary>
    internal unsafe static void DestroyObject(CLogPen *_Ptr)
    {
        DeleteLogPen(_Ptr, 0u);
        return;
    }

    /// <summary>
    /// Always runs DestroyLogPen. When bit 0 of c is set, the pen's memory is also deleted. It
    /// returns the pen's address in both cases.
    /// </summary>
    internal unsafe static void *DeleteLogPen(CLogPen *b, uint c)
    {
        void *a;

        DestroyLogPen(b);
        if ((c & 1u) != 0u)
        {
            delete((void *)b);
        }
        a = (void *)b;
        return a;
    }

    internal unsafe static NativeInterop.random_access_iterator_tag *IteratorCategory(NativeInterop.random_access_iterator_tag *b, void ***c)
    {
        NativeInterop.random_access_iterator_tag *a;

        a = b;
        return a;
    }

    /// <summary>
    /// Counts _Count down to zero and writes the value once per step. A count of 0 writes nothing.
    /// </summary>
    internal unsafe static void FillN(void **_First, uint _Count, void **_Val, NativeInterop._Range_checked_iterator_tag __unnamed003)
    {
        while (0u < _Count)
        {
            --_Count;
            *(int*)_First = *(int*)_Val;
            _First = (void **)((nint)_First + 4);
        }
        return;
    }

    /// <summary>
    /// Works like CopyPtrs but computes the count as unsigned. For example, 2 pointers copied to D
    /// move 8 bytes and return D + 8.
    /// </summary>
    internal unsafe static void **UninitializedCopy(void **_First, void **_Last, void **_Dest, NativeInterop.AssignForwarderG *__unnamed003, NativeInterop._Scalar_ptr_iterator_tag __unnamed004, NativeInterop._Range_checked_iterator_tag __unnamed005)
    {
        void **a;
        uint c;
        void **b;

        c = (uint)(int)((nint)_Last - (nint)_First >> 2);
        b = (void **)((nint)_Dest + (int)(c * 4u));
        if (c > 0u)
        {
            memmove_s((void *)_Dest, c * 4u, (void *)_First, c * 4u);
        }
        a = b;
        return a;
    }

    /// <summary>
    /// The int at offset 28 is the current position in the undo list. Undo is possible while it is
    /// above 0. For example, position 0 gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanUndo(CTndVO_UndoRedoOpList *b)
    {
        int c;
        bool a;

        if (*(int*)((nint)b + 28) > 0)
        {
            c = 1;
        }
        else
        {
            c = 0;
        }
        a = c != 0;
        return a;
    }

    /// <summary>
    /// Redo is possible while the position is below the number of stored operations. For example,
    /// with 3 operations, position 3 gives false and position 1 gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool CanRedo(CTndVO_UndoRedoOpList *b)
    {
        int c;
        bool a;

        if (*(int*)((nint)b + 28) < (int)UndoOpCount((NativeInterop.VectorLayout *)((nint)b + 4)))
        {
            c = 1;
        }
        else
        {
            c = 0;
        }
        a = c != 0;
        return a;
    }

    internal unsafe static NativeInterop.VectorIterator3 *UndoOpVectorBegin(NativeInterop.VectorLayout *b, NativeInterop.VectorIterator3 *c)
    {
        NativeInterop.VectorIterator3 *a;

        InitIterator(c, (CTndVO_BaseUndoRedoOp **)*(int*)((nint)b + 12), (NativeInterop._Container_base_aux *)b);
        a = c;
        return a;
    }

    /// <summary>
    /// Forwards to the three-argument overload, with 0 as the third argument.
    /// </summary>
    internal unsafe static void ResizeUndoOps(NativeInterop.VectorLayout *b, uint _Newsize)
    {
        ResizeUndoOps(b, _Newsize, 0);
        return;
    }

    /// <summary>
    /// Counts the stored operation pointers as (last - first) &gt;&gt; 2. CanRedo compares this
    /// count with the position at offset 28.
    /// </summary>
    internal unsafe static uint UndoOpCount(NativeInterop.VectorLayout *b)
    {
        uint a;

        a = (uint)(*(int*)((nint)b + 16) - *(int*)((nint)b + 12) >> 2);
        return a;
    }

    /// <summary>
    /// Range-checks _Pos against UndoOpCount before returning the address of that operation
    /// pointer's slot.
    /// </summary>
    internal unsafe static CTndVO_BaseUndoRedoOp **UndoOpAt(NativeInterop.VectorLayout *b, uint _Pos)
    {
        CTndVO_BaseUndoRedoOp **a;

        if (_Pos >= UndoOpCount(b))
        {
            _invalid_parameter_noinfo();
        }
        a = (CTndVO_BaseUndoRedoOp **)(*(int*)((nint)b + 12) + (int)(_Pos * 4u));
        return a;
    }

    internal unsafe static void DestroyUndoOpVector(NativeInterop.UndoOpVectorBase *b)
    {
        DestroyUndoOpVectorValue((NativeInterop.UndoOpVectorValue *)b);
        return;
    }
}
