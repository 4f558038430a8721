/*
 * Extracts a zip file into a folder on a worker thread and calls back on the main thread when
 * done. A non-null file filter is a regular expression that a file's name must match to be
 * extracted. Entries that would land outside the target folder are skipped. A failed extraction
 * is logged, and the callback still runs.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

namespace Gunplay.Patch
{
    public class FastZipAsync : MonoBehaviour
    {
        public bool CreateEmptyDirectories;

        public void ExtractZip(string pZipFileName, string pTargetDirectory, string pFileFilter, Action pDoneCallback)
        {
            StartCoroutine(Extract(pZipFileName, pTargetDirectory, pFileFilter, pDoneCallback));
        }

        private IEnumerator Extract(string pZipFileName, string pTargetDirectory, string pFileFilter, Action pDoneCallback)
        {
            Task task = Task.Run(() => ExtractFiles(pZipFileName, pTargetDirectory, pFileFilter));
            while (!task.IsCompleted)
            {
                yield return null;
            }

            if (task.IsFaulted)
            {
                Debug.LogError(string.Format("Extract {0} failed: {1}", pZipFileName, task.Exception.GetBaseException().Message));
            }
            if (pDoneCallback != null)
            {
                pDoneCallback();
            }
        }

        private void ExtractFiles(string pZipFileName, string pTargetDirectory, string pFileFilter)
        {
            string root = Path.GetFullPath(pTargetDirectory).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            using (ZipArchive archive = ZipFile.OpenRead(pZipFileName))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string path = Path.GetFullPath(Path.Combine(root, entry.FullName));
                    if (!path.StartsWith(root, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        if (CreateEmptyDirectories)
                        {
                            Directory.CreateDirectory(path);
                        }
                        continue;
                    }

                    if (pFileFilter == null || Regex.IsMatch(entry.Name, pFileFilter))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        entry.ExtractToFile(path, true);
                    }
                }
            }
        }
    }
}
