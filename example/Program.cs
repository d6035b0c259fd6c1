/*
 * Drives the game from standard input. Start registers the scene builders, loads scene 0 and steps
 * one frame. Main then hands each line to Run until input ends or a line reads quit. Run maps a
 * command word onto the same calls the menus, keys or taps would make, and steps frames only for
 * tap, key, wait and scene. Screen walks the live objects and builds a text report, choosing the
 * face-demo layout or the race layout by whether a HighlightNearestFace exists.
 */
using System;
using System.Linq;
using System.Text;
using ProBuilder2.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds scene 0, then reads one command a line, each doing what the player's tap, key or
/// button press would, and prints what the screen shows on `screen`.
/// </summary>
public static class Program
{
    /// <summary>
    /// Seconds per simulated frame; wait divides by it, so one second of waiting is 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main(string[] args)
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // An exception from any command is reported, and the loop goes on with the next line
            // instead of ending.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // A command for a screen that isn't there, or a number that isn't one.
                Console.WriteLine("can't do that here: " + e.Message);
            }
        }
    }

    public static void Start()
    {
        Scenes.Register();
        // Scene 0 is BuildGame, because Register adds it first.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Host.Frame(FrameTime);
    }

    public static void Run(string line)
    {
        // Splits at the first space only: "name Red Racer" gives the command name and the argument
        // "Red Racer". A command on its own leaves arg empty, and a blank line gives the empty
        // command, which does nothing.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        GameManager game = GameManager.instance;
        SettingsManager settings = SettingsManager.instance;
        switch (words[0])
        {
            case "name":
                MainMenuPanel.instance.nameInput.text = arg;
                game.SavePlayerName(arg);
                break;
            case "color":
                MainMenuPanel.instance.SelectColor(int.Parse(arg));
                break;
            case "map":
                if (arg == "prev")
                    game.GoToPreviousMap();
                else
                    game.GoToNextMap();
                break;
            case "mode":
                // Any argument other than royale selects fixedLap.
                game.gameMode = arg == "royale" ? GameManager.GameMode.battleRoyale : GameManager.GameMode.fixedLap;
                break;
            case "custommap":
                // Only the exact word on turns a toggle on; anything else, including no argument,
                // turns it off.
                settings.ChangeCustomMapStatus(arg == "on");
                break;
            case "customtheme":
                settings.ChangeCustomThemeStatus(arg == "on");
                break;
            case "props":
                settings.ChangeUsePropsStatus(arg == "on");
                break;
            case "camera":
                settings.ChangeCameraDistance(float.Parse(arg));
                break;
            case "search":
                game.StartSearching();
                break;
            case "tap":
                Host.Tap();
                // Steps one frame so the game's Update calls see the tap before the next command
                // is read.
                Host.Frame(FrameTime);
                break;
            case "key":
                Host.Press(arg);
                Host.Frame(FrameTime);
                break;
            case "wait":
                // Rounds seconds to whole frames: wait 1 runs 50 frames, and wait 0.01 gives 0.5,
                // which Math.Round takes to even, so no frames run. A negative time also runs
                // none.
                for (int i = (int)Math.Round(float.Parse(arg) / FrameTime); i > 0; i--)
                    Host.Frame(FrameTime);
                break;
            case "menu":
                // Takes the first UIManager found; with none, the indexing throws and Main reports
                // it.
                UnityEngine.Object.FindObjectsOfType<UIManager>()[0].GoToMainMenu();
                break;
            case "scene":
                game.ChangeScene(int.Parse(arg));
                Host.Frame(FrameTime);
                break;
            case "screen":
                Console.Write(Screen());
                break;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    /// <summary>What the screen shows: the active UI, the race, the camera and the level's look.</summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder("--- screen ---\n");
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            // Only text, input fields and images produce a line, each prefixed by its parent's
            // name and its own name; every other component maps to null and is skipped.
            string text = c switch
            {
                Text t => t.text,
                TextMeshProUGUI t => t.text,
                TMP_InputField f => "[" + f.text + "]",
                Image i => "image " + (i.sprite ? i.sprite.name : "none") + ", fill " + i.fillAmount.ToString("0.00"),
                _ => null
            };
            if (text != null)
                screen.Append(c.transform.parent.name + "/" + c.name + ": " + text + "\n");
        }

        Camera camera = Camera.main;
        HighlightNearestFace marker = UnityEngine.Object.FindObjectsOfType<HighlightNearestFace>().FirstOrDefault();
        // Only the face demo has a marker, so finding one selects that layout over the race one.
        if (marker != null)
        {
            screen.Append("marker at " + marker.transform.position + "\n");
            pb_Object plane = UnityEngine.Object.FindObjectsOfType<pb_Object>().First();
            foreach (pb_Face face in plane.faces.Where(f => f.color == Color.blue))
            {
                // A face's centre is the mean of its distinct vertices, offset by the plane's
                // position: corners (0,0,0), (1,0,0), (0,0,1) and (1,0,1) sum to (2,0,2), which
                // gives (0.5,0,0.5).
                Vector3 sum = face.distinctIndices.Aggregate(Vector3.zero, (total, i) => total + plane.vertices[i]);
                screen.Append("blue face at " + (plane.transform.position + sum / face.distinctIndices.Length) + "\n");
            }
        }
        else
        {
            Level level = UnityEngine.Object.FindObjectsOfType<Level>().First();
            // Racers are listed only while an InGamePanel is found.
            if (UnityEngine.Object.FindObjectsOfType<InGamePanel>().Any())
            {
                screen.Append("race on map " + GameManager.instance.currentMapIndex + "\n");
                foreach (Controller racer in UnityEngine.Object.FindObjectsOfType<Controller>())
                {
                    // The racer's material colour is turned back into a name by its index in
                    // Scenes.Colours; a colour not in that array, such as the default white,
                    // prints as white.
                    int colour = Array.IndexOf(Scenes.Colours, racer.GetComponent<Renderer>().material.color);
                    screen.Append($"  {racer.GetPlayerName(),-14} {(colour < 0 ? "white" : Scenes.ColourNames[colour]),-7} lap {racer.GetLapCount()}  rank {racer.GetRank()}  {(racer.IsPlayerAlive() ? "alive" : "out  ")}  at {racer.transform.position}\n");
                }
            }
            ThemeManager theme = ThemeManager.instance;
            screen.Append($"theme: side {theme.sideMaterial.mainTexture.name}, ground {theme.groundMaterial.mainTexture.name}, background {theme.bgMaterial.mainTexture.name}\n");
            screen.Append("level props " + (level.props.activeSelf ? "shown" : "hidden") + "\n");
        }
        screen.Append("camera at " + camera.transform.position + "\n");
        return screen.ToString();
    }
}
