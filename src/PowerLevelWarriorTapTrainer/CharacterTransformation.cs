/*
 * Per-transformation settings: aura colour, a multiplier on score and power level, and a
 * multiplier on each tap's gain.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class CharacterTransformation : MonoBehaviour
    {
        [Title("Status")] public CharacterSkin owner;
        public Color auraColor;

        [Title("Setup")] public float powerLevelMultiplier = 1.0f;
        public float powerUpSpeedMultiplier = 1.0f;
    }
}
