namespace Gunplay.DataTransferObject
{
    /// <summary>
    /// 購買項目類型
    /// </summary>
    public enum GoodsType
    {
        /// <summary>
        /// see also 貨幣
        /// </summary>
        COIN = 0,
        /// <summary>
        /// see also 各類陣營活動效果增幅道具
        /// </summary>
        BATTLEFIELD = 1,
        /// <summary>
        /// see also 角色
        /// </summary>
        CHARACTER = 2,
        /// <summary>
        /// see also 裝備：武器
        /// </summary>
        WEAPON = 3,
        /// <summary>
        /// see also 裝備：夥伴
        /// </summary>
        EQUIP = 4,
        /// <summary>
        /// see also 材料
        /// </summary>
        MATERIAL = 5,
    }
}
