/*
 * Failure screen for a level. On enable it triggers ad hooks, caches the single-mode controller
 * and level, and shows the level's description and reward. Its buttons return home, retry through
 * the controller, or spend coins to skip, which pays the current task's bonus and opens the
 * missions menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionFailed : MonoBehaviour
{
    public Text _descText;
    public Text _rewardText;
    public Image _rewardImage;
    public Sprite[] _rewardSprite;

    public PanelManager _panelManager;

    private Animator _anim;
    private SingleModelController _controller;
    private LevelProfile _level;

    void Awake()
    {
        _anim = gameObject.GetComponent<Animator>();
    }

    void OnEnable()
    {
        Debug.Log ("+++ MissionFailed");

        AdVedioCallBack.Instance.DoDelay ("12");

        GameSDKManager.share.ShowPauseInterstitial(2);

        _controller = (SingleModelController)GameController.share;
        _level = _controller.GetCurrentLevel();

        if (_level == null)
            return;

        // A finished level shows a tenth of its bonus using integer division, so a bonusCount of
        // 155 shows 15; an unfinished level shows the full amount.
        int bonus = _level.Finished ? _level.bonusCount / 10 : _level.bonusCount;

        _descText.text = _level.Describe();
        _rewardText.text = bonus.ToString();
        _rewardImage.sprite = (_level.bonusType == LevelBonusType.Coin) ? _rewardSprite[0] : _rewardSprite[1];
    }

    public void Home()
    {
        GameSoundController.share.PlayButton();
        GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
    }

    public void Skip()
    {
        TaskProfile task = GameManager.share.currentTask;

        int userCoin = GlobalData.share.GetUserMoney(MoneyType.Coin);
        // Skipping needs coins at least equal to skipCost. With fewer coins the button does
        // nothing, and exactly enough coins leaves a balance of zero.
        if(userCoin < task.skipCost)
            return ;

        // The cost is deducted by adding a negative amount, before the task bonus is paid.
        GlobalData.share.AddUserMoney(MoneyType.Coin, -task.skipCost);

        task.GetBonus = true;
        if (task.bonusType == TaskBonusType.Cash) {
            GlobalData.share.AddUserMoney (MoneyType.Cash, task.bonusCount);
                
        } else if (task.bonusType == TaskBonusType.Coin) {
            GlobalData.share.AddUserMoney (MoneyType.Coin, task.bonusCount);
        }
        GameSceneManager.share.GotoMainMenuScene(MenuType.Missions);
    }

    public void Retry()
    {
        GameSoundController.share.PlayButton();
        // Closes this panel through the sub-panel animation path, then the controller restarts the
        // level; this relies on _controller having been cached in OnEnable.
        _panelManager.CloseSubPanel(_anim);

        _controller.Retry(2);
    }
}
