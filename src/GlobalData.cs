/*
 * Holds persistent player state, reading and writing most of it straight through PlayerPrefs:
 * settings, currency, records, challenge and journey progress, and the selected ball. A singleton
 * set in Awake exposes it. The player and challenge objects are built only in Start, so Player
 * returns null until Start has run. The entry-fee and game-time tables are inspector arrays
 * indexed from 0.
 */
using System.Text;
using System.Security.Cryptography;
using UnityEngine;


/// <summary>
/// Plain data holder; GlobalData fills it with fixed id and force values in Start.
/// </summary>
public class PlayerInfo {
    public string id;

    public string name;

    public int force;
}

public class ChallengeProgress {
    public int level;
    public int score;
}

public class GlobalData : MonoBehaviour {

    public static GlobalData share;

    public PlayerInfo Player {
        get {
            // The name is re-read from PlayerPrefs on every access, so a renamed player shows up
            // without rebuilding the object; the fallback here differs from the one used in Start.
            if(_userInfo != null) {
            	_userInfo.name = PlayerPrefs.GetString("User_Name","New Player");
            }
            return _userInfo;
        }
    }

    public bool IsRate {
        set {
            // Stored as 1 or 0; reading treats any positive stored value as true.
            int val = value ? 1 : 0;
            PlayerPrefs.SetInt("isRate", val);
        }
        get {
            int val = PlayerPrefs.GetInt("isRate", 0);
            return val > 0;
        }
    }

    private ChallengeProgress _challengeProgress;
    private PlayerInfo _userInfo;

    private void Awake() {
        share = this;
    }

    private void Start() {
        _userInfo = new PlayerInfo ();
        _userInfo.id = "1111";
        _userInfo.name = PlayerPrefs.GetString("User_Name","???");
        _userInfo.force = 100;

        _challengeProgress = new ChallengeProgress();
    }

    public void AddCSMatchCore() {
        gameObject.AddComponent<CSMatchCore>();
    }

    public void RemoveCSMatchCore() {
        Destroy(gameObject.GetComponent<CSMatchCore>());
    }

    //挑战
    public ChallengeProgress GetChallengeProgress() {
        // The first call with nothing saved persists the current in-memory progress (both fields 0
        // on a fresh object), so later calls take the load path.
        if(!PlayerPrefs.HasKey("CD_Level")) {
            SaveChallengeProgress(_challengeProgress);
            return _challengeProgress;
        }

        // Loads into and returns the same shared instance, so callers holding an earlier result
        // see it change.
        _challengeProgress.level = PlayerPrefs.GetInt("CD_Level");
        _challengeProgress.score = PlayerPrefs.GetInt("CD_Score");
        return _challengeProgress;
    }

    public void SaveChallengeProgress(ChallengeProgress data) {
        // Keeps the passed object itself as the cached progress, not a copy.
        _challengeProgress = data;
        PlayerPrefs.SetInt("CD_Level",_challengeProgress.level);
        PlayerPrefs.SetInt("CD_Score",_challengeProgress.score);
    }
    
    //GET记录---------------------------------------
    public int GetSingleRecord(SingleType type) {
        // Each of the six modes has its own PlayerPrefs key; records are read with a default of 0.
        string key = string.Empty;
        switch(type) {
            case SingleType.CHALLENGE:
                key = "SR_Challenge";
                break;
            case SingleType.ARCADE:
                key = "SR_Arcade";
                break;
            case SingleType.TIME_ATTACK:
                key = "SR_Attack";
                break;
            case SingleType.NOT_MISS:
                key = "SR_NotMiss";
                break;
            case SingleType.FREE_THROW:
                key = "SR_FreeThrow";
                break;
            case SingleType.THREE_POINT:
                key = "SR_ThreePoint";
                break;
        }
        return PlayerPrefs.GetInt(key,0);
    }
    
    //update SingleRecordFlush--------------------
    public void SingleRecordFlush(SingleType type, int record) {
        // Overwrites without comparing, so the caller decides whether the new value beats the
        // stored best; types outside the six listed store nothing.
        switch(type){
            case SingleType.CHALLENGE:
                PlayerPrefs.SetInt("SR_Challenge",record);
                break;
            case SingleType.ARCADE:
                PlayerPrefs.SetInt("SR_Arcade",record);
                break;
            case SingleType.TIME_ATTACK:
                PlayerPrefs.SetInt("SR_Attack",record);
                break;
            case SingleType.NOT_MISS:
                PlayerPrefs.SetInt("SR_NotMiss",record);
                break;
            case SingleType.FREE_THROW:
                PlayerPrefs.SetInt("SR_FreeThrow",record);
                break;
            case SingleType.THREE_POINT:
                PlayerPrefs.SetInt("SR_ThreePoint",record);
                break;
        }
    }

    //当前选定的球
    public int UsingBall {
        get {
            return PlayerPrefs.GetInt("Using_Ball_ID",1);
        }
        set {
            PlayerPrefs.SetInt("Using_Ball_ID",value);
        }
    }

    public int[] _classicEntryFee;
    public int[] _classicGameTime;

    public int[] _touramentEntryFee;
    public int[] _touramentGameTime;

    //入场费
    public int GetClassicEntryFee(int index) {
        return _classicEntryFee[index];
    }
    
    //可取得奖励
    public int GetClassicPrize(int index) {
        // The prize is twice the entry fee, e.g. a fee of 100 pays 200.
        return 2 * _classicEntryFee[index];
    }
        
    //入场费
    public int GetTouramentEntryFee(int index) {
        return _touramentEntryFee[index];
    }
    
    //可取得奖励
    public int GetTouramentPrize(int index) {
        // Tournament pays four times the fee, e.g. 100 becomes 400.
        return 4 * _touramentEntryFee[index];
    }
    
    //游戏时间
    public int GetClassicGameTime(int index) {
        return _classicGameTime[index];
    }
        
    //游戏时间
    public int GetTouramentGameTime(int index) {
        return _touramentGameTime[index];
    }
            
    //当前游戏时间
    public int GetCurrentClassicGameTime() {
        // sceneID is 1-based here: scene 1 reads index 0.
        return _classicGameTime[GameManager.share.sceneID -1];
    }
    
    //当前游戏时间
    public int GetCurrentTouramentGameTime() {
        return _touramentGameTime[GameManager.share.sceneID -1];
    }

    //背景音乐
    public bool IsBMGOn() {
        // The first read writes the default 1, so music starts enabled; any stored value other
        // than 1 counts as off.
        if(!PlayerPrefs.HasKey("Music")) {
            PlayerPrefs.SetInt("Music",1);
        }

        if(PlayerPrefs.GetInt("Music") == 1) {
            return true;
        }

        return false;
    }

    public bool IsAudioOn() {
        if(!PlayerPrefs.HasKey("Audio")) {
            PlayerPrefs.SetInt("Audio",1);
        }
        
        if(PlayerPrefs.GetInt("Audio") == 1) {
            return true;
        }

        return false;
    }

     /// <summary>
     /// Callers pass 1 to enable; IsBMGOn and IsAudioOn read any other value back as disabled.
     /// </summary>
     public void SaveBMGPrefs(int val) {
        PlayerPrefs.SetInt ("Music", val);
    }

    public void SaveAudioPrefs(int val) {
        PlayerPrefs.SetInt ("Audio", val);
    }

    //获得游戏货币
    public int GetUserMoney(MoneyType type) {
        int money = 0;
        switch (type) {
            case MoneyType.Coin:
                money = PlayerPrefs.GetInt("Coin_Count", 0);
                break;
            case MoneyType.Cash:
            	money = PlayerPrefs.GetInt("Cash_Count", 0);
                break;
        }

        return money;
    }

    //增加游戏货币
    public void AddUserMoney(MoneyType type, int val) {
        // Reads the balance and then stores the sum; a negative val subtracts, e.g. 600 coins with
        // -100 leaves 500.
        int current = GetUserMoney(type);

        switch (type) {
            case MoneyType.Coin:
                PlayerPrefs.SetInt("Coin_Count", current + val);
                break;
            case MoneyType.Cash:
            	PlayerPrefs.SetInt("Cash_Count", current + val);
                break;
        }
    }

    //journey levels
    public int GetCurrentJourneyLevel() {
        // Journey progress starts at level 1 when nothing is saved.
        return PlayerPrefs.GetInt("Journey_level", 1);
    }

    public void SetCurrentJourneyLevel(int lv) {
        PlayerPrefs.SetInt("Journey_level", lv);
    }


}
