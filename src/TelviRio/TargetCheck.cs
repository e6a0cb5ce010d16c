namespace TelviRio
{
    using UnityEngine;

    /// <summary>
    /// Static helpers for distance and facing tests between two transforms.
    /// </summary>
    public class TargetCheck
    {
        /// <summary>
        /// Calculates the direction from one transform to another.
        /// </summary>
        /// <param name="fromATransform">Starting transform.</param>
        /// <param name="toBTransform">Target transform.</param>
        /// <param name="disregardYAxis">Option to disregard the Y axis when calculating the direction.</param>
        /// <returns>Normalized direction vector from fromATransform to toBTransform.</returns>
        public static Vector3 TargetDirection(Transform fromATransform, Transform toBTransform, bool disregardYAxis = false)
        {
            // Calculate the difference between the target position and the current position
            // to get the direction from the current position to the target position
            Vector3 targetDirection = TargetPosition(toBTransform) - TargetPosition(fromATransform);

            if (disregardYAxis)
            {
                targetDirection.y = 0;
            }

            // Return the normalized direction vector
            return targetDirection.normalized;
        }

        /// <summary>
        /// Gets the position of the target transform.
        /// </summary>
        /// <param name="targetTransform">The target transform.</param>
        /// <returns>The position of the target transform.</returns>
        public static Vector3 TargetPosition(Transform targetTransform)
        {
            // A missing transform gives the origin and logs an error, so any direction computed
            // from it points at or away from world zero.
            if (targetTransform)
            {
                return targetTransform.position;
            }

            Debug.LogError("TargetPosition(): No target transform defined");

            return Vector3.zero;
        }

        /// <summary>
        /// Calculates the difference between target and current.
        /// </summary>
        /// <param name="transformA">Current transform.</param>
        /// <param name="transformB">Target transform.</param>
        /// <returns>Difference between target and current.</returns>
        public static float TargetDistance(Transform transformA, Transform transformB)
        {
            // Calculate the distance from the surface of the main object to the surface of the target along the direction
            Vector3 currentPosToDirectionNormalized = transformA.position + TargetDirection(transformA, transformB).normalized * transformA.localScale.magnitude * 0.25f;
            Vector3 targetPosToDirectionNormalized = transformB.position + TargetDirection(transformB, transformA).normalized * transformB.localScale.magnitude * 0.25f;
            Debug.DrawLine(currentPosToDirectionNormalized, targetPosToDirectionNormalized, Color.green);
            float distanceToSurface = Vector3.Distance(currentPosToDirectionNormalized, targetPosToDirectionNormalized);
            if (distanceToSurface <= 0)
            {
                distanceToSurface = 0;
            }

            // Calculate the distance from the center of the current object to the center of the target object, considering the objects' shape offsets
            float offset = (transformA.localScale.magnitude + transformB.localScale.magnitude) * 0.25f;
            distanceToSurface = Vector3.Distance(transformA.position, transformB.position) - offset;
            if (distanceToSurface <= 0)
            {
                distanceToSurface = 0;
            }

            // Return the distance
            return distanceToSurface;
        }

        /// <summary>
        /// Checks how much "this" object is facing towards the target.
        /// </summary>
        /// <param name="thisTransform">The transform of the object facing.</param>
        /// <param name="targetTransform">The target transform.</param>
        /// <returns>The dot product between the forward direction of thisTransform and the direction towards targetTransform.</returns>

        public static float IsFacingTarget(Transform thisTransform, Transform targetTransform)
        {
            // Calculate the angle between object's forward direction and the direction towards the target using dot product
            return Vector3.Dot(TargetDirection(thisTransform, targetTransform), thisTransform.forward);
        }
        /// <summary>
        /// A distance of 0 passes only for touching objects, and 0.5 means the target is within
        /// about 60 degrees of forward.
        /// </summary>
        public static bool IsTargetInRange(Transform thisTransform, Transform targetTransform, float distance = 0, float facingToTarget = 0.5f)
        {
            float targetDistance = TargetDistance(thisTransform, targetTransform);
            float isFacingTarget = IsFacingTarget(thisTransform, targetTransform);

            if (targetDistance <= distance && isFacingTarget >= facingToTarget)
            {
                return true;
            }
            return false;
        }
        public float TargetScaleMagnitude(Transform _target = null)
        {
            return _target.localScale.magnitude;
        }
    }
}
