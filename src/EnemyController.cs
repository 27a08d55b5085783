/*
 * Drives a guard with a per-frame state machine. It walks Path's child points on patrol and
 * switches to SeesPlayer or HearsPlayer from raycast vision or hearing checks. While alerted it
 * shoots at the player on a timer; after losing contact it searches near the last known position,
 * then resumes patrol. OnSetState resets the state timer and runs each state's entry actions. The
 * fire alarm's static IsRinging changes hearing, shooting and facing.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
	/// <summary>
	/// Shared by every enemy; it is emptied in Awake and refilled as each enemy adds itself in
	/// Start.
	/// </summary>
	private static List<EnemyController> _allEnemies = new List<EnemyController>();
	public static List<EnemyController> AllEnemies { get { return _allEnemies; } }

	private NavMeshAgent agent;
	public GameObject Path;
	private List<Transform> pathPoints = new List<Transform>();
	private int pathPointID = 0;
	private Vector3 target;
	public float ShootingDelay = 0.5f;
	private float timeToShoot = 0f;
	public float BulletSpeed = 4.5f;
	public GameObject Bullet;
	GameObject player;
	PlayerController playerController;

	public float VisionRange = 4f;
	public float HearingRange = 8f;
	public float SeekingTime = 3f;

	/// <summary>
	/// Last agent velocity above 0.05, kept while the agent stands still; it serves as the facing
	/// for the vision cone.
	/// </summary>
	private Vector3 LastDirection = new Vector3();

	public EnemyState CurrentState = EnemyState.Patrol;
	private float timeElapsedInCurrentState = 0;
	public TextMesh DebugMesh;
	public LayerMask VisibilityLayers;

	/// <summary>
	/// Where a search begins. It is updated every frame while the player is seen, and set to the
	/// player or the ringing alarm on entering HearsPlayer.
	/// </summary>
	private Vector3 lastKnowPlayerPosition;

	public Animator EnemyAnimator;

	public int StartPointID = 1;

	public GameObject ExclamationMark;
	public GameObject QuestionMark;

	/// <summary>
	/// Seconds during which SeesPlayer returns true without a raycast. It is set to 0.75 on each
	/// sighting and counted down every frame, going negative.
	/// </summary>
	private float seeingAfterglow = -1;

	void Awake()
	{
		if (_allEnemies == null)
		{
			_allEnemies = new List<EnemyController>();
		}
		else
		{
			_allEnemies.Clear();
		}
	}

	// Use this for initialization
	void Start()
	{
		_allEnemies.Add(this);
		agent = GetComponent<NavMeshAgent>();
		// Facing is shown by flipping the sprite's scale in UpdateAnimator instead of rotating the
		// body.
		agent.updateRotation = false;
		timeToShoot = ShootingDelay;
		// GetComponentsInChildren includes Path's own transform first, which RemoveAt(0) drops so
		// only the child points remain.
		pathPoints = Path.GetComponentsInChildren<Transform>().ToList();
		pathPoints.RemoveAt(0);
		target = pathPoints[0].position;
		target.y = transform.position.y;
		agent.SetDestination(target);
		player = GameObject.Find("Player");
		playerController = player.GetComponent<PlayerController>();
		// The first destination is point 0, but the index then jumps to StartPointID. With
		// StartPointID 1, the next point taken is 2, wrapped by the point count.
		pathPointID = StartPointID;
	}

	// Update is called once per frame
	void Update()
	{
		seeingAfterglow -= Time.deltaTime;
		timeElapsedInCurrentState += Time.deltaTime;
		TimeSinceLastTargetChange += Time.deltaTime;
		UpdateAnimator();
		DebugMesh.text = string.Empty;
		// A random horizontal unit offset, so an aimed shot misses by 1 unit when the player is
		// seen and by 4 when the player is only heard.
		var shootingTarget = Random.insideUnitSphere;
		shootingTarget.y = 0;
		shootingTarget.Normalize();
		if (agent.velocity.magnitude > 0.05f)
		{
			LastDirection = agent.velocity;
		}
		switch (CurrentState)
		{
			case EnemyState.Patrol:
				if (HasReachedTarget()) agent.SetDestination(GetNextPathPoint());
				if (SeesPlayer())
				{
					OnSetState(EnemyState.SeesPlayer);
				}
				else if (HearsPlayer())
				{
					OnSetState(EnemyState.HearsPlayer);
				}
				break;
			case EnemyState.SeesPlayer:
				if (!SeesPlayer())
				{
					OnSetState(EnemyState.HasJustLostTrackOfPlayer);
				}
				else
				{
					lastKnowPlayerPosition = player.transform.position;
					RandomizeShooting();
					// The timer runs only while this state holds, and it is reset even when Shoot
					// declines to fire.
					timeToShoot -= Time.deltaTime;
					if (timeToShoot <= 0)
					{
						Shoot(player.transform.position + shootingTarget);
						timeToShoot = ShootingDelay;
					}
				}
				break;
			case EnemyState.HearsPlayer:
				RandomizeShooting();
				if (!HearsPlayer())
				{
					OnSetState(EnemyState.HasJustLostTrackOfPlayer);
				}
				else if (SeesPlayer())
				{
					OnSetState(EnemyState.SeesPlayer);
				}
				else
				{
					timeToShoot -= Time.deltaTime;
					if (timeToShoot <= 0)
					{
						Shoot(player.transform.position + shootingTarget * 4);
						timeToShoot = ShootingDelay;
					}
				}
				break;
			case EnemyState.HasJustLostTrackOfPlayer:
				// After 1.5 s of searching, each time the agent nearly stops it picks a new random
				// point within 1 unit. After SeekingTime (3 s by default) with no contact, it
				// returns to patrol.
				if (timeElapsedInCurrentState > 1.5f)
				{
					if (agent.velocity.magnitude < 0.25f)
					{
						target = GetRandomPointInProximity(1);
						agent.SetDestination(target);
						TimeSinceLastTargetChange = 0;
					}
				}

				if (SeesPlayer())
				{
					OnSetState(EnemyState.SeesPlayer);
				}
				else if (HearsPlayer())
				{
					OnSetState(EnemyState.HearsPlayer);
				}
				else if (timeElapsedInCurrentState > SeekingTime)
				{
					OnSetState(EnemyState.Patrol);
				}
				break;
			case EnemyState.Dead:
				break;
		}
	}

	private float TimeSinceLastTargetChange = 0;

	private void RandomizeShooting()
	{
		// About one call in five shifts the timer by up to 0.3 s either way, so the gap between
		// shots varies around ShootingDelay.
		if (UnityEngine.Random.Range(0f, 1f) > 0.8f)
		{
			timeToShoot += UnityEngine.Random.Range(-0.3f, 0.3f);
		}
	}

	private void OnSetState(EnemyState newState)
	{
		CurrentState = newState;
		timeElapsedInCurrentState = 0;

		if (CurrentState == EnemyState.HasJustLostTrackOfPlayer)
		{
			// The search first walks to where the player was last seen or heard.
			agent.SetDestination(lastKnowPlayerPosition);
			target = lastKnowPlayerPosition;
		}

		if (CurrentState == EnemyState.Patrol)
		{
			agent.SetDestination(GetNextPathPoint());
		}
		if (CurrentState == EnemyState.SeesPlayer)
		{
			AudioManager.Instance.PlayClip(AudioManager.Instance.EnemySighted);
			// Aims the agent 0.5 units along its current heading, so it nearly halts; Shoot
			// refuses to fire above speed 1.5.
			agent.SetDestination(transform.position + agent.velocity.normalized * 0.5f);
			ExclamationMark.SetActive(true);
			if (QuestionMark.activeSelf)
			{
				QuestionMark.SetActive(false);
			}
			// Queues hiding the mark with a delay of 1 through DelayedInvokeMarshal.
			DelayedInvokeMarshal.Instance.Enqueue(() => { ExclamationMark.SetActive(false); }, 1);
		}
		if (CurrentState == EnemyState.HearsPlayer)
		{
			AudioManager.Instance.PlayClip(AudioManager.Instance.EnemyAlarmed);
			var shootingTarget = Random.insideUnitSphere;
			shootingTarget.y = 0;
			shootingTarget.Normalize();
			QuestionMark.SetActive(true);
			DelayedInvokeMarshal.Instance.Enqueue(() => { QuestionMark.SetActive(false); }, 1);

			// A ringing alarm draws heard enemies to within 0.5 of it; otherwise they go to within
			// 2 of the player. Where they heard it is where they search once contact ends.
			if (FireAlarm.IsRinging)
			{
				lastKnowPlayerPosition = FireAlarm.Instance.transform.position;
				agent.SetDestination(FireAlarm.Instance.transform.position + shootingTarget * 0.5f);
			}
			else
			{
				lastKnowPlayerPosition = player.transform.position;
				agent.SetDestination(player.transform.position + shootingTarget * 2);
			}
		}
		// Dead keeps the object but disables its collider, stops the agent and zeroes the body's
		// velocity. Update then only refreshes the animator.
		if (newState == EnemyState.Dead)
		{
			var collider = GetComponent<Collider>();
			collider.enabled = false;
			agent.Stop();
			EnemyAnimator.SetBool("Alive", false);
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}

	private Vector3 GetRandomPointInProximity(float range)
	{
		Vector3 point = transform.position;
		point += Random.insideUnitSphere * range;
		point.y = transform.position.y;
		// Also overwrites target, so HasReachedTarget measures against the new point.
		target = point;
		return point;
	}
	private bool HasReachedTarget()
	{
		// target's y is set to the enemy's own height, so only horizontal distance counts; within
		// 0.5 counts as arrived.
		if (Vector3.Distance(transform.position, target) < 0.5f)
		{
			return true;
		}
		return false;
	}
	private Vector3 GetNextPathPoint()
	{
		// Example: with 4 points and pathPointID 3, the index becomes 4 % 4 = 0, looping back to
		// the first point.
		pathPointID = (++pathPointID) % pathPoints.Count;
		target = pathPoints[pathPointID].position;
		target.y = transform.position.y;
		return target;
	}
	private void Shoot(Vector3 target)
	{
		// No shot while moving faster than 1.5 or while the alarm rings.
		if(agent.velocity.magnitude > 1.5f || FireAlarm.IsRinging)
		{
			return;
		}

		GameObject projectile = Instantiate(Bullet, EnemyAnimator.transform.position, Quaternion.Euler(60, 0, 0)) as GameObject;
		Bullet bulletScript = projectile.GetComponent<Bullet>();
		// The bullet flies from the enemy's position toward the aim point at BulletSpeed units per
		// second, though it spawns at the animator's position.
		bulletScript._velocity = (target - transform.position).normalized * BulletSpeed;
		var audioTarget = UnityEngine.Random.value > 0.5 ? AudioManager.Instance.Shot1 : AudioManager.Instance.Shot2;
		AudioManager.Instance.PlayClip(audioTarget);
		EnemyAnimator.SetFloat("Shooting", 1);
		DelayedInvokeMarshal.Instance.Enqueue(() => { EnemyAnimator.SetFloat("Shooting", 0); }, 0.1f);
	}

	private bool SeesPlayer()
	{
		// Range is checked before the afterglow, so stepping beyond VisionRange ends sight at
		// once.
		if (Vector3.Distance(transform.position, player.transform.position) > VisionRange)
		{
			return false;
		}

		if (seeingAfterglow > 0)
		{
			return true;
		}

		RaycastHit hit;
		Physics.Raycast(transform.position, (player.transform.position - transform.position).normalized, out hit, VisionRange, VisibilityLayers);
		// Only the first collider hit on VisibilityLayers counts, so anything between the enemy
		// and the player blocks sight.
		if (hit.collider == null) return false;
		if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Player") && playerController.IsVisible)
		{
			var angle = Vector3.Angle(LastDirection, (player.transform.position - transform.position).normalized);
			// During Patrol and the search, sight covers only 90 degrees either side of
			// LastDirection, so a player straight behind (180) goes unseen. Once the enemy is
			// alerted, any direction counts.
			if(angle < 90 || (CurrentState != EnemyState.Patrol && CurrentState != EnemyState.HasJustLostTrackOfPlayer))
			{
				seeingAfterglow = 0.75f;
				return true;
			}
			return false;
		}
		else
		{
			return false;
		}
	}

	private bool HearsPlayer()
	{
		// A ringing alarm is heard at twice HearingRange, which is 16 units by default.
		if(FireAlarm.IsRinging && Vector3.Distance(transform.position, FireAlarm.Instance.transform.position) < HearingRange * 2)
		{
			return true;
		}
		if (Vector3.Distance(transform.position, player.transform.position) < HearingRange)
		{
			// The player is heard only when within range, not visible, and audible.
			if(!playerController.IsVisible && playerController.IsAudible)
			{
				return true;
			}
		}
		return false;
	}

	private void UpdateAnimator()
	{
		EnemyAnimator.SetFloat("Speed", agent.velocity.magnitude);
		// Direction is the negative unsigned angle from +Z, ranging from 0 to -180.
		EnemyAnimator.SetFloat("Direction", Vector3.Angle(new Vector3(0, 0, 1), agent.velocity)*-1);

		//FLIP HORIZONTALE
		if ((CurrentState == EnemyState.HearsPlayer && !FireAlarm.IsRinging) || CurrentState == EnemyState.SeesPlayer)
		{
			// The y of the cross product with +Z equals the direction's x. A player at positive x
			// therefore gives scale 1, and one at negative x the mirrored scale -1.
			if (Vector3.Angle(new Vector3(0, 0, 1), (player.transform.position - transform.position).normalized) * Mathf.Sign(Vector3.Cross(new Vector3(0, 0, 1), (player.transform.position - transform.position).normalized).y) > 0)
			{
				EnemyAnimator.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				EnemyAnimator.transform.localScale = new Vector3(-1, 1, 1);
			}
			EnemyAnimator.SetBool("Alerted", true);
			EnemyAnimator.SetFloat("Direction", Vector3.Angle(new Vector3(0, 0, 1), (player.transform.position - transform.position).normalized) * -1);
		}
		else
		{
			// A stop or a heading straight along +Z keeps the last facing.
			float facing = Vector3.Angle(new Vector3(0, 0, 1), agent.velocity) * Mathf.Sign(Vector3.Cross(new Vector3(0, 0, 1), agent.velocity).y);
			if (facing > 0)
			{
				EnemyAnimator.transform.localScale = new Vector3(1, 1, 1);
			}
			else if (facing < 0)
			{
				EnemyAnimator.transform.localScale = new Vector3(-1, 1, 1);
			}
			EnemyAnimator.SetBool("Alerted", false);
		}

		// Animation nearly freezes while the enemy stands still during a search.
		if (agent.velocity.magnitude < 0.05f && CurrentState == EnemyState.HasJustLostTrackOfPlayer)
		{
			EnemyAnimator.speed = 0.01f;
		}
		else
		{
			EnemyAnimator.speed = 1;
		}
	}

	/// <summary>
	/// Public entry to the Dead state.
	/// </summary>
	public void KillEnemy()
	{
		OnSetState(EnemyState.Dead);
	}
}
