/*
 * Plays a full-screen "hero obtained" presentation built from a prefab. Create instantiates it and
 * Begin starts a run: Begin resets the visuals, starts an asynchronous texture load, and installs
 * a polling closure that Update runs every frame until loading ends. The closure then calls
 * _Begin, which spawns one star per rarity point and starts the Direction coroutine that plays the
 * tweens and reveals the stars. A screen-sized collider routes taps to OnClick, which ignores them
 * until the sequence finishes, then raises eventEnd and fades out. After the fade-out, the stars
 * are destroyed and the root is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroGetDirection : MonoBehaviour
{
	// Event Delegate

	public System.Action eventEnd;

	// Variable

	[SerializeField]	private Transform		root				= null;
	[SerializeField]	private GameObject		newIcon				= null;
	/// <summary>
	/// Template that _Begin clones once per rarity point; the clones are parented to starGrid.
	/// </summary>
	[SerializeField]	private GameObject		starOriginalIcon	= null;
	[SerializeField]	private UITexture		charaTexture		= null;
	[SerializeField]	private UIGrid			starGrid			= null;
	[SerializeField]	private UILabel			charaNameLabel		= null;
	[SerializeField]	private UISprite		typeIcon			= null;
	[SerializeField]	private UISprite		typeBg				= null;

	/// <summary>
	/// Update calls Execute on this every frame; Begin installs the closure that waits for the
	/// texture load.
	/// </summary>
	private Procedure m_proc = new Procedure();

	/// <summary>
	/// Path of the texture currently held from the asset bundle; it is unloaded before the next
	/// Load and in OnDestroy.
	/// </summary>
	private string tex_path;
	/// <summary>
	/// True only while _Load waits on AssetBundleManager; the Begin closure and OnClick both check
	/// it.
	/// </summary>
	private bool is_loading;
	/// <summary>
	/// Gathered once in Awake, inactive children included; Init rewinds them and Direction plays
	/// them forward.
	/// </summary>
	private UITweener[] m_tweens;
	private BoxCollider m_tap_collider;
	/// <summary>
	/// Stars spawned for the current run; they are destroyed and the list cleared once the fade-out
	/// finishes.
	/// </summary>
	private List<GameObject> m_stars = new List<GameObject>();
	private UIComponentFader m_fader;
	private bool m_is_new = false;

	// Property

	public bool IsPlaying { get; private set; }

	public bool IsLoading { get { return is_loading; } }

	// Function

	void Awake()
	{
		// The collider is 1.5 times the screen so a tap anywhere reaches OnClick, e.g. 1280x720
		// gives 1920x1080. It stays disabled until Begin.
		m_tap_collider = gameObject.AddComponent<BoxCollider>();
		m_tap_collider.size = new Vector3( Screen.width * 1.5f, Screen.height * 1.5f, 0 );
		m_tap_collider.enabled = false;

		m_tweens = gameObject.GetComponentsInChildren<UITweener>( true );

		IsPlaying = false;
		Init();
	}

	void Start()
	{
		// The fader is added here rather than in Awake; Begin, End and OnClick all use it.
		m_fader = gameObject.AddComponent<UIComponentFader>();
	}

	void OnDestroy()
	{
		if( !string.IsNullOrEmpty( tex_path ) )
		{
			AssetBundleManager.UnloadFile( tex_path );
			tex_path = null;
		}
	}

	/// <summary>
	/// Returns the view to its pre-run state: the name and texture are cleared, the root and NEW
	/// icon hidden, and every tween and animation rewound, so a replay starts from its first frame.
	/// </summary>
	void Init()
	{
		charaNameLabel.text = string.Empty;
		charaTexture.mainTexture = null;

		root.gameObject.SetActive( false );
		newIcon.SetActive( false );

		// 色々リセット
		foreach( var tween in m_tweens )
		{
			tween.ResetToBeginning();
		}

		Animation[] anims = gameObject.GetComponentsInChildren<Animation>( true );
		foreach( var anim in anims )
		{
			// Both time and normalizedTime of each Animation's default clip are set to zero.
			anim[anim.clip.name].time = 0.0f;
			anim[anim.clip.name].normalizedTime = 0.0f;
		}
	}

	public void Load( int hero_id )
	{
		// Unity cannot start a coroutine on an inactive GameObject, so nothing is loaded in that
		// case.
		if( !gameObject.activeSelf )
		{
			return;
		}

		// ロード済み
		if( !string.IsNullOrEmpty( tex_path ) )
		{
			// Releases the previous hero's texture before tex_path is overwritten, so each Begin
			// holds only one texture.
			AssetBundleManager.UnloadFile( tex_path );
		}

		// The type icon and colour plate are set right away; only the portrait texture arrives
		// asynchronously.
		SetTypeAndColor( hero_id );

		tex_path = HeroUtil.GetTexturePath( hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE );
		StartCoroutine( _Load( tex_path ) );
	}

	void SetTypeAndColor( int hero_id )
	{
		typeIcon.spriteName = HeroUtil.GetHeroTypeIconName( hero_id, HeroUtil.IsAwoken( hero_id ) );

		SvHeroData svHeroData = BaseDataManager.GetBaseData().heroList[hero_id];

		// The plate sprite name is the base name plus a colour suffix, e.g. GREEN gives
		// "gacha_plate_g". Any colour not listed keeps the bare base name.
		string bg_name = "gacha_plate";
		switch( (ColorTypeDef)svHeroData.color )
		{
		case ColorTypeDef.BLUE:
			bg_name += "_b";
			break;
		case ColorTypeDef.GREEN:
			bg_name += "_g";
			break;
		case ColorTypeDef.RED:
			bg_name += "_r";
			break;
		case ColorTypeDef.WHITE:
			bg_name += "_w";
			break;
		default:
			break;
		}

		typeBg.spriteName = bg_name;
	}

	IEnumerator _Load( string path )
	{
		// When LoadFile returns true, the coroutine polls IsDone once per frame with is_loading
		// raised. Either way, the texture is then read through ResourceLoader and assigned.
		if( AssetBundleManager.LoadFile( path, false ) )
		{
			is_loading = true;
			while( !AssetBundleManager.IsDone )
			{
				yield return null;
			}
			is_loading = false;
		}

		Texture tex = ResourceLoader.Load( path ) as Texture;
		charaTexture.mainTexture = tex;
	}

	// ================================================================

	public void Begin( int hero_id, int rare, bool is_new )
	{
		// Begin makes the view opaque, enables tapping and marks it playing, then resets and
		// starts the load. StartCoroutine runs _Load up to its first yield at once, so is_loading
		// is already true before the closure below first runs.
		m_fader.SetAlpha( 1.0f );
		m_tap_collider.enabled = true;
		IsPlaying = true;

		m_is_new = is_new;
		Init();
		Load( hero_id );

		// Update evaluates this each frame. While the texture loads it returns at once; afterwards
		// it runs _Begin and sets m_proc.Func to null.
		m_proc.FuncExec = () =>
		{
			if( is_loading )
			{
				return;
			}

			_Begin( hero_id, rare );
			m_proc.Func = null;
		};
	}

	public void End()
	{
		// Starts a 0.2 s fade-out; the cleanup waits for the fader's end event.
		m_fader.StartFade( UIComponentFader.DIRECTION.OUT, 0.2f );
		m_fader.eventFadeEnd += m_fader_eventFadeEnd;
	}

	private void m_fader_eventFadeEnd( UIComponentFader.DIRECTION obj )
	{
		// Fade-in completions are ignored; only the end of a fade-out triggers cleanup and
		// detaches this handler.
		if( obj != UIComponentFader.DIRECTION.OUT )
		{
			return;
		}
		m_fader.eventFadeEnd -= m_fader_eventFadeEnd;
		m_tap_collider.enabled = false;
		foreach( var star in m_stars )
		{
			starGrid.RemoveChild( star.transform );
			UnityEngine.Object.Destroy( star.gameObject );
		}
		m_stars.Clear();
		root.gameObject.SetActive( false );
	}

	/// <summary>
	/// Plays the hero's voice and shows the root, then clones rare stars into the grid. The grid is
	/// repositioned while every star is active so the layout counts them all. The stars are then
	/// hidden so Direction can reveal them one by one.
	/// </summary>
	private void _Begin( int hero_id, int rare )
	{
		HeroUtil.PlayHeroVoice( hero_id, HERO_VOICE_ID.NEW_COMMER );
		root.gameObject.SetActive( true );

		for( int i = 0; i < rare; ++i )
		{
			GameObject star = Instantiate( starOriginalIcon ) as GameObject;
			star.SetActive( true );
			starGrid.AddChild( star.transform );
			m_stars.Add( star );
		}

		starGrid.Reposition();

		foreach( var star in m_stars )
		{
			star.gameObject.SetActive( false );
		}

		charaNameLabel.text = HeroUtil.GetName( hero_id );

		StartCoroutine( Direction() );
	}

	/// <summary>
	/// Timeline: tweens start, then 0.8 s later each star appears with a sound 0.13 s apart. The
	/// NEW icon follows after a further 0.2 s, then a final 0.4 s. For example, three stars and not
	/// new takes 0.8 + 0.39 + 0.4 = 1.59 s before IsPlaying clears.
	/// </summary>
	private IEnumerator Direction()
	{
		foreach( var tween in m_tweens )
		{
			tween.PlayForward();
		}

		yield return new WaitForSeconds( 0.8f );

		foreach( var star in m_stars )
		{
			SeManager.PlaySE( "BTL_34", 0.5f );
			star.gameObject.SetActive( true );

			yield return new WaitForSeconds( 0.13f );
		}

		if( m_is_new )
		{
			yield return new WaitForSeconds( 0.2f );
			SeManager.PlaySE( "SIM_19" );
			newIcon.SetActive( true );
		}

		yield return new WaitForSeconds( 0.4f );

		IsPlaying = false;
	}

	// NGUIから呼ばれるイベント

	void OnClick()
	{
		// Taps are ignored during a fade, the texture load or the sequence, so only the first tap
		// after Direction finishes closes the view.
		if( m_fader.IsFading )
		{
			return;
		}

		if( IsLoading || IsPlaying ) return;

		// Listeners are told before the fade-out begins, not after it ends.
		if( eventEnd != null ){ eventEnd(); }
		End();
	}

	void Update()
	{
		m_proc.Execute();
	}

	// ================================================================

    public static HeroGetDirection Create( UIAnchor.Side side )
    {
		// Instantiates the prefab on the UI_DRAMA panel anchored to side. A Right anchor is
		// shifted 320 units left; every other side keeps the prefab position.
		GameObject obj = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Common/hero_get_direction.prefab", PANEL_TYPE.UI_DRAMA, side, null );
        if( side == UIAnchor.Side.Right )
        {
			obj.transform.localPosition += Vector3.right * -320.0f;
        }
        else if( side == UIAnchor.Side.Left )
        {

        }

        return obj.GetComponent<HeroGetDirection>();
    }

	public static HeroGetDirection Create( int hero_id, int rare, bool is_new, UIAnchor.Side side )
	{
		// Convenience overload that creates the view and starts a run at once.
		var comp = Create( side );
		comp.Begin( hero_id, rare, is_new );
		return comp;
	}
}
