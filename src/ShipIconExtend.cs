/*
 * Declares an empty abstract component base for ship icon extensions.
 */
using BitEnumExtension;
using UnityEngine;

public abstract class ShipIconExtend : MonoBehaviour
{
}
