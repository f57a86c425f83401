// The scenes, standing in for Unity's scene files: each builder makes its objects and sets the
// scripts' inspector fields as the editor would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Vuforia;

public static class Scenes
{
    /// <summary>
    /// Each name is the key a scene load uses in Engine.Scenes; the three levels share one builder,
    /// which differs only by its number.
    /// </summary>
    public static readonly (string, Action)[] All =
    {
        ("Menu", Menu),
        ("GameLv1", () => Level(1)),
        ("GameLv2", () => Level(2)),
        ("GameLv3", () => Level(3)),
        ("Treasure", Treasure),
        ("Hologram", Hologram),
        ("AR", AR),
    };

    /// <summary>
    /// The position is local to the parent. SetActive comes last, and components can still be added
    /// to an inactive object afterwards.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    /// <summary>Adds a script and sets its fields, private [SerializeField] ones too: name, value, name, value …</summary>
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        // Arguments come in name/value pairs, so an odd count throws IndexOutOfRangeException at
        // the last name. Each value must be assignable to its field.
        var c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
        return c;
    }

    /// <summary>The loading image and text, hidden until a scene load starts.</summary>
    static object[] Loading() => new object[] { "loadingImage", Obj("LoadingImage", active: false), "loadingText", Obj("LoadingText", active: false) };

    static void Menu()
    {
        Add<MyGameManager>(Obj("MyGameManager"));
        var title = Obj("Title");
        // The title object is given both to the Menu script's array and, below, to the colour
        // script, so both act on the same object.
        Add<Menu>(Obj("Menu"), new object[]
        {
            "gameLv1SceneName", "GameLv1", "gameLv2SceneName", "GameLv2", "gameLv3SceneName", "GameLv3",
            "treasureSceneName", "Treasure", "hologramSceneName", "Hologram", "arSceneName", "AR",
            "shopLink", "https://shop.example.com/", "webLink", "https://www.example.com/",
            "jfojojgjbhbjbjb", new[] { title, Obj("Buttons") },
        }.Concat(Loading()).ToArray());
        var colours = Add<顏色順序變化>(title);
        colours.圖像 = Add<Image>(title);
        // Three colours in order, red then green then blue, with a change speed of 5.
        colours.顏色順序 = new[] { Color.red, new Color(0, 1, 0), new Color(0, 0, 1) };
        colours.換顏色速度 = 5f;
    }

    /// <summary>Items fly from their spawn point to their lane's end and meet the player's row (y -2.46) at its lane.</summary>
    static void Level(int n)
    {
        var spawner = Obj("Spawner");
        // Both good items and the bad one are prefabs that the Spawner clones. The three spawn
        // points sit at y 3 with x -0.72, 0.36 and 2.56.
        Add<Spawner>(spawner, "startTime", 1f, "repeatingTime", 2f, "waitTime", 0.3f,
            "goodObj", new[] { Item("Good1", "Good"), Item("Good2", "Good") }, "badObj", new[] { Item("Bad1", "Bad") },
            "spawnPos", new[] { Obj("SpawnPos0", x: -0.72f, y: 3), Obj("SpawnPos1", x: 0.36f, y: 3), Obj("SpawnPos2", x: 2.56f, y: 3) });
        // Scaled by 1.6, the player's default 1x1 box is 1.6 units wide for the overlap test
        // against items.
        var player = Obj("Player", tag: "Player", x: -4.43f, y: -2.46f);
        player.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
        var right = new Sprite { name = "PlayerRight" };
        // The renderer starts with the same sprite instance that is handed over as rightSprite.
        player.AddComponent<SpriteRenderer>().sprite = right;
        player.AddComponent<BoxCollider2D>();
        Add<Player>(player, "rightSprite", right, "leftSprite", new Sprite { name = "PlayerLeft" }, "speed", 0.25f);
        // The box is scaled by 1 and spans x -15 to 15 and y -6 to -5, below the player's row.
        Obj("DestroyChecker", tag: "DestroyChecker", y: -5.5f).AddComponent<BoxCollider2D>().size = new Vector2(30, 1);
        // The next scene goes GameLv1 to GameLv2, GameLv2 to GameLv3, and GameLv3 back to Menu.
        // goalValueMax is 3 + 2n, which gives 5, 7 and 9.
        Add<SmallManager>(Obj("SmallManager"), new object[]
        {
            "menuSceneName", "Menu", "thisSceneName", "GameLv" + n, "nextSceneName", n < 3 ? "GameLv" + (n + 1) : "Menu",
            "gameLvNum", n, "levelTimeMax", 30f, "levelTimeText", Obj("LevelTimeText").AddComponent<Text>(), "lifeMax", 3,
            "lifeSprite", new[] { Obj("Life1"), Obj("Life2"), Obj("Life3") }, "goalValueMax", 3 + 2 * n,
            "goalValueText", Obj("GoalValueText").AddComponent<Text>(), "spawners", new[] { spawner }, "startPanel", Obj("StartPanel"),
            "winPanel", Obj("WinPanel", active: false), "losePanel", Obj("LosePanel", active: false),
        }.Concat(Loading()).ToArray());
    }

    static GameObject Item(string name, string tag)
    {
        // Prefab takes the object out of the scene list at once, so the components added next
        // belong to the prefab that Instantiate clones.
        var g = Engine.Prefab(new GameObject(name) { tag = tag });
        g.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        g.AddComponent<BoxCollider2D>();
        g.AddComponent<AudioSource>();
        // Add returns the script, so .gameObject hands the prefab itself back to the Spawner's
        // arrays.
        return Add<GameOBJ>(g, "moveDuration", 3f, "scaleDuration", 3f, "scaleValue", 1.5f).gameObject;
    }

    /// <summary>Vuforia starts at the end of the scene's first frame.</summary>
    static void ArCamera()
    {
        // The MainCamera tag lets Camera.main find it. At z -10, its rays start in front of
        // objects at z 0 and run toward +z.
        var camera = Obj("ARCamera", tag: "MainCamera", z: -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<ComponentFactoryStarterBehaviour>();
        camera.AddComponent<ARCameraAutoFocus>();
        // Queued frame-end actions are cleared only by Engine.Start, not by a scene load.
        Engine.AtFrameEnd(VuforiaARController.Instance.Start);
    }

    static void Treasure()
    {
        var (tipsPanel, scanPanel, treasurePanel) = (Obj("TipsPanel", active: false), Obj("ScanPanel", active: false), Obj("TreasurePanel", active: false));
        GameObject Point(string name, float x, float scale)
        {
            // The y position follows the scale: the full-size ShowTicketPoint sits at (0, 100),
            // and the three 0.3-scaled points sit at y -300 with x -300, 0 and 300.
            var g = Obj(name, treasurePanel, x: x, y: scale < 1 ? -300 : 100);
            g.transform.localScale = new Vector3(scale, scale, 1);
            return g;
        }
        // The same scan objects go to the Treasure script and to each of the three target scripts,
        // so all four act on one scan panel.
        var scan = new object[]
        {
            "tips", Obj("Tips", scanPanel), "foundImage", Obj("FoundImage", scanPanel, false),
            "backImage", Obj("BackImage", scanPanel), "toTreasurePanelButton", Obj("ToTreasurePanelButton", scanPanel, false),
        };
        var treasure = Add<Treasure>(Obj("Treasure"), new object[]
        {
            "menuSceneName", "Menu", "mainPanel", Obj("MainPanel"), "tipsPanel", tipsPanel, "scanPanel", scanPanel, "treasurePanel", treasurePanel,
            "tips01", Obj("Tips01", tipsPanel), "tips02", Obj("Tips02", tipsPanel), "tips03", Obj("Tips03", tipsPanel),
            "treasureIcon01", Obj("TreasureIcon01", treasurePanel), "treasureIcon02", Obj("TreasureIcon02", treasurePanel),
            "treasureIcon03", Obj("TreasureIcon03", treasurePanel),
            "ticket", Enumerable.Range(0, 6).Select(i => Obj("Ticket" + i, treasurePanel, false)).ToArray(),
            "showTicketPoint", Point("ShowTicketPoint", 0, 1), "leftTicketPoint", Point("LeftTicketPoint", -300, 0.3f),
            "middleTicketPoint", Point("MiddleTicketPoint", 0, 0.3f), "rightTicketPoint", Point("RightTicketPoint", 300, 0.3f),
            "dontTouchTreasurePanel", Obj("DontTouchTreasurePanel", treasurePanel, false),
        }.Concat(scan).Concat(Loading()).ToArray());
        ArCamera();
        // Target1 to Target3 each carry their own treasure number, 1 to 3, and a reference to the
        // one Treasure script.
        for (int i = 1; i <= 3; i++)
            Add<ARTreasureTrackableEvent>(BehaviourComponentFactory.CreateImageTarget("Target" + i).gameObject,
                scan.Concat(new object[] { "treasureScript", treasure, "m_treasureNum", i }).ToArray());
    }

    /// <summary>At 1920x1080 the house, bun, pineapple and pudding are tapped at x 636, 852, 1068 and 1284, y 540.</summary>
    static void AR()
    {
        ArCamera();
        var target = BehaviourComponentFactory.CreateImageTarget("ARTarget").gameObject;
        Add<DefaultTrackableEventHandler>(target, "isPrinoRioBox", true, "tips", Obj("Tips"));
        // Each part is tagged with its own name, and its renderer and collider start disabled.
        // Physics.Raycast skips disabled colliders, so a part cannot be tapped until the AR script
        // enables it.
        Animator Part(string name, float x)
        {
            var g = Obj(name, target, tag: name, x: x);
            g.AddComponent<Renderer>().enabled = false;
            var box = g.AddComponent<Collider>();
            // At orthographic size 5 on a 1080-pixel-high screen there are 108 pixels per unit. A
            // 1.5-unit box therefore covers 81 pixels on each side of its centre, and x -3 lies
            // 324 pixels left of the screen centre.
            box.size = new Vector3(1.5f, 1.5f, 1.5f);
            box.enabled = false;
            return g.AddComponent<Animator>();
        }
        Add<AR>(Obj("AR"), new object[]
        {
            "houseAnim", Part("House", -3), "bunAnim", Part("Bun", -1), "pineAnim", Part("Pineapple", 1), "puddingAnim", Part("Pudding", 3),
            "bunMat", new Material { name = "BunMaterial" }, "face", Enumerable.Range(0, 3).Select(i => new Texture { name = "Face" + i }).ToArray(),
        }.Concat(Loading()).ToArray());
        var model = Obj("Model");
        var spin = Add<轉動>(model);
        (spin.Model, spin.幅度, spin.速度, spin.StartTime) = (model.transform, new Vector3(0, 90, 0), 10, 2);
        GameObject View(string ratio)
        {
            // Each view's parent frame starts inactive, so a view stays hidden until its frame is
            // switched on.
            var view = Obj("View" + ratio, Obj("Frame" + ratio, active: false));
            view.AddComponent<Image>();
            return view;
        }
        var shot = Add<ScreenShot>(Obj("ScreenShot"));
        // viewTmage18_9 is the field's actual name; all three views are created hidden.
        shot.uiNeedHide = new[] { Obj("BackButton"), Obj("ScreenshotButton") };
        (shot.viewImage16_9, shot.viewImage4_3, shot.viewTmage18_9) = (View("16_9"), View("4_3"), View("18_9"));
    }

    static void Hologram()
    {
        var videos = Obj("Videos");
        // The three video images are children of the object that holds VideoScale, and all start
        // inactive.
        Add<VideoScale>(videos);
        Add<VideoMenu>(Obj("VideoMenu"), new object[]
        {
            "countDownVideoPlayer", Obj("CountDownVideo").AddComponent<VideoPlayer>(), "bigButtonPanel", Obj("BigButtonPanel"),
            "smallButtonPanel", Obj("SmallButtonPanel", active: false), "countDownVideoImage", Obj("CountDownVideoImage", active: false),
            "hintsImage", Obj("Hints").AddComponent<RawImage>(), "bunVideoImage", Obj("BunVideoImage", videos, false),
            "puddingVideoImage", Obj("PuddingVideoImage", videos, false), "pineVideoImage", Obj("PineVideoImage", videos, false),
        }.Concat(Loading()).ToArray());
    }
}
