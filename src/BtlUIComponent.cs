/*
 * Contract for child battle UI parts: BtlUI collects them, calls Init, then Exec.
 */
using UnityEngine;


public abstract class BtlUIComponent : MonoBehaviour
{
	public abstract void Init();
	public abstract void Exec();
}
