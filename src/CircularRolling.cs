/*
 * Drives the opponent-search animation. Enabling it resets the list to the top and starts rolling.
 * Update scrolls the list down each frame and wraps it back to the top, while a coroutine plays
 * the search sound every 0.43 seconds for as long as isRolling holds. Timer then ends the search,
 * shows the default head, plays the match effect and raises matchOver, which ClassicMatchPanel
 * waits on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 相当于寻找对手的界面
/// </summary>
public class CircularRolling : MonoBehaviour {
	public ScrollRect scrollView;
	public Image defaultHead;

	public float damp;
	public bool isRolling;	//是否旋转
	public bool matchOver;

	public ParticleSystem matchEffect;

	void OnEnable()
	{
		matchOver = false;
		scrollView.gameObject.SetActive(true);
		defaultHead.gameObject.SetActive(false);
		scrollView.verticalNormalizedPosition = 1;
		StartRolling ();
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}


	/// <summary>
	/// Starts the rolling and the timer.
	/// </summary>
	public void StartRolling()
	{
		isRolling = true;
		scrollView.verticalNormalizedPosition = 1;
		StartCoroutine (Timer ());
		StartCoroutine (PlaySearchingAudio ());
	}	

	IEnumerator PlaySearchingAudio()
	{
		while (isRolling) 
		{
			GameSoundController.share.PlayFinding (2);
			yield return new WaitForSeconds (0.43f);
		}
		yield return 0;
	}

	IEnumerator Timer()
	{
		// WaitForSeconds runs on scaled time, so multiplying by timeScale makes the search last
		// about three real seconds at any nonzero time scale.
		yield return new WaitForSeconds (3 * Time.timeScale);
		if (Time.timeScale == 1) 
		{
			GameSoundController.share.PlayFinding (1);
		}
		StopRolling ();

		scrollView.gameObject.SetActive(false);
		defaultHead.gameObject.SetActive(true);
		matchEffect.Play ();
		matchOver = true;
	}

	/// <summary>
	/// Stops the rolling.
	/// </summary>
	public void StopRolling()
	{
		isRolling = false;
		scrollView.verticalNormalizedPosition = 1f;
	}

	// Update is called once per frame
	void Update () 
	{
		if (isRolling)
		{
			if (scrollView.verticalNormalizedPosition <= 0)
			{
				scrollView.verticalNormalizedPosition = 1;
			}
			scrollView.verticalNormalizedPosition -= damp * Time.deltaTime;
		}	
	}
}
