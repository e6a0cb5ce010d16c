/*
 * Chooses which Cinemachine virtual camera is live through a four-state machine keyed by the names
 * of the CameraStates values. Other classes drive it by writing targetState on the shared
 * instance: GameManager sets Start for a new game and End on the main menu, and StageController
 * sets Update once play begins. Start shows the start camera, and End shows the end camera. Update
 * cuts between random dynamic cameras on a timer and shakes the camera recorded in
 * activeDynamicCamera while the character powers up.
 */
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using Sirenix.OdinInspector;

namespace PowerLevelWarriorTapTrainer
{
    public class CameraSystem : MonoBehaviour
    {
        public static CameraSystem instance;
        public enum CameraStates { Wait, Start, Update, End };
        [Title("State Machine")] public CameraStates targetState;
        public StateMachine stateMachine;

        public CinemachineVirtualCamera startCamera;
        public CinemachineVirtualCamera endCamera;
        public CinemachineVirtualCamera activeDynamicCamera;
        public List<CinemachineVirtualCamera> dynamicCameraList;

        public NoiseSettings handheldCamProfile;
        public NoiseSettings shakeCamProfile;

        [Title("Setup")] public float timeToSwitchCamera = 5;

        public float randomTimeMin = 2;
        public float randomTimeMax = 6;

        public void Start()
        {
            // Only the first instance to run Start claims the static slot; a later one is not
            // destroyed, just unreachable through instance.
            if (!instance) { instance = this; }

            stateMachine = new StateMachine();
            stateMachine.AddState(CameraStates.Wait.ToString(), this.WaitState_Update);

            stateMachine.AddState(CameraStates.Start.ToString(), this.StartState_Update, this.StartState_Enter, this.StartState_Exit);
            stateMachine.AddState(CameraStates.Update.ToString(), this.UpdateState_Update, this.UpdateState_Enter, this.UpdateState_Exit);
            stateMachine.AddState(CameraStates.End.ToString(), this.EndState_Update, this.EndState_Enter, this.EndState_Exit);

            targetState = CameraStates.Wait;

            DisableCameras();
        }

        private void Update()
        {
            // The enum is passed as its name string, matching the names registered in Start, so
            // writing targetState is enough to request a state.
            stateMachine.TargetState(targetState.ToString());
            stateMachine.StateUpdate();
        }

        public void StartCamera()
        {
        }

        public void SwitchCamera()
        {
            DisableCameras();

            if(dynamicCameraList.Count > 0)
            {
                // Integer Random.Range excludes the upper bound, so with three cameras index is 0,
                // 1 or 2; the same camera can be picked twice in a row.
                int index = Random.Range(0, dynamicCameraList.Count);

                dynamicCameraList[index].gameObject.SetActive(true);
                activeDynamicCamera = dynamicCameraList[index];
            }
        }

        public void DisableCameras()
        {
            // The start and end cameras are also turned off only inside this check, so an empty
            // dynamic list leaves every camera as it was.
            if (dynamicCameraList.Count > 0)
            {
                startCamera.gameObject.SetActive(false);
                endCamera.gameObject.SetActive(false);

                foreach(CinemachineVirtualCamera camera in dynamicCameraList)
                {
                    camera.gameObject.SetActive(false);
                }
            }
        }

        #region Wait State
        private void WaitState_Update()
        {
        }
        #endregion

        #region Start State
        private void StartState_Enter()
        {
            startCamera.gameObject.SetActive(true);
        }

        private void StartState_Update()
        {
        }

        private void StartState_Exit()
        {
            startCamera.gameObject.SetActive(false);
        }
        #endregion

        #region Update State
        // When Enter the state
        private void UpdateState_Enter()
        {
            SwitchCamera();
        }

        // Just updating the state
        private void UpdateState_Update()
        {
            // The countdown field is not reset on entry, so the first cut after entry waits out
            // whatever is left of it (5 s by default the first time); each later wait is a float
            // Random.Range from randomTimeMin to randomTimeMax, 2 to 6 s by default.
            if (timeToSwitchCamera > 0) { timeToSwitchCamera -= Time.deltaTime; }
            else
            {
                SwitchCamera();
                timeToSwitchCamera = Random.Range(randomTimeMin, randomTimeMax);
            }

            // Shake while the character's requested state is PowerUp, handheld otherwise; the
            // active camera needs a Basic Multi Channel Perlin component for this lookup.
            if (GameManager.instance.dataManager.activeCharacter)
            {
                if (GameManager.instance.dataManager.activeCharacter.characterPrefab.targetState 
                    == CharacterSkin.CharacterStates.PowerUp)
                {
                    activeDynamicCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile = shakeCamProfile;
                }
                else
                {
                    activeDynamicCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile = handheldCamProfile;
                }
            }
        }

        // When exiting the state
        private void UpdateState_Exit()
        {
            // Restores handheld noise so a camera left shaking when play ends stops shaking.
            activeDynamicCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile = handheldCamProfile;
        }
        #endregion

        #region End State
        private void EndState_Enter()
        {
            DisableCameras();
            endCamera.gameObject.SetActive(true);

            endCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_NoiseProfile = handheldCamProfile;
        }

        private void EndState_Update()
        {
        }

        private void EndState_Exit()
        {
        }
        #endregion
    }
}
