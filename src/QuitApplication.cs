/*
 * Logs the request and quits the application; in the Editor, Application.Quit has no effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitApplication : MonoBehaviour
{
    public void Quit()
    {
        Debug.Log("Quit Application");
        Application.Quit();

    }
}
