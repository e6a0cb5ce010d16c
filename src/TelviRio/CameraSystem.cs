using UnityEngine;

namespace TelviRio
{
    /// <summary>
    /// Moves a camera through a delegate picked from camType in Init. LateUpdate only calls the
    /// delegate after Init has run.
    /// </summary>
    public class CameraSystem : MonoBehaviour
    {
        public bool isInitialized;
        public CameraBehaviourType camType;

        //Delegate for updating the camera's behaviour
        public delegate void CameraUpdate();
        public CameraUpdate camUpdate;

        //Section for the camera part
        [Space(5)]
        public Transform followTransform;
        private Vector3 followPosition;
        public float positionTransitionSpeed = 5;

        public Transform lookAtTransform;
        public Vector3 lookAtPoint;

        public Vector3 cameraOffsetPosition;

        [Space(5)]
        public Transform targetTransform;
        public Vector3 targetCamPosition;
        public Transform camTransform;

        [Space(5)]
        public float cameraZoom;
        public float currentX = 0;
        public float currentY = 0; // The camera pitch on the target following camera
        private const float Y_ANGLE_MIN = -60.0f;
        private const float Y_ANGLE_MAX = 60.0f;

         public float rotationTransitionSpeed = 5;
        private Vector3 cameraFinalPosition;

        /// <summary>
        /// 1. Assign the Camrea Behaviour to the updater function using the enum for
        /// the camera behaviour type 
        /// 2. Assign the cameraOffsetPosition using the position of the object you want to follow
        /// </summary>
        public void Init()
        {
            // LateUpdate writes through camTransform and followTransform. Init must run, and
            // followTransform must be set, before the first LateUpdate.
            camTransform = transform;

            // Any camType not matched below leaves camUpdate as it was.
            if (camType == CameraBehaviourType.FirstPerson)
            {
                camUpdate = FirstPerson;
            }
            else if (camType == CameraBehaviourType.ThirdPerson)
            {
                camUpdate = ThirdPerson;
            }
            else if (camType == CameraBehaviourType.Sidescroll)
            {
                camUpdate = Sidescroll;
            }
            else if (camType == CameraBehaviourType.Isometric)
            {
                camUpdate = Isometric;
            }

            isInitialized = true;

        }

        private void Update()
        {

        }

        /// <summary>
        /// Runs after every Update, so the follow target has already moved this frame.
        /// </summary>
        private void LateUpdate()
        {
            if (isInitialized)
            {
                camUpdate();

            }

            // Applied every frame whichever behaviour is active. The camera always faces
            // followTransform, not lookAtTransform.
            camTransform.position = cameraFinalPosition;
            camTransform.LookAt(followTransform.position);

        }

        public virtual void FirstPerson()
        {

        }

        public virtual void ThirdPerson()
        {
            followPosition = followTransform.position;
            Vector3 cameraZoomOffset = new Vector3(0.0f, 0.0f, -DynamicZoom());
            // Pitch comes from currentY and yaw from currentX; roll is always zero.
            Quaternion rotation = Quaternion.Euler(currentY, currentX, 0);
            // Example: with zoom 5 and both angles 0, the camera sits 5 units along world -Z from
            // the target.
            cameraFinalPosition = followPosition + (rotation * cameraZoomOffset);

            // Once lookAtTransform is set, the delegate switches to ThirdPersonTargetLock from the
            // next frame, and nothing here switches it back.
            if (lookAtTransform)
            {
                camUpdate = ThirdPersonTargetLock;
            }
        }

        public virtual void ThirdPersonTargetLock()
        {

        }

        public virtual void Sidescroll()
        {
            followPosition = followTransform.position;
            Vector3 cameraZoomOffset = new Vector3(0.0f, 0.0f, -DynamicZoom());
            // The offset ignores the orbit angles, but DynamicZoom still tests along the rotated
            // line. The lerp factor is speed times frame time, e.g. 5 * 0.016 = 0.08 of the
            // remaining gap per frame, so smoothing depends on frame rate.
            cameraFinalPosition = Vector3.Lerp(camTransform.position, followPosition + cameraZoomOffset, positionTransitionSpeed * Time.deltaTime);
        }

        public virtual void SidescrollTargetLock()
        {

        }

        public virtual void Isometric()
        {

        }

        public virtual void IsometricTargetLock()
        {

        }

        /// <summary>
        /// This is for calculating the change in x and y rotation of the camera
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void InputCurrentXYAxis(float x, float y)
        {
            currentX += x;
            currentY += y;
            // Pitch is kept within ±60 degrees so the camera cannot pass over the top. Yaw is
            // unbounded and keeps accumulating.
            currentY = Mathf.Clamp(currentY, Y_ANGLE_MIN, Y_ANGLE_MAX);
        }

        /// <summary>
        /// This is for setting the dynamic zoom of the camera according to other physics objects
        /// surrounding the camera and from it,s follow area
        /// </summary>
        /// <returns></returns>
        float DynamicZoom()
        {
            Vector3 cameraZoomOffset = new Vector3(0.0f, 0.0f, -cameraZoom);
            Quaternion rotation = Quaternion.Euler(currentY, currentX, 0);
            // The point where an unobstructed camera would sit, using the same rotation as
            // ThirdPerson.
            Vector3 zoomPosition = followPosition + (rotation * cameraZoomOffset);
            float dynamicCameraZoom = cameraZoom;


            RaycastHit hit;
            // Only the first hit counts. The follow target itself and objects tagged Enemy never
            // pull the camera in.
            if (Physics.Linecast(followPosition, zoomPosition, out hit))
            {
                if (hit.transform)
                {
                    if (hit.transform != followTransform)
                    {
                        if (!hit.transform.tag.Equals("Enemy"))
                        {
                            // Stops one unit short of the obstacle, e.g. a wall 3 units away gives
                            // a zoom of 2.
                            dynamicCameraZoom = Vector3.Distance(followPosition, hit.point) - 1.0f;
                        }
                    }
                }

            }

            // A hit closer than one unit would give a negative zoom. Clamping it puts the camera
            // on the target instead of past it.
            if (dynamicCameraZoom <= 0)
            {
                dynamicCameraZoom = 0;
            }

            Debug.DrawLine(followPosition, zoomPosition, Color.blue);
            return dynamicCameraZoom;

        }

        //This is a function for resetting the follow target camera
        public void ResetCamera()
        {
            cameraOffsetPosition = Vector3.zero;

            if (followTransform)
            {
                // Yaw is matched to the target's heading so the camera ends up behind it. Pitch
                // keeps its value.
                currentX = followTransform.rotation.eulerAngles.y;
            }

        }

        public void SetTargetTransform(Vector3 newTargetPosition)
        {
            targetCamPosition = newTargetPosition;
        }
    }

}
