/*
 * Keeps a static reference to the last awakened instance and the menu to open, which Start sets
 * back to the main menu.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    public static MainMenuManager share = null;
    public MenuType currentMenu = MenuType.Main;
    private void Awake() {
        share = this;
    }

    // Use this for initialization
    void Start () {
        currentMenu = MenuType.Main;
    }
	
    void OnEnable(){
    }

    void OnDisable(){
    }
}
