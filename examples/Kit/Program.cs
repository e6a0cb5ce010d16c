// The kit's parts that the game does not use, placed as a game built on the kit places them: a
// novel cutscene ("Intro") whose Continue loads a battle ("Battle") with the hero, two enemies,
// the hero's bolt ability and the follow camera. Frames run with set input; changes are printed.
using System;
using System.Collections.Generic;
using TelviRio;
using UnityEngine;
using UnityEngine.UI;

namespace KitExample
{
    public static class Program
    {
        /// <summary>
        /// Set by BuildIntro and read by Main's button actions and by Report, whose Unity bool
        /// check treats it as gone once its object is destroyed.
        /// </summary>
        static NovelCutsceneManager novel;
        /// <summary>
        /// Set by BuildBattle; until then Report's hero check is false and no hero line is printed.
        /// </summary>
        static Hero hero;
        static readonly List<CharacterControllerStats> enemies = new List<CharacterControllerStats>();
        /// <summary>
        /// Holds the last text printed per key, so Print writes a line only when that key's text
        /// changes.
        /// </summary>
        static readonly Dictionary<string, string> shown = new Dictionary<string, string>();

        public static void Main()
        {
            // The kit logs a line every frame ("Ground Checking"): only errors are shown.
            Console.SetError(new ErrorsOnly());
            Engine.RegisterScene("Intro", BuildIntro);
            Engine.RegisterScene("Battle", BuildBattle);
            UnityEngine.SceneManagement.SceneManager.LoadScene("Intro");
            Engine.Frame();
            // Runs six frames (0.1 × 60) with no input, so the first page is reported before any
            // button is pressed.
            Run(0.1f, null);
            Run(0.1f, "Next", novel.ButtonNext);
            Run(0.1f, "Next", novel.ButtonNext);
            Run(0.1f, "Next", novel.ButtonNext);
            // Loads the battle through the UIBasicFunctions on the Continue button, then runs 36
            // frames (0.6 × 60).
            Run(0.6f, "Continue", () => novel.buttonContinue.GetComponent<UIBasicFunctions>().LoadScene("Battle"));
            Run(0.3f, "hold Vertical", () => Input.SetAxis("Vertical", 1f));
            // Vertical goes back to 0 first, so for these 12 frames Horizontal is the only input.
            Run(0.2f, "hold Horizontal", () => { Input.SetAxis("Vertical", 0f); Input.SetAxis("Horizontal", 1f); });
            // Released before the attacks, so the hero gets no movement input while Space is
            // pressed.
            Input.SetAxis("Horizontal", 0f);
            // Each press gets 120 frames, longer than the one second Hero.Charge counts holdTimer
            // down from before it targets Defend; the cast happens when Attack is left.
            for (int i = 0; i < 4; i++)
            {
                Run(2f, "Space: hold, charge, cast at the nearest enemy", () => Input.PressKey(KeyCode.Space));
            }
        }

        /// <summary>Does what the player does, then runs frames for that much game time, printing what changed.</summary>
        static void Run(float seconds, string what, Action act = null)
        {
            if (what != null)
            {
                Console.WriteLine("> " + what);
            }
            act?.Invoke();
            // The frame count is seconds × 60, rounded: 0.1 gives 6 and 2 gives 120.
            for (int frame = 0; frame < Math.Round(seconds * 60f); frame++)
            {
                Engine.Frame();
                Report();
            }
        }

        static void Report()
        {
            // The Unity bool check is false for a null or destroyed object, so page lines stop
            // once the cutscene object is gone.
            if (novel)
            {
                NovelPage page = novel.pages[novel.pageIndex];
                string text = "page " + (novel.pageIndex + 1) + "/" + novel.pages.Count + ":";
                // Only active elements are quoted, in list order, so the printed text follows
                // which lines are visible.
                page.elements.FindAll(e => e.activeSelf).ForEach(e => text += " \"" + e.GetComponent<Text>().text + "\"");
                // Each active button is appended as [name], e.g. " [Next] [Skip]" while Continue
                // is still inactive.
                foreach (GameObject button in new[] { novel.buttonNext, novel.buttonSkip, novel.buttonContinue })
                {
                    text += button.activeSelf ? " [" + button.name + "]" : "";
                }
                Print("page", text);
            }
            // Sampled every sixth frame, ten times a game second at 60 frames, because the
            // position changes on most frames while the hero moves.
            if (hero && hero.isInitialized && Time.frameCount % 6 == 0)
            {
                Print("hero", "hero " + hero.transform.position + " " + hero.stateMachine.activeState + ", speed " +
                    hero.characterOverallVelocity.ToString("F1") + ", camera " + hero.characterCamera.position);
            }
            // Bolt.DealDamage destroys an enemy at 0 health, so the bool check fails and it
            // reports "0, defeated"; the key stays its name.
            enemies.ForEach(e => Print(e.characterName, e.characterName + " health " + (e ? e.currentHealth + "/" + e.fullHealth : "0, defeated")));
        }

        static void Print(string key, string text)
        {
            // A key seen for the first time always prints.
            if (!shown.TryGetValue(key, out string was) || was != text)
            {
                shown[key] = text;
                Console.WriteLine(string.Format("t={0:F2}  {1}", Time.time, text));
            }
        }

        static void BuildIntro()
        {
            novel = new GameObject("Cutscene", typeof(RectTransform)).AddComponent<NovelCutsceneManager>();
            novel.endSceneToLoad = "Battle";
            // Two pages of two lines each, reported as "page 1/2" and "page 2/2".
            string[][] pages = { new[] { "The slimes are back.", "Only you can stop them." }, new[] { "Charge your bolt.", "It finds the nearest foe." } };
            foreach (string[] lines in pages)
            {
                NovelPage page = new GameObject("Page", typeof(RectTransform)).AddComponent<NovelPage>();
                page.transform.SetParent(novel.transform);
                foreach (string line in lines)
                {
                    Text element = new GameObject("Line", typeof(RectTransform)).AddComponent<Text>();
                    element.text = line;
                    element.transform.SetParent(page.transform);
                    page.elements.Add(element.gameObject);
                }
                novel.pages.Add(page);
            }
            novel.buttonNext = new GameObject("Next", typeof(RectTransform));
            novel.buttonSkip = new GameObject("Skip", typeof(RectTransform));
            novel.buttonContinue = new GameObject("Continue", typeof(RectTransform), typeof(UIBasicFunctions));
            // Starts hidden, so only Next and Skip are listed at first and Report shows when
            // Continue appears.
            novel.buttonContinue.SetActive(false);
        }

        static void BuildBattle()
        {
            // A sphere of radius 1000 centred 1000 below the origin has its top at y = 0, a
            // near-flat ground under the hero at y = 2 and the enemies at y = 0.5.
            SphereCollider ground = new GameObject("Ground").AddComponent<SphereCollider>();
            ground.radius = 1000f;
            ground.transform.position = Vector3.down * 1000f;

            // One prefab serves as both the hit and the explosion effect of the bolt below.
            Gfx spark = Engine.Prefab("Spark", go => go.AddComponent<Gfx>().lifetime = 0.3f).GetComponent<Gfx>();
            GameObject boltPrefab = Engine.Prefab("Bolt", go =>
            {
                Bolt bolt = go.AddComponent<Bolt>();
                bolt.projectileColliders.Add(go.AddComponent<SphereCollider>());
                bolt.projectileColliders[0].isTrigger = true;
                bolt.projectileChargingEffect = new GameObject("Charging").transform;
                bolt.projectileChargingEffect.SetParent(go.transform);
                bolt.hitParticleEffect = bolt.explosionParticleEffect = spark;
            });

            // Placed 2 above the ground, so CoreUpdate applies gravity of 30 until
            // characterController reports grounded.
            GameObject player = new GameObject("Hero", typeof(HeroInput), typeof(Hero), typeof(CharacterController), typeof(Animator), typeof(Ability));
            player.tag = "Player";
            player.transform.position = Vector3.up * 2f;
            hero = player.GetComponent<Hero>();
            hero.hand = new GameObject("Hand").transform;
            hero.hand.SetParent(player.transform);
            hero.hand.localPosition = new Vector3(0.4f, 0.6f, 0.4f);
            Ability ability = hero.ability = player.GetComponent<Ability>();
            ability.damageAreaTransform = player.transform;
            // From the start (0, 2, 0) the Slime is about 9.6 away and the Golem about 13.1, both
            // inside 20, with the Slime nearer.
            ability.range = 20f;
            ability.damage = 40;
            ability.projectilePrefab = boltPrefab;
            ability.projectileScale = 0.5f;
            ability.projectileType = AbilityProjectile.ProjectileTypes.StayUntilCollidedOrLifetime;
            ability.projectileLifetime = 2f;
            ability.projectileMoveSpeed = 15f;
            ability.projectileIsChargeable = true;
            ability.projectileChargeSpeed = 1f;
            ability.projectileFollowTarget = true;
            ability.projectileTurnToTargetSpeed = 10f;
            // Hero.CastProjectile reads animationStringProperties[0], so one entry must exist
            // before the first cast.
            ability.animationStringProperties.Add(new ComboStringProperties());

            // The list is static and outlives each build, so it is cleared before the Slime and
            // the Golem are added.
            enemies.Clear();
            foreach ((string name, Vector3 at, long health) in new[] { ("Slime", new Vector3(3f, 0.5f, 9f), 60L), ("Golem", new Vector3(-5f, 0.5f, 12f), 100L) })
            {
                GameObject enemy = new GameObject(name, typeof(CharacterControllerCore), typeof(CharacterController), typeof(CharacterControllerStats));
                enemy.tag = "Enemy";
                enemy.transform.position = at;
                CharacterControllerStats stats = enemy.GetComponent<CharacterControllerStats>();
                stats.characterName = name;
                stats.Init(new Stats { health = health });
                enemies.Add(stats);
            }

            GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(CameraSystem));
            cam.tag = "MainCamera";
            CameraSystem follow = hero.cameraSystem = cam.GetComponent<CameraSystem>();
            follow.camType = CameraBehaviourType.ThirdPerson;
            follow.followTransform = player.transform;
            follow.cameraZoom = 6f;
            follow.currentY = 25f;
            // Init runs after the settings above; characterCamera is set so Report can print the
            // camera position.
            follow.Init();
            hero.characterCamera = cam.transform;
        }
    }

    /// <summary>Passes the engine's errors on to standard error, not the kit's per-frame log lines.</summary>
    class ErrorsOnly : System.IO.TextWriter
    {
        /// <summary>
        /// Initialized when Main constructs the writer, before Console.SetError swaps it in, so
        /// this holds the original error stream and not this writer.
        /// </summary>
        readonly System.IO.TextWriter output = Console.Error;

        public override System.Text.Encoding Encoding { get { return output.Encoding; } }

        /// <summary>
        /// Only WriteLine(string) is overridden: lines starting "Error: " pass through, and the
        /// rest, including null, are dropped.
        /// </summary>
        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("Error: "))
            {
                output.WriteLine(value);
            }
        }
    }
}
