/*
 * Graphics settings screen with three groups of option buttons, for resolution, quality and frame
 * rate. Each child carries an ExampleSettingButton whose intValue is the setting it stands for.
 * Init hides resolution buttons that have no matching option. RefreshUI highlights, in each group,
 * the button matching the current width, quality level or frame rate. Each handler applies its
 * setting and then calls RefreshUI.
 */
using UnityEngine;
using UnityEngine.UI;
using static TelviRio.Settings;

namespace PowerLevelWarriorTapTrainer
{
    public class UISettingsGraphics : MonoBehaviour
    {
        // UI Source
        public Transform resolutionButtons;
        public Transform qualityButtons;
        public Transform fpsButtons;

        // Start is called before the first frame update
        void Start()
        {
            Init();
        }

        private void Init()
        {

            // A resolution button stays visible only if its intValue equals some option's
            // resolutionValue, and then takes that option's ID as its label.
            foreach (Transform temp in resolutionButtons)
            {
                ExampleSettingButton button = temp.GetComponent<ExampleSettingButton>();
                button.gameObject.SetActive(false);
                foreach (Resoulution.ResolutionOption option in Resoulution.resolutionOptions)
                {
                    if(button.intValue == option.resolutionValue)
                    {
                        button.gameObject.SetActive(true);
                        button.SetButtonText(option.ID);
                    }
                }
            }

            RefreshUI();
        }

        public void RefreshUI()
        {
            foreach (Transform temp in resolutionButtons)
            {
                ExampleSettingButton button = temp.GetComponent<ExampleSettingButton>();
                button.Selected(false);
                // Resolution buttons are matched against the screen width, so their intValue must
                // hold a width for the highlight to appear.
                if (button.intValue == Resoulution.currentScreenWidth)
                {
                    button.Selected(true);
                }
            }

            foreach (Transform temp in qualityButtons)
            {
                ExampleSettingButton button = temp.GetComponent<ExampleSettingButton>();
                button.Selected(false);
                if (button.intValue == Quality.GetLevel())
                {
                    button.Selected(true);
                }
            }

            foreach (Transform temp in fpsButtons)
            {
                ExampleSettingButton button = temp.GetComponent<ExampleSettingButton>();
                button.Selected(false);
                if (button.intValue == FrameRate.currenFrameRate)
                {
                    button.Selected(true);
                }
            }
        }

        public void ButtonResolution(int resolution)
        {
            Resoulution.ResizeByWidth(resolution);
            // Resolution is saved explicitly here; the quality and frame rate handlers make no
            // save call in this class.
            Resoulution.SaveResolutionData();
            RefreshUI();
        }

        public void ButtonQuality(int index)
        {
            Quality.SetLevel(index);
            RefreshUI();
        }

        public void ButtonFrameRate(int targetFrameRate)
        {
            FrameRate.TargetFPS(targetFrameRate);
            RefreshUI();
        }

        public void ButtonDone()
        {
            GameManager.instance.targetState = MenuStates.MainMenu;
        }
    }

}
