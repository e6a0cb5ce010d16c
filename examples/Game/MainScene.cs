/*
 * Lays out the main scene in code: the game manager and its data, the sounds, the cameras, the
 * floating battle text and the menus. Built pieces are wired into GameManager fields or into the
 * component that uses them. The static helpers below build the characters, locations, menu rows
 * and settings, and several return prefabs from Engine.Prefab, whose setup lambda fills in the
 * prefab's contents. The top-level menus are created inactive under one "UI" canvas. Their buttons
 * and sliders store PersistentCall entries that name a public method on a target component, so a
 * press invokes that method by name. Objects that later code refers to, such as the share-reward
 * character, are created before the code that uses them.
 */
using System.Collections.Generic;
using Cinemachine;
using PowerLevelWarriorTapTrainer;
using TelviRio;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static partial class Scenes
    {
        /// <summary>
        /// The main scene, in the order its objects come in the scene file, so that the engine's
        /// Awake order holds: the managers first, then the cameras, then the UI.
        /// </summary>
        public static void MainScene()
        {
            // The GameManager is made first so each later manager and top-level menu can be
            // assigned to one of its fields as soon as it exists.
            GameManager game = Object("Game Manager").AddComponent<GameManager>();
            game.dataConstants = Object("Constants").AddComponent<Constants>();

            #region Data: characters and locations
            // The data manager owns the Characters and Locations containers as children, and those
            // container transforms are passed to the shop at the end as its character and location
            // databases.
            DataManager data = Object("Data Manager").AddComponent<DataManager>();
            game.dataManager = data;
            Transform characters = Object("Characters", data.transform).transform;
            // One aura prefab is built here and handed to every character, so all skins reference
            // the same CharacterAura.
            GameObject aura = AuraPrefab();
            // After the aura come one color per form, so three colors give a base form plus two
            // transformations, with thresholds 250, 1000 and 4000 as traced in Character. The
            // numbers are the level required to unlock, the power level and the boost chance.
            Character(characters, "Rizotto (PLW1)", 0, 100, 5, aura, new Color(1f, 1f, 1f), new Color(1f, 0.85f, 0.2f), new Color(0.3f, 0.6f, 1f));
            Character(characters, "Brocco (PLW2)", 3, 150, 10, aura, new Color(0.4f, 1f, 0.4f), new Color(1f, 0.85f, 0.2f));
            // This character is kept in a local because the main menu offers it as the share
            // reward and builds the reward badge text from its id.
            Character share = Character(characters, "Sharo (PLW3)", 1000, 200, 15, aura, new Color(1f, 0.4f, 0.8f), new Color(1f, 0.2f, 0.2f));
            Transform locations = Object("Locations", data.transform).transform;
            // The arguments are cost, time bonus, exp boost and fog color, so the first location
            // costs 0 and adds no time, and the second costs 5, adds 5 and doubles exp.
            Location(locations, "Green Fields Day", 0, 0, 1f, new Color(0.7f, 0.85f, 1f));
            Location(locations, "Red Canyon Dusk", 5, 5, 2f, new Color(0.9f, 0.5f, 0.3f));
            #endregion

            game.stageController = Object("Stage Controller").AddComponent<StageController>();

            #region Effects, analytics and music
            // The EffectsManager also serves as the game's sound manager. It holds a looping
            // power-up source on a child object and two prefabs for the transformation sound and
            // flash.
            EffectsManager effects = Object("Effects Manager").AddComponent<EffectsManager>();
            game.soundManager = effects;
            effects.SFXPowerUp = Object("Power Up Sound", effects.transform).AddComponent<AudioSource>();
            effects.SFXPowerUp.clip = new AudioClip("Power Up Loop", 1.5f);
            effects.SFXPowerUp.loop = true;
            // The Sfx component is added in the prefab setup, and the AudioSource on that object
            // gets the 2-second clip.
            effects.SFXTransform = Engine.Prefab("Transform Sound", go => go.AddComponent<Sfx>().GetComponent<AudioSource>().clip = new AudioClip("Transform Boom", 2f)).GetComponent<Sfx>();
            effects.GFXTransform = Engine.Prefab("Transform Flash", go =>
            {
                Gfx gfx = go.AddComponent<Gfx>();
                // The flash's lifetime follows its particle system, whose duration is set to 1.5
                // seconds.
                gfx.useParticleLifetime = true;
                gfx.lifetimeParticle = go.AddComponent<ParticleSystem>();
                gfx.lifetimeParticle.durationValue = 1.5f;
            }).GetComponent<Gfx>();

            Object("Analytics").AddComponent<Analytics>().propertyID = "UA-000000-1";

            // The AudioSource is added before the MusicManager, so the source is already on the
            // object when the manager is attached. The track list holds two clips of 90 and 120
            // seconds.
            GameObject music = Object("Music Manager");
            AudioSource musicSource = music.AddComponent<AudioSource>();
            musicSource.loop = true;
            music.AddComponent<MusicManager>().trackList = new List<AudioClip> { new AudioClip("Menu Theme", 90f), new AudioClip("Training Theme", 120f) };
            #endregion

            #region Cameras
            // The virtual cameras are children of the camera system: one start camera, one end
            // camera, and a dynamic list filled with three cameras numbered 1 to 3.
            PowerLevelWarriorTapTrainer.CameraSystem cameras = Object("Camera System").AddComponent<PowerLevelWarriorTapTrainer.CameraSystem>();
            cameras.startCamera = Object("CM Start Camera", cameras.transform).AddComponent<CinemachineVirtualCamera>();
            cameras.endCamera = Object("CM End Camera", cameras.transform).AddComponent<CinemachineVirtualCamera>();
            for (int i = 1; i <= 3; i++)
            {
                cameras.dynamicCameraList.Add(Object("CM Dynamic Camera " + i, cameras.transform).AddComponent<CinemachineVirtualCamera>());
            }
            // The noise profiles are plain objects identified only by their names.
            cameras.handheldCamProfile = new NoiseSettings { name = "Handheld" };
            cameras.shakeCamProfile = new NoiseSettings { name = "Shake" };

            // The MainCamera tag lets lookups by that tag find this camera. It sits 1.5 units up
            // and 6 units back from the origin.
            GameObject mainCamera = Object("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.transform.position = new Vector3(0f, 1.5f, -6f);
            mainCamera.AddComponent<Camera>();
            #endregion

            #region Floating battle text
            UIFloatingCanvasManager floating = Object("Floating Canvas Manager").AddComponent<UIFloatingCanvasManager>();
            // The floating canvas prefab is sized to the screen as it is when the scene is built.
            floating.UIFloatingCanvasReference = Engine.Prefab("Floating Canvas", go =>
            {
                ((RectTransform)go.AddComponent<RectTransform>()).sizeDelta = new Vector2(Screen.width, Screen.height);
                go.AddComponent<Canvas>();
            }).GetComponent<Canvas>();
            // Each battle text is a 200 by 80 rect with a 1-second animation clip and a
            // TextMeshPro field that UIFloatingText writes to.
            floating.UIBattleTextPrefab = Engine.Prefab("Battle Text", go =>
            {
                ((RectTransform)go.AddComponent<RectTransform>()).sizeDelta = new Vector2(200f, 80f);
                go.AddComponent<Animator>().clipLength = 1f;
                go.AddComponent<UIFloatingText>().textField = go.AddComponent<TMPro.TextMeshProUGUI>();
            }).GetComponent<UIFloatingText>();
            #endregion

            // Every menu below is a child of this canvas and starts inactive, so UI.Show and the
            // click command see none of it until game code activates that menu.
            Transform ui = UI.Canvas("UI").transform;

            #region Stat overlay and main menu
            GameObject overlay = UI.Node("Stat Overlay", ui, false);
            UIStatOverlay stats = overlay.AddComponent<UIStatOverlay>();
            stats.textAP = UI.Text("AP", overlay.transform);
            stats.textHighscore = UI.Text("Highscore", overlay.transform);
            stats.textGameTime = UI.Text("Play Time", overlay.transform);
            game.UIStatOverlayGo = overlay;

            // Each main-menu button calls the named parameterless method on the UIMainMenu
            // component when pressed.
            GameObject main = UI.Node("Main Menu", ui, false);
            UIMainMenu menu = main.AddComponent<UIMainMenu>();
            menu.rewardCharacter = share;
            menu.rewardNotice = NoticePrefab();
            UI.Button("Play", main.transform, menu, "ButtonPlay");
            UI.Button("Upgrades", main.transform, menu, "ButtonUpgrades");
            UI.Button("Settings", main.transform, menu, "ButtonSettings");
            // This button passes the login window prefab as its argument, so ButtonHighscores is
            // looked up as a one-parameter method and receives that prefab.
            UI.Button("Highscores", main.transform, menu, "ButtonHighscores", LoginPrefab());
            UI.Button("Rate", main.transform, menu, "ButtonRate");
            UI.Button("Share", main.transform, menu, "ButtonShare");
            // The badge text uses the share character's id, giving "Share to unlock Sharo
            // (PLW3)!".
            menu.rewardIcon = UI.Text("Share Reward Badge", main.transform, "Share to unlock " + share.mainData.id + "!").gameObject;
            UI.Button("Studio Page", main.transform, menu, "ButtonRalvoNia");
            UI.Button("Quit", main.transform, menu, "ButtonQuit");
            // The reward video node uses the default active state, so it shows as soon as the main
            // menu is activated. Its controller gets the reward button prefab to build its buttons
            // from.
            GameObject rewards = UI.Node("Reward Videos", main.transform);
            rewards.AddComponent<UIRewardVideoController>().buttonPrefab = RewardButtonPrefab();
            game.UIMainMenu = main;
            #endregion

            #region Player hub
            // The player hub shows the play session: the exp bar, the level, the start countdown,
            // the timer, the power level and the tap button.
            GameObject hubObject = UI.Node("Player Hub", ui, false);
            UIPlayerHub hub = hubObject.AddComponent<UIPlayerHub>();
            hub.expBar = UI.Bar("Exp Bar", hubObject.transform);
            hub.textLevel = UI.Text("Level", hubObject.transform);
            hub.textTimeToStart = UI.Text("Countdown", hubObject.transform);
            // The countdown text gets its own 1-second Animator, separate from the hub.
            hub.textTimeToStart.gameObject.AddComponent<Animator>().clipLength = 1f;
            hub.textTimer = UI.Text("Timer", hubObject.transform);
            hub.textScore = UI.Text("Power Level", hubObject.transform);
            // This button calls ButtonTap on the hub. The console's tap command does not use it
            // and instead sends a screen press through Input.
            UI.Button("Tap", hubObject.transform, hub, "ButtonTap");
            game.UIPlayerHub = hubObject;
            #endregion

            #region Game-over tally
            // The game-over screen groups each stat under its own node, and the power level stat
            // holds two bars: the run's score and the highscore.
            GameObject overObject = UI.Node("Game Over", ui, false);
            UIGameOver over = overObject.AddComponent<UIGameOver>();
            over.powerLevelStat = UI.Node("Power Level Stat", overObject.transform);
            over.powerLevelNormalBar = UI.Bar("Score Bar", over.powerLevelStat.transform);
            over.powerLevelHighscoreBar = UI.Bar("Highscore Bar", over.powerLevelStat.transform);
            over.highscoreIcon = UI.Text("New Highscore", overObject.transform, "New Highscore!").gameObject;
            over.levelStat = UI.Node("Level Stat", overObject.transform);
            over.levelCurrentBar = UI.Bar("Level Bar", over.levelStat.transform);
            over.APStat = UI.Node("AP Stat", overObject.transform);
            over.textAP = UI.Text("AP Earned", over.APStat.transform);
            over.APStatGraphic = UI.Text("AP Icon", overObject.transform, "AP").gameObject;
            over.unlockables = UI.Node("Unlocked Characters", overObject.transform);
            over.textUnlockables = UI.Text("Unlocked Names", over.unlockables.transform);
            over.buttonOk = UI.Button("OK", overObject.transform, over, "ButtonOk");
            game.UIGameOver = overObject;
            #endregion

            // The shop and settings menus are built by helpers below, and the shop receives the
            // character and location containers as its data.
            game.UIUpgrades = Shop(ui, characters, locations);
            game.UISettings = SettingsMenu(ui);
        }

        #region Characters and locations
        /// <summary>
        /// Adds a Character with its id and unlock level, and builds its skin prefab. Each color in
        /// forms becomes a CharacterTransformation child, listed in the skin with a nextPowerLevel
        /// value that starts at 250 and grows fourfold. The multipliers grow with the form index.
        /// For three colors, (nextPowerLevel, power multiplier, speed multiplier) are (250, 1, 1),
        /// (1000, 2, 1.5) and (4000, 3, 2). With no colors the list stays empty and only the hair
        /// is added.
        /// </summary>
        static Character Character(Transform parent, string id, long requiredLevel, long powerLevel, long boostChance, GameObject aura, params Color[] forms)
        {
            Character character = Object(id, parent).AddComponent<Character>();
            character.mainData.id = id;
            character.mainData.requiredToUnlock = requiredLevel;
            character.characterPrefab = Engine.Prefab(id + " Skin", go =>
            {
                CharacterSkin skin = go.AddComponent<CharacterSkin>();
                skin.powerLevel = powerLevel;
                skin.boostChance = boostChance;
                skin.characterAura = aura.GetComponent<CharacterAura>();
                // This is the first threshold. It is a long so the fourfold growth stays exact.
                long next = 250;
                for (int i = 0; i < forms.Length; i++)
                {
                    // Index 0 is named "Base Form" and later forms are named "Transformation 1",
                    // "Transformation 2" and so on, in the same order as the list entries.
                    GameObject form = Object(i == 0 ? "Base Form" : "Transformation " + i, go.transform);
                    form.AddComponent<Animator>();
                    CharacterTransformation transformation = form.AddComponent<CharacterTransformation>();
                    // Each transformation points back to the skin that owns it.
                    transformation.owner = skin;
                    transformation.auraColor = forms[i];
                    transformation.powerLevelMultiplier = 1f + i;
                    transformation.powerUpSpeedMultiplier = 1f + 0.5f * i;
                    skin.transformationList.Add(new CharacterSkin.TransformationLevel { nextPowerLevel = next, transformation = transformation });
                    // The threshold is quadrupled after each form is recorded, so the entry for
                    // form i holds 250 times 4 to the power i.
                    next *= 4;
                }
                GameObject hair = Object("Hair", go.transform);
                hair.AddComponent<Animator>();
                // The hair gets a reference to the skin it belongs to.
                hair.AddComponent<CharacterHair>().characterSkin = skin;
            }).GetComponent<CharacterSkin>();
            return character;
        }

        /// <summary>
        /// Builds the aura prefab shared by all characters: one child particle system for each of
        /// the aura levels 0 and 1000. Each particle system is registered both as its level's only
        /// effect and in the list of particles to tint.
        /// </summary>
        static GameObject AuraPrefab()
        {
            return Engine.Prefab("Aura", go =>
            {
                CharacterAura aura = go.AddComponent<CharacterAura>();
                long[] levels = { 0, 1000 };
                foreach (long level in levels)
                {
                    ParticleSystem particles = Object("Aura Level " + level, go.transform).AddComponent<ParticleSystem>();
                    aura.auraLevels.Add(new AuraLevel { level = level, particleEffects = new List<ParticleSystem> { particles } });
                    aura.particlesToColor.Add(particles);
                }
            });
        }

        /// <summary>
        /// Adds a Location with its cost, time bonus, exp boost, fog color, its own skybox material
        /// and a model prefab.
        /// </summary>
        static void Location(Transform parent, string id, long cost, long timeBonus, float expBoost, Color fog)
        {
            Location location = Object(id, parent).AddComponent<Location>();
            location.mainData.id = id;
            location.mainData.cost = cost;
            location.timeBonus = timeBonus;
            location.expBoost = expBoost;
            location.fogColor = fog;
            location.skybox = new Material(id + " Sky");
            // The model prefab is requested with a null setup action.
            location.locationPrefab = Engine.Prefab(id + " Model", null);
        }
        #endregion

        #region Prefabs of the menus
        /// <summary>
        /// Builds the notice prefab that the main menu shows for the share reward: a message text
        /// and an OK button that calls ButtonOK on the notice.
        /// </summary>
        static UINotice NoticePrefab()
        {
            return Engine.Prefab("Notice", go =>
            {
                go.AddComponent<RectTransform>();
                UINotice notice = go.AddComponent<UINotice>();
                notice.message = UI.Text("Message", go.transform);
                UI.Button("OK", go.transform, notice, "ButtonOK");
            }).GetComponent<UINotice>();
        }

        /// <summary>
        /// Builds the login window prefab that the Highscores button passes to the main menu.
        /// </summary>
        static GameObject LoginPrefab()
        {
            return Engine.Prefab("Login Window", go =>
            {
                go.AddComponent<RectTransform>();
                UILogin login = go.AddComponent<UILogin>();
                login.textStatus = UI.Text("Status", go.transform);
                UI.Text("Prompt", go.transform, "Sign in to Google Play Games to see the leaderboard.");
                // Login and Cancel pass the window's root object as their argument, so ButtonLogin
                // and ButtonCancel are called with that GameObject.
                UI.Button("Login", go.transform, login, "ButtonLogin", go);
                UI.Button("Cancel", go.transform, login, "ButtonCancel", go);
            });
        }

        /// <summary>
        /// Builds the reward video button prefab: a reward text and a button that calls
        /// PlayRewardVideo.
        /// </summary>
        static UIRewardVideoButton RewardButtonPrefab()
        {
            return Engine.Prefab("Reward Video", go =>
            {
                go.AddComponent<RectTransform>();
                UIRewardVideoButton button = go.AddComponent<UIRewardVideoButton>();
                button.textValue = UI.Text("Reward", go.transform);
                UI.Button("Watch Video", go.transform, button, "PlayRewardVideo");
            }).GetComponent<UIRewardVideoButton>();
        }

        /// <summary>
        /// Builds one shop row for a character: stat texts, three state panels shown as labelled
        /// texts, and buy, select and level-up buttons that each call the row itself.
        /// </summary>
        static UICharacterButton CharacterRowPrefab()
        {
            return Engine.Prefab("Character Row", go =>
            {
                go.AddComponent<RectTransform>();
                UICharacterButton row = go.AddComponent<UICharacterButton>();
                row.textName = UI.Text("Name", go.transform);
                row.textLevelToUnlock = UI.Text("Unlocks At", go.transform);
                row.textLevel = UI.Text("Level", go.transform);
                row.textPowerLevel = UI.Text("Power Level", go.transform);
                row.textBoostChance = UI.Text("Boost Chance", go.transform);
                row.textCost = UI.Text("Level Up Cost", go.transform);
                row.panelLocked = UI.Text("Locked", go.transform, "Locked").gameObject;
                row.panelUnlocked = UI.Text("Unlocked", go.transform, "Unlocked").gameObject;
                row.panelSelected = UI.Text("Selected", go.transform, "Selected").gameObject;
                row.buttonBuy = UI.Button("Buy", go.transform, row, "ButtonBuy");
                row.buttonSelect = UI.Button("Select", go.transform, row, "ButtonSelect");
                row.buttonLevelUp = UI.Button("Level Up", go.transform, row, "ButtonLevelUp");
            }).GetComponent<UICharacterButton>();
        }

        /// <summary>
        /// Builds one shop row for a location. Compared with the character row it has no unlocked
        /// panel and no level-up button.
        /// </summary>
        static UILocationButton LocationRowPrefab()
        {
            return Engine.Prefab("Location Row", go =>
            {
                go.AddComponent<RectTransform>();
                UILocationButton row = go.AddComponent<UILocationButton>();
                row.textName = UI.Text("Name", go.transform);
                row.textTimeBonus = UI.Text("Time Bonus", go.transform);
                row.textExpBoost = UI.Text("Exp Boost", go.transform);
                row.textCost = UI.Text("Cost", go.transform);
                row.panelLocked = UI.Text("Locked", go.transform, "Locked").gameObject;
                row.panelSelected = UI.Text("Selected", go.transform, "Selected").gameObject;
                row.buttonBuy = UI.Button("Buy", go.transform, row, "ButtonBuy");
                row.buttonSelect = UI.Button("Select", go.transform, row, "ButtonSelect");
            }).GetComponent<UILocationButton>();
        }
        #endregion

        #region Shop and settings
        /// <summary>
        /// Builds the inactive shop with UIUpgrades and UIUnlockables on one object, three tab
        /// buttons and three panels. The upgrade panel holds fixed rows. The character and location
        /// panels build their rows at run time from the given containers and row prefabs. The Close
        /// button calls UIUpgrades, not the tab controller.
        /// </summary>
        static GameObject Shop(Transform ui, Transform characters, Transform locations)
        {
            GameObject shop = UI.Node("Shop", ui, false);
            UIUpgrades upgrades = shop.AddComponent<UIUpgrades>();
            UIUnlockables tabs = shop.AddComponent<UIUnlockables>();
            tabs.buttonUpgrades = Tab(shop.transform, "Upgrades Tab", tabs, "ButtonUpgrades", UIUnlockables.Panels.Upgrades);
            tabs.buttonCharacters = Tab(shop.transform, "Characters Tab", tabs, "ButtonCharacters", UIUnlockables.Panels.Characters);
            tabs.buttonLocations = Tab(shop.transform, "Locations Tab", tabs, "ButtonLocations", UIUnlockables.Panels.Locations);

            tabs.panelUpgrades = UI.Node("Upgrades Panel", shop.transform);
            // The four upgrade rows are added in this order. Three allow 100 levels and crit
            // chance allows 5, and each has stat value 1.
            upgrades.upgrades.Add(UpgradeRow(tabs.panelUpgrades.transform, UpgradeTypes.Time, 100, 1));
            upgrades.upgrades.Add(UpgradeRow(tabs.panelUpgrades.transform, UpgradeTypes.PowerLevel, 100, 1));
            upgrades.upgrades.Add(UpgradeRow(tabs.panelUpgrades.transform, UpgradeTypes.LevelUp, 100, 1));
            upgrades.upgrades.Add(UpgradeRow(tabs.panelUpgrades.transform, UpgradeTypes.CritChance, 5, 1));

            tabs.panelCharacters = UI.Node("Characters Panel", shop.transform);
            UICharacterSelection characterSelection = tabs.panelCharacters.AddComponent<UICharacterSelection>();
            characterSelection.buttonPrefab = CharacterRowPrefab();
            // The Characters container under the data manager serves as this list's database.
            characterSelection.characterDatabase = characters;
            characterSelection.scrollRect = tabs.panelCharacters.AddComponent<ScrollRect>();
            // Rows built at run time go under this list node, which sits inside the scrolling
            // panel.
            characterSelection.buttonListTransform = UI.Node("Character List", tabs.panelCharacters.transform).transform;

            tabs.panelLocations = UI.Node("Locations Panel", shop.transform);
            UILocationSelection locationSelection = tabs.panelLocations.AddComponent<UILocationSelection>();
            locationSelection.buttonPrefab = LocationRowPrefab();
            locationSelection.locationDatabase = locations;
            locationSelection.scrollRect = tabs.panelLocations.AddComponent<ScrollRect>();
            locationSelection.buttonListTransform = UI.Node("Location List", tabs.panelLocations.transform).transform;

            UI.Button("Close", shop.transform, upgrades, "ButtonClose");
            return shop;
        }

        /// <summary>
        /// Makes a tab: a button that calls the given parameterless method on the tab controller,
        /// plus a UIUnlockablesButton that names the panel it opens. The selected state shows
        /// "(open)", and the unselected state is an empty node that UI.Show does not print.
        /// </summary>
        static UIUnlockablesButton Tab(Transform parent, string name, UIUnlockables tabs, string method, UIUnlockables.Panels panel)
        {
            GameObject go = UI.Button(name, parent, tabs, method);
            UIUnlockablesButton tab = go.AddComponent<UIUnlockablesButton>();
            tab.activatePanel = panel;
            tab.selected = UI.Text("Selected", go.transform, "(open)").gameObject;
            tab.unselected = UI.Node("Unselected", go.transform);
            return tab;
        }

        static Upgrade UpgradeRow(Transform parent, UpgradeTypes type, long maxLevel, long statValue)
        {
            // The node name comes from the enum value, e.g. "CritChance Upgrade".
            GameObject go = UI.Node(type + " Upgrade", parent);
            Upgrade upgrade = go.AddComponent<Upgrade>();
            upgrade.upgradeType = type;
            upgrade.maxLevel = maxLevel;
            upgrade.statValue = statValue;
            upgrade.textUpgradeName = UI.Text("Name", go.transform);
            upgrade.textUpgradeLevel = UI.Text("Level", go.transform);
            upgrade.textUpgradeResult = UI.Text("Effect", go.transform);
            upgrade.textUpgradeCost = UI.Text("Cost", go.transform);
            // Buy calls the Upgrade's own Buy method, so each row buys only its own upgrade.
            upgrade.buttonBuy = UI.Button("Buy", go.transform, upgrade, "Buy");
            return upgrade;
        }

        /// <summary>
        /// Builds the inactive settings menu: resolution, quality and frame-rate button groups on
        /// UISettingsGraphics, plus two volume sliders.
        /// </summary>
        static GameObject SettingsMenu(Transform ui)
        {
            GameObject settings = UI.Node("Settings", ui, false);
            UISettingsGraphics graphics = settings.AddComponent<UISettingsGraphics>();
            graphics.resolutionButtons = UI.Node("Resolution", settings.transform).transform;
            // Each resolution button passes its width as a float argument, which PersistentCall
            // converts back to the parameter type, so 1080 reaches an int parameter as 1080.
            foreach (int width in new[] { 480, 720, 1080, 1440, 2160 })
            {
                SettingButton(graphics.resolutionButtons, "Resolution " + width, graphics, "ButtonResolution", width);
            }
            graphics.qualityButtons = UI.Node("Quality", settings.transform).transform;
            // There is one quality button per entry of QualitySettings.names. Each passes its
            // index, and its title shows the level's name.
            for (int level = 0; level < QualitySettings.names.Length; level++)
            {
                SettingButton(graphics.qualityButtons, "Quality " + QualitySettings.names[level], graphics, "ButtonQuality", level).SetButtonText(QualitySettings.names[level]);
            }
            graphics.fpsButtons = UI.Node("Frame Rate", settings.transform).transform;
            foreach (int fps in new[] { 30, 60 })
            {
                SettingButton(graphics.fpsButtons, "FPS " + fps, graphics, "ButtonFrameRate", fps).SetButtonText(fps + " FPS");
            }
            ExampleAudioSettingController audio = settings.AddComponent<ExampleAudioSettingController>();
            // Slider calls carry no argument, so SetMusicVolume and SetSFXVolume are looked up as
            // parameterless methods.
            audio.musicVolumeSlider = UI.Slider("Music Volume", settings.transform, audio, "SetMusicVolume");
            audio.SFXVolumeSlider = UI.Slider("SFX Volume", settings.transform, audio, "SetSFXVolume");
            UI.Button("Done", settings.transform, graphics, "ButtonDone");
            return settings;
        }

        /// <summary>
        /// Makes a button whose click passes value; the int converts implicitly to the float
        /// overload of UI.Button. It also adds an ExampleSettingButton holding the same value,
        /// green as its selected color and a Title text. UI.Show marks a button "(selected)"
        /// whenever its Image color is not white.
        /// </summary>
        static ExampleSettingButton SettingButton(Transform parent, string name, Object target, string method, int value)
        {
            ExampleSettingButton button = UI.Button(name, parent, target, method, value).AddComponent<ExampleSettingButton>();
            button.intValue = value;
            button.selectedColor = Color.green;
            button.buttonTitle = UI.Text("Title", button.transform);
            return button;
        }
        #endregion
    }
}
