/*
 * Saves and loads PlayerData as JSON in data.rxr under the persistent data path. LoadData does not
 * throw for a missing or unreadable file. Instead it falls back to defaults: score 0, first-time
 * true, sound on and ads allowed.
 */
using UnityEngine;
using System.IO;

public static class DataManager
{
    public static void SaveData(PlayerData pd)
    {
        File.WriteAllText(Application.persistentDataPath + "/data.rxr", JsonUtility.ToJson(pd));
    }

    public static PlayerData LoadData()
    {
        if(File.Exists(Application.persistentDataPath + "/data.rxr"))
        {
            PlayerData data = new PlayerData(0, true, true, false);
            try
            {
                // FromJsonOverwrite fills an object built with defaults, so any field absent from
                // the file keeps its default.
                JsonUtility.FromJsonOverwrite(File.ReadAllText(Application.persistentDataPath + "/data.rxr"), data);
            }
            catch (System.Exception)
            {
                Debug.LogError("File could not be read");
                data = new PlayerData(0, true, true, false);
            }

            return data;
        }
        else
        {
            Debug.LogError("File does not exist");
            return new PlayerData(0,true, true,false);
        }
    }
}

/// <summary>
/// Serializable so JsonUtility writes its public fields.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int bestScore = 0;
    public bool isFirstTime = true;
    public bool soundValue;
    public bool noAds = false;

    public PlayerData(int cbestScore, bool cisFirstTime, bool csoundValue, bool cnoAds)
    {
        bestScore = cbestScore;
        isFirstTime = cisFirstTime;
        soundValue = csoundValue;
        noAds = cnoAds;

    }
}
