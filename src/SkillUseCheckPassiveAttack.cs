/*
 * Skill check for passive melee attacks: for each skill slot from 1 upward, the hero's passive
 * attack skill is forced to trigger and the test watches for its id. CheckAttack freezes the enemy
 * and lets the hero act. For each slot with a nonzero psv_atk_id, it uses SetSkillInfo to give
 * that skill 100% probability and other passive slots 0%, sets level 99 and awaken, then polls
 * CheckSkillOK. A slot fails when its id never appears or the break flag is raised. Healers and
 * cannoneers are skipped entirely.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkillUseCheckPassiveAttack : SkillUseCheck
{
	
	private int m_skill_no;


	//テスト対象のに設定されているスキルを順に抜き出し、発動時に効果が変化しているかを見る
	public override IEnumerator CheckAttack(IdKey key)
	{
		// Restarts at slot 1 for every hero, so slot 0 is never examined here.
		m_skill_no = 1; //パッシブスキルを抜き出す

		CharaHero hero = (CharaHero)BtlMain.GetBtlMain().m_player[0].m_soldier[ SKILL_USE_CHARA_IDX ];
		
		CharaHero enemy = (CharaHero)BtlMain.GetBtlMain().m_player[1].m_soldier[ ENEMY_IDX ];
		enemy.SetAIStop(true);
		
		bool skill_check_end = false;
		while(!skill_check_end)
		{
			if(CheckPassiveChara(hero) == false )
			{
				skill_check_end = true;
				continue;
			}
			hero.SetAIStop(false);
			ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[m_skill_no];

			// An empty slot ends the check for this hero instead of skipping to the next slot.
			if(null == skill_data ) {
				Debug.Log("   スキルがついていない");
				skill_check_end = true;
				continue;
			}
		
			string skill_name = BaseDataManager.GetBaseData().heroSkillList[skill_data.key.id].name;
			Debug.Log("   ----------- SKILL_NO : " + m_skill_no.ToString() + " : " + skill_name + " ------ " );
			
			skill_data = IsPassiveAttack(hero, m_skill_no);
			
			bool skill_move_ok = false;
			if(null != skill_data ) 
			{
				
				SetSkillInfo( hero, skill_data, m_skill_no );

				// 最大レベル
				hero.m_unit_data.lv = 99;
				hero.m_awaken = true;
	
	
				// wait_count runs from 0 to 11 before the break, giving up to 12 checks about one
				// second apart; a match still waits 1.5 s before the loop ends.
				int check_count = 10;
				int wait_count = 0;
				while(!skill_move_ok)
				{
		
		
					if(CheckSkillOK(hero, skill_data))
					{
						skill_move_ok = true;
						yield return new WaitForSeconds(0.5f);
						hero.SetAIStop(true);
						enemy.SetAIStop(true);
					}
					yield return new WaitForSeconds(1.0f);
					
					if(wait_count > check_count)
						break;
					wait_count++;
				}
		
				bool skill_wait = true;
				int count = 0;
				int WAIT_SECOND = 1;
				
				while(skill_wait)
				{
					// 念のたスキル発動中にスキルが効いていることを確認。
					// しかし少しの間のために画面上は止まらない
					hero.SetAIStop(true);
					enemy.SetAIStop(true);


					// With WAIT_SECOND at 1 the loop waits while count is 0, 1 and 2, so both
					// units stay frozen for about 1.5 s.
					if(count > WAIT_SECOND * 2) // 1秒間に２回チェックするので。
					{
						skill_wait = false;
					}else{
						yield return new WaitForSeconds(0.5f);
					}
					count++;
				}
				
			}else
			{
				// Slots without a passive attack count as passed.
				skill_move_ok = true;
			}

			m_skill_no++;
			
			if( m_skill_no >= hero.m_skill_controller.m_soldier_skill_data.Length )
			{
				skill_check_end = true;
			}
			
			int draw_skill_no = m_skill_no - 1;
			if (TestDefine.TEST_BREAK_FLAG == true )
			{
				Debug.LogWarning(">>>>>>>>>>>>>>>>>> ブレイクにかかった " + hero.m_name + " : SKILL_NO = " + draw_skill_no.ToString() + " : SKILL_ID = " + (null != skill_data ? skill_data.key.id.ToString() : "-") + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<" );
				TestDefine.TEST_BREAK_FLAG = false;
				test_result = false;
				yield return new WaitForSeconds(3.0f);
				yield return StartCoroutine(createBtlStartData());
				// The rebuilt battle has new units, so hero and enemy are fetched again and the
				// enemy is frozen again.
				hero = (CharaHero)BtlMain.GetBtlMain().m_player[0].m_soldier[ SKILL_USE_CHARA_IDX ];
				enemy = (CharaHero)BtlMain.GetBtlMain().m_player[1].m_soldier[ ENEMY_IDX ];
				enemy.SetAIStop(true);
			}
			
			// Reached only when a passive slot was tested and CheckSkillOK never matched within
			// the polling window.
			if(!skill_move_ok) {
				test_result = false;
				Debug.LogWarning(">>>>>>>>>>>>>>>>>> スキル発動しなかった " + hero.m_name + " : SKILL_NO = " + draw_skill_no.ToString() + " : SKILL_ID = " + skill_data.key.id.ToString() + " : " + skill_name + "  <<<<<<<<<<<<<<<<<<<<<" );
			}
		} //  skill_check_end
		yield return null;
	
	}
	
	public override void SetTestDefine()
	{
		BtlDebugParam.DBGPRM.DEBUG_DRAW_SKILL_INFO = true;
	}


	public virtual bool CheckPassiveChara(CharaHero hero)
	{
		if(hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.HEALER)
		{
			Debug.Log("   対象の海賊はヒーラーのためスキップ");
			return false;
		}
		if(hero.m_cl_unit_type_data.unit_type == UNIT_TYPE.CANNONEER)
		{
			Debug.Log("   対象の海賊は砲手のためスキップ");
			return false;
		}
		return true;
	}

	public virtual ClHeroSkillData IsPassiveAttack(CharaHero hero, int skill_no)
	{
		ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[skill_no];
			
		// パッシブ白兵
		if(null != skill_data)
		{
			if(skill_data.psv_atk_id != 0) {
				return skill_data; 
			}
		}
		Debug.Log("    パッシブ白兵攻撃ではない");
		return null;
	}

	public virtual bool CheckSkillOK(CharaHero hero, ClHeroSkillData skill_data)
	{
		
		if( hero.m_psv_attack_id_now == skill_data.psv_atk_id) {
			Debug.Log("          OK");
			return true;
		}
		return false;
	}

	// testの際に複数のパッシブ白兵スキルが装備される可能性がある。
	// この場合どのスキルが発動されているかが不明なので、チェック対象スキル以外については発動率0に変更する
	public virtual void SetSkillInfo(CharaHero hero, ClHeroSkillData tgt_skill_data, int skill_no)
	{
		// 100パーへ
		for(int i=0; i<hero.m_skill_controller.m_soldier_skill_data.Length; i++)
		{
			ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[i];

			if(null != skill_data)
			{
				if(skill_data.psv_atk_id != 0)
				{
					if( i == skill_no ) // 対象のスキル受動白兵
					{
						// The skill data is changed in place, so each later call rewrites every
						// passive slot and the previous target drops back to 0.
						skill_data.psv_atk_prob = 100;
					}else{	// 対象外のスキル受動白兵→オブジェクトが空の場合あり
						skill_data.psv_atk_prob = 0;
					}
				}
			}
		}
	}
}
