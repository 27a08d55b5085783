/*
 * Pins this object's world rotation to a 60-degree tilt about X every frame.
 */
using UnityEngine;

public class KeepRotation : MonoBehaviour
{

	void Start ()
	{
	
	}
	
	
	void Update ()
	{
		transform.eulerAngles = new Vector3(60,0,0);
	}
}
