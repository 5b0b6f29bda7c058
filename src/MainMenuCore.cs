/*
 * Logs a marker each time the main menu object is enabled and does nothing else.
 */
using UnityEngine;

public class MainMenuCore : MonoBehaviour
{
	
    void OnEnable() {
        Debug.Log("+++ MainMenuCore");
	}
}
