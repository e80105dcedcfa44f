/*
 * Looks up an RERefTItem by ID in an array. GetFromDictionary returns the first match, skipping
 * null entries, and returns null for a null array or when nothing matches.
 * GetShortNameFromDictionary returns that item's ShortName, or null when no item is found.
 */
#region Using directives


#endregion

namespace Zenledor.RouteEditor
{
    internal abstract class DataHelper
    {
        public static RERefTItem GetFromDictionary(RERefTItem[] dictionary, int itemID)
        {
            if (dictionary != null)
            {
                foreach (RERefTItem item in dictionary)
                {
                    if (item != null && item.ID == itemID)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public static string GetShortNameFromDictionary(RERefTItem[] dictionary, int itemID)
        {
            RERefTItem item = GetFromDictionary(dictionary, itemID);
            if (item != null)
            {
                return item.ShortName;
            }
            return null;
        }
    }
}
