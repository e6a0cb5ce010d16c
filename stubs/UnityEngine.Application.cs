// Stand-in for UnityEngine's application services (Application, Screen, QualitySettings, SystemInfo, RenderSettings, PlayerPrefs, Input, WWW, SceneManager): own code written from the project's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        public static int targetFrameRate { get; set; } = -1;
        public static string productName { get; set; } = "Game";
        public static string identifier { get; set; } = "com.company.game";
        public static string version { get; set; } = "1.0";

        /// <summary>The folder saves and PlayerPrefs live in; a host or test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), productName);
                Directory.CreateDirectory(path);
                return path;
            }
            set { dataPath = value; }
        }

        /// <summary>Set by Quit: the host's loop ends on it.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>The addresses OpenURL was asked to open, in order.</summary>
        public static List<string> openedURLs { get; } = new List<string>();

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // There is no browser here: the address is printed for the person at the console.
            openedURLs.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        static readonly Resolution device = new Resolution { width = 1080, height = 1920 };

        public static int width { get; private set; } = device.width;
        public static int height { get; private set; } = device.height;
        public static Resolution currentResolution { get { return device; } }

        public static void SetResolution(int newWidth, int newHeight, bool fullscreen)
        {
            width = newWidth;
            height = newHeight;
        }
    }

    public static class QualitySettings
    {
        static int level = 1;

        public static string[] names { get; } = { "Low", "Normal", "High" };

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }

    public static class SystemInfo
    {
        /// <summary>A hash of this machine and user, the same on every run.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
        public static Material skybox { get; set; }
    }

    /// <summary>Settings kept in a file in Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, string>();
                    loadedFrom = path;
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) { values[Uri.UnescapeDataString(line.Substring(0, tab))] = line.Substring(tab + 1); }
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + p.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture)); }

        static string Get(string key, char kind)
        {
            return Values.TryGetValue(key, out string v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null;
        }

        public static int GetInt(string key) { string v = Get(key, 'i'); return v == null ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { string v = Get(key, 'f'); return v == null ? 0f : float.Parse(v, CultureInfo.InvariantCulture); }
    }

    public enum KeyCode { Space }

    /// <summary>What the current frame sees of the player; a host sets it before the frame runs.</summary>
    public static class Input
    {
        static bool mouseDown;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0f ? 1f : v < 0f ? -1f : 0f; }

        #region Host API
        /// <summary>A press of the first mouse button or a touch at a screen point, seen by the next frame.</summary>
        public static void Press(Vector2 screenPoint)
        {
            mouseDown = true;
            mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0f);
        }

        /// <summary>A key press seen by the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>An axis held at a value until changed.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            mouseDown = false;
            keysDown.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            axes.Clear();
        }
        #endregion
    }

    /// <summary>A web request. There is no network here: it sends nothing and logs the address it would request.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            Debug.Log("WWW request (not sent, no network): " + url);
        }

        public static string EscapeURL(string s)
        {
            return System.Net.WebUtility.UrlEncode(s);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
