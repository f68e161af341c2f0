/*
 * Caches the results of async fetch functions in a dictionary by key, each stamped with the time
 * it was stored. A lookup returns the stored value while it is within its expiration time and not
 * forced; otherwise it runs the fetch, overwrites the entry and returns the new result. Entries
 * never expire in the background; they are only replaced or all cleared.
 */
using SelveRen.App.Abstractions.Util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SelveRen.App.Core.Models;

namespace SelveRen.App.Core.Util
{
    public class InMemoryCache : ICache
    {
        private Dictionary<string, CacheModel> _data;

        public InMemoryCache()
        {
            Data = new Dictionary<string, CacheModel>();
        }

        private Dictionary<string, CacheModel> Data
        {
            get => _data;
            set => _data = value;
        }


        public async Task<T> GetOrFetch<T>(string key,
            Func<Task<T>> fetchFunction,
            TimeSpan expirationTime,
            bool isForced) where T : class
        {
            // Example: an entry stored at 10:00 with a two-minute expiration is returned by a call
            // at 10:01, and a call at 10:03 fetches again.
            if (Data.ContainsKey(key) && Data.TryGetValue(key, out var value))
            {
                if (DateTimeOffset.Now <= value.CreationTime + expirationTime && !isForced)
                {
                    // Yields null if the entry was stored as another type.
                    return value.Data as T;
                }
            }
            
            // If the fetch throws, the exception propagates and the old entry is kept.
            var result = await fetchFunction().ConfigureAwait(false);

            var cacheModel = new CacheModel
            {
                Data = result,
                CreationTime = DateTimeOffset.Now
            };

            Data[key] = cacheModel;

            return result;
        }
        
        public Task ClearCacheAsync()
        {
            Data.Clear();
            return Task.CompletedTask;
        }

        public Task<T> GetOrFetch<T>(string key, Func<Task<T>> fetchFunction, TimeSpan expirationTime) where T : class
        {
            return GetOrFetch(key, fetchFunction, expirationTime, false);
        }

        public Task<T> GetOrFetch<T>(string key, Func<Task<T>> fetchFunction) where T : class
        {
            return GetOrFetch(key, fetchFunction, TimeSpan.FromMinutes(2), false);
        }
    }
}
