using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Zenledor.ASTDMessages;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VdeTndVOCommon
{
    /// <summary>
    /// Base class to export tendencies.
    /// </summary>
    public abstract class FastTrendViewerExportBase
    {
        /// <summary>
        /// Maximum number of rows in the exported file...
        /// </summary>
        public const int EXPORT_MAX_ROW_COUNT = 65000;

        /// <summary>
        /// Fast Trend
        /// </summary>
        protected sealed class FastTrend
        {
            private FastTrendParamBaseDO m_ParamDO;
            private TrendRawDataBaseDO m_DataDO;

            /// <summary>
            /// Fast trend param DO
            /// </summary>
            public FastTrendParamBaseDO ParamDO
            {
                get { return m_ParamDO; }
                set { m_ParamDO = value; }
            }

            /// <summary>
            /// Fast trend data DO
            /// </summary>
            public TrendRawDataBaseDO DataDO
            {
                get { return m_DataDO; }
                set { m_DataDO = value; }
            }
        }

        private List<FastTrend> m_Trends = new List<FastTrend>();
        private RefTable m_RefTable;
        private int m_RowCount;
        private ProgressForm m_ProgressForm = new ProgressForm(true);
        private System.Windows.Forms.IWin32Window m_DialogOwner;
        private object m_ObjLock = new object();
        private byte m_OperationChanceled;

        /// <summary>
        /// Trend family.
        /// </summary>
        protected TrendViewerCommon.Family m_Family = new TrendViewerCommon.Family();

        private string m_FileName;
        private int m_SplitCount;
        private Exception m_LastError;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="dialogOwner">Dialog owner</param>
        /// <param name="refTable">Reference table</param>
        public FastTrendViewerExportBase(System.Windows.Forms.IWin32Window dialogOwner, 
            RefTable refTable)
        {
            this.m_DialogOwner = dialogOwner;
            this.m_RefTable = refTable;

            m_ProgressForm.OperationCanceled += OperationCanceledEventHandler;
        }

        /// <summary>
        /// Initial the export class before export.
        /// </summary>
        /// <param name="family">Family</param>
        /// <param name="paramsDO">Fast trend params</param>
        /// <param name="datasDO">Fast trend data</param>
        public void Init(TrendViewerCommon.Family family,
            IDictionary<uint, FastTrendParamBaseDO> paramsDO,
            IDictionary<uint, TrendRawDataBaseDO> datasDO)
        {
            // Every parameter key must also be a key of datasDO; equal counts alone do not prove
            // it, and a missing key throws KeyNotFoundException in the loop below.
            if (paramsDO.Count != datasDO.Count)
            {
                throw new ArgumentException();
            }


            this.m_Family = family;

            m_Trends.Clear();
            FastTrend trend;
            foreach (KeyValuePair<uint, FastTrendParamBaseDO> param in paramsDO)
            {
                trend = new FastTrend();
                trend.ParamDO = param.Value;
                trend.DataDO = datasDO[param.Key];
                m_Trends.Add(trend);
            }

            // sort trands.
            // TagID then unit, tendency trands previous than other trends.
            m_RowCount = 0;
            // Insertion sort by adjacent swaps: tendencies come before discrete params, tendencies
            // are ordered by unit type and params by TagID. Neighbours of equal key are never
            // swapped, so their dictionary order is kept.
            for (int i = 0; i < m_Trends.Count; i++)
            {
                // The row count is the longest trend, so shorter trends leave empty cells in later
                // rows.
                m_RowCount = Math.Max(m_RowCount, m_Trends[i].DataDO.Times.Length);
                for (int j = i; j > 0; j--)
                {
                    FastTrend curT = m_Trends[j];
                    FastTrend preT = m_Trends[j - 1];
                    bool bReverse = (curT.ParamDO.ParamType == ParameterTypes.Continuous &&
                        preT.ParamDO.ParamType == ParameterTypes.Discrete);
                    // Unit type is compared only when both trends are Continuous; a Continuous
                    // trend never moves ahead of another Continuous one through the TagID test.
                    if (!bReverse && preT.ParamDO.ParamType == ParameterTypes.Continuous && curT.ParamDO.ParamType == ParameterTypes.Continuous)
                    {
                        bReverse = ((int)curT.ParamDO.ParamProps.UnitType < (int)preT.ParamDO.ParamProps.UnitType);
                    }

                    if (!bReverse && preT.ParamDO.ParamType == ParameterTypes.Discrete)
                    {
                        // This cast holds only if every Discrete parameter is a
                        // DiscreteFastTrendParamDO.
                        bReverse = ((DiscreteFastTrendParamDO)curT.ParamDO).TagID < ((DiscreteFastTrendParamDO)preT.ParamDO).TagID;
                    }

                    if (bReverse)
                    {
                        m_Trends.Reverse(j - 1, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Get split count through split page count.
        /// </summary>
        /// <param name="splitCount">Split count</param>
        /// <returns>Page count</returns>
        public abstract int GetPartsCount(int splitCount);

        /// <summary>
        /// Start export operation.
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <param name="splitCount">Split count</param>
        public void Export(string fileName, int splitCount)
        {
            m_FileName = fileName;
            m_SplitCount = splitCount;
            // The cancel flag and the last error are reset on every call, so one instance can run
            // several exports in turn.
            m_OperationChanceled = 0;
            m_LastError = null;

            // The export runs on a worker thread while ShowDialog blocks this thread, which stays
            // responsive until the worker sets the form state to CanClose.
            Thread thread = new Thread(ExportDataAsync);
            // The worker takes the installed culture so that number, list-separator and resource
            // formatting match the UI.
            thread.CurrentCulture = thread.CurrentUICulture = Zenledor.VDECommon.CommonLocaleInfo.GetVdeInstalledCulture();
            thread.Start();

            m_ProgressForm.Progress = 0;
            m_ProgressForm.Operation = ResourceLoaderStr.GetString("ExportOperationName");
            m_ProgressForm.Activity = "";
            m_ProgressForm.ShowDialog(m_DialogOwner);

            // An exception caught on the worker is thrown again here, on the caller's thread, once
            // the dialog has closed.
            lock (m_ObjLock)
            {
                if (m_LastError != null)
                {
                    throw m_LastError;
                }
            }
        }

        /// <summary>
        /// Execute export data operation.
        /// </summary>
        protected abstract void ExportData(string fileName, int splitCount);

        private void ExportDataAsync()
        {
            try
            {
                ExportData(m_FileName, m_SplitCount);
            }
            catch (Exception ex)
            {
                lock (m_ObjLock)
                {
                    this.m_LastError = ex;
                }
            }

            // This runs on success and on failure alike, so the dialog always closes.
            m_ProgressForm.State = OperationStateInProgressForm.CanClose;
        }

        private void OperationCanceledEventHandler(object sender, EventArgs e)
        {
            // The flag is a byte used through volatile read and write, because the UI thread sets
            // it and the worker polls it.
            Thread.VolatileWrite(ref m_OperationChanceled, 1);
        }

        /// <summary>
        /// Export operation is canceled?
        /// </summary>
        /// <returns></returns>
        protected bool OperationCanceled()
        {
            return (Thread.VolatileRead(ref m_OperationChanceled) != 0);
        }

        /// <summary>
        /// Update activity UI.
        /// </summary>
        /// <param name="activity">Activity tile</param>
        protected void UpdateMessage(string activity)
        {
            m_ProgressForm.Activity = activity;
        }

        /// <summary>
        /// Update progress percent UI.
        /// </summary>
        /// <param name="percent">Percent 0f 0 to 100</param>
        protected void UpdatePercent(int percent)
        {
            m_ProgressForm.Progress = percent;
        }

        /// <summary>
        /// Row count, use in CSV and Excel.
        /// </summary>
        /// <returns>Row count</returns>
        protected int GetRowCount()
        {
            return m_RowCount;
        }

        /// <summary>
        /// Trend count.
        /// </summary>
        /// <returns>Trend count</returns>
        protected int GetTrendsCount()
        {
            return m_Trends.Count;
        }

        /// <summary>
        /// Get trend through data index.
        /// </summary>
        /// <param name="index">Test data index</param>
        /// <returns>Trend</returns>
        protected FastTrend GetTrend(int index)
        {
            return m_Trends[index];
        }


        /// <summary>
        /// Get unit name through fast trend.
        /// </summary>
        /// <param name="trend">Fast trend</param>
        /// <returns>Unit name</returns>
        protected string GetTrendUnitName(FastTrend trend)
        {
            if (trend.ParamDO.ParamType != ParameterTypes.Continuous)
            {
                return string.Empty;
            }

            RefTableUnit unit = m_RefTable.UnitsTables.GetUnit(trend.ParamDO.ParamProps.UnitType);
            if (unit == null)
            {
                return string.Empty;
            }
            return unit.UnitNameAbbrev;
        }

        /// <summary>
        /// Unit is changed?
        /// </summary>
        /// <param name="index">Trend index</param>
        /// <returns></returns>
        protected bool UnitTypeIsChanged(int index)
        {
            // The first trend never starts a new unit group.
            if (index <= 0)
            {
                return false;
            }
 
            FastTrend cur = GetTrend(index);
            FastTrend pre = GetTrend(index - 1);
            // A change of unit type, of parameter kind, or of TagID between two discrete params
            // counts as a group change. The exporters insert an empty separator column at each
            // change.
            if (cur.ParamDO.ParamProps.UnitType != pre.ParamDO.ParamProps.UnitType)
            {
                return true;
            }

            if (cur.ParamDO.ParamType != pre.ParamDO.ParamType)
            {
                return true;
            }

            if (cur.ParamDO.ParamType == ParameterTypes.Discrete
                && pre.ParamDO.ParamType == ParameterTypes.Discrete
                && ((DiscreteFastTrendParamDO)cur.ParamDO).TagID != ((DiscreteFastTrendParamDO)pre.ParamDO).TagID)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get trend count.
        /// </summary>
        /// <param name="trend">fast trend</param>
        /// <returns>Trend data count</returns>
        protected int GetTrendDataCount(FastTrend trend)
        {
            return trend.DataDO.Times.Length;
        }

        /// <summary>
        /// Get trend data.
        /// return a double array, data order as below:
        /// [0] = DateTime
        /// [1] = float value
        /// [2] = validity.
        /// </summary>
        /// <param name="trend">Trend</param>
        /// <param name="startIndex">Start index</param>
        /// <param name="count">Count</param>
        /// <returns>Trend data</returns>
        protected double[,] GetTrendData(FastTrend trend, int startIndex, int count)
        {
            // Only count is clamped to the trend length, not length minus startIndex, so the
            // caller must keep startIndex + count within the data.
            int realCount = Math.Min(count, GetTrendDataCount(trend));
            double[,] ret = new double[realCount, 3];
            for (int i = 0; i < realCount; i++)
            {
                // Times are FILETIME ticks in UTC, stored as OLE Automation dates so that Excel
                // can format them as date/time. Example: 2000-01-01 00:00 gives 36526.0.
                DateTime time = DateTime.FromFileTimeUtc(trend.DataDO.Times[i + startIndex]);
                ret[i, 0] = time.ToOADate();
            }

            switch (trend.DataDO.ParamType)
            {
                case ParameterTypes.Continuous:
                    for (int i = 0; i < realCount; i++)
                    {
                        ret[i, 1] = ((ContinuousTrendRawDataDO)trend.DataDO).Values[i + startIndex];
                    }
                    break;
                case ParameterTypes.Discrete:
                    for (int i = 0; i < realCount; i++)
                    {
                        ret[i, 1] = ((DiscreteTrendRawDataDO)trend.DataDO).Values[i + startIndex];
                    }
                    break;
                // For any other parameter type the value column stays 0.
                default:
                    break;
            }

            for (int i = 0; i < realCount; i++)
            {
                ret[i, 2] = trend.DataDO.Validities[i + startIndex];
            }
            return ret;
        }

        /// <summary>
        /// Get trend data at one index.
        /// </summary>
        /// <param name="trend">Trend</param>
        /// <param name="index">Data index</param>
        /// <returns>Time, value and validity</returns>
        protected double[] GetTrendData(FastTrend trend, int index)
        {
            double[] ret = new double[3];
            DateTime time = DateTime.FromFileTimeUtc(trend.DataDO.Times[index]);
            ret[0] = time.ToOADate();
            
            switch (trend.DataDO.ParamType)
            {
                case ParameterTypes.Continuous:
                    ret[1] = ((ContinuousTrendRawDataDO)trend.DataDO).Values[index];
                    break;
                case ParameterTypes.Discrete:
                    ret[1] = ((DiscreteTrendRawDataDO)trend.DataDO).Values[index];
                    break;
                default:
                    break;
            }
            ret[2] = trend.DataDO.Validities[index];
            return ret;
        }
    }
}
