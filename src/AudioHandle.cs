/*
 * Wraps one AudioSource and its AudioSample behind a slot index that AudioManager gives out, so
 * callers can pause, resume, change the pitch of or stop a sound. An index of -1 marks the handle
 * as invalid. Stop and Detach hand the index back to the manager and then clear the references
 * through OnInvalidate. After that, the source-dependent properties return their defaults and
 * Pause, Resume and Stop do nothing.
 */
using System;
using UnityEngine;

public class AudioHandle
{
	private int m_Index = -1;

	private AudioSample m_Sample;
	private AudioSource m_Source;

	private bool m_Paused;
	private float m_startPitch = 1;
	
	internal AudioHandle(int index, AudioSample sample, AudioSource source, float startPitch = 1)
	{
		m_Index = index;
		m_Sample = sample;
		m_Source = source;
		m_startPitch = startPitch;
	}

	public bool IsValid
	{
		get { return m_Index >= 0; }
	}

	public bool IsPlaying
	{
		get { return m_Source != null ? m_Source.isPlaying : false; }
	}

	public bool IsLooped
	{
		get { return m_Sample != null && m_Sample.IsLooped; }
	}

	public bool IsPaused
	{
		get { return m_Paused; }
	}

	public float Pitch
	{
		get { return m_Source != null ? m_Source.pitch : 1; }
		set
		{
			if (m_Source != null)
			{
				m_Source.pitch = value;
			}
		}
	}

	public AudioSample Sample
	{
		get { return m_Sample; }
	}

	public float StartPitch
	{
		get { return m_startPitch; }
	}
	
	public void Pause()
	{
		if (m_Source == null)
		{
			return;
		}
		// The paused flag turns repeated Pause or Resume calls into no-ops, so the source is
		// paused or unpaused only once per change.
		if (m_Paused)
		{
			return;
		}
		m_Paused = true;
		m_Source.Pause();
	}

	public void Resume()
	{
		if (m_Source == null)
		{
			return;
		}
		if (!m_Paused)
		{
			return;
		}
		m_Paused = false;
		m_Source.UnPause();
	}

	public void Stop()
	{
		if (m_Source == null)
		{
			return;
		}
		m_Source.Stop();

		Detach();
	}

	public void Detach()
	{
		if (!IsValid)
		{
			return;
		}
		var manager = AudioManager.Instance;
		if ((object)manager != null)
		{
			manager.Detach(m_Index);
		}
		OnInvalidate();
	}

	internal void OnInvalidate()
	{
		m_Index = -1;
		m_Sample = null;
		m_Source = null;
	}
	
	~AudioHandle()
	{
		if (m_Index >= 0)
		{
			throw new InvalidOperationException("AudioHandle not Detached!");
		}
	}
}
