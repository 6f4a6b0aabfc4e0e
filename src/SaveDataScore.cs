/*
 * Holds a list of saved score records, empty when constructed.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveDataScore
{
    [SerializeField]
    public List<SaveScore> mScoreDatas;

    public SaveDataScore()
    {
        mScoreDatas = new List<SaveScore>();
    }
}
