using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Free-throw mode: _ballCount balls, all from the free-throw point; when the last one resolves an
/// offer of extra balls lets the player go on.
/// </summary>
public class FreeThrowController : SingleModelController
{
	// z must not be 0; 4.2 is about the free-throw line's distance from the ring.
	public ShootPoint _shootPoint = new ShootPoint { angle = 0f, z = 4.2f };

	private void Awake()
	{
		GameController.share = this;
	}

	private void OnEnable()
	{
		base.OnEnable();
	}

	private void OnDisable()
	{
		base.OnDisable();
	}

	private void Start () {
		base.Start();
		_gameModel = GameModel.BALL;

		HoopCore.share.SetPercent(75, 25, 0);

		StartGame();
	}

	#region 游戏体系运行
	public override void StartGame()
	{
		base.StartGame();

		// Set after base.StartGame, which takes a level's ball limit into _ballCount.
		LeftBall = _ballCount;

		_rewardCond.ResetCond();

		_player.Reset();
		_player.ResetBallPos(_shootPoint, PositionDirection.CENTER);

		Play();
	}

	public override void Relive(int extra, bool isVideo = false)
	{
		base.Relive(extra, isVideo);

		_isTimeOut = false;
		LeftBall = extra;
		_player.ClearBalls();
		_player.ResetBallPos(_shootPoint, PositionDirection.CENTER);

		Play();
	}

	public override void OnGoal(GoalType type)
	{
		base.OnGoal(type);

		// A ball bonus from this goal is already in LeftBall here.
		if (LeftBall <= 0)
		{
			TimeOut();
		}
		else
		{
			_player.ResetBallPos(_shootPoint, PositionDirection.CENTER);
		}
	}

	public override void OnFail()
	{
		if (LeftBall <= 0)
		{
			TimeOut();
		}
		else
		{
			_player.ResetBallPos(_shootPoint, PositionDirection.CENTER);
		}
	}

	public override void BallShoot()
	{
		base.BallShoot();
		LeftBall -= 1;
	}

	public override void TimeOutDoSomething()
	{
		_isTimeOut = true;

		// Opens the extra menu instead of ending the round, so Relive can go on with more balls;
		// GameOver is not called here.
		_menuManager.OpenSubPanel(_extraMenu);
	}

	public override void GameOver()
	{
		Debug.Log("+++ FreeThrowController");
		base.GameOver();

		if (_isLevelMode)
		{
			if (!_isLevelFinished)
			{
				LevelFailed(true);
			}

			return;
		}

		if (_isTaskMode)
		{
			if (!_isTaskFinished)
			{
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
