/*
 * Mission briefing shown before play. On enable it fills in the level's description and reward and
 * pauses the game. Play hides the panel, resumes the game, then starts play straight away.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDisplay : MonoBehaviour
{
    public Text _descText;
    public Text _rewardText;
    public Image _rewardImage;
    public Sprite[] _rewardSprite;

    private void OnEnable()
    {
        LevelProfile level = GameManager.share.currentLevel;
        // With no current level the panel stays blank and the game is not paused.
        if (level == null)
            return;

        GameSoundController.share.PlayJump (0);

        _descText.text = level.Describe();
        _rewardText.text = level.bonusCount.ToString();
        _rewardImage.sprite = (level.bonusType == LevelBonusType.Coin) ? _rewardSprite[0] : _rewardSprite[1];

        GameController.share.Pause();
    }

    public void Play()
    {
        gameObject.SetActive(false);

        // The cast assumes single-player mode; any other controller type throws
        // InvalidCastException here.
        SingleModelController controller = (SingleModelController)GameController.share;
        controller.Resume();

        controller.PlayImmediate();
    }
}
