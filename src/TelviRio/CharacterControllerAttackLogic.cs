/*
 * Tracks one character's active ability, combo counters and a one-shot hit flag, generic over the
 * ability type. TriggerAbility acts only when IsReadyForTrigger is true, which it never is in this
 * base, so readiness and hit behavior come from overrides.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using Demobyte;
using System;

namespace TelviRio
{
    [System.Serializable]
    public class CharacterControllerAttackLogic<T>
    {
        [Title("Components")]
        public CharacterControllerCore owner;
        public CharacterControllerTargeting characterTargeting;

        [Title("Status")]
        public T activeAbility;
        [HideInInspector]
        public ComboStringProperties currentComboString;
        public bool isInvincible;
        public int currentCombo;
        public int targetCombo;
        public bool attackHitEnable;

        public CharacterControllerAttackLogic(CharacterControllerCore newOwner)
        {
            //Set owner
            owner = newOwner;

            //Set Components
            characterTargeting = new CharacterControllerTargeting();
            // owner must be non-null here, because the targeting is initialized with its
            // transform.
            characterTargeting.Init(owner.transform);
        }

        public void TriggerAbility(T abilityToTrigger)
        {
            // For a value-type T the null test always passes. targetCombo still rises when
            // SetActiveAbility keeps the old ability because the owner is in the Attack state.
            if (abilityToTrigger != null && IsReadyForTrigger)
            {
                SetActiveAbility(abilityToTrigger);
                targetCombo++;
            }
        }

        public virtual void SetActiveAbility(T ability)
        {
            if (!owner.stateMachine.IsState(CharacterStates.Attack.ToString()))
            {
                activeAbility = ability;
            }
        }

        public virtual bool IsReadyForTrigger {
            get {
                return false;
            }
        }

        public virtual void AttackHit() {
            
        }

        public void AttackHitMachine() {
            // AttackHit runs at most once each time attackHitEnable is raised, and invincibility
            // ends with it.
            if (attackHitEnable) {
                AttackHit();
                isInvincible = false;
                attackHitEnable = false;
            }
        }
    }
}
