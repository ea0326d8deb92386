/*
 * Cannon selector button that shows a bullet count, reload progress and fire effects. Init sets
 * the index and count. Use spends a bullet and marks the button as reloading. SetReloadSecRatio,
 * fed the remaining reload ratio, drives the fill timer and switches between the reloading and
 * active states. AddBulletNum animates refills one bullet at a time. Clips are looked up by name
 * through anim_name indexed by ANIM_NAME, so both lists must keep the same order.
 */
using UnityEngine;
using System.Collections;

public class UICannonButton : UISelectButton
{
	public const string ICON_ASSET_BUNDLE = "UI/Battle/Cannons/";

	public bool IsReloading { get; private set; }
	public int BulletNum { get; private set; }
	public int Index { get; private set; }
	public UISprite reloadTimer;		// 再装填時間表示用
	public UILabel labelBulletNum;
	public AnimationClip animFire;
	public ParticleSystem effFire;
	public UIWidget reloadingEffect;	// リロード待ちエフェクト

	public Color m_disableColor;		// DisableButton の時の色

	public GameObject m_selected_obj;

	private AnimationState animFireState;
	private UIButton[] buttons;

	private enum ANIM_NAME {
		RELOAD,
		SHOOT,
		RELOAD_STAY,
	};
	private static string[] anim_name = {
		"BattleCannonReload",	// リロード
		"BattleCannonShoot",		// 発射
		"BattleCannonReloadStay",		// リロード待機

	};

	protected override void Awake()
	{
		base.Awake();

		if (effFire != null) {
			effFire.playOnAwake = false;
		}

		// The fire clip goes on layer 10 in blend mode and plays once, so it overlays the reload
		// clips instead of replacing them.
		if (animFire != null) {
			anim.AddClip(animFire, animFire.name);
			animFireState = anim[animFire.name];
			animFireState.layer = 10;
			animFireState.blendMode = AnimationBlendMode.Blend;
			animFireState.wrapMode = WrapMode.Once;
		}

		if (reloadingEffect != null) {
			reloadingEffect.gameObject.SetActive(false);
		}

		reloadTimer.enabled = false;

		buttons = GetComponentsInChildren<UIButton>();

		BulletNum = 0;	// パラメータが送られてくる前に操作されることへの対策
	}

	public void Load(int id, string icon_name)
	{
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(int index, int num)
	{
		Index = index;
		BulletNum = num;
		m_selected_obj.SetActive( false );

		if (labelBulletNum != null) {
			labelBulletNum.text = BulletNum.ToString();
		}
	}

	protected override void SetActive(bool sw)
	{
		base.SetActive(sw);
	}

	public void AddBulletNum(int add)
	{
		StartCoroutine(BulletAddAnim(add));
	}

	/// <summary>
	/// Adds one bullet per step, playing the reload clip and a sound each time, with 0.2 s between
	/// steps. With 3 bullets, the count rises at 0, 0.2 and 0.4 s.
	/// </summary>
	private IEnumerator BulletAddAnim(int num)
	{
		for (int i = 0; i < num; i++) {
			anim.Play (anim_name[(int)ANIM_NAME.RELOAD]);
			BulletNum++;

			if (labelBulletNum != null) {
				labelBulletNum.text = BulletNum.ToString();
			}

			SeManager.PlaySE ("BTL_42");

			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Deselects the button, marks it reloading and plays the fire effects before spending the
	/// bullet. At zero the count is clamped and reloading is cleared, so the button stays inactive
	/// until refilled.
	/// </summary>
	public void Use()
	{
		IsActive = false;
		IsSelected = false;
		IsReloading = true;

		// 再生
		if (effFire != null) {
			effFire.Play(true);
		}
		if (animFire != null) {
			animFireState.normalizedTime = 0f;
			animFireState.enabled = true;
			animFireState.weight = 1f;
		}

		BulletNum--;

		if (BulletNum <= 0) {
			BulletNum = 0;
			IsReloading = false;
			IsSelected = false;
			IsActive = false;
		}

		if (labelBulletNum != null) {
			labelBulletNum.text = BulletNum.ToString();
		}
	}

	/// <summary>
	/// ratio is the reload time left over the full reload time (ShipCannonManager.GetCannonTimerRatio):
	/// the timer fill is 1 - ratio, so 0 or less finishes the reload. E.g. 0.25 left gives a fill of 0.75.
	/// </summary>
	public void SetReloadSecRatio(float ratio)
	{
		// An empty button ignores reload progress and keeps the state Use left it in.
		if (BulletNum <= 0) {
			return;
		}

		ratio = 1f - ratio;
		reloadTimer.fillAmount = ratio;

		if (1f <= ratio) {
			// The reload clip and white colour come back only on the change out of reloading, so
			// repeated calls after completion don't restart them.
			if (IsReloading) {
				if (anim.GetClip(anim_name[(int)ANIM_NAME.RELOAD])) {
					anim.Stop ();
					anim.Play (anim_name[(int)ANIM_NAME.RELOAD]);
				}

				sprite.color = Color.white;
			}

			IsReloading = false;
			IsActive = true;
			reloadTimer.enabled = false;
			if (reloadingEffect != null && reloadingEffect.gameObject.activeSelf) {
				reloadingEffect.gameObject.SetActive(false);
			}
		} else {
			IsReloading = true;
			IsActive = false;
			reloadTimer.enabled = true;
			sprite.color = m_disableColor;

			if (reloadingEffect != null && !reloadingEffect.gameObject.activeSelf) {
				reloadingEffect.gameObject.SetActive(true);
				BtlUI.PlayTween(reloadingEffect.gameObject);
			}

			// The reload-stay clip starts from time 0 only when nothing else is playing, so it
			// doesn't cut off the fire or reload clip.
			if( !anim.isPlaying ){
				AnimationClip clip = anim.GetClip(anim_name[(int)ANIM_NAME.RELOAD_STAY]);
				if( clip != null ){
					anim[anim_name[(int)ANIM_NAME.RELOAD_STAY]].time = 0.0f;
					anim.Play (anim_name[(int)ANIM_NAME.RELOAD_STAY]);
				}
			}
		}
	}

	protected override void OnClick()
	{
	}

	public void ReloadOff()
	{
		IsReloading = false;
		IsActive = false;
		reloadTimer.enabled = false;
		if (reloadingEffect != null && reloadingEffect.gameObject.activeSelf) {
			reloadingEffect.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 砲台使用不能。結果画面遷移用
	/// </summary>
	public void SetDisable()
	{
		// Disables every child UIButton not already disabled and tints the bullet label with that
		// button's disabled colour.
		for( int i = 0; i < buttons.Length; ++i ){
			if( buttons[i].state != UIButtonColor.State.Disabled ){
				buttons[i].SetState(UIButtonColor.State.Disabled, true);
				labelBulletNum.color = buttons[i].disabledColor;
			}
		}
	}
}
