/*
 * Drives the end-of-run results screen as a two-state machine. On enable it copies level, score
 * and the stored highscore from the GameManager and targets Start. The Start state counts the
 * power level, then level, then AP up from zero across frames, revealing each stat as the one
 * before it finishes. It records a new highscore, lists unlocked characters, then targets End.
 * Entering End adds the AP and score-based reward currency, rebuilds the reward video buttons,
 * saves, and then shows the OK button, whose handler returns to the main menu.
 */
using System.Collections.Generic;
using TelviRio;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class UIGameOver : MonoBehaviour
    {
        public enum GameOverStates
        {
            Start,
            End
        }

        [TitleAttribute("State Machine")]
        public GameOverStates targetState;
        public StateMachine stateMachine;

        [TitleAttribute("Setup")]
        public GameObject powerLevelStat;
        public GameObject highscoreIcon;
        public GameObject levelStat;
        public GameObject APStat;
        public GameObject APStatGraphic;
        public GameObject unlockables;
        public GameObject buttonOk;
        public UIStatusBar powerLevelHighscoreBar;
        public UIStatusBar powerLevelNormalBar;
        public UIStatusBar levelCurrentBar;
        public Text textAP;
        public Text textUnlockables;

        [TitleAttribute("Status")]
        public float level;
        public float scorePowerLevel;
        public float highscorePowerLevel;
        public float AP;
        private float powerLevelLerp;
        private float levelLerp;
        private float APLerp;

        public void Start()
        {
            stateMachine = new StateMachine();
            // Each state is registered under its enum name, the same string Update passes to
            // TargetState, so the two must stay in step.
            stateMachine.AddState(GameOverStates.Start.ToString(), StartState_Update, StartState_Enter, StartState_Exit);  
            stateMachine.AddState(GameOverStates.End.ToString(), EndState_Update, EndState_Enter, EndState_Exit);            
        }

        public void OnEnable()
        {
            SetStats();
            // On first activation Unity calls OnEnable before Start, so only the target is set
            // here; the machine exists by the first Update.
            targetState = GameOverStates.Start;
        }

        // Update is called once per frame
        void Update()
        {
            stateMachine.TargetState(targetState.ToString());
            stateMachine.StateUpdate();
        }

        public void SetStats()
        {
            level = GameManager.instance.stageController.levelUpSystem.level;
            scorePowerLevel = GameManager.instance.stageController.scorePowerLevel;
            // Read before the Start state may overwrite it, so highscorePowerLevel keeps the
            // previous best for the highscore bar.
            highscorePowerLevel = GameManager.instance.dataManager.scoreData.highscore;
            AP = GameManager.instance.stageController.levelUpSystem.level;
        }

        public void TriggerUIAnimation()
        {

        }

        /// <summary>
        /// Leaving works by setting the GameManager's target state; an interstitial ad and music
        /// track 0 are started alongside.
        /// </summary>
        public void ButtonOk()
        {
            GameManager.instance.targetState = MenuStates.MainMenu;
            AdsController.InterstitialShow();
            MusicManager.instance.PlayTrack(0);
        }

        private void StartState_Enter()
        {
            powerLevelStat.SetActive(false);
            highscoreIcon.SetActive(false);
            levelStat.SetActive(false);
            APStat.SetActive(false);
            APStatGraphic.SetActive(false);
            unlockables.SetActive(false);
            buttonOk.SetActive(false);
            powerLevelLerp = 0.0f;
            levelLerp = 0.0f;
            APLerp = 0.0f;
            powerLevelNormalBar.UpdateStatusBar("" + StringDataParsers.FormatByThousand((long)powerLevelLerp), 0.0f);
            powerLevelHighscoreBar.UpdateStatusBar("", 0.0f);
            levelCurrentBar.UpdateStatusBar("", 0.0f);
            textAP.text = "0";
            textUnlockables.text = string.Empty;
            // Unlocking runs on entry, before the count-up ends and reads UnlockedCharacterList,
            // so characters earned at this level appear in that list.
            GameManager.instance.dataManager.UnlockCharacters((long)level);

        }

        private void StartState_Update()
        {
            // Fraction of the score shown so far; a zero score shows an empty bar.
            float powerLevelPoint = scorePowerLevel > 0 ? powerLevelLerp / scorePowerLevel : 0f;
            // Growing by 75% of the target per second makes each counter finish in about 1.33 s
            // whatever its size; for example, a score of 8,000 climbs 6,000 per second.
            float powerLevelSpeedMod = (scorePowerLevel * 0.75f) * Time.deltaTime;
            if (powerLevelLerp < scorePowerLevel)
            {
                powerLevelStat.SetActive(true);
                powerLevelLerp += powerLevelSpeedMod;
            }
            else
            {
                powerLevelLerp = scorePowerLevel;
                // Once this passes, the stored highscore equals the score, so the assignment and
                // leaderboard submit happen on one frame only.
                if ((long)scorePowerLevel > GameManager.instance.dataManager.scoreData.highscore)
                {
                    GameManager.instance.dataManager.scoreData.highscore = (long)scorePowerLevel;
                    GooglePlay.UpdateScore("LEADERBOARD_ID_PLACEHOLDER", GameManager.instance.dataManager.scoreData.highscore);
                    highscoreIcon.SetActive(true);
                }
                levelStat.SetActive(true);
                // Level starts counting only after the power level finishes, and AP waits for
                // level in the same way; a zero target goes straight to the else branch on its
                // first frame.
                if (levelLerp < level)
                {
                    levelLerp += (level * 0.75f) * Time.deltaTime;
                }
                else
                {
                    levelLerp = level;
                    APStat.SetActive(true);
                    APStatGraphic.SetActive(true);
                    if (APLerp < AP)
                    {
                        APLerp += (AP * 0.75f) * Time.deltaTime;
                    }
                    else
                    {
                        APLerp = AP;
                        List<string> unlockedCharacterList = GameManager.instance.dataManager.UnlockedCharacterList();
                        if (unlockedCharacterList.Count > 0)
                        {
                            unlockables.SetActive(true);
                            int tempCount = 0;
                            foreach(string characterName in unlockedCharacterList)
                            {
                                // The first name replaces the text cleared on entry and later
                                // names are appended with commas, giving for example A, B, C.
                                if(tempCount == 0)
                                {
                                    textUnlockables.text = characterName;
                                }
                                else
                                {
                                    textUnlockables.text += ", " + characterName;
                                }
                                tempCount++;
                            }
                        }
                        targetState = GameOverStates.End;
                    }
                }
            }
            // The level bar fills against the maximum level from dataConstants, not against this
            // run's level.
            float levelPoint = levelLerp / GameManager.instance.dataConstants.maxLevel;
            powerLevelNormalBar.UpdateStatusBar("" + StringDataParsers.FormatByThousand((long)powerLevelLerp), powerLevelPoint);
            // The highscore bar follows the counter only while it is below the old best. With an
            // old best of 500 and a score of 800, it freezes just under 0.625.
            if (powerLevelLerp < highscorePowerLevel)
                powerLevelHighscoreBar.UpdateStatusBar("", powerLevelPoint);
            levelCurrentBar.UpdateStatusBar("" + (long)levelLerp, levelPoint);
            textAP.text = "" + StringDataParsers.FormatByThousand((long)APLerp);
        }

        private void StartState_Exit()
        {
            
        }

        private void EndState_Enter()
        {
            // AP goes both to spendable currency and to the reward pool that the reward video
            // buttons draw from.
            GameManager.instance.dataManager.consumableData.currency += (long)AP;
            GameManager.instance.dataManager.rewardData.currency += (long)AP;
            Debug.LogError("Old Reward Currency Pool: " + GameManager.instance.dataManager.rewardData.currency);
            long remainingScore = (long)scorePowerLevel;
            // Each full 10,000,000 of score adds rewardActionGain once: 25,000,000 adds it twice
            // and the remaining 5,000,000 adds nothing.
            while (remainingScore >= 10000000)
            {
                GameManager.instance.dataManager.rewardData.currency += GameManager.instance.dataConstants.rewardActionGain;
                remainingScore -= 10000000;
                Debug.LogError("New Reward Currency Pool: " + GameManager.instance.dataManager.rewardData.currency);
            }
            // The pool has just changed, so the reward buttons are rebuilt before saving, and OK
            // appears only after the save call.
            UIRewardVideoController.instance.RefreshRewards();
            GameManager.instance.dataManager.SaveData();
            buttonOk.SetActive(true);
        }

        private void EndState_Update()
        {
            
        }

        private void EndState_Exit()
        {
            
        }
    }
}
