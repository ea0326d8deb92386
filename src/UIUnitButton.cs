/*
 * A selectable unit button. It loads an icon texture and its "_skill" variant from Resources,
 * shows a spawn count, and switches between normal and skill visuals. Inactive buttons ignore
 * clicks, and while the skill is active a click goes through OnClickNoToggle instead of the normal
 * toggle.
 */
using UnityEngine;

public class UIUnitButton : UISelectButton
{
	public const string ICON_ASSET_BUNDLE = "UI/Battle/Units/";

	public UILabel labelCount;
	public AnimationPlayer enchantAnim;
	public AnimationPlayer skillAnim;
	public AnimationPlayer skillActivateAnim;
	public UIWidget skillObject;

	private int count;
	private int unitId;

	public CharaHero charaHero;

	private Texture2D activeTexture;
	private Texture2D skillTexture;

	public bool skillActivate;
	public Color unitZeroLabelCol = new Color(1f, (float)0x32 / (float)0xff, (float)0x32 / (float)0xff);

	/// <summary>
	/// 出現できるユニット数を取得・設定.
	/// <note>　出現できるユニット数が0の場合、自動的に出撃不可能状態にする。
	///     1以上出現できる場合は自動的に出撃可能状態にはならない。</note>
	/// </summary>
	public int Count
	{
		get
		{
			return count;
		}
		set
		{
			count = value;
			// A negative value is stored as 0, and any count of 0 or below deactivates and
			// deselects the button.
			if (count <= 0)
			{
				IsActive = false;
				IsSelected = false;
				count = 0;

				if (labelCount != null)
				{
					labelCount.color = unitZeroLabelCol;
				}
			}
			else
			{
				IsActive = true;
			}

			if (labelCount != null)
			{
				labelCount.text = count.ToString();
			}
		}
	}

	public int UnitId
	{
		get
		{
			return unitId;
		}
	}

	public void Load(int id , string icon_name)
	{
		unitId = id;

		activeTexture = Resources.Load<Texture2D>(icon_name);
		sprite.mainTexture = activeTexture;
		sprite.MakePixelPerfect();
		sprActive.spriteName = "select_unit_leader";
		sprDeactive.spriteName = "select_off_unit_leader";

		// The skill texture path is the icon path with "_skill" appended.
		skillTexture = Resources.Load<Texture2D>(icon_name + "_skill");
		skillActivate = false;

		// The count label is hidden on load, even though Count still writes its text.
		labelCount.gameObject.SetActive(false);

		SetActive(IsActive);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		sprite.mainTexture = null;
		activeTexture = null;
		skillTexture = null;
	}

	protected override void SetActive(bool sw)
	{
		base.SetActive(sw);
	}

	public void SetEnchanted(bool sw)
	{
		if (enchantAnim != null)
		{
			if (sw)
			{
				enchantAnim.Play();
			}
			else
			{
				enchantAnim.Stop();
			}
		}
	}

	public void SetSkill(bool sw)
	{
		if (skillAnim != null)
		{
			if (sw)
			{
				skillAnim.Play();
				// In skill state both the skill overlay and the main sprite show the skill
				// texture; turning the skill off restores activeTexture.
				skillObject.mainTexture = skillTexture;
				sprite.mainTexture = skillTexture;
				skillActivate = true;
				IsActive = true;
			}
			else
			{
				skillAnim.Stop();
				skillActivateAnim.Play();
				skillActivate = false;
				skillObject.mainTexture = null;
				sprite.mainTexture = activeTexture;
				isActive = false;
			}
		}
	}

	/// <summary>
	/// When this is called after the skill has been turned off, it deactivates the button; while
	/// the skill is still on, it does nothing.
	/// </summary>
	void SkillActivateAnimationFinished()
	{
		if (!skillActivate)
		{
			IsActive = false;
		}
	}

	protected override void OnClick()
	{
		if (!IsActive)
		{
			return;
		}

		if (skillActivate)
		{
			base.OnClickNoToggle();
		}
		else
		{
			base.OnClick();
		}
	}
}
