using UnityEngine;

/// <summary>
/// Values by key, kept through PlayerPrefs so that they survive a restart; each set is saved at once.
/// </summary>
public class GameEnginePlist
{
    public int getInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void setInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public bool getBool(string key, bool defaultValue)
    {
        return getInt(key, defaultValue ? 1 : 0) != 0;
    }

    public void setBool(string key, bool value)
    {
        setInt(key, value ? 1 : 0);
    }
}
