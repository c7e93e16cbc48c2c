/*
 * Main is the persistent hub for scene flow, rewards, server time and asset lookup. Other code
 * sets the target through onNextScene or onFindScene. Update then sees mCur_scene differ from
 * mOld_scene and runs StartLoadFade, which pushes the scene being left onto a back stack, unloads
 * it behind a black fade and loads the new scene additively. The back key and onClickBackBtn share
 * one priority chain: popups first, then special modes, then a stack pop. Purchase, offerwall and
 * ad callbacks credit gold through PlayerPrefsManager and refresh the heart UIs. The static
 * mBtnClickOff blocks input while a transition runs, and mFadeDuration is set per navigation and
 * reset to 0.5 after each fade-out.
 */
using BecomeAdPlugin;
using BecomeAds;
using itg;
using SA.Common.Pattern;
using com.adjust.sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Derives from MonoSingleton, and other code, including this class's own callbacks, reaches it
/// through MonoSingleton&lt;Main&gt;.Instance.
/// </summary>
public class Main : MonoSingleton<Main>
{
	/// <summary>
	/// A fade coroutine. A null argument means the full-screen black object gObjBlack, and any
	/// other object is faded itself.
	/// </summary>
	public delegate IEnumerator FadeInOut(GameObject obj);

	/// <summary>
	/// Member names double as Unity scene names. StartLoadFade loads cur_scene.ToString() and
	/// compares it with the name of the object tagged SCENE, so a renamed member needs a matching
	/// scene and root object name.
	/// </summary>
	public enum SCENELIST
	{
		none,
		scene_intro,
		scene_check_permission,
		scene_intro_main,
		scene_load_asset,
		scene_home,
		scene_story_map,
		scene_date_start,
		scene_date_map,
		scene_diary,
		scene_charm,
		scene_story,
		scene_date_story,
		scene_ending,
		scene_prologue,
		scene_magic_test,
		scene_tutorial
	}

	public Popup popup;

	public GameObject gObjBlack;

	public GameObject titleBar;

	public Camera mMainCamera;

	public GameObject gObjClickParticle;

	public bool mBackPressed;

	/// <summary>
	/// Back history. Each entry is a one-key dictionary of a scene and its fade flag. StartLoadFade
	/// pushes only with the flag set to true, and onBackPressed reads just the first key of the
	/// popped entry.
	/// </summary>
	private Stack<Dictionary<SCENELIST, bool>> mSceneStack = new Stack<Dictionary<SCENELIST, bool>>();

	/// <summary>
	/// Set when a navigation comes from popping the stack. The next StartLoadFade then does not
	/// push the scene being left, which would otherwise re-add history the user just backed out of,
	/// and it clears the flag.
	/// </summary>
	private bool mPopFlag;

	/// <summary>
	/// Maps the category keys illust, background, minicut, sound and share to loaded AssetBundles.
	/// findAssetBundle reads it.
	/// </summary>
	public Hashtable mAssetBundleTable = new Hashtable();

	/// <summary>
	/// Maps the same category keys to string arrays of asset names, which findAssetBundleName
	/// searches by substring.
	/// </summary>
	public Hashtable mAssetBundleNameTable = new Hashtable();

	public BuyHeart_Event buyHeartEvent;

	public HeartEvent_Event heartEventEvent;

	private bool mIsPakageTranBtn;

	public static System.Random random = new System.Random();

	[NonSerialized]
	public string mBgmName = string.Empty;

	[NonSerialized]
	public string mEffectName = string.Empty;

	/// <summary>
	/// Holds the scene loaded last. Update compares it with mCur_scene every frame and copies it
	/// over once a load starts, so each change triggers exactly one StartLoadFade.
	/// </summary>
	public SCENELIST mOld_scene;

	public SCENELIST mCur_scene;

	private bool mSceneFade;

	/// <summary>
	/// Length of every fade tween and wait. onNextScene sets it, and it is reset to 0.5 after
	/// StartLoadFade's fade-out and after onBackPressed's wait.
	/// </summary>
	private float mFadeDuration = 0.5f;

	/// <summary>
	/// Chosen in Awake and passed to both ad initialisations in Start, so Awake must run first.
	/// </summary>
	private SystemLanguage mSystemLanguage = SystemLanguage.ChineseTraditional;

	/// <summary>
	/// Server clock text. serverTimeClock advances it once a second in yyyy-MM-dd HH:mm:ss form.
	/// </summary>
	public static string serverTime = string.Empty;

	/// <summary>
	/// Static guard so only one server time request is in flight. OnApplicationPause clears it, so
	/// the next resume fetches the time again.
	/// </summary>
	public static bool serverTimeFlag = false;

	/// <summary>
	/// Static input lock. While true, Update skips click particles, back handling and even
	/// scene-change detection.
	/// </summary>
	public static bool mBtnClickOff = false;

	public Action OnGoldTextChange;

	public Action OnBuyPakage;

	public Action OnBuyPakage2;

	public FadeInOut onFadeIn
	{
		get;
		set;
	}

	public FadeInOut onFadeOut
	{
		get;
		set;
	}

	public bool isPakageTranBtn
	{
		get
		{
			return mIsPakageTranBtn;
		}
		set
		{
			mIsPakageTranBtn = value;
		}
	}

	/// <summary>
	/// Keeps the screen awake and turns vsync off, which Unity requires before targetFrameRate of
	/// 60 takes effect. Then it requests server time once and picks the localisation language,
	/// defaulting to TW with CH only for Simplified Chinese.
	/// </summary>
	private void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 60;
		if (!serverTimeFlag)
		{
			serverTimeFlag = true;
			StartCoroutine(MonoSingleton<WWWNetwork>.Instance.getServerTime(bindServerTime));
		}
		Localization.language = "TW";
		if (Application.systemLanguage.Equals(SystemLanguage.Korean))
		{
			Localization.language = "TW";
			mSystemLanguage = SystemLanguage.ChineseTraditional;
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.Japanese))
		{
			Localization.language = "TW";
			mSystemLanguage = SystemLanguage.ChineseTraditional;
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.ChineseTraditional) || Application.systemLanguage.Equals(SystemLanguage.Chinese))
		{
			Localization.language = "TW";
			mSystemLanguage = SystemLanguage.ChineseTraditional;
		}
		else if (Application.systemLanguage.Equals(SystemLanguage.ChineseSimplified))
		{
			Localization.language = "CH";
			mSystemLanguage = SystemLanguage.ChineseSimplified;
		}
	}

	/// <summary>
	/// The fade delegates must be assigned before the first Update, because the scene_intro load
	/// started here calls onFadeOut(null) when its fade flag is true.
	/// </summary>
	private void Start()
	{
		BC21ADLib.Init(BC21ADLib.Domain._7DAY, BC21ADLib.Orientation.portrait, new Vector2(720f, 1280f), true, true, mSystemLanguage);
		Singleton<BecomeAdPlugin.BecomeAdPlugin>.Instance.initAd(BecomeAdPlugin.BecomeAdPlugin.DOMAIN_7DAY, mSystemLanguage);
		onFadeIn = fadeIn;
		onFadeOut = fadeOut;
		titleBar.SetActive(false);
		onNextScene(SCENELIST.scene_intro, true);
	}

	/// <summary>
	/// Pausing stops the one-second clock. Resuming fetches fresh server time instead of continuing
	/// a clock that did not tick while paused.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			serverTimeFlag = false;
			CancelInvoke("serverTimeClock");
		}
		else if (!serverTimeFlag)
		{
			serverTimeFlag = true;
			StartCoroutine(MonoSingleton<WWWNetwork>.Instance.getServerTime(bindServerTime));
		}
	}

	/// <summary>
	/// Each frame handles, in order, the click particle, back navigation and then a pending scene
	/// change. An early return after closing a popup defers the scene check to the next frame.
	/// </summary>
	private void Update()
	{
		if (mBtnClickOff)
		{
			return;
		}
		if (Input.GetMouseButtonUp(0))
		{
			// Converts the release point into world space for the particle. The instance has no
			// parent, so localPosition is its world position.
			Vector3 position = mMainCamera.ScreenToWorldPoint(Input.mousePosition);
			GameObject clickParticle = UnityEngine.Object.Instantiate(gObjClickParticle);
			clickParticle.transform.localPosition = position;
		}
		// mBackPressed lets UI buttons, through onClickBackBtn, use the same path as the hardware
		// key. It is cleared first so one press is handled once.
		if (Input.GetKeyDown(KeyCode.Escape) || mBackPressed)
		{
			mBackPressed = false;
			if (iGoSingleTone<Home_Event>.Instance != null && iGoSingleTone<Home_Event>.Instance.twitterWindow.transform.GetChild(0).gameObject.activeSelf)
			{
				iGoSingleTone<Home_Event>.Instance.twitterWindow.GetComponent<TwitterToItemBuy>().HidePostWindow();
			}
			else
			{
				if (popup.popupStack.Count > 0)
				{
					UnityEngine.Debug.LogWarning("PopUp BackPress");
					popup.ClosPopUP();
					return;
				}
				// On the intro main scene, back requests the exit ad unless the ad-free preference
				// is set, in which case the app quits at once.
				if (mCur_scene == SCENELIST.scene_intro_main)
				{
					if (!MonoSingleton<PlayerPrefsManager>.Instance.getPrefsBoolean(MonoSingleton<PlayerPrefsManager>.Instance.AD_NOT_SHOW))
					{
						BC21ADLib.ReqADEnd();
					}
					else
					{
						Application.Quit();
					}
				}
				else if (MagicTest_Event.mMagicTestFlag)
				{
					string message = Localization.Get("GIVE_UP_LEAVE_LINES");
					iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message, magicTestPopupCallBack, null, true);
				}
				else if (Home_Event.mDateStartFlag && mCur_scene == SCENELIST.scene_date_map)
				{
					MonoSingleton<Main>.Instance.onFindScene(SCENELIST.scene_home, true);
				}
				else if (Home_Event.mDateStartFlag && mCur_scene != SCENELIST.scene_date_story)
				{
					string message = Localization.Get("REALLY_GIVE_UP_ASK");
					iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message, iGoSingleTone<Home_Event>.Instance.dateXCallBack, null, true);
				}
				else if (mSceneStack.Count > 0)
				{
					StartCoroutine(onBackPressed());
				}
			}
		}
		// Any code that changed mCur_scene triggers the load here. The fade flag is whatever
		// onNextScene last stored.
		if (mOld_scene != mCur_scene)
		{
			StartCoroutine(StartLoadFade(mCur_scene, mOld_scene, mSceneFade));
			mOld_scene = mCur_scene;
		}
	}

	private void OnEnable()
	{
		// Subscribes to the purchase, offerwall and video ad events. OnDisable removes the same
		// three handlers so a disabled instance receives none.
		Singleton<BecomeInappManager>.Instance.Init();
		BecomeInappManager.PurchaseSucceedEvent += OnPurchaseSucceed;
		BecomeOfferwallAds.Event_OfferwallSuccess += OfferwallSuccess;
		MonoSingleton<Day7GlobalVideoAdManager>.Instance.Day7VideoAdFinished += Event_VideoAdFinished;
	}

	private void OnDisable()
	{
		BecomeInappManager.PurchaseSucceedEvent -= OnPurchaseSucceed;
		BecomeOfferwallAds.Event_OfferwallSuccess -= OfferwallSuccess;
		MonoSingleton<Day7GlobalVideoAdManager>.Instance.Day7VideoAdFinished -= Event_VideoAdFinished;
	}

	/// <summary>
	/// Credits the offerwall points, refreshes the title bar and any open heart windows, then shows
	/// a notice. The localised GET_HEART text is wrapped in colour markup and then formatted with
	/// the amount, so it must contain {0}.
	/// </summary>
	private void OfferwallSuccess(int _point)
	{
		MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(_point);
		MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
		if (!object.Equals(MonoSingleton<Main>.Instance.buyHeartEvent, null))
		{
			MonoSingleton<Main>.Instance.buyHeartEvent.setHeart();
		}
		if (!object.Equals(MonoSingleton<Main>.Instance.heartEventEvent, null))
		{
			MonoSingleton<Main>.Instance.heartEventEvent.setHeart();
		}
		string format = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART"));
		string message = string.Format(format, _point);
		iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message);
	}

	/// <summary>
	/// Same flow as OfferwallSuccess but with a fixed 300.
	/// </summary>
	private void VideoAdsComplate()
	{
		MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(300);
		MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
		if (!object.Equals(MonoSingleton<Main>.Instance.buyHeartEvent, null))
		{
			MonoSingleton<Main>.Instance.buyHeartEvent.setHeart();
		}
		if (!object.Equals(MonoSingleton<Main>.Instance.heartEventEvent, null))
		{
			MonoSingleton<Main>.Instance.heartEventEvent.setHeart();
		}
		string format = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART"));
		string message = string.Format(format, 300);
		iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message);
	}

	/// <summary>
	/// A one-time reward stored under GOLD_EVENT_1. The first call credits 300 and sets the flag,
	/// and any later call shows the GET_HEART_FAIL notice instead.
	/// </summary>
	private void EventSucceed_Twitter()
	{
		string eventKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}", MonoSingleton<PlayerPrefsManager>.Instance.GOLD_EVENT, 1).ToString();
		if (!MonoSingleton<PlayerPrefsManager>.Instance.getPrefsBoolean(eventKey))
		{
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(300);
			MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(eventKey, true);
			if (!object.Equals(heartEventEvent, null))
			{
				heartEventEvent.checkBtn();
				heartEventEvent.setHeart();
			}
			if (!object.Equals(MonoSingleton<Main>.Instance.buyHeartEvent, null))
			{
				MonoSingleton<Main>.Instance.buyHeartEvent.setHeart();
			}
			if (!object.Equals(MonoSingleton<Main>.Instance.heartEventEvent, null))
			{
				MonoSingleton<Main>.Instance.heartEventEvent.setHeart();
			}
			string format = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART"));
			string message = string.Format(format, 300);
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message);
		}
		else
		{
			string message = string.Format("[1a2e45]{0}[-]", Localization.Get("GET_HEART_FAIL"));
			iGoSingleTone<Popup>.Instance.OpenPopUP("notice", message);
		}
	}

	private void initAdComplete(bool flag)
	{
		onNextScene(SCENELIST.scene_intro, true);
	}

	private void OnPurchaseSucceed(BecomeInappManager.Product product)
	{
		StartCoroutine(PurchaseProcess(product));
	}

	/// <summary>
	/// Waits to the end of the frame, then routes by product id. Package ids fire OnBuyPakage or
	/// OnBuyPakage2, other ids fire OnGoldTextChange, and g_heart_9900 also turns ads off. The
	/// product is then tracked with Adjust revenue in KRW and product_give_cash is credited.
	/// Example: g_heart_5000 tracks INAPP_PRODUCT_ADJUST[1] with revenue 7700.
	/// </summary>
	private IEnumerator PurchaseProcess(BecomeInappManager.Product product)
	{
		yield return new WaitForEndOfFrame();
		if (string.Equals("g_magic_package_9900", product.product_id))
		{
			if (OnBuyPakage != null)
			{
				OnBuyPakage();
			}
		}
		else if (string.Equals("g_magic_package_5500", product.product_id))
		{
			if (OnBuyPakage2 != null)
			{
				OnBuyPakage2();
			}
		}
		else
		{
			if (string.Equals("g_heart_9900", product.product_id))
			{
				if (!MonoSingleton<PlayerPrefsManager>.Instance.getPrefsBoolean(MonoSingleton<PlayerPrefsManager>.Instance.AD_NOT_SHOW))
				{
					MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(MonoSingleton<PlayerPrefsManager>.Instance.AD_NOT_SHOW, true);
				}
				Singleton<BecomeAdPlugin.BecomeAdPlugin>.Instance.setAdFree();
				MonoSingleton<Day7GlobalAdManager>.Instance.SetGlobalAdFree();
			}
			if (OnGoldTextChange != null)
			{
				OnGoldTextChange();
			}
		}
		string key = string.Empty;
		double cost = 0.0;
		if ("g_heart_3000".Equals(product.product_id))
		{
			key = MonoSingleton<Strings>.Instance.INAPP_PRODUCT_ADJUST[0];
			cost = 5500.0;
		}
		else if ("g_heart_5000".Equals(product.product_id))
		{
			key = MonoSingleton<Strings>.Instance.INAPP_PRODUCT_ADJUST[1];
			cost = 7700.0;
		}
		else if ("g_heart_9900".Equals(product.product_id))
		{
			key = MonoSingleton<Strings>.Instance.INAPP_PRODUCT_ADJUST[2];
			cost = 16500.0;
		}
		else if ("g_magic_package_9900".Equals(product.product_id))
		{
			key = MonoSingleton<Strings>.Instance.INAPP_PRODUCT_ADJUST[3];
			cost = 16500.0;
		}
		else if ("g_magic_package_5500".Equals(product.product_id))
		{
			key = MonoSingleton<Strings>.Instance.INAPP_PRODUCT_ADJUST[4];
			cost = 5500.0;
		}
		AdjustEvent adjustEvent = new AdjustEvent(key);
		adjustEvent.setRevenue(cost, "KRW");
		Adjust.trackEvent(adjustEvent);
		GiveHeart(product.product_give_cash);
	}

	/// <summary>
	/// Refreshes the title bar and the buy-heart window only, not heartEventEvent.
	/// </summary>
	private void GiveHeart(int _value)
	{
		MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(_value);
		titleBar.GetComponent<TitleView>().viewGoldUI();
		if (!object.Equals(MonoSingleton<Main>.Instance.buyHeartEvent, null))
		{
			MonoSingleton<Main>.Instance.buyHeartEvent.setHeart();
		}
	}

	/// <summary>
	/// Uses the same one-time pattern as the Twitter reward but under suffix 0. It credits 300 with
	/// no popup, and a repeat call does nothing.
	/// </summary>
	private void EventSucceed_FaceBook(string response)
	{
		UnityEngine.Debug.LogError("[B21Plugin] 페이스북 보상");
		string eventKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}", MonoSingleton<PlayerPrefsManager>.Instance.GOLD_EVENT, 0).ToString();
		if (!MonoSingleton<PlayerPrefsManager>.Instance.getPrefsBoolean(eventKey))
		{
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(300);
			MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(eventKey, true);
			if (!object.Equals(heartEventEvent, null))
			{
				heartEventEvent.checkBtn();
				heartEventEvent.setHeart();
			}
		}
	}

	/// <summary>
	/// Uses flag suffix 1, the same key as the parameterless overload, so a reward through either
	/// one blocks the other.
	/// </summary>
	private void EventSucceed_Twitter(string response)
	{
		UnityEngine.Debug.LogError("[B21Plugin] 트위터 보상");
		string eventKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}", MonoSingleton<PlayerPrefsManager>.Instance.GOLD_EVENT, 1).ToString();
		if (!MonoSingleton<PlayerPrefsManager>.Instance.getPrefsBoolean(eventKey))
		{
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsGold(300);
			MonoSingleton<Main>.Instance.titleBar.GetComponent<TitleView>().viewGoldUI();
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(eventKey, true);
			if (!object.Equals(heartEventEvent, null))
			{
				heartEventEvent.checkBtn();
				heartEventEvent.setHeart();
			}
		}
	}

	private void Event_VideoAdFinished()
	{
		if (iGoSingleTone<DateStory_Event>.Instance != null)
		{
			iGoSingleTone<DateStory_Event>.Instance.chargeSkinShipCount();
		}
	}

	/// <summary>
	/// Popup callbacks in this class take this (bool, object) form and act only when bOK is true.
	/// </summary>
	public void dateEndCallBack(bool bOK, object caller)
	{
		if (bOK)
		{
			MonoSingleton<Main>.Instance.onFindScene(SCENELIST.scene_home, true);
		}
	}

	/// <summary>
	/// Marks the current magic test episode under MAGIC_TEST_episode and clears the static test
	/// state. Inside the test scene it sets mBackPressed so the next Update pops the stack, and
	/// scene_magic_test itself is never pushed. Elsewhere it runs a fade that refreshes the home
	/// buttons.
	/// </summary>
	private void magicTestPopupCallBack(bool bOK, object caller)
	{
		if (bOK)
		{
			string magicTestKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}", MonoSingleton<PlayerPrefsManager>.Instance.MAGIC_TEST, MagicTest_Event.mEpisodeNo).ToString();
			MonoSingleton<PlayerPrefsManager>.Instance.setPrefsBoolean(magicTestKey, true);
			MagicTest_Event.mMagicTestFlag = false;
			MagicTest_Event.mEpisodeNo = 0;
			if (mCur_scene == SCENELIST.scene_magic_test)
			{
				onClickBackBtn();
			}
			else
			{
				StartCoroutine(magicTestEnd());
			}
		}
	}

	/// <summary>
	/// Locks input for both halves of a full-screen fade, with the home refresh happening while the
	/// screen is black.
	/// </summary>
	private IEnumerator magicTestEnd()
	{
		mBtnClickOff = true;
		yield return StartCoroutine(onFadeIn(null));
		if (iGoSingleTone<Home_Event>.Instance != null)
		{
			iGoSingleTone<Home_Event>.Instance.magicTestEndBtnRefresh();
		}
		yield return StartCoroutine(onFadeOut(null));
		mBtnClickOff = false;
	}

	public void onClickBackBtn()
	{
		mBackPressed = true;
	}

	/// <summary>
	/// Pops entries until the top contains cur_scene, then pops that entry too and navigates with
	/// mPopFlag set. Example: with a stack of home, diary and charm (top), finding home discards
	/// charm and diary, then loads home. If the scene is absent, the whole stack is emptied and
	/// nothing loads. A duration is passed on only when it exceeds the current mFadeDuration.
	/// </summary>
	public void onFindScene(SCENELIST cur_scene, bool fadeFlag, float duration = 0.5f)
	{
		while (mSceneStack.Count > 0)
		{
			if (mSceneStack.Peek().ContainsKey(cur_scene))
			{
				mPopFlag = true;
				mSceneStack.Pop();
				if (mFadeDuration < duration)
				{
					onNextScene(cur_scene, fadeFlag, duration);
				}
				else
				{
					onNextScene(cur_scene, fadeFlag);
				}
				break;
			}
			mSceneStack.Pop();
		}
	}

	/// <summary>
	/// Only records the target, and the load happens in the next Update. StartCoroutine runs the
	/// title bar coroutine up to its first yield at once, so a title bar tween begun here uses the
	/// mFadeDuration in effect before this call.
	/// </summary>
	public void onNextScene(SCENELIST cur_scene, bool fadeFlag, float duration = 0.5f)
	{
		StartCoroutine(titleBarOnOff(cur_scene, fadeFlag));
		mCur_scene = cur_scene;
		mSceneFade = fadeFlag;
		mFadeDuration = duration;
	}

	/// <summary>
	/// The caller ensures the stack is not empty. It navigates to the popped entry's scene and sets
	/// mPopFlag so the scene being left is not pushed back. The input lock set here is cleared by
	/// StartLoadFade when the load ends.
	/// </summary>
	private IEnumerator onBackPressed()
	{
		mBtnClickOff = true;
		foreach (KeyValuePair<SCENELIST, bool> dic in mSceneStack.Pop())
		{
			onNextScene(dic.Key, dic.Value);
			break;
		}
		mPopFlag = true;
		yield return new WaitForSeconds(mFadeDuration);
		mFadeDuration = 0.5f;
	}

	public void gameEnd(bool bOK, object caller)
	{
		if (bOK)
		{
			Application.Quit();
		}
	}

	/// <summary>
	/// Home, diary and charm show the title bar, fading it out first if visible and then in. The
	/// intro scenes hide it at once, and every other scene fades it out when fadeFlag is set, then
	/// hides it.
	/// </summary>
	private IEnumerator titleBarOnOff(SCENELIST cur_scene, bool fadeFlag)
	{
		switch (cur_scene)
		{
		case SCENELIST.scene_home:
		case SCENELIST.scene_diary:
		case SCENELIST.scene_charm:
			if (fadeFlag)
			{
				if (titleBar.activeSelf)
				{
					yield return StartCoroutine(onFadeOut(titleBar));
				}
				yield return StartCoroutine(onFadeIn(titleBar));
			}
			titleBar.SetActive(true);
			break;
		case SCENELIST.scene_intro:
		case SCENELIST.scene_intro_main:
			titleBar.SetActive(false);
			break;
		default:
			if (fadeFlag)
			{
				yield return StartCoroutine(onFadeOut(titleBar));
			}
			titleBar.SetActive(false);
			break;
		}
	}

	public IEnumerator titleBarOnOff(bool onOffFlag)
	{
		if (onOffFlag)
		{
			yield return StartCoroutine(onFadeIn(titleBar));
			titleBar.SetActive(true);
		}
		else
		{
			yield return StartCoroutine(onFadeOut(titleBar));
			titleBar.SetActive(false);
		}
	}

	/// <summary>
	/// Tweens alpha from 0 to 1 over mFadeDuration and waits that long. For the black overlay it
	/// activates the object first so the tween is visible.
	/// </summary>
	private IEnumerator fadeIn(GameObject obj)
	{
		GameObject tempObj = null;
		if (obj != null)
		{
			tempObj = obj;
		}
		else
		{
			tempObj = gObjBlack;
			tempObj.SetActive(true);
		}
		TweenAlpha.Begin(tempObj, mFadeDuration, 1f, 0f).from = 0f;
		yield return new WaitForSeconds(mFadeDuration);
	}

	/// <summary>
	/// Tweens alpha from 1 to 0 and waits. Only the black overlay is deactivated afterwards, and a
	/// passed object stays active for the caller to hide.
	/// </summary>
	private IEnumerator fadeOut(GameObject obj)
	{
		GameObject tempObj = null;
		if (obj != null)
		{
			tempObj = obj;
		}
		else
		{
			tempObj = gObjBlack;
		}
		TweenAlpha.Begin(tempObj, mFadeDuration, 0f, 0f).from = 1f;
		yield return new WaitForSeconds(mFadeDuration);
		if (obj == null)
		{
			tempObj.SetActive(false);
		}
	}

	/// <summary>
	/// Lists the scenes never pushed onto the back stack, so back can never return into them.
	/// </summary>
	private bool checkStackAdd(SCENELIST cur_scene)
	{
		if (cur_scene == SCENELIST.none || cur_scene == SCENELIST.scene_intro || cur_scene == SCENELIST.scene_prologue || cur_scene == SCENELIST.scene_ending || cur_scene == SCENELIST.scene_magic_test || cur_scene == SCENELIST.scene_load_asset || cur_scene == SCENELIST.scene_tutorial || cur_scene == SCENELIST.scene_date_start)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The scene is unloaded and pushed only when the tagged SCENE object's name equals old_scene,
	/// so a mismatched or missing root object skips both. The black fade-in runs before the unload
	/// to hide the swap. The load is additive and collects garbage each frame until done. The input
	/// lock stays on after entering scene_load_asset.
	/// </summary>
	private IEnumerator StartLoadFade(SCENELIST cur_scene, SCENELIST old_scene, bool sceneFade)
	{
		mBtnClickOff = true;
		if (cur_scene == SCENELIST.scene_home)
		{
			Saebom.mMagicClothesFlag = false;
		}
		GameObject obj = GameObject.FindGameObjectWithTag("SCENE");
		if (obj != null && obj.name.Equals(old_scene.ToString()))
		{
			if (!mPopFlag)
			{
				if (checkStackAdd(old_scene))
				{
					Dictionary<SCENELIST, bool> mSceneTemp = new Dictionary<SCENELIST, bool>();
					mSceneTemp.Add(old_scene, true);
					mSceneStack.Push(mSceneTemp);
				}
			}
			else
			{
				mPopFlag = false;
			}
			if (sceneFade)
			{
				yield return StartCoroutine(onFadeIn(null));
			}
			SceneManager.UnloadScene(obj.name);
		}
		Resources.UnloadUnusedAssets();
		AsyncOperation operation = SceneManager.LoadSceneAsync(cur_scene.ToString(), LoadSceneMode.Additive);
		while (!operation.isDone)
		{
			GC.Collect();
			yield return new WaitForEndOfFrame();
		}
		if (sceneFade)
		{
			yield return StartCoroutine(onFadeOut(null));
			mFadeDuration = 0.5f;
		}
		if (cur_scene != SCENELIST.scene_load_asset)
		{
			mBtnClickOff = false;
		}
	}

	/// <summary>
	/// Parses msgcode with int.Parse, which throws on a non-numeric field. Only msgcode 10000
	/// stores Item[0].servertime and starts the one-second clock.
	/// </summary>
	public void bindServerTime(string packet)
	{
		JSONObject json = new JSONObject(packet);
		if (json == null)
		{
			UnityEngine.Debug.LogError("Failed Result:" + packet);
			return;
		}
		MonoSingleton<WWWNetwork>.Instance.MsgCode = int.Parse(MonoSingleton<WWWNetwork>.Instance.GetJsonField(json, "msgcode"));
		MonoSingleton<WWWNetwork>.Instance.Msg = MonoSingleton<WWWNetwork>.Instance.GetJsonField(json, "msg");
		if (MonoSingleton<WWWNetwork>.Instance.MsgCode == 10000)
		{
			serverTime = json["Item"][0]["servertime"].str;
			InvokeRepeating("serverTimeClock", 0f, 1f);
		}
	}

	/// <summary>
	/// Reparses and adds one second, so 23:59:59 rolls over to 00:00:00 of the next day. The HH
	/// pattern keeps 24-hour time for the next parse.
	/// </summary>
	public void serverTimeClock()
	{
		serverTime = DateTime.Parse(serverTime).AddSeconds(1.0).ToString("yyyy-MM-dd HH:mm:ss");
	}

	/// <summary>
	/// The popup result is ignored, and the offerwall opens whichever button was pressed.
	/// </summary>
	public void goldFailOpenOfferwall(bool bOK, object caller)
	{
		BecomeOfferwallAds.Instance.ShowOfferwallTapjoy();
	}

	/// <summary>
	/// Restarts only when the name changes, so repeated calls with the current track keep it
	/// playing. The clip is registered in the Bgm category before it is played.
	/// </summary>
	public void playBgm(string bgmName)
	{
		if (!mBgmName.Equals(bgmName))
		{
			mBgmName = bgmName;
			AudioController.StopMusic();
			setAudioClip("Bgm", bgmName);
			AudioController.PlayMusic(bgmName);
		}
	}

	/// <summary>
	/// Does not stop earlier effects, so several can overlap. playEffect instead stops the last
	/// tracked effect first.
	/// </summary>
	public void playSingleffect(string effectName)
	{
		setAudioClip("Effect", effectName);
		AudioController.Play(effectName);
	}

	public void playEffect(string effectName, bool dateFlag = false, float startTime = 0f, float endTime = 0f)
	{
		if (!string.Empty.Equals(mEffectName))
		{
			AudioController.Stop(mEffectName);
		}
		mEffectName = effectName;
		setAudioClip("Effect", effectName);
		AudioController.Play(effectName);
	}

	/// <summary>
	/// Loads the clip from the sound bundle and adds it to the category unless an item with that
	/// name is already there. A clip that is not found leaves the category unchanged.
	/// </summary>
	public void setAudioClip(string categoryName, string audioClipName)
	{
		AudioClip audioClip = findAudioClip(audioClipName);
		if (audioClip != null)
		{
			AudioCategory category = AudioController.GetCategory(categoryName);
			if (category.AudioItems == null)
			{
				addAudioClip(audioClip, category);
			}
			else if (!findSoundName(category, audioClipName))
			{
				addAudioClip(audioClip, category);
			}
		}
	}

	private bool findSoundName(AudioCategory category, string audioClipName)
	{
		for (int i = 0; i < category.AudioItems.Length; i++)
		{
			if (category.AudioItems[i].Name.Equals(audioClipName))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds a single-subitem entry named after the clip itself. Entries in the Bgm category loop.
	/// </summary>
	private void addAudioClip(AudioClip audioClip, AudioCategory category)
	{
		AudioItem audioItem = new AudioItem();
		audioItem.Name = audioClip.name;
		if ("Bgm".Equals(category.Name))
		{
			audioItem.Loop = AudioItem.LoopMode.LoopSubitem;
		}
		audioItem.subItems = new AudioSubItem[1];
		AudioSubItem audioSubItem = new AudioSubItem();
		audioSubItem.Clip = audioClip;
		audioItem.subItems[0] = audioSubItem;
		AudioController.AddToCategory(category, audioItem);
	}

	public void endPlayEffect()
	{
		AudioController.StopAll();
	}

	/// <summary>
	/// Maps type 0 to 4 onto a category key and returns the first asset name containing both
	/// findKey and objName as substrings, so list order decides among overlapping names. Any other
	/// type, or a category with no table entry, returns null.
	/// </summary>
	private string findAssetBundleName(string objName, string findKey, int type)
	{
		string bundleName = string.Empty;
		switch (type)
		{
		case 0:
			bundleName = "illust";
			break;
		case 1:
			bundleName = "background";
			break;
		case 2:
			bundleName = "minicut";
			break;
		case 3:
			bundleName = "sound";
			break;
		case 4:
			bundleName = "share";
			break;
		}
		string[] assetNames = mAssetBundleNameTable[bundleName] as string[];
		if (assetNames != null)
		{
			for (int i = 0; i < assetNames.Length; i++)
			{
				if (assetNames[i].Contains(findKey) && assetNames[i].Contains(objName))
				{
					return assetNames[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Uses the same type-to-key mapping as findAssetBundleName. A missing key yields null.
	/// </summary>
	private AssetBundle findAssetBundle(int type)
	{
		string bundleName = string.Empty;
		switch (type)
		{
		case 0:
			bundleName = "illust";
			break;
		case 1:
			bundleName = "background";
			break;
		case 2:
			bundleName = "minicut";
			break;
		case 3:
			bundleName = "sound";
			break;
		case 4:
			bundleName = "share";
			break;
		}
		return mAssetBundleTable[bundleName] as AssetBundle;
	}

	/// <summary>
	/// Returns null when no asset name matches. The bundle is loaded only after a name is found.
	/// </summary>
	public Sprite getIllustSprite(string spriteName)
	{
		Sprite sprite = null;
		string assetName = findAssetBundleName(spriteName, "illust_", 0);
		if (assetName != null)
		{
			sprite = findAssetBundle(0).LoadAsset(assetName, typeof(Sprite)) as Sprite;
		}
		return sprite;
	}

	public Sprite findBackground(string spriteName)
	{
		Sprite sprite = null;
		string assetName = findAssetBundleName(spriteName, "bg_", 1);
		if (assetName != null)
		{
			sprite = findAssetBundle(1).LoadAsset(assetName, typeof(Sprite)) as Sprite;
		}
		return sprite;
	}

	public Sprite findMinicut(string spriteName)
	{
		Sprite sprite = null;
		string assetName = findAssetBundleName(spriteName, "minicut_", 2);
		if (assetName != null)
		{
			sprite = findAssetBundle(2).LoadAsset(assetName, typeof(Sprite)) as Sprite;
		}
		return sprite;
	}

	/// <summary>
	/// Uses mp3 as the match key, so only asset names containing it are found.
	/// </summary>
	public AudioClip findAudioClip(string audioName)
	{
		AudioClip audioClip = null;
		string assetName = findAssetBundleName(audioName, "mp3", 3);
		if (assetName != null)
		{
			audioClip = findAssetBundle(3).LoadAsset(assetName, typeof(AudioClip)) as AudioClip;
		}
		return audioClip;
	}

	public Sprite findShareImg(string spriteName)
	{
		Sprite sprite = null;
		string assetName = findAssetBundleName(spriteName, "share_", 4);
		if (assetName != null)
		{
			sprite = findAssetBundle(4).LoadAsset(assetName, typeof(Sprite)) as Sprite;
		}
		return sprite;
	}

	/// <summary>
	/// Returns true when the item number stored under GIRL_ITEM_ON_type equals _itemNo.
	/// </summary>
	public bool EquipItemCotains(int _type, int _itemNo)
	{
		string itemKey = MonoSingleton<Strings>.Instance.sbBuilder().AppendFormat("{0}_{1}", MonoSingleton<PlayerPrefsManager>.Instance.GIRL_ITEM_ON, _type).ToString();
		int equipItemNo = MonoSingleton<PlayerPrefsManager>.Instance.getPrefsInt(itemKey);
		if (_itemNo.Equals(equipItemNo))
		{
			return true;
		}
		return false;
	}
}
