/*
 * Pushes its owner character through a timed motion. Once started, each ApplyReactionMotion call
 * counts motionTime down, builds a velocity from a callback-supplied or forward direction, and
 * eases the owner's moveDirection toward it. When the time runs out, ReactionMotionStop zeroes the
 * direction, time and speed.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;

namespace TelviRio
{
    [System.Serializable]
    public class CharacterControllerActionMotionReaction
    {
        public CharacterControllerCore owner;
        [Title("Attack Motion Reaction")]
        public bool motionTrigger;
        public Vector3 motionMoveDirection;
        public float motionTime;
        public float motionSpeed;

        public CharacterControllerActionMotionReaction(CharacterControllerCore newOwner)
        {
            owner = newOwner;
        }

        public virtual void ApplyReactionMotion(MotionLogic motionLogic = null)
        {
            if (motionTrigger)
            {
                if (motionTime > 0)
                {
                    motionTime -= Time.deltaTime;

                    if (motionLogic != null)
                    {
                        // The callback supplies the direction in place of the owner's forward, and
                        // whatever motionMoveDirection holds afterwards is scaled below.
                        motionLogic();
                    }
                    else
                    {
                        motionMoveDirection = owner.transform.forward;
                    }

                    // Worked example: forward (0,0,1) with motionSpeed 2 becomes (0,0,20), and
                    // owner.gravity is then added on y.
                    motionMoveDirection *= motionSpeed * 10;

                    motionMoveDirection = motionMoveDirection + (Vector3.up * owner.gravity);
                }
                else
                {
                    ReactionMotionStop();
                }
            }

            // Runs even when not triggered, so after a stop the owner's moveDirection eases toward
            // the zeroed direction.
            owner.moveDirection = Vector3.Lerp(owner.moveDirection, motionMoveDirection, 10 * Time.deltaTime);
        }

        public delegate void MotionLogic();

        public void ReactionMotionStart()
        {
            motionTrigger = true;
        }

        public void SetReactionMotionDirection(Vector3 newMotionMoveDirection)
        {
            motionMoveDirection = newMotionMoveDirection;
        }

        public void SetReactionMotionProperties(float newMotionSpeed, float newMotionTime)
        {
            motionSpeed = newMotionSpeed;
            motionTime = newMotionTime;
        }

        public void ReactionMotionStop()
        {
            motionMoveDirection = Vector3.zero;
            motionTime = 0;
            motionSpeed = 0;
            motionTrigger = false;
        }
    }
}
