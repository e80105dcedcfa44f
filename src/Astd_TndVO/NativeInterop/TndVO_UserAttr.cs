/*
 * Geometry, decibel and color helpers sit alongside a checked iterator over 48-byte records of
 * TFilterAttr. Line widths and sizes are rescaled by the ratio of a logical size to an actual
 * size. The decibel conversions use rK·log10(value/rRef) and its inverse. Each iterator keeps a
 * 32-bit address at offset 4, which is checked against bounds read at offsets 12 and 16 of the
 * container before it is stored, read or advanced. A failed check calls _invalid_parameter_noinfo.
 */
using System;

using Zenledor.Astd_TndDO;

// ReSharper disable once CheckNamespace
internal partial class Module1 {
    #region Native Method Implementations

    internal static unsafe int getLineWidthByCurrentView(int nWidth, WTL.CSize* szLineSize, WTL.CSize* szLogSize, WTL.CSize* szActSize)
    {
        int m;
        if (nWidth == 1 || !gfCorrectFontHeight)
        {
            m = nWidth;
        }
        else
        {
            double c;
            double b;
            // A zero-width line puts all the weight on the horizontal ratio, and a zero-height
            // line puts it all on the vertical one. This also keeps the divisions below from
            // dividing by zero.
            if (szLineSize->cx == 0)
            {
                c = 1.0;
                b = 0.0;
            }
            else if (szLineSize->cy == 0)
            {
                c = 0.0;
                b = 1.0;
            }
            else
            {
                c = (double)szLineSize->cy / (double)szLineSize->cx;
                b = (double)szLineSize->cx / (double)szLineSize->cy;
                // Normalizes the weights so that c + b = 1; for a 2×1 line, c=0.5 and b=2 become
                // 0.2 and 0.8.
                double l = 1.0 / (c + b);
                c = c * l;
                b = b * l;
            }
            double h = 1.0;
            // A non-positive actual dimension leaves that term at an unweighted 1.0.
            if (szActSize->cx > 0)
            {
                h = (double)szLogSize->cx / (double)szActSize->cx * c;
            }
            double e = 1.0;
            if (szActSize->cy > 0)
            {
                e = (double)szLogSize->cy / (double)szActSize->cy * b;
            }
            // Adding 0.5 before the int cast rounds positive results to the nearest integer.
            nWidth = (int)(nWidth * (h + e) + 0.5);
            if (nWidth < 1)
            {
                nWidth = 1;
            }
            m = nWidth;
        }
        return m;
    }

    /// <summary>
    /// Scales szSize, passes the rounded width and height to lpx together with b, and returns b.
    /// With gfCorrectFontHeight set, each axis is scaled by its own logical/actual ratio. Otherwise
    /// the size is stretched by the actual aspect ratio and then by the logical one. Example: size
    /// 10×10, actual 100×100 and logical 200×100 stay 10×10 after the first step and become 20×10
    /// after the second.
    /// </summary>
    internal static unsafe WTL.CSize* correctSizeByCurrentView(WTL.CSize* b, WTL.CSize* szSize, WTL.CSize* szLogSize, WTL.CSize* szActSize)
    {
        var e = (double)szSize->cx;
        var c = (double)szSize->cy;
        double l, h;
        if (!gfCorrectFontHeight)
        {
            l = (double)szActSize->cx / (double)szActSize->cy;
            if (l > 1.0)
            {
                c = c * l;
            }
            else
            {
                e = e / l;
            }

            h = (double)szLogSize->cx / (double)szLogSize->cy;
            if (h > 1.0)
            {
                e = e * h;
            }
            else
            {
                c = c / h;
            }
        }
        else
        {
            e = e * ((double)szLogSize->cx / (double)szActSize->cx);
            c = c * ((double)szLogSize->cy / (double)szActSize->cy);
        }
        lpx(b, (int)(e + 0.5), (int)(c + 0.5));
        return b;
    }

    /// <summary>
    /// Inverse of dataToDb, computing rRef·10^(rDbValue/rK). With rK 20 and rRef 1, 40 dB gives
    /// 100.
    /// </summary>
    internal static unsafe double dbToData(double rK, double rRef, double rDbValue)
    {
        var value = pow(10.0, rDbValue / rK) * rRef;
        return value;
    }

    /// <summary>
    /// Replaces any rValue at or below the floor max(|rValueMin|, lht) with that floor before
    /// taking the logarithm. With rK 20 and rRef 1, an input of 100 gives 40.
    /// </summary>
    internal static unsafe double dataToDb(double rK, double rRef, double rValueMin, double rValue)
    {
        double e;
        if (fabs(rValueMin) > lht)
        {
            e = fabs(rValueMin);
        }
        else
        {
            e = lht;
        }

        double c;
        if (rValue > e)
        {
            c = rValue;
        }
        else
        {
            double b;
            if (fabs(rValueMin) > lht)
            {
                b = fabs(rValueMin);
            }
            else
            {
                b = lht;
            }
            c = b;
        }
        rValue = c;
        var value = rK * log10(rValue / rRef);
        return value;
    }

    /// <summary>
    /// Picks a gray from the integer mean of the three low bytes. Means up to 96 and from 176 to
    /// 207 give 0x7F7F7F; means from 97 to 175 and from 208 up give 0xC0C0C0. White has mean 255
    /// and gets 0xC0C0C0, while black gets 0x7F7F7F.
    /// </summary>
    internal static uint getNonActiveAxeColor(uint bkColor)
    {
        // Byte 0 is read as red, byte 1 as green and byte 2 as blue; the top byte is ignored.
        byte r = (byte)((bkColor >> 0) & 0xFF);
        byte g = (byte)((bkColor >> 8) & 0xFF);
        byte b = (byte)((bkColor >> 16) & 0xFF);
        int avg = ((byte)r + (byte)g + (byte)b) / 3;
        uint e;
        if (avg <= 96)
        {
            e = 0x7F7F7F;
        }
        else if (avg < 176)
        {
            e = 0xC0C0C0;
        }
        else if (avg < 208)
        {
            e = 0x7F7F7F;
        }
        else
        {
            e = 0xC0C0C0;
        }
        return e;
    }

    /// <summary>
    /// Positions c at the address stored at offset 12 of the header, which is the lower bound
    /// SetPosition accepts, and returns c.
    /// </summary>
    internal static unsafe NativeInterop.VectorBase* ClearToHead(NativeInterop.VectorHeader* b, NativeInterop.VectorBase* c)
    {
        Reset(c, (TFilterAttr*)*(int*)((nint)b + 12), (NativeInterop._Container_base_aux*)b);
        NativeInterop.VectorBase* e = c;
        return e;
    }

    /// <summary>
    /// Works like ClearToHead but uses offset 16, the upper bound. SetPosition accepts that
    /// position, but Dereference and Increment reject it.
    /// </summary>
    internal static unsafe NativeInterop.VectorBase* ClearToTail(NativeInterop.VectorHeader* b, NativeInterop.VectorBase* c)
    {
        Reset(c, (TFilterAttr*)*(int*)((nint)b + 16), (NativeInterop._Container_base_aux*)b);
        NativeInterop.VectorBase* e = c;
        return e;
    }

    /// <summary>
    /// Resets the proxy part through ResetIterator and zeroes the stored address.
    /// </summary>
    internal static unsafe NativeInterop.VectorBase* Reset(NativeInterop.VectorBase* b)
    {
        ResetIterator((NativeInterop.VectorIterator4*)b);
        return b;
    }

    /// <summary>
    /// Returns the current address after Dereference's checks, which is not necessarily the first
    /// element.
    /// </summary>
    internal static unsafe TFilterAttr* GetBegin(NativeInterop.VectorBase* b)
    {
        var c = Dereference((NativeInterop.VectorIterator4*)b);
        return c;
    }

    internal static unsafe TFilterAttr* GetFirstPointer(NativeInterop.VectorBase* b)
    {
        var c = GetBegin(b);
        return c;
    }

    /// <summary>
    /// Negates IsSamePosition, so it runs the same validity checks.
    /// </summary>
    internal static unsafe bool NotEqual(NativeInterop.VectorIterator4* b, NativeInterop.VectorIterator4* _Right)
    {
        int e;
        if (!IsSamePosition(b, _Right))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        var c = e != 0;
        return c;
    }

    internal static unsafe NativeInterop.VectorBase* Reset(NativeInterop.VectorBase* b, TFilterAttr* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        SetPosition((NativeInterop.VectorIterator4*)b, _Ptr, _Pvector);
        return b;
    }

    internal static unsafe NativeInterop.VectorBase* Advance(NativeInterop.VectorBase* b)
    {
        Increment((NativeInterop.VectorIterator4*)b);
        NativeInterop.VectorBase* c = b;
        return c;
    }

    /// <summary>
    /// Resets the proxy part first, then clears the address at offset 4.
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator4* ResetIterator(NativeInterop.VectorIterator4* b)
    {
        ResetProxy((NativeInterop.VectorIteratorProxy*)b);
        *(int*)((nint)b + 4) = 0;
        return b;
    }

    /// <summary>
    /// The address must be below the bound at offset 16 of the object luk returns, and lum must
    /// succeed on b; otherwise _invalid_parameter_noinfo is called.
    /// </summary>
    internal static unsafe TFilterAttr* Dereference(NativeInterop.VectorIterator4* b)
    {
        if (!lum((NativeInterop._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }
        if ((uint)(*(int*)((nint)b + 4)) >= (uint)(*(int*)((nint)luk((NativeInterop._Iterator_base_aux*)b) + 16)))
        {
            _invalid_parameter_noinfo();
        }
        TFilterAttr* c = (TFilterAttr*)*(int*)((nint)b + 4);
        return c;
    }

    /// <summary>
    /// Compares only the 32-bit addresses at offset 4, after checking b with lum and both iterators
    /// with lul.
    /// </summary>
    internal static unsafe bool IsSamePosition(NativeInterop.VectorIterator4* b, NativeInterop.VectorIterator4* _Right)
    {
        if (!lum((NativeInterop._Iterator_base_aux*)b) || !lul((NativeInterop._Iterator_base_aux*)b, (NativeInterop._Iterator_base_aux*)_Right))
        {
            _invalid_parameter_noinfo();
        }
        int e;
        if (*(int*)((nint)b + 4) == *(int*)((nint)_Right + 4))
        {
            e = 1;
        }
        else
        {
            e = 0;
        }
        var c = e != 0;
        return c;
    }

    internal static unsafe NativeInterop.VectorIteratorProxy* ResetProxy(NativeInterop.VectorIteratorProxy* b)
    {
        ResetCore((NativeInterop.IteratorCore*)b);
        return b;
    }

    internal static unsafe NativeInterop.IteratorCore* ResetCore(NativeInterop.IteratorCore* b)
    {
        lui((NativeInterop._Iterator_base_aux*)b);
        return b;
    }

    /// <summary>
    /// Resets b first. It then requires a non-null container and a _Ptr within the inclusive range
    /// from offset 12 to offset 16, and calls luj before storing _Ptr as a 32-bit value. The
    /// inclusive upper bound lets an iterator sit at the end bound, which Dereference rejects.
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator4* SetPosition(NativeInterop.VectorIterator4* b, TFilterAttr* _Ptr, NativeInterop._Container_base_aux* _Pvector)
    {
        ResetProxy((NativeInterop.VectorIteratorProxy*)b);
        if (_Pvector == null || (uint)(*(int*)((nint)_Pvector + 12)) > (nuint)_Ptr || !((nuint)_Ptr <= (uint)(*(int*)((nint)_Pvector + 16))))
        {
            _invalid_parameter_noinfo();
        }
        luj((NativeInterop._Iterator_base_aux*)b, _Pvector);
        *(int*)((nint)b + 4) = (int)_Ptr;
        return b;
    }

    /// <summary>
    /// Runs the same checks as Dereference, so an iterator already at the offset-16 bound cannot
    /// move. Each step adds 48 bytes to the stored address.
    /// </summary>
    internal static unsafe NativeInterop.VectorIterator4* Increment(NativeInterop.VectorIterator4* b)
    {
        if (!lum((NativeInterop._Iterator_base_aux*)b))
        {
            _invalid_parameter_noinfo();
        }
        if ((uint)(*(int*)((nint)b + 4)) >= (uint)(*(int*)((nint)luk((NativeInterop._Iterator_base_aux*)b) + 16)))
        {
            _invalid_parameter_noinfo();
        }
        *(int*)((nint)b + 4) = (int)((nint)(*(int*)((nint)b + 4)) + 48);
        NativeInterop.VectorIterator4* c = b;
        return c;
    }

    #endregion
}

namespace NativeInterop
{
    internal struct NativeValue
    {
        /// <summary>
        /// Passes both pointers unchanged to Module1.lmk.
        /// </summary>
        public static unsafe void CopyFrom(NativeValue* b, NativeValue* c)
        {
            Module1.lmk(b, c);
        }
    }
}
