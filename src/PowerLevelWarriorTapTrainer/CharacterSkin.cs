/*
 * Runs a spawned character's visible side through a state machine keyed by CharacterStates names:
 * its transformations, aura, animator and power-up sound. Each tap from StageController calls
 * InputPowerUp, which requests PowerUp and refreshes a one-second keep-alive. The PowerUp update
 * falls back to Idle when that runs out or the stage timer reaches zero. It requests
 * Transformation once the stage score reaches the current threshold, unless the last level is
 * active. Transformation advances one level and requests Idle as soon as it is entered.
 * SetTransformation is where the active model, animator, next threshold and aura colour change
 * together.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class CharacterSkin : MonoBehaviour
    {
        [System.Serializable]
        public class TransformationLevel
        {
            /// <summary>
            /// Score threshold for leaving this level: with 1000 and 5000 on the first two entries,
            /// level 0 transforms at a score of 1000; the last entry's value is never checked.
            /// </summary>
            public long nextPowerLevel;
            public CharacterTransformation transformation;
        }

        public enum CharacterStates { Idle, PowerUp, Transformation, Paused};
        [Title("State Machine")] public CharacterStates targetState;
        public StateMachine stateMachine;

        [Title("Transformations")] public List<TransformationLevel> transformationList;
        public TelviRio.CharacterAura characterAura;
        public long boostChance;

        [Title("Transformation Status")]
        public int targetTransformationLevel;
        public int activeTransformationLevel;
        public long nextTransformationPowerLevel;
        public CharacterTransformation activeTransformation;

        [Title("Power Level")] public long powerLevel = 100;
        /// <summary>
        /// Base power times the active character's level times the transformation multiplier,
        /// truncated: 100 × level 3 × 1.5 gives 450.
        /// </summary>
        public long getPowerLevel { get {
                return (long)(powerLevel * 
                    GameManager.instance.dataManager.activeCharacter.levelUpSystem.level * 
                    activeTransformation.powerLevelMultiplier); } }
        public long getBoostChance { get {
                return boostChance; } }

        [Title("Status")] public Animator animator;
        public bool isPoweringUp = false;

        /// <summary>
        /// Seconds a power-up lasts after the last tap; exitPowerUpTime counts down from it.
        /// </summary>
        float exitPowerUpTimeConst = 1.0f;
        float exitPowerUpTime = 0;

        // Start is called before the first frame update
        void Start()
        {
            stateMachine = new StateMachine();
            stateMachine.AddState(CharacterStates.Idle.ToString(), this.IdleState_Update, this.IdleState_Enter, this.IdleState_Exit);
            stateMachine.AddState(CharacterStates.PowerUp.ToString(), this.PowerUpState_Update, this.PowerUpState_Enter, this.PowerUpState_Exit);
            stateMachine.AddState(CharacterStates.Transformation.ToString(), this.TransformationState_Update, this.TransformationState_Enter, this.TransformationState_Exit);
            stateMachine.AddState(CharacterStates.Paused.ToString(), this.PauseState_Update, this.PauseState_Enter, this.PauseState_Exit);

            // transformationList needs at least one entry, and the animator must be set before the
            // IsGrounded line below.
            activeTransformation = transformationList[0].transformation;
            animator = activeTransformation.GetComponent<Animator>();

            // When new character spawns, it would derive the isGround bool from the active location
            if (GameManager.instance.dataManager.activeLocation)
            {
                animator.SetBool("IsGrounded", GameManager.instance.dataManager.activeLocation.isGrounded);
            }

            // This runs before the aura is instantiated, so its SetColor call reaches the
            // serialized aura reference; the spawned aura is coloured again below and starts
            // disabled.
            SetTransformation(0);

            // Instantiate Character Aura
            characterAura = Instantiate(characterAura, transform);
            characterAura.SetColor(activeTransformation.auraColor);
            characterAura.Disable();
        }

        // Update is called once per frame
        void Update()
        {
            stateMachine.TargetState(targetState.ToString());
            stateMachine.StateUpdate();
        }

        public void InputPowerUp()
        {
            // Taps are ignored mid-transformation and unless the stage is Playing. Each accepted
            // tap resets the countdown, so taps at 0 s and 0.6 s keep the power-up until about 1.6
            // s.
            if(targetState != CharacterStates.Transformation && GameManager.instance.stageController.targetState == GameStates.Playing)
            {
                exitPowerUpTime = exitPowerUpTimeConst;

                if (targetState != CharacterStates.PowerUp)
                {
                    targetState = CharacterStates.PowerUp;
                }
            }
        }

        public void SetTransformation(int targetLevel)
        {
            // Clamps into the list: with three entries a request of 5 becomes 2 and -1 becomes 0.
            // Every model is then hidden so only the chosen one stays active.
            if(targetLevel >= transformationList.Count - 1)
            {
                targetLevel = transformationList.Count - 1;
            }
            if (targetLevel < 0) { targetLevel = 0; }

            foreach (TransformationLevel trans in transformationList)
            {
                trans.transformation.gameObject.SetActive(false);
            }

            activeTransformationLevel = targetLevel;
            activeTransformation = transformationList[activeTransformationLevel].transformation;
            activeTransformation.gameObject.SetActive(true);

            animator = activeTransformation.GetComponent<Animator>();
            if (GameManager.instance.dataManager.activeLocation)
            {
                animator.SetBool("IsGrounded", GameManager.instance.dataManager.activeLocation.isGrounded);
            }

            nextTransformationPowerLevel = transformationList[activeTransformationLevel].nextPowerLevel;

            characterAura.SetColor(activeTransformation.auraColor);
        }

        public void TransformationUpdate()
        {
            // At the last level nothing is checked, so the character cannot transform past the end
            // of the list.
            if(activeTransformationLevel < transformationList.Count - 1)
            {
                if (GameManager.instance.stageController.scorePowerLevel >= nextTransformationPowerLevel)
                {
                    targetState = CharacterStates.Transformation;
                }
            }
        }

        #region Idle State
        void IdleState_Enter()
        {
            animator.SetBool("IsPoweringUp", false);
            isPoweringUp = false;
            GameManager.instance.soundManager.SFXPowerUp.Stop();
        }

        void IdleState_Update()
        {

        }

        void IdleState_Exit()
        {

        }
        #endregion

        #region Power Up State
        void PowerUpState_Enter()
        {
            isPoweringUp = true;
            animator.SetBool("IsPoweringUp", true);
            GameManager.instance.soundManager.SFXPowerUp.Play();
        }

        void PowerUpState_Update()
        {
            // Order matters within one frame: an expired timer requests Idle, a reached threshold
            // then overrides it with Transformation, and an expired stage timer finally forces
            // Idle over both.
            if(exitPowerUpTime > 0) { exitPowerUpTime -= Time.deltaTime; } 
            else { targetState = CharacterStates.Idle; }

            TransformationUpdate();

            characterAura.Enable(GameManager.instance.stageController.scorePowerLevel);

            // Changing back to the idle state when the stage is over
            if(GameManager.instance.stageController.time <= 0)
            {
                targetState = CharacterStates.Idle;
            }
        }

        void PowerUpState_Exit()
        {
            isPoweringUp = false;
            animator.SetBool("IsPoweringUp", false);
            GameManager.instance.soundManager.SFXPowerUp.Stop();

            characterAura.Disable();
        }
        #endregion

        #region Transformation State
        void TransformationState_Enter()
        {
            // The counter is not clamped and may run past the list; SetTransformation clamps the
            // level actually used, and StageController resets the counter to 0 at each game start.
            targetTransformationLevel++;
            SetTransformation(targetTransformationLevel);

            // Set after SetTransformation, so it reaches the new model's animator; Idle's enter
            // turns it back off.
            animator.SetBool("IsPoweringUp", true);
            GameManager.instance.soundManager.SFXPowerUp.Play();

            Sfx.TriggerSfx(GameManager.instance.soundManager.SFXTransform, transform.position, TelviRio.Settings.Audio.sfxVolume);
            Gfx.TriggerGfx(GameManager.instance.soundManager.GFXTransform, transform.position, Vector3.forward);

            targetState = CharacterStates.Idle;
        }

        void TransformationState_Update()
        {
        }

        void TransformationState_Exit()
        {
        }
        #endregion

        #region Pause State
        void PauseState_Enter()
        {
        }

        void PauseState_Update()
        {
        }

        void PauseState_Exit()
        {
        }
        #endregion
    }
}
