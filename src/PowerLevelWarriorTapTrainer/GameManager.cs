/*
 * Central scene singleton: other classes reach the stage controller, data manager, effects and
 * constants through GameManager.instance. Awake builds a menu state machine keyed by MenuStates
 * names, gathers the panels, initialises the stage and data managers and spawns the active
 * character and location. Update drives the machine only after that setup. Each menu state opens
 * its own panel on enter and closes all panels on exit. The main menu and game states also set
 * CameraSystem's state, and the game state starts a StageController round. SpawnCharacter and
 * SpawnLocation clone a template found under the data manager by ID, falling back to a fixed
 * default.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class GameManager : MonoBehaviour
    {
        bool isInit = false;
        public static GameManager instance;

        [Title("State Machine")] 
        public MenuStates targetState;
        public StateMachine stateMachine;

        [Title("Other Managers and Controllers")] 
        public StageController stageController;
        public DataManager dataManager;
        public EffectsManager soundManager;
        public Constants dataConstants;

        public GameObject UIMainMenu, UIStatOverlayGo, UIPlayerHub, UIGameOver, UIUpgrades, UISettings;

        List<GameObject> menus;


        void Awake()
        {
            // A second GameManager destroys its own GameObject and skips all setup below.
            if(!instance)
            {
                instance = this;
            }
            else
            {
                Destroy(gameObject);
                return;
            }

            stateMachine = new StateMachine();
            stateMachine.AddState(MenuStates.MainMenu.ToString(), this.MainMenu_Update, this.MainMenu_Enter, this.MainMenu_Exit);

            stateMachine.AddState(MenuStates.Upgrades.ToString(), this.Upgrades_Update, this.Upgrades_Enter, this.Upgrades_Exit);
            stateMachine.AddState(MenuStates.Settings.ToString(), this.Settings_Update, this.Settings_Enter, this.Settings_Exit);
            stateMachine.AddState(MenuStates.Game.ToString(), this.Game_Update, this.Game_Enter, this.Game_Exit);

            targetState = MenuStates.MainMenu;

            // Making sure we always have all the menus in the list, so we can iterate and turn them off in one single function
            menus = new List<GameObject>();
            // UIStatOverlayGo and UIGameOver are not added, so CloseAllMenus leaves them alone;
            // the main menu, game and game-over states switch them directly.
            menus.Add(UIMainMenu);
            menus.Add(UIPlayerHub);
            menus.Add(UIUpgrades);
            menus.Add(UISettings);

            CloseAllMenus();

            // Spawning comes after both Init calls because the spawn methods read the data
            // manager's active IDs and objects.
            stageController.Init();
            dataManager.Init();

            SpawnCharacter();
            SpawnLocation();

            // Update checks this flag, so the state machine never runs before setup has finished.
            isInit = true;
        }

        public void SpawnCharacter()
        {
            //Destroying the active character so that it can be respawned in the same place
            if (dataManager.activeCharacter)
            {
                Destroy(dataManager.activeCharacter.gameObject);
            }

            if (dataManager.transform.childCount > 0)
            {
                // Only the first child named Characters is searched, and the loop stops there
                // whether or not an ID matched; each of its children must carry a Character
                // component.
                foreach (Transform trans in dataManager.transform)
                {
                    if (trans.transform.name == "Characters")
                    {
                        if (trans.childCount > 0)
                        {
                            bool hasFound = false;
                            foreach (Transform characterTrans in trans.transform)
                            {
                                Character characterRef = characterTrans.GetComponent<Character>();

                                if (characterRef.mainData.id == dataManager.activeCharacterID)
                                {
                                    dataManager.activeCharacter = characterRef.Spawn();
                                    hasFound = true;
                                    break;
                                }
                            }

                            // No template matched the saved ID, so it is replaced by a fixed
                            // default and the method calls itself to search again.
                            if (!hasFound)
                            {
                                dataManager.activeCharacterID = "Rizotto (PLW1)";
                                SpawnCharacter();
                            }
                        }

                        break;
                    }
                }
            }
        }

        public void SpawnLocation()
        {
            // Same pattern as SpawnCharacter, using the Locations child; spawning a location also
            // applies its skybox and fog.
            if (dataManager.activeLocation)
            {
                Destroy(dataManager.activeLocation.gameObject);
            }

            if (dataManager.transform.childCount > 0)
            {
                foreach (Transform trans in dataManager.transform)
                {
                    if (trans.transform.name == "Locations")
                    {
                        if (trans.childCount > 0)
                        {
                            bool hasFound = false;
                            foreach (Transform locationTrans in trans.transform)
                            {
                                Location locationRef = locationTrans.GetComponent<Location>();

                                if (locationRef.mainData.id == dataManager.activeLocationID)
                                {
                                    dataManager.activeLocation = locationRef.Spawn();
                                    hasFound = true;
                                    break;
                                }
                            }

                            if (!hasFound)
                            {
                                dataManager.activeLocationID = "Green Fields Day";
                                SpawnLocation();
                            }
                        }

                        break;
                    }
                }
            }
        }

        public void CloseAllMenus()
        {
            foreach(GameObject menu in menus)
            {
                menu.SetActive(false);
            }
        }

        void Update()
        {
            if (isInit)
            {
                stateMachine.TargetState(targetState.ToString());
                stateMachine.StateUpdate();
            }
        }

        #region Main Menu
        public void MainMenu_Enter()
        {
            UIMainMenu.SetActive(true);
            // The stat overlay is shown here and hidden in Game_Enter, outside the menus list.
            UIStatOverlayGo.SetActive(true);
            UIStatOverlay.instance.RefreshUI();

            Analytics.instance.Analyze();
            UIGameOver.SetActive(false);

            CameraSystem.instance.targetState = CameraSystem.CameraStates.End;
        }

        public void MainMenu_Update()
        {
        }

        public void MainMenu_Exit()
        {
            // Every exit closes all four panels, so the next state's enter shows only its own.
            CloseAllMenus();
        }
        #endregion

        #region Game
        public void Game_Enter()
        {
            UIStatOverlayGo.SetActive(false);

            UIPlayerHub.SetActive(true);
            // StageController advances its machine only while this menu state is Game, so its
            // round starts from here.
            stageController.targetState = GameStates.Start;

            Analytics.instance.Analyze();

            MusicManager.instance.PlayRandom();

            // Changing camera state
            CameraSystem.instance.targetState = CameraSystem.CameraStates.Start;
        }

        public void Game_Update()
        {
        }

        public void Game_Exit()
        {
            CloseAllMenus();
        }
        #endregion

        #region Upgrades
        public void Upgrades_Enter()
        {
            Analytics.instance.Analyze();
            UIUpgrades.SetActive(true);
        }

        public void Upgrades_Update()
        {
        }

        public void Upgrades_Exit()
        {
            CloseAllMenus();
        }
        #endregion

        #region Settings
        public void Settings_Enter()
        {
            Analytics.instance.Analyze();
            UISettings.SetActive(true);
        }

        public void Settings_Update()
        {
        }

        public void Settings_Exit()
        {
            CloseAllMenus();
        }
        #endregion
    }
}
