/*
 * Drives a spawned ability projectile from charge-up through flight, hits and death. Nothing
 * updates while it has a parent transform. Once it is unparented, ProjectileUpdate handles target
 * following, repeated hits and the lifetime countdown, and ProjectileLateUpdate moves and turns
 * it. Trigger contacts either end the projectile (the collide types) or add tagged colliders to
 * projectileTargeting, whose targetArray the multi-hit branch damages on a fixed delay. Death goes
 * through Explode, which damages tagged colliders in a sphere and destroys the object, or through
 * FadeAway, which fires an animator trigger and turns the colliders off. ProjectileInit resets the
 * timers, picks the target tag and splits damage per hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UIElements;
using Sirenix.OdinInspector;

namespace TelviRio
{
    public class AbilityProjectile : MonoBehaviour
    {
        //Projectile Animator
        private Animator animator;

        /// <summary>
        /// Chooses how the projectile ends. StayUntilLifetime gathers targets and hits them
        /// repeatedly, ending only by lifetime or when hitCount runs out. StayUntilCollided ends on
        /// the first non-owner contact and never ages out. StayUntilCollidedOrLifetime ends on
        /// either.
        /// </summary>
        [FoldoutGroup("Projectile Basic Settings")] public ProjectileTypes projectileType;
        /// <summary>
        /// Selects the ending wherever the projectile dies: Explode damages and destroys, while
        /// FadeAway only sets the animator's FadeAway trigger and turns the colliders off.
        /// </summary>
        [FoldoutGroup("Projectile Basic Settings")] public ProjectileDeathTypes projectileDeathType;

        //Projectile Colliders
        [FoldoutGroup("Projectile Colliders")] public List<Collider> projectileColliders = new List<Collider>();

        //Projectile Effects
        [FoldoutGroup("Projectile Effects")] public Transform projectileChargingEffect;
        /// <summary>
        /// The hit effect plays on unblocked targets and the block effect on targets in the Defend
        /// state. The explosion effect plays at the projectile when Explode runs. Each effect uses
        /// its paired color.
        /// </summary>
        [FoldoutGroup("Projectile Effects")] public Gfx hitParticleEffect;
        [FoldoutGroup("Projectile Effects")] public Color hitParticleEffectColor;
        [FoldoutGroup("Projectile Effects")] public Gfx blockParticleEffect;
        [FoldoutGroup("Projectile Effects")] public Color blockParticleEffectColor;
        [FoldoutGroup("Projectile Effects")] public Gfx explosionParticleEffect;
        [FoldoutGroup("Projectile Effects")] public Color explosionParticleEffectColor;
        /// <summary>
        /// SetProjectileColor recolors only entries with a ParticleSystem or a TrailRenderer; other
        /// entries are skipped.
        /// </summary>
        [FoldoutGroup("Projectile Effects")] public List<Transform> projectileEffectsToColor = new List<Transform>();
        
        //Projectile Owner and Main Target
        [FoldoutGroup("Projectile Owner and Main Target")] public Transform owner;
        [FoldoutGroup("Projectile Owner and Main Target")] public Transform target;
        /// <summary>
        /// Damage and targeting match this tag; ProjectileInit switches it to "Player" when the
        /// owner carries it.
        /// </summary>
        [FoldoutGroup("Projectile Owner and Main Target")] public string tagToTarget = "Enemy";

        /// <summary>
        /// Holds the targets collected by trigger events. StayUntilLifetime projectiles read it
        /// every frame, and every trigger exit removes from it.
        /// </summary>
        [FoldoutGroup("Projectile Basic Settings - Used for Multiple Hit Projectiles")] public CharacterControllerTargeting projectileTargeting;
        

        /// <summary>
        /// The configured duration in seconds. ProjectileInit copies it into lifetimeTimer, and
        /// DieOnLifetime counts that copy down.
        /// </summary>
        [FoldoutGroup("Projectile Lifetime Settings")] public float lifetime;
        [FoldoutGroup("Projectile Lifetime Settings")] public float lifetimeTimer;

        //Projectile Stats
        [FoldoutGroup("Projectile Stats")] public float chargeSpeed = 0.1f;
        [FoldoutGroup("Projectile Stats")] public bool isChargeable;
        /// <summary>
        /// The fraction of the chargeable damage that DamageChargeOutput adds: 0 leaves only the
        /// 25% floor, and 1 gives the full damage.
        /// </summary>
        [FoldoutGroup("Projectile Stats")] public float chargeLevel;
        /// <summary>
        /// Multiplies half the scale magnitude to give the explosion sphere radius, which the gizmo
        /// also draws.
        /// </summary>
        [FoldoutGroup("Projectile Stats")] public float damageRange;
        /// <summary>
        /// Total damage; for multi-hit projectiles ProjectileInit replaces it with the share for
        /// each hit.
        /// </summary>
        [FoldoutGroup("Projectile Stats")] public long damage;

        //Projectile Motion Settings
        [FoldoutGroup("Projectile Motion Settings")] public Vector3 lookDirection;
        [FoldoutGroup("Projectile Motion Settings")] public float moveSpeed;
        /// <summary>
        /// Used as t in the rotation Lerp, so a value of 10 at 60 frames per second covers about a
        /// sixth of the remaining angle each frame.
        /// </summary>
        [FoldoutGroup("Projectile Motion Settings")] public float turnToTargetSpeed = 10f;
        /// <summary>
        /// When true, each update aims lookDirection at target. It is cleared for good once target
        /// is gone.
        /// </summary>
        [FoldoutGroup("Projectile Motion Settings")] public bool followTarget;

        /// <summary>
        /// The number of damage ticks a StayUntilLifetime projectile deals before its ending runs;
        /// hitDelayTime is the number of seconds between ticks.
        /// </summary>
        [FoldoutGroup("Multiple Hit Settings")] public int hitCount = 1;
        [FoldoutGroup("Multiple Hit Settings")] public float hitDelayTime = 0.05f;
        [FoldoutGroup("Multiple Hit Settings")] private float hitDelayTimer;

        [BoxGroup("Set Target Hit Properties")] public float targetHitReactionPower = 2f;
        [BoxGroup("Set Target Hit Properties")] public float targetHitReactionTime = 0.5f;

        public enum ProjectileDeathTypes
        {
            DealDamage,
            FadeAway,
        }

        public enum ProjectileTypes
        {
            StayUntilLifetime,
            StayUntilCollided,
            StayUntilCollidedOrLifetime,
        }

        /// <summary>
        /// Keeps any animator disabled until LateUpdate finds the projectile unparented, and shows
        /// only the charging effect.
        /// </summary>
        private void Start()
        {
            if (GetComponent<Animator>())
            {
                animator = GetComponent<Animator>();
                animator.enabled = false;
            }

            ToggleProjectileChargingEffect(true);
        }

        /// <summary>
        /// While the projectile has a parent transform it neither follows, hits nor ages, so all of
        /// that waits until it is detached.
        /// </summary>
        public void Update()
        {
            //Timer Based On Lifetime
            if (!transform.parent)
            {
                ProjectileUpdate();
            }
        }

        public void LateUpdate()
        {
            // The animator is enabled on the first unparented LateUpdate, and movement and turning
            // also start only once the projectile is detached.
            if (!transform.parent)
            {
                if (animator)
                {
                    animator.enabled = true;
                }
                
                ProjectileLateUpdate();
            }
        }

        /// <summary>
        /// Initializes the projectile.
        /// Targets players instead when the owner carries the target tag.
        /// </summary>
        public virtual void ProjectileInit()
        {
            gameObject.SetActive(true);
            
            if (owner && owner.tag.Equals(tagToTarget))
            {
                tagToTarget = "Player";
            }

            // Restarts the countdown that DieOnLifetime decrements.
            lifetimeTimer = lifetime;

            //"Turns off the Collider at the start"
            ProjectileCollidersEnable(false);

            //"Sets up the base delay timer"
            hitDelayTimer = hitDelayTime;

            //"Calculates Projectile Damage Per Hit"
            if (hitCount > 1)
            {
                // Integer division truncates: damage 100 with hitCount 3 gives 33 per tick, or 99
                // in total.
                damage = damage / hitCount;
            }
        }
        
        /// <summary>
        /// Turns Projectile Charging Effects On And Off.
        /// </summary>
        public void ToggleProjectileChargingEffect(bool enabled)
        {
            //Turns Off All Effects
            foreach (Transform effect in transform)
            {
                // Every direct child is set to the opposite of enabled. The charging effect is set
                // afterwards, so if it is one of those children it ends up matching enabled.
                effect.gameObject.SetActive(!enabled);
            }

            //Turns On Only Charging Effect
            projectileChargingEffect.gameObject.SetActive(enabled);
        }

        /// <summary>
        /// Update Logic of Ability
        /// </summary>
        public virtual void ProjectileUpdate()
        {
            //Target Check
            if (followTarget)
            {
                if (target)
                {
                    // Refreshed each frame, and ProjectileLateUpdate eases the rotation toward it.
                    lookDirection = TargetCheck.TargetDirection(transform, target.transform);
                }else {
                    // Losing the target stops following permanently, and the projectile keeps its
                    // last heading.
                    followTarget = false;
                }
            }
            
            //Multi Hit Projectiles
            if (projectileType == ProjectileTypes.StayUntilLifetime)
            {
                //Death Condition
                if (hitCount > 0 && projectileTargeting.targetArray.Count > 0)
                {
                    // With hitDelayTime 0.05 and hitCount 3, the first tick lands about 0.05 s
                    // after targets appear and two more follow at the same spacing. The timer
                    // pauses whenever the target list is empty.
                    if (hitDelayTimer > 0)
                    {
                        //"Hitcount is greater than 0, so subtract hitDelayTimer till it's ready to explode"
                        hitDelayTimer -= Time.deltaTime;
                    }
                    else
                    {
                        //"Deal Damage to Player"
                        DamageTargetsTargetingArray();
                        hitCount--;
                        hitDelayTimer = hitDelayTime;
                    }
                }
                else if (hitCount <= 0)
                {
                    //"Explode and Destroy this projectile"
                    if (projectileDeathType == ProjectileDeathTypes.DealDamage)
                    {
                        // Reached only after every tick is spent. DieOnLifetime, called below, can
                        // still end the projectile earlier.
                        Explode();
                    }
                    else if (projectileDeathType == ProjectileDeathTypes.FadeAway)
                    {
                        FadeAway();
                    }
                }
            }

            //Lifetime
            DieOnLifetime();
        }

        /// <summary>
        /// Update after Main Update Functions of Ability
        /// </summary>
        public virtual void ProjectileLateUpdate()
        {
            float newMoveSpeed = moveSpeed;
            
            // A StayUntilLifetime projectile stands still while it has targets and moves again
            // once the list empties.
            if (projectileType == ProjectileTypes.StayUntilLifetime && projectileTargeting.targetArray.Count > 0)
            {
                newMoveSpeed = 0;
            }
            
            //Move Projectile
            transform.Translate((Vector3.forward) * newMoveSpeed * Time.deltaTime);
            
            //Turn to target Direction
            transform.rotation =
                Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(lookDirection), turnToTargetSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Snaps the rotation at once and stores the same direction, so the eased turn in
        /// ProjectileLateUpdate has nothing left to correct.
        /// </summary>
        public void AdjustProjectileDirection(Vector3 newDirection)
        {
            lookDirection = newDirection;
            transform.rotation = Quaternion.LookRotation(newDirection);
        }

        /// <summary>
        /// Sets the projectile's colliders either on or off.
        /// </summary>
        public void ProjectileCollidersEnable(bool enable)
        {
            if (projectileColliders.Count > 0)
            {
                foreach (Collider item in projectileColliders)
                {
                    item.enabled = enable;
                }
            }
        }

        /// <summary>
        /// Outputs the damage of the attack adjusted by the charge.
        /// </summary>
        public long DamageChargeOutput()
        {
            // Worked example: damage 100 with chargeLevel 0.5 gives a floor of 25 and a chargeable
            // part of 75, so the output is 25 + 37 = 62 (37.5 is truncated).
            long damageFloor = (long)(damage * 0.25f);
            long chargeableDamage = damage - damageFloor;
            long damageOutput = damageFloor + (long)(chargeableDamage * chargeLevel);

            // Small damage values can truncate to 0, so the output is raised to at least 1.
            if(damageOutput < 1)
            {
                damageOutput = 1;
            }

            return damageOutput;
        }

        public virtual void DamageTargetsSphereOverlap()
        {
            Collider[] hitColliders;
            // The radius is half the scale magnitude times damageRange. A uniform scale of 1 has a
            // magnitude of about 1.73, so damageRange 2 gives a radius of about 1.73.
            hitColliders = Physics.OverlapSphere(transform.position, transform.localScale.magnitude * 0.5f * damageRange);
            
            foreach (var col in hitColliders)
            {
                // Each tagged collider in range must carry a CharacterControllerCore, because its
                // state is read directly. A target in the Defend state gets only the block effect
                // and no damage.
                if (col.tag.Equals(tagToTarget))
                {
                    //Auto Block Check
                    if (col.GetComponent<CharacterControllerCore>().targetCharacterState != CharacterStates.Defend)
                    {
                        DealDamage(col.transform);
                        Gfx.TriggerGfx(hitParticleEffect, col.transform.position, -col.transform.forward, hitParticleEffectColor);
                    }
                    else
                    {
                        Gfx.TriggerGfx(blockParticleEffect, col.transform.position, -col.transform.forward, blockParticleEffectColor);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same hit-or-block split as the sphere version, but over the targets gathered by
        /// trigger events instead of a physics query.
        /// </summary>
        public virtual void DamageTargetsTargetingArray()
        {
            foreach (Transform item in projectileTargeting.targetArray)
            {
                //Auto Block Check
                if (item.GetComponent<CharacterControllerCore>().targetCharacterState != CharacterStates.Defend)
                {
                    DealDamage(item);
                    Gfx.TriggerGfx(hitParticleEffect, item.position, -item.forward, hitParticleEffectColor);
                }
                else
                {
                    Gfx.TriggerGfx(blockParticleEffect, item.position, -item.forward, blockParticleEffectColor);
                }
            }
        }

        /// <summary>
        /// Empty in this class, so Explode and the multi-hit ticks deal real damage only through an
        /// override.
        /// </summary>
        public virtual void DealDamage(Transform target)
        {
        }

        public void DieOnLifetime()
        {
            // StayUntilCollided projectiles never age out; the other two types count down and then
            // run the chosen ending.
            if (projectileType != ProjectileTypes.StayUntilCollided)
            {
                if (lifetimeTimer > 0)
                {
                    lifetimeTimer -= Time.deltaTime;
                }
                else
                {
                    if (projectileDeathType == ProjectileDeathTypes.DealDamage)
                    {
                        Explode();
                    }
                    else if (projectileDeathType == ProjectileDeathTypes.FadeAway)
                    {
                        FadeAway();
                    }
                    
                }
            }
        }

        /// <summary>
        /// Deals Damage at the End of Ability and Destroys it.
        /// </summary>
        public void Explode()
        {
            // Damage is applied before the object is destroyed. Unity's Destroy takes effect at
            // the end of the frame.
            DamageTargetsSphereOverlap();
            Gfx.TriggerGfx(explosionParticleEffect, transform.position, transform.forward, explosionParticleEffectColor);
            Destroy(gameObject);
        }

        public void FadeAway()
        {
            // Does not destroy the object and needs an Animator on it. Turning the colliders off
            // stops further trigger events on this projectile.
            animator.SetTrigger("FadeAway");
            ProjectileCollidersEnable(false);
        }

        #region Unity Calls

        /// <summary>
        /// Sets the Scale of the Projectile based on charge Up.
        /// </summary>
        public void SetProjectileScale(float scale)
        {
            // A uniform scale also changes the explosion radius, which follows the localScale
            // magnitude.
            transform.localScale = new Vector3(scale, scale, scale);
        }

        public void SetProjectileColor(Color newColor)
        {
            foreach (Transform item in projectileEffectsToColor)
            {
                if (item.GetComponent<ParticleSystem>())
                {
                    // The particle start color is replaced outright, alpha included; setting a
                    // field on the main module writes through to the system.
                    var main = item.GetComponent<ParticleSystem>().main;
                    main.startColor = newColor;
                }
                else if (item.GetComponent<TrailRenderer>())
                {
                    Color tempColor = newColor;
                    var trail = item.GetComponent<TrailRenderer>();

                    // Trails keep their own start and end alpha and take only the new RGB.
                    tempColor.a = trail.startColor.a;
                    trail.startColor = tempColor;

                    tempColor.a = trail.endColor.a;
                    trail.endColor = tempColor;
                }
                else
                {
                    //Ignore Otherwise
                }
            }
        }

        #endregion

        #region Collision Events

        private void OnTriggerEnter(Collider other)
        {
            ProjetileCollision(other);
        }

        private void OnTriggerExit(Collider other)
        {
            // Any collider that leaves is removed, whatever its tag.
            projectileTargeting.RemoveTarget(other.transform);
            Debug.Log("Projectile Collided With: " + other.name);
        }

        public virtual void ProjetileCollision(Collider hitCollider)
        {
            //Check if Projectile Has a Hitbox to Explode On or Check if Player is On the Enemy Team
            if (projectileType == ProjectileTypes.StayUntilCollided || projectileType == ProjectileTypes.StayUntilCollidedOrLifetime)
            {
                // Only the owner's own transform is excluded, so any other collider touched,
                // tagged or not, ends the projectile.
                if (hitCollider.transform != owner)
                {

                    //Deal Damage to Player
                    if (projectileDeathType == ProjectileDeathTypes.DealDamage)
                    {
                        Explode();
                    }
                    else if (projectileDeathType == ProjectileDeathTypes.FadeAway)
                    {
                        FadeAway();
                    }

                    Debug.Log("Projectile Should Explode: " + hitCollider.name);
                }
            }
            else
            {
                // StayUntilLifetime projectiles never die on contact; they only collect colliders
                // that carry the target tag.
                if (hitCollider.tag.Equals(tagToTarget))
                {
                    projectileTargeting.AddTarget(hitCollider.transform);
                }

                Debug.Log("Projectile Scanning for Targets: " + hitCollider.name);
            }
        }

        public void _animationColliderEnable()
        {
            ProjectileCollidersEnable(true);
        }

        public void _animationColliderDisable()
        {
            ProjectileCollidersEnable(false);
            // Replaces the list with a new empty one, dropping every gathered target.
            projectileTargeting.targetArray = new List<Transform>();
        }

        public void _animationDestroyProjectile()
        {
            Destroy(gameObject);
        }

        public void _animationProjectileDamageDeal()
        {
            Explode();
        }

        public void _animationProjectileEnableDamageDeal()
        {
            ProjectileCollidersEnable(true);
        }
        #endregion

        #region Gizmos
        private void OnDrawGizmos()
        {
            Gizmos.DrawWireSphere(transform.position, transform.localScale.magnitude * 0.5f * damageRange);
        }
        #endregion
    }
}
