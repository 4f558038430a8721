namespace JALVEDOR.Library
{
    /// <summary>
    /// 狀態機狀態介面。
    /// </summary>
    public interface IState
    {
        /// <summary>
        /// 當進入狀態時。
        /// </summary>
        void OnEnter();

        /// <summary>
        /// 當處理狀態時。
        /// </summary>
        void OnProcess();

        /// <summary>
        /// 當離開狀態時。
        /// </summary>
        void OnExit();

        /// <summary>
        /// 處理清理收尾工作。
        /// </summary>
        void Dispose();
    }
}
