namespace EvtaRio.Library.DataTransmission
{
    /// <summary>
    /// Http method 方法類型。
    /// </summary>
    public enum HTTPMethodType
    {
        /// <summary>
        /// GET method。
        /// </summary>
        GET,
        /// <summary>
        /// POST method。
        /// </summary>
        POST,
        /// <summary>
        /// PATCH method。
        /// </summary>
        PATCH,
    }
}
