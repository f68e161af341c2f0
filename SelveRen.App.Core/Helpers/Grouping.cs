using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelveRen.App.Core.Helpers
{
    /// <summary>
    /// A group of items under a key, for grouped lists.
    /// </summary>
    public class Grouping<TKey, TItem> : ObservableCollection<TItem>
    {
        public Grouping(TKey key, IEnumerable<TItem> items) : base(items)
        {
            Key = key;
        }

        public TKey Key { get; }
    }
}
