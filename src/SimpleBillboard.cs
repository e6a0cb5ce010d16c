/*
 * Makes the object face the same way as the main camera. Update copies the camera's rotation, and
 * LateUpdate applies it after the frame's Update calls have run.
 */
using UnityEngine;

public class SimpleBillboard : MonoBehaviour
{
    Camera cam;

    Quaternion lookRotation;

    public void Start()
    {
        if (Camera.main)
        {
            cam = Camera.main;
        }
        else
        {
            Debug.Log("There is no Main Camera in the scene");
        }
    }

    void Update()
    {
        if (cam)
        {
            lookRotation = cam.transform.rotation;
        }
    }

    void LateUpdate()
    {
        transform.rotation = lookRotation;
    }
}
