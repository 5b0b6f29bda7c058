/*
 * Shows one row of the task list. InitItem fills the text, bonus icon and count from a profile,
 * and shows _panel1 while the task is unfinished or _panel2 once it is finished. Each button
 * handler plays the click sound and passes the stored profile to the listener the owner assigned;
 * an unassigned listener does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TaskItem : MonoBehaviour {

    public Text _title;
    public Text _desc;
    public Sprite[] _bonusSprites;
    public Image _bonusImage;
    public Text _bonusText;
    public GameObject _panel1;
    public GameObject _panel2;

    private TaskProfile _task;

    private Action<TaskProfile> _skipListener;//跳过任务按钮
    private Action<TaskProfile> _getListener;//领取奖励按钮
    private Action<TaskProfile> _goListener;//去完成任务按钮
    
    /// <summary>
    /// The setters replace the listener rather than add to it, so each button has at most one
    /// handler.
    /// </summary>
    public Action<TaskProfile> SkipListener
    {
        set
        {
            _skipListener = value;
        }

        get
        {
            return _skipListener;
        }
    }

    public Action<TaskProfile> GetListener
    {
        set
        {
            _getListener = value;
        }

        get
        {
            return _getListener;
        }
    }

    public Action<TaskProfile> GoListener
    {
        set
        {
            _goListener = value;
        }
        get
        {
            return _goListener;
        }
    }

    public void InitItem(TaskProfile t)
    {
        _task = t;

        _desc.text = _task.Describe();

        _title.text = "Mission " + t.id;

        // The bonus enum's integer value indexes _bonusSprites, so the array must follow the
        // enum's order.
        _bonusImage.sprite = _bonusSprites[(int)t.bonusType];

        _bonusText.text = t.bonusCount.ToString();

        _panel1.SetActive(!t.Finished);
        _panel2.SetActive(t.Finished);
    }

    public void GoTask()
    {
        GameSoundController.share.PlayButton();
        if(_goListener!=null){
            _goListener(_task);
        }
    }

    public void Skip()
    {
        GameSoundController.share.PlayButton();
        if (_skipListener != null)
        {
            _skipListener(_task);
        }
    }

    public void GetReward()
    {
        GameSoundController.share.PlayButton();
        if(_getListener!=null){
            _getListener(_task);
        }
        
    }
	
}
