/*
 * Builds two translucent boxes from one prefab: a sortie area and a wait area, each placed at the
 * given position plus its own offset and scaled to its size. Load caches both colliders' world
 * bounds and then lays out a grid of wait slots inside the wait bounds, so it must run before any
 * other call. Callers take slots one at a time with GetWaitAreaPos, test points against the sortie
 * bounds, and toggle visibility with Show and Hide.
 */
using UnityEngine;

// 出撃エリア、待機エリアクラス
public class BtlSortieArea : MonoBehaviour {
	// 各エリア設定値クラス
	static class SortieAreaDef
	{
		public static float AREA_SIZE_X = 150.0f;
		public static float AREA_SIZE_Y = 1.0f;
		public static float AREA_SIZE_Z = 170.0f;

		public static float AREA_POS_OFFSET_X = -20.0f;
		public static float AREA_POS_OFFSET_Y = -3.0f;
		public static float AREA_POS_OFFSET_Z = 0.0f;
	}
	static class WaitAreaDef
	{
		public static float AREA_SIZE_X = 75.0f;
		public static float AREA_SIZE_Y = 1.0f;
		public static float AREA_SIZE_Z = 170.0f;

		public static float AREA_POS_OFFSET_X = -130.0f;
		public static float AREA_POS_OFFSET_Y = -2.0f;
		public static float AREA_POS_OFFSET_Z = 0.0f;
	}

	private const string PREFAB_PATH = "Prefabs/BtlSortieArea";

	private const int WAIT_SLOT_ROW    = 5;
	private const int WAIT_SLOT_COLUMN = 2;

	private GameObject m_sorite_mdl;		// 出撃エリアオブジェ
	private GameObject m_wait_mdl;			// 待機エリアオブジェ
	private Bounds     m_sortie_bounds;		// 出撃エリア枠
	private Bounds     m_wait_bounds;		// 待機エリア枠
	private Vector3[]  m_wait_slot;			// 待機エリアの待機場所
	private int        m_current_slot_idx;	// 次の待機場所

	//==========================================================
	// Public
	//==========================================================
	public void Load( Vector3 pos )
	{
		GameObject prefab = Resources.Load( PREFAB_PATH ) as GameObject;
		// 出撃エリア作成
		m_sorite_mdl = CreateSortieArea( pos, prefab );
		// Bounds are cached in world space while the objects are still active, so moving the areas
		// later does not change these checks.
		m_sortie_bounds = m_sorite_mdl.GetComponentInChildren<BoxCollider>().bounds;

		// 待機場所生成
		m_wait_mdl = CreateWaitArea( pos, prefab );
		m_wait_bounds = m_wait_mdl.GetComponentInChildren<BoxCollider>().bounds;
		// m_wait_bounds must be set before this call, because the slot grid is measured from its
		// max corner.
		m_wait_slot = CreateWaitSlot();

		// 初期位置で非表示
		Hide();
	}

	//==========================================================
	// Private
	//==========================================================
	// 出撃エリア作成
	private GameObject CreateSortieArea( Vector3 pos, GameObject prefab )
	{
		GameObject obj = SceneManager.Instantiate( prefab ) as GameObject;
		obj.transform.parent = this.transform;
		obj.transform.position = pos;
		obj.transform.position += new Vector3( SortieAreaDef.AREA_POS_OFFSET_X, SortieAreaDef.AREA_POS_OFFSET_Y, SortieAreaDef.AREA_POS_OFFSET_Z );
		obj.transform.localScale = new Vector3( SortieAreaDef.AREA_SIZE_X, SortieAreaDef.AREA_SIZE_Y, SortieAreaDef.AREA_SIZE_Z);
		obj.layer = (int)GameDefine.ECollisionLayer.OBJECT_PRIORITY;

		Color col = Color.yellow;
		// Alpha 0.2 with the shader's SrcAlpha blending makes the area translucent;
		// CreateLineMaterial writes the colour into the shader text.
		col.a = 0.2f;
		obj.GetComponentInChildren<MeshRenderer>().material = CreateLineMaterial( col );

		return obj;
	}

	private GameObject CreateWaitArea( Vector3 pos, GameObject prefab )
	{
		GameObject obj = SceneManager.Instantiate( prefab ) as GameObject;
		obj.transform.parent = this.transform;
		obj.transform.position = pos;
		obj.transform.position += new Vector3( WaitAreaDef.AREA_POS_OFFSET_X, WaitAreaDef.AREA_POS_OFFSET_Y, WaitAreaDef.AREA_POS_OFFSET_Z );
		obj.transform.localScale = new Vector3( WaitAreaDef.AREA_SIZE_X, WaitAreaDef.AREA_SIZE_Y, WaitAreaDef.AREA_SIZE_Z);
		obj.layer = (int)GameDefine.ECollisionLayer.OBJECT_PRIORITY;

		Color col = Color.blue;
		col.a = 0.2f;
		obj.GetComponentInChildren<MeshRenderer>().material = CreateLineMaterial( col );

		return obj;
	}

	// 待機場所生成
	private Vector3[] CreateWaitSlot()
	{
		int slot_max = WAIT_SLOT_COLUMN * WAIT_SLOT_ROW;
		// Worked values: slotX = 75 / 2 * -1 = -37.5 and slotZ = 170 / 5 * -1 = -34, so slots step
		// toward smaller x and z from the max corner.
		float slotX = WaitAreaDef.AREA_SIZE_X / 2.0f * ( -1.0f );
		float slotZ = WaitAreaDef.AREA_SIZE_Z / WAIT_SLOT_ROW * ( -1.0f );
		Vector3[] slot = new Vector3[slot_max];

		Vector3 pos = m_wait_bounds.max;
		// A half step inward puts each slot at a cell centre, so the first slot sits at max.x -
		// 18.75, max.z - 17.
		pos.x += slotX * 0.5f;
		pos.z += slotZ * 0.5f;
		int row = 0;
		int column = 0;
		for( int i=0; i<slot.Length; ++i ){
			// Only one wrap happens, at index WAIT_SLOT_ROW, so the grid is two columns of five
			// rows; index 7 lands at column 1, row 2, which is x = max.x - 56.25, z = max.z - 85.
			if( i == WAIT_SLOT_ROW ){
				row = 0;
				++column;
			}

			slot[i] = pos;
			slot[i].x += ( slotX * column );
			slot[i].z += ( slotZ * row );
			// 地面に配置したいので、Y軸には待機エリア生成分だけ浮かす
			slot[i].y = WaitAreaDef.AREA_SIZE_Y;
			++row;
		}

		return( slot );
	}

	//==========================================================
	// ゲッター
	//==========================================================
	// 待機
	public Vector3 GetWaitAreaPos()
	{
		// Each call hands out the next slot and advances the index; there is no wrap, so more than
		// ten calls run past the array.
		return m_wait_slot[ m_current_slot_idx++ ];
	}

	//==========================================================
	// 判定系
	//==========================================================
	// 出撃範囲内
	public bool IsInBoundsSortieArea( Vector3 pos )
	{
		bool isInBounds = false;
		// The test ignores y and includes the edges, so a point exactly on the boundary counts as
		// inside.
		if( m_sortie_bounds.min.x <= pos.x && m_sortie_bounds.min.z <= pos.z &&
			m_sortie_bounds.max.x >= pos.x && m_sortie_bounds.max.z >= pos.z ){
			isInBounds = true;
		}

		return isInBounds;
	}

	// 待機エリアは、待機場所にオブジェがいたら表示
	public void Show()
	{
		m_sorite_mdl.SetActive( true );

		// The wait area is shown only after at least one slot has been handed out.
		m_wait_mdl.SetActive( m_current_slot_idx > 0 );
	}
	public void Hide()
	{
		m_sorite_mdl.SetActive( false );

		m_wait_mdl.SetActive( false );
	}

	// デバッグ描画用
	private static Material CreateLineMaterial( Color color )
	{
		// ShaderのPropertyからColorを変え、LineでObjectを作るMaterialを生成
		return new Material( "Shader \"Lines/Background\" { Properties { _Color (\"Main Color\", Color) = ("
							 + color.r + "," + color.g + "," + color.b + "," + color.a + ") } SubShader { Pass { ZWrite on Blend SrcAlpha OneMinusSrcAlpha Colormask RGBA Lighting Off Offset 1, 1 Color[_Color] }}}" );
	}
}
