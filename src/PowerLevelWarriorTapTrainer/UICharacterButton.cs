/*
 * Shows one character's level, power, boost chance and level-up cost in the selection list and
 * lets the player select it or buy a level. RefreshUI hides every button and panel first and then
 * turns on only those that fit the character's state, so it can be called repeatedly; after a
 * selection or level-up the whole list is refreshed through UICharacterSelection so the other
 * buttons update too.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class UICharacterButton : MonoBehaviour
    {
        public Character characterData;

        public Text textLevelToUnlock;
        public Text textName, textLevel, textPowerLevel, textBoostChance, textCost;
        public GameObject buttonBuy, buttonSelect, buttonLevelUp, panelLocked, panelUnlocked, panelSelected;

        public void Init(Character data)
        {
            characterData = data;
            RefreshUI();
        }

        public void RefreshUI()
        {
            textLevelToUnlock.text = "Level " + characterData.mainData.requiredToUnlock; 
            textName.text = characterData.mainData.id;
            textLevel.text = "" + StringDataParsers.FormatByThousand(characterData.levelUpSystem.level);
            // Shown power is the prefab's base power times the character level, e.g. 10 × 3 = 30
            // before formatting.
            textPowerLevel.text = "x " + StringDataParsers.FormatByThousand(characterData.characterPrefab.powerLevel * characterData.levelUpSystem.level);
            textBoostChance.text = "x " + StringDataParsers.FormatByThousand(characterData.characterPrefab.boostChance) ;
            textCost.text = "x " + StringDataParsers.FormatByThousand(characterData.levelUpSystem.expToLevelUp);

            buttonBuy.SetActive(false);
            buttonSelect.SetActive(false);
            buttonLevelUp.SetActive(false);
            panelLocked.SetActive(false);
            panelUnlocked.SetActive(false);
            panelSelected.SetActive(false);

            // Not available shows only the locked panel; available but not unlocked shows the
            // unlocked panel with no button; unlocked shows select, or for the active character
            // the selected panel plus level-up when affordable.
            if(characterData.mainData.isAvailable)
            {
                // Show UI
                panelUnlocked.SetActive(true);
                // Unlocked
                if(characterData.mainData.isUnlocked)
                {
                    if(characterData.mainData.id == GameManager.instance.dataManager.activeCharacterID) // Currently selected character
                    {
                        // Show UI
                        panelSelected.SetActive(true);
                        buttonLevelUp.SetActive(true);
                        // Level up
                        if(GameManager.instance.dataManager.consumableData.currency < characterData.levelUpSystem.expToLevelUp)
                        {
                            buttonLevelUp.SetActive(false);
                        }
                    }
                    else // The character still not selected
                    {
                        buttonSelect.SetActive(true);
                    }
                }
            }
            else
            {
                //Show UI
                panelLocked.SetActive(true);
            }

            // Red marks a cost the current currency cannot cover, whichever panel is shown.
            if(GameManager.instance.dataManager.consumableData.currency < characterData.levelUpSystem.expToLevelUp)
            {
                textCost.color = Color.red;
            }
            else
            {
                textCost.color = Color.white;
            }

            // Set max limit
            if (characterData.levelUpSystem.level >= characterData.maxLevel)
            {
                // At or above maxLevel this overrides everything set above: zero cost in green and
                // no level-up button.
                textLevel.text = StringDataParsers.FormatByThousand(characterData.levelUpSystem.level) + " (Max)";
                textCost.text = " x 0";
                textCost.color = Color.green;
                buttonLevelUp.SetActive(false);
            }
        }

        public void ButtonBuy()
        {

        }

        public void ButtonSelect()
        {
            // RefreshUI compares each button against the active ID, so refreshing the whole list
            // moves the selected panel from the old button to this one.
            GameManager.instance.dataManager.activeCharacterID = characterData.mainData.id;
            GameManager.instance.SpawnCharacter();
            UICharacterSelection.instance.RefreshUI();
        }

        public void Unselect()
        {
            buttonSelect.SetActive(false);
        }

        public void ButtonLevelUp()
        {
            // The check repeats the one in RefreshUI because currency may have dropped since the
            // button was shown.
            if (GameManager.instance.dataManager.consumableData.currency >= characterData.levelUpSystem.expToLevelUp)
            {
                // Upgrade data on character
                GameManager.instance.dataManager.consumableData.currency -= characterData.levelUpSystem.expToLevelUp; // Decrease amount of currency
                // The reward system receives the level before the increment: at level 4 with cost
                // 100 and currency 250, currency becomes 150, reward currency grows by 4 and the
                // level becomes 5.
                GameManager.instance.dataManager.rewardData.currency += characterData.levelUpSystem.level; // Contribute to reward system
                // Upgrade level
                characterData.levelUpSystem.level++;
                // Recomputes expToLevelUp for the new level, which the next refresh shows as the
                // cost; the system is then assigned to the active character.
                characterData.levelUpSystem.Update();
                GameManager.instance.dataManager.activeCharacter.levelUpSystem = characterData.levelUpSystem;

                GameManager.instance.dataManager.SaveData(); // Save data instantly
                UICharacterSelection.instance.RefreshUI(); // Refresh UI
                UIStatOverlay.instance.RefreshUI();
            }
        }
    }
}
