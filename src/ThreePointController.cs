/*
 * Runs a timed round of 25 shots: five shooting spots with five balls each. BallShoot counts shots
 * and moves to the next spot after every fifth. Once all spots are used, the next goal or miss
 * ends the round through TimeOut, as does the clock running out. The ball label shows remaining
 * balls, in red at five or fewer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThreePointController : SingleModelController
{
	public ShootPoint[] _shootPoints;
	public GameObject ballPanel;
	public Text ballText;

	private int _pointIndex = 0;
	private int _ballShoot = 0;
	private bool _ballClear = false;

	private Color _ballTextColor;

	private void Awake()
	{
		// Registers this controller as the shared game controller.
		GameController.share = this;
		_ballTextColor = ballText.color;
	}

	private void OnEnable()
	{
		// Forwards to the base so the shot and hoop events are still subscribed.
		base.OnEnable();
	}

	private void OnDisable()
	{
		base.OnDisable();
	}

	private void Start () 
	{
		base.Start();
		
		_gameModel = GameModel.TIME;// 时间模式

		HoopCore.share.SetPercent(75, 0, 25);

		// 游戏开始，变量初始化
		StartGame();

		ballPanel.SetActive(true);
		UpdateBallText();
	}

    void UpdateBallText()
    {
        int shootLimit = 25;
        // Each finished spot counts as 5 used balls; at spot 2 after 3 shots, 25 - (3 + 10) = 12
        // remain.
        int leftBall = shootLimit - (_ballShoot + 5 * _pointIndex);
        ballText.text = string.Empty + leftBall + " / " + shootLimit;
        if (leftBall <= 5)
        {
            ballText.color = Color.red;
        }
        else
        {
            ballText.color = _ballTextColor;
        }
    }

	#region 游戏体系运行
	public override void StartGame()
	{
		base.StartGame();

		LeftTime = _gameTime;
		_pointIndex = 0;
		_ballShoot = 0;
		_ballClear = false;
		UpdateBallText();

		_rewardCond.ResetCond();

		_player.Reset();
		_player.ResetBallPos(_shootPoints[_pointIndex], PositionDirection.CENTER);

		// 启动-启动界面的弹出
		Play();
	}

	public override void Relive(int extra, bool isVideo = false)
	{
		// Grants extra seconds, clears balls and resets at the current spot before counting down
		// again.
		base.Relive(extra, isVideo);
		
		_isTimeOut = false;
		LeftTime = extra;
		_player.ClearBalls();
		_player.ResetBallPos(_shootPoints[_pointIndex], PositionDirection.CENTER);

		Play();
	}

	public override void OnGoal(GoalType type)
	{
		base.OnGoal(type);

        if (_isTimeOut || _ballClear)
        {
            TimeOut();
        }
        else
        {
            _player.ResetBallPos(_shootPoints[_pointIndex], PositionDirection.CENTER);
        }
	}

    public override void OnFail()
    {
        if (_isTimeOut || _ballClear)
        {
            TimeOut();
        }
        else
        {
            _player.ResetBallPos(_shootPoints[_pointIndex], PositionDirection.CENTER);
        }
    }

	public override void BallShoot()
	{
		base.BallShoot();
		_ballShoot++;
		UpdateBallText();
		// After the fifth shot at a spot the count restarts at the next spot. After spot index 4
		// it reaches 5 and the round is marked out of balls, so OnGoal and OnFail call TimeOut
		// instead of moving to a spot.
		if (_ballShoot == 5)
		{
			_ballShoot = 0;
			_pointIndex++;
			if (_pointIndex == 5)
			{
				_ballClear = true;
			}
		}
	}

	public override void TimeOutDoSomething()
	{
		_isTimeOut = true;

		GameOver();
	}

	/// <summary>
	/// In stage or mission mode an unmet goal shows the failure dialog at once. Free play pays
	/// coins from the reward conditions and opens the game over panel.
	/// </summary>
	public override void GameOver()
	{
		Debug.Log("+++ ThreePointController");
		base.GameOver();

		if (_isLevelMode)
		{
			if (!_isLevelFinished)
			{
				// 快速的显示方式
				LevelFailed(true);
			}

			return;
		}

		if (_isTaskMode)
		{
			if (!_isTaskFinished)
			{
				// 对任务进行处理
				TaskFailed();
			}

			return;
		}

        GlobalData.share.AddUserMoney(MoneyType.Coin, GetReward());

		_menuManager.OpenPanel(_gameOverMenu);

		_isTimeOut = true;
	}

	#endregion
}
