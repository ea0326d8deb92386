/*
 * Shows an info window while an icon is held. A press schedules the window to open after 0.25
 * seconds, and a release or a large drag closes it or cancels the pending open. Three static
 * windows are shared by all instances and chosen by icon type. They are created on first need and
 * destroyed when the last instance goes away.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイコンに触れた時、画面にウィンドウを表示する.
/// </summary>
[RequireComponent(typeof(IconBase))]
public class IconExtend_TouchInfoFrame : IconExtend
{
	IconBase target_icon;
	TouchInfoFrameBase target_frame;

	/// <summary>
	/// The default of int.MaxValue means a drag never closes the window.
	/// </summary>
	public int drag_cancel_threshold = int.MaxValue;

	#region Field
	static SimpleInfoWindow s_hero_ship_info = null;
	static UIResultGetItemWindow s_item_info = null;
	static UIResultGetCrewWindow s_crew_info = null;
	static List<IconExtend_TouchInfoFrame> s_list = new List<IconExtend_TouchInfoFrame>( 32 );
	#endregion

	public IconExtend_TouchInfoFrame()
	: base()
	{
	}

	void Awake()
	{
		target_icon = GetComponent<IconBase>();
		target_icon.m_touch_listenter.onPress	+= OnPress_Button;
		target_icon.m_touch_listenter.onDrag		+= OnDrag_Button;

		// Icon types not matched here, such as SortieShip, leave target_frame null.
		if( target_icon.IconType == IconType.Hero ||
			target_icon.IconType == IconType.Ship ||
			target_icon.IconType == IconType.Obj )
		{
			if( s_hero_ship_info == null ) {
				s_hero_ship_info = SimpleInfoWindow.Create();
			}
			target_frame = s_hero_ship_info;
		}
		else if( target_icon.IconType == IconType.Item ||
			     target_icon.IconType == IconType.ItemRtsResult ||
				 target_icon.IconType == IconType.ItemLoginBonus )
		{
			if( s_item_info == null ) {
				s_item_info = UIResultGetItemWindow.Create();
			}
			target_frame = s_item_info;
		}
		else if( target_icon.IconType == IconType.Crew )
		{
			if( s_crew_info == null ) {
				s_crew_info = UIResultGetCrewWindow.Create();
			}
			target_frame = s_crew_info;
		}

		// s_list counts live instances so the shared windows outlive any single icon.
		s_list.Add( this );
	}

	void OnDestroy()
	{
		s_list.Remove( this );

		// The shared windows are destroyed only when no instance remains.
		if( s_list.Count == 0 )
		{
			if( s_hero_ship_info != null ) {
				Destroy( s_hero_ship_info.gameObject );
				s_hero_ship_info = null;
			}
			if( s_item_info != null ) {
				Destroy( s_item_info.gameObject );
				s_item_info = null;
			}
			if( s_crew_info != null ) {
				Destroy( s_crew_info.gameObject );
				s_crew_info = null;
			}
		}
	}

	void OnOpen()
	{
		target_frame.Open( target_icon );
		target_frame.gameObject.SetActive( true );
	}
	
	void Close()
	{
		// Cancelling the pending call means a release within 0.25 seconds never opens the window.
		CancelInvoke("OnOpen");
		
		if( target_frame.gameObject.activeSelf )
		{
			target_frame.Close();
			target_frame.gameObject.SetActive( false );
		}
	}

	void OnPress_Button(GameObject go, bool press)
	{
		if (press) {
			Invoke("OnOpen", 0.25f);
		}else {
			Close();
		}
	}

	void OnDrag_Button(GameObject go, Vector2 delta)
	{
		if( drag_cancel_threshold < delta.magnitude )
		{
			Close();
		}
	}
	
	/// <summary>
	/// Only the hero/ship window takes a panel depth; the others are left unchanged.
	/// </summary>
	public static void SetPanelDepth( int depth )
	{
		if( s_hero_ship_info != null )
		{
			s_hero_ship_info.SetPanelDepth( depth );
		}
	}
}
