/// <summary>
/// Holds option settings for saving. The constructor sets mExistData to false, and every int
/// setting stays zero until assigned.
/// </summary>
[System.Serializable]
public class SaveDataOption
{
    public bool mExistData;             //データがあるかどうか
    public int mWindowColorR;           //タイトルウィンドウ色　赤
    public int mWindowColorG;           //緑
    public int mWindowColorB;           //青
    public int mVolumeBGM;              //BGMの音量
    public int mVolumeSE;               //SEの音量
    public int mSpeedGame;              //ゲームのスピードを上下させる
    public int mSpeedSelectCursor;      //セレクトカーソルの速度
    public int mMapBackGround;           //マップの背景色
    public int mDisplayEquip;           //装備欄を常に表示するかどうか

    public SaveDataOption()
    {
        mExistData = false;
    }
}
