/*
 * Builds the whole game scene in code: one Managers object carries every manager, panels and
 * buttons are made through Make so they are listed in objects, and inspector fields are set by
 * plain assignment. Do turns commands into button clicks or two-frame touch swipes, each followed
 * by Player.Frame so the game's scripts react. Changes compares each listed object's State with
 * the one it last reported and returns only the differences, so the first call after construction
 * reports every listed object. Objects created with new GameObject directly, such as Managers and
 * the arrow anchors, are outside objects and never appear in Find or Changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part, as the game's Unity scene and player would do it: builds the objects, sets
/// their inspector fields, binds the buttons, runs the frames and turns commands into taps and
/// swipes.
/// </summary>
public class Scene
{
    /// <summary>
    /// Public so that tests can read labels, shop groups and manager fields directly rather than
    /// through Find.
    /// </summary>
    public readonly GameController GC;
    public readonly TextManager TM;
    public readonly PlayerPrefsManager PPM;
    public readonly ShopManager SM;
    public readonly UpgradeManager UM;
    public readonly RestlessEarningManager REM;
    public readonly UIManager UI;
    /// <summary>
    /// Every object made by Make, in creation order; Find returns the first match by name and
    /// Changes reports in this order.
    /// </summary>
    readonly List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// The state last reported for each object; an object missing here counts as changed.
    /// </summary>
    readonly Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();

    /// <summary>Launches the game: builds the scene and runs its first frame.</summary>
    public Scene()
    {
        Player.Load();
        Application.identifier = "com.example.fidgetspinner";

        var managers = new GameObject("Managers");
        PPM = managers.AddComponent<PlayerPrefsManager>();
        TM = managers.AddComponent<TextManager>();
        GC = managers.AddComponent<GameController>();
        UM = managers.AddComponent<UpgradeManager>();
        REM = managers.AddComponent<RestlessEarningManager>();
        UI = managers.AddComponent<UIManager>();
        UI.AM = managers.AddComponent<AdsManager>();
        var SC = managers.AddComponent<SoundController>();
        managers.AddComponent<SpinnerShopManager>().PPM = PPM;
        managers.AddComponent<SimpleJSONRequest>().url = Url("apps.json");
        // The cross-references a Unity inspector would hold; all are in place before the first
        // frame runs at the end of the constructor.
        TM.PPM = GC.PPM = UM.PPM = REM.PPM = PPM;
        GC.TM = UM.TM = REM.TM = TM;
        GC.UM = UM;
        UM.SC = SC;
        REM.GC = GC;
        // Caps offline earnings: the offline test expects 500 at restless level 4 after 100
        // minutes away.
        REM.maxEarnedCoins = 500;
        GC.packageName = Application.identifier;
        UI.carkSayisi = 30;

        // Menu, with the cross-promotion banner and icons
        UI.menuPanel = Make("MenuPanel");
        Bind("StartButton", UI.menuPanel, UI.StartButton);
        Bind("Rate", UI.menuPanel, UI.Rate);
        Bind("More", UI.menuPanel, UI.More);
        // Keeps the banner's GameObject, since the Image and downloader go on it rather than on
        // the Button.
        var banner = Bind("CrossBanner", UI.menuPanel, UI.CrossBanner).gameObject;
        banner.AddComponent<Image>();
        var bannerDownloader = banner.AddComponent<BannerDownloader>();
        bannerDownloader.myImageGO = banner;
        // Two banner files; the tests see a 300x50 image under tr-TR and a 320x50 one under en-US.
        bannerDownloader.urls = new[] { Url("banner.png"), Url("banner_tr.png") };
        for (int i = 1; i <= 6; i++)
        {
            // Cross1 to Cross6, the names the cross-promotion test clicks.
            var icon = Bind("Cross" + i, UI.menuPanel, UI.CrossIcons).gameObject;
            icon.AddComponent<Image>();
            var imageDownloader = icon.AddComponent<ImageDownloader>();
            imageDownloader.myImageGO = icon;
            imageDownloader.url = Url("icon" + i + ".png");
        }

        // Skin change panel
        var firstSkin = Resources.Load<Sprite>("skins/spinner1a");
        UI.changePanel = Make("ChangePanel");
        // Starts inactive, so State reports it and its children hidden until the start button
        // shows it.
        UI.changePanel.SetActive(false);
        UI.spinner = Make("Spinner", UI.changePanel);
        UI.spinner.AddComponent<Image>().sprite = firstSkin;
        // Left and Right share one listener; Click sets
        // EventSystem.current.currentSelectedGameObject before invoking, and that is the only
        // input telling the two apart in this scene.
        Bind("Left", UI.changePanel, UI.Change);
        Bind("Right", UI.changePanel, UI.Change);
        Bind("StartSpinner", UI.changePanel, UI.StartSpinner);

        // Game, with its spinner
        var game = UI.gameUI = Make("GameUI");
        // Inactive until the game starts; State's parent walk hides every child with it.
        game.SetActive(false);
        UI.spinnerSwipe = Make("SpinnerSwipe", game);
        UI.spinnerSwipe.SetActive(false);
        UI.spinnerSwipe.AddComponent<Image>().sprite = firstSkin;
        var spinner = UI.spinnerSwipe.AddComponent<SpinnerControl>();
        spinner.GC = GC;
        spinner.TM = TM;
        spinner.PPM = PPM;
        spinner.swipesPerRound = 3;
        // With both multipliers at 1, a 100-pixel swipe adds 200 degrees per second, and friction
        // 360 stops it in about 0.56 s after roughly 56 degrees.
        spinner.pushPerPixel = 2;
        spinner.friction = 360;
        UI.spinsContainer = Make("SpinsContainer", game);
        UI.spinsContainer.SetActive(false);
        GC.MultiplierImage = Make("MultiplierBar", game).AddComponent<Image>();
        Bind("ChangeSpinner", game, UI.ChangeSpinner);
        Bind("RateGame", game, GC.RateGame);

        // Sound
        GC.SoundGameObject = UI.soundManager = Make("SoundManager");
        SC.audioSource = GC.SoundGameObject.AddComponent<AudioSource>();
        // Named clips and sprites let printed sound lines and State identify them; the sound test
        // expects OpenShopPanel and PurchaseUpgrade, and the switch shows SoundON or SoundOFF.
        SC.OpenShopPanelClip = new AudioClip { name = "OpenShopPanel" };
        SC.PurchaseUpgradeClip = new AudioClip { name = "PurchaseUpgrade" };
        GC.SoundONSprite = new Sprite { name = "SoundON" };
        GC.SoundOFFSprite = new Sprite { name = "SoundOFF" };
        GC.SoundImage = Bind("Sound", game, GC.ChangeSoundState).gameObject.AddComponent<Image>();
        GC.SoundImage.sprite = GC.SoundONSprite;

        // The sliding shop, closed below the screen, opened above that
        var shop = Make("ShopPanel", game);
        shop.AddComponent<Image>();
        SM = GC.SM = shop.AddComponent<ShopManager>();
        SM.GC = GC;
        SM.TM = TM;
        SM.SC = SC;
        SM.smoothTime = 0.1f;
        SM.PanelOpenedPos = new GameObject("PanelOpenedPos");
        SM.PanelClosedPos = new GameObject("PanelClosedPos");
        // State treats y below 0 as hidden, so the shop with all its groups, labels and purchase
        // buttons counts as off screen until it moves up.
        SM.PanelClosedPos.transform.position = shop.transform.position = new Vector3(0, -1000, 0);
        // Five groups under the shop; the tab test expects exactly one of them at alpha 1 after
        // each tab opens.
        SM.SPINNERS_CG = Make("SpinnersGroup", shop).AddComponent<CanvasGroup>();
        SM.SPEED_CG = Make("SpeedGroup", shop).AddComponent<CanvasGroup>();
        SM.GREASE_CG = Make("GreaseGroup", shop).AddComponent<CanvasGroup>();
        SM.RESTLESS_CG = Make("RestlessGroup", shop).AddComponent<CanvasGroup>();
        SM.SETTINGS_CG = Make("SettingsGroup", shop).AddComponent<CanvasGroup>();
        // Each purchase button sits in its group, so Click refuses it while that group's alpha is
        // 0.
        UM.PurchaseSpeedButton = Make("PurchaseSpeed", SM.SPEED_CG.gameObject).AddComponent<Button>();
        UM.PurchaseGreaseButton = Make("PurchaseGrease", SM.GREASE_CG.gameObject).AddComponent<Button>();
        UM.PurchaseRestlessButton = Make("PurchaseRestless", SM.RESTLESS_CG.gameObject).AddComponent<Button>();
        // The Image goes to SM; the game-over test expects BackToGame hidden once a round ends.
        SM.BackToGameImage = Bind("BackToGame", game, SM.CloseShopPanelMethod).gameObject.AddComponent<Image>();
        Bind("Spinners", game, SM.OpenSpinnersPanel);
        // Tab hands the arrow anchor back through out, straight into UM's field.
        UM.SpeedShopButton = Tab("Speed", game, SM.OpenSpeedPanel, out UM.speedArrowInitialPos);
        UM.GreaseShopButton = Tab("Grease", game, SM.OpenGreasePanel, out UM.greaseArrowInitialPos);
        UM.RestlessShopButton = Tab("Restless", game, SM.OpenRestlessPanel, out UM.restlessArrowInitialPos);
        Bind("Settings", game, SM.OpenSettingsPanel);

        // Game over and offline earnings
        var gameover = Make("GameoverPanel", game);
        GC.GAMEOVER_CG = gameover.AddComponent<CanvasGroup>();
        Bind("PlayAgain", gameover, GC.SetGame);
        // Two listeners, run in the order added: GC.SetShop, then SM.OpenSpinnersPanel.
        Bind("Shop", gameover, GC.SetShop).onClick.AddListener(SM.OpenSpinnersPanel);
        // No parent, so the offline panel can show over the menu; only its canvas group's alpha
        // hides it.
        var offline = Make("OfflinePanel");
        REM.EARNINGPANEL_CG = offline.AddComponent<CanvasGroup>();
        Bind("Collect", offline, REM.CollectCoins);

        // The labels, each on the panel that its header names
        foreach (var field in typeof(TextManager).GetFields().Where(f => f.FieldType == typeof(Text)))
        {
            // Every Text field needs its own Header: without one the attribute is null and reading
            // header throws.
            string header = field.GetCustomAttribute<HeaderAttribute>().header;
            // Example: a header starting with SHOP puts the label in the shop, hidden while the
            // shop is below the screen; other headers fall to GameUI.
            var panel = header.StartsWith("SHOP") ? shop : header.StartsWith("GAMEOVER") ? gameover : header.StartsWith("OFFLINE") ? offline : game;
            field.SetValue(TM, Make(field.Name, panel).AddComponent<Text>());
        }

        // The constructor returns with the first frame done, so the launch test can read CoinsText
        // and the splash ad line right after construction.
        Player.Frame();
    }

    /// <summary>Runs one typed command: click NAME, swipe PIXELS, wait SECONDS or quit.</summary>
    public void Do(string command)
    {
        // Blank or space-only input yields no words and reaches the null case; words after the
        // second are ignored.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument gives an empty string, which float.Parse rejects with a
        // FormatException for swipe and wait.
        string argument = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case "click": Click(argument); break;
            // Invariant culture keeps 0.5 meaning a half even while a test runs under tr-TR, where
            // the decimal separator is a comma.
            case "swipe": Swipe(float.Parse(argument, CultureInfo.InvariantCulture)); break;
            case "wait": Player.Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
            case "quit": Player.Quit(); break;
            case null: break;
            default: Console.WriteLine("commands: click NAME, swipe PIXELS, wait SECONDS, quit"); break;
        }
    }

    /// <summary>Taps a button on screen as Unity's event system does, then runs a frame.</summary>
    public void Click(string name)
    {
        var go = Find(name);
        // An unknown name gives null and fails the Button check; a hidden button, such as a
        // purchase button in the closed shop, is refused too.
        if (go?.GetComponent<Button>() == null || State(go) == "hidden")
        {
            Console.WriteLine("no button on screen: " + name);
            return;
        }
        // Set before invoking so a listener shared by several buttons can tell which was tapped.
        EventSystem.current.currentSelectedGameObject = go;
        go.GetComponent<Button>().onClick.Invoke();
        // One frame after the tap lets Update-driven reactions run before the next command.
        Player.Frame();
    }

    /// <summary>Swipes across the spinner: the finger goes down in one frame and up in the next.</summary>
    public void Swipe(float pixels)
    {
        // The start position is recorded in the first frame and the distance measured in the
        // second; only the distance counts, so -100 swipes like 100 and 0 is no swipe at all.
        Input.Touch(true, new Vector3(0, 0, 0));
        Player.Frame();
        Input.Touch(false, new Vector3(pixels, 0, 0));
        Player.Frame();
    }

    /// <summary>What changed on screen since the last call, a line for each object.</summary>
    public List<string> Changes()
    {
        var lines = new List<string>();
        foreach (var go in objects)
        {
            string state = State(go);
            // Skipped only when an earlier call recorded the very same state.
            if (shown.TryGetValue(go, out var old) && old == state) continue;
            shown[go] = state;
            lines.Add(go.name + ": " + state);
        }
        return lines;
    }

    /// <summary>
    /// A label's text, an image's shown sprite, or "shown"; "hidden" when it or a parent is
    /// inactive, below the screen or in a transparent canvas group, or when the image is transparent.
    /// </summary>
    public static string State(GameObject go)
    {
        // Walks from the object up to the root: any ancestor inactive, below y 0 or in a group at
        // exactly alpha 0 hides it, while a group at 0.5 still counts as shown. Without a
        // CanvasGroup the ?. gives null, which never equals 0.
        for (var t = go.transform; t != null; t = t.parent)
        {
            if (!t.gameObject.activeSelf || t.position.y < 0 || t.GetComponent<CanvasGroup>()?.alpha == 0) return "hidden";
        }
        var text = go.GetComponent<Text>();
        var image = go.GetComponent<Image>();
        // A label's text wins over any image on the same object.
        if (text != null) return text.text;
        if (image == null) return "shown";
        if (image.color.a == 0) return "hidden";
        // overrideSprite takes precedence whenever it is set.
        var sprite = image.overrideSprite ?? image.sprite;
        // Unnamed sprites report their size, for example image 320x50 for the English banner in
        // the tests.
        return sprite == null ? "shown" : sprite.name != "" ? sprite.name : "image " + sprite.rect.width + "x" + sprite.rect.height;
    }

    /// <summary>
    /// Searches only objects from Make; with duplicate names the first made wins.
    /// </summary>
    public GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

    GameObject Make(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.SetParent(parent?.transform);
        objects.Add(go);
        return go;
    }

    Button Bind(string name, GameObject parent, Action call)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // Returned so callers can add a second listener or an Image.
        button.onClick.AddListener(call);
        return button;
    }

    // An upgrade's tab button: child 0 is where its arrow bobs, child 1 the arrow.
    Button Tab(string name, GameObject parent, Action open, out GameObject arrowInitialPos)
    {
        var tab = Bind(name, parent, open);
        // Made with new GameObject, not Make, so the anchor stays out of objects and is never
        // reported.
        arrowInitialPos = new GameObject(name + "ArrowPos");
        arrowInitialPos.transform.SetParent(tab.transform);
        arrowInitialPos.transform.position = new Vector3(0, 40, 0);
        Make(name + "Arrow", tab.gameObject).AddComponent<Image>();
        return tab;
    }

    /// <summary>
    /// A file URI into the data folder beside the built program, so the downloaders fetch local
    /// files.
    /// </summary>
    static string Url(string file) => new Uri(Path.Combine(AppContext.BaseDirectory, "data", file)).AbsoluteUri;
}
