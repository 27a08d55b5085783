/*
 * An ActiveObject that rings for RingingTime when used. It sets the static IsRinging that enemies
 * read, starts sound particles and a looping alarm clip, and queues sprite swaps through
 * DelayedInvokeMarshal. A final queued action restores the sprite, sound and flag.
 */
using Assets.Scripts.Utilities;
using UnityEngine;

public class FireAlarm : ActiveObject
{
	public static bool IsRinging = false;
	public static FireAlarm Instance;
	public Sprite Idle, Ringing1, Ringing2;
	public float RingingTime;
	public float RingingSpeed;
	public SpriteRenderer render;
	public GameObject SoundParticles;

	private void Awake()
	{
		Instance = this;
		// IsRinging is static, so it is reset here whenever the alarm loads.
		IsRinging = false;
	}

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
		SoundParticles.GetComponent<ParticleSystem>().enableEmission = true;
		IsRinging = true;

		int currentstep = 0;
		// One step per RingingSpeed while the counter stays at or above 0. RingingTime 2 and
		// RingingSpeed 0.5 give 5 steps, with Ringing1 at 0, 0.5 … 2 and Ringing2 half a step
		// later. RingingSpeed must be positive for the loop to end.
		for (float elapsedtime = RingingTime; elapsedtime >= 0; elapsedtime -= RingingSpeed)
		{

			DelayedInvokeMarshal.Instance.Enqueue(() => { render.sprite = Ringing1; }, currentstep * RingingSpeed);
			DelayedInvokeMarshal.Instance.Enqueue(() => { render.sprite = Ringing2; }, currentstep * RingingSpeed + RingingSpeed * 0.5f);
			currentstep++;
		}
		AudioSource audio = AudioManager.Instance.PlayClip(AudioManager.Instance.FireAlarm, false);
		// The looping clip from PlayClip with autoDestroy false is destroyed here, at RingingTime
		// plus half a step.
		DelayedInvokeMarshal.Instance.Enqueue(() => { render.sprite = Idle; IsRinging = false; Destroy(audio); SoundParticles.SetActive(true); SoundParticles.GetComponent<ParticleSystem>().enableEmission = false; }, RingingTime + RingingSpeed * 0.5f);
	}

	public override void OnExit()
	{
		base.OnExit();
	}
}
