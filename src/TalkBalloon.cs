/*
 * Switches a talk box between three balloon styles, normal, shock and think, each with its own
 * background sprite, size and send-arrow position, and drives opening and closing through the
 * legacy Animation component. Open plays the style's animation, Close plays the normal one
 * backwards, and Update disables the box once it stops. Text gets a colour code before the base
 * typewriter. Two static helpers turn a size code of -1, 0 or +1 into a font size and a speed.
 */
using UnityEngine;


public class TalkBalloon : TalkBox
{
	//----------------------------------------------
	// const. 
	//----------------------------------------------
	//  pos
	public Vector2	m_normal_dimensions = new Vector2( 600f, 134f ) ;
	public Vector2	m_shock_dimensions = new Vector2( 640f, 180f ) ;
	public Vector2	m_think_dimensions = new Vector2( 640f, 180f ) ;
	public Vector2	m_arrow_normal_pos = new Vector2( 250f, -10f ) ;
	public Vector2	m_arrow_shock_pos = new Vector2( 250f, -20f ) ;
	public Vector2	m_arrow_think_pos = new Vector2( 240f, -40f ) ;

	public string	m_normal_spr_name	= string.Empty ;
	public string	m_normal_anim_name	= string.Empty ;
	public string	m_shock_spr_name	= string.Empty ;
	public string	m_shock_anim_name	= string.Empty ;
	public string	m_think_spr_name	= string.Empty ;
	public string	m_thing_anim_anme	= string.Empty ;

	// thinkの時のみ反転する
	public bool		m_think_flip		= false ;

	//----------------------------------------------
	// member valiables
	//----------------------------------------------
	public Drama.BALLOON_TYPE	Type{
		get; private set;
	}
	public bool		IsClosing {
		get { return m_is_closing ; }
	}
	bool			m_is_closing ;
	UISprite.Flip	m_defualt_flip ;
	
	//----------------------------------------------
	// functions
	//----------------------------------------------
	protected override void Awake ()
	{
		// m_bg.flip must be read before SetBalloon writes it; base.Awake runs last, and its empty
		// SetText leaves the balloon hidden.
		m_defualt_flip = m_bg.flip ;
		SetBalloon( Drama.BALLOON_TYPE.NORMAL ) ;
		ChangeArrowPosition( m_arrow_normal_pos ) ;
		base.Awake () ;
	}
	
	public override void SetText ( string str , bool do_typing )
	{
		ColorCode.ApplyColor_String( ref str, ColorType.JackBlack );

		base.SetText ( str, do_typing );
	}
	
	public virtual void SetBalloon( Drama.BALLOON_TYPE balloon_type )
	{
		Type = balloon_type ;
		string	sprite_name = string.Empty ;

		Vector2	size = m_normal_dimensions ;
		Vector2 arrow = m_arrow_normal_pos ;

		// A type matching none of the three leaves the sprite name empty, with normal size and
		// arrow.
		if( balloon_type == Drama.BALLOON_TYPE.NORMAL )
		{
			sprite_name = m_normal_spr_name ;
			size		= m_normal_dimensions ;
			arrow		= m_arrow_normal_pos ;
			m_bg.flip	= m_defualt_flip ;
		}
		else if( balloon_type == Drama.BALLOON_TYPE.SHOCK )
		{
			sprite_name = m_shock_spr_name ;
			size		= m_shock_dimensions ;
			arrow		= m_arrow_shock_pos ;
			m_bg.flip	= m_defualt_flip ;
		}
		else if( balloon_type == Drama.BALLOON_TYPE.THINK )
		{
			sprite_name = m_think_spr_name ;
			size		= m_think_dimensions ;
			arrow		= m_arrow_think_pos ;
			// When m_think_flip is false, the flip left by the previous style stays.
			if( m_think_flip ) {
				m_bg.flip = UISprite.Flip.Both ;
			}
		}

		// Size and arrow are only reapplied when the sprite name changes, so two styles sharing
		// one sprite keep the first one's dimensions.
		if( m_bg.spriteName != sprite_name )
		{
			m_bg.spriteName = sprite_name ;
			m_bg.width		= (int)size.x ;
			m_bg.height		= (int)size.y ;
			ChangeArrowPosition( arrow ) ;
		}
	}
	
	public void Animate( Drama.BALLOON_TYPE balloon_type )
	{
		string	animation_name = string.Empty ;

		if( balloon_type == Drama.BALLOON_TYPE.NORMAL ) {
			animation_name = m_normal_anim_name ;
		}
		else if( balloon_type == Drama.BALLOON_TYPE.SHOCK ) {
			animation_name = m_shock_anim_name ;
		}
		else if( balloon_type == Drama.BALLOON_TYPE.THINK ) {
			animation_name = m_thing_anim_anme ;
		}

		this.animation[ animation_name ].speed = 1 ;
		if( this.animation != null ){
			this.animation.Play( animation_name ) ;
		}
	}
	
	public void Open( Drama.BALLOON_TYPE balloon_type )
	{
		m_is_closing = false ;
		Animate( balloon_type ) ;
	}
	
	public void Close()
	{
		if( !m_is_closing )
		{
			// The reverse play starts at the end of the normal animation, whatever style opened
			// the balloon; a second Close while closing only hides the arrow again.
			this.animation[ m_normal_anim_name ].normalizedTime = 1.0f ;
			this.animation[ m_normal_anim_name ].speed = -1 ;
			this.animation.Play( m_normal_anim_name ) ;
		}
		m_is_closing = true ;

		HideArrow() ;
	}
	
	protected override void Update () {
		base.Update() ;

		if( m_is_closing )
		{
			// Once the reverse animation stops, the flag clears and the box is disabled.
			if( !animation.isPlaying ){
				m_is_closing = false ;
				SetEnable( false ) ;
			}
		}
	}
	
	public static int GetFontSize( int size )
	{
		if( size == -1 ) return 26 ;
		if( size == +1 ) return 34 ;
		return 30 ;
	}
	
	public static int GetSpeed( int size )
	{
		// The result goes to SetTalkSpeed as characters per second: -1 gives 30, +1 gives 50 and
		// any other code 100000.
		if( size == -1 ) return 30 ;
		if( size == +1 ) return 50 ;
		return 100000 ;
	}
}
