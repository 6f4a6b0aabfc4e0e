/*
 * Defines a serializable score record and its timestamp, which is stored as plain int fields so it
 * serializes along with the record.
 */
using UnityEngine;

[System.Serializable]
public class SaveScore
{
    public int mScore;
    public int mPlayTime;
    public string mResultText;
    public MyDateTime mDateTime;
}

[System.Serializable]
public class MyDateTime      //セーブするときはシリアライズ化できる。
{   //管理するときはシリアライズ解除した状態とする。
    public int year;
    public int month;
    public int day;
    public int hour;
    public int minute;

    /// <summary>
    /// Only year through minute are copied; seconds and below are dropped.
    /// </summary>
    public MyDateTime(System.DateTime dateTime)
    {
        year = dateTime.Year;
        month = dateTime.Month;
        day = dateTime.Day;
        hour = dateTime.Hour;
        minute = dateTime.Minute;
    }

    public string GetTimeString()
    {
        // Month, day, hour and minute are padded to two digits, so month 3 and minute 4 print as
        // 03 and 04. The year is written unpadded.
        return year + "/" + month.ToString("D2") + "/" + day.ToString("D2") + " " + hour.ToString("D2") + ":" + minute.ToString("D2");
    }
}
