/*
 * Holds a serializable list of enemy ids, empty on construction.
 */
using System.Collections.Generic;

[System.Serializable]
public class BossOption
{
    public List<Common.EnemyId> mActiveBossIdList;

    public BossOption()
    {
        mActiveBossIdList = new List<Common.EnemyId>();
    }
}
