
/// <summary>
/// Empty abstract MonoBehaviour base type with no members of its own.
/// </summary>
public abstract class CrewIconExtend : UnityEngine.MonoBehaviour
{
}
