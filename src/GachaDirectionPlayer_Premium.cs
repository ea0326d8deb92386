/*
 * Runs the premium gacha reveal. Start builds the direction object, and Play starts a coroutine
 * that fades to black and hands the heroes and unlock flags to GachaDirection_Premium. The
 * coroutine fades back in once the direction has loaded, then waits until it stops playing.
 * Afterwards it applies the pooled user data, restores the gacha screen and unlocks the back key.
 * After half a second it shows the bonus dialog if one was earned, then raises the end event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GachaDirectionPlayer_Premium : MonoBehaviour, IGachaDirectionPlayer, IGachaDirectionPlayer_Premium
{
	[SerializeField]
	Transform m_content_root_node;
	[SerializeField]
	Transform m_gacha_top;

	public GameObject m_direction_skip_button;

	public event System.Action eventDirectionEnd;

	GachaDirection_Premium m_direction;
	public Transform m_direction_node;
	public bool got_bonus = false;

	/// <summary>
	/// Covers both the direction's loading phase and the whole coroutine, and reads m_direction,
	/// which is created in Start.
	/// </summary>
	public bool IsPlaying { get { return m_direction.IsLoading || is_playing; } }

	void Start()
	{
		InstantiateDirection();
	}

	protected void InstantiateDirection()
	{
		UnityEngine.Object perfab = ResourceLoader.Load("Assets/Resources/Prefabs/gacha_premium_direction.prefab");
		GameObject go = (GameObject)SceneManager.Instantiate(perfab);
		m_direction = go.GetComponent<GachaDirection_Premium>();
		m_direction.SetSkipButton(m_direction_skip_button);
	}

	bool is_playing = false;

	public void Play(GameGachaExecResponse resp)
	{
		List<UserData> pool = UserDataManager.GetUserDataPool();
		SvUnlockData[] unlocks = null;
		// Unlock flags come from the first pooled user data entry; with a null or empty pool they
		// stay null.
		if (pool != null && 0 < pool.Count)
		{
			unlocks = pool[0].unlocks;
		}
		got_bonus = resp.got_bonus == 1;
		Play(resp.heroes, unlocks);
	}

	public void Play(SvUserHeroData[] heroes, SvUnlockData[] new_flags)
	{
		is_playing = true;
		// 戻る防止.
		StaticManager.LockBackKey();
		// The back key stays locked until the coroutine has restored the gacha screen.
		StartCoroutine(WaitDirection(heroes, new_flags));
	}

	void SwitchDirectionUIVisible(bool show_direction)
	{
		m_direction_node.gameObject.SetActive(show_direction);
		m_gacha_top.gameObject.SetActive(!show_direction);
		m_content_root_node.gameObject.SetActive(!show_direction);
	}

	public void SetEndEvent(System.Action callback)
	{
		// Assigning replaces every subscriber of the event with this one callback.
		this.eventDirectionEnd = callback;
	}

	IEnumerator WaitDirection(SvUserHeroData[] heroes, SvUnlockData[] new_flags)
	{
		// 画面フェードアウト.
		Fade.SetDoneDelegate(null);
		Fade.SetColor(Color.clear);
		Fade.Start(new Color(0, 0, 0, 1), 0.3f);
		while (!Fade.IsDone)
		{
			yield return null;
		}

		// 演出スクリーン一瞬表示して消えるまで暗転を保持させる.
		// 赤画面を入れないための処理.
		m_direction.gameObject.SetActive(true);
		SwitchDirectionUIVisible(true);

		m_direction.Play(heroes, new_flags);

		while (m_direction.IsLoading)
		{
			yield return null;
		}

		// 暗転終了.
		Fade.Start(Color.clear, 0.3f);

		while (m_direction.IsPlaying)
		{
			yield return null;
		}

		// ユーザーデータプール適用.
		UserDataManager.ApplyUserDataPool();

		SwitchDirectionUIVisible(false);

		StaticManager.UnlockBackKey();

		yield return new WaitForSeconds(0.5f);

		// ボーナスダイアログ.
		if (got_bonus)
		{
			// Cleared before the dialog so a later pull does not repeat it; OnEnd then runs from
			// the dialog's reply.
			got_bonus = false;
			DialogMessage.Open(DIALOG_KIND.GACHA_BONUS_DIALOG, null, (rep) =>
			{
				OnEnd(heroes);
			});
		}
		else
		{
			OnEnd(heroes);
		}
	}

	void OnEnd(SvUserHeroData[] heroes)
	{
		is_playing = false;
		NoahReview(heroes);

		if (eventDirectionEnd != null)
		{
			eventDirectionEnd();
		}
	}

	void NoahReview(SvUserHeroData[] heroes)
	{
		if(TutorialManager.IsTutorial)
		{
			return;
		}

		// Only while this PlayerPrefs key is unset (default 0) does it look for the first hero of
		// rarity 5 or more.
		int is_review = PlayerPrefs.GetInt("NOAH_REVIEW_GACHA", 0);
		if(is_review == 0)
		{
			var rs_hero = from i in heroes
						  where 5 <= i.rarity
						  select i;
			var hero = rs_hero.FirstOrDefault();
			if (hero != null)
			{
			}
		}
	}
}
