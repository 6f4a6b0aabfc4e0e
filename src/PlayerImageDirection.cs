/// <summary>
/// プレイヤー画像の向き
/// </summary>
public enum PlayerImageDirection
{
    Right,
    Left,
}
