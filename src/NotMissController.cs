using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Not-miss mode: unlimited balls while every shot goes in; the first miss ends the round, then an
/// offer of an extra ball lets the player go on.
/// </summary>
public class NotMissController : SingleModelController
{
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

		_rewardCond.ResetCond();

		_player.Reset();
		_player.ResetBallPos();

		Play();
	}

	public override void Relive(int extra, bool isVideo = false)
	{
		base.Relive(extra, isVideo);

		// Balls are unlimited here, so going on needs no count: the round resumes after the miss.
		_isTimeOut = false;
		_player.ClearBalls();
		_player.ResetBallPos();

		Play();
	}

	public override void OnGoal(GoalType type)
	{
		base.OnGoal(type);

		_player.ResetBallPos();
	}

	public override void OnFail()
	{
		// The first miss ends the round.
		TimeOut();
	}

	public override void TimeOutDoSomething()
	{
		_isTimeOut = true;

		// Opens the extra menu instead of ending the round, so Relive can go on after the miss;
		// GameOver is not called here.
		_menuManager.OpenSubPanel(_extraMenu);
	}

	public override void GameOver()
	{
		Debug.Log("+++ NotMissController");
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
