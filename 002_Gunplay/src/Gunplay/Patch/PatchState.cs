/*
 * Runs the patch process as a state machine over State and holds the data the states share: the
 * patch list, data version, server and folder settings, list file names and progress UI. Awake
 * keeps the screen awake and overrides the file server and patch folder from the GameConfig JSON
 * when present. It then registers the PATCH_DATA_INIT and PATCH_EXIT states and starts in
 * PATCH_DATA_INIT. The states call its helpers for the disconnect retry dialog, file downloads
 * through WWWHandler, progress bar updates and localized status messages.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using JALVEDOR.Library;
using Gunplay.Data;
using Gunplay.UI;
using EvtaRio.Library;
using EvtaRio.Library.Cryptography;
using EvtaRio.Library.DataTransmission;
using Gunplay.Feature;

namespace Gunplay.Patch
{
    public class PatchState : ProcessBaseManager<PatchState.State>
    {
        /// <summary>
        /// Declaration order follows the flow the states take: data version, patch list, files,
        /// data init, exit.
        /// </summary>
        public enum State
        {
            DOWNLOAD_DATA_VERSION,
            DOWNLOAD_PATCH_LIST,
            DOWNLOAD_FILES,
            PATCH_DATA_INIT,
            PATCH_EXIT
        }

        internal List<JsonPatchFile.PatchInfo> PatchList;
        public int DataVersion { get; internal set; }

        /// <summary>
        /// When false, DownloadDataVersion skips the list and file states and goes straight to
        /// PATCH_DATA_INIT.
        /// </summary>
        public bool EnablePatch = true;
        /// <summary>
        /// When false, DownloadPatchList queues every listed file instead of only those that differ
        /// from the old list.
        /// </summary>
        public bool EnableCompare = true;

        [HideInInspector()]
        public string FileserverIP = "http://192.168.1.11/ProjectX/ProjectX_Static/Json/Client";

        [HideInInspector()]
        public string StaticPatch = "Static";

        /// <summary>
        /// Current and previous patch list names under persistentDataPath; the comparison reads the
        /// previous one as its baseline.
        /// </summary>
        internal string PathListFilename = "PatchFileList.txt";
        internal string PathListOldFilename = "PatchFileListOld.txt";

        public Image DownloadBar;
        public RisingText DownloadMessage;
        public RisingText DownloadDetailedMessage;

        private const string GameConfigFilename = "GameConfig";

        private void Awake()
        {
            base.Awake();

            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            LoadGameConfig();

            stateMachine.AddState(PatchState.State.PATCH_DATA_INIT, new PatchDataInit(this));
            stateMachine.AddState(PatchState.State.PATCH_EXIT, new PatchExit(this));

            SetInitialState(PatchState.State.PATCH_DATA_INIT);
        }

        public void LoadGameConfig()
        {
            GameConfig gameConfig = TextLoader.LoadJsonFile<GameConfig>(GameConfigFilename);

            // Without a config file the inspector values are kept.
            if (gameConfig == null)
                return;

            FileserverIP = gameConfig.GetNetworkConfig("fileserver");
            StaticPatch = gameConfig.GetPatchFolder("Static");
            gameConfig = null;
        }

        public void OpenDisconnectUI(System.Action pOnConfirmBtnCallback)
        {
            // Single-button dialog whose message says the network connection dropped; confirming
            // runs the given callback, which the states pass as their own OnEnter to retry.
            UIService.ShowConfirmUI(ConfirmUI.UIType.OneBtn,
                                    "網路連線已中斷，請檢查網路，確認後繼續",
                                    null,
                                    (pParam) =>
                                    {
                                        if (pOnConfirmBtnCallback != null)
                                        {
                                            pOnConfirmBtnCallback();
                                        }
                                    },
                                    null);
        }

        public void DownloadFile(string url, string localPath, System.Action successCallback, System.Action failCallback)
        {
            StartCoroutine(Download(url, localPath, successCallback, failCallback));
        }

        public void SetDownloadSchedule(int now, int max)
        {
            // Computed in float, so 3 of 4 gives 0.75; DownloadFiles passes 1/1 rather than 0/0
            // for an empty list.
            float compoleted = (float)now/(float)max;
            DownloadBar.fillAmount = compoleted;
        }

        private IEnumerator Download(string url, string localPath, System.Action successCallback, System.Action failCallback)
        {
            MonoBehaviorSingleton<WWWHandler>.Instance.ConnectBinary(url, (WWWFileInfo pResponseFile) =>
            {
                // OpenWrite does not truncate an existing file, and DownloadFiles deletes the
                // previous copy before each download.
                var file = File.OpenWrite(localPath);
                file.Write(pResponseFile.Bytes, 0, pResponseFile.Bytes.Length);
                file.Close();

                if (successCallback != null)
                {
                    successCallback();
                }
            },
                                                                           () =>
                                                                           {
                if (failCallback != null)
                {
                    failCallback();
                }
            });

            // The request is started before this yield; its result arrives through the WWWHandler
            // callbacks, not through the coroutine.
            yield return new WaitForEndOfFrame();
        }

        public void SetMessage(int pStrindId)
        {
            var msg = LocalizationManager.Instance.GetLocalizedString(pStrindId);
            DownloadMessage.text = msg;
        }
    }
}
