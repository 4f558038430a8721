namespace EvtaRio.Library
{
    /// <summary>
    /// 軸向。
    /// </summary>
    public enum AxisType
    {
        /// <summary>
        /// 水平方向。
        /// </summary>
        HORIZONTAL,
        /// <summary>
        /// 垂直方向。
        /// </summary>
        VERTICAL,
    }
}
