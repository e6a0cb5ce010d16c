/*
 * A tab button's look: Select shows the selected graphic and hides the unselected one, and
 * Unselect does the reverse. activatePanel names the panel UIUnlockables opens for it.
 */
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class UIUnlockablesButton : MonoBehaviour
    {
        public UIUnlockables.Panels activatePanel;
        public GameObject selected;
        public GameObject unselected;

        public void Select()
        {
            selected.SetActive(true);
            unselected.SetActive(false);
        }
        public void Unselect()
        {
            selected.SetActive(false);
            unselected.SetActive(true);
        }

    }
}
