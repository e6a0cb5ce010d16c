/*
 * Sets the attached Animator's Critical flag from isCrit at Start, then destroys the object once
 * layer 0's current state reaches normalized time 1. Without an Animator the object is never
 * destroyed here.
 */
using UnityEngine;
using TMPro;

public class UIFloatingText : MonoBehaviour
{
    Animator anim;

    public bool isCrit;

    public TextMeshProUGUI textField;
	
	void Start ()
    {
	    if(GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
            anim.SetBool("Critical", isCrit);
        }
	}

    void Update()
    {
        if (anim)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                Destroy(gameObject);
            }
        }
    }
}
