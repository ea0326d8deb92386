/*
 * Empty MonoBehaviour in the ValreLio namespace that declares no members.
 */
using UnityEngine;


namespace ValreLio
{
	public class GachaBannerSequenceCheck : MonoBehaviour
	{
	}
}
