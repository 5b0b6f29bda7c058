/*
 * Tracks a cooldown of _CD seconds that survives restarts: StartCD stamps Time.time in memory and
 * the wall-clock time into PlayerPrefs under _name, and Start restores any unfinished cooldown
 * from that stamp. CheckCD ends the cooldown once it has run out, IsInCD and GetLeftTime report on
 * it, and TransToDataTime formats seconds for display.
 */
using System;
using UnityEngine;

public class CDManager : MonoBehaviour
{
    public float _CD;

    public string _name;

    private float _startCD;

    private bool _isInCD;



    void Start()
    {
        InitCD();
    }


    public void InitCD()
    {
        LocalCD();
    }

    public static string TransToDataTime(float lastTime)
    {
        // For example, 125.7 seconds gives 2 minutes and 5 seconds, so "02:05".
        int min = (int)(lastTime / 60);
        int second = (int)(lastTime % 60);
        return String.Format("{0:D2}:{1:D2}", min, second);
    }

    public void StartCD()
    {
        _isInCD = true;
        _startCD = Time.time;
        DateTime time = DateTime.Now;
        string dt = time.ToString();
        PlayerPrefs.SetString(_name, dt);
    }

    public bool IsInCD()
    {
        return _isInCD;
    }

    public float GetLeftTime()
    {
        if (_isInCD)
        {
            // This can drop below zero until CheckCD clears the flag.
            return _CD - (Time.time - _startCD);
        }
        return 0;
    }

    public bool CheckCD()
    {
    
        if (_isInCD)
        {
            float leftTime = _CD - (Time.time - _startCD);
            if (leftTime <= 0)
            {
                _isInCD = false;
            }
        }
        return _isInCD;

    }

    private void LocalCD()
    {
        DateTime time = DateTime.Now;
        string s = PlayerPrefs.GetString(_name, string.Empty);
        if (s == string.Empty)
        {
            
            _isInCD = false;
        }
        else
        {
            
            DateTime oldTime = Convert.ToDateTime(s);
            TimeSpan span = time - oldTime;
            float passTime = (float)span.TotalSeconds;
            if(passTime >= _CD)
            {
                _isInCD = false;
            }
            else
            {
                _isInCD = true;
                // Back-dates the start so the restored cooldown keeps counting; with _CD 60 and 20
                // seconds passed, 40 remain.
                _startCD = Time.time - passTime;
               
            }
        }
    }


}
