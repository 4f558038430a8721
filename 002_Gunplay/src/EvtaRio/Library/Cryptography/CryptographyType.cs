namespace EvtaRio.Library.Cryptography
{
    /// <summary>
    /// 編碼加密類型。
    /// </summary>
    public enum CryptographyType
    {
        /// <summary>
        /// 未使用任何加密。
        /// </summary>
        NONE,
        /// <summary>
        /// 只使用 Base 64 加密。
        /// </summary>
        BASE_64,
    }
}
