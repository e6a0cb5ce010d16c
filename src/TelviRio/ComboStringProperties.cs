/*
 * Per-hit settings for one combo string entry. Ability._animationProjectileCast copies
 * targetHitReactionPower and targetHitReactionTime from it onto each projectile it fires.
 */
using UnityEngine;

namespace TelviRio
{
    [System.Serializable]
    public class ComboStringProperties
    {
        public Gfx hitParticleEffect;
        public Gfx blockParticleEffect;

        public float hitIntensity = 1;

        public float reactionMotionSpeed = 2.5f;
        public float reactionMotionTime = 0.1f;

        public float targetHitReactionPower = 2;
        public float targetHitReactionTime = 0.5f;

        public Color hitParticleColor = Color.white;
        public Color blockParticleColor = Color.white;

    }
}
