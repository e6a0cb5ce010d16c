using MisaVikStateMachine;
using Cinemachine;
using Sirenix.OdinInspector;
using UnityEngine;

namespace TelviRio
{
    /// <summary>
    /// Base MonoBehaviour for every character: Update and LateUpdate do nothing but the sidescroll
    /// z clamp until Init has run, so a subclass must call Init after setting characterController,
    /// animator and stateMachine.
    /// </summary>
    public class CharacterControllerCore : MonoBehaviour
    {
        [BoxGroup("Initialization Status")]
        public bool isInitialized = false;

        [BoxGroup("Initialization Status")]
        public CharacterController characterController;

        [BoxGroup("Initialization Status")]
        public Animator animator;

        /// <summary>
        /// The different types of character controller of the project.
        /// </summary>
        [FoldoutGroup("Set Character Control Type", false)]
        [EnumToggleButtons]
        public ControllerTypes controllerType = ControllerTypes.ThreeDimensional;


        /// <summary>
        /// Chooses which axes ApplyMovement and ApplyRotation drive: x/z on the ground plane for
        /// ThreeDimensional, x/y with z held at zero for Sidescroll.
        /// </summary>
        public enum ControllerTypes
        {
            ThreeDimensional,
            Sidescroll,
        }

        [FoldoutGroup("State Machine Status", false)]
        public CharacterStates targetCharacterState;

        [FoldoutGroup("State Machine Status", false)]
        public StateMachine stateMachine;

        [FoldoutGroup("Gravity Properties", false)]
        public float gravity;
        [FoldoutGroup("Gravity Properties", false)]
        public float gravityAcceleration = 20f;

        [FoldoutGroup("Set Rotation Speed", false)]
        public float turnSpeed = 10f;

        [FoldoutGroup("Camera Transform", false)]
        public Transform characterCamera;
        [FoldoutGroup("Camera Transform", false)]
        public CameraSystem cameraSystem;

        [FoldoutGroup("Character Inputs", false)]
        public bool isGrounded;

        [FoldoutGroup("Character Inputs", false)]
        public float inputX = 0;
        [FoldoutGroup("Character Inputs", false)]
        public float inputY = 0;
        [FoldoutGroup("Character Inputs", false)]
        public Vector2 inputDirection
        {
            get
            {
                // Normalized, so a diagonal input of (1, 1) gives about (0.707, 0.707) and the
                // length is 1 for any non-zero input and 0 for none.
                return new Vector2(inputX, inputY).normalized;
            }
            set
            {
                inputX = value.x;
                inputY = value.y;
            }
        }
        public float inputIntensity
        {
            get
            {
                // Because inputDirection is normalized, this is only ever 0 or 1, so analog stick
                // strength never scales the speed.
                return Vector2.Distance(Vector2.zero, inputDirection);
            }
        }
        [FoldoutGroup("Character Inputs", false)]
        public float lastInputX = 0;
        [FoldoutGroup("Character Inputs", false)]
        public float lastInputY = 0;

        [FoldoutGroup("Character Inputs", false)]
        public float lastRotInputX = 0;
        [FoldoutGroup("Character Inputs", false)]
        public float lastRotInputY = 0;

        [FoldoutGroup("Character Inputs", false)]
        public bool enableSpeedLerp = false;
        [FoldoutGroup("Character Inputs", false)]
        public float speedLerp = 10f;
        [FoldoutGroup("Character Inputs", false)]
        public float outputMoveSpeed;
        /// <summary>
        /// With lerp enabled the speed eases towards 5 per unit of intensity; without it the speed
        /// jumps to 10, so switching enableSpeedLerp halves the top speed.
        /// </summary>
        public virtual float MovementSpeedOutput()
        {
            if (enableSpeedLerp)
            {
                outputMoveSpeed = Mathf.Lerp(outputMoveSpeed, 5f * inputIntensity, speedLerp * Time.deltaTime);
            }
            else
            {
                outputMoveSpeed = 10f * inputIntensity;
            }
            return outputMoveSpeed;
        }

        [FoldoutGroup("Character Physics Status", false)]
        public Vector3 moveDirection;
        [FoldoutGroup("Character Physics Status", false)]
        public Vector3 lookDirection;

        [FoldoutGroup("Character Physics Status", false)]
        [Space(5)]
        private Vector3 characterVelocityVector; // A protected Vector3 containing the magnitude of its velocity
        [FoldoutGroup("Character Physics Status", false)]
        public float characterOverallVelocity; // Contains the magnitude of the value of the total amount of velocity. Use it if you need a fixed reference of the total velocity instead of adding each of the other velocity for each 3D axis vectors.
        [FoldoutGroup("Character Physics Status", false)]
        public float characterHorizontalVelocity; // Contains the magnitude of the value of the horizontal amount of velocity.
        [FoldoutGroup("Character Physics Status", false)]
        public float characterVerticalVelocity; // Contains the magnitude of the value of the vertical amount of velocity.
        private bool hasVelocitySample = false;

        /// <summary>
        /// Used for getting the ground's slope normal.
        /// </summary>
        [FoldoutGroup("Character Physics Status", false)]
        [Space(5)]
        public Vector3 groundSlopeDirection;
        private RaycastHit groundHitInfo;
        [FoldoutGroup("Character Physics Status", false)]
        public float groundAngle;

        private void Awake()
        {
            CoreAwake();
        }
        private void Start()
        {
            CoreStart();
        }
        private void Update()
        {
            // Velocity must be sampled before CoreUpdate and the state update so that states read
            // the motion the controller reported for the previous Move.
            if (isInitialized)
            {
                // This method gets the velocity of a character controller and organise it like actually being able to know those information by calling it by their own names instead of figuring out
                PhysicsCharacterControllerVelocityCheck();

                
                CoreUpdate();

                // The target state is applied every frame, so anything that sets
                // targetCharacterState takes effect on the next Update.
                stateMachine.TargetState(targetCharacterState.ToString());
                stateMachine.StateUpdate();

                GroundSlopeCheck();
            }

            // 2D views must have zero in the z axis
            if (controllerType == ControllerTypes.Sidescroll)
            {
                // Runs even before Init, so a sidescroll character is pinned to z = 0 from its
                // first frame.
                transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
            }
        }
        private void LateUpdate()
        {
            if (isInitialized)
            {
                // Derived velocity values are computed in LateUpdate from the sample taken in
                // Update, so they stay at zero until Update has run once after Init.
                PhysicsCharacterVelocityCheck();

                CoreLateUpdate();

                // Move is called exactly once per frame, after CoreLateUpdate, so moveDirection
                // has to be final by the end of CoreLateUpdate.
                characterController.Move(moveDirection * Time.deltaTime);

                // Quaternion.LookRotation logs a warning for a zero vector, so lookDirection must
                // be set to something non-zero before Init completes.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(lookDirection), turnSpeed * Time.deltaTime);
                
            }
        }
                    
        /// <summary>
        /// A method to refresh all the current values in the base core class from being a character controller, action triggers and states. 
        /// </summary>
        #region "Core Methods"
        public virtual void CoreAwake()
        {

        }

        /// <summary>
        /// A method to refresh all the current values in the base core class from being a character controller, action triggers and states. 
        /// </summary>
        public virtual void CoreStart()
        {

        }

        /// <summary>
        /// A method to refresh all the current values in the base core class from being a character controller, action triggers and states. 
        /// </summary>
        public virtual void CoreUpdate()
        {
        }

        /// <summary>
        /// A method to refresh all the current values in the base core class from being a character controller, action triggers and states. 
        /// </summary>
        public virtual void CoreLateUpdate()
        {
        }

        #endregion "Core Methods"

        
        /// <summary>
        /// Sets up the states first and then flips isInitialized, so the Update loop never runs
        /// against an unconfigured state machine.
        /// </summary>
        public virtual void Init()
        {
            InitStateMachineStates();

            isInitialized = true;
        }

        #region "State Machine Level"

        private void InitStateMachineStates()
        {
            StateMachineSetup();
        }

        /// <summary>
        /// A method exclusively used to initialize the state machine status depending on the child class being implemented.
        /// </summary>
        public virtual void StateMachineSetup()
        {
            // To initialize the states of the character depending on the inheritable class, please override the StateMachineSetup method.
        }

        #endregion "State Machine Level"

        /// <summary>
        /// Feeds the current input axes to the camera system attached to the character (if there is one).
        /// </summary>
        public void ApplyCameraSystemCurrentAxis()
        {
            if (controllerType == ControllerTypes.ThreeDimensional)
            {
                if (cameraSystem)
                {
                    // The horizontal camera axis follows movement input scaled by 100 per second;
                    // the vertical axis comes straight from the mouse and is inverted.
                    float xAxis = inputDirection.x * 100f * Time.deltaTime;
                    float yAxis = -Input.GetAxis("Mouse Y");

                    cameraSystem.InputCurrentXYAxis(xAxis, yAxis);
                }
            }
        }

        /// <summary>
        /// The character will be moved by the current input or by the given override direction.
        /// </summary>
        /// <param name="inputXOverride"> Overrides the horizontal input when it or inputYOverride is not zero.</param>
        /// <param name="inputYOverride"> Overrides the vertical input when it or inputXOverride is not zero.</param>
        /// <param name="speedOverride"> Overrides the movement speed when greater than zero.</param>
        public virtual void ApplyMovement(float inputXOverride = 0f, float inputYOverride = 0f, float speedOverride = 0f)
        {
            // The last non-zero input is kept, so with no input the character keeps moving along
            // its previous heading at the speed MovementSpeedOutput returns.
            if (inputX != 0 || inputY != 0)
            {
                lastInputX = inputX;
                lastInputY = inputY;
            }
            Vector2 moveInput = new Vector2(lastInputX, lastInputY);
            // The override replaces the direction only when at least one of its components is
            // non-zero; (0, 0) means no override.
            if (inputXOverride != 0f || inputYOverride != 0f)
            {
                moveInput.x = inputXOverride;
                moveInput.y = inputYOverride;
            }
            moveInput = moveInput.normalized;

            // Negative y matters only in sidescroll mode, where it would push the character into
            // the floor on top of gravity.
            if (isGrounded && controllerType == ControllerTypes.Sidescroll)
            {
                // Make sure gravity isnt counter the floor, therefore amplifing gravity
                if (moveInput.y < 0)
                {
                    moveInput.y = 0;
                }
            }

            if (controllerType == ControllerTypes.ThreeDimensional)
            {
                if (characterCamera)
                {
                    // While slope sliding, input is applied in world axes and not relative to the
                    // camera.
                    if (!stateMachine.IsState(CharacterStates.SlopeSlide.ToString()))
                    {
                        // Zeroing x and z on the quaternion and renormalizing keeps only the
                        // camera yaw, so input is taken relative to where the camera faces
                        // horizontally.
                        Quaternion cameraRotation = characterCamera.rotation;
                        cameraRotation.x = 0f;
                        cameraRotation.z = 0f;
                        cameraRotation = cameraRotation.normalized;
                        moveDirection = cameraRotation * new Vector3(moveInput.x, 0f, moveInput.y).normalized;
                    }
                    else
                    {
                        moveDirection = new Vector3(moveInput.x, 0f, moveInput.y).normalized;
                    }
                }
                else
                {
                    moveDirection = new Vector3(moveInput.x, 0f, moveInput.y).normalized;
                }
            }
            else if (controllerType == ControllerTypes.Sidescroll)
            {
                moveDirection = new Vector3(moveInput.x, moveInput.y, 0f).normalized;
            }

            // Any positive override replaces the computed speed completely; zero or a negative
            // value falls back to MovementSpeedOutput.
            if (speedOverride > 0f)
            {
                moveDirection *= speedOverride;
            }
            else
            {
                moveDirection *= MovementSpeedOutput();
            }

            // Applying Gravity last
            moveDirection += Vector3.up * gravity;
        }


        /// <summary>
        /// The character will be rotated towards the given input direction.
        /// </summary>
        /// <param name="controlInput"> The direction the character should face.</param>
        /// <param name="pitch"> The vertical component of the look direction.</param>
        public virtual void ApplyRotation(Vector2 controlInput, float pitch)
        {
            // The whole component and its actual transform rotation will rotate on the target direction axis.
            if (controllerType == ControllerTypes.ThreeDimensional)
            {
                if (characterCamera)
                {
                    if (!stateMachine.IsState(CharacterStates.SlopeSlide.ToString()))
                    {
                        Quaternion cameraRotation = characterCamera.rotation;
                        cameraRotation.x = 0f;
                        cameraRotation.z = 0f;
                        cameraRotation = cameraRotation.normalized;

                        // A zero input leaves lookDirection unchanged, so the character keeps its
                        // last facing.
                        if (controlInput != Vector2.zero)
                        {
                            lookDirection = cameraRotation * new Vector3(controlInput.x, pitch, controlInput.y).normalized;
                        }
                    }
                    else
                    {
                        if (controlInput != Vector2.zero)
                        {
                            lookDirection = new Vector3(controlInput.x, pitch, controlInput.y).normalized;
                        }
                    }
                }
                else
                {
                    if (controlInput != Vector2.zero)
                    {
                        lookDirection = new Vector3(controlInput.x, pitch, controlInput.y).normalized;
                    }
                }
            }
            else if (controllerType == ControllerTypes.Sidescroll)
            {
                // The last non-zero x is remembered so a purely vertical input can still tell
                // which side the character faced.
                if (controlInput.x != 0)
                {
                    lastRotInputX = controlInput.x;
                }
                if (controlInput.y != 0)
                {
                    lastRotInputY = controlInput.y;
                }
                if (controlInput != Vector2.zero)
                {
                    if (controlInput.x == 0)
                    {
                        //Avoids issue on the up rotation, as it is keeping its rotation on x, even with the axis = 0, transiting from left to right
                        if (lastRotInputX > 0)
                        {
                            // A tiny x bias keeps the look vector off the exact vertical, so
                            // LookRotation keeps the left or right facing; for example, (0, 1)
                            // becomes (0.1, 1) before normalizing.
                            controlInput.x = 0.1f;
                        }
                        else
                        {
                            controlInput.x = -0.1f;
                        }
                    }

                   

                    lookDirection = new Vector3(controlInput.x, pitch, 0f).normalized;
                }
            }
        }


        /// <summary>
        /// The actual character physics of the character controller, as changing the character controller's physics completely destroy some elements of this component.
        /// </summary>

        #region "Character Velocity Methods"

        public void PhysicsCharacterControllerVelocityCheck()
        {
            // Sampled in Update so LateUpdate can derive the magnitudes without reading the
            // controller again.
            characterVelocityVector = characterController.velocity;

            hasVelocitySample = true;
        }

        public void PhysicsCharacterVelocityCheck()
        {
            if (hasVelocitySample)
            {
                characterOverallVelocity = new Vector3(characterVelocityVector.x, characterVelocityVector.y, characterVelocityVector.z).magnitude;
                if (controllerType == ControllerTypes.ThreeDimensional)
                {
                    characterHorizontalVelocity = new Vector3(characterVelocityVector.x, 0, characterVelocityVector.z).magnitude;
                }
                else
                {
                    // In sidescroll mode the z velocity is ignored, since motion is held to the
                    // x/y plane.
                    characterHorizontalVelocity = new Vector3(characterVelocityVector.x, 0, 0).magnitude;
                }
                // Vertical velocity is an unsigned magnitude, so rising and falling at the same
                // speed give the same value.
                characterVerticalVelocity = new Vector3(0, characterVelocityVector.y, 0).magnitude;
            }
        }

        #endregion "Character Velocity Methods"

        public void GroundSlopeCheck()
        {
            Vector3 down = Vector3.down;
            Debug.DrawRay(transform.position, down * transform.localScale.y, Color.red);
            // The ray has no length limit, so groundAngle reflects whatever lies below at any
            // height; the scale only affects the drawn debug ray.
            if (Physics.Raycast(transform.position, down * transform.localScale.y, out groundHitInfo))
            {
                Debug.Log("Ground Checking");
                // The double cross product gives the downhill direction along the surface; on flat
                // ground the normal is parallel to down and the result is zero.
                groundSlopeDirection = Vector3.Cross(Vector3.Cross(groundHitInfo.normal, Vector3.down), groundHitInfo.normal).normalized;
                if (groundSlopeDirection == Vector3.zero)
                {
                    // On flat ground this only moves the zero vector a small step towards forward,
                    // giving a short vector near zero.
                    groundSlopeDirection = Vector3.Lerp(groundSlopeDirection, transform.forward, Time.deltaTime);
                }

                // 0 on flat ground, 90 on a vertical wall.
                groundAngle = Vector3.Angle(groundHitInfo.normal, Vector3.up);
            }
            Debug.DrawRay(transform.position, groundSlopeDirection);
        }

        /// <summary>
        /// Accelerates the gravity downwards until it reaches the maximum amount.
        /// </summary>
        /// <param name="maxGravity"> The highest amount of gravity value, it is a float to indicate that fractional values can also be accepted. </param>
        public void ApplyGravity(float maxGravity)
        {
            // Gravity is a signed vertical speed that grows more negative; for example, with
            // acceleration 20 and maxGravity 30 it reaches -30 after about 1.5 seconds and then
            // stays there.
            if (gravity > -maxGravity)
            {
                gravity -= gravityAcceleration * Time.deltaTime;
            }
            else
            {
                // Snaps to the cap so overshooting by one frame's step never pushes it past
                // -maxGravity.
                gravity = -maxGravity;
            }
        }
    }
}
