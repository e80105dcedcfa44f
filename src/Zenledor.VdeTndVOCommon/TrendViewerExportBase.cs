/*
 * Base for exporting a set of trends on a worker thread while a modal progress dialog runs. Init
 * pairs each parameter with its raw data, orders the trends and records the longest series as the
 * row count. Export then starts the worker, which calls the subclass's ExportData, and blocks in
 * the dialog until the worker marks it closable; it then rethrows any error the worker stored.
 * Subclasses read trends and points through the protected getters, poll OperationCanceled and
 * report progress through UpdateMessage and UpdatePercent. Init must run before Export, because
 * the getters read the state it builds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Zenledor.Astd_TndDO;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.ASTDMessages;

namespace Zenledor.VdeTndVOCommon
{
	public abstract class TrendViewerExportBase
	{
		#region Members

		public const int EXPORT_MAX_ROW_COUNT = 65000;

		protected sealed class Trend
		{
			TrendParamBaseDO m_ParamDO = null;
			TrendRawDataBaseDO m_DataDO = null;

			public TrendParamBaseDO ParamDO
			{
				get { return m_ParamDO; }
				set { m_ParamDO = value; }
			}

			public TrendRawDataBaseDO DataDO
			{
				get { return m_DataDO; }
				set { m_DataDO = value; }
			}
		}

		List<Trend> m_Trends = new List<Trend>();

		RefTable m_RefTable = null;

		/// <summary>
		/// Length of the longest Times array among the trends, set by Init. Shorter trends run out
		/// of points before the last row.
		/// </summary>
		int m_RowCount;

		IWin32Window m_DialogOwner = null;
		ProgressForm m_ProgressForm = new ProgressForm(true);

		/// <summary>
		/// Cancel flag set to 1 by the dialog's cancel event and read by the worker through
		/// volatile access. Export resets it to 0.
		/// </summary>
		byte m_OperationChanceled = 0;

		object m_ObjLock = new object();
		string m_FileName;
		int m_SplitCount;
		Exception m_LastError;

		protected TrendViewerCommon.Family m_Family = new TrendViewerCommon.Family();

		#endregion

		#region Public Methods

		public TrendViewerExportBase(IWin32Window dialogOwner, RefTable refTable)
		{
			m_DialogOwner = dialogOwner;
			m_RefTable = refTable;

			m_ProgressForm.OperationCanceled += OperationCanceledEventHandler;
		}

		public void Init(TrendViewerCommon.Family family, IList<TrendParamBaseDO> paramsDO, IDictionary<DataIdentifierDO, TrendRawDataBaseDO> datasDO)
		{
			// Each parameter must find its data by DIdentifier. A count mismatch throws, and an
			// identifier with no entry fails the dictionary lookup.
			if (paramsDO.Count != datasDO.Count) throw new ArgumentException();

			m_Family = family;

			m_Trends.Clear();
			Trend trend;
			foreach (TrendParamBaseDO paramDO in paramsDO)
			{
				trend = new Trend();
				trend.ParamDO = paramDO;
				trend.DataDO = datasDO[paramDO.DIdentifier];
				m_Trends.Add(trend);
			}

			m_RowCount = 0;

			// An insertion sort done together with the row-count scan: each new trend is swapped
			// backward while it should precede its neighbour. The result puts continuous trends
			// first, ascending by unit type, then discrete trends, ascending by trend tag. Equal
			// keys are not swapped, so they keep their input order. Example: [discrete tag 5,
			// continuous unit 2, continuous unit 1] becomes [unit 1, unit 2, tag 5].
			for (int trendNdx = 0; trendNdx < m_Trends.Count; trendNdx++)
			{
				m_RowCount = Math.Max(m_RowCount, m_Trends[trendNdx].DataDO.Times.Length);

				for (int ndx = trendNdx; ndx > 0; ndx--)
				{
					Trend curTrend = m_Trends[ndx];
					Trend prevTrend = m_Trends[ndx - 1];
					bool needReverse = curTrend.ParamDO.ParamType == ParameterTypes.Continuous && prevTrend.ParamDO.ParamType == ParameterTypes.Discrete;

					if (!needReverse && prevTrend.ParamDO.ParamType == ParameterTypes.Continuous && curTrend.ParamDO.ParamType == ParameterTypes.Continuous)
						needReverse = curTrend.ParamDO.ParamProps.UnitType < prevTrend.ParamDO.ParamProps.UnitType;

					// No swap has been chosen yet and prev is discrete, so cur is discrete too,
					// because continuous-after-discrete already swaps. Both casts therefore hold.
					if (!needReverse && prevTrend.ParamDO.ParamType == ParameterTypes.Discrete)
						needReverse = ((DiscreteTrendParamDO)curTrend.ParamDO).DiscreteDIdentifier.DiscreteTrendTag <
						              ((DiscreteTrendParamDO)prevTrend.ParamDO).DiscreteDIdentifier.DiscreteTrendTag;

					if (needReverse)
						m_Trends.Reverse(ndx - 1, 2);
				}
			}
		}

		public void Export(string fileName, int splitCount)
		{
			m_FileName = fileName;
			m_SplitCount = splitCount;
			m_OperationChanceled = 0;
			m_LastError = null;

			Thread thread = new Thread(ExportDataAsync);
			// ExportData turns numbers into text on this thread, so it uses the installed culture
			// rather than the caller's.
			thread.CurrentCulture = thread.CurrentUICulture = CommonLocaleInfo.GetVdeInstalledCulture();
			thread.Start();

			m_ProgressForm.Progress = 0;
			m_ProgressForm.Operation = ResourceLoaderStr.GetString("ExportOperationName");
			m_ProgressForm.Activity = String.Empty;

			// Returns when the worker sets the state to CanClose, including after an error or
			// cancel.
			m_ProgressForm.ShowDialog(m_DialogOwner);

			lock (m_ObjLock)
			{
				// The worker's exception is rethrown on the calling thread, so export failures
				// surface from Export itself.
				if (m_LastError != null)
					throw m_LastError;
			}
		}

		void ExportDataAsync()
		{
			try
			{
				ExportData(m_FileName, m_SplitCount);
			}
			catch (Exception ex)
			{
				lock (m_ObjLock)
				{
					m_LastError = ex;
				}
			}

			// Reached after success, after a caught exception and after a cancel, so ShowDialog in
			// Export returns in each case.
			m_ProgressForm.State = OperationStateInProgressForm.CanClose;
		}
		#endregion

		#region Protected

		public abstract int GetPartsCount(int splitCount); //0 - do not split

		protected abstract void ExportData(string fileName, int splitCount);

		void OperationCanceledEventHandler(object sender, EventArgs e)
		{
			Thread.VolatileWrite(ref m_OperationChanceled, 1);
		}

		protected bool OperationCanceled()
		{
			return Thread.VolatileRead(ref m_OperationChanceled) != 0;
		}

		protected void UpdateMessage(string activity)
		{
			m_ProgressForm.Activity = activity;
		}

		protected void UpdatePercent(int percent)
		{
			m_ProgressForm.Progress = percent;
		}

		protected int GetRowCount()
		{
			return m_RowCount;
		}

		protected int GetTrendsCount()
		{
			return m_Trends.Count;
		}

		protected Trend GetTrend(int index)
		{
			return m_Trends[index];
		}

		protected string GetTrendUnitName(Trend trend)
		{
			if (trend.ParamDO.ParamType != ParameterTypes.Continuous)
				return String.Empty;

			RefTableUnit unit = m_RefTable.UnitsTables.GetUnit(trend.ParamDO.ParamProps.UnitType);
			if (unit == null)
				return String.Empty;

			return unit.UnitNameAbbrev;
		}

		/// <summary>
		/// Reports whether the trend at index starts a new column group. It does so on a different
		/// unit type, a different parameter type or, for two discrete trends, a different trend
		/// tag. Index 0 never starts one, so no gap precedes the first trend.
		/// </summary>
		protected bool UnitTypeIsChanged(int index)
		{
			if (index <= 0)
				return false;

			Trend trend0 = GetTrend(index);
			Trend trend1 = GetTrend(index - 1);

			if (trend0.ParamDO.ParamProps.UnitType != trend1.ParamDO.ParamProps.UnitType)
				return true;

			if (trend0.ParamDO.ParamType != trend1.ParamDO.ParamType)
				return true;

			if (trend0.ParamDO.ParamType == ParameterTypes.Discrete &&
				trend1.ParamDO.ParamType == ParameterTypes.Discrete &&
				((DiscreteTrendParamDO)trend0.ParamDO).DiscreteDIdentifier.DiscreteTrendTag != ((DiscreteTrendParamDO)trend1.ParamDO).DiscreteDIdentifier.DiscreteTrendTag)
				return true;

			return false;
		}

		protected int GetTrendDataCount(Trend trend)
		{
			return trend.DataDO.Times.Length;
		}

		protected double[,] GetTrendData(Trend trend, int startIndex, int count)
		{
			// Clamps the block to the points that are left. With 100 points, startIndex 90 and
			// count 20 it returns 10 rows; a startIndex past the end gives an empty array.
			int dataCount = Math.Min(count, Math.Max(0, GetTrendDataCount(trend) - startIndex));

			// Column 0 is the time, converted from a UTC file time to an OLE Automation date.
			// Column 1 is the value and column 2 the validity code. A parameter type other than
			// continuous or discrete leaves column 1 at 0.
			double[,] data = new double[dataCount, 3];

			for (int ndx = 0; ndx < dataCount; ndx++)
			{
				DateTime dt = DateTime.FromFileTimeUtc(trend.DataDO.Times[ndx + startIndex]);
				data[ndx, 0] = dt.ToOADate();
			}

			switch (trend.DataDO.ParamType)
			{
				case ParameterTypes.Continuous:
					for (int ndx = 0; ndx < dataCount; ndx++)
						data[ndx, 1] = ((ContinuousTrendRawDataDO)trend.DataDO).Values[ndx + startIndex];
					break;
				case ParameterTypes.Discrete:
					for (int ndx = 0; ndx < dataCount; ndx++)
						data[ndx, 1] = ((DiscreteTrendRawDataDO)trend.DataDO).Values[ndx + startIndex];
					break;
			}

			for (int ndx = 0; ndx < dataCount; ndx++)
				data[ndx, 2] = trend.DataDO.Validities[ndx + startIndex];

			return data;
		}

		protected double[] GetTrendData(Trend trend, int index)
		{
			double[] data = new double[3];

			DateTime dt = DateTime.FromFileTimeUtc(trend.DataDO.Times[index]);
			data[0] = dt.ToOADate();

			switch (trend.DataDO.ParamType)
			{
				case ParameterTypes.Continuous:
					data[1] = ((ContinuousTrendRawDataDO)trend.DataDO).Values[index];
					break;
				case ParameterTypes.Discrete:
					data[1] = ((DiscreteTrendRawDataDO)trend.DataDO).Values[index];
					break;
			}

			data[2] = trend.DataDO.Validities[index];

			return data;
		}
		#endregion
	}
}
