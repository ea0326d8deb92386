using UnityEngine;

namespace ValreLio
{
	public class ShipSinkCheck : MonoBehaviour
	{
	}
}
