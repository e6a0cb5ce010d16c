/*
 * Relays trigger enter and exit events from a separate collider to the origin projectile's
 * targeting list, adding only colliders with the target tag and removing any collider that leaves.
 * The tag is copied from origin once, in Start.
 */
using UnityEngine;

namespace TelviRio
{
    public class AbilityProjectileColliderEnter : MonoBehaviour
    {
        public AbilityProjectile origin;
        public string tagToTarget = "Enemy";

        private void Start()
        {
            tagToTarget = origin.tagToTarget;
        }

        /// <summary>
        /// Adds Targets to Target Array.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Equals(tagToTarget))
            {
                origin.projectileTargeting.AddTarget(other.transform);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            origin.projectileTargeting.RemoveTarget(other.transform);
        }
    }
}
