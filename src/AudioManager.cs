using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays samples through a fixed pool of AudioSources and the music of the highest-priority
/// AudioScene. Each slot is free when it holds no handle and its source is not playing.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	[SerializeField]
	private int m_PoolSize = 16;

	private AudioSource[] m_Sources;
	private AudioHandle[] m_Handles;

	private readonly List<AudioScene> m_Scenes = new List<AudioScene>();
	private AudioSample m_MusicSample;
	private AudioHandle m_Music;

	protected override void OnAwake()
	{
		m_Sources = new AudioSource[m_PoolSize];
		m_Handles = new AudioHandle[m_PoolSize];
		for (int i = 0; i < m_PoolSize; i++)
		{
			m_Sources[i] = gameObject.AddComponent<AudioSource>();
		}
		initialized = true;
	}

	/// <summary>
	/// Returns null for a null or muted sample, a sample with no clip, or a full pool.
	/// </summary>
	public AudioHandle Play(AudioSample sample)
	{
		if (sample == null || sample.IsMuted)
		{
			return null;
		}
		for (int i = 0; i < m_Sources.Length; i++)
		{
			if (m_Handles[i] != null || m_Sources[i].isPlaying)
			{
				continue;
			}
			var clip = sample.PickClip();
			if (clip == null)
			{
				return null;
			}
			var source = m_Sources[i];
			float pitch = sample.PickPitch();
			source.clip = clip;
			source.volume = sample.Volume;
			source.pitch = pitch;
			source.loop = sample.IsLooped;
			source.Play();
			m_Handles[i] = new AudioHandle(i, sample, source, pitch);
			return m_Handles[i];
		}
		return null;
	}

	/// <summary>
	/// The handle is detached at once, so its slot frees when the clip ends.
	/// </summary>
	public static void PlayOnce(AudioSample sample)
	{
		if (!Initialized)
		{
			return;
		}
		var handle = Instance.Play(sample);
		if (handle != null)
		{
			handle.Detach();
		}
	}

	public void Detach(int index)
	{
		m_Handles[index] = null;
	}

	public static void AddScene(AudioScene scene)
	{
		Instance.m_Scenes.Add(scene);
		Instance.m_Scenes.Sort();
		Instance.UpdateMusic();
	}

	public static void RemScene(AudioScene scene)
	{
		Instance.m_Scenes.Remove(scene);
		Instance.UpdateMusic();
	}

	/// <summary>
	/// The last scene has the highest priority. Music restarts only when its sample changes.
	/// </summary>
	private void UpdateMusic()
	{
		var music = m_Scenes.Count > 0 ? m_Scenes[m_Scenes.Count - 1].Music : null;
		if (music == m_MusicSample)
		{
			return;
		}
		if (m_Music != null)
		{
			m_Music.Stop();
		}
		m_MusicSample = music;
		m_Music = Play(music);
	}

	/// <summary>
	/// A handle collected while valid throws, so every handle still held is invalidated here.
	/// </summary>
	private void OnDisable()
	{
		for (int i = 0; i < m_Handles.Length; i++)
		{
			if (m_Handles[i] != null)
			{
				m_Handles[i].OnInvalidate();
				m_Handles[i] = null;
			}
		}
	}
}
