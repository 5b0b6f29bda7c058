/*
 * Startup scene logic: it applies the design content scale, keeps the global data object alive
 * across scene loads, then opens the start scene.
 */
using UnityEngine;
using System.Collections;

public class GlobalSceneCore : MonoBehaviour
{
    public GameObject _globalData;

	void Awake()
    {
        GameSceneManager.setDesignContentScale();
	}

    // Use this for initialization
    void Start()
    {
        if (_globalData != null)
            DontDestroyOnLoad(_globalData);

        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        // Waits one frame's duration before switching scenes.
        yield return new WaitForSeconds(Time.deltaTime);
        GameSceneManager.share.GotoStartScene();
    }
}
