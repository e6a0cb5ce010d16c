using UnityEngine;
using UnityEngine.UI;

namespace PowerLevelWarriorTapTrainer
{
    /// <summary>
    /// A single rewarded-video offer; watching the whole ad moves rewardValue from the reward pool
    /// into the player's currency.
    /// </summary>
    public class UIRewardVideoButton : MonoBehaviour
    {
        public long rewardValue;
        public Text textValue;

        public void PlayRewardVideo()
        {
            AdsController.RewardedVideoShow(RewardVideoListner);
        }

        public void RewardVideoListner(string adState, string adTag)
        {
            if (adState.Equals("show")) // The ad was shown
            {
            }

            if (adState.Equals("hide")) // The ad was closed
            {
            }

            if (adState.Equals("click")) // The ad was clicked
            {
            }

            if (adState.Equals("failed")) // The ad failed to show
            {
            }

            if (adState.Equals("available")) // An ad is available to show
            {
            }

            if (adState.Equals("fetch_failed")) // No ad is available to show
            {
            }

            if (adState.Equals("audio_starting"))
            {
            }

            if (adState.Equals("audio_finished"))
            {
            }

            // Only a fully watched ad grants the reward; every other state is ignored.
            if (adState.Equals("incentivized_result_complete")) // User successfully watched the ad, grant them the reward
            {
                GameManager.instance.dataManager.consumableData.currency += rewardValue;
                // Taking the value out of the pool keeps the offer from being rebuilt after the
                // refresh.
                GameManager.instance.dataManager.rewardData.currency -= rewardValue;
                GameManager.instance.dataManager.SaveData();
                UIRewardVideoController.instance.RefreshRewards();
                UIStatOverlay.instance.RefreshUI();
            }

            if (adState.Equals("incentivized_result_incomplete")) // User did not watch the entire video, do not give a reward
            {
            }
        }

        public void Init(long newRewardValue)
        {
            rewardValue = newRewardValue;
            textValue.text = "+" + rewardValue;
        }
    }
}
