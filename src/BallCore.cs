/*
 * Gives a ball its audio, fire effect and a drop-out sequence, and rebroadcasts its collision and
 * trigger callbacks through static events so other code can react. When it hits an object tagged
 * "Floor", it switches its fire off. After about two seconds it deactivates itself and resets its
 * drop state for reuse.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using AdUnion;
using AdUnion.Data;

public class BallCore : MonoBehaviour {
    /// <summary>
    /// The events start as empty lambdas, so raising one with no subscribers never throws a null
    /// reference.
    /// </summary>
    public static Action<BallCore, Collision> EventOnCollisionEnter = (a, b) => { };
    public static Action<BallCore, Collider> EventOnTriggerEnter = (a, b) => { };
    public static Action<BallCore, Collision> EventOnCollisionStay = (a, b) => { };

    public GameObject fire;
    float delayTimer;
    bool dropDown;
    AudioSource audioSource;

    void Awake() {
        audioSource = this.GetComponent<AudioSource>();
        // Volume is read only once here, so changing the audio setting later leaves an awake ball
        // unchanged.
        audioSource.volume = GlobalData.share.IsAudioOn() ? 1 : 0;
    }
    void Start () {
        ResetBall();	
	}
    void Update() {
        if (dropDown) {
            FadeOut();
        }
    }
    void OnCollisionEnter(Collision other) {
        string otag = other.gameObject.tag;
        if (otag.Equals("Floor")) {
            SetDropDown();
        }

        // This is raised after the floor check, so subscribers already see the ball marked as
        // dropping.
        EventOnCollisionEnter(this, other);
    }
    void OnTriggerEnter(Collider other) {
        EventOnTriggerEnter(this, other);
    }
    void OnCollisionStay(Collision other) {
        EventOnCollisionStay(this, other);
    }

    #region Self Method
    public void SetDropDown() {
        dropDown = true;
        BallFire(false);
    }
    void FadeOut() {
        delayTimer += Time.deltaTime;
        // Time accumulates from frame deltas; at 60 fps that is about 121 frames before the ball
        // hides.
        if (delayTimer > 2) {
            this.gameObject.SetActive(false);
            // Start runs only once per object, so this reset lets a reactivated ball drop again.
            ResetBall();
        }
    }
    void ResetBall() {
        dropDown = false;
        delayTimer = 0;
    }
    public void PlayRandomClip(AudioClip[] clips, float vol = 1) {
        // The integer Range excludes its upper bound, so each array index can be picked.
        audioSource.PlayOneShot(clips[UnityEngine.Random.Range(0, clips.Length)], vol);
    }
    public void BallFire(bool f) {
        fire.SetActive(f);
    }
    #endregion
}
