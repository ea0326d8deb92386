// Stands in for the Unity editor's assembly (UnityEditor), which the editor build compiles the game
// with: nothing of it is called; DebugManager names its namespace.
#if UNITY_EDITOR
namespace UnityEditor
{
}
#endif
