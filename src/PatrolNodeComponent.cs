/*
 * Empty MonoBehaviour with no fields or methods, usable only as a marker.
 */
using UnityEngine;


public class PatrolNodeComponent:MonoBehaviour {
		
}
