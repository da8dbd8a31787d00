/*
 * Builds each scene in code when the host loads it. Register maps scene names taken from
 * GameState.STATE values to builder delegates, and creates the persistent root prefab once, with
 * its managers configured through Host.Set on private fields. Windows places a UIManager over the
 * given windows plus a notify window and registers them under identifiers parsed from their type
 * names. Fill gives each empty widget or object field a child object, so components find their
 * references when they wake.
 */
using System;
using System.Linq;
using System.Reflection;
using Ui;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Unity's part: the scenes the game loads, built in code (the objects and inspector values a scene would hold).
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The root prefab is made once here and handed to every Menu load through
        // IndestructibleRootCreator's field.
        GameObject root = Root();
        Host.RegisterScene(GameState.STATE.Menu.ToString(), () =>
        {
            Add<IndestructibleRootCreator>("IndestructibleRootCreator", ("indestructibleRootPrefab", root));
            Windows(Add<UIMainMenuWindow>("UIMainMenuWindow"), Add<UIOptionsWindow>("UIOptionsWindow"));
            Add<MenuSceneManager>("MenuSceneManager");
        });
        Host.RegisterScene(GameState.STATE.Cutscene_1_Opening.ToString(), () =>
        {
            Windows();
            // The cutscene exit saves, selects spawn index 1 and moves to the first level; the
            // BoxCollider gives the portal a collider.
            Add<PortalToNextSceneComponent>("CutsceneEnd", ("setSpawnPosition", true), ("spawnPositionIndex", 1), ("saveGame", true),
                ("goToGameState", true), ("nextGameState", GameState.STATE.Level_A_AkoCastle)).gameObject.AddComponent<BoxCollider>();
            // Tagged Player so the skip and exit commands find a Collider here to pass to the
            // portal.
            new GameObject("CutsceneCamera") { tag = "Player" }.AddComponent<BoxCollider>();
        });
        Host.RegisterScene(GameState.STATE.Level_A_AkoCastle.ToString(), Level);
        Host.RegisterScene(GameState.STATE.WorldMap.ToString(), () => Windows());
        Host.RegisterScene(GameState.STATE.Ako_Dojo.ToString(), () => Windows());
    }

    /// <summary>The persistent root prefab: the managers that every scene uses.</summary>
    private static GameObject Root()
    {
        GameObject root = Host.Prefab("IndestructibleRoot");
        Host.Build(() =>
        {
            root.AddComponent<IndestructibleRoot>();
            Host.Set(root.AddComponent<PersistenceManager>(), "godStateData", new { Version = 1, PlayerMon = 500 });
            root.AddComponent<DeltaDnaBridge>();
            root.AddComponent<AnalyticsManager>();
            Host.Set(root.AddComponent<VersionController>(), "date", "2026-12-13");
            root.AddComponent<FacebookIntegrationManager>();
            root.AddComponent<SpawnManager>();
            // Its gameState is the key WorldMapManager indexes it by, and it matches the task's
            // target, so the task text "Complete {1} {0} time(s)" with totalSteps 1 becomes
            // "Complete Ako Castle 1 time(s)".
            var point = Add<MapPointDomain>("MapPoint_Level_A", ("gameState", GameState.STATE.Level_A_AkoCastle), ("title", "Ako Castle"));
            point.transform.SetParent(root.transform, false);
            Host.Set(root.AddComponent<WorldMapManager>(), "mapPoints", new[] { point });
            // These thresholds feed the victory and pause windows: with killsNeeded 2, the kills
            // line is capped at 2 of 2.
            var basis = new { gameState = GameState.STATE.Level_A_AkoCastle, firstStarDescription = "Defeat 2 enemies", secondStarDescription = "Finish within 60 s",
                thirdStarDescription = "Strike 5 times in a row", killsNeeded = 2, maxTime = 60f, strikeRunNeeded = 5, oneTimeBonusXp = 50 };
            Host.Set(root.AddComponent<StatisticsManager>(), "basisStatistics", new[] { basis });
            var task = new { description = "Complete {1} {0} time(s)", difficultyDatas = new[] { new { targetGameState = GameState.STATE.Level_A_AkoCastle, totalSteps = 1 } } };
            Host.Set(root.AddComponent<TimedRewardManager>(), "tasks", new[] { task });
            root.AddComponent<TimeScaleManager>();
            root.AddComponent<GameManager>();
            Host.Set(root.AddComponent<ProgressionManager>(), "xpToReachLevel", new[] { 0f, 0f, 100f, 300f });
            Host.Set(root.AddComponent<ItemsManager>(), "itemDefinitions", new[] { new { id = "Coin", stackable = true, quantity = 5, price = 2 } });
            root.AddComponent<NotifyManager>();
        });
        return root;
    }

    /// <summary>The scene's window manager with its windows; every scene has a notify window.</summary>
    private static void Windows(params UIBaseWindow[] windows)
    {
        var ui = Add<UIManager>("UIManager");
        // Appended last, so every scene has a notify window, even when Windows is called with no
        // arguments.
        windows = windows.Append(Add<UINotifyWindow>("UINotifyWindow")).ToArray();
        foreach (UIBaseWindow w in windows)
        {
            w.transform.SetParent(ui.transform, false);
            Fill(w);
        }
        // Enum.Parse needs each window's type name, such as UIVictoryWindow, to be a
        // UIEnumIdentifier member; otherwise it throws ArgumentException.
        Host.Set(ui, "windows", windows.Select(w => new { id = Enum.Parse<UIEnumIdentifier>(w.GetType().Name), window = w }));
        // Runs after windows is set, so the non-empty array is kept, and only the fade overlay
        // gets a new object.
        Fill(ui);
    }

    /// <summary>The first level: the player, its spawn points, the HUD, the pause and the exit to the world map.</summary>
    private static void Level()
    {
        var victory = Add<UIVictoryWindow>("UIVictoryWindow");
        Windows(Add<UIPauseWindow>("UIPauseWindow"), victory);
        // Runs after Windows, which has already filled bigStars with three sprites.
        foreach (UISprite star in (UISprite[])Host.Get(victory, "bigStars")) star.gameObject.AddComponent<TweenWidth>();
        // Victory lines are filled here because Fill does not recurse into the objects it creates.
        foreach (UIVictoryLine line in (UIVictoryLine[])Host.Get(victory, "line")) Fill(line);
        Add<VictoryManager>("VictoryManager");
        Add<PortalToNextSceneComponent>("Exit", ("showForfeitPopUp", true), ("completeLevel", true), ("showVictoryWindow", true), ("goToWorldMap", true),
            ("outsideEntrancePosition", new Vector3(0, 0, -2))).gameObject.AddComponent<BoxCollider>();
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<BoxCollider>();
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<Animator>();
        player.AddComponent<Trader>();
        Host.Set(player.AddComponent<PlayerComponent>(), "totalHealth", 100f);
        player.AddComponent<PlayerController>();
        // Two spawn points: index 1, at (12, 0, 4), is the one the cutscene exit's
        // spawnPositionIndex selects.
        Transform[] spawns = { new GameObject("Spawn0").transform, new GameObject("Spawn1").transform };
        spawns[1].position = new Vector3(12, 0, 4);
        Add<PlayerSpawnerComponent>("PlayerSpawner", ("spawnPositions", spawns));
        Add<InputManager>("InputManager");
        Fill(Add<HudManager>("Hud"));
        Fill(Add<TutorialManager>("Tutorial"));
        Add<AIManager>("AIManager");
        Add<ForfeitManager>("ForfeitManager");
        Add<PauseManager>("PauseManager");
    }

    /// <summary>
    /// Creates a named object with one component and sets each listed field through Host.Set, in
    /// the order given.
    /// </summary>
    private static T Add<T>(string name, params (string field, object value)[] fields) where T : Component
    {
        T c = new GameObject(name).AddComponent<T>();
        foreach (var f in fields) Host.Set(c, f.field, f.value);
        return c;
    }

    /// <summary>Gives every empty widget or object field of a component an object of its own, as the scene's hierarchy would;
    /// plain objects (containers, dialogs) start hidden.</summary>
    private static void Fill(Component c)
    {
        // Walks the class chain up to MonoBehaviour so inherited fields are filled too;
        // DeclaredOnly keeps any level from listing a field twice.
        for (Type type = c.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly).Where(f => f.IsDefined(typeof(SerializeField)) || f.IsPublic))
        {
            Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Skips fields that are already set, with arrays counting as set when non-empty, and
            // types that are neither GameObject nor a concrete Component.
            if ((f.GetValue(c) is Array a0 ? a0.Length > 0 : f.GetValue(c) != null) || !(t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))) continue;
            Func<int, object> make = i =>
            {
                var go = new GameObject(f.Name + i);
                go.transform.SetParent(c.transform, false);
                // Plain GameObjects start inactive, as hidden containers and dialogs do; objects
                // that hold a component stay active.
                go.SetActive(t != typeof(GameObject));
                return t == typeof(GameObject) ? go : (object)go.AddComponent(t);
            };
            if (f.FieldType.IsArray)
            {
                // Arrays get three elements, enough for the three-star arrays that the pause and
                // victory windows index from 0 to 2.
                Array a = Array.CreateInstance(t, 3);
                for (int i = 0; i < 3; i++) a.SetValue(make(i), i);
                f.SetValue(c, a);
            }
            else
            {
                f.SetValue(c, make(0));
            }
        }
    }
}
