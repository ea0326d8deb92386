/*
 * Cell kinds, either ship or ocean; Max equals 2, their count.
 */
using UnityEngine;

public enum ShipCellType
{
	Ship,
	Ocean,
	Max,
}
