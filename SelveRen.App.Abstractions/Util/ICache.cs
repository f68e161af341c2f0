/*
 * Cache contract that returns a stored value by key or awaits fetchFunction to obtain it. The
 * overloads differ in whether an expiration time and a forced refresh are given, and T must be a
 * reference type.
 */
using System;
using System.Threading.Tasks;

namespace SelveRen.App.Abstractions.Util
{
    public interface ICache
    {
        Task<T> GetOrFetch<T>(string key, Func<Task<T>> fetchFunction, TimeSpan expirationTime, bool isForced) where T : class;

        Task<T> GetOrFetch<T>(string key, Func<Task<T>> fetchFunction, TimeSpan expirationTime) where T : class;

        Task<T> GetOrFetch<T>(string key, Func<Task<T>> fetchFunction) where T : class;

        Task ClearCacheAsync();
    }
}
