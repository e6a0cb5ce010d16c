/*
 * Tab controller for the upgrades, characters and locations panels. RefreshUI turns every panel
 * off and gives every tab button its unselected look, then enables the panel and tab for
 * activePanel; Start opens on Upgrades. Each button handler takes the target panel from that tab
 * button's own activatePanel field and redraws only when it differs from the current one.
 */
using TelviRio;
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class UIUnlockables : MonoBehaviour
    {
        public enum Panels { Upgrades, Characters, Locations };
        public static UIUnlockables instance;
        public Panels activePanel;
        public UIUnlockablesButton buttonUpgrades;
        public UIUnlockablesButton buttonCharacters;
        public UIUnlockablesButton buttonLocations;
        public GameObject panelUpgrades;
        public GameObject panelCharacters;
        public GameObject panelLocations;

        

        // Start is called before the first frame update
        void Start()
        {
            if (!instance)
            {
                instance = this;
            }
            activePanel = Panels.Upgrades;
            RefreshUI();
        }

        public void RefreshUI()
        {
            buttonUpgrades.Unselect();
            buttonCharacters.Unselect();
            buttonLocations.Unselect();
            panelUpgrades.SetActive(false);
            panelCharacters.SetActive(false);
            panelLocations.SetActive(false);
            // Switching all three off first means at most one panel is visible after any refresh.
            switch (activePanel)
            {
                case Panels.Upgrades:
                    panelUpgrades.SetActive(true);
                    buttonUpgrades.Select();
                    break;
                case Panels.Characters:
                    panelCharacters.SetActive(true);
                    buttonCharacters.Select();
                    break;
                case Panels.Locations:
                    panelLocations.SetActive(true);
                    buttonLocations.Select();
                    break;
            }
        }

        public void ButtonUpgrades()
        {
            // The target comes from the button's inspector setting, so a tab wired to another
            // Panels value opens that panel instead; pressing the active tab does nothing.
            if (activePanel != buttonUpgrades.activatePanel)
            {
                activePanel = buttonUpgrades.activatePanel;
                RefreshUI();
            }
        }

        public void ButtonCharacters()
        {
            if (activePanel != buttonCharacters.activatePanel)
            {
                activePanel = buttonCharacters.activatePanel;
                RefreshUI();
            }
        }

        public void ButtonLocations()
        {
            if (activePanel != buttonLocations.activatePanel)
            {
                activePanel = buttonLocations.activatePanel;
                RefreshUI();
            }
        }
    }
}
