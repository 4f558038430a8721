using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaRio.Library
{
    public class AssetBundlesLoader : MonoBehaviorSingleton<AssetBundlesLoader>
    {
        public bool IsLocalFile;
        private bool isDownloading;

        /// <summary>
        /// Set from a request's start until its download ends or disconnects. A request made
        /// meanwhile waits in waitingLoads, since the fields below hold one download at a time.
        /// </summary>
        private bool isLoading;
        private Queue<System.Action> waitingLoads = new Queue<System.Action>();

        /// <summary>
        /// Size from WWWHandler, passed to the progress callback. It stays 0 when the bundle comes
        /// from Unity's cache, since no file check is made then.
        /// </summary>
        private int fileSize;

        private string assetBundleURL;
        private int assetBundleVersion;
        private Dictionary<string, AssetBundle> AssetBundleCache = new Dictionary<string, AssetBundle>();
        private string assetBundleName;
        private System.Action<string, int, float, bool> assetBundleDownloadProgress;
        private WWW assetBundleStreaming;
        public void LoadAssetBundle(string pAssetBundle, int pVersion,
            System.Action<string, int, float, bool> pDownloadProgress = null,
            System.Action pDisconnectCallback = null)
        {
            if (AssetBundleCache.ContainsKey(pAssetBundle))
            {
                // A bundle already in the cache is reported as size 0, progress 1 and done, and no
                // download starts.
                if (pDownloadProgress != null)
                {
                    pDownloadProgress(pAssetBundle, 0, 1, true);
                }

                return;
            }

            if (isLoading)
            {
                waitingLoads.Enqueue(() => LoadAssetBundle(pAssetBundle, pVersion, pDownloadProgress, pDisconnectCallback));
                return;
            }

            isLoading = true;
            assetBundleName = pAssetBundle;
            assetBundleDownloadProgress = pDownloadProgress;
            assetBundleVersion = pVersion;

            assetBundleURL = AssetBundlePathUtil.GetAssetBundleFilePath(IsLocalFile, pAssetBundle);
            if (Caching.IsVersionCached(assetBundleURL, pVersion))
            {
                assetBundleStreaming = WWW.LoadFromCacheOrDownload(assetBundleURL, pVersion);
                isDownloading = true;
                fileSize = 0;
            }
            else
            {
                // When the version is not in Unity's cache, the URL is first fetched through
                // WWWHandler to learn its size, and OnFileCheckFinished then starts the real
                // download. On disconnect the flag is cleared before the caller's callback runs.
                MonoBehaviorSingleton<WWWHandler>.Instance.Connect(assetBundleURL, OnFileCheckFinished, () =>
                {
                    ClearDownloadingFlag();
                    if (pDisconnectCallback != null)
                    {
                        pDisconnectCallback();
                    }
                });
            }
        }

        public void LoadAsset(string pPrefab, System.Action<string, Object> pLoadFinished = null)
        {
            AssetBundle tAssetBundle = GetAssetBundle(pPrefab);
            StartCoroutine(DownloadAsset(pPrefab, tAssetBundle, pLoadFinished));
        }

        private void OnFileCheckFinished(WWWFileInfo pFileInfo)
        {
            fileSize = pFileInfo.Size;
            StartCoroutine(LoadAssetBundleRoutine());
        }

        private IEnumerator LoadAssetBundleRoutine()
        {
            isDownloading = true;
            assetBundleStreaming = WWW.LoadFromCacheOrDownload(assetBundleURL, assetBundleVersion);
            NotifyDownloadProgress();

            yield return assetBundleStreaming;
            
            if (string.IsNullOrEmpty(assetBundleStreaming.error) == false)
            {
                Debug.LogError(assetBundleStreaming.error);
            }
        }

        private void Update()
        {
            if (isDownloading)
            {
                if (assetBundleStreaming.isDone)
                {
                    // Finishing before notifying means the last progress call, which reports
                    // isDone, runs after the bundle is already in the cache, so that callback can
                    // call LoadAsset straight away.
                    OnDownloadFinished();
                }

                NotifyDownloadProgress();
            }

            if (!isLoading && waitingLoads.Count > 0)
            {
                waitingLoads.Dequeue()();
            }
        }

        private void NotifyDownloadProgress()
        {
            if (assetBundleDownloadProgress != null)
            {
                assetBundleDownloadProgress(assetBundleName, fileSize, assetBundleStreaming.progress, assetBundleStreaming.isDone);
            }
        }

        private void OnDownloadFinished()
        {
            AssetBundle tAssetBundle = assetBundleStreaming.assetBundle;

            if (tAssetBundle == null)
            {
                Debug.LogError("Download '" + assetBundleName + "' asset bundle fail!");
            }
            else
            {
                // Dictionary.Add throws if this name is already a key.
                AssetBundleCache.Add(assetBundleName, tAssetBundle);
            }

            ClearDownloadingFlag();
        }

        private void ClearDownloadingFlag()
        {
            isDownloading = false;
            isLoading = false;
        }

        private AssetBundle GetAssetBundle(string pPrefab)
        {
            // Returns the first cached bundle whose Contains reports the asset name. If several
            // bundles hold it, which one wins depends on dictionary enumeration order.
            var tEnumerator = AssetBundleCache.GetEnumerator();
            while (tEnumerator.MoveNext())
            {
                if (tEnumerator.Current.Value.Contains(pPrefab))
                {
                    return tEnumerator.Current.Value;
                }
            }

            Debug.LogError("Can't find '" + pPrefab + "' from asset bundle cache.");
            return null;
        }

        private IEnumerator DownloadAsset(string pPrefab, AssetBundle pAssetBundle, System.Action<string, Object> pLoadFinished)
        {
            if (pAssetBundle == null)
            {
                // When no bundle was found, pLoadFinished gets a null asset.
                if (pLoadFinished != null)
                {
                    pLoadFinished(pPrefab, null);
                }

                yield break;
            }

            AssetBundleRequest request = pAssetBundle.LoadAssetAsync(pPrefab);
            yield return request;
            
            if (pLoadFinished != null)
            {
                pLoadFinished(pPrefab, request.asset);
            }
        }
    }
}
