/*
 * A UIWidget that keeps a list of every UIWidget in its hierarchy, gathered on start and again on
 * each CollectChildren call.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWidgetContainerBounds : UIWidget {

	private List<UIWidget> children = new List<UIWidget>();
	
	protected override void OnStart() {
		base.OnStart();
		CollectChildren();
	}
	
	public List<UIWidget> GetChildren() {
		return children;
	}
	
	public void CollectChildren()
	{
		children.Clear();
	    
	    // Inactive children and this object's own UIWidget are included. The old list is cleared
	    // before a new one replaces it, so a list fetched earlier from GetChildren is left empty.
	    UIWidget[] array = gameObject.GetComponentsInChildren<UIWidget>(true);
	    children = new List<UIWidget>();
		children.AddRange(array);
	}
}
