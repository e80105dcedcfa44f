/*
 * Wraps Win32 GDI objects and a few fixed-layout native containers, all through raw pointers at
 * fixed byte offsets. Font, pen and brush records each keep a LOGFONTW, LOGPEN or LOGBRUSH next to
 * the GDI handle built from it. Their setters change the description and then delete and recreate
 * the handle, so the handle always follows the stored fields. The map-mode helpers save, set and
 * restore the coordinate mapping of a device context. The vector helpers follow one layout:
 * allocator at offset 8, then begin, end and capacity-end pointers at 12, 16 and 20, with 20-byte
 * image records, 8-byte points and 4-byte label pointers.
 */
using Microsoft.VisualC;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Captures a device context's current mapping so RestoreMapMode can put it back later. Layout:
    /// DC at 0, map mode at 4, window extent at 8, viewport extent at 16, window origin at 24,
    /// viewport origin at 32. The DC is kept as a 32-bit value.
    /// </summary>
    internal static unsafe CMapModeRestorer* InitMapModeRestorer(CMapModeRestorer* self, DeviceContext* hDC)
    {
        *(int*)(self) = (int)(nint)hDC;
        // The four size and point slots are set up first so the Get*Ex calls below can overwrite
        // them with the DC's real values.
        SizeRef((WTL.CSize*)((long)self + 8L));
        SizeRef((WTL.CSize*)((long)self + 16L));
        PointRef((WTL.CPoint*)((long)self + 24L));
        PointRef((WTL.CPoint*)((long)self + 32L));
        *(int*)((long)self + 4L) = GetMapMode(*(int*)(int*)self);
        // The extents and origins are read with the mode captured above, so they describe the same
        // mapping.
        GetWindowExtEx(*(int*)self, (tagSIZE*)((long)self + 8L));
        GetViewportExtEx(*(int*)self, (tagSIZE*)((long)self + 16L));
        GetWindowOrgEx(*(int*)self, (tagPOINT*)((long)self + 24L));
        GetViewportOrgEx(*(int*)self, (tagPOINT*)((long)self + 32L));
        return self;
    }

    /// <summary>
    /// Reapplies the state saved by InitMapModeRestorer to the DC held at offset 0.
    /// </summary>
    internal static unsafe void RestoreMapMode(CMapModeRestorer* self)
    {
        // The mode goes back first because SetWindowExtEx and SetViewportExtEx only take effect
        // under MM_ISOTROPIC or MM_ANISOTROPIC. Restoring extents before the mode could lose them.
        SetMapMode(*(int*)(int*)self, *(int*)((long)self + 4L));
        // Each pair is read as two ints (cx/cy or x/y). The last argument 0 means the previous
        // value is not returned.
        SetWindowExtEx(*(int*)self, *(int*)((long)self + 8L), *(int*)((long)self + 12L), 0);
        SetViewportExtEx(*(int*)self, *(int*)((long)self + 16L), *(int*)((long)self + 20L), 0);
        SetWindowOrgEx(*(int*)self, *(int*)((long)self + 24L), *(int*)((long)self + 28L), 0);
        SetViewportOrgEx(*(int*)self, *(int*)((long)self + 32L), *(int*)((long)self + 36L), 0);
    }

    /// <summary>
    /// Rounds half away from zero, so negative LOGFONT heights round the same way positive ones do.
    /// Examples: 16.5 gives 17, -16.5 gives -17, -2.4 gives -2.
    /// </summary>
    internal static int roundFontHeight(double height)
    {
        int rounded;
        // The cast truncates toward zero, so negative values must move 0.5 downward before the
        // cast, not upward.
        if (height < 0.0)
        {
            // For example, -2.6 - 0.5 = -3.1, which truncates to -3.
            rounded = (int)(height - 0.5);
        }
        else
        {
            // For example, 2.4 + 0.5 = 2.9, which truncates to 2.
            rounded = (int)(height + 0.5);
        }
        return rounded;
    }

    /// <summary>
    /// Font record layout: color at 0, LOGFONTW from 4 (height at 4, escapement at 12, orientation
    /// at 16), GDI handle at 96, unscaled height at 100, height multiplier at 104. The handle is
    /// zeroed and the multiplier set to 1.0 before upf runs, so later height updates start unscaled
    /// and the old-handle check sees no handle.
    /// </summary>
    internal static unsafe CLogFont* InitLogFont(CLogFont* self, char* pszFaceName, int nHeight, uint crColor, [MarshalAs(UnmanagedType.U1)] bool fBold, [MarshalAs(UnmanagedType.U1)] bool fItalic, [MarshalAs(UnmanagedType.U1)] bool fUnderline, [MarshalAs(UnmanagedType.U1)] bool fStrikeOut, int nAngle)
    {
        *(int*)((long)self + 96L) = 0;
        *(double*)((long)self + 104L) = 1.0;
        // All the font parameters go to upf as given.
        upf(self, pszFaceName, nHeight, crColor, fBold, fItalic, fUnderline, fStrikeOut, nAngle);
        return self;
    }

    /// <summary>
    /// Copy-constructs from src. The handle is zeroed first so upb never sees leftover memory as a
    /// handle to delete.
    /// </summary>
    internal static unsafe CLogFont* InitLogFont(CLogFont* self, CLogFont* src)
    {
        *(int*)((long)self + 96L) = 0;
        upb(self, src);
        return self;
    }

    /// <summary>
    /// Scales the stored base height without changing it. The font is rebuilt only when the
    /// multiplier moves by more than hop, so tiny floating-point changes leave the handle alone.
    /// </summary>
    internal static unsafe void SetHeightMultiplier(CLogFont* self, double rMult)
    {
        // Comparing the absolute difference against hop avoids an exact equality test on doubles.
        if (hop < fabs(*(double*)((long)self + 104L) - rMult))
        {
            *(double*)((long)self + 104L) = rMult;
            *(int*)((long)self + 4L) = roundFontHeight(*(int*)((long)self + 100L) * *(double*)((long)self + 104L));
            // RecreateFont must run after lfHeight changes, or the handle would still carry the
            // old size.
            RecreateFont(self);
        }
    }

    /// <summary>
    /// LOGFONT escapement and orientation are in tenths of a degree, so a 45-degree angle is stored
    /// as 450. Both get the same value so characters turn with the baseline.
    /// </summary>
    internal static unsafe void SetFontAngle(CLogFont* self, int nAngle)
    {
        *(int*)((long)self + 12L) = nAngle * 10;
        *(int*)((long)self + 16L) = nAngle * 10;
        // Rebuilt only after both angle fields are written.
        RecreateFont(self);
    }

    /// <summary>
    /// The new value becomes the unscaled base, and lfHeight is derived from it with the current
    /// multiplier. Example: height 12 with multiplier 1.0 gives lfHeight 12.
    /// </summary>
    internal static unsafe void SetFontHeight(CLogFont* self, int nHeight)
    {
        *(int*)((long)self + 100L) = nHeight;
        *(int*)((long)self + 4L) = roundFontHeight(*(int*)((long)self + 100L) * *(double*)((long)self + 104L));
        // Always recreates, even when the derived height is unchanged.
        RecreateFont(self);
    }

    /// <summary>
    /// Builds a new font handle from the LOGFONTW that starts at offset 4. The previous handle is
    /// freed first, so each record owns at most one font.
    /// </summary>
    internal static unsafe void RecreateFont(CLogFont* self)
    {
        // A zero handle means nothing was created yet, so nothing is deleted.
        if (*(int*)((long)self + 96L) != 0)
        {
            // The slot is zeroed right after deletion so the handle is never freed twice.
            DeleteObject(*(int*)((long)self + 96L));
            *(int*)((long)self + 96L) = 0;
        }
        *(int*)((long)self + 96L) = (int)(nint)CreateFontIndirectW((tagLOGFONTW*)((long)self + 4));
    }

    /// <summary>
    /// Frees the handle but leaves the slot as it is. The record should not be used to draw
    /// afterward.
    /// </summary>
    internal static unsafe void DestroyFont(CLogFont* self)
    {
        if (*(int*)((long)self + 96L) != 0)
        {
            DeleteObject(*(int*)((long)self + 96L));
        }
    }

    /// <summary>
    /// Stores the color at offset 0 and returns the previous one. The font is rebuilt only when the
    /// value really changes.
    /// </summary>
    internal static unsafe uint SetFontColor(CLogFont* self, uint value)
    {
        // The old value is read before the compare, so it is returned even when nothing changes.
        uint previous = (uint)*(int*)((long)self);
        if (*(int*)((long)self) != (int)value)
        {
            *(int*)((long)self) = (int)value;
            // The color sits outside the LOGFONTW (which starts at 4), yet the handle is still
            // rebuilt on a color change.
            RecreateFont(self);
        }
        return previous;
    }

    /// <summary>
    /// Pen record layout: LOGPEN from 0 (style at 0, width at 4, color at 12), handle at 16,
    /// background color at 20. Both extra slots are zeroed before SetPen so upm does not act on
    /// leftover values.
    /// </summary>
    internal static unsafe CLogPen* InitLogPen(CLogPen* self, int nWidth, uint crColor, uint dwStyle)
    {
        *(int*)((long)self + 16L) = 0;
        *(int*)((long)self + 20L) = 0;
        // SetPen fills the LOGPEN and then calls upm.
        SetPen(self, nWidth, crColor, dwStyle);
        return self;
    }

    /// <summary>
    /// Only the handle is cleared here. AssignLogPen writes the background color itself when self
    /// and src differ.
    /// </summary>
    internal static unsafe CLogPen* InitLogPen(CLogPen* self, CLogPen* src)
    {
        *(int*)((long)self + 16L) = 0;
        // If self equals src, AssignLogPen does nothing and offset 20 keeps its previous contents.
        AssignLogPen(self, src);
        return self;
    }

    /// <summary>
    /// Copies style, width, color and background color from src. Assigning a pen to itself is
    /// skipped.
    /// </summary>
    internal static unsafe CLogPen* AssignLogPen(CLogPen* self, CLogPen* src)
    {
        tagLOGPEN* penData;
        if ((nint)self != (nint)src)
        {
            // penData points at src's LOGPEN, read with the same offsets SetPen writes: width at
            // 4, color at 12, style at 0.
            penData = GetLogPenData(src);
            *(int*)((long)self + 20L) = (int)GetLogPenColor(src);
            // The background color is stored before SetPen, so upm runs with all four values
            // already in place.
            SetPen(self, *(int*)((long)penData + 4), (uint)*(int*)((long)penData + 12), (uint)*(int*)penData);
        }
        return self;
    }

    /// <summary>
    /// The LOGPEN is rewritten from scratch. The memset clears its 16 bytes, so the width's second
    /// field at offset 8 is always zero.
    /// </summary>
    internal static unsafe void SetPen(CLogPen* self, int nWidth, uint crColor, uint dwStyle)
    {
        // Only the LOGPEN part is cleared. The handle at 16 and background at 20 stay intact.
        memset(self, 0, 16);
        *(int*)((long)self + 12L) = (int)crColor;
        *(int*)((long)self + 4L) = nWidth;
        *(int*)self = (int)dwStyle;
        upm(self);
    }

    /// <summary>
    /// Frees the pen handle, if one exists, without zeroing the slot.
    /// </summary>
    internal static unsafe void DestroyPen(CLogPen* self)
    {
        if (*(int*)((long)self + 16L) != 0)
        {
            DeleteObject(*(int*)((long)self + 16L));
        }
    }

    /// <summary>
    /// Returns the old color. upm runs only when the color really changes.
    /// </summary>
    internal static unsafe uint SetPenColor(CLogPen* self, uint value)
    {
        uint previous = (uint)*(int*)((long)self + 12L);
        if (*(int*)((long)self + 12L) != (int)value)
        {
            *(int*)((long)self + 12L) = (int)value;
            upm(self);
        }
        return previous;
    }

    /// <summary>
    /// Same change-then-upm pattern for the style at offset 0.
    /// </summary>
    internal static unsafe uint SetPenStyle(CLogPen* self, uint value)
    {
        uint previous = (uint)*(int*)self;
        if (*(int*)self != (int)value)
        {
            *(int*)self = (int)value;
            upm(self);
        }
        return previous;
    }

    /// <summary>
    /// Unlike the other pen setters, this one returns nothing.
    /// </summary>
    internal static unsafe void SetPenBackColor(CLogPen* self, uint value)
    {
        if (*(int*)((long)self + 20L) != (int)value)
        {
            *(int*)((long)self + 20L) = (int)value;
            upm(self);
        }
    }

    /// <summary>
    /// Width is the x field of LOGPEN's POINT at offset 4. Returns the old width.
    /// </summary>
    internal static unsafe int SetPenWidth(CLogPen* self, int value)
    {
        int previous = *(int*)((long)self + 4);
        if (*(int*)((long)self + 4) != value)
        {
            *(int*)((long)self + 4) = value;
            upm(self);
        }
        return previous;
    }

    /// <summary>
    /// Brush record layout: LOGBRUSH from 0 (style at 0, color at 4, hatch at 8), handle at 12. The
    /// handle is zeroed first so SetBrush does not delete whatever happened to be in memory.
    /// </summary>
    internal static unsafe CLogBrush* InitLogBrush(CLogBrush* self, uint crColor)
    {
        *(int*)((long)self + 12L) = 0;
        SetBrush(self, crColor);
        return self;
    }

    /// <summary>
    /// The handle is zeroed so AssignLogBrush can call SetBrush without freeing garbage.
    /// </summary>
    internal static unsafe CLogBrush* InitLogBrush(CLogBrush* self, CLogBrush* src)
    {
        *(int*)((long)self + 12L) = 0;
        AssignLogBrush(self, src);
        return self;
    }

    /// <summary>
    /// Only the color is copied. Style and hatch are reset by SetBrush, so a non-solid source brush
    /// becomes solid here.
    /// </summary>
    internal static unsafe CLogBrush* AssignLogBrush(CLogBrush* self, CLogBrush* src)
    {
        if ((nint)self != (nint)src)
        {
            // Offset 4 of the source LOGBRUSH is its color.
            tagLOGBRUSH* brushData = GetLogBrushData(src);
            SetBrush(self, (uint)*(int*)((long)brushData + 4));
        }
        return self;
    }

    /// <summary>
    /// Frees any old handle, clears the 12-byte LOGBRUSH, sets the color with style 0 (BS_SOLID)
    /// and creates a new handle.
    /// </summary>
    internal static unsafe void SetBrush(CLogBrush* self, uint crColor)
    {
        // Done before the memset, which only covers offsets 0 to 11 and would not reach the handle
        // anyway.
        if (*(int*)((long)self + 12L) != 0)
        {
            DeleteObject(*(int*)((long)self + 12L));
            *(int*)((long)self + 12L) = 0;
        }
        // Clearing sets the hatch to zero, which solid brushes ignore.
        memset(self, 0, 12);
        *(int*)((long)self + 4L) = (int)crColor;
        *(int*)self = 0;
        *(int*)((long)self + 12L) = (int)(nint)CreateBrushIndirect((tagLOGBRUSH*)self);
    }

    /// <summary>
    /// Rebuilds the handle from the current LOGBRUSH without touching its fields. SetBrushColor
    /// relies on this.
    /// </summary>
    internal static unsafe void RecreateBrush(CLogBrush* self)
    {
        // Deleting and zeroing first keeps one handle per record.
        if (*(int*)((long)self + 12L) != 0)
        {
            DeleteObject(*(int*)((long)self + 12L));
            *(int*)((long)self + 12L) = 0;
        }
        *(int*)((long)self + 12L) = (int)(nint)CreateBrushIndirect((tagLOGBRUSH*)self);
    }

    /// <summary>
    /// Frees the brush handle, if one exists, without zeroing the slot.
    /// </summary>
    internal static unsafe void DestroyBrush(CLogBrush* self)
    {
        if (*(int*)((long)self + 12L) != 0)
        {
            DeleteObject(*(int*)((long)self + 12L));
        }
    }

    /// <summary>
    /// Writes the color straight into the LOGBRUSH and rebuilds only when it changes. Returns the
    /// previous color.
    /// </summary>
    internal static unsafe uint SetBrushColor(CLogBrush* self, uint value)
    {
        uint previous = (uint)*(int*)((long)self + 4);
        if (*(int*)((long)self + 4) != (int)value)
        {
            *(int*)((long)self + 4) = (int)value;
            RecreateBrush(self);
        }
        return previous;
    }

    /// <summary>
    /// Zeroes all six 32-bit fields so a later ClearToDib on an unused instance releases nothing.
    /// </summary>
    internal static unsafe CToDIB* InitToDib(CToDIB* self)
    {
        *(int*)((long)self + 0L) = 0;
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
        *(int*)((long)self + 16L) = 0;
        *(int*)((long)self + 20L) = 0;
        return self;
    }

    /// <summary>
    /// Teardown is the same as a reset.
    /// </summary>
    internal static unsafe void DestroyToDib(CToDIB* self)
    {
        ClearToDib(self);
    }

    /// <summary>
    /// Releases the resources held at offsets 16, 8 and 0 and then zeroes every field. A repeated
    /// call finds only zeros and does nothing.
    /// </summary>
    internal static unsafe void ClearToDib(CToDIB* self)
    {
        // Offset 16 is passed to ybs when it is nonzero.
        if (*(int*)((long)self + 16L) != 0)
        {
            ybs(*(int*)((long)self + 16L));
        }
        // The GDI object at offset 8 is deleted before the DC at offset 0 is freed.
        if (*(int*)((long)self + 8L) != 0)
        {
            DeleteObject(*(int*)((long)self + 8L));
        }
        // DeleteDC runs last, after the other resources are gone.
        if (*(int*)self != 0)
        {
            DeleteDC(*(int*)self);
        }
        *(int*)self = 0;
        *(int*)((long)self + 16L) = 0;
        *(int*)((long)self + 12L) = 0;
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 20L) = 0;
        *(int*)((long)self + 8L) = 0;
    }

    /// <summary>
    /// Returns false for unsupported depths and leaves offset 4 unchanged in that case.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetBitsPerPixel(CToDIB* self, ushort wBitPerPixel)
    {
        // Only 1, 4, 8, 16, 24 and 32 are accepted.
        switch (wBitPerPixel)
        {
            // The first three depths store 2 << wBitPerPixel at offset 4.
            case 1:
            case 4:
            case 8:
                *(int*)((long)self + 4L) = 2 << wBitPerPixel;
                return true;
            // The higher depths store 0 at offset 4.
            case 16:
            case 24:
            case 32:
                *(int*)((long)self + 4L) = 0;
                return true;
        }
        // For example, 2 or 15 bits per pixel end up here.
        return false;
    }

    /// <summary>
    /// Moves a logical point by an offset given in device units. The point is converted to device
    /// space, shifted, then converted back. Example: a shift of (3, 0) pixels under a 2:1 mapping
    /// moves the logical x by about 1.5, subject to GDI rounding.
    /// </summary>
    internal static unsafe void DPshift(DeviceContext* hDC, tagPOINT* lpDest, tagPOINT* dpShift)
    {
        // Only one point is converted, which is the count of 1.
        LPtoDP(hDC, lpDest, 1);
        *(int*)lpDest = *(int*)lpDest + *(int*)dpShift;
        *(int*)((long)lpDest + 4L) = *(int*)((long)lpDest + 4L) +
                                               *(int*)((long)dpShift + 4L);
        // Converting back keeps lpDest in logical units for the caller.
        DPtoLP(hDC, lpDest, 1);
        return;
    }

    /// <summary>
    /// The mirror of DPshift. lpDest is a device point and the shift is in logical units. The point
    /// goes to logical space, is shifted, and comes back to device space.
    /// </summary>
    internal static unsafe void LPshift(DeviceContext* hDC, tagPOINT* lpDest, tagPOINT* dpShift)
    {
        DPtoLP(hDC, lpDest, 1);
        *(int*)lpDest = *(int*)lpDest + *(int*)dpShift;
        *(int*)((long)lpDest + 4L) = *(int*)((long)lpDest + 4L) +
                                               *(int*)((long)dpShift + 4L);
        LPtoDP(hDC, lpDest, 1);
        return;
    }

    /// <summary>
    /// Sets the mapping so that logSize logical units fill the rect, with the logical origin at the
    /// rect's left and bottom (RECT offset 12). This places logical (0, 0) at the rect's
    /// bottom-left corner.
    /// </summary>
    internal static unsafe WTL.CSize* setMapMode(WTL.CSize* self, DeviceContext* hDC, WTL.CRect* rect, WTL.CSize* logSize)
    {
        // Mode 8 is MM_ANISOTROPIC, where x and y can scale independently. The extents set next
        // need this mode to take effect.
        SetMapMode(hDC, 8);
        SetWindowExtEx(hDC, *(int*)logSize, *(int*)((long)logSize + 4L), 0);
        // The second extent is negated, so logical y grows upward while device y grows downward.
        SetViewportExtEx(hDC, lpv(rect), -lpw(rect), 0);
        SetViewportOrgEx(hDC, *(int*)rect, *(int*)((long)rect + 12L), 0);
        // self is filled through lpx from the two logSize components and returned.
        lpx(self, *(int*)logSize, *(int*)((long)logSize + 4L));
        return self;
    }

    /// <summary>
    /// Deletes the bitmap and zeroes the caller's handle, so a repeated call does nothing.
    /// </summary>
    internal static unsafe void clearImage(HBITMAP__** hBM)
    {
        if (*(int*)hBM != 0)
        {
            DeleteObject(*(int*)hBM);
            *(int*)hBM = 0;
        }
    }

    /// <summary>
    /// Releases the bitmap of every image in the vector. The records themselves stay in place with
    /// zeroed handles.
    /// </summary>
    internal static unsafe void clearImages(NativeInterop.ajd* vImages)
    {
        int index = 0;
        // The count is read again on each pass. Nothing in this loop changes it.
        while (index < (int)GetImageCount(vImages))
        {
            TRectImage* image = GetImageAt(vImages, (uint)index);
            // Offset 0x10 in each 20-byte record holds the bitmap handle.
            clearImage((HBITMAP__**)((long)image + 0x10));
            index = index + 1;
        }
    }

    /// <summary>
    /// Returns a square of side 2 * width + 1, for example 7 x 7 for width 3. This covers the width
    /// on both sides of a center pixel.
    /// </summary>
    internal static unsafe WTL.CSize* getLinePointSize(WTL.CSize* self, int nLineWidth)
    {
        lpx(self, nLineWidth * 2 + 1, nLineWidth * 2 + 1);
        return self;
    }

    /// <summary>
    /// The byte span between begin (offset 12) and end (offset 16) is divided by the 20-byte record
    /// size. For example, 60 bytes give 3 images.
    /// </summary>
    internal static unsafe uint GetImageCount(NativeInterop.ajd* self)
    {
        uint count = (uint)((*(int*)((long)self + 16L) - *(int*)((long)self + 12L)) /
                                                     0x14);
        return count;
    }

    /// <summary>
    /// Bounds-checked access. An out-of-range index calls _invalid_parameter_noinfo before any
    /// address is formed.
    /// </summary>
    internal static unsafe TRectImage* GetImageAt(NativeInterop.ajd* self, uint _Pos)
    {
        if (_Pos >= GetImageCount(self))
        {
            _invalid_parameter_noinfo();
        }
        // For example, index 2 gives begin + 40.
        TRectImage* image = (TRectImage*)(*(int*)((long)self + 12L) + (int)(_Pos * 0x14));
        return image;
    }

    /// <summary>
    /// Zeroes every field in the 48-byte layout before ubq runs. This covers ints, floats and the
    /// single-byte flags at 20 and 32.
    /// </summary>
    internal static unsafe tagGDIP* InitGdip(tagGDIP* self)
    {
        *(int*)((long)self + 0L) = 0;
        *(int*)((long)self + 4L) = 0;
        *(int*)((long)self + 8L) = 0;
        *(int*)((long)self + 12L) = 0;
        *(int*)((long)self + 16L) = 0;
        *(sbyte*)((long)self + 20L) = 0;
        *(int*)((long)self + 24L) = 0;
        *(int*)((long)self + 28L) = 0;
        *(sbyte*)((long)self + 32L) = 0;
        *(float*)((long)self + 36L) = 0f;
        *(float*)((long)self + 40L) = 0f;
        *(int*)((long)self + 44L) = 0;
        ubq(self);
        return self;
    }

    /// <summary>
    /// Reads the LOGBRUSH color directly, without touching the handle.
    /// </summary>
    internal static unsafe uint GetBrushColor(CLogBrush* self)
    {
        uint color = (uint)*(int*)((long)self + 4);
        return color;
    }

    /// <summary>
    /// The four cell arrays sit at offsets 4 to 16 of TGrArray. This getter reads the one at 16.
    /// </summary>
    internal static unsafe TCell** GetFourthCells(TGrArray* self)
    {
        TCell** cells = (TCell**)*(int*)((long)self + 16L);
        return cells;
    }

    internal static unsafe TCell** GetThirdCells(TGrArray* self)
    {
        TCell** cells = (TCell**)*(int*)((long)self + 12L);
        return cells;
    }

    internal static unsafe TCell** GetFirstCells(TGrArray* self)
    {
        TCell** cells = (TCell**)*(int*)((long)self + 4L);
        return cells;
    }

    internal static unsafe TCell** GetSecondCells(TGrArray* self)
    {
        TCell** cells = (TCell**)*(int*)((long)self + 8L);
        return cells;
    }

    /// <summary>
    /// These label setters write raw fields without any rebuild or notification.
    /// </summary>
    internal static unsafe void SetLabelField76(CLabel* self, int value)
    {
        *(int*)((long)self + 76L) = value;
    }

    internal static unsafe void SetLabelFlag80(CLabel* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((long)self + 80L) = value;
    }

    internal static unsafe void SetLabelFlag96(CLabel* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((long)self + 96L) = value;
    }

    internal static unsafe void SetLabelFlag97(CLabel* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((long)self + 97L) = value;
    }

    internal static unsafe void SetLabelFlag98(CLabel* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((long)self + 98L) = value;
    }

    internal static unsafe void SetLabelFlag99(CLabel* self, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        *(bool*)((long)self + 99L) = value;
    }

    /// <summary>
    /// Returns the pointer stored at offset 60 without checking it.
    /// </summary>
    internal static unsafe CPanelOptions* GetPanelOptions(CGraph* self)
    {
        CPanelOptions* options = (CPanelOptions*)*(int*)((long)self + 60L);
        return options;
    }

    /// <summary>
    /// Forwards teardown to utn on the CGraph part.
    /// </summary>
    internal static unsafe void DestroyExtremumGraph(CExtremumGraph* self)
    {
        utn((CGraph*)self);
    }

    /// <summary>
    /// No teardown at this level. DestroyFlatGraph still calls it first.
    /// </summary>
    internal static unsafe void DestroyGraph(CGraph* self)
    {
        return;
    }

    /// <summary>
    /// True only when the X axis (12), Y axis (16) and the pointer at offset 56 are all nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsPictReady(CGraph* self)
    {
        int ready;
        // The checks short-circuit left to right, so a missing X axis decides the result alone.
        if ((((*(int*)((long)self + 12L) != 0) && (*(int*)((long)self + 16L) != 0)) && (*(int*)((long)self + 56L) != 0)))
        {
            ready = 1;
        }
        else
        {
            ready = 0;
        }
        // ready is always 0 or 1, so this is a plain bool conversion.
        return ready != 0;
    }

    /// <summary>
    /// The mode is stored as an int at offset 4.
    /// </summary>
    internal static unsafe TPictMode GetPictMode(CGraph* self)
    {
        TPictMode mode = (TPictMode)*(int*)((long)self + 4);
        return mode;
    }

    internal static unsafe void SetPictMode(CGraph* self, TPictMode value)
    {
        *(int*)((long)self + 4) = (int)value;
    }

    internal static unsafe Axe* GetAxeX(CGraph* self)
    {
        Axe* axe = (Axe*)*(int*)((long)self + 12L);
        return axe;
    }

    internal static unsafe Axe* GetAxeY(CGraph* self)
    {
        Axe* axe = (Axe*)*(int*)((long)self + 16L);
        return axe;
    }

    /// <summary>
    /// Stores the axis pointer only. No ownership moves and nothing is redrawn.
    /// </summary>
    internal static unsafe void SetAxeX(CGraph* self, Axe* pAxeX)
    {
        *(int*)((long)self + 12L) = (int)pAxeX;
    }

    internal static unsafe void SetAxeY(CGraph* self, Axe* pAxeY)
    {
        *(int*)((long)self + 16L) = (int)pAxeY;
    }

    /// <summary>
    /// Has no effect. None of the bounds are read or written.
    /// </summary>
    internal static unsafe void SetScaleBounds(CGraph* self, int nUnit, double* rMin, double* rMax, double* rArgMin, double* rArgMax)
    {
        return;
    }

    /// <summary>
    /// Always reports success and ignores the mark size.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetYFirstMark(CGraph* self, WTL.CSize szFirstMark)
    {
        return true;
    }

    /// <summary>
    /// Draws a label only if it belongs to the graph's source at offset 52. The label is found by
    /// pointer identity and drawn by index through uuf.
    /// </summary>
    internal static unsafe void DrawLabel(CGraph* self, DeviceContext* hDC, CLabel* pLabel, IPictAttr* pPictAttr)
    {
        int index;
        // A null label, a missing source or an empty source all return without drawing.
        if (((pLabel != (CLabel*)0x0) && (*(int*)((long)self + 52L) != 0)) &&
                (GetCountInt((NativeInterop.GraphSource*)*(int*)((long)self + 52L)) != 0))
        {
            index = FindLabelIndex(self, pLabel);
            // FindLabelIndex repeats the same guards and returns -1 when the label is not in the
            // source.
            if (index != -1)
            {
                uuf(self, hDC, index, pPictAttr);
            }
        }
        return;
    }

    /// <summary>
    /// Linear search by pointer identity. Returns the first matching index, or -1 for null, no
    /// source, an empty source or no match.
    /// </summary>
    internal static unsafe int FindLabelIndex(CGraph* self, CLabel* pLabel)
    {
        int result = -1;
        if ((pLabel != (CLabel*)0x0) && (*(int*)((long)self + 52L) != 0) &&
                 (GetCountInt((NativeInterop.GraphSource*)*(int*)((long)self + 52L)) != 0))
        {
            int index = 0;
            // The count is read again on each pass.
            while (index < (int)GetCountInt((NativeInterop.GraphSource*)*(int*)((long)self + 52L)))
            {
                // Each slot holds a label pointer, which is compared as an address and not by
                // content.
                CLabel* label = (CLabel*)(uint)*(int*)GetLabelPtrAt((NativeInterop.GraphSource*)*(int*)((long)self + 52L), (uint)index);
                if (label == pLabel)
                {
                    result = index;
                    break;
                }
                index = index + 1;
            }
        }
        return result;
    }

    /// <summary>
    /// Linear scan for the label whose value is closest to rArg. Null entries are skipped. Returns
    /// null when the source is missing, empty, or holds only nulls.
    /// </summary>
    internal static unsafe CLabel* GetNearestLabel(CGraph* self, double rArg)
    {
        CLabel* nearest;
        if ((*(int*)((long)self + 52L) == 0) || (GetCountInt((NativeInterop.GraphSource*)*(int*)((long)self + 52L)) == 0))
        {
            nearest = (CLabel*)0x0;
        }
        else
        {
            // minDistance's starting value is never compared, because the first non-null label is
            // always taken.
            double minDistance = 0.0;
            nearest = (CLabel*)0x0;
            for (int index = 0; index < (int)GetCountInt((NativeInterop.GraphSource*)*(int*)((long)self + 52L)); index = index + 1)
            {
                CLabel* label = (CLabel*)*(int*)GetLabelPtrAt((NativeInterop.GraphSource*)*(int*)((long)self + 52L), (uint)index);
                if (label != (CLabel*)0x0)
                {
                    double distance = fabs(GetLabelValue(label) - rArg);
                    // The strict < keeps the earlier label on ties. With values 1, 4 and 6 and
                    // rArg 5, the distances are 4, 1 and 1, so the label with value 4 wins.
                    if ((nearest == (CLabel*)0x0) || (distance < minDistance))
                    {
                        nearest = label;
                        minDistance = distance;
                    }
                }
            }
        }
        return nearest;
    }

    /// <summary>
    /// Always reports that no value is available: fImplement is set to false and rValue is left
    /// untouched.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetValueByArg(CGraph* self, double rArg, double* rValue, bool* fImplement)
    {
        *fImplement = false;
        return false;
    }

    /// <summary>
    /// Tears down in order: the graph part, then the row array embedded at offset 112, then the
    /// five CoTaskMem buffers. Each buffer pointer is zeroed after it is freed, so a second call
    /// frees nothing twice.
    /// </summary>
    internal static unsafe void DestroyFlatGraph(CFlatGraph* self)
    {
        DestroyGraph((CGraph*)self);
        // The rows are embedded in the object, so ClearRows gets their address rather than a
        // stored pointer.
        ClearRows((TGrArray*)((long)self + 112L));
        if (*(int*)((long)self + 312L) != 0)
        {
            CoTaskMemFree(*(int*)((long)self + 312L));
            *(int*)((long)self + 312L) = 0;
        }
        if (*(int*)((long)self + 324L) != 0)
        {
            CoTaskMemFree(*(int*)((long)self + 324L));
            *(int*)((long)self + 324L) = 0;
        }
        if (*(int*)((long)self + 328L) != 0)
        {
            CoTaskMemFree(*(int*)((long)self + 328L));
            *(int*)((long)self + 328L) = 0;
        }
        if (*(int*)((long)self + 316L) != 0)
        {
            CoTaskMemFree(*(int*)((long)self + 316L));
            *(int*)((long)self + 316L) = 0;
        }
        if (*(int*)((long)self + 320L) != 0)
        {
            CoTaskMemFree(*(int*)((long)self + 320L));
            *(int*)((long)self + 320L) = 0;
        }
        *(int*)((long)self + 108L) = 0;
    }

    /// <summary>
    /// Writes rValue into four consecutive doubles starting at self.
    /// </summary>
    internal static unsafe void SetAllValues(FlagHolder* self, double rValue)
    {
        for (double* slot = (double*)self; slot < (double*)self + 4; slot = slot + 1)
        {
            *slot = rValue;
        }
        return;
    }

    /// <summary>
    /// Points are 8 bytes, so the byte span is shifted right by 3. For example, 40 bytes give 5
    /// points.
    /// </summary>
    internal static unsafe uint GetPointCount(NativeInterop.ajh* self)
    {
        uint count = (uint)(*(int*)((long)self + 16L) - *(int*)((long)self + 12L) >> 3);
        return count;
    }

    /// <summary>
    /// Out-of-range positions call _invalid_parameter_noinfo first. Otherwise the result is begin +
    /// pos * 8.
    /// </summary>
    internal static unsafe tagPOINT* GetPointAt(NativeInterop.ajh* self, uint _Pos)
    {
        if (_Pos >= GetPointCount(self))
        {
            _invalid_parameter_noinfo();
        }
        tagPOINT* point = (tagPOINT*)(*(int*)((long)self + 12L) + (int)(_Pos * 8u));
        return point;
    }

    internal static unsafe void ReleasePoints(NativeInterop.ajl* self)
    {
        uvv((NativeInterop.ajn*)self);
    }

    /// <summary>
    /// Capacity comes from the capacity-end pointer at 20, not from the end at 16. The shift by 2
    /// matches 4-byte label pointers. A null begin means no storage and capacity 0.
    /// </summary>
    internal static unsafe uint GetLabelCapacity(NativeInterop.GraphSource* self)
    {
        int capacity;
        if (*(int*)((long)self + 12L) == 0)
        {
            capacity = 0;
        }
        else
        {
            capacity = *(int*)((long)self + 20L) - *(int*)((long)self + 12L) >> 2;
        }
        return (uint)capacity;
    }

    /// <summary>
    /// The end iterator is built from the pointer at offset 16, with self as its container.
    /// </summary>
    internal static unsafe NativeInterop.PointerVector* GetLabelsEnd(NativeInterop.GraphSource* self, NativeInterop.PointerVector* iterator)
    {
        osz(iterator, *(int*)((long)self + 16L), (NativeInterop._Container_base_aux*)self);
        return iterator;
    }

    /// <summary>
    /// Passes the allocator at offset 8 to uwx and returns the slot just past the filled range. For
    /// example, 3 slots give _Ptr + 12 bytes.
    /// </summary>
    internal static unsafe CLabel** FillLabelSlots(NativeInterop.GraphSource* self, CLabel** _Ptr, uint _Count, CLabel** _Val)
    {
        uwx(_Ptr, _Count, _Val, (NativeInterop.AssignForwarderD*)((long)self + 8L));
        return (CLabel**)((long)_Ptr + (int)(_Count * 4u));
    }

    /// <summary>
    /// The allocator holds no state, so constructing it only returns self.
    /// </summary>
    internal static unsafe NativeInterop.AssignForwarderD* InitLabelAllocator(NativeInterop.AssignForwarderD* self)
    {
        return self;
    }

    internal static unsafe NativeInterop.AssignForwarderD* InitLabelAllocator(NativeInterop.AssignForwarderD* self, NativeInterop.AssignForwarderD* other)
    {
        return self;
    }

    /// <summary>
    /// The same formula as GetLabelCapacity, but with 8-byte points.
    /// </summary>
    internal static unsafe uint GetPointCapacity(NativeInterop.ajh* self)
    {
        int capacity;
        if (*(int*)((long)self + 12L) == 0)
        {
            capacity = 0;
        }
        else
        {
            capacity = *(int*)((long)self + 20L) - *(int*)((long)self + 12L) >> 3;
        }
        return (uint)capacity;
    }

    internal static unsafe NativeInterop.ajm* GetPointsEnd(NativeInterop.ajh* self, NativeInterop.ajm* iterator)
    {
        InitPointIterator(iterator, (tagPOINT*)*(int*)((long)self + 16L), (NativeInterop._Container_base_aux*)self);
        return iterator;
    }

    /// <summary>
    /// Starts from empty storage. For a nonzero capacity, it allocates and sets end equal to begin
    /// and the capacity end to begin + capacity * 8. Example: 10 points give a capacity end of
    /// begin + 80.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReservePoints(NativeInterop.ajh* self, uint _Capacity)
    {
        bool reserved;
        *(int*)((long)self + 12L) = 0;
        *(int*)((long)self + 16L) = 0;
        *(int*)((long)self + 20L) = 0;
        // A zero capacity allocates nothing and returns false.
        if (_Capacity == 0)
        {
            reserved = false;
        }
        else
        {
            // Requests above GetPointsMaxSize go to uwf instead of allocating.
            if (GetPointsMaxSize(self) < _Capacity)
            {
                uwf();
            }
            else
            {
                *(int*)((long)self + 12L) = (int)AllocatePoints((NativeInterop.PtrPairOpsFour*)((long)self + 8L), _Capacity);
                *(int*)((long)self + 16L) = *(int*)((long)self + 12L);
                *(int*)((long)self + 20L) = *(int*)((long)self + 12L) + (int)_Capacity * 8;
            }
            // Set for every nonzero _Capacity, whichever branch ran.
            reserved = true;
        }
        return reserved;
    }

    /// <summary>
    /// Destroys the live range, frees the block with its capacity in elements, then nulls all three
    /// pointers. A repeated call finds begin null and only zeroes them again.
    /// </summary>
    internal static unsafe void TidyPoints(NativeInterop.ajh* self)
    {
        if (*(int*)((long)self + 12L) != 0)
        {
            DestroyPoints(self, (tagPOINT*)*(int*)((long)self + 12L), (tagPOINT*)*(int*)((long)self + 16L));
            // The element count is taken from the capacity end, not the live end.
            DeallocatePoints((NativeInterop.PtrPairOpsFour*)((long)self + 8L), (tagPOINT*)*(int*)((long)self + 12L),
                (uint)(*(int*)((long)self + 20L) - *(int*)((long)self + 12L) >> 3));
        }
        *(int*)((long)self + 12L) = 0;
        *(int*)((long)self + 16L) = 0;
        *(int*)((long)self + 20L) = 0;
    }

    /// <summary>
    /// Same as FillLabelSlots, but with 8-byte points.
    /// </summary>
    internal static unsafe tagPOINT* FillPointSlots(NativeInterop.ajh* self, tagPOINT* _Ptr, uint _Count, tagPOINT* _Val)
    {
        uwy(_Ptr, _Count, _Val, (NativeInterop.PtrPairOpsFour*)((long)self + 8L));
        return (tagPOINT*)((long)_Ptr + (int)(_Count * 8u));
    }

    internal static unsafe NativeInterop.PtrPairOpsFour* InitPointAllocator(NativeInterop.PtrPairOpsFour* self)
    {
        return self;
    }

    internal static unsafe NativeInterop.PtrPairOpsFour* InitPointAllocator(NativeInterop.PtrPairOpsFour* self, NativeInterop.PtrPairOpsFour* other)
    {
        return self;
    }

    /// <summary>
    /// The label counterpart of ReservePoints, with 4-byte slots: the capacity end is begin +
    /// capacity * 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ReserveLabels(NativeInterop.GraphSource* self, uint _Capacity)
    {
        bool reserved;
        *(int*)((long)self + 12L) = 0;
        *(int*)((long)self + 16L) = 0;
        *(int*)((long)self + 20L) = 0;
        if (_Capacity == 0)
        {
            reserved = false;
        }
        else
        {
            // Requests above GetLabelsMaxSize go to uwn instead of allocating.
            if (GetLabelsMaxSize(self) < _Capacity)
            {
                uwn();
            }
            else
            {
                *(int*)((long)self + 12L) = (int)AllocateLabels((NativeInterop.AssignForwarderD*)((long)self + 8L), _Capacity);
                *(int*)((long)self + 16L) = *(int*)((long)self + 12L);
                *(int*)((long)self + 20L) = *(int*)((long)self + 12L) + (int)_Capacity * 4;
            }
            reserved = true;
        }
        return reserved;
    }

    /// <summary>
    /// After lum and lul check self and _Right, returns the gap between their pointers in 4-byte
    /// slots. For example, 12 bytes apart gives 3.
    /// </summary>
    internal static unsafe int LabelIteratorDistance(NativeInterop.PointerIterator* self, NativeInterop.PointerIterator* _Right)
    {
        if ((!lum((NativeInterop._Iterator_base_aux*)self)) || (!lul((NativeInterop._Iterator_base_aux*)self, (NativeInterop._Iterator_base_aux*)_Right)))
        {
            _invalid_parameter_noinfo();
        }
        // Right shift of the signed difference, so a negative gap stays negative.
        int distance = *(int*)((long)self + 4L) - *(int*)((long)_Right + 4L) >> 2;
        return distance;
    }

    /// <summary>
    /// Builds an iterator at begin (offset 12). This passes the range check in
    /// InitCheckedPointIterator.
    /// </summary>
    internal static unsafe NativeInterop.ajm* GetPointsBegin(NativeInterop.ajh* self, NativeInterop.ajm* iterator)
    {
        InitPointIterator(iterator, (tagPOINT*)*(int*)((long)self + 12L), (NativeInterop._Container_base_aux*)self);
        return iterator;
    }

    internal static unsafe uint GetPointsMaxSize(NativeInterop.ajh* self)
    {
        uint maxSize = GetPointAllocatorMaxSize((NativeInterop.PtrPairOpsFour*)((long)self + 8L));
        return maxSize;
    }

    internal static unsafe void DestroyPoints(NativeInterop.ajh* self, tagPOINT* _First, tagPOINT* _Last)
    {
        DestroyPointRange(_First, _Last, (NativeInterop.PtrPairOpsFour*)((long)self + 8L));
    }

    /// <summary>
    /// The count is not used. The whole block is released with delete.
    /// </summary>
    internal static unsafe void DeallocatePoints(NativeInterop.PtrPairOpsFour* self, tagPOINT* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Passes the count and 0 to uxi and returns the block it gives back.
    /// </summary>
    internal static unsafe tagPOINT* AllocatePoints(NativeInterop.PtrPairOpsFour* self, uint _Count)
    {
        tagPOINT* points = uxi(_Count, 0);
        return points;
    }

    internal static unsafe NativeInterop.ajm* InitPointIterator(NativeInterop.ajm* self, tagPOINT* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitCheckedPointIterator((NativeInterop.ajf*)self, _Ptr, _Pvector);
        return self;
    }

    /// <summary>
    /// Same as LabelIteratorDistance, but in 8-byte point units.
    /// </summary>
    internal static unsafe int PointIteratorDistance(NativeInterop.ajf* self, NativeInterop.ajf* _Right)
    {
        if ((!lum((NativeInterop._Iterator_base_aux*)self)) || (!lul((NativeInterop._Iterator_base_aux*)self, (NativeInterop._Iterator_base_aux*)_Right)))
        {
            _invalid_parameter_noinfo();
        }
        int distance = *(int*)((long)self + 4L) - *(int*)((long)_Right + 4L) >> 3;
        return distance;
    }

    internal static unsafe uint GetLabelsMaxSize(NativeInterop.GraphSource* self)
    {
        uint maxSize = GetLabelAllocatorMaxSize((NativeInterop.AssignForwarderD*)((long)self + 8L));
        return maxSize;
    }

    internal static unsafe CLabel** AllocateLabels(NativeInterop.AssignForwarderD* self, uint _Count)
    {
        CLabel** labels = uxj(_Count, 0);
        return labels;
    }

    /// <summary>
    /// The constant is positive, so this always returns 0x1fffffff. 0x1fffffff * 8 = 0xfffffff8,
    /// which still fits in 32 bits.
    /// </summary>
    internal static unsafe uint GetPointAllocatorMaxSize(NativeInterop.PtrPairOpsFour* self)
    {
        uint maxCount = 0x1fffffff;
        uint result;
        if (0 < maxCount)
        {
            result = maxCount;
        }
        else
        {
            result = 1;
        }
        return result;
    }

    internal static unsafe NativeInterop.ajm* AdvancePointIterator(NativeInterop.ajm* self, int _Off)
    {
        OffsetPointIterator((NativeInterop.ajf*)self, _Off);
        return self;
    }

    /// <summary>
    /// The pointer must lie within the container's [begin, end], with end itself allowed. A null
    /// container or an outside pointer calls _invalid_parameter_noinfo.
    /// </summary>
    internal static unsafe NativeInterop.ajf* InitCheckedPointIterator(NativeInterop.ajf* self, tagPOINT* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        InitPointIteratorBase((NativeInterop.ajo*)self);
        if ((_Pvector == null) ||
                ((uint)*(int*)((long)_Pvector + 12L) > (uint)_Ptr) ||
                ((uint)_Ptr > (uint)*(int*)((long)_Pvector + 16L)))
        {
            _invalid_parameter_noinfo();
        }
        // The iterator is linked to its container through luj before the position at offset 4 is
        // stored.
        luj((NativeInterop._Iterator_base_aux*)self, _Pvector);
        *(int*)((long)self + 4L) = (int)_Ptr;
        return self;
    }

    internal static unsafe NativeInterop.ajo* InitPointIteratorBase(NativeInterop.ajo* self)
    {
        InitIteratorBase((NativeInterop.ajp*)self);
        return self;
    }

    internal static unsafe NativeInterop.ajp* InitIteratorBase(NativeInterop.ajp* self)
    {
        lui((NativeInterop._Iterator_base_aux*)self);
        return self;
    }

    /// <summary>
    /// Always returns 0x3fffffff, because 0x3fffffff * 4 = 0xfffffffc fits in 32 bits.
    /// </summary>
    internal static unsafe uint GetLabelAllocatorMaxSize(NativeInterop.AssignForwarderD* self)
    {
        uint maxCount = 0x3fffffff;
        uint result;
        if (0 < maxCount)
        {
            result = maxCount;
        }
        else
        {
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Moves the iterator by _Off points after checking it with lum. The target must stay within
    /// the container's begin and end, read through luk. For example, _Off -2 moves back 16 bytes.
    /// </summary>
    internal static unsafe NativeInterop.ajf* OffsetPointIterator(NativeInterop.ajf* self, int _Off)
    {
        if (!lum((NativeInterop._Iterator_base_aux*)self))
        {
            _invalid_parameter_noinfo();
        }
        // The target is compared as unsigned, so moving below address zero wraps to a large value
        // and fails the upper bound.
        uint target = (uint)(*(int*)((long)self + 4L) + _Off * 8);
        if ((target > (uint)*(int*)((long)luk((NativeInterop._Iterator_base_aux*)self) + 16L)) ||
                (target < (uint)*(int*)((long)luk((NativeInterop._Iterator_base_aux*)self) + 12L)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((long)self + 4L) = *(int*)((long)self + 4L) + _Off * 8;
        return self;
    }

    /// <summary>
    /// The allocator at offset 8 goes to uxq, and uxq's returned end pointer is returned.
    /// </summary>
    internal static unsafe CLabel** CopyLabels(NativeInterop.GraphSource* self, CLabel** _First, CLabel** _Last, CLabel** _Ptr)
    {
        CLabel** end = uxq(_First, _Last, _Ptr, (NativeInterop.AssignForwarderD*)((long)self + 8L));
        return end;
    }

    /// <summary>
    /// Performs no conversion and returns self unchanged.
    /// </summary>
    internal static unsafe NativeInterop.Functor* ConvertLabelAllocator(NativeInterop.Functor* self, NativeInterop.AssignForwarderD* other)
    {
        return self;
    }

    /// <summary>
    /// Same as CopyLabels, but for points through uxu.
    /// </summary>
    internal static unsafe tagPOINT* CopyPoints(NativeInterop.ajh* self, tagPOINT* _First, tagPOINT* _Last, tagPOINT* _Ptr)
    {
        tagPOINT* end = uxu(_First, _Last, _Ptr, (NativeInterop.PtrPairOpsFour*)((long)self + 8L));
        return end;
    }

    internal static unsafe NativeInterop.Functor* ConvertPointAllocator(NativeInterop.Functor* self, NativeInterop.PtrPairOpsFour* other)
    {
        return self;
    }
}
