/*
 * Plays a sample through AudioManager when the sibling Toggle changes: always on switching on, and
 * on switching off only when m_onActiveSound is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class AudioToggle : MonoBehaviour
{
	[SerializeField]
	private AudioSample m_Sample;
	
	[SerializeField]
	private bool m_onActiveSound;
	
	private Toggle m_Target;
	
	private bool m_prevValue;
	
	protected virtual void Awake()
	{
		m_Target = GetComponent<Toggle>();

		// Seeded with the starting state, so a first event with an unchanged value is ignored.
		m_prevValue = m_Target.isOn;

		if (m_Target)
		{
			m_Target.onValueChanged?.AddListener(value =>
				{
					//don't trigger again on repeated events
					if (value == m_prevValue)
					{
						return;
					}
					m_prevValue = value;
					OnClick(value);
				});
		}
	}

	protected virtual void OnClick(bool value)
	{
		if (value || m_onActiveSound)
		{
			AudioManager.PlayOnce(m_Sample);
		}
	}
}
