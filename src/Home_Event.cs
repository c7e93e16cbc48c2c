using UnityEngine;

public class Home_Event : iGoSingleTone<Home_Event>
{
    public static bool mDateStartFlag = false;

    public GameObject twitterWindow;

    public GameObject gObjMagicTest;

    /// <summary>
    /// On yes the date is given up and the game goes back to home.
    /// </summary>
    public void dateXCallBack(bool bOK, object caller)
    {
        if (bOK)
        {
            mDateStartFlag = false;
            MonoSingleton<Main>.Instance.onFindScene(Main.SCENELIST.scene_home, true);
        }
    }

    public void magicTestEndBtnRefresh()
    {
        gObjMagicTest.SetActive(MagicTest_Event.mMagicTestFlag);
    }
}
