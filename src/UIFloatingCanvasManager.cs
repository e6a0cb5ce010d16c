/*
 * Keeps one persistent manager that spawns floating UI elements, such as damage text, on a shared
 * canvas. Start keeps the first instance, destroys later duplicates and creates the canvas from
 * its reference prefab. TriggerBattleDamage writes the text and crit flag onto the given element,
 * then CreateUIFloatingElement places a copy at the world point's screen position, kept inside the
 * canvas.
 */
using UnityEngine;
using TMPro;

public class UIFloatingCanvasManager : MonoBehaviour
{
    public static UIFloatingCanvasManager instance;

    public Canvas UIFloatingCanvasReference;
    Canvas UIFloatingCanvasInstance;

    public UIFloatingText UIBattleTextPrefab;

    void Start ()
    {
        if(instance)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);

        instance = this;
        InitUIFloatingCanvas();
    }

    private void InitUIFloatingCanvas()
    {
        // Unity's destroyed-object check makes this true again after a scene load removes the
        // canvas, which is not itself kept across loads, so the canvas is rebuilt on next use.
        if (UIFloatingCanvasInstance == false)
        {
            GameObject battleUIGameObject = Instantiate(
                UIFloatingCanvasReference.gameObject);

            UIFloatingCanvasInstance = 
                battleUIGameObject.GetComponent<Canvas>();

            Debug.Log("Creating the GUI canvas.");
        }
    }

    void CreateUIFloatingElement(Vector3 originPosition, GameObject elementPrefab)
    {
        if (instance)
        {
            InitUIFloatingCanvas();

            var position = RectTransformUtility.WorldToScreenPoint(Camera.main, originPosition);

            Vector2 UICanvasSize = UIFloatingCanvasInstance
                .GetComponent<RectTransform>().sizeDelta;

            Vector2 uiFloatingElementSize = 
                elementPrefab.GetComponent<RectTransform>().sizeDelta;

            // The clamps leave a full element size of margin on each side. Example: with a
            // 1080-wide canvas and a 200-wide element, x 1000 becomes 880 and x 50 becomes 200.
            if (position.x > UICanvasSize.x - uiFloatingElementSize.x)
            {
                position.x = UICanvasSize.x - uiFloatingElementSize.x;
            }

            if (position.x < uiFloatingElementSize.x)
            {
                position.x = uiFloatingElementSize.x;
            }

            if (position.y > UICanvasSize.y - uiFloatingElementSize.y)
            {
                position.y = UICanvasSize.y - uiFloatingElementSize.y;
            }

            if (position.y < uiFloatingElementSize.y)
            {
                position.y = uiFloatingElementSize.y;
            }

            var floatingElement = Instantiate(
                elementPrefab,
                UIFloatingCanvasInstance.transform);

            floatingElement.GetComponent<RectTransform>().position = position;

            floatingElement.GetComponent<RectTransform>().localRotation = 
                Quaternion.Euler(Vector3.zero);
        }
        else
        {
            Debug.LogError("There is no UIFloatingCanvasManager active.");
        }
    }

    public void TriggerBattleDamage(
        Vector3 originPosition,
        UIFloatingText UIElement,
        string text, 
        bool isCrit)
    {
        if(instance)
        {
            // These values are set on the element passed in before it is cloned, so the copy
            // starts with them, and UIFloatingText reads isCrit in its Start.
            UIElement.textField.text = text;
            UIElement.isCrit = isCrit;

            CreateUIFloatingElement(originPosition, UIElement.gameObject);
        }
    }
}
