/*
 * Static unsafe helpers that read and write fields of native objects at fixed byte offsets,
 * forwarding most other work to external routines. The first group runs a growable array of
 * 32-byte CHistogramGraph.TGrBar elements. Its header keeps an allocator at offset 8 and three
 * pointers: first element at 12, end of constructed elements at 16, and end of capacity at 20.
 * Iterators over the array are checked so their position stays between first and end. The rest are
 * accessors for panel, cursor, graph and option objects, plus a bridge that keeps a managed
 * TrendViewObject alive through a GCHandle stored in a TrendsHost slot.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Returns how many elements are constructed, not the capacity. For example, first at 0x1000
    /// and end at 0x1040 gives 64 bytes, and 64 &gt;&gt; 5 = 2 elements.
    /// </summary>
    internal static unsafe uint GetSize(NativeInterop.VectorStorage* b)
    {
        int num;
        // A vector with no storage has a null first pointer, so 0 is returned without reading
        // offset 16.
        if (*(CHistogramGraph.TGrBar**)((byte*)b + 12) == null)
        {
            num = 0;
        }
        else
        {
            // This subtracts the first pointer from the one at offset 16, the end of the
            // used range, so the result is the count of constructed bars.
            num = (int)(*(byte**)((byte*)b + 16) - *(byte**)((byte*)b + 12) >> 5);
        }
        uint result = (uint)num;
        return result;
    }

    /// <summary>
    /// Fills the caller-supplied iterator c so it points at the first element and is bound to
    /// vector b. It returns c so the call can be chained.
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator* MakeBeginIterator(NativeInterop.VectorStorage* b, NativeInterop.VectorIterator* c)
    {
        MakeIterator(c, *(CHistogramGraph.TGrBar**)((byte*)b + 12), (NativeInterop._Container_base_aux*)b);
        NativeInterop.VectorIterator* result = c;
        return result;
    }

    /// <summary>
    /// The end iterator sits one past the last constructed element (offset 16), not at the end of
    /// capacity (offset 20).
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator* MakeEndIterator(NativeInterop.VectorStorage* b, NativeInterop.VectorIterator* c)
    {
        MakeIterator(c, *(CHistogramGraph.TGrBar**)((byte*)b + 16), (NativeInterop._Container_base_aux*)b);
        NativeInterop.VectorIterator* result = c;
        return result;
    }

    /// <summary>
    /// Clears all three pointers before anything else, so a zero capacity leaves an empty vector
    /// and returns false. Otherwise the result is true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AllocateStorage(NativeInterop.VectorStorage* b, uint _Capacity)
    {
        *(CHistogramGraph.TGrBar**)((byte*)b + 12) = null;
        *(CHistogramGraph.TGrBar**)((byte*)b + 16) = null;
        *(CHistogramGraph.TGrBar**)((byte*)b + 20) = null;
        bool result;
        if (_Capacity == 0u)
        {
            result = false;
        }
        else
        {
            // GetCapacityLimit yields 134217727 elements. Because 134217727 * 32 = 4294967264,
            // which still fits in a uint, the byte size computed below cannot wrap for any
            // capacity that passes this test.
            if (GetCapacityLimit(b) < _Capacity)
            {
                // On this branch ndb is called and the three pointers stay null, as set above.
                ndb();
            }
            else
            {
                *(CHistogramGraph.TGrBar**)((byte*)b + 12) = AllocateBlock((NativeInterop.AssignForwarderB*)((byte*)b + 8), _Capacity);
                *(CHistogramGraph.TGrBar**)((byte*)b + 16) = *(CHistogramGraph.TGrBar**)((byte*)b + 12);
                *(CHistogramGraph.TGrBar**)((byte*)b + 20) = (CHistogramGraph.TGrBar*)((byte*)*(CHistogramGraph.TGrBar**)((byte*)b + 12) + _Capacity * 32u);
            }
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Destroys the constructed range [first, end) before freeing the block. The element count
    /// passed to the free is the capacity, (capacityEnd - first) &gt;&gt; 5.
    /// </summary>
    internal static unsafe void ReleaseStorage(NativeInterop.VectorStorage* b)
    {
        if (*(CHistogramGraph.TGrBar**)((byte*)b + 12) != null)
        {
            DestroyRange(b, *(CHistogramGraph.TGrBar**)((byte*)b + 12), *(CHistogramGraph.TGrBar**)((byte*)b + 16));
            DeallocateStorage((NativeInterop.AssignForwarderB*)((byte*)b + 8), *(CHistogramGraph.TGrBar**)((byte*)b + 12), (uint)(*(byte**)((byte*)b + 20) - *(byte**)((byte*)b + 12) >> 5));
        }
        *(CHistogramGraph.TGrBar**)((byte*)b + 12) = null;
        *(CHistogramGraph.TGrBar**)((byte*)b + 16) = null;
        *(CHistogramGraph.TGrBar**)((byte*)b + 20) = null;
    }

    /// <summary>
    /// Has ndr fill _Count slots starting at _Ptr from _Val, using the allocator at offset 8. It
    /// returns the address just past the filled slots; for example, _Count 3 returns _Ptr + 96
    /// bytes. With _Count 0 it returns _Ptr unchanged.
    /// </summary>
    internal static unsafe CHistogramGraph.TGrBar* UninitializedFillN(NativeInterop.VectorStorage* b, CHistogramGraph.TGrBar* _Ptr, uint _Count, CHistogramGraph.TGrBar* _Val)
    {
        ndr(_Ptr, _Count, _Val, (NativeInterop.AssignForwarderB*)((byte*)b + 8));
        CHistogramGraph.TGrBar* result = (CHistogramGraph.TGrBar*)((byte*)_Ptr + _Count * 32u);
        return result;
    }

    /// <summary>
    /// Returns the allocator pointer it was given.
    /// </summary>
    internal static unsafe NativeInterop.AssignForwarderB* GetAllocator(NativeInterop.AssignForwarderB* b)
    {
        return b;
    }

    /// <summary>
    /// Returns b unchanged; c is not read.
    /// </summary>
    [SpecialName]
    internal static unsafe NativeInterop.AssignForwarderB* GetAllocator(NativeInterop.AssignForwarderB* b, NativeInterop.AssignForwarderB* c)
    {
        return b;
    }

    /// <summary>
    /// Takes the element limit from the allocator embedded at offset 8.
    /// </summary>
    internal static unsafe uint GetCapacityLimit(NativeInterop.VectorStorage* b)
    {
        uint num = GetMaxAllocCount((NativeInterop.AssignForwarderB*)((byte*)b + 8));
        return num;
    }

    /// <summary>
    /// Forwards the half-open range [_First, _Last) and the allocator to nds.
    /// </summary>
    internal static unsafe void DestroyRange(NativeInterop.VectorStorage* b, CHistogramGraph.TGrBar* _First, CHistogramGraph.TGrBar* _Last)
    {
        nds(_First, _Last, (NativeInterop.AssignForwarderB*)((byte*)b + 8));
    }

    /// <summary>
    /// The element count argument is ignored; the block is released with delete whatever its size.
    /// </summary>
    internal static unsafe void DeallocateStorage(NativeInterop.AssignForwarderB* b, CHistogramGraph.TGrBar* _Ptr, uint __unnamed001)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Asks ndx for a block of _Count elements, passing 0 as its second argument.
    /// </summary>
    internal static unsafe CHistogramGraph.TGrBar* AllocateBlock(NativeInterop.AssignForwarderB* b, uint _Count)
    {
        CHistogramGraph.TGrBar* result = ndx(_Count, 0);
        return result;
    }

    /// <summary>
    /// Initialises the iterator in place through InitIterator and returns the same pointer.
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator* MakeIterator(NativeInterop.VectorIterator* b, CHistogramGraph.TGrBar* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitIterator((NativeInterop.IteratorBase*)b, _Ptr, _Pvector);
        return b;
    }

    /// <summary>
    /// Gives the distance between two iterators in elements, negative when b comes before _Right.
    /// It reads the raw position at offset 4 of each; for example, b at first + 96 bytes and _Right
    /// at first gives 3.
    /// </summary>
    internal static unsafe int IteratorDifference(NativeInterop.IteratorBase* b, NativeInterop.IteratorBase* _Right)
    {
        // If the lum check on b or the lul check on the pair fails, _invalid_parameter_noinfo is
        // called before the subtraction.
        if (!lum((NativeInterop._Iterator_base_aux*)b) || !lul((NativeInterop._Iterator_base_aux*)b, (NativeInterop._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        int num = (int)(*(byte**)((byte*)b + 4) - *(byte**)((byte*)_Right + 4) >> 5);
        return num;
    }

    /// <summary>
    /// Defined as the negation of IteratorEquals, so it runs the same checks.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorInequal(NativeInterop.IteratorBase* b, NativeInterop.IteratorBase* _Right)
    {
        int num;
        if (!IteratorEquals(b, _Right))
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    /// <summary>
    /// Returns the constant 134217727. The 0 &lt; a test always holds for that constant, so the
    /// fallback value 1 is never reached.
    /// </summary>
    internal static unsafe uint GetMaxAllocCount(NativeInterop.AssignForwarderB* b)
    {
        uint a = 134217727u;
        uint num;
        if (0u < a)
        {
            num = a;
        }
        else
        {
            num = 1u;
        }
        uint result = num;
        return result;
    }

    /// <summary>
    /// Moves the iterator by _Off elements, which may be negative, through OffsetIterator and
    /// returns the same iterator.
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator* AdvanceIterator(NativeInterop.VectorIterator* b, int _Off)
    {
        OffsetIterator((NativeInterop.IteratorBase*)b, _Off);
        NativeInterop.VectorIterator* result = b;
        return result;
    }

    /// <summary>
    /// Resets the base state first, then checks that _Ptr lies inside [first, end] of the
    /// container, reading offsets 12 and 16 of _Pvector. The end pointer itself is accepted, so end
    /// iterators pass. A null container or an out-of-range pointer leads to
    /// _invalid_parameter_noinfo. After that the iterator is bound to the container with luj and
    /// its position is stored at offset 4.
    /// </summary>
    internal static unsafe NativeInterop.IteratorBase* InitIterator(NativeInterop.IteratorBase* b, CHistogramGraph.TGrBar* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitCheckedIterator((NativeInterop.CheckedIteratorBase*)b);
        if (_Pvector == null)
        {
            _invalid_parameter_noinfo();
        }
        else if (*(CHistogramGraph.TGrBar**)((byte*)_Pvector + 12) > _Ptr)
        {
            _invalid_parameter_noinfo();
        }
        else if (_Ptr > *(CHistogramGraph.TGrBar**)((byte*)_Pvector + 16))
        {
            _invalid_parameter_noinfo();
        }
        luj((NativeInterop._Iterator_base_aux*)b, _Pvector);
        *(CHistogramGraph.TGrBar**)((byte*)b + 4) = _Ptr;
        return b;
    }

    /// <summary>
    /// Only the raw position pointers at offset 4 are compared, and only after the same lum and lul
    /// checks that IteratorDifference makes.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IteratorEquals(NativeInterop.IteratorBase* b, NativeInterop.IteratorBase* _Right)
    {
        if (!lum((NativeInterop._Iterator_base_aux*)b) || !lul((NativeInterop._Iterator_base_aux*)b, (NativeInterop._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        int num;
        if (*(byte**)((byte*)b + 4) == *(byte**)((byte*)_Right + 4))
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    /// <summary>
    /// Part of a chain: InitCheckedIterator calls InitBaseIterator, which calls lui on the same
    /// address.
    /// </summary>
    internal static unsafe NativeInterop.CheckedIteratorBase* InitCheckedIterator(NativeInterop.CheckedIteratorBase* b)
    {
        InitBaseIterator((NativeInterop.BaseIteratorBase*)b);
        return b;
    }

    internal static unsafe NativeInterop.BaseIteratorBase* InitBaseIterator(NativeInterop.BaseIteratorBase* b)
    {
        lui((NativeInterop._Iterator_base_aux*)b);
        return b;
    }

    /// <summary>
    /// Computes the target position as current + _Off * 32 and checks it against the bounds of the
    /// container that luk returns. The target may fall anywhere from first through end inclusive.
    /// For example, with 2 elements and an iterator at first, _Off 2 reaches end and passes, while
    /// _Off 3 fails the check.
    /// </summary>
    internal static unsafe NativeInterop.IteratorBase* OffsetIterator(NativeInterop.IteratorBase* b, int _Off)
    {
        if (!lum((NativeInterop._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }
        if (*(byte**)((byte*)b + 4) + _Off * 32 > *(byte**)((byte*)luk((NativeInterop._Iterator_base_aux*)b) + 16) || *(byte**)((byte*)b + 4) + _Off * 32 < *(byte**)((byte*)luk((NativeInterop._Iterator_base_aux*)b) + 12))
        {
            _invalid_parameter_noinfo();
        }
        *(byte**)((byte*)b + 4) += _Off * 32;
        NativeInterop.IteratorBase* result = b;
        return result;
    }

    /// <summary>
    /// Hands the source range, destination and allocator to ned and returns whatever ned returns.
    /// </summary>
    internal static unsafe CHistogramGraph.TGrBar* UninitializedCopy(NativeInterop.VectorStorage* b, CHistogramGraph.TGrBar* _First, CHistogramGraph.TGrBar* _Last, CHistogramGraph.TGrBar* _Ptr)
    {
        CHistogramGraph.TGrBar* result = ned(_First, _Last, _Ptr, (NativeInterop.AssignForwarderB*)((byte*)b + 8));
        return result;
    }

    /// <summary>
    /// Returns b without initialising anything; c is not read.
    /// </summary>
    internal static unsafe NativeInterop.Functor* ConstructFunctor(NativeInterop.Functor* b, NativeInterop.AssignForwarderB* c)
    {
        return b;
    }

    /// <summary>
    /// Forwards to the tagged overload below, which just dereferences _It.
    /// </summary>
    internal static unsafe CHistogramGraph.TGrBar* UnwrapIterator(CHistogramGraph.TGrBar** _It)
    {
        CHistogramGraph.TGrBar* result = UnwrapIterator(_It, default(NativeInterop._Unchanged_checked_iterator_base_type_tag));
        return result;
    }

    /// <summary>
    /// Returns b without reading c or e.
    /// </summary>
    internal static unsafe NativeInterop.random_access_iterator_tag* GetRandomAccessTag(NativeInterop.random_access_iterator_tag* b, CHistogramGraph.TGrBar** c, CHistogramGraph.TGrBar** e)
    {
        NativeInterop.random_access_iterator_tag* result = b;
        return result;
    }

    /// <summary>
    /// Returns a default tag value without reading either pointer.
    /// </summary>
    internal static unsafe NativeInterop._Nonscalar_ptr_iterator_tag GetNonscalarPtrTag(CHistogramGraph.TGrBar** b, CHistogramGraph.TGrBar** c)
    {
        NativeInterop._Nonscalar_ptr_iterator_tag result = default;
        return result;
    }

    /// <summary>
    /// Walks the range 32 bytes at a time, destroying each element. It does nothing when _First
    /// equals _Last. _Last must be reachable from _First in whole 32-byte steps, or the loop will
    /// not stop at it.
    /// </summary>
    internal static unsafe void DestroyRangeNonscalar(CHistogramGraph.TGrBar* _First, CHistogramGraph.TGrBar* _Last, NativeInterop.AssignForwarderB* _Al, NativeInterop._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            DestroyElement(_Al, _First);
            _First = (CHistogramGraph.TGrBar*)((byte*)_First + 32);
        }
    }

    /// <summary>
    /// Returns a default tag value without reading b.
    /// </summary>
    internal static unsafe NativeInterop._Undefined_move_tag GetUndefinedMoveTag(CHistogramGraph.TGrBar** b)
    {
        NativeInterop._Undefined_move_tag result = default;
        return result;
    }

    /// <summary>
    /// Constructs the element at _Ptr from _Val through nem; the allocator is not used.
    /// </summary>
    internal static unsafe void ConstructElement(NativeInterop.AssignForwarderB* b, CHistogramGraph.TGrBar* _Ptr, CHistogramGraph.TGrBar* _Val)
    {
        nem(_Ptr, _Val);
    }

    /// <summary>
    /// DestroyValue has an empty body, so destroying a TGrBar runs no code, and range destruction
    /// does nothing but advance its pointer.
    /// </summary>
    internal static unsafe void DestroyElement(NativeInterop.AssignForwarderB* b, CHistogramGraph.TGrBar* _Ptr)
    {
        DestroyValue(_Ptr);
    }

    internal static unsafe CHistogramGraph.TGrBar* UnwrapIterator(CHistogramGraph.TGrBar** _It, NativeInterop._Unchanged_checked_iterator_base_type_tag __unnamed001)
    {
        CHistogramGraph.TGrBar* result = *_It;
        return result;
    }

    /// <summary>
    /// Forwards to neo; the two tag arguments are not read.
    /// </summary>
    internal static unsafe CHistogramGraph.TGrBar* UninitializedMoveRange(CHistogramGraph.TGrBar* _First, CHistogramGraph.TGrBar* _Last, CHistogramGraph.TGrBar* _Dest, NativeInterop.AssignForwarderB* _Al, NativeInterop._Undefined_move_tag __unnamed004, NativeInterop._Range_checked_iterator_tag __unnamed005)
    {
        CHistogramGraph.TGrBar* result = neo(_First, _Last, _Dest, _Al);
        return result;
    }

    internal static unsafe void DestroyValue(CHistogramGraph.TGrBar* _Ptr)
    {
    }

    /// <summary>
    /// Returns its argument unchanged, as SizeRef does below.
    /// </summary>
    internal static unsafe WTL.CPoint* PointRef(WTL.CPoint* b)
    {
        return b;
    }

    internal static unsafe WTL.CSize* SizeRef(WTL.CSize* b)
    {
        return b;
    }

    /// <summary>
    /// The four font accessors return addresses inside the attribute block, not copies, at offsets
    /// 40, 168, 296 and 424, which are 128 bytes apart. Writing through the returned pointer
    /// changes the stored font.
    /// </summary>
    internal static unsafe CLogFont* GetHeaderFont(TndVO_TrendListAttr* b)
    {
        CLogFont* result = (CLogFont*)((byte*)b + 40);
        return result;
    }

    internal static unsafe CLogFont* GetRowFont(TndVO_TrendListAttr* b)
    {
        CLogFont* result = (CLogFont*)((byte*)b + 168);
        return result;
    }

    internal static unsafe CLogFont* GetFooterFont(TndVO_TrendListAttr* b)
    {
        CLogFont* result = (CLogFont*)((byte*)b + 296);
        return result;
    }

    internal static unsafe CLogFont* GetCaptionFont(TndVO_TrendListAttr* b)
    {
        CLogFont* result = (CLogFont*)((byte*)b + 424);
        return result;
    }

    /// <summary>
    /// The layout is stored as a plain int at offset 24, and GetLayout casts it back without
    /// checking the range.
    /// </summary>
    internal static unsafe void SetLayout(CTndVO_ListBox* b, CTndVO_ListBox.TLayout eLayout)
    {
        *(int*)((byte*)b + 24) = (int)eLayout;
    }

    internal static unsafe CTndVO_ListBox.TLayout GetLayout(CTndVO_ListBox* b)
    {
        CTndVO_ListBox.TLayout result = (CTndVO_ListBox.TLayout)(*(int*)((byte*)b + 24));
        return result;
    }

    /// <summary>
    /// Allocates a normal GCHandle so t stays alive and reachable from native code, then stores the
    /// handle's value in the first pointer-sized slot of the TrendsHost. The old value in that slot
    /// is overwritten, so FreeHandle must run before this is called again on the same host.
    /// </summary>
    internal static unsafe TrendsHost* AllocHandle(TrendsHost* b, ElreRix.TrendViewObject t)
    {
        IntPtr value = (IntPtr)GCHandle.Alloc(t);
        *(void**)b = value.ToPointer();
        return b;
    }

    /// <summary>
    /// Converts the stored value back into a GCHandle, frees it, and nulls the slot. Casting a zero
    /// IntPtr to GCHandle throws InvalidOperationException, so this must not run on a slot that is
    /// already empty.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(TrendsHost* b)
    {
        IntPtr value = new IntPtr(*(void**)b);
        GCHandle gCHandle = (GCHandle)value;
        gCHandle.Free();
        *(void**)b = null;
    }

    /// <summary>
    /// Needs a slot filled by AllocHandle and not yet freed. The cast throws InvalidCastException
    /// if the handle's target is not a TrendViewObject.
    /// </summary>
    internal static unsafe ElreRix.TrendViewObject GetTrendObject(TrendsHost* b)
    {
        ElreRix.TrendViewObject result;
        IntPtr value = new IntPtr(*(void**)b);
        GCHandle gCHandle = (GCHandle)value;
        result = (ElreRix.TrendViewObject)gCHandle.Target;
        return result;
    }

    /// <summary>
    /// Reinterprets the CRect in place as a Win32 RECT; no copy is made.
    /// </summary>
    internal static unsafe tagRECT* AsRectPtr(WTL.CRect* b)
    {
        tagRECT* result = (tagRECT*)b;
        return result;
    }

    /// <summary>
    /// Thin forwarder to Win32 DrawTextW. A cchText of -1 tells DrawTextW that the text is
    /// null-terminated.
    /// </summary>
    internal static unsafe int DrawText(DeviceContext* hdc, char* lpchText, int cchText, tagRECT* lprc, uint format)
    {
        int result = DrawTextW(hdc, lpchText, cchText, lprc, format);
        return result;
    }

    /// <summary>
    /// Initialises the control through nrr. ReleaseControl undoes this by going through
    /// ReleaseBaseControl to ReleaseThunk.
    /// </summary>
    internal static unsafe ATL.ee* InitControl(ATL.ee* b)
    {
        nrr((ATL.ef*)b);
        return b;
    }

    internal static unsafe void ReleaseControl(ATL.ee* b)
    {
        ReleaseBaseControl((ATL.ef*)b);
    }

    internal static unsafe void ReleaseBaseControl(ATL.ef* b)
    {
        ReleaseThunk((ATL.el*)b);
    }

    /// <summary>
    /// Minimum and maximum sizes are stored inline at offsets 4 and 12, and the addresses are
    /// returned.
    /// </summary>
    internal static unsafe WTL.CSize* GetMinSize(CPanelOptions* b)
    {
        WTL.CSize* result = (WTL.CSize*)((byte*)b + 4);
        return result;
    }

    internal static unsafe WTL.CSize* GetMaxSize(CPanelOptions* b)
    {
        WTL.CSize* result = (WTL.CSize*)((byte*)b + 12);
        return result;
    }

    /// <summary>
    /// Reads the parent window handle at offset 1868 of the options block; the owner window is at
    /// 1896.
    /// </summary>
    internal static unsafe HWND__* GetParentWindow(CUIOptions* b)
    {
        HWND__* result = *(HWND__**)((byte*)b + 1868);
        return result;
    }

    internal static unsafe HWND__* GetOwnerWindow(CUIOptions* b)
    {
        HWND__* result = *(HWND__**)((byte*)b + 1896);
        return result;
    }

    /// <summary>
    /// Any nonzero byte at offset 1900 counts as visible; SetVisibleFlag writes the same byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetVisibleFlag(CUIOptions* b)
    {
        bool result = *((byte*)b + 1900) != 0;
        return result;
    }

    internal static unsafe void SetVisibleFlag(CUIOptions* b, [MarshalAs(UnmanagedType.U1)] bool fValue)
    {
        *(bool*)((byte*)b + 1900) = fValue;
    }

    /// <summary>
    /// Stores the options pointer in the first slot and clears the byte flag at offset 4, then
    /// returns the same object.
    /// </summary>
    internal static unsafe CModalStateController* InitModalState(CModalStateController* b, CUIOptions* options)
    {
        *(CUIOptions**)b = options;
        *(sbyte*)((byte*)b + 4) = 0;
        return b;
    }

    /// <summary>
    /// true yields 0x40000000. false yields -1073741824, which cast to uint is 0xC0000000, so that
    /// case sets bit 31 as well as bit 30.
    /// </summary>
    internal static uint GetIncludeInvisibleMask([MarshalAs(UnmanagedType.U1)] bool bIncludeInvisible)
    {
        int num;
        if (bIncludeInvisible)
        {
            num = 1073741824;
        }
        else
        {
            num = -1073741824;
        }
        uint result = (uint)num;
        return result;
    }

    /// <summary>
    /// Stores the scale pointer at offset 16 without taking ownership or releasing any previous
    /// value. SetOptions does the same at offset 28.
    /// </summary>
    internal static unsafe void SetScale(Axe* b, IAxeScale* value)
    {
        *(IAxeScale**)((byte*)b + 16) = value;
    }

    internal static unsafe void SetOptions(Axe* b, CUIOptions* value)
    {
        *(CUIOptions**)((byte*)b + 28) = value;
    }

    internal static unsafe double GetLabelValue(CLabel* b)
    {
        double result = *(double*)((byte*)b + 16);
        return result;
    }

    /// <summary>
    /// The graph fields sit at these offsets: visible flag byte 8, order 20, index 24, GUID inline
    /// at 28, user data 44, source 52.
    /// </summary>
    internal static unsafe void* GetUserData(CGraph* b)
    {
        void* result = *(void**)((byte*)b + 44);
        return result;
    }

    internal static unsafe int GetIndex(CGraph* b)
    {
        int result = *(int*)((byte*)b + 24);
        return result;
    }

    /// <summary>
    /// Returns the address of the GUID stored inside the graph, so writing through it changes the
    /// graph.
    /// </summary>
    internal static unsafe _GUID* GetGuid(CGraph* b)
    {
        _GUID* result = (_GUID*)((byte*)b + 28);
        return result;
    }

    internal static unsafe NativeInterop.GraphSource* GetSource(CGraph* b)
    {
        NativeInterop.GraphSource* result = *(NativeInterop.GraphSource**)((byte*)b + 52);
        return result;
    }

    internal static unsafe void SetVisible(CGraph* b, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((byte*)b + 8) = value;
    }

    internal static unsafe void SetUserData(CGraph* b, void* value)
    {
        *(void**)((byte*)b + 44) = value;
    }

    internal static unsafe void SetOrder(CGraph* b, int value)
    {
        *(int*)((byte*)b + 20) = value;
    }

    internal static unsafe void SetIndex(CGraph* b, int value)
    {
        *(int*)((byte*)b + 24) = value;
    }

    internal static unsafe void SetSource(CGraph* b, NativeInterop.GraphSource* value)
    {
        *(NativeInterop.GraphSource**)((byte*)b + 52) = value;
    }

    /// <summary>
    /// Each of these reset helpers first calls its type-specific routine on an embedded object,
    /// then calls sai on that same address. The offsets are 68 here, 92 for CParLineAxe, 16 for
    /// CAxeView and CAxeX, and 108 for CParLineAxeX.
    /// </summary>
    internal static unsafe void ResetAxeBuild(CAxeBuild* b)
    {
        sfj((CAxeBuild*)((byte*)b + 68));
        sai((Axe*)((byte*)b + 68));
    }

    internal static unsafe void ResetParLineAxe(CParLineAxe* b)
    {
        sga((CParLineAxe*)((byte*)b + 92));
        sai((Axe*)((byte*)b + 92));
    }

    internal static unsafe void ResetAxeView(CAxeView* b)
    {
        thm((CAxeView*)((byte*)b + 16));
        sai((Axe*)((byte*)b + 16));
    }

    /// <summary>
    /// Returns eNone without reading b.
    /// </summary>
    internal static unsafe TAxeType GetAxeType(CAxeX* b)
    {
        TAxeType result = TAxeType.eNone;
        return result;
    }

    internal static unsafe void ResetAxeX(CAxeX* b)
    {
        tho((CAxeX*)((byte*)b + 16));
        sai((Axe*)((byte*)b + 16));
    }

    internal static unsafe void ResetParLineAxeX(CParLineAxeX* b)
    {
        nmj((CParLineAxeX*)((byte*)b + 108));
        sai((Axe*)((byte*)b + 108));
    }

    /// <summary>
    /// Empty body; ClearPict below is also empty.
    /// </summary>
    internal static unsafe void DrawPict(CPict* b, DeviceContext* hDC, WTL.CRect* rect)
    {
    }

    /// <summary>
    /// The count from the holder at offset 8 is truncated to 16 bits, so a count of 65536 would
    /// come back as 0.
    /// </summary>
    internal static unsafe ushort GetPictIndex(CPict* b)
    {
        ushort result = (ushort)GetElementCount((NativeInterop.PictIndexHolder*)((byte*)b + 8));
        return result;
    }

    /// <summary>
    /// Returns the address of the data holder embedded at offset 44.
    /// </summary>
    internal static unsafe NativeInterop.PictDataHolder* GetPictData(CPict* b)
    {
        NativeInterop.PictDataHolder* result = (NativeInterop.PictDataHolder*)((byte*)b + 44);
        return result;
    }

    internal static unsafe void ClearPict(CPict* b)
    {
    }

    internal static unsafe double GetCursorPosition(CCursor* b)
    {
        double result = *(double*)((byte*)b + 32);
        return result;
    }

    /// <summary>
    /// Reads byte 1 of the block returned by GetCursorParamsRef; IsCursorHidden reads byte 0 of the
    /// same block.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCursorShown(CCursor* b)
    {
        bool result = *((byte*)GetCursorParamsRef(b) + 1) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCursorHidden(CCursor* b)
    {
        bool result = *(byte*)GetCursorParamsRef(b) != 0;
        return result;
    }

    /// <summary>
    /// The cursor type is the int at offset 4 of the parameter block, cast without a range check.
    /// </summary>
    internal static unsafe CURSOR_TYPE GetCursorType(CCursor* b)
    {
        CURSOR_TYPE result = (CURSOR_TYPE)(*(int*)((byte*)GetCursorParamsRef(b) + 4));
        return result;
    }

    /// <summary>
    /// Obtains the block from GetCursorOptions, whereas GetCursorParamsRef obtains it from yfx.
    /// </summary>
    internal static unsafe TCursorParams* GetCursorParams(CCursor* b)
    {
        TCursorParams* result = (TCursorParams*)GetCursorOptions(b);
        return result;
    }

    internal static unsafe TCursorParams* GetCursorParamsRef(CCursor* b)
    {
        TCursorParams* result = (TCursorParams*)yfx(b);
        return result;
    }

    /// <summary>
    /// Writes the first byte of the block returned by GetCursorParams.
    /// </summary>
    internal static unsafe void SetCursorShown(CCursor* b, [MarshalAs(UnmanagedType.U1)] bool fShow)
    {
        *(bool*)GetCursorParams(b) = fShow;
    }

    /// <summary>
    /// Auto-hide is the byte at offset 176; IsCursorLocked reads the next byte, 177.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCursorAutoHide(CCursor* b)
    {
        bool result = *((byte*)b + 176) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsCursorLocked(CCursor* b)
    {
        bool result = *((byte*)b + 177) != 0;
        return result;
    }

    /// <summary>
    /// -1 at offset 216 means no handle; every other value, including 0, counts as having one.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasCursorHandle(CCursor* b)
    {
        int num;
        if (*(int*)((byte*)b + 216) != -1)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    internal static unsafe void SetExtremumsOptions(CExtremumsDlg* b, CUIOptions* value)
    {
        *(CUIOptions**)((byte*)b + 32) = value;
    }

    /// <summary>
    /// These Init and Release pairs for abi, abj and abk each reset the thunk state on create and
    /// release the window-procedure thunk on teardown.
    /// </summary>
    internal static unsafe ATL.DialogBase* InitAbi(ATL.DialogBase* b)
    {
        ResetThunkState((ATL.CtrlBase*)b);
        return b;
    }

    internal static unsafe void ReleaseAbi(ATL.DialogBase* b)
    {
        ReleaseWndProcThunk((ATL.CtrlBase*)b);
    }

    internal static unsafe ATL.abj* InitAbj(ATL.abj* b)
    {
        ResetThunkState((ATL.CtrlBase*)b);
        return b;
    }

    internal static unsafe void ReleaseAbj(ATL.abj* b)
    {
        ReleaseWndProcThunk((ATL.CtrlBase*)b);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsInformationVisible(CInformationMsgDlg* b)
    {
        bool result = *((byte*)b + 36) != 0;
        return result;
    }

    internal static unsafe ATL.abk* InitAbk(ATL.abk* b)
    {
        ResetThunkState((ATL.CtrlBase*)b);
        return b;
    }

    internal static unsafe void ReleaseAbk(ATL.abk* b)
    {
        ReleaseWndProcThunk((ATL.CtrlBase*)b);
    }

    /// <summary>
    /// Auto-scale and grid are single bytes at offsets 6076 and 6077; any nonzero value counts as
    /// enabled.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsAutoScaleEnabled(CTndVO_UIOptions* b)
    {
        bool result = *((byte*)b + 6076) != 0;
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsGridEnabled(CTndVO_UIOptions* b)
    {
        bool result = *((byte*)b + 6077) != 0;
        return result;
    }

    /// <summary>
    /// Writes shared static state from another static, so dcn must already be set. For example, dcn
    /// 600.0 gives dcl 50.0.
    /// </summary>
    internal static void ComputeDefaultScale()
    {
        Module1.dcl = Module1.dcn / 12.0;
    }

    internal static unsafe void RedrawPict(CTndVO_Pict* b)
    {
        whk((CSimplePict*)b);
    }

    /// <summary>
    /// Reuses RedrawPict on the same address, so the whk redraw handles both picture kinds.
    /// </summary>
    internal static unsafe void RedrawHistogramPict(CTndVO_HistogramPict* b)
    {
        RedrawPict((CTndVO_Pict*)b);
    }

    internal static unsafe CTndVO_UIOptions* GetUIOptions(CTndVO_Panels* b)
    {
        CTndVO_UIOptions* result = *(CTndVO_UIOptions**)((byte*)b + 4);
        return result;
    }

    internal static unsafe CTndVO_UndoRedoOpList* GetUndoRedoList(CTndVO_Panels* b)
    {
        CTndVO_UndoRedoOpList* result = *(CTndVO_UndoRedoOpList**)((byte*)b + 8);
        return result;
    }

    /// <summary>
    /// The TrendsHost is embedded in the panels object at offset 496, and its managed target is
    /// resolved through GetManagedTarget.
    /// </summary>
    internal static unsafe ElreRix.TrendViewObject GetTrendObjectOfPanels(CTndVO_Panels* b)
    {
        ElreRix.TrendViewObject result = GetManagedTarget((TrendsHost*)((byte*)b + 496));
        return result;
    }

    internal static unsafe CTndVO_Pict* GetPict(CTndVO_PanelHistogram* b)
    {
        CTndVO_Pict* result = *(CTndVO_Pict**)((byte*)b + 408);
        return result;
    }

    internal static unsafe CUIOptions* GetOptions(CTndVO_PanelHistogram* b)
    {
        CUIOptions* result = *(CUIOptions**)((byte*)b + 316);
        return result;
    }

    /// <summary>
    /// Reads relative to b - 304, a net offset of -300, so b is treated as pointing 304 bytes into
    /// a larger object. GetPanels uses the same base for a net offset of +4.
    /// </summary>
    internal static unsafe HWND__* GetWindowHandle(CTndVO_PanelHistogram* b)
    {
        HWND__* result = *(HWND__**)((byte*)b - 304 + 4);
        return result;
    }

    internal static unsafe CTndVO_Panels* GetPanels(CTndVO_PanelHistogram* b)
    {
        CTndVO_Panels* result = *(CTndVO_Panels**)((byte*)b - 304 + 308);
        return result;
    }

    /// <summary>
    /// Casts to abn and calls the matching overload; the drawing, refresh, cursor and focus
    /// forwarders below work the same way through nw-prefixed routines.
    /// </summary>
    internal static unsafe CPanelOptions* GetPanelOptions(CTndVO_PanelHistogram* b)
    {
        CPanelOptions* result = GetPanelOptions((abn*)b);
        return result;
    }

    internal static unsafe void InitPanel(CTndVO_PanelHistogram* b)
    {
        nwf((abn*)b);
    }

    internal static unsafe void DrawPanel(CTndVO_PanelHistogram* b)
    {
        nwg((abn*)b);
    }

    internal static unsafe void DrawPanel(CTndVO_PanelHistogram* b, DeviceContext* hDC, WTL.CRect* rcDraw)
    {
        nwg((abn*)b, hDC, rcDraw);
    }

    internal static unsafe void DrawPanelToDc(CTndVO_PanelHistogram* b, DeviceContext* hDC)
    {
        nwh((abn*)b, hDC);
    }

    internal static unsafe void RefreshPanel(CTndVO_PanelHistogram* b)
    {
        nwj((abn*)b);
    }

    /// <summary>
    /// Always returns false; neither argument is read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OnHitTest(CTndVO_PanelHistogram* b, uint moveType, int nShift)
    {
        bool result = false;
        return result;
    }

    internal static unsafe void RemoveCursors(CTndVO_PanelHistogram* b, [MarshalAs(UnmanagedType.U1)] bool fRemoveHand, [MarshalAs(UnmanagedType.U1)] bool fRemoveAuto)
    {
        nwq((abn*)b, fRemoveHand, fRemoveAuto);
    }

    internal static unsafe int GetFocusedIndex(CTndVO_PanelHistogram* b)
    {
        int result = nwr((abn*)b);
        return result;
    }

    internal static unsafe void ClearPanel(CTndVO_PanelHistogram* b)
    {
        nws((abn*)b);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPanelActive(CTndVO_PanelHistogram* b)
    {
        bool result = nwt((abn*)b);
        return result;
    }

    /// <summary>
    /// The net offset is +16 from b (-304 + 320), while GetScaleSetController reads the slot at b +
    /// 320.
    /// </summary>
    internal static unsafe CTndVO_AxeSet* GetAxeSet(CTndVO_PanelHistogram* b)
    {
        CTndVO_AxeSet* result = *(CTndVO_AxeSet**)((byte*)b - 304 + 320);
        return result;
    }

    /// <summary>
    /// Returns the histogram panel type constant without reading b.
    /// </summary>
    internal static unsafe TTndVO_PanelType GetPanelType(CTndVO_PanelHistogram* b)
    {
        TTndVO_PanelType result = TTndVO_PanelType.tndvoPanelHistogram;
        return result;
    }

    internal static unsafe void ResetPanel(CTndVO_PanelHistogram* b)
    {
    }

    /// <summary>
    /// Always returns null, as GetDragScaleX does.
    /// </summary>
    internal static unsafe CCursor* GetCursor(CTndVO_PanelHistogram* b)
    {
        CCursor* result = null;
        return result;
    }

    /// <summary>
    /// A null axe set stays null rather than becoming address 4; otherwise the result is the
    /// address 4 bytes past the axe set.
    /// </summary>
    internal static unsafe IScaleSetController* GetScaleSetController(CTndVO_PanelHistogram* b)
    {
        byte* axeSet = *(byte**)((byte*)b + 320);
        byte* num;
        if (axeSet == null)
        {
            num = null;
        }
        else
        {
            num = axeSet + 4;
        }
        IScaleSetController* result = (IScaleSetController*)num;
        return result;
    }

    /// <summary>
    /// Takes the options pointer at offset 316 and reads its parent window at offset 1868, so that
    /// options pointer must not be null.
    /// </summary>
    internal static unsafe HWND__* GetPanelWindow(CTndVO_PanelHistogram* b)
    {
        HWND__* result = GetParentWindow(*(CUIOptions**)((byte*)b + 316));
        return result;
    }

    internal static unsafe CDragScaleX* GetDragScaleX(CTndVO_PanelHistogram* b)
    {
        CDragScaleX* result = null;
        return result;
    }

    /// <summary>
    /// Hands the result of GetAxeSet, taken on the slot at offset 320, to mru.
    /// </summary>
    internal static unsafe CDragScaleY* GetDragScaleY(CTndVO_PanelHistogram* b)
    {
        CDragScaleY* result = mru(GetAxeSet((ATL.abq*)((byte*)b + 320)));
        return result;
    }

    internal static unsafe int GetDefaultFlag(CTndVO_PanelHistogram* b)
    {
        int result = 0;
        return result;
    }

    /// <summary>
    /// The int at offset 312 picks the list: nonzero returns DiscreteTrends and zero returns
    /// ContinueTrends. Both come from the managed object whose handle is at offset 404, so that
    /// handle must be allocated.
    /// </summary>
    internal static unsafe ElreRix.TrendBase[] GetTrends(CTndVO_PanelHistogram* b)
    {
        bool discreteFlag = *(int*)((byte*)b + 312) != 0;
        ElreRix.TrendBase[] result;
        if (!discreteFlag)
        {
            result = GetTrendObject((TrendsHost*)((byte*)b + 404)).ContinueTrends;
        }
        else
        {
            result = GetTrendObject((TrendsHost*)((byte*)b + 404)).DiscreteTrends;
        }
        return result;
    }

    /// <summary>
    /// ContinueTrend is tested first and supplies its unit type; a DiscreteTrend supplies its
    /// reference table ID. Any other type, and a null trend (since as yields null), gives 0.
    /// </summary>
    internal static unsafe int GetTrendUnitOrRef(CTndVO_PanelHistogram* b, ElreRix.TrendBase trend)
    {
        int result;
        ElreRix.ContinueTrend continueTrend = null;
        ElreRix.DiscreteTrend discreteTrend = null;
        continueTrend = (object)trend as ElreRix.ContinueTrend;
        if (continueTrend != null)
        {
            result = continueTrend.TrendHeader.UnitType;
        }
        else
        {
            discreteTrend = (object)trend as ElreRix.DiscreteTrend;
            if (discreteTrend != null)
            {
                result = discreteTrend.TrendHeader.DiscreteRefTableID;
            }
            else
            {
                result = 0;
            }
        }
        return result;
    }

    internal static unsafe IScale* GetScale(CTndVO_PanelHistogram* b)
    {
        IScale* result = *(IScale**)((byte*)b + 328);
        return result;
    }

    /// <summary>
    /// Returns false without creating anything when hWndParent is not a live window; otherwise it
    /// returns whatever CreateOwnedWindow reports.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool EnsureWindow(CTndVO_PanelHistogram* b, HWND__* hWndParent)
    {
        bool num;
        if (IsWindow(hWndParent) == 0)
        {
            num = false;
        }
        else
        {
            bool flag = CreateOwnedWindow((abm*)b, hWndParent);
            if (!flag)
            {
                num = false;
            }
            else
            {
                num = true;
            }
        }
        bool result = num != false;
        return result;
    }

    /// <summary>
    /// Passes the panels pointer stored at b + 308 and the scroll flag to oqg.
    /// </summary>
    internal static unsafe void ScrollPanel(CTndVO_PanelHistogram* b, [MarshalAs(UnmanagedType.U1)] bool bFromScroll)
    {
        oqg(*(CTndVO_Panels**)((byte*)b + 308), bFromScroll);
    }

    /// <summary>
    /// True when GetAxeXPointer returns non-null for the holder at net offset +96 (-304 + 400).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasPanelSelection(CTndVO_PanelHistogram* b)
    {
        int num;
        if (GetAxeXPointer((ATL.kp*)((byte*)b - 304 + 400)) != null)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    /// <summary>
    /// Passes b - 304 to npy and reports whether the result is non-null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasPanelCursor(CTndVO_PanelHistogram* b)
    {
        int num;
        if (npy((CTndVO_PanelHistogram*)((byte*)b - 304)) != null)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        bool result = num != 0;
        return result;
    }

    /// <summary>
    /// Looks up the graph through nta on b - 304, then uses its index, cast to uint, as the trend
    /// ID. An index of -1 would become 4294967295. With no graph the result is null.
    /// </summary>
    internal static unsafe ElreRix.TrendBase GetSelectedTrend(CTndVO_PanelHistogram* b)
    {
        ElreRix.TrendBase result;
        CGraph* graph = nta((abn*)((byte*)b - 304));
        if (graph != null)
        {
            result = GetTrendObject((TrendsHost*)((byte*)b - 304 + 404)).GetTrendByID((uint)GetIndex(graph));
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Closes the owned window before raising TrendsPanelFocusChanged, so handlers run once it is
    /// closed.
    /// </summary>
    internal static unsafe void OnFocusChanged(CTndVO_PanelHistogram* b)
    {
        CloseOwnedWindow((abm*)b);
        GetTrendObject((TrendsHost*)((byte*)b + 404)).TrendsPanelFocusChanged.Invoke((void*)b);
    }

    /// <summary>
    /// Activation and deactivation raise the same focus event and return 0; bHandled is never
    /// written.
    /// </summary>
    internal static unsafe int OnActivateMessage(CTndVO_PanelHistogram* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        GetTrendObject((TrendsHost*)((byte*)b + 404)).TrendsPanelFocusChanged.Invoke((void*)b);
        int result = 0;
        return result;
    }

    internal static unsafe int OnDeactivateMessage(CTndVO_PanelHistogram* b, uint uMsg, uint wParam, int lParam, int* bHandled)
    {
        GetTrendObject((TrendsHost*)((byte*)b + 404)).TrendsPanelFocusChanged.Invoke((void*)b);
        int result = 0;
        return result;
    }

    /// <summary>
    /// Empty body; the popup menus are raised through the two methods below, which pass b and the
    /// point to the managed object.
    /// </summary>
    internal static unsafe void OnRButtonDown(CTndVO_PanelHistogram* b, WTL.CPoint pt)
    {
    }

    internal static unsafe void ShowPopupMenuY(CTndVO_PanelHistogram* b, WTL.CPoint pt)
    {
        GetTrendObject((TrendsHost*)((byte*)b + 404)).OnPopupMenuY((void*)b, pt);
    }

    internal static unsafe void ShowPopupMenuPict(CTndVO_PanelHistogram* b, WTL.CPoint pt)
    {
        GetTrendObject((TrendsHost*)((byte*)b + 404)).OnPopupMenuPict((void*)b, pt);
    }

    /// <summary>
    /// Disposes the operation through ras on its base type.
    /// </summary>
    internal static unsafe void DisposeUndoOp(CTndVO_PanelHistogram.CScaleUndoRedoOp* b)
    {
        ras((CTndVO_BaseUndoRedoOp*)b);
    }

    /// <summary>
    /// Clears the first pair of scale data blocks, at offsets 8 and 80 (72 bytes apart). The Alt
    /// variant clears the pair at 152 and 224.
    /// </summary>
    internal static unsafe void ClearScaleAxeData(CTndVO_PanelHistogram.CScaleUndoRedoOp* b)
    {
        mqv((CScaleAxeData*)((byte*)b + 8));
        mqv((CScaleAxeData*)((byte*)b + 80));
    }

    internal static unsafe void ClearScaleAxeDataAlt(CTndVO_PanelHistogram.CScaleUndoRedoOp* b)
    {
        mqv((CScaleAxeData*)((byte*)b + 152));
        mqv((CScaleAxeData*)((byte*)b + 224));
    }

    /// <summary>
    /// Passes the panel pointer stored at offset 4 and the first pair of scale data to nqr. The Alt
    /// variant passes the pair at 152 and 224.
    /// </summary>
    internal static unsafe void RestoreScaleAxeData(CTndVO_PanelHistogram.CScaleUndoRedoOp* b)
    {
        nqr(*(CTndVO_PanelHistogram**)((byte*)b + 4), (CScaleAxeData*)((byte*)b + 8), (CScaleAxeData*)((byte*)b + 80));
    }

    internal static unsafe void RestoreScaleAxeDataAlt(CTndVO_PanelHistogram.CScaleUndoRedoOp* b)
    {
        nqr(*(CTndVO_PanelHistogram**)((byte*)b + 4), (CScaleAxeData*)((byte*)b + 152), (CScaleAxeData*)((byte*)b + 224));
    }

    /// <summary>
    /// Empty body; neither argument is read.
    /// </summary>
    internal static unsafe void AttachWindow(ATL.ef* b, HWND__* c)
    {
    }
}
