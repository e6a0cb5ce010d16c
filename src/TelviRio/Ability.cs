/*
 * Sets up one attack. It has a melee reach test against tagged units and a projectile volley that
 * is spawned, charged and then fired. _animationProjectileInit clones the prefab into
 * projectileInstanceArray and holds the clones on a spawn point. ApplyProjectileCharge then raises
 * projectileChargeLevel each frame. _animationProjectileCast copies the settings onto each clone,
 * detaches it and aims it. The cast step reads the list by index and then empties it, so an init
 * must come before every cast.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace TelviRio
{
    [System.Serializable]
    public class Ability : MonoBehaviour
    {
        [TitleGroup("Ability Reach Properties")] public Transform damageAreaTransform;
        [TitleGroup("Ability Reach Properties")] public float range;
        [TitleGroup("Ability Reach Properties")] public float width;
        [TitleGroup("Ability Reach Properties")] public float height;

        [TitleGroup("Ability Strength Properties")] public bool isInvincible;
        [TitleGroup("Ability Strength Properties")] public long damage;
        [TitleGroup("Ability Strength Properties")] public long cost;

        [TitleGroup("Projectile Cast Properties")] public AbilityProjectile.ProjectileTypes projectileType;
        [TitleGroup("Projectile Cast Properties")] public AbilityProjectile.ProjectileDeathTypes projectileDeathType;
        [TitleGroup("Projectile Cast Properties")] public Transform projectileSpawnPointOverride;
        [TitleGroup("Projectile Cast Properties")] public Color projectileColor = Color.white;
        [TitleGroup("Projectile Cast Properties")] public GameObject projectilePrefab;
        [TitleGroup("Projectile Cast Properties")] public float projectileScale = 1;
        /// <summary>
        /// Also chooses the aiming pattern: 1 fires straight, 2 or 3 fan out, and more than 3 fire
        /// one straight and fan the rest.
        /// </summary>
        [TitleGroup("Projectile Cast Properties")] public int projectileCount = 1;
        [TitleGroup("Projectile Cast Properties")] public float projectileSpread = 1;
        /// <summary>
        /// Set to true by InstantiateProjectiles when projectileIsChargeable is on.
        /// ApplyProjectileCharge does nothing until then, and nothing in this class sets it back to
        /// false.
        /// </summary>
        private bool projectileChargingEnabled;
        [TitleGroup("Projectile Cast Properties")] public bool projectileIsChargeable;
        /// <summary>
        /// Rises from 0 to 1 while charging, is copied to each projectile on cast and is reset to 0
        /// afterwards.
        /// </summary>
        [TitleGroup("Projectile Cast Properties")] public float projectileChargeLevel;
        /// <summary>
        /// Added per second of charging, so at 0.1 a full charge from 0 to 1 takes about 10
        /// seconds.
        /// </summary>
        [TitleGroup("Projectile Cast Properties")] public float projectileChargeSpeed = 0.1f;

        [TitleGroup("Projectile Reach Properties")] public bool projectileFollowTarget;
        [TitleGroup("Projectile Reach Properties")] public float projectileTurnToTargetSpeed = 2;
        [TitleGroup("Projectile Reach Properties")] public float projectileDamageRange = 1f;

        [TitleGroup("Projectile Lifetime Properties")] public float projectileLifetime;
        [TitleGroup("Projectile Motion Properties")] public float projectileMoveSpeed;

        [TitleGroup("Projectile Hit Properties")] public int projectileHitCount = 1;
        [TitleGroup("Projectile Hit Properties")] public float projectileHitDelayTime = 0.1f;

        [Title("Animation String Hit Properties")]
        public List<ComboStringProperties> animationStringProperties;

        [Space(5)]
        [Title("Ability Effects")]
        public AbilityParticleEffectsManager particleManager;


        [FoldoutGroup("Projectile Instance Array")]
        public List<Transform> projectileInstanceArray = new List<Transform>();


        public void InstantiateProjectiles()
        {

            // Cloning an inactive prefab gives inactive clones; the prefab is made active again
            // once all the copies exist.
            projectilePrefab.SetActive(false);
            for (int i = 0; i < projectileCount; i++)
            {
                GameObject clone = Instantiate(projectilePrefab);
                clone.transform.localScale = new Vector3(projectileScale, projectileScale, projectileScale);
                clone.transform.position = Vector3.zero;
                // Clones are appended rather than replacing the list, so two inits without a cast
                // in between leave 2 × projectileCount entries.
                projectileInstanceArray.Add(clone.transform);
            }

            projectilePrefab.SetActive(true);

            if (projectileIsChargeable)
            {
                projectileChargingEnabled = true;
            }
        }

        //This is a function clearing the projectiles that are still on the scene
        public void ClearProjectileInstanceArray()
        {
            // Projectiles already handed off by a cast are no longer in the list, so this leaves
            // them alone.
            foreach (Transform projectile in projectileInstanceArray)
            {
                Destroy(projectile.gameObject);
            }

            projectileInstanceArray = new List<Transform>();

        }

        /// <summary>
        /// Each clone goes to projectileSpawnPointOverride when that is set, otherwise to
        /// connector. It is centred there with its colliders off, so it cannot hit anything while
        /// held.
        /// </summary>
        public virtual void _animationProjectileInit(Transform connector)
        {

            InstantiateProjectiles();

            foreach (Transform projectile in projectileInstanceArray)
            {
                if (!projectileSpawnPointOverride)
                {
                    projectile.SetParent(connector);
                }
                else
                {
                    projectile.SetParent(projectileSpawnPointOverride);
                }

                projectile.localPosition = Vector3.zero;
                projectile.GetComponent<AbilityProjectile>().ProjectileCollidersEnable(false);
                projectile.GetComponent<AbilityProjectile>().SetProjectileColor(projectileColor);
            }

            // Only the first clone is shown while held; the rest stay inactive until the cast
            // activates them.
            if (projectileInstanceArray.Count > 0)
            {
                projectileInstanceArray[0].gameObject.SetActive(true);
            }

        }

        /// <summary>
        /// Indexes projectileInstanceArray directly, so a prior init must have filled at least
        /// projectileCount clones.
        /// </summary>
        public virtual void _animationProjectileCast(Transform owner, ComboStringProperties currentComboString, Transform target = null)
        {
            Quaternion spreadRotation = transform.rotation;
            float rollAngle = 0f;

            // Integer division: 2 projectiles give 180 and 3 give 120.
            float angle = projectileCount > 0 ? 360 / projectileCount : 0;

            //this is the exception based on the projectile spread
            if (projectileCount > 3)
            {
                // With more than 3, index 1 flies straight and does not roll, so only
                // projectileCount - 1 projectiles share the circle. For example, 5 gives 360 / 4 =
                // 90, and the fanned ones roll at 0, 90, 180 and 270.
                angle = 360 / (projectileCount - 1);
            }

            for (int i = 0; i < projectileCount; i++)
            {

                AbilityProjectile projectile = projectileInstanceArray[i].gameObject.GetComponent<AbilityProjectile>();

                // Read before the clone is unparented below, so the fan branches can still place
                // it at the spawn point.
                Transform pParent = projectile.transform.parent;

                // Settings are copied at cast time, not at init. This picks up the current charge
                // level and the combo string's hit reaction values.
                projectile.SetProjectileColor(projectileColor);
                projectile.owner = owner;
                projectile.target = target;
                projectile.projectileType = projectileType;
                projectile.projectileDeathType = projectileDeathType;
                projectile.hitCount = projectileHitCount;
                projectile.hitDelayTime = projectileHitDelayTime;
                projectile.damage = damage;
                projectile.damageRange = projectileDamageRange;
                projectile.lifetime = projectileLifetime;
                projectile.followTarget = projectileFollowTarget;
                projectile.turnToTargetSpeed = projectileTurnToTargetSpeed;
                projectile.isChargeable = projectileIsChargeable;
                projectile.chargeLevel = projectileChargeLevel;
                projectile.moveSpeed = projectileMoveSpeed;
                projectile.targetHitReactionPower = currentComboString.targetHitReactionPower;
                projectile.targetHitReactionTime = currentComboString.targetHitReactionTime;

                // The projectile is activated and initialised, then detached from the spawn point
                // so it no longer follows the caster. Only now are its colliders turned on.
                projectile.gameObject.SetActive(true);
                projectile.ProjectileInit();
                projectile.transform.SetParent(null);
                projectile.ProjectileCollidersEnable(true);



                // Single shot, fired along the owner's facing.
                if (projectileCount <= 1)
                {
                    projectile.AdjustProjectileDirection(owner.forward);
                }
                else if (projectileCount <= 3)
                {
                    // A point one unit ahead, pushed sideways by projectileSpread along
                    // spreadRotation's right axis. spreadRotation rolls by angle on each pass, so
                    // the offsets fan around forward, e.g. 3 projectiles roll at 0, 120 and 240.
                    Vector3 aimPoint = (transform.position + transform.forward) + (spreadRotation * Vector3.right * projectileSpread);
                    Vector3 forwardDirection = aimPoint - transform.position;

                    projectile.transform.position = pParent.position;
                    projectile.AdjustProjectileDirection(transform.forward);
                    projectile.transform.rotation = Quaternion.LookRotation(forwardDirection);
                    // an increate an angle for every recursive execution of your loop
                    rollAngle += angle;
                    //create a new Euler angle of rotation based on your angle variable
                    spreadRotation = Quaternion.Euler(spreadRotation.eulerAngles.x, spreadRotation.eulerAngles.y, rollAngle);
                }
                else
                {
                    // Index 1 is the straight shot. It leaves rollAngle unchanged, so the other
                    // projectiles keep even spacing.
                    if (i == 1)
                    {
                        projectile.AdjustProjectileDirection(owner.forward);
                    }
                    else
                    {
                        Vector3 aimPoint = (transform.position + transform.forward) + (spreadRotation * Vector3.right * projectileSpread);
                        Vector3 forwardDirection = aimPoint - transform.position;

                        projectile.transform.position = pParent.position;
                        projectile.AdjustProjectileDirection(transform.forward);
                        projectile.transform.rotation = Quaternion.LookRotation(forwardDirection);
                        // an increate an angle for every recursive execution of your loop
                        rollAngle += angle;
                        //create a new Euler angle of rotation based on your angle variable
                        spreadRotation = Quaternion.Euler(spreadRotation.eulerAngles.x, spreadRotation.eulerAngles.y, rollAngle);
                    }

                }

                projectile.ToggleProjectileChargingEffect(false);
            }

            // Fired projectiles are dropped from tracking, and the next volley starts charging
            // from 0.
            projectileInstanceArray = new List<Transform>();
            projectileChargeLevel = 0;

        }

        /// <summary>
        /// Growth is scaled by Time.deltaTime, so this expects one call per frame. The value can
        /// pass 1 by one step (for example 0.995 + 0.01 = 1.005) and is set back to 1 on the next
        /// call.
        /// </summary>
        public virtual void ApplyProjectileCharge()
        {
            if (projectileChargingEnabled == true)
            {
                if (projectileChargeLevel < 1)
                {
                    projectileChargeLevel += projectileChargeSpeed * Time.deltaTime;
                }
                else
                {
                    projectileChargeLevel = 1;
                }
            }
        }

        public virtual void DebugGizmo()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(damageAreaTransform.position, range);
        }

        /// <summary>
        /// This is the function that gets the targets within the reach of the attack from the attacking unit
        /// </summary>
        /// <returns></returns>
        public virtual List<Transform> TargetsInRange(Transform owner)
        {

            // A Player owner targets Enemy-tagged objects; any other owner targets Player-tagged
            // ones.
            string targetTag = "Player";
            if (owner.tag.Equals("Player"))
            {
                targetTag = "Enemy";
            }

            List<Transform> finalTargets = new List<Transform>();
            // The sphere is centred on damageAreaTransform, not on the owner.
            var colliders = Physics.OverlapSphere(damageAreaTransform.position, range);

            foreach (var collider in colliders)
            {
                // The owner's own collider is skipped. An object with several colliders on one
                // transform is added once per collider.
                if (collider.transform != owner)
                {
                    if (collider.transform.tag.Equals(targetTag))
                    {
                        finalTargets.Add(collider.transform);
                    }
                }
            }

            return finalTargets;
        }

        void OnDrawGizmos()
        {
            // Checked first because DebugGizmo reads damageAreaTransform.position.
            if (damageAreaTransform)
                DebugGizmo();
        }

    }
}
