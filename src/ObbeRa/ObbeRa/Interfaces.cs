/*
 * Contracts between managed code and native trend code: objects register and unregister views, a
 * trend exposes per-tag time series and view models for long and instant trends, and an internal
 * manager maps managed objects to native object pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace ObbeRa
{
    public interface ISDKOObject
    {
        UInt32 AddView(ISDKOView view);
        UInt32 DelView(ISDKOView view);
    }

    internal unsafe interface ISDKOObjectManager
    {
        global::ISDKOObject* SetRALROTIXObject(ObbeRa.TrendType trendType, ISDKOObject RALROTIXObject);
        global::ISDKOObject* GetRALROTIXObject(ISDKOObject RALROTIXObject);

        void Clear();
    }

    public interface ISDKOTrendData
    {
        Int64[] GetTimes();
        float[] GetMinValues(Int64 tag);
        float[] GetMaxValues(Int64 tag);
        byte[] GetValidities(Int64 tag);

        TimeProperties GetTimeProperties();

        /// <summary>
        /// U1 marshals the result as a single byte rather than the default four-byte Win32 boolean.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetHistoryChanged();
        [return: MarshalAs(UnmanagedType.U1)]
        bool GetDataLoading();
    }

    public interface ISDKOView
    {
        void UpdateView(ISDKOObject @object);
    }

    public interface ISDKOTrend
    {
        void GetViewParams(RALROTIXTrendViewParams @params);

        void RequestTrendData(UInt32 familyID);

        void ReleaseTrendData();

        UInt32 GetTagNumber();
        ISDKOTrendData GetTrendData(TrendType trendType);
		
        ISDKOObject GetViewModel(TrendType trendType);
    }
}
