namespace Gunplay.Game
{
    /// <summary>
    /// 組隊 當前隊伍總積分資料
    /// </summary>
    public class CampTotalBattlefieldEffectData
    {
        /// <summary>
        /// 隊伍
        /// </summary>
        public byte Camp;
        /// <summary>
        /// 總獲得分數
        /// </summary>
        public float TotalScore;
        /// <summary>
        /// 總獲得金幣
        /// </summary>
        public float TotalCoin;
        /// <summary>
        /// 總獲得經驗
        /// </summary>
        public float TotalExp;
        /// <summary>
        /// 隊伍ATK
        /// </summary>
        public float TotalATK;
        /// <summary>
        /// 隊伍MaxHP
        /// </summary>
        public float TotalMaxHP;
    }
}
