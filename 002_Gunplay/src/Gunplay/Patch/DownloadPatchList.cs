/*
 * Fetches the server's patch list, writes it under persistentDataPath and picks the files to
 * download. With EnableCompare it loads the old and new lists and keeps only entries that are new
 * or differ from the old list; otherwise it takes every entry. The result goes into
 * patchState.PatchList before the switch to DOWNLOAD_FILES. A failed request shows the disconnect
 * dialog, which reruns OnEnter.
 */
using System.IO;
using EvtaRio.Library;


namespace Gunplay.Patch
{
    public class DownloadPatchList : PatchBaseState
    {
        private JsonPatchFile OldPatchFile;
        private JsonPatchFile NewPatchFile;


        public DownloadPatchList(PatchState patchState) : base(patchState)
        {
        }

        /// <summary>
        /// Client進入遊戲第一步，下載patch列表，並進行比對
        /// </summary>
        public override void OnEnter()
        {
            // 先下載Server的patchList.txt
            string patchlist_url = string.Format("{0}/{1}", patchState.FileserverIP, patchState.PathListFilename);
            MonoBehaviorSingleton<WWWHandler>.Instance.Connect(patchlist_url, (pResponseFile) =>
            {
                // 儲存本機最新的patch list
                var localpatchlist = UnityEngine.Application.persistentDataPath + "/" + patchState.PathListFilename;
                // Overwrites the current list file; the old list file is replaced by DownloadFiles
                // only after all downloads finish.
                File.WriteAllText(localpatchlist, pResponseFile.Text);

                if (patchState.EnableCompare)
                {
                    // -- 比較Server與Local的list有無差異    
                    OldPatchFile = new JsonPatchFile();
                    // If the old list file does not exist, LoadFile returns an empty manifest,
                    // every entry compares as changed, and everything is downloaded.
                    OldPatchFile = JsonPatchFile.LoadFile(string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, patchState.PathListOldFilename));

                    NewPatchFile = new JsonPatchFile();
                    NewPatchFile = JsonPatchFile.LoadFile(string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, patchState.PathListFilename));
                    NewPatchFile.Compare(OldPatchFile);

                    patchState.PatchList = NewPatchFile.listPatchList;
                }
                else
                {
                    NewPatchFile = new JsonPatchFile();
                    NewPatchFile = JsonPatchFile.LoadFile(string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, patchState.PathListFilename));

                    patchState.PatchList = NewPatchFile.listPatchInfo;
                }

                ChangeToNextState();
            },
            () =>
            {
                patchState.OpenDisconnectUI(OnEnter);
            });
        }

        private void ChangeToNextState()
        {
            patchState.ChangeState(PatchState.State.DOWNLOAD_FILES);
        }
    }
}
