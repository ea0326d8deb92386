/*
 * Icon for a ship in a dispatch fleet, showing the ship texture, a colour-coded selection frame,
 * an optional hero icon on deck, a type bonus marker, a defeat overlay and an HP gauge. SetData
 * fills all of these from one SvShipAllData, hides the overlays, stores the three callbacks and
 * subscribes to the event listener; taps and long presses are then forwarded with this ship, and
 * taps on the hero icon with that hero icon. SetHero uses only the first soldier and rebuilds the
 * hero icon only when the user hero id changes, after which SetTypeBonus shows the marker when the
 * ship and hero colours match.
 */
using UnityEngine;
using System;

/// <summary>
/// 派遣艦隊用の艦船アイコン
/// </summary>
public class SortieShip : IconBase
{
	public override IconType IconType { get { return IconType.SortieShip; } }

	/// <summary>兵アイコンを乗せる親</summary>
	[SerializeField]
	public Transform m_hero_root = null;

	/// <summary>艦のフレーム枠</summary>
	[SerializeField]
	public GameObject m_select_frame = null;

	/// <summary>タップ等のイベント受け取り用</summary>
	[SerializeField]
	public UIEventListener m_event_listener = null;

	/// <summary>艦のフレーム枠のsprite</summary>
	[SerializeField]
	public UISprite m_select_frame_sprite = null;

	/// <summary>未達成演出</summary>
	[SerializeField]
	public GameObject m_defeat_obj = null;

	/// <summary>HPゲージ</summary>
	[SerializeField]
	public UISlider m_gauge_hp = null;

	/// <summary>艦船タイプボーナス</summary>
	[SerializeField]
	public GameObject m_type_bonus_obj = null;

	/// <summary>艦上の兵アイコン</summary>
	[HideInInspector]
	public HeroIcon m_hero_icon = null;

	/// <summary>艦上の兵のコールバック</summary>
	Action<HeroIcon> m_hero_clicked = null;

	/// <summary>艦船のコールバック</summary>
	Action<SortieShip> m_ship_clicked = null;

	/// <summary>艦船の長押しコールバック</summary>
	Action<SortieShip> m_ship_long_press = null;

	/// <summary>設定された艦船情報</summary>
	public SvShipAllData m_sv_ship_all_data = null;

	/// <summary>艦上の兵の情報</summary>
	public SvUserHeroData m_sv_hero_data = null;

	/// <summary>選択状態の取得</summary>
	public bool Selected
	{
		// Selection state is the active state of the frame object itself.
		get { return m_select_frame.activeSelf; }
		set { m_select_frame.SetActive(value); }
	}

	public static SortieShip Create()
	{
		// The base factory's result is cast, so it must produce a SortieShip for this icon type.
		return (SortieShip)IconBase.Create(IconType.SortieShip);
	}

	public void SetData(SvShipAllData ship, Action<SortieShip> ship_clicked, Action<SortieShip> ship_long_press, Action<HeroIcon> hero_clicked)
	{
		// アイコン設定
		m_sv_ship_all_data = ship;
		// The texture path comes from the ship id and its level.
		SetTexture(ship.ship_id, ship.level);

		//ボーナス表示初期化
		m_type_bonus_obj.SetActive(false);

		// 兵アイコン設定
		SetHero(ship.soldiers);

		// 艦のフレームの色設定を設定
		SetSelectFrameSprite(ship.ship_id);

		//未達成演出を消しておく
		m_defeat_obj.gameObject.SetActive(false);

		//HPゲージを非表示にしておく
		m_gauge_hp.gameObject.SetActive(false);

		// コールバック設定
		m_hero_clicked = hero_clicked;
		// コールバック設定
		m_ship_clicked = ship_clicked;
		// コールバック設定
		m_ship_long_press = ship_long_press;

		// Long presses arrive through the base class's eventLongPush and are forwarded by
		// OnLongPress.
		eventLongPush = this.OnLongPress;
		m_event_listener.onClick += OnClick;
		m_event_listener.onDrag += OnDragButton;
		m_event_listener.onScroll += OnScrollButton;
		m_event_listener.onPress += OnPressButton;

		// 初期は選択枠を非表示にさせておく
		m_select_frame.SetActive(false);
	}

	public void SetReverse(bool reverse)
	{
		// reverse true leaves the texture unflipped; false mirrors it horizontally.
		m_main_texture.flip = reverse ? UITexture.Flip.Nothing : UITexture.Flip.Horizontally;
	}

	void OnLongPress(IconBase icon)
	{
		// Without a registered long-press callback the press is ignored.
		if(m_ship_long_press != null) {
			m_ship_long_press(this);
		}
	}

	/// <summary>
	/// 船のクリック
	/// </summary>
	void OnClick(GameObject go)
	{
		if (m_ship_clicked != null) {
			m_ship_clicked(this);
		}
	}

	void SetTexture(int ship_id, int level)
	{
		SetTexture(ShipBase.GetShipTexturePath(ship_id, level));
	}

	/// <summary>
	/// 選択枠の整形処理
	/// </summary>
	/// <param name="ship_id"></param>
	public void SetSelectFrameSprite(int ship_id)
	{
		//船クラスの艦種表示を行う
		SvShipData ship_data = BaseDataManager.GetBaseData().shipList[ship_id];
		// The frame sprite name comes from the colour table row for the ship's colour.
		ColorTypeData color_data = DataTableManager.GetData<ColorTypeData>(ship_data.color);
		m_select_frame_sprite.spriteName = color_data.sortie_ship_select_name;

	}

	/// <summary>
	/// 兵アイコンを設定
	/// </summary>
	/// <param name="soldier"></param>
	public void SetHero(SvSoldierTeamObj[] soldier)
	{
		// nullが設定されたら簡単に表現の元を消させる
		if (soldier == null || soldier.Length == 0 || soldier[0].hero.hero_id == 0) {
			// A null or empty soldier list, or a first hero id of 0, removes any current hero icon
			// and hides the bonus marker.
			if (m_hero_icon != null) {
				m_type_bonus_obj.SetActive(false);
				Destroy(m_hero_icon.gameObject);
			}

			return;
		}

		// アイコンがある場合は同一キャラかチェック
		if (m_hero_icon != null && m_sv_hero_data != null) {
			// 同じなら渡さない
			if (m_sv_hero_data.user_hero_id == soldier[0].hero.user_hero_id) {
				// The same user hero id keeps the current icon and skips the bonus refresh.
				return;
			}
			// A different hero replaces the old icon before the new one is built.
			Destroy(m_hero_icon.gameObject);
		}

		m_sv_hero_data = soldier[0].hero;

		// 兵アイコン作成
		m_hero_icon = HeroIcon.Create();
		// The awakened flag passed to the icon is derived from the hero's awakening_type.
		m_hero_icon.SetHero(soldier[0].hero, HeroUtil.IsAwoken((HeroAwakeningTypeDef)m_sv_hero_data.awakening_type), true);
		// The hero icon draws one depth above the ship texture so it appears on deck.
		m_hero_icon.SetDepth(m_main_texture.depth + 1);
		m_hero_icon.eventClicked = OnClickHeroIcon;

		// 艦の上にのせる
		Transform trans = m_hero_icon.transform;
		// The icon's local transform is reset so it sits exactly at the hero root.
		trans.parent = m_hero_root;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;

		//タイプボーナス表示
		SetTypeBonus();
	}
	/// <summary>
	/// タイプボーナスを設定
	/// </summary>
	void SetTypeBonus()
	{
		// 誰も居ないなら隠す
		if(m_sv_hero_data == null)
		{
			// With no hero data the marker is hidden.
			m_type_bonus_obj.SetActive(false);
			return;
		}
		SvShipData		ship_data = BaseDataManager.GetBaseData().shipList[m_sv_ship_all_data.ship_id];
		// Ship and hero master data are looked up by id; the marker is shown only when both colour
		// values are equal.
		SvHeroData		hero_data = BaseDataManager.GetBaseData().heroList[m_sv_hero_data.hero_id];
		//艦上ボーナス
		m_type_bonus_obj.SetActive(ship_data.color == hero_data.color);
	}

	/// <summary>
	/// 撃破表現ON
	/// </summary>
	public void SetDefeat()
	{
		// SetData hides this overlay again.
		m_defeat_obj.gameObject.SetActive(true);
	}

	/// <summary>
	/// HPゲージON
	/// </summary>
	public void SetHP(float hp)
	{
		m_gauge_hp.gameObject.SetActive(true);
		// The value goes directly to the slider; NGUI sliders use 0 to 1.
		m_gauge_hp.value = hp;
	}

	/// <summary>
	/// 艦上の兵アイコンを撃破表現したい時はこちら
	/// </summary>
	public void SetDefeatHero()
	{
		if (m_hero_icon != null)
		{
			// Does nothing when the ship has no hero icon.
			m_hero_icon.SetDefeat();
		}
	}

	/// <summary>
	/// 艦上の兵アイコンHPゲージとスキルゲージを変更したいときはこちら
	/// </summary>
	public void SetHPSkill(float hp, float skill)
	{
		if (m_hero_icon != null)
		{
			m_hero_icon.SetHPSkill(hp, skill);
		}
	}

	/// <summary>
	/// 艦上の兵アイコンのクリックイベント
	/// </summary>
	/// <param name="icon_base"></param>
	void OnClickHeroIcon(IconBase icon_base)
	{
		// This handler is only assigned to the hero icon's eventClicked, so the cast holds.
		HeroIcon hero_icon = (HeroIcon)icon_base;
		if (m_hero_clicked != null) {
			m_hero_clicked(hero_icon);
		}
	}
}
