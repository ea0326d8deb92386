/*
 * Header panel of the friend-visit scene. Awake attaches the return button's handler and fills in
 * a name, a level and a leader portrait from UserDataManager. The portrait loads through an
 * asset-bundle enumerator that Update advances once per frame and fades in when it finishes. The
 * return button requests fresh user data from the server and, on success, stores it and changes to
 * the "sim" scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendSimMainUI : MonoBehaviour
{
	[SerializeField] private UIEventListener m_agito_button;
	[SerializeField] private UILabel         m_player_name;
	[SerializeField] private UILabel         m_player_level;
	[SerializeField] private UISprite        m_exp_gauge;

	[SerializeField] private UITexture       m_leader_tex;
	[SerializeField] private UISprite        m_leader_type_icon;

	[SerializeField] private UILabel         m_agito_label;

	private IEnumerator<Texture2D> m_pict_loader = null;
	private string m_crnt_pict_path = string.Empty;

	public GameObject AgitoButton{ get{ return m_agito_button.gameObject; } }

	private void Awake()
	{
		// ボタンにメソッド登録
		if( m_agito_button != null )
		{
			m_agito_button.onClick = this.OnClickAgito;
		}

		SetFriendParam();
	}

	private void Update()
	{
		// リーダー画像のロード待ち
		if ( m_leader_tex != null && m_pict_loader != null && !m_pict_loader.MoveNext() )
		{
			m_leader_tex.mainTexture = m_pict_loader.Current;
			m_pict_loader            = null;

			// ロード成功したらフェードインさせる
			m_leader_tex.alpha = 0.0f;
			TweenAlpha tween_alpha = TweenAlpha.Begin( m_leader_tex.gameObject, 0.2f, 1.0f );
			tween_alpha.SetStartToCurrentValue();
		}
	}

	private void SetFriendParam()
	{
		if( m_agito_label != null){
			m_agito_label.text = Localization.Get("FRIEND_SIM_AGITO_BUTTON");
		}

		// プレイヤー名
		if( m_player_name != null ){
			m_player_name.text = UserDataManager.Param.name;
		}

		// プレイヤーレベル設定
		SetFriendLevel();

		// リーダーキャラ設定
		SetFriendLeader();
	}

	private void SetFriendLevel()
	{
		m_player_level.text  = string.Format( Localization.Get( "COMMON_PLAYER_PARAM_LEVEL" ), UserDataManager.Param.level );
		// The experience gauge is always drawn full.
		m_exp_gauge.fillAmount = 1.0f;
	}

	private void SetFriendLeader()
	{
		// リーダーヒーロー取得
		SvUserHeroData leader_hero = null;
		// Takes the first hero with is_leader equal to 1 in the dictionary's enumeration order. If
		// there is none, the portrait and class icon are left untouched.
		foreach ( SvUserHeroData hero in UserDataManager.Heroes.Values ) {
			if ( hero.is_leader == 1 ) {
				leader_hero = hero;
				break;
			}
		}

		if ( leader_hero != null ) {
			// 画像
			string tex_path = HeroUtil.GetTexturePath( leader_hero.hero_id, CharacterData.CHARA_TEX_SIZE.S_SIZE );
			// Loading is skipped when the path matches the last one requested, so repeated calls
			// do not restart the same load.
			if ( !tex_path.Equals( m_crnt_pict_path ) ) {
				// 以前設定されているテクスチャ破棄
				m_leader_tex.mainTexture = null;
				m_pict_loader            = AssetBundleManager.LoadAsset<Texture2D>( tex_path, true );
				m_crnt_pict_path         = tex_path;
			}


			// クラスアイコン
			ClHeroData    hero_data = DataTableManager.GetData<ClHeroData>( leader_hero.hero_id );
			ClUnitTypeData class_data = DataTableManager.GetData<ClUnitTypeData>( hero_data.unit_type );
			m_leader_type_icon.gameObject.SetActive( class_data != null );
			if ( class_data != null ) {
				m_leader_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(leader_hero.hero_id, leader_hero.awakening_type == 2);
			}
		}
	}

	/// <summary>
	/// 「アジトへ戻る」ボタン　コールバック
	/// </summary>
	private void OnClickAgito(GameObject obj)
	{
		SeManager.PlaySelect();

		ConnectBase conn = new ConnectBase();
		conn.Request( GameGetUserDataRequest.Create(), BackHome,false);
	}

	private void BackHome(bool success,ServerWebResponse response )
	{
		// A failed request does nothing, and the scene stays as it is.
		if ( success ) {
			GameGetUserDataResponse resp = response as GameGetUserDataResponse;
			UserDataManager.SetUserData( resp.user_data ,true);
			GameFunction.SetGameFunctionData( resp.functions );
			TimeManager.ServerTime = resp.server_time;
			SceneManager.ChangeScene("sim", SceneManager.Type.Object, false, true, false, true, true, true);
		}
	}
}
