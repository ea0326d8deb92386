/*
 * Awards battle stars when the enemy's HP changes. unreachedStar starts at MAX and is used as a
 * bit mask. Each newly set bit in the game param's star state is removed from the mask and
 * counted. In PvP a moving star flies from that condition's start point to the slot for the
 * running count, and a label names the condition. ExecMovingStar moves active stars by their speed
 * each frame, and when a star's animation ends it hides the star and enables the slot sprite at
 * the same index. Init subscribes to eventHPChanged, and OnDestroy unsubscribes.
 */
using UnityEngine;

[System.Serializable]
public class MovingStar
{
	/// <summary>
	/// speed is in world units per second; SetMovingStar sets it and ExecMovingStar applies it.
	/// </summary>
	public Animation anim;
	public Vector3 speed;
}

public class UIWarMedal : BtlUIComponent
{
	private const float MOVING_STAR_TIME = 1.0f;			// 星が移動する時間
	public Animation star_get_anim;
	public UISprite[] stars;

	public MovingStar[] moving_stars;			// 取得時に動く動く星
	public GameObject[] start_star_obj;			// 最初から取る可能性がある星
	
	private STAR_GET_STATE unreachedStar;
	private int m_get_count;

	public UILabel destroy_label;

	public override void Init()
	{
		unreachedStar = STAR_GET_STATE.MAX;
		m_get_count = 0;

		foreach (UISprite sp in stars)
		{
			if (sp != null)
			{
				sp.enabled = false;
			}
		}

		for (int i = 0; i < moving_stars.Length; i++)
		{
			moving_stars[i].anim.gameObject.SetActive(false);
			moving_stars[i].speed = Vector3.zero;
		}

		BtlMain.GetBtlMain().m_game_param.eventHPChanged += OnHpChanged;

		// Outside PvP the start star objects are hidden from the beginning.
		if (!GameWork.s_map_start_data.m_is_pvp_battle)
		{
			for (int i = 0; i < start_star_obj.Length; i++)
			{
				start_star_obj[i].SetActive(false);
			}
		}
	}

	void OnDestroy()
	{
		BtlMain.GetBtlMain().m_game_param.eventHPChanged -= OnHpChanged;
	}

	public override void Exec()
	{
		ExecMovingStar();
	}

	private void OnHpChanged(PLAYER_TYPE type)
	{
		if (type != PLAYER_TYPE.ENEMY)
		{
			return;
		}

		STAR_GET_STATE state = BtlMain.GetBtlMain().m_game_param.m_star_get_state;
		// Keeps only the bits that are set now and not yet reached; zero means nothing new, for
		// example HP_HALF being reported again.
		STAR_GET_STATE add_state = unreachedStar & state;
		if (add_state == 0)
		{
			return;
		}

		// Clearing the bits makes each condition count only once per battle.
		unreachedStar &= ~add_state;

		System.Array array = System.Enum.GetValues(typeof(STAR_GET_STATE));
		// Walks the enum values in declared order, so several bits arriving in one change each get
		// a star in that order.
		foreach (var n in array)
		{
			STAR_GET_STATE i = (STAR_GET_STATE)n;
			if (i == STAR_GET_STATE.NONE || i == STAR_GET_STATE.MAX)
			{
				continue;
			}
			else  if (0 < (add_state & i))
			{
				if (i == STAR_GET_STATE.GET_FLAG)
				{
					this.m_get_count++;
				}
				else if (i == STAR_GET_STATE.HP_HALF)
				{
					this.m_get_count++;
				}
				else if (i == STAR_GET_STATE.HP_FULL)
				{
					this.m_get_count++;
				}

				if (GameWork.s_map_start_data.m_is_pvp_battle)
				{
					// The nth star reached always uses moving star n-1 and slot n-1, whichever
					// condition it was, so both arrays must hold at least as many entries as stars
					// can be reached.
					SetMovingStar(i, m_get_count - 1, m_get_count - 1);

					star_get_anim.gameObject.SetActive(true);
					star_get_anim.Stop();
					star_get_anim.Play();
					if (i == STAR_GET_STATE.HP_FULL)
					{
						string str = Localization.Get("BTL_PVP_DESTROY_RATIO");
						// The literal "{0}" is replaced directly, without String.Format.
						str = str.Replace("{0}", "100");
						destroy_label.text = str;
					}
					else if (i == STAR_GET_STATE.GET_FLAG)
					{
						destroy_label.text = Localization.Get("BTL_PVP_DESTROY_MOTHER");
					}
					else if (i == STAR_GET_STATE.HP_HALF)
					{
						string str = Localization.Get("BTL_PVP_DESTROY_RATIO");
						str = str.Replace("{0}", "50");
						destroy_label.text = str;
					}
				}
			}
		}
	}

	/// <summary>
	/// 星を無効化
	/// </summary>
	/// <param name="state">状態.</param>
	private void SetStarDisable(STAR_GET_STATE state)
	{
		// HP_HALF maps to start_star_obj[0] and HP_FULL to [1], the same mapping
		// GetMovingStarStartPosition uses.
		if (state == STAR_GET_STATE.HP_HALF)
		{
			start_star_obj[0].SetActive(false);
		}
		else if (state == STAR_GET_STATE.HP_FULL)
		{
			start_star_obj[1].SetActive(false);
		}
	}

	/// <summary>
	/// 動く星をセット
	/// </summary>
	/// <param name="state">取った状態.</param>
	/// <param name="star_idx">動かす星.</param>
	/// <param name="goal_star_idx">目標の星.</param>
	public void SetMovingStar(STAR_GET_STATE state, int star_idx, int goal_star_idx)
	{
		Vector3 goal = stars[goal_star_idx].gameObject.transform.position;
		Vector3 start = GetMovingStarStartPosition(state);

		float dif_x = goal.x - start.x;
		float dif_y = goal.y - start.y;

		// Velocity is distance divided by the 1 second travel time: a goal 2 units to the right
		// gives 2 units per second on x. z stays 0.
		float speed_x = dif_x / MOVING_STAR_TIME;
		float speed_y = dif_y / MOVING_STAR_TIME;

		Vector3 speed = Vector3.zero;
		speed.x = speed_x;
		speed.y = speed_y;

		moving_stars[star_idx].speed = speed;
		moving_stars[star_idx].anim.gameObject.SetActive(true);
		moving_stars[star_idx].anim.gameObject.transform.position = start;
		moving_stars[star_idx].anim.Stop();
		moving_stars[star_idx].anim.Play();
	}

	/// <summary>
	/// 動く星を動かす
	/// </summary>
	private void ExecMovingStar()
	{
		for (int i = 0; i < moving_stars.Length; i++)
		{
			if (moving_stars[i].anim.gameObject.activeSelf)
			{
				// The star keeps moving at its speed until its animation stops playing; nothing
				// checks whether it has reached the goal.
				Vector3 pos = moving_stars[i].anim.gameObject.transform.position + moving_stars[i].speed * BtlFunc.GetFrameTime();
				moving_stars[i].anim.gameObject.transform.position = pos;

				if (!moving_stars[i].anim.isPlaying)
				{
					moving_stars[i].anim.gameObject.SetActive(false);
					// The slot that lights up is the one at the same index as the moving star.
					if (!stars[i].enabled)
					{
						stars[i].enabled = true;
					}
				}
			}
		}
	}

	private Vector3 GetMovingStarStartPosition(STAR_GET_STATE state)
	{
		if (state == STAR_GET_STATE.HP_HALF)
		{
			return start_star_obj[0].transform.position;
		}
		else if (state == STAR_GET_STATE.HP_FULL)
		{
			return start_star_obj[1].transform.position;
		}
		else if (state == STAR_GET_STATE.GET_FLAG)
		{
			Ship ship = BtlMain.GetBtlMain().GetMotherShip(AD_TYPE.DEFENSE);
			// The defending mother ship's position is projected through the battle camera to a
			// screen point.
			Vector3 world_pos = BtlMain.GetBtlMain().m_btl_camera.m_camera.WorldToScreenPoint(ship.GetShipPosition());
			// The screen point is taken back into the UI world space used by the other start points.
			Vector3 pos = NGUITools.FindCameraForLayer(gameObject.layer).ScreenToWorldPoint(world_pos);

			pos.z = 0;
			return pos;
		}

		// Other states start from the origin.
		return Vector3.zero;
	}
}
