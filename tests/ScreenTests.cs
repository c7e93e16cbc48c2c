/*
 * Drives the pop-up screens opened from Main with text commands: the heart shop, the skinship
 * offer, coupon redemption against the test server, and the social and channel rewards. Each test
 * checks gold, labels, what is shown and the log.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    public ScreenTests(GameServer server) : base(server)
    {
    }

    [Fact]
    public void HeartShopPaysVideosUpToTenAndAsksBillingForAPack()
    {
        // Each free2 video pays 100 hearts, taking 50 to 150, and raises the count; setting the
        // count to 9 makes the next video the tenth, which shows the lock. The pack and the two
        // offerwalls pay nothing here, so gold ends at 250 after the tenth video.
        prefs.setPrefsGold(50);
        Run("open Main/BuyHeart");
        Assert.Equal("50", Text("Main/BuyHeart/heart"));
        Assert.Equal("(0/10)", Text("Main/BuyHeart/videoCount"));
        Run("click Main/BuyHeart/free2");
        Assert.Equal(150, Gold);
        Assert.Equal("(1/10)", Text("Main/BuyHeart/videoCount"));
        Assert.Equal(Heart(100), Text("Main/Popup/notice/message"));
        Assert.False(Shown("Main/BuyHeart/videoLock"));
        prefs.setPrefsInt(prefs.VIDEOAD_COUNT_KEY, 9);
        Run("click Main/BuyHeart/free2");
        Assert.True(Shown("Main/BuyHeart/videoLock"));
        Run("click Main/BuyHeart/item_3/buy", "click Main/BuyHeart/free1", "click Main/BuyHeart/free3", "wait 0.5");
        Assert.Contains("InappPurchase g_magic_package_9900", log.ToString());
        Assert.Contains("Offerwall (Tapjoy)", log.ToString());
        Assert.Contains("Offerwall (Adpopcorn)", log.ToString());
        Assert.Equal(250, Gold);
    }

    [Fact]
    public void SkinshipVideoClosesThePopupAndAddsToTheDate()
    {
        Go(Main.SCENELIST.scene_date_story);
        Popup.Instance.OpenPopUP("skinship");
        Assert.Equal(MonoSingleton<Strings>.Instance.PLUS_SKINSHIP_COUNT_GOLD, Text("Main/Popup/skinship/price"));
        // Watching the video closes the popup and adds one to the date's count; once ads are off,
        // the video button is hidden.
        Run("click Main/Popup/skinship/video");
        Assert.False(Shown("Main/Popup/skinship"));
        Assert.Equal("1", Text("scene_date_story/DateStory/count"));
        SA.Common.Pattern.Singleton<BecomeAdPlugin.BecomeAdPlugin>.Instance.setAdFree();
        Popup.Instance.OpenPopUP("skinship");
        Assert.False(Shown("Main/Popup/skinship/video"));
    }

    [Fact]
    public void CouponRedeemsOnceWithItsRewards()
    {
        Run("open Main/Coupon", "wait 0.5");
        // Opening the coupon screen is expected to fetch and store a user number, which a later
        // open keeps.
        string userNo = prefs.getPrefsString(prefs.COUPON_USER);
        Assert.NotEmpty(userNo);
        Run("type Main/Coupon/input abcd1234xy", "click Main/Coupon/yes", "wait 0.5");
        Assert.Equal(2000, Gold);
        Assert.True(prefs.getPrefsBoolean(prefs.GIRL_ITEM + "_0_4"));
        Assert.Equal(30, prefs.getPrefsInt(prefs.LOOK_CHARM_SCORE));
        Assert.True(Shown("Main/Popup/couponReward"));
        Run("close Main/Coupon", "open Main/Coupon", "wait 0.5");
        Assert.Equal(userNo, prefs.getPrefsString(prefs.COUPON_USER));
        // The same code typed in upper case with dashes counts as already used, so codes are
        // expected to be compared without regard to case or dashes.
        Run("type Main/Coupon/input ABCD-1234-XY", "click Main/Coupon/yes", "wait 0.5");
        Assert.Equal(Localization.Get("UC"), Text("Main/Popup/notice/message"));
        Assert.Equal(2000, Gold);
    }

    [Fact]
    public void CouponFormatsTheCodeAndShowsRefusals()
    {
        string url = MonoSingleton<WWWNetwork>.Instance.mServerUrl;
        // Changing the server path makes the request fail, which shows the validity failure.
        MonoSingleton<WWWNetwork>.Instance.mServerUrl = url + "down/";
        Run("open Main/Coupon", "wait 0.5", "click Main/Coupon/yes");
        Assert.Equal(Localization.Get("COUPON_VALIDITY_FAIL"), Text("Main/Popup/notice/message"));
        MonoSingleton<WWWNetwork>.Instance.mServerUrl = url;
        // A code of only dashes counts as empty and asks for input; abcd12 and a-bc each pay 2000,
        // giving 4000, and an unknown code shows NC.
        Run("close Main/Coupon", "open Main/Coupon", "wait 0.5", "type Main/Coupon/input --", "click Main/Coupon/yes");
        Assert.Equal(Localization.Get("COUPON_INSERT_MESSAGE"), Text("Main/Popup/notice/message"));
        Run("type Main/Coupon/input abcd12", "click Main/Coupon/yes", "wait 0.5", "type Main/Coupon/input a-bc", "click Main/Coupon/yes", "wait 0.5");
        Assert.Equal(4000, Gold);
        Run("type Main/Coupon/input zzzz9999", "click Main/Coupon/yes", "wait 0.5");
        Assert.Equal(Localization.Get("NC"), Text("Main/Popup/notice/message"));
    }

    [Fact]
    public void HeartEventPaysEachSocialRewardOnce()
    {
        // The first reward pays 300 once and logs the Chinese share image; a second take pays
        // nothing and shows the failure text.
        Run("open Main/HeartEvent", "click Main/HeartEvent/item_0/take");
        Assert.Equal(300, Gold);
        Assert.True(Shown("Main/HeartEvent/item_0/lock"));
        Assert.Contains("social_img_ch", log.ToString());
        Run("click Main/HeartEvent/item_0/take");
        Assert.Equal(300, Gold);
        Assert.Equal("[1a2e45]" + Localization.Get("GET_HEART_FAIL") + "[-]", Text("Main/Popup/notice/message"));
        // The link reward is paid only on returning to the game, shown here by pausing and
        // resuming; a later free2 video adds 100, for 700.
        Run("click Main/HeartEvent/item_1/take", "pause", "resume", "wait 0.5");
        Assert.Contains("OpenURL https://social.example/studio-us", log.ToString());
        Assert.Equal(600, Gold);
        Assert.True(Shown("Main/HeartEvent/item_1/lock"));
        Run("pause", "resume", "wait 0.5", "click Main/HeartEvent/free2");
        Assert.Equal(700, Gold);
        Assert.Equal("(1/10)", Text("Main/HeartEvent/videoCount"));
        Assert.Equal("700", Text("Main/HeartEvent/heart"));
    }

    [Fact]
    public void ChannelRewardPaysOnceOnResume()
    {
        // The channel reward is paid on the first resume after the link opens; a second pause and
        // resume pays nothing more.
        Run("open Main/Kakao", "click Main/Kakao/yes", "pause", "resume", "wait 0.5");
        Assert.Contains("OpenURL https://channel.example/@studio", log.ToString());
        Assert.Equal(300, Gold);
        Assert.True(Shown("Main/Kakao/block"));
        Run("pause", "resume", "wait 0.5");
        Assert.Equal(300, Gold);
    }
}
