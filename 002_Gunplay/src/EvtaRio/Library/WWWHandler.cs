/*
 * Downloads a file by URL (http(s), or file:// and plain paths for local files), then calls back on
 * the main thread in the next frame: pReceiveCallback with the file, or pFailCallback (when given)
 * if the download fails. Game time here doesn't follow the clock, so the frame that starts a
 * download waits for it, and a run plays the same way however long the download takes.
 */
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace EvtaRio.Library
{
    public class WWWHandler : MonoBehaviorSingleton<WWWHandler>
    {
        private static readonly HttpClient client = new HttpClient();

        public void Connect(string pURL, Action<WWWFileInfo> pReceiveCallback, Action pFailCallback)
        {
            StartCoroutine(Download(pURL, pReceiveCallback, pFailCallback));
        }

        /// <summary>
        /// Same download as Connect; WWWFileInfo keeps the raw bytes either way.
        /// </summary>
        public void ConnectBinary(string pURL, Action<WWWFileInfo> pReceiveCallback, Action pFailCallback)
        {
            Connect(pURL, pReceiveCallback, pFailCallback);
        }

        private IEnumerator Download(string pURL, Action<WWWFileInfo> pReceiveCallback, Action pFailCallback)
        {
            Uri uri = new Uri(pURL);
            Task<byte[]> task = uri.IsFile ? File.ReadAllBytesAsync(uri.LocalPath) : client.GetByteArrayAsync(uri);
            ((IAsyncResult)task).AsyncWaitHandle.WaitOne();
            yield return null;

            if (task.IsCompletedSuccessfully)
            {
                pReceiveCallback(new WWWFileInfo(task.Result));
            }
            else
            {
                Debug.LogWarning(string.Format("Download {0} failed: {1}", pURL, task.Exception.GetBaseException().Message));
                pFailCallback?.Invoke();
            }
        }
    }
}
