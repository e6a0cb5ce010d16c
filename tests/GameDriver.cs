using System.Text;
using GameHost;

namespace Tests
{
    /// <summary>Plays the game through the host's start and commands, as a person at the console does.</summary>
    public static class GameDriver
    {
        /// <summary>Starts the game in a fresh save folder and plays through splash, consent and start menu to the main menu.</summary>
        public static string StartAtMainMenu()
        {
            string path = TestSetup.FreshDataPath();
            Program.Start(path);
            Play("wait 3", "click I Agree", "click Start", "wait 0.1");
            return path;
        }

        /// <summary>Restarts the game on an existing save folder, as a second run of the program does.</summary>
        public static void Restart(string path)
        {
            Program.Start(path);
            Play("wait 3", "click I Agree", "click Start", "wait 0.1");
        }

        /// <summary>Runs the commands in order and returns what they print.</summary>
        public static string Play(params string[] commands)
        {
            StringBuilder output = new StringBuilder();
            foreach (string command in commands) { output.Append(Program.Command(command)); }
            return output.ToString();
        }

        /// <summary>Plays one round from the main menu: the countdown, a tap every frame for that many taps, then the rest of the time and the tally.</summary>
        public static void PlayRound(int taps)
        {
            Play("click Play", "wait 3.2");
            for (int i = 0; i < taps; i++) { Play("tap"); }
            Play("wait 25");
        }
    }
}
