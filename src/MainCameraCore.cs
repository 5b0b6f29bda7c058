/*
 * Drives the main camera in three modes: smoothly facing the hoop, turning around a start rotation
 * while the player drags, and flying toward the ring after a shot. FixedUpdate applies whichever
 * mode flags are set, but input is read only when another component calls UpdateCamera. The start
 * position and rotation come from ShootTest's EventCameraPosChange, and EventCameraReady tells
 * listeners when dragging is allowed.
 */
using UnityEngine;
using DG.Tweening;

public class MainCameraCore : MonoBehaviour {
    public static System.Action<bool> EventCameraReady = (b) => { };

    public static MainCameraCore share;

    public Transform _ball;
    public Transform _lookAtTarget;
    public AnimationCurve _curve;
    public AnimationCurve _movePath;

    public float _horizantalDeg = 45;
    public float _verticalDeg = 30;
    public float damping = 6f;

    private bool _isLookAtHoop = true;

    private Vector3 _touchBeginPos;
    private Vector3 _touchCurPos;
    private bool _isLookAtBall;

    private Vector3 _startPos;
    private Quaternion _startRotation;

    private bool _cameraIsReady;
    private bool _ballIsReady;

    private Transform _ringTrans;
    private Vector3 _cameraEndPos;

    public float _moveSpeed = 0;
    private float _dt;

    public Vector3 _deltaPos;
    public bool _reset;

    void Awake()
    {
        share = this;
    }

    void OnEnable()
    {
        ShootTest.EventCameraPosChange += this.OnCameraPosChange;
        ShootTest.EventBallIsReady += this.OnBallIsReady;
    }

    void OnDisable()
    {
        ShootTest.EventCameraPosChange -= this.OnCameraPosChange;
        ShootTest.EventBallIsReady -= this.OnBallIsReady;
    }

    public void UpdateCamera()
    {
        if (_cameraIsReady && _ballIsReady)  //**如果已经可以开始运行    
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseBegin(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                mouseMove(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                mouseEnd();
            }
        }
        else 
        {
            // While not ready, the drag origin follows the pointer. A press held into the ready
            // state then starts from the pointer's current position instead of jumping.
            if (Input.GetMouseButton(0))
                _touchBeginPos = _touchCurPos = Input.mousePosition;
        }
    }

    void FixedUpdate()
    {
        if (_isLookAtHoop)
        {
            SmoothLookAtHoop();
        }
        if (_isLookAtBall)
        {
            SmoothLookAtBall();
        }
        if (_reset)
            ResetPos();
    }

    public void mouseBegin(Vector3 pos)
    {
        _touchBeginPos = _touchCurPos = pos;
    }
    public void mouseEnd()
    {
        _touchBeginPos = _touchCurPos;
        _isLookAtHoop = true;
    }

    public void mouseMove(Vector3 pos)
    {
        _isLookAtHoop = false;
        _touchCurPos = pos;

        // Leaving the screen ends the drag and hands the camera back to hoop tracking.
        if (pos.x > Screen.width || pos.x < 0 || pos.y > Screen.height || pos.y < 0)
        {
            this.mouseEnd();
            return;
        }

        Vector3 drag = _touchCurPos - _touchBeginPos;
        // Drag is measured in screen fractions: half a screen to the right gives 0.5, which turns
        // 22.5 degrees with _horizantalDeg 45. The vertical clamp limits pitch to 12 degrees up
        // and 6 down with _verticalDeg 30.
        drag = new Vector3(drag.x / Screen.width, drag.y / Screen.height, drag.z);
        drag.y = Mathf.Clamp(drag.y, -0.2f, 0.4f);

        // Angles are offset from _startRotation rather than from the current rotation, so the
        // target depends only on the total drag.
        Quaternion targetRotation = Quaternion.Euler(_startRotation.eulerAngles + new Vector3(-drag.y * _verticalDeg, drag.x * _horizantalDeg, 0));
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, damping * Time.deltaTime);
    }

    public void SmoothMove()
    {
        _cameraIsReady = true;
        EventCameraReady(true);
        transform.position = _startPos;
    }

    public void SmoothLookAtHoop()
    {
        if (_lookAtTarget == null)
            return;
        Quaternion rotation = Quaternion.LookRotation(_lookAtTarget.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.fixedDeltaTime * damping);
    }

    public void LookAtHoop()
    {
        // Snaps at once and turns off smooth hoop tracking until mouseEnd sets it again.
        _isLookAtHoop = false;
        if (_lookAtTarget == null)
            return;
        Quaternion rotation = Quaternion.LookRotation(_lookAtTarget.position - transform.position);
        transform.rotation = rotation;
    }

    public void SmoothLookAtBall()
    {
        if (_ball == null)
            return;
        _dt += Time.fixedDeltaTime;

        // Turns toward the ring rather than the ball, so SetRing must have run before this mode
        // starts.
        Quaternion rotation = Quaternion.LookRotation(_ringTrans.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.fixedDeltaTime * _moveSpeed);

        Vector3 endpos = _cameraEndPos;
        endpos = _ringTrans.parent.TransformPoint(endpos);
        Vector3 d = endpos - _startPos;

        // _dt counts time since LookAtBall zeroed it. The horizontal offsets follow _curve, while
        // height passes that curve's value through _movePath, which lets the height follow its own
        // profile.
        float offset_x = Mathf.Lerp(0, d.x, _curve.Evaluate(_dt));
        float offset_y = Mathf.Lerp(0, d.y, _movePath.Evaluate(_curve.Evaluate(_dt)));
        float offset_z = Mathf.Lerp(0, d.z, _curve.Evaluate(_dt));

        transform.position = _startPos + new Vector3(offset_x, offset_y, offset_z);
    }

    public void Shake()
    {
        _isLookAtBall = false;
        // Ball-follow is paused while the camera dips 0.15 and comes back, then switched on when
        // the tween completes.
        transform.DOBlendableLocalMoveBy(new Vector3(0, -.15f, 0), 0.15f, false).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            _isLookAtBall = true;
        });

    }

    public void reset()
    {
        // LookAtHoop runs last and clears _isLookAtHoop again. The net result is the camera placed
        // at the start position and snapped to face the hoop.
        _isLookAtHoop = true;
        _isLookAtBall = false;
        SmoothMove();
        LookAtHoop();
        
    }

    public bool IsReady()
    {
        return _cameraIsReady;
    }


    public void LookAtBall()
    {
        _dt = 0;
        _isLookAtHoop = false;
        _isLookAtBall = true;
        _cameraIsReady = false;

        EventCameraReady(false);
    }

    void OnCameraPosChange(Vector3 pos)
    {
        _startPos = pos;
        _startRotation = Quaternion.LookRotation(_lookAtTarget.position - _startPos);
    }

    void OnBallIsReady(bool isReady)
    {
        _ballIsReady = isReady;
    }

    public void SetLookBall(Transform ball)
    {
        _ball = ball;
    }

    public void SetLookDefault(Transform hoopTarget)
    {
        _lookAtTarget = hoopTarget;
    }

    public void SetRing(Transform ring)
    {
        _ringTrans = ring;
        // The end point is in the ring parent's space: centred, 0.8 above the ring and 2.5 back
        // along z.
        _cameraEndPos = new Vector3(0.0f, _ringTrans.localPosition.y + 0.8f, -2.5f);
    }

    public void ResetPos()
    {
        _reset = false;

        // The camera goes to the ball's depth on the centre line of the ball's parent, offset by
        // _deltaPos. After that, reset places it there and aims it at the hoop.
        Vector3 local_pos = _ball.localPosition;
        Vector3 centreLinePos = new Vector3(0.0f, 0.0f, local_pos.z);
        Vector3 localCameraPos = centreLinePos + _deltaPos;
        Vector3 cameraPos = _ball.parent.TransformPoint(localCameraPos);
        OnCameraPosChange(cameraPos);

        MainCameraCore.share.reset();
    }

}
