/*
 * Registers each scene name with the method that builds it, and holds the builders for the splash,
 * consent and start scenes. MainScene is built in the other part of this partial class. The Object
 * helper makes plain objects, unlike UI.Node, which adds a RectTransform, so UI.Show and the click
 * command skip objects made by Object.
 */
using PowerLevelWarriorTapTrainer;
using UnityEngine;

namespace GameHost
{
    /// <summary>
    /// The scenes of the build's scene list, laid out in code as their scene files would hold
    /// them. Art is blank placeholders.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            // These names are the ones SceneManager.LoadScene accepts, such as "Splash" in
            // Program.Start.
            Engine.RegisterScene("Splash", Splash);
            Engine.RegisterScene("GDPR", Gdpr);
            Engine.RegisterScene("StartMenu", StartMenu);
            Engine.RegisterScene("MainScene", MainScene);
        }

        static GameObject Object(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            // Passing false keeps the child's local position rather than its world position.
            if (parent != null) { go.transform.SetParent(parent, false); }
            return go;
        }

        public static void Splash()
        {
            Object("Splash Inits").AddComponent<GameSplashScreenInits>();
            GameObject logo = UI.Canvas("Splash Screen");
            // The splash canvas plays a 2.5-second clip, and the SplashScreenController is added
            // after the Animator.
            logo.AddComponent<Animator>().clipLength = 2.5f;
            logo.AddComponent<SplashScreenController>();
            UI.Text("Studio Logo", logo.transform, "TelviRio");
        }

        public static void Gdpr()
        {
            GameObject canvas = UI.Canvas("GDPR");
            GDPR gdpr = canvas.AddComponent<GDPR>();
            UI.Text("Notice", canvas.transform, "We use your device identifier for analytics and ads. Do you agree?");
            // Each consent button calls the named parameterless method on the GDPR component.
            UI.Button("I Agree", canvas.transform, gdpr, "ButtonIAgree");
            UI.Button("Privacy Policy", canvas.transform, gdpr, "ButtonPrivacyPolicy");
            UI.Button("Quit", canvas.transform, gdpr, "ButtonQuit");
        }

        public static void StartMenu()
        {
            GameObject canvas = UI.Canvas("Start Menu");
            UIStartMenu menu = canvas.AddComponent<UIStartMenu>();
            UI.Text("Title", canvas.transform, "Power Level Warrior Tap Trainer");
            UI.Button("Start", canvas.transform, menu, "ButtonStart");
        }
    }
}
