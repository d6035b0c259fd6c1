using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using ProBuilder2.Common;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, each started from the scene that example/ builds and driven by the
/// player's commands; then the rules those jobs rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Each test gets its own prefs file, so XP, nickname and settings saved by one test never
    /// reach another. The assembly runs its tests one at a time because they share the static game
    /// state.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
    }

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    static bool Showing<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Any();

    static Controller[] Racers() => UnityEngine.Object.FindObjectsOfType<Controller>();

    /// <summary>What the game prints to the console while the action runs.</summary>
    static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>Searches and waits until the race panel opens, when the countdown starts.</summary>
    static void SearchUntilRace()
    {
        Run("search");
        // At most 40 steps of 0.1 s, 4 s of game time. Matchmaking opens the race panel about 3 s
        // after the search starts.
        for (int i = 0; i < 40 && !Showing<InGamePanel>(); i++)
            Run("wait 0.1");
    }

    /// <summary>Races until the finish panel opens, tapping before each wall when tap is set.</summary>
    static void RaceToFinish(bool tap)
    {
        SearchUntilRace();
        Transform user = Racers()[0].transform;
        // The cap is 1500 steps of 0.1 s, 150 s of game time.
        for (int i = 0; i < 1500 && !Showing<FinishPanel>(); i++)
        {
            // A player taps just before each wall of the lower floor.
            float x = user.position.x;
            if (tap && user.position.y < 3 && (x > 2.5f && x < 3.5f || x > 18.5f && x < 19.5f))
                Run("tap");
            Run("wait 0.1");
        }
        Assert.True(Showing<FinishPanel>());
    }

    [Fact]
    public void MainMenuShowsXpProgressLeagueAndNewMapPopupOnce()
    {
        PlayerPrefs.SetInt("currentXP", 60);
        Program.Start();
        // 60 XP sits 10 into a 45-XP level: that level starts at 50 and level 4 starts at 95. The
        // fill is 10/45 = 0.22.
        Assert.Contains("XpText: 10/45\n", Program.Screen());
        Assert.Contains("XpFill: image none, fill 0.22\n", Program.Screen());
        Assert.Contains("League: Bronze I\n", Program.Screen());
        Assert.Contains("LeagueIcon: image Bronze I icon", Program.Screen());
        Assert.DoesNotContain("NewMapPopup", Program.Screen());

        // 94 is one short of level 4's 95. Every place earns at least 2 XP, so this race crosses
        // the threshold and the popup appears. It must appear only once.
        PlayerPrefs.SetInt("currentXP", 94);
        Run("mode lap");
        RaceToFinish(true);
        Run("menu");
        Assert.Contains("NewMapPopup: New map unlocked!", Program.Screen());
        Assert.False(GameManager.instance.showMapPopup);
    }

    [Fact]
    public void NicknameDefaultsToPlayer1AndIsThereAtTheNextStart()
    {
        Program.Start();
        Assert.Contains("Name: [Player1]", Program.Screen());
        Run("name Ann");
        Program.Start();
        Assert.Contains("Name: [Ann]", Program.Screen());
    }

    [Fact]
    public void ColourStepsWrapBothWaysAndTheUsersRacerTakesIt()
    {
        Program.Start();
        // From the default red, one step back wraps to the last colour, purple. Two steps forward
        // go to red and then blue.
        Run("color -1");
        Assert.Contains("Character: image purple", Program.Screen());
        Run("color 1", "color 1");
        Assert.Contains("Character: image blue", Program.Screen());
        SearchUntilRace();
        Assert.Equal(Color.blue, Racers()[0].GetComponent<Renderer>().material.color);
    }

    [Fact]
    public void MapChoiceStopsAtTheEndsAndCustomMapBuildsTheRace()
    {
        Program.Start();
        // Map 0 is the first map, so prev stays there. Eight steps forward stop at Map 6, the
        // last.
        Run("map prev");
        Assert.Contains("Map: Map 0\n", Program.Screen());
        for (int i = 0; i < 8; i++)
            Run("map next");
        Assert.Contains("Map: Map 6\n", Program.Screen());
        Run("map prev", "custommap on");
        SearchUntilRace();
        Assert.Equal(5, GameManager.instance.currentMapIndex);
        Assert.Equal("Map 5(Clone)", UnityEngine.Object.FindObjectsOfType<Level>().Single().name);
    }

    [Fact]
    public void SettingsMoveTheCameraKeepTheThemeAndShowProps()
    {
        Program.Start();
        Run("camera 20", "customtheme on", "props on");
        Assert.Contains("CameraDistance: Camera distance: 20", Program.Screen());
        SearchUntilRace();
        // This gives the camera time to settle. It then sits the chosen 20 units back; the default
        // is 12 (see the follow test).
        Run("wait 2");
        Assert.Equal(-20f, Camera.main.transform.position.z, 1);
        Assert.Contains("theme: side Forest side", Program.Screen());
        Assert.Contains("level props shown", Program.Screen());
    }

    [Fact]
    public void MatchmakingFillsTheSlotsThenStartsTheRace()
    {
        Program.Start();
        Run("mode lap", "name Ann", "search");
        string screen = Program.Screen();
        Assert.Contains("Title: LAP MODE", screen);
        // The tip is picked at random from these two.
        Assert.True(screen.Contains("Tip: gla gla gla") || screen.Contains("Tip: hla hla hla"));
        Assert.Contains("Slot 0/Name: Ann\nSlot 0/Icon: image red", screen);
        // Only the user's slot is filled so far: 1 of 5 slots gives 0.20.
        Assert.Contains("LoadingBar: image none, fill 0.20", screen);

        Run("wait 2");
        SearchingPanel panel = UnityEngine.Object.FindObjectsOfType<SearchingPanel>().Single();
        Assert.Equal(1f, panel.loadingBar.fillAmount);
        Assert.All(panel.players, slot => Assert.NotEqual("", slot.playerName.text));
        // The five racers get five different icons.
        Assert.Equal(5, panel.players.Select(slot => slot.playerIcon.sprite.name).Distinct().Count());
        Run("wait 1");
        Assert.True(Showing<InGamePanel>());
    }

    [Fact]
    public void RaceStartBuildsTheLevelAndCountsDownBeforeRacersRun()
    {
        Program.Start();
        SearchUntilRace();
        Assert.Contains("theme: side Desert side", Program.Screen());
        Assert.Equal("Map 0(Clone)", UnityEngine.Object.FindObjectsOfType<Level>().Single().name);
        Assert.All(Racers(), racer => Assert.Equal(0f, racer.transform.position.x));
        // The waits add up to 0, 1.5, 2.5 and 3.2 s. Racers must not move before or during "GO",
        // and they move by 3.7 s.
        string[] counts = { "3", "2", "1", "GO" };
        float[] waits = { 0, 1.5f, 1, 0.7f };
        for (int i = 0; i < counts.Length; i++)
        {
            Run("wait " + waits[i]);
            Assert.Contains("Countdown: image " + counts[i] + ",", Program.Screen());
            Assert.All(Racers(), racer => Assert.Equal(0f, racer.transform.position.x));
        }
        Run("wait 0.5");
        Assert.DoesNotContain("Countdown", Program.Screen());
        Assert.All(Racers(), racer => Assert.True(racer.transform.position.x > 0));
        Assert.NotEqual("0", TimerTalbelix.instance.timerTxt.text);
    }

    [Fact]
    public void RacersRunAndJumpAndTheCameraFollowsTheUser()
    {
        Program.Start();
        SearchUntilRace();
        Run("wait 5");
        Controller user = Racers()[0];
        Assert.Equal(5.5f, user.transform.position.x, 2);
        Run("tap", "wait 0.2");
        Assert.True(user.transform.position.y > 1.5f);
        Run("tap", "wait 1");
        Assert.True(user.transform.position.x > 7);
        // Bots 1 and 2 jump in the jump zones, bots 3 and 4 on AIPlayer's rays: all are past the first wall.
        Assert.All(Racers().Skip(1), bot => Assert.True(bot.transform.position.x > 8));
        Run("wait 1");
        Assert.InRange(Camera.main.transform.position.x, user.transform.position.x, user.transform.position.x + 3);
        Assert.Equal(-12f, Camera.main.transform.position.z, 1);
    }

    [Fact]
    public void TrackElementsTurnLaunchPushKnockSpeedUpAndCarry()
    {
        Program.Start();
        SearchUntilRace();
        // 3.6 s puts the test past the countdown, which ends with GO at 3.2 s.
        Run("wait 3.6");
        Controller user = Racers()[0];
        Rigidbody body = user.GetComponent<Rigidbody>();
        // This moves the user onto a track element and reads the velocity it has after the wait.
        Vector3 Place(float x, float y, float seconds)
        {
            user.transform.position = new Vector3(x, y, 0);
            Run("wait " + seconds);
            return body.velocity;
        }
        Assert.Equal(12f, Place(12, 0.5f, 0.1f).x, 2);
        Assert.Equal(8f, Place(8, 0.5f, 0.1f).x, 2);
        Assert.InRange(Place(16.5f, 0.5f, 0.02f).y, 5.5f, 6f);
        Assert.InRange(Place(39, 0.5f, 0.02f).y, 15f, 16f);
        Assert.Equal(-8f, Place(40, 8, 0.02f).x, 2);
        Assert.InRange(Place(30.5f, 6.5f, 0.1f).x, -16f, -10f);
        // This drops the user onto the carrier. Gravity stays off while the user is carried and is
        // back after 1.5 s, by which time one lap counts and speed returns to 8.
        Place(8.5f, 6.5f, 0.5f);
        Assert.False(body.useGravity);
        Run("wait 1.5");
        Assert.True(body.useGravity);
        Assert.Equal(1, user.GetLapCount());
        Assert.Equal(8f, body.velocity.x, 2);
    }

    [Fact]
    public void RanksFollowProgressAlongThePath()
    {
        Program.Start();
        SearchUntilRace();
        Run("wait 6");
        // Each of the five ranks is held by exactly one racer.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Racers().Select(racer => racer.GetRank()).OrderBy(rank => rank));
        // Without taps the user stays behind the first wall while the bots jump it, so the user
        // ranks last.
        Assert.Equal(5, Racers()[0].GetRank());
        Assert.Contains("InGame/Rank: 5\n", Program.Screen());

        // Just past the path point at x 12, a racer is headed for the next one, at x 16.
        Racers()[0].transform.position = new Vector3(13, 0.5f, 0);
        Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<MovePath>().Single().GetRankData(Racers()[0]).closestIndex);
    }

    [Fact]
    public void LapModeUserFinishPlacesBehindFinishedBotsAndStopsTheTimer()
    {
        Program.Start();
        Run("mode lap");
        RaceToFinish(true);
        int botsFinished = GameManager.instance.GetFinishedPlayers().Count(p => p.isAIPlayer);
        // The user places right behind every bot that finished first.
        Assert.Contains("Finish/Place: " + (botsFinished + 1) + "\n", Program.Screen());
        // A lap race is two laps long.
        Assert.Equal(2, Racers()[0].GetLapCount());
        string time = TimerTalbelix.instance.timerTxt.text;
        Run("wait 1");
        Assert.Equal(time, TimerTalbelix.instance.timerTxt.text);
    }

    [Fact]
    public void BattleRoyaleKnocksOutTheLastRacerEachLap()
    {
        Program.Start();
        Run("mode royale");
        // Without taps the user is last at the first lap and is knocked out. The results list only
        // the user, with the 2 XP of fifth place.
        RaceToFinish(false);
        Assert.False(Racers()[0].IsPlayerAlive());
        Assert.Equal(4, GameManager.instance.GetLivePlayerCount());
        Assert.Contains("Finish/Place: 5\nRow 1/Rank: 5.\nRow 1/Name: Player1\nRow 1/You: <you>\nRow 1/XP: +2\n", Program.Screen());
        Assert.DoesNotContain("Row 2", Program.Screen());

        Run("menu");
        // With taps the user wins and earns 15 XP. The other four are knocked out one per lap.
        RaceToFinish(true);
        Assert.Equal(1, GameManager.instance.GetLivePlayerCount());
        Assert.True(Racers()[0].IsPlayerAlive());
        Assert.Contains("Finish/Place: 1\nRow 1/Rank: 1.\nRow 1/Name: Player1\nRow 1/You: <you>\nRow 1/XP: +15\nRow 2/Rank: 2.", Program.Screen());
        // Finished players are listed in knock-out order, so the fourth entry, the last bot out,
        // ranks second.
        Assert.Contains("Row 2/Name: " + GameManager.instance.GetFinishedPlayers()[3].GetPlayerName() + "\n", Program.Screen());
        Assert.Contains("Row 5/Rank: 5.", Program.Screen());

        // Three racers finish two laps before the fourth finishes its first, which knocks out the
        // fifth; its second lap then leaves no one behind it, and the race goes on.
        Run("menu");
        SearchUntilRace();
        Run("wait 3.6");
        string printed = Printed(() =>
        {
            // Each pair of moves carries the racer from behind the start line at x -4 across it to
            // x 0, which counts one lap.
            foreach (int i in new[] { 0, 0, 1, 1, 2, 2, 3, 3 })
            {
                Racers()[i].transform.position = new Vector3(-4, 1, 0);
                Run("wait 0.02");
                Racers()[i].transform.position = new Vector3(0, 0.5f, 0);
                Run("wait 0.02");
            }
        });
        Assert.DoesNotContain("Exception", printed);
        Assert.Equal(2, Racers()[3].GetLapCount());
        Assert.False(Racers()[4].IsPlayerAlive());
        Assert.Equal(4, GameManager.instance.GetLivePlayerCount());
    }

    [Fact]
    public void ResultsListRankedRacersAndAwardXpToTheUser()
    {
        Program.Start();
        Run("mode lap");
        RaceToFinish(true);
        // The user is the last finished player, so the count is the user's place.
        int place = GameManager.instance.GetFinishedPlayers().Count;
        int xp = XpManager.instance.GetXPForRank(place);
        Assert.Contains($"Place: {place}\n", Program.Screen());
        Assert.Contains($"Row {place}/Rank: {place}.\nRow {place}/Name: Player1\nRow {place}/You: <you>\nRow {place}/XP: +{xp}\n", Program.Screen());
        Assert.Contains("Row 1/Rank: 1.", Program.Screen());
        // XP starts at 0 in the fresh prefs, so the total equals this race's award.
        Assert.Equal(xp, XpManager.instance.CurrentXP);
    }

    [Fact]
    public void BackToMenuShowsTheNewXp()
    {
        Program.Start();
        Run("mode lap");
        RaceToFinish(true);
        Run("menu");
        Assert.True(Showing<MainMenuPanel>());
        // Level 1 runs up to 20 XP. A single race earns 2 to 15 XP, so the user is still in level
        // 1.
        Assert.Contains("XpText: " + XpManager.instance.CurrentXP + "/20\n", Program.Screen());
        Assert.True(XpManager.instance.CurrentXP >= 2);
    }

    [Fact]
    public void TimerCountsUpFromTheRaceStartAndXStopsIt()
    {
        Program.Start();
        SearchUntilRace();
        Run("wait 4.7");
        // Reading 1.1 or 1.2 after 4.7 s means the timer started about 3.5 s after the race panel
        // opened. That is at GO, not at the search.
        Assert.Matches(@"^1\.[12]$", TimerTalbelix.instance.timerTxt.text);
        Run("key x");
        string time = TimerTalbelix.instance.timerTxt.text;
        Run("wait 1");
        Assert.Equal(time, TimerTalbelix.instance.timerTxt.text);
    }

    [Fact]
    public void AnalyticsStartsFacebookAndGameAnalytics()
    {
        string output = Printed(Program.Start);
        Assert.True(FB.IsInitialized);
        Assert.Contains("FB.ActivateApp", output);
        Assert.Contains("GameAnalytics.Initialize", output);
    }

    [Fact]
    public void SceneChangeLoadsTheListedSceneInPlaceOfTheCurrentOne()
    {
        Program.Start();
        Run("scene 1");
        Assert.False(Showing<GameManager>());
        Assert.True(Showing<HighlightNearestFace>());
        Run("scene 0");
        Assert.False(Showing<HighlightNearestFace>());
        Assert.True(Showing<GameManager>());
        // The unloaded scene's managers left no handler behind: a search or a lap reaches one each.
        Assert.Single(GameManager.StartSearchingEvent.GetInvocationList());
        Assert.Single(Controller.LapFinishedEvent.GetInvocationList());
    }

    [Fact]
    public void FaceDemoTurnsOnlyTheFaceNearestTheMarkerBlue()
    {
        Program.Start();
        Run("scene 1");
        for (int i = 0; i < 3; i++)
        {
            Run("wait 1");
            Vector3 marker = UnityEngine.Object.FindObjectsOfType<HighlightNearestFace>().Single().transform.position;
            pb_Object plane = UnityEngine.Object.FindObjectsOfType<pb_Object>().Single();
            pb_Face blue = plane.faces.Single(face => face.color == Color.blue);
            // Distinct corners 0 and 3 are taken as opposite corners of the quad, so their
            // midpoint is the face centre.
            Vector3 centre = plane.transform.position + (plane.vertices[blue.distinctIndices[0]] + plane.vertices[blue.distinctIndices[3]]) * 0.5f;
            Assert.True(Math.Abs(centre.x - marker.x) <= 1f && Math.Abs(centre.z - marker.z) <= 1f);
        }
    }

    [Fact]
    public void XpLevelsFollowTheThresholdsAndPlacesEarnTheirXp()
    {
        Program.Start();
        XpManager xp = XpManager.instance;
        // The boundaries fall at 20 for level 2, 95 for level 4 and 700 for level 12. Level 12 is
        // the cap, so 5000 XP is still level 12.
        int[] levelAt = { 19, 20, 94, 95, 699, 700, 5000 };
        int[] expected = { 1, 2, 3, 4, 11, 12, 12 };
        for (int i = 0; i < levelAt.Length; i++)
        {
            xp.CurrentXP = levelAt[i];
            Assert.Equal(expected[i], xp.GetCurrentLevel());
        }
        xp.CurrentXP = 0;
        foreach (int place in new[] { 1, 2, 3, 4, 5, 0 })
            xp.RaceFinished(place);
        // Places 1 to 5 earn 15, 10, 7, 4 and 2 XP. Place 0 earns 2, the same as last.
        Assert.Equal(15 + 10 + 7 + 4 + 2 + 2, xp.CurrentXP);
    }
}
