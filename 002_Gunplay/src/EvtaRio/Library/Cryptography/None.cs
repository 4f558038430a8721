/*
 * An ICryptographer whose Encode and Decode both return their input unchanged, used for the NONE
 * setting.
 */
namespace EvtaRio.Library.Cryptography
{
    public class None : ICryptographer
    {
        public string Encode(string pPlainText)
        {
            return pPlainText;
        }

        public string Decode(string pEncodedData)
        {
            return pEncodedData;
        }
    }
}
