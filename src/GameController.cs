/*
 * Base class for game-mode controllers that holds the shared pause state and relive counter, while
 * StartGame, Relive, HoopHide and GameOver are empty hooks for subclasses. Start records the
 * current Time.timeScale so Resume can restore it after Pause has frozen time at zero. OnlinePause
 * and OnlineResume only flip the pause flag and leave time running.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{


    public static GameController share;
    /// <summary>
    /// Starts as a no-op so it can be invoked without a null check.
    /// </summary>
    public static System.Action<bool> EventGameStart = (bool a) => { };


    public GameModel _gameModel;
    public int _hoopBonusCond;

    public GameObject _bonusActiveTip;
    public GameObject _bonusGetTip;


    private float _timeScale;
    protected bool _isGameStart;
    protected bool _isTimeOut = false;

    protected int _combs;

    protected bool _isPause;
    protected int _videoReliveTimes;


    public bool IsPause
    {
        get { return _isPause;  }
    }




    protected void Start()
    {
        _timeScale = Time.timeScale;
    }

    public bool IsGameStarted()
    {
        return _isGameStart;
    }

    public bool IsVideoReliveMax()
    {
        // One video relive is the limit.
        if(_videoReliveTimes >= 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsTimeOut()
    {
        return _isTimeOut;
    }

    public virtual void ResetHoopBonusCondition()
    {
        // Integer Random.Range excludes its upper bound, so this picks 3, 4 or 5.
        _hoopBonusCond = Random.Range(3, 6);
    }

    public virtual void HoopHide()
    {

    }

    public virtual void StartGame()
    {

    }

    public virtual void Relive(int extra, bool isVideo = false)
    {

    }


    public virtual void GameOver()
    {
        Debug.Log("+++ GameOver");
        
    }
    
    

    public void Pause()
    {
        Debug.Log("+++ Pause");
        Adunion4Unity.Instance.SetPause();
        _isPause = true;
        Time.timeScale = 0;
    }

    public void Resume()
    {
        Debug.Log("+++ Resume");
        AdVedioCallBack.pause = false;
        _isPause = false;
        Time.timeScale = _timeScale ;
        
    }

    public void OnlinePause()
    {
        _isPause = true;
    }

     public void OnlineResume()
    {
        _isPause = false;
    }


}
