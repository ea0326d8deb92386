/*
 * Copies the public color field onto a UIWidget whenever the two differ, in edit mode as well as
 * play mode. Anything that sets or animates the field therefore drives the widget's colour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIWidgetColorSetFromAnim : MonoBehaviour {

	public UIWidget target;

	public Color color;
		
	// Use this for initialization
	void Awake () {
		if( target == null ) {
			target = GetComponent<UIWidget>();
		}

		// Starts from the widget's current colour, so the first Update changes nothing.
		color = target.color;
	}

	void Update() {
		if( target.color != color ) {
			target.color = color;
		}
	}
}
