// Stand-in for SpriteManager 2 (SpriteRoot, PackedSprite, CSpriteFrame, TextureAnim): plain sprite holders.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD { UPPER_LEFT, MIDDLE_CENTER, BOTTOM_CENTER }

	public float width = 1f;
	public float height = 1f;
	public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
}

public class PackedSprite : SpriteRoot
{
}

public class CSpriteFrame
{
}

public class TextureAnim
{
	public string name;
}
