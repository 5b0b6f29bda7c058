/*
 * Plays one-shot sound effects through a single AudioSource, with one public method per effect.
 * Sound on and off is done by volume, not by stopping: Start sets the volume from the Audio
 * setting, Pause mutes to 0 and Resume restores 1. Effects still play while muted and become
 * audible as soon as the volume returns.
 */
using UnityEngine;

public class GameSoundController : MonoBehaviour {
	public static GameSoundController share;

	private AudioSource thisAudio;

	/// <summary>
	/// These arrays hold variants of one effect; PlayCheers, PlayFinding and PlayJump pick an entry
	/// by the caller's index, which must lie inside that array's length.
	/// </summary>
	public AudioClip[] ballImpactFloor;
	public AudioClip[] ballImpactNet;
	public AudioClip[] ballImpactRing;
	public AudioClip[] ballImpactHoop;
	public AudioClip[] cheers;
	public AudioClip[] finding;
	public AudioClip[] jump;
	public AudioClip button;
	public AudioClip countDown;
	public AudioClip victory;
	public AudioClip defeat; 
	public AudioClip fightBegin;
	public AudioClip timeOut;
	public AudioClip hoopBonus;
	public AudioClip shootBall;
	public AudioClip comboFire;
	public AudioClip getCoin;
	public AudioClip rest;
	public AudioClip slide;
	public AudioClip timeAlert;
	public AudioClip btnStart;

	private void Awake() {
		share = this;
		thisAudio = GetComponent<AudioSource>();
	}

	/// <summary>
	/// Applies the saved sound setting once at startup; later changes need an explicit Pause or
	/// Resume call.
	/// </summary>
	private void Start() {
		if(GlobalData.share.IsAudioOn()) {
			Resume();
		} else {
			Pause();
		}
	}

	public void Stop() {
		// Only a playing source is reset; when idle, clip and loop keep whatever they held.
		if(thisAudio.isPlaying) {
			thisAudio.Stop();
			thisAudio.clip = null;
			thisAudio.loop = false;
		}
	}
	//暂停
	public void Pause(){
		thisAudio.volume = 0;
	}
	
	//切换后台
	public void Resume(){
		thisAudio.volume = 1;
	}

	public void CheckAudioStatus(){
	}

	public void PlayButton(){
		CheckAudioStatus();
		// PlayOneShot layers the clip over anything already sounding on this source instead of
		// replacing its clip.
		thisAudio.PlayOneShot(button);
	}
	
	public void PlayCountDown(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(countDown);
	}
	
	public void PlayBegin(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(fightBegin);
	}
	
	public void PlayEnd(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(timeOut);
	}
	
	public void PlayShootBall(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(shootBall);
	}
	
	public void PlayVictory(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(victory);
	}
	
	public void PlayDefeat(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(defeat);
	}
	
	public void PlayRest(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(rest);
	}
	
	public void PlayCheers(int i){
		CheckAudioStatus();
		thisAudio.PlayOneShot(cheers[i]);
	}
	
	public void PlayFinding(int i){
		CheckAudioStatus();
		thisAudio.PlayOneShot(finding[i]);
	}
	
	public void PlayComboFire(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(comboFire);
	}
	
	public void PlayJump(int index){
		CheckAudioStatus();
		thisAudio.PlayOneShot(jump[index]);
	}
	
	public void PlaySlide(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(slide);
	}
	
	public void PlayGetCoins(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(getCoin);
	}
	
	public void HoopBonusShow(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(hoopBonus);
	}
	
	public void PlayTimeAlert(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(timeAlert);
	}
	
	public void PlayStart(){
		CheckAudioStatus();
		thisAudio.PlayOneShot(btnStart);
	}
}
