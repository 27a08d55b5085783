using UnityEngine;

/// <summary>
/// Receiver base. Every handler defaults to doing nothing, so subclasses override only what they
/// use.
/// </summary>
public abstract class Reciver : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public virtual void NotifyOnPlayerSeen(PlayerController playerController)
    { }

    public virtual void NotifyOnPlayerLost(PlayerController playerController)
    { }

    public virtual void NotifyReset(PlayerController playerController)
    { }
}
