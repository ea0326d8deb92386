/*
 * Passes the colour of the target widget down to every other UIWidget in this object's subtree.
 * Depending on the flags, it passes only the alpha, uses the target's grayscale as a brightness
 * factor on each child's stored colour, or copies the full colour. OnEnable collects the
 * descendants into _children together with their colours at that moment, then applies the colour
 * at once. Update reapplies only when target.color has changed since the previous frame. OnDisable
 * writes the stored colours back, and AddChild and UpdateChild let other code edit the stored
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
[AddComponentMenu( "NGUI/Custom/ColorInheritance" )]
public class NGUIColorInheritance : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// Opacity受取人
	public UIWidget target;
	
	// 対象者が薄くなったらそれを子にも伝えるだけか？
	public bool inheritOnlyAlpha;

	// 対象者はモノクロになったらそれを子にも伝えるだけか？
	public bool inheritGrayScale;

	//--------------------------------------------------------------------------
	// 子ウィジットのデフォルト色
	private class ChildWidget
	{
		/// <summary>
		/// _defaultCol is the widget colour captured when the entry was made. _labelCol is the
		/// effect colour of a UILabel on the same object, or white when there is none; grayscale
		/// mode scales from these, so repeated updates never compound.
		/// </summary>
		public UIWidget _widget;
		public UILabel _label;
		public Color _defaultCol;
		public Color _labelCol;

		public ChildWidget( UIWidget widget, Color defaultCol )
		{
			_widget = widget;
			_defaultCol = defaultCol;

			_label = widget.gameObject.GetComponent<UILabel>();
			if( _label != null )
			{
				_labelCol = _label.effectColor;
			}
			else
			{
				_labelCol = Color.white;
			}
		}
	}

	/// <summary>
	/// Stays null until OnEnable gets past the target and child checks. Update and OnDisable do
	/// nothing while it is null.
	/// </summary>
	private List<ChildWidget> _children;

	/// <summary>
	/// Gates Update; OnEnable sets it only after the children are collected.
	/// </summary>
	private bool _updateColor;
	/// <summary>
	/// The target colour seen at the end of the previous Update, so UpdateColor can skip frames
	/// where nothing changed.
	/// </summary>
	private Color _lastTargetCol;

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	void OnEnable()
	{
		// 対象者がいなければ準備するだけ無駄骨折。
		if( target == null )
		{
			return;
		}

		int childCount = this.transform.childCount;

		_updateColor = false;

		// 子がいなければもちろん必要ありません。
		if( childCount == 0 )
		{
			// With no direct children there is nothing to colour, so the component turns itself
			// off and Update stops running.
			enabled = false;
			return;
		}

		// 子達を覚える。
		if( _children == null )
		{
			// The list is only created once and never cleared here; children already in it are
			// skipped by AddChild, so their first captured colours are kept.
			_children = new List<ChildWidget>( childCount );
		}
		
		for( int i = 0; i < childCount; ++i )
		{
			AddChild( this.transform.GetChild( i ) );
		}

		_updateColor = true;

		// Needed because ForceUpdateColor reuses this method and may be called after the component
		// turned itself off.
		enabled = true;

		// Records the current colour, then forces one pass so children match even if the target
		// colour has not changed.
		_lastTargetCol = target.color;
		UpdateColor( true );
	}

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	void OnDisable()
	{
		if( _children == null )
		{
			return;
		}

		// Restores each stored widget to its captured colour and each label to its captured effect
		// colour, skipping destroyed ones. This also undoes alpha-only changes, since the colour
		// includes alpha.
		for( int i = 0; i < _children.Count; ++i )
		{
			if( _children[i]._widget != null )
			{
				_children[i]._widget.color = _children[i]._defaultCol;
			}

			if( _children[i]._label != null )
			{
				_children[i]._label.effectColor = _children[i]._labelCol;
			}
		}
	}

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	void Update()
	{
		// 色を更新して欲しくねえ。
		if( !_updateColor || target == null || !target.enabled || _children == null )
		{
			return;
		}

		// Must run before _lastTargetCol is overwritten, because UpdateColor compares against the
		// previous frame's value.
		UpdateColor( false );

		_lastTargetCol = target.color;
	}

	//--------------------------------------------------------------------------
	// 色を継承する
	//--------------------------------------------------------------------------
	public void ForceUpdateColor()
	{
		OnEnable();
	}

	// 強制アップデートする時にはforceを立てて呼ぶ。
	private void UpdateColor( bool force )
	{
		// 同じ色やったら色を受けつ需要ないです的な。
		if( !force && target.color == _lastTargetCol )
		{
			return;
		}

		// Disabled children are skipped and keep their old colour until the target colour changes
		// again after they are re-enabled.
		for( int i = 0; i < _children.Count; ++i )
		{
			if( _children[i]._widget == null || !_children[i]._widget.enabled )
			{
				continue;
			}

			// inheritOnlyAlpha takes precedence over inheritGrayScale. With neither flag set, the
			// full target colour, alpha included, replaces the child's own.
			if( inheritOnlyAlpha )
			{
				_children[i]._widget.alpha = target.alpha;
			}
			else if( inheritGrayScale )
			{
				// For example, a target of (0.5, 0.5, 0.5) gives a grayscale of 0.5, so a stored
				// child colour of (1, 0.8, 0.2) becomes (0.5, 0.4, 0.1). The stored alpha is kept.
				float tan = target.color.grayscale;
				
				Color col = _children[i]._defaultCol;
				
				col.r *= tan;
				col.g *= tan;
				col.b *= tan;
				
				_children[i]._widget.color = col;

				if( _children[i]._label != null )
				{
					// The label's outline or shadow colour is darkened the same way, starting from
					// its captured value.
					col = _children[i]._labelCol;
					
					col.r *= tan;
					col.g *= tan;
					col.b *= tan;

					_children[i]._label.effectColor = col;
				}
			}
			else
			{
				// This overwrites the child's own colour; only OnDisable brings the captured
				// colour back.
				_children[i]._widget.color = target.color;
			}
		}
	}

	//--------------------------------------------------------------------------
	// 子供を追加して欲しくなった
	//--------------------------------------------------------------------------
	public void AddChild( Transform child )
	{
		// 多分見つかると思うねん。
		UIWidget _childWidget = child.GetComponent<UIWidget>();
		
		// Skips objects with no widget, the target itself, and widgets already stored, so a
		// repeated call keeps the first captured colour. While _children is null nothing is added,
		// but the walk below still runs.
		if( (_childWidget != null) && (_childWidget != target) && (_children != null) && !_children.Exists( a => ( a._widget == _childWidget ) ) )
		{
			_children.Add( new ChildWidget( _childWidget, _childWidget.color ) );
		}
		
		// 孫役も発見しておこう、きっと使いどころあるでしょう。
		int childCount = child.childCount;
		
		// Recursion walks the whole subtree depth-first, so grandchildren are collected as well.
		for( int i = 0; i < childCount; ++i )
		{
			AddChild( child.GetChild( i ) );
		}
	}

	//--------------------------------------------------------------------------
	//--------------------------------------------------------------------------
	public void UpdateChild( UIWidget widget )
	{
		if( _children != null )
		{
			// Resets the stored colour of matching entries to white, so later grayscale scaling
			// and OnDisable restore from white. The label colour is left as it is.
			List<ChildWidget> list = _children.FindAll( a => ( a._widget == widget ) );
			foreach( ChildWidget n in list )
			{
				n._defaultCol = Color.white;
			}
		}
	}
}
