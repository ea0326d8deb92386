/*
 * Sprite aggregation contract: gathers source textures into frames, supplies a packed material and
 * default frame, and applies UVs.
 */
using UnityEngine;

public interface ISpriteAggregator
{
	/// <summary>
	/// Asset loading and path-GUID conversion come in as delegates, so implementers need not look
	/// up assets themselves.
	/// </summary>
	void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);
	Texture2D[] SourceTextures { get; }
	CSpriteFrame[] SpriteFrames { get; }

	/// <summary>
	/// On failure the reason is given through errString instead of being thrown.
	/// </summary>
	Material GetPackedMaterial(out string errString);
	CSpriteFrame DefaultFrame { get; }
	void SetUVs(Rect uvs);
	GameObject gameObject { get; }
	bool DoNotTrimImages { get; }
}
