using System;
using System.Collections.Generic;
using System.Linq;

namespace Syncfusion.Maui.PdfViewer
{
    internal class CollectionUtils
    {
        /// <summary>
        /// Compares the given the lists to return added and removed items alone
        /// </summary>
        /// <param name="oldList">The old list.</param>
        /// <param name="newList">The new list.</param>
        /// <param name="addedItems">The items present only in the new list.</param>
        /// <param name="removedItems">The items present only in the old list.</param>

        internal static void CompareLists(List<int>? oldList, List<int>? newList, out List<int>? addedItems, out List<int>? removedItems)
        {
            addedItems = null;
            removedItems = null;
            // Both null gives two null outputs; a single null list makes every item of the other
            // list added or removed.
            if (oldList == null && newList == null) return;
            if (oldList == null)
            {
                if (newList != null) addedItems = new(newList);
            }
            else if (newList == null) removedItems = new(oldList);
            else
            {
                if (oldList != null && newList != null)
                {
                    // Each Contains call is a linear search, so the comparison is quadratic in the
                    // list sizes. Duplicates are kept as often as they occur.
                    removedItems = oldList.Where(x => !newList.Contains(x)).ToList();
                    addedItems = newList.Where(x => !oldList.Contains(x)).ToList();
                }
            }
        }
    }
}
