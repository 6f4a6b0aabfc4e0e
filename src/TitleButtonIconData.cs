/*
 * Serializable pair of a title-screen button id and its icon sprite, searched by
 * IconDatabase.GetTitleButtonIcon.
 */
using UnityEngine;
using static Common;

[System.Serializable]
public class TitleButtonIconData
{
    [SerializeField] private T_BUTTON_ID mButtonId;
    [SerializeField] private Sprite mImgIcon;

    public T_BUTTON_ID GetButtonId() { return mButtonId; }
    public Sprite GetIcon() { return mImgIcon; }
}
