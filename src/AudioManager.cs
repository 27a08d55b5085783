/*
 * Plays looping music and one-off sound effects through the global Instance set in Awake. Every
 * sound gets a fresh AudioSource added to this GameObject.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance;

	public AudioClip CameraSpotted;
	public AudioClip Door;
	public AudioClip EnemyAlarmed;
	public AudioClip EnemySighted;
	public AudioClip Explosion;
	public AudioClip FireAlarm;
	public AudioClip Hit;
	public AudioClip ShotTurret;
	public AudioClip Shot1;
	public AudioClip Shot2;
	public AudioClip Music;

	private AudioSource audioSourceMusic;

	private void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		audioSourceMusic = gameObject.AddComponent<AudioSource>();
		audioSourceMusic.clip = Music;
		audioSourceMusic.Play();
		audioSourceMusic.loop = true;
	}

	// Update is called once per frame
	void Update()
	{
		// Rechecked every frame: music plays at 0.5 while the state is GS_GAME and at full volume
		// in any other state.
		if (GameManager.Instance._currentGameState == GameManager.GameState.GS_GAME)
		{
			audioSourceMusic.volume = 0.5f;
		}
		else
		{
			audioSourceMusic.volume = 1f;
		}
	}

	/// <summary>
	/// Each call adds a new AudioSource. With autoDestroy it is removed after clip.length seconds;
	/// otherwise it loops and the caller must Destroy it, as FireAlarm does.
	/// </summary>
	public AudioSource PlayClip(AudioClip clip, bool autoDestroy = true)
	{
		AudioSource audio = gameObject.AddComponent<AudioSource>();
		audio.clip = clip;
		audio.Play();
		if (autoDestroy)
		{
			Destroy(audio, clip.length);
		}
		if(!autoDestroy)
		{
			audio.loop = true;
		}
		return audio;
	}
}
