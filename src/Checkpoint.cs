using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    /// <summary>
    /// -1 until set per checkpoint in the Inspector.
    /// </summary>
    public int checkpointId = -1;

    // Use this for initialization
    void Start()
    {
        // Registers in Start, so GameManager.Instance must already be assigned during Awake.
        GameManager.Instance.allCheckpoints.Add(this);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            GameManager.Instance.SetCheckpoint(this);
        }
    }
}
