using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its children are the popups. The top one closes first and then calls back its opener.
/// </summary>
public class Popup : iGoSingleTone<Popup>
{
    public delegate void CallBack(bool bOK, object caller);

    public Stack<GameObject> popupStack = new Stack<GameObject>();

    Stack<Action<bool>> mCloseStack = new Stack<Action<bool>>();

    public void OpenPopUP(string name, string message = null, CallBack callBack = null, object caller = null, bool question = false)
    {
        GameObject gObjPopup = transform.FindChild(name).gameObject;
        gObjPopup.SetActive(true);
        Transform label = gObjPopup.transform.FindChild("message");
        if (message != null && label != null)
        {
            label.GetComponent<UILabel>().text = message;
        }
        Transform no = gObjPopup.transform.FindChild("no");
        if (no != null)
        {
            no.gameObject.SetActive(question);
        }
        popupStack.Push(gObjPopup);
        mCloseStack.Push(bOK =>
        {
            if (callBack != null)
            {
                callBack(bOK, caller);
            }
        });
    }

    public void ClosPopUP(bool bOK = false)
    {
        popupStack.Pop().SetActive(false);
        mCloseStack.Pop()(bOK);
    }

    public override void OnClick(GameObject gui)
    {
        if ("yes".Equals(gui.name))
        {
            ClosPopUP(true);
        }
        else if ("no".Equals(gui.name))
        {
            ClosPopUP(false);
        }
    }
}
