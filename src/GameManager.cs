using UnityEngine;
using System;

public class GameManager : MonoBehaviour {
    public static GameManager share;
    public TaskProfile currentTask;
    public LevelProfile currentLevel;
    public int fromLevel = 0;
    public int toLevel = 0;
    public ControllerMode playMode = ControllerMode.None;
    public SingleType singleModeType = SingleType.NONE;
    public SingleTargetType singleTargetType = SingleTargetType.None;

	public int sceneID = 1;

    void Awake()
    {
		#if UNITY_EDITOR
		Debug.Log("+++ GameManager.Awake");
		#endif

        Adunion4Unity.Instance.CloseBanner();
        GameManager.share = this;
    }
	
	// Use this for initialization
    void Start()
    {
        ResetVideoTimes();
    }

    void ResetVideoTimes()
    {
        DateTime nextReset = DateTime.Today;

        string t_str = PlayerPrefs.GetString("Video_Tomorrow", string.Empty);
        if (t_str != string.Empty)
        {
            nextReset = Convert.ToDateTime(t_str);
        }

        DateTime today = DateTime.Today;

        TimeSpan ts = today - nextReset;
        int totalSeconds = (int)ts.TotalSeconds;
        if (totalSeconds >= 0)
        {
            PlayerPrefs.SetInt("CoinVideoTimes", 0);
			PlayerPrefs.SetInt("CashVideoTimes", 0);
            PlayerPrefs.SetString("Video_Tomorrow", today.AddDays(1).ToString());
        }
    }
}
