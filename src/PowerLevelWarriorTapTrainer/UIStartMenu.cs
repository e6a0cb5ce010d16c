/*
 * Start button handler that loads the MainScene scene.
 */
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class UIStartMenu : MonoBehaviour
    {
        public void ButtonStart()
        {
            UIBasicFunctionsGlobal.LoadScene("MainScene");
        }
    }
}
