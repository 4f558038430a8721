/*
 * IFileIO over one text file under persistentDataPath/<folder>/<file name>. Each call reads or
 * writes the whole file and then runs its callback; a file not written yet reads as an empty
 * string. No file handle stays open between calls.
 */
using System;
using System.IO;
using UnityEngine;

namespace EvtaRio.Library
{
    public class AsyncFileIO : IFileIO
    {
        private string filePath;

        public AsyncFileIO(string pFolder, string pFileName)
        {
            filePath = Path.Combine(Application.persistentDataPath, pFolder, pFileName);
        }

        public void Read(Action<string> pDoneCallback)
        {
            string content = File.Exists(filePath) ? File.ReadAllText(filePath) : string.Empty;
            pDoneCallback?.Invoke(content);
        }

        public void Write(string pContent, Action pDoneCallback)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, pContent);
            pDoneCallback?.Invoke();
        }

        public void Close()
        {
        }
    }
}
