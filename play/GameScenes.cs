// The host's scene contents: what the two scenes of the game hold in the Unity editor (objects,
// components and Inspector values), built in code because the engine here is a stand-in.
using System;
using System.Collections.Generic;
using EasyUI.PickerWheelUI;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class GameScenes
{
    /// <summary>
    /// Number of stage levels and of enemy prefabs. BuildGame gives level i a required exp of 20 *
    /// (i + 1), so 20 for the first level and 200 for the tenth.
    /// </summary>
    public const int LevelCount = 10;

    /// <summary>
    /// The player stats asset the game scene's scripts share.
    /// </summary>
    public static PlayerStatsSO PlayerStats { get; private set; }

    /// <summary>
    /// Registers the scenes (0 the menu, 1 the game) and the resources the scripts load.
    /// </summary>
    public static void Register()
    {
        // Both effect prefabs are stored under ResourcesConstants paths. A script loading either
        // path gets a prefab with a SpriteRenderer, the effect script and an Animator.
        EngineHost.RegisterResource(ResourcesConstants.TEAR_ANIMATION, EffectPrefab("TearAnimation", typeof(DeathFX)));
        EngineHost.RegisterResource(ResourcesConstants.BOOMEFFECT, EffectPrefab("BoomEffect", typeof(BombFx)));
        // Adding the enum value to a string uses its member name, so this key is
        // Sounds/sound_sfx_selection. The two clips last 0.2 and 0.3 seconds.
        EngineHost.RegisterResource("Sounds/" + AudioController.Sound.sound_sfx_selection, Clip("sound_sfx_selection", 0.2f));
        EngineHost.RegisterResource("Sounds/food_consumed", Clip("food_consumed", 0.3f));
        // The builders are passed as delegates, so no scene object exists until the host builds
        // that scene.
        EngineHost.RegisterScene("Menu", BuildMenu);
        EngineHost.RegisterScene("Game", BuildGame);
    }

    public static Sprite BlankSprite(int size = 100)
    {
        // Each call makes its own size by size texture, and the sprite covers all of it with its
        // pivot at the centre, so sprites never share a texture.
        return Sprite.Create(new Texture2D(size, size), new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
    }

    public static AudioClip Clip(string name, float seconds)
    {
        // The sample count is 44100 per second times the length, cut to an int: 0.2 seconds gives
        // 8820 samples and 2 seconds gives 88200, all mono and not streamed.
        return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
    }

    public static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        // Passing false leaves the child's local position at zero, so a new child starts at its
        // parent's origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a component and fills its Inspector fields: name, value, name, value, ...
    /// </summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        // Arguments are read in pairs. An odd count makes fields[i + 1] go out of range, and a
        // name that is not a string fails the cast. Add<Image>(go, "sprite", s) runs the loop
        // once, with i = 0.
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static TextMeshProUGUI Text(string name, GameObject parent) => Add<TextMeshProUGUI>(Obj(name, parent));

    static Image Img(string name, GameObject parent) => Add<Image>(Obj(name, parent), "sprite", BlankSprite());

    static GameObject EffectPrefab(string name, Type effect)
    {
        GameObject prefab = EngineHost.CreatePrefab(name);
        Add<SpriteRenderer>(prefab, "sprite", BlankSprite());
        // The effect script is added before the Animator. GetComponent(effect) finds it, so its
        // animator field can point at the Animator on the same prefab.
        prefab.AddComponent(effect);
        EngineHost.SetField(prefab.GetComponent(effect), "animator", prefab.AddComponent<Animator>());
        return prefab;
    }

    static void BuildMenu()
    {
        Add<Camera>(Obj("Main Camera", tag: "MainCamera"));
        Menu menu = Add<Menu>(Obj("Menu"));
        // The play button's click goes straight to Menu.LoadScene.
        Add<Button>(Obj("PlayButton", menu.gameObject)).onClick.AddListener(menu.LoadScene);

        List<Sprite> backgrounds = new List<Sprite>();
        // Nine blank sprites for BGChange, which sits on the same Background object as the Image.
        for (int i = 0; i < 9; i++) backgrounds.Add(BlankSprite());
        GameObject background = Obj("Background");
        Add<Image>(background);
        Add<BGChange>(background, "sprites", backgrounds);

        GameObject music = Obj("Music");
        // Four background tracks of 2, 2, 3 and 4 seconds, played through an AudioSource on the
        // same object.
        Add<PlayBGM>(music, "audioClipArray", new[] { Clip("bgm_0", 2f), Clip("bgm_1", 2f), Clip("bgm_2", 3f), Clip("bgm_3", 4f) },
            "audioSource", music.AddComponent<AudioSource>());

        GameObject wheel = Obj("PickerWheel");
        GameObject circle = Obj("WheelCircle", wheel);
        // Arguments run left to right. SpinButton is made first, then PickerWheel goes on the
        // wheel with WheelCircle as its circle, then the Spin button is made under the wheel.
        // Test, added last, gets both.
        Add<Test>(Obj("SpinButton"), "pickerWheel", Add<PickerWheel>(wheel, "wheelCircle", circle.transform),
            "button", Add<Button>(Obj("Spin", wheel)));

        GameObject facebook = Obj("FacebookKeyboard");
        // The logs manager is added second and handed to the keyboard manager through its Logger
        // property rather than through SetField.
        Add<FBWindowsSoftKeyboardManager>(facebook).Logger = Add<FBWindowsLogsManager>(facebook);

        BuildRank();
    }

    static void BuildRank()
    {
        // The whole rank screen starts inactive under its own Canvas, so the list and the player
        // row stay hidden until the screen is switched on.
        GameObject rankScreen = Obj("RankScreen", Obj("Canvas"), active: false);
        GameObject list = Obj("RankList", rankScreen);
        // The row is a prefab, not a scene object; Rank receives it below as its item template.
        GameObject row = EngineHost.CreatePrefab("RankRow");
        GameObject rowRank = Obj("Rank", row), rowName = Obj("Name", row), rowFlag = Obj("Flag", row);
        Add<BoxCollider2D>(row, "size", new Vector2(4f, 1f));
        Add<RankItemOther>(row, "txtRank", Add<TextMeshProUGUI>(rowRank), "txtName", Add<TextMeshProUGUI>(rowName), "flat", Add<Image>(rowFlag));

        GameObject playerRow = Obj("PlayerRow", list);
        // Unlike the template rows, the player's row has a trigger collider of the same 4 by 1
        // size.
        Add<BoxCollider2D>(playerRow, "size", new Vector2(4f, 1f), "isTrigger", true);
        RankItemPlayer itemPlayer = Add<RankItemPlayer>(playerRow, "rank", Text("Rank", playerRow), "score", Text("Score", playerRow), "flat", Img("Flag", playerRow));
        // Rank gets a new PlayerStatsSO with default values, not the game scene's PlayerStats. It
        // also gets three rows above and three below the player, an itemOffset of 1 and two flag
        // sprites.
        Add<Rank>(list, "item", row, "parent", list.transform, "itemPlayer", itemPlayer, "numberOfItemAbove", 3, "numberOfItemBelow", 3,
            "itemOffset", 1f, "flats", new[] { BlankSprite(), BlankSprite() }, "btnNext", Add<Button>(Obj("Next", rankScreen)),
            "playerStats", ScriptableObject.CreateInstance<PlayerStatsSO>());
    }

    static void BuildGame()
    {
        // Every build of the game scene makes a fresh stats asset and replaces PlayerStats, so
        // nothing carries over from an earlier build. It starts at 100 total exp, 3 health and a
        // base exp of 5.
        PlayerStatsSO stats = PlayerStats = ScriptableObject.CreateInstance<PlayerStatsSO>();
        stats.playerExpTotal = 100;
        stats.health = 3;
        stats.baseExp = 5;

        GameObject camera = Obj("Main Camera", tag: "MainCamera");
        // At z = -10 the camera sits in front of the objects, which this method places at z = 0.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        Add<Camera>(camera);

        GameObject border = Obj("ScreenBorder");
        // The border's SpriteRenderer and collider sit on the same object as ScreenBorder, which
        // shares the game's stats asset.
        Add<ScreenBorder>(border, "spriteRenderer", Add<SpriteRenderer>(border, "sprite", BlankSprite()),
            "boxCollider", Add<BoxCollider2D>(border), "playerStatsSO", stats);

        // FX/ExpTrailFX and FX/LevelUpFX_2 are found by path while active, then switched off.
        GameObject fx = Obj("FX");
        Obj("ExpTrailFX", fx);
        Obj("LevelUpFX_2", fx);

        // GameManager's menu and hud fields are set near the end of this method, once those
        // objects exist.
        GameManager gameManager = Add<GameManager>(Obj("GameManager"), "playerStats", stats);
        GameObject ui = Obj("Canvas");
        Add<Slider>(Obj("ExpSlider", ui));
        // A second object named ExpTrailFX sits under Canvas, with an inactive Trail child; only
        // its parent tells it apart from FX/ExpTrailFX.
        Obj("Trail", Obj("ExpTrailFX", ui), active: false);
        BuildPopups(ui, gameManager);

        List<StageLevelSO> stages = new List<StageLevelSO>();
        int[] expToLevelUp = new int[LevelCount];
        for (int i = 0; i < LevelCount; i++)
        {
            StageLevelSO stage = ScriptableObject.CreateInstance<StageLevelSO>();
            // The same value goes into the stage asset and into the expToLevelUp array later given
            // to PlayerManager, so both hold 20, 40 and so on up to 200.
            stage.RequiredExp = expToLevelUp[i] = 20 * (i + 1);
            stages.Add(stage);
        }
        // The stage bounds run from -9 to 9 on x and from -4 to 4 on z.
        StageController stageController = Add<StageController>(Obj("Stage"), "stageLevels", stages,
            "minX", -9f, "maxX", 9f, "minZ", -4f, "maxZ", 4f);

        Add<PlayerSpawn>(Obj("PlayerSpawn"));
        Add<GameOverController>(Obj("GameOver"));
        Add<TempPlayerStats>(Obj("TempPlayerStats"), "playerStats", stats);
        Add<SparkLeaderboardController>(Obj("Leaderboard"));

        // The player, with UpdateExp three levels down, as UpdateExp.Start expects.
        GameObject player = Obj("Player", tag: GameConstants.TAG_PLAYER);
        GameObject expPoint = Obj("ExpPoint", player);
        GameObject expBar = Obj("ExpBar", Obj("Bars", Obj("Body", player)));
        // ExpPoint is a direct child of the player, not of the bar that holds UpdateExp.
        Add<UpdateExp>(expBar, "stageController", stageController, "playerStats", stats, "ExpPoint", expPoint);
        Add<SpriteRenderer>(Obj("Skin", player), "sprite", BlankSprite());

        GameObject dino = Obj("Dino", player);
        Add<DinoShake>(dino);
        // This DinoPlayerScript is later given to PlayerManager as dinoManagerOBJ.
        DinoPlayerScript dinoScript = Add<DinoPlayerScript>(dino, "playerStats", stats, "player", player.transform);

        GameObject healthBar = Obj("HealthBar", player);
        Add<HealthBarShake>(healthBar, "spriteRenderer", Add<SpriteRenderer>(Obj("Fill", healthBar), "sprite", BlankSprite()));

        GameObject icon = Obj("Icon", player);
        // Five blank icon sprites for IconPlayerChange, which draws into the Left and Right
        // renderers under the icon.
        Sprite[] icons = new Sprite[5];
        for (int i = 0; i < icons.Length; i++) icons[i] = BlankSprite();
        Add<IconPlayerChange>(icon, "playerStats", stats, "sprites", icons,
            "imageLeft", Add<SpriteRenderer>(Obj("Left", icon)), "imageRight", Add<SpriteRenderer>(Obj("Right", icon)));

        GameObject hud = Obj("HUD", ui);
        // The stack exp object starts hidden; HUD.StackExpSetActive turns it on only while the
        // stats report a stack.
        GameObject stackExp = Obj("StackExp", hud, active: false);
        Add<HUD>(hud, "playerStats", stats, "stackExpBar", Img("StackExpBar", hud), "stackExpObject", stackExp);

        // The camera controller is added only now, once the player it follows exists.
        Add<CameraController>(camera, "target", player.transform);
        Add<BoxCollider2D>(player, "size", new Vector2(1f, 1f));
        // GetPlayerStats must be on the player before the next line reads it with GetComponent. If
        // the order were reversed, PlayerController's field would get null.
        Add<GetPlayerStats>(player, "playerStats", stats);
        Add<PlayerController>(player, "GetPlayerStats", player.GetComponent<GetPlayerStats>(), "playerAnim", player.AddComponent<Animator>(),
            "p_Health_2", Obj("Health2", player), "p_Health_3", Obj("Health3", player));
        Add<StackExpActive>(player);
        // PlayerManager must come after the HUD, the camera controller and the Animator above,
        // because it takes them by GetComponent. Its pause popup and clock effect start hidden.
        PlayerManager playerManager = Add<PlayerManager>(player, "playerStats", stats, "hud", hud.GetComponent<HUD>(), "cameraController", camera.GetComponent<CameraController>(),
            "animSkin", player.GetComponent<Animator>(), "dinoManagerOBJ", dinoScript, "expToLevelUp", expToLevelUp, "isPlaying", true,
            "popupPauseTime", Obj("PausePopup", ui, active: false), "clockPauseTimeFX", Obj("ClockFX", ui, active: false));
        // The pause button under the HUD calls PlayerManager.StartPauseTimeCountdown.
        Add<Button>(Obj("PauseTimeButton", hud)).onClick.AddListener(playerManager.StartPauseTimeCountdown);

        // The menu panel starts hidden. GameManager.ShowMenu turns it on, and GameManager.Hide
        // turns off the HUD set on the next line.
        EngineHost.SetField(gameManager, "menu", Obj("MenuPanel", ui, active: false));
        EngineHost.SetField(gameManager, "hud", hud);

        // A 1 by 10 trigger tagged FinishPoint, moved to x = 8.5 through the transform of the
        // collider's object.
        Add<BoxCollider2D>(Obj("FinishPoint", tag: "FinishPoint"), "size", new Vector2(1f, 10f), "isTrigger", true).transform.position = new Vector3(8.5f, 0f, 0f);
        GameObject hide = Obj("HidePlace");
        hide.transform.position = new Vector3(-6f, 3f, 0f);
        // The hide place is a 2 by 2 trigger centred at (-6, 3).
        Add<BoxCollider2D>(hide, "size", new Vector2(2f, 2f), "isTrigger", true);
        Add<DinoHideScript>(hide);

        GameObject hazard = Obj("Hazard");
        hazard.transform.position = new Vector3(-8f, -3f, 0f);
        Add<SpriteRenderer>(hazard, "sprite", BlankSprite());
        // The hazard's circle collider is not a trigger, unlike the colliders on spawned enemies
        // and items.
        Add<CircleCollider2D>(hazard);
        Add<EnemyController>(hazard, "EnemyLevel", 1);

        BuildSpawners(stats, gameManager);
    }

    static void BuildPopups(GameObject ui, GameManager gameManager)
    {
        GameObject manager = Obj("Popups", ui);
        // Every popup starts inactive, and PopupManager gets each one through its own field.
        GameObject stackBuff = Obj("StackExpBuff", manager, active: false);
        GameObject doubleBuff = Obj("DoubleBuff", manager, active: false);
        GameObject bomBoost = Obj("BomBoost", manager, active: false);
        Add<PopupManager>(manager, "popupContinue", Obj("Continue", manager, active: false), "popupLeaderboard", Obj("LeaderboardPopup", manager, active: false),
            "popupOut", Obj("Out", manager, active: false), "popupReviveOut", Obj("ReviveOut", manager, active: false),
            "popupStackExpBuff", stackBuff, "popupDoubleBuff", doubleBuff, "popupBomBoost", bomBoost,
            "popupGameOver", Obj("GameOverPopup", manager, active: false));

        // The stack exp and double buff timers each draw into an Image on their own popup object
        // and share one GameManager.
        Add<StackExpTime>(stackBuff, "gameManager", gameManager, "Image", Add<Image>(stackBuff));
        Add<DoubleBuffTime>(doubleBuff, "gameManager", gameManager, "image", Add<Image>(doubleBuff));
        Add<TextMeshProUGUI>(bomBoost);
        Add<BomBoostText>(bomBoost);
        Add<ResumePopup>(Obj("Resume", manager, active: false), "txtTime", Text("Time", manager));

        GameObject combo = Obj("Combo", ui, active: false);
        // The combo object starts inactive and passes itself as ComboObject. Both rect objects get
        // a RectTransform added to an otherwise empty object.
        Add<Combo>(combo, "ComboObject", combo, "comboTxt", Text("ComboText", combo), "comboRect", Obj("ComboRect", combo).AddComponent<RectTransform>(),
            "BG", Img("BG", combo), "Flame", Img("Flame", combo), "FlameRect", Obj("FlameRect", combo).AddComponent<RectTransform>(),
            "comboTimeRing", Img("Ring", combo));

        GameObject warning = Obj("AdsWarning", ui);
        // The warning shows at 200 below the origin and hides at 200 above it, with a time of 0.5.
        Add<AdsWarning>(warning, "_tmpContent", Text("Content", warning), "_posShow", new Vector3(0f, -200f, 0f),
            "_posHide", new Vector3(0f, 200f, 0f), "_time", 0.5f);
        warning.AddComponent<RectTransform>();
        Add<BannerAdsLoader>(Obj("Banner", ui));
        Add<ExpSliderFX>(Obj("ExpSliderFX", ui), "doubleFX", Obj("DoubleFX", ui), "gameManager", gameManager);
    }

    static void BuildSpawners(PlayerStatsSO stats, GameManager gameManager)
    {
        GameObject[] points = new GameObject[4];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Obj("SpawnPoint" + i);
            // The points are 1.5 apart on x starting at 3, and odd ones are raised by 1.5: (3, 0),
            // (4.5, 1.5), (6, 0), (7.5, 1.5).
            points[i].transform.position = new Vector3(3f + 1.5f * i, i % 2 == 0 ? 0f : 1.5f, 0f);
        }

        List<GameObject> enemies = new List<GameObject>();
        for (int level = 0; level < LevelCount; level++)
        {
            EnemyStatsSO enemyStats = ScriptableObject.CreateInstance<EnemyStatsSO>();
            // Enemy exp grows by one per level, from 5 at level 0 to 14 at level 9, each with a
            // bonus of 1.
            enemyStats.exp = 5 + level;
            enemyStats.bonusExp = 1;
            GameObject enemy = EngineHost.CreatePrefab("Enemy_" + level);
            // Levels 2, 5 and 8 are AirEnemy. Of the rest, levels 0, 1, 3 and 4 are EnemyLV1, and
            // levels 6, 7 and 9 are EnemyLV2.
            enemy.tag = level % 3 == 2 ? "AirEnemy" : level < 5 ? "EnemyLV1" : "EnemyLV2";
            Add<SpriteRenderer>(enemy, "sprite", BlankSprite());
            Add<CircleCollider2D>(enemy, "isTrigger", true);
            Add<GetEnemyStats>(enemy, "stats", enemyStats);
            Add<EnemyMovement>(enemy);
            enemies.Add(enemy);
        }
        // PopupManager.Instance is read here, after BuildPopups added the PopupManager. The repeat
        // and rate values run from DownTo_5_7 through SameLevel to UpTo_5_7.
        Add<EnemySpawner>(Obj("EnemySpawner"), "PopupWarning", Obj("WarningSign", active: false), "popupManager", PopupManager.Instance,
            "playerStats", stats, "gameManager", gameManager, "enemyPrefabs", enemies, "listSpawnPoint", points,
            "DownTo_5_7_Repeat", 4f, "DownTo_3_4_Repeat", 3f, "DownTo_1_2_Repeat", 2f, "SameLevelRepeat", 1f,
            "UpTo_1_2_Repeat", 2f, "UpTo_3_4_Repeat", 3f, "UpTo_5_7_Repeat", 4f,
            "DownTo_5_7_Rate", 0.2f, "DownTo_3_4_Rate", 0.3f, "DownTo_1_2_Rate", 0.5f, "sameLevelRate", 0.8f,
            "UpTo_1_2_Rate", 0.4f, "UpTo_3_4_Rate", 0.2f, "UpTo_5_7_Rate", 0.1f);

        List<GameObject> items = new List<GameObject>();
        // Only StackExpItem gets a tag of its own. A null type means the item gets no pickup
        // script.
        foreach ((string name, string tag, Type pickup) in new[] { ("StackExpItem", "stackexp", null), ("DoubleItem", "Untagged", typeof(DoubleBuffActive)),
            ("BomBoostItem", "Untagged", typeof(BomBoostActive)), ("CheckpointExpTree", "Untagged", null) })
        {
            GameObject item = EngineHost.CreatePrefab(name);
            item.tag = tag;
            Add<SpriteRenderer>(item, "sprite", BlankSprite());
            Add<CircleCollider2D>(item, "isTrigger", true);
            Add<ItemMovement>(item, "playerStatsSO", stats);
            // DoubleItem gets DoubleBuffActive and BomBoostItem gets BomBoostActive.
            if (pickup != null) item.AddComponent(pickup);
            items.Add(item);
        }
        // The items share the four spawn points with the enemy spawner.
        Add<ItemController>(Obj("ItemController"), "itemPrefabs", items, "playerStats", stats, "listSpawnPoint", points,
            "spawnTimeStart", 1f, "spawnTimeRepeat", 5f);
    }
}
