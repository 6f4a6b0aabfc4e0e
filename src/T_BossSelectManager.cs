/*
 * Lets the player choose which bosses can appear. Init builds one line per entry in
 * Common.mBossIds, pre-checks the bosses stored in OptionData, and places the OK button under the
 * last line. UpdateProcess flips the boss button whose id T_InputManager recorded. On GameStart it
 * saves the checked bosses, but only if at least one is checked. A background tap leaves without
 * saving. CheckOk hides the OK button whenever no boss is checked. Hide destroys the lines and
 * hides the text window and OK button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



/// <summary>
/// ボス選択
/// </summary>
public class T_BossSelectManager : MonoBehaviour
{
    /// <summary>テキストウィンドウ</summary>
    [SerializeField] Image mImgTextWindow;

    /// <summary>ボス選択ライン</summary>
    [SerializeField] GameObject mPrefabBossLine;

    /// <summary>
    /// OKボタン
    /// </summary>
    [SerializeField]
    private Image mImageButtonOkBG;

    /// <summary>インスタンス管理リスト</summary>
    List<GameObject> mPrefabList = new List<GameObject>();

    /// <summary>
    /// OKチェック
    /// </summary>
    private void CheckOk()
    {
        // The OK button is shown only if at least one line's boss button is on.
        bool displayFlg = false;
        for (int i = 0; i < mPrefabList.Count; i++)
        {
            // Each line prefab must have a child named "Button" carrying T_ButtonBoss.
            if (mPrefabList[i].transform.Find("Button").GetComponent<T_ButtonBoss>().mIsActive)
            {
                displayFlg = true;
                break;
            }
        }
        mImageButtonOkBG.gameObject.SetActive(displayFlg);
    }

    /// <summary>
    /// ボス選択終了
    /// </summary>
    public void Hide()
    {
        // Destroys all lines and clears the list, so a later Init starts from an empty list.
        for (int i = 0; i < mPrefabList.Count; i++)
        {
            Destroy(mPrefabList[i]);
        }
        mPrefabList.Clear();

        mImgTextWindow.gameObject.SetActive(false);

        mImageButtonOkBG.gameObject.SetActive(false);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        Color color = OptionData.GetWindowColor();
        mImgTextWindow.color = color;
        mImgTextWindow.gameObject.SetActive(true);

        // Lines are stacked downward from -250. With 100-high lines and 3 bosses they sit at -250,
        // -365 and -480, and OK goes to -595.
        int posY = -250;
        for (int i = 0; i < Common.mBossIds.Count; i++)
        {
            var enemyId = Common.mBossIds[i];
            var instance = Instantiate(mPrefabBossLine);
            instance.transform.SetParent(transform, false);
            instance.GetComponent<Image>().color = color;
            instance.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, posY);
            // The step is the line height plus a 15-unit gap, read after the line is parented.
            posY -= (int)instance.GetComponent<RectTransform>().rect.height + 15;

            T_ButtonBoss bossButton = instance.transform.Find("Button").GetComponent<T_ButtonBoss>();
            bossButton.SetBossId(enemyId);
            // Starts checked only if the boss is already in the saved list.
            bossButton.SetActiveFlg(OptionData.mBossIdList.Contains(enemyId));

            
            instance.transform.Find("BossIcon").GetComponent<Image>().sprite = DataBaseManager.mIconDatabase.GetBossIcon(enemyId);
            instance.transform.Find("TextBossName").GetComponent<Text>().text = DataBaseManager.mEnemyDataBase.GetEnemyData(enemyId).GetEnemyName();

            mPrefabList.Add(instance);
        }

        // posY already points one step below the last line, so the OK button sits directly under
        // the list.
        mImageButtonOkBG.rectTransform.anchoredPosition = new Vector2(0, posY);
        mImageButtonOkBG.color = color;
        mImageButtonOkBG.gameObject.SetActive(true);

        // Hides OK again if no saved boss is checked.
        CheckOk();
    }

    /// <summary>
    /// 処理進行
    /// </summary>
    public void UpdateProcess()
    {
        var id = T_InputManager.GetInputButtonId();

        if (id == Common.T_BUTTON_ID.Boss)
        {
            SoundManager.PlaySE(Common.SE_Id.Select);

            // ボスON/OFF切り替え
            for (int i = 0; i < mPrefabList.Count; i++)
            {
                T_ButtonBoss button = mPrefabList[i].transform.Find("Button").GetComponent<T_ButtonBoss>();
                // The boss id is recorded by T_ButtonBoss on pointer down, before the button press
                // reaches this method.
                if (button.mBossId == T_InputManager.mBossId)
                {
                    button.SetActiveFlg(!button.mIsActive);
                    CheckOk();
                    break;
                }
            }
        }
        else if (id == Common.T_BUTTON_ID.GameStart)
        {
            SoundManager.PlaySE(Common.SE_Id.WindowOpen);
            List<Common.EnemyId> list = new List<Common.EnemyId>();
            for (int i = 0; i < mPrefabList.Count; i++)
            {
                T_ButtonBoss button = mPrefabList[i].transform.Find("Button").GetComponent<T_ButtonBoss>();
                if (button.mIsActive)
                {
                    list.Add(button.mBossId);
                }
            }
            // With nothing checked, nothing is saved and the screen stays open.
            if (list.Count > 0)
            {
                // OKボタンが押されたら、ボスリスト更新

                // データ変更を保存
                OptionData.SetBossList(list);
                // The list goes into OptionData and is written out with the common save.
                SaveManager.Save(Common.SaveId.Common);
                Hide();
                TitleProcess.SetProcess(Common.TITLE_PROCESS.None);
                TitleSceneManager.InitDisplayContents();
                // Confirms the save with a message that lasts two seconds.
                T_CommonManager.mMessageWindowManager.DisplayMessage("ボス出現データを保存しました。", 2.0f);
            }
        }
        else if (id == Common.T_BUTTON_ID.BackGround)
        {
            // 画面クリックで戻る
            SoundManager.PlaySE(Common.SE_Id.Cancel);
            // Leaves without saving: the on/off changes are lost with the destroyed lines.
            Hide();
            TitleProcess.SetProcess(Common.TITLE_PROCESS.StageSelect);
            T_StageSelectManager.Display();
        }

    }
}
