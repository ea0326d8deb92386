/*
 * Declares an empty abstract MonoBehaviour base type with no members.
 */
using BitEnumExtension;

public abstract class IconExtend : UnityEngine.MonoBehaviour
{
}
