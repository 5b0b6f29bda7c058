/*
 * Shows the classic-mode results. OnEnable reads both scores from the running
 * ClassicModelController, sets the pot to the scene's full prize and sets both fee labels to zero.
 * It then styles the winner's side with the victory sprites, score color and coin particles, and
 * starts the matching refresh coroutine. That coroutine waits one second, moves the pot into the
 * winner's label in steps of 0.05 seconds, and hides the pot text once it is empty. OverInfo
 * groups the UI pieces of one side, so both sides are handled the same way. BackToMainMenu and
 * Replay both return to the main menu scene, each opening a different menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列化一个信息结构体
/// </summary>
[System.Serializable]
public class OverInfo
{
	public Image _winTag;				//比赛赢得的标志
	public Image _winRect;				//比赛赢得的矩形背景
	public ParticleSystem _particle;	//比赛结束赢得播放的撒金币
	public ParticleSystem _goldEffect;	//左下角的金币标志
	public Image _headImage;			//头像
	public Image _cupImage;				//获胜的奖杯
	public Text _nameText;				//名字
	public Text _feeText;				//入场费
	public Text _scoreText;				//得分
}

/// <summary>
/// 经典模式结算面板
/// </summary>
public class ClassicOverPanel : MonoBehaviour {
	public Image _titleImage;				//成功或者失败的标题
	public Sprite _victorySprite;			//成功
	public Sprite _defeatSprite;			//失败
	public Sprite _winCupSprite;			//获胜的奖杯
	public Sprite _defeatCupSprite;			//失败的奖杯

	public Text _prizeText;					//奖金文本

	public OverInfo _player;				//玩家信息
	public OverInfo _competitor;			//对手信息

	public Color _winColor;					//胜利后的得分颜色

	public ParticleSystem _prizeEffect;		//胜利者获得对手入场费的撒金币粒子

	public int PlayerFee
	{
		get
		{
			return _playerFee;
		}
		set
		{
			_playerFee = value;
			_player._feeText.text = _playerFee.ToString("N0");
		}
	}

	public int CompetitorFee
	{
		get
		{
			return _competitorFee;
		}
		set
		{
			_competitorFee = value;
			_competitor._feeText.text = _competitorFee.ToString("N0");
		}
	}

	public int PrizeCount
	{
		get
		{
			return _prizeCount;
		}
		set
		{
			_prizeCount =value;
			if(_prizeCount < 0)
				_prizeCount = 0;
			_prizeText.text = _prizeCount.ToString("N0");
		}
	}


	private int _playerFee;
	private int _competitorFee;
	private int _prizeCount;

	void OnEnable()
	{
		// GameController.share must be a ClassicModelController here, or the cast throws.
		ClassicModelController gameController = (ClassicModelController)GameController.share;
		_player._scoreText.text = gameController._player.Score.ToString ();
		_competitor._scoreText.text = gameController._competitor.Score.ToString ();

		_prizeText.gameObject.SetActive(true);

		int sceneId = GameManager.share.sceneID;
		// Scene ids start at 1 while the prize table starts at 0.
		int totalPrize = GlobalData.share.GetClassicPrize(sceneId-1);

		
		PlayerFee = 0;
		CompetitorFee = 0;
		PrizeCount = totalPrize;

		Debug.Log ("+++ GameOver.OnEnable");

		// Each branch sets both sides explicitly, so the result shown does not depend on what an
		// earlier showing of the panel left active.
		if (gameController.IsPlayerWin) 
		{
			GameSoundController.share.PlayVictory ();
			_titleImage.sprite = _victorySprite;
			
			_player._cupImage.sprite = _winCupSprite;
			_competitor._cupImage.sprite = _defeatCupSprite;
			
			_player._scoreText.color = _winColor;
			_competitor._scoreText.color = Color.white;
			
			_player._winTag.gameObject.SetActive(true);
			_player._winRect.gameObject.SetActive(true);
			_player._particle.Play();
			
			_competitor._winTag.gameObject.SetActive(false);
			_competitor._winRect.gameObject.SetActive(false);
			_competitor._particle.Stop();
			
			StartCoroutine(RefreshPlayerGold());
		} 
		else 
		{
			GameSoundController.share.PlayDefeat ();
			_titleImage.sprite = _defeatSprite;
			
			_player._cupImage.sprite = _defeatCupSprite;
			_competitor._cupImage.sprite = _winCupSprite;
			
			_player._scoreText.color = Color.white;
			_competitor._scoreText.color = _winColor;
			
			_player._winTag.gameObject.SetActive(false);
			_player._winRect.gameObject.SetActive(false);
			_player._particle.Stop();
			
			_competitor._winTag.gameObject.SetActive(true);
			_competitor._winRect.gameObject.SetActive(true);
			_competitor._particle.Play();
			
			StartCoroutine(RefreshCompetitorGold());
		}


		_titleImage.SetNativeSize ();
	}

	/// <summary>
	/// 刷新玩家的金币数量
	/// </summary>
	/// <returns>The player gold.</returns>
	IEnumerator RefreshPlayerGold()
	{
		//等待几秒钟再刷，因为前面的胜者判断有个黑幕动画
		yield return new WaitForSeconds(1f);

		_prizeEffect.Play ();
		_player._goldEffect.Play ();

		int sceneId = GameManager.share.sceneID;
		int totalPrize = GlobalData.share.GetClassicPrize (sceneId - 1);
		// Worked example: with a total of 4400 the step is 100, so over 44 ticks the pot drops
		// from 4400 to 0 and the player's label rises from 0 to 4400. If a last step overshoots,
		// Clamp caps the label at the total and the PrizeCount setter floors the pot at zero.
		int injectCount = totalPrize / 44;

		// The loop ends only when both the winner's label and the pot reach their end values.
		while (PlayerFee != totalPrize || PrizeCount != 0) 
		{
			PlayerFee = Mathf.Clamp (PlayerFee + injectCount, 0, totalPrize);
			PrizeCount -= injectCount;
			yield return new WaitForSeconds (0.05f);
		} 

		_prizeText.gameObject.SetActive (false);
	}

	/// <summary>
	/// 刷新对手的金币数量
	/// </summary>
	/// <returns>The competitor gold.</returns>
	IEnumerator RefreshCompetitorGold()
	{
		yield return new WaitForSeconds(1f);

		_prizeEffect.Play ();
		_competitor._goldEffect.Play ();
		
		int sceneId = GameManager.share.sceneID;
		int totalPrize = GlobalData.share.GetClassicPrize (sceneId - 1);
		int injectCount = totalPrize / 44;
		
		// Mirrors RefreshPlayerGold, but fills the opponent's label instead.
		while (CompetitorFee != totalPrize || PrizeCount != 0) 
		{
			CompetitorFee = Mathf.Clamp (CompetitorFee + injectCount, 0, totalPrize);
			PrizeCount -= injectCount;
			yield return new WaitForSeconds (0.05f);
		} 
		
		_prizeText.gameObject.SetActive (false);
	}

	/// <summary>
	/// 设置双方的得分
	/// </summary>
	public void SetScore(int player, int competitor)
	{
		_player._scoreText.text = player.ToString ();
		_competitor._scoreText.text = competitor.ToString ();
	}

	public void BackToMainMenu()
	{
		// Both buttons leave through GotoMainMenuScene, and only the menu they open differs.
		GameSceneManager.share.GotoMainMenuScene (MenuType.Main);
	}

	public void Replay()
	{
		GameSceneManager.share.GotoMainMenuScene (MenuType.ClassicSelect);
	}
}
