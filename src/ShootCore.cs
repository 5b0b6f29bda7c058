/*
 * Handles the player's swipe shot. While shooting is enabled it reads mouse or touch input, and an
 * upward drag longer than minDistance fires the ball toward the point the pointer ray hits. reset
 * places the ball at a random or given spot, turns its parent to face the origin and derives
 * forward and upward speeds from _flyTime and the ring height. While a shot is in flight, Update
 * holds the forward speed fixed, and a floor hit resets the ball for the next shot. Screen-size
 * factors are recomputed whenever the screen height changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootCore : MonoBehaviour
{

    public static ShootCore share;

    public float minDistance = 100.0f;
    public float factorUp = 0.012f;
    public float factorDown = 0.003f;
    public float factorLeftRight = 0.025f;
    public float factorLeftRightMultiply = 0.8f;
    public float _zVelocity = 10f;
    public float _yVelocity = 10f;
    public float _ballControlLimit;

    protected float factorUpConstant = 16.320002f;
    protected float factorDownConstant = 5.76f;
    protected float factorLeftRightConstant = 15.039999f;
    public float _speedZMin = 18f;
    public float _speedZMax = 30f;
    public float _distanceMinZ = 1f;
    public float _distanceMaxZ = 6f;
    public float _distanceMinX = -6f;
    public float _distanceMaxX = 6f;
    public bool _enableTouch = true;

    private float _ballPostitionZ = -22f;
    private float _ballPostitionX = 0f;
    public float BallPositionZ { 
        get { return _ballPostitionZ;}
        set { _ballPostitionZ = value;}
    }
    public float BallPositionX {
        get { return _ballPostitionX;}
        set { _ballPostitionX = value;}
    }
    protected Vector3 beginPos;
    protected bool _isShoot = false;

    public Rigidbody _ball;
    public AnimationCurve _curve;
    public float _flyTime = 2.0f;
    protected Camera _mainCam;
    public bool _isShooting;
    public bool _canControlBall;
    public Transform _ringTrans;

    public float screenWidth;
    public float screenHeight;

    private Vector3 _curPos;
    public float angle;
    protected ScreenOrientation orientation;
    protected Transform _ballParent;
    protected RaycastHit _hit;

    public bool _isInTutorial;

    public Vector3 ballVelocity;
    public TrailRenderer _effect;

    public Camera _2DCamera;

    // Use this for initialization
    void Awake() {
        share = this;
        // Starts true so input is read from the first frame; reset in Start also sets it.
        this._isShooting = true;
        _ballParent = _ball.transform.parent;
    }

    void Start() {
        Time.maximumDeltaTime = 0.2f;
        // A fixed step of 0.008 s runs physics 125 times a second.
        Time.fixedDeltaTime = 0.008f;

        orientation = Screen.orientation;
        calculateFactors();
        reset();
    }

    public void calculateFactors() {

        screenHeight = Screen.height;
        screenWidth = Screen.width;
        // Thresholds scale with screen height from a 960-pixel reference, so a 1920-pixel-tall
        // screen needs a 200-pixel drag.
        minDistance = (100.0f * screenHeight) / 960f;
        factorUp = factorUpConstant / screenHeight;
        factorLeftRight = factorLeftRightConstant / screenWidth;

        Debug.Log("Orientation : " + orientation + "\t Screen height = " + screenHeight + "\t Screen width = " + screenWidth + "\t factorUp = " + factorUp + "\t factorDown = " + factorDown +
                  "\t factorLeftRight = " + factorLeftRight + "\t minDistance = " + minDistance);

    }

    // Update is called once per frame
    void Update() {
        if (this._isShooting) {
            if (this._enableTouch && !this._isInTutorial) {
                if (Input.GetMouseButtonDown(0)) {
                    mouseBegin(Input.mousePosition);
                } else if (Input.GetMouseButton(0)) {
                    mouseMove(Input.mousePosition);
                } else if (Input.GetMouseButtonUp(0)) {
                    mouseEnd();
                }
            }

            if (_isShoot) {
                // Only the local forward component is pinned, so gravity and sideways speed still
                // act while the ball keeps _zVelocity toward the ring for the whole flight.
                Vector3 velocity = this._ballParent.InverseTransformDirection(this._ball.velocity);
                velocity.z = this._zVelocity;
                this._ball.velocity = _ballParent.TransformDirection(velocity);
            }
        }
    }

    public void mouseBegin(Vector3 pos) {
        this.beginPos = pos;
        this._curPos = pos;
    }

    public void mouseEnd() {
        if (_isShoot) {
        }
    }

    public void mouseMove(Vector3 pos) {
        if (_curPos == pos) {
            return;
        }
        this._curPos = pos;
        Vector3 diff = _curPos - beginPos;
        // The drag must point up the screen and be at least minDistance long, and it fires only
        // once per reset.
        if (!this._isShoot && diff.y > 0 && diff.magnitude >= minDistance) {
            // The ray must hit something within 100 units that is not tagged BasketBall; otherwise
            // the drag keeps waiting.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(_curPos),out _hit, 100f) && !_hit.transform.tag.Equals("BasketBall")) {
                this._isShoot = true;
                this._ball.isKinematic = false;

                Vector3 point = _hit.point;
                point = this._ball.transform.InverseTransformPoint(point);
                point.y = 0f;
                point -= new Vector3(0f,0f,0f);
                Vector3 forward = point;
                forward.Normalize();
                // Converts the flattened aim point into a yaw from the ball's forward axis; a
                // point at local (1, 0, 1) gives 45 degrees and a sideways speed equal to
                // _zVelocity.
                float angle = (90 - Mathf.Atan2(forward.z,forward.x) * Mathf.Rad2Deg);
                float xVelocity = _zVelocity * Mathf.Tan(angle * Mathf.Deg2Rad); 
                this._ball.velocity = _ballParent.TransformDirection(new Vector3(xVelocity, _yVelocity, _zVelocity));
                _ball.angularVelocity = new Vector3(_yVelocity, 0, 0);
            }
        }
    }

    protected void LateUpdate() {
        // Only a change in height triggers a recompute; a change of width alone is not picked up.
        if (screenHeight != Screen.height) {
            orientation = Screen.orientation;
            calculateFactors();
        }
    }

    private void FixedUpdate() {
        ballVelocity = _ball.velocity;
    }

    protected void OnCollisionEnter(Collision other) {
        string tag = other.gameObject.tag;
        if (tag.Equals("Floor")) {
            // reset sets _isShooting back to true, so input resumes right after the floor hit.
            this._isShooting = false;
            reset();
        }
    }

    public void enableTouch() {
        this._enableTouch = true;
    }

    public void disableTouch() {
        StartCoroutine(_disableTouch());
    }

    IEnumerator _disableTouch() {
        // Waiting until the end of the frame lets input in the current frame still be handled
        // before touch is turned off.
        yield return new WaitForEndOfFrame();
        this._enableTouch = false;
    }

    // Default Reset
    public virtual void reset() {
        // Both values are negated, so with the defaults x falls in [-6, 6] and z in [-6, -1],
        // behind the origin.
        reset(-Random.Range(this._distanceMinX,this._distanceMaxX),-Random.Range(this._distanceMinZ,this._distanceMaxZ));
    }

    // Reset with Position
    public virtual void reset(float x, float z) {
        Debug.Log(string.Format("<color=#c3ff55>Reset Ball Pos, x = {0}, z = {1}</color>", x,z));
        this.BallPositionX = x;
        this.BallPositionZ = z;

        this._canControlBall = true;
        this._isShoot = false;
        this._isShooting = true;
        this._ball.isKinematic = true;
        this._ball.velocity = Vector3.zero;
        this._ball.angularVelocity = Vector3.zero;
        this._ball.transform.localEulerAngles = Vector3.zero;

        Vector3 noAnglePos = new Vector3 (BallPositionX,0,BallPositionZ);
        Vector3 forward = -noAnglePos;
        forward.Normalize ();
        // The yaw turns the parent to face the origin; for x = -3 and z = -4, forward is (0.6, 0,
        // 0.8) and the yaw is about 36.9 degrees.
        float angle = Mathf.Atan2 (forward.z,forward.x);
        float fixAngle = (90 - angle * Mathf.Rad2Deg);
        _ball.transform.parent.localEulerAngles = new Vector3 (0,fixAngle,0);
        // The ball sits |z| units from its parent along local z, so x sets only the direction and
        // not the distance.
        _ball.transform.localPosition = new Vector3(0,0,BallPositionZ);
        this._zVelocity = Mathf.Abs(_ball.transform.localPosition.z) / _flyTime;
        // Treats the start height as zero and solves for the upward speed that reaches ring height
        // after _flyTime; with t = 2, a ring height of 3 and g = -9.81, it is (3 + 19.62) / 2 ≈
        // 11.31.
        this._yVelocity = (_ringTrans.localPosition.y - 0.5f * Physics.gravity.y *  _flyTime *  _flyTime) / _flyTime;
    }
}
