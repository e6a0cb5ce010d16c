namespace TelviRio
{
    using Sirenix.OdinInspector;

    using UnityEngine;

    /// <summary>
    /// Plain serialized helper, not a component; it drives the owner's moveDirection, lookDirection
    /// and animator during a hit.
    /// </summary>
    [System.Serializable]
    public class CharacterControllerHitMotionReaction
    {
        public CharacterControllerCore owner;

        [Title("Hit Status")]
        public Vector3 hitDirection;
        private Vector3 hitMoveDirection;
        public bool isHit;
        public float hitListnerTimer;
        public float hitReactionTime;
        public float hitReactionPower;

        /// <summary>
        /// How long the IsHit flag stays true after a hit, in seconds.
        /// </summary>
        private float hitListnerTime = 0.15f;

        public CharacterControllerHitMotionReaction(CharacterControllerCore newOwner)
        {
            owner = newOwner;
        }

        /// <summary>
        /// Just a listner to tell if the character received a damage or not.
        /// </summary>
        public virtual void HitListner()
        {
            owner.animator.SetFloat("_hitReactionTime", hitListnerTimer);
            owner.animator.SetBool("IsHit", isHit);

            // The timer is reset to full on every frame isHit is false, so each new hit always
            // starts a fresh 0.15 second countdown.
            if (isHit)
            {
                hitListnerTimer -= Time.deltaTime;
                if (hitListnerTimer <= 0)
                {
                    isHit = false;
                }
            }
            else
            {
                hitListnerTimer = hitListnerTime;
            }
        }

        /// <summary>
        /// Triggers the hit reaction unless the character is dead.
        /// </summary>
        public virtual void TriggerHitReaction(ComboStringProperties hitInfo)
        {
            if (!owner.stateMachine.IsState(CharacterStates.Dead.ToString()))
            {
                hitReactionTime = hitInfo.targetHitReactionTime;
                hitReactionPower = hitInfo.targetHitReactionPower;
                // A character already set to Defend keeps the reaction time and power but does not
                // play the animation or change state.
                if (owner.targetCharacterState != CharacterStates.Defend)
                {
                    owner.animator.SetTrigger("TriggerHitReaction");
                    owner.targetCharacterState = CharacterStates.Hit;
                }
            }
        }

        public void SetHitDirection(Vector3 newHitMotionDirection)
        {
            hitDirection = newHitMotionDirection;
        }
        /// <summary>
        /// The character will be moved along the hit direction while the hit reaction lasts.
        /// </summary>
        public virtual void ApplyHitReaction()
        {
            // Once the timer runs out, hitMoveDirection is no longer recomputed and the last
            // knockback vector, gravity included, keeps being written to moveDirection.
            if (hitReactionTime > 0)
            {
                // Check the timer is greater than 0
                hitReactionTime -= Time.deltaTime;

                // Make sure i get the moveDirection when it was hit
                hitMoveDirection = hitDirection;

                // Apply Velocity to it
                hitMoveDirection *= hitReactionPower * 10f;

                hitMoveDirection += Vector3.up * owner.gravity;

                // Apply direction to shall be facing to the hit direction
                Vector3 newHitLookDirection = -hitDirection;
                // On the ground the facing is kept level so the character does not tilt toward a
                // hit coming from above or below.
                if (owner.isGrounded)
                {
                    newHitLookDirection.y = 0;
                }
                owner.lookDirection = newHitLookDirection;
            }
            owner.moveDirection = hitMoveDirection;
        }
    }
}
