/*
 * Moves the main camera through scripted shots, each run as a coroutine that a caller starts. The
 * shots are a snap to the start pose, 0.25-second eased moves of animTarget to a death or revive
 * pose, camera clips sampled frame by frame, a Bezier fly-out and return, a lerped zoom toward a
 * target, and a door-opening move. The static isCloseUp flag links the close-up coroutines: each
 * one returns at once while the flag is set and sets it for its own run. Closeup leaves the flag,
 * timeScale and the disabled cameraAnim for ResetCamera to restore. Start must run first, because
 * every return to rest reads m_cameraStayPoint.
 */
using System.Collections;
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    public OpeningAmin openingAmin;
    public Animation cameraAnim;
    public AnimationParameter animParame;
    public Transform animTarget;
    /// <summary>
    /// Local pose for animTarget after death. DeadAnim adds the x and z of role 0's local position
    /// to this position: with the role at (2, 0, 5) the target becomes (2, 2, 2).
    /// </summary>
    public CameraAnimData deadAnimData = new CameraAnimData()
    {
        position = new Vector3(0, 2, -3),
        eulerAngles = new Vector3(10, 0, 0)
    };
    /// <summary>
    /// Pose that ResetCameraAnim returns animTarget to, used without any role offset.
    /// </summary>
    public CameraAnimData normalAnimData = new CameraAnimData()
    {
        position = new Vector3(0, 8, -8),
        eulerAngles = new Vector3(30, 0, 0)
    };
    public struct CameraAnimData
    {
        public Vector3 position;
        public Vector3 eulerAngles;
    }
    public Transform[] playerTarget;
    public Color animColor;
    public Material skyMat;
    /// <summary>
    /// Rest pose that every close-up ends on; it is found by name in Start.
    /// </summary>
    private Transform m_cameraStayPoint;
    private CameraAnimationEvent m_cameraAnimEvent;
    private Transform _myTransform;
    /// <summary>
    /// Static, so it is shared by every instance and kept across scene loads;
    /// GameManager.ReleaseGameData clears it on restart.
    /// </summary>
    public static bool isCloseUp = false;
    public Transform MyTransform
    {
        get { return _myTransform; }
    }
    private void Awake()
    {
        _myTransform = transform;
    }

    void Start()
    {
        // The scene must contain an object named CameraIdelPoint, because GameObject.Find returns
        // null when no such object exists.
        m_cameraStayPoint = GameObject.Find("CameraIdelPoint").transform;
        if (cameraAnim != null)
        {
            m_cameraAnimEvent = cameraAnim.GetComponent<CameraAnimationEvent>();
            m_cameraAnimEvent.ClearEvent();
        }
    }

    /// <summary>
    /// Removes the Animation component from the GameManager's main camera and snaps this transform
    /// to the fixed local pose that CameraAnim also ends on.
    /// </summary>
    public void ResetMainSenceCamera()
    {
        Destroy(GameManager.instance.mainCamera.GetComponent<Animation>());
        _myTransform.localPosition = new Vector3(0, 0.32f, -9.71f);
        _myTransform.localEulerAngles = new Vector3(-5, 180, 0);
    }
    /// <summary>
    /// 开始恢复镜头
    /// </summary>
    public IEnumerator StartGameCamera()
    {
        if (cameraAnim == null)
        {
            yield break;
        }
        // Parenting the camera to animTarget with a zero local pose makes it follow animTarget,
        // which DeadAnim and ResetCameraAnim then move.
        transform.parent = animTarget;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        GameManager.gameBase.GetRole(0).thisT.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 模拟死亡
    /// </summary>
    public IEnumerator DeadAnim(System.Action completedAction)
    {
        // The timer counts down from 0.25 and the blend factor is 1 - animTime/maxAnimTime. After
        // 0.1 s the factor is 0.4. It uses scaled deltaTime, so a timeScale of 0 freezes the move.
        float animTime = 0.25f;
        float maxAnimTime = animTime;
        Vector3 startPosition = animTarget.localPosition;
        Quaternion startRotation = animTarget.localRotation;
        Vector3 targetPosition = deadAnimData.position + new Vector3(GameManager.gameBase.GetRole(0).thisT.localPosition.x, 0, GameManager.gameBase.GetRole(0).thisT.localPosition.z);
        Quaternion targetRotation = Quaternion.Euler(deadAnimData.eulerAngles);
        while (animTime > 0)
        {
            animTarget.localPosition = Vector3.Lerp(startPosition, targetPosition, 1 - animTime / maxAnimTime);
            animTarget.localRotation = Quaternion.Lerp(startRotation, targetRotation, 1 - animTime / maxAnimTime);
            animTime -= Time.deltaTime;
            yield return 0;
        }
        // The loop stops before the factor reaches 1, so this snap lands the pose exactly on the
        // target before the callback runs.
        animTarget.localPosition = targetPosition;
        animTarget.localRotation = targetRotation;
        if (completedAction != null)
            completedAction();
    }
    /// <summary>
    /// 复活恢复镜头
    /// </summary>
    public IEnumerator ResetCameraAnim(System.Action completedAction)
    {
        float animTime = 0.25f;
        float maxAnimTime = animTime;
        Vector3 startPosition = animTarget.localPosition;
        Quaternion startRotation = animTarget.localRotation;
        // Unlike DeadAnim, the target ignores the role's position.
        Vector3 targetPosition = normalAnimData.position;
        Quaternion targetRotation = Quaternion.Euler(normalAnimData.eulerAngles);
        while (animTime > 0)
        {
            animTarget.localPosition = Vector3.Lerp(startPosition, targetPosition, 1 - animTime / maxAnimTime);
            animTarget.localRotation = Quaternion.Lerp(startRotation, targetRotation, 1 - animTime / maxAnimTime);
            animTime -= Time.deltaTime;
            yield return 0;
        }
        animTarget.localPosition = targetPosition;
        animTarget.localRotation = targetRotation;
        if (completedAction != null)
            completedAction();
    }

    /// <summary>
    /// Plays a camera clip by hand: cameraAnim is disabled and the clip is sampled each frame at a
    /// time built from Time.time differences, so the clip follows scaled game time. Forward
    /// movement and the role's automatic positioning are locked for the duration.
    /// </summary>
    public IEnumerator CloseupAnimPlay(string _animName, CharacterBase _character, System.Action _onComplete)
    {
        if (isCloseUp)
        {
            yield break;
        }
        // If the clip is missing, the callback still runs so the caller's flow continues, and no
        // flag or lock is touched.
        AnimationState _currState = cameraAnim[_animName];
        if (_currState == null)
        {
            Debug.LogWarning(cameraAnim.gameObject.name + " cont find the animation:" + _animName);
            if (_onComplete != null)
                _onComplete();
            yield break;
        }
        // These locks are released after the loop, but forward movement is restored only outside
        // boss fights.
        GameManager.gameBase.CanForwardMove = false;
        RoleMoveCtrl.instance.manualSetPos = true;
        isCloseUp = true;
        cameraAnim.enabled = false;

        cameraAnim.Play(_animName);
        bool isPlaying = true;
        float _progressTime = 0;
        float _timeAtLastFrame = 0;
        float _timeAtCurrentFrame = 0;
        float deltaTime = 0;
        cameraAnim.Play(_animName);
        _timeAtLastFrame = Time.time;
        while (isPlaying)
        {
            _timeAtCurrentFrame = Time.time;
            deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
            _timeAtLastFrame = _timeAtCurrentFrame;

            _progressTime += deltaTime;
            // Progress becomes a fraction of the clip: with a 2 s clip and 0.5 s elapsed,
            // normalizedTime is 0.25.
            _currState.normalizedTime = _progressTime / _currState.length;
            cameraAnim.Sample();
            // The frame that reaches the clip length is still sampled and copied once before the
            // loop exits.
            if (_progressTime >= _currState.length)
            {
                isPlaying = false;
            }
            // After the frame ends, the sampled animTarget pose is copied to the camera, and
            // playerTarget[0]'s position and scale are copied to the character. The sky tint and
            // fog take animParame's current colours.
            yield return new WaitForEndOfFrame();
            transform.position = animTarget.position;
            transform.rotation = animTarget.rotation;
            _character.thisT.position = playerTarget[0].position;
            _character.thisT.localScale = playerTarget[0].localScale;
            skyMat.SetColor("_Tint", animParame.skyColor);
            RenderSettings.fogColor = animParame.fogColor;
        }
        // The callback runs before the camera snaps back to the rest point and the flags are
        // cleared.
        if (_onComplete != null)
            _onComplete();
        transform.eulerAngles = m_cameraStayPoint.localEulerAngles;
        transform.position = m_cameraStayPoint.position;
        cameraAnim.enabled = true;
        isCloseUp = false;
        if (!GameManager.gameBase.isBoss)
        {
            GameManager.gameBase.CanForwardMove = true;
        }
        RoleMoveCtrl.instance.manualSetPos = false;
    }

    /// <summary>
    /// Same manual sampling as CloseupAnimPlay, but it does not lock movement and touches neither
    /// the character, the sky nor the fog.
    /// </summary>
    public IEnumerator ClseupAnimPlay(string _animName, System.Action _onComplete)
    {
        if (isCloseUp)
        {
            yield break;
        }
        AnimationState _currState = cameraAnim[_animName];
        if (_currState == null)
        {
            Debug.LogWarning(cameraAnim.gameObject.name + " cont find the animation:" + _animName);
            if (_onComplete != null)
                _onComplete();
            yield break;
        }
        isCloseUp = true;
        cameraAnim.enabled = false;
        bool isPlaying = true;
        float _progressTime = 0;
        float _timeAtLastFrame = 0;
        float _timeAtCurrentFrame = 0;
        float deltaTime = 0;
        cameraAnim.Play(_animName);
        _timeAtLastFrame = Time.time;
        while (isPlaying)
        {
            _timeAtCurrentFrame = Time.time;
            deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
            _timeAtLastFrame = _timeAtCurrentFrame;

            _progressTime += deltaTime;
            _currState.normalizedTime = _progressTime / _currState.length;
            cameraAnim.Sample();
            if (_progressTime >= _currState.length)
            {
                isPlaying = false;
            }
            yield return new WaitForEndOfFrame();
            transform.position = animTarget.position;
            transform.rotation = animTarget.rotation;
        }
        if (_onComplete != null)
            _onComplete();
        transform.eulerAngles = m_cameraStayPoint.localEulerAngles;
        transform.position = m_cameraStayPoint.position;
        cameraAnim.enabled = true;
        isCloseUp = false;
    }

    /// <summary>
    /// Freezes the game with timeScale 0 and times everything with unscaledDeltaTime. It flies
    /// along the curve from t=0 to 1 over animTime, waits _delayTime, flies back from 1 to 0, then
    /// snaps to the rest point. t is time/animTime: with animTime 0.5, after 0.2 s t is 0.4.
    /// </summary>
    public IEnumerator CloseUpAutoBack(Transform _target, Bezier _bezier, float animTime, System.Action _onCloseUpComplete, float _delayTime, System.Action _onComeBack)
    {
        if (isCloseUp)
        {
            yield break;
        }
        isCloseUp = true;
        cameraAnim.enabled = false;
        Time.timeScale = 0;
        float time = 0;
        while (time <= animTime)
        {
            transform.position = _bezier.GetPointAtTime(time / animTime);
            transform.LookAt(_target.position + new Vector3(0, 1, 0));
            time += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The loop can end short of t=1, so the end point is set explicitly before the first
        // callback.
        transform.position = _bezier.GetPointAtTime(1f);
        if (_onCloseUpComplete != null)
        {
            _onCloseUpComplete();
            _onCloseUpComplete = null;
        }
        time = 0;
        while (time < _delayTime)
        {
            time += Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The return trip runs the same curve in reverse, counting time down from animTime.
        time = animTime;
        while (time >= 0f)
        {
            transform.position = _bezier.GetPointAtTime(time / animTime);
            transform.LookAt(_target.position + new Vector3(0, 1, 0));
            time -= Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        transform.position = m_cameraStayPoint.position;
        transform.localEulerAngles = m_cameraStayPoint.localEulerAngles;
        if (_onComeBack != null)
        {
            _onComeBack();
            _onComeBack = null;
        }
        isCloseUp = false;
        // timeScale goes back to 1 whatever it was before this coroutine started.
        Time.timeScale = 1;
    }
    /// <summary>
    /// 镜头拉进
    /// </summary>
    public IEnumerator Closeup(Transform _target, Vector3 _offect, float _timeScale, System.Action _onComplete)
    {
        if (isCloseUp)
        {
            yield break;
        }
        isCloseUp = true;
        cameraAnim.enabled = false;
        Time.timeScale = _timeScale;
        float time = 0f;
        Vector3 targetPos;
        // The x offset is mirrored by the target's side. With the target at x=3 and an offset of
        // (2, 1, -4), the camera goal is the target plus (-2, 1, -4); at x≤0 the offset is used as
        // given.
        if (_target.position.x > 0)
        {
            targetPos = _target.position + new Vector3(-_offect.x, _offect.y, _offect.z);
        }
        else
        {
            targetPos = _target.position + new Vector3(_offect.x, _offect.y, _offect.z);
        }
        while (time < 1f)
        {
            // Each frame it lerps from the current position with a factor that grows over one
            // unscaled second, so the approach eases out. Time advances after the yield, so the
            // first frame does not move the camera.
            Vector3 pathPos = Vector3.Lerp(transform.position, targetPos, time);
            transform.LookAt(_target.position + new Vector3(0, 1, 0));
            transform.position = pathPos;
            yield return new WaitForEndOfFrame();
            time += Time.unscaledDeltaTime;
        }
        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }
    /// <summary>
    /// 恢复镜头
    /// </summary>
    public IEnumerator ResetCamera(System.Action _onComplete)
    {
        float time = 0f;
        while (time <= 0.2f)
        {
            Vector3 pathPos = Vector3.Lerp(transform.position, m_cameraStayPoint.position, time);
            Quaternion pathRoate = Quaternion.Lerp(transform.rotation, m_cameraStayPoint.rotation, time);
            transform.position = pathPos;
            transform.rotation = pathRoate;
            yield return new WaitForEndOfFrame();
            time += Time.unscaledDeltaTime * 5f;
        }
        transform.eulerAngles = m_cameraStayPoint.localEulerAngles;
        transform.position = m_cameraStayPoint.position;
        cameraAnim.enabled = true;
        isCloseUp = false;
        // timeScale is restored only when the game is not paused, so a pause set during the
        // close-up keeps its scale.
        if (!MainGameBase.GamePause)
        {
            Time.timeScale = 1;
        }
        if (_onComplete != null)
        {
            _onComplete();
        }
    }
    /// <summary>
    /// 播放开门动画
    /// </summary>
    public IEnumerator CameraAnim()
    {
        float time = 3f;
        float maxTime = time;
        Vector3 targetPos = new Vector3(0, 0.32f, -9.71f);
        Vector3 targetRot = new Vector3(-5, 180, 0);
        Transform cameraTransform = MyTransform;
        Destroy(GameManager.instance.mainCamera.GetComponent<Animation>());
        // A cameraFlag of 1 skips the move once and is reset to 0, so the next call plays; values
        // above 1 skip it and stay as they are.
        if (CoreDataManager.Instance.cameraFlag >= 1)
        {
            if (CoreDataManager.Instance.cameraFlag == 1)
            {
                CoreDataManager.Instance.cameraFlag = 0;
            }
            yield break;
        }
        while (time > 0)
        {
            time -= Time.deltaTime;
            float remaining = time / maxTime;
            float progress = 1 - remaining;
            // Lerps from the current pose with progress rising toward 1. The loop ends early once
            // the camera is within 1 unit of the target, because a sqrMagnitude ≤ 1 means a
            // distance ≤ 1.
            cameraTransform.localPosition = Vector3.Lerp(cameraTransform.localPosition, targetPos, progress);
            cameraTransform.localRotation = Quaternion.Lerp(cameraTransform.localRotation, Quaternion.Euler(targetRot), progress);
            if ((cameraTransform.localPosition - targetPos).sqrMagnitude <= 1)
            {
                time = 0;
            }
            yield return 0;
        }
        GameObject animGo = GameObject.Find("scene_city_Anim");
        if (animGo != null)
            Destroy(animGo);
        cameraTransform.localEulerAngles = targetRot;
        cameraTransform.localPosition = targetPos;
    }
}
