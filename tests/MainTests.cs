/*
 * Checks the Main controller by running whole scenes. It covers scene history and fades, the back
 * key in each situation, the server clock, audio, asset lookups, purchase and offerwall rewards,
 * and callbacks handed to popups. Each test moves with Go or text commands, waits long enough for
 * fades to finish, then reads the current scene, labels, saved preferences or the captured log.
 */
using System;
using System.Linq;
using BecomeAdPlugin;
using BecomeAds;
using UnityEngine;
using Xunit;
using SCENE = Main.SCENELIST;

public class MainTests : GameTest
{
    public MainTests(GameServer server) : base(server)
    {
    }

    [Fact]
    public void StartWakesInTheSystemLanguageAndFadesInTheIntro()
    {
        // CH is expected because the base class sets the system language to simplified Chinese
        // before the build.
        Assert.Equal("CH", Localization.language);
        Assert.NotEmpty(Main.serverTime);
        Assert.Contains("BC21ADLib.Init", log.ToString());
        Assert.Contains("BecomeAdPlugin.initAd", log.ToString());
        Assert.Equal("scene_intro", Scene);
        Assert.False(main.titleBar.activeSelf);
        Assert.False(main.gObjBlack.activeSelf);
    }

    [Fact]
    public void ScenesKeepAHistoryOfTheScenesLeftForward()
    {
        Go(SCENE.scene_home);
        Assert.True(main.titleBar.activeSelf);
        Go(SCENE.scene_diary);
        Go(SCENE.scene_magic_test);
        Go(SCENE.scene_charm);
        // Back from charm lands on diary, not magic_test, so that scene is expected to stay out of
        // the history; the last back, at home with nothing behind it, stays where it is.
        Run("back", "wait 1.5");
        Assert.Equal("scene_diary", Scene);
        Run("back", "wait 1.5");
        Assert.Equal("scene_home", Scene);
        Run("back", "wait 1.5");
        Assert.Equal("scene_home", Scene);
    }

    [Fact]
    public void OnFindSceneDropsWhatIsAboveAndPassesOnALongerFade()
    {
        Go(SCENE.scene_home);
        Go(SCENE.scene_diary);
        Go(SCENE.scene_charm);
        Go(SCENE.scene_story_map);
        Assert.False(main.titleBar.activeSelf);
        // With diary already in the history, finding it drops the entries above it, so the next
        // back reaches home; ending is not in the history and is entered forward, so back from it
        // returns to diary.
        main.onFindScene(SCENE.scene_diary, true);
        Run("wait 1.5", "back", "wait 1.5");
        Assert.Equal("scene_home", Scene);
        Go(SCENE.scene_diary);
        main.onFindScene(SCENE.scene_ending, true);
        Run("wait 1.5", "back", "wait 1.5");
        Assert.Equal("scene_diary", Scene);
        Go(SCENE.scene_home);
        // The third argument sets the fade length, which is read from the black cover's alpha
        // tween shortly after the call.
        main.onFindScene(SCENE.scene_diary, true, 2f);
        Run("wait 0.125");
        Assert.Equal(2f, main.gObjBlack.GetComponent<TweenAlpha>().duration);
    }

    [Fact]
    public void ClicksAreBlockedWhileASceneLoadsAndOnLoadAsset()
    {
        main.onNextScene(SCENE.scene_home, true);
        // Taps during a load make no click particle, and the block lifts when loading ends; the
        // asset-loading scene instead leaves clicks blocked.
        Run("wait 0.0625", "tap");
        Assert.Null(EngineHost.Find("ClickParticle(Clone)"));
        Run("wait 1.5");
        Assert.False(Main.mBtnClickOff);
        Go(SCENE.scene_load_asset);
        Assert.True(Main.mBtnClickOff);
    }

    [Fact]
    public void BackHidesTheTwitterPostThenClosesThePopupThenGoesBack()
    {
        Go(SCENE.scene_diary);
        Go(SCENE.scene_home);
        Run("open scene_home/Home/twitterWindow/post");
        Popup.Instance.OpenPopUP("notice", "hi");
        // Each back undoes one layer: first the open post window, then the notice popup, and only
        // then the scene.
        Run("back");
        Assert.False(Shown("scene_home/Home/twitterWindow/post"));
        Assert.True(Shown("Main/Popup/notice"));
        Run("back", "wait 1.5");
        Assert.False(Shown("Main/Popup/notice"));
        Assert.Equal("scene_home", Scene);
        Run("back", "wait 1.5");
        Assert.Equal("scene_diary", Scene);
    }

    [Fact]
    public void BackOnIntroMainShowsTheExitAdOrQuitsWhenAdsAreOff()
    {
        Go(SCENE.scene_intro_main);
        Run("back");
        Assert.True(EngineHost.quitting);
        Assert.Contains("ReqADEnd", log.ToString());
        EngineHost.quitting = false;
        prefs.setPrefsBoolean(prefs.AD_NOT_SHOW, true);
        // The log is cleared so that the second check sees only what the second back wrote.
        log.GetStringBuilder().Clear();
        Run("back");
        Assert.True(EngineHost.quitting);
        Assert.DoesNotContain("ReqADEnd", log.ToString());
    }

    [Fact]
    public void BackInAMagicTestAsksToGiveUpAndEndsIt()
    {
        Go(SCENE.scene_home);
        Go(SCENE.scene_magic_test);
        MagicTest_Event.mMagicTestFlag = true;
        // The episode number picks the preference key that giving up marks, here MAGIC_TEST_3.
        MagicTest_Event.mEpisodeNo = 3;
        Run("back");
        Assert.Equal(Localization.Get("GIVE_UP_LEAVE_LINES"), Text("Main/Popup/notice/message"));
        Run("click Main/Popup/notice/yes", "wait 1.5");
        Assert.True(prefs.getPrefsBoolean("MAGIC_TEST_3"));
        Assert.False(MagicTest_Event.mMagicTestFlag);
        Assert.Equal("scene_home", Scene);
        MagicTest_Event.mMagicTestFlag = true;
        MagicTest_Event.mEpisodeNo = 4;
        Run("back", "click Main/Popup/notice/yes", "wait 1.5");
        Assert.True(prefs.getPrefsBoolean("MAGIC_TEST_4"));
        Assert.False(Shown("scene_home/Home/magicTest"));
    }

    [Fact]
    public void BackInADateGoesHomeFromTheMapAndAsksElsewhere()
    {
        Go(SCENE.scene_home);
        Go(SCENE.scene_date_start);
        Go(SCENE.scene_date_map);
        // From the date map, back goes straight home with no question; from date_start it asks
        // first and clears the flag on yes.
        Home_Event.mDateStartFlag = true;
        Run("back", "wait 1.5");
        Assert.Equal("scene_home", Scene);
        Go(SCENE.scene_date_start);
        Run("back");
        Assert.Equal(Localization.Get("REALLY_GIVE_UP_ASK"), Text("Main/Popup/notice/message"));
        Run("click Main/Popup/notice/yes", "wait 1.5");
        Assert.False(Home_Event.mDateStartFlag);
        Assert.Equal("scene_home", Scene);
    }

    [Fact]
    public void ServerClockTicksWithGameTimeStopsOnPauseAndIsAskedAgainOnResume()
    {
        DateTime start = DateTime.Parse(Main.serverTime);
        Run("wait 3");
        // The clock moves by exactly the game time waited; while paused, a value set by hand is
        // left alone, and on resume the server is asked again, so the time lands near the real
        // clock.
        Assert.Equal(start.AddSeconds(3), DateTime.Parse(Main.serverTime));
        Run("pause", "set Main.serverTime 2000-01-01", "wait 2");
        Assert.Equal("2000-01-01", Main.serverTime);
        Run("resume", "wait 0.0625");
        Assert.InRange(DateTime.Parse(Main.serverTime), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void MouseReleaseMakesAClickParticleAtThePointer()
    {
        Run("tap 3 4");
        // The mouse position (3, 4) becomes the same local position because the stub camera
        // returns screen points unchanged.
        Assert.Equal(new Vector3(3, 4, 0), EngineHost.Find("ClickParticle(Clone)").transform.localPosition);
    }

    [Fact]
    public void AudioRestartsNoBgmStopsThePreviousEffectAndRegistersAClipOnce()
    {
        Go(SCENE.scene_load_asset);
        main.playBgm("bgm_main");
        main.playBgm("bgm_main");
        main.playEffect("e_bell");
        main.playEffect("e_button");
        main.playSingleffect("e_button");
        main.endPlayEffect();
        string[] lines = log.ToString().Split(Environment.NewLine);
        // Playing the same music twice logs one play; a second effect stops the first, and a clip
        // played twice is registered only once in the Effect category.
        Assert.Single(lines, "Audio play bgm_main");
        Assert.Contains("Audio stop e_bell", lines);
        Assert.Contains("Audio stop all", lines);
        Assert.Single(AudioController.GetCategory("Effect").AudioItems, i => i.Name == "e_button");
    }

    [Fact]
    public void FindersReturnTheFirstAssetHoldingBothKeys()
    {
        Go(SCENE.scene_load_asset);
        // Lookups match on parts of the name, so saebom_1 is expected to find illust_saebom_10;
        // kiss appears only in a minicut, so a background lookup for it gives null.
        Assert.Equal("illust_saebom_10", main.getIllustSprite("saebom_1").name);
        Assert.Equal("bg_home", main.findBackground("home").name);
        Assert.Equal("minicut_kiss", main.findMinicut("kiss").name);
        Assert.Equal("e_bell", main.findAudioClip("bell").name);
        Assert.Equal("share_ending", main.findShareImg("ending").name);
        Assert.Null(main.findBackground("kiss"));
    }

    [Fact]
    public void PurchaseGivesHeartsRaisesItsEventAndReportsTheRevenueTable()
    {
        int goldChanges = 0;
        int packages = 0;
        main.OnGoldTextChange += () => goldChanges++;
        main.OnBuyPakage += () => packages++;
        main.OnBuyPakage2 += () => packages += 10;
        string[] products = MonoSingleton<Strings>.Instance.INAPP_PRODUCT_NAME;
        double[] costs = { 5500, 7700, 16500, 16500, 5500 };
        // The package products at 3 and 4 add 900 and 500 gold and raise the package events but
        // not the gold-text event; the other four purchases, the unknown one included, each raise
        // it, giving 4 changes and 900+500+3000+5000+9900+1 = 19301 gold.
        Buy(products[3], 900);
        Buy(products[4], 500);
        Assert.Equal(11, packages);
        Assert.Equal(0, goldChanges);
        Assert.True(SA.Common.Pattern.Singleton<BecomeAdPlugin.BecomeAdPlugin>.Instance.isUseBecomeAd());
        Buy(products[0], 3000);
        Buy(products[1], 5000);
        Buy(products[2], 9900);
        Buy("g_unknown", 1);
        Assert.Equal(4, goldChanges);
        Assert.Equal(19301, Gold);
        // After the packages alone ads were still on; the later purchases turn them off and store
        // that choice.
        Assert.True(prefs.getPrefsBoolean(prefs.AD_NOT_SHOW));
        Assert.False(SA.Common.Pattern.Singleton<BecomeAdPlugin.BecomeAdPlugin>.Instance.isUseBecomeAd());
        for (int i = 0; i < products.Length; i++)
        {
            // Each known product reports the revenue listed for it in costs, in KRW; the unknown
            // product reports an empty event name and 0.
            Assert.Contains("Adjust event [" + MonoSingleton<Strings>.Instance.INAPP_PRODUCT_ADJUST[i] + "] revenue " + costs[i] + " KRW", log.ToString());
        }
        Assert.Contains("Adjust event [] revenue 0 KRW", log.ToString());
    }

    void Buy(string productId, int cash)
    {
        BecomeInappManager.RaisePurchaseSucceed(new BecomeInappManager.Product { product_id = productId, product_give_cash = cash });
        Run("wait 0.0625");
    }

    [Fact]
    public void OfferwallPointsBecomeGoldRefreshTheHeartsAndShowANotice()
    {
        BecomeOfferwallAds.FinishOffer(500);
        Assert.Equal(500, Gold);
        Assert.Equal("500", Text("Main/TitleBar/gold"));
        Assert.Equal("500", Text("Main/BuyHeart/heart"));
        Assert.Equal("500", Text("Main/HeartEvent/heart"));
        Assert.Equal(Heart(500), Text("Main/Popup/notice/message"));
    }

    [Fact]
    public void MainCallbacksAnswerOtherScenesPopups()
    {
        Go(SCENE.scene_home);
        Go(SCENE.scene_diary);
        Popup.Instance.OpenPopUP("notice", "date over", main.dateEndCallBack, null, true);
        // Yes on the date-end notice goes home, the offerwall callback is tied to the no button,
        // and gameEnd quits only on yes.
        Run("click Main/Popup/notice/yes", "wait 1.5");
        Assert.Equal("scene_home", Scene);
        Popup.Instance.OpenPopUP("notice", "no gold", main.goldFailOpenOfferwall, null, true);
        Run("click Main/Popup/notice/no");
        Assert.Contains("Offerwall (Tapjoy)", log.ToString());
        Popup.Instance.OpenPopUP("notice", "quit?", main.gameEnd, null, true);
        Run("click Main/Popup/notice/no");
        Assert.False(EngineHost.quitting);
        Popup.Instance.OpenPopUP("notice", "quit?", main.gameEnd, null, true);
        Run("click Main/Popup/notice/yes");
        Assert.True(EngineHost.quitting);
    }

    [Fact]
    public void EquipItemCotainsTheItemWornInThatSlot()
    {
        // Worn items are stored one key per slot, GIRL_ITEM_ON plus _slot, so item 5 in slot 2
        // matches only that pair.
        prefs.setPrefsInt(prefs.GIRL_ITEM_ON + "_2", 5);
        Assert.True(main.EquipItemCotains(2, 5));
        Assert.False(main.EquipItemCotains(2, 4));
        Assert.False(main.EquipItemCotains(1, 5));
    }
}
