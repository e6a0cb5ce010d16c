/*
 * Base character component that requires a CharacterController and holds identity, starting state,
 * base health and footstep settings. Init runs LoadRequiredComponents and then
 * InitRequiredComponents; both are empty hooks here, so an override of the first always runs
 * before the second.
 */
#region Libraries
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
#endregion

namespace TelviRio
{
	[RequireComponent(typeof(CharacterController))]
	public class CharacterControllerComposer : MonoBehaviour
	{
		#region Components

        /// <summary>
        /// Nothing in this class assigns it; it is set from outside.
        /// </summary>
        [BoxGroup("Character Components Status", showLabel: true, centerLabel: false)]
		public CharacterController characterController;
		
		#endregion
		
		#region Variables

        //Character Details
        [FoldoutGroup("Character Information")] public CharacterType characterType;
        [FoldoutGroup("Character Information")] public CharacterRace characterRace;
        [FoldoutGroup("Character Information")] public CharacterClass characterClass;
        [FoldoutGroup("Character Information")] public string characterName = "Character";

        //State Machine
        [FoldoutGroup("State Machine Settings")] public CharacterStates startingState;

        //Stats Settings
        [FoldoutGroup("Base Stats Settings")] public long baseHealth;

        //Audio Settings
        [FoldoutGroup("Audio Settings")] public FootstepManager footstepManager;

        #endregion


        #region Initialization

        public virtual void Init()
        {
            LoadRequiredComponents();
            InitRequiredComponents();
        }

        public virtual void LoadRequiredComponents() {
            
        }

        public virtual void InitRequiredComponents() {
            
        }
        #endregion
    }
}
