using UnityEngine;
using TelviRio;

public class SplashScreenController : MonoBehaviour
{
    private Animator anim;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Once layer 0's current animation has finished, the GDPR scene loads; this check repeats
        // every frame until the scene changes.
        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
        {
            UIBasicFunctionsGlobal.LoadScene("GDPR");
        }
    }
}
