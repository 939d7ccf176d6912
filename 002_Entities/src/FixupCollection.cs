using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Entities
{
	public class FixupCollection<T> : ObservableCollection<T>
	{
		protected override void ClearItems()
		{
			// Needed because clearing this collection doesn't call remove for each item.
			new List<T>((IEnumerable<T>)this).ForEach(t => Remove(t));
		}

		protected override void InsertItem(int index, T item)
		{
			// Duplicates are silently skipped.
			var alreadyContains = Contains(item);
			if (!alreadyContains)
			{
				base.InsertItem(index, item);
			}
		}

	}
}
