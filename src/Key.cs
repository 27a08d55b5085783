using UnityEngine;

public class Key : ActiveObject
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		base.Update();
    }

	public override void OnActivate()
	{
		base.OnActivate();
		// Deactivating the object also stops its trigger and prompt from firing again.
		PlayerController.Instance.hasKey = true;
		gameObject.SetActive(false);
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
