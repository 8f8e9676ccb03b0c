// The host's part: the scenes are not in the project, so each scene the scripts load is created here
// with the project's components and the values a scene would hold. Art is a blank placeholder;
// sounds are placeholder clips with a length.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYVEVIOEntertainment.API;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Install hooks scene loading, and each Build method then creates the objects of one scene, sets
/// the values they need first and calls Fill last so that only fields still empty get generated
/// objects.
/// </summary>
public static class Scenes
{
    public const string First = "Splash";
    /// <summary>
    /// Layer index given to every scenery ground; the runner's ground mask is built from it.
    /// </summary>
    public const int GroundLayer = 8;

    /// <summary>
    /// One mixer shared by every scene, so volumes and the snapshot set in one scene remain in the
    /// next; every group and snapshot below points at it.
    /// </summary>
    static readonly AudioMixer mixer = new AudioMixer { name = "Master" };
    /// <summary>
    /// Both snapshots go to the pause menu of the run scene.
    /// </summary>
    static readonly AudioMixerSnapshot defaultSnapshot = new AudioMixerSnapshot { name = "Default", audioMixer = mixer };
    static readonly AudioMixerSnapshot pausedSnapshot = new AudioMixerSnapshot { name = "Paused", audioMixer = mixer };

    /// <summary>The mixer's groups and the exposed volume of each, as the mixer asset routes them.</summary>
    public static readonly Dictionary<string, string> GroupVolumes = new Dictionary<string, string>
    {
        { "Music", "musicVolume" }, { "Voices", "voicesVolume" }, { "Sound FX", "soundFXVolume" }
    };

    /// <summary>Creates each scene's objects when the engine loads it.</summary>
    public static void Install()
    {
        // Removing before adding keeps a second Install from registering the handler twice, since
        // removing a handler that is not registered does nothing.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // A scene with any other name loads with no objects from here.
        if (scene.name == First) BuildFirst();
        else if (scene.name == "Menu") BuildMenu();
        else if (scene.name == "Scene") BuildRun();
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        // Only objects with a parent get their local position reset to the parent's origin; root
        // objects keep their default position.
        if (parent != null)
        {
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(0, 0);
        }
        if (tag != null) go.tag = tag;
        // SetActive comes last, so an object meant to start inactive is fully built, tag included,
        // before it is switched off.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The new object takes the given name and holds only the component that is returned.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    static GameObject Prefab(string name) => Engine.MakeAsset(new GameObject(name));

    /// <summary>
    /// Names run from "name 0" to "name count-1": Sprites("Present", 4) gives Present 0 to Present
    /// 3.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + " " + i }).ToArray();

    /// <summary>
    /// One mono 44.1 kHz clip per enum member, named after it, with seconds times 44100 samples:
    /// 0.5 s gives 22050 samples and 90 s gives 3969000.
    /// </summary>
    static AudioClip[] Clips(Type names, float seconds) =>
        Enum.GetNames(names).Select(n => AudioClip.Create(n, (int)(seconds * 44100), 1, 44100, false)).ToArray();

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger, float offsetY = 0)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        // Only the vertical offset can be set; the collider stays centred horizontally.
        box.offset = new Vector2(0, offsetY);
        return box;
    }

    static Rigidbody2D Body(GameObject go, RigidbodyType2D type, float gravity = 1)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        // Gravity scale stays 1 unless the caller passes another value, as the player's 4 does.
        body.gravityScale = gravity;
        return body;
    }

    static SpriteRenderer Renderer(GameObject go, string material)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        // The material takes the given text as its name.
        renderer.sharedMaterial = new Material(material);
        return renderer;
    }

    static GameObject WithTexts(GameObject go, params string[] names)
    {
        // Each name becomes a child holding a Text; the given object is returned so the call can
        // be chained.
        foreach (string n in names) Add<Text>(n, go.transform);
        return go;
    }

    /// <summary>
    /// Gives every empty UI, object, sprite, material and mixer field of a component a placeholder:
    /// a child object named after the field holding that component.
    /// </summary>
    static T Fill<T>(T component) where T : Component
    {
        // Only public instance fields are considered, so non-public fields are left as they are.
        foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields a builder set before calling Fill are skipped, which is why every builder
            // assigns its own values first and calls Fill last.
            if (f.GetValue(component) != null) continue;
            Type t = f.FieldType;
            object value = null;
            // GameObject, Transform and component fields each get a new child of the component,
            // named after the field; a component field gets a component of the field's exact type.
            if (t == typeof(GameObject)) value = Obj(f.Name, component.transform);
            else if (t == typeof(Transform)) value = Obj(f.Name, component.transform).transform;
            else if (typeof(Component).IsAssignableFrom(t)) value = Obj(f.Name, component.transform).AddComponent(t);
            else if (t == typeof(Text[])) value = new[] { Add<Text>(f.Name + " 0", component.transform), Add<Text>(f.Name + " 1", component.transform) };
            else if (t == typeof(Sprite)) value = new Sprite { name = f.Name };
            else if (t == typeof(Sprite[])) value = Sprites(f.Name, 5);
            else if (t == typeof(Material)) value = new Material(f.Name);
            else if (t == typeof(AudioMixer)) value = mixer;
            // Fields of any other type, lists and plain values included, stay as they were.
            if (value != null) f.SetValue(component, value);
        }
        return component;
    }

    /// <summary>Gives the named component fields their placeholder under the given parent, as Fill does under the component.</summary>
    static void FillUnder(Component component, Transform parent, params string[] fields)
    {
        foreach (string name in fields)
        {
            // Each name must be a public instance field of the component; its object is created
            // under the given parent and assigned even when the field already holds a value.
            FieldInfo f = component.GetType().GetField(name);
            f.SetValue(component, Obj(name, parent).AddComponent(f.FieldType));
        }
    }

    // ---------------------------------------------------------------- prefabs

    static GameObject AlertPrefab()
    {
        // The root is an empty container and the AlertWindow sits on its child Window; callers
        // store the root.
        GameObject root = Prefab("Alert Window");
        var window = Add<AlertWindow>("Window", root.transform);
        window.gameObject.AddComponent<Animator>();
        window.alertTitle = Add<Text>("Title", window.transform);
        window.alertMsg = Add<Text>("Message", window.transform);
        return root;
    }

    /// <summary>The present: a container whose child holds NewPresent, laid out as the script reads it.</summary>
    static GameObject PresentPrefab()
    {
        GameObject root = Prefab("Present");
        var present = Add<NewPresent>("NewPresent", root.transform);
        present.gameObject.AddComponent<Animator>();
        Add<Image>("Box", present.transform);
        Add<Image>("Open Button", present.transform).gameObject.AddComponent<Button>();
        present.hud = Obj("Present HUD", present.transform);
        Add<Image>("Diamond Icon", present.hud.transform);
        Add<Text>("Value", Obj("Diamonds", present.hud.transform).transform);
        Add<Text>("Value", Obj("Cost", present.hud.transform).transform);
        present.rewards = Obj("Rewards", present.transform);
        // Three reward slots, each with a frame, an item image holding outfit and photo images, a
        // label and a New text.
        for (int i = 0; i < 3; i++)
        {
            GameObject slot = Obj("Slot " + i, present.rewards.transform);
            Add<Image>("Frame", slot.transform);
            var item = Add<Image>("Item", slot.transform);
            Add<Image>("Outfit Animation", Obj("Outfit", item.transform).transform).gameObject.AddComponent<Animator>();
            Add<Image>("Frame", Add<Image>("Photo", item.transform).transform);
            Add<Text>("Label", slot.transform);
            Add<Text>("Text", Obj("New", slot.transform).transform);
        }
        present.hitToOpen = 3;
        // Arguments follow Drop's order: tier rate, colour, coin rate, coin value, photo rate,
        // golden photo, outfit rate, diamond rate and diamond value; the four tier rates add up to
        // 1000 (600 + 250 + 100 + 50).
        present.commonDrops = Drop(600, new Color32(200, 200, 200, 255), 700, 100, 300, false, 0, 0, 0);
        present.uncommonDrops = Drop(250, new Color32(80, 200, 80, 255), 500, 300, 350, false, 50, 100, 3);
        present.rareDrops = Drop(100, new Color32(60, 120, 240, 255), 300, 1000, 300, false, 200, 200, 10);
        present.epicDrops = Drop(50, new Color32(170, 60, 220, 255), 200, 3000, 300, true, 300, 200, 30);
        // Fill fills the NewPresent's remaining empty fields, and then the container above it is
        // returned as the prefab.
        return Fill(present).transform.parent.gameObject;
    }

    /// <summary>
    /// Coin and diamond drops each pair a rate with an amount, and the photo drop pairs a rate with
    /// its golden flag; the outfit rate is stored directly on the drop.
    /// </summary>
    static NewPresent.Drop Drop(int rate, Color32 color, int coinRate, int coins, int photoRate, bool golden, int outfitRate, int diamondRate, int diamonds) =>
        new NewPresent.Drop
        {
            dropRate = rate, color = color, outfitDrop = outfitRate,
            coinDrop = new NewPresent.CurrencyDropRate { rate = coinRate, value = coins },
            diamondDrop = new NewPresent.CurrencyDropRate { rate = diamondRate, value = diamonds },
            photoDrop = new NewPresent.PhotoDropRate { rate = photoRate, isGolden = golden }
        };

    // ---------------------------------------------------------------- first scene

    static void BuildFirst()
    {
        // The beta flag is on only when BETA_BUILD is exactly "1"; an unset variable or any other
        // value leaves it off.
        Add<PlayerDataControll>("PlayerDataControll").isBeta = Environment.GetEnvironmentVariable("BETA_BUILD") == "1";
        Add<MultipleLanguageDatabase>("MultipleLanguageDatabase");

        var sound = Add<SoundManager>("SoundManager");
        sound.masterAudioMixer = mixer;
        // Background music plays from a looping source on the SoundManager object itself, while
        // voices get a source on their own child.
        sound.backgroundMusicAudioSource = sound.gameObject.AddComponent<AudioSource>();
        sound.backgroundMusicAudioSource.loop = true;
        // Group names must match keys of GroupVolumes, because Show looks up each playing source's
        // group there.
        sound.backgroundMusicAudioSource.outputAudioMixerGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer };
        sound.voicesAudioSource = Add<AudioSource>("Voices", sound.transform);
        sound.voicesAudioSource.outputAudioMixerGroup = new AudioMixerGroup { name = "Voices", audioMixer = mixer };
        // One clip per member of each enum, in enum order, lasting 90, 2 and 0.5 seconds.
        sound.musicsClips = Clips(typeof(SoundManager.MusicClipsType), 90);
        sound.voiceClips = Clips(typeof(SoundManager.VoiceClipsType), 2);
        sound.soundFXClips = Clips(typeof(SoundManager.FXClipsType), 0.5f);
        // Sound effects get a group here but no source.
        sound.soundFXMixerGroup = new AudioMixerGroup { name = "Sound FX", audioMixer = mixer };

        Add<FirebaseServicesManager>("FirebaseServicesManager");

        var achievements = Add<AchievementsManager>("AchievementsManager");
        achievements.gameObject.AddComponent<Animator>();
        achievements.achievementsCount = 34;
        // The notification holds an icon, a frame, title and description texts, a coin reward with
        // icon and value, and a present reward image.
        achievements.achievementObject = Obj("Achievement Notification", achievements.transform);
        Add<Image>("Icon", achievements.achievementObject.transform);
        Add<Image>("Frame", achievements.achievementObject.transform);
        Add<Text>("Title", achievements.achievementObject.transform);
        Add<Text>("Description", achievements.achievementObject.transform);
        GameObject coinsReward = Obj("Coins Reward", achievements.achievementObject.transform);
        Add<Image>("Icon", coinsReward.transform);
        Add<Text>("Value", coinsReward.transform);
        Add<Image>("Present Reward", achievements.achievementObject.transform);
        achievements.presentsSprite = Sprites("Present", 4);

        var daily = Add<DailyPresentController>("DailyPresentController");
        // The daily present alert starts inactive, with its title and message texts under it.
        daily.alertWindow = Obj("Daily Present Alert", daily.transform, false);
        daily.alertWindow.AddComponent<DailyPresentWindow>();
        daily.alertTitle = Add<Text>("Title", daily.alertWindow.transform);
        daily.alertMsg = Add<Text>("Message", daily.alertWindow.transform);

        var load = Add<LoadScene>("LoadScene");
        // The loading overlay is an inactive child of LoadScene carrying an image and an animator.
        var overlay = Add<LoadSceneUnloadResources>("Loading Overlay", load.transform, false);
        overlay.gameObject.AddComponent<Image>();
        overlay.gameObject.AddComponent<Animator>();

        Add<IAPManager>("IAPManager");
        Add<AdManager>("AdManager");
        Add<GameServicesManager>("GameServicesManager");
        Add<Share>("Share");
        Add<ScreenResolution>("ScreenResolution");
        Add<AppleSplashScreen>("AppleSplashScreen");
    }

    // ---------------------------------------------------------------- menu

    static void BuildMenu()
    {
        Add<MoreGames>("MoreGames");
        Add<InHomeGameAds>("InHomeGameAds");

        var canvas = Add<MenuCanvas>("Menu Canvas");
        canvas.gameObject.AddComponent<Animator>();
        var mainMenu = Add<MainMenu>("Main Menu");
        // The alert prefab is assigned before Fill, so Fill leaves it in place.
        mainMenu.alertWindowPrefab = AlertPrefab();
        Fill(mainMenu);
        // Fill creates the logo Text as a child of the background; it then gets a 400 by 100 size
        // and a Gradient component.
        Text logo = Fill(Add<MainBackground>("Main Background")).logoText;
        logo.rectTransform.sizeDelta = new Vector2(400, 100);
        logo.gameObject.AddComponent<Gradient>();
        Fill(Add<OptionsCollapse>("Options Collapse"));

        var loading = Add<LoadingPopup>("Loading Popup");
        loading.loading = Obj("Loading", loading.transform);
        Add<Image>("Spinner", loading.loading.transform);
        Add<Text>("Text", loading.loading.transform);

        // The options, credits, statistics and gallery menus and every modal start inactive.
        var options = Add<OptionsMenu>("Options Menu", null, false);
        Fill(options);
        // ActivationCode shares the options object and gets its own present and alert prefabs
        // before Fill runs on it.
        var code = options.gameObject.AddComponent<ActivationCode>();
        code.presentPrefab = PresentPrefab();
        code.alertWindowPrefab = AlertPrefab();
        Fill(code);

        Fill(Add<CreditsMenu>("Credits Menu", null, false));
        Fill(Add<StatisticMenu>("Statistic Menu", null, false));

        var gallery = Add<GalleryMenu>("Gallery Menu", null, false);
        gallery.photoList = Obj("Photo List", gallery.transform);
        // Thirty entries named Photo 1 to Photo 30, each with an image, a button, a picture, a
        // frame, a number and a New text.
        for (int i = 0; i < 30; i++)
        {
            GameObject photo = Obj("Photo " + (i + 1), gallery.photoList.transform);
            photo.AddComponent<Image>();
            photo.AddComponent<Button>();
            Add<Image>("Picture", photo.transform);
            Add<Image>("Frame", photo.transform);
            Add<Text>("Number", photo.transform);
            Add<Text>("Text", Obj("New", photo.transform).transform);
        }
        Fill(gallery);
        Fill(Add<PhotoModal>("Photo Modal", null, false)).gameObject.AddComponent<Animator>();

        var outfit = Add<OutfitModal>("Outfit Modal", null, false);
        outfit.gameObject.AddComponent<Animator>();
        outfit.outfitCostButton = WithTexts(Obj("Cost Button", outfit.transform), "Text");
        outfit.presentButton = WithTexts(Obj("Present Button", outfit.transform), "Text");
        outfit.outfitAnimator = Add<Animator>("Outfit Animation", outfit.transform);
        outfit.outfitAnimator.gameObject.AddComponent<Image>();
        outfit.creatorFrame = Obj("creatorFrame", outfit.transform);
        // The creator text and icon go under creatorFrame rather than under the modal, and the
        // later Fill skips them because they are set.
        FillUnder(outfit, outfit.creatorFrame.transform, "creatorText", "creatorIcon");
        // A single creator entry, tied to outfit id 4.
        outfit.creators = new[] { new OutfitModal.Creator { outfitId = 4, creatorText = "o criador do Magossauro", icon = new Sprite { name = "Creator" }, website = "https://example.org/magossauro" } };
        Fill(outfit);

        var iap = Add<IAPModal>("IAP Modal", null, false);
        iap.gameObject.AddComponent<Animator>();
        iap.productList = Obj("Product List", iap.transform);
        // Nine rows, Product 0 to Product 8, each with a name, an icon and a buy button carrying
        // its price text.
        for (int i = 0; i < 9; i++)
        {
            GameObject row = Obj("Product " + i, iap.productList.transform);
            Add<Text>("Name", row.transform);
            Add<Image>("Icon", row.transform);
            WithTexts(Obj("Buy Button", row.transform), "Price").AddComponent<Button>();
        }
        Fill(iap);

        var store = Add<StoreMenu>("Store Menu", null, false);
        // Sixteen entries, Outfit 0 to Outfit 15, each with a name, a button holding Buy and
        // Select texts, an icon and a New text.
        store.outfits = Enumerable.Range(0, 16).Select(i =>
        {
            GameObject item = Obj("Outfit " + i, store.transform);
            Add<Text>("Name", item.transform);
            WithTexts(Obj("Button", item.transform), "Buy", "Select");
            Add<Image>("Icon", item.transform);
            WithTexts(Obj("New", item.transform), "Text");
            return item;
        }).ToArray();
        store.selectedTextColor = new Color(0.2f, 0.84f, 0.95f);
        // The store points at the outfit and purchase modals built above, so those have to exist
        // before this point.
        store.outfitModal = outfit.gameObject;
        store.IAPModal = iap.gameObject;
        // The store gets its own present prefab, separate from the one ActivationCode holds.
        store.presentPrefab = PresentPrefab();
        Fill(store);
    }

    // ---------------------------------------------------------------- the run

    static Items Item(string name, int type, float height, GameObject coins)
    {
        GameObject go = Prefab(name);
        go.tag = "Obstacle";
        // The centre is set half the height above -3.5, so every item's bottom sits at -3.5; a
        // tall item of height 3 is centred at -2.
        go.transform.position = new Vector3(0, -3.5f + height / 2);
        Box(go, 1, height, true);
        go.AddComponent<Animator>();
        var item = go.AddComponent<Items>();
        item.itemType = type;
        item.length = 1;
        // Every item gets the one coin group prefab passed in.
        item.coins = new[] { coins };
        // Coins go one unit above the item's height and power-ups two: for height 2, at 3 and 4.
        item.positionCoins = new[] { new Vector2(0, height + 1) };
        item.positionPowerUps = new Vector2(0, height + 2);
        // The Jump trigger is 3 tall, centred 2.5 above the item's top, so it spans from 1 to 4
        // units above the top.
        Box(Obj("Jump", go.transform, true, "Collider Item"), 0.5f, 3, true).transform.localPosition = new Vector3(0, height / 2 + 2.5f);
        // The Bottom trigger starts inactive at the item's centre.
        Box(Obj("Bottom", go.transform, false, "Collider Item"), 0.5f, 1, true);
        return item;
    }

    static GameObject CoinGroup(string name, int columns, float y)
    {
        GameObject go = Prefab(name);
        go.transform.position = new Vector3(0, y);
        var group = go.AddComponent<GroupCoins>();
        // Columns stand 1.5 apart and size covers them all: 3 columns give size 4.5, with columns
        // at x 0, 1.5 and 3.
        group.size = columns * 1.5f;
        group.positionCameraDisable = 20;
        group.timeActive = 0.05f;
        group.column = Enumerable.Range(0, columns).Select(c =>
        {
            GameObject column = Obj("Column " + c, go.transform);
            column.transform.localPosition = new Vector3(c * 1.5f, 0);
            // Two coins per column, at local y 0 and 1.
            for (int k = 0; k < 2; k++)
            {
                GameObject coinObject = Obj("Coin", column.transform, true, "Coin");
                coinObject.transform.localPosition = new Vector3(0, k);
                Renderer(coinObject, "Coin");
                Box(coinObject, 0.8f, 0.8f, true);
                // Each coin's Coins script uses the Animator on the same object.
                coinObject.AddComponent<Coins>().animatorCoin = coinObject.AddComponent<Animator>();
            }
            return column;
        }).ToArray();
        return go;
    }

    static void BuildRun()
    {
        var cameraObject = Obj("Main Camera", null, true, "MainCamera");
        // The camera starts at x 6 and 50 units back on z, while the player starts at x 0.
        cameraObject.transform.position = new Vector3(6, 0, -50);
        cameraObject.AddComponent<Camera>();
        Body(cameraObject, RigidbodyType2D.Kinematic);
        var cameraController = cameraObject.AddComponent<CameraController>();
        cameraController.animator = cameraObject.AddComponent<Animator>();
        cameraController.positionFollowPlayer = 6;
        cameraController.orthographicSizeMinMax = new Vector2(5, 9);
        cameraController.positionFollowPlayerMinMax = new Vector2(5, 9);
        // A 6 by 40 trigger tagged Collider Disable rides with the camera, 23 units to its left.
        Box(Obj("Collider Disable", cameraObject.transform, true, "Collider Disable"), 6, 40, true).transform.localPosition = new Vector3(-23, 0);

        var game = Add<GameController>("GameController");
        game.timeWaitPowerUpRun = 5;
        game.powerUpsTime = new float[] { 6, 8, 10, 12 };
        game.materials = new[] { new Material("Coin"), new Material("Double Coin") };

        // The runner: a solid body that lands on the ground and a trigger child that meets the items.
        GameObject player = Obj("Desnecessauro");
        player.transform.position = new Vector3(0, -1.5f);
        var body = Body(player, RigidbodyType2D.Dynamic, 4);
        body.constraints = RigidbodyConstraints2D.FreezeRotation;
        // The solid box sits 1.2 below the player's origin and collides with the ground, unlike
        // the trigger child.
        Box(player, 1, 1.6f, false, -1.2f);
        var runner = player.AddComponent<DesnecessauroController>();
        runner.rigidbody = body;
        runner.spriteRederer = Renderer(player, "Desnecessauro");
        runner.animator = player.AddComponent<Animator>();
        runner.powerUpInvincibility = player.AddComponent<PowerUpInvincibility>();
        runner.powerUpInvincibility.enabled = false;
        runner.groundCheck = Obj("Ground Check", player.transform).transform;
        // The ground check hangs 2.1 below the player's origin.
        runner.groundCheck.localPosition = new Vector3(0, -2.1f);
        runner.transformCoin = Obj("Transform Coin", player.transform).transform;
        runner.transformCoin.localPosition = new Vector3(0, -1);
        runner.shadow = Obj("Shadow").transform;
        var child = Add<DesnecessauroChild>("Desnecessauro Child", player.transform);
        child.tag = "Player";
        // The child's trigger box matches the solid box in size but sits at -1 instead of -1.2.
        Box(child.gameObject, 1, 1.6f, true, -1);
        GameObject explosion = Prefab("Explosion");
        explosion.AddComponent<Animator>();
        explosion.AddComponent<Explosion>();
        child.gameObjectExplosion = explosion;
        runner.desnecessauroChild = child.gameObject;
        runner.gameObjectMagnetic = Obj("Magnetic Field", player.transform, false);
        runner.animatorMagnetic = runner.gameObjectMagnetic.AddComponent<Animator>();
        runner.gameObjectInvincibility = Obj("Invincibility", player.transform, false);
        // The mask selects layer 8 (1 << 8 = 256), the layer every scenery ground gets below.
        runner.groundLayer = 1 << GroundLayer;
        runner.jumpForce = 1000;
        runner.doubleJumpForce = 900;
        runner.velocity = 10;
        runner.velocityMax = 14.3f;
        runner.velocityMinMaxAdd = new[] { 0.3f, 0.6f };
        runner.velocityPowerUpInvincibility = 36;
        runner.diameterMagneticCoin = 6;
        runner.materials = new[] { new Material("Desnecessauro"), new Material("Invincible") };
        GameObject table = Prefab("Table");
        table.tag = "Table";
        var tableScript = table.AddComponent<Table>();
        // The table prefab's Table script holds its own dynamic body and solid 3 by 1 collider.
        tableScript.rb = Body(table, RigidbodyType2D.Dynamic);
        tableScript.boxCollider2D = Box(table, 3, 1, false);
        runner.prefabTable = table;
        cameraController.player = player.transform;

        // The tuna starts inactive, with a dynamic body and a 4 by 2 trigger.
        var tuna = Add<GiantTuna>("Giant Tuna", null, false);
        tuna.tag = "Giant Tuna";
        tuna.velocity = 25;
        tuna.rb = Body(tuna.gameObject, RigidbodyType2D.Dynamic);
        Box(tuna.gameObject, 4, 2, true);
        tuna.coitadossauro = Obj("Coitadossauro Defeated", null, false);
        runner.giantTuna = tuna.gameObject;

        // Level pieces, items and coins of each scenery.
        GameObject itemCoins = CoinGroup("Item Coins", 1, 0);
        var sceneries = new Scenery[5];
        // Five sceneries, each with its own ground prefab and one tall, medium and short item
        // prefab, of item types 3, 2 and 1 with matching heights.
        for (int s = 0; s < 5; s++)
        {
            var scenery = Add<Scenery>("Scenery " + s);
            GameObject ground = Prefab("Ground " + s);
            ground.tag = "Ground";
            ground.layer = GroundLayer;
            Box(ground, 10, 1, false);
            scenery.groundWalkPrefab = ground;
            // The lists start empty; only the prefab arrays and lengths are set here.
            scenery.groundWalk = new List<GameObject>();
            scenery.grounds = new List<GameObject>();
            scenery.layer01 = new List<GameObject>();
            scenery.layer02 = new List<GameObject>();
            scenery.tallItems = new List<Items>();
            scenery.mediumItems = new List<Items>();
            scenery.shortItems = new List<Items>();
            scenery.tallItemsPrefab = new[] { Item("Tall Item " + s, 3, 3, itemCoins) };
            scenery.mediumItemsPrefab = new[] { Item("Medium Item " + s, 2, 2, itemCoins) };
            scenery.shortItemsPrefab = new[] { Item("Short Item " + s, 1, 1, itemCoins) };
            scenery.groundWalkLength = 8;
            scenery.tallLength = scenery.mediumLength = scenery.shortLength = 6;
            scenery.timeSpawnGroundWalk = 0.05f;
            scenery.xIncreaseGroundWalk = 10;
            scenery.positionCameraDisableGameObjects = new float[] { 25 };
            scenery.positionSpawnY = new[] { -4f, -4f, 0f, 0f };
            sceneries[s] = scenery;
        }

        // The boss is an inactive child of the camera at local x 8, so it moves with the camera.
        var boss = Add<BossController>("Coitadossauro", cameraObject.transform, false);
        boss.transform.localPosition = new Vector3(8, 0);
        boss.animator = boss.gameObject.AddComponent<Animator>();
        Box(boss.gameObject, 2, 6, true);
        boss.obstacles = new List<ObstaclesBoss>();
        GameObject bossObstacle = Prefab("Boss Obstacle");
        bossObstacle.tag = "Obstacle Boss";
        var obstacle = bossObstacle.AddComponent<ObstaclesBoss>();
        obstacle.animator = bossObstacle.AddComponent<Animator>();
        obstacle.rb = Body(bossObstacle, RigidbodyType2D.Dynamic);
        Renderer(bossObstacle, "Boss Obstacle");
        Box(bossObstacle, 1, 1, true);
        boss.prefabObstacle = bossObstacle;
        boss.timeDropObstacle = new[] { 1.5f, 3f };
        boss.forceDrop = new float[] { 300, 400, 500, 600 };
        boss.gravity = new[] { 1f, 1.5f };
        // Obstacle and boss hold the same array instances, so a change made through one is seen
        // through the other.
        obstacle.force = boss.forceDrop;
        obstacle.gravity = boss.gravity;
        boss.dropPosition = Obj("Drop Position", boss.transform).transform;
        boss.dropPosition.localPosition = new Vector3(0, 2);
        GameObject gift = Prefab("Gift");
        gift.AddComponent<GiftBoss>();
        // The gift prefab sits at y -2.5, with a trigger child tagged Diamond.
        gift.transform.position = new Vector3(0, -2.5f);
        GameObject diamond = Obj("Diamond", gift.transform, true, "Diamond");
        diamond.AddComponent<Animator>();
        Box(diamond, 1, 1, true);
        boss.gift = gift;

        // The power-ups are inactive objects in the scene, tagged Power-Up, in the same order as
        // powerUpsName below.
        GameObject[] powerUps = new[] { "Magnetic", "Double Coin", "Pudim" }.Select(n =>
        {
            GameObject powerUp = Obj(n, null, false, "Power-Up");
            Box(powerUp, 1, 1, true);
            return powerUp;
        }).ToArray();

        // Each power ball prefab carries its type name, Laser or Tuna, on its PowerBalls script.
        GameObject[] powerBalls = new[] { "Laser", "Tuna" }.Select(type =>
        {
            GameObject ball = Prefab(type + " Ball");
            ball.AddComponent<PowerBalls>().type = type;
            ball.AddComponent<Animator>();
            Renderer(ball, type + " Ball");
            Box(ball, 1, 1, true);
            return ball;
        }).ToArray();

        var wall = Add<WallMovie>("Wall Movie", null, false);
        wall.transform.position = new Vector3(0, -1);
        Body(wall.gameObject, RigidbodyType2D.Kinematic);
        Box(wall.gameObject, 6, 6, true);
        // Three posters, their positions at x -2, 0 and 2, and one flag each; all three arrays
        // have length 3.
        wall.posters = Enumerable.Range(0, 3).Select(i => Obj("Poster " + i, wall.transform)).ToArray();
        wall.positionPosters = new[] { new Vector2(-2, 1), new Vector2(0, 1), new Vector2(2, 1) };
        wall.postersActive = new bool[3];

        var transition = Add<Transitions>("Transition");
        Box(transition.gameObject, 1, 20, true);
        transition.spritesTranstions = Sprites("Transition", 5);
        transition.spriteRenderer01 = Add<SpriteRenderer>("Transition 01", transition.transform);
        transition.spriteRenderer02 = Add<SpriteRenderer>("Transition 02", transition.transform);
        transition.speed = 2;

        // HUD, pause and game over, created before the level that calls them.
        var pause = Add<PauseGameMenu>("Pause Menu", null, false);
        pause.gameObject.AddComponent<Animator>();
        // Both snapshots are set before Fill, which then gives the menu's mixer field the shared
        // mixer.
        pause.defaultSnapshot = defaultSnapshot;
        pause.pausedSnapshot = pausedSnapshot;
        Fill(pause);

        var hud = Add<HUD>("HUD");
        hud.gameObject.AddComponent<Animator>();
        hud.pauseMenu = pause.gameObject;
        hud.powerUpRun = Obj("Power Up Run", hud.transform, false);
        hud.powerUpRun.AddComponent<Animator>();
        foreach (string option in new[] { "Coin Option", "Video Option" })
        {
            GameObject o = Obj(option, hud.powerUpRun.transform);
            Add<Text>("Price", Add<Image>("Icon", o.transform).transform);
            Add<Image>("Button", o.transform).gameObject.AddComponent<Button>();
        }
        hud.laser = Obj("Laser Bar", hud.transform, false);
        hud.laser.AddComponent<Animator>();
        hud.laser.AddComponent<Image>();
        // The laser bar is a plain Image, which is why Show reports its fill through
        // HUD.laserBarSize.
        hud.laserBar = Add<Image>("Bar", hud.laser.transform);
        hud.laserText = Add<Text>("Text", hud.laser.transform);
        hud.powerUpTimer = Add<Image>("Power Up Timer", hud.transform, false);
        hud.powerUpTimer.gameObject.AddComponent<Animator>();
        hud.powerUpTimerBar = Add<Image>("Bar", hud.powerUpTimer.transform);
        // The power-up timer bar is a Filled image, so Show lists its fill amount.
        hud.powerUpTimerBar.type = Image.Type.Filled;
        hud.diamonds = Add<Text>("Value", Obj("Diamonds", hud.transform, false).transform);
        hud.animatorTutorial = Add<Animator>("Tutorial Hint", hud.transform);
        Fill(hud);

        var gameOverMenu = Add<GameOverMenu>("Game Over Menu");
        gameOverMenu.gameObject.AddComponent<Animator>();
        Obj("Background", gameOverMenu.transform);
        // The revive buttons and texts sit under this inactive Revive object.
        Transform revive = Obj("Revive", gameOverMenu.transform, false).transform;
        var gameOver = Add<GameOver>("Game Over", gameOverMenu.transform, false);
        gameOver.leaderboardPlayersList = Obj("Leaderboard", gameOver.transform);
        for (int i = 0; i < 6; i++) WithTexts(Obj("Row " + i, gameOver.leaderboardPlayersList.transform), "Rank", "Name", "Score");
        gameOver.loadingObject = WithTexts(Obj("Loading", gameOver.transform), "Text");
        gameOver.presentButton = Add<Image>("Present Button", gameOver.transform);
        Add<Text>("Text", gameOver.presentButton.transform);
        gameOver.presentPrefab = PresentPrefab();
        Fill(gameOver);
        gameOverMenu.storeBadge = WithTexts(Obj("Store Badge", gameOverMenu.transform), "Text");
        gameOverMenu.reviveCoinButton = Add<Image>("Revive Coin Button", revive);
        gameOverMenu.reviveCoinButton.gameObject.AddComponent<Button>();
        gameOverMenu.reviveVideoButton = Add<Image>("Revive Video Button", revive);
        gameOverMenu.reviveVideoButton.gameObject.AddComponent<Button>();
        // FillUnder creates these five fields under Revive, so progressBar exists when it is
        // switched to Filled on the next line.
        FillUnder(gameOverMenu, revive, "reviveTitleText", "progressBar", "progressBarSeconds", "reviveVideoText", "reviveCoinText");
        gameOverMenu.progressBar.type = Image.Type.Filled;
        // The game over menu reuses the present prefab built for GameOver.
        gameOverMenu.presentPrefab = gameOver.presentPrefab;
        Fill(gameOverMenu);
        Add<BackButtonGameplay>("Back Button");

        var level = Add<GenerateLevel>("GenerateLevel");
        level.scenery = sceneries;
        level.backgrounds = Enumerable.Range(0, 5).Select(i => Obj("Background " + i, level.transform, false)).ToArray();
        // One visited flag per scenery; both arrays have five entries.
        level.sceneryRandomVisited = new bool[5];
        level.weightRandomCoinsBetweenItems = 3;
        level.weightRandomItems = new[] { 0, 60 };
        level.weightRandomItemsWithCoins = new[] { 2, 0 };
        level.positionPlusSpawnCamera = 25;
        level.timeSpawnItems = new[] { 1f, 1.8f };
        level.timeSpawnItemsMin = new[] { 0.7f, 1.2f };
        level.lenghtSpawnItems = new[] { 6f, 10f };
        level.wallMovie = wall.gameObject;
        level.lengthSpawnCoins = new[] { 3f, 5f };
        level.groupCoins = new List<GameObject>();
        level.prefabGroupCoins = new[] { CoinGroup("Coin Group A", 3, -2.6f), CoinGroup("Coin Group B", 5, -2.6f) };
        level.positionYSpawnLaserBall = new[] { -2.6f, -1.4f };
        level.timeSpawnPowerUps = new[] { 20f, 40f };
        level.powerUps = powerUps.ToList();
        level.prefabPowerBall = powerBalls;
        // Names follow the order of the powerUps list above.
        level.powerUpsName = new[] { "Magnetic", "Double Coin", "Pudim" };
        level.boss = boss;
        level.positionShowTransition = 30;
        level.timeChangeSceneryMinMax = new[] { 60f, 90f };
        level.transition = transition;

        var tutorial = Add<Tutorial>("Tutorial");
        // One flag for each of the 11 colliders created below.
        tutorial.collidersTriggered = new bool[11];
        // The parent of the tutorial colliders starts inactive.
        tutorial.gameObjectObstacles = Obj("Tutorial Hints", tutorial.transform, false);
        for (int i = 0; i <= 10; i++)
            Box(Obj(i.ToString(), tutorial.gameObjectObstacles.transform, true, "Tutorial"), 1, 20, true).transform.position = new Vector3(30 + 25 * i, 0);
        Fill(tutorial);

        var intro = Add<InitialAnimation>("Initial Animation");
        intro.positionDropBook = Obj("Book Drop", intro.transform).transform;
        // The book drop point is set in world space, at (3, 5).
        intro.positionDropBook.position = new Vector3(3, 5);
        intro.book = Obj("Book", null, false);
        intro.book.AddComponent<BookInitial>();
        intro.book.AddComponent<Animator>();
        // The book starts inactive, with a dynamic body and a trigger box.
        Body(intro.book, RigidbodyType2D.Dynamic);
        Box(intro.book, 1, 1, true);

        Fill(Add<MenuController>("Menu Controller"));
    }
}
