/*
 * Asynchronous file access contract. Read delivers the content to a string callback, Write takes a
 * string and signals completion through a parameterless callback, and Close ends the connection.
 */
using System;

namespace EvtaRio.Library
{
    public interface IFileIO
    {
        /// <summary>
        /// 以非同步方式讀取二進位資料。
        /// </summary>
        /// <param name="pDoneCallback">已完成讀取處理</param>
        void Read(Action<string> pDoneCallback);

        /// <summary>
        /// 以非同步方式寫入二進位資料。
        /// </summary>
        /// <param name="pContent">寫入內容</param>
        /// <param name="pDoneCallback">已完成寫入處理</param>
        void Write(string pContent, Action pDoneCallback);

        /// <summary>
        /// 關閉檔案連線。
        /// </summary>
        void Close();
    }
}
