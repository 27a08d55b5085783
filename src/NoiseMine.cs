/*
 * Proximity mine that arms when the player comes close while not visible, then explodes and
 * removes itself. Update first checks distance, then advances a three-state machine. In the
 * alerted state it shows the alert sprite for _explosionAlertedLength seconds. On exploding it
 * kills the player and every listed enemy within _mineRange, hides its sprite, and is destroyed
 * after _explosionExplodingLength seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoiseMine : MonoBehaviour
{
	private enum Explosion
	{
		E_NONE, E_ALERTED, E_EXPLODING
	}

	[SerializeField]
	private SpriteRenderer _spriteRenderer;
	[SerializeField]
	private ParticleSystem _particleSystem;

	private Transform _transform;


	private Explosion _currentExplosionState;
	private float _explosionTimer;

	// sprites
	[SerializeField]
	[Header("MineSprites")][Space(10)]
	private Sprite _mineSprite;
	[SerializeField]
	private Sprite _mineSpriteAlerted;




	// ranges
	private float _noiseRange = 1.75f;
	/// <summary>
	/// The kill radius of 2.0 is wider than the 1.75 trigger radius, so a player who sets the mine
	/// off must get more than 0.25 farther away within the half-second alert to survive.
	/// </summary>
	private float _mineRange = 2.0f;

	// explosion 
	[SerializeField]
	private float _explosionAlertedLength = 0.5f; // tiiming for mine blink~
	private float _explosionExplodingLength = 2;

	void Start ()
	{
		_transform = this.GetComponent<Transform>();
		SetMineSprite(false);
	}
	
	
	void Update ()
	{
		ProcesProximity();
		ProcesExplosion();
	}

	void ProcesProximity()
	{
		
		PlayerController player = PlayerController.Instance;
		
		if(!player.IsVisible) // if i see the player i will die for sure so ignore that
		{

			Vector3 myPosition = _transform.position;
			Vector3 playerPosition = player.PlayerPosition;
			
			// destination vector
			Vector3 vestor = playerPosition - myPosition;
			// destination vector normalized
			Vector3 normalizedVector = vestor.normalized;
			if(vestor.magnitude < _noiseRange)
			{

				Ray ray = new Ray(myPosition, normalizedVector );
				RaycastHit rayCastHit ;
				if(Physics.Raycast(ray, out rayCastHit))
				{
				}
				
				if(rayCastHit.transform != null && rayCastHit.transform.gameObject.layer != LayerMask.NameToLayer("Player"))
				{
				}


				// ExplosionTimer
				if(_currentExplosionState == Explosion.E_NONE )
				{
					Alert();
				}
			}
		}
	}

	void Alert()
	{
		_currentExplosionState = Explosion.E_ALERTED;
		_explosionTimer = 0;
		
		SetMineSprite(true);
	}

	void Explode()
	{
		AudioManager.Instance.PlayClip(AudioManager.Instance.Explosion, true);
		CameraSHaker.Instance.SheakBreakBounce();
		
		
		_currentExplosionState = Explosion.E_EXPLODING;
		_explosionTimer = 0;
		
		// hide mine sprite - the mine has exploded
		_spriteRenderer.enabled = false;


		_particleSystem.Emit(1);

		HUDController.Instance.FlashWhite();





		PlayerController player = PlayerController.Instance;

		Vector3 playerPosition = player.PlayerPosition;
		Vector3 mineposition = transform.position;
		// Distances are measured at the moment of the blast, not when the mine was alerted.
		float playerDistanceFromMine = Vector3.Distance(playerPosition, mineposition);

		// player
		if(playerDistanceFromMine < _mineRange)
		{

			player.KillPlayer();
		}

		List<EnemyController> enemies = EnemyController.AllEnemies;
		foreach(EnemyController iEnemy in enemies)
		{
			Vector3 pos = iEnemy.transform.position;
			float distance = Vector3.Distance(mineposition, pos);
			
			if(distance < _mineRange)
			{
				iEnemy.KillEnemy();
			}
		}
		

	}

	private void SetMineSprite(bool alerted = false)
	{
		if(alerted)
		{
			_spriteRenderer.sprite = _mineSpriteAlerted;
			
		}
		else
		{
			_spriteRenderer.sprite = _mineSprite;
		}
	}

	private void DisposeSelf()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Alert and Explode reset the timer to 0. With the defaults, the mine blows just after 0.5 s
	/// of alert and is destroyed just after 2 s from the blast.
	/// </summary>
	void ProcesExplosion()
	{
		switch (_currentExplosionState)
		{
		case Explosion.E_NONE:
				break;
				
		case Explosion.E_ALERTED:
				_explosionTimer += Time.deltaTime;
				
				if(_explosionTimer > _explosionAlertedLength)
				{
					Explode();
				}
				
				break;
				
				
		case Explosion.E_EXPLODING:
				_explosionTimer += Time.deltaTime;
				
				if(_explosionTimer > _explosionExplodingLength)
				{
					DisposeSelf();
				}
				break;

		}
	}

	#region DEBUG
	void OnDrawGizmos() 
	{ 
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, _noiseRange); // noise range

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, _mineRange); // explosion range
	}
	#endregion
}
