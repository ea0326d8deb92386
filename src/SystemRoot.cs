/*
 * Empty singleton whose only member is a parameterless constructor.
 */
using UnityEngine;



public class SystemRoot : SingletonBase<SystemRoot> {
	public SystemRoot () {
	}
}
