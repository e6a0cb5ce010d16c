/*
 * Each frame copies whether the owning skin's state machine is in the PowerUp state into this
 * object's Animator bool IsPoweringUp; the Animator is fetched in Start.
 */
using UnityEngine;

namespace PowerLevelWarriorTapTrainer
{
    public class CharacterHair : MonoBehaviour
    {
        public CharacterSkin characterSkin;
        public Animator anim;

        // Start is called before the first frame update
        void Start()
        {
            anim = GetComponent<Animator>();
        }

        public void Update()
        {
            anim.SetBool("IsPoweringUp", characterSkin.stateMachine.IsState(CharacterSkin.CharacterStates.PowerUp.ToString()));
        }
    }
}
