/*
 * Main menu handlers. Navigation buttons set GameManager.targetState. Highscores opens the
 * leaderboard when connected and otherwise instantiates the given login window prefab. Sharing
 * chains ButtonShare, a Facebook login, AuthCallback, ShareLink and HandleResult, which unlocks
 * rewardCharacter, saves, shows a notice and hides the reward icon. The icon state is recomputed
 * on each enable and after an unlock.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    using Facebook.Unity;
    using Heyzap;
    using UnityEngine.SocialPlatforms;
    using UnityEngine.SocialPlatforms.GameCenter;

    public class UIMainMenu : MonoBehaviour
    {
        public static UIMainMenu instance;
        public Character rewardCharacter;
        public GameObject rewardIcon;
        public UINotice rewardNotice;

        // Start is called before the first frame update
        void Start()
        {
            if (!instance)
            {
                instance = this;
            }
        }

        public void OnEnable()
        {
            Analytics.instance.Analyze();
            UIRefreshShareButton();
        }

        public void ButtonPlay()
        {
            GameManager.instance.targetState = MenuStates.Game;
        }

        public void ButtonUpgrades()
        {
            GameManager.instance.targetState = MenuStates.Upgrades;
        }

        public void ButtonSettings()
        {
            GameManager.instance.targetState = MenuStates.Settings;
        }

        public void ButtonQuit()
        {
            UIBasicFunctionsGlobal.QuitApplication();
        }

        public void ButtonHighscores(GameObject loginWindowPrefab)
        {
            if (GooglePlay.isConnected == false)
            {
                Instantiate(loginWindowPrefab);
                Debug.Log("Window Opened");
            }
            else
            {
                GooglePlay.ShowLeaderboard();
            }
        }

        public void ButtonRate()
        {
            // The store page is built from the running app's identifier, so it follows the package
            // name.
            UIBasicFunctionsGlobal.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }

        public void ButtonShare()
        {
            var perms = new List<string>() { "public_profile", "email" };
            FB.LogInWithReadPermissions(perms, AuthCallback);
        }

        public void UIRefreshShareButton()
        {
            rewardIcon.SetActive(false);
            // The icon is hidden first and shown again while the reward character is still locked
            // or unavailable, that is, until a share has granted it.
            if(!rewardCharacter.mainData.isUnlocked || !rewardCharacter.mainData.isAvailable)
            {
                rewardIcon.SetActive(true);
            }
        }

        void AuthCallback(ILoginResult result)
        {
            // Sharing is attempted only after a successful login; the token's user id and granted
            // permissions are only logged.
            if (FB.IsLoggedIn)
            {
                ShareLink();
                var aToken = Facebook.Unity.AccessToken.CurrentAccessToken;
                Debug.Log(aToken.UserId);
                foreach (string perm in aToken.Permissions)
                {
                    Debug.Log(perm);
                }
            }
            else
            {
                Debug.Log("User cancelled login");
            }
        }

        void ShareLink()
        {
            FB.ShareLink(
                contentURL: new Uri("https://play.google.com/store/apps/details?id=com.example.powerlevelwarriortrainer"),
                callback: HandleResult);
        }

        void HandleResult(IShareResult result)
        {
            // Once the character is both available and unlocked, further share results change
            // nothing.
            if(rewardCharacter.mainData.isAvailable == false || rewardCharacter.mainData.isUnlocked == false)
            {
                // The reward is granted only in the last branch: not cancelled, no error and no
                // post id returned; a result carrying a post id is only logged.
                if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
                {
                    Debug.Log("ShareLink Error: " + result.Error);
                }
                else if (!String.IsNullOrEmpty(result.PostId))
                {
                    Debug.Log(result.PostId);
                }
                else
                {
                    // Both flags are set so this guard and UIRefreshShareButton treat the reward
                    // as granted, and the change is saved before the notice appears.
                    rewardCharacter.mainData.isAvailable = true;
                    rewardCharacter.mainData.isUnlocked = true;
                    GameManager.instance.dataManager.SaveData();
                    UINotice notice = Instantiate(rewardNotice);
                    notice.Init(rewardCharacter.mainData.id + " has been unlocked!");
                    UIRefreshShareButton();
                    Debug.Log("ShareLink success!");
                }
            }
        }

        public void ButtonRalvoNia()
        {
            UIBasicFunctionsGlobal.OpenURL("https://www.facebook.com/ExampleStudio/");
        }
    }
}
