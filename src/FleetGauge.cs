/*
 * Fills a gauge sprite and writes resource amounts into the children named "gauge" and "txt" of a
 * given object, looking them up again on each call.
 */
using UnityEngine;

public class FleetGauge : MonoBehaviour 
{
	UISprite gauge_foreground;
	UILabel amount_text;

	public void SetAmountGauge( GameObject gauge_parent,float amount_for )
	{
		gauge_foreground = gauge_parent.transform.FindChild("gauge").GetComponent<UISprite>();
		// fillAmount is the sprite's 0 to 1 fill fraction, so amount_for is passed as a ratio.
		gauge_foreground.fillAmount = amount_for;
	}

	public void SetAmount( GameObject gauge_parent, int amount )
	{
		amount_text = gauge_parent.transform.FindChild("txt").GetComponent<UILabel>();
		amount_text.text = SimFunc.GetResourcesStr (amount);
	}

	public void SetAmount( GameObject gauge_parent, int amount, int total )
	{
		amount_text = gauge_parent.transform.FindChild("txt").GetComponent<UILabel>();
		// Both numbers go through SimFunc.GetResourcesStr and are joined as amount/total.
		amount_text.text = SimFunc.GetResourcesStr (amount) + "/" + SimFunc.GetResourcesStr (total);
	}
}
