/*
 * Generic MonoBehaviour that stores the character core passed to Init and, on each
 * UpdateMovementInput call, reads the raw horizontal and vertical axes into inputX and inputY.
 */
using UnityEngine;

public class CharacterControllerPlayerInput<T> : MonoBehaviour
{
    public bool isInitialized = false;
    public T characterCore;

    [Header("Input Status")]
    public float inputX = 0;
    public float inputY = 0;

    public virtual void Init(T playerCharacterCore)
    {
        characterCore = playerCharacterCore;

        isInitialized = true;
    }

    public virtual void UpdateMovementInput()
    {
        inputX = Input.GetAxisRaw("Horizontal");
        inputY = Input.GetAxisRaw("Vertical");
    }
}
