/*
 * Base for objects that detect the player. NotifyPlayerSeen and NotifyPlayerLost first run the
 * subclass's visual hook and then pass the player to each non-null Reciver in the inspector-filled
 * NotifyList.
 */
using UnityEngine;

public abstract class Notifier : MonoBehaviour {

    [SerializeField]
    protected Reciver[] NotifyList;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void NotifyPlayerSeen(PlayerController playerController)
    {
        SetVisualsToPlayerInSight();

        // Null slots are skipped, so an empty inspector entry doesn't stop the remaining receivers
        // from being notified.
        foreach (var receiver in NotifyList)
        {
            if(receiver != null)
                receiver.NotifyOnPlayerSeen(playerController);
        }
    }

    protected virtual void SetVisualsToPlayerInSight()
    { }

    public void NotifyPlayerLost(PlayerController playerController)
    {
        SetVisualsToPlayerOutOfSight();

        foreach(var receiver in NotifyList)
        {
            if (receiver != null)
                receiver.NotifyOnPlayerLost(playerController);
        }
    }

    protected virtual void SetVisualsToPlayerOutOfSight()
    { }


}
