/*
 * Holds per-level model display settings for a landmark, keyed by id and level through LevelKey,
 * and serializes them to a text stream. The position travels as three separate floats, so writer
 * and reader must agree on the order x, y, z after the model name, angles and camera size.
 */
using System;
using UnityEngine;

[Serializable]
public class ClLandmarkLevelData : LevelRecord {
	public string	model_name;			// モデルの名前
	public float	angle_min;			// アングルの最小値
	public float	angle_max;			// アングルの最大値
	public float	camera_size;		// カメラのサイズ
	public Vector3	pos;				// モデルの位置
	public string 	preview_texture;	// プレビュー用テクスチャ

	// コンストラクタ
	public ClLandmarkLevelData():base(null){
	}

	// 値設定用
	public ClLandmarkLevelData(int _id, int _level, string _model_name, float _angle_min, float _angle_max, float _camera_size, float _posx, float _posy, float _posz, string _preview_texture):
		base(new LevelKey(_id, _level))
	{
		model_name		= _model_name;
		angle_min		= _angle_min;
		angle_max		= _angle_max;
		camera_size		= _camera_size;
		// The three coordinate arguments are packed into one Vector3 here, and TextWrite later
		// splits it back into x, y and z in that order.
		pos				= new Vector3(_posx, _posy, _posz);
		preview_texture	= _preview_texture;
	}

	// 値書き込み
	public override void TextWrite(TextWriter tw) {
		base.TextWrite(tw);

		tw.WriteString(model_name);
		tw.WriteFloat(angle_min);
		tw.WriteFloat(angle_max);
		tw.WriteFloat(camera_size);
		tw.WriteFloat(pos.x);
		tw.WriteFloat(pos.y);
		tw.WriteFloat(pos.z);
		tw.WriteString(preview_texture);
	}

	// 値読み込み
	public override void TextRead(TextReader tr) {
		// IDは別途保存しているので読み込む必要はない

		base.TextRead(tr);

		model_name			= tr.ReadString();
		angle_min			= tr.ReadFloat();
		angle_max			= tr.ReadFloat();
		camera_size			= tr.ReadFloat();
		// The vector is rebuilt component by component in the same x, y, z order that TextWrite
		// used.
		pos					= new Vector3();
		pos.x				= tr.ReadFloat();
		pos.y				= tr.ReadFloat();
		pos.z				= tr.ReadFloat();
		preview_texture		= tr.ReadString();
	}
}
