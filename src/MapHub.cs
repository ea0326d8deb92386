/*
 * Represents one map hub: a serialized id and local position, plus a 3D map point and a 2D icon
 * that Load builds from prefabs. Load pulls the title, type and gold/food output from
 * BaseDataManager and parents the 3D object under the given transform. It hands the 2D container
 * the 3D point's transform so the icon can follow it on screen, then applies the stored enabled
 * state, the badge and the input listeners. Treasure types (see IsTreasure) use the treasure
 * button and arrow instead of the labelled icon button, so most visual methods branch on the type.
 * The containers are assigned only in Load; Enable, SetNext and UpdatePosition check for them
 * before use.
 */
using UnityEngine;

public class MapHub : BinaryData
{
	string m_title;
    Vector3 m_pos;
	int m_id;
	MAP_HUB_TYPE m_type;
	MapHubContainer m_container_3d;
	MapHubContainer m_container_2d;
	int m_area_id;
	/// <summary>
	/// Desired enabled state, set by Enable and Disable, and to false by the constructor and Clear;
	/// Load reapplies it to the freshly built visuals.
	/// </summary>
	bool m_enable;
	/// <summary>
	/// Set true in Load and false in Clear; Enable uses it to decide whether the non-treasure icon
	/// button is shown.
	/// </summary>
	bool m_icon_enable;
	int m_product_gold;
	int m_product_food;
	/// <summary>
	/// Displayed by SetBadge; Load resets it to zero, so increments only show if they come after
	/// Load and are followed by a SetBadge call.
	/// </summary>
	int m_badge_count;
	/// <summary>
	/// Button colours captured in Load before any disabled tint is applied, so RestoreColor can
	/// undo SetDisabledColor.
	/// </summary>
	Color m_default_color;
	Color m_pressed_color;
	Color m_hover_color;

	public GameObject m_gameobject_3d;
	public GameObject m_gameobject_2d;

	/// <summary>
	/// Handlers receive the area id first and the hub id second, as passed by OnClickButton.
	/// </summary>
	public delegate void OnClickDelegate( int bg_num, int index );
	OnClickDelegate onClick;

	public MapHub()
	{
	}
	/// <summary>
	/// Starts disabled; Load later builds the visuals in that state unless Enable is called first.
	/// </summary>
	public MapHub( int id_, Vector3 pos_ )
	{
		m_id = id_;
        m_pos = pos_;
		m_enable = false;
	}
	/// <summary>
	/// Resets runtime state but keeps the id, position and created objects; click handlers are
	/// dropped and must be registered again.
	/// </summary>
	public void Clear()
	{
		m_area_id = 0;
		m_enable = false;
		m_icon_enable = false;
		m_badge_count = 0;
		onClick = null;
	}

	/// <summary>
	/// Writes the id, then x, y and z; TextRead must read them back in this same order.
	/// </summary>
	public override void TextWrite(TextWriter tw)
	{
		tw.WriteInt32( m_id );
		tw.WriteFloat( m_pos.x );
		tw.WriteFloat( m_pos.y );
        tw.WriteFloat( m_pos.z );
	}
	public override void TextRead(TextReader tr)
	{
		m_id = tr.ReadInt32();
        m_pos.x = tr.ReadFloat();
        m_pos.y = tr.ReadFloat();
        m_pos.z = tr.ReadFloat();
	}

	public void Load( GameObject icon_obj_3d, GameObject icon_obj_2d, Transform parent, int area_id )
	{
		SvMapHubData data;
		// If no data exists for this area and id, the title, type and production keep their
		// previous values.
		data = BaseDataManager.GetMapHubData( area_id, m_id );
		if( data != null )
		{
			m_title = data.title_text;
			m_type = (MAP_HUB_TYPE)data.type;
			m_product_gold = data.product_gold;
			m_product_food = data.product_food;
		}

		m_area_id = area_id;
		m_gameobject_3d = (GameObject)SceneManager.Instantiate( icon_obj_3d );
		Transform t = m_gameobject_3d.transform;
		t.parent = parent;
		t.localPosition = m_pos;
		t.localScale = new Vector3(1f, 1f, 1f);

		m_gameobject_2d = (GameObject)SceneManager.Instantiate( icon_obj_2d );
		t = m_gameobject_2d.transform;
		// The 2D icon goes beside the map UI under its parent, not under the 3D object, and is
		// repositioned to track the 3D point.
		t.parent = SingletonBase<MapMain>.Instance.m_map_ui.transform.parent;

		m_container_2d = m_gameobject_2d.GetComponent<MapHubContainer>();
		m_container_3d = m_gameobject_3d.GetComponent<MapHubContainer>();
		// Links the icon to the 3D point; UpdatePosition projects this transform, so it must be
		// set before UpdatePosition runs below.
		m_container_2d.m_trans_3d = m_container_3d.m_map_point.transform;
		m_container_2d.m_trans_2d.localRotation = Quaternion.identity;
		// 0.8 matches the target scale of the pop-in tweens in SetTreasure and Activate.
		m_container_2d.m_trans_2d.localScale = Vector3.one * 0.8f;

		m_icon_enable = true;

        //ここにmap_hubの絵を変更するの処理を記述
        switch( m_type ){
            case MAP_HUB_TYPE.HUB:       m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_sea";   break;
            case MAP_HUB_TYPE.TOWN:      m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_land";  break;
            case MAP_HUB_TYPE.PVP:       m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_pvp";   break;
            case MAP_HUB_TYPE.FRIEND_SHARE:       m_container_2d.m_icon_button.normalSprite = "map_symbol_icon_friend";   break;
        }

		// Colours are saved here, before Enable or Disable run, so they hold the prefab's own
		// colours.
		if( !IsTreasure( m_type ) )
		{
			m_default_color = m_container_2d.m_icon_button.defaultColor;
			m_pressed_color = m_container_2d.m_icon_button.pressed;
			m_hover_color = m_container_2d.m_icon_button.hover;
			m_container_2d.m_icon_label.text = m_title;
			m_container_2d.m_icon_next.SetActive( false );
		}

		UpdatePosition();

		// Because Enable skips the visuals while the containers are missing, an Enable made before
		// Load only records the state, and it takes effect here.
		if( m_enable )
		{
			Enable();
		}
		else
		{
			Disable();
		}

		// The count is reset to zero and then applied, so the badge starts hidden after every
		// Load.
		ClearBadge();
		SetBadge();

		// Earlier handlers are dropped, so SetOnClickDelegate has to be called after Load.
		onClick = null;
		UIEventListener listener = null;
		// Treasure hubs listen on the treasure button and others on the icon button object; drag
		// and press are forwarded to the map camera so the map can still be panned over an icon.
		if( IsTreasure( m_type ) )
		{
			listener = UIEventListener.Get( m_container_2d.m_map_tresure_button.gameObject );
		}
		else
		{
			listener = UIEventListener.Get( m_container_2d.m_icon_button_object );
		}
		listener.onClick += OnClickButton;
		listener.onDrag += OnDrag;
		listener.onPress += OnPress;
	}

	/// <summary>
	/// Applies m_badge_count to the icon: zero hides the badge, and a count of 3 shows it with the
	/// text 3. Treasure hubs have no badge.
	/// </summary>
	public void SetBadge()
	{
		if( IsTreasure( m_type ) )
		{
			return;
		}
		if( m_badge_count == 0 )
		{
			m_container_2d.m_badge_base.SetActive( false );
		}
		else
		{
			m_container_2d.m_badge_base.SetActive( true );
			m_container_2d.m_badge_text.text = m_badge_count.ToString();
		}
	}
	public void ClearBadge()
	{
		m_badge_count = 0;
	}
	public void IncrementBadge()
	{
		m_badge_count++;
	}
	public void SetNext( bool b )
	{
		if( IsTreasure( m_type ) )
		{
			return;
		}
		if( m_container_2d != null )
		{
			m_container_2d.m_icon_next.SetActive( b );
		}
	}
	public void SetupForPvP()
	{
		// Hides the 3D point and its effect; Enable turns only the effect back on, not the point
		// sprite.
		m_container_3d.m_map_point.enabled  = false;
		m_container_3d.m_map_point_eff.enabled = false;
	}

	public void SetOnClickDelegate( OnClickDelegate on_click )
	{
		// Adds to the chain rather than replacing it, so calling twice runs both handlers; Load
		// and Clear empty the chain.
		onClick += on_click;
	}

	private void OnClickButton(GameObject go)
	{
		onClick( m_area_id, m_id );
	}
	private void OnDrag( GameObject go, Vector2 delta)
	{
		SingletonBase<MapMain>.Instance.m_map_camera.OnDrag( delta );
	}
	private void OnPress( GameObject go, bool pressed )
	{
		SingletonBase<MapMain>.Instance.m_map_camera.OnPress( pressed );
	}

	public void Disable()
	{
		m_container_3d.m_map_point.spriteName = "map_point_tex_deactive";
		m_container_3d.m_map_point_eff.enabled  = false;
		// Treasure hubs stay visible with the button disabled and the arrow hidden; other hubs
		// hide the icon button entirely.
		if( IsTreasure( m_type ) )
		{
			m_container_2d.m_map_treasure.SetActive(true);
			m_container_2d.m_map_tresure_button.isEnabled = false;
			m_container_2d.m_map_tresure_arrow.SetActive( false );
		}
		else
		{
			m_container_2d.m_icon_button_object.SetActive( false );
		}
		m_enable = false;
	}
	public void SetTreasure( bool b )
	{
		// Only acts on treasure types. Showing it pops the container in: Begin targets scale 0.8
		// over 0.25, then the start value is forced to zero so the tween grows from nothing.
		if( IsTreasure( m_type ) )
		{
			if( b )
			{
				m_container_2d.m_map_treasure.SetActive(true);
				TweenScale tween = TweenScale.Begin( m_container_2d.gameObject, 0.25f, Vector3.one * 0.8f );
				tween.value = Vector3.zero;
				tween.SetStartToCurrentValue();
			}
			else
			{
				m_container_2d.m_map_treasure.SetActive(false);
			}
		}
	}
	public void Enable()
	{
		if( m_container_2d != null && m_container_3d != null )
		{
			RestoreColor();
			m_container_3d.m_map_point.spriteName = "map_point_tex_active";
			m_container_3d.m_map_point_eff.enabled  = true;
			if( IsTreasure( m_type ) )
			{
				m_container_2d.m_map_treasure.SetActive(true);
				m_container_2d.m_map_tresure_button.isEnabled = true;
				m_container_2d.m_map_tresure_arrow.SetActive( true );
			}
			else
			{
				m_container_2d.m_icon_button_object.SetActive( m_icon_enable );
			}
			SetBadge();
		}
		m_enable = true;
	}

	/// <summary>
	/// Enable plus the 3D point animation, and for non-treasure hubs the same zero-to-0.8 pop-in of
	/// the icon.
	/// </summary>
	public void Activate()
	{
		Enable();
		m_container_3d.m_map_point_animation.Play();
		if( !IsTreasure( m_type ) )
		{
			TweenScale tween = TweenScale.Begin( m_container_2d.gameObject, 0.25f, Vector3.one * 0.8f );
			tween.value = Vector3.zero;
			tween.SetStartToCurrentValue();
		}
	}

	public void Invisible()
	{
		m_container_2d.gameObject.SetActive( false );
		// m_invisible stops MapHubContainer.UpdatePosition from reactivating the hidden objects.
		m_container_2d.m_invisible = true;
		m_container_3d.gameObject.SetActive( false );
		m_container_3d.m_invisible = true;
	}

	void RestoreColor()
	{
		if( IsTreasure( m_type ) )
		{
			return;
		}
		m_container_2d.m_icon_button.defaultColor = m_default_color;
		m_container_2d.m_icon_button.pressed = m_pressed_color;
		m_container_2d.m_icon_button.hover = m_hover_color;
	}
	/// <summary>
	/// Points all three state colours at the disabled colour so hover and press keep the grey look;
	/// RestoreColor reverses this, and Enable calls it.
	/// </summary>
	public void SetDisabledColor()
	{
		if( IsTreasure( m_type ) )
		{
			return;
		}
		m_container_2d.m_icon_button.defaultColor = m_container_2d.m_icon_button.disabledColor;
		m_container_2d.m_icon_button.pressed = m_container_2d.m_icon_button.disabledColor;
		m_container_2d.m_icon_button.hover = m_container_2d.m_icon_button.disabledColor;
		m_container_2d.m_icon_button.SetState( UIButtonColor.State.Disabled, true );
	}
	public bool GetActive()
	{
		return m_enable;
	}
	public int GetID()
	{
		return m_id;
	}
	/// <summary>
	/// Re-reads the type from base data on each call, so a value set through SetType is replaced
	/// whenever data exists for this hub.
	/// </summary>
	public MAP_HUB_TYPE GetHubType()
	{
		SvMapHubData data;
		data = BaseDataManager.GetMapHubData( m_area_id, m_id );
		if( data != null )
		{
			m_type = (MAP_HUB_TYPE)data.type;
		}
		return m_type;
	}
	public void DisableTresureIcon()
	{
		m_container_2d.m_map_treasure_enable.SetActive( false );
		m_container_2d.m_map_treasure_disable.SetActive( true );
		m_container_2d.m_map_tresure_arrow.SetActive( false );
	}
	public void TresureIconOpen()
	{
		m_container_2d.m_map_treasure_animation.Play();
		m_container_2d.m_map_tresure_arrow.SetActive( false );
	}
	public bool IsTresureIconPlaying()
	{
		return m_container_2d.m_map_treasure_animation.isPlaying;
	}
	public int GetProductGold()
	{
		return m_product_gold;
	}
	public int GetProductFood()
	{
		return m_product_food;
	}

	public void SetTitle( string title )
	{
		m_title = title;
	}
	public void SetType( MAP_HUB_TYPE type )
	{
		m_type = type;
	}

	public void UpdatePosition()
	{
		if( m_container_2d != null )
		{
			m_container_2d.UpdatePosition();
		}
	}

	/// <summary>
	/// Three types count as treasure, and this test drives every treasure-or-icon branch in MapHub.
	/// </summary>
	public static bool IsTreasure(MAP_HUB_TYPE type)
	{
		return type == MAP_HUB_TYPE.TREASURE ||
			type == MAP_HUB_TYPE.TREASURE_GOLD ||
				type == MAP_HUB_TYPE.TREASURE_GOLD_LARGE;
	}

    public Vector3 GetPosition()
    {
        return m_pos;
    }
}
