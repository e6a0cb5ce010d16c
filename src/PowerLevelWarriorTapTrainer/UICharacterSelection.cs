/*
 * Builds one UICharacterButton for each active character under the database transform and
 * refreshes all of them on demand.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class UICharacterSelection : MonoBehaviour
    {
        public static UICharacterSelection instance;

        [TitleAttribute("Outter sources setup", "Set button prefab to spawn, drag character data transform from database")]
        public UICharacterButton buttonPrefab;
        public Transform characterDatabase;

        [TitleAttribute("Panel Setup")]
        public ScrollRect scrollRect;
        public Transform buttonListTransform;

        private void OnEnable()
        {
            // Unity calls OnEnable before Start, so on the first enable instance is still unset
            // and the refresh is skipped until buttons exist; later re-enables refresh the list.
            if(instance)
            {
                RefreshUI();
            }
        }

        private void Start()
        {
            if(instance == false) { instance = this; }
            if(characterDatabase.childCount > 0)
            {
                foreach(Transform unit in characterDatabase)
                {
                    if(unit.gameObject.activeSelf)
                    {
                        UICharacterButton button = Instantiate(buttonPrefab, buttonListTransform);
                        button.Init(unit.GetComponent<Character>());
                    }
                }
            }
            else
            {
                Debug.LogError("There are no character in database");
            }
        }

        public void RefreshUI()
        {
            // The guard checks the database, not the button list, so an empty database logs an
            // error instead of refreshing.
            if (characterDatabase.childCount > 0)
            {
                foreach(Transform button in buttonListTransform)
                {
                    // Every child of the button list must carry a UICharacterButton; otherwise
                    // GetComponent returns null and this call throws.
                    button.GetComponent<UICharacterButton>().RefreshUI();
                }
            }
            else
            {
                Debug.LogError("There are no character in database");
            }
        }
    }
}
