using UnityEngine;

public class PlayerPrefsManager : MonoSingleton<PlayerPrefsManager>
{
    public string PREFS_GOLD = "PREFS_GOLD";
    public string VIDEOAD_COUNT_KEY = "VIDEOAD_COUNT_KEY";
    public string COUPON_USER = "COUPON_USER";
    public string GIRL_ITEM = "GIRL_ITEM";
    public string GIRL_ITEM_ON = "GIRL_ITEM_ON";
    public string LOOK_CHARM_SCORE = "LOOK_CHARM_SCORE";
    public string GOLD_EVENT = "GOLD_EVENT";
    public string KAKAO_YELLOW_KEY = "KAKAO_YELLOW_KEY";
    public string AD_NOT_SHOW = "AD_NOT_SHOW";
    public string MAGIC_TEST = "MAGIC_TEST";

    /// <summary>
    /// Adds the amount to the stored gold.
    /// </summary>
    public void setPrefsGold(int amount)
    {
        setPrefsInt(PREFS_GOLD, getPrefsInt(PREFS_GOLD) + amount);
    }

    public int getPrefsInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public void setPrefsInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public string getPrefsString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public void setPrefsString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public bool getPrefsBoolean(string key)
    {
        return PlayerPrefs.GetInt(key) == 1;
    }

    public void setPrefsBoolean(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
