/*
 * Pause screen for single mode. On enable it fills the same stats as the game-over screen from the
 * running SingleModelController, leaving the record untouched. It then pauses the game and shows
 * an interstitial. Continue and Home call Resume first; Replay closes this panel through its
 * Animator and retries.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePauseUIManager : MonoBehaviour
{
    // 成员变量

    public Text[] _infoTexts;
    public PanelManager _panelManager;

    // _infoTexts[0] - Score
    // _infoTexts[1] - Highest Score
    // _infoTexts[2] - Shots
    // _infoTexts[3] - Success
    // _infoTexts[4] - Clear Goals
    // _infoTexts[5] - Percent
    // _infoTexts[6] - Max Scores
    // _infoTexts[7] - Max Combs

    Animator _anim;

    SingleModelController _controller;

    //================  协程周期  ================

    #region 装载/卸载
    private void Awake()
    {
        // Cached so Replay can hand this panel's Animator to the panel manager to close it.
        _anim = this.gameObject.GetComponent<Animator>();
    }

    // 装载
    void OnEnable()
    {
        _controller = (SingleModelController)GameController.share;

        int h = GlobalData.share.GetSingleRecord(_controller._singleType);

        float f = 0;
        if (_controller._player.Shots != 0)
            f = _controller._player.Goals * 100f / _controller._player.Shots;

        // Slots follow the _infoTexts list above; slot 6 repeats the score.
        int i = 0;
        _infoTexts[i++].text = _controller._player.Score.ToString();
        _infoTexts[i++].text = h.ToString();
        _infoTexts[i++].text = _controller._player.Shots.ToString();
        _infoTexts[i++].text = _controller._player.Goals.ToString();
        _infoTexts[i++].text = _controller._player.ClearGoals.ToString();
        _infoTexts[i++].text = ((int)f).ToString() + "%";
        _infoTexts[i++].text = _controller._player.Score.ToString();
        _infoTexts[i++].text = _controller._player.MaxCombs.ToString();

        // Pause runs after the texts are filled, on every enable of the panel.
        _controller.Pause();
        GameSDKManager.share.ShowPauseInterstitial(0);
    }
    #endregion

    //======================  按钮处理  ==============================

    public void Home()
    {
        GameController.share.Resume();
        GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
    }

    public void Replay()
    {
        _panelManager.CloseSubPanel(_anim);
        // The panel is closed before Retry is called.
        _controller.Retry(1);
    }

    public void Continue()
    {
        GameController.share.Resume();
    }
}
