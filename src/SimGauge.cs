/*
 * Drives a fill gauge made of two sprites and two labels, either as level progress with a preview
 * of the next amount or as a countdown. Any part left unassigned is skipped.
 */
using UnityEngine;

public class SimGauge : MonoBehaviour
{
    public UISprite m_forground;
    public UISprite m_background;
    public UILabel m_now_num;
    public UILabel m_increase;

    public void SetAmount(float amount_for, float amount_back)
    {
        if (m_forground != null)
        {
            m_forground.fillAmount = amount_for;
        }
        if (m_background != null)
        {
            m_background.fillAmount = amount_back;
        }
    }

    // 現在のレベルの量と、次のレベルになる量を入れると、現在の量と、次の量を表すように動く
    public void SetAmount(float gauge_max, float now_num, float next_num)
    {
        if (m_forground != null)
        {
            // Both fills are shares of gauge_max. With max 100, now 40 and next 55 they become 0.4
            // and 0.55, and the increase label shows +15; the label is hidden when next is not
            // above now.
            m_forground.fillAmount = now_num / gauge_max;
        }
        if (m_background != null)
        {
            m_background.fillAmount = next_num / gauge_max;
        }
        if (m_now_num != null)
        {
            m_now_num.text = now_num.ToString();
        }
        if (m_increase != null)
        {
            if (next_num - now_num > 0)
            {
                m_increase.gameObject.SetActive(true);
                m_increase.text = "+" + (next_num - now_num).ToString();
		    }
            else
            {
                m_increase.gameObject.SetActive(false);
		    }
        }
    }

    public void SetTime(float gauge_max, float now_num)
    {
        // 前面が減っていった状態を示すため、全体-現在時間（残り時間）
        if (m_forground != null)
        {
            // With max 60 and 15 elapsed, the fill is 0.75.
            m_forground.fillAmount = 1 - now_num / gauge_max;
        }
        if (m_now_num != null)
        {
            m_now_num.text = SimFunc.GetTimeString((int)now_num);
        }
    }
}
