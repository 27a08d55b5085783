using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utilities
{
	/// <summary>
	/// Runs each queued action once, when its delay has passed, on the game's frame loop. Nothing in a
	/// level places it: it makes itself on first use and is kept across level loads.
	/// </summary>
	public class DelayedInvokeMarshal : MonoBehaviour
	{
		private static DelayedInvokeMarshal _instance = null;

		public static DelayedInvokeMarshal Instance
		{
			get
			{
				if(_instance == null)
				{
					GameObject go = new GameObject("DelayedInvokeMarshal");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<DelayedInvokeMarshal>();
				}
				return _instance;
			}
		}

		private List<KeyValuePair<float, Action>> _pending = new List<KeyValuePair<float, Action>>();

		public void Enqueue(Action action, float delay)
		{
			_pending.Add(new KeyValuePair<float, Action>(Time.time + delay, action));
		}

		void Update()
		{
			// Each due action leaves the queue before it runs, in the order queued; an action may
			// queue another.
			for(int i = 0; i < _pending.Count; )
			{
				if(_pending[i].Key <= Time.time)
				{
					Action action = _pending[i].Value;
					_pending.RemoveAt(i);
					action();
				}
				else
				{
					i++;
				}
			}
		}
	}
}
