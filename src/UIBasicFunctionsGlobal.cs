using UnityEngine;
using UnityEngine.SceneManagement;

/* UIBasicFunctionsGlobal
 * 
 * Contains global basic UI functions accessible from anywhere.
 */
public class UIBasicFunctionsGlobal
{
    /* Loads a scene using the scene's name. */
    public static void LoadScene(string sceneName)
    {
        // The scene must be in the build settings; the load is synchronous.
        SceneManager.LoadScene(sceneName);
    }

    /* Reloads the current scene. */
    public static void ReloadScene()
    {
        // Reloads by name, so scene state is reset.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /* Opens a valid URL. */
    public static void OpenURL(string url)
    {
        Application.OpenURL(url);
    }

    /* Quits the Application.*/
    public static void QuitApplication()
    {
        Application.Quit();
    }
}
