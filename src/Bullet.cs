/*
 * Moves a projectile in a straight line at _velocity, which its spawner sets. It destroys itself
 * on its first collision, and first kills the player if the hit object is on the Player layer.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	private Transform _transform;
	[HideInInspector]
	public Vector3 _velocity = Vector3.zero;

	private void Start()
	{
		_transform = GetComponent<Transform>();
	}

	// Update is called once per frame
	private void FixedUpdate()
	{
		ProcessMovement();
	}
	private void ProcessMovement()
	{
		if (_velocity != Vector3.zero)
		{
			Vector3 interPos = transform.position;

			// Inside FixedUpdate, Time.deltaTime is the fixed step, so a velocity of 4.5 moves the
			// bullet 4.5 units per second.
			interPos += _velocity * Time.deltaTime;

			transform.position = interPos;
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			PlayerController playerController = collision.gameObject.GetComponent<PlayerController>();
			playerController.KillPlayer();
		}

		Destroy(gameObject);
	}
}
