/*
 * Holds one landmark record, keyed by an IdKey, and writes it to or reads it from a text stream.
 * The base record is handled first, then five ints and two strings, and TextRead must take the
 * fields in exactly the order TextWrite emits them.
 */
using System;
using UnityEngine;

[Serializable]
public class ClLandmarkData : IdRecord {
	public int name;			// 名前
	public int description;		// 説明文
	public int effect_text;		// 効果
	public int flavor_text;		// フレーバーテキスト
	public int button_text;		// ボタンの名称
	public string parent_object;		// 親オブジェクトのノード名
	public string tree_object;		// テクスチャのオブジェクト名

	// コンストラクタ
	public ClLandmarkData():base(null){
	}

	// 値設定用
	public ClLandmarkData(int _id, int name_, int description_, int effect_text_, int flavor_text_, int button_text_, string parent_object_, string tree_object_):
		base(new IdKey(_id))
	{
		name			= name_;
		description		= description_;
		effect_text		= effect_text_;
		flavor_text		= flavor_text_;
		button_text		= button_text_;
		parent_object	= parent_object_;
		tree_object		= tree_object_;
	}

	// 値書き込み
	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);

		tw.WriteInt32(name);
		tw.WriteInt32(description);
		tw.WriteInt32(effect_text);
		tw.WriteInt32(flavor_text);
		tw.WriteInt32(button_text);
		tw.WriteString(parent_object);
		tw.WriteString(tree_object);
	}

	// 値読み込み
	public override void TextRead(TextReader tr) {
		// IDは別途保存しているので読み込む必要はない

		base.TextRead(tr);

		// Reads mirror the write order field for field, so moving or adding a field on one side
		// only shifts every later value onto the wrong field.
		name			= tr.ReadInt32();
		description		= tr.ReadInt32();
		effect_text		= tr.ReadInt32();
		flavor_text		= tr.ReadInt32();
		button_text		= tr.ReadInt32();
		parent_object	= tr.ReadString();
		tree_object		= tr.ReadString();
	}
}
