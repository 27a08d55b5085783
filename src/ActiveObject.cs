/*
 * Base class for objects the player uses by standing inside the trigger and pressing Space.
 * Trigger enter and exit on the Player layer show or hide Notification and set PlayerInProximity.
 * Update then calls the virtual OnActivate, which subclasses override along with OnExit.
 */
using UnityEngine;

public class ActiveObject : MonoBehaviour

{
	public GameObject Notification;
	public bool PlayerInProximity = false;

	// Use this for initialization
	public void Start()
	{

	}

	// Update is called once per frame
	public void Update()
	{
		// A subclass that declares its own Update must call base.Update, or Space never reaches
		// OnActivate.
		if (!GameManager.Instance.Paused && PlayerInProximity && Input.GetKeyDown(KeyCode.Space))
		{
			Notification.SetActive(false);
			OnActivate();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			Notification.SetActive(true);
			PlayerInProximity = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			Notification.SetActive(false);
			PlayerInProximity = false;
			OnExit();
		}
	}

	public virtual void OnActivate()
	{
	}

	public virtual void OnExit()
	{
	}
}
