/*
 * Declares an empty abstract component base for ship part icon extensions.
 */
using UnityEngine;

public abstract class ShipObjIconExtend : MonoBehaviour
{
}
