/*
 * Finds PropertyGrid rows by backslash-separated paths of property descriptor names, and saves or
 * restores which rows are expanded. GetGridItemPath builds such a path from a row up to the root.
 * FindGridItem splits a path with ExtractGridItemName, walks the row tree and expands the parents
 * of the row it finds. The Get/SetExpandedProperties pairs record and reapply expanded state by
 * descriptor name. Entry points that take a PropertyGrid climb from the selected row to the root
 * first and do nothing, or return null, when no row is selected.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace Zenledor.PointEditors
{
    /// <summary>
    /// Utilities methods for property grid.
    /// </summary>
    abstract class PropHelper
    {
        /// <summary>
        /// The property grid utilities.
        /// </summary>
        /// <param name="gridItem"></param>
        /// <returns></returns>
        public static string GetGridItemPath(GridItem gridItem)
        {
            // The starting row must have a descriptor, because its name becomes the last segment.
            string path = gridItem.PropertyDescriptor.Name;

            while (gridItem.Parent != null)
            {
                gridItem = gridItem.Parent;

                // Category and root rows have no descriptor and add no segment, so a nested row
                // under property Thresholds gives Thresholds\Low.
                if (gridItem.PropertyDescriptor != null)
                    path = gridItem.PropertyDescriptor.Name + "\\" + path;
            }

            return path;
        }

        public static GridItem GetGridItem(PropertyGrid propertyGrid, string propertyPath)
        {
            GridItem root = propertyGrid.SelectedGridItem;

            if (root != null)
            {
                // Climbing to the root makes the search cover the whole grid, not only the
                // selected branch.
                while (root.GridItemType != GridItemType.Root)
                    root = root.Parent;

                return FindGridItem(propertyPath, root.GridItems);
            }

            return null;
        }

        /// <summary>
        /// The property grid utilities.
        /// </summary>
        /// <param name="propertyPath"></param>
        /// <param name="items"></param>
        /// <returns></returns>
        public static GridItem FindGridItem(string propertyPath, GridItemCollection items)
        {
            GridItem result = null;
            string path = propertyPath;

            // Takes off the first segment: "A\B\C" gives nextName "A" and leaves path as "B\C",
            // while a single "A" leaves path unchanged.
            string nextName = ExtractGridItemName(ref path);

            foreach (GridItem item in items)
            {
                // A leaf row matches on the current segment name alone and ends the search.
                if ((item.GridItems.Count == 0) && (item.GridItemType != GridItemType.Category))
                {
                    if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == nextName)
                    {
                        result = item;
                        break;
                    }
                    else
                        continue;
                }
                else if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == nextName)
                {
                    // Name matched on a row with children: the row itself is the result when this
                    // was the last segment, else the rest of the path is searched below it.
                    if (path == propertyPath)
                    {
                        result = item;
                        break;
                    }

                    result = FindGridItem(path, item.GridItems);

                    if (result != null)
                    {
                        // Each ancestor is expanded on the way back up, so the found row becomes
                        // visible.
                        item.Expanded = true;
                        break;
                    }
                }
                else
                {
                    // Rows that do not match, such as categories, are searched with the full path,
                    // so category levels never use up a segment.
                    result = FindGridItem(propertyPath, item.GridItems);

                    if (result != null)
                    {
                        item.Expanded = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The property grid utilities.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ExtractGridItemName(ref string path)
        {
            // A null path returns null; without a backslash the whole path is returned and path is
            // left unchanged.
            if (path != null)
            {
                for (int i = 0; i < path.Length; i++)
                {
                    if (path[i] == '\\')
                    {
                        string result = path.Substring(0, i);
                        path = path.Substring(i + 1);

                        return result;
                    }
                }
            }

            return path;
        }

        public static void GetExpandedProperties(PropertyGrid propertyGrid, List<string> names)
        {
            if (names == null)
                return;

            GridItem root = propertyGrid.SelectedGridItem;

            if (root != null)
            {
                while (root.GridItemType != GridItemType.Root)
                    root = root.Parent;

                GetExpandedProperties(root, names);
            }
        }

        /// <summary>
        /// Records plain descriptor names, not paths, so rows with the same name share one entry.
        /// </summary>
        public static void GetExpandedProperties(GridItem root, List<string> names)
        {
            if (root == null || names == null)
                return;

            foreach (GridItem item in root.GridItems)
            {
                if (item.PropertyDescriptor != null)
                {
                    if (item.Expanded)
                    {
                        // The Contains check keeps duplicates out, and a collapsed row removes its
                        // name from the list.
                        if (!names.Contains(item.PropertyDescriptor.Name))
                            names.Add(item.PropertyDescriptor.Name);
                    }
                    else
                        names.Remove(item.PropertyDescriptor.Name);
                }
                else
                    GetExpandedProperties(item, names);
            }
        }

        public static void SetExpandedProperties(PropertyGrid propertyGrid, List<string> names)
        {
            if (names == null)
                return;

            GridItem root = propertyGrid.SelectedGridItem;

            if (root != null)
            {
                while (root.GridItemType != GridItemType.Root)
                    root = root.Parent;

                SetExpandedProperties(root, names);
            }
        }

        /// <summary>
        /// This overload has no null checks, so root and names must be non-null. Every descriptor
        /// row is set to expanded or collapsed, so names missing from the list collapse their rows.
        /// </summary>
        public static void SetExpandedProperties(GridItem root, List<string> names)
        {
            foreach (GridItem item in root.GridItems)
            {
                if (item.PropertyDescriptor != null)
                    item.Expanded = names.Contains(item.PropertyDescriptor.Name);
                else
                    SetExpandedProperties(item, names);
            }
        }

        public static void ExpandCategory(PropertyGrid propertyGrid, string label, bool expand)
        {
            GridItem root = propertyGrid.SelectedGridItem;
            
            if (root != null)
            {
                while (root.GridItemType != GridItemType.Root)
                    root = root.Parent;

                foreach (GridItem category in root.GridItems)
                {
                    // Category rows are recognized by having no descriptor; only the first one
                    // with a matching label changes.
                    if (category.PropertyDescriptor == null && category.Label == label)
                    {
                        category.Expanded = expand;
                        break;
                    }
                }
            }
        }
    }
}
