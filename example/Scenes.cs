/*
 * Builds the two scenes that Program loads by number: Register puts BuildGame at index 0 and
 * BuildFaceDemo at index 1. BuildGame creates the camera, five racers, the manager components,
 * seven tracks from BuildTrack and a canvas of panels. It wires each panel's fields to child UI
 * objects made by Ui. Box, Child and Ui give every object a name and a world position, and Set
 * writes private fields through reflection. Colours and ColourNames are parallel arrays that
 * Program also reads to name a racer's colour.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds each scene as the Unity editor would hold it, with every field the editor
/// sets. Art is plain named placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers are shifted into masks where needed, so GroundLayer becomes 1 &lt;&lt; 8 =
    /// 256.
    /// </summary>
    public const int GroundLayer = 8;
    public const int JumpZoneLayer = 11;
    /// <summary>
    /// Racers, search slots and leaderboard rows are each made this many times, one per index.
    /// </summary>
    public const int RacerCount = 5;

    public static readonly string[] ColourNames = { "red", "blue", "green", "yellow", "purple" };
    /// <summary>
    /// Kept in the same order as ColourNames. BuildGame pairs the two arrays into the menu's colour
    /// choices, and Program names a racer by the index its colour has here.
    /// </summary>
    public static readonly Color[] Colours = { Color.red, Color.blue, Color.green, Color.yellow, new Color(0.5f, 0, 0.5f) };
    /// <summary>
    /// Twelve entries, lowest first; each gets an icon sprite named after the league plus " icon".
    /// </summary>
    static readonly string[] Leagues = { "Bronze III", "Bronze II", "Bronze I", "Silver III", "Silver II", "Silver I", "Gold III", "Gold II", "Gold I", "Diamond III", "Diamond II", "Diamond I" };

    public static void Register()
    {
        // Clearing first keeps scene numbers fixed if Register runs more than once.
        Host.scenes.Clear();
        Host.scenes.Add(BuildGame);
        Host.scenes.Add(BuildFaceDemo);
    }

    static void BuildGame()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.AddComponent<Camera>();
        CameraFollower follower = cameraObject.AddComponent<CameraFollower>();

        List<Controller> racers = new List<Controller>();
        for (int i = 0; i < RacerCount; i++)
        {
            // Index 0 is the user's racer; every other index is a bot.
            GameObject racer = new GameObject(i == 0 ? "Player" : "Bot " + i);
            racer.AddComponent<Rigidbody>();
            racer.AddComponent<BoxCollider>();
            racer.AddComponent<Renderer>().material = new Material { name = racer.name };
            Controller controller = racer.AddComponent<Controller>();
            controller.isAIPlayer = i > 0;
            controller.groundLayerMask = 1 << GroundLayer;
            // Each racer is 0.2 slower than the one before: 8, 7.8, 7.6, 7.4 and 7.2.
            controller.runSpeed = 8f - 0.2f * i;
            // Bots 1 and 2 jump in the jump zones; bots 3 and 4 have no AIPlayerNew, so an AIPlayer drives them.
            if (i == 1 || i == 2)
                racer.AddComponent<AIPlayerNew>();
            racers.Add(controller);
        }
        // The camera follower tracks racer 0, the user's.
        Set(follower, "player", racers[0]);
        Set(follower, "speed", 0.3f);
        Set(follower, "zDistance", 12f);
        Set(follower, "height", 2f);
        Set(follower, "moveDistance", 3f);

        GameObject managers = new GameObject("Managers");
        GameManager gameManager = managers.AddComponent<GameManager>();
        XpManager xpManager = managers.AddComponent<XpManager>();
        SettingsManager settings = managers.AddComponent<SettingsManager>();
        ThemeManager themes = managers.AddComponent<ThemeManager>();
        managers.AddComponent<AnalyticsManager>();
        TimerTalbelix timer = managers.AddComponent<TimerTalbelix>();
        UIManager ui = managers.AddComponent<UIManager>();

        List<Level> levels = new List<Level>();
        // Track length grows by 2 per map: 40, 42 and so on up to 52 for maps 0 to 6.
        for (int i = 0; i < 7; i++)
            levels.Add(BuildTrack(i, 40 + 2 * i));
        Set(gameManager, "levels", levels);
        Set(gameManager, "lapCount", 2);
        gameManager.count3 = Sprite("3");
        gameManager.count2 = Sprite("2");
        gameManager.count1 = Sprite("1");
        gameManager.countGO = Sprite("GO");

        xpManager.leagueInfos = new List<LeagueInfo>();
        foreach (string league in Leagues)
            xpManager.leagueInfos.Add(new LeagueInfo { leagueName = league, leagueIcon = Sprite(league + " icon") });

        themes.sideMaterial = new Material { name = "Side" };
        themes.groundMaterial = new Material { name = "Ground" };
        themes.bgMaterial = new Material { name = "Background" };
        themes.themes = new List<LevelTheme>();
        foreach (string theme in new[] { "Forest", "Desert", "Snow" })
            themes.themes.Add(new LevelTheme { sideTexture = Texture(theme + " side"), groundTexture = Texture(theme + " ground"), bgTexture = Texture(theme + " sky") });

        GameObject canvas = new GameObject("Canvas");
        gameManager.countDownImage = Ui<Image>(canvas, "Countdown");
        // The countdown image starts hidden.
        gameManager.countDownImage.gameObject.SetActive(false);

        MainMenuPanel menu = Ui<MainMenuPanel>(canvas, "MainMenu");
        menu.xpBarText = Ui<TextMeshProUGUI>(menu.gameObject, "XpText");
        menu.xpBarFillImage = Ui<Image>(menu.gameObject, "XpFill");
        menu.leagueNameText = Ui<TextMeshProUGUI>(menu.gameObject, "League");
        menu.leagueIcon = Ui<Image>(menu.gameObject, "LeagueIcon");
        menu.characterIcon = Ui<Image>(menu.gameObject, "Character");
        menu.nameInput = Ui<TMP_InputField>(menu.gameObject, "Name");
        // One menu colour choice per entry of Colours, its sprite named after the matching colour.
        for (int i = 0; i < Colours.Length; i++)
            menu.colors.Add(new ColorData { color = Colours[i], image = Sprite(ColourNames[i]) });
        gameManager.mapID = Ui<TextMeshProUGUI>(menu.gameObject, "Map");
        settings.distanceText = Ui<TextMeshProUGUI>(menu.gameObject, "CameraDistance");
        menu.popupPanel = Ui<TextMeshProUGUI>(menu.gameObject, "NewMapPopup").gameObject;
        menu.popupPanel.GetComponent<TextMeshProUGUI>().text = "New map unlocked!";
        // The popup's text is set before it is hidden, so it is ready when it is shown.
        menu.popupPanel.SetActive(false);

        SearchingPanel searching = Ui<SearchingPanel>(canvas, "Searching");
        searching.titleText = Ui<TextMeshProUGUI>(searching.gameObject, "Title");
        searching.tipText = Ui<TextMeshProUGUI>(searching.gameObject, "Tip");
        searching.loadingBar = Ui<Image>(searching.gameObject, "LoadingBar");
        searching.players = new List<SearchingPlayer>();
        for (int i = 0; i < RacerCount; i++)
        {
            SearchingPlayer slot = Ui<SearchingPlayer>(searching.gameObject, "Slot " + i);
            slot.playerName = Ui<TextMeshProUGUI>(slot.gameObject, "Name");
            slot.playerIcon = Ui<Image>(slot.gameObject, "Icon");
            // Slot i is bound to racer i, so slot 0 shows the user's racer.
            slot.playerMotor = racers[i];
            searching.players.Add(slot);
        }

        InGamePanel inGame = Ui<InGamePanel>(canvas, "InGame");
        timer.timerTxt = Ui<Text>(inGame.gameObject, "Timer");
        // Only the user's racer gets a rank text, so a bot's UpdateRank changes no text.
        racers[0].rankText = Ui<TextMeshProUGUI>(inGame.gameObject, "Rank");

        FinishPanel finish = Ui<FinishPanel>(canvas, "Finish");
        // scoreText is a private field of UIManager, so it goes through Set.
        Set(ui, "scoreText", Ui<Text>(finish.gameObject, "Place"));
        for (int i = 0; i < RacerCount; i++)
        {
            // Rows are numbered from 1 while i counts from 0, giving Row 1 to Row 5.
            LeaderboardItem row = Ui<LeaderboardItem>(finish.gameObject, "Row " + (i + 1));
            row.rank = Ui<TextMeshProUGUI>(row.gameObject, "Rank");
            row.playerName = Ui<TextMeshProUGUI>(row.gameObject, "Name");
            row.marker = Ui<TextMeshProUGUI>(row.gameObject, "You").gameObject;
            row.marker.GetComponent<TextMeshProUGUI>().text = "<you>";
            row.earnedXP = Ui<TextMeshProUGUI>(row.gameObject, "XP");
            finish.items.Add(row);
        }

        ui.mainMenuPanel = menu;
        ui.searchingPanel = searching;
        ui.gamePanel = inGame;
        ui.finishPanel = finish;
    }

    /// <summary>
    /// One map, a closed loop in the x-y plane: right along the lower floor over two walls, up by the
    /// trampoline, left along the upper floor, down the zipline (or off the edge) through the finish.
    /// </summary>
    static Level BuildTrack(int index, float length)
    {
        GameObject root = new GameObject("Map " + index);
        Host.MakePrefab(root);
        Level level = root.AddComponent<Level>();
        // Racers start heading +x along the lower floor.
        level.startDirection = new Vector3(1, 0, 0);
        level.startPosition = Child(root, "Start", new Vector3(0, 0.5f, 0));
        level.props = Child(root, "Props", Vector3.zero);
        Child(level.props, "Tree", new Vector3(12, 1, 1));

        // Box takes x and y spans. For length 40 the floor spans x -6 to 42 and y -1 to 0, so its
        // centre is (18, -0.5, 0) and its size is (48, 1, 2).
        Box(root, "Floor", -6, length + 2, -1, 0, GroundLayer, false);
        // The upper floor spans x 4 to length - 4 and y 5 to 6, so it leaves gaps at both ends.
        Box(root, "Upper floor", 4, length - 4, 5, 6, GroundLayer, false);
        Box(root, "Left wall", -7, -6, 0, 14, GroundLayer, false);
        Box(root, "Right wall", length + 2, length + 3, 0, 14, GroundLayer, false);

        // Pieces built with true are triggers. The finish line spans x -6 to -2 and y 0 to 5 and
        // turns racers back to +x.
        Box(root, "Finish line", -6, -2, 0, 5, 0, true).AddComponent<LevelFinish>().finishDirection = new Vector3(1, 0, 0);
        // Jump zones are on layer 11, just before each low wall. Only zone A carries a
        // TriggerInfo, and that one is marked delayed.
        TriggerInfo delayed = Box(root, "Jump zone A", 2, 5, 0, 3, JumpZoneLayer, true).AddComponent<TriggerInfo>();
        delayed.isDelayedJump = true;
        Box(root, "Wall A", 6, 7, 0, 1.5f, GroundLayer, false);
        // A racer on the slide moves at 1.5 times its run speed until it leaves it.
        Box(root, "Slide", 10, 14, 0, 1, 0, true).AddComponent<SlidePlatform>().slideSpeedPower = 1.5f;
        BreakForce knock = Box(root, "Break", 16, 17, 0, 2, 0, true).AddComponent<BreakForce>();
        knock.breakDirection = new Vector3(-0.5f, 1, 0);
        knock.breakPower = 6;
        Box(root, "Jump zone B", 18, 21, 0, 3, JumpZoneLayer, true);
        Box(root, "Wall B", 22, 23, 0, 1.5f, GroundLayer, false);
        // The trampoline covers the floor's last five units. The Turn left box stands above its
        // right part, from y 4 to 14, and entering it sets a racer's way to -x.
        Trampoline trampoline = Box(root, "Trampoline", length - 3, length + 2, 0, 0.5f, 0, true).AddComponent<Trampoline>();
        trampoline.jumpDirection = new Vector3(0, 1, 0);
        trampoline.jumpPower = 16;
        Box(root, "Turn left", length - 1, length + 2, 4, 14, 0, true).AddComponent<DirectionCheck>().MoveDirection = new Vector3(-1, 0, 0);
        // The wind sits just above the upper floor's right end. Its curve falls from 1 to 0 over
        // half a second.
        ForceArea wind = Box(root, "Wind", length - 10, length - 9, 6, 8, 0, true).AddComponent<ForceArea>();
        wind.forceDirection = new Vector3(-1, 1, 0);
        wind.forcePower = 10;
        wind.forceCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 0));
        wind.forceTime = 0.5f;
        // The zipline trigger sits above the upper floor's left end, at x 7 to 9. Its end point
        // (-4, 1, 0) lies inside the finish line box's x and y spans.
        Zipline zipline = Box(root, "Zipline", 7, 9, 6, 8, 0, true).AddComponent<Zipline>();
        zipline.startPosition = Child(zipline.gameObject, "Zipline start", new Vector3(8, 7, 0));
        zipline.finishPosition = Child(zipline.gameObject, "Zipline end", new Vector3(-4, 1, 0));
        zipline.speedMultiplier = 1.5f;

        GameObject path = Child(root, "Path", Vector3.zero);
        level.movePath = path.AddComponent<MovePath>();
        level.movePath.groundLayer = 1 << GroundLayer;
        // For length 40, the lower row of path points runs x = -4, 0, ... 36 at y 0.5, which is 11
        // points.
        for (float x = -4; x < length; x += 4)
            Child(path, "Point", new Vector3(x, 0.5f, 0));
        // One high point over the trampoline joins the two rows.
        Child(path, "Point", new Vector3(length, 9, 0));
        // For length 40, the upper row runs x = 35, 31, ... 7 at y 6.5, which is 8 points and 21
        // points in all.
        for (float x = length - 5; x > 6; x -= 4)
            Child(path, "Point", new Vector3(x, 6.5f, 0));
        Child(path, "Point", new Vector3(2, 4.5f, 0));
        return level;
    }

    static void BuildFaceDemo()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Marker").AddComponent<HighlightNearestFace>();
    }

    static GameObject Box(GameObject parent, string name, float x0, float x1, float y0, float y1, int layer, bool trigger)
    {
        // The centre is the midpoint of both spans, and the depth along z is always 2.
        GameObject box = Child(parent, name, new Vector3((x0 + x1) / 2, (y0 + y1) / 2, 0));
        box.layer = layer;
        BoxCollider collider = box.AddComponent<BoxCollider>();
        collider.size = new Vector3(x1 - x0, y1 - y0, 2);
        collider.isTrigger = trigger;
        return box;
    }

    static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        // The position is set after parenting, so every position passed in is a world position.
        child.transform.position = position;
        return child;
    }

    static T Ui<T>(GameObject parent, string name) where T : Component, new()
    {
        // Every UI object is placed at the origin; only its name and parent tell it apart.
        return Child(parent, name, Vector3.zero).AddComponent<T>();
    }

    static Sprite Sprite(string name) => new Sprite { name = name };

    static Texture Texture(string name) => new Texture { name = name };

    /// <summary>A private [SerializeField] field, set as the editor would.</summary>
    static void Set(object target, string field, object value)
    {
        // Looks up a non-public instance field by name. A misspelt name makes GetField return null
        // and the call throw, and private fields declared on a base class are not found.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
