/*
 * Wraps one instantiated effect object and runs its animations, particle systems, renderers,
 * tweeners and trails through a reusable lifecycle. Create collects the child components once,
 * hides them, and caches the start values of the first PTC_SIZE_MAX particle systems. Start places
 * the object and replays everything. Exec is called once per frame while m_flag is set: it reveals
 * renderers, applies fade-out alpha and decides when the effect has finished. Stop begins an
 * optional fade, and End hides the object, clears m_flag and reports m_index through
 * m_eventDestroy.
 */
using PigeonCoopToolkit.Effects.Trails;
using System;
using UnityEngine;

// エフェクト管理.
public class BtlEffect : MonoBehaviour
{
	/// <summary>
	/// Slot index assigned by Create; End passes it to m_eventDestroy so the owner can find this
	/// instance.
	/// </summary>
	public int m_index = -1;	// インデックス.
	public GameObject	m_ptc = null;	// エフェクト インスタンス.
	public Animation[]	m_anim	= null;	// アニメーション.
	public ParticleSystem[] m_ps = null;	// パーティクル情報.
	public Renderer[]	m_renderers = null;	// レンダラー.
	public UITweener[] m_tweeners = null;	// UITweener.
	public SmokeTrail[] m_smoke_trails	= null;	// SmokeTrail.
	public Trail[] m_trails	= null;	// Trail.
	/// <summary>
	/// Capacity of the five cached particle arrays allocated in Load; Create, Start and
	/// SetOffsetScale read or write cached values only for the first this many non-null particle
	/// systems.
	/// </summary>
	public static int	PTC_SIZE_MAX	= 20;	// パーティクル系最大個数.

	// 使用中フラグ.
	public bool m_flag = false;
	/// <summary>
	/// Exec counts this down by frame time, and End runs when it reaches zero; zero or below means
	/// no limit. Start resets it to zero and Stop sets it to the fade length.
	/// </summary>
	public float m_life = 0.0f;				// 寿命(0:無制限).
	public Vector3 m_speed = Vector3.zero;		// 移動速度(m/f).
	public Vector3 m_scale_speed = Vector3.zero;	// スケールアニメ速度(m/f).
	public float m_alpha = 1.0f;				// アルファ透過(0:透明～1:不透明).
	public float m_alpha_speed = 0.0f;			// アルファ透過アニメ速度(m/f).
	/// <summary>
	/// Incremented once per Exec while active and reset only by Load and Init, so it measures how
	/// many frames this instance has run; the manager recycles the highest count when an id's slots
	/// are all busy.
	/// </summary>
	public int m_counter = 0;				// 消化カウンタ.
	/// <summary>
	/// Serial set by the owner on each start; lookups carrying an older value no longer match this
	/// instance.
	/// </summary>
	public int m_uniq = 0;					// 個体ユニーク.
	/// <summary>
	/// Alpha removed per unit of frame time during a fade; while above zero it also stops Exec from
	/// ending the effect on finished playback, leaving m_life to end it.
	/// </summary>
	public float m_fade_alpha_add = 0.0f;		// 終了する際の、透過度の変化値.

	// エフェクトのループフラグを強制制御.
	public bool m_force_loop = false;

	// ループ終了監視用.
	private float m_anim_spd_sign = 1.0f;	// アニメーション速度符号（巻き戻しの場合は-1.0）

	// パーティクル情報.
	public float[]	m_startSize;
	/// <summary>
	/// Like m_startSize, indexed by the order of non-null systems in m_ps, so index n belongs to
	/// the n-th non-null system, not necessarily m_ps[n].
	/// </summary>
	public float[]	m_startSpeed;
	public float[]	m_gravityModifier;
	public float[]	m_startLifeTime;
	public float[]	m_startRotation;

	// 非表示ウエイト.
	public int	m_render_wait = 0;		// 描画開始までのウエイト(0なら即描画).

	// コマンドリプレイ時に止まらないエフェクトかどうか
	public bool m_no_time_stop = false;

	// エフェクト終了時のコールバック
	public Action<int> m_eventDestroy = null;


	// 開始時.
	public void Start()
	{
	}

	// 読み込み.
	public void Load()
	{
		// Resets every setting and allocates fresh particle caches; it also clears m_eventDestroy,
		// so a callback must be assigned after Create, which calls this.
		m_index = -1;
		m_flag = false;
		m_life = 0.0f;
		m_speed = Vector3.zero;
		m_scale_speed = Vector3.zero;
		m_alpha = 1.0f;
		m_alpha_speed = 0.0f;
		m_uniq = 0;
		m_counter = 0;
		m_fade_alpha_add = 0.0f;
		m_render_wait = 0;
		m_force_loop = false;
		m_no_time_stop = false;

		m_startSize = new float[PTC_SIZE_MAX];
		m_startSpeed = new float[PTC_SIZE_MAX];
		m_gravityModifier = new float[PTC_SIZE_MAX];
		m_startLifeTime = new float[PTC_SIZE_MAX];
		m_startRotation = new float[PTC_SIZE_MAX];

		m_eventDestroy = null;
	}

	// 初期化.
	public void Init()
	{
		// Unlike Load, keeps m_index, the particle caches and the callback, and also restores the
		// forward animation direction.
		m_flag = false;
		m_life = 0.0f;
		m_speed = Vector3.zero;
		m_scale_speed = Vector3.zero;
		m_alpha = 1.0f;
		m_alpha_speed = 0.0f;
		m_counter = 0;
		m_uniq = 0;
		m_fade_alpha_add = 0.0f;
		m_render_wait = 0;
		m_force_loop = false;
		m_anim_spd_sign = 1.0f;
	}

	// 実行.
	public void Exec()
	{
		// 不可視状態解除.
		if (m_render_wait > 0)
		{
			// Renderers hidden by Create or End stay hidden while this wait lasts; once it is
			// zero, every call re-enables the particle and collected renderers.
			m_render_wait--;
		}
		else
		{
			// パーティクルシステムの非表示残りを修正.
			if (m_ps != null)
			{
				foreach (ParticleSystem ps in m_ps)
				{
					if (ps != null)
					{
						ps.renderer.enabled = true;
					}
				}
			}
			// 非表示の部品を表示.
			if (m_renderers != null)
			{
				foreach (Renderer render in m_renderers)
				{
					render.enabled = true;
				}
			}
		}

		if (m_flag)
		{
			// エフェクトのインスタンスが無いと終了.
			if (m_ptc == null)
			{
				m_flag = false;
			}

			// is_finish starts true only when there is at least one animation or particle system,
			// so an effect with neither is never ended by this check; m_life, Stop or a direct End
			// must end it.
			bool is_finish = false;
			if (m_anim != null && m_anim.Length > 0) { is_finish = true; }
			if (m_ps != null && m_ps.Length > 0) { is_finish = true; }

			// アニメーション.
			if (m_anim != null)
			{
				foreach (Animation anim in m_anim)
				{
					// 透過度変更.
					if (m_fade_alpha_add > 0.0f)
					{
						// 動きを止めないアニメは除外.
						if (anim != null && anim.renderer != null && anim.renderer.material.HasProperty("_Color"))
						{
							Color col = anim.renderer.material.color;
							// Alpha falls by m_fade_alpha_add per unit of frame time, and the
							// renderer is hidden once alpha reaches zero.
							col.a -= m_fade_alpha_add * BtlFunc.GetFrameTime(m_no_time_stop);
							anim.renderer.material.SetColor("_Color", col);

							if (col.a <= 0.0f)
							{
								anim.renderer.enabled = false;
							}
							else
							{
								anim.renderer.enabled = true;
							}
						}
					}
					if (anim.isPlaying == true) { is_finish = false; }
				}
			}

			// パーティクル系.
			if (m_ps != null)
			{
				foreach (ParticleSystem part in m_ps)
				{
					if (part != null)
					{
						if (part.isPlaying == true) { is_finish = false; }
						if (part.isPaused == true) { is_finish = false; }	// 再生前はポーズ扱いになるので、これも加える.
					}
				}
			}

			// ループを強制制御.
			if (m_force_loop == true)
			{
				is_finish = false;
			}

			// アニメとパーティクルが無い場合は終了.
			if (is_finish == true && m_fade_alpha_add <= 0.0f)
			{
				// A fade in progress suppresses this so the fade can complete; the m_life
				// countdown below then ends the effect.
				End();
			}

			// カウンタ消化.
			m_counter++;
			if (m_life > 0.0f)
			{
				m_life -= BtlFunc.GetFrameTime(m_no_time_stop);
				if (m_life <= 0.0f)
				{
					// 使用フラグを倒す.
					End();
				}
			}
		}
	}

	// 作成.
	public void Create(int idx)
	{
		// Load runs first because it allocates the caches filled below; m_ptc must already be
		// assigned, since it is read next.
		Load();

		m_index = idx;
		// Animations, particle systems and renderers are gathered under m_ptc, while tweeners and
		// trails are gathered under this component's own object.
		m_anim = m_ptc.GetComponentsInChildren<Animation>();
		m_ps = m_ptc.GetComponentsInChildren<ParticleSystem>();
		m_renderers = m_ptc.GetComponentsInChildren<Renderer>();
		m_tweeners = gameObject.GetComponentsInChildren<UITweener>();
		m_smoke_trails = gameObject.GetComponentsInChildren<SmokeTrail>();
		m_trails = gameObject.GetComponentsInChildren<Trail>();

		// エフェクト位置指定用.
		if (m_ptc != null) { m_ptc.SetActive(false); }

		// アニメーション.
		if (m_anim != null)
		{
			foreach (Animation anim in m_anim)
			{
				anim.gameObject.SetActive(false);
				foreach (AnimationState state in anim)
				{
					state.enabled = false;
				}
			}
		}

		// パーティクル系.
		if (m_ps != null)
		{
			int cnt = 0;
			// cnt advances only for non-null systems, matching the counters in Start and
			// SetOffsetScale so each index maps to the same system.
			foreach (ParticleSystem part in m_ps)
			{
				if (part != null)
				{
					part.gameObject.SetActive(false);
					m_startSize[cnt] = part.startSize;
					m_startSpeed[cnt] = part.startSpeed;
					m_gravityModifier[cnt] = part.gravityModifier;
					m_startLifeTime[cnt]= part.startLifetime;
					m_startRotation[cnt]= part.startRotation;
					cnt++;
					// When the limit is reached the loop stops after the 20th system. Start and
					// SetOffsetScale leave any system beyond that at its own values.
					if (cnt >= PTC_SIZE_MAX)
					{
						BtlFunc.DEBUG_BREAK();
						break;
					}
				}
			}
		}

		// 非表示の部品.
		if (m_renderers != null)
		{
			foreach (Renderer render in m_renderers)
			{
				render.enabled = false;
			}
		}
	}

	// 解放.
	public void Release()
	{
		m_ptc = null;
		m_anim = null;
		m_ps = null;
		m_renderers = null;
		m_tweeners = null;
	}

	// 始動.
	public void Start(Vector3 pos, Quaternion qua, bool force_loop, bool no_time_stop = false)
	{
		// エフェクト位置指定.
		if (m_ptc != null)
		{
			m_ptc.SetActive(true);
			m_ptc.transform.position = pos;
			m_ptc.transform.rotation = qua;
		}

		// アニメーション.
		if (m_anim != null)
		{
			foreach (Animation anim in m_anim)
			{
				anim.gameObject.SetActive(true);
				foreach (AnimationState state in anim)
				{
					state.enabled = true;
					// Rewinding every state to time zero replays the animation from its start each
					// time the slot is reused.
					state.time = 0.0f;
				}
			}
		}

		// パーティクル系.
		if (m_ps != null)
		{
			int cnt = 0;
			foreach (ParticleSystem part in m_ps)
			{
				if (part != null)
				{
					part.gameObject.SetActive(true);

					if (cnt < PTC_SIZE_MAX)
					{
						// Only lifetime and rotation are restored here; size, speed and gravity
						// are rebuilt from the cache by SetOffsetScale.
						part.startLifetime = m_startLifeTime[cnt];
						part.startRotation = m_startRotation[cnt];
					}
					part.Play();
					cnt++;
				}
			}
		}

		// UITweener
		if (m_tweeners != null)
		{
			foreach (UITweener twn in m_tweeners)
			{
				// ResetToBeginning before PlayForward makes each tween start over instead of
				// continuing from its previous use.
				twn.ResetToBeginning();
				twn.PlayForward();
			}
		}

		// smoke trail.
		if (m_smoke_trails != null)
		{
			foreach (SmokeTrail smoke_trail in m_smoke_trails)
			{
				smoke_trail.SetLastPosition(pos);
			}
		}

		// trail.
		if (m_trails != null)
		{
			foreach (Trail trail in m_trails)
			{
				trail.SetLastPosition(pos);
			}
		}

		m_flag = true;
		m_render_wait = 0;
		m_fade_alpha_add = 0.0f;
		// Clearing the life and any pending fade keeps a restarted slot from inheriting an earlier
		// Stop.
		m_life = 0.0f;
		m_force_loop = force_loop;
		m_no_time_stop = no_time_stop;
	}

	// 終了.
	public void End()
	{
		if (m_ptc != null) { m_ptc.SetActive(false); }
		if (m_anim != null)
		{
			foreach (Animation anim in m_anim)
			{
				anim.gameObject.SetActive(false);
				foreach (AnimationState state in anim)
				{
					state.enabled = false;
				}
			}
		}
		if (m_ps != null)
		{
			foreach (ParticleSystem part in m_ps)
			{
				if (part != null)
				{
					part.gameObject.SetActive(false);
				}
			}
		}

		// 非表示の部品.
		if (m_renderers != null)
		{
			foreach (Renderer render in m_renderers)
			{
				render.enabled = false;
			}
		}

		m_flag = false;

		m_fade_alpha_add = 0.0f;

		// 終了時のイベント
		if(m_eventDestroy != null)
		{
			// The callback runs last, after the object is hidden and m_flag is cleared, so a
			// handler sees the effect already inactive.
			m_eventDestroy(m_index);
		}
	}

	// 終了.
	public void Stop(float fade)
	{
		// Stops playback without hiding anything; with a positive fade the effect stays active
		// while Exec fades it and counts m_life down, otherwise it ends at once.
		if (m_anim != null)
		{
			foreach (Animation anim in m_anim)
			{
				if (anim != null)
				{
					anim.Stop();
				}
			}
		}

		if (m_ps != null)
		{
			foreach (ParticleSystem part in m_ps)
			{
				if (part != null)
				{
					part.Stop();
				}
			}
		}

		if (fade > 0.0f)
		{
			// Example: fade 0.25 gives an alpha step of 4 per unit of frame time and m_life 0.25,
			// so an opaque material reaches zero alpha just as the life runs out.
			m_fade_alpha_add = 1.0f / fade;
			m_life = fade;
		}
		else
		{
			End();
		}
	}

	public void Destroy()
	{
		// Only clears m_flag: nothing is hidden and m_eventDestroy is not called, so the instance
		// stays in place for reuse.
		m_flag = false;
	}

	// 再生速度を指定する.
	public void SetPlaySpeed(float speed)
	{
		// 早送りテスト.
		if (m_anim != null)
		{
			foreach (Animation anim in m_anim)
			{
				foreach (AnimationState state in anim)
				{
					// The debug offset is added before the direction sign is applied; example:
					// speed 1, offset 0.5, reversed gives -1.5. Particle systems get the same sum
					// without the sign.
					state.speed = (speed + BtlDebugParam.DBGPRM.EFF_ADD_SPEED) * m_anim_spd_sign;
				}
			}
		}
		if (m_ps != null)
		{
			foreach (ParticleSystem part in m_ps)
			{
				if (part != null)
				{
					part.playbackSpeed = speed + BtlDebugParam.DBGPRM.EFF_ADD_SPEED;
				}
			}
		}
	}

	// 位置指定.
	public void SetPos(Vector3 pos)
	{
		if (m_ptc != null)
		{
			m_ptc.transform.position = pos;
		}
	}

	// 回転指定.
	public void SetRotation(Quaternion rot)
	{
		if (m_ptc != null)
		{
			m_ptc.transform.rotation = rot;
		}
	}

	// スケールのオフセット指定.
	public void SetOffsetScale(Vector3 scale)
	{
		if (m_ptc != null)
		{
			m_ptc.transform.localScale = scale;
		}

		// パーティクル系のサイズ調整.
		if (m_ps != null)
		{
			float add_scale = scale.x;	// パーティクルは本体スケール値をコピー出来ないので.
			int cnt = 0;
			foreach (ParticleSystem part in m_ps)
			{
				if (part != null)
				{
					if (cnt < PTC_SIZE_MAX)
					{
						// Scales the values cached by Create, not the current ones, so repeated
						// calls do not compound; example: cached size 0.5, scale.x 2 and offset 0
						// give 1.0.
						part.startSize = m_startSize[cnt] * (add_scale + BtlDebugParam.DBGPRM.EFF_ADD_SCALE);
						part.startSpeed = m_startSpeed[cnt] * (add_scale + BtlDebugParam.DBGPRM.EFF_ADD_SCALE);
						part.gravityModifier = m_gravityModifier[cnt] * (add_scale + BtlDebugParam.DBGPRM.EFF_ADD_SCALE);
					}
					cnt++;
				}
			}
		}
	}

	// 色指定.
	public void SetColor(float r, float g, float b, float a)
	{
		if (m_anim != null)
		{
			foreach (Animation anim in m_anim)
			{
				// Replaces all four channels on the animation renderers and on every collected
				// renderer; materials without a _Color property are left alone.
				if (anim.renderer != null && anim.renderer.material.HasProperty("_Color"))
				{
					Color col = anim.renderer.material.color;
					col.r = r;
					col.g = g;
					col.b = b;
					col.a = a;
					anim.renderer.material.SetColor("_Color", col);
				}
			}
		}
		if (m_renderers != null)
		{
			foreach (Renderer render in m_renderers)
			{
				if (render.material.HasProperty("_Color"))
				{
					Color col = render.material.color;
					col.r = r;
					col.g = g;
					col.b = b;
					col.a = a;
					render.material.SetColor("_Color", col);
				}
			}
		}
	}

	// アニメーションを再生します.
	public void PlayAnimation(bool is_reverse)
	{
		if (m_anim != null)
		{
			// The sign is stored so later SetPlaySpeed calls keep the chosen direction.
			m_anim_spd_sign = (is_reverse == true) ? -1.0f : 1.0f;

			foreach (Animation anim in m_anim)
			{
				if (anim != null)
				{
					// 再生を一度リセットする必要がある.
					anim.Stop();
					anim.enabled = false;

					// 速度を設定する前に時間を変更する必要がある.
					foreach (AnimationState state in anim)
					{
						// Reverse playback starts at the end of each clip so that the negative
						// speed moves it back toward zero.
						state.time = (is_reverse == true) ? state.length : 0.0f;
						// The size of the current speed is given the sign, so the direction always
						// follows is_reverse.
						state.speed = Mathf.Abs(state.speed) * m_anim_spd_sign;
						anim.Play(state.name);
					}

					anim.enabled = true;
				}
			}
		}
	}
}
