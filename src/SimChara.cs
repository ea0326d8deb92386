/*
 * Character placed in the sim view, holding either hero or crew server data. The matching Load
 * overload builds the model, and IsHero tells which kind is held. Tapping and Cancel do nothing,
 * and IsSetOK always returns true. Init starts an idle motion, and heroes of rarity 5 or more pick
 * one of three idle motions at random.
 */
using UnityEngine;

public class SimChara : SimTapObject
{
	public SvUserHeroData m_user_hero_data;
	public SvUserCrewData m_user_crew_data;
	CharaModel m_model;

	public bool IsHero { get { return m_user_hero_data != null; } }

	public override void OnTapEvent()
	{
	}

	public override void Cancel()
	{
	}

	public override bool IsSetOK()
	{
		return true;
	}

	public void Load(SvUserHeroData sv_data, int idx)
	{
		this.m_index = idx;
		m_user_hero_data = sv_data;
		// The model is built from the hero id, with the awoken flag looked up from that same id.
		m_model = new HeroModel(this.transform, sv_data.hero_id, HeroUtil.IsAwoken(sv_data.hero_id), true);
		m_model.Instantiate();
	}

	public void Load(SvUserCrewData sv_data, int idx)
	{
		this.m_index = idx;
		m_user_crew_data = sv_data;
		m_model = new CrewModel(this.transform, sv_data.crew_id);
		m_model.Instantiate();
	}

	public void SetPosition(Vector3 pos)
	{
		gameObject.transform.position = pos;
	}

	public void Init()
	{
		PlayIdleMotion();
	}


	public void PlayMotion(BTL_MOTION type)
	{
		if (m_model != null)
		{
			m_model.PlayMotion(type);
		}
	}

	public void PlayIdleMotion()
	{
		if (m_user_hero_data != null && IsRare(m_user_hero_data.rarity))
		{
			// Random.Range with ints excludes the upper bound, so r is 0, 1 or 2 for the three
			// entries.
			int r = Random.Range(0, s_rare_idle_motion.Length);

			m_model.PlayMotion(s_rare_idle_motion[r]);
		}
		else
		{
			PlayMotion(BTL_MOTION.IDLE);
		}
	}

	/// <summary>
	/// BTL_MOTION.IDLE is listed too, so a rare hero can still play the plain idle.
	/// </summary>
	public readonly static BTL_MOTION[] s_rare_idle_motion =
	{
		BTL_MOTION.IDLE,
		BTL_MOTION.IDLE_AJITO_GYM,
		BTL_MOTION.IDLE_AJITO_LYING,
	};
	
	private bool IsRare(int rarity)
	{
		// Rarity 5 and above counts as rare. For example, rarity 4 plays plain IDLE.
		return 5 <= rarity;
	}
}
