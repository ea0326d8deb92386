/*
 * Shows the current campaigns one at a time on a sliding, fading banner. Start loads the list once
 * the intro is done and starts a coroutine that shows one campaign, tweens it in, waits, tweens it
 * out and then starts itself again. m_campaigns and m_index are shared across these runs. Entries
 * that are invalid for the current map area, or that have expired, are removed, and m_index wraps
 * to 0 whenever it falls off the end. With a single campaign left, the banner stays up until that
 * campaign's end time instead of 5 seconds.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CampaignDisplay : MonoBehaviour
{

    public UILabel m_name;
    private List<SvCampaignData>    m_campaigns = null;
    private int m_index;
    private Vector3 m_end_pos;

#region    // ==== public methods ====

#endregion // public

#region    // ==== private methods ====
    void Start()
    {
        if (TutorialManager.IsIntroDone)
        {
            m_campaigns = CampaignUtil.GetCurrentCampaigns(0);
            m_end_pos = transform.localPosition;
            m_index = 0;
            StartCoroutine(DispNextCampain());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each pass shows one campaign and, at the end, starts a new instance of itself rather than
    /// looping, so the list is filtered again on every pass.
    /// </summary>
    IEnumerator DispNextCampain()
    {
        if (0 == m_campaigns.Count)
        {
            // 表示データなし
            gameObject.SetActive(false);
            yield break;
        }

        if (SingletonBase<MapMain>.Instance != null)
        {
            int area_id = 0;
            area_id = SingletonBase<MapMain>.Instance.m_map_func.GetCurrentAreaId();

            // Walks backwards so that RemoveAt does not shift entries that have not been checked
            // yet.
            for (int i = m_campaigns.Count-1 ; i >= 0 ; --i)
            {
                if (!CampaignUtil.IsCampaignAreaValid(m_campaigns[i], area_id))
                {
                    m_campaigns.RemoveAt(i);
                    // Keeps m_index inside the shrinking list.
                    if (m_index >= m_campaigns.Count)
                    {
                        m_index	= 0;
                    }
                }
            }

            if (0 == m_campaigns.Count)
            {
                // 表示データなし
                gameObject.SetActive(false);
                yield break;
            }
        }
        // An expired campaign gets a finish message built from its text and is then dropped from
        // the rotation.
        if ( !CampaignUtil.IsCampaignValid((CampaignTypeDef)m_campaigns[m_index].type) )
        {
            SingletonBase<UIInstantMessage>.Instance.Add( String.Format( Localization.Get("COMMON_CAMPAIN_FINISH"), m_campaigns[m_index].text) );
            // 終わったキャンペーンは削除
            m_campaigns.RemoveAt(m_index);
            if (m_index >= m_campaigns.Count)
            {
                m_index = 0;
            }
            // 新しいキャンペーンがいなければ終わり
            if (0 == m_campaigns.Count)
            {
                yield break;
            }
        }
        foreach (var widget in GetComponentsInChildren<UIWidget>() )
        {
            widget.enabled = true;
        }
        m_name.text = m_campaigns[m_index].text;
        // Advances to the next campaign before the wait so it is ready for the next pass. Example:
        // with 3 campaigns and m_index 2, the index becomes 3 % 3 = 0.
        ++m_index;
        m_index %= m_campaigns.Count;

        TweenPosition	tp	= TweenPosition.Begin(gameObject, 0.26f, m_end_pos);
        tp.worldSpace	= false;	// WorldSpace指定なし
        Vector3 start = m_end_pos;
        // The start point mirrors the resting position on y. Example: a rest position of (0, 120,
        // 0) gives a start of (0, -120, 0).
        start.y = -start.y;
        tp.value = start;
        tp.SetStartToCurrentValue();
        TweenAlpha ta = GetComponent<TweenAlpha>();
        ta.value = 0.0f;
        ta.SetStartToCurrentValue();

        ta.PlayForward();
        while ( tp.enabled )
        {
            yield return null;
        }

        // With one campaign, m_index has already wrapped to 0, so the wait lasts the seconds
        // remaining until that campaign ends.
        if (1 == m_campaigns.Count)
        {
            yield return new WaitForSeconds((float)(TimeUtil.GetDateTime(m_campaigns[m_index].end, true) - TimeUtil.Now).TotalSeconds);
        }
        else
        {
            yield return new WaitForSeconds(5.0f);
        }
        // Slides back to the mirrored start while the alpha tween plays in reverse.
        tp	= TweenPosition.Begin(gameObject, 0.5f, start);
        tp.worldSpace	= false;	// WorldSpace指定なし
        tp.value = m_end_pos;
        tp.SetStartToCurrentValue();
        ta.PlayReverse();
        while ( tp.enabled )
        {
            yield return null;
        }
        foreach (var widget in GetComponentsInChildren<UIWidget>() )
        {
            widget.enabled = false;
        }
        StartCoroutine(DispNextCampain());
    }
#endregion // private

}
