/*
 * Asset that describes a sound: mute, volume and loop settings, a set of candidate clips and a
 * pitch range, from which each play draws a random clip and pitch.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "AudioSample", menuName = "Audio Sample", order = 220)]
public class AudioSample : ScriptableObject
{
	[SerializeField]
	private bool m_Mute;
	
	[SerializeField][Range(0, 1)]
	private float m_Volume = 1;
	
	[SerializeField]
	private bool m_Loop;
	
	[SerializeField]
	private float m_MinPitch = 0.95f;
	
	[SerializeField]
	private float m_MaxPitch = 1.05f;
	
	[SerializeField]
	private AudioClip[] m_Sources;
	
	public float Volume
	{
		get { return m_Volume; }
	}

	public bool IsMuted
	{
		get { return m_Mute; }
	}

	public bool IsLooped
	{
		get { return m_Loop; }
	}

	private bool filtered;
	public AudioClip PickClip()
	{
		if (m_Sources == null)
		{
			return null;
		}
		// On the first pick, null entries are removed from the array once. If none remain, null is
		// returned.
		if (!filtered)
		{
			filtered = true;
			m_Sources = m_Sources.Where(c => c != null).ToArray();
		}
		if (m_Sources.Length == 0)
		{
			return null;
		}
		return m_Sources[Random.Range(0, m_Sources.Length)];
	}
	
	public float PickPitch()
	{
		// The pitch is picked uniformly between the bounds, for example 0.95 to 1.05 by default.
		return Mathf.Lerp(m_MinPitch, m_MaxPitch, Random.value);
	}
}
