/*
 * A stage button on the journey map. It shows its stage number and one of three looks (locked,
 * unlocked or passed), chosen by comparing its stage with the player's current journey stage. It
 * registers itself with JourneyPanel and forwards clicks, with its stage number, to a single
 * listener.
 */
using UnityEngine;
using UnityEngine.UI;

public enum LevelStatus
{
    LOCK = 0,
    PASSED = 1,
    UNLOCK = 2
}

public class LevelButton : MonoBehaviour
{
    public int level;               // 本关卡的id

    public Text _levelText;          // 显示关卡序号
    public Sprite _openSprite;       // 解锁的背景图片
    public Sprite _passSprite;       // 以通关背景图片
    public Sprite _lockSprite;     // 未解锁图片

    Button _button;

    System.Action<int> _clickListener;

    void Awake()
    {
        // SetStatus reads _button in every branch, so this must run before SetStatus is first
        // called.
        _button = this.gameObject.GetComponent<Button>();
    }

    /// <summary>
    /// 更改状态，锁定/解锁/已通关
    /// </summary>
    /// <param name="status">关卡状态：锁定、解锁或已通关</param>
    public void SetStatus(LevelStatus status)
    {
        // Locked buttons cannot be clicked and hide their number; unlocked and passed differ only
        // in sprite.
        switch(status)
        {
            case LevelStatus.LOCK:
                _button.image.sprite = _lockSprite;
                _button.interactable = false;
                _levelText.gameObject.SetActive(false);
                break;
            case LevelStatus.UNLOCK:
                _button.image.sprite = _openSprite;
                _button.interactable = true;
                _levelText.gameObject.SetActive(true);
                break;
            case LevelStatus.PASSED:
                _button.image.sprite = _passSprite;
                _button.interactable = true;
                _levelText.gameObject.SetActive(true);
                break;
        }
    }

    public void SetLevel(int l)
    {
        level = l;
        _levelText.text = level.ToString();
        int lv = GlobalData.share.GetCurrentJourneyLevel();
        // With the current journey stage at 5, stages 1–4 are passed, stage 5 is unlocked, and 6
        // and up are locked.
        if(lv > level)
        {
            SetStatus(LevelStatus.PASSED);
        }
        else if(lv == level)
        {
            SetStatus(LevelStatus.UNLOCK);
        }
        else
        {
            SetStatus(LevelStatus.LOCK);
        }

        JourneyPanel.share.AddLevelButton(level, this);
    }

    public void AddClickListener(System.Action<int> listener)
    {
        // Replaces any earlier listener; only one is kept.
        _clickListener = listener;
    }

    public void Click()
    {
        if (_clickListener != null)
        {
            _clickListener(level);
        }
    }
}
