/*
 * Holds the power-up loop and transformation effects CharacterSkin plays, and keeps the loop at
 * the saved sound-effects volume each frame.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class EffectsManager : MonoBehaviour
    {
        public AudioSource SFXPowerUp;
        public Sfx SFXTransform;
        public Gfx GFXTransform;

        private void Update()
        {
            SFXPowerUp.volume = TelviRio.Settings.Audio.sfxVolume;
        }
    }
}
