/*
 * Drives the player's shot: mouse drags lift and aim the current ball, and a release far enough up
 * the screen launches it with a computed velocity. Update passes input to mouseBegin, mouseMove
 * and mouseEnd only while both _ballIsReady and _cameraIsReady are true. Shoot clears
 * _ballIsReady, and only the completion of ResetBall's rise tween sets it again. Repositioning
 * runs ResetPos, then WaitGoal's delay after a goal, then ResetCamera. CheckCameraResetStatus then
 * polls until the camera is ready and no shot is in flight, and calls ResetBall. Goal and fail
 * callbacks keep a streak count that picks the cheer sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class ShootTest : ShootBase
{
    /////////////////////////////////////////
    /// 事件

    public static Action<Vector3> EventCameraPosChange = delegate(Vector3 a) { };
    public static Action<bool> EventBallIsReady = delegate(bool a) { };

	private bool _ballIsReady = false;
    private bool _cameraIsReady = false;

    /// <summary>
    /// Origin of the vertical drag. While input is locked and the button is held, Update moves it
    /// with the pointer, so a drag held across the lock is measured from where the pointer was when
    /// input reopened.
    /// </summary>
    private Vector3 _beginPos = Vector3.zero;
    private Vector3 _curPos = Vector3.zero;

    public Transform _cameraDefaultLook;
    //相机默认偏移
    public Vector3 _cameraDeltaPos;

    //上下移动
    public float _verticalMoveConstant = 0.5f;

    //三角度变化
    public float _rotateHorizontalDeg = 30f;
    public float _rotateVerticalDeg = 30f;
    public float _forceFactor = 1f;

    RaycastHit _hit;

    void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
        base.OnEnable();

        // Each subscription here is removed in OnDisable, so a disabled shooter gets no camera or
        // game-start callbacks.
        MainCameraCore.EventCameraReady += OnCameraIsReady;
        GameController.EventGameStart += OnGameStart;
    }

    void OnDisable()
    {
        base.OnDisable();

        MainCameraCore.EventCameraReady -= OnCameraIsReady;
        GameController.EventGameStart -= OnGameStart;
    }

    void OnCameraIsReady(bool isReady)
    {
        _cameraIsReady = isReady;
    }


    void Start()
    {
        base.Start();
    }

    public override void Init()
    {
        base.Init();

        _shootorType = ShootorType.PLAYER;

        _ballProfile = Ball.GetProfile(GlobalData.share.UsingBall);

        _ballMat = _ballProfile.mat;

        PoolBall();

        // These camera calls read _currentBall, so they follow PoolBall.
        MainCameraCore.share.SetLookDefault(_cameraDefaultLook);
        MainCameraCore.share.SetLookBall(_currentBall.transform);
        MainCameraCore.share.SetRing(_ringTrans);
        
    }

    void Update()
    {
        if (_ballIsReady && _cameraIsReady)
        {
            // The down, held and up checks are chained with else, so each frame calls at most one
            // handler.
            if (Input.GetMouseButtonDown(0))
            {
                mouseBegin(Input.mousePosition);
            }
            else if(Input.GetMouseButton(0))
            {
                mouseMove(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {               
                mouseEnd(Input.mousePosition);
            }
        }
        else if (Input.GetMouseButton(0))
        {
            _beginPos = Input.mousePosition;
        }


        // The camera updates every frame, whether or not input is accepted.
        MainCameraCore.share.UpdateCamera();
        
    }

    public void mouseBegin(Vector3 pos)
    {
        _beginPos = pos;
        _curPos = pos;
    }

    public void mouseMove(Vector3 pos)
    {
        _curPos = pos;

        // A pointer off screen cancels the drag: the ball tweens back and the drag origin moves to
        // the pointer.
        if (pos.x > Screen.width || pos.x < 0 || pos.y > Screen.height || pos.y < 0)
        {
            BallResetPos();
            return;
        }

        Vector3 delta = _curPos - _beginPos;

        // Vertical drag as a fraction of screen height. For example, 300 px up on a 1500 px screen
        // gives 0.2. After the ±0.2 clamp and the default scale of 0.5, that lifts the target at
        // most 0.1 units above _shootPoint.
        float moveHPos = delta.y / Screen.height;

        float moveHPosConstant = Mathf.Clamp(moveHPos, -0.2f, 0.2f);

        float deltaH = moveHPosConstant * _verticalMoveConstant;
        _currentBall.transform.position = Vector3.Lerp(_currentBall.transform.position, (_shootPoint + new Vector3(0, deltaH, 0)), damping * Time.deltaTime);

        // Casts a ray through the pointer, up to 100 units, against layer mask 1 (layer 0 only).
        // With no hit, the ball keeps its rotation.
        if(Physics.Raycast(Camera.main.ScreenPointToRay(pos), out _hit, 100, 1))
        {
            Debug.DrawLine(Camera.main.ScreenToWorldPoint(pos), _hit.point);


            Vector3 dir = _hit.point;

            dir = _currentBall.transform.InverseTransformPoint(dir);

            dir.y = 0;

            Vector3 nDir = dir;
            nDir.Normalize();

            // Yaw of the flattened hit point, measured from the ball's forward axis. A point at
            // (0,0,1) gives 90 - 90 = 0°, and one at (1,0,0) gives 90 - 0 = 90°.
            float yaw = 90.0f - Mathf.Atan2(nDir.z, nDir.x) * Mathf.Rad2Deg;

            // The hit point was taken in the ball's rotated frame, so the current local yaw is
            // added to turn the relative angle into a local rotation.
            yaw += _currentBall.transform.localRotation.eulerAngles.y;

            // Pitch uses the unclamped drag fraction. Position and rotation approach their targets
            // by damping times frame time rather than jumping.
            Quaternion targetQuaternion = Quaternion.Euler(new Vector3(-moveHPos * _rotateVerticalDeg, yaw, 0));
            _currentBall.transform.localRotation = Quaternion.Slerp(_currentBall.transform.localRotation, targetQuaternion, damping * Time.deltaTime);
        }
    }

    public void mouseEnd(Vector3 pos)
    {
        _curPos = pos;

        if (pos.x > Screen.width || pos.x < 0 || pos.y > Screen.height || pos.y < 0)
        {
            BallResetPos();
            return;
        }

        Vector3 delta = _curPos - _beginPos;

        float moveHPos = delta.y / Screen.height;

        // The factor grows with ball speed around 100: with _forceFactor 1 and speed 120 it is 1 +
        // (1.2 - 1) = 1.2. While the New_Guide pref is 1, which is also its default, the speed
        // bonus is dropped.
        float factor = _forceFactor + (_ballProfile.speed / 100f - 1f); //根据球速给力度

        if (PlayerPrefs.GetInt("New_Guide", 1) == 1)
        {
            factor = _forceFactor;
        }

        // A shot needs an upward drag of more than 10% of screen height and a started, unpaused,
        // not timed-out game. Any other release sends the ball back.
        if (moveHPos > 0.1f && _gameStart && !_controller.IsTimeOut() && !_controller.IsPause)
        {
            // Drags between 0.1 and 0.2 lower _zVelocity and longer ones raise it. With factor
            // 1.2, a drag of 0.3 adds 0.12 and a drag of 0.15 subtracts 0.06.
            _zVelocity += (moveHPos - 0.2f) * factor;
            Shoot();
        }
        else
        {
            BallResetPos();
        }

    }

    private void BallResetPos()
    {
        _beginPos = _curPos;

        if (_ballIsReady)
        {
            BallMoveBack();
        }
        
    }

    private void Shoot()
    {

        GameSoundController.share.PlayShootBall();

        ShootReset();
        ShootBase.EventShoot(this);

        _ballIsReady = false;

        EventBallIsReady(false);

        float offsetXAngle = 0f;

        if (PlayerPrefs.GetInt("New_Guide", 1) == 1)
        {
            offsetXAngle = 0f;
        }


        float angle = _currentBall.transform.localEulerAngles.y + offsetXAngle;

        // Sideways speed is forward speed times tan(yaw), so the launch keeps the ball's aim; at
        // 45°, x equals z.
        float xForce = _zVelocity * Mathf.Tan(Mathf.Deg2Rad * angle);
        // Solves y = y0 + vy·t + ½g·t² for vy so the ball reaches ring height after _flyTime. With
        // a gap of 1, t = 1 and g = -9.81, this gives vy = 1 + 4.905 = 5.905.
        float yForce = (_ringTrans.localPosition.y - _currentBall.transform.localPosition.y - 0.5f * Physics.gravity.y * _flyTime * _flyTime) / _flyTime;

        _ballRigidbody.isKinematic = false;

        // Velocity is built in this shooter's local axes and converted to world space. The body
        // was made non-kinematic just before, so physics moves it from here.
        _ballRigidbody.velocity = transform.TransformDirection(new Vector3(xForce, yForce, _zVelocity));

        _ballRigidbody.angularVelocity = _currentBall.transform.TransformDirection(new Vector3(_yVelocity, 0, 0));

        MainCameraCore.share.LookAtBall();

    }

    public void BallMoveBack()
    {
        // Position returns in 0.4 s and rotation in 0.8 s. Readiness is untouched, so input stays
        // open during the tween.
        _currentBall.transform.DOMove(_shootPoint, 0.4f).SetEase(Ease.OutCubic);
        _currentBall.transform.DOLocalRotate(Vector3.zero, 0.8f).SetEase(Ease.OutCubic);
    }

    IEnumerator CheckCameraResetStatus()
    {
        // Polls once per physics step until the camera is ready and no shot is in flight.
        while (!(_cameraIsReady && !_isShooting))
        {
            yield return new WaitForFixedUpdate();
        }

        ResetBall();
    }

    //切换视角的时候bonus,影响camera lookat ball
    IEnumerator WaitGoal(ShootPoint pos, PositionDirection dir)
    {
        yield return new WaitForSeconds(0.5f * Time.timeScale);

        ResetCamera(pos, dir);
    }

    public override void ResetPos()
    {
        ShootPoint pos = default(ShootPoint);
        // The integer overload of Range excludes its upper bound, so the angle is a whole number
        // from -70 to 69. The distance is then held to 2–6.8 whatever the min and max fields hold.
        pos.angle = UnityEngine.Random.Range(-70, 70);
        pos.z = UnityEngine.Random.Range(_distanceMinZ, _distanceMaxZ);

        pos.z = Mathf.Clamp(pos.z, 2f, 6.8f);

        ResetPos(pos);
    }

    public override void ResetPos(ShootPoint pos)
    {
        ResetPos(pos, PositionDirection.CENTER);
    }

    public override void ResetPos(ShootPoint pos, PositionDirection dir)
    {
        if (_onGoal)
        {
            StartCoroutine(WaitGoal(pos, dir));
        }
        else
        {
            ResetCamera(pos, dir);
        }
    }

    //重置相机
    private void ResetCamera(ShootPoint pos, PositionDirection dir)
    {
        base.ResetPos(pos, dir);

        // The camera target is pos.z units back along local z plus _cameraDeltaPos, converted to
        // world space after the base call. For example, z 4 and offset (0, 1.5, -1) give local (0,
        // 1.5, -5).
        Vector3 backOffset = new Vector3(0, 0, -pos.z);

        Vector3 cameraPos = backOffset + _cameraDeltaPos;

        Vector3 dPos = base.transform.TransformPoint(cameraPos);

        EventCameraPosChange(dPos);

        MainCameraCore.share.reset();

        StartCoroutine(CheckCameraResetStatus());
    }

    //重置篮球
    private void ResetBall()
    {
        Vector3 localShootPoint = base.transform.InverseTransformPoint(_shootPoint);

        // Kinematic, with velocities zeroed, so the ball neither falls nor drifts while it is
        // tweened up from y -0.5.
        _ballRigidbody.isKinematic = true;

        _ballRigidbody.velocity = Vector3.zero;
        _ballRigidbody.angularVelocity = Vector3.zero;

        _currentBall.transform.localEulerAngles = Vector3.zero;
        _currentBall.transform.localPosition = new Vector3(localShootPoint.x, -0.5F, localShootPoint.z);

        _currentBall.gameObject.SetActive(true);

        _currentBall.transform.DOMove(_shootPoint, 0.5f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            // Readiness is set only when the tween completes, so input stays locked while the ball
            // rises.
            _ballIsReady = true;

            EventBallIsReady(true);
        });
    }

    public override void ClearBalls()
    {
        base.ClearBalls();
        PoolBall();
        MainCameraCore.share.SetLookBall(_currentBall.transform);
    }

    private int comb = 0;

    public override void OnGoal(GoalType type)
    {
        base.OnGoal(type);

        MainCameraCore.share.SetLookBall(_currentBall.transform);

        ShootBase.EventOnGoal(type, this);

        comb++;
        // The cheer index follows the streak and stops at 3: the first goal plays 1, and the
        // fourth and later goals play 3.
        int index = Mathf.Clamp(comb, 0, 3);

        GameSoundController.share.PlayCheers(index);

        if(type == GoalType.CLEAR)
        {
            MainCameraCore.share.Shake();
        }
    }

    public override void OnFail()
    {
        base.OnFail();
        MainCameraCore.share.SetLookBall(_currentBall.transform);

        ShootBase.EventOnFail(this);
        // A miss ends the streak, so the next goal plays cheer index 1.
        comb = 0;
    }
}
