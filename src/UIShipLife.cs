/*
 * Displays one player type's ship life as a gauge and a name label. SetHP links the gauge to the
 * shared LifePoint in the battle's game parameters and must run before Update will animate. HP
 * change events for this player type either set the gauge at once or start a damage effect. In the
 * damage case, Update drains the gauge from the pre-hit value to the current value over the
 * animation's duration.
 */
using UnityEngine;

/// <summary>
/// ライフ
/// </summary>
public class UIShipLife : BtlUIComponent
{
	#region PROPARTY

	// ライフゲージ
	public BtlGauge lifeGauge;
	// ライフ数値
	public UILabel lifeNumber;

	// ライフ更新時の演出用Animationの例
	public Animation animDamaged;
	// ライフ更新時の演出用エフェクトの例
	public GameObject effDamaged;
	
	/// <summary>
	/// Also used as the index into the battle's ship HP list and into the start data's player list.
	/// </summary>
	public PLAYER_TYPE playerType;

	/// <summary>
	/// Evaluated on the remaining fraction of the drain time: 1 at the start of a drain, 0 at the
	/// end.
	/// </summary>
	public AnimationCurve decreaseSpeed;
	
	public UILabel m_name_label;

	#endregion

	#region メンバ

	// animDamaged使用時、ダメージエフェクトは必須か
	private bool enableEffect;
	// ダメージエフェクトの時間
	private float duration;

	// 現在ライフPを参照管理する
	private LifePoint refCrntLife;
	// ダメージエフェクト用にダメージを受ける前のライフP
	private LifePoint beforeDamagedLife;

	// ゲージが現在表示しているライフ
	private float dispLife;

	// ライフゲージ始点
	private Vector3 gaugeStart;
	// ライフゲージ終点
	private Vector3 gaugeEnd;

	// 減少するまでの時間
	private float decreasingTime;

	private bool initialized;

	#endregion
	
	#region MonoBehaviour function

	private void Awake()
	{
		// ダメージエフェクトのパーティクルを取得。
		if (effDamaged != null)
		{
			// Includes inactive children, so the particles are found even while the effect object
			// is hidden.
			particleDameged = effDamaged.GetComponentsInChildren<ParticleSystem>(true);
		}

		// ダメージ演出の時間
		duration = 1f;
		// 母艦のダメージ演出（使用時、エフェクトの時間も同期させる）
		if (animDamaged != null)
		{
			// The effect path needs both the damage animation and the particle array; otherwise
			// hits update the gauge directly.
			enableEffect = (particleDameged == null) ? false : true;
			duration = animDamaged["HPGaugeDamage"].length;
		}

		var sprGauge = lifeGauge.GetComponent<UISprite>();
		if (sprGauge != null)
		{
			// The left and right side points of the gauge sprite set where the damage effect can
			// sit along the bar.
			var sides = sprGauge.GetSides(sprGauge.transform);
			gaugeStart = sides[0];
			gaugeEnd = sides[2];
			this.sprGauge = sprGauge;
		}

		initialized = false;
	}

	
	/// <summary>
	/// 初期処理
	/// </summary>
	public override void Init()
	{
		// 生成時個別処理
		BtlMain.GetBtlMain().m_game_param.eventHPChanged += OnHpChanged;
	}
	
	public void SetHP()
	{
		var param = BtlMain.GetBtlMain().m_game_param;
		// Keeps a reference to the shared LifePoint, not a copy, so later reads see HP changes
		// without a new lookup.
		refCrntLife = param.m_ship_hps[(int)playerType];
		ApplyGauge(refCrntLife.m_hp, refCrntLife.m_max_hp);

		beforeDamagedLife = new LifePoint();
		beforeDamagedLife.m_hp = refCrntLife.m_hp;
		beforeDamagedLife.m_max_hp = refCrntLife.m_max_hp;

		dispLife = refCrntLife.m_hp;

		initialized = true;

		var info = BtlMain.GetBtlMain().m_start_data.player_data[( int )playerType];

		m_name_label.text = info.name; 
	}

	private void OnDestroy()
	{
		// 削除時個別処理
		BtlMain.GetBtlMain().m_game_param.eventHPChanged -= OnHpChanged;
	}
	
	/// <summary>
	/// 実行
	/// </summary>
	public override void Exec()
	{
		// HPの変更はEventで対応
	}

	private void Update()
	{
		if (initialized == false)
		{
			return;
		}

		if (animDamaged != null)
		{
			if (animDamaged.isPlaying)
			{
				// アニメーション実行中はバッチを再表示
				sprGauge.MarkAsChanged();
			}
		}

		// カーブ制御
		if (0f < decreasingTime)
		{
			decreasingTime -= Time.deltaTime;
			// The clamp keeps the remaining time from going below 0 on the last frame of a drain.
			decreasingTime = Mathf.Clamp(decreasingTime, 0f, decreasingTime);

			var speed = decreaseSpeed.Evaluate(decreasingTime / duration);
			// Blends from the pre-hit HP to the current HP. For example, pre-hit 1000, current 600
			// and a curve value of 0.5 show 800, rounded up.
			dispLife = (beforeDamagedLife.m_hp - refCrntLife.m_hp) * speed + refCrntLife.m_hp;
			dispLife = Mathf.CeilToInt(dispLife);
			ApplyGauge(dispLife, refCrntLife.m_max_hp);
		}
		else
		{
			// While no drain is running, the pre-hit value follows the current HP so the next hit
			// starts from the right place.
			beforeDamagedLife.m_hp = refCrntLife.m_hp;
		}
	}
	
	private void OnHpChanged(PLAYER_TYPE changedType)
	{
		if (playerType != changedType)
		{
			return;

		}

		if (enableEffect)
		{
			// エフェクトが有る時のみ
			StartDamagedEffect();
		}
		else
		{
			// ゲージの更新
			ApplyGauge( refCrntLife.m_hp, refCrntLife.m_max_hp );
		}
	}

	public void ApplyGauge( float crntLife, float maxLife )
	{
		float ratio = crntLife / maxLife;
		// ゲージの数値更新
		lifeGauge.SetAmount( ratio );
	}
	
	/// <summary>
	/// ダメージエフェクトを開始する
	/// </summary>
	private void StartDamagedEffect()
	{
		// アニメーションの再生
		animDamaged.Play("HPGaugeDamage");

		// エフェクトの再生
		if (particleDameged != null)
		{
			foreach (var particle in particleDameged)
			{
				particle.Play();
			}
		}

		// エフェクトの位置
		var vec = (gaugeEnd - gaugeStart);
		vec *= beforeDamagedLife.GetRatio();
		// The effect is placed at the gauge point for the HP before the hit.
		var effectPos = gaugeStart + vec;
		effDamaged.transform.localPosition = effectPos;

		if (0f < decreasingTime)
		{
			// If a hit lands during a drain, the new drain starts from the value the gauge
			// currently shows, not the older pre-hit HP.
			beforeDamagedLife.m_hp = (int)dispLife;
		}

		// 減少時間
		decreasingTime = duration;
	}
	
	private ParticleSystem[] particleDameged;
	private UISprite sprGauge;
	
	#endregion
}
