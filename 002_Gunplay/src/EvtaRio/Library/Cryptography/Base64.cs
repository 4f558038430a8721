/*
 * A reversible ICryptographer using Base64 over UTF-8 bytes; for example, "hi" encodes to "aGk="
 * and decodes back to "hi".
 */
using System.Text;

namespace EvtaRio.Library.Cryptography
{
    public class Base64 : ICryptographer
    {
        public string Encode(string pPlainText)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(pPlainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        public string Decode(string pEncodedData)
        {
            // Input that is not valid Base64 makes FromBase64String throw a FormatException.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(pEncodedData);
            return Encoding.UTF8.GetString(encodedDataAsBytes);
        }
    }
}
