/*
 * Plays the sound effect seName once, delaySec seconds after Awake.
 */
using UnityEngine;

public class PlaySe : MonoBehaviour {
	public string seName;
	public float delaySec = 0.0f;
	void Awake()
	{
		Invoke("Play", delaySec);
	}
	void Play()
	{
		SeManager.PlaySE(seName);
	}
}
