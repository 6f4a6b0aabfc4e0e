/*
 * Static access points to scene manager components, all assigned by Init through lookups by
 * GameObject name, so every property stays null until Init has run. Init also calls
 * InitFadeManager and ResultManager.Hide, so calling it again repeats those side effects.
 */
using UnityEngine;

public static class CommonManager
{
    public static ObjectManager mObjectManager { get; private set; }
    public static MaskManager mMaskManager { get; private set; }

    public static ArrowButtonManager mArrowButtonManager { get; private set; }

    public static FadeManager mFadeManager { get; private set; }

    public static ResultManager mResultManager { get; private set; }

    public static TimeManager mTimeManager { get; private set; }

    public static BossEffectManager mBossEffectManager { get; private set; }


    public static EquipInfoManager mEquipInfoManager { get; private set; }


   
    public static void Init()
    {
        // GameObject.Find returns only active objects; a missing name gives null and the
        // GetComponent call then throws NullReferenceException.
        GameObject objectManager = GameObject.Find("ObjectManager");
        mObjectManager = objectManager.GetComponent<ObjectManager>();
        // ObjectManager and MaskManager are two components on the same GameObject, which is found
        // once.
        mMaskManager = objectManager.GetComponent<MaskManager>();

        mArrowButtonManager = GameObject.Find("ArrowButtonManager").GetComponent<ArrowButtonManager>();

        mFadeManager = GameObject.Find("UIManager").GetComponent<FadeManager>();
        mFadeManager.InitFadeManager();

        mResultManager = GameObject.Find("ResultManager").GetComponent<ResultManager>();
        mResultManager.Hide();

        mTimeManager = GameObject.Find("TimeManager").GetComponent<TimeManager>();

        Transform canvasParent = GameObject.Find("GameCanvas").transform;
        // Transform.Find searches the children of GameCanvas by name and, unlike GameObject.Find,
        // also returns inactive children.
        mBossEffectManager = canvasParent.Find("BossEffectUI").GetComponent<BossEffectManager>();
        mEquipInfoManager = canvasParent.Find("EquipInfoWindowArea").GetComponent<EquipInfoManager>();
    }
}
