/*
 * Keeps the background object active exactly while this component is enabled.
 */
using UnityEngine;

public class ChatChannelListWindow : MonoBehaviour
{
	[SerializeField]
	private GameObject m_bg;

	void OnEnable()
	{
		this.m_bg.SetActive(true);
	}

	void OnDisable()
	{
		this.m_bg.SetActive(false);
	}
}
