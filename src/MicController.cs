/*
 * Records the first microphone into a looping clip and, each frame, measures the peak level of the
 * latest 128 samples. It exposes a 3-frame moving average through the static VolumeValue and keeps
 * a slower leaky level in AverageVolumeFromLastTwoSeconds. Both values are written to text labels.
 */
using UnityEngine;

public class MicController : MonoBehaviour
{
	private const int getAvarageFromLastAmount = 3;

	public float AverageVolumeFromLastTwoSeconds;

	private AudioClip clip;
	private float[] waveData ;
	private float lastMicVolume ;

	[SerializeField]
	public TextMesh MicVolumeLabel;
	[SerializeField]
	public TextMesh MicVolumeLabelAverage3;

	private string device;

	// Singleton
	private static MicController _instance = null;

	private float _volumeValue;


	private int dec = 128;

	float[] _previousVolumeValues = new float[getAvarageFromLastAmount];
	
	/// <summary>
	/// Gives 0 when no instance exists, and holding C forces the full value 1.
	/// </summary>
	public static float VolumeValue
	{
		get{ 
			float toReturn = 0;
			if(_instance != null)
			{
				toReturn = _instance._volumeValue;

				if(Input.GetKey(KeyCode.C))
				{
					toReturn = 1;
				}
			}
			else
			{
				toReturn = 0;
			}
			return toReturn;
		}
	}

	void Awake ()
	{
		_instance = this;
	}
	
	void Start ()
	{
		//get microphone name for device
		if (device == null)
		{
			device = Microphone.devices[0];
		}
		
		
		// Start recording to audioclip from the mic
		clip = Microphone.Start(device, true, 999, 44100);

		dec = 128;
		waveData = new float[dec];
	}

	
	void Update ()
	{
		AudioUpdate();
	}

	void AudioUpdate()
	{
		// Reads the window that ends one sample before the write position. The result is also
		// negative for the first 129 samples after recording starts or after the loop wraps, so
		// those frames keep the previous levels.
		int micPosition = Microphone.GetPosition(null) - (dec + 1); // null means the first microphone
		
		if (micPosition < 0) // -1 is returned when microphone is not recording, so just returning for now.
		{
			Debug.Log("nope");
			return;
		}
		
		clip.GetData(waveData, micPosition);
		// Getting a peak on the last 128 samples
		float levelMax = 0;
		for (int i = 0; i < dec; ++ i) {
			// Squaring and then taking the root gives the largest absolute sample, e.g. samples
			// -0.3 and 0.2 give 0.3.
			float wavePeak = waveData[i] * waveData[i];
			if (levelMax < wavePeak) {
				levelMax = wavePeak;
			}
		}
		lastMicVolume = Mathf.Sqrt(levelMax );

		_volumeValue = 0;
		int arrayCount = getAvarageFromLastAmount;
		// Shifts the history left and appends the new peak, e.g. older entries 0.1 and 0.2 with a
		// new peak of 0.3 average to 0.2.
		for (int i = 0; i < arrayCount - 1; i++)
		{
			_previousVolumeValues[i] = _previousVolumeValues[i+1];
		}
		_previousVolumeValues[arrayCount - 1] = lastMicVolume;

		for (int i = 0; i <arrayCount; i++)
		{
			_volumeValue += _previousVolumeValues[i];
		}
		_volumeValue /= arrayCount;




		MicVolumeLabelAverage3.text = "Last3Average: " + _volumeValue.ToString();

		// Drains 1 per second and fills at twice the peak per second, so it rises only while the
		// peak stays above 0.5. It is clamped to 0..10.
		AverageVolumeFromLastTwoSeconds -= Time.deltaTime * 1;
		AverageVolumeFromLastTwoSeconds += lastMicVolume * Time.deltaTime * 2;

		AverageVolumeFromLastTwoSeconds = Mathf.Clamp(AverageVolumeFromLastTwoSeconds,0,10);
		// max att lastvolume = 0.07
		MicVolumeLabel.text = "mic volume: " + AverageVolumeFromLastTwoSeconds; 
		

	}
}
