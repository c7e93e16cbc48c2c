using UnityEngine;

public class TitleView : MonoBehaviour
{
    public UILabel uLabelGold;

    public void viewGoldUI()
    {
        uLabelGold.text = MonoSingleton<PlayerPrefsManager>.Instance.getPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.PREFS_GOLD).ToString();
    }
}
