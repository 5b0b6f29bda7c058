/*
 * Shared two-player timed game loop. It subscribes to shooter and hoop events while enabled,
 * creates both shooters from prefabs in Start, and decays energy in Update. The flow runs
 * InitData, then Play, then a three-step countdown, then StartGame, then a one-second GameTimer.
 * At zero the timer calls TimeOut, which waits for balls still in flight, plays 10 s of overtime
 * on a tie, or calls the virtual OnGameOver. Goals, misses and shots arrive through events and are
 * routed to the matching GamePlayer. Goals add score and energy and move that side to the next
 * shoot point. Shot counts decide when the hoop bonus appears.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class MultiModelController : GameController {
	public GamePlayer _player;
	public GamePlayer _competitor;

	public Text _timeText;
	public Image _timeImage;

	//倒计时特效
	public Text _countDownText;

	//发球位置
	public ShootPoint[] _shootPoints;

    //界面和菜单
    public PanelManager _menuManager;
	public Animator _mainMenu;
	public Animator _waitingPanel;
	public Animator _scorePanel;

	public PlusScoreText _playerPlusScore;
	public PlusScoreText _competitorPlusScore;

	protected int _playerShoot;
	protected int _competitorShoot;
	/// <summary>
	/// Accumulates frame time so that energy decays in 0.1 s steps regardless of frame rate.
	/// </summary>
	private float _energyUpdateTime;
	//玩家是否胜利
	protected bool _isPlayerWin;
	public bool IsPlayerWin {
		get {
			return _isPlayerWin;
        }
    }


    //游戏时间
    public int _gameTime = 45;
	protected int _leftTime;

	//增加能量的量
	public int _energyIncreaseAmp = 40;
	//减小能量的量
	public int _energyDecreaseAmp = 10;

	protected int LeftTime {
        set {
            _leftTime = value;

			if (_timeText != null) {
				_timeText.text = _leftTime.ToString();
			}

			if (_timeImage != null) {
				// Multiplying by 1.0f avoids integer division: 30 s left of 45 gives 0.667. During
				// overtime, 10 left of 45 gives about 0.22.
				_timeImage.fillAmount = 1.0f * _leftTime / _gameTime;
			}
        }
        get {
			return _leftTime;
        }
    }



	protected void OnEnable() {
		ShootBase.EventOnGoal += BallOnGoal;
		ShootBase.EventOnFail += BallOnFail;
		ShootBase.EventShoot += BallOnShoot;
		HoopCore.EventBonusShow += HoopBonusShow;
    }

	protected void OnDisable() {
		ShootBase.EventOnGoal -= BallOnGoal;
		ShootBase.EventOnFail -= BallOnFail;
		ShootBase.EventShoot -= BallOnShoot;
		HoopCore.EventBonusShow -= HoopBonusShow;
    }


	// Use this for initialization
	protected void Start() {
		base.Start();

		GameObject playerObj = Instantiate(Resources.Load("Prefabs/Player", typeof(GameObject))) as GameObject;
		_player.shootor = playerObj.GetComponent<ShootBase>();
		_player.shootor.transform.position = HoopCore.share.PlayerPosition;

		GameObject competitorObj = Instantiate(Resources.Load("Prefabs/Competitor", typeof(GameObject))) as GameObject;
		_competitor.shootor = competitorObj.GetComponent<ShootBase>();
		// Both shooters start at the same hoop position before InitBall.
		_competitor.shootor.transform.position = HoopCore.share.PlayerPosition;

		_player.InitBall();
		_competitor.InitBall();

		ResetHoopBonusCondition();
	}
	
	// Update is called once per frame
	void Update () {
		EnergyUpdate();
	}

	//更新能量状态
	private void EnergyUpdate() {
		// Once 0.1 s has built up, the timer resets and one decay step runs.
		if (_energyUpdateTime < 0.1f) {
			_energyUpdateTime += Time.deltaTime;
            return;
        }
		_energyUpdateTime = 0.0f;

        if (_player.Energy > 0) {
            // With the default amount of 10, each step removes 1, so a full bar of 100 drains in
            // 10 s. Because the setter clamps, the value reaches exactly 0, and the == 0 check
            // then ends the double-score state.
            _player.Energy -= (0.1f * _energyDecreaseAmp);
            if (_player.Energy == 0) {
				_player.ScoreFactor = 1;
				_player.EnergyBonus = false;
            }
        }

        if (_competitor.Energy > 0) {
            _competitor.Energy -= (0.1f * _energyDecreaseAmp);
            if (_competitor.Energy == 0) {
				_competitor.ScoreFactor = 1;
				_competitor.EnergyBonus = false;
            }
        }
    }


	//初始化数据
	public void InitData() {
		// Passes false to the base start event so play stays stopped until the countdown ends.
		// Also resets the timer, scores, energy and start positions, but not the shot and goal
		// counters.
		EventGameStart(false);
		LeftTime = _gameTime;
        _isTimeOut = false;

		_player.Score = 0;
		_competitor.Score = 0;

		_player.PosIndex = 0;
		_competitor.PosIndex = 0;

		_player.Energy = 0;
		_competitor.Energy = 0;
		_player.EnergyBonus = false;
		_competitor.EnergyBonus = false;
		_player.ScoreFactor = 1;
		_competitor.ScoreFactor = 1;

		// The player is told RIGHT explicitly; the competitor gets its direction from its shooter
		// type.
		_player.ResetBallPos(_shootPoints[_player.PosIndex], PositionDirection.RIGHT);
		_competitor.ResetBallPos(_shootPoints[_competitor.PosIndex]);
	}


	public void Play() {
		_menuManager.OpenPanel(_mainMenu);

		StartCoroutine(CountDown());
	}

	IEnumerator CountDown() {
		// Waits one frame before the sounds and the 3, 2, 1 display start.
		yield return new WaitForEndOfFrame();

		GameSoundController.share.PlayBegin();
		_countDownText.gameObject.SetActive(true);

		int s = 3;
		while (s != 0) {
			GameSoundController.share.PlayCountDown();
			_countDownText.text = s.ToString();
			s--;

			// WaitForSeconds runs on scaled time, so waiting Time.timeScale scaled seconds lasts
			// about one real second per number.
			yield return new WaitForSeconds(Time.timeScale);
		}

		_countDownText.gameObject.SetActive(false);

		StartGame();
	}
		
	//开始游戏
	public override void StartGame() {
		EventGameStart(true);
		StartCoroutine(GameTimer());
	}

	//游戏计时
	IEnumerator GameTimer() {
		while (true) {
			yield return new WaitForSeconds(1f);

			LeftTime--;
			// The check also holds at 0, so the final tick plays both the alert and the end sound.
			if (LeftTime <= 5) {
				GameSoundController.share.PlayTimeAlert();
			}
			if (LeftTime == 0) {
				GameSoundController.share.PlayEnd();
				_isTimeOut = true;
				TimeOut();
				yield break;
			}
		}
	}


	//计时到
	protected void TimeOut() {
        // If either ball is still in the air, only the waiting panel opens. BallOnGoal and
        // BallOnFail call TimeOut again when each ball resolves, because _isTimeOut is set.
        if (_competitor.shootor.BallIsShooting || _player.shootor.BallIsShooting) {
			_menuManager.OpenSubPanel(_waitingPanel);
		} else {
			if (_waitingPanel.gameObject.activeSelf) {
				_menuManager.CloseSubPanel(_waitingPanel);
            }

			//如果分数相等 继续
			if (_player.Score == _competitor.Score) {
				Debug.Log("加时赛");
				LeftTime = 10;
				_isTimeOut = false;
				_player.ResetBallPos(_shootPoints[_player.PosIndex]);
				_competitor.ResetBallPos(_shootPoints[_competitor.PosIndex]);
				StartGame();
            } else {
				StartCoroutine(TimeOutWait());
			}
		}
	}

	IEnumerator TimeOutWait() {
		yield return new WaitForSeconds(1.5f);

		//进入结束界面
		OnGameOver();
    }



	//进球
	protected virtual void OnGoal(GoalType type, GamePlayer player) {
		// A CLEAR goal scores 3 and any other goal scores 2, all times ScoreFactor. A shown
		// SCORE-type hoop bonus adds BonusValue: with BonusValue 3 and factor 2, the goal scores
		// (2 + 3) * 2 = 10. A hoop goal while a bonus shows also hides it.
		int combScore = 0;
        if (type == GoalType.CLEAR) {
			combScore = 3 * player.ScoreFactor;
		} else if (type == GoalType.HOOP) {
			HoopCore core = HoopCore.share;
			//彩虹得分奖励
			if (core.IsBonusShow) {
				// A score bonus adds BonusValue to the base 2; other bonus types score the base 2.
				if (core.BonusType == HoopBonusType.SCORE) {
                    //2 + 奖励分
					combScore = (2 + HoopCore.share.BonusValue) * player.ScoreFactor;
				} else {
					combScore = 2 * player.ScoreFactor;
				}

				//彩圈出卖效果
				if (player == _player) {
					_bonusGetTip.SetActive(true);
				}
				core.HideBonus();

			} else {
				combScore = 2 * player.ScoreFactor;
			}
		} else {
			combScore = 2 * player.ScoreFactor;
		}
		
        //能量增加 满了为进球加倍状态
        if (!player.EnergyBonus) {
            player.Energy += _energyIncreaseAmp;
            if (player.Energy == 100) {
                player.ScoreFactor = 2;
                player.EnergyBonus = true;
				if (player == _player) {
					GameSoundController.share.PlayComboFire();
				}
            }
        }

		player.Score += combScore;

		if (player == _player) {
			string desc = string.Empty;
            if (type == GoalType.CLEAR) {
				desc = "PERFECT SHOT!";
            }
			
			_playerPlusScore.SetDesc(desc, (int)type);
            _playerPlusScore.SetScore("+" + combScore + " pts!", (int)type);
            _playerPlusScore.gameObject.SetActive(true);

		} else {
            _competitorPlusScore.SetScore("+" + combScore + " pts!", (int)type);
            _competitorPlusScore.gameObject.SetActive(true);
        }
	}



	private void BallOnGoal(GoalType type, ShootBase shootor) {
		// Any shooter that is not the player's is treated as the competitor.
		GamePlayer player = (shootor == _player.shootor) ? _player : _competitor;

		OnGoal(type, player);

		// Shoot points are used in a cycle: with 5 points, index 4 advances to 0. A miss keeps the
		// current point.
		player.PosIndex++;
		if (player.PosIndex > _shootPoints.Length - 1) {
			player.PosIndex = 0;
		}

		// TimeOut runs before the ball is reset, so a tie's overtime reset is followed by this
		// one.
		if (_isTimeOut) {
			TimeOut();
		}

		player.ResetBallPos(_shootPoints[player.PosIndex]);
	}

	protected virtual void OnFail(GamePlayer player) {

    }

	private void BallOnFail(ShootBase shootor) {
		GamePlayer player = (shootor == _player.shootor) ? _player : _competitor;

		OnFail(player);

		if (_isTimeOut) {
			TimeOut();
		}

		player.ResetBallPos(_shootPoints[player.PosIndex]);
	}

	//投球
	private void BallOnShoot(ShootBase shootor) {
		int shoot = 0;
        if (shootor == _player.shootor) {
			shoot = _playerShoot += 1;
        } else {
			shoot = _competitorShoot += 1;
        }

		// Fires when either side's count equals the condition exactly and no bonus is showing.
		// Counts above the condition do not retrigger it until HoopHide zeroes both counts.
		if (!HoopCore.share.IsBonusShow && shoot == _hoopBonusCond) {
			HoopCore.share.ShowBonus();
        }
	}


	/// <summary>
	/// Resets both shot counters and calls ResetHoopBonusCondition, so the next bonus depends on
	/// fresh counts.
	/// </summary>
	public override void HoopHide() {
		_playerShoot = 0;
		_competitorShoot = 0;

		ResetHoopBonusCondition();
	}



	protected virtual void OnGameOver() {

    }

	//彩圈获得奖励
	private void HoopBonusShow(bool isShow) {
		if (isShow) {
			_bonusActiveTip.SetActive(true);
			GameSoundController.share.HoopBonusShow();
		} else {
			HoopHide();
		}
	}
}
