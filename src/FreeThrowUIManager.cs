/*
 * Fills the free-throw results screen each time it is enabled. It reads the controller's score and
 * player stats, and replaces the stored record for the controller's single-mode type when the
 * score beats it. It then writes every figure into its Text fields and opens the menu through the
 * panel manager. Disabling it closes the panel manager's current panel; Home goes to the main menu
 * and Restart asks the controller to start again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeThrowUIManager : MonoBehaviour
{
    //==============  成员变量  ================

    public FreeThrowController _controller;
    public PanelManager _buttonManager;             // 按钮面板管理
    public Animator _menu;

    public Text _scoreText;
    public Text _highScoreText;
    public Text _shotsText;
    public Text _goalsText;
    public Text _clearGoalsText;
    public Text _successText;
    public Text _maxCombsText;

    //==============  协程周期  ================

    // 装载
    void OnEnable()
    {
        // With no controller assigned, nothing is filled or saved and the menu stays closed,
        // though OnDisable still calls CloseCurrent.
        if (_controller != null)
        {

            int s = _controller.GetScore();
            // 历史最高分
            int h = GlobalData.share.GetSingleRecord(_controller._singleType);
            if (s > h)
            {
                GlobalData.share.SingleRecordFlush(_controller._singleType, s);
                h = s;
            }
            // Success rate is truncated to a whole percent: 7 goals in 9 shots gives 77.7, shown
            // as "77%". With zero shots it stays at 0% rather than dividing by zero.
            float f = 0;
            if (_controller._player.Shots != 0)
                f = _controller._player.Goals * 100f / _controller._player.Shots;

            _scoreText.text = s.ToString();
            _highScoreText.text = h.ToString();
            _shotsText.text = _controller._player.Shots.ToString();
            _goalsText.text = _controller._player.Goals.ToString();
            _clearGoalsText.text = _controller._player.ClearGoals.ToString();
            _successText.text = ((int)f).ToString() + "%";
            _maxCombsText.text = _controller._player.MaxCombs.ToString();

            _buttonManager.OpenPanel(_menu);
        }
    }

    void OnDisable()
    {
        _buttonManager.CloseCurrent();
    }

    //==========================  按钮处理  ================================

    public void Home()
    {
        GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
    }

    public void Restart()
    {
        _controller.StartGame();
    }
}
