/*
 * The player's singleton, published in Awake and read by cameras, mines, turrets and triggers.
 * Update drives the animator, microphone stealth, scream particles and a state machine (alive,
 * dying, dead, camera tour). FixedUpdate moves the player from input and lets the follow camera
 * catch up. When the level has points to show and GameManager hasn't shown them, Start enters the
 * camera state, which pans to each point for two seconds before play resumes. KillPlayer turns
 * alive into dying; after one second the death message appears and Jump restarts the level.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public enum PlayerState
    {
        PS_ALIVE,
        PS_DYING,
        PS_DEAD,
        PS_CAMERA
    }
    private float _playerStateTimer = 0;

    private PlayerState _currentPlayerState;

    /// <summary>
    /// Assigned in Awake, so the last PlayerController to wake is the one Instance returns.
    /// </summary>
    private static PlayerController _instance = null;

    private Transform _transform;
    [SerializeField]
    private GameObject _camera;
    [SerializeField]
    public SpriteRenderer PlayerSprite;
    [SerializeField]
    private ParticleSystem _playerScreamParticles;

    private Transform _cameraTransform;
    private bool _cameraIsRunning;
    private float _cameraMinSpeed = 1f;

    public Animator PlayerAnimator;
    private Vector3 playerDeltaPosition;

    /// <summary>
    /// Optional pull target. When set to a non-zero point, each physics step adds half the offset
    /// toward it to the input before clamping.
    /// </summary>
    public Nullable<Vector3> SnapToPoint = null;
    [HideInInspector]
    public bool hasKey;
    private bool _isInvisible;

    public bool IsVisible
    {
        get
        {
            return !_isInvisible;
        }
    }

    public static PlayerController Instance
    {
        get {
            return _instance;
        }
    }

    public Vector3 PlayerPosition
    {
        get
        {
            return _transform.position;
        }

        set
        {
            _transform.position = value;
        }
    }

    public bool IsAudible;
    public bool IsHidden;

    public bool GODMODE;

    private float _dyingTime = 1f;

    private float _playerMaxSpeed = 5f;

    /// <summary>
    /// Camera goal offset from its target: 16 up and 9 back; the tour uses the same offset above
    /// each point.
    /// </summary>
    private Vector3 _cameraBoom = new Vector3(0f,16f,-9f);

    /// <summary>
    /// Hysteresis: the camera starts following once it is more than 2 units off its goal and stops
    /// under 1, so small moves don't restart it.
    /// </summary>
    private float _cameraDistanceToStartFollow = 2.0f;
    private float _cameraDistanceToStopFollow = 1.0f;
    private float _cameraSpeedMaxDistance = 3.0f;
    private float _cameraSpeedMinDistance = 1.0f;
    private float _cameraMaxSpeed = 10f;

    /// <summary>
    /// Stealth hysteresis: a mic level above 0.3 makes the player invisible, only a level below 0.2
    /// makes them visible again, and values in between keep the current state.
    /// </summary>
    private float _screamValueToEnterStealth = 0.3f;
    private float _screamValueToExitStealth = 0.2f;

    private float _timeOnOnePoint = 2f;
    [SerializeField]
    private GameObject[] pointsToShow;
    private float _pointsTimer = 0;
    private int _pointsIndex = 0;

    private void Awake()
    {
        _instance = this;
        _transform = GetComponent<Transform>();
        _cameraTransform = _camera.GetComponent<Transform>();
    }

    // Use this for initialization
    void Start()
    {
        // Emission starts off; ProcesParticles turns it on only while IsAudible.
        _playerScreamParticles.enableEmission = false;

        PreparePointsCamer();
    }

    // Update is called once per frame
    void Update () {
        // While paused nothing here runs, including the dying countdown and the camera tour.
        if (!GameManager.Instance.Paused)
        {
            UpdateAnimator();

            if (_currentPlayerState != PlayerState.PS_CAMERA)
            {
                ProcessStealth();
                ProcesParticles();
            }
            ProcesPlayerState();
        }
    }

    private void FixedUpdate()
    {
        if (!GameManager.Instance.Paused)
        {

            // During the tour the player neither moves nor gets camera follow, because
            // ProcesPointsCamera drives the camera then.
            if (_currentPlayerState != PlayerState.PS_CAMERA)
            {
                float dt = Time.fixedDeltaTime;

                if (_currentPlayerState == PlayerState.PS_ALIVE)
                {
                    ProcessMovement(dt);
                }
                ProcessCamera(dt);
            }
        }
    }



    private void ProcessMovement(float deltaTime)
    {
        float x_move = Input.GetAxis("Horizontal");
        float y_move = Input.GetAxis("Vertical");

        playerDeltaPosition = new Vector3(x_move, 0, y_move);

        if (SnapToPoint != null && SnapToPoint.Value != Vector3.zero)
        {
            // Example: the player at the origin, the snap point at (4,0,0) and no input give a
            // delta of (2,0,0), clamped to full speed; within 2 units of the point the pull drops
            // below full speed.
            playerDeltaPosition += (SnapToPoint.Value - _transform.position) / 2;
        }

        playerDeltaPosition = Vector3.ClampMagnitude(playerDeltaPosition, 1.0f);

        Vector3 position = _transform.position;
        // Clamped input times 5 gives at most 5 units per second.
        position += playerDeltaPosition * _playerMaxSpeed * deltaTime;
        _transform.position = position;
    }

    private void ProcessCamera(float deltaTime)
    {
        Vector3 goodPlayerPosition = _transform.position;

        Vector3 goodCameraPosition = goodPlayerPosition + _cameraBoom;

        Vector3 currentCameraPosition = _camera.transform.position;

        float distance = Vector3.Distance(goodCameraPosition, currentCameraPosition);

        if (_cameraIsRunning)
        {
            Vector3 direction = goodCameraPosition - currentCameraPosition;
            direction.Normalize();

            // Mathf.Lerp clamps k to 0..1. A distance of 2 gives k 0.5 and speed 5.5; inside 1 the
            // camera still moves at _cameraMinSpeed, so it gets within the stop distance.
            float k = (distance - _cameraSpeedMinDistance) / (_cameraSpeedMaxDistance - _cameraSpeedMinDistance);

            float currentSpeed = Mathf.Lerp(_cameraMinSpeed, _cameraMaxSpeed, k);

            currentCameraPosition += currentSpeed * direction * deltaTime;
            _cameraTransform.position = currentCameraPosition;

            // The stop test uses the distance measured before this step's move.
            if (distance < _cameraDistanceToStopFollow)
            {
                _cameraIsRunning = false;
            }
        }
        else if (distance > _cameraDistanceToStartFollow)
        {
            _cameraIsRunning = true;
        }
    }

    private void ProcessStealth()
    {
        if (_currentPlayerState == PlayerState.PS_ALIVE)
        {

            float micValue = MicController.VolumeValue;
            // Holding C counts as a full-volume scream.
            if (Input.GetKey(KeyCode.C))
                micValue = 1.0f;

            if (_isInvisible)
            {
                if (micValue < _screamValueToExitStealth)
                {
                    GoVisible();
                    IsAudible = false;
                }
            }
            else
            {
                if (micValue > _screamValueToEnterStealth)
                {
                    GoInvisible();
                    IsAudible = true;
                }
            }

            // Being hidden overrides the mic result every frame: the player ends invisible and
            // silent, even if a scream just made them audible.
            if (IsHidden)
            {
                GoInvisible();
                IsAudible = false;
            }
        }
        else
        {
            // Dying and dead players lose invisibility; the camera state never reaches this
            // method.
            if(_isInvisible)
            {
                GoVisible();
                IsAudible = false;
            }
        }
    }

    private void GoVisible()
    {
        _isInvisible = false;
        PlayerSprite.color = new Color(1f, 1f, 1f, 1f);
    }

    private void GoInvisible()
    {
        _isInvisible = true;
        PlayerSprite.color = new Color(1f, 1f, 1f, 0.3f);
    }

    private void ProcesParticles()
    {
        if (IsAudible)
        {
            if (!_playerScreamParticles.enableEmission)
            {
                _playerScreamParticles.enableEmission = true;
            }
        }
        else
        {
            if (_playerScreamParticles.enableEmission)
            {
                _playerScreamParticles.enableEmission = false;
            }
        }
    }

    private void UpdateAnimator()
    {
        // Speed comes from the last delta ProcessMovement set, scaled to 0..5.
        PlayerAnimator.SetFloat("Speed", playerDeltaPosition.magnitude * _playerMaxSpeed);
        // The cross product's y equals the input's x. Positive x keeps scale 1 and negative x
        // mirrors the sprite; no input or input straight along +z keeps the last facing.
        float facing = Vector3.Angle(new Vector3(0, 0, 1), playerDeltaPosition.normalized) *
            Mathf.Sign(Vector3.Cross(new Vector3(0, 0, 1), playerDeltaPosition.normalized).y);
        if (facing > 0)
            PlayerAnimator.transform.localScale = new Vector3(1, 1, 1);
        else if (facing < 0)
            PlayerAnimator.transform.localScale = new Vector3(-1, 1, 1);
        // Direction is the unsigned angle from +Z, 0 for up and 180 for down; left or right is
        // carried by the sprite flip above.
        PlayerAnimator.SetFloat("Direction", Vector3.Angle(new Vector3(0, 0, 1), playerDeltaPosition));
    }

    private void ProcesPlayerState()
    {
        switch (_currentPlayerState)
        {
            case PlayerState.PS_ALIVE:
                break;
            case PlayerState.PS_DYING:
                _playerStateTimer += Time.deltaTime;
                if (_playerStateTimer > _dyingTime)
                {
                    SetPlayerDead();
                }
                break;
            case PlayerState.PS_DEAD:
                if (Input.GetAxis("Jump") > 0.1f)
                {
                    GameManager.Instance.RestartLevel();
                }
                break;
            case PlayerState.PS_CAMERA:
                ProcesPointsCamera();
                break;
            default:
                break;
        }
    }

    private void PreparePointsCamer()
    {
        // Setting shownPoints makes later calls skip the tour while that flag stays set.
        if(pointsToShow != null && pointsToShow.Length > 0 && !GameManager.Instance.shownPoints)
        {
            _pointsIndex = 0;
            _pointsTimer = 0f;
            _currentPlayerState = PlayerState.PS_CAMERA;

            GameManager.Instance.shownPoints = true;
        }
    }

    private void ProcesPointsCamera()
    {
        int numPoints = pointsToShow.Length;
        if(_pointsIndex < numPoints)
        {
            Vector3 cameraTargetPosition = pointsToShow[_pointsIndex].transform.position + _cameraBoom;
            Vector3 cameraCurrentPosition = _cameraTransform.position;

            // Moves 5% of the remaining gap each frame, so the pan slows near the point: a gap of
            // 10 becomes 9.5, then 9.025.
            cameraCurrentPosition = Vector3.Lerp(cameraCurrentPosition, cameraTargetPosition, 0.05f);
            _cameraTransform.position = cameraCurrentPosition;

            _pointsTimer += Time.deltaTime;
            if(_pointsTimer > _timeOnOnePoint)
            {
                _pointsIndex++;
                // Subtracting keeps the overflow, so a timer of 2.03 leaves 0.03 toward the next
                // point.
                _pointsTimer -= _timeOnOnePoint;
            }
        }
        else
        {
            // After the last point, play resumes and the follow camera moves back toward the
            // player from where the tour left it.
            _currentPlayerState = PlayerState.PS_ALIVE;
        }
    }

    public void KillPlayer()
    {
        // In GODMODE a kill does nothing, not even the hit sound.
        if (GODMODE)
            return;

        AudioManager.Instance.PlayClip(AudioManager.Instance.Hit);

        // Only an alive player starts dying; in other states the hit sound still plays but nothing
        // else changes.
        if (_currentPlayerState == PlayerState.PS_ALIVE)
        {   
            _currentPlayerState = PlayerState.PS_DYING;
            PlayerAnimator.SetBool("Alive", false);
        }
    }

    private void SetPlayerDead()
    {
        _currentPlayerState = PlayerState.PS_DEAD;
        HUDController.Instance.ShowDeathMessage(true);
    }
}
