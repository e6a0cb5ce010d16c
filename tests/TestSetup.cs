using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Shared by the test files: the engine stand-in is static, so each test starts from its own
    /// data folder and a cleared scene.
    /// </summary>
    public static class TestSetup
    {
        /// <summary>
        /// Creates a new folder under the test project's output folder, makes it Application.persistentDataPath (saves and
        /// PlayerPrefs live there), resets the engine and returns the folder.
        /// </summary>
        public static string FreshDataPath()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "saves", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            UnityEngine.Application.persistentDataPath = path;
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            UnityEngine.Engine.Reset();
            return path;
        }
    }
}
