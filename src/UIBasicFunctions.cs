using UnityEngine;
using UnityEngine.SceneManagement;

/* UIBasicFunctions
 * 
 * Contains basic UI functions. Best to use for UI buttons and the like.
 */
public class UIBasicFunctions : MonoBehaviour
{
    /* Loads a scene using the scene's name. */
    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /* Reloads the current scene. */
    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /* Quits the Application.*/
    public void QuitApplication()
    {
        Application.Quit();
    }

    /* Opens a given window. */
    public void OpenWindow(Canvas window)
    {
        // Opens a new copy of the given canvas rather than enabling the one passed in.
        Instantiate(window.gameObject);
        Debug.Log("Window Opened");
    }

    /* Closes a given window. */
    public void CloseWindow(Canvas window)
    {
        Debug.Log("Window Closed");
        // Destroys the object it is given, so this should receive the opened scene instance and
        // not the prefab.
        Destroy(window.gameObject);
    }

    /* Opens a given valid URL. */
    public void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    /* Destroys the Animation Canvas. */
    public void _animationCanvasDestroy()
    {
        // Removes the object this component sits on, typically from an animation event.
        Destroy(this.gameObject);
    }
}
