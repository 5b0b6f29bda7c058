/*
 * Runs a best-of-three match of timed sets on top of the shared two-player game loop. Each set
 * starts through NextRound, which resets the set data and opens the round panel. When a set ends,
 * OnGameOver records the scores and credits the set to one side. It then flies a cup into that
 * side's slot with a DOTween sequence, and the sequence's completion callback marks the slot.
 * After a one-second pause, RoundOver either ends the match once a side has two wins or starts the
 * next set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class ChampionshipsController : MultiModelController {
	public Animator _overPanel;

	//回合界面
	public Animator _roundPanel;
	public Text _roundText;
	/// <summary>
	/// Starts at 0, so the first NextRound makes it 1; the per-set arrays are indexed with Round -
	/// 1.
	/// </summary>
	private int _round;
	public int Round {
		set {
			_round = value;
			_roundText.text = "SET " + _round; 
		}
        get {
			return _round;
        }
    }

	//奖杯
	public Sprite _winCup;

	public Image[] _playerCups;
	public Image[] _competitorCups;
	public Image _actionCup;
	public ParticleSystem _cupEffect;

	/// <summary>
	/// A match ends when either side reaches two wins and each set credits exactly one side, so
	/// there are at most three sets; this array and both cup arrays need at least three entries.
	/// </summary>
	public ScoreSet[] _scoreSets;

	private int _playerWinTimes;
	private int _competitorWinTimes;

	void Awake() {
		GameController.share = this;
	}

	void OnEnable() {
		// Forwarding to the base keeps the shooter and hoop event subscriptions made in
		// MultiModelController.
		base.OnEnable();
	}

	void OnDisable() {
		base.OnDisable();
	}

	// Use this for initialization
	void Start () {
		_gameModel = GameModel.TIME;
		
		base.Start();
		// Set after base.Start but before NextRound, so InitData copies this tournament time into
		// LeftTime.
		_gameTime = GlobalData.share.GetCurrentTouramentGameTime(); 

		_player.nameText.text = CSMatchCore.share.Player.name;
		_competitor.nameText.text = CSMatchCore.share.Competitor.name;

		NextRound();
	}

	void NextRound() {
		Round = Round + 1;
		InitData();

		_menuManager.OpenPanel(_roundPanel);
	}
		
	protected override void OnGoal(GoalType type, GamePlayer player) {
		base.OnGoal(type, player);
	}

	protected override void OnGameOver() {
		// Slot Round - 1 holds this set's result, so the first set fills index 0.
		_scoreSets[Round - 1]._playerScore = _player.Score;
		_scoreSets[Round - 1]._competitorScore = _competitor.Score;

		// The scores cannot be equal here, because the base TimeOut sends a tie into overtime and
		// only calls OnGameOver on unequal scores.
		if (_player.Score > _competitor.Score) {
			_playerWinTimes++;
			CupAction(_playerCups[Round - 1]);
		} else {
			_competitorWinTimes++;
			CupAction(_competitorCups[Round - 1]);
		}
	}

	private void CupAction(Image targetImage) {
		// The flying cup starts at its parent's centre, pushed back to z -75 and at zero scale, so
		// it grows and comes forward during the sequence.
		_actionCup.rectTransform.localPosition = new Vector3(0, 0, -75);
		_actionCup.rectTransform.localScale = Vector3.zero;
		_actionCup.gameObject.SetActive(true);

		//特效位置计算
		Vector3 targetPos = _actionCup.transform.parent.InverseTransformPoint(targetImage.transform.position);
		// The effect takes the x and y of the target slot converted into the cup parent's local
		// space and keeps its own z, so it plays where the cup lands.
		Vector3 vect = _cupEffect.transform.localPosition;
		vect.x = targetPos.x;
		vect.y = targetPos.y;
		_cupEffect.transform.localPosition = vect;

		//动画
		float aTime = 0.3f;
		float bTime = 0.7f;

		float cTime = 0.3f;

		float dTime = 0.15f;
		float eTime = 0.15f;

		var tweenA = _actionCup.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), aTime)
			.SetEase(Ease.OutBack);
		Color cupColor = _actionCup.color;
		// Alpha is dropped to 0.1 first so that DOFade runs from nearly transparent up to opaque.
		cupColor.a = 0.1f;
		_actionCup.color = cupColor;
		var tween_a2 = _actionCup.DOFade(1, aTime)
			.SetEase(Ease.InQuad);

		var tweenB = _actionCup.rectTransform.DOLocalMove(Vector3.zero, bTime)
			.SetEase(Ease.OutQuad);
		var tween_b2 = _actionCup.rectTransform.DOScale(1, bTime)
			.SetEase(Ease.OutQuad);

		var tweenC = _actionCup.rectTransform.DOLocalMove(targetPos, cTime)
			.SetEase(Ease.InQuad);

		Vector3 targetScale = Vector3.one;
		// These ratios make the cup end at the slot's size; a 60-wide slot and a 240-wide cup give
		// an x scale of 0.25.
		targetScale.x = targetImage.rectTransform.rect.width / _actionCup.rectTransform.rect.width;
		targetScale.y = targetImage.rectTransform.rect.height / _actionCup.rectTransform.rect.height;
		var tweenD = _actionCup.rectTransform.DOScale(targetScale, cTime)
			.SetEase(Ease.InQuad);

		var tweenD1 = _actionCup.rectTransform.DORotate(new Vector3(0, 0, -30), dTime)
			.SetEase(Ease.Linear);
		var tweenD2 = _actionCup.rectTransform.DORotate(new Vector3(0, 0, 0), eTime)
			.SetEase(Ease.Linear);

		// Pop-in with fade (0.3 s), settle to full size at z 0 (0.7 s), fly to the slot while
		// shrinking (0.3 s), then tilt to -30 degrees and back (0.15 s each), for 1.6 s in total.
		var sequence = DOTween.Sequence();
		sequence.Append(tweenA);
		sequence.Join(tween_a2);
		sequence.Append(tweenB);
		sequence.Join(tween_b2);
		sequence.Append(tweenC);
		sequence.Join(tweenD);
		sequence.Append(tweenD1);
		sequence.Append(tweenD2);
		sequence.OnComplete(ActionComplete);
		sequence.SetAutoKill();
	}

	//动作完成
	private void ActionComplete() {
		_actionCup.gameObject.SetActive(false);
		_cupEffect.Play();
		// Uses the same comparison as OnGameOver, so the slot whose sprite changes is the one the
		// cup flew to.
		if (_player.Score > _competitor.Score) {
			_playerCups[Round - 1].sprite = _winCup;
		} else {
			_competitorCups[Round - 1].sprite = _winCup;
		}

		StartCoroutine(RoundOver());
	}

	IEnumerator RoundOver() {
		yield return new WaitForSeconds(1.0f);

		// Two set wins end the match; otherwise the next set begins after the rest sound.
		if (_playerWinTimes == 2 || _competitorWinTimes == 2) {
			//进入结束界面
			Debug.Log("游戏结束");

			GameController.EventGameStart(false);
			if (_playerWinTimes == 2) {
				GameSoundController.share.PlayVictory();
				_isPlayerWin = true;
			} else {
				GameSoundController.share.PlayDefeat();
			}
			_menuManager.OpenPanel(_overPanel);
		} else {
			Debug.Log("下一轮");
			GameSoundController.share.PlayRest();
			NextRound();
		}
    }

}
