/*
 * Static wrapper that forwards damage and recovery number popups and canvas lookups to the
 * DamageUIManager on the scene object named "UIManager". That object is looked up once, on first
 * use of the class.
 */
using UnityEngine;

public static class UIManager
{
    static DamageUIManager                      mDamageUIManager;
    
    // 最初に呼ばれる
    static UIManager()
    {
        // The object named "UIManager" must exist in the scene when the class is first used.
        mDamageUIManager = GameObject.Find("UIManager").GetComponent<DamageUIManager>();
    }

    // ダメージ表示
    public static void CreateDamageText(Vector3 pos, int damage)
    {
        mDamageUIManager.CreateDamageText(pos, damage);
    }

    // 回復量表示
    public static void CreateRecoverText(Vector3 pos, int value)
    {
        mDamageUIManager.CreateRecoverText(pos, value);
    }

    public static RectTransform GetCanvasRectTransform()
    {
        return mDamageUIManager.GetCanvasRectTransform();
    }
}
