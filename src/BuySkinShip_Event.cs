/*
 * Shows the price text from Strings and deactivates the hideADObject entries when isUseBecomeAd is
 * false. On the "video" button it starts a rewarded video and closes the current popup. This class
 * does not subscribe to the video finish event.
 */
using UnityEngine;
using BecomeAdPlugin;

public class BuySkinShip_Event : EventManager
{
    public UILabel uLabelPriceTxt;

    public GameObject[] hideADObject;

    void OnEnable()
    {
        uLabelPriceTxt.text = MonoSingleton<Strings>.Instance.PLUS_SKINSHIP_COUNT_GOLD;

        if (!SA.Common.Pattern.Singleton<BecomeAdPlugin.BecomeAdPlugin>.Instance.isUseBecomeAd())
        {
            HideObject(hideADObject);
        }
    }

    public override void OnClick(GameObject gui)
    {
        MonoSingleton<Main>.Instance.playSingleffect("e_button");
        if ("video".Equals(gui.name))
        {
            MonoSingleton<Day7GlobalVideoAdManager>.Instance.ShowVideoAd();
            iGoSingleTone<Popup>.Instance.ClosPopUP();
        }
    }

    void HideObject(GameObject[] _obj)
    {
        for (int i = 0; i < _obj.Length; i++)
        {
            _obj[i].SetActive(false);
        }
    }
}
