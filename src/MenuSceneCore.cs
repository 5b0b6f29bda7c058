using DG.Tweening;
using UnityEngine;

public class MenuSceneCore : MonoBehaviour
{
    public PanelManager _menuManager;
    public Animator _mainMenu;
    public Animator _championshipsMenu;
    public Animator _missionsMenu;
    public Animator _classicSelectMenu;

    // Start is called before the first frame update
    void Start()
    {
        // Reads the menu picked before this scene loaded, so MainMenuManager.share must already be
        // set. Any unlisted value falls back to the main menu, and so does the next visit.
        switch (MainMenuManager.share.currentMenu) {
            case MenuType.Main:
                _menuManager.OpenPanel(_mainMenu);
                break;
            case MenuType.CSMath:
                _menuManager.OpenPanel(_championshipsMenu);
                break;
            case MenuType.Missions:
                _menuManager.OpenPanel(_missionsMenu);
                break;
            case MenuType.ClassicSelect:
                _menuManager.OpenPanel(_classicSelectMenu);
                break;
            default:
                _menuManager.OpenPanel(_mainMenu);
                break;
        }
        MainMenuManager.share.currentMenu = MenuType.Main;
    }

    void OnEnable()
    {
        GameBMGController.share.PlayOutGame();
        GameSDKManager.share.ShowBanner(true);
    }

    void Update()
    {
        // Unity also reports the Android back key as Escape, so pressing back exits the game.
        if (Input.GetKeyDown(KeyCode.Escape))
            GameSDKManager.share.ExitGame();
    }

    public void gPlusRank()
    {
        GameSDKManager.share.GoogleLB();
    }
}
