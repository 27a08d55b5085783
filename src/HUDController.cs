/*
 * Scene singleton that owns the screen panels and plays the effects between game states.
 * SwitchToState records the old and new states and runs the Transition coroutine, which covers the
 * screen, swaps the panels and uncovers it. Transition updates CurrentGameState only at the end,
 * and GameManager polls that property to end its input lock. SwitchToStateInstant swaps the panels
 * at once, and the remaining methods drive the white flash and the death messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class HUDController : MonoBehaviour
{
	// SINGLETON
	static HUDController _instance = null;
	public static HUDController Instance
	{
		get	
		{
			return _instance;
		}
	}
	/// <summary>
	/// Starts at GS_GAME, so the first switch hides the game panel whatever the scene is showing.
	/// </summary>
	GameManager.GameState _currentGameState = GameManager.GameState.GS_GAME;
	public GameManager.GameState CurrentGameState
	{
		get{ 
			return _currentGameState;
		}
	}

	[SerializeField]
	private Image _screenWhite;


	[SerializeField]
	private GameObject _afterDead;
	

	// game state panels
	[Space(10)][Header("GameStatePanels")][SerializeField]
	private GameObject _faderGO;
	[SerializeField]
	private Image _faderImage;

	[SerializeField]
	private GameObject _faderWinHeartGO; // obj
	[SerializeField]
	private Image _faderWinHeart; // color;

	[SerializeField]
	private GameObject _deathMessage;

	[SerializeField]
	private GameObject _panelCredits;
	
	[SerializeField]
	private GameObject _panelTitle;
	
	[SerializeField]
	private GameObject _panelDescription;
	
	[SerializeField]
	private GameObject _panelGame;
	
	[SerializeField]
	private GameObject _panelWin;

	void Awake ()
	{
		// Each new instance replaces the stored one, so after a reload Instance points to the new
		// scene's HUD.
		_instance = this;
	}
	
	void Start ()
	{
		
	}
	
	
	void Update ()
	{
		
	}
	
	// no states but seems good enough
	public void FlashWhite()
	{
		StartCoroutine(FlashWhiteCor());
	}
	/// <summary>
	/// Alpha drops by 3 per second, so the flash lasts about a third of a second.
	/// </summary>
	IEnumerator FlashWhiteCor()
	{
		_screenWhite.enabled = true;
		_screenWhite.color = Color.white;
		
		while (_screenWhite.color.a > 0)
		{
			Color tmpColor = _screenWhite.color;
			tmpColor.a -= Time.deltaTime * 3;
			_screenWhite.color = tmpColor;
			yield return null;
		}
		_screenWhite.enabled = false;
		
	}

	public void ShowDeadMessage()
	{
		_afterDead.SetActive(true);
	}


	/// <summary>
	/// GetPanelGO gives null for GS_NONE and this method has no null check, so both the current
	/// state and the new state must have a panel.
	/// </summary>
	public void SetHUDState(GameManager.GameState newGameState)
	{
		GameObject panelGO = GetPanelGO(_currentGameState);
		panelGO.SetActive(false);
		_currentGameState = newGameState;

		panelGO = GetPanelGO(_currentGameState);
		panelGO.SetActive(true);
	}

	GameObject GetPanelGO(GameManager.GameState gameState)
	{
		GameObject toReturn = null;
		
		switch (gameState)
		{
		case GameManager.GameState.GS_CREDITS:
			toReturn = _panelCredits;	
			break;

		case GameManager.GameState.GS_TITLE_SCREEN:
			toReturn = _panelTitle;	
			break;

		case GameManager.GameState.GS_DESCRIPTION:
			toReturn = _panelDescription;	
			break;

		case GameManager.GameState.GS_GAME:	
			toReturn = _panelGame;
			break;

		case GameManager.GameState.GS_WIN:
			toReturn = _panelWin;
			break;
		}

		return toReturn;
	}

	public void SwitchToStateInstant(GameManager.GameState newGameState)
	{
		// Switching to the current state does nothing, so the panel is not turned on and then
		// straight off again.
		if(newGameState == _currentGameState)
			return;

		GameObject panelGO = GetPanelGO(newGameState);
		
		if(panelGO != null)
			panelGO.SetActive(true);
		
		panelGO = GetPanelGO(_currentGameState);
		
		if(panelGO != null)
			panelGO.SetActive(false);
		
		_currentGameState = newGameState;
	}

	GameManager.GameState _startGameState = GameManager.GameState.GS_NONE;
	GameManager.GameState _endGameState = GameManager.GameState.GS_NONE;

	public void SwitchToState(GameManager.GameState newGameState)
	{
		// The start and end states live in fields, so a second call before the first coroutine
		// finishes changes what that coroutine swaps.
		_startGameState = _currentGameState;
		_endGameState = newGameState;
		StartCoroutine(Transition());
	}

	private IEnumerator Transition()
	{
		float fadeSpeed = 2.0f;
		// Ordinary changes fade _faderImage in and out on unscaled time, so the fade keeps running
		// when the time scale is zero. At 2 alpha per second, each half takes about half a second.
		if(_endGameState != GameManager.GameState.GS_WIN)
		{
			//fade out
			Color tmpColor = _faderImage.color;
			tmpColor.a = 0;
			_faderImage.color = tmpColor;

			_faderGO.SetActive(true);

			while((tmpColor = _faderImage.color).a < 1.0f)
			{
				tmpColor.a += Time.unscaledDeltaTime * fadeSpeed;
				
				_faderImage.color = tmpColor;
				yield return null;
			}
			
			// The new panel is turned on before the old one is turned off, while the fader fully
			// covers the screen, so no frame shows neither panel.
			GameObject tmpGO = GetPanelGO(_endGameState);
			if(tmpGO != null)
				tmpGO.SetActive(true);
			
			tmpGO = GetPanelGO(_startGameState);
			if(tmpGO != null)
				tmpGO.SetActive(false);
			
			
			//fade in
			while((tmpColor = _faderImage.color).a > 0.0f)
			{
				tmpColor.a -= Time.unscaledDeltaTime * fadeSpeed;
				_faderImage.color = tmpColor;
				yield return null;
			}

			_faderGO.SetActive(false);
			_currentGameState = _endGameState;
		}
		else// transit to win - a little more animation
		{
			// The heart grows from scale 0 to 30 over 2 seconds while alpha is lerped from 0 to 2.
			// It therefore reaches full opacity by the halfway point, e.g. at 1 s the scale is 15
			// and alpha is 1.
			float maxAlpha = 2;
			float startSize = 0;
			float endSize = 30;
			float transitionTime = 2;
			float transitionTImer = 0;
			
			_faderWinHeartGO.SetActive(true);
			_faderWinHeartGO.transform.localScale = Vector3.zero;
			Color tmpColorHeart = _faderWinHeart.color;
			tmpColorHeart.a = 0;
			_faderWinHeart.color = tmpColorHeart;

			while(transitionTImer < transitionTime)
			{
				// This phase uses scaled deltaTime, unlike the ordinary fade, so it advances only
				// while game time runs.
				transitionTImer += Time.deltaTime;
				float progres = transitionTImer / transitionTime;

				_faderWinHeart.transform.localScale = Vector3.one * Mathf.Lerp(startSize, endSize, progres);
				tmpColorHeart.a = Mathf.Lerp(0,maxAlpha,progres);
				_faderWinHeart.color = tmpColorHeart;

				yield return null;
			}
			
			GameObject tmpGO = GetPanelGO(_endGameState);
			if(tmpGO != null)
				tmpGO.SetActive(true);
			
			tmpGO = GetPanelGO(_startGameState);
			if(tmpGO != null)
				tmpGO.SetActive(false);
			
			
			//fade out
			while(transitionTImer > 0)
			{
				transitionTImer -= Time.deltaTime;
				float progres = transitionTImer / transitionTime;
				
				tmpColorHeart.a = Mathf.Lerp(0,maxAlpha,progres);
				_faderWinHeart.color = tmpColorHeart;
				
				yield return null;
			}
			
			_faderWinHeartGO.SetActive(false);

			_currentGameState = _endGameState;
		}
	}

	
	public void ShowDeathMessage(bool show = true)
	{
		_deathMessage.SetActive(show);
	}


}
