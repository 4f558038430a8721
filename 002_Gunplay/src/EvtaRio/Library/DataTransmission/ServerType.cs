namespace EvtaRio.Library.DataTransmission
{
    /// <summary>
    /// 伺服器類型。
    /// </summary>
    public enum ServerType
    {
        /// <summary>
        /// 登入伺服器。
        /// </summary>
        LOGIN,
        /// <summary>
        /// 計費伺服器。
        /// </summary>
        BILLING,
        /// <summary>
        /// 管理伺服器。
        /// </summary>
        MASTER,
        /// <summary>
        /// 調度器伺服器。
        /// </summary>
        SCHEDULER,
    }
}
