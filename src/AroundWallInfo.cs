/// <summary>
/// 床パーツの周囲の状態（F_ 床、W_ 水）
/// Ver: wall or water above/below, Hor: left/right, Nan: only diagonal, All: all three.
/// </summary>
public enum AroundWallInfo
{
    F_None,
    F_All_Wall,
    F_Ver_Wall,
    F_Hor_Wall,
    F_Nan_Wall,
    F_Ver_Wall_Hor_Water,
    F_Hor_Wall_Ver_Water,
    F_Nan_Wall_Ver_Water,
    F_Nan_Wall_Hor_Water,
    F_Nan_Wall_VH_Water,
    F_All_Water,
    F_Ver_Water,
    F_Hor_Water,
    F_Nan_Water,
    W_None,
    W_All_Wall,
    W_Ver_Wall,
    W_Hor_Wall,
    W_Nan_Wall,
}
