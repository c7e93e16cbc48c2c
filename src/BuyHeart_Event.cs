/*
 * Drives the heart shop panel. On enable it shows the saved gold value as the heart count and the
 * video-ad progress, activates the hideADObject entries, and listens for gold changes and finished
 * video ads until it is disabled. Clicks are routed by button name to two offerwalls, the rewarded
 * video, or an in-app purchase indexed by the parent object's name. A finished video passes 100 to
 * setPrefsGold, refreshes the heart labels Main holds, and advances the saved ad count toward its
 * cap of ten.
 */
using UnityEngine;

public class BuyHeart_Event : EventManagerSingleTone<BuyHeart_Event>
{
    public UILabel uLabelHeartTxt;
    public UILabel uLabelVideoAdCount;
    public GameObject mVideoAdLockObj;

    public GameObject[] gObjBillingItems;

    public GameObject[] hideADObject;

    private void OnEnable()
    {
        CheckVideoAdCount();
        // These subscriptions are removed in OnDisable, so a disabled panel no longer reacts to
        // finished ads or gold changes.
        MonoSingleton<Day7GlobalVideoAdManager>.Instance.Day7VideoAdFinished += VideoAdsComplate;

        MonoSingleton<Main>.Instance.OnGoldTextChange += setHeart;

        setHeart();
        setBillingItemData();
        

        HideObject(hideADObject, true);
    }

    protected override void OnDisable()
    {
        MonoSingleton<Day7GlobalVideoAdManager>.Instance.Day7VideoAdFinished -= VideoAdsComplate;
        MonoSingleton<Main>.Instance.OnGoldTextChange -= setHeart;
    }

    void GiveHeart(int _value)
    {
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(_value);
        MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
        setHeart();
    }

    public void setHeart()
    {
        int _value = PlayerPrefs.GetInt(MonoSingleton<PlayerPrefsManager>.Instance.PREFS_GOLD);
        uLabelHeartTxt.text = _value.ToString();
    }

    public override void OnClick(GameObject gui)
    {
        MonoSingleton<Main>.Instance.playSingleffect("e_button");
        if ("free1".Equals(gui.name))
        {
            BecomeAds.BecomeOfferwallAds.Instance.ShowOfferwallTapjoy();
        }
        else if ("free2".Equals(gui.name))
        {
            MonoSingleton<Day7GlobalVideoAdManager>.Instance.ShowVideoAd();
        }
        else if ("free3".Equals(gui.name))
        {
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
        }
        else if ("buy".Equals(gui.name))
        {
            // The parent name needs a number after its first underscore. For example, "item_2"
            // gives 2, which buyCash then uses to index INAPP_PRODUCT_NAME.
            int cashItem = int.Parse(gui.transform.parent.name.Split('_')[1]);

			buyCash( cashItem );
        }
    }

    void setBillingItemData()
    {
        
    }

    void buyCash(int cashItem)
    {
        SA.Common.Pattern.Singleton<BecomeAdPlugin.BecomeInappManager>.Instance.InappPurchase(MonoSingleton<Strings>.Instance.INAPP_PRODUCT_NAME[cashItem]);
    }

    void HideObject(GameObject[] _obj, bool flag)
    {
        for (int i = 0; i < _obj.Length; i++)
        {
            _obj[i].SetActive(flag);
        }
    }

    void CheckVideoAdCount()
    {
        int videoAdCount = MonoSingleton<PlayerPrefsManager>.Instance.getPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.VIDEOAD_COUNT_KEY);

        // Counts 0 to 9 hide the lock and show progress such as "(3/10)". A count of 10 or more
        // shows the lock and leaves the label unchanged.
        if(videoAdCount < 10)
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
        // Main may hold either heart panel, and each one that is set refreshes its own label.
        if (!Equals(MonoSingleton<Main>.Instance.buyHeartEvent, null))
        {
            MonoSingleton<Main>.Instance.buyHeartEvent.setHeart();
        }
        if (!Equals(MonoSingleton<Main>.Instance.heartEventEvent, null))
        {
            MonoSingleton<Main>.Instance.heartEventEvent.setHeart();
        }

        // Example: a stored 9 becomes 10, so the check right after this shows the lock.
        int videoAdCount = MonoSingleton<PlayerPrefsManager>.Instance.getPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.VIDEOAD_COUNT_KEY) + 1;
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.VIDEOAD_COUNT_KEY, videoAdCount);
        CheckVideoAdCount();

        string strKey = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART"));
        // The first Format wraps the localized text in a colour tag, and this one fills that
        // text's own {0} with the 100 just granted.
        string popupString = string.Format(strKey, 100);

        iGoSingleTone<Popup>.Instance.OpenPopUP("notice", popupString);
    }
}
