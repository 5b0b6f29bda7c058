/*
 * Plays a single timed game. When the game ends, a winning player is paid the coin prize for the
 * current scene and the score panel is shown.
 */
using UnityEngine;

public class ClassicModelController : MultiModelController {
	public Animator _overMenu;

	void OnEnable() {
		base.OnEnable();
    }

    void OnDisable() {
		base.OnDisable();
    }

	
	void Awake() {
		GameController.share = this;
	}

	// Use this for initialization
	void Start () {
		_gameModel = GameModel.TIME;
		
        base.Start();
		_gameTime = GlobalData.share.GetCurrentClassicGameTime();

		// Unlike the tournament controller, the countdown starts at once after the data is reset.
		InitData();
		Play();
	}

	protected override void OnGoal(GoalType type, GamePlayer player) {
		base.OnGoal(type, player);
	}

	protected override void OnGameOver() {
		Debug.Log("+++ OnGameOver");

		// A tie never reaches this point, because the base TimeOut turns it into overtime.
		if (_player.Score > _competitor.Score) {
			_isPlayerWin = true;
			// Prizes are looked up with sceneID - 1, so scene 1 maps to prize index 0.
			GlobalData.share.AddUserMoney(MoneyType.Coin, GlobalData.share.GetClassicPrize(GameManager.share.sceneID - 1));
		} else {
			_isPlayerWin = false;
        }

		_scorePanel.GetComponent<ClassicOverPanel>().SetScore(_player.Score, _competitor.Score);
		_menuManager.OpenPanel(_scorePanel);
	}

}
