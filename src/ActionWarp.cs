/*
 * Asset that creates a warp process with its destination kind and with whether the warped
 * character turns toward the player.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "SpActionWarp")]
[System.Serializable]
public class ActionWarp : Action
{
    [SerializeField, Header("ワープ先")]
    private Common.WarpDest mWarpDest;
    [SerializeField, Header("プレイヤーのいる方向を向く")]
    private bool mIsFacePlayer;

    override public ActionProcess GetActionProcess()
    {
        return new ActionProcessWarp(mWarpDest, mIsFacePlayer);
    }
}
