/*
 * Runs a plain timed round with no ball limit: each goal or miss puts the ball back at its default
 * spot until the clock runs out. When time is up, the extra menu opens instead of the results, and
 * Relive restarts the countdown with the given seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeAttackController : SingleModelController
{
	private void Awake()
	{
		// Registers this controller as the shared game controller.
		GameController.share = this;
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

	private void Start () {
		base.Start();
		_gameModel = GameModel.TIME;

		HoopCore.share.SetPercent(75, 0, 25);

		StartGame();
	}

	#region 游戏体系运行
	public override void StartGame()
	{
		base.StartGame();

		// Read after base.StartGame, so a stage time limit already applies.
		LeftTime = _gameTime;

		_rewardCond.ResetCond();

		_player.Reset();
		_player.ResetBallPos();

		Play();
	}

	public override void Relive(int extra, bool isVideo = false)
	{
		base.Relive(extra, isVideo);
		
		_isTimeOut = false;
		LeftTime = extra;
		_player.ClearBalls();
		_player.ResetBallPos();

		Play();
	}


	public override void OnGoal(GoalType type)
	{
		base.OnGoal(type);

		// A ball landing after time ran out completes the timeout that the timer deferred.
		if (_isTimeOut)
		{
			TimeOut();
		}
		else
		{
			_player.ResetBallPos();
		}
	}

    public override void OnFail()
    {
        if (_isTimeOut)
        {
            TimeOut();
        }
        else
        {
            _player.ResetBallPos();
        }
    }

	public override void TimeOutDoSomething()
	{
		_isTimeOut = true;
        
		_menuManager.OpenSubPanel(_extraMenu);
	}

	/// <summary>
	/// An unmet stage or mission goal shows failure at once; free play pays coins and opens the
	/// game over panel.
	/// </summary>
	public override void GameOver()
	{
		Debug.Log("+++ TimeAttackController");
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
