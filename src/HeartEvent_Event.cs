/*
 * Runs the free-hearts panel, which offers one-time social rewards and repeatable ad rewards. Each
 * one-time reward is tracked by a boolean preference named from GOLD_EVENT and the item index, and
 * checkBtn locks items whose flag is set. A successful post through TwitterManager grants 300 once
 * for index 0. Opening the social page sets facebookFlag, and when the app resumes with that flag
 * set, DelayGivePopup grants 300 for index 1. Finished video ads grant 100 each and count toward
 * the same ten-view cap the heart shop uses, while the offerwall buttons only open the offerwalls.
 */
using UnityEngine;
using System.Collections;

public class HeartEvent_Event : EventManager
{
    public GameObject[] items;
    public UILabel uLabelHeartTxt;
    public UILabel uLabelVideoAdCount;
    public GameObject mVideoAdLockObj;

    public GameObject[] hideADObject;

    bool facebookFlag = false;
    static bool IsTwitterAuthenticated = false;
    bool isPosting = false;

    void OnEnable()
    {
        // checkBtn only ever activates locks, so an item stays unlocked until its flag is set.
        checkBtn();
        CheckVideoAdCount();

        //트위터 포스팅 성공시
        TwitterManager.Instance.OnTwitterPostSuccess += EventSucceed_Twitter;
        // Both handlers are removed in OnDisable, so posting and video rewards arrive only while
        // the panel is enabled.
        MonoSingleton<Day7GlobalVideoAdManager>.Instance.Day7VideoAdFinished += VideoAdsComplate;

        HideObject(hideADObject, true);
    }

    void OnDisable()
    {
        TwitterManager.Instance.OnTwitterPostSuccess -= EventSucceed_Twitter;
        MonoSingleton<Day7GlobalVideoAdManager>.Instance.Day7VideoAdFinished -= VideoAdsComplate;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
            // A resume after the page was opened counts as completing the social task. The flag is
            // cleared first so a second resume gives nothing.
            if (facebookFlag)
            {
                facebookFlag = false;
                StartCoroutine(DelayGivePopup(1));
            }
        }
    }

    public void checkBtn()
    {
        for (int i = 0; i < items.Length; i++)
        {
            string eventKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}", MonoSingleton<PlayerPrefsManager>.Instance.GOLD_EVENT, i).ToString();
            if (MonoSingleton<PlayerPrefsManager>.Instance.getPrefsBoolean(eventKey))
            {
                // Each item needs a child named "lock"; activating it marks that reward as already
                // claimed.
                items[i].transform.FindChild("lock").gameObject.SetActive(true);
            }
        }
    }

    public override void OnClick(GameObject gui)
    {
        MonoSingleton<Main>.Instance.playSingleffect("e_button");

        if ("take".Equals(gui.name))
        {
            // The product number comes from the parent's name after its first underscore. For
            // example, "item_0" selects the posting case and "item_1" the page case.
            int productNo = int.Parse(gui.transform.parent.name.Split('_')[1]);

            switch (productNo)
            {
                //twitter
                case 0:
                    string backlink_0 = string.Empty;
                    // "KR" and "JP" share the "jp" image. Any language not listed leaves the
                    // suffix empty, so the path ends in "social_img_".
                    if ("KR".Equals(Localization.language) || "JP".Equals(Localization.language))
                    {
                        backlink_0 = "jp";
                    }
                    else if ("TW".Equals(Localization.language))
                    {
                        backlink_0 = "tw";
                    }
                    else if ("CH".Equals(Localization.language))
                    {
                        backlink_0 = "ch";
                    }

                    string tempPath_0 = string.Format("Social/social_img_{0}", backlink_0);
                    Texture2D texture2d_0 = Resources.Load(tempPath_0) as Texture2D;

                    // The localized post text acts as a format string, with the localized download
                    // link filling its placeholder.
                    string message = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat(Localization.Get("HEART_EVENT_TWITTER_POST_MENT"), Localization.Get("DOWNLOAD-URL")).ToString();
                    TwitterManager.Instance.OnTwitterScreenShotPosting(message, texture2d_0);
                    break;
                //facebook
                case 1:
                    // Set before leaving the app so OnApplicationPause can grant the reward on
                    // return.
                    facebookFlag = true;
                    string url_1 = "https://social.example/studio";
                    if("TW".Equals(Localization.language))
                    {
                        url_1 = "https://social.example/studio-tw";
                    }
                    else if("CH".Equals(Localization.language))
                    {
                        url_1 = "https://social.example/studio-us";
                    }
                    Application.OpenURL(url_1);
                    break;
            }
        }
        else if ("free1".Equals(gui.name))
        {
            //offerwall tapjoy
            BecomeAds.BecomeOfferwallAds.Instance.ShowOfferwallTapjoy();
        }
        else if ("free2".Equals(gui.name))
        {
            //Video Ads
            MonoSingleton<Day7GlobalVideoAdManager>.Instance.ShowVideoAd();
        }
        else if ("free3".Equals(gui.name))
        {
            //offerwall Ad-Popcorn
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
        }
    }

    /// <summary>
    /// keyNo selects which GOLD_EVENT flag is set, and the only shown caller passes 1. The reward
    /// follows a 0.2 second wait after resume, then the heart label and locks are refreshed.
    /// </summary>
    IEnumerator DelayGivePopup(int keyNo)
    {
        yield return new WaitForSeconds(0.2f);
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(300);
        MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
        string eventKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}", MonoSingleton<PlayerPrefsManager>.Instance.GOLD_EVENT, keyNo).ToString();
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(eventKey, true);

        setHeart();
        checkBtn();

        string strKey = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART"));
        string popupString = string.Format(strKey, 300);
        
        iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString);
    }

    public void setHeart()
    {
        int _value = PlayerPrefs.GetInt(MonoSingleton<PlayerPrefsManager>.Instance.PREFS_GOLD);
        uLabelHeartTxt.text = _value.ToString();
    }

    void EventSucceed_Twitter()
    {
        string eventKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}", MonoSingleton<PlayerPrefsManager>.Instance.GOLD_EVENT, 0).ToString();
        // A set flag means the reward was already given, so a repeat post only shows the
        // GET_HEART_FAIL notice.
        if (!MonoSingleton<PlayerPrefsManager>.Instance.getPrefsBoolean(eventKey))
        {
            MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(300);
            MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
            MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(eventKey, true);
            checkBtn();
            setHeart();

            string strKey = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART"));
            string popupString = string.Format(strKey, 300);

            iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString);
        }
        else
        {
            string popupString = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART_FAIL"));
       
                iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString);
        }

    }

    void CheckVideoAdCount()
    {
        int videoAdCount = MonoSingleton<PlayerPrefsManager>.Instance.getPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.VIDEOAD_COUNT_KEY);
        Debug.Log("count : " + videoAdCount);
        // This is the same cap as the heart shop. Below 10 it shows progress such as "(4/10)"; at
        // 10 or more only the lock is turned on.
        if (videoAdCount < 10)
        {
            mVideoAdLockObj.SetActive(false);
            uLabelVideoAdCount.text = string.Format("({0}/10)", videoAdCount);
        }
        else
        {
            mVideoAdLockObj.SetActive(true);
        }
    }

    private void VideoAdsComplate()
    {
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(100);
        MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
        setHeart();

        // Example: a count of 9 becomes 10 here, so the check right after turns the lock on.
        int videoAdCount = MonoSingleton<PlayerPrefsManager>.Instance.getPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.VIDEOAD_COUNT_KEY) + 1;
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.VIDEOAD_COUNT_KEY, videoAdCount);
        CheckVideoAdCount();

        string strKey = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART"));
        string popupString = string.Format(strKey, 100);

        iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString);
    }

    //GMO OfferWall HEART SUCCESS
    void OnGMOSuccess()
    {
        // Unlike the social rewards, this grant of 300 sets no flag, so it repeats on each call.
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(300);
        MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
        setHeart();

        string strKey = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART"));
        string popupString = string.Format(strKey, 300);

        iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString);
    }

    void HideObject(GameObject[] _obj, bool flag)
    {
        for (int i = 0; i < _obj.Length; i++)
        {
            _obj[i].SetActive(flag);
        }
    }
}
