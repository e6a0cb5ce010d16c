// What a game built on the kit writes itself: the player character with its states, the input
// that feeds it, and a projectile that deals damage.
using TelviRio;
using UnityEngine;

namespace KitExample
{
    /// <summary>
    /// The player character. CharacterStates names no plain walking state, so the hero walks in
    /// Defend, its guard stance, and holds, charges and casts its ability in Attack.
    /// </summary>
    public class Hero : CharacterControllerCore
    {
        public Ability ability;
        public Transform hand;
        public CharacterControllerTargeting targeting;
        float holdTimer;

        public override void CoreStart()
        {
            characterController = GetComponent<CharacterController>();
            animator = GetComponent<Animator>();
            targeting.Init(transform);
            lookDirection = transform.forward;
            targetCharacterState = CharacterStates.Defend;
            Init();
        }

        public override void StateMachineSetup()
        {
            stateMachine.AddState(CharacterStates.Defend.ToString(), Walk);
            stateMachine.AddState(CharacterStates.Attack.ToString(), Charge, HoldProjectile, CastProjectile);
        }

        public override void CoreUpdate()
        {
            // On the ground the cap of 0 takes the fall speed back to 0.
            isGrounded = characterController.isGrounded;
            ApplyGravity(isGrounded ? 0f : 30f);
        }

        void Walk()
        {
            ApplyMovement();
            ApplyRotation(inputDirection, 0f);
            ApplyCameraSystemCurrentAxis();
        }

        void HoldProjectile()
        {
            holdTimer = 1f;
            ability._animationProjectileInit(hand);
        }

        void Charge()
        {
            ability.ApplyProjectileCharge();
            moveDirection = Vector3.up * gravity;
            holdTimer -= Time.deltaTime;
            if (holdTimer <= 0f)
            {
                targetCharacterState = CharacterStates.Defend;
            }
        }

        /// <summary>Leaving Attack casts the projectile at the nearest enemy in range.</summary>
        void CastProjectile()
        {
            targeting.targetArray.RemoveAll(target => !target);
            if (ability.TargetsInRange(transform).Count > 0)
            {
                targeting.AddTargets(ability.TargetsInRange(transform));
            }
            targeting.UpdateTargeting();
            ability._animationProjectileCast(transform, ability.animationStringProperties[0], targeting.activeTarget);
        }
    }

    /// <summary>Feeds the movement axes to the hero; Space starts its attack.</summary>
    public class HeroInput : CharacterControllerPlayerInput<Hero>
    {
        void Start()
        {
            Init(GetComponent<Hero>());
        }

        void Update()
        {
            UpdateMovementInput();
            characterCore.inputDirection = new Vector2(inputX, inputY);
            if (Input.GetKeyDown(KeyCode.Space))
            {
                characterCore.targetCharacterState = CharacterStates.Attack;
            }
        }
    }

    /// <summary>The hero's projectile: a hit takes the charged damage off the target's health.</summary>
    public class Bolt : AbilityProjectile
    {
        public override void DealDamage(Transform target)
        {
            CharacterControllerStats stats = target.GetComponent<CharacterControllerStats>();
            stats.AdjustHealth(-DamageChargeOutput());
            if (stats.currentHealth == 0)
            {
                Destroy(target.gameObject);
            }
        }
    }
}
