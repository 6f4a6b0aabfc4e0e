using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 装備品を拾ったときに、今の装備と比べた値を少しの間表示する（オプションで表示有無を選ぶ）。
/// GameCanvas/EquipInfoWindowArea に付く。
/// </summary>
public class EquipInfoManager : MonoBehaviour
{
    [SerializeField]
    Text mTextEquipInfo;

    // 表示する秒数
    const float DisplayTime = 3.0f;

    /// <summary>
    /// Seconds left on screen; it starts at 0, so the area hides itself on its first frame.
    /// </summary>
    float mDisplayTime;

    /// <summary>
    /// Shows the picked-up weapon's attack or shield's defense next to the equipped one's.
    /// </summary>
    public void AddItemEquipment(Item item)
    {
        if (!OptionData.IsDisplayEquipInfo())
        {
            return;
        }
        EquipmentData data = item.GetEquipmentData();
        string text = DataBaseManager.mItemDatabase.GetItemData(item.mItemType, item.mItemId).GetItemNameColorCode(item.mProving) + "\n";
        if (item.mItemType == Common.ItemType.Weapon)
        {
            text += "攻撃力 " + PlayerEquipInfo.GetWeaponAttack() + " → " + data.mAttack;
        }
        else
        {
            text += "防御力 " + PlayerEquipInfo.GetShieldDefense() + " → " + data.mDefense;
        }
        mTextEquipInfo.text = text;
        mDisplayTime = DisplayTime;
        gameObject.SetActive(true);
    }

    void Update()
    {
        mDisplayTime -= Time.deltaTime;
        if (mDisplayTime <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
