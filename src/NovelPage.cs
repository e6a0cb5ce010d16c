/*
 * Reveals a page's UI elements one at a time: HideAll deactivates every element, and each reveal
 * activates one more without hiding earlier ones, so revealed elements stay on screen.
 * elementIndex tracks the last revealed element and is read by the cutscene manager to decide when
 * to change pages.
 */
using System.Collections.Generic;
using UnityEngine;

public class NovelPage : MonoBehaviour
{
    public int elementIndex;
    public List<GameObject> elements;

    /// <summary>
    /// Hide All UI
    /// </summary>
    public void HideAll(){

        foreach (GameObject element in elements) {
            element.SetActive(false);
        }
        
    }

    /// <summary>
    /// Show Element By Increasing Index
    /// </summary>
    public void ShowNextElement() {

        // The index advances before the bounds check, so with 3 elements and elementIndex 2 it
        // becomes 3, nothing is shown and an error is logged.
        elementIndex++;

        if (elements.Count > 0){

            if(elementIndex <= (elements.Count -1)) {
                elements[elementIndex].SetActive(true);

            }else {

            Debug.LogError("There are no more elements to show on (" + transform.name + ") this page");
            }

        } else {

            Debug.LogError("There are no elements on (" + transform.name + ") this page");
        }
    }

    /// <summary>
    /// Show The Element By Index
    /// </summary>
    /// <param name="index"></param>
    public void ShowElement(int index)
    {
        if (elements.Count > 0) {

            // Valid indices run from 0 to Count-1; with 3 elements, index 3 logs an error.
            if (index <= (elements.Count - 1)) {
                elements[index].SetActive(true);

            } else {

                Debug.LogError("Element at index " + index + "does not exist on (" + transform.name + ") this page");
            }

        } else {
            
            Debug.LogError("There are no elements on (" + transform.name + ") this page");
        }
    }
}
