/*
 * Holds the shooter logic shared by subclasses: a pool of ball objects, one current ball, and the
 * rules that turn that ball's collisions and triggers into a goal or a miss. Ball physics events
 * arrive through BallCore's static events and are filtered to the current ball. ShootReset must
 * run before a shot so the goal flags start clear. ResetPos derives flight time, forward speed,
 * shooter yaw and the shot's start point from a ShootPoint, and OnGoal and OnFail draw the next
 * ball from the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShootBase : MonoBehaviour
{

    protected ShootorType _shootorType;
    protected bool _gameStart = false;
    protected bool _passed1 = false;
    protected bool _onGoal = false;
    protected bool _isShooting = false;
    protected bool _ballFire = false;
    protected GoalType _goalType = GoalType.CLEAR;

    protected Vector3 _shootPoint;

    public float _zVelocity = 10f;
    public float _yVelocity = 10f;
    public float _distanceMinZ = 1f;
    public float _distanceMaxZ = 7.17f;
    public float _ballRadius = 0.13f;
    public float _flyTime = 2f;
    public float _flyTimeMin = 1.1f;
    public float _flyTimeMax = 1.5f;

    protected Transform _ballParent;
    protected List<GameObject> _balls;
    public BallCore _currentBall;
    protected BallProfile _ballProfile;
    public Material _ballMat;
    protected Rigidbody _ballRigidbody;
    public GameObject _ballPrefab;
    public GameController _controller;
    public Transform _ringTrans;

    public ShootorType SType {
        get { return _shootorType; }
    }


    public float damping = 8.0f;


    public bool BallIsShooting {
        get { return _isShooting; }
    }

    public bool BallFire {
        get { return _ballFire; }
        // Setting the flag also applies it to the current ball; PoolBall applies it again to each
        // newly chosen ball.
        set {  
            _ballFire = value; 
            _currentBall.BallFire(_ballFire);
        }
    }

    #region Event

    /// <summary>
    /// Each event starts with an empty delegate, so it can be invoked with no subscribers and
    /// without a null check.
    /// </summary>
    public static System.Action<GoalType, ShootBase> EventOnGoal = delegate (GoalType goalType, ShootBase shoot) {};
    public static System.Action<ShootBase> EventOnFail = delegate (ShootBase shoot) {};
    public static System.Action<ShootBase> EventShoot = delegate (ShootBase shoot) {};

    #endregion

    protected void OnGameStart(bool isStart) {
        this._gameStart = isStart;
    }

    protected void OnEnable(){
        BallCore.EventOnCollisionEnter += BallOnCollisionEnter;
        BallCore.EventOnTriggerEnter += BallOnTriggerEnter;
        BallCore.EventOnCollisionStay += BallOnCollisionStay;
    }

    protected void OnDisable(){
        BallCore.EventOnCollisionEnter -= BallOnCollisionEnter;
        BallCore.EventOnTriggerEnter -= BallOnTriggerEnter;
        BallCore.EventOnCollisionStay -= BallOnCollisionStay;
    }

    protected void Awake() {
        this._balls = new List<GameObject>();
    }

    protected void Start () {
    }

    public virtual void Init() {
        _controller = GameController.share;
    }

    #region Ball Event
    protected void BallOnCollisionEnter(BallCore ball, Collision other) {
        // Every shooter receives every ball's events, so balls belonging to other shooters are
        // ignored here.
        if (ball != _currentBall)
            return;
        OnCollisionEnter (other);
    }

    protected void BallOnCollisionStay(BallCore ball, Collision other) {
        if (ball != _currentBall)
            return;
        OnCollisionStay (other);
    }

    protected void BallOnTriggerEnter(BallCore ball, Collider other) {
        if (ball != _currentBall)
            return;
        OnTriggerEnter (other);
    }
    #endregion

    #region 碰撞处理
    protected void OnCollisionEnter(Collision other) {
        if (other.gameObject.CompareTag("Floor")) {
            _currentBall.PlayRandomClip(GameSoundController.share.ballImpactFloor, 1f);
            if (_isShooting) {
                _isShooting = false;
                // A floor hit counts as a miss only once per shot, and only if the net triggers
                // have not already scored it.
                if (!_onGoal) {
                    OnFail();
                }
            }
        } else if (other.gameObject.CompareTag("Board")) {
            _goalType = GoalType.HOOP;
            _currentBall.PlayRandomClip(GameSoundController.share.ballImpactHoop, 1f);
            HoopCore.share.PlayHitEffect();
        } else if (other.gameObject.CompareTag("ring")) {
            // A ring hit upgrades only a clean shot, so a backboard touch keeps HOOP even if the
            // ring is struck afterwards.
            if (_goalType == GoalType.CLEAR) {
                _goalType = GoalType.NORMAL;
            }
            _currentBall.PlayRandomClip(GameSoundController.share.ballImpactRing, 0.2f);
        }
    }

    protected void OnCollisionStay(Collision other) {
        if (other.gameObject.name == "PlayZone") {
            float speed = _ballRigidbody.velocity.magnitude;
            // A ball that is almost at rest on the PlayZone counts as a miss.
            if (speed < 0.05f) {
                _isShooting = false;
                _currentBall.SetDropDown();
                OnFail();
            }
        }
    }

    protected void OnTriggerEnter(Collider other) {
        switch (other.gameObject.name) {
            case "trigger1":
                _passed1 = true;
                break;
            case "trigger2":
                // The lower trigger slows the ball on every pass, whether or not it scores.
                _ballRigidbody.velocity /= 3f;
                // Scoring needs trigger1 earlier in the same shot, so passing only the lower
                // trigger does not count.
                if (_passed1) {
                    _onGoal = true;
                    _isShooting = false;
                    _currentBall.PlayRandomClip(GameSoundController.share.ballImpactNet, 1f);
                    OnGoal(_goalType);
                }
                break;
        }
    }
    #endregion

    protected void ShootReset() {
        _goalType = GoalType.CLEAR;
        _passed1 = false;
        _onGoal = false;
        _isShooting = true;
    }

    #region 投手位置设置
    // Default Shot
    public virtual void ResetPos() {}
    // Shot On Random Position
    public virtual void ResetPos(ShootPoint pos) {}
    // Shot On Position According to Position Type
    public virtual void ResetPos(ShootPoint pos,PositionDirection dir) {
        // Fly time is linear in distance, with _distanceMinZ giving _flyTimeMin and _distanceMaxZ
        // giving _flyTimeMax. With the defaults, k ≈ 0.0648 and b ≈ 1.035, so pos.z = 4 gives
        // about 1.29 s and a forward speed near 3.09.
        float k = (_flyTimeMin - _flyTimeMax) / (_distanceMinZ - _distanceMaxZ);
        float b = _flyTimeMax - k * _distanceMaxZ;
        _flyTime = k * pos.z + b;
        _zVelocity = pos.z / _flyTime;

        // By the law of cosines, this is the angle that a chord one ball diameter long subtends at
        // distance pos.z; for r = 0.13 and z = 4 it is about 3.7 degrees, and it is added or
        // removed to shift the aim sideways.
        float angle = Mathf.Acos (1 - 2 * _ballRadius * _ballRadius / (pos.z * pos.z)) * Mathf.Rad2Deg;
        if (dir == PositionDirection.RIGHT) {
            angle = pos.angle - angle;
        } else if (dir == PositionDirection.LEFT) {
            angle = pos.angle + angle;
        } else {
            angle = pos.angle;
        }
        this.gameObject.transform.localEulerAngles = new Vector3 (0,angle,0);

        // The start point lies pos.z units behind the shooter along its rotated local z axis.
        Vector3 localPost = new Vector3 (0,0,-pos.z);
        _shootPoint = gameObject.transform.TransformPoint (localPost);
    }
    #endregion

    public void SetController(GameController controller) {
        _controller = controller;
    }

    // 对象池中取球
    protected void PoolBall(){
        // An inactive ball counts as free; the chosen ball is made kinematic and given the current
        // fire flag, but it stays inactive until something activates it.
        for (int i=0;i<_balls.Count;i++) {
            if (!_balls[i].gameObject.activeSelf) {
                this._currentBall = _balls[i].GetComponent<BallCore>();
                this._currentBall.BallFire(this._ballFire);
                this._ballRigidbody = this._currentBall.GetComponent<Rigidbody>();
                this._ballRigidbody.isKinematic = true;
                return;
            }
        }
        // 没找到 Add
        addBall ();
    }

    /// <summary>
    /// Adds a ball to the pool and to the net, then calls PoolBall again, which finds the new
    /// inactive ball, so the recursion ends after one step.
    /// </summary>
    protected void addBall(){
        GameObject ball = Instantiate (_ballPrefab);
        ball.SetActive (false);
        ball.transform.parent = this.transform;
        _balls.Add (ball);

        if (_ballMat != null)
            ball.GetComponent<MeshRenderer> ().material = _ballMat;
        NetCore.share.addBallCollider2Net (ball.GetComponent<SphereCollider>());
        PoolBall ();
    }

    public virtual void ClearBalls(){
        // After clearing, _currentBall still refers to a destroyed ball until PoolBall runs again.
        foreach (GameObject ball in _balls) {
            Destroy (ball);
        }
        _balls.Clear ();
    }

    #region Shoot Callback
    public virtual void OnGoal(GoalType type) {
        PoolBall();
    }

    public virtual void OnFail() {
        PoolBall();
    }
    #endregion
}
