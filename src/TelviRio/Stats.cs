/*
 * Serializable bundle of character stat values edited in the Inspector, with long values for
 * resources and attributes and float values for power-up speed, movement and jumping.
 */
using UnityEngine;

namespace TelviRio
{
    [System.Serializable]
    public class Stats
    {
        /// <summary>
        /// Of these fields, CharacterControllerStats reads health as its base health.
        /// </summary>
        [Header("Stat Values")]
        public long health;
        public long energy;
        public long mana;
        public long essence;

        [Space(10)]
        public long vitality;
        public long stamina;

        [Space(10)]
        public long damage;
        public long strength;
        public long power;
        public long intelect;
        public long mentality;
        public long mastery;

        [Space(10)]
        public long criticalChance;
        public long criticalStrike;

        [Space(10)]
        public long powerLevel;
        public long basePowerLevel;
        public long fullPowerLevel;
        public float powerUpSpeed;

        [Space(10)]
        public float moveSpeed;
        public float moveSpeedBoost;

        [Space(10)]
        public float jumpHeight;
        public float jumpLevel;
    }
}
