namespace EvtaRio.Library.DataTransmission
{
    /// <summary>
    /// 傳輸模型。
    /// </summary>
    public enum TransmissionMode
    {
        /// <summary>
        /// 傳送至互聯網。
        /// </summary>
        TO_INTERNET,
        /// <summary>
        /// 傳送至本機模擬伺服器。
        /// </summary>
        TO_LOCAL_EMULATOR,
    }
}
