using System;

namespace SelveRen.App.Core.Models
{
    /// <summary>
    /// A cached value and when it was fetched.
    /// </summary>
    public class CacheModel
    {
        public object Data { get; set; }
        public DateTimeOffset CreationTime { get; set; }
    }
}
