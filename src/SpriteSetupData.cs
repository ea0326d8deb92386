/*
 * Serializable pair of a prefab and the count to set up from it.
 */
using UnityEngine;

[System.Serializable]
public class SpriteSetupData
{
	public GameObject prefab;
	public int		   count;
};
