/*
 * Keeps an unrounded position for game logic while drawing the object at that position rounded to
 * whole units.
 */
using UnityEngine;

public class ObjectBase : MonoBehaviour
{
    //表示位置は小数点以下を丸めた座標にする。
    private Vector3 mOriginalpos;   //DungeonSquareManager.setObjectposで保存している座標に一致する

    public void SetPosition(Vector3 pos)
    {
        mOriginalpos = pos;
        gameObject.transform.localPosition = new Vector3(Mathf.RoundToInt(mOriginalpos.x), Mathf.RoundToInt(mOriginalpos.y), Mathf.RoundToInt(mOriginalpos.z));
    }
    public Vector3 GetOriginalPos()
    {
        return mOriginalpos;
    }
}
