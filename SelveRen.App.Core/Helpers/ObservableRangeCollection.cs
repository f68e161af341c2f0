using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelveRen.App.Core.Helpers
{
    /// <summary>
    /// An observable collection filled from a sequence.
    /// </summary>
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection(IEnumerable<T> items) : base(items)
        {
        }
    }
}
