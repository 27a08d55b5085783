/*
 * A rotating security camera that sweeps its cone between minAngle and maxAngle along an animation
 * curve and tells its Notifier receivers when the player enters or leaves the cone. Update turns
 * the cone first and then tests sight, so the test uses this frame's rotation while the sweep
 * pause uses last frame's result. Seen and lost fire only on transitions, tracked through
 * _playerSeenLastFrame. The body sprite and its mirroring follow the chosen CameraPositioning,
 * switching to alert sprites while the player is seen.
 */
using UnityEngine;

public class MyCamera : Notifier {

    private enum CameraPositioning
    {
        CP_UP,
        CP_RIGHT,
        CP_DOWN,
        CP_LEFT
    }

    [SerializeField]
    private Transform _rotateTransform;

    [SerializeField]
    private SpriteRenderer _cameraSprite, _coneSprite;
    /// <summary>
    /// Transform of the body sprite, read in Start; SetCameraSprite writes its scale to mirror the
    /// side view for CP_LEFT.
    /// </summary>
    private Transform _cameraTransform;

    // ---- Private variables ----
    private Transform _transform;

    private bool _playerSeenThisFrame;
    private bool _playerSeenLastFrame;
    /// <summary>
    /// Full cone width in degrees; the sight test compares against half of it, so the player must
    /// be less than 45 degrees off forward.
    /// </summary>
    private float _cameraAngle = 90;


    
    [SerializeField][Space(10f)] [Header("Camera properties")]
    private CameraPositioning cameraPosition = CameraPositioning.CP_RIGHT;

    [SerializeField]
    private float _cameraRange = 5.0f;

    [SerializeField]
    [Range(-360f,360f)]
    private float minAngle = 0f;
    [SerializeField]
    [Range(-360f, 360f)]
    private float maxAngle;

    [SerializeField]
    private AnimationCurve cameraRotationCurve;
    [SerializeField]
    private float cameraLoopTime = 10f;
    /// <summary>
    /// Seconds into the current sweep; it stops advancing while the player is seen, which holds the
    /// cone on them.
    /// </summary>
    private float cameraLoopTimer = 0f;

    [SerializeField]
    [Space(10f)]
    [Header("Sprites")]
    private Sprite _cameraSpriteUp;
    [SerializeField]
    private Sprite _cameraSpriteUpAlert;
    [SerializeField]
    private Sprite _cameraSpriteSide;
    [SerializeField]
    private Sprite _cameraSpriteSideAlert;
    [SerializeField]
    private Sprite _cameraSpriteDown;
    [SerializeField]
    private Sprite _cameraSpriteDownAlert;

    public virtual void Start () {
        _transform = GetComponent<Transform>();
        // Must be fetched before SetCameraSprite runs, since that method writes this transform's
        // scale.
        _cameraTransform = _cameraSprite.GetComponent<Transform>();

        SetCameraSprite(cameraPosition);

        // Starts the cone green without notifying any receivers.
        SetVisualsToPlayerOutOfSight();
    }

    // Update is called once per frame
    public virtual void Update () {
        ProcessCameraMovement();
        ProcessCameraSight();
        	
	}

    private void ProcessCameraSight()
    {
        PlayerController playerPlayerController = PlayerController.Instance;

        Vector3 Forward = _rotateTransform.forward;

        Vector3 CameraToPlayerDelta = (playerPlayerController.PlayerPosition - _rotateTransform.position);
        Vector3 CameraToPlayerDirection = CameraToPlayerDelta;

        // Only the direction is flattened to the horizontal plane; distance below still uses the
        // full 3D delta, so a height difference counts toward range.
        CameraToPlayerDirection.y = 0;
        CameraToPlayerDirection.Normalize();

        float distance = CameraToPlayerDelta.magnitude;
        float k = _cameraAngle / 2f;
        float angle = Vector3.Angle(Forward, CameraToPlayerDirection);

        // Example: angle 30 (under 45), distance 4 with the default range of 5, and a visible
        // player give true; an invisible player is never seen.
        _playerSeenThisFrame = (angle < k && distance < _cameraRange && playerPlayerController.IsVisible);
        

        if (_playerSeenThisFrame && !_playerSeenLastFrame)
        {
            NotifyPlayerSeen(playerPlayerController);
        }

        if (!_playerSeenThisFrame && _playerSeenLastFrame)
        {
            NotifyPlayerLost(playerPlayerController);
        }

        SetCameraSprite(cameraPosition, _playerSeenThisFrame);

        _playerSeenLastFrame = _playerSeenThisFrame;
    }

    private void ProcessCameraMovement()
    {
        if(!_playerSeenThisFrame)
            cameraLoopTimer += Time.deltaTime;

        // T is taken before the wrap, so on the frame the timer passes cameraLoopTime the curve is
        // sampled just past 1. For example, 10.02 / 10 gives 1.002, and the timer then restarts at
        // 0.02.
        float currentT = cameraLoopTimer / cameraLoopTime;

        if(cameraLoopTimer > cameraLoopTime)
        {
            cameraLoopTimer -= cameraLoopTime;
        }

        float rotationK = cameraRotationCurve.Evaluate(currentT);


        Quaternion newQ = _rotateTransform.localRotation;
        Vector3 newEuler = newQ.eulerAngles;
        // Only the local Y angle is replaced. A curve value of 0 gives minAngle and 1 gives
        // maxAngle, and Mathf.Lerp clamps anything outside 0..1. With min 0, max 90 and a value of
        // 0.5, the cone faces 45 degrees.
        newEuler.y = Mathf.Lerp(minAngle, maxAngle, rotationK);
        newQ.eulerAngles = newEuler;

        _rotateTransform.localRotation = newQ;
    }

    protected override void SetVisualsToPlayerInSight()
    {
        // The spotted sound plays on each seen notification, not every frame the player stays in
        // view.
        AudioManager.Instance.PlayClip(AudioManager.Instance.CameraSpotted);
        _coneSprite.color = Color.red;
    }

    protected override void SetVisualsToPlayerOutOfSight()
    {
        _coneSprite.color = Color.green;
    }

    private void SetCameraSprite(CameraPositioning positioning, bool alert = false)
    {
        switch (positioning)
        {
            case CameraPositioning.CP_UP:
                _cameraTransform.localScale = new Vector3(1f, 1f, 1f);
                if(alert)
                    _cameraSprite.sprite = _cameraSpriteUpAlert;
                else
                    _cameraSprite.sprite = _cameraSpriteUp;
                break;
            case CameraPositioning.CP_RIGHT:
                _cameraTransform.localScale = new Vector3(1f, 1f, 1f);
                if (alert)
                    _cameraSprite.sprite = _cameraSpriteSideAlert;
                else
                    _cameraSprite.sprite = _cameraSpriteSide;
                break;
            case CameraPositioning.CP_DOWN:
                _cameraTransform.localScale = new Vector3(1f, 1f, 1f);
                if (alert)
                    _cameraSprite.sprite = _cameraSpriteDownAlert;
                else
                    _cameraSprite.sprite = _cameraSpriteDown;
                break;
            case CameraPositioning.CP_LEFT:
                // Left reuses the side sprites and mirrors them with a negative X scale.
                _cameraTransform.localScale = new Vector3(-1f, 1f, 1f);
                if (alert)
                    _cameraSprite.sprite = _cameraSpriteSideAlert;
                else
                    _cameraSprite.sprite = _cameraSpriteSide;
                break;
            default:
                break;
        }
    }

    private void OnDrawGizmos()
    {
        Vector3 position = transform.position;

        // Converts degrees to radians; sine for X and cosine for Z make 0 point along +Z and 90
        // along +X, matching a Y rotation. The lines start at this object's position and are
        // _cameraRange long.
        float minAngleAsRadian = minAngle / 360f * (2 * Mathf.PI);
        float maxAngleAsRadian = maxAngle / 360f * (2 * Mathf.PI);

        Vector3 minAngleDirection = new Vector3(Mathf.Sin(minAngleAsRadian), 0f, Mathf.Cos(minAngleAsRadian)) * _cameraRange;
        Vector3 maxAngleDirection = new Vector3(Mathf.Sin(maxAngleAsRadian), 0f, Mathf.Cos(maxAngleAsRadian)) * _cameraRange;


        Vector3 minAnglePosition = position + minAngleDirection;
        Vector3 maxAnglePosition = position + maxAngleDirection;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(position, minAnglePosition);
        Gizmos.DrawLine(position, maxAnglePosition);
    }
}
