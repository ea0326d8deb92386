/*
 * A crew character model. The constructor looks up the crew's client data, and its unit type
 * through the server crew list. The base class's load and instantiate flow then uses the overrides
 * here for the asset list, the model name and the material setup, and Instantiate also copies the
 * parent's layer onto the model.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 傭兵仲間のモデルクラス
/// </summary>
public class CrewModel : CharaModel
{
	private ClCrewData cl_data	= null;
		
	// 隠蔽
	private CrewModel() : base( null ){}

	/// <summary>
	/// crew_id is used both as the client table key and as the index into the server crewList,
	/// which supplies the unit type.
	/// </summary>
	public CrewModel( Transform parent, int crew_id ) : base( parent )
	{
		this.cl_data		= DataTableManager.GetData< ClCrewData >(crew_id);
		var sv_data			= BaseDataManager.GetBaseData().crewList[crew_id];
		this.m_cl_unit_type_data	= DataTableManager.GetData< ClUnitTypeData >(sv_data.unit_type_id);
	}

	/// <summary>
	/// The layer is set after the base call, because the model exists only once base.Instantiate
	/// has run.
	/// </summary>
	public override void Instantiate()
	{
		// モデルの設置
		base.Instantiate();

		// レイヤー設定
		Utility.SetLayerRecursively( this.m_mdl, this.parent.gameObject.layer, false );
	}
	
	public override void Destroy()
	{
		base.Destroy();
	}
	
	protected override void LoadMaterialSwitcher( CharaMaterialSwitcher switcher )
	{
		switcher.Load( this.cl_data );
	}
	
	protected override List<string> GetAssetList()
	{
		return GetAssetList( this.cl_data.key.id );
	}

	protected override string GetModelName()
	{
		return this.cl_data.at_mdl_id;
	}

	/// <summary>
	/// 戦で使う傭兵仲間の構成アセットパスを取得
	/// </summary>
	public static List< string > GetAssetList( int crew_id )
	{
		// Lists the model path, then all material paths, then the motion set path. The unit type
		// comes from server data, as in the constructor.
		var list	= new List< string >();
		var cl_data = DataTableManager.GetData< ClCrewData >(crew_id);

		// モデル
		list.Add( CharaCrew.GetMdlPath( cl_data, 0 ) );

		// マテリアル
		list.AddRange( CharaMaterialSwitcher.GetMaterialPathAll( cl_data ) );
		
		// モーションセット
		var sv_data = BaseDataManager.GetBaseData().crewList[crew_id];
		var cl_unit_type			 = DataTableManager.GetData< ClUnitTypeData >(sv_data.unit_type_id);
		list.Add( CharaHero.GetMotionSetPath( cl_unit_type ) );

		return list;
	}
}
