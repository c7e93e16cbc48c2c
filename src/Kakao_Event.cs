/*
 * Rewards opening a channel page once. The "yes" button sets kakaoYellowFlag and opens the page.
 * On the next resume with the flag set, the coroutine waits 0.2 seconds, passes 300 to
 * setPrefsGold, sets KAKAO_YELLOW_KEY and calls checkBtn.
 */
using UnityEngine;
using System.Collections;

public class Kakao_Event : EventManager
{
    public GameObject gObjBlck;

    bool kakaoYellowFlag;

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
            if (kakaoYellowFlag)
            {
                // The flag is cleared before the coroutine starts, so later resumes without a new
                // click give nothing.
                kakaoYellowFlag = false;
                StartCoroutine(DelayGivePopup());
            }
        }
    }

    void OnEnable()
    {
        checkBtn();
    }

    public void checkBtn()
    {
        string eventKey = MonoSingleton<PlayerPrefsManager>.Instance.KAKAO_YELLOW_KEY;
        // Once this key is true, gObjBlck is activated on every enable, and nothing here
        // deactivates it.
        if (MonoSingleton<PlayerPrefsManager>.Instance.getPrefsBoolean(eventKey))
        {
            gObjBlck.SetActive(true);
        }
    }

    public override void OnClick(GameObject gui)
    {
        MonoSingleton<Main>.Instance.playSingleffect("e_button");
        if ("yes".Equals(gui.name))
        {
            kakaoYellowFlag = true;
            Application.OpenURL("https://channel.example/@studio");
        }
    }

    IEnumerator DelayGivePopup()
    {
        yield return new WaitForSeconds(0.2f);
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(300);
        MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(MonoSingleton<PlayerPrefsManager>.Instance.KAKAO_YELLOW_KEY, true);
        checkBtn();
    }
}
