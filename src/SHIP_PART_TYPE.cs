/*
 * Ship part sections: head, middle and tail, then left and right.
 */
using UnityEngine;

public enum SHIP_PART_TYPE
{
	Head,
	Middle,
	Tail,
	Left,
	Right,
}
