/*
 * Singleton with no members beyond those inherited from SingletonBase.
 */
using UnityEngine;

public class BuildInfo : SingletonBase<BuildInfo>
{
}
