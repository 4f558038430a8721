/*
 * Downloads the files in patchState.PatchList one at a time into the StaticPatch folder under
 * persistentDataPath. ResCount advances only after a file is written, and for zip files only after
 * extraction. When all are done, it copies the current patch list over the old one and moves to
 * PATCH_DATA_INIT. Control passes through callbacks: DownloadNextFile starts a request,
 * DownloadSuccess or DownloadFail resume the chain, and ExtractZipDone resumes it after
 * extraction. The progress bar shows ResCount over the list length.
 */
using System.IO;
using UnityEngine;

namespace Gunplay.Patch
{
    public class DownloadFiles : PatchBaseState
    {
        private System.Collections.Generic.List<JsonPatchFile.PatchInfo> PatchList;
        private bool HasError;
        /// <summary>
        /// Index of the file currently being fetched; the chain ends once it reaches
        /// PatchList.Count.
        /// </summary>
        private int ResCount;
        private string PatchFilename;
        internal FastZipAsync FastZipAsync;
        internal bool ExtractZip;
        internal string ZipFileName;

        public DownloadFiles(PatchState patchState) : base(patchState)
        {
        }

        public override void OnEnter()
        {
            PatchList = patchState.PatchList;

            if (PatchList.Count == 0)
            {
                // An empty list reports 1/1 to fill the bar instead of the 0/0 that
                // SetDownloadSchedule would divide.
                patchState.SetDownloadSchedule(1, 1);
                ChangeToNextState();                
                return;
            }

            patchState.SetDownloadSchedule(0, PatchList.Count);

            HasError = false;
            ResCount = 0;

            // One FastZipAsync component is added to the PatchState object per OnEnter and reused
            // for every zip in this run.
            FastZipAsync = patchState.gameObject.AddComponent<FastZipAsync>();
            FastZipAsync.CreateEmptyDirectories = true;

            DownloadNextFile();
        }

        public void DownloadNextFile()
        {
            if (ResCount < 0)
                return;

            if (ResCount >= PatchList.Count)
            {
                patchState.SetDownloadSchedule(PatchList.Count, PatchList.Count);

				Debug.Log ("downloading : Done ");

                string currentPath = string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, patchState.PathListFilename);
                string oldPath = string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, patchState.PathListOldFilename);

                // The old list is replaced only after every file has finished, so the next
                // comparison runs against a list whose files are all on disk. An interrupted run
                // keeps the previous old list and fetches the differing files again.
                File.Copy(currentPath, oldPath, true);

                ChangeToNextState();
                return;
            }

            string baseFolder = string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, patchState.StaticPatch);
            string localPath = string.Format("{0}/{1}/{2}", UnityEngine.Application.persistentDataPath, patchState.StaticPatch, PatchList[ResCount].filename);
            // A filename that resolves outside the patch folder, such as one containing "../", is
            // logged and skipped without downloading.
            if (!IsInsideFolder(baseFolder, localPath))
            {
                Debug.LogError("Invalid patch file name : " + PatchList[ResCount].filename);
                ResCount++;
                DownloadNextFile();
                return;
            }

            // Removes any existing local copy before the new download is written.
            patchState.PatchList[ResCount].DeleteFile(patchState.StaticPatch);
            PatchFilename = PatchList[ResCount].filename;

            Debug.Log ("downloading : " + PatchFilename);
            string remotePath = string.Format("{0}/{1}", patchState.FileserverIP, PatchFilename);

            CreateDirectory(localPath);
            patchState.DownloadFile(remotePath, localPath, DownloadSuccess, DownloadFail);
            // Progress counts files completed so far; starting the third of five files sets the
            // bar to 2/5 = 0.4.
            patchState.SetDownloadSchedule(ResCount, PatchList.Count);
        }

        public void DownloadSuccess()
        {
            Debug.Log("DownloadSuccess : " + PatchFilename);

            // Any name containing ".zip" is treated as an archive, and ResCount advances in
            // ExtractZipDone instead of here.
            if (PatchFilename.Contains(".zip"))
            {
                ExtractZipFile(PatchFilename);
                ExtractZip = true;
            }
            else
            {
                ResCount++;
                DownloadNextFile();
            }
        }

        public void DownloadFail()
        {
            Debug.LogError(string.Format("DownloadFail, download again {0}", PatchList[ResCount]));
            PatchList[ResCount].DeleteFile();
            // ResCount is not advanced, so the same file is requested again, and a file that keeps
            // failing keeps being retried.
            DownloadNextFile();
        }

        public void ExtractZipFile(string filename)
        {
            ZipFileName = string.Format("{0}/{1}/{2}", UnityEngine.Application.persistentDataPath, patchState.StaticPatch, filename);
            Debug.Log("Extract Zip : " + ZipFileName);

            string targetPath;
            // The zip extracts into its own folder inside the patch folder: "a/b.zip" extracts
            // into Static/a, and a bare "b.zip" extracts into Static.
            int pos = filename.LastIndexOf('/');
            if (pos != -1)
            {
                string midPath = filename.Substring(0, pos);
                targetPath = string.Format("{0}/{1}/{2}", UnityEngine.Application.persistentDataPath, patchState.StaticPatch, midPath);
                CreateDirectory(targetPath);
            }
            else
            {
                targetPath = string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, patchState.StaticPatch);
            }

            FastZipAsync.ExtractZip(ZipFileName, (targetPath), null, ExtractZipDone);
        }

        public void ExtractZipDone()
        {
            // 刪除zip，要不然判斷Crc會不對
            File.Delete(ZipFileName);
            ExtractZip = false;
            ResCount++;
            DownloadNextFile();
        }

        /// <summary>
        /// 檢查目錄是否存在，不存在則建立資料夾
        /// </summary>
        /// <param name="fullpath"></param>
        private void CreateDirectory(string fullpath)
        {
            // Creates the parent folder of a file path, meaning everything before the last '/'; a
            // path with no '/' is left alone.
            int pos = fullpath.LastIndexOf('/');
            if (pos == -1)
            {
                return;
            }

            string dir = fullpath.Substring(0, pos);
            if (Directory.Exists(dir))
            {
                return;
            }

            Directory.CreateDirectory(dir);
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                // Both paths are resolved, and the file must start with the folder plus a
                // separator, so a sibling such as "Static2" does not pass for "Static". Any path
                // error counts as outside.
                string fullFolder = Path.GetFullPath(folder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(fullFolder, System.StringComparison.Ordinal);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        private void ChangeToNextState()
        {
            patchState.ChangeState(PatchState.State.PATCH_DATA_INIT);
        }
    } // class DownloadFiles
}
