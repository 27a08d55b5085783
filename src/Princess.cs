using UnityEngine;

public class Princess : ActiveObject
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
		// Pressing Space beside the princess ends the level as a win.
		GameManager.Instance.WinGame();
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
