/*
 * Base class for character models. LoadAssetBundle asks the subclass for its asset paths, waits
 * for the bundle manager, marks loading done and can instantiate at once. Instantiate places the
 * prefab under parent with an identity local transform, adds a material switcher that the subclass
 * fills, attaches the motion set and plays the idle motion. Flags keep loading and instantiation
 * from repeating, and Destroy unloads the same paths and clears both flags so the cycle can run
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラのモデルクラス
/// </summary>
public abstract class CharaModel : CModelBase
{
    protected CharaMaterialSwitcher m_mat_switcher = null;
	protected ClUnitTypeData m_cl_unit_type_data = null;
	protected Transform parent;
	/// <summary>
	/// Records exactly what was loaded so that Destroy unloads the same files.
	/// </summary>
	protected List< string > assets_pathes;
	protected bool is_instantiated;

	protected abstract List< string > GetAssetList();
	protected abstract string GetModelName();
	protected abstract void LoadMaterialSwitcher( CharaMaterialSwitcher switcher );

	public CharaModel( Transform parent )
	{
		this.parent			= parent;
		this.IsLoadDone		= false;
		this.is_instantiated = false;
	}

	public bool IsLoadDone{ get; protected set; }
	public ClUnitTypeData UnitTypeData{ get{ return m_cl_unit_type_data; } }

	public virtual void Destroy()
	{
		this.Release();
		if( this.assets_pathes != null )
		{
			AssetBundleManager.UnloadFile( this.assets_pathes.ToArray() );
			this.assets_pathes.Clear();
		}

		this.is_instantiated	= false;
		this.IsLoadDone			= false;
	}

	public IEnumerator LoadAssetBundle( bool auto_instantiate )
	{
		if( this.IsLoadDone )
		{
			yield break;
		}

		this.assets_pathes = this.GetAssetList();
		// When LoadFile returns false, there is no wait, but loading is still marked done.
		if( AssetBundleManager.LoadFile( this.assets_pathes.ToArray() ,true) )
		{
			while( !AssetBundleManager.IsDone )
			{
				yield return null;
			}
		}

		this.IsLoadDone = true;

		if( auto_instantiate )
		{
			this.Instantiate();
		}
	}

	public virtual void Instantiate()
	{
		if( this.is_instantiated )
		{
			return;
		}

		// The model must exist first, because the material switcher and the motion set both work
		// on m_mdl.
		this.InstantiateModel();
		this.AttachMaterialSwitcher();
		this.AttachMotion( this.m_cl_unit_type_data );
		this.PlayMotion( BTL_MOTION.IDLE );

		this.is_instantiated	= true;
	}

	private void InstantiateModel()
	{
		var mdl_name	= GetModelName();
		var mdl_path	= BtlDef.CHARA_MDL_PATH + mdl_name + ".prefab";

		this.Load( mdl_path, this.parent );
		this.m_mdl.transform.localPosition	= UnityEngine.Vector3.zero;
		this.m_mdl.transform.localRotation	= UnityEngine.Quaternion.identity;
		this.m_mdl.transform.localScale		= UnityEngine.Vector3.one;
	}

	private void AttachMaterialSwitcher()
	{
		this.m_mat_switcher = this.m_mdl.AddComponent<CharaMaterialSwitcher>();
		this.LoadMaterialSwitcher(this.m_mat_switcher);
		this.m_mat_switcher.SetMaterial(this.m_mdl.transform);
	}

	private void AttachMotion( ClUnitTypeData unit_type )
	{
		if( unit_type != null )
		{
			CharaHero.SetMotionSet( this.m_cl_unit_type_data, this.m_mdl );
		}
	}

	public string GetMotionName( BTL_MOTION type )
	{
		BTL_MOTION motion_type = type;
		// Cannoneers swap only the idle and walk motions for gunner variants; every other motion
		// passes through unchanged.
		if( this.m_cl_unit_type_data != null
		&&  this.m_cl_unit_type_data.cannoneer	)
		{	// 砲撃手は待機/歩行モーションだけ別のものを呼ぶ
			switch( type )
			{
			case BTL_MOTION.IDLE: motion_type = BTL_MOTION.GUNNER_IDLE;	break;
			case BTL_MOTION.WALK: motion_type = BTL_MOTION.GUNNER_WALK;	break;
			}
		}

		// The motion enum's integer value is the key into the motion table.
		var mdl_data	= DataTableManager.GetData< BtlMotionData >((int)motion_type);
		return mdl_data.name;
	}

	public void PlayMotion( BTL_MOTION type )
	{
		this.PlayMotion( this.GetMotionName( type ) );
	}

	public void PlayMotion( string clip_name )
	{
		this.m_mdl.animation.Play( clip_name );
	}
}
