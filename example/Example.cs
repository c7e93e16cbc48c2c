using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene as the engine would load it, the contents of the scenes Main loads, and the typed commands.
/// </summary>
public static class Example
{
    public const float FRAME = 1f / 16;

    public static Main Build()
    {
        GameObject root = new GameObject("Main");
        root.SetActive(false);
        Main main = root.AddComponent<Main>();
        main.mMainCamera = Add(root, "Camera").AddComponent<Camera>();
        main.gObjClickParticle = Add(root, "ClickParticle", false);
        GameObject popup = Add(root, "Popup");
        main.popup = popup.AddComponent<Popup>();
        GameObject notice = Add(popup, "notice", false);
        Label(notice, "message");
        Add(notice, "yes");
        Add(notice, "no");
        Add(Add(popup, "couponReward", false), "yes");
        GameObject skinship = Add(popup, "skinship", false);
        BuySkinShip_Event buySkinShip = skinship.AddComponent<BuySkinShip_Event>();
        buySkinShip.uLabelPriceTxt = Label(skinship, "price");
        buySkinShip.hideADObject = new[] { Add(skinship, "video") };
        Add(skinship, "no");
        main.titleBar = Add(root, "TitleBar");
        main.titleBar.AddComponent<TitleView>().uLabelGold = Label(main.titleBar, "gold");
        main.gObjBlack = Add(root, "Black");

        GameObject shop = Add(root, "BuyHeart", false);
        BuyHeart_Event buyHeart = main.buyHeartEvent = shop.AddComponent<BuyHeart_Event>();
        buyHeart.uLabelHeartTxt = Label(shop, "heart");
        buyHeart.uLabelVideoAdCount = Label(shop, "videoCount");
        buyHeart.mVideoAdLockObj = Add(shop, "videoLock");
        buyHeart.gObjBillingItems = Enumerable.Range(0, 5).Select(i => Add(shop, "item_" + i)).ToArray();
        Array.ForEach(buyHeart.gObjBillingItems, item => Add(item, "buy"));
        buyHeart.hideADObject = FreeButtons(shop);

        GameObject heartEvent = Add(root, "HeartEvent", false);
        HeartEvent_Event heartEventEvent = main.heartEventEvent = heartEvent.AddComponent<HeartEvent_Event>();
        heartEventEvent.uLabelHeartTxt = Label(heartEvent, "heart");
        heartEventEvent.uLabelVideoAdCount = Label(heartEvent, "videoCount");
        heartEventEvent.mVideoAdLockObj = Add(heartEvent, "videoLock");
        heartEventEvent.items = Enumerable.Range(0, 2).Select(i => Add(heartEvent, "item_" + i)).ToArray();
        foreach (GameObject item in heartEventEvent.items)
        {
            Add(item, "take");
            Add(item, "lock", false);
        }
        heartEventEvent.hideADObject = FreeButtons(heartEvent);

        GameObject coupon = Add(root, "Coupon", false);
        coupon.AddComponent<Coupon_Event>().uInput = Add(coupon, "input").AddComponent<UIInput>();
        Add(coupon, "yes");
        GameObject kakao = Add(root, "Kakao", false);
        Add(kakao, "yes");
        kakao.AddComponent<Kakao_Event>().gObjBlck = Add(kakao, "block", false);

        EngineHost.scenes["scene_home"] = BuildHome;
        EngineHost.scenes["scene_date_story"] = BuildDateStory;
        EngineHost.scenes["scene_load_asset"] = scene => LoadAssets(main);
        root.SetActive(true);
        return main;
    }

    static GameObject Add(GameObject parent, string name, bool active = true)
    {
        GameObject gObj = new GameObject(name);
        gObj.transform.SetParent(parent.transform);
        gObj.SetActive(active);
        return gObj;
    }

    static UILabel Label(GameObject parent, string name)
    {
        return Add(parent, name).AddComponent<UILabel>();
    }

    static GameObject[] FreeButtons(GameObject screen)
    {
        return new[] { Add(screen, "free1"), Add(screen, "free2"), Add(screen, "free3") };
    }

    static void BuildHome(GameObject scene)
    {
        GameObject home = Add(scene, "Home");
        Home_Event homeEvent = home.AddComponent<Home_Event>();
        homeEvent.twitterWindow = Add(home, "twitterWindow");
        homeEvent.twitterWindow.AddComponent<TwitterToItemBuy>();
        Add(homeEvent.twitterWindow, "post", false);
        homeEvent.gObjMagicTest = Add(home, "magicTest");
    }

    static void BuildDateStory(GameObject scene)
    {
        GameObject story = Add(scene, "DateStory");
        story.AddComponent<DateStory_Event>().uLabelSkinShipCount = Label(story, "count");
    }

    /// <summary>
    /// Placeholder bundles, as the asset loading scene fills them: asset names with their extension, assets named without.
    /// </summary>
    static void LoadAssets(Main main)
    {
        Bundle(main, "illust", "illust_saebom_10.png", "illust_saebom_1.png");
        Bundle(main, "background", "bg_home.png");
        Bundle(main, "minicut", "minicut_kiss.png");
        Bundle(main, "sound", "e_button.mp3", "bgm_main.mp3", "e_bell.mp3");
        Bundle(main, "share", "share_ending.png");
    }

    static void Bundle(Main main, string bundleName, params string[] assetNames)
    {
        main.mAssetBundleNameTable[bundleName] = assetNames;
        main.mAssetBundleTable[bundleName] = new AssetBundle(assetNames.Select(n => bundleName == "sound"
            ? (UnityEngine.Object)new AudioClip { name = n.Split('.')[0] }
            : new Sprite { name = n.Split('.')[0] }).ToArray());
    }

    public static void Wait(float seconds)
    {
        for (float t = 0; t < seconds && !EngineHost.quitting; t += FRAME)
        {
            EngineHost.Frame(FRAME);
        }
    }

    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ');
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                GameObject button = EngineHost.Find(words[1]);
                button.SendMessageUpwards("OnClick", button);
                break;
            case "type":
                EngineHost.Find(words[1]).GetComponent<UIInput>().value = string.Join(" ", words.Skip(2));
                break;
            case "open":
            case "close":
                EngineHost.Find(words[1]).SetActive(words[0] == "open");
                break;
            case "back":
                EngineHost.PressEscape();
                Wait(FRAME);
                break;
            case "tap":
                EngineHost.ReleaseMouse(new Vector3(words.Length > 2 ? float.Parse(words[1]) : 0, words.Length > 2 ? float.Parse(words[2]) : 0, 0));
                Wait(FRAME);
                break;
            case "pause":
            case "resume":
                EngineHost.Pause(words[0] == "pause");
                break;
            case "call":
                Call(words[1], words.Skip(2).ToArray());
                break;
            case "set":
                string[] field = words[1].Split('.');
                FieldInfo info = FindType(field[0]).GetField(field[1]);
                if (words.Length > 2)
                {
                    info.SetValue(null, Parse(words[2], info.FieldType));
                }
                Console.WriteLine(info.GetValue(null));
                break;
            case "tree":
                EngineHost.roots.ForEach(r => Print(r.transform, string.Empty));
                break;
            case "":
                break;
            default:
                Console.WriteLine("commands: wait SECONDS, click PATH, type PATH TEXT, open PATH, close PATH, back, tap [X Y], pause, resume, call TYPE.METHOD ARGS, set TYPE.FIELD [VALUE], tree");
                break;
        }
    }

    static void Call(string target, string[] args)
    {
        string[] names = target.Split('.');
        MethodInfo method = FindType(names[0]).GetMethods().First(m => m.Name == names[1]
            && m.GetParameters().Length >= args.Length && m.GetParameters().Count(p => !p.HasDefaultValue) <= args.Length);
        object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Parse(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(method.IsStatic ? null : UnityEngine.Object.FindObjectOfType(method.DeclaringType), values);
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(result ?? "null");
        }
    }

    static Type FindType(string name)
    {
        return new[] { typeof(Main).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).First(t => t.Name == name);
    }

    static object Parse(string text, Type type)
    {
        if (text == "null")
        {
            return null;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (typeof(Delegate).IsAssignableFrom(type))
        {
            string[] names = text.Split('.');
            return Delegate.CreateDelegate(type, UnityEngine.Object.FindObjectOfType(FindType(names[0])), names[1]);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static void Print(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        UILabel label = t.GetComponent<UILabel>();
        UIInput input = t.GetComponent<UIInput>();
        Console.WriteLine(indent + t.name + (label != null ? " \"" + label.text + "\"" : string.Empty) + (input != null ? " [" + input.value + "]" : string.Empty));
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), indent + "  ");
        }
    }
}
