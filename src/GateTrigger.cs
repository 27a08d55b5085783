/*
 * Turns trigger contact into seen and lost notifications. While a visible player, or any collider
 * on the Enemies layer, stays inside the trigger, OnTriggerStay resets a timer and sends a seen
 * notification only on the first such contact. Update advances that timer, and once nothing has
 * reset it for more than timeToSetLost seconds, one lost notification goes out. Both notifications
 * carry PlayerController.Instance, whichever collider caused them.
 */
using UnityEngine;

public class GateTrigger : Notifier {

    private float timer = 0;

    private bool someoneIsNear = false;

    private float timeToSetLost = 0.2f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        ProcessTrigger();
	}

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            PlayerController script = other.gameObject.GetComponent<PlayerController>();
            if (script.IsVisible)
            {
                timer = 0;
                if (!someoneIsNear)
                {
                    someoneIsNear = true;
                    NotifyPlayerSeen(PlayerController.Instance);
                }
            }
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            timer = 0;
            if (!someoneIsNear)
            {
                someoneIsNear = true;
                NotifyPlayerSeen(PlayerController.Instance);
            }
        }
    }

    private void ProcessTrigger()
    {
        if (someoneIsNear)
        {
            timer += Time.deltaTime;
            if(timer > timeToSetLost)
            {
                NotifyPlayerLost(PlayerController.Instance);
                someoneIsNear = false;
            }
        }
    }

    /// <summary>
    /// Both visual overrides only call Notifier's empty hooks, so the gate shows no change of its
    /// own when it notifies.
    /// </summary>
    protected override void SetVisualsToPlayerInSight()
    {
        base.SetVisualsToPlayerInSight();
    }

    protected override void SetVisualsToPlayerOutOfSight()
    {
        base.SetVisualsToPlayerOutOfSight();
    }

}
