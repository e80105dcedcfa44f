/*
 * Defines managed data classes for trend time properties, alarm and warning levels, view
 * parameters and tag activity events, plus static bridge routines through which native trend
 * objects reach managed implementations. Native structs hold GCHandle values at fixed byte
 * offsets. An Allocate routine fills each slot with an empty handle, a Set routine gives it a
 * target, a Get routine reads and casts the target, and a Free routine releases it, so calls must
 * come in that order. Native calls pass through these handles to ISDKOObject, ISDKOTrend and
 * ISDKOTrendData implementations, and the results are copied back into native structs at raw
 * offsets. Tag activity changes travel the other way, from native tag objects to managed
 * delegates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace ObbeRa
{
    /// <summary>
    /// The timestamp properties of the view.
    /// </summary>
    /// <remarks>
    /// This class wraps the native struct <code>TTimeProperties</code>.
    /// </remarks>
    public class TimeProperties
    {
        #region Public properties

        /// <summary>
        /// The current time.
        /// </summary>
        public DateTime CurrentTime
        {
            // GetTimeProperties2 reads this value and calls ToUniversalTime before writing it to
            // native code, so a Local or Unspecified Kind is shifted to UTC first.
            get { return m_CurrentTime; }
            set { m_CurrentTime = value; }
        }

        /// <summary>
        /// The offset to UTC.
        /// </summary>
        public TimeSpan TimeOffset
        {
            // The value is copied to native code as its raw tick count in 100-nanosecond units, so
            // the sign is kept; minus one hour becomes -36,000,000,000.
            get { return m_TimeOffset; }
            set { m_TimeOffset = value; }
        }

        #endregion // Public properties

        #region Private members

        /// <summary>
        /// See <see cref="CurrentTime"/>.
        /// </summary>
        private DateTime m_CurrentTime;

        /// <summary>
        /// See <see cref="TimeOffset"/>.
        /// </summary>
        private TimeSpan m_TimeOffset;

        #endregion // Private members

    }

    /// <summary>
    /// Alarm and warning levels.
    /// </summary>
    public class RegionsConfig
    {
        #region Public properties

        /// <summary>
        /// The low warning level on the trend.
        /// </summary>
        public float LowWarningLevel
        {
            // The level and its matching Has flag are stored separately, and setting a level does
            // not set the flag, so callers must set both.
            get { return m_LowWarningLevel; }
            set { m_LowWarningLevel = value; }
        }

        /// <summary>
        /// The high warning level on the trend.
        /// </summary>
        public float HighWarningLevel
        {
            get { return m_HighWarningLevel; }
            set { m_HighWarningLevel = value; }
        }

        /// <summary>
        /// The low alarm level on the trend.
        /// </summary>
        public float LowAlarmLevel
        {
            get { return m_LowAlarmLevel; }
            set { m_LowAlarmLevel = value; }
        }

        /// <summary>
        /// The high alarm level on the trend.
        /// </summary>
        public float HighAlarmLevel
        {
            get { return m_HighAlarmLevel; }
            set { m_HighAlarmLevel = value; }
        }

        /// <summary>
        /// Shows if there is a low warning level defined.
        /// </summary>
        public bool HasLowWarningLevel
        {
            // The U1 attributes marshal the flag as a single byte instead of the default four-byte
            // Win32 BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_HasLowWarningLevel; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_HasLowWarningLevel = value; }
        }

        /// <summary>
        /// Shows if there is a high warning level defined.
        /// </summary>
        public bool HasHighWarningLevel
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_HasHighWarningLevel; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_HasHighWarningLevel = value; }
        }

        /// <summary>
        /// Shows if there is a low alarm level defined.
        /// </summary>
        public bool HasLowAlarmLevel
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_HasLowAlarmLevel; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_HasLowAlarmLevel = value; }
        }

        /// <summary>
        /// Shows if there is a high alarm level defined.
        /// </summary>
        public bool HasHighAlarmLevel
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_HasHighAlarmLevel; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_HasHighAlarmLevel = value; }
        }

        #endregion // Public properties

        #region Private members

        /// <summary>
        /// See <see cref="LowWarningLevel"/>.
        /// </summary>
        private float m_LowWarningLevel;

        /// <summary>
        /// See <see cref="HighWarningLevel"/>.
        /// </summary>
        private float m_HighWarningLevel;

        /// <summary>
        /// See <see cref="LowAlarmLevel"/>.
        /// </summary>
        private float m_LowAlarmLevel;

        /// <summary>
        /// See <see cref="HighAlarmLevel"/>.
        /// </summary>
        private float m_HighAlarmLevel;

        /// <summary>
        /// See <see cref="HasLowWarningLevel"/>.
        /// </summary>
        private bool m_HasLowWarningLevel;

        /// <summary>
        /// See <see cref="HasHighWarningLevel"/>.
        /// </summary>
        private bool m_HasHighWarningLevel;

        /// <summary>
        /// See <see cref="HasLowAlarmLevel"/>.
        /// </summary>
        private bool m_HasLowAlarmLevel;

        /// <summary>
        /// See <see cref="HasHighAlarmLevel"/>.
        /// </summary>
        private bool m_HasHighAlarmLevel;

        #endregion // Private members
    }

    /// <summary>
    /// Parameters for initializing the view.
    /// </summary>
    /// <remarks>
    /// This class wraps the native struct <code>RALROTIXTrendViewParams</code>.
    /// </remarks>
    public sealed class RALROTIXTrendViewParams
    {
        #region Public properties

        /// <summary>
        /// The period (time depth) for the long term trend.
        /// </summary>
        public long TrendDepthLong
        {
            // GetTrendViewParams reads this and TrendDepthInstant after GetViewParams fills them,
            // and copies them unchanged into the native struct at offsets 0 and 8.
            get { return m_TrendDepthLong; }
            set { m_TrendDepthLong = value; }
        }

        /// <summary>
        /// The period (time depth) for the instantaneous trend.
        /// </summary>
        public long TrendDepthInstant
        {
            get { return m_TrendDepthInstant; }
            set { m_TrendDepthInstant = value; }
        }

        /// <summary>
        /// The width for the instantaneous trend.
        /// </summary>
        public uint TrendWidthInstant
        {
            // This value is copied to the native struct as a signed 32-bit int at offset 16, so a
            // value above 2147483647 keeps its bits but reads as negative there.
            get { return m_TrendWidthInstant; }
            set { m_TrendWidthInstant = value; }
        }

        #endregion // Public properties

        #region Private members

        /// <summary>
        /// See <see cref="TrendDepthLong"/>.
        /// </summary>
        private long m_TrendDepthLong;

        /// <summary>
        /// See <see cref="TrendDepthInstant"/>.
        /// </summary>
        private long m_TrendDepthInstant;

        /// <summary>
        /// See <see cref="TrendWidthInstant"/>.
        /// </summary>
        private uint m_TrendWidthInstant;

        #endregion // Private members
    }

    /// <summary>
    /// The event raised from the trend when a tag becomes active or inactive.
    /// </summary>
    /// <seealso cref="TrendActivityChangedDelegate"/>
    public sealed class TrendActivityChangedEventArgs : EventArgs
    {
        #region Public members

        /// <summary>
        /// The ID of the tag that becomes active or inactive.
        /// </summary>
        public long TagID { get { return m_TagID; } }

        #endregion // Public members

        #region Constructors and destructors

        /// <summary>
        /// Initializes the object with the tag ID.
        /// </summary>
        /// <param name="tagID">The ID of the tag that becomes active or inactive.</param>
        public TrendActivityChangedEventArgs(long tagID)
        {
            // RaiseTrendActivityChanged builds one of these for each notification, using the ID
            // that bnq reads from the native tag.
            m_TagID = tagID;
        }

        #endregion // Constructors and destructors

        #region Private members

        /// <summary>
        /// See <see cref="TagID"/>.
        /// </summary>
        private readonly long m_TagID;

        #endregion // Private members
    }
}

internal partial class Module1
{
    /// <summary>
    /// The array descriptor holds the data pointer at offset 0, the element count at offset 4 and
    /// the capacity at offset 8. When the buffer is full it grows it, then passes the current count
    /// as the index, together with the value, to cjo and increments the count. Returns 1 on
    /// success. Returns 0 when the new capacity is out of range or reallocation fails, and in both
    /// cases the old buffer, count and capacity are left as they were.
    /// </summary>
    internal static unsafe int AppendCharacter(ATL.hy* array, ushort* value)
    {
        ushort** data = (ushort**)array;
        int* size = (int*)((byte*)array + 4);
        int* allocSize = (int*)((byte*)array + 8);
        if (*size == *allocSize)
        {
            // The value is checked against the old buffer before reallocation, because
            // reallocation can move the storage that value points into. bdo is called with an
            // error code when value lies inside that buffer.
            bool outsideArray = value < *data || value >= *data + *allocSize;
            if (!outsideArray)
            {
                bdo(-2147467259);
            }
            // Capacity doubles from the current count, and a capacity of 0 becomes 1; for example,
            // 4 full slots grow to 8 and 8 grow to 16.
            int newAllocSize = *allocSize == 0 ? 1 : *size * 2;
            // The bound keeps the count times the 2-byte element size at or below 2147483646, so
            // the byte size fits a positive int. A doubled count that wrapped to a negative number
            // is also rejected.
            if (newAllocSize < 0 || (uint)newAllocSize > 1073741823u)
            {
                return 0;
            }
            // _recalloc keeps the existing contents and zero-fills the added tail. The new pointer
            // and capacity are stored only after the call succeeds.
            ushort* newData = (ushort*)_recalloc(*data, (uint)newAllocSize, 2u);
            if (newData == null)
            {
                return 0;
            }
            *allocSize = newAllocSize;
            *data = newData;
        }
        cjo(array, *size, value);
        *size = *size + 1;
        return 1;
    }

    internal static unsafe ushort RegisterWindowClass(ATL._ATL_WIN_MODULE70* pWinModule, tagWNDCLASSEXW* lpwcx)
    {
        return cjq(pWinModule, lpwcx);
    }

    internal static unsafe char* GetNullPointer()
    {
        return null;
    }

    /// <summary>
    /// Reads the window handle stored as the first field of the CWindow and forwards it to Win32
    /// MoveWindow, returning that call's nonzero-on-success result.
    /// </summary>
    internal static unsafe int MoveWindowBounds(ATL.CWindow* window, int x, int y, int nWidth, int nHeight, int bRepaint)
    {
        return MoveWindow(*(HWND__**)window, x, y, nWidth, nHeight, bRepaint);
    }

    /// <summary>
    /// Stores the rect pointer in the union's first field and returns the same union pointer.
    /// </summary>
    internal static unsafe ATL._U_RECT* SetRectPointer(ATL._U_RECT* rect, tagRECT* lpRect)
    {
        *(tagRECT**)rect = lpRect;
        return rect;
    }

    /// <summary>
    /// Writes the ID into the union as a signed int; values above int.MaxValue keep their bit
    /// pattern.
    /// </summary>
    internal static unsafe ATL._U_MENUorID* SetMenuId(ATL._U_MENUorID* menuOrId, uint nID)
    {
        *(int*)menuOrId = (int)nID;
        return menuOrId;
    }

    /// <summary>
    /// Maps a Win32 error code to an HRESULT. Zero and any value with the top bit set are returned
    /// unchanged. Any other value keeps only its low 16 bits, then gains facility 7 and the failure
    /// bit. For example, 5 becomes 0x80070005, which is -2147024891 as an int, and 0x12345 loses
    /// its upper bits and becomes 0x80072345.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
        uint result;
        if ((int)x <= 0)
        {
            result = x;
        }
        else
        {
            result = x & 65535u | 458752u | 2147483648u;
        }
        return (int)result;
    }

    /// <summary>
    /// Returns 1 without keeping any count. ReleaseReference does the same, so neither call affects
    /// the object's lifetime.
    /// </summary>
    internal static unsafe uint AddReference(CSDKOObjectImpl* objectImpl)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseReference(CSDKOObjectImpl* objectImpl)
    {
        return 1u;
    }

    /// <summary>
    /// Frees the GCHandle behind the slot and zeroes the slot; CreateManagedHandle must have set
    /// the slot up first.
    /// </summary>
    internal static unsafe void ReleaseManagedObject(ManagedObjectSlot* slot)
    {
        FreeHandle((ManagedHandleSlot*)slot);
    }

    /// <summary>
    /// Gives the slot an empty GCHandle. SetManagedObject must run before GetManagedObject can
    /// return a usable object.
    /// </summary>
    internal static unsafe ManagedObjectSlot* CreateManagedHandle(ManagedObjectSlot* slot)
    {
        AllocateHandle((ManagedHandleSlot*)slot);
        return slot;
    }

    /// <summary>
    /// Looks up the managed wrapper for the native view pointer in the dictionary at offset 8, and
    /// falls back to cki when none is found. The wrapper is then passed to AddView on the managed
    /// object whose handle sits at offset 4. Returns 0 when no wrapper is obtained, and otherwise
    /// returns AddView's result.
    /// </summary>
    internal static unsafe uint AddView2(CSDKOObjectImpl* objectImpl, ISDKOView* pIView)
    {
        ObbeRa.ISDKOView view = FindManagedView(objectImpl, pIView);
        if (view == null)
        {
            view = cki(objectImpl, pIView);
        }
        if (view == null)
        {
            return 0u;
        }
        return GetManagedObject((ManagedHandleSlot*)((byte*)objectImpl + 4)).AddView(view);
    }

    /// <summary>
    /// Only a view already in the dictionary is removed: DelView runs first, then DisposeView
    /// disposes the wrapper and drops its entry. An unknown or null pointer changes nothing and
    /// returns 0.
    /// </summary>
    internal static unsafe uint RemoveView(CSDKOObjectImpl* objectImpl, ISDKOView* pIView)
    {
        ObbeRa.ISDKOView view = FindManagedView(objectImpl, pIView);
        uint result = 0u;
        if (view != null)
        {
            result = GetManagedObject((ManagedHandleSlot*)((byte*)objectImpl + 4)).DelView(view);
            DisposeView(objectImpl, pIView);
        }
        return result;
    }

    internal static unsafe void DisposeViewSlot(ATL.vi* view)
    {
        cky((ATL.vj*)view);
    }

    /// <summary>
    /// The key is the native pointer's address, so each native view maps to one wrapper. On a miss,
    /// TryGetValue leaves view null, and that null is what the caller receives.
    /// </summary>
    internal static unsafe ObbeRa.ISDKOView FindManagedView(CSDKOObjectImpl* objectImpl, ISDKOView* pView)
    {
        if (pView == null)
        {
            return null;
        }
        ObbeRa.RALROTIXView view;
        IntPtr key = new IntPtr((void*)pView);
        GetViewDictionaryTarget((ViewMapSlot*)((byte*)objectImpl + 8)).TryGetValue(key, out view);
        return view;
    }

    /// <summary>
    /// The key must already be present, because the dictionary indexer throws KeyNotFoundException
    /// on a miss; RemoveView calls this only after FindManagedView has found the entry. The wrapper
    /// is disposed before its entry is removed.
    /// </summary>
    internal static unsafe void DisposeView(CSDKOObjectImpl* objectImpl, ISDKOView* pView)
    {
        if (pView != null)
        {
            IntPtr key = new IntPtr((void*)pView);
            IDisposable view = GetViewDictionary((ViewMapSlot*)((byte*)objectImpl + 8))[key];
            if (view != null)
            {
                view.Dispose();
            }
            GetViewDictionaryTarget((ViewMapSlot*)((byte*)objectImpl + 8)).Remove(key);
        }
    }

    /// <summary>
    /// Clear runs after the loop because changing a Dictionary while enumerating its values throws
    /// InvalidOperationException. Null entries are skipped but still cleared.
    /// </summary>
    internal static unsafe void DisposeAllViews(CSDKOObjectImpl* objectImpl)
    {
        Dictionary<IntPtr, ObbeRa.RALROTIXView>.ValueCollection views =
            GetViewDictionaryTarget((ViewMapSlot*)((byte*)objectImpl + 8)).Values;
        foreach (ObbeRa.RALROTIXView view in views)
        {
            IDisposable disposable = view;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        GetViewDictionaryTarget((ViewMapSlot*)((byte*)objectImpl + 8)).Clear();
    }

    internal static unsafe void SetManagedObject(ManagedObjectSlot* slot, ObbeRa.ISDKOObject managedInterface)
    {
        SetObjectTarget((ManagedHandleSlot*)slot, managedInterface);
    }

    /// <summary>
    /// Each handle slot below follows the same pattern. Allocate stores an empty normal GCHandle as
    /// an IntPtr, Set replaces its target, Get reads and casts the target, and Free releases the
    /// handle and zeroes the slot. A Get or Set on a zeroed slot throws, because
    /// GCHandle.FromIntPtr rejects IntPtr.Zero.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ManagedHandleSlot* AllocateHandle(ManagedHandleSlot* slot)
    {
        *(IntPtr*)slot = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return slot;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeHandle(ManagedHandleSlot* slot)
    {
        // Zeroing the slot after Free makes a second Free or a later Get throw instead of reusing
        // the released handle.
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Free();
        *(IntPtr*)slot = IntPtr.Zero;
    }

    internal static unsafe ObbeRa.ISDKOObject GetManagedObject(ManagedHandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        return (ObbeRa.ISDKOObject)handle.Target;
    }

    [DebuggerStepThrough]
    internal static unsafe ViewMapSlot* AllocateViewMap(ViewMapSlot* slot)
    {
        *(IntPtr*)slot = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return slot;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeViewMap(ViewMapSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Free();
        *(IntPtr*)slot = IntPtr.Zero;
    }

    /// <summary>
    /// Replaces the target of the existing handle; the handle value stored in the slot stays the
    /// same.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ViewMapSlot* SetViewMap(ViewMapSlot* slot, Dictionary<IntPtr, ObbeRa.RALROTIXView> views)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Target = views;
        return slot;
    }

    /// <summary>
    /// Performs the same lookup as GetViewDictionaryTarget. Both return the dictionary set by
    /// SetViewMap, or null before it has been set.
    /// </summary>
    internal static unsafe Dictionary<IntPtr, ObbeRa.RALROTIXView> GetViewDictionary(ViewMapSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        return (Dictionary<IntPtr, ObbeRa.RALROTIXView>)handle.Target;
    }

    internal static unsafe Dictionary<IntPtr, ObbeRa.RALROTIXView> GetViewDictionaryTarget(ViewMapSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        return (Dictionary<IntPtr, ObbeRa.RALROTIXView>)handle.Target;
    }

    internal static unsafe ObbeRa.ISDKOObjectManager GetObjectManager(ObjectManagerHolder* holder)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)holder);
        return (ObbeRa.ISDKOObjectManager)handle.Target;
    }

    /// <summary>
    /// Only the pointer is set to null; nothing is released for the view it held.
    /// </summary>
    internal static unsafe ATL.vi* ClearViewHandle(ATL.vi* view)
    {
        ResetViewPointer((ATL.vj*)view);
        return view;
    }

    internal static unsafe ISDKOView* ReadViewPointer(ATL.vj* pointer)
    {
        return *(ISDKOView**)pointer;
    }

    internal static unsafe ISDKOView** AsViewPointerRef(ATL.vj* pointer)
    {
        return (ISDKOView**)pointer;
    }

    /// <summary>
    /// Hands the stored pointer to the caller and nulls the holder, so the holder no longer refers
    /// to it.
    /// </summary>
    internal static unsafe ISDKOView* TakeViewPointer(ATL.vj* pointer)
    {
        ISDKOView* view = *(ISDKOView**)pointer;
        *(ISDKOView**)pointer = null;
        return view;
    }

    [DebuggerStepThrough]
    internal static unsafe ManagedHandleSlot* SetObjectTarget(ManagedHandleSlot* slot, ObbeRa.ISDKOObject target)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Target = target;
        return slot;
    }

    internal static unsafe ATL.vj* ResetViewPointer(ATL.vj* pointer)
    {
        *(ISDKOView**)pointer = null;
        return pointer;
    }

    /// <summary>
    /// Runs cle on the object, then frees its memory only when bit 0 of flags is set; with flags 0
    /// the storage stays allocated. The pointer is returned in both cases and must not be used
    /// after a call with bit 0 set.
    /// </summary>
    internal static unsafe void* DestroyObject(CSDKOObjectImpl* objectImpl, uint flags)
    {
        cle(objectImpl);
        if ((flags & 1u) != 0u)
        {
            delete(objectImpl);
        }
        return objectImpl;
    }

    internal static unsafe ATL.vk* SetObjectPointer(ATL.vk* pointer, CSDKOObjectImpl* objectImpl)
    {
        *(CSDKOObjectImpl**)pointer = objectImpl;
        return pointer;
    }

    internal static unsafe void ReleaseObjectPointer(ATL.vk* pointer)
    {
        DeleteObjectPointer(pointer);
    }

    internal static unsafe CSDKOObjectImpl* GetObjectPointer(ATL.vk* pointer)
    {
        return *(CSDKOObjectImpl**)pointer;
    }

    internal static unsafe CSDKOObjectImpl* TakeObjectPointer(ATL.vk* pointer)
    {
        CSDKOObjectImpl* objectImpl = *(CSDKOObjectImpl**)pointer;
        *(CSDKOObjectImpl**)pointer = null;
        return objectImpl;
    }

    /// <summary>
    /// An empty holder is only re-zeroed. Otherwise the object is destroyed with flag 1, which
    /// frees its memory, and the holder is cleared, so a second call finds null and does nothing.
    /// </summary>
    internal static unsafe void DeleteObjectPointer(ATL.vk* pointer)
    {
        CSDKOObjectImpl* objectImpl = *(CSDKOObjectImpl**)pointer;
        if (objectImpl != null)
        {
            DestroyObject(objectImpl, 1u);
        }
        *(CSDKOObjectImpl**)pointer = null;
    }

    /// <summary>
    /// Like AddReference, this returns 1 without counting.
    /// </summary>
    internal static unsafe uint AddTrendDataReference(CSDKOTrendDataImpl* trendData)
    {
        return 1u;
    }

    internal static unsafe uint ReleaseTrendDataReference(CSDKOTrendDataImpl* trendData)
    {
        return 1u;
    }

    internal static unsafe TrendDataSlot* InitTrendHandle(TrendDataSlot* slot)
    {
        AllocateTrendHandle((TrendDataHandleSlot*)slot);
        return slot;
    }

    internal static unsafe void ReleaseTrendHandle(TrendDataSlot* slot)
    {
        FreeTrendHandle((TrendDataHandleSlot*)slot);
    }

    /// <summary>
    /// CSDKOTrendDataImpl keeps the managed trend-data handle at offset 4 and a pinned GCHandle of
    /// the GetTimes array at offset 8. Pinning keeps that array at a fixed address for as long as
    /// the handle lives. Each call allocates a new pinned handle and overwrites offset 8.
    /// </summary>
    internal static unsafe void BindTrendData(CSDKOTrendDataImpl* trendData, ObbeRa.ISDKOTrendData managedInterface)
    {
        clu(trendData);
        BindTrendDataHandle((TrendDataSlot*)((byte*)trendData + 4), managedInterface);
        GCHandle times = GCHandle.Alloc(managedInterface.GetTimes(), GCHandleType.Pinned);
        *(GCHandle*)((byte*)trendData + 8) = times;
    }

    /// <summary>
    /// Calls GetTimes again instead of reading the pinned array, so the count reflects whatever
    /// array the managed object returns now.
    /// </summary>
    internal static unsafe int GetTimeCount(CSDKOTrendDataImpl* trendData)
    {
        return GetTrendDataTarget((TrendDataHandleSlot*)((byte*)trendData + 4)).GetTimes().Length;
    }

    /// <summary>
    /// Writes two 64-bit fields. Offset 0 gets the current time as a UTC file time, counted in
    /// 100-nanosecond ticks since 1601, and offset 8 gets the offset as raw ticks. ToUniversalTime
    /// converts Local and Unspecified times and leaves Utc unchanged. ToFileTimeUtc throws
    /// ArgumentOutOfRangeException for times before 1601.
    /// </summary>
    internal static unsafe void GetTimeProperties2(CSDKOTrendDataImpl* trendData, TTimeProperties* pTimeProperties)
    {
        ObbeRa.TimeProperties properties =
            GetTrendDataTarget((TrendDataHandleSlot*)((byte*)trendData + 4)).GetTimeProperties();
        DateTime currentTime = properties.CurrentTime;
        *(long*)pTimeProperties = currentTime.ToUniversalTime().ToFileTimeUtc();
        *(long*)((byte*)pTimeProperties + 8) = properties.TimeOffset.Ticks;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasHistoryChanged(CSDKOTrendDataImpl* trendData)
    {
        return GetTrendDataTarget((TrendDataHandleSlot*)((byte*)trendData + 4)).GetHistoryChanged();
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDataLoading(CSDKOTrendDataImpl* trendData)
    {
        return GetTrendDataTarget((TrendDataHandleSlot*)((byte*)trendData + 4)).GetDataLoading();
    }

    internal static unsafe void BindTrendDataHandle(TrendDataSlot* slot, ObbeRa.ISDKOTrendData managedInterface)
    {
        SetTrendDataHandle((TrendDataHandleSlot*)slot, managedInterface);
    }

    [DebuggerStepThrough]
    internal static unsafe TrendDataHandleSlot* AllocateTrendHandle(TrendDataHandleSlot* slot)
    {
        *(IntPtr*)slot = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return slot;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeTrendHandle(TrendDataHandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Free();
        *(IntPtr*)slot = IntPtr.Zero;
    }

    internal static unsafe ObbeRa.ISDKOTrendData GetTrendDataTarget(TrendDataHandleSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        return (ObbeRa.ISDKOTrendData)handle.Target;
    }

    [DebuggerStepThrough]
    internal static unsafe TrendDataHandleSlot* SetTrendDataHandle(TrendDataHandleSlot* slot, ObbeRa.ISDKOTrendData trendData)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Target = trendData;
        return slot;
    }

    internal static unsafe void* DestroyTrendData(CSDKOTrendDataImpl* trendData, uint flags)
    {
        clt(trendData);
        if ((flags & 1u) != 0u)
        {
            delete(trendData);
        }
        return trendData;
    }

    /// <summary>
    /// Fills a new managed parameter object through GetViewParams and copies it into the native
    /// struct: the long depth at offset 0, the instant depth at offset 8 and the width at offset 16
    /// as a 32-bit int. An exception from the lookup or from GetViewParams returns 0 before any
    /// field is written; success returns 1.
    /// </summary>
    internal static unsafe int GetTrendViewParams(CSDKOTrendImpl* trend, RALROTIXTrendViewParams* pParams)
    {
        try
        {
            ObbeRa.RALROTIXTrendViewParams viewParams = new ObbeRa.RALROTIXTrendViewParams();
            GetTrend((GCHandleHolderTrend*)((byte*)trend + 4)).GetViewParams(viewParams);
            *(int*)((byte*)pParams + 16) = (int)viewParams.TrendWidthInstant;
            *(long*)pParams = viewParams.TrendDepthLong;
            *(long*)((byte*)pParams + 8) = viewParams.TrendDepthInstant;
        }
        catch (System.Exception)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Any exception from the managed call becomes a 0 return here instead of propagating into
    /// native code; 1 means the call completed.
    /// </summary>
    internal static unsafe int RequestTrendData2(CSDKOTrendImpl* trend, uint dwFamilyID)
    {
        try
        {
            GetTrend((GCHandleHolderTrend*)((byte*)trend + 4)).RequestTrendData(dwFamilyID);
        }
        catch (System.Exception)
        {
            return 0;
        }
        return 1;
    }

    internal static unsafe int ReleaseTrendData2(CSDKOTrendImpl* trend)
    {
        try
        {
            GetTrend((GCHandleHolderTrend*)((byte*)trend + 4)).ReleaseTrendData();
        }
        catch (System.Exception)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// This call has no try/catch, unlike its neighbours, so an exception from GetTagNumber
    /// propagates to the caller.
    /// </summary>
    internal static unsafe uint GetTagNumber2(CSDKOTrendImpl* trend)
    {
        return GetTrend((GCHandleHolderTrend*)((byte*)trend + 4)).GetTagNumber();
    }

    /// <summary>
    /// CSDKOTrendImpl holds the managed trend handle at offset 4 and the object manager at 8. It
    /// holds preallocated native trend-data objects at 12 for the long trend and 16 for the instant
    /// trend. GetTrendData runs before the type check, so it is called even when the type matches
    /// neither case and null is returned. On a match, the native object is rebound to the managed
    /// data, which also re-pins its times, and is then returned.
    /// </summary>
    internal static unsafe ISDKOTrendData* GetTrendDataByType(CSDKOTrendImpl* trend, TRENDTYPE eTrendType)
    {
        ObbeRa.ISDKOTrendData managedData =
            GetTrend((GCHandleHolderTrend*)((byte*)trend + 4)).GetTrendData((ObbeRa.TrendType)eTrendType);
        CSDKOTrendDataImpl* trendData;
        switch (eTrendType)
        {
            case TRENDTYPE.TREND_LONG:
                trendData = *(CSDKOTrendDataImpl**)((byte*)trend + 12);
                break;
            case TRENDTYPE.TREND_INSTANT:
                trendData = *(CSDKOTrendDataImpl**)((byte*)trend + 16);
                break;
            default:
                return null;
        }
        BindTrendData(trendData, managedData);
        return (ISDKOTrendData*)trendData;
    }

    /// <summary>
    /// The native enum is cast directly to the managed TrendType, so both enums must use the same
    /// numbering. The object manager turns the view model into the native ISDKOObject pointer that
    /// is returned.
    /// </summary>
    internal static unsafe ISDKOObject* GetTrendViewObject(CSDKOTrendImpl* trend, TRENDTYPE eTrendType)
    {
        ObbeRa.ISDKOObject viewModel =
            GetTrend((GCHandleHolderTrend*)((byte*)trend + 4)).GetViewModel((ObbeRa.TrendType)eTrendType);
        return GetObjectManagerHandle((ObjectManagerHolder*)((byte*)trend + 8))
            .SetRALROTIXObject((ObbeRa.TrendType)eTrendType, viewModel);
    }

    internal static unsafe ObbeRa.ISDKOTrend GetTrend(GCHandleHolderTrend* holder)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)holder);
        return (ObbeRa.ISDKOTrend)handle.Target;
    }

    internal static unsafe ObbeRa.ISDKOObjectManager GetObjectManagerHandle(ObjectManagerHolder* holder)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)holder);
        return (ObbeRa.ISDKOObjectManager)handle.Target;
    }

    /// <summary>
    /// Follows the same destroy pattern as DestroyObject, with bdz as the cleanup step.
    /// </summary>
    internal static unsafe void* DestroyTrendManager(CTrendManager* manager, uint flags)
    {
        bdz(manager);
        if ((flags & 1u) != 0u)
        {
            delete(manager);
        }
        return manager;
    }

    [DebuggerStepThrough]
    internal static unsafe DelegateSlot* AllocateTagHandle(DelegateSlot* slot)
    {
        *(IntPtr*)slot = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return slot;
    }

    [DebuggerStepThrough]
    internal static unsafe void FreeTagHandle(DelegateSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Free();
        *(IntPtr*)slot = IntPtr.Zero;
    }

    internal static unsafe ATL.wq* SetTagAxisPointer(ATL.wq* pointer, CTrendTagAxis* tagAxis)
    {
        *(CTrendTagAxis**)pointer = tagAxis;
        return pointer;
    }

    internal static unsafe void ReleaseTagAxis(ATL.wq* pointer)
    {
        coq(pointer);
    }

    internal static unsafe CTrendTagAxis* GetTagAxisPointer(ATL.wq* pointer)
    {
        return *(CTrendTagAxis**)pointer;
    }

    /// <summary>
    /// Returns the stored axis pointer and nulls the holder in one step.
    /// </summary>
    internal static unsafe CTrendTagAxis* TakeTagAxisPointer(ATL.wq* pointer)
    {
        CTrendTagAxis* tagAxis = *(CTrendTagAxis**)pointer;
        *(CTrendTagAxis**)pointer = null;
        return tagAxis;
    }

    /// <summary>
    /// A null delegate means no handler is registered, and nothing is raised. Otherwise every
    /// handler in the combined list runs in the order it was added, and all receive the same
    /// arguments object.
    /// </summary>
    internal static void RaiseTrendActivityChanged(ObbeRa.TrendActivityChangedDelegate trendActivityChanged, long tagID)
    {
        if (trendActivityChanged != null)
        {
            trendActivityChanged(new ObbeRa.TrendActivityChangedEventArgs(tagID));
        }
    }

    /// <summary>
    /// Returns 0 for a null object and 1 otherwise. The object is treated as a CTrendTag and bnq
    /// supplies its ID. When bdx returns nonzero, the handlers at offset 28 registered by
    /// AddActivityHandler are raised; otherwise the handlers at offset 32 registered by
    /// AddInactivityHandler are raised.
    /// </summary>
    internal static unsafe int NotifyTagActivity(CTrendTagView* tagView, CTrendObject* pObject)
    {
        if (pObject == null)
        {
            return 0;
        }
        CTrendTag* tag = (CTrendTag*)pObject;
        long tagID = bnq(tag);
        if (bdx(tag) != 0)
        {
            RaiseTrendActivityChanged(GetDelegateTarget((DelegateSlot*)((byte*)tagView + 28)), tagID);
        }
        else
        {
            RaiseTrendActivityChanged(GetDelegateTarget((DelegateSlot*)((byte*)tagView + 32)), tagID);
        }
        return 1;
    }

    /// <summary>
    /// Delegate.Combine with a null current list yields just the new handler, so the first
    /// registration needs no special case. Adding the same handler twice makes it run twice.
    /// </summary>
    internal static unsafe void AddActivityHandler(CTrendTagView* tagView, ObbeRa.TrendActivityChangedDelegate handler)
    {
        ObbeRa.TrendActivityChangedDelegate handlers = GetDelegateTarget((DelegateSlot*)((byte*)tagView + 28));
        handlers = (ObbeRa.TrendActivityChangedDelegate)Delegate.Combine(handlers, handler);
        SetDelegateTarget((DelegateSlot*)((byte*)tagView + 28), handlers);
    }

    /// <summary>
    /// Delegate.Remove drops the last matching occurrence and returns null when no handlers remain.
    /// That null is stored, and RaiseTrendActivityChanged later skips it. Removing a handler that
    /// was never added leaves the list unchanged.
    /// </summary>
    internal static unsafe void RemoveActivityHandler(CTrendTagView* tagView, ObbeRa.TrendActivityChangedDelegate handler)
    {
        ObbeRa.TrendActivityChangedDelegate handlers = GetDelegateTarget((DelegateSlot*)((byte*)tagView + 28));
        handlers = (ObbeRa.TrendActivityChangedDelegate)Delegate.Remove(handlers, handler);
        SetDelegateTarget((DelegateSlot*)((byte*)tagView + 28), handlers);
    }

    /// <summary>
    /// Uses the same read, combine and store sequence as AddActivityHandler, but against the slot
    /// at offset 32.
    /// </summary>
    internal static unsafe void AddInactivityHandler(CTrendTagView* tagView, ObbeRa.TrendActivityChangedDelegate handler)
    {
        ObbeRa.TrendActivityChangedDelegate handlers = GetDelegateTarget((DelegateSlot*)((byte*)tagView + 32));
        handlers = (ObbeRa.TrendActivityChangedDelegate)Delegate.Combine(handlers, handler);
        SetDelegateTarget((DelegateSlot*)((byte*)tagView + 32), handlers);
    }

    internal static unsafe void RemoveInactivityHandler(CTrendTagView* tagView, ObbeRa.TrendActivityChangedDelegate handler)
    {
        ObbeRa.TrendActivityChangedDelegate handlers = GetDelegateTarget((DelegateSlot*)((byte*)tagView + 32));
        handlers = (ObbeRa.TrendActivityChangedDelegate)Delegate.Remove(handlers, handler);
        SetDelegateTarget((DelegateSlot*)((byte*)tagView + 32), handlers);
    }

    [DebuggerStepThrough]
    internal static unsafe DelegateSlot* SetDelegateTarget(DelegateSlot* slot, ObbeRa.TrendActivityChangedDelegate target)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        handle.Target = target;
        return slot;
    }

    internal static unsafe ObbeRa.TrendActivityChangedDelegate GetDelegateTarget(DelegateSlot* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(*(IntPtr*)slot);
        return (ObbeRa.TrendActivityChangedDelegate)handle.Target;
    }
}

namespace std
{
    /// <summary>
    /// The copy assignment for this struct is empty, so assigning leaves the target unchanged; the
    /// same holds for every struct here except NativeValueTwo.
    /// </summary>
    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal struct NativeValueOne
    {
        [SpecialName]
        public static unsafe void AssignFrom(NativeValueOne* target, NativeValueOne* source)
        {
        }
    }

    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal struct NativeValueTwo
    {
        /// <summary>
        /// This is the only assignment that does any work: it forwards to chz with the target first
        /// and the source second.
        /// </summary>
        [SpecialName]
        public static unsafe void AssignFrom(NativeValueTwo* target, NativeValueTwo* source)
        {
            Module1.chz(target, source);
        }
    }

    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    internal struct NativeValueThree
    {
        [SpecialName]
        public static unsafe void AssignFrom(NativeValueThree* target, NativeValueThree* source)
        {
        }
    }

    [DebugInfoInPDB]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    internal struct NativeValueFour
    {
        [SpecialName]
        public static unsafe void AssignFrom(NativeValueFour* target, NativeValueFour* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct NativeValueFive
    {
        [SpecialName]
        public static unsafe void AssignFrom(NativeValueFive* target, NativeValueFive* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct NativeValueSix
    {
        [SpecialName]
        public static unsafe void AssignFrom(NativeValueSix* target, NativeValueSix* source)
        {
        }
    }

    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal struct NativeValueSeven
    {
        [SpecialName]
        public static unsafe void AssignFrom(NativeValueSeven* target, NativeValueSeven* source)
        {
        }
    }
}
