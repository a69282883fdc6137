/*
 * Adds bulk insert and removal to ObservableCollection. Both edit the underlying Items list
 * directly and then raise a single Reset notification, instead of one event per item.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace ObbeNex.Base
{
	public class CObservableCollection<T> : ObservableCollection<T>
	{
		private void UpdateList(System.Action action)
		{
			// Rejects edits made while a change notification with several handlers is still
			// running.
			CheckReentrancy();
			action();
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		public void InsertRange(int Index, IEnumerable<T> items)
		{
			UpdateList(() =>
			{
				foreach (var item in items)
				{
					Items.Insert(Index++, item);
				}
			}
			);
		}

		internal void RemoveRangeWhile(int Index, Func<T, bool> WhileCondition)
		{
			UpdateList(() =>
			{
				while ((Index < Items.Count) && WhileCondition(Items[Index]))
				{
					// Index stays fixed because each removal shifts the next item into it.
					Items.RemoveAt(Index);
				}
			});
		}
	}
}
