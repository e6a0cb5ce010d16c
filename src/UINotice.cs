/*
 * Popup notice that shows the given message and destroys itself when OK is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotice : MonoBehaviour
{
    public Text message;

    public void Init(string newMessage)
    {
        message.text = newMessage;
    }

    public void ButtonOK()
    {
        Destroy(gameObject);
    }
}
