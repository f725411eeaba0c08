using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The scene is static, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts a level through the example's own loader, with its own PlayerPrefs file, and runs commands on it.
    static class Play
    {
        public static string Folder;

        /// <summary>
        /// Each call makes a fresh temp folder and prefs file, so no test sees another test's saved
        /// values. The rows are written to 1.txt and loaded.
        /// </summary>
        public static void Level(params string[] rows)
        {
            Folder = Directory.CreateTempSubdirectory("level").FullName;
            PlayerPrefs.file = Path.Combine(Folder, "prefs.txt");
            File.WriteAllLines(Path.Combine(Folder, "1.txt"), rows);
            Game.Load(Path.Combine(Folder, "1.txt"));
        }

        public static string Run(params string[] commands) => string.Concat(commands.Select(Game.Run));

        /// <summary>
        /// Returns null when no live component exists; tests rely on this to check that something
        /// was destroyed.
        /// </summary>
        public static T Find<T>() where T : Component => Engine.Live<T>().FirstOrDefault();
    }
}
