/*
 * Redeems a coupon through a chain of server requests. On enable it clears the input and, if no
 * coupon user number is saved, requests one and stores it. Pressing "yes" normalizes the typed
 * code, and each callback starts the next request only on its expected code: check must return
 * "NUC", use must return "Y", and confirm must return "Y" before the reward is applied.
 * couponUserNo and couponStr carry the same user and code through every step. Any other response
 * code is shown as a notice, using that code as a localization key.
 */
using UnityEngine;
using System;

public class Coupon_Event : EventManager
{
    public UIInput uInput;

    string couponUserNo = string.Empty;
    string couponStr = string.Empty;

    void OnEnable()
    {
        uInput.value = string.Empty;
        uInput.RemoveFocus();

        couponUserNo = MonoSingleton<PlayerPrefsManager>.Instance.getPrefsString(MonoSingleton<PlayerPrefsManager>.Instance.COUPON_USER);
        // An empty saved value means there is no user number yet. The answer arrives in
        // couponUserCallBack, which saves it so later enables skip this request.
        if (string.Empty.Equals(couponUserNo))
        {
            StartCoroutine(MonoSingleton<WWWNetwork>.Instance.getCouponUser(couponUserCallBack));
        }
    }

    public override void OnClick(GameObject gui)
    {
        MonoSingleton<Main>.Instance.playSingleffect("e_button");
        if ("yes".Equals(gui.name))
        {
            // Without a user number no coupon can be checked, so a validity-failure notice is
            // shown instead.
            if (string.Empty.Equals(couponUserNo))
            {
                string errorCode = Localization.Get("COUPON_VALIDITY_FAIL");
                iGoSingleTone<Popup>.Instance.OpenPopUP("notice", errorCode);
            }
            else
            {
                // Upper-cases the input and drops any dashes so the dash layout below is rebuilt
                // from scratch.
                string tempStr = uInput.value.ToUpper().Replace("-", string.Empty);
                string useNoStr = string.Empty;

                // The code is re-dashed in groups of four. "ab12-cd34ef" becomes "AB12CD34EF" and
                // then "AB12-CD34-EF"; six characters such as "AB12CD" become "AB12-CD"; four or
                // fewer stay as typed.
                if (tempStr.Length > 8)
                {
                    useNoStr = tempStr.Substring(0, 4) + "-" + tempStr.Substring(4, 4) + "-" + tempStr.Substring(8, tempStr.Length - 8);
                }
                else if (tempStr.Length > 4)
                {
                    useNoStr = tempStr.Substring(0, 4) + "-" + tempStr.Substring(4, tempStr.Length - 4);
                }
                else
                {
                    useNoStr = tempStr;
                }

                // Kept in a field because the use and confirm requests in later callbacks must
                // send the same formatted code.
                couponStr = useNoStr;

                if (string.Empty.Equals(couponStr))
                {
                    string errorCode = Localization.Get("COUPON_INSERT_MESSAGE");
                    iGoSingleTone<Popup>.Instance.OpenPopUP("notice", errorCode);
                }
                else
                {
                    StartCoroutine(MonoSingleton<WWWNetwork>.Instance.getCheckCoupon(checkCouponCallBack, couponUserNo, couponStr));
                }
            }
        }
    }

    public void couponUserCallBack(string packet)
    {
        JSONObject json = new JSONObject(packet);

        if (Equals(null, json))
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        // "N" is treated as failure. On any other code the "desc" field is saved as the user
        // number.
        if ("N".Equals(json["code"].str))
        {
            string errorCode = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat(Localization.Get(json["code"].str)).ToString();
            iGoSingleTone<Popup>.Instance.OpenPopUP("notice", errorCode);
            return;
        }

        couponUserNo = json["desc"].str;
        MonoSingleton<PlayerPrefsManager>.Instance.setPrefsString(MonoSingleton<PlayerPrefsManager>.Instance.COUPON_USER, couponUserNo);
    }

    public void checkCouponCallBack(string packet)
    {
        JSONObject json = new JSONObject(packet);

        if (Equals(null, json))
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        // "NUC" is the only code that lets the exchange continue to the use request.
        if (!"NUC".Equals(json["code"].str))
        {
            string errorCode = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat(Localization.Get(json["code"].str)).ToString();
            iGoSingleTone<Popup>.Instance.OpenPopUP("notice", errorCode);
            return;
        }

        StartCoroutine(MonoSingleton<WWWNetwork>.Instance.getCouponUse(useCouponCallBack, couponUserNo, couponStr));
    }

    public void useCouponCallBack(string packet)
    {
        JSONObject json = new JSONObject(packet);

        if (Equals(null, json))
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

        if ("Y".Equals(json["code"].str))
        {
            StartCoroutine(MonoSingleton<WWWNetwork>.Instance.getCouponConf(confCouponCallBack, couponUserNo, couponStr));
        }
        else
        {
            string errorCode = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat(Localization.Get(json["code"].str)).ToString();
            iGoSingleTone<Popup>.Instance.OpenPopUP("notice", errorCode);
            return;
        }
    }

	public void confCouponCallBack(string packet)
	{
        JSONObject json = new JSONObject(packet);

        if (Equals(null, json))
        {
            Debug.LogError("Failed Result:" + packet);
            return;
        }

		if ("Y".Equals(json["code"].str))
		{
			// On confirmation, 2000 goes to setPrefsGold, the flag stored under the GIRL_ITEM key
			// with indices 0 and 4 is set true, and LOOK_CHARM_SCORE rises by 30 (for example, 50
			// becomes 80).
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(2000);
			MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
			string eventKey = string.Empty;
			eventKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}_{2}", MonoSingleton<PlayerPrefsManager>.Instance.GIRL_ITEM, 0, 4).ToString();
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(eventKey, true);
			int lookCharmScore = MonoSingleton<PlayerPrefsManager>.Instance.getPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.LOOK_CHARM_SCORE);
			lookCharmScore += 30;
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsInt(MonoSingleton<PlayerPrefsManager>.Instance.LOOK_CHARM_SCORE, lookCharmScore);

			uInput.value = string.Empty;
			uInput.RemoveFocus();
			
			iGoSingleTone<Popup>.Instance.OpenPopUP("couponReward");
		}
		else
		{
			string errorCode = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat(Localization.Get(json["code"].str)).ToString();
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", errorCode);
			return;
		}
	}
}
