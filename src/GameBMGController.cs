/*
 * Plays looping background music from bmgClips through one AudioSource, with index 0 for menus and
 * play and index 1 for searching. Each Play method first starts a volume fade. It then leaves the
 * source alone if the matching clip is already playing; otherwise it restarts the loop and pauses
 * at once when the music setting is off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameBMGController : MonoBehaviour {
	public static GameBMGController share;

	public AudioClip[] bmgClips;

	private AudioSource audioSource;

	private void Awake() {
		share = this;
		audioSource = GetComponent<AudioSource>();
		audioSource.volume = 0.2f; // 背景声音音量
	}
	
	//外部主界面
	public void PlayOutGame(){
		SmoothVolume(1);
		if(audioSource.isPlaying && (audioSource.clip == bmgClips[0])){
			return;
		}
		Stop();
		audioSource.clip = bmgClips[0];
		audioSource.loop = true;
		audioSource.Play();
		if(!(GlobalData.share.IsBMGOn())){
			Pause();
		}
	}

	//进行中界面
	public void PlayInGame(){
		SmoothVolume(0.2f);
		// Uses the same clip as PlayOutGame, so switching between the two only fades the volume
		// between 1 and 0.2 without restarting the track.
		if(audioSource.isPlaying && (audioSource.clip == bmgClips[0])){
			return;
		}
		Stop();
		audioSource.clip = bmgClips[0];
		audioSource.loop = true;
		audioSource.Play();
		if(!(GlobalData.share.IsBMGOn())){
			Pause();
		}
	}

	//等待中
	public void PlaySearching(){
		SmoothVolume(1);
		if(audioSource.isPlaying && (audioSource.clip == bmgClips[1])){
			return;
		}
		Stop();
		audioSource.clip = bmgClips[1];
		audioSource.loop = true;
		audioSource.Play();
		if(!(GlobalData.share.IsBMGOn())){
			Pause();
		}
	}
	
	private void SmoothVolume(float to) {
		// A new fade replaces the one still running, so two fades never pull against each other.
		StopAllCoroutines();
		StartCoroutine(VolumeTimer(to));
	}
	
	private IEnumerator VolumeTimer(float to) {
		// The direction is fixed once from the starting volume; stepping by Time.deltaTime each
		// wait, a fade from 0.2 to 1 takes about 0.8 seconds.
		float volumeDiff = audioSource.volume - to;
		while(true) {
			yield return new WaitForSeconds(Time.deltaTime);
			if(volumeDiff>0){
				audioSource.volume -= Time.deltaTime;
				if(audioSource.volume <= to){
					audioSource.volume = to;
					break;
				}
			}else{
				audioSource.volume += Time.deltaTime;
				if(audioSource.volume >= to){
					audioSource.volume = to;
					break;
				}
			}
		}
	}

	//停止
	public void Stop(){
		audioSource.Stop();
	}
	
	//暂停
	public void Pause(){
		audioSource.Pause();
	}
	
	//切换后台
	public void Resume(){
		if(!audioSource.isPlaying){
			audioSource.Play();
		}
	}
}
