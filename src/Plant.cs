/*
 * A hiding spot: using it marks the player hidden and inaudible and sets SnapToPoint to the
 * plant's position. Walking out of the trigger clears IsHidden and SnapToPoint.
 */
using Assets.Scripts.Utilities;
using UnityEngine;

public class Plant : ActiveObject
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
		PlayerController.Instance.IsHidden = true;
		PlayerController.Instance.SnapToPoint = this.transform.position;
		PlayerController.Instance.IsAudible = false;
	}
	public override void OnExit()
	{
		base.OnExit();
		PlayerController.Instance.IsHidden = false;
		PlayerController.Instance.SnapToPoint = null;
	}
}
