/*
 * Switches a set of NGUI widgets between an enabled look and a dimmed look, and turns a collider
 * on or off to match. SetActive records the requested state in m_Masked even while the object is
 * inactive in the hierarchy. OnEnable replays that state, so a call made while the object is
 * hidden takes effect when it is shown. Each ColoredWidget pairs a widget with its two colours.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Subaru/Common/NGUIWidgetSwitch")]
public class NGUIWidgetSwitch : MonoBehaviour {
	#region classes
	[System.Serializable]
	public class ColoredWidget {
		/// <summary>
		/// Target widget.
		/// </summary>
		[SerializeField] private UIWidget
			_widget;
		public UIWidget widget {
			set {
				// Only the first assignment, while the field is still null, captures colours, and
				// value must then be non-null. enabledColor becomes the widget's current color,
				// and disabledColor is that colour with r, g and b scaled by 0.25 and alpha kept.
				// For example, (0.8, 0.4, 1, 1) gives (0.2, 0.1, 0.25, 1). Widgets set in the
				// inspector go straight to _widget and skip this step.
				if (_widget != value) {
					if (_widget == null) {
						enabledColor  = value.color;
						Color dark = value.color;
						dark.r *= 0.25f;
						dark.g *= 0.25f;
						dark.b *= 0.25f;
						disabledColor = dark;
					}
					_widget = value;
				}
			}
			get {
				return _widget;
			}
		}

		/// <summary>
		/// Target color of Widget when enabled.
		/// </summary>
		[SerializeField] private Color
			_enabledColor;
		public Color enabledColor {
			set {
				_enabledColor = value;
			}
			get {
				return _enabledColor;
			}
		}

		/// <summary>
		/// Target color of Widget when disabled.
		/// </summary>
		[SerializeField] private Color
			_disabledColor;
		public Color disabledColor {
			set {
				_disabledColor = value;
			}
			get {
				return _disabledColor;
			}
		}
	};
	#endregion

	#region Behaviour
	/// <summary>
	/// None means SetActive has never been called, so OnEnable leaves the widgets untouched. On
	/// means the dimmed look, and Off means the enabled look.
	/// </summary>
	private enum Masked : int {
		None,
		On,
		Off,
	}
	#endregion

	#region Members
	[SerializeField] private List<ColoredWidget>
		m_Widgets;
	public List<ColoredWidget> Widgets {
		set {
			m_Widgets = value;
		}
		get {
			return m_Widgets;
		}
	}

	[SerializeField] private BoxCollider
		m_Collider;
	public BoxCollider Collider {
		set {
			m_Collider = value;
		}
		get {
			return m_Collider;
		}
	}

	private Masked m_Masked;
	#endregion

	// MonoBehaviour methods.
	void OnEnable() {
		if (m_Masked == Masked.On) {
			SetActive(false);
		} else if (m_Masked == Masked.Off) {
			SetActive(true);
		}
	}
	void OnDisable() {
	}

	public void SetActive(bool tf) {
		if (tf) {
			m_Masked = Masked.Off;
		} else {
			m_Masked = Masked.On;
		}

		// Is not active.
		if (!this.gameObject.activeInHierarchy) {
			return;
		}

		if (tf) {
			// Colors update.
			foreach (var cw in m_Widgets) {
				if (cw.widget == null) {
					continue;
				}
				cw.widget.color = cw.enabledColor;
			}

			if (m_Collider != null) {
				m_Collider.enabled = true;

				// Only the first widget whose gameObject is the button's tweenTarget updates
				// defaultColor, so the button's resting colour matches enabledColor.
				UIButtonColor button_color = m_Collider.GetComponent<UIButtonColor>();
				if (button_color != null) {
					foreach (var cw in m_Widgets) {
						if (cw.widget == null) {
							continue;
						}
						if (button_color.tweenTarget != cw.widget.gameObject) {
							continue;
						}

						button_color.defaultColor = cw.enabledColor;
						break;
					}
				}
			}

		} else {
			// Colors update.
			foreach (var cw in m_Widgets) {
				if (cw.widget == null) {
					continue;
				}
				cw.widget.color = cw.disabledColor;
			}

			// Disabling only switches the collider off and leaves the UIButtonColor default as it
			// was.
			if (m_Collider != null) {
				m_Collider.enabled = false;
			}
		}
	}
}
