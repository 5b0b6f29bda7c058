/*
 * Fills the single-mode game-over screen on enable from the running SingleModelController: score,
 * stored record, shot stats and reward. It then shows an interstitial. It flags a new high score
 * but does not save it; MoveEnd reveals the high-score tag only if that flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleGameOverUIManager : MonoBehaviour
{
    // 成员变量

    public Text[] _infoTexts;
    public Image _highScoreTag;
    public Text _rewardText;

    // _infoTexts[0] - Score
    // _infoTexts[1] - Highest Score
    // _infoTexts[2] - Shots
    // _infoTexts[3] - Success
    // _infoTexts[4] - Clear Goals
    // _infoTexts[5] - Percent
    // _infoTexts[6] - Max Scores
    // _infoTexts[7] - Max Combs


    SingleModelController _controller;

    bool _isHighScore;      // 如果打破最高纪录

    //================  协程周期  ================

    #region 装载/卸载
    // 装载
    void OnEnable()
    {
        Debug.Log("+++ SingleGameOverUIManager");

        _controller = (SingleModelController)GameController.share;

        _highScoreTag.gameObject.SetActive(false);

        int h = GlobalData.share.GetSingleRecord(_controller._singleType);
        int s = _controller._player.Score;

        // A tie with the record counts as a new high score, but a score of 0 never does: record
        // 120 and score 120 sets the flag.
        if (h <= s && s != 0)
        {
            _isHighScore = true;
        }
        else
        {
            _isHighScore = false;
        }

        // Goals per shot as a truncated whole percent, 0 when no shots were taken.
        float f = 0;
        if (_controller._player.Shots != 0)
            f = _controller._player.Goals * 100f / _controller._player.Shots;

        // Writes must follow the slot order listed above; slot 6 also receives the score.
        int i = 0;
        _infoTexts[i++].text = _controller._player.Score.ToString();
        _infoTexts[i++].text = h.ToString();
        _infoTexts[i++].text = _controller._player.Shots.ToString();
        _infoTexts[i++].text = _controller._player.Goals.ToString();
        _infoTexts[i++].text = _controller._player.ClearGoals.ToString();
        _infoTexts[i++].text = ((int)f).ToString() + "%";
        _infoTexts[i++].text = _controller._player.Score.ToString();
        _infoTexts[i++].text = _controller._player.MaxCombs.ToString();

        // 获取奖励
        _rewardText.text = _controller.GetReward().ToString("N0");

        GameSDKManager.share.ShowPauseInterstitial(2);
    }
    #endregion

    public void MoveEnd()
    {
        if (_isHighScore)
        {
            _highScoreTag.gameObject.SetActive(true);
        }
    }

    //======================  按钮处理  ==============================

    public void Home()
    {
        GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
    }

    public void Replay()
    {
        _controller.StartGame();
    }
}
