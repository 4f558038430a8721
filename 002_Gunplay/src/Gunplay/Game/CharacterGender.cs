namespace Gunplay.Game
{
    /// <summary>
    /// 角色可選用性別。
    /// </summary>
    public enum CharacterGender
    {
        /// <summary>
        /// 女性角色。
        /// </summary>
        FEMALE = 0,
        /// <summary>
        /// 男性角色。
        /// </summary>
        MALE = 1
    }
}
