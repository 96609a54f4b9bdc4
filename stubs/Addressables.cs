// Stand-in for Unity's Addressables: an address is looked up in a table the host fills, and every
// load completes at once.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        // The game's assets by address.
        public static readonly Dictionary<object, Object> assets = [];

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key)
        {
            AsyncOperationHandle<T> handle = new() { DebugName = key.ToString() };
            if (assets.TryGetValue(key, out Object asset) && asset is T result)
            {
                handle.Result = result;
                handle.Status = AsyncOperationStatus.Succeeded;
            }
            else
            {
                handle.Status = AsyncOperationStatus.Failed;
                handle.OperationException = new KeyNotFoundException($"No {typeof(T).Name} at address {key}");
            }
            return handle;
        }
    }

    public class AssetReferenceT<T>(string guid) where T : Object
    {
        public object RuntimeKey => guid;
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public class AsyncOperationHandle<T>
    {
        public T Result { get; internal set; }
        public AsyncOperationStatus Status { get; internal set; }
        public bool IsDone => Status != AsyncOperationStatus.None;
        public string DebugName { get; internal set; }
        public Exception OperationException { get; internal set; }

        // The load is already done, so a handler runs as soon as it is added.
        public event Action<AsyncOperationHandle<T>> Completed { add => value(this); remove { } }

        public T WaitForCompletion() => Result;
    }
}
