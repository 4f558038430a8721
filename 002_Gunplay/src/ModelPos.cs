/// <summary>
/// Positions on a model chosen by name: root, muzzle, chest, head.
/// </summary>
public enum ModelPos {
    Root,
    Muzzle,
    Chest,
    Head
}
