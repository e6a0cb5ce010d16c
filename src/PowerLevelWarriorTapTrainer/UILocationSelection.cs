/*
 * Builds the location shop list once and redraws it on demand. Start creates one UILocationButton
 * under buttonListTransform for each active child of locationDatabase, and each such child must
 * carry a Location component. RefreshUI redraws every child of buttonListTransform, and each must
 * carry a UILocationButton.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class UILocationSelection : MonoBehaviour
    {
        public static UILocationSelection instance;

        [TitleAttribute("Outter sources setup", "Set button prefab to spawn, drag character data transform from database")]
        public UILocationButton buttonPrefab;
        public Transform locationDatabase;

        [TitleAttribute("Panel Setup")]
        public ScrollRect scrollRect;
        public Transform buttonListTransform;

        private void OnEnable()
        {
            // On first activation OnEnable runs before Start, while instance is unset and no
            // buttons exist, so only later re-enables redraw.
            if (instance)
            {
                RefreshUI();
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            // The first instance to start becomes the static reference that location buttons call
            // back through.
            if (!instance)
            {
                instance = this;
            }

            if (locationDatabase.childCount > 0)
            {
                foreach (Transform locationData in locationDatabase)
                {
                    if (locationData.gameObject.activeSelf)
                    {
                        UILocationButton button = Instantiate(buttonPrefab, buttonListTransform);
                        button.Init(locationData.GetComponent<Location>());
                    }
                }
            }
            else
            {
                Debug.LogError("There are no locations in database");
            }
        }

        public void RefreshUI()
        {
            if (locationDatabase.childCount > 0)
            {
                foreach (Transform button in buttonListTransform)
                {
                    button.GetComponent<UILocationButton>().RefreshUI();
                }
            }
            else
            {
                Debug.LogError("There are no character in database");
            }
        }
    }
}
