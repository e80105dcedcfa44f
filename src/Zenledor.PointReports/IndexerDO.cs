/*
 * Maps a flat row number of a tree display onto report objects arranged as machines, elements and
 * points, with either signals or parameter groups and their items below each point.
 * InitCalcRowsCount walks the whole tree once, storing in each node's ItemsCount how many rows lie
 * beneath it and linking elements and points to their parents. GetObjectByIndex then walks the
 * lists, letting each node take one row, plus ItemsCount more when Expanded. ExpandObject toggles
 * a node and pushes the change in row count up to its ancestors. Child lists are sorted by order
 * number lazily, as lookups reach them. Counting and lookup must use the same PRDataType, because
 * a point's ItemsCount depends on it.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.PointReports
{
    class IndexerDO
    {
        #region ElementsSorter

        /// <summary>
        /// Orders a machine's elements by ModelProperties.OrderNumer, ascending.
        /// </summary>
        public class ElementsSorter : IComparer<PRElementDO>
        {
            #region Sorter

            /// <summary>
            /// Sorts at most once per machine: Sorted is set after the first sort, so the list is
            /// not re-sorted while that flag stays true.
            /// </summary>
            public static void Sort(PRMachineDO obj)
            {
                if (obj != null && !obj.Sorted && obj.Elements != null)
                {
                    obj.Elements.Sort(new ElementsSorter());
                    obj.Sorted = true;
                }
            }

            /// <summary>
            /// Unlike the machine overload, this sorts every time and neither reads nor sets a
            /// flag.
            /// </summary>
            public static void Sort(List<PRElementDO> obj)
            {
                if (obj != null)
                {
                    obj.Sort(new ElementsSorter());
                }
            }

            #endregion

            #region IComparer<PRElementDO> Members

            /// <summary>
            /// Nulls, missing properties and equal order numbers all compare as 0. List.Sort is not
            /// stable, so the relative order of such items is not preserved. For example, order
            /// numbers 3, 1, 2 sort to 1, 2, 3.
            /// </summary>
            public int Compare(PRElementDO x, PRElementDO y)
            {
                if (x != null && y != null)
                {
                    if (x.ModelProperties != null && y.ModelProperties != null)
                    {
                        if (x.ModelProperties.OrderNumer < y.ModelProperties.OrderNumer)
                        {
                            return -1;
                        }

                        if (x.ModelProperties.OrderNumer > y.ModelProperties.OrderNumer)
                        {
                            return 1;
                        }
                    }
                }

                return 0;
            }

            #endregion
        }

        #endregion

        #region PointsSorter

        /// <summary>
        /// Same scheme for an element's points, keyed on Properties.PointOrderNumber.
        /// </summary>
        public class PointsSorter : IComparer<PRPointDO>
        {
            #region Sorter

            public static void Sort(PRElementDO obj)
            {
                if (obj != null && !obj.Sorted && obj.Points != null)
                {
                    obj.Points.Sort(new PointsSorter());
                    obj.Sorted = true;
                }
            }

            public static void Sort(List<PRPointDO> obj)
            {
                if (obj != null)
                {
                    obj.Sort(new PointsSorter());
                }
            }

            #endregion

            #region IComparer<PRPointDO> Members

            public int Compare(PRPointDO x, PRPointDO y)
            {
                if (x != null && y != null)
                {
                    if (x.Properties != null && y.Properties != null)
                    {
                        if (x.Properties.PointOrderNumber < y.Properties.PointOrderNumber)
                        {
                            return -1;
                        }

                        if (x.Properties.PointOrderNumber > y.Properties.PointOrderNumber)
                        {
                            return 1;
                        }
                    }
                }

                return 0;
            }

            #endregion
        }

        #endregion

        #region ParametersSorter

        /// <summary>
        /// Same scheme for a parameter group's items, keyed on ParameterProps.OrderNumer; only the
        /// flag-setting overload exists.
        /// </summary>
        public class ParametersSorter : IComparer<PRParameterDO>
        {
            #region Sorter

            public static void Sort(PRParametersDO obj)
            {
                if (obj != null && !obj.Sorted && obj.Items != null)
                {
                    obj.Items.Sort(new ParametersSorter());
                    obj.Sorted = true;
                }
            }

            #endregion

            #region IComparer<PRParameterDO> Members

            public int Compare(PRParameterDO x, PRParameterDO y)
            {
                if (x != null && y != null)
                {
                    if (x.ParameterProps != null && y.ParameterProps != null)
                    {
                        if (x.ParameterProps.OrderNumer < y.ParameterProps.OrderNumer)
                        {
                            return -1;
                        }

                        if (x.ParameterProps.OrderNumer > y.ParameterProps.OrderNumer)
                        {
                            return 1;
                        }
                    }
                }

                return 0;
            }

            #endregion
        }

        #endregion

        #region ChannelsSorter

        /// <summary>
        /// Same scheme for a signal's channels, keyed on Properties.OrderNumer.
        /// </summary>
        public class ChannelsSorter : IComparer<PRChannelDO>
        {
            #region Sorter

            public static void Sort(PRSignalDO obj)
            {
                if (obj != null && !obj.Sorted && obj.Channels != null)
                {
                    obj.Channels.Sort(new ChannelsSorter());
                    obj.Sorted = true;
                }
            }

            #endregion

            #region IComparer<PRChannelDO> Members

            public int Compare(PRChannelDO x, PRChannelDO y)
            {
                if (x != null && y != null)
                {
                    if (x.Properties != null && y.Properties != null)
                    {
                        if (x.Properties.OrderNumer < y.Properties.OrderNumer)
                        {
                            return -1;
                        }

                        if (x.Properties.OrderNumer > y.Properties.OrderNumer)
                        {
                            return 1;
                        }
                    }
                }

                return 0;
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Selects what hangs under a point: signals for Channels, or parameter groups and their
        /// items for Parameters.
        /// </summary>
        public enum PRDataType
        {
            Channels = 0,
            Parameters,
        }

        private PRDataType m_DataType;

        public IndexerDO(PRDataType dataType)
        {
            m_DataType = dataType;
        }

        /// <summary>
        /// Returns the total row count for a list of machines and fills in ItemsCount and parent
        /// links throughout. Each machine adds its own row plus all its descendants, whatever the
        /// Expanded flags are. A null list gives 0.
        /// </summary>
        public int InitCalcRowsCount(List<PRMachineDO> list)
        {
            if (list == null)
            {
                return 0;
            }

            int c = 0;

            foreach (PRMachineDO obj in list)
            {
                c += InitCalcRowsCount(obj);
            }

            return c;
        }

        /// <summary>
        /// A null machine still counts as one row, matching GetObjectByIndex, which steps over a
        /// null entry as a single row.
        /// </summary>
        private int InitCalcRowsCount(PRMachineDO obj)
        {
            if (obj == null)
            {
                return 1;
            }

            obj.ItemsCount = InitCalcRowsCount(obj, obj.Elements);

            // ItemsCount excludes the node's own row; the +1 adds it to the caller's sum.
            return (obj.ItemsCount + 1);
        }

        public int InitCalcRowsCount(PRMachineDO parentObject, List<PRElementDO> list)
        {
            if (list == null)
            {
                return 0;
            }

            int c = 0;

            foreach (PRElementDO obj in list)
            {
                c += InitCalcRowsCount(parentObject, obj);
            }

            return c;
        }

        private int InitCalcRowsCount(PRMachineDO parentObject, PRElementDO obj)
        {
            if (obj == null)
            {
                return 1;
            }

            // ExpandObject later uses these parent links to adjust ancestor counts, so the links
            // exist only after this pass.
            obj.ParentObject = parentObject;
            obj.ItemsCount = InitCalcRowsCount(obj, obj.Points);

            return (obj.ItemsCount + 1);
        }

        public int InitCalcRowsCount(PRElementDO parentObject, List<PRPointDO> list)
        {
            if (list == null)
            {
                return 0;
            }

            int c = 0;

            foreach (PRPointDO obj in list)
            {
                c += InitCalcRowsCount(parentObject, obj);
            }

            return c;
        }

        /// <summary>
        /// In Channels mode a point with 3 signals gets ItemsCount 3 and contributes 4 rows. In
        /// Parameters mode, with groups of 2 and 5 items, it gets ItemsCount 7 and contributes 8.
        /// </summary>
        private int InitCalcRowsCount(PRElementDO parentObject, PRPointDO obj)
        {
            if (obj == null)
            {
                return 1;
            }

            obj.ParentObject = parentObject;
            // Reset before adding, so running the pass again recomputes the count instead of
            // accumulating.
            obj.ItemsCount = 0;

            if (m_DataType == PRDataType.Channels)
            {
                if (obj.Signals != null)
                {
                    obj.ItemsCount += obj.Signals.Count;
                }
            }

            if (m_DataType == PRDataType.Parameters)
            {
                if (obj.Parameters != null)
                {
                    foreach (PRParametersDO objInst in obj.Parameters)
                    {
                        obj.ItemsCount += InitCalcRowsCount(objInst);
                    }
                }
            }

            return (obj.ItemsCount + 1);
        }

        /// <summary>
        /// Unlike the other levels there is no +1, because a parameter group takes no row of its
        /// own; only its items do. A null group counts as one row, but an empty group counts as
        /// none.
        /// </summary>
        private int InitCalcRowsCount(PRParametersDO obj)
        {
            if (obj == null)
            {
                return 1;
            }

            obj.ItemsCount = 0;

            if (obj.Items != null)
            {
                obj.ItemsCount += obj.Items.Count;
            }

            return obj.ItemsCount;
        }

        /// <summary>
        /// Resolves a row number to the object on it, or null when the index is past the end; rows
        /// are subtracted from index as they are skipped. Example with machines M1 (expanded,
        /// ItemsCount 4) and M2: index 0 gives M1. Index 3 becomes 2 after M1's own row and falls
        /// inside M1 (2 - 4 &lt; 0), so the search continues in M1's elements at 2. Index 5 becomes
        /// 4, then 0 after skipping M1's rows, so M2 is returned.
        /// </summary>
        public object GetObjectByIndex(List<PRMachineDO> list, int index, bool getParent)
        {
            if (list == null)
            {
                return null;
            }

            foreach (PRMachineDO obj in list)
            {
                if (index == 0)
                {
                    // The elements are sorted before the machine is returned, so later lookups
                    // into its rows use the sorted order.
                    ElementsSorter.Sort(obj);

                    return obj;
                }

                // Removes the current object's own row, so index is now relative to its first
                // child.
                index--;

                if (obj != null)
                {
                    // A collapsed node hides its descendants and adds no rows beyond its own.
                    int i = index - (obj.Expanded ? obj.ItemsCount : 0);

                    if (i < 0)
                    {
                        ElementsSorter.Sort(obj);

                        return GetObjectByIndex(obj.Elements, index, getParent);
                    }

                    index = i;
                }
            }

            return null;
        }

        public object GetObjectByIndex(List<PRElementDO> list, int index, bool getParent)
        {
            if (list == null)
            {
                return null;
            }

            foreach (PRElementDO obj in list)
            {
                if (index == 0)
                {
                    PointsSorter.Sort(obj);

                    return obj;
                }

                index--;

                if (obj != null)
                {
                    int i = index - (obj.Expanded ? obj.ItemsCount : 0);

                    if (i < 0)
                    {
                        PointsSorter.Sort(obj);

                        return GetObjectByIndex(obj.Points, index, getParent);
                    }

                    index = i;
                }
            }

            return null;
        }

        public object GetObjectByIndex(List<PRPointDO> list, int index, bool getParent)
        {
            if (list == null)
            {
                return null;
            }

            foreach (PRPointDO obj in list)
            {
                if (index == 0)
                {
                    // Points are returned without sorting; their signals or parameter items are
                    // ordered only when those are looked up.
                    return obj;
                }

                index--;

                if (obj != null)
                {
                    int i = index - (obj.Expanded ? obj.ItemsCount : 0);

                    if (i < 0)
                    {
                        return GetObjectByIndex(obj, index, getParent);
                    }

                    index = i;
                }
            }

            return null;
        }

        /// <summary>
        /// Index is relative to the point's first child row. In Channels mode it picks a signal
        /// directly, since signals have no rows below them. In Parameters mode it is spread over
        /// the groups, each taking ItemsCount rows: with groups of 2 and 5 items, index 4 maps to
        /// the third item of the second group.
        /// </summary>
        public object GetObjectByIndex(PRPointDO obj, int index, bool getParent)
        {
            if (obj == null)
            {
                return null;
            }

            switch (m_DataType)
            {
                case PRDataType.Channels:
                    if (obj.Signals != null)
                    {
                        if (index >= 0 && index < obj.Signals.Count)
                        {
                            PRSignalDO signalObj = obj.Signals[index];

                            ChannelsSorter.Sort(signalObj);

                            return signalObj;
                        }
                    }
                    break;

                case PRDataType.Parameters:
                    if (obj.Parameters != null)
                    {
                        foreach (PRParametersDO parametersObj in obj.Parameters)
                        {
                            if (parametersObj != null)
                            {
                                int i = index - (parametersObj.ItemsCount);

                                if (i < 0)
                                {
                                    return GetObjectByIndex(parametersObj, index, getParent);
                                }

                                index = i;
                            }
                        }
                    }
                    break;
            }

            return null;
        }

        public object GetObjectByIndex(PRParametersDO obj, int index, bool getParent)
        {
            if (obj == null)
            {
                return null;
            }

            // With getParent set, the group that holds the row is returned instead of the item.
            if (getParent)
            {
                return obj;
            }

            if (obj.Items != null)
            {
                ParametersSorter.Sort(obj);

                if (index >= 0 && index < obj.Items.Count)
                {
                    return obj.Items[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Toggles Expanded and returns the change in visible rows: +ItemsCount when the node
        /// becomes expanded, -ItemsCount when it collapses. A machine has no parent, so no other
        /// count is adjusted.
        /// </summary>
        public int ExpandObject(PRMachineDO obj)
        {
            if (obj == null)
            {
                return 0;
            }

            obj.Expanded = !obj.Expanded;

            return (obj.Expanded ? obj.ItemsCount : -obj.ItemsCount);
        }

        /// <summary>
        /// Besides toggling, adds the same change to the parent machine's ItemsCount.
        /// </summary>
        public int ExpandObject(PRElementDO obj)
        {
            if (obj == null)
            {
                return 0;
            }

            obj.Expanded = !obj.Expanded;

            int i = (obj.Expanded ? obj.ItemsCount : -obj.ItemsCount);

            ExpandObject(obj, i);

            return i;
        }

        void ExpandObject(PRElementDO obj, int itemsCount)
        {
            if (obj == null)
            {
                return;
            }

            if (obj.ParentObject != null)
            {
                obj.ParentObject.ItemsCount += itemsCount;
            }
        }

        /// <summary>
        /// Example: collapsing a point with ItemsCount 3 returns -3 and lowers the ItemsCount of
        /// its element and of that element's machine by 3 each. The point's own ItemsCount is kept,
        /// so expanding it again restores them.
        /// </summary>
        public int ExpandObject(PRPointDO obj)
        {
            if (obj == null)
            {
                return 0;
            }

            obj.Expanded = !obj.Expanded;

            int i = ( obj.Expanded ? obj.ItemsCount : -obj.ItemsCount);

            ExpandObject(obj, i);

            return i;
        }

        void ExpandObject(PRPointDO obj, int itemsCount)
        {
            if (obj == null)
            {
                return;
            }

            if (obj.ParentObject != null)
            {
                obj.ParentObject.ItemsCount += itemsCount;

                // Passes the change on to the machine through the element overload. If
                // ParentObject is not a PRElementDO, the cast yields null and propagation stops at
                // this level.
                ExpandObject(obj.ParentObject as PRElementDO, itemsCount);
            }
        }
    }
}
