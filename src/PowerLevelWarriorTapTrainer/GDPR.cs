/*
 * Consent screen handlers: agreeing loads the StartMenu scene, quitting exits the application, and
 * the third button opens the privacy policy page.
 */
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class GDPR : MonoBehaviour
    {
        public void ButtonIAgree()
        {
            UIBasicFunctionsGlobal.LoadScene("StartMenu");
        }

        public void ButtonQuit()
        {
            UIBasicFunctionsGlobal.QuitApplication();
        }

        public void ButtonPrivacyPolicy()
        {
            UIBasicFunctionsGlobal.OpenURL("http://www.studio.example/privacy/");
        }
    }
}
