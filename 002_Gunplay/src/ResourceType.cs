/// <summary>
/// Resource ids leave gaps before 10, 20 and 100; None is 255, the largest value a byte holds.
/// </summary>
public enum ResourceType
{
    Coin = 0,  // ——金币
    Diamond,  // ——钻石
    Exp, //  ——经验
    MATERIAL = 10,    //  ——材料
    CHARACTER = 20,    //  ——人物
    Score = 100,  // ——分数
    None = 255
}
