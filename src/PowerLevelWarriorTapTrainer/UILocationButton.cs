/*
 * One entry in the location shop list. Init binds a Location and draws its name, time bonus,
 * experience boost and cost. RefreshUI then shows exactly one of the selected panel, the select
 * button, or the buy button with the locked panel. Buying moves the cost from spendable currency
 * into the reward pool, unlocks the location and saves; selecting sets the active location and
 * respawns it. Both then redraw every button through UILocationSelection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TelviRio;

namespace PowerLevelWarriorTapTrainer
{
    public class UILocationButton : MonoBehaviour
    {
        public Location locationData;
        public Text textName;
        public Text textTimeBonus;
        public Text textExpBoost;
        public Text textCost;
        public GameObject buttonBuy;
        public GameObject buttonSelect;
        public GameObject panelLocked;
        public GameObject panelSelected;

        public void Init(Location data)
        {
            locationData = data;
            RefreshUI();
        }

        public void RefreshUI()
        {
            textName.text = locationData.mainData.id;
            textTimeBonus.text = ": +" + StringDataParsers.FormatByThousand(locationData.timeBonus) + "s";
            textExpBoost.text =  ": " + locationData.expBoost + "x";
            textCost.text = "x " + StringDataParsers.FormatByThousand(locationData.mainData.cost);

            // Reset
            buttonBuy.SetActive(false);
            buttonSelect.SetActive(false);
            panelLocked.SetActive(false);
            panelSelected.SetActive(false);

            // Refresh visual based on avaliablity
            if (locationData.mainData.isUnlocked == true)
            {
                if (locationData.mainData.id == GameManager.instance.dataManager.activeLocationID)
                {
                    panelSelected.SetActive(true);
                }
                else
                {
                    buttonSelect.SetActive(true);
                }
            }
            else
            {
                buttonBuy.SetActive(true);
                panelLocked.SetActive(true);
            }

            // Refresh Cost Text, when user has missing money or can afford this upgrade
            if (GameManager.instance.dataManager.consumableData.currency < locationData.mainData.cost)
            {
                // Currency equal to the cost counts as affordable here, matching the >= test in
                // ButtonBuy.
                textCost.color = Color.red;
            }
            else
            {
                textCost.color = Color.white;
            }
        }

        public void ButtonBuy()
        {
            // An unaffordable press does nothing, and a purchase unlocks the location without
            // selecting it.
            if (GameManager.instance.dataManager.consumableData.currency >= locationData.mainData.cost)
            {
                GameManager.instance.dataManager.consumableData.currency -= locationData.mainData.cost;
                // Spent currency is added to the reward pool, which UIRewardVideoController turns
                // into reward video buttons.
                GameManager.instance.dataManager.rewardData.currency += locationData.mainData.cost;
                locationData.mainData.isUnlocked = true;
                GameManager.instance.dataManager.SaveData();
                UILocationSelection.instance.RefreshUI();
                UIStatOverlay.instance.RefreshUI();
            }
        }

        public void ButtonSelect()
        {
            GameManager.instance.dataManager.activeLocationID = locationData.mainData.id;
            GameManager.instance.SpawnLocation();
            // Redrawing the whole list lets the previously selected entry swap its selected panel
            // back for a select button.
            UILocationSelection.instance.RefreshUI();
        }

        public void Unselect()
        {
            buttonSelect.SetActive(false);
        }
    }
}
