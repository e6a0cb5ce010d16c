/*
 * Drives one shop upgrade that raises a single player stat chosen by upgradeType. RefreshCost
 * reads the stat's current level from player data, asks LevelUpSystem for the cost and decides
 * canBuy; RefreshUI then shows the stat and cost from those values, and Buy spends cost if canBuy
 * allows. Init must have created levelUpSystem before any of these run; Start does this only in
 * debug mode, otherwise another caller must. Buy relies on the cost and canBuy left by the last
 * RefreshCost.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using TelviRio;

namespace PowerLevelWarriorTapTrainer
{
    public class Upgrade : MonoBehaviour
    {
        private LevelUpSystem levelUpSystem;

        [TitleAttribute("Upgrade Visuals")]
        public Text textUpgradeName, textUpgradeResult, textUpgradeCost, textUpgradeLevel;
        public GameObject buttonBuy;

        [TitleAttribute("Stat Options")]
        public bool updateDebug;
        public UpgradeTypes upgradeType;
        public long statValue = 1;

        public long level;
        public long cost;

        public long baseCost = 1;
        public long maxLevel = 100;
        public float costExponent = 1.25f;
        public float costMultiplier = 1.5f;

        [TitleAttribute("Output Stats")]
        public bool canBuy = true;

        private void Start()
        {
            if(updateDebug) { Init(); }
        }

        private void Update()
        {
            // Debug mode recomputes the cost every frame from the level typed in the inspector,
            // clamped to maxLevel, without touching player data.
            if(updateDebug)
            {
                if(level >= maxLevel) { level = maxLevel; }
                levelUpSystem.level = level;
                levelUpSystem.Update();
                cost = levelUpSystem.expToLevelUp;
            } 
        }

        public void Init()
        {
            // The cost curve takes the inspector values at this moment, so later changes to them
            // need Init again to take effect.
            levelUpSystem = new LevelUpSystem(maxLevel, baseCost, costExponent, costMultiplier);
        }

        public void RefreshCost() // Refresh character stats from dataManager
        {
            // Update player stats
            switch (upgradeType)
            {
                // The enum names and player data fields differ: LevelUp reads powerUpSpeed and
                // CritChance reads boostChance.
                case UpgradeTypes.Time:
                    level = GameManager.instance.dataManager.playerData.time;
                    break;
                case UpgradeTypes.PowerLevel:
                    level = GameManager.instance.dataManager.playerData.powerLevel;
                    break;
                case UpgradeTypes.LevelUp:
                    level = GameManager.instance.dataManager.playerData.powerUpSpeed;
                    break;
                case UpgradeTypes.CritChance:
                    level = GameManager.instance.dataManager.playerData.boostChance;
                    break;
            }
            levelUpSystem.level = level;
            levelUpSystem.Update();
            
            // cost is the price of the next level as LevelUpSystem computes it for the current
            // level.
            cost = levelUpSystem.expToLevelUp;

            canBuy = false;
            // Affordability is decided only here; RefreshUI and Buy just read canBuy.
            if(GameManager.instance.dataManager.consumableData.currency >= cost) { canBuy = true; }
            // Set max limit
            if (level >= maxLevel)
            {
                // A stored level above the cap is written back clamped, e.g. with maxLevel 100 a
                // stored 103 becomes 100 in player data, and purchase is blocked whatever the
                // currency.
                level = maxLevel;
                switch (upgradeType)
                {
                    case UpgradeTypes.Time:
                        GameManager.instance.dataManager.playerData.time = level;
                        break;
                    case UpgradeTypes.PowerLevel:
                        GameManager.instance.dataManager.playerData.powerLevel = level;
                        break;
                    case UpgradeTypes.LevelUp:
                        GameManager.instance.dataManager.playerData.powerUpSpeed = level;
                        break;
                    case UpgradeTypes.CritChance:
                        GameManager.instance.dataManager.playerData.boostChance = level;
                        break;
                }
                

                canBuy = false; // Disable purchase
            }
           
        }

        public void RefreshUI() // Refresh UI text
        {     
            switch (upgradeType)
            {
                case UpgradeTypes.PowerLevel:
                    textUpgradeName.text = "Power Level";
                    textUpgradeResult.text = StringDataParsers.FormatByThousand(GameManager.instance.dataManager.GetStartingPowerLevelStat());
                    break;
                case UpgradeTypes.Time:
                    textUpgradeName.text = "Time";
                    textUpgradeResult.text = StringDataParsers.FormatByThousand(GameManager.instance.dataManager.GetTimeStat());
                    break;
                case UpgradeTypes.LevelUp:
                    textUpgradeName.text = "Level Up";
                    textUpgradeResult.text = "+" + StringDataParsers.FormatByThousand(GameManager.instance.dataManager.GetLevelUpSpeedStat()) + " XP/Tap";
                    break;
                case UpgradeTypes.CritChance:
                    textUpgradeName.text = "Boost Chance";
                    textUpgradeResult.text = StringDataParsers.FormatByThousand(GameManager.instance.dataManager.GetBoostChanceStat()) + "%";
                    break;
            }
            textUpgradeLevel.text = "" + level;
            textUpgradeCost.text = "x " + cost;
           
            // canBuy is false both when currency is short and at the cap, so the cost turns red
            // and the button hides in either case before the max check below overrides the colour.
            if(!canBuy) // currency < cost
            {
                textUpgradeCost.color = Color.red;
                buttonBuy.SetActive(false);
            }
            else
            {
                textUpgradeCost.color = Color.white;
                buttonBuy.SetActive(true);
            }

            // Set max limit
            if(levelUpSystem.level >= maxLevel) // max level reach
            {
                // The check uses levelUpSystem.level, set in RefreshCost before clamping, so it
                // reflects the stored level.
                textUpgradeLevel.text = level + " (Max)";
                textUpgradeCost.text = "x " + 0;
                textUpgradeCost.color = Color.green;
                buttonBuy.gameObject.SetActive(false);
            }
        }

        public void Buy()
        {
            if (canBuy)
            {
                // Buy upgrade
                switch (upgradeType)
                {
                    case UpgradeTypes.Time:
                        GameManager.instance.dataManager.playerData.time += statValue;
                        break;
                    case UpgradeTypes.PowerLevel:
                        GameManager.instance.dataManager.playerData.powerLevel += statValue;
                        break;
                    case UpgradeTypes.LevelUp:
                        GameManager.instance.dataManager.playerData.powerUpSpeed += statValue;
                        break;
                    case UpgradeTypes.CritChance:
                        GameManager.instance.dataManager.playerData.boostChance += statValue;
                        break;
                }
                GameManager.instance.dataManager.consumableData.currency -= cost; // Decrease amount of currency
                // The reward system gets the level the upgrade was bought at: with statValue 1,
                // stat level 4, cost 50 and currency 80, the stat becomes 5, currency 30 and
                // rewards grow by 4.
                GameManager.instance.dataManager.rewardData.currency += levelUpSystem.level; // Contribute to reward system
                UIUpgrades.instance.RefreshUpgrades();
                GameManager.instance.dataManager.SaveData(); // Save data instantly
            }
            // The overlay refreshes even when nothing was bought.
            UIStatOverlay.instance.RefreshUI();
        }
    }
}
