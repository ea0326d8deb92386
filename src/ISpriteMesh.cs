/*
 * Sprite mesh contract: owns vertices, two UV sets and texture, and updates geometry, UVs and
 * colors.
 */
using UnityEngine;

public interface ISpriteMesh
{
	SpriteRoot sprite {
		get;set;
	}
	
	Texture texture { get; }
	Material material { get; }

	Vector3[] vertices { get; }
	Vector2[] uvs { get; }
	Vector2[] uvs2 { get; }

	void Init();
	void UpdateVerts();
	void UpdateUVs();
	void UpdateColors(Color color);
	void Hide(bool tf);
	bool IsHidden();

	/// <summary>
	/// Whether the second UV set, uvs2, is used.
	/// </summary>
	bool UseUV2 {
		get;set;
	}
}
