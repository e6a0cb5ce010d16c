/*
 * Login popup for the platform social service. Update copies GooglePlay.statusText into the label
 * every frame, so status set inside the asynchronous authenticate callback appears without extra
 * wiring.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

namespace PowerLevelWarriorTapTrainer
{
    public class UILogin : MonoBehaviour
    {
        public Text textStatus;

        private void Update()
        {
            textStatus.text = GooglePlay.statusText;
        }

        public void ButtonLogin(GameObject loginCanvas)
        {
            GooglePlay.statusText = ("Please Wait...");
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    GooglePlay.isConnected = true;
                    GooglePlay.statusText = ("Login Success");
                    GooglePlay.ShowLeaderboard();
                    // The popup is removed only on success; after a failure it stays open showing
                    // the error, so the user can retry or cancel.
                    Destroy(loginCanvas.gameObject);
                }
                else
                {
                    GooglePlay.isConnected = false;
                    GooglePlay.statusText = "ERROR: Login Failed";
                }
            }
           );
        }

        public void ButtonCancel(GameObject loginCanvas)
        {
            Destroy(loginCanvas.gameObject);
        }
    }
}
