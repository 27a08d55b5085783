/*
 * Persistent singleton that runs the screen flow (credits, title, description, game, win), keeps
 * the last checkpoint across level reloads and handles the window-size keys. State changes go
 * through SwitchGameState, which sets the pause flag and asks HUDController to show the matching
 * panel. _transition then blocks input until the HUD reports the same state. After a reload,
 * OnLevelWasLoaded clears the checkpoint list, and the next FixedUpdate moves the player to the
 * saved checkpoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	public enum GameState
	{
		GS_CREDITS, 
		GS_TITLE_SCREEN, 
		GS_DESCRIPTION,
		GS_GAME, 
		GS_WIN,
		GS_NONE
	}

	[HideInInspector]
	public GameState _currentGameState;
	[SerializeField]
	private GameState _startFromState;

	private bool _transition = false;

	[HideInInspector]
	public List<Checkpoint> allCheckpoints;
	private int _lastCheckpointId = -1;

	bool _paused = false;
	/// <summary>
	/// Gameplay counts as paused in the menu states and during any HUD transition, including a
	/// transition into GS_GAME.
	/// </summary>
	public bool Paused
	{
		get { return _paused || _transition; }
	}

	public bool shownPoints;

	// static 
	private static GameManager _instance = null;

	public static GameManager Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// The first instance survives scene loads, and a copy arriving with a reloaded scene destroys
	/// itself, so the fields here persist across RestartLevel.
	/// </summary>
	void Awake ()
	{
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);

			InitResolution();
		}
		else if(_instance != this)
		{
			Destroy(this.gameObject);
		}
		else
		{
			if(allCheckpoints != null)
				allCheckpoints.Clear();
			else
				allCheckpoints = new List<Checkpoint>();
		}
	}

	void Start ()
	{
		Invoke("StartGame",0);
	}

	void StartGame ()
	{
		Debug.LogWarning("Start");
		SwitchGameState(_startFromState, true);
	}

	private bool _loadCheckpointOnNextFixedUpdate = false;

	void OnLevelWasLoaded(int level)
	{
		allCheckpoints.Clear();
		_loadCheckpointOnNextFixedUpdate = true;
	}

	// Runs after the loaded level's checkpoints have registered in their Start, and before the
	// first physics step can report the checkpoint at the player's start.
	void FixedUpdate()
	{
		if(_loadCheckpointOnNextFixedUpdate)
		{
			_loadCheckpointOnNextFixedUpdate = false;
			LoadLastChekpoint();
		}
	}

	void LoadLastChekpoint()
	{
		// A negative id means no checkpoint has been reached yet, so the player keeps the level's
		// start position. If several registered checkpoints share the id, the last one in the list
		// wins.
		if(_lastCheckpointId >= 0)
		{
			PlayerController playerController = PlayerController.Instance;
			
			foreach(Checkpoint iChechpoint in allCheckpoints)
			{
				if(iChechpoint.checkpointId == _lastCheckpointId)
				{
					playerController.PlayerPosition = iChechpoint.transform.position;
				}
					
			}
		
		}

	}

	void Update ()
	{
		// Set in the GS_WIN branch just before RestartLevel. Because this object survives the
		// reload, the first Update afterwards restarts the flow from _startFromState with an
		// instant switch.
		if(_startGameOnNextUpdate)
		{
			_startGameOnNextUpdate = false;
			StartGame();
		}
		else
		{
			ProcessGameStates();
			ProcessResolution();
		}
	}


	int resolution = 1000;
	int resolutionStep = 100;
	int minResolution = 600;
	int maxResolution = 2000;
	void InitResolution()
	{
		Resolution currRes = Screen.currentResolution;
		
		// Uses the smaller screen side, floored to hundreds, for a square window, e.g. 1920x1080
		// gives 1000x1000. This starting value is not clamped to the 600..2000 range that the M
		// and N keys keep.
		int minHeighValue = currRes.width < currRes.height ? currRes.width : currRes.height;
		minHeighValue = Mathf.FloorToInt((float)minHeighValue / 100) * 100;
		
		resolution = minHeighValue;
		Screen.SetResolution(minHeighValue,minHeighValue, false);
	}

	void ProcessResolution()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
		// M and N grow or shrink the square window by 100, clamped to 600..2000. From 1000, three
		// presses of N give 700.
		if(Input.GetKeyDown(KeyCode.M))
		{
			resolution += resolutionStep;
			if(resolution > maxResolution)
			{
				resolution = maxResolution;
			}
			Screen.SetResolution(resolution,resolution, false);
		}	
		if(Input.GetKeyDown(KeyCode.N))
		{
			resolution -= resolutionStep;
			if(resolution < minResolution)
			{
				resolution = minResolution;
			}
			Screen.SetResolution(resolution,resolution, false);
		}	
	}

	public void SetCheckpoint(Checkpoint newCheckpoint)
	{
		_lastCheckpointId = newCheckpoint.checkpointId;
	}

	public void RestartLevel()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	void ProcessGameStates()
	{
		if(!_transition)
		{
			// Jump is read as an axis, so holding it could skip several screens. The _transition
			// set by each switch stops the next check until the HUD has finished.
			switch (_currentGameState)
			{
		case GameState.GS_CREDITS: // other start here
				if(Input.GetAxis("Jump") > 0.1f)
				{
					SwitchGameState(GameState.GS_TITLE_SCREEN);
				}
				break;
				
		case GameState.GS_TITLE_SCREEN:
				if(Input.GetAxis("Jump") > 0.1f) 
				{
					SwitchGameState(GameState.GS_DESCRIPTION);
				}
				break;
				
		case GameState.GS_DESCRIPTION:
				if(Input.GetAxis("Jump") > 0.1f) 
				{
					SwitchGameState(GameState.GS_GAME);
				}
				break;
				
		case GameState.GS_GAME: // primary starting point
				if (Input.GetKey(KeyCode.T))
				{
					SwitchGameState(GameState.GS_WIN);
				}
				break;
			

		case GameState.GS_WIN://	- player pressed space this frame skip to start of game
				if(Input.GetAxis("Jump") > 0.1f)
				{
					_startGameOnNextUpdate =true;//if i don't wait one frame then the game will just restart and freeze
					RestartLevel();
				}
				break;
			
	}
		}
		else
		{
			// The HUD updates its state only when a fade finishes, or at once for instant
			// switches, so this comparison is what ends the input lock.
			if(_currentGameState == HUDController.Instance.CurrentGameState)
				_transition = false;
		}
	}

	private bool _startGameOnNextUpdate = false;

	void SwitchGameState(GameState newGameState, bool instant = false)
	{
		_currentGameState = newGameState;
		_transition = true;
		
		// GS_NONE has no case and leaves _paused as it was.
		switch (_currentGameState) {
		case GameState.GS_CREDITS:
			_paused = true;
			break;
		case GameState.GS_TITLE_SCREEN:
			_paused = true;
			break;
		case GameState.GS_DESCRIPTION:
			_paused = true;
			break;
		case GameState.GS_GAME:
			_paused = false;
			break;
		case GameState.GS_WIN:
			_paused = true;
			break;
		}

		if(!instant)
			HUDController.Instance.SwitchToState(_currentGameState);
		else
			HUDController.Instance.SwitchToStateInstant(_currentGameState);

	}

	public void WinGame()
	{
		SwitchGameState(GameState.GS_WIN);
	}
}
