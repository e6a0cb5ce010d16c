/*
 * Rebuilds the row of reward video buttons from the reward currency pool. When a button's video
 * completes, it moves its value from the pool into spendable currency and calls RefreshRewards
 * again.
 */
using UnityEngine;
using Heyzap;

namespace PowerLevelWarriorTapTrainer
{
    public class UIRewardVideoController : MonoBehaviour
    {
        public static UIRewardVideoController instance;
        public UIRewardVideoButton buttonPrefab;

        // Start is called before the first frame update
        void Start()
        {
            if (!instance)
            {
                instance = this;
            }
            RefreshRewards();
        }

        public void RefreshRewards()
        {
            // Old buttons are destroyed first so the row is rebuilt rather than appended to.
            if (transform.childCount > 0)
            {
                foreach (Transform temp in transform)
                {
                    Destroy(temp.gameObject);
                }
            }
            if (AdsController.isRewardVideoReady == true)
            {
                long currency = GameManager.instance.dataManager.rewardData.currency;
                // The pool is capped at 1000 and the cap is written back. Each full step makes one
                // button: 1000 with a step of 250 gives four, while 600 gives two and leaves 100
                // in the pool.
                if (currency > 1000)
                {
                    currency = 1000;
                    GameManager.instance.dataManager.rewardData.currency = currency;
                }
                long step = GameManager.instance.dataConstants.rewardVideoValueLimit;
                while (currency >= step)
                {
                    UIRewardVideoButton button = Instantiate(buttonPrefab, transform);
                    button.Init(step);
                    currency -= step;
                }
            }
            else
            {
                // No buttons are shown while no video is ready; a fetch is requested so a later
                // refresh can offer them.
                AdsController.RewardedVideoFetch();
            }
        }
    }
}
