// Stand-in for the remote content server and its client (UnityEngine.AddressableAssets,
// UnityEngine.ResourceManagement.AsyncOperations): a catalog that the host fills with addresses,
// the scene each opens and its size; downloads run over frames at a fixed rate and stay for the
// process. Content whose scene the host never registered cannot be fetched, and ends Failed.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public struct DownloadStatus
    {
        public long TotalBytes, DownloadedBytes;
        public bool IsDone;
        public float Percent { get { return TotalBytes > 0 ? (float)DownloadedBytes / TotalBytes : IsDone ? 1 : 0; } }
    }

    /// <summary>Yielded in a coroutine, it waits until the operation is done.</summary>
    public class AsyncOperationHandle : IEnumerator
    {
        internal long totalBytes, downloadedBytes;
        public AsyncOperationStatus Status { get; internal set; }
        public bool IsDone { get { return Status != AsyncOperationStatus.None; } }
        public float PercentComplete { get { return GetDownloadStatus().Percent; } }
        public DownloadStatus GetDownloadStatus() { return new DownloadStatus { TotalBytes = totalBytes, DownloadedBytes = downloadedBytes, IsDone = IsDone }; }
        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !IsDone; }
        void IEnumerator.Reset() { }
    }

    public class AsyncOperationHandle<TObject> : AsyncOperationHandle
    {
        public TObject Result { get; internal set; }
    }
}

namespace UnityEngine.AddressableAssets
{
    public class AssetReference
    {
        readonly string address;
        public AssetReference(string guid) { address = guid; }
        public virtual object RuntimeKey { get { return address; } }
        public override string ToString() { return address; }
    }

    public static class Addressables
    {
        /// <summary>Bytes a second that a download moves.</summary>
        public const long downloadRate = 16L * 1024 * 1024;
        static readonly Dictionary<string, (string scene, long bytes)> catalog = new Dictionary<string, (string, long)>();
        static readonly HashSet<string> downloaded = new HashSet<string>();

        /// <summary>Host only: lists an address on the content server.</summary>
        public static void AddToCatalog(string address, string scene, long bytes) { catalog[address] = (scene, bytes); }

        /// <summary>Host only: empties the catalog and forgets what was downloaded.</summary>
        public static void Clear()
        {
            catalog.Clear();
            downloaded.Clear();
        }

        static bool Known(string address) { return address != null && catalog.ContainsKey(address); }

        /// <summary>The bytes of the address not yet downloaded; 0 for one the catalog lacks.</summary>
        static long Missing(string address)
        {
            return Known(address) && !downloaded.Contains(address) ? catalog[address].bytes : 0;
        }

        static string Address(object key) { return (key as AssetReference)?.RuntimeKey as string ?? key as string; }

        public static AsyncOperationHandle InitializeAsync() { return new AsyncOperationHandle { Status = AsyncOperationStatus.Succeeded }; }

        /// <summary>The bytes not yet downloaded; an address the catalog lacks fails with 0.</summary>
        public static AsyncOperationHandle<long> GetDownloadSizeAsync(object key)
        {
            var address = Address(key);
            return new AsyncOperationHandle<long>
            {
                Status = Known(address) ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed,
                Result = Missing(address)
            };
        }

        public static AsyncOperationHandle DownloadDependenciesAsync(object key, bool autoReleaseHandle)
        {
            return Download(Address(key), null);
        }

        /// <summary>Downloads what is missing; the address's scene opens at the end of the next frame.</summary>
        public static AsyncOperationHandle LoadSceneAsync(object key)
        {
            return Download(Address(key), scene => Host.tickers.Add(() =>
            {
                SceneManager.LoadScene(scene);
                return false;
            }));
        }

        /// <summary>The stand-in holds nothing for a handle, so releasing one frees nothing.</summary>
        public static void Release(AsyncOperationHandle handle) { }

        static AsyncOperationHandle Download(string address, System.Action<string> then)
        {
            var handle = new AsyncOperationHandle { totalBytes = Missing(address) };
            bool known = Known(address);
            Host.tickers.Add(() =>
            {
                if (!known || !Host.HasScene(catalog[address].scene))
                {
                    handle.Status = AsyncOperationStatus.Failed;
                    return false;
                }
                handle.downloadedBytes = System.Math.Min(handle.totalBytes, handle.downloadedBytes + (long)(downloadRate * Time.deltaTime));
                if (handle.downloadedBytes < handle.totalBytes)
                {
                    return true;
                }
                downloaded.Add(address);
                then?.Invoke(catalog[address].scene);
                handle.Status = AsyncOperationStatus.Succeeded;
                return false;
            });
            return handle;
        }
    }
}
