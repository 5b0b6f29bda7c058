/*
 * Tracks a regenerating energy count saved in PlayerPrefs, reached through the static share
 * instance. While energy is below the maximum, the stored cooldown end time drives the count: each
 * frame Update works the count out again from how long remains until that time. AddEnergy moves
 * that end time by cd seconds for each unit spent or gained.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class EnergyAssistant : MonoBehaviour
{
    public static EnergyAssistant share;
    private int _energyCount = 0;

    public int EnergyCount
    {
        get { return _energyCount; }
        // Every assignment is written straight to PlayerPrefs, including the one Update makes each
        // frame.
        set { _energyCount = value;	PlayerPrefs.SetInt(key_energyCnt, _energyCount); }
    }
    public int energyMax = 10;
    public int cd = 360;

    string key_energyCD = "Energy_CDEnd";
    string key_energyCnt = "Energy_Count";

    void Awake()
    {
        EnergyAssistant.share = this;
    }

    // Use this for initialization
    void Start ()
    {
        _energyCount = PlayerPrefs.GetInt(key_energyCnt, energyMax);
    }
	
    // Update is called once per frame
    void Update () {
        int re_energy = energyMax - EnergyCount;
        if (re_energy <= 0)
        {
            ClearCD();
            return;
        }

        int time_seconds = GetTimeSpanTotalSeconds();
        // A cooldown that has already ended, or no stored end time at all, means full energy.
        if (time_seconds <= 0)
        {
            EnergyCount = energyMax;
            return;
        }

        // Each cd period still pending, even a partly pending one, counts as one missing unit.
        // With cd 360 and 400 seconds left, N is 1 with remainder 40, so energy is max minus 2.
        int N = time_seconds / cd;
        if (time_seconds % cd == 0)
        {
            EnergyCount = energyMax - N;
        }
        else
        {
            EnergyCount = energyMax - (N + 1);
        }
    }

    public void AddEnergy(int num)
    {
        EnergyCount += num;
        if (EnergyCount <= 0)
        {
            EnergyCount = 0;
            GameSDKManager.share.UmengOnEventValue("Energy", "Use_Up", "1", 1);
        }
                
        if (EnergyCount < energyMax)
        {
            // Spending passes a negative num, so AddCD pushes the end time later, while gaining
            // pulls it earlier.
            AddCD(num);
            return;
        }
        ClearCD();
    }

    public int GetTimeSpanTotalSeconds()
    {
        DateTime dt1 = DateTime.Now;
        DateTime dt2 = DateTime.Now;
        string cd_end_str = PlayerPrefs.GetString(key_energyCD, string.Empty);
        if (cd_end_str != string.Empty)
        {
            dt2 = Convert.ToDateTime(cd_end_str);
        }
        TimeSpan ts = dt2 - dt1;
        int totalSeconds = (int)ts.TotalSeconds;
        return totalSeconds;
    }

    public void ClearCD()
    {
        PlayerPrefs.SetString(key_energyCD, string.Empty);
    }

    public bool IsInCD()
    {
        int time_seconds = GetTimeSpanTotalSeconds();
        if (time_seconds > 0)
            return true;
        return false;
    }

    public void AddCD(int t)
    {
        DateTime dt = DateTime.Now;
        string cd_end_str = PlayerPrefs.GetString(key_energyCD, string.Empty);
        // Extends from the stored end only while it is still in the future, and otherwise counts
        // from now. Spending one unit with no cooldown running therefore sets the end to now plus
        // cd.
        if (cd_end_str != string.Empty && IsInCD())
        {
            dt = Convert.ToDateTime(cd_end_str);
        }
        dt = dt.AddSeconds(-t * cd);
        PlayerPrefs.SetString(key_energyCD, dt.ToString());
    }

    public string GetTimeStr()
    {
        int time_seconds = this.GetTimeSpanTotalSeconds();
        // With 400 seconds left this formats as 06:40.
        int M = time_seconds / 60;
        int S = time_seconds % 60;
        return string.Format("{0:D2}:{1:D2}", M, S);
    }
}
