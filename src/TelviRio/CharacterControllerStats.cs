using Sirenix.OdinInspector;
using UnityEngine;

namespace TelviRio
{
    /// <summary>
    /// Health values in three stages: the base taken from Stats, the full value after modifiers,
    /// and the current value.
    /// </summary>
    public class CharacterControllerStats : MonoBehaviour
    {
        private Transform owner;

        [BoxGroup("Initialization Status")]
        public bool isInitialized = false;

        [FoldoutGroup("Character Basic Information Properties")]
        public string characterName;

        [FoldoutGroup("Character Basic Information Properties")]
        public CharacterRace characterRace;

        [FoldoutGroup("Character Basic Information Properties")]
        public CharacterType characterType;

        [FoldoutGroup("Character Basic Information Properties")]
        public CharacterClass characterClass;


        [FoldoutGroup("Set Base Stats")]
        public long baseHealth;

        [FoldoutGroup("Maximum Stat Status")]
        public long fullHealth;

        [FoldoutGroup("Current Stat Status")]
        public long currentHealth;

        /// <summary>
        /// The ratio between the current and the full health.
        /// </summary>
        [BoxGroup("Debug")]
        public float hpRatio;

        public virtual void Init(Stats baseStats)
        {
            InitBaseStats(baseStats);
            CalculateFinalStats();
            // Full health has to be computed before the restore, since the current value is copied
            // from it.
            RestoreCurrentStats();

            isInitialized = true;
        }

        public virtual void InitBaseStats(Stats baseStats)
        {
            baseHealth = baseStats.health;
        }

        public virtual void CalculateFinalStats()
        {
            // Health
            fullHealth = baseHealth;
        }

        public virtual void RestoreCurrentStats()
        {
            // Health
            currentHealth = fullHealth;
        }

        public virtual void RefreshCurrentStats()
        {
            RefreshHealth();
        }

        /// <summary>
        /// A constantly updated variable to make sure the hp ratio is a reflect of the current and full health.
        /// </summary>
        public void HpRatioRefresh()
        {
            // Gives NaN or infinity when fullHealth is 0, for example before Init has run.
            hpRatio = (float)currentHealth / (float)fullHealth;
        }

        /// <summary>
        /// When a character receives/heals an amount of hp.
        /// </summary>
        public void AdjustHealth(long value)
        {
            // A negative value deals damage and a positive one heals; the result is clamped to
            // 0..fullHealth, for example 80 - 100 gives 0.
            currentHealth += value;

            if (currentHealth < 0)
            {
                currentHealth = 0;
            }

            // Maximum health hp check
            else if (currentHealth > fullHealth)
            {
                currentHealth = fullHealth;
            }
        }

        /// <summary>
        /// A refresh is necessary when a character leveled up or changed its gear or receive a stat booster.
        /// It is important to set a new value (even when the hp is the same).
        /// </summary>
        public void RefreshHealth()
        {
            // hpRatio must be refreshed before fullHealth changes; for example, a ratio of 0.5
            // with full health raised to 200 gives 100. The cast truncates the result.
            currentHealth = (long)(fullHealth * hpRatio);
        }

        /// <summary>
        /// A method to calculate the output damage.
        /// </summary>
        public virtual long DamageOutput(long powerBoost)
        {
            // The base class deals no damage, so subclasses supply the formula.
            return 0;
        }
    }
}
