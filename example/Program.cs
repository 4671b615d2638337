/*
 * Drives a scripted session. Launch registers the scene builders, starts build index 0 and steps
 * one frame. Main then passes each input line to Run until Engine.quit is set or input ends. Run
 * takes the first word as the verb and the rest as its argument; each verb advances frames, sends
 * pointer events, injects a key, clicks a button found by path or prints the scene through Show.
 * The field pressed links a press to the release that follows it.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads the splash scene, then runs the engine stand-in from typed commands, one a
/// line, until Application.Quit or the end of input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Length of one frame in seconds; wait turns seconds into a count of these frames.
    /// </summary>
    public const float Frame = 1f / 60;

    // Full-screen panels of the canvas, bottom to top: a tap reaches the top one that is shown
    private static readonly string[] Panels = { "PlayArea", "MainScreen", "GameOverScreen", "PauseScreen", "CustomizeScreen", "ContinueScreen", "GameOverBlocker", "Fader", "SettingsDialog", "QuitDialog" };

    // The panel that the finger is on, from a press until its release
    private static GameObject pressed;

    public static void Main()
    {
        Launch();
        string line;
        // Engine.quit is tested before reading, so a command that quits ends the loop without
        // taking another line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Launch()
    {
        // Must run before Engine.Launch so that index 0 has a builder.
        Scenes.Register();
        Engine.Launch(0);
        Engine.Step(Frame);
    }

    public static void Run(string command)
    {
        // A count of 2 keeps every later space in the argument, so a path containing spaces
        // reaches click whole; a blank line yields the verb "".
        string[] words = command.Trim().Split(new[] { ' ' }, 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                // Seconds are rounded to whole frames: wait 0.5 gives 30 steps, and wait 0.01
                // gives 0.6, rounded to 1. A number that fails to parse throws out of Run.
                for (int frames = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / Frame); frames > 0 && !Engine.quit; frames--)
                {
                    Engine.Step(Frame);
                }
                break;
            case "tap":
            case "press":
                // Panels runs bottom to top, so the last name GameObject.Find resolves is the
                // topmost shown panel. As the game scene is built, MainScreen is that panel, so
                // taps reach it rather than PlayArea. If none is found, no handler runs.
                pressed = Panels.Select(name => GameObject.Find("Canvas/" + name)).LastOrDefault(found => found != null);
                foreach (var handler in pressed == null ? new IPointerDownHandler[0] : pressed.GetComponents<IPointerDownHandler>())
                {
                    handler.OnPointerDown(new PointerEventData());
                }
                if (words[0] == "tap")
                {
                    Engine.Step(Frame);
                    Run("release");
                }
                break;
            case "release":
                // Goes to the panel chosen at press even if another panel is on top now; with no
                // earlier press, nothing is called.
                foreach (var handler in pressed == null ? new IPointerUpHandler[0] : pressed.GetComponents<IPointerUpHandler>())
                {
                    handler.OnPointerUp(new PointerEventData());
                }
                pressed = null;
                break;
            case "key":
                // The name is parsed ignoring case, so key escape gives KeyCode.Escape; an unknown
                // name throws.
                Engine.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                Engine.Step(Frame);
                break;
            case "click":
                Button button = GameObject.Find(argument)?.GetComponent<Button>();
                if (button == null || !button.Click())
                {
                    Engine.Write("no button to click at " + argument);
                }
                break;
            case "show":
                Show();
                break;
            case "":
                break;
            default:
                Engine.Write("commands: wait SECONDS, tap, press, release, key NAME, click PATH, show");
                break;
        }
    }

    /// <summary>What the screen shows: the camera's colour, the sprites, the texts and the buttons a click reaches.</summary>
    public static void Show()
    {
        // The splash scene builds no camera, so Camera.main can be null there.
        if (Camera.main != null)
        {
            Engine.Write("camera " + Camera.main.backgroundColor);
        }
        foreach (var sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.enabled && s.sprite != null))
        {
            Engine.Write("sprite " + Path(sprite.transform) + " " + sprite.sprite.name + " " + sprite.transform.position);
        }
        foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.enabled && i.sprite != null))
        {
            Engine.Write("image " + Path(image.transform) + " " + image.sprite.name);
        }
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
        {
            Engine.Write("text " + Path(text.transform) + ": " + text.text);
        }
        foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            Engine.Write("slider " + Path(slider.transform) + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
        }
        // The pause button is built disabled and not interactable, so it is not listed at first.
        foreach (var button in UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.enabled && b.interactable))
        {
            Engine.Write("button " + Path(button.transform));
        }
    }

    public static string Path(Transform transform)
    {
        // Recursion puts ancestors first: Main Camera under CameraHolder gives CameraHolder/Main
        // Camera.
        return transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
    }
}
