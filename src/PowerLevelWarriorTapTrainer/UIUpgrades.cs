/*
 * Upgrades screen. Every time it is enabled it calls Init on each listed Upgrade, then RefreshCost
 * and RefreshUI on each, so costs and visuals reflect current data on every visit. Closing returns
 * to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class UIUpgrades : MonoBehaviour
    {
        public static UIUpgrades instance;
        public List<Upgrade> upgrades;

        private void OnEnable()
        {
            if (!instance)
            {
                instance = this;
            }

            InitUpgrades();
            RefreshUpgrades();
        }

        public void InitUpgrades()
        {
            foreach (Upgrade upgrade in upgrades)
            {
                upgrade.Init();
            }
        }

        public void RefreshUpgrades()
        {
            foreach (Upgrade upgrade in upgrades)
            {
                upgrade.RefreshCost();
                upgrade.RefreshUI();
            }
        }

        public void ButtonClose()
        {
            GameManager.instance.targetState = MenuStates.MainMenu;
        }
    }

}
