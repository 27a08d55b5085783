/*
 * Door made of two wings that slide between open and closed local positions, driven by the
 * player-visibility notifications it receives as a Reciver. defaultOpen sets each gate's default
 * state. Seeing the player flips the gate to the other state, though key-locked gates open only if
 * the player has the key. Losing the player restores the default when resetOnPlayerLost is set,
 * and a reset always restores it. SetGateOpen and SetGateClosed either start a timed slide that
 * ProcessGate advances every frame or, when instant, jump straight to the end.
 */
using UnityEngine;

public class Gate : Reciver
{
	[SerializeField]
	private Transform _firstWingTransform;
	[SerializeField]
	private Transform _secondWingTransform;

	/// <summary>
	/// Runs from 0 (open) to _gateTransitionTime (closed). Closing counts it up and opening counts
	/// it down, so reversing mid-slide continues from the wings' current place.
	/// </summary>
	private float _gateTransitionTimer = 0;

	public bool requireKey = false;

	[Header("GizmoParameters")]
	[SerializeField]
	Color GizmoColor = new Color(1,1,1,0.5f);
	[SerializeField]
	Vector3 GizmoSize = new Vector3(1.5f,3,1f);
	[Header("GateParameters")]
	public bool defaultOpen = true;
	public bool resetOnPlayerLost = true;

	[SerializeField]
	private Vector3 _firstWingClosed = new Vector3(-0.35f,0,0);
	[SerializeField]
	private Vector3 _firstWingOpen = new Vector3(0.25f,0,0);

	[SerializeField]
	private Vector3 _secondWingClosed = new Vector3(-0.35f,0,0);
	[SerializeField]
	private Vector3 _secondWingOpen = new Vector3(-0.25f,0,0);

	[SerializeField]
	private float _gateTransitionTime = 0.5f;


	private enum GateState
	{
		GS_OPEN, GS_OPEN_TO_CLOSE, GS_CLOSED, GS_CLOSE_TO_OPEN
	}

	private GateState _currentGateState = GateState.GS_CLOSED;

	void Start ()
	{
		if(defaultOpen)
		{
			_currentGateState = GateState.GS_OPEN;
			SetGateOpen(true);
		}
		else
		{
			_currentGateState = GateState.GS_CLOSED;
			SetGateClosed(true);
		}
	}

	void Update ()
	{
		ProcessGate();
	}

	#region DEBUG
	void OnDrawGizmos() 
	{
	
		// Set the declared color to gizmos
		Color color = Color.white;
		// White marks gates that reset when the player is lost. Otherwise green means default open
		// and red means default closed.
		if(resetOnPlayerLost)
		{
			color = Color.white;
		}
		else if(defaultOpen)
		{
			color = Color.green;
		}
		else
		{
			color = Color.red;
		}
		color.a = 0.5f;
		Gizmos.color = color;
		
		// Draw a half-transparent cube with height which I have defined;
		Gizmos.DrawCube(this.transform.position,GizmoSize); 
		
	}
	#endregion

	public override void NotifyOnPlayerSeen(PlayerController playerController) 
	{
		// A default-open gate closes on sight. A default-closed gate opens, but when requireKey is
		// set it opens only while the player holds the key.
		if(defaultOpen)
		{
			if(_currentGateState != GateState.GS_CLOSED)
			{

				SetGateClosed();
			}
		}
		else
		{
			if(_currentGateState != GateState.GS_OPEN)
			{
				if(requireKey)
				{
					if(PlayerController.Instance.hasKey)
					{
						SetGateOpen();
					}
				}
				else
				{
					SetGateOpen();
				}
			}
		}
	}

	public override void NotifyOnPlayerLost(PlayerController playerController) 
	{
		// reset state to default
		if(resetOnPlayerLost)
		{
			if(defaultOpen)
			{
				if(_currentGateState != GateState.GS_OPEN)
				{
					SetGateOpen();
				}
			}
			else
			{
				if(_currentGateState != GateState.GS_CLOSED)
				{
					SetGateClosed();
				}
			}
		}
	} 

	/// <summary>
	/// Unlike the lost case, this ignores resetOnPlayerLost and the current state, so it also
	/// restarts a slide toward the default and replays the door sound.
	/// </summary>
	public override void NotifyReset(PlayerController playerController) 
	{
		if(defaultOpen)
		{
			SetGateOpen();
		}
		else
		{
			SetGateClosed();
		}

	} 

	void ProcessGate()
	{
		switch (_currentGateState)
		{
		case GateState.GS_OPEN:
				break;
		case GateState.GS_OPEN_TO_CLOSE:
				_gateTransitionTimer += Time.deltaTime;
				if(_gateTransitionTimer < _gateTransitionTime)
				{
					// With the default 0.5 s, a timer of 0.25 gives progress 0.5, which puts each
					// wing halfway between its open and closed positions.
					float progress = _gateTransitionTimer / _gateTransitionTime;

					_firstWingTransform.localPosition = Vector3.Lerp(_firstWingOpen, _firstWingClosed, progress);
					_secondWingTransform.localPosition = Vector3.Lerp(_secondWingOpen, _secondWingClosed, progress);
				}
				else
				{
					_firstWingTransform.localPosition = _firstWingClosed;
					_secondWingTransform.localPosition = _secondWingClosed;

					_currentGateState = GateState.GS_CLOSED;

					// Drops the overshoot so that a later opening counts down from the full time.
					_gateTransitionTimer = _gateTransitionTime;
				}
				break;
		case GateState.GS_CLOSED:
				break;
		case GateState.GS_CLOSE_TO_OPEN:
				_gateTransitionTimer -= Time.deltaTime;
				if(_gateTransitionTimer > 0)
				{
					// Progress falls from 1 toward 0 here, so the same Lerp from open to closed
					// now moves the wings toward open.
					float progress = _gateTransitionTimer / _gateTransitionTime;
					//idk why inverding the open close things, but it breeks the transition

					_firstWingTransform.localPosition = Vector3.Lerp(_firstWingOpen, _firstWingClosed, progress);
					_secondWingTransform.localPosition = Vector3.Lerp(_secondWingOpen, _secondWingClosed, progress);
				}
				else
				{
					_firstWingTransform.localPosition = _firstWingOpen;
					_secondWingTransform.localPosition = _secondWingOpen;
					_currentGateState = GateState.GS_OPEN;

					_gateTransitionTimer = 0;
				}
				break;
		}
	}

	private void SetGateOpen(bool instant = false)
	{
		// The door sound plays on every call, including the instant one made from Start.
		AudioManager.Instance.PlayClip(AudioManager.Instance.Door, true);
		if(instant)
		{
			_firstWingTransform.localPosition = _firstWingOpen;
			_secondWingTransform.localPosition = _secondWingOpen;
			_currentGateState = GateState.GS_OPEN;
			_gateTransitionTimer = 0;
		}
		else
		{
			_currentGateState = GateState.GS_CLOSE_TO_OPEN;
		}
	}

	private void SetGateClosed(bool instant = false)
	{
		AudioManager.Instance.PlayClip(AudioManager.Instance.Door, true);
		if(instant)
		{
			_firstWingTransform.localPosition = _firstWingClosed;
			_secondWingTransform.localPosition = _secondWingClosed;
			_currentGateState = GateState.GS_CLOSED;
			_gateTransitionTimer = _gateTransitionTime;
		}
		else
		{
			_currentGateState = GateState.GS_OPEN_TO_CLOSE;
		}
	}
}
