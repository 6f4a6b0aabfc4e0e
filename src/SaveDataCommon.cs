/*
 * Groups the common save data: user name, option settings and boss option, each set to an empty or
 * new value on construction.
 */
using UnityEngine;

public class SaveDataCommon
{
    public string mUserName;                            //ユーザー名未使用
    public SaveDataOption mDataOption;                    //オプションのデータ
    public BossOption mBossOption;                      //ボスを出現させるかの管理

    public SaveDataCommon()
    {
        mUserName = "";
        mDataOption = new SaveDataOption();
        mBossOption = new BossOption();
    }
}
