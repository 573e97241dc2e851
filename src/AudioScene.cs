/*
 * Registers this component with AudioManager while it is enabled and removes it when disabled.
 * Scenes compare by priority alone.
 */
using System;
using System.Collections;
using UnityEngine;

public class AudioScene : MonoBehaviour, IComparable<AudioScene>
{
	[SerializeField]
	private int m_Priority;
	[SerializeField]
	private AudioSample m_Music;

	private bool added;
	
	public int Priority { get { return m_Priority; } }
	public AudioSample Music { get { return m_Music; } }

	private IEnumerator Start()
	{
		// OnEnable does nothing before the manager exists, so Start waits for the manager and then
		// registers the scene if that call was skipped.
		yield return Singleton<AudioManager>.WaitUntilInitialized();
		if (enabled && gameObject.activeInHierarchy && !added)
		{
			OnEnable();
		}
	}
	
	protected virtual void OnEnable()
	{
		if (!Singleton<AudioManager>.Initialized)
		{
			return;
		}
		AudioManager.AddScene(this);
		added = true;
	}

	protected virtual void OnDisable()
	{
		if (!Singleton<AudioManager>.Initialized)
		{
			return;
		}
		if (!added)
		{
			return;
		}
		AudioManager.RemScene(this);
		added = false;
	}

	public int CompareTo(AudioScene other)
	{
		return m_Priority.CompareTo(other.m_Priority);
	}
}
