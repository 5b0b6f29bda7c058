/*
 * Pause overlay. Enabling it pauses the online game and Resume resumes it. Both quit buttons go to
 * the main menu, and QuitChampionShips first removes the championship match core.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {

    void OnEnable() {
        GameController.share.OnlinePause();
    }

    public void Quit() {
        GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
    }

    public void Resume() {
        GameController.share.OnlineResume();
    }

    public void QuitChampionShips()
    {
        GlobalData.share.RemoveCSMatchCore();
        GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
    }
}
