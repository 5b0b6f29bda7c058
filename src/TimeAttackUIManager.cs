/*
 * Fills the time-attack results screen on enable. It takes score and stats from the
 * TimeAttackController, saves the score as the new record for its single-mode type when higher,
 * and writes the figures. It then opens the menu through the panel manager. Unlike the other
 * results screens, clear goals are counted as shots here. OnDisable closes the current panel; the
 * buttons leave or restart.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeAttackUIManager : MonoBehaviour
{
    //==============  成员变量  ================

    public TimeAttackController _controller;
    public PanelManager _buttonManager;             // 按钮面板管理
    public Animator _menu;

    // 游戏基本信息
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
        // Without a controller, nothing is filled or saved and the menu is not opened.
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
            float f = 0;
            // Clear goals count toward both shots and success. With 3 clear goals and 7 shots, 10
            // shots are shown and success is 30%. If both are 0, success stays 0%.
            if (_controller._player.ClearGoals + _controller._player.Shots != 0)
                f = _controller._player.ClearGoals * 100f / (_controller._player.ClearGoals + _controller._player.Shots);
            _scoreText.text = s.ToString();
            _highScoreText.text = h.ToString();
            _shotsText.text = (_controller._player.ClearGoals + _controller._player.Shots).ToString();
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
