/*
 * Persistent stat overlay. The game time label updates every frame, while the AP and highscore
 * labels change only when RefreshUI is called, as the location purchase and reward video code do
 * after changing currency.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace PowerLevelWarriorTapTrainer
{
    public class UIStatOverlay : MonoBehaviour
    {
        public static UIStatOverlay instance;

        [TitleAttribute("Setup")]
        public Text textAP;
        public Text textHighscore;
        public Text textGameTime;

        private void Awake()
        {
            // Set in Awake, before any Start runs, so callers can reach instance early; the first
            // instance wins.
            if(!instance)
            {
                instance = this;
            }
        }

        private void Update()
        {
            textGameTime.text = Analytics.ParseToTime(GameManager.instance.dataManager.gameTime);
        }

        public void RefreshUI()
        {
            textAP.text = "" + StringDataParsers.FormatByThousand(GameManager.instance.dataManager.consumableData.currency);
            textHighscore.text = "" + StringDataParsers.FormatByThousand(GameManager.instance.dataManager.scoreData.highscore);
        }

        public void ButtonQuit()
        {
            UIBasicFunctionsGlobal.QuitApplication();
        }
    }
}
