// Host set-up (plays the part of Unity's scenes): each set-up creates the objects its scripts look
// up, with the tags and fields they read, blank placeholder art and silent clips. Build order follows
// GameStateScript.OnLevelWasLoaded: LevelMap (0), Game (1), Credits (2), then startup and Tutorial.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Holds one set-up method per scene and registers them by name with the engine. Each method builds
/// the objects that scene's scripts look up, wiring the scripts' public fields directly to the
/// objects just created.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Register clears the cached level container before adding scenes. That way the Game set-up's
    /// call to Levels() reads Levels.json again rather than reusing a container loaded earlier in
    /// the same process.
    /// </summary>
    public static void Register()
    {
        NewSession();
        Engine.AddScene("LevelMap", LevelMap);
        Engine.AddScene("Game", Game);
        Engine.AddScene("Credits", Credits);
        Engine.AddScene("startup", Startup);
        Engine.AddScene("Tutorial", Tutorial);
    }

    /// <summary>
    /// There are seventeen skin names, and each becomes a ShopItem costing 200. Array order becomes
    /// index order in catArray, which both the cat and the shop use.
    /// </summary>
    static readonly string[] cats = {
        "Ninja Kai", "Groovy Kai", "Skippy", "Tiger Kai", "Siamese Kai", "Gold Kai", "Adventure Kai", "Zombie Kai",
        "Strawberry Kai", "Vampire Kai", "Invisible Kai", "Polka Dot Kai", "Gangster Kai", "Kid Kai", "Chef Kai",
        "Camo Kai", "Space Kai" };
    /// <summary>
    /// There are twenty-four hat names, and each becomes an accessory ShopItem costing 100. Their
    /// positions in this array are their hatArray indices.
    /// </summary>
    static readonly string[] hats = {
        "Fez Hat", "Top Hat", "Rosa Hat", "Theo Hat", "Sombrero", "Cowboy Hat", "Crown", "Poofy Hat", "Spinny Hat",
        "Tiara", "Bucket", "Floppy Hat", "Fedora", "Chef Hat", "Firefighter Hat", "Visor Hat", "Wizard Hat",
        "Space Helmet", "Laurel", "Pirate Hat", "Army Cap", "Pilgrim Hat", "Drinking Hat", "Taco Hat" };

    /// <summary>
    /// Builds one ShopItem per name, all on the same holder object, so items are told apart only by
    /// their array index. The accessory flag sets both isAccessory and isHat, and isSkin is its
    /// opposite, so every item is either a hat or a skin. For example, Items(items, hats, true,
    /// 100) yields 24 hat items, each with cost 100, NipCost 1 and a blank sprite named after it.
    /// </summary>
    static ShopItem[] Items(GameObject holder, string[] names, bool accessory, int cost)
    {
        ShopItem[] items = new ShopItem[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // AddComponent is called on the shared holder each time, so a fresh component is added
            // per name rather than a new object.
            items[i] = holder.AddComponent<ShopItem>();
            items[i].name = names[i];
            items[i].cost = cost;
            items[i].NipCost = 1;
            items[i].description = names[i];
            items[i].image = Blank(names[i]);
            items[i].isAccessory = accessory;
            items[i].isHat = accessory;
            items[i].isSkin = !accessory;
        }
        return items;
    }

    /// <summary>The cat: a "catModel" under its model, and one "HatModel" per hat under "Hat Holder", all dressed by TextureScript.</summary>
    static GameObject Cat(GameObject root, GameObject items, out GameObject playerModel)
    {
        // Art gives TextureScript's unset public texture and clip fields blank placeholders before
        // the arrays and models below are attached.
        TextureScript texture = Art(Add<TextureScript>(root));
        texture.catArray = Items(items, cats, false, 200);
        texture.hatArray = Items(items, hats, true, 100);
        // The model object is tagged "playerModel" and handed back through the out parameter. Game
        // uses it as the parent for the glider and rocket.
        playerModel = Obj("playerModel", "playerModel", root);
        playerModel.AddComponent<Animation>();
        Add<SkinnedMeshRenderer>("catModel", "catModel", playerModel);
        Add<MeshRenderer>("surfboard", "surfboard", playerModel);
        Add<MeshRenderer>("Glasses", "Glasses", playerModel);
        GameObject holder = Obj("Hat Holder", "Hat Holder", playerModel);
        // Every public field of type GameObject on TextureScript gets its own MeshRenderer child
        // under Hat Holder, named after the field and tagged HatModel. A new GameObject field
        // added to TextureScript is therefore filled here without further changes.
        foreach (FieldInfo f in typeof(TextureScript).GetFields())
            if (f.FieldType == typeof(GameObject)) f.SetValue(texture, Add<MeshRenderer>(f.Name, "HatModel", holder).gameObject);
        // Returns the root that was passed in, which now carries the TextureScript and the model
        // hierarchy.
        return root;
    }

    /// <summary>
    /// Builds an OptionsScript on its own "Options" object. LevelMap calls it once, and Game calls
    /// it once and shares the result with the pause, game-over and tutorial scripts.
    /// </summary>
    static OptionsScript Options()
    {
        OptionsScript o = Art(Add<OptionsScript>("Options"));
        o.optionsCanvas = Obj("Options Canvas", "Untagged", o.gameObject);
        // The overlay starts inactive, so the end buttons and check boxes created under it start
        // out of the active hierarchy too.
        o.optionsOverlay = Obj("Options Overlay", "Untagged", o.optionsCanvas, false);
        o.loadingText = Obj("Loading Text", "Untagged", o.gameObject, false);
        o.endButtonLocked = Button("End Locked", o.optionsOverlay);
        o.endButtonUnlocked = Button("End Unlocked", o.optionsOverlay);
        o.musicCheckBox = Image("Music Check", o.optionsOverlay);
        o.SFXCheckBox = Image("SFX Check", o.optionsOverlay);
        o.tutorialCheckBox = Image("Tutorial Check", o.optionsOverlay);
        // Index 0 is the "checked" sprite and index 1 is "unchecked".
        o.checkBoxes = new[] { Blank("checked"), Blank("unchecked") };
        o.customSkin = new GUISkin();
        return o;
    }

    /// <summary>
    /// Both LevelMap and Game call this, so each of those scenes gets its own GameState object
    /// tagged GameController plus an LB_GooglePlay object.
    /// </summary>
    static void Keepers()
    {
        Add<GameStateScript>("GameState", "GameController");
        Add<LB_GooglePlay>("LB_GooglePlay");
    }

    /// <summary>
    /// Every set-up except startup creates one camera through here: tagged MainCamera, orthographic
    /// size 10, placed at z −10. Game then adds a gravity-free Rigidbody and a CameraScript to it.
    /// </summary>
    static Camera MainCamera()
    {
        Camera cam = Add<Camera>("Main Camera", "MainCamera");
        cam.orthographicSize = 10;
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    /// <summary>
    /// Builds the title and level-map scene: options, a shop cat, the start menu with its story
    /// textures and sounds, the level map with six level buttons and slices, and the shop.
    /// </summary>
    public static void LevelMap()
    {
        Keepers();
        Add<MixPanelScript>("MixPanel");
        Add<BugSenseController>("BugSense");
        Camera cam = MainCamera();
        Obj("Level Map", "levelmap");
        OptionsScript options = Options();
        Add<Socialmedia>("Social Media");

        GameObject items = Obj("Shop Items");
        // The shop cat is tagged Player and its items sit on the "Shop Items" object. The model
        // returned through out is not needed here.
        GameObject shopCat = Cat(Obj("Shop Cat", "Player"), items, out _);

        GameObject menu = Obj("Start Menu");
        // StartMenuScript and IntroSkipButtonScript share the menu object, and Art fills both
        // scripts' unset texture and clip fields.
        StartMenuScript start = Art(menu.AddComponent<StartMenuScript>());
        Art(menu.AddComponent<IntroSkipButtonScript>());
        start.startPanel = Obj("Start Panel", "Untagged", menu);
        start.catOnWave = Obj("Cat On Wave", "Untagged", start.startPanel);
        start.titleLogo = Obj("Title Logo", "Untagged", start.startPanel);
        start.startButtons = Obj("Start Buttons", "Untagged", start.startPanel);
        start.waveTransition = Obj("Wave Transition", "Untagged", menu);
        // Each start-menu piece is placed at one position while StartMenuScript gets a separate
        // target in its *Pos fields. For example, the cat sits at x −800 with catOnWavePos at x
        // 500, and the logo sits at y 1600 with titleLogoPos at y 850.
        start.catOnWave.transform.position = new Vector3(-800, 500, 0);
        start.titleLogo.transform.position = new Vector3(960, 1600, 0);
        start.startButtons.transform.position = new Vector3(960, -400, 0);
        start.waveTransition.transform.position = new Vector3(-1500, 540, 0);
        start.catOnWavePos = new Vector3(500, 500, 0);
        start.titleLogoPos = new Vector3(1024, 850, 0);
        start.startButtonsPos = new Vector3(1024, 250, 0);
        start.wavePosA = new Vector3(600, 576, 0);
        start.wavePosB = new Vector3(1000, 576, 0);
        start.wavePosC = new Vector3(4000, 576, 0);
        start.startPanelEndPos = new Vector3(1024, 3000, 0);
        // These four objects start inactive and stay hidden until a script enables them.
        start.loadingImage = Obj("Loading Image", "Untagged", menu, false);
        start.loadingIndicator = Obj("Loading Indicator", "Untagged", menu, false);
        start.black = Obj("Black", "Untagged", menu, false);
        start.secretObject = Obj("Secret", "Untagged", menu, false);
        start.OptionsControl = options;
        start.customSkin = new GUISkin();
        start.buildup = Source(menu, "buildup");
        start.storyMusic = Source(menu, "story music");
        start.storySFX = Source(menu, "story sfx");
        start.title = Source(menu, "title");
        // Five blank story textures, named "story 0" through "story 4".
        start.story = Textures("story", 5);
        Add<ComicScript>("Comic", "Untagged", menu);

        LevelMapScript map = Art(Add<LevelMapScript>("Level Map Script"));
        map.optionController = options;
        map.levelMapCanvas = Obj("Level Map Canvas", "Untagged", map.gameObject);
        map.arrowPointer = Image("Arrow", map.levelMapCanvas).gameObject;
        map.loadingImage = Obj("Loading Image", "Untagged", map.gameObject, false);
        // Six buttons named "Level 1" to "Level 6", stored at indices 0 to 5.
        map.newLevelButtons = new Button[6];
        for (int i = 0; i < 6; i++) map.newLevelButtons[i] = Button("Level " + (i + 1), map.levelMapCanvas).GetComponent<Button>();
        map.newfreePlayButton = Button("Free Play", map.levelMapCanvas).GetComponent<Button>();
        map.coinCountText = Text("Coin Count", map.levelMapCanvas);
        map.StartPanel = start.startPanel;
        map.levelMapScrollbar = Add<Scrollbar>("Scrollbar", "Untagged", map.levelMapCanvas);
        map.cam = cam;
        map.levelButtonSFX = Source(map.gameObject, "level button");
        map.levelStartSFX = Source(map.gameObject, "level start");
        map.popupCloseSFX = Source(map.gameObject, "popup close");
        map.optionsSFX = Source(map.gameObject, "options");
        // Six level slices with zero-based level values 0 to 5, each with its own child
        // SpriteRenderer object in the sprite field.
        for (int i = 0; i < 6; i++)
        {
            layerSliceScript tile = Add<layerSliceScript>("Level Slice " + (i + 1), "Untagged", map.gameObject);
            tile.level = i;
            tile.sprite = Add<SpriteRenderer>("Slice Sprite", "Untagged", tile.gameObject).gameObject;
        }

        ShopScript shop = Art(Add<ShopScript>("Shop"));
        // The shop receives the very arrays built for the shop cat's TextureScript, so a shop
        // index and a cat index refer to the same ShopItem components.
        shop.catArray = shopCat.GetComponent<TextureScript>().catArray;
        shop.hatArray = shopCat.GetComponent<TextureScript>().hatArray;
        // Both canvases start inactive. The shop's buttons and texts are children of shopCanvas,
        // so they are hidden with it.
        shop.shopCanvas = Obj("Shop Canvas", "Untagged", shop.gameObject, false);
        shop.treatsCanvas = Obj("Treats Canvas", "Untagged", shop.gameObject, false);
        shop.treatsIndicator = Obj("Treats Indicator", "Untagged", shop.shopCanvas);
        shop.newEquipButton = Button("Equip", shop.shopCanvas);
        shop.newPurrchaseButton = Button("Purchase", shop.shopCanvas);
        shop.newBuyTreatsButton = Button("Buy Treats", shop.shopCanvas);
        shop.newRemoveButton = Button("Remove", shop.shopCanvas);
        shop.totalCoins = Text("Total Coins", shop.shopCanvas);
        shop.totalTreats = Text("Total Treats", shop.shopCanvas);
        shop.itemName = Text("Item Name", shop.shopCanvas);
        shop.itemCost = Text("Item Cost", shop.shopCanvas);
        shop.powerUpText = Text("Power Up Text", shop.shopCanvas);
        shop.shopRender = Image("Shop Render", shop.shopCanvas);
        // These four fields take the button's Image component, not its Button, so ShopScript
        // reaches the graphic here.
        shop.newCoinsButton = Button("Coins", shop.shopCanvas).GetComponent<Image>();
        shop.newTreatsButton = Button("Treats", shop.shopCanvas).GetComponent<Image>();
        shop.newHatsButton = Button("Hats", shop.shopCanvas).GetComponent<Image>();
        shop.newCatsButton = Button("Cats", shop.shopCanvas).GetComponent<Image>();
    }

    /// <summary>
    /// Builds the playing scene: the level data, camera, player, HUD, hazard and powerup prefabs,
    /// waves, coins, scenery layers and the in-game menus.
    /// </summary>
    public static void Game()
    {
        Keepers();
        // The level editor gets the container cached for this session, so later Game loads share
        // it until Register calls NewSession again.
        Add<LevelEditor>("Level Editor").Container = Levels();
        Camera cam = MainCamera();
        // The camera gets a Rigidbody with gravity off, so it can carry a body without falling
        // under gravity.
        Add<Rigidbody>(cam.gameObject).useGravity = false;
        Obj("Cat Splash", "catsplash");
        Add<transitionScript>("Transition", "transition");
        Add<CATSUNGOD>("Cat Sun God").camera = cam.gameObject;
        Add<MeshRenderer>("Sphere").gameObject.AddComponent<SphereScript>();

        // The player and its children.
        GameObject items = Obj("Shop Items");
        // The player root is tagged Player, which is how the example program finds it with
        // FindWithTag.
        GameObject playerObject = Cat(Obj("Player", "Player"), items, out GameObject model);
        Player player = Art(Add<Player>(playerObject));
        // Rotation is frozen on the player's body, and a BoxCollider is added as its collider.
        Add<Rigidbody>(playerObject).constraints = RigidbodyConstraints.FreezeRotation;
        Add<BoxCollider>(playerObject);
        // Eleven silent clips, indexed 0 to 10.
        player.sfxClips = new AudioClip[11];
        for (int i = 0; i < 11; i++) player.sfxClips[i] = Clip("player sfx " + i);
        // The glider and the rocket start inactive as children of the cat model, each holding one
        // mesh whose name is kept exactly as written.
        player.glider = Obj("Glider", "Untagged", model, false);
        Add<MeshRenderer>("KaiandBoardl_REFERENCE:Glider_July1_Model_10_finalModel_:HangGlider_Mesh", "Untagged", player.glider);
        player.rocket = Obj("Rocket", "Untagged", model, false);
        Add<MeshRenderer>("KaiandBoardl_REFERENCE:Rocket_Model_July_7_1:Rocket_Mesh", "Untagged", player.rocket);
        player.spawn = Obj("Spawn");
        GameObject canvas = Obj("Canvas");
        player.adpanel = Obj("Ad Panel", "Untagged", canvas, false);
        player.distanceText = Text("Distance Text", canvas);
        // Nine multiplier images, where index i is named "Multiplier x" + (i + 2). So multi[0] is
        // x2 and multi[8] is x10.
        player.multi = new GameObject[9];
        for (int i = 0; i < 9; i++) player.multi[i] = Image("Multiplier x" + (i + 2), canvas).gameObject;
        // The camera script follows the player root's transform.
        cam.gameObject.AddComponent<CameraScript>().target = playerObject.transform;

        GameMusicScript music = Art(Add<GameMusicScript>("Game Music", "gamemusic"));
        // The level music list holds a single clip, "ocean".
        music.lvlClips = new[] { Clip("ocean") };

        hudScript hud = Art(Add<hudScript>("HUD", "HUD"));
        hud.newHUD = Obj("New HUD", "Untagged", canvas);
        hud.pauseButton = Button("Pause Button", canvas);
        hud.freePlayHUD = Obj("Free Play HUD", "Untagged", canvas);
        // The level label lives under newHUD, which is also handed to the tutorial as its
        // HUDPanel.
        hud.currentLevel = Text("Level Label", hud.newHUD);
        hud.freePlayScore = Text("Free Play Score", hud.freePlayHUD);
        hud.freePlayMultiplier = Text("Free Play Multiplier", hud.freePlayHUD);
        hud.levelTrigger = Obj("Level Trigger");
        hud.leftCircle = Image("Left Circle", hud.newHUD);
        hud.rightCircle = Image("Right Circle", hud.newHUD);

        // Hazards: pooled by EnemyScript, indexed by HazardType.
        EnemyScript enemies = Add<EnemyScript>("Enemy Controller", "EnemyController");
        // Seagull, trash and sandstorm have gravity turned off on the Rigidbody that Hazard
        // guarantees.
        GameObject seagull = Hazard("seagull prefab", "enemy", typeof(SeagullScript));
        seagull.GetComponent<Rigidbody>().useGravity = false;
        GameObject trash = Hazard("trash prefab", "enemy_nonlethal", typeof(TrashScript), typeof(Animation));
        trash.GetComponent<Rigidbody>().useGravity = false;
        TrashScript trashScript = trash.GetComponent<TrashScript>();
        // TrashScript's trash array must already hold at least five slots, because this only fills
        // them.
        for (int i = 0; i < 5; i++) trashScript.trash[i] = Prefab("trash piece " + i);
        GameObject dog = Hazard("animated dogshark prefab", "enemy", typeof(DogsharkScript), typeof(Animation));
        GameObject storm = Hazard("sandstorm prefab", "enemy", typeof(SandstormScript));
        storm.GetComponent<Rigidbody>().useGravity = false;
        // The yodeler is untagged and kinematic. Its rock prefab is built as another hazard, with
        // its own Rigidbody and CapsuleCollider.
        GameObject yodeler = Hazard("yodeler prefab", "Untagged", typeof(YodelScript));
        yodeler.GetComponent<Rigidbody>().isKinematic = true;
        YodelScript yodel = yodeler.GetComponent<YodelScript>();
        // YodelScript's yodelClip array must already hold at least nine slots.
        for (int i = 0; i < 9; i++) yodel.yodelClip[i] = Clip("yodel " + i);
        yodel.rockPrefab = Hazard("rocks prefab", "enemy", typeof(RocksScript));
        GameObject ufo = Hazard("ufo prefab", "enemy", typeof(AlienScript));
        ufo.GetComponent<Rigidbody>().isKinematic = true;
        // Changing this order changes which prefab each HazardType index selects.
        enemies.enemyPrefabs = new[] { seagull, trash, dog, storm, yodeler, ufo };
        // Art runs over every MonoBehaviour on the six listed prefabs and their children,
        // including inactive ones because of the true argument. Objects not in this array, such as
        // the rocks prefab and the dog warning, are not visited by this loop.
        foreach (GameObject h in enemies.enemyPrefabs) foreach (MonoBehaviour c in h.GetComponentsInChildren<MonoBehaviour>(true)) Art(c);
        // The warning is built the same way as the dogshark, with a DogsharkScript and an
        // Animation, but it is untagged.
        enemies.dogWarning = Hazard("dog warning", "Untagged", typeof(DogsharkScript), typeof(Animation));

        // Waves, ocean, powerups, coins, particles.
        PlatformScript platforms = Add<PlatformScript>("Platform Controller");
        // Four wave sprites; wave prefab i and its tip both show sprite i.
        platforms.Wavesprites = Sprites("wave", 4);
        platforms.PlatformTypes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Waves are tagged "wave", which is the tag the example program searches for when
            // reporting a landing.
            GameObject wave = Prefab("wave prefab " + i, "wave");
            wave.AddComponent<Rigidbody2D>().isKinematic = true;
            wave.AddComponent<SpriteRenderer>().sprite = platforms.Wavesprites[i];
            // The 3D BoxCollider is the Collider the example program passes in its landing
            // Collision.
            wave.AddComponent<BoxCollider>();
            GameObject tip = Obj("wave tip", "waveTip", wave);
            tip.AddComponent<SpriteRenderer>().sprite = platforms.Wavesprites[i];
            tip.AddComponent<BoxCollider>();
            // The tip is a child tagged waveTip, raised 2 units above its wave in local space.
            tip.transform.localPosition = new Vector3(0, 2, 0);
            platforms.PlatformTypes[i] = wave;
        }
        ForegroundScript foreground = Add<ForegroundScript>("Foreground Controller");
        foreground.OceanObjects = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight ocean prefabs, each with its own blank sprite.
            foreground.OceanObjects[i] = Prefab("ocean " + i);
            foreground.OceanObjects[i].AddComponent<SpriteRenderer>().sprite = Blank("ocean " + i);
        }
        // The platform controller holds the foreground controller's object, and BackgroundChange
        // gets the same object below.
        platforms.foregroundcontroller = foreground.gameObject;

        PowerupScript powerups = Add<PowerupScript>("Powerup Controller");
        // The coin is tagged "coin", with a trigger sphere collider. The example program finds
        // coins by this tag and sends OnTriggerEnter with this collider.
        GameObject coin = Prefab("coin", "coin");
        coin.AddComponent<SphereCollider>().isTrigger = true;
        coin.AddComponent<Rigidbody>().useGravity = false;
        coin.AddComponent<CoinRotater>();
        GameObject umbrella = Powerup("umbrella prefab", "umbrella", typeof(UmbrellaScript));
        umbrella.AddComponent<Animation>();
        GameObject piggy = Powerup("piggybank prefab", "piggybank", typeof(PiggyScript));
        piggy.AddComponent<MeshRenderer>();
        // The piggy bank's coin object is the same prefab that CoinScript lays out.
        Art(piggy.GetComponent<PiggyScript>()).coinObject = coin;
        // Six powerups in this order: umbrella, picnic, glider, chest, rocket, piggy bank.
        powerups.powerupPrefabs = new[] {
            umbrella, Powerup("picnic prefab", "picnic", typeof(PicnicScript)), Powerup("glider prefab", "glider", typeof(GliderScript)),
            Powerup("chest prefab", "chest", typeof(ChestScript)), Powerup("rocket prefab", "rocket", typeof(RocketScript)), piggy };
        CoinScript coins = Add<CoinScript>("Coin Controller");
        coins.coinObject = coin;
        coins.numCoins = 11;   // the first layout (10 + up to 10 × maxXGap) ends before the first recycle lands (75 + 75 + minXGap)
        // Coins are spaced 5 to 15 units apart in x and placed between −2 and 8 in y.
        coins.minXGap = 5; coins.maxXGap = 15; coins.minY = -2; coins.maxY = 8;

        ParticleScript particles = Add<ParticleScript>("Particles");
        particles.smokeEffect = Prefab("smoke").AddComponent<ParticleSystem>();
        particles.waveHitEffect = Prefab("wave hit").AddComponent<ParticleSystem>();

        // Scenery.
        GameObject[] layers = new GameObject[3];
        string[] layerNames = { "background", "middleground", "foreground" };
        for (int i = 0; i < 3; i++)
        {
            ParallaxBGScript layer = Add<ParallaxBGScript>(layerNames[i]);
            layer.layer = i;
            layer.cam = cam;
            layer.speed = 1;
            // Each layer starts from its own prefab cell with an empty SpriteRenderer.
            layer.sceneryStart = Prefab(layerNames[i] + " cell");
            layer.sceneryStart.AddComponent<SpriteRenderer>();
            layers[i] = layer.gameObject;
        }
        ParallaxSkyScript sky = Add<ParallaxSkyScript>("sky");
        sky.cam = cam;
        sky.skyStart = Prefab("sky cell");
        sky.skyStart.AddComponent<SpriteRenderer>();
        // The sky cell also carries a Rigidbody, unlike the three scenery cells.
        sky.skyStart.AddComponent<Rigidbody>();
        BackgroundChange change = Add<BackgroundChange>("Background Wave");
        change.gameObject.AddComponent<MeshRenderer>();
        change.foreground = layers[2]; change.middleground = layers[1]; change.background = layers[0]; change.sky = sky.gameObject;
        change.platformcontroller = platforms.gameObject;
        change.foregroundcontroller = foreground.gameObject;
        // Forty-eight blank background images and four transition-wave materials.
        change.images = Sprites("background set image", 48);
        change.transitionwaves = new Material[4];
        for (int i = 0; i < 4; i++) change.transitionwaves[i] = new Material { name = "transition wave " + i };
        change.wavespeed = -40;

        // Menus.
        OptionsScript options = Options();
        PauseMenuScript pause = Add<PauseMenuScript>("Pause Menu");
        pause.optionController = options;
        // Each menu gets its own inactive loading image under the shared canvas.
        pause.loadingImage = Obj("Loading Image", "Untagged", canvas, false);
        pause.pausePanel = Obj("Pause Panel", "Untagged", canvas, false);
        pause.skipTutButton = Button("Skip Tutorial", pause.pausePanel);
        pause.levelSelectButton = Button("Level Select", pause.pausePanel);

        GameObject adWheel = Obj("Ad Wheel");
        // The RewardWheel lives on a child named ChartBoostADs under "Ad Wheel", and its panel
        // starts inactive.
        RewardWheel wheel = Art(Add<RewardWheel>("ChartBoostADs", "Untagged", adWheel));
        wheel.wheelCanvasPanel = Obj("Wheel Panel", "Untagged", adWheel, false);
        // The wheel button sits under the main canvas and starts inactive. The same object is
        // assigned to GameOverScript below, so both scripts act on one button.
        wheel.rewardWheelButton = Button("Reward Wheel Button", canvas, false);
        wheel.theWheel = Obj("Wheel", "Untagged", wheel.wheelCanvasPanel);
        wheel.theWheel.AddComponent<Image>();
        // The wheel's 2D body has zero gravity scale and carries a HingeJoint2D.
        wheel.theWheel.AddComponent<Rigidbody2D>().gravityScale = 0;
        wheel.theWheel.AddComponent<HingeJoint2D>();
        wheel.spinLever = Button("Spin Lever", wheel.wheelCanvasPanel);
        wheel.exitButton = Button("Exit Button", wheel.wheelCanvasPanel);
        wheel.prizePopup = Obj("Prize Popup", "Untagged", wheel.wheelCanvasPanel, false);
        wheel.showPrizeOnPopup = Image("Prize Image", wheel.prizePopup).gameObject;
        wheel.prizeText = Text("Prize Text", wheel.prizePopup).gameObject;
        wheel.particleStreamers = new[] { Add<ParticleSystem>("Streamer", "Untagged", wheel.prizePopup) };
        wheel.prizeSprites = Sprites("prize", 15);
        // The 25 here and the number written in compPhrase describe the same reward, so they must
        // be changed together.
        wheel.compAmount = 25;
        wheel.compPhrase = "Already yours! You won 25 Coins!";

        GameOverScript over = Art(Add<GameOverScript>("Game Over"));
        over.loadingImage = Obj("Loading Image", "Untagged", canvas, false);
        // Image makes an active object, so the panel is switched off right after it is created.
        over.gameOverPanel = Image("Game Over Panel", canvas).gameObject;
        over.gameOverPanel.SetActive(false);
        over.AdsWheelButton = wheel.rewardWheelButton;
        over.Thumbsupkai = Obj("Thumbs Up Kai", "Untagged", over.gameOverPanel);
        over.punnyText = Text("Pun", over.gameOverPanel);
        over.coinsTotal = Text("Coins Total", over.gameOverPanel);
        over.bscoretext = Text("Best Score", over.gameOverPanel);
        over.cscoretext = Text("Current Score", over.gameOverPanel);
        over.losebackboard = Blank("lose backboard");
        over.winbackboard = Blank("win backboard");
        over.optionController = options;

        // The tutorial's pop-up text sits under tutorialPanel, inside the inactive menuPanel. The
        // example program reads PopUpTextBox.text from it.
        TutorialPopUp tutorial = Add<TutorialPopUp>("Tutorial Pop Up");
        tutorial.HUDPanel = hud.newHUD;
        tutorial.menuPanel = Obj("Menu Panel", "Untagged", canvas, false);
        tutorial.tutorialPanel = Obj("Tutorial Panel", "Untagged", tutorial.menuPanel);
        tutorial.progressPanel = Obj("Progress Panel", "Untagged", canvas);
        tutorial.loadingimage = Obj("Loading Image", "Untagged", canvas, false);
        tutorial.optionController = options;
        tutorial.leftBack = Obj("Left Back", "Untagged", canvas);
        tutorial.rightBack = Obj("Right Back", "Untagged", canvas);
        // The back panels start off-screen at x −600 and x 2600, while their target fields are x
        // 512 and x 1536.
        tutorial.leftBack.transform.position = new Vector3(-600, 576, 0);
        tutorial.rightBack.transform.position = new Vector3(2600, 576, 0);
        tutorial.leftBackPos = new Vector3(512, 576, 0);
        tutorial.rightBackPos = new Vector3(1536, 576, 0);
        tutorial.objectivePanel = Obj("Objective Panel", "Untagged", canvas);
        tutorial.objectiveDisplay = Obj("Objective Display", "Untagged", tutorial.objectivePanel, false);
        // Three objective sprites for the objective image.
        tutorial.objectiveImageSprite = Sprites("objective", 3);
        tutorial.PopUpTextBox = Text("Pop Up Text", tutorial.tutorialPanel);
        tutorial.levelIndicator = Text("Level Indicator", tutorial.objectivePanel);
        tutorial.objectiveType = Text("Objective Type", tutorial.objectiveDisplay);
        tutorial.objectiveImage = Image("Objective Image", tutorial.objectiveDisplay);

        Add<LevelTimer>("Level Timer");
    }

    /// <summary>
    /// Adds each listed script, then adds a Rigidbody and a CapsuleCollider only if none is present
    /// yet. This means a listed type that already supplies one does not end up doubled.
    /// </summary>
    static GameObject Hazard(string name, string tag, params System.Type[] scripts)
    {
        GameObject g = Prefab(name, tag);
        foreach (System.Type t in scripts) g.AddComponent(t);
        if (g.GetComponent<Rigidbody>() == null) g.AddComponent<Rigidbody>();
        if (g.GetComponent<CapsuleCollider>() == null) g.AddComponent<CapsuleCollider>();
        return g;
    }

    /// <summary>
    /// A powerup is a tagged prefab with its script and a trigger SphereCollider. Callers add any
    /// extra components themselves.
    /// </summary>
    static GameObject Powerup(string name, string tag, System.Type script)
    {
        GameObject g = Prefab(name, tag);
        g.AddComponent(script);
        g.AddComponent<SphereCollider>().isTrigger = true;
        return g;
    }

    /// <summary>
    /// Builds the credits scene: scrolling credit pieces between a start and an end marker, music,
    /// ending textures, a skip button and a camera.
    /// </summary>
    public static void Credits()
    {
        CreditsScript credits = Art(Add<CreditsScript>("Credits Script"));
        credits.loadingImage = Obj("Loading Image", "Untagged", credits.gameObject, false);
        credits.credits = Obj("Credits");
        // CreditsScript must already size creditsPieces, because this loop only fills it. Piece i
        // sits at local y −20 − 15·i, so pieces 0, 1 and 2 land at −20, −35 and −50.
        for (int i = 0; i < credits.creditsPieces.Length; i++)
            (credits.creditsPieces[i] = Obj("Credits Piece " + i, "Untagged", credits.credits)).transform.localPosition = new Vector3(0, -20 - 15 * i, 0);
        credits.startPos = Obj("Start Pos");
        // The start marker sits at y −20 and the end marker at y 20. The mid point keeps whatever
        // position Obj gives it.
        credits.startPos.transform.position = new Vector3(0, -20, 0);
        credits.midPoint = Obj("Mid Point");
        credits.endPos = Obj("End Pos");
        credits.endPos.transform.position = new Vector3(0, 20, 0);
        credits.creditsMusic = Source(credits.gameObject, "credits music");
        credits.endingSFX = Source(credits.gameObject, "ending music");
        // Ten blank ending textures, "ending 0" through "ending 9".
        credits.ending = Textures("ending", 10);
        credits.black = Obj("Black", "Untagged", credits.gameObject, false);
        // Art fills the skip button's textures before its GUI skin is set.
        Art(Add<EndingSkipButtonScript>("Ending Skip Button")).buttonSkin = new GUISkin();
        MainCamera();
    }

    /// <summary>
    /// The startup scene holds only a TutorialSkipper.
    /// </summary>
    public static void Startup() => Add<TutorialSkipper>("Tutorial Skipper");

    /// <summary>
    /// Builds the loading scene: a slider with its LoadingBar, level texts, the already-played
    /// checker and the tutorial background objects.
    /// </summary>
    public static void Tutorial()
    {
        Slider slider = Add<Slider>("Orange Bar");
        // The LoadingBar shares the slider's object, and OrangeBar points back at that same
        // slider.
        LoadingBar bar = Add<LoadingBar>(slider.gameObject);
        bar.OrangeBar = slider;
        bar.CurrentLevel = Text("Current Level", bar.gameObject);
        bar.NextLevel = Text("Next Level", bar.gameObject);
        bar.loadTime = 5;
        alreadyplayedchecker checker = Add<alreadyplayedchecker>("Already Played Checker");
        // The checker's loading bar is the slider's own object, and its loading text sits under
        // the bar.
        checker.loadingbar = bar.OrangeBar.gameObject;
        checker.loadingtext = Text("Loading Text", bar.gameObject).gameObject;
        tutorialBackground background = Add<tutorialBackground>("Tutorial Background");
        // Five plain objects for the tutorial background, none with extra components.
        background.oceanBack = Obj("Ocean Back");
        background.oceanFront = Obj("Ocean Front");
        background.platformMain = Obj("Platform Main");
        background.platformLeft = Obj("Platform Left");
        background.platformRight = Obj("Platform Right");
        MainCamera();
    }
}
