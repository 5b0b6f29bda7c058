/*
 * Runs the classic-mode match screen. SetIndex fills the title and both fees for the chosen card,
 * then starts MatchTimer. MatchTimer waits for the opponent search to finish, hides the return
 * button and plays the coin effect, then deducts the entry fee and loads the match scene.
 * RefreshGold counts both fee labels down to zero while the prize label counts up to the full
 * prize, one step every 0.05 seconds. The fee setters clamp at zero, so the countdown lands
 * exactly on zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ClassicMatchPanel : MonoBehaviour {
	public Image _titleImage;					//标题栏的Image
	public Sprite[] _titleSprites;				//标题栏的图片

	public ParticleSystem _particle;			//撒金币效果
	public GameObject _goldImage;				//屏幕左下角的金币标志
	public CircularRolling _competitorMatcher;	//找人显示

	public Text _playerFeeText;					//玩家的入场费文本
	public Text _competitorFeeText;				//对手的入场费文本
	public Text _prizeCountText;				//奖金数量的文本

	public GameObject _returnButton;

	public int PlayerFee
	{
		get
		{
			return _playerFee;
		}
		set
		{
			_playerFee = value;
			if(_playerFee < 0)
				_playerFee = 0;
			_playerFeeText.text = _playerFee.ToString("N0");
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
			if(_competitorFee < 0)
				_competitorFee = 0;
			_competitorFeeText.text = _competitorFee.ToString("N0");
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
			_prizeCount = value;
			_prizeCountText.text = _prizeCount.ToString("N0");
		}
	}

	private int _playerFee = 0;
	private int _competitorFee = 0;
	private int _prizeCount = 0;
	private int _index = 0;

	void OnDisable()
	{
		StopAllCoroutines ();
	}

	/// <summary>
	/// 延迟时间，等待匹配对手完毕
	/// </summary>
	/// <returns>The timer.</returns>
	IEnumerator MatchTimer()
	{
		GameBMGController.share.PlaySearching ();
		yield return new WaitUntil (() => _competitorMatcher.matchOver);
		_returnButton.SetActive (false);
		yield return new WaitForSeconds (0.5f);

		PlayEffect ();
		yield return new WaitForSeconds (2.2f);
		_goldImage.SetActive (true);
		yield return new WaitForSeconds (1f);

		GameManager.share.sceneID = _index;
		GameManager.share.playMode = ControllerMode.Classic;

		// The fee is taken only here, after the animation. Disabling the panel earlier stops the
		// coroutines, so nothing is charged.
		GlobalData.share.AddUserMoney (MoneyType.Coin, -GlobalData.share.GetClassicEntryFee(_index - 1));
		// Scene names follow _index, so card 0 loads scene S1.
		GameSceneManager.share.Loading ("S" + _index.ToString ());
		GameBMGController.share.PlayOutGame ();
	}

	/// <summary>
	/// 撒金币粒子
	/// </summary>
	void PlayEffect()
	{
		_goldImage.SetActive (false);

		_particle.Play ();
		StartCoroutine (RefreshGold ());
	}

	/// <summary>
	/// 刷新奖金数量的文字
	/// </summary>
	IEnumerator RefreshGold()
	{
		// Worked example: a fee of 3600 gives a step of 100, so each fee reaches zero in 36 ticks.
		// A prize of 4400 climbs by 100 per tick and arrives in 44 ticks, with Clamp stopping it
		// exactly at the prize.
		int feeStep = GlobalData.share.GetClassicEntryFee (_index - 1) / 36;
		int prizeCount = GlobalData.share.GetClassicPrize (_index - 1);
		int injectCount = prizeCount / 44;

		while (PlayerFee != 0 || CompetitorFee != 0 || PrizeCount != prizeCount )
		{
			PlayerFee -= feeStep;
			CompetitorFee -= feeStep;
			PrizeCount = Mathf.Clamp(PrizeCount + injectCount, 0, prizeCount);
			yield return new WaitForSeconds (0.05f);
		}
	}

	/// <summary>
	/// 设置种类
	/// </summary>
	/// <param name="index">Index.</param>
	public void SetIndex(int index)
	{
		// This is stored one higher than the card index, matching the scene id, and the table
		// lookups subtract the 1 again.
		_index  = index + 1;

		_titleImage.sprite = _titleSprites [index];
		_titleImage.SetNativeSize ();

		PlayerFee = GlobalData.share.GetClassicEntryFee (_index - 1);
		CompetitorFee = GlobalData.share.GetClassicEntryFee (_index - 1);
		PrizeCount = 0;

		_returnButton.SetActive (true);

		StartCoroutine (MatchTimer ());
	}
}
