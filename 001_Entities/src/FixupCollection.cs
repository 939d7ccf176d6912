/*
 * Observable collection for relationship lists that skips duplicate inserts and clears one item at
 * a time.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace Entities
{
    public class FixupCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            // The list copy avoids enumerating the collection while Remove changes it.
            new List<T>(this).ForEach(t => Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }
}
