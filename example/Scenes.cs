// The engine's part of the game: the scenes and prefabs that Unity's editor would keep in scene and
// prefab files, built in code. Only the objects and fields the scripts use; the art is blank. Buttons
// are named after the method they call. Screen space: each scene's UICamera looks along z at a
// "Screen" ten units ahead, 10 units high and 17.8 wide.
using System.Collections.Generic;
using mset;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Screen2D puts the UICamera on this layer, and Obj copies a parent's layer to each child, so
    /// everything built under a scene's Screen shares it. Commands.Show gives screen points only
    /// for colliders on TouchManager's layer, which is this one.
    /// </summary>
    const int uiLayer = 5;
    // MissleController's rays hit layer 10 only.
    const int enemyLayer = 10;

    /// <summary>
    /// Register builds one zombie prefab per id, so adding an id here adds a
    /// "Prefabs/Enemies/Zombie" prefab for it.
    /// </summary>
    public static readonly int[] enemyIds = { 1, 2, 3 };

    public static void Register()
    {
        // Commands.Start opens "loader" first. Register must run before any scene loads, since
        // Level loads the missile and radar-dot prefabs from these registrations.
        Host.RegisterScene("loader", Loader);
        Host.RegisterScene("menu", Menu);
        // All ten level scenes share the one builder, so sc1 to sc10 start from the same objects
        // here.
        for (int i = 1; i <= 10; i++) Host.RegisterScene("sc" + i, Level);
        foreach (int id in enemyIds)
        {
            // The id is copied into a local that each prefab builder captures.
            int enemy = id;
            Host.RegisterPrefab("Prefabs/Enemies/Zombie" + id, () => Zombie(enemy));
        }
        Host.RegisterPrefab("Prefabs/Enemies/ZombieExplo", ZombieExplo);
        for (int i = 1; i <= 31; i++)
        {
            // Without this copy, every builder would capture the one loop variable and see its
            // final value, 32, rather than its own number.
            int number = i;
            Host.RegisterPrefab("Prefabs/WaveManagers/WaveManager" + i, () => WaveManager(number));
        }
        // MissleController and Rigidbody go on the same root object; the chain goes back through
        // gameObject to add the second component.
        Host.RegisterPrefab("Prefabs/Missile", () => Obj("Missile", null, 0, 0, 0).AddComponent<MissleController>().gameObject.AddComponent<Rigidbody>());
        Host.RegisterPrefab("Prefabs/RadarDot", () => Obj("RadarDot", null, 0, 0, 0).AddComponent<SpriteRenderer>());
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent, float x, float y, float z = 0f)
    {
        // A child takes its parent's layer when it is made, so a later change to the parent's
        // layer does not reach children already built. A root keeps the default layer.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.layer = parent.layer;
            go.transform.parent = parent.transform;
        }
        // Set after parenting, so x, y and z are relative to the parent; for a root they are world
        // coordinates.
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Hidden(GameObject go)
    {
        // Returns the same object so a build can hide it within one expression.
        go.SetActive(false);
        return go;
    }

    static void Box(GameObject go, float width, float height)
    {
        // The box is 0.1 deep, just enough to be hit by rays along z.
        go.AddComponent<BoxCollider>().size = new Vector3(width, height, 0.1f);
    }

    static TextMesh Text(string name, GameObject parent, float x, float y, string text = "")
    {
        TextMesh mesh = Obj(name, parent, x, y).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    // A label holds the key that LangText translates.
    static TextMesh Label(GameObject parent, float x, float y, string key)
    {
        // Every label object is named "Label"; its starting text is the key, not the words shown.
        TextMesh mesh = Text("Label", parent, x, y, key);
        mesh.gameObject.AddComponent<LangText>();
        return mesh;
    }

    // Buttons stand a little in front of their parent, so a window's own collider does not cover them.
    static T Button<T>(string method, GameObject parent, float x, float y, MonoBehaviour control, string label = null) where T : TierButton
    {
        // The object is named after the method its button calls, which is why buttons carry names
        // such as "NextPain" or "ThrowGrenade".
        GameObject go = Obj(method, parent, x, y, -0.1f);
        Box(go, 2.6f, 0.8f);
        T button = go.AddComponent<T>();
        // The control may be null, as for the one-time offer's buy button.
        button.control = control;
        button.methodToCall = method;
        // Without a label argument the button gets no Label child; popups add plain Text captions
        // instead, which LangText does not translate.
        if (label != null) Label(go, 0, 0, label);
        return button;
    }

    static PurchaseButton Offer(string method, GameObject parent, float x, float y, MonoBehaviour control)
    {
        // The icon sits to the left and the two texts to the right of the button's centre.
        PurchaseButton button = Button<PurchaseButton>(method, parent, x, y, control);
        button.spriteRenderer = Obj("Icon", button.gameObject, -1, 0).AddComponent<SpriteRenderer>();
        button.topText = Text("TopText", button.gameObject, 0.5f, 0.2f);
        button.bottomText = Text("BottomText", button.gameObject, 0.5f, -0.2f);
        return button;
    }

    static GameObject Screen2D(float height)
    {
        // The camera is placed height units up and 10 back, so the Screen child lands at world (0,
        // height, 0). A level passes 100 to keep its interface well away from the 3D world at the
        // origin.
        GameObject camera = Obj("UICamera", null, 0, height, -10);
        // The layer is set before the Screen child is made, so Obj passes uiLayer down to the
        // Screen and to everything built under it.
        camera.layer = uiLayer;
        camera.AddComponent<TouchManager>();
        // The click-sound object is a separate root, not a child of the camera.
        new GameObject("TouchButtonSound").AddComponent<TouchButtonSound>().clickClip = new AudioClip("click", 0.1f);
        return Obj("Screen", camera, 0, 0, 10);
    }

    static GameObject Window(string name, GameObject parent, float z)
    {
        // A window starts hidden, and its 18 by 10 collider is a little wider than the 17.8-wide
        // screen, so it covers the whole screen at its z.
        GameObject window = Hidden(Obj(name, parent, 0, 0, z));
        Box(window, 18, 10);
        return window;
    }

    static T Sprite<T>(string name, GameObject parent, float x, float y) where T : Renderer
    {
        return Obj(name, parent, x, y).AddComponent<T>();
    }

    // ---- loader ----

    static void Loader()
    {
        // The loader scene builds no camera or screen, only the managers and the loading text.
        Loader loader = new GameObject("Loader").AddComponent<Loader>();
        loader.loadingText = Text("LoadingText", loader.gameObject, 0, 0);
        AdManager ads = new GameObject("AdManager").AddComponent<AdManager>();
        ads.entryInterstitialDelay = 1f;
        ads.inGameInterstitialDelay = 1f;
        new GameObject("GPSManager").AddComponent<GPSManager>().leaderBoardID = "survival";
        ShopManager shop = new GameObject("ShopManager").AddComponent<ShopManager>();
        shop.purchaseSprites = new Sprite[8];
        // Each sprite is named after the PurchaseType value 0 to 7 that indexes it.
        for (int i = 0; i < 8; i++) shop.purchaseSprites[i] = new Sprite(((ShopManager.PurchaseType)i).ToString());
        shop.gunPrice = "$1.99";
        shop.grenadePrice = "$0.99";
        shop.hpPrice = "$1.99";
        shop.armorPrice = "$0.99";
        shop.allPrice = "$4.99";
        new GameObject("LockCursor").AddComponent<LockCursor>();
    }

    // ---- menu ----

    static void Menu()
    {
        // The menu's screen is at height 0.
        GameObject screen = Screen2D(0);
        MenuController menu = new GameObject("MenuController").AddComponent<MenuController>();
        menu.menuMusic = new AudioClip("menu music", 90f);
        Obj("Logo", screen, 0, 3.2f).AddComponent<Renderer>().gameObject.AddComponent<Shine>().shineTime = 1f;

        // The top bar starts hidden, like every pane below.
        menu.topBar = Hidden(Obj("TopBar", screen, 0, 4.2f));
        menu.paneName = Text("PaneName", menu.topBar, 0, 0.3f);
        menu.paneDescription = Text("PaneDescription", menu.topBar, 0, -0.3f);
        Button<TierButton>("Back", menu.topBar, -7, 0, menu, "BACK");

        // Pane indices: 0 main, 1 modes, 2 weapons shop, 3 genetic shop, 4 stages. The settings
        // pane is kept in its own field, outside this array.
        menu.panes = new GameObject[5];
        GameObject main = menu.panes[0] = Hidden(Obj("MainPane", screen, 0, 0));
        Button<TierButton>("NextPain", main, 0, 1, menu, "PLAY");
        Button<TierButton>("Armory", main, 0, 0, menu, "ARMORY");
        Button<TierButton>("Settings", main, 0, -1, menu, "SETTINGS");
        Button<TierButton>("Leaderboards", main, 0, -2, menu, "LEADERBOARDS");

        GameObject modes = menu.panes[1] = Hidden(Obj("ModesPane", screen, 0, 0));
        GameModeController mode = modes.AddComponent<GameModeController>();
        // Builds the mode button, puts a "SELECTED" label under it, hides that label and stores
        // the label's object, all in one chain.
        mode.normalSelected = Hidden(Label(Button<TierButton>("SelectNormal", modes, -3, 0, menu, "NORMAL").gameObject, 0, -0.6f, "SELECTED").gameObject);
        mode.survivalSelected = Hidden(Label(Button<TierButton>("SelectSurvival", modes, 3, 0, menu, "SURVIVAL").gameObject, 0, -0.6f, "SELECTED").gameObject);

        menu.panes[2] = Shop("WeaponsPane", screen, menu, ShopController.ShopType.weapons, "WEAPON", "GRENADE");
        menu.panes[3] = Shop("GeneticPane", screen, menu, ShopController.ShopType.genetic, "HEALTH", "ARMOR");
        menu.panes[4] = Stages(screen);

        // The three slider rows are spaced 1.5 apart, from y 1.5 down to -1.5.
        GameObject settings = menu.paneSettings = Hidden(Obj("SettingsPane", screen, 0, 0));
        SliderRow(settings, "Music", Global.PlayerPrefsName.musicVolume, 1.5f, "MUSIC");
        SliderRow(settings, "Sound", Global.PlayerPrefsName.soundVolume, 0, "SOUND");
        SliderRow(settings, "Look", Global.PlayerPrefsName.lookSensitive, -1.5f, "LOOK SENSITIVITY");
        GameObject restore = Obj("RestorePurchases", settings, 0, -3);
        Box(restore, 4, 0.8f);
        // The restore button is a RestoreButton rather than a TierButton, so it is built by hand
        // with its own 4-wide collider and no method name.
        restore.AddComponent<RestoreButton>().Name = Label(restore, 0, 0, "RESTORE PURCHASES");

        // Popups stand at z -1, in front of the panes at z 0, and their buttons at -1.1 are in
        // front of the popup's own collider.
        TwoButtonsPopup two = menu.twoButtonsPopup = Window("TwoButtonsPopup", screen, -1).AddComponent<TwoButtonsPopup>();
        two.popupText = Text("PopupText", two.gameObject, 0, 1);
        two.leftButtonText = Text("Text", Button<TierButton>("LeftButton", two.gameObject, -2, -1, two).gameObject, 0, 0);
        two.rightButtonText = Text("Text", Button<TierButton>("RightButton", two.gameObject, 2, -1, two).gameObject, 0, 0);

        OneButtonPopup one = menu.oneButtonPopup = Window("OneButtonPopup", screen, -1).AddComponent<OneButtonPopup>();
        one.popupText = Text("PopupText", one.gameObject, 0, 1);
        one.buttonText = Text("Text", Button<TierButton>("ButtonPressed", one.gameObject, 0, -1, one).gameObject, 0, 0);

        BoughtPopup bought = menu.boughtPopup = Window("BoughtPopup", screen, -1).AddComponent<BoughtPopup>();
        bought.spriteRenderer = Sprite<SpriteRenderer>("Icon", bought.gameObject, 0, 2);
        bought.popupTopText = Text("TopText", bought.gameObject, 0, 1);
        bought.popupBottomText = Text("BottomText", bought.gameObject, 0, 0.4f);
        Button<TierButton>("ButtonPressed", bought.gameObject, 0, -1, bought, "OK");

        // The bar waits off the screen's left edge until it slides in by xDelta.
        GameObject bar = Obj("PurchaseBar", screen, -12, -3.6f, -0.5f);
        // With xDelta 6, sliding in moves the bar from x -12, wholly past the edge at about -8.9,
        // to x -6, inside the screen.
        Box(bar, 5, 1.2f);
        PurchaseBar purchaseBar = menu.purchaseBar = bar.AddComponent<PurchaseBar>();
        purchaseBar.xDelta = 6;
        purchaseBar.spriteRenderer = Sprite<SpriteRenderer>("Icon", bar, -2, 0);
        purchaseBar.topText = Text("TopText", bar, 0.5f, 0.25f);
        purchaseBar.bottomText = Text("BottomText", bar, 0.5f, -0.25f);

        // Hidden returns the GameObject, so the TextMesh is fetched back from it.
        menu.loadingText = Hidden(Text("LoadingText", screen, 0, 0, "LOADING").gameObject).GetComponent<TextMesh>();
        // At z -2 this active cover is nearer the camera than every pane, popup and button of the
        // menu, so a ray from the UI camera meets it first.
        menu.collider = Obj("InputCover", screen, 0, 0, -2);
        // The cover's collider spans the whole screen, like a window's.
        Box(menu.collider, 18, 10);
    }

    // Each column: [0] the item, [1] its video (a cooldown timer or "OWNED" while inactive), [2] its price.
    static GameObject Shop(string name, GameObject screen, MenuController menu, ShopController.ShopType type, string left, string right)
    {
        GameObject pane = Hidden(Obj(name, screen, 0, 0));
        ShopController shop = pane.AddComponent<ShopController>();
        // Both shop panes share this builder and differ only in shop type and in the two column
        // captions.
        shop.shopType = type;
        shop.minX = -8;
        shop.maxX = 8;
        // The columns stand at x -4 and 4; the item name heads each one.
        shop.leftButtons = ShopColumn(pane, shop, -4, "Left", left);
        shop.rightButtons = ShopColumn(pane, shop, 4, "Right", right);
        Button<TierButton>("Restore", pane, 0, -3, shop, "RESTORE");
        Button<TierButton>("NextPain", pane, 6.5f, -4, menu, "NEXT");
        return pane;
    }

    static ActiveButton[] ShopColumn(GameObject pane, ShopController shop, float x, string side, string item)
    {
        // The caption is not a button and has no collider. Its label sits in noActiveObjects, so
        // it shows while the ActiveButton is inactive.
        ActiveButton owned = Obj(item, pane, x, 2).AddComponent<ActiveButton>();
        owned.activeObjects = new GameObject[0];
        owned.noActiveObjects = new[] { Label(owned.gameObject, 0, 0, item).gameObject };

        ActiveButton watch = Button<ActiveButton>("Watch" + side, pane, x, 0.5f, shop);
        // The "WATCH VIDEO" label shows while the button is active.
        watch.activeObjects = new[] { Label(watch.gameObject, 0, 0, "WATCH VIDEO").gameObject };
        GameObject cooldown = Obj("Cooldown", watch.gameObject, 0, 0);
        watch.text = Text("Timer", cooldown, 0, 0);
        // While inactive, both the cooldown timer and "OWNED" are listed here to be shown
        // together.
        watch.noActiveObjects = new[] { cooldown, Label(watch.gameObject, 0, 0, "OWNED").gameObject };

        // The price text is the only thing shown while buying is active; nothing is listed for the
        // inactive state.
        ActiveButton buy = Button<ActiveButton>("Buy" + side, pane, x, -1, shop);
        buy.text = Text("Price", buy.gameObject, 0, 0);
        buy.activeObjects = new[] { buy.text.gameObject };
        buy.noActiveObjects = new GameObject[0];
        // The order must match the column layout named above: item, video, price.
        return new[] { owned, watch, buy };
    }

    static GameObject Stages(GameObject screen)
    {
        GameObject pane = Hidden(Obj("StagesPane", screen, 0, 0));
        StagesController stages = pane.AddComponent<StagesController>();
        stages.minX = -8;
        stages.tierText = Text("TierText", pane, -1, 2.4f);
        stages.missionText = Text("MissionText", pane, -1, -2.1f);
        stages.descriptionText = Text("DescriptionText", pane, -1, -2.7f);
        stages.tierBackground = new GameObject[3];
        for (int t = 0; t < 3; t++)
        {
            // Tier buttons land at x -5, -1 and 3 for tiers 1 to 3. Their labels use the keys
            // "[tier 1]" to "[tier 3]".
            GameObject tier = Button<TierButton>("Tier" + (t + 1), pane, -5 + 4 * t, 3.2f, stages, "[tier " + (t + 1) + "]").gameObject;
            // At z 0.05 the background sits just behind its tier button.
            stages.tierBackground[t] = Obj("TierBackground", tier, 0, 0, 0.05f);
        }
        stages.stages = Obj("Stages", pane, -1, 0.4f);
        stages.stageButtons = new StageButton[10];
        for (int i = 0; i < 10; i++)
        {
            // Two rows of five: x = -4.4 + (i % 5) * 2.2 gives -4.4, -2.2, 0, 2.2 and 4.4. For
            // example, Stage7 (i = 6) is at x -2.2, y -0.8, relative to the Stages object at (-1,
            // 0.4).
            GameObject go = Obj("Stage" + (i + 1), stages.stages, -4.4f + (i % 5) * 2.2f, i < 5 ? 0.8f : -0.8f, -0.1f);
            Box(go, 2, 1.4f);
            StageButton button = stages.stageButtons[i] = go.AddComponent<StageButton>();
            // Stage numbers are zero-based here, and only the tenth button is marked final.
            button.stage = i;
            button.final = i == 9;
            button.stagesController = stages;
            // The locked, done and active markers share one spot and all start active.
            button.locked = Obj("Locked", go, 0, 0);
            button.done = Obj("Done", go, 0, 0);
            button.active = Obj("Active", go, 0, 0);
            button.numberText = Text("Number", go, 0, 0);
        }
        // The lock cover starts hidden and at z -0.3 stands in front of the stage buttons at -0.1;
        // it has no collider of its own.
        stages.lockTier = Hidden(Obj("LockTier", pane, -1, 0.4f, -0.3f));
        stages.tierLockedText = Text("TierLockedText", stages.lockTier, 0, 0);
        stages.purchaseButton = new[] { Offer("BuyTop", pane, 6.2f, 1, stages), Offer("BuyBottom", pane, 6.2f, -0.5f, stages) };
        return pane;
    }

    static void SliderRow(GameObject pane, string name, string key, float y, string label)
    {
        // The handle moves between local x -3 and 3 of a slider placed at x 1; the row's label
        // sits at -5.5.
        Slider slider = Obj(name + "Slider", pane, 1, y).AddComponent<Slider>();
        // The key names the PlayerPrefs entry this slider stands for, taken from
        // Global.PlayerPrefsName.
        slider.key = key;
        slider.minX = -3;
        slider.maxX = 3;
        Label(slider.gameObject, -5.5f, 0, label);
        GameObject handle = Obj(name + "Handle", slider.gameObject, 0, 0, -0.1f);
        Box(handle, 0.6f, 0.6f);
        // Handle and slider point at each other: the SliderButton holds the slider, and the slider
        // holds the handle's transform.
        handle.AddComponent<SliderButton>().slider = slider;
        slider.handle = handle.transform;
    }

    // ---- a level: sc1 .. sc10 ----

    static void Level()
    {
        GameObject player = Obj("Player", null, 0, 0, 0);
        PlayerController controller = player.AddComponent<PlayerController>();
        // The camera sits 1.6 up, at eye height above the player's origin.
        GameObject eyes = Obj("PlayerCamera", player, 0, 1.6f, 0);
        controller.playerCamera = eyes.AddComponent<Camera>();
        // Three guns, with damage, clip size and reload time rising from Gun1 to Gun3; the three
        // entries in each by-tier array below match the three tier buttons.
        controller.guns = new[] { Gun(eyes, "Gun1", 10, 60, 1.5f), Gun(eyes, "Gun2", 15, 80, 1.2f), Gun(eyes, "Gun3", 25, 100, 1f) };
        controller.healthByTier = new[] { 100f, 150f, 200f };
        controller.armorByTier = new[] { 50f, 100f, 150f };
        controller.grenadePeriodByTier = new[] { 20f, 15f, 10f };
        Navigator navigator = player.AddComponent<Navigator>();
        navigator.distance = 40;
        navigator.scale = 0.04f;
        // This load works because Register has already registered the radar-dot prefab.
        navigator.point = Resources.Load<GameObject>("Prefabs/RadarDot");

        GameObject city = Obj("City", null, 0, 0, 0);
        CityController cityController = city.AddComponent<CityController>();
        cityController.fakeFlare = Obj("FakeFlare", city, 0, 30, 100);
        cityController.rain = Obj("Rain", city, 0, 20, 0);
        cityController.cyllinderCity = Obj("CylinderCity", city, 0, 0, 0);
        cityController.skyManager = city.AddComponent<SkyManager>();
        cityController.sky = city.AddComponent<Sky>();
        cityController.skies = new Texture { name = "skies" };
        cityController.sunset = new Texture { name = "sunset" };
        cityController.dayTex = new Texture2D(1, 1) { name = "day lightmap" };
        cityController.sunsetTex = new Texture2D(1, 1) { name = "sunset lightmap" };
        cityController.fogTex = new Texture2D(1, 1) { name = "fog lightmap" };
        // The sandbags are a root renderer handed to GameInterface further down.
        Renderer sandbags = Sprite<Renderer>("Sandbags", null, 0, 0);
        // The blast starts hidden at ground level, 8 ahead, and is scaled to a 16 by 16 disc.
        GameObject blast = Hidden(Obj("GrenadeBlast", null, 0, 0.1f, 8));
        blast.transform.localScale = new Vector3(16, 1, 16);
        blast.AddComponent<Renderer>();
        GrenadeEffect grenadeEffect = blast.AddComponent<GrenadeEffect>();
        grenadeEffect.growTime = 0.3f;
        grenadeEffect.fadeOutTime = 0.7f;
        grenadeEffect.maxAlpha = 0.8f;

        // The interface screen sits at world y 100, above the level's world around the origin.
        GameObject screen = Screen2D(100);
        // Screen2D returns the Screen, so the UICamera is its parent.
        Camera uiCamera = screen.transform.parent.gameObject.GetComponent<Camera>();
        GameObject hud = Obj("GameInterface", screen, 0, 0);
        hud.AddComponent<AudioSource>();
        GameInterface ui = hud.AddComponent<GameInterface>();
        ui.sandbaxRenderer = sandbags;
        ui.grenadeEffect = grenadeEffect;
        ui.enemyLeft = Text("EnemyLeft", hud, 0, 4.4f);
        ui.healthBar = Bar(hud, "HealthBar", 4.4f);
        ui.armorBar = Bar(hud, "ArmorBar", 3.9f);
        // Laid out for 4:3; the floating elements move out to the edges of a wider screen.
        TierButton pause = Button<TierButton>("Pause", hud, 5.8f, 4.3f, ui, "PAUSE");
        // The pause button floats to the right edge; the radar below floats with the default side.
        UIFloatingElement floating = pause.gameObject.AddComponent<UIFloatingElement>();
        floating.cam = uiCamera;
        floating.side = UIFloatingElement.UIFloatSide.Right;
        // Its control is the PlayerController, so a tap calls PlayerController's ThrowGrenade.
        TierButton grenade = Button<TierButton>("ThrowGrenade", hud, 6.5f, -3.2f, controller, "GRENADE");
        ui.grenadeCircle = Sprite<SpriteRenderer>("GrenadeCircle", grenade.gameObject, 0, 0);
        ui.grenadeTimeText = Text("GrenadeTime", grenade.gameObject, 0, -0.6f);
        ui.gunCircle = Sprite<SpriteRenderer>("GunCircle", hud, 6.5f, -1.8f);
        ui.gunClipSizeText = Text("ClipSize", ui.gunCircle.gameObject, 0, 0);
        GameObject radar = Obj("Radar", hud, -5, -3);
        radar.AddComponent<UIFloatingElement>().cam = uiCamera;
        navigator.map = Obj("RadarMap", radar, 0, 0);
        ui.leftBlood = Blood(hud, "LeftBlood", -5);
        ui.rightBlood = Blood(hud, "RightBlood", 5);
        ui.flashRenderer = Sprite<Renderer>("Flash", hud, 0, 0);
        // The flash is tinted white at 0.8 alpha and then hidden until needed.
        ui.flashRenderer.material.color = new Color(1, 1, 1, 0.8f);
        ui.flashRenderer.gameObject.SetActive(false);
        ui.flashTime = 0.5f;
        ui.fadeController = Sprite<Renderer>("Fade", hud, 0, 0).gameObject.AddComponent<FadeController>();
        ui.tutorial = Tutorial(hud);

        // Unlike Window, these two are hidden objects with no collider; the loading window at z -3
        // stands in front of the other interface windows.
        ui.pauseWindow = Hidden(Obj("PauseWindow", hud, 0, 0, -1));
        Label(ui.pauseWindow, 0, 1, "PAUSE");
        Button<TierButton>("MenuWithAd", ui.pauseWindow, 0, -1, ui, "MENU");
        ui.loadingWindow = Hidden(Obj("LoadingWindow", hud, 0, 0, -3));
        ui.loadingText = Text("LoadingText", ui.loadingWindow, 0, 0, "LOADING");

        // At z -1.5 the offer stands in front of the result windows at -1, which can open it.
        OneTimeOfferController offer = Window("OneTimeOffer", hud, -1.5f).AddComponent<OneTimeOfferController>();
        Label(offer.gameObject, 0, 2, "ONE TIME OFFER");
        Label(offer.gameObject, 0, 1.2f, "ALL ITEMS FOREVER AND NO ADS");
        TextMesh bundlePrice = Text("Price", offer.gameObject, 0, 0.4f);
        // This button has no control object; only its method name is set.
        offer.buyButton = Button<TierButton>("BuyOneTimeOffer", offer.gameObject, 0, -1, null, "BUY");
        Button<TierButton>("CloseOneTimeOffer", offer.gameObject, 0, -2.5f, offer, "CLOSE");
        // All three result windows share the one offer window and its price text.
        ui.winWindow = Result(hud, ui, "WinWindow", ResultWindow.ResultType.win, "YOU WIN", offer, bundlePrice);
        ui.looseWindowNormal = Result(hud, ui, "LoseWindowNormal", ResultWindow.ResultType.loose, "YOU LOSE", offer, bundlePrice);
        ui.looseWindowSurvival = Result(hud, ui, "LoseWindowSurvival", ResultWindow.ResultType.loose, "GAME OVER", offer, bundlePrice);

        AdLoader adLoader = Obj("AdLoader", hud, 0, 0, -2).AddComponent<AdLoader>();
        // The ad loader's "LOADING" cover starts hidden, and the loader sits at z -2.
        adLoader.cover = Hidden(Label(adLoader.gameObject, 0, 0, "LOADING").gameObject);
    }

    static GameObject Gun(GameObject eyes, string name, float damage, int clipSize, float reloadTime)
    {
        // Each gun starts hidden, offset right, down and forward from the eyes.
        GameObject go = Hidden(Obj(name, eyes, 0.3f, -0.3f, 0.5f));
        go.AddComponent<Animation>().clips = new[]
        {
            new AnimationClip("Idle", 1), new AnimationClip("Reload", reloadTime), new AnimationClip("Shoot", 0.5f),
            new AnimationClip("Start", 0.2f), new AnimationClip("Stop", 0.2f)
        };
        GunController gun = go.AddComponent<GunController>();
        // Every gun loads the same registered missile prefab.
        gun.missleObject = Resources.Load<GameObject>("Prefabs/Missile");
        gun.damage = damage;
        gun.clipSize = clipSize;
        gun.startAnimation = true;
        gun.shootClip = new AudioClip("shot", 0.2f);
        gun.reloadClip = new AudioClip("reload", reloadTime);
        gun.reverbClip = new AudioClip("reverb", 0.5f);
        // The muzzle effect starts hidden, half a unit ahead of the gun.
        gun.shootEffect = Hidden(Obj("Muzzle", go, 0, 0, 0.5f));
        gun.shootParticleSystem = gun.shootEffect.AddComponent<ParticleSystem>();
        return go;
    }

    static BarController Bar(GameObject hud, string name, float y)
    {
        BarController bar = Obj(name, hud, -6, y).AddComponent<BarController>();
        // The fill's transform is what the bar controller gets.
        bar.bar = Sprite<Renderer>("Fill", bar.gameObject, 0, 0).transform;
        return bar;
    }

    static BloodController Blood(GameObject hud, string name, float x)
    {
        // Blood overlays start hidden, at x -5 and 5, slightly in front of the HUD.
        GameObject blood = Hidden(Obj(name, hud, x, 0, -0.2f));
        blood.AddComponent<Renderer>();
        return blood.AddComponent<BloodController>();
    }

    // Five steps, each with its arrow, in the captions' order.
    static GameObject Tutorial(GameObject hud)
    {
        // At z -0.8 the tutorial stands behind the popups and result windows at -1 and nearer.
        GameObject go = Window("Tutorial", hud, -0.8f);
        TutorialController tutorial = go.AddComponent<TutorialController>();
        tutorial.maxTimeForTape = 4;
        tutorial.tutorialText = Text("TutorialText", go, 0, 1.5f);
        // Rows of arrows and entries of directions pair by index with the captions' order. For
        // example, step 5 at (6.5, -2.4) points down toward the grenade button at (6.5, -3.2). A
        // sixth step would need both tables, the array size and the loop bound changed together.
        float[,] arrows = { { -6, 3.5f }, { -6, -2 }, { -3, 0 }, { 5, 0 }, { 6.5f, -2.4f } };
        TutorialStep.ArrowDirection[] directions =
        {
            TutorialStep.ArrowDirection.up, TutorialStep.ArrowDirection.down, TutorialStep.ArrowDirection.left,
            TutorialStep.ArrowDirection.right, TutorialStep.ArrowDirection.down
        };
        tutorial.tutorialObjects = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            TutorialStep step = Hidden(Obj("Step" + (i + 1), go, arrows[i, 0], arrows[i, 1])).AddComponent<TutorialStep>();
            step.direction = directions[i];
            step.distanace = 0.5f;
            step.speed = 1;
            tutorial.tutorialObjects[i] = step.gameObject;
        }
        return go;
    }

    static GameObject Result(GameObject hud, GameInterface ui, string name, ResultWindow.ResultType type, string title, OneTimeOfferController offer, TextMesh bundlePrice)
    {
        GameObject window = Window(name, hud, -1);
        ResultWindow result = window.AddComponent<ResultWindow>();
        result.type = type;
        result.oneTimeOfferWindow = offer;
        result.oneTimeOfferText = bundlePrice;
        Label(window, 0, 3.5f, title);
        result.score = Text("Score", window, 0, 2.6f);
        result.purchaseText = Label(window, 4.5f, 1.2f, "SPECIAL OFFER").gameObject;
        result.purchaseButton = Offer("Buy", window, 4.5f, 0, result);
        Button<TierButton>("OpenMap", window, -4, 1.2f, result, "MAP");
        Button<TierButton>("Restart", window, -4, 0.2f, result, "RESTART");
        Button<TierButton>("MenuWithAd", window, -4, -0.8f, ui, "MENU");
        Button<TierButton>("Leaderboards", window, -4, -1.8f, result, "LEADERBOARDS");
        return window;
    }

    // ---- prefabs ----

    static void Zombie(int id)
    {
        GameObject go = Obj("Zombie" + id, null, 0, 0, 0);
        // The root is on layer 10, where MissleController's rays look, and carries the collider
        // they hit.
        go.layer = enemyLayer;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        // A collider centred 1 up and 2 high spans y 0 to 2, so the zombie's feet are at its
        // origin.
        box.size = new Vector3(1.5f, 2, 1.5f);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Animator>().clips = new[]
        {
            new AnimationClip("Walk", 1), new AnimationClip("Idle", 1), new AnimationClip("Hit", 0.6f),
            new AnimationClip("Dead1", 1.2f), new AnimationClip("Dead2", 1.4f), new AnimationClip("Attack1", 1.2f), new AnimationClip("Attack2", 1)
        };
        EnemyController enemy = go.AddComponent<EnemyController>();
        enemy.moveAnim = "Walk";
        enemy.idleAnim = "Idle";
        enemy.hitAnim = "Hit";
        // These names must match clip names in the Animator list above.
        enemy.deadAnim = new[] { "Dead1", "Dead2" };
        enemy.attackAnim = new[] { "Attack1", "Attack2" };
        enemy.render = Sprite<Renderer>("Body", go, 0, 1);
        enemy.render.material.mainTexture = new Texture2D(1, 1) { name = "zombie" + id };
        enemy.shaders = new[] { Shader.Find("Diffuse"), Shader.Find("Dissolve") };
        enemy.dissolveTime = 1;
        // The HP bar sits at 2.3, just above the collider's top at 2.
        enemy.hpBarParent = Obj("HpBarParent", go, 0, 2.3f);
        enemy.hpBar = Sprite<Renderer>("HpBar", enemy.hpBarParent, 0, 0).gameObject;
        enemy.bloodEffect = Hidden(Obj("Blood", go, 0, 1.5f));
        enemy.bloodEffect.AddComponent<ParticleSystem>();
        enemy.hitClips = new[] { new AudioClip("hit", 0.3f) };
        enemy.attackCips = new[] { new AudioClip("attack", 0.5f) };
        enemy.walksClips = new[] { new AudioClip("steps", 1) };
        enemy.explodeClips = new[] { new AudioClip("explode", 1) };
    }

    static void ZombieExplo()
    {
        GameObject go = Obj("ZombieExplo", null, 0, 0, 0);
        // The body holds the three parts, each with its own Rigidbody.
        GameObject body = go.AddComponent<ZombieExplodeController>().body = Obj("Body", go, 0, 0);
        foreach (string part in new[] { "Head", "Chest", "Legs" })
        {
            Sprite<Renderer>(part, body, 0, 0).gameObject.AddComponent<Rigidbody>();
        }
        Obj("Explosion", go, 0, 0).AddComponent<ParticleSystem>();
    }

    // Three spawn points 25 units ahead of the player; WaveManager31 runs survival.
    static void WaveManager(int number)
    {
        GameObject go = Obj("WaveManager" + number, null, 0, 0, 0);
        WavesController waves;
        // Number 31 builds the survival controller with its progression settings; numbers 1 to 30
        // get a normal one.
        if (number == 31)
        {
            SurvivalWavesController survival = go.AddComponent<SurvivalWavesController>();
            survival.wavesCountToProgress = 3;
            survival.hpProgress = 25;
            survival.damageProgress = 2;
            waves = survival;
        }
        else
        {
            waves = go.AddComponent<NormalWavesController>();
        }
        waves.spawns = new SpawnController[3];
        for (int i = 0; i < 3; i++)
        {
            // The spawns stand at x -1.5, 0 and 1.5, each 25 units along z from the wave manager's
            // origin.
            waves.spawns[i] = Obj("Spawn" + i, go, -1.5f + 1.5f * i, 0, 25).AddComponent<SpawnController>();
            waves.spawns[i].spawnAreaSize = 0.5f;
        }
    }
}
