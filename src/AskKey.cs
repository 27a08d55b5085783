/*
 * Shows a prompt object while the player, without the key, stays in this trigger, and hides it
 * otherwise. Each OnTriggerStay refills a 0.5-second countdown that Update drains, so the prompt
 * disappears half a second after the player leaves.
 */
using UnityEngine;

public class AskKey : MonoBehaviour
{
	private float _timer;
	[SerializeField]
	private GameObject _words;
	private float _setOnStay = 0.5f;

	void Start ()
	{
	
	}
	
	
	void Update ()
	{
		ProcessWords();
	}

	void ProcessWords()
	{
		_timer -= Time.deltaTime;

		if(!PlayerController.Instance.hasKey)
		{

			if(_timer > 0)
			{
				if(_words.activeSelf == false)
				{
					_words.SetActive(true);
				}
			}
			else
			{
				if(_words.activeSelf == true)
				{
					_words.SetActive(false);
				}
			}

		}
		else
		{
			if(_words.activeSelf == true)
			{
				_words.SetActive(false);
			}
		}
		



	}

	void OnTriggerStay(Collider other) 
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			_timer = _setOnStay;
		}
	}

}
