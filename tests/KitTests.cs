/*
 * Drives the kit's components in a simulated Unity scene as a game built on the kit would. Each
 * test builds objects directly, steps frames with Engine.Frame, and checks positions, states and
 * values. Walker, Striker and Bolt are minimal game-side subclasses: a character wiring the kit's
 * state machine, gravity, movement and motion reactions; an attack logic with a readiness rule and
 * a hit counter; and a projectile that subtracts its damage from a target's health. Helpers at the
 * end build characters, enemies, a projectile caster, a two-page novel and setting-button groups.
 * Each test first calls TestSetup.FreshDataPath.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelviRio;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The kit as a game built on it calls it, then the rules it rests on.</summary>
    public class KitTests
    {
        [Fact]
        public void InputMovesTheCharacter_CameraRelativeSlidingAndSideScrolling()
        {
            TestSetup.FreshDataPath();
            // A sphere of radius 100 centred 100 below the origin has its top at y 0, so the hero
            // at x 50 starts over its slope.
            SphereCollider hill = new GameObject("Hill").AddComponent<SphereCollider>();
            hill.radius = 100f;
            hill.transform.position = new Vector3(0f, -100f, 0f);
            Walker hero = Character<Walker>("Hero", new Vector3(50f, 0f, 0f));
            hero.characterCamera = new GameObject("Camera").transform;
            // Pitched 30° down and turned 90° to face +x.
            hero.characterCamera.rotation = Quaternion.Euler(30f, 90f, 0f);
            hero.inputDirection = new Vector2(0f, 1f);
            // At speed 10, 30 frames of 1/60 s carry the hero 5 units along +x.
            Frames(30);

            // Forward is the camera's heading (+x), its pitch left out; the character falls, turns and reads its speeds.
            Near(new Vector3(55f, hero.transform.position.y, 0f), hero.transform.position);
            Near(Vector3.right, hero.transform.forward, 0.05f);
            Assert.Equal(10f, hero.characterHorizontalVelocity, 3);
            // The expected 29/3 equals 20 x 29/60: Walk's gravity of 20 acting over 29 frames of
            // 1/60 s.
            Assert.Equal(29f / 3f, hero.characterVerticalVelocity, 1);
            // The expected angle is asin(54.83/100), the slope at x = 55 - 1/6, one frame's travel
            // short of the final x.
            Assert.Equal(System.MathF.Asin(0.55f - 1f / 600f) * Mathf.Rad2Deg, hero.groundAngle, 1);

            // Sliding takes input in world axes, backward too while grounded.
            hero.targetCharacterState = CharacterStates.SlopeSlide;
            hero.inputDirection = new Vector2(0f, -1f);
            hero.isGrounded = true;
            // 6 frames at 10 units per second move it 1 unit, so z goes to -1 while x stays at 55.
            Frames(6);
            Near(new Vector3(55f, 0f, -1f), Vector3.Scale(hero.transform.position, new Vector3(1f, 0f, 1f)));

            // Side-scrolling moves on x and y only, z held at 0, facing the way it goes.
            hero.controllerType = CharacterControllerCore.ControllerTypes.Sidescroll;
            hero.inputDirection = new Vector2(-1f, 0f);
            // 30 frames at speed 10 carry x from 55 back to 50.
            Frames(30);
            Assert.Equal(50f, hero.transform.position.x, 2);
            Assert.Equal(0f, hero.transform.position.z);
            Assert.True(hero.transform.forward.x < -0.99f);
        }

        [Fact]
        public void StatsTakeDamageKeepingTheirRatio_TargetCheckMeasuresAndFaces()
        {
            TestSetup.FreshDataPath();
            CharacterControllerStats stats = Enemy("Slime", Vector3.zero, 200);
            // 200 health less 50 leaves 150, a ratio of 0.75.
            stats.AdjustHealth(-50);
            stats.HpRatioRefresh();
            Assert.Equal((200L, 150L, 0.75f), (stats.fullHealth, stats.currentHealth, stats.hpRatio));
            // After base health rises to 400 and the stats are recomputed, RefreshHealth keeps the
            // ratio: 0.75 x 400 = 300.
            stats.baseHealth = 400;
            stats.CalculateFinalStats();
            stats.RefreshHealth();
            Assert.Equal(300L, stats.currentHealth);

            Transform a = new GameObject("A").transform;
            Transform b = new GameObject("B").transform;
            // B lies 5 from A (3-4-5), so the unit direction is (0, 0.6, 0.8).
            b.position = new Vector3(0f, 3f, 4f);
            Near(new Vector3(0f, 0.6f, 0.8f), TargetCheck.TargetDirection(a, b));
            // The flag drops the height, leaving straight forward.
            Near(Vector3.forward, TargetCheck.TargetDirection(a, b, true));
            // The expected distance is 5 - √3/2, about 4.134.
            Assert.Equal(5f - Mathf.Sqrt(3f) * 0.5f, TargetCheck.TargetDistance(a, b), 4);
            // 0.8 is the dot product of A's forward (0, 0, 1) with the unit direction.
            Assert.Equal(0.8f, TargetCheck.IsFacingTarget(a, b), 4);
            // A range of 4.2 covers 4.134 and a range of 4 does not; once A turns away, 4.2 no
            // longer counts either.
            Assert.True(TargetCheck.IsTargetInRange(a, b, 4.2f));
            Assert.False(TargetCheck.IsTargetInRange(a, b, 4f));
            a.rotation = Quaternion.Euler(0f, 180f, 0f);
            Assert.False(TargetCheck.IsTargetInRange(a, b, 4.2f));
        }

        [Fact]
        public void AttackLogicLandsAnEnabledHitOnce_AnActionPushesForward_AHitKnocksBack()
        {
            TestSetup.FreshDataPath();
            Walker hero = Character<Walker>("Hero", Vector3.zero);
            // One frame lets the hero start, running CoreStart.
            Frames(1);
            Striker attack = new Striker(hero);
            Ability ability = hero.gameObject.AddComponent<Ability>();
            attack.TriggerAbility(ability);
            attack.attackHitEnable = true;
            attack.isInvincible = true;
            // With hits enabled, two AttackHitMachine calls land one hit, and the flag set just
            // before is cleared.
            attack.AttackHitMachine();
            attack.AttackHitMachine();
            Assert.Equal((ability, 1, 1, false), (attack.activeAbility, attack.targetCombo, attack.hits, attack.isInvincible));

            // An action pushes the character along its facing (+z) while it lasts.
            hero.motion.SetReactionMotionProperties(1f, 0.2f);
            hero.motion.ReactionMotionStart();
            hero.targetCharacterState = CharacterStates.Attack;
            // In Attack, Walker's only update is the motion reaction; 40 frames move it between
            // 1.5 and 2.5 along z and end the motion.
            Frames(40);
            Assert.InRange(hero.transform.position.z, 1.5f, 2.5f);
            Assert.False(hero.motion.motionTrigger);

            // A hit from the left knocks it right for the reaction time, facing the hit; then it walks again.
            hero.hit.SetHitDirection(Vector3.right);
            hero.hit.TriggerHitReaction(new ComboStringProperties { targetHitReactionPower = 1f, targetHitReactionTime = 0.5f });
            // The reaction sets the animator trigger named TriggerHitReaction.
            Assert.True(hero.animator.IsTriggerSet("TriggerHitReaction"));
            Frames(40);
            Assert.InRange(hero.transform.position.x, 4.9f, 5.2f);
            // Reel returns to Defend once hitReactionTime runs out, which happens within the 40
            // frames.
            Assert.Equal("Defend", hero.stateMachine.activeState);
            Near(Vector3.left, hero.transform.forward, 0.05f);
        }

        [Fact]
        public void AnAbilityHoldsChargesAndCastsProjectiles_ThatFollowExplodeOrFade()
        {
            TestSetup.FreshDataPath();
            Ability ability = Caster(out Transform hand);
            ability.projectileCount = 3;
            ability.projectileIsChargeable = true;
            ability.projectileChargeSpeed = 1f;
            // Init parents each projectile to the hand with its collider off, and only the first
            // is active while charging.
            ability._animationProjectileInit(hand);
            List<Transform> fan = ability.projectileInstanceArray.ToList();
            Assert.All(fan, p => Assert.True(p.parent == hand && !p.GetComponent<Collider>().enabled));
            Assert.Equal(new[] { true, false, false }, fan.Select(p => p.gameObject.activeSelf));
            // 30 frames of 1/60 s at charge speed 1 give a charge level of 0.5.
            for (int i = 0; i < 30; i++)
            {
                Engine.Frame();
                ability.ApplyProjectileCharge();
            }
            Assert.Equal(0.5f, ability.projectileChargeLevel, 3);

            ability._animationProjectileCast(ability.transform, new ComboStringProperties());
            // Casting unparents all three, activates them and enables their colliders. They fan
            // out forward in three different directions, each carrying the 0.5 charge.
            Assert.All(fan, p => Assert.True(p.parent == null && p.gameObject.activeSelf && p.GetComponent<Collider>().enabled && p.forward.z > 0.5f));
            Assert.All(fan, p => Assert.Equal(0.5f, p.GetComponent<Bolt>().chargeLevel, 3));
            Assert.Equal(3, fan.Select(p => p.forward.ToString()).Distinct().Count());
            // One frame completes the destruction so these projectiles play no part in what
            // follows.
            fan.ForEach(p => Object.Destroy(p.gameObject));
            Frames(1);

            // An ability set to no projectiles casts none.
            ability.projectileCount = 0;
            ability._animationProjectileInit(hand);
            ability._animationProjectileCast(ability.transform, new ComboStringProperties());
            Assert.Equal(0f, ability.projectileChargeLevel);

            // One projectile at an enemy off to the side: it turns to it, explodes on it and deals the uncharged quarter.
            CharacterControllerStats slime = Enemy("Slime", new Vector3(4f, 1f, 6f), 100);
            ability.projectileCount = 1;
            ability.projectileType = AbilityProjectile.ProjectileTypes.StayUntilCollided;
            ability.projectileFollowTarget = true;
            ability.projectileTurnToTargetSpeed = 10f;
            ability._animationProjectileInit(hand);
            Transform bolt = ability.projectileInstanceArray[0];
            ability._animationProjectileCast(ability.transform, new ComboStringProperties(), slime.transform);
            Frames(90);
            // Uncharged damage is a quarter of 100, so 25 comes off and 75 remains; the bolt is
            // then destroyed, and a destroyed object tests false.
            Assert.Equal(75L, slime.currentHealth);
            Assert.False(bolt);

            // Past its lifetime a fading projectile starts its fade and stops colliding.
            ability.projectileType = AbilityProjectile.ProjectileTypes.StayUntilLifetime;
            ability.projectileDeathType = AbilityProjectile.ProjectileDeathTypes.FadeAway;
            // 0.25 s is 15 frames, so the 20 frames below pass it.
            ability.projectileLifetime = 0.25f;
            ability._animationProjectileInit(hand);
            Transform fading = ability.projectileInstanceArray[0];
            // An Animator is added so the FadeAway trigger can be observed.
            Animator animator = fading.gameObject.AddComponent<Animator>();
            ability._animationProjectileCast(ability.transform, new ComboStringProperties());
            Frames(20);
            Assert.True(animator.IsTriggerSet("FadeAway") && !fading.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void ABeamStretchesFromWhereItStarted_EffectsSitOnTheSkinConnectors()
        {
            TestSetup.FreshDataPath();
            AbilityProjectileBeam beam = new GameObject("Beam").AddComponent<AbilityProjectileBeam>();
            beam.releseEffect = new GameObject("Release").transform;
            beam.mainEffect = new GameObject("Main").transform;
            Transform stretch = new GameObject("Stretch", typeof(MeshRenderer)).transform;
            beam.beamStretchTransforms.Add(stretch);
            beam.beamStretchMaterials.Add(stretch);
            // Tiling along the beam is its length times this factor.
            beam.defaultTileStretch = 2f;
            beam.transform.position = new Vector3(0f, 0f, 4f);
            Frames(2);
            // Stretched from the origin to z 4, the piece scales 4 on z, and the texture tiles 4 x
            // 2 = 8 times.
            Near(new Vector3(1f, 1f, 4f), stretch.localScale);
            Assert.Equal(8f, stretch.GetComponent<Renderer>().material.mainTextureScale.y);

            CharacterControllerSkin skin = new GameObject("Skin").AddComponent<CharacterControllerSkin>();
            skin.rightHandConnector = new GameObject("Right Hand").transform;
            skin.rightHandConnector.position = new Vector3(1f, 2f, 3f);
            AbilityParticleEffectsManager effects = new GameObject("Effects").AddComponent<AbilityParticleEffectsManager>();
            effects.rightHandParticles = new GameObject("Glow").AddComponent<ParticleSystem>();
            // Init moves the glow under the skin's right-hand connector, places it there and turns
            // emission off; ParticleTrigger with true turns it back on.
            effects.Init(skin);
            Assert.Same(skin.rightHandConnector, effects.rightHandParticles.transform.parent);
            Assert.False(effects.rightHandParticles.emission.enabled);
            Near(skin.rightHandConnector.position, effects.rightHandParticles.transform.position);
            AbilityParticleEffectsManager.ParticleTrigger(effects.rightHandParticles, true);
            Assert.True(effects.rightHandParticles.emission.enabled);
        }

        [Fact]
        public void TheFollowCameraOrbits_PullsInFrontOfWalls_SideScrollsAndResets()
        {
            TestSetup.FreshDataPath();
            Transform hero = new GameObject("Hero").transform;
            CameraSystem cam = new GameObject("Camera", typeof(Camera)).AddComponent<CameraSystem>();
            cam.camType = CameraBehaviourType.ThirdPerson;
            cam.followTransform = hero;
            cam.cameraZoom = 6f;
            cam.currentX = 90f;
            // Zoom 6 at yaw 90 puts the camera 6 units out on -x from the hero.
            cam.Init();
            Frames(1);
            Near(new Vector3(-6f, 0f, 0f), cam.transform.position);

            SphereCollider wall = new GameObject("Wall").AddComponent<SphereCollider>();
            wall.transform.position = new Vector3(-3f, 0f, 0f);
            Frames(1);
            // A sphere centred at x -3 blocks the view line, and the camera is pulled in to x
            // -1.5.
            Near(new Vector3(-1.5f, 0f, 0f), cam.transform.position);
            // Once tagged Enemy, the same sphere no longer pulls the camera in.
            wall.tag = "Enemy";
            Frames(1);
            Near(new Vector3(-6f, 0f, 0f), cam.transform.position);

            cam.camType = CameraBehaviourType.Sidescroll;
            cam.Init();
            hero.position = new Vector3(10f, 2f, 0f);
            Frames(1);
            // The side-scroll target is 6 behind on z at the hero's x and y. One frame moves 5/60
            // of the way there, a lerp at 5 per second.
            Near(Vector3.Lerp(new Vector3(-6f, 0f, 0f), new Vector3(10f, 2f, -6f), 5f / 60f), cam.transform.position);

            hero.rotation = Quaternion.Euler(0f, 45f, 0f);
            // Reset takes the yaw from the followed transform: 45°.
            cam.ResetCamera();
            Assert.Equal(45f, cam.currentX, 3);
        }

        [Fact]
        public void TimelinesAdvanceOnSpace_NovelRevealsElements_SkipLoadsTheEndScene()
        {
            TestSetup.FreshDataPath();
            CutsceneManager cutscene = new GameObject("Cutscene").AddComponent<CutsceneManager>();
            cutscene.timelines.AddRange(new[] { "Arrival", "Duel" }.Select(name => new GameObject(name).AddComponent<PlayableDirector>()));
            PlayableDirector first = cutscene.timelines[0], second = cutscene.timelines[1];
            Frames(1);
            // The first timeline plays from the first frame while the second stays inactive.
            Assert.Equal((PlayState.Playing, false), (first.state, second.gameObject.activeSelf));
            Input.PressKey(KeyCode.Space);
            Frames(1);
            // Space pressed right at the start does not advance to the second timeline.
            Assert.False(second.gameObject.activeSelf);
            Frames(60);
            Input.PressKey(KeyCode.Space);
            Frames(1);
            // After 60 more frames, Space hides the first timeline and plays the second.
            Assert.Equal((false, true, PlayState.Playing), (first.gameObject.activeSelf, second.gameObject.activeSelf, second.state));

            // A scene named Town that creates one object when loaded.
            Engine.RegisterScene("Town", () => new GameObject("Town Square"));
            NovelCutsceneManager novel = Novel();
            novel.endSceneToLoad = "Town";
            Frames(1);
            // Only the first page's first element shows at the start.
            Assert.Equal("1 0 0 0", Shown(novel));
            novel.ButtonNext();
            Assert.Equal("1 1 0 0", Shown(novel));
            // Skip loads the end scene and removes the novel.
            novel.ButtonSkip();
            Frames(1);
            Assert.Equal("Town", SceneManager.GetActiveScene().name);
            Assert.False(novel);
        }

        [Fact]
        public void HudBillboardFootstepsAndEffects_InTheWorld()
        {
            TestSetup.FreshDataPath();
            GameObject cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            cam.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
            Transform hero = new GameObject("Hero").transform;
            // Scaled by 2, with the HUD as its child.
            hero.localScale = Vector3.one * 2f;
            UICharacterHub hud = new GameObject("HUD", typeof(Canvas)).AddComponent<UICharacterHub>();
            hud.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            hud.transform.SetParent(hero);
            hud.SetOwner(hero);
            SimpleBillboard sign = new GameObject("Sign").AddComponent<SimpleBillboard>();
            FootstepManager feet = new GameObject("Feet").AddComponent<FootstepManager>();
            for (int i = 0; i < 2; i++)
            {
                // Two sources with 0.5 s clips under the footstep manager.
                AudioSource step = new GameObject("Step", typeof(AudioSource)).GetComponent<AudioSource>();
                step.clip = new AudioClip("step", 0.5f);
                step.transform.SetParent(feet.transform);
            }
            Frames(1);
            hero.position = new Vector3(3f, 0f, 2f);
            feet.PlayLeftFootstep();
            Frames(1);
            // After the owner moves to (3, 0, 2), the HUD sits 1.5 above it.
            Near(new Vector3(3f, 1.5f, 2f), hud.transform.position);
            // Both the HUD and the billboard take the camera's rotation.
            Assert.True(hud.transform.rotation == cam.transform.rotation && sign.transform.rotation == cam.transform.rotation);
            // A right step straight after the left one leaves rightFootstep unset.
            feet.PlayRightFootstep();
            Assert.Null(feet.rightFootstep);
            // After 16 more frames, about 0.27 s, the right step plays from the other source.
            Frames(16);
            feet.PlayRightFootstep();
            Assert.True(feet.leftFootstep.isPlaying && feet.rightFootstep.isPlaying && feet.leftFootstep != feet.rightFootstep);

            Sfx sound = Engine.Prefab("Boom", go => go.AddComponent<Sfx>().GetComponent<AudioSource>().clip = new AudioClip("boom", 0.2f)).GetComponent<Sfx>();
            Gfx spark = Engine.Prefab("Spark", go => go.AddComponent<Gfx>().lifetime = 0.2f).GetComponent<Gfx>();
            Engine.Prefab("Trail", go => spark.effectsToColor.Add(go.AddComponent<TrailRenderer>().transform)).transform.SetParent(spark.transform);
            spark.effectsToColor.Add(spark.gameObject.AddComponent<MeshRenderer>().transform);
            // Plays the sound at half volume and the effect at Vector3.up, tinted red.
            Sfx.TriggerSfx(sound, Vector3.one, 0.5f);
            Gfx.TriggerGfx(spark, Vector3.up, Vector3.right, Color.red);
            Frames(2);
            GameObject boom = Engine.SceneObjects.Single(go => go.name == "Boom(Clone)");
            GameObject flash = Engine.SceneObjects.Single(go => go.name == "Spark(Clone)");
            Assert.True(boom.GetComponent<AudioSource>().isPlaying && boom.GetComponent<AudioSource>().volume == 0.5f);
            TrailRenderer trail = Engine.SceneObjects.Single(go => go.name == "Trail").GetComponent<TrailRenderer>();
            // The mesh takes the tint, and the trail runs from red to red with alpha 0.
            Assert.Equal((Vector3.up, Color.red), (flash.transform.position, flash.GetComponent<MeshRenderer>().material.color));
            Assert.Equal((Color.red, new Color(1f, 0f, 0f, 0f)), (trail.startColor, trail.endColor));
            // 20 frames, about 0.33 s, outlast the 0.2 s clip and the 0.2 s lifetime, so both
            // clones are gone.
            Frames(20);
            Assert.False(boom || flash);
        }

        [Fact]
        public void WindowsGraphicsButtonsAndAnalytics_InTheMenus()
        {
            TestSetup.FreshDataPath();
            UIBasicFunctions ui = new GameObject("Menu").AddComponent<UIBasicFunctions>();
            ui.OpenWindow(Engine.Prefab("Window", go => go.AddComponent<Canvas>()).GetComponent<Canvas>());
            GameObject window = Engine.SceneObjects.Single(go => go.name == "Window(Clone)");
            // Closing destroys the window clone within one frame.
            ui.CloseWindow(window.GetComponent<Canvas>());
            Frames(1);
            Assert.False(window);

            Screen.SetResolution(1920, 1080, true); // a landscape display: heights up to 1080 fit
            ExampleGraphicsSettingController graphics = new GameObject("Graphics").AddComponent<ExampleGraphicsSettingController>();
            // Buttons for heights 480, 1080 and 2160, plus empty Quality buttons and FPS buttons
            // for 30 and 60.
            graphics.resolutionButtons = SettingButtons("Resolution", 480, 1080, 2160);
            graphics.qualityButtons = SettingButtons("Quality");
            graphics.fpsButtons = SettingButtons("FPS", 30, 60);
            Frames(1);
            // 2160 is hidden because it is taller than the 1080 display.
            Assert.Equal("Resolution480 Resolution1080", string.Join(" ", graphics.resolutionButtons.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
            Assert.Equal("1080p", graphics.resolutionButtons.GetChild(1).GetComponent<Text>().text);
            // With nothing chosen, the 1080 and FPS 30 buttons are marked.
            Assert.Equal("Resolution1080 FPS30", Selected(graphics));
            graphics.ButtonFrameRate(60);
            Assert.Equal("Resolution1080 FPS60", Selected(graphics));
            Assert.Equal((1920, 1080, 60), (Screen.width, Screen.height, Application.targetFrameRate));

            GoogleAnalytics analytics = new GameObject("Analytics").AddComponent<GoogleAnalytics>();
            analytics.propertyID = "UA-1";
            // A second GoogleAnalytics destroys itself, so one instance remains.
            Assert.True(new GameObject("Analytics").AddComponent<GoogleAnalytics>() == null);
            Frames(1);
            // Standard error is captured around LogScreen alone and restored in finally.
            TextWriter console = System.Console.Error;
            StringWriter log = new StringWriter();
            System.Console.SetError(log);
            try
            {
                analytics.LogScreen("Main Menu");
            }
            finally
            {
                System.Console.SetError(console);
            }
            // The logged hit URL carries an appview with the screen size, the property ID, the app
            // identifier and the screen name, with its space sent as +.
            Assert.Contains("google-analytics.com/collect?v=1&ul=en-us&t=appview&sr=1920x1080&", log.ToString());
            Assert.Contains("&tid=UA-1&aid=" + Application.identifier + "&", log.ToString());
            Assert.Contains("&cd=Main+Menu&", log.ToString());

            // Saves 480 as the chosen height before the device size changes.
            graphics.ButtonResolution(480);
            Screen.SetResolution(1080, 1920, true); // the device's size at the next start, which finds the saved height
            Settings.Resoulution.InitializeByHeight();
            // Height 480 on a 1080 x 1920 device keeps that shape: 480 x 1080 / 1920 = 270 wide.
            Assert.Equal((270, 480), (Screen.width, Screen.height));
        }

        [Fact]
        public void Health_StaysWithinZeroAndFull()
        {
            TestSetup.FreshDataPath();
            CharacterControllerStats stats = Enemy("Slime", Vector3.zero, 100);
            // 100 - 250 stops at 0, and adding 500 stops at the full 100.
            stats.AdjustHealth(-250);
            Assert.Equal(0L, stats.currentHealth);
            stats.AdjustHealth(500);
            Assert.Equal(100L, stats.currentHealth);
        }

        [Fact]
        public void Targeting_PicksTheNearestTargetFirst_AsTargetsMove()
        {
            TestSetup.FreshDataPath();
            Transform near = new GameObject("Near").transform, far = new GameObject("Far").transform;
            near.position = new Vector3(0f, 0f, 2f);
            far.position = new Vector3(3f, 0f, 3f);
            CharacterControllerTargeting targeting = new CharacterControllerTargeting();
            targeting.Init(new GameObject("Hero").transform);
            // Targets are sorted by distance: Near at 2 comes ahead of Far at about 4.24.
            targeting.AddTargets(new List<Transform> { far, near });
            targeting.UpdateTargeting();
            Assert.Same(near, targeting.activeTarget);
            // Once Near moves to 9, Far at about 4.24 leads the list and becomes active.
            near.position = new Vector3(0f, 0f, 9f);
            targeting.UpdateTargeting();
            Assert.Equal("Far Near", string.Join(" ", targeting.targetArray.Select(t => t.name)));
            Assert.Same(far, targeting.activeTarget);
        }

        [Fact]
        public void AbilityTriggersOnlyWhenReady()
        {
            TestSetup.FreshDataPath();
            Walker hero = Character<Walker>("Hero", Vector3.zero);
            Ability ability = hero.gameObject.AddComponent<Ability>();
            Frames(1);
            // One frame in Attack makes the Striker not ready, so triggering sets no ability and
            // leaves the combo at 0.
            hero.targetCharacterState = CharacterStates.Attack;
            Frames(1);
            Striker attack = new Striker(hero);
            attack.TriggerAbility(ability);
            Assert.True(attack.activeAbility == null && attack.targetCombo == 0);
        }

        [Fact]
        public void ProjectileDamage_IsSplitOverItsHits_WithAQuarterFloorAndAtLeastOne()
        {
            TestSetup.FreshDataPath();
            Ability ability = Caster(out Transform hand);
            // 120 damage spread over 3 hits is 40 a hit; uncharged, a quarter of that, 10, lands
            // on each hit.
            ability.damage = 120;
            ability.projectileHitCount = 3;
            ability.projectileType = AbilityProjectile.ProjectileTypes.StayUntilLifetime;
            ability.projectileLifetime = 5f;
            // Two enemies 0.8 apart in the bolt's path, with the right one set to Defend.
            CharacterControllerStats left = Enemy("Left", new Vector3(-0.4f, 1f, 3f), 100);
            CharacterControllerStats right = Enemy("Right", new Vector3(0.4f, 1f, 3f), 100);
            right.GetComponent<CharacterControllerCore>().targetCharacterState = CharacterStates.Defend;
            ability._animationProjectileInit(hand);
            Bolt bolt = ability.projectileInstanceArray[0].GetComponent<Bolt>();
            ability._animationProjectileCast(ability.transform, new ComboStringProperties());
            Frames(60);
            // 40 a hit; uncharged, a quarter of it: three hits on each target caught, then the explosion; the defending one blocks all.
            Assert.Equal((40L, 60L, 100L), (bolt.damage, left.currentHealth, right.currentHealth));
            Assert.False(bolt);

            // 3 uncharged damage would be 0.75 as a quarter, raised to the minimum of 1.
            Bolt spent = new GameObject("Spent").AddComponent<Bolt>();
            spent.damage = 3;
            Assert.Equal(1L, spent.DamageChargeOutput());
        }

        [Fact]
        public void Camera_PitchStaysWithinSixtyDegrees_YawDoesNot()
        {
            TestSetup.FreshDataPath();
            CameraSystem cam = new GameObject("Camera").AddComponent<CameraSystem>();
            // Pitch is clamped to 60° while yaw keeps the full 400°.
            cam.InputCurrentXYAxis(400f, 75f);
            Assert.Equal((400f, 60f), (cam.currentX, cam.currentY));
            // The clamp holds downward too: -200 becomes -60.
            cam.InputCurrentXYAxis(0f, -200f);
            Assert.Equal(-60f, cam.currentY);
        }

        [Fact]
        public void Novel_NextPastTheLastElementTurnsThePage_TheLastPageEndsOnContinueAlone()
        {
            TestSetup.FreshDataPath();
            Engine.RegisterScene("Town", () => new GameObject("Town Square"));
            NovelCutsceneManager novel = Novel();
            Frames(1);
            // At the start, Next and Skip show and Continue is hidden.
            Assert.Equal("Next Skip", Buttons(novel));
            // The first Next shows page 0's second element; the second goes past it and turns to
            // page 1, showing its first element.
            novel.ButtonNext();
            novel.ButtonNext();
            Assert.Equal((1, false), (novel.pageIndex, novel.pages[0].gameObject.activeSelf));
            Assert.Equal("0 0 1 0", Shown(novel));
            Assert.Equal("Next Skip", Buttons(novel));
            // Once the last element of the last page shows, Continue replaces Next and Skip.
            novel.ButtonNext();
            Assert.Equal("0 0 1 1", Shown(novel));
            Assert.Equal("Continue", Buttons(novel));
            novel.buttonContinue.GetComponent<UIBasicFunctions>().LoadScene("Town");
            Frames(1);
            Assert.Equal("Town", SceneManager.GetActiveScene().name);
        }

        /// <summary>A kit user's character: walks in Defend and SlopeSlide, reels in Hit, lunges in Attack.</summary>
        public class Walker : CharacterControllerCore
        {
            /// <summary>
            /// Created in CoreStart around this character and driven from its state updates.
            /// </summary>
            public CharacterControllerHitMotionReaction hit;
            public CharacterControllerActionMotionReaction motion;

            /// <summary>
            /// Reads the components the Character helper added, starts in Defend and only then
            /// calls Init.
            /// </summary>
            public override void CoreStart()
            {
                characterController = GetComponent<CharacterController>();
                animator = GetComponent<Animator>();
                hit = new CharacterControllerHitMotionReaction(this);
                motion = new CharacterControllerActionMotionReaction(this);
                lookDirection = Vector3.forward;
                targetCharacterState = CharacterStates.Defend;
                Init();
            }

            /// <summary>
            /// Defend and SlopeSlide share Walk, Hit runs Reel, and Attack runs only the action
            /// motion, without gravity or input movement.
            /// </summary>
            public override void StateMachineSetup()
            {
                stateMachine.AddState("Defend", Walk);
                stateMachine.AddState("SlopeSlide", Walk);
                stateMachine.AddState("Hit", Reel);
                stateMachine.AddState("Attack", () => motion.ApplyReactionMotion());
            }

            void Walk()
            {
                // Gravity comes before the move so each frame's fall is part of that frame's
                // movement; the character turns toward its input without delay.
                ApplyGravity(20f);
                ApplyMovement();
                ApplyRotation(inputDirection, 0f);
            }

            void Reel()
            {
                hit.ApplyHitReaction();
                // Leaves Hit once the reaction time is used up.
                if (hit.hitReactionTime <= 0f)
                {
                    targetCharacterState = CharacterStates.Defend;
                }
            }
        }

        /// <summary>A kit user's attack logic: ready while its owner is not attacking; counts the hits it lands.</summary>
        public class Striker : CharacterControllerAttackLogic<Ability>
        {
            public int hits;

            public Striker(CharacterControllerCore owner) : base(owner)
            {
            }

            public override bool IsReadyForTrigger
            {
                // Ready unless the owner's state machine is in Attack, which keeps an ability from
                // starting during an attack.
                get { return !owner.stateMachine.IsState(CharacterStates.Attack.ToString()); }
            }

            public override void AttackHit()
            {
                // Counts landed hits so a test can see how many registered.
                hits++;
            }
        }

        /// <summary>A kit user's projectile: a hit takes the charged damage off the target's health.</summary>
        public class Bolt : AbilityProjectile
        {
            public override void DealDamage(Transform target)
            {
                // Subtracts the charge-scaled damage from the target's stats, which the Enemy
                // helper provides.
                target.GetComponent<CharacterControllerStats>().AdjustHealth(-DamageChargeOutput());
            }
        }

        static void Frames(int count)
        {
            // Each Engine.Frame advances the scene by one frame, 1/60 s as the timing checks above
            // assume.
            for (int i = 0; i < count; i++)
            {
                Engine.Frame();
            }
        }

        static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            // Passes within the tolerance, 0.01 by default, and shows both vectors on failure.
            Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + ", was " + actual);
        }

        static T Character<T>(string name, Vector3 at) where T : Component
        {
            // Adds a CharacterController and an Animator alongside T, which Walker's CoreStart
            // reads.
            GameObject go = new GameObject(name, typeof(CharacterController), typeof(Animator), typeof(T));
            go.transform.position = at;
            return go.GetComponent<T>();
        }

        static CharacterControllerStats Enemy(string name, Vector3 at, long health)
        {
            // A character with stats and a bare core, tagged Enemy and given its health through
            // Init.
            CharacterControllerStats stats = Character<CharacterControllerStats>(name, at);
            stats.gameObject.AddComponent<CharacterControllerCore>();
            stats.tag = "Enemy";
            stats.Init(new Stats { health = health });
            return stats;
        }

        /// <summary>A Player with a hand and an ability casting Bolts (damage 100, speed 10).</summary>
        static Ability Caster(out Transform hand)
        {
            // The same spark prefab serves as the hit, block and explosion effect, and is gone
            // after 0.1 s.
            Gfx spark = Engine.Prefab("Spark", go => go.AddComponent<Gfx>().lifetime = 0.1f).GetComponent<Gfx>();
            GameObject prefab = Engine.Prefab("Bolt", go =>
            {
                Bolt bolt = go.AddComponent<Bolt>();
                // A trigger collider, which the caster's Init turns off and the cast turns back
                // on.
                bolt.projectileColliders.Add(go.AddComponent<SphereCollider>());
                bolt.projectileColliders[0].isTrigger = true;
                bolt.projectileChargingEffect = new GameObject("Charging").transform;
                bolt.projectileChargingEffect.SetParent(go.transform);
                bolt.hitParticleEffect = bolt.blockParticleEffect = bolt.explosionParticleEffect = spark;
            });
            Ability ability = Character<Ability>("Hero", Vector3.zero);
            ability.tag = "Player";
            hand = new GameObject("Hand").transform;
            hand.SetParent(ability.transform);
            hand.localPosition = new Vector3(0f, 1f, 0.5f);
            ability.projectilePrefab = prefab;
            ability.projectileScale = 0.5f;
            ability.damage = 100;
            ability.projectileMoveSpeed = 10f;
            return ability;
        }

        /// <summary>Two pages of two elements, and Next, Skip and Continue (with UIBasicFunctions).</summary>
        static NovelCutsceneManager Novel()
        {
            // Each page carries two elements parented under it, and the three buttons are plain
            // objects; only Continue has UIBasicFunctions for loading a scene.
            NovelCutsceneManager novel = new GameObject("Novel").AddComponent<NovelCutsceneManager>();
            for (int p = 0; p < 2; p++)
            {
                NovelPage page = new GameObject("Page").AddComponent<NovelPage>();
                page.transform.SetParent(novel.transform);
                page.elements.AddRange(new[] { new GameObject("Line"), new GameObject("Line") });
                page.elements.ForEach(e => e.transform.SetParent(page.transform));
                novel.pages.Add(page);
            }
            novel.buttonNext = new GameObject("Next");
            novel.buttonSkip = new GameObject("Skip");
            novel.buttonContinue = new GameObject("Continue", typeof(UIBasicFunctions));
            return novel;
        }

        /// <summary>1 or 0 for each element of the pages, as it shows.</summary>
        static string Shown(NovelCutsceneManager novel)
        {
            // Reads activeInHierarchy, so elements of a hidden page count as 0 even when active
            // themselves.
            return string.Join(" ", novel.pages.SelectMany(p => p.elements.Select(e => e.activeInHierarchy ? "1" : "0")));
        }

        static string Buttons(NovelCutsceneManager novel)
        {
            // Lists the active buttons in the order Next, Skip, Continue.
            return string.Join(" ", new[] { novel.buttonNext, novel.buttonSkip, novel.buttonContinue }.Where(b => b.activeSelf).Select(b => b.name));
        }

        static Transform SettingButtons(string name, params int[] values)
        {
            Transform group = new GameObject(name).transform;
            foreach (int value in values)
            {
                // Each button is named by group plus value, e.g. Resolution1080, and highlights in
                // green when selected.
                ExampleSettingButton button = new GameObject(name + value, typeof(Image), typeof(Text)).AddComponent<ExampleSettingButton>();
                button.intValue = value;
                button.selectedColor = Color.green;
                button.buttonTitle = button.GetComponent<Text>();
                button.transform.SetParent(group);
            }
            return group;
        }

        static string Selected(ExampleGraphicsSettingController graphics)
        {
            IEnumerable<Transform> buttons = new[] { graphics.resolutionButtons, graphics.fpsButtons }.SelectMany(g => g.Cast<Transform>());
            // A button counts as selected when its Image is green; quality buttons are left out.
            return string.Join(" ", buttons.Where(t => t.GetComponent<Image>().color == Color.green).Select(t => t.name));
        }
    }
}
