/*
 * Runs the game from the console. Main reads an optional save folder, and Start resets the engine
 * and loads the splash scene. Each input line then goes to Command, which runs frames, presses a
 * button or slider, or prints the screen. Presses only reach what UI reports as visible, and tap,
 * click and slide each end with one Engine.Frame so the press takes effect before the next line.
 * The loop ends on quit or at the end of input.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// The game's start, as the engine does it: registers the scenes, loads the first one, runs
    /// frames, and takes the player's commands one per line.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string saveDir = null;
            // Scans for "--save-dir" followed by a value. The bound keeps i + 1 in range, so a
            // trailing flag with no value is ignored, and a later pair overrides an earlier one.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--save-dir") { saveDir = args[i + 1]; }
            }
            Start(saveDir);
            Console.WriteLine("Commands: wait SECONDS | tap [X Y] | click NAME [N] | slide NAME VALUE | show | quit");
            string line;
            // ReadLine returns null at the end of input, which ends the loop just as a quit
            // request does.
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                string reply = Command(line);
                if (reply.Length > 0) { Console.Write(reply); }
            }
            return 0;
        }

        /// <summary>Sets the player settings and the save folder, registers the scenes and loads "Splash".</summary>
        public static void Start(string saveDir)
        {
            // The engine is reset before the player settings are written, so the settings apply to
            // a fresh state.
            Engine.Reset();
            Application.productName = "Power Level Warrior Tap Trainer";
            Application.identifier = "com.example.powerlevelwarriortrainer";
            Application.version = "1.0";
            // A null or empty folder keeps the default persistent data path.
            if (!string.IsNullOrEmpty(saveDir)) { Application.persistentDataPath = saveDir; }
            Scenes.Register();
            SceneManager.LoadScene("Splash");
            // One frame runs right after loading, so the splash scene has started before the first
            // command is read.
            Engine.Frame();
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Wait(float seconds)
        {
            // Without a positive target frame rate, 60 frames per second is assumed.
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            // The frame count is the time multiplied by the rate, rounded up, and at least one:
            // 0.5 seconds at 60 gives 30 frames. Subtracting 1e-4 stops float error from adding a
            // frame when a product meant as a whole number comes out just above it. Zero or
            // negative time still runs one frame.
            int frames = Math.Max(1, (int)Math.Ceiling(seconds * rate - 1e-4));
            // The loop stops early if a frame requests quit.
            for (int i = 0; i < frames && !Application.quitRequested; i++) { Engine.Frame(); }
        }

        /// <summary>Carries out one command line and returns what it prints.</summary>
        public static string Command(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) { return ""; }
            // Rest is everything after the command word, so names containing spaces stay whole.
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "wait":
                    if (!Number(rest, out float seconds)) { return "Usage: wait SECONDS\n"; }
                    Wait(seconds);
                    return "";
                case "tap":
                    // With no coordinates the tap goes to the screen center. Two numbers after
                    // "tap" replace it, and a single number is ignored.
                    Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
                    if (words.Length >= 3 && !(Number(words[1], out at.x) && Number(words[2], out at.y))) { return "Usage: tap [X Y]\n"; }
                    Input.Press(at);
                    Engine.Frame();
                    return "";
                case "click":
                    int n = 1;
                    string name = rest;
                    int space = rest.LastIndexOf(' ');
                    // The whole rest is first tried as a name, so names ending in a number still
                    // work. Only when no such button is visible and the last word is an integer is
                    // that word read as a 1-based index. "click Buy 2" presses the second visible
                    // Buy button, while "click Resolution 1080" matches that button's full name.
                    if (UI.FindButton(rest, 1) == null && space > 0 && int.TryParse(rest.Substring(space + 1), out int index))
                    {
                        n = index;
                        name = rest.Substring(0, space);
                    }
                    ClickButton button = UI.FindButton(name, n);
                    // An index beyond the number of matching buttons also leads here.
                    if (button == null) { return "No button \"" + name + "\" (" + n + ") on screen.\n"; }
                    button.Press();
                    Engine.Frame();
                    return "";
                case "slide":
                    // The last space separates the name from the value. With no space, or a space
                    // only at the start, no slider is looked up.
                    int last = rest.LastIndexOf(' ');
                    Slider slider = last > 0 ? UI.FindSlider(rest.Substring(0, last)) : null;
                    if (slider == null) { return "No slider \"" + rest + "\" on screen.\n"; }
                    if (!Number(rest.Substring(last + 1), out float value)) { return "Usage: slide NAME VALUE\n"; }
                    slider.value = value;
                    // The stored calls run after the value is set, so the target method can read
                    // the new value. Sliders built by UI.Slider always carry a SliderEvents.
                    foreach (PersistentCall call in slider.GetComponent<SliderEvents>().onValueChanged) { call.Invoke(); }
                    Engine.Frame();
                    return "";
                case "show":
                    return UI.Show();
                case "quit":
                    // Quit only raises the request, which the read loop in Main checks before
                    // reading the next line.
                    Application.Quit();
                    return "";
                default:
                    return "Unknown command: " + words[0] + "\n";
            }
        }

        /// <summary>Reads a number as the commands write it, with a point for decimals.</summary>
        static bool Number(string text, out float value)
        {
            // The invariant culture makes "0.5" parse the same on every system locale.
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }
}
