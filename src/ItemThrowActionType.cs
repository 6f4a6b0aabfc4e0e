/// <summary>
/// 投げたアイテムが当たった時の行動。Throw is plain throw damage; the others are looked up in
/// ItemThrowDatabase.
/// </summary>
public enum ItemThrowActionType
{
    None,
    Throw,
    Pain,
    Sleep,
    Warp,
    BlowOff,
    Slow,
    Seal,
}
