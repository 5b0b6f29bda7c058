/*
 * Splash scene: enables Bugly debug mode and exception handling, then after three seconds loads
 * the scene named GloabalScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class LogoScene : MonoBehaviour {
    void Start()
    {
        BuglyAgent.ConfigDebugMode(true);
        BuglyAgent.EnableExceptionHandler();

        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("GloabalScene");
    }
}
