/*
 * Ties a UISprite icon to an ancestor NGUIColorInheritance and sets the sprite from a combined
 * "name_size" string. Awake caches the sprite and disables the component when followParentColor is
 * off, which also keeps Start from running. Start registers with the ancestor if one exists, or
 * otherwise disables itself.
 */
using System.Text.RegularExpressions;
using UnityEngine;


[RequireComponent(typeof(UISprite))]
/**
 * アイコンコンポーネント
 */
public class UIIcon : MonoBehaviour
{
	public UISprite m_sprite;

	private const string PATTERN = @"(?<name>\w+)_(?<size>\d+)";
	//==========================================================================
	// メンバ変数
	//==========================================================================
	public bool followParentColor = true;

	//==========================================================================
	// Plainメソッド
	//==========================================================================
	private void Awake()
	{
		if(followParentColor == false)
		{
			enabled = false;
		}
		m_sprite = GetComponent<UISprite>();
	}

	private void Start()
	{
		NGUIColorInheritance _inheritance = NGUITools.FindInParents<NGUIColorInheritance>(transform.parent);
		if(_inheritance != null)
		{
			m_sprite.color = Color.white;
			_inheritance.AddChild(transform);
			_inheritance.enabled = true;
		}
		else
		{
			enabled = false;
		}
	}

	// アイコンをセット
	public void SetIcon(string name){
		// The match splits at the last underscore followed by digits: "item_gold_48" gives sprite
		// "item_gold" and a 48 by 48 size.
		Regex regex = new Regex(PATTERN);
		Match match = regex.Match(name);
		int size = match.Groups["size"].Value.ToInt(0);
		string spriteName = match.Groups["name"].Value;
		m_sprite.spriteName = spriteName;
		m_sprite.width = size;
		m_sprite.height = size;
	}
	
	public void SetDepth(int depth)
	{
		m_sprite.depth = depth;
	}
}
