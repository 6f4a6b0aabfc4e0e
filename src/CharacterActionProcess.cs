/// <summary>
/// キャラクターの行動一連の処理
/// Up to Wait the move animation may return to idle; Move and Action are still running.
/// </summary>
public enum CharacterActionProcess
{
    None,
    End,
    Wait,
    Move,
    Action,
}
