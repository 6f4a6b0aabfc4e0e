/// <summary>
/// 移動速度 (Slow recovers half the action points each turn)
/// </summary>
public enum MoveSpeed
{
    Norml,
    Slow,
}
