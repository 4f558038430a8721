/// <summary>
/// Mode ids are pinned to 0 and 1, so stored values stay stable.
/// </summary>
public enum OperatorsType {
    SELF = 0,   // ————默认
    MAGNET_GAME = 1,    // ————磁吸游戏 磁铁吸炸弹
}
