/*
 * Drives a status bar: UpdateStatusBar sets the main fill image to the given ratio at once, eases
 * a second fill image toward it each call, and writes the text to whichever text components are
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

public class UIStatusBar: MonoBehaviour
{
    public Image fillMaskImage;
    public Image fillMaskImageLerp;

    public Text statusText;
    public TextMeshProUGUI statusTextMeshPro;

    private void Start()
    {
        // Both fills start empty, so the eased bar grows from zero over the first updates.
        if (fillMaskImage)
        {
            fillMaskImage.fillAmount = 0;
        }

        if (fillMaskImageLerp)
        {
            fillMaskImageLerp.fillAmount = 0;
        }
    }

    public void UpdateStatusBar(string text, float ratio, float speed = 10f)
    {
        if (fillMaskImage)
        {
            fillMaskImage.fillAmount = ratio;
        }

        if (fillMaskImageLerp)
        {
            // Clamped, so a speed × deltaTime above 1 lands on the target.
            fillMaskImageLerp.fillAmount = Mathf.Lerp(fillMaskImageLerp.fillAmount, ratio, speed * Time.deltaTime);
        }

        if (statusText)
        {
            statusText.text = text;
        }

        if (statusTextMeshPro)
        {
            statusTextMeshPro.text = text;
        }
    }
}
