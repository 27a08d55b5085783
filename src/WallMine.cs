/*
 * A laser tripwire mine. Each frame it casts a ray along its Direction on HittableLayers and draws
 * the beam to the nearest hit, letting the beam pass through an invisible player. When the nearest
 * hit is a visible player, it turns red and waits _explosionAlertedLength seconds, then explodes:
 * it kills the player and each enemy closer than 2 units at that moment, hides itself and destroys
 * its object two seconds later. The state only moves forward, from none to alerted to exploding.
 */
using System.Collections.Generic;
using UnityEngine;

public class WallMine : MonoBehaviour {

    private enum Direction
    {
        D_NORTH,
        D_EAST,
        D_SOUTH,
        D_WEST
    }

    private enum Explosion
    {
        E_NONE,
        E_ALERTED,
        E_EXPLODING
    }

    [SerializeField]
    private Direction _direction = Direction.D_EAST;

    [SerializeField]
    private SpriteRenderer _mineSprite;
    [SerializeField]
    private Transform _mineSpriteTransform;

    
    [SerializeField]
    [Space(10f)]
    [Header("Sprites")]
    private Sprite _mineSpriteWall;
    [SerializeField]
    private Sprite _mineSpriteWallAlert;
    [SerializeField]
    private ParticleSystem _mineParticleSystem;

    [SerializeField]
    private LineRenderer _laserLineRenderer;

    private Transform _transform;
    [SerializeField]
    private float _maxDistance = 20f;

    /// <summary>
    /// Blast radius for both player and enemies, also drawn as a wire sphere gizmo.
    /// </summary>
    private float _mineRange = 2f;

    private Explosion _currentExplosionState;
    private float _explosionTimer = 0;

    [SerializeField]
    private float _explosionAlertedLength = 0.5f;

    /// <summary>
    /// Seconds the hidden mine remains after the blast before destroying itself.
    /// </summary>
    private float _explosionExplodingLength = 2.0f;

    public LayerMask HittableLayers;

    // Use this for initialization
    void Start () {
        _transform = GetComponent<Transform>();

        SetMineSprite(_direction);
    }
    	
	// Update is called once per frame
	void Update () {

        ProcesMine();

        if(_currentExplosionState != Explosion.E_NONE)
        {
            ProcesExplosion();
        }
	}

    private void SetMineSprite(Direction direction, bool alert = false)
    {
        Quaternion rotation = _mineSpriteTransform.localRotation;

        Vector3 euler = rotation.eulerAngles;

        switch (direction)
        {
            case Direction.D_NORTH:
                // Each direction maps to a Z rotation in 90-degree steps counterclockwise from
                // east: 0 east, 90 north, 180 west, 270 south.
                euler.z = 90;
                break;
            case Direction.D_EAST:
                euler.z = 0;
                break;
            case Direction.D_SOUTH:
                euler.z = 270f;
                break;
            case Direction.D_WEST:
                euler.z = 180f;
                break;
            default:
                break;
        }

        rotation.eulerAngles = euler;

        _mineSpriteTransform.localRotation = rotation;


        Color color = Color.white;
        if (alert)
        {
            _mineSprite.sprite = _mineSpriteWallAlert;
            color = Color.red;
        }
        else
        {
            _mineSprite.sprite = _mineSpriteWall;
            color = Color.green;
        }

        // The beam is tinted green or red at quarter opacity through the material's _Color
        // property.
        color.a = 0.25f;

        _laserLineRenderer.material.SetColor("_Color", color);
    }

    private void ProcesMine()
    {
        Vector3 origin = _transform.position;
        Vector3 direction = Vector3.zero;

        switch (_direction)
        {
            case Direction.D_NORTH:
                direction = Vector3.forward;
                break;
            case Direction.D_EAST:
                direction = Vector3.right;
                break;
            case Direction.D_SOUTH:
                direction = Vector3.back;
                break;
            case Direction.D_WEST:
                direction = Vector3.left;
                break;
            default:
                break;
        }


        Ray ray = new Ray(origin, direction);

        // RaycastAll gives hits in no guaranteed order, so the loop below finds the nearest
        // itself.
        RaycastHit[] hits = Physics.RaycastAll(ray, _maxDistance, HittableLayers);

        // With no hit the beam runs its full length.
        Vector3 finalHitPosition = origin + direction * _maxDistance;

        float currentDistance = float.MaxValue;

        float minDistance = float.MaxValue;

        RaycastHit currentHit = new RaycastHit();

        foreach(RaycastHit hit in hits)
        {
            currentDistance = Vector3.Distance(origin, hit.point);

            // An invisible player is skipped, so the beam continues to whatever lies behind them.
            if (hit.transform.gameObject.layer != LayerMask.NameToLayer("Player") || PlayerController.Instance.IsVisible)
            {
                if (currentDistance < minDistance)
                {
                    currentHit = hit;
                    minDistance = currentDistance;
                    finalHitPosition = hit.point;
                }
            }
        }

        // With no qualifying hit, currentHit keeps a null transform, which the first test catches.
        if (currentHit.transform != null && currentHit.transform.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            PlayerController playerController = currentHit.transform.gameObject.GetComponent<PlayerController>();
            if (playerController.IsVisible)
            {
                // Only the first sighting arms the mine; later frames of contact don't restart the
                // countdown.
                if (_currentExplosionState == Explosion.E_NONE)
                {
                    SetMineSprite(_direction, true);
                    Alert();
                }
            }
        }

        Vector3 directionToTarget = (finalHitPosition - origin).normalized;

        _laserLineRenderer.SetPosition(0, origin);
        // The drawn end sits 0.2 units past the hit point along the beam, including when it runs
        // its full length.
        _laserLineRenderer.SetPosition(1, finalHitPosition + directionToTarget * 0.2f);
    }

    private void Alert()
    {
        _currentExplosionState = Explosion.E_ALERTED;
        _explosionTimer = 0;
    }

    private void Explode()
    {
        AudioManager.Instance.PlayClip(AudioManager.Instance.Explosion);
        CameraSHaker.Instance.SheakBreakBounce();
        _currentExplosionState = Explosion.E_EXPLODING;
        _explosionTimer = 0;

        _mineSprite.enabled = false;
        _laserLineRenderer.enabled = false;
        _mineParticleSystem.Emit(1);

        HUDController.Instance.FlashWhite();

        PlayerController playerController = PlayerController.Instance;

        Vector3 playerPosition = playerController.PlayerPosition;

        Vector3 minePosition = this.transform.position;

        float playerDistance = Vector3.Distance(playerPosition, minePosition);

        // The distance is measured in 3D from the mine: 1.9 kills, 2.0 does not.
        if (playerDistance < _mineRange)
        {
            playerController.KillPlayer();
        }

        // Each enemy in EnemyController.AllEnemies gets the same distance test against the mine's
        // position.
        List<EnemyController> enemies = EnemyController.AllEnemies;

        foreach(EnemyController enemy in enemies)
        {
            Vector3 enemyPosition = enemy.transform.position;

            float enemyDistance = Vector3.Distance(minePosition, enemyPosition);

            if(enemyDistance < _mineRange)
            {
                enemy.KillEnemy();
            }
        }
    }

    private void DisposeSelf()
    {
        Destroy(gameObject);
    }

    private void ProcesExplosion()
    {
        switch (_currentExplosionState)
        {
            case Explosion.E_NONE:
                break;
            case Explosion.E_ALERTED:
                // Example: with the default 0.5, the mine explodes on the first frame the timer
                // exceeds 0.5 seconds.
                _explosionTimer += Time.deltaTime;
                if(_explosionTimer > _explosionAlertedLength)
                {
                    Explode();
                }
                break;
            case Explosion.E_EXPLODING:
                _explosionTimer += Time.deltaTime;
                // The timer was reset to 0 in Explode, so this counts the two seconds after the
                // blast.
                if (_explosionTimer > _explosionExplodingLength)
                {
                    DisposeSelf();
                }
                break;
            default:
                break;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, _mineRange);
    }
}
