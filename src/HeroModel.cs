/*
 * A hero character model. It extends the base flow with a scale from client data, optional weapon
 * prefabs attached to fixed nodes, and the parent's layer. is_awoken picks the material set, and
 * attach_weapon enables the weapon step. is_weapon_instantiated stops weapons from being attached
 * twice and is cleared by Destroy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 傭兵(主人公)のモデルクラス
/// </summary>
public class HeroModel : CharaModel
{
	private ClHeroData cl_data		= null;
	private SvHeroData sv_data		= null;
	private bool is_awoken			= false;
	private bool attach_weapon		= false;
	private bool is_weapon_instantiated	= false;

	// 隠蔽
	private HeroModel() : base( null ){}

	/// <summary>
	/// Unlike CrewModel, the unit type here comes from the client hero data; the server hero data
	/// is kept only for the SvData accessor.
	/// </summary>
	public HeroModel( Transform parent, int hero_id, bool is_awoken, bool attach_weapon ) : base( parent )
	{
		this.attach_weapon	= attach_weapon;
		this.is_awoken		= is_awoken;

		this.cl_data		= DataTableManager.GetData< ClHeroData >(hero_id);
		this.sv_data		= BaseDataManager.GetBaseData().heroList[hero_id];
		this.m_cl_unit_type_data	= DataTableManager.GetData< ClUnitTypeData >(this.cl_data.unit_type);
	}

	public ClHeroData ClData	{ get{ return this.cl_data; } }
	public SvHeroData SvData	{ get{ return this.sv_data; } }

	public override void Destroy()
	{
		this.is_weapon_instantiated	= false;

		base.Destroy();
	}

	public override void Instantiate()
	{
		// モデルの設置
		base.Instantiate();

		// スケール
		this.m_mdl.gameObject.transform.localScale	= Vector3.one * this.cl_data.scale;

		// 武器を装着
		if( this.attach_weapon && !this.is_weapon_instantiated )
		{
			// Runs after base.Instantiate, which had set the scale to one before cl_data.scale was
			// applied above.
			AttachWeapon( this.cl_data, this.m_cl_unit_type_data );
		}

		// レイヤー設定
		Utility.SetLayerRecursively( this.m_mdl, this.parent.gameObject.layer, false );
	}

	protected override void LoadMaterialSwitcher( CharaMaterialSwitcher switcher )
	{
		switcher.Load( this.cl_data, this.is_awoken );
	}
	
	protected override List<string> GetAssetList()
	{
		return GetAssetList( this.cl_data.key.id );
	}

	protected override string GetModelName()
	{
		return this.cl_data.mdl_name;
	}

	/// <summary>
	/// 武器を装着
	/// </summary>
	/// <param name="cl_hero_data"></param>
	/// <param name="cl_unit_type_data"></param>
	private void AttachWeapon( ClHeroData cl_hero_data, ClUnitTypeData cl_unit_type_data )
	{
		UNIT_TYPE unit_type = cl_unit_type_data.unit_type;
		// Cannoneers get no weapon models, and they are not marked as having weapons.
		if( unit_type == UNIT_TYPE.CANNONEER ) {return;}

		// Slot 0 holds the right weapon under node 2; slot 1 holds the left weapon under node 3. A
		// side whose id is "none" stays empty.
		GameObject[] mdls = new GameObject[ 2 ];

		// 右武器
		if( cl_hero_data.buki_r_mdl_id != "none" )
		{
			string asset_path	= CharaHero.GetBukiMdlPath( cl_hero_data, BUKI_TYPE.RIGHT );
			GameObject prefab	= ResourceLoader.Load( asset_path ) as GameObject;
			
			mdls[ 0 ]	= SceneManager.Instantiate( prefab ) as GameObject;
			mdls[ 0 ].transform.parent			= this.m_node_trans[ 2 ];
			mdls[ 0 ].transform.localPosition	= Vector3.zero;
			mdls[ 0 ].transform.localScale		= Vector3.one;
			mdls[ 0 ].transform.localRotation	= Quaternion.identity;
		}
		
		// 左武器
		if( cl_hero_data.buki_l_mdl_id != "none" )
		{
			string asset_path	= CharaHero.GetBukiMdlPath( cl_hero_data, BUKI_TYPE.LEFT );
			GameObject prefab	= ResourceLoader.Load( asset_path ) as GameObject;
			
			mdls[ 1 ]	= SceneManager.Instantiate( prefab ) as GameObject;
			mdls[ 1 ].transform.parent			= this.m_node_trans[ 3 ];
			mdls[ 1 ].transform.localPosition	= Vector3.zero;
			mdls[ 1 ].transform.localScale		= Vector3.one;
			mdls[ 1 ].transform.localRotation	= Quaternion.identity;
		}

		this.is_weapon_instantiated	= true;
	}

	/// <summary>
	/// 傭兵の構成アセットパスを取得
	/// </summary>
	public static List< string > GetAssetList( int hero_id )
	{
		// Lists the model, motion set, material and weapon paths. Weapon paths are added whenever
		// the id is not "none", without the cannoneer check that AttachWeapon makes.
		var list	= new List< string >();
		var cl_data	= DataTableManager.GetData< ClHeroData >(hero_id);

		// 傭兵モデル
		list.Add( BtlDef.CHARA_MDL_PATH + cl_data.mdl_name + ".prefab" );

		// モーションセット
		var cl_unit_type	= DataTableManager.GetData< ClUnitTypeData >(cl_data.unit_type);
		list.Add( CharaHero.GetMotionSetPath( cl_unit_type ) );
		
		// マテリアル
		list.AddRange( CharaMaterialSwitcher.GetMaterialPathAll( cl_data ) );
		
		// 武器モデル
		if( cl_data.buki_r_mdl_id != "none" )
		{
			list.Add( CharaHero.GetBukiMdlPath( cl_data, BUKI_TYPE.RIGHT ) );
		}
		if( cl_data.buki_l_mdl_id != "none" )
		{
			list.Add( CharaHero.GetBukiMdlPath( cl_data, BUKI_TYPE.LEFT ) );
		}
		
		return list;
	}
}
