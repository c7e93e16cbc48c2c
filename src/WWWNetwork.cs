using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's client of its server. Each request is a coroutine that hands the answer's text to its callback.
/// </summary>
public class WWWNetwork : MonoSingleton<WWWNetwork>
{
    public string mServerUrl = "http://127.0.0.1:8090/";

    public int MsgCode;

    public string Msg = string.Empty;

    public string GetJsonField(JSONObject json, string field)
    {
        return json[field].str;
    }

    public IEnumerator getServerTime(Action<string> callBack)
    {
        return request(callBack, "servertime");
    }

    public IEnumerator getCouponUser(Action<string> callBack)
    {
        return request(callBack, "coupon/user");
    }

    public IEnumerator getCheckCoupon(Action<string> callBack, string userNo, string coupon)
    {
        return request(callBack, "coupon/check", userNo, coupon);
    }

    public IEnumerator getCouponUse(Action<string> callBack, string userNo, string coupon)
    {
        return request(callBack, "coupon/use", userNo, coupon);
    }

    public IEnumerator getCouponConf(Action<string> callBack, string userNo, string coupon)
    {
        return request(callBack, "coupon/conf", userNo, coupon);
    }

    IEnumerator request(Action<string> callBack, string path, string userNo = null, string coupon = null)
    {
        string url = mServerUrl + path;
        if (userNo != null)
        {
            url += string.Format("?userno={0}&coupon={1}", Uri.EscapeDataString(userNo), Uri.EscapeDataString(coupon));
        }
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("Request failed: " + url + " " + www.error);
        }
        else
        {
            callBack(www.text);
        }
    }
}
