namespace EvtaRio.Library.Cryptography
{
    /// <summary>
    /// 編碼加解密器介面。
    /// </summary>
    public interface ICryptographer
    {
        /// <summary>
        /// 編碼。
        /// </summary>
        /// <param name="pPlainText">純文字</param>
        /// <returns>編碼後文字</returns>
        string Encode(string pPlainText);

        /// <summary>
        /// 解碼。
        /// </summary>
        /// <param name="pEncodedData">編碼後文字</param>
        /// <returns>純文字</returns>
        string Decode(string pEncodedData);
    }
}
