/*
 * Runs single-player rounds. It subscribes to shot, goal, fail and hoop-bonus events, turns them
 * into score, energy and bonus counters on the player, and checks those counters against the
 * current stage or mission target. Start reads the mode, mission and stage from the game manager
 * and spawns the shooter. After that, StartGame resets state and Play leads through PlayImmediate,
 * CountDown and GameStarted to the per-second GameTimer. Each ball result runs OnGoal or OnFail,
 * then LevelChecking and TaskChecking, which can end the round. Subclasses supply the round rules
 * through OnGoal, OnFail, BallShoot, TimeOutDoSomething and GameOver.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SingleModelController : GameController
{
	/// <summary>
	/// Start overwrites this with the mode from the game manager, and GameOver uses it as the key
	/// for the stored best score.
	/// </summary>
	public SingleType _singleType;

	public GamePlayer _player;
	public Text _countDownText;
	public PlusScoreText _plusScoreText;

	public PanelManager _menuManager;
	public Animator _mainMenu;
	public Animator _extraMenu;
	public Animator _gameOverMenu;
	public Animator _missionDisplay;
	public Animator _missionSucceed;
	public Animator _missionFailed;
	public Animator _pauseMenu;

	public Text _timeText;
	protected int _leftTime;
	/// <summary>
	/// Setting the remaining seconds also refreshes the time label when one is assigned. The timer,
	/// time bonuses, relive and timeout all write through this property.
	/// </summary>
	protected int LeftTime
	{
		set 
		{
			_leftTime = value;
			if (_timeText != null)
			{
				_timeText.text = _leftTime.ToString();
			}
		}
		get { return _leftTime; }
	}

	public Text _ballText;
	public int _ballCount;
	protected int _leftBall;
	/// <summary>
	/// Works like LeftTime for remaining balls; a hoop ball bonus adds to it.
	/// </summary>
	protected int LeftBall
	{	
		set
		{
			_leftBall = value;
			if (_ballText)
			{
				_ballText.text = _leftBall.ToString();
			} 
		}
		get { return _leftBall; }
	}

	public int GetScore()
	{
		return _player.Score;
	}

	/// <summary>
	/// Non-null only when a stage was chosen. In that case Start sets _isLevelMode and
	/// LevelChecking tests its target.
	/// </summary>
	protected LevelProfile curLevel;
	protected bool _isLevelMode;
	protected bool _isLevelFinished;
	public GameObject _levelStartPanelPrefab;

	public LevelTargetPanel _levelTargetPanel;

	/// <summary>
	/// Money paid for the last cleared stage, set by LevelFinished.
	/// </summary>
	public int levelBonus;

	public LevelProfile GetCurrentLevel()
	{
		return curLevel;
	}

	public int _gameTime = 60;
	public int _energyIncreaseAmp = 40;
	public int _energyDecreaseAmp = 10;

	/// <summary>
	/// Mission taken from the game manager. It is null outside missions, which makes TaskChecking
	/// return at once.
	/// </summary>
	protected TaskProfile _currentTask;
	protected bool _isTaskMode;
	protected bool _isTaskFinished;

	protected int _curHoopBonusCond = 0;
	protected int _curHoopBonusTimer = 0;
	/// <summary>
	/// Seconds gathered since the last energy tick; EnergyUpdate drains energy once every 0.1 s.
	/// </summary>
	private float _energyUpdateTime = 0.0f;
	protected bool _bonusWillShow = false;
	protected bool _bonusWillHide = false;
	/// <summary>
	/// Seconds since the hoop bonus was last hidden or shown, compared with the random threshold
	/// from ResetHoopBonusCondition.
	/// </summary>
	protected float _bonusUpdateTime = 0.0f;
	/// <summary>
	/// Per-round counts of clear goals, hoop goals and score that GetReward turns into coins;
	/// subclasses reset it in StartGame.
	/// </summary>
	protected RewardCond _rewardCond;

	protected Transform _canvas;

	/// <summary>
	/// OnDisable removes these same subscriptions, so a disabled controller stops reacting to
	/// shots.
	/// </summary>
	protected void OnEnable()
	{
		ShootBase.EventOnGoal += BallOnGoal;
		ShootBase.EventOnFail += BallOnFail;

		ShootBase.EventShoot += OnShoot;

		HoopCore.EventBonusShow += HoopBonusShow;
	}

	protected void OnDisable()
	{
		ShootBase.EventOnGoal -= BallOnGoal;
		ShootBase.EventOnFail -= BallOnFail;

		ShootBase.EventShoot -= OnShoot;

		HoopCore.EventBonusShow -= HoopBonusShow;
	}

	protected void Start()
	{
		base.Start();
		
		// An object tagged Canvas must exist, because Retry parents the stage panel under it.
		_canvas = GameObject.FindGameObjectWithTag("Canvas").transform;

		_singleType = GameManager.share.singleModeType;

		_currentTask = GameManager.share.currentTask;
		_isTaskMode = _currentTask != null;

		curLevel = GameManager.share.currentLevel;
		_isLevelMode = curLevel != null;


		// The shooter comes from the Player prefab under Resources. It is placed at the hoop's
		// player position before the balls are set up.
		GameObject newPlayer = Instantiate(Resources.Load("Prefabs/Player", typeof(GameObject))) as GameObject;
		_player.shootor = newPlayer.GetComponent<ShootBase>();
		_player.shootor.transform.position = HoopCore.share.PlayerPosition;

		_player.InitBall();

		_rewardCond = new RewardCond();
	}

	void Update()
	{
		// Energy and bonus timing stay frozen during the countdown and after time runs out:
		// StartGame sets this flag and GameStarted clears it.
		if (_isTimeOut) return;

		EnergyUpdate();
		BonusUpdate();
	}

	/// <summary>
	/// Each 0.1 s tick removes 0.1 times the decrease amount, so the default of 10 takes 1 per
	/// tick, about 10 per second. Reaching exactly zero drops the doubled score factor back to 1.
	/// </summary>
	void EnergyUpdate()
	{
		if (_energyUpdateTime < 0.1f)
		{
			_energyUpdateTime += Time.deltaTime;
		}
		else
		{
			_energyUpdateTime = 0.0f;
			if (_player.Energy > 0.0f)
			{
				_player.Energy -= 0.1f * _energyDecreaseAmp;
				if (_player.Energy == 0.0f)
				{
					_player.ScoreFactor = 1;
					_player.EnergyBonus = false;
				}
			}
		}
	}

	/// <summary>
	/// With no bonus on the hoop, reaching the threshold only marks the bonus as pending. It is
	/// shown once no ball is in flight, so with a threshold of 6 and a ball still airborne at 6.2
	/// s, the bonus appears after that ball lands.
	/// </summary>
	void BonusUpdate()
	{
		_bonusUpdateTime += Time.deltaTime;

		if (!HoopCore.share.IsBonusShow) 
		{
			if (_bonusUpdateTime >= _hoopBonusCond)
			{
				_bonusWillShow = true;
			}
			if (_bonusWillShow && !_player.shootor.BallIsShooting)
			{
				_bonusUpdateTime = 0.0f;
				_bonusWillShow = false;
				HoopCore.share.ShowBonus();
			}
		}
	}

	bool _missionShown;

	public void Play()
	{
		_menuManager.CloseCurrentSubPanel();
		// In level mode the stage briefing comes first; its Play starts the countdown.
		if (_isLevelMode && !_missionShown) { _missionShown = true; _menuManager.OpenSubPanel(_missionDisplay); }
		else PlayImmediate();
	}

	public void PlayImmediate()
	{
		if (_isGameStart) return;

		_menuManager.OpenPanel(_mainMenu);
		StartCoroutine(CountDown());
	}

	/// <summary>
	/// Shows 3, 2, 1 with a sound for each, then hides the label and starts the round.
	/// </summary>
	IEnumerator CountDown()
	{
		GameController.EventGameStart(false);
		yield return new WaitForEndOfFrame();
		GameSoundController.share.PlayBegin();
		GameSDKManager.share.CheckHasVideo();
		_countDownText.transform.gameObject.SetActive(true);

		int countdown = 3;
		while (countdown > 0)
		{
			GameSoundController.share.PlayCountDown();
			_countDownText.text = countdown.ToString();
			countdown--;
			yield return new WaitForSeconds(Time.timeScale);
		}

		_countDownText.transform.gameObject.SetActive(false);
		GameStarted();
	}

	void GameStarted()
	{
		// 启动游戏
		GameController.EventGameStart(true);

		// Clearing the flag lets Update resume; only TIME mode runs the per-second timer.
		_isTimeOut = false;
		if (_gameModel == GameModel.TIME)
		{
			StartCoroutine(GameTimer());
		}
	}

	/// <summary>
	/// Ticks once a second and plays an alert from 5 down to 1. At zero the round ends, but if a
	/// ball is still flying TimeOut is left to the subclass goal or fail handler, which sees the
	/// timeout flag.
	/// </summary>
	IEnumerator GameTimer()
	{
		while (!_isTimeOut)
		{
			yield return new WaitForSeconds(1.0f);
			if (_isTimeOut) break;
			LeftTime -= 1;
			if (LeftTime > 0 && LeftTime <= 5)
			{
				GameSoundController.share.PlayTimeAlert();
			}
			if (LeftTime <= 0)
			{
				GameSoundController.share.PlayEnd();
				_isTimeOut = true;
				if (!_player.shootor.BallIsShooting)
				{
					TimeOut();
				}
				break;
			}
		}
		yield return 0;
	}

	/// <summary>
	/// A value of 1 makes closing the stage panel reopen the pause menu; any other value sends the
	/// player to the main menu scene.
	/// </summary>
	public void Retry(int i)
    {
        GameSoundController.share.PlayJump(0);
		// With no stage (a free mode or a mission) the round restarts at once.
		if (curLevel == null)
		{
			StartGame();
			return;
		}

		GameObject levelStart = Instantiate(_levelStartPanelPrefab);
		levelStart.transform.SetParent(_canvas);
		levelStart.transform.SetAsLastSibling();

		LevelDetailPanel levelDetail = levelStart.GetComponent<LevelDetailPanel>();
		levelDetail.Init(curLevel);

        if (i == 1)
        {
            levelDetail.AddCloseListener((() =>
            {
                _menuManager.OpenSubPanel(_pauseMenu);
            }));
        }
        else
        {
            levelDetail.AddCloseListener((() =>
            {
                GameSceneManager.share.GotoMainMenuScene(MenuType.Main);
            }));
        }
	}

	/// <summary>
	/// The streak rises before scoring so MaxCombs in OnGoal sees the new length. Stage and mission
	/// targets are checked after every ball result.
	/// </summary>
	private void BallOnGoal(GoalType type, ShootBase shootor)
	{
		_combs++;
		OnGoal(type);
		LevelChecking();
		TaskChecking();
	}

	/// <summary>
	/// A miss breaks both the streak and the run of clean goals.
	/// </summary>
	private void BallOnFail(ShootBase shootor)
	{
		_combs = 0;
		_player.ClearCombs = 0;
		OnFail();
		LevelChecking();
		TaskChecking();
	}

	private void OnShoot(ShootBase shootor)
	{
		// Shots are counted at launch, so Shots minus Goals is the number of missed balls that
		// FailedShots targets read.
		_player.Shots += 1;
		BallShoot();
	}

	private void HoopBonusShow(bool isShow) 
	{
		if (isShow)
		{
			_bonusActiveTip.SetActive(true);
			GameSoundController.share.HoopBonusShow();
		} 
		else
		{
			HoopHide();
		}
	}

	/// <summary>
	/// Base points are 3 for a clean goal and 2 otherwise, times the score factor (1, or 2 while
	/// the energy bonus is on).
	/// </summary>
	public virtual void OnGoal(GoalType type)
	{
		_player.Goals += 1;

		int score = 0;
		if (type == GoalType.CLEAR)
		{
			_rewardCond.clearGoals += 1;
			_player.ClearGoals += 1;
			_player.ClearCombs += 1;
			score = 3 * _player.ScoreFactor;
		}
		else if (type == GoalType.HOOP)
		{
			_player.ClearCombs = 0;
			_rewardCond.hoopGoals += 1;

			_player.HoopGoals += 1;
			HoopCore hoop = HoopCore.share;
			if (hoop.IsBonusShow)
			{
				if (hoop.BonusType == HoopBonusType.SCORE)
				{
					// A score bonus adds its value to the 2 base points and is counted by size.
					// Value 2 maps to slot 0, 4 to slot 1 and 6 to slot 2; other values are
					// clamped into 0..2. Value 4 at factor 2 gives (2+4)*2 = 12 points.
					score = (2 + HoopCore.share.BonusValue) * _player.ScoreFactor;
					int i = HoopCore.share.BonusValue / 2 - 1;
					i = Mathf.Clamp(i, 0, 2);
					++_player.hoopBonus[i];
				}
				else if (hoop.BonusType == HoopBonusType.BALL)
				{
					score = 2 * _player.ScoreFactor;
					LeftBall += HoopCore.share.BonusValue;
					// Slot 3 counts ball bonuses and slot 4 time bonuses; the Bonus_* targets read
					// these slots.
					++_player.hoopBonus[3];
				}
				else if (hoop.BonusType == HoopBonusType.TIME)
				{
					score = 2 * _player.ScoreFactor;
					LeftTime += HoopCore.share.BonusValue;
					++_player.hoopBonus[4];
				}
				_bonusGetTip.SetActive(true);
				// A collected bonus is removed from the hoop once scored.
				hoop.HideBonus();
			}
			else
			{
				score = 2 * _player.ScoreFactor;
			}
		}
		else 
		{
			_player.ClearCombs = 0;
			score = 2 * _player.ScoreFactor;
		}
		_player.Score += score;
		_rewardCond.score += score;

		string hint = string.Empty;
		if (type == GoalType.CLEAR)
		{
			hint = "PERFECT SHOT!";
		}
		_plusScoreText.SetDesc(hint, (int)type);
		_plusScoreText.SetScore("+" + score + " pts!", (int)type);
		_plusScoreText.gameObject.SetActive(true);

		// While the energy bonus is off, each goal adds the increase amount (40 by default). Only
		// an exact 100 turns on the doubled factor, which EnergyUpdate removes when energy drains
		// to zero.
		if (!_player.EnergyBonus)
		{
			_player.Energy += _energyIncreaseAmp;
			if (_player.Energy == 100)
			{
				GameSoundController.share.PlayComboFire();
				_player.ScoreFactor = 2;
				_player.EnergyBonus = true;
			}
		}

		if (_combs > _player.MaxCombs)
		{
			_player.MaxCombs = _combs;
		}
		HoopCore.share.PlayGoalEffect((int)type);
	}

	/// <summary>
	/// The score and bonus tips are hidden a second later, before the subclass decides what
	/// follows.
	/// </summary>
	public virtual void TimeOut()
	{
		_isTimeOut = true;
		LeftTime = 0;
		StartCoroutine(TimeOutWait());
	}

	public virtual int GetReward()
	{
		return _rewardCond.GetReward();
	}

	public virtual void OnFail()
	{}

	public virtual void TimeOutDoSomething()
	{
	}

	public virtual void BallShoot() { }

	IEnumerator TimeOutWait()
	{
		yield return new WaitForSeconds(1.0f);
		_bonusGetTip.gameObject.SetActive(false);
		_bonusActiveTip.gameObject.SetActive(false);
		_plusScoreText.gameObject.SetActive(false);
		TimeOutDoSomething();
	}

	/// <summary>
	/// Stops countdown and timer coroutines and keeps the timeout flag set, so nothing updates
	/// until the next countdown finishes.
	/// </summary>
	public override void StartGame()
	{
		base.StartGame();
		StopAllCoroutines();
		
		Resume();
		
		_isTimeOut = true;
		_videoReliveTimes = 0;

		HoopCore.share.HideBonus();
		_bonusGetTip.gameObject.SetActive(false);
		_bonusActiveTip.gameObject.SetActive(false);

		_player.Reset();
		
		// Stage limits are applied here, so subclasses that read _gameTime after calling this
		// method get the stage's time.
		if (_isLevelMode)
		{
			InitLevelData();

			GameSDKManager.share.UmengStartLv("stage_" + curLevel.id);
		}
	}

	/// <summary>
	/// The best score for this mode is stored only when it is beaten.
	/// </summary>
	public override void GameOver()
	{
		int record = GlobalData.share.GetSingleRecord(_singleType);
		if (_player.Score > record)
		{
			GlobalData.share.SingleRecordFlush(_singleType, _player.Score);
		}
		// A FailedShots task fails on reaching its limit; a round that ends under it finishes it.
		if (_isTaskMode && !_isTaskFinished && _currentTask.targetType == TaskTargetType.FailedShots
			&& _player.Shots - _player.Goals < _currentTask.target) TaskFinished();
		// The guide's game is over, so the player is no longer new.
		if (GameManager.share.playMode == ControllerMode.NewGuide) PlayerPrefs.SetInt("New_Guide", 0);
	}

	public override void ResetHoopBonusCondition()
	{
		// Unity's integer Random.Range excludes the upper bound, so the next bonus is due after 4
		// to 7 seconds.
		_hoopBonusCond = UnityEngine.Random.Range(4, 8);
	}

	public override void HoopHide()
	{
		ResetHoopBonusCondition();

		_bonusUpdateTime = 0.0f;
	}

	public override void Relive(int extra, bool isVideo = false)
	{
		base.Relive(extra, isVideo);
		if (isVideo)
		{
			_videoReliveTimes += 1;
		}
	}

	/// <summary>
	/// Called after each ball result. Only ScoreExactly overshoot and FailedShots can fail a
	/// mission here; the other targets can only complete it.
	/// </summary>
	protected void TaskChecking()
	{
		if (_currentTask == null) return;

		TaskTargetType type = _currentTask.targetType;
		int target = _currentTask.target;

		switch (type)
		{
		case TaskTargetType.ScoreAtLeast:
			if (_player.Score >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.ScoreExactly:
			if (_player.Score == target)
			{
				TaskFinished();
			}
			else if (_player.Score > target)
			{
				TaskFailed();
			}
			break;
		case TaskTargetType.Bonus:
			if (_player.HoopBonusCount >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.Bonus_2P:
			if (_player.hoopBonus[0] >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.Bonus_4P:
			if (_player.hoopBonus[1] >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.Bonus_6P:
			if (_player.hoopBonus[2] >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.Bonus_Ball:
			if (_player.hoopBonus[3] >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.Bonus_Time:
			if (_player.hoopBonus[4] >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.GoalsAtLeast:
			if (_player.Goals >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.ClearGoalsAtLeast:
			if (_player.ClearGoals >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.HoopGoals:
			if (_player.HoopGoals >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.MaxCombos:
			if (_player.MaxCombs >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.ClearCombos:
			if (_player.ClearCombs >= target)
			{
				TaskFinished();
			}
			break;
		case TaskTargetType.FailedShots:
			if (_player.Shots - _player.Goals >= target)
			{
				TaskFailed();
			}
			break;
		}
	}

	/// <summary>
	/// Both outcomes stop the running timer and open their dialog at once; only success marks the
	/// mission finished.
	/// </summary>
	protected void TaskFinished() 
	{
		_isTaskFinished = true;
		_currentTask.Finished = true;
		StopAllCoroutines();
		GameController.EventGameStart(false);
		_menuManager.OpenSubPanel(_missionSucceed);
	}

	protected void TaskFailed() 
	{
		_isTaskFinished = false;
		StopAllCoroutines();
		GameController.EventGameStart(false);
		_menuManager.OpenSubPanel(_missionFailed);
	}

	protected void InitLevelData()
	{
		// A limit of zero keeps the controller's own time or ball count.
		_levelTargetPanel.transform.gameObject.SetActive(true);
		_levelTargetPanel.InitWithLevel(curLevel);

		HoopCore.share.SetPercent(curLevel.bonusProb);

		if (curLevel.limitTime != 0)
		{
			_gameTime = curLevel.limitTime;
		}
		if (curLevel.limitBall != 0)
		{
			_ballCount = curLevel.limitBall;
		}
	}

	/// <summary>
	/// Progress is pushed to the target panel after every ball, even when no target is met.
	/// </summary>
	protected void LevelChecking()
	{
		if (curLevel == null) return;

		LevelTargetType type = curLevel.targetType;
		int target = curLevel.target;

		#region 输入判定
		// 记录分别根据不同类型以记录分数，传入显示面板进行显示，将会一直刷新操作
		int progress = 0;
		switch (type)
		{
		case LevelTargetType.ScoreAtLeast:
			progress = _player.Score;
			if (_player.Score >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.ScoreExactly:
			progress = _player.Score;
			if (_player.Score== target)
			{
				LevelFinished();
			}
			else if (_player.Score > target)
			{
				LevelFailed();
			}
			break;
		case LevelTargetType.Bonus:
			progress = _player.HoopBonusCount;
			if (_player.HoopBonusCount >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.Bonus_2P:
			progress = _player.hoopBonus[0];
			if (_player.hoopBonus[0] >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.Bonus_4P:
			progress = _player.hoopBonus[1];
			if (_player.hoopBonus[1] >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.Bonus_6P:
			progress = _player.hoopBonus[2];
			if (_player.hoopBonus[2] >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.Bonus_Ball:
			progress = _player.hoopBonus[3];
			if (_player.hoopBonus[3] >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.Bonus_Time:
			progress = _player.hoopBonus[4];
			if (_player.hoopBonus[4] >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.GoalsAtLeast:
			progress = _player.Goals;
			if (_player.Goals >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.ClearGoalsAtLeast:
			progress = _player.ClearGoals;
			if (_player.ClearGoals >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.HoopGoals:
			progress = _player.HoopGoals;
			if (_player.HoopGoals >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.MaxCombos:
			// This target reads the current streak rather than the stored best.
			progress = _combs;
			if (_combs >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.ClearCombos:
			progress = _player.ClearCombs;
			if (_player.ClearCombs >= target)
			{
				LevelFinished();
			}
			break;
		case LevelTargetType.FailedShots:
			progress = _player.Shots - _player.Goals;
			if (_player.Shots - _player.Goals >= target)
			{
				LevelFinished();
			}
			break;
		}
		#endregion

        _levelTargetPanel.RefreshTarget(progress);
	}

    /// <summary>
    /// 关卡完成
    /// </summary>
    /// <param name="fastShow">是否快速展现</param>
	protected void LevelFinished(bool fastShow = false)
	{
        GameSDKManager.share.UmengFinishLv("stage_" + curLevel.id);

        StopAllCoroutines();
        GameController.EventGameStart(false);

        _isLevelFinished = true;

        // The first clear pays the full stage bonus. A repeat pays a tenth by integer division, so
        // 25 becomes 2. The currency follows the stage's bonus type.
        if (!curLevel.Finished)
        {
            curLevel.Finished = true;
            levelBonus = curLevel.bonusCount;
        }
        else
        {
            levelBonus = curLevel.bonusCount / 10;
        }

        GlobalData.share.AddUserMoney(curLevel.bonusType == LevelBonusType.Cash ? MoneyType.Cash : MoneyType.Coin, levelBonus);

        int i = GlobalData.share.GetCurrentJourneyLevel();
        // Only clearing the furthest unlocked stage advances progress, reports the stage through
        // the SDK manager and grants one energy.
        if (curLevel.id == i)
        {
			GlobalData.share.SetCurrentJourneyLevel(curLevel.id + 1);
            GameSDKManager.share.googleUploadLB(curLevel.id, 0);
            EnergyAssistant.share.AddEnergy(1);
        }

		if (!fastShow)
		{
			// 当判定游戏成功方式，若不是特殊显示成功方式，则执行此协程-会延迟在shoot体系判定完成后，才能显示物体
			StartCoroutine(WaitForDialog(_missionSucceed));
		}
		else 
		{
			_menuManager.OpenSubPanel(_missionSucceed);
		}
	}

	/// <summary>
	/// Waits half a second before opening the given dialog.
	/// </summary>
	IEnumerator WaitForDialog(Animator dialog)
	{
		yield return new WaitForSeconds(0.5f);
        _menuManager.OpenSubPanel(dialog);
	}

	/// <summary>
	/// Failure pays nothing and leaves stage progress unchanged.
	/// </summary>
	protected void LevelFailed(bool fastShow = false)
	{
		GameSDKManager.share.UmengFailLv("stage_" + curLevel.id, string.Empty);

		StopAllCoroutines();
		GameController.EventGameStart(false);
		
		if (!fastShow)
		{
			StartCoroutine(WaitForDialog(_missionFailed));
		}
		else
		{
			_menuManager.OpenSubPanel(_missionFailed);
		}
		
		_isLevelFinished = false;
	}
}
