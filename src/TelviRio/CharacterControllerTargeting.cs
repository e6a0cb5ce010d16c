/*
 * Keeps a list of candidate target transforms and picks the one nearest an owner as activeTarget.
 * Init must run first: it sets the owner and a fresh list, and until then UpdateTargeting does
 * nothing. AddTarget and AddTargets skip transforms already in the list and RemoveTarget drops
 * one, while each UpdateTargeting sorts the list by distance from the owner and takes the first
 * entry, or null when the list is empty.
 */
namespace TelviRio
{
    using Sirenix.OdinInspector;

    using System.Collections.Generic;
    using UnityEngine;

    [System.Serializable]
    public class CharacterControllerTargeting
    {
        [Title("Targeting Status")]
        private bool isInitialized = false;

        private Transform owner;

        public Transform activeTarget = null;
        public List<Transform> targetArray;

        public void Init(Transform newOwner)
        {
            owner = newOwner;
            targetArray = new List<Transform>();
            isInitialized = true;
        }

        public void UpdateTargeting()
        {
            if (isInitialized)
            {
                if (targetArray.Count > 0)
                {
                    SortTargetsByDistance();

                    Transform targetReference = targetArray[0];

                    if (activeTarget != targetReference)
                    {
                        activeTarget = targetReference;
                    }
                }
                else
                {
                    activeTarget = null;
                }
            }
        }

        /// <summary>
        /// Add a Transform list to the array
        /// </summary>
        public void AddTargets(List<Transform> targets)
        {
            // An empty list adds nothing and only logs an error.
            if (targets.Count > 0)
            {
                foreach (Transform enemy in targets)
                {
                    if (!targetArray.Contains(enemy))
                    {
                        AddTarget(enemy);
                    }
                }
            }
            else
            {
                Debug.LogError("You are trying to add an empty target list to CharacterControllerTargeting target array");
            }
        }

        /// <summary>
        /// Add a Transform to the array
        /// </summary>
        public void AddTarget(Transform _target)
        {
            if (!targetArray.Contains(_target))
            {
                targetArray.Add(_target);
            }
        }

        /// <summary>
        /// Remove a Transform from the array
        /// </summary>
        public void RemoveTarget(Transform _target)
        {
            if (targetArray.Contains(_target))
            {
                targetArray.Remove(_target);
            }
        }

        public void SortTargetsByDistance()
        {
            // Compares straight-line distances to the owner, so the nearest comes first; targets 5
            // and 3 units away end up ordered 3, 5. Each entry's position is read, so entries must
            // be live transforms.
            targetArray.Sort(delegate (Transform t1, Transform t2) 
            { 
                return Vector3.Distance(t1.position, owner.position).CompareTo
                (
                    Vector3.Distance(t2.position, owner.position)
                ); 
            });
        }
    }
}
