/*
 * In-game HUD that polls GameManager.instance.stageController every frame for the experience
 * fraction, whole seconds left, level and the counting score, and runs the pre-start countdown.
 * Its tap button forwards to TriggerTap.
 */
using TelviRio;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class UIPlayerHub : MonoBehaviour
    {
        [TitleAttribute("Setup")]
        public UIStatusBar expBar;
        public Text textLevel;
        public Text textTimeToStart;
        public Text textTimer;
        public Text textScore;

        private void OnEnable()
        {
            // Re-enabling shows the countdown again and restarts its animation, since Update hides
            // it once the countdown reaches zero.
            textTimeToStart.gameObject.SetActive(true);
            textTimeToStart.GetComponent<Animator>().SetTrigger("FallTimer");
        }

        private void Update()
        {
            float expPoint = (float)GameManager.instance.stageController.levelUpSystem.exp / (float)GameManager.instance.stageController.levelUpSystem.expToLevelUp;
            expBar.UpdateStatusBar("Lvl", expPoint);
            textTimer.text = "" + (int)GameManager.instance.stageController.time;
            textLevel.text = "" + StringDataParsers.FormatByThousand(GameManager.instance.stageController.levelUpSystem.level);
            textScore.text = "" + StringDataParsers.FormatByThousand((long)GameManager.instance.stageController.scorePowerLevelLerp);
            if (GameManager.instance.stageController.timeToStart > 0.0f)
            {
                textTimeToStart.text = "" + (int)GameManager.instance.stageController.timeToStart;
                // Under one second the number is replaced by Go!: 2.7 shows 2, 1.2 shows 1, and
                // 0.6 shows Go!.
                if (GameManager.instance.stageController.timeToStart < 1.0f)
                {
                    textTimeToStart.text = ("Go!");
                }
            }
            else
            {
                textTimeToStart.gameObject.SetActive(false);
            }
        }

        public void ButtonTap()
        {
            GameManager.instance.stageController.TriggerTap();
        }
    }
}
