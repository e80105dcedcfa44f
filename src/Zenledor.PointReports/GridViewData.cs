/*
 * Holds what a report grid reads: a data list of machines, elements or points, reference-item
 * arrays, event handlers, row images and shared colors. GetDataItem maps a flat row index to an
 * object through IndexerDO, sorting element and point lists in place on the first access after
 * each Data assignment. ExpandDataItem builds on GetDataItem to expand that row's object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Zenledor.PointReports
{
    internal class GridViewData
    {
        public Int32                    BaseExpandableLevel;
        public Boolean                  DataIsSorted;

        public PRRefTItem[]             UnitsDictionary;
        public PRRefTItem[]             DirectionsDictionary;
        public PRRefTItem[]             SyncTypesDictionary;
        public PRRefTItem[]             AverageTypesDictionary;
        public PRRefTItem[]             WindowTypesDictionary;
        public PRExceptionHandler       UnhandledExceptionEvent;
        public PRShowFormulaEventHandler       ShowFormulaEvent;

        private object data;
        public object Data
        {
            private get { return data; }
            // Clearing DataIsSorted here is what makes GetDataItem sort a newly assigned list
            // once; writing the field directly would skip that reset.
            set { DataIsSorted = false; data = value; }
        }

        public object GetDataItem(IndexerDO.PRDataType dataType, Int32 index, Boolean getParent)
        {
            IndexerDO doIndexer = new IndexerDO(dataType);
            // Machine lists go to the indexer unsorted; only element and point lists pass through
            // a sorter.
            if (Data is List<PRMachineDO>)
                return doIndexer.GetObjectByIndex(Data as List<PRMachineDO>, index, getParent);
            if (Data is List<PRElementDO>)
            {
                List<PRElementDO> elements = Data as List<PRElementDO>;
                if (!DataIsSorted)
                {
                    // The sort rearranges the assigned list itself, not a copy, and is not
                    // repeated until Data is set again.
                    IndexerDO.ElementsSorter.Sort(elements);
                    DataIsSorted = true;
                }
                return doIndexer.GetObjectByIndex(elements, index, getParent);
            }
            if (Data is List<PRPointDO>)
            {
                List<PRPointDO> points = Data as List<PRPointDO>;
                if (!DataIsSorted)
                {
                    IndexerDO.PointsSorter.Sort(points);
                    DataIsSorted = true;
                }
                return doIndexer.GetObjectByIndex(points, index, getParent);
            }
            // Null when Data is null or a list of any other type.
            return null;
        }

        public Int32 ExpandDataItem(IndexerDO.PRDataType dataType, Int32 index)
        {
            // The row's own object is fetched (getParent false); a null or unrecognised result
            // falls through to the return of 0.
            object dataItem = GetDataItem(dataType, index, false);
            IndexerDO doIndexer = new IndexerDO(dataType);
            if (dataItem is PRMachineDO)
                return doIndexer.ExpandObject((PRMachineDO)dataItem);
            if (dataItem is PRElementDO)
                return doIndexer.ExpandObject((PRElementDO)dataItem);
            if (dataItem is PRPointDO)
                return doIndexer.ExpandObject((PRPointDO)dataItem);
            return 0;
        }


        /// <summary>
        /// One slot per PRImage value, so the length follows the enum; the slots start null.
        /// </summary>
        public Image[]                  Images = new Image[ Enum.GetValues(typeof(PRImage)).Length ];


        /// <summary>
        /// Static, so every grid shares these colors and a change affects all instances.
        /// </summary>
        public static Color             CellDefaultBackColor = Color.FromArgb(254, 248, 236);

        public static Color             ExpandedRowBackColor = Color.FromArgb(255, 255, 153);

        public static Color             CellErrorBackColor = Color.Red;
    }

    internal class DataGridViewRowExpandEventArgs : EventArgs
    {
        private Int32                   m_RowIndex;
        public Int32                    RowIndex { get { return m_RowIndex; } }
        public DataGridViewRowExpandEventArgs(Int32 rowIndex)
        {
            m_RowIndex = rowIndex;
        }
    }
}
