/*
 * Drives a computer-controlled shooter. After each repositioning, or when the game starts, it
 * waits _shootDelayTime seconds and then fires the pooled ball toward the ring with a random yaw.
 * Shots, goals and misses are reported through ShootBase's static events. It reuses ShootBase's
 * ball pool and collision handling and pulls a fresh ball from the pool on Init and after
 * ClearBalls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootAI : ShootBase
{
    public float _shootDelayTime = 0.8f;
    public float _shootOffset = 5f;

    // Use this for initialization
    void Awake() {
        base.Awake ();
    }

    void OnEnable(){
        base.OnEnable ();
        GameController.EventGameStart += OnGameStart;
    }

    void OnDisable(){
        base.OnDisable ();
        GameController.EventGameStart -= OnGameStart;
    }

    void Start () {
        base.Start();
    }

    public override void Init(){
        base.Init ();
        _shootorType = ShootorType.COMPETITOR;
        PoolBall();
    }

    new private void OnGameStart(bool isStart) {
        if (isStart) {
            // A shot is queued only when the game goes from stopped to started, so a repeated
            // start signal does not queue a second shot.
            if (!_gameStart)
                StartCoroutine (WaitShoot ());
        }
        this._gameStart = isStart;
    }

    public override void ResetPos(ShootPoint pos, PositionDirection dir) {
        base.ResetPos (pos, dir);
        ResetBall ();
        StartCoroutine (WaitShoot ());
    }

    private void ResetBall(){
        _ballRigidbody.isKinematic = true;
        _ballRigidbody.velocity = Vector3.zero;
        _ballRigidbody.angularVelocity = Vector3.zero;
        this._currentBall.transform.localEulerAngles = Vector3.zero;
        this._currentBall.transform.position = _shootPoint;
        this._currentBall.gameObject.SetActive (true);
    }

    IEnumerator WaitShoot() {
        yield return new WaitForSeconds (_shootDelayTime);
        // During the delay the game may have stopped, timed out or a shot may have begun, so each
        // condition is checked again before firing.
        if (_gameStart && !_controller.IsTimeOut() && !_isShooting) {
            AutoShoot ();
        }
    }

    void AutoShoot(){
        ShootReset ();
        ShootBase.EventShoot(this);
        _ballRigidbody.isKinematic = false;
        Quaternion shootRot = Quaternion.Euler (new Vector3 (0,Random.Range (-_shootOffset,_shootOffset),0));
        this._currentBall.transform.localRotation = shootRot;
        // Scaling the forward speed by the tangent of the random yaw gives a sideways speed that
        // matches that angle.
        float xVelocity = _zVelocity * Mathf.Tan(this._currentBall.transform.localEulerAngles.y * Mathf.Deg2Rad); 
        // Solves y = v·t + ½·g·t² for v so the ball reaches ring height after _flyTime; with a
        // rise of 3, t = 1.2 and g = -9.81, v = (3 + 7.06) / 1.2 ≈ 8.39.
        float yVelocity = (_ringTrans.localPosition.y - this._currentBall.transform.localPosition.y - 0.5f * Physics.gravity.y *  _flyTime *  _flyTime) /  _flyTime;
        _ballRigidbody.velocity = transform.TransformDirection(new Vector3(xVelocity, yVelocity, _zVelocity));
        _ballRigidbody.angularVelocity = this._currentBall.transform.TransformDirection(new Vector3(_yVelocity, 0, 0));
    }

    public override void ClearBalls() {
        base.ClearBalls ();
        PoolBall ();
    }

    public override void OnGoal(GoalType type) {
        base.OnGoal (type);
        ShootBase.EventOnGoal(type,this);
    }

    public override void OnFail() {
        base.OnFail ();
        ShootBase.EventOnFail(this);
    }
}
