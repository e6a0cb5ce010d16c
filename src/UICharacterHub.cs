using Sirenix.OdinInspector;

using UnityEngine;

public class UICharacterHub : MonoBehaviour
{
    [BoxGroup("Transform to which the CharacterHUB belongs to")]
    private Transform owner;


    [BoxGroup("Position of the CharacterHUB")]
    private Vector3 hubPosition;

    [BoxGroup("Available Status Bars")]
    public UIStatusBar healthBar;

    private Camera cam;
    private Quaternion camRotation;

    /// <summary>
    /// The owner is set only when the object has a world space Canvas; in every other case the
    /// HUD never follows anything.
    /// </summary>
    public void SetOwner(Transform newOwner)
    {
        if (GetComponent<Canvas>())
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas.renderMode == RenderMode.WorldSpace)
            {
                owner = newOwner;
                cam = Camera.main;
                if (transform.parent)
                {
                    // Unparented so the HUD is not moved or rotated along with the character's
                    // transform.
                    transform.SetParent(null);
                }
            }
        }
    }

    private void Update()
    {
        if (owner)
        {
            // Placed above the owner at three quarters of its y scale.
            hubPosition = owner.position + Vector3.up * owner.localScale.y * 0.75f;
        }
    }

    private void LateUpdate()
    {
        if (owner)
        {
            // Zeroing z on the quaternion without renormalizing drops most of the camera's roll,
            // so the bar faces the camera while staying mostly level.
            camRotation = cam.transform.rotation;
            // Ignore the z rotation of the camera
            camRotation.z = .0f;

            transform.position = hubPosition;
            transform.rotation = camRotation;
        }
    }
}
