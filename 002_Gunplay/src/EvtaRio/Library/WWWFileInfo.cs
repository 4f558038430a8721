/*
 * A file received by WWWHandler: its bytes, their count and the bytes read as UTF-8 text.
 */
using System.Text;

namespace EvtaRio.Library
{
    public class WWWFileInfo
    {
        public WWWFileInfo(byte[] pBytes)
        {
            Bytes = pBytes;
        }

        public byte[] Bytes { get; private set; }

        public int Size
        {
            get { return Bytes.Length; }
        }

        public string Text
        {
            get { return Encoding.UTF8.GetString(Bytes); }
        }
    }
}
