/*
 * Runs one round of play through a state machine keyed by GameStates names: a Start countdown, a
 * Playing phase with a round timer, then GameOver. Update reads taps and advances the machine only
 * while GameManager is in the Game menu state. Entering Start resets the character's
 * transformation and reloads round stats. Each tap while Playing adds power and experience and
 * makes the skin power up, and each Playing frame turns power into the displayed score.
 * CharacterSkin reads targetState, time and scorePowerLevel from here.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class StageController : MonoBehaviour
    {
        [Title("State Machine")] public GameStates targetState;
        public StateMachine stateMachine;

        [Title("Status")] public float timeToStart = 3;

        [Title("Player Stats")] public LevelUpSystem levelUpSystem; 


        [Space(10)] public long powerlevel;
        public long scorePowerLevel;
        public long expGain;

        public float scorePowerLevelLerp = 0;

        [Space(10)] public float time;

        public long startingPowerLevel;

        public long powerUpSpeed;

        public void Init()
        {
            // State machine registry
            stateMachine = new StateMachine();
            stateMachine.AddState(GameStates.Start.ToString(), this.GameStart_Update, this.GameStart_Enter, this.GameStart_Exit);
            stateMachine.AddState(GameStates.Playing.ToString(), this.GamePlaying_Update, this.GamePlaying_Enter, this.GamePlaying_Exit);
            stateMachine.AddState(GameStates.GameOver.ToString(), this.GameOver_Update, this.GameOver_Enter, this.GameOver_Exit);

            // Setting the active state to begin with the game start

            targetState = GameStates.Start;
        }

        public void Update()
        {
            if(GameManager.instance.targetState == MenuStates.Game)
            {
                if (Input.GetMouseButtonDown(0))
                { 
                    // The tap is handled before the state machine update, so it sees the state set
                    // on the previous frame.
                    TriggerTap(); 
                }

                stateMachine.TargetState(targetState.ToString());
                stateMachine.StateUpdate();
            }
        }

        public void RestartStats()
        {
            time = GameManager.instance.dataManager.GetTimeStat();
            startingPowerLevel = GameManager.instance.dataManager.GetStartingPowerLevelStat();
            powerUpSpeed = GameManager.instance.dataManager.GetPowerUpSpeedStat();

            timeToStart = GameManager.instance.dataConstants.timeToStart;

            powerlevel = startingPowerLevel;
            // The smoothed score restarts at the starting power level instead of gliding from the
            // last round's value.
            scorePowerLevelLerp = powerlevel;
            expGain = 0;

            levelUpSystem = new LevelUpSystem(
                GameManager.instance.dataConstants.maxLevel,
                GameManager.instance.dataConstants.startingExpToLevelUp,
                GameManager.instance.dataConstants.expToLevelUpExponent,
                GameManager.instance.dataConstants.expToLevelUpMultiplier);
        }

        public void TriggerTap()
        {
            if (targetState == GameStates.Playing)
            {
                // The boost chance stat is truncated to int first; one result boosts both power
                // and experience gain by 15%.
                bool isBoosted = DataCheckers.GetChance(
                    (int)GameManager.instance.dataManager.GetBoostChanceStat(), 100);

                // Gain is powerUpSpeed × (1 + level / maxLevel) × the transformation's speed
                // multiplier. Speed 10 at level 5 of 100 with multiplier 1 gives 10.5, and a boost
                // makes it 12.075. The casts truncate, so 12 is added and shown.
                float powerUpGain = powerUpSpeed * 
                    (1.0f + (float)levelUpSystem.level / (float)GameManager.instance.dataConstants.maxLevel) * 
                    GameManager.instance.dataManager.activeCharacter.characterPrefab.activeTransformation.powerUpSpeedMultiplier;

                if (isBoosted) { powerUpGain *= 1.15f; }

                powerlevel += (long)powerUpGain;  // This will marginally increase the power level for every tap according to the power up speed stat

                float expGained = GameManager.instance.dataManager.GetLevelUpSpeedStat();

                // Checking for critical tap
                if (isBoosted) { expGained *= 1.15f; }

                // Gaining exp
                levelUpSystem.exp += (long)expGained;

                // Letting character skin know to power up
                if (GameManager.instance.dataManager.activeCharacter)
                {
                    GameManager.instance.dataManager.activeCharacter.characterPrefab.InputPowerUp();
                }

                // Instantiating battle text
                Vector3 WorldPosition;
                Camera cameraReference = Camera.main;
                // Places the floating text at the tap point on the main camera's near clip plane.
                WorldPosition = cameraReference.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, cameraReference.nearClipPlane));

                UIFloatingCanvasManager.instance.TriggerBattleDamage(WorldPosition, UIFloatingCanvasManager.instance.UIBattleTextPrefab, "+" + StringDataParsers.FormatByThousand((long)powerUpGain), isBoosted);
            }
        }

        #region Game Start State
        public void GameStart_Enter()
        {
            GameManager.instance.UIGameOver.SetActive(false);

            // Setting the character transformation level to zero since it starts the game at level zero transformation
            GameManager.instance.dataManager.activeCharacter.characterPrefab.targetTransformationLevel = 0;
            GameManager.instance.dataManager.activeCharacter.characterPrefab.SetTransformation(0);

            // RestartStats also sets the countdown read by GameStart_Update.
            RestartStats();
            Analytics.instance.Analyze();

            // Refreshing the ads and trying to get it ready for the next stage
            if (!AdsController.isInterstitialReady)
            {
                AdsController.InterstitialFetch(null);
            }

            AdsController.IncrementInterstitialTurn();
        }

        public void GameStart_Update()
        {
            if(timeToStart > 0)
            {
                timeToStart -= Time.deltaTime;
            }
            else
            {
                timeToStart = 0;
                targetState = GameStates.Playing;
            }
        }

        public void GameStart_Exit()
        {
        }
        #endregion

        #region Game Playing State
        public void GamePlaying_Enter()
        {
            // Changing the camera state
            CameraSystem.instance.targetState = CameraSystem.CameraStates.Update;
            Analytics.instance.Analyze();
        }

        public void GamePlaying_Update()
        {
            // Once time runs out it is held at 0; CharacterSkin also checks time <= 0 to leave its
            // power-up.
            if(time > 0)
            {
                time -= Time.deltaTime;
            }
            else
            {
                time = 0;
                targetState = GameStates.GameOver;
            }

            levelUpSystem.Update(null);

            scorePowerLevel = (long)(powerlevel * GameManager.instance.dataManager.activeCharacter.characterPrefab.activeTransformation.powerLevelMultiplier);
            // The lerp factor is 5 × deltaTime, about 0.083 at 60 fps, so each frame closes
            // roughly 8% of the gap: from 0 toward 1000 the first frame gives about 83.
            scorePowerLevelLerp = Mathf.Lerp(scorePowerLevelLerp, scorePowerLevel, 5f * Time.deltaTime);
        }

        public void GamePlaying_Exit()
        {
        }
        #endregion

        #region Game Over State
        public void GameOver_Enter()
        {
            // This hides the player hub; the game-over panel is outside the menus list, so it is
            // shown here and hidden again by GameStart_Enter.
            GameManager.instance.CloseAllMenus();
            GameManager.instance.UIGameOver.SetActive(true);

            Analytics.instance.Analyze();
        }

        public void GameOver_Update()
        {
        }

        public void GameOver_Exit()
        {
        }
        #endregion
    }
}
