/*
 * Holds match values for a settings page and switches the button's Image color between
 * selectedColor and the color the Image had before the first Selected call.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class ExampleSettingButton : MonoBehaviour
{
    [Title("Button Data")]
    public string stringValue;
    public float floatValue;
    /// <summary>
    /// Declared as float, so when it is compared with an int, the int is converted to float.
    /// </summary>
    public float intValue;
    public float boolValue;

    [Title("Button Setup")]
    private bool hasDefaultColor;
    private Color defaultColor;
    public Color selectedColor;
    public Text buttonTitle;

    public void Start(){

    }   

    public void SetButtonText(string newTitle){
        buttonTitle.text = newTitle;
    }

    public void Selected(bool trigger) {

        // The original color is captured only on the first call, so deselecting restores it rather
        // than selectedColor.
        if (!hasDefaultColor) {
            defaultColor = GetComponent<Image>().color;
            hasDefaultColor = true;
        }

        if (trigger) {
            GetComponent<Image>().color = selectedColor;

        } else{
            GetComponent<Image>().color = defaultColor;
        }

    }
}
