/*
 * Drives one on-screen character slot: its portrait texture, name tag, two alternative balloons
 * and movement tweens. Portrait changes fade through the transparency group, and
 * m_is_ready_to_talk stays false until Update sees the fade finish. BeginTalk brightens the
 * portrait and balloons through the blackout groups, runs a movement, plays a voice and opens the
 * active balloon; EndTalk dims them again. Leave and fall tweens end by emptying the slot through
 * SetCharacter, and the crew character gets an extra layered texture through SetDiff.
 */
using UnityEngine;
using Drama;


/// <summary>
/// 一キャラ分のスクリプト
/// インスペクター上で管理されているのでコンポーネント化に変更
/// </summary>
[System.Serializable]
public class TalkerCharacter : MonoBehaviour, IDramaTalker
{
	//----------------------------------------------
	// const.
	//----------------------------------------------
	const float	TRANSP_FADE_SEC	= 0.18f ;
	/// <summary>
	/// Fade lengths in seconds; a texture swap fades out and then back in, so it takes about 0.36
	/// s.
	/// </summary>
	const float	BLACK_FADE_SEC	= 0.18f ;

	static readonly Color BLACK_OUT_COLOR			= Color.gray ;
	/// <summary>
	/// Balloon colours keep alpha 0.902 in both the dimmed and the bright state, while the portrait
	/// moves between plain gray and white.
	/// </summary>
	static readonly Color BLACK_OUT_COLOR_BALLOON	= new Color(
			Color.gray.r, Color.gray.g, Color.gray.b,
			0.902f ) ;
	static readonly Color BLACK_IN_COLOR_BALLOON	= new Color(
			Color.white.r, Color.white.g, Color.white.b,
			0.902f ) ;
	
	//----------------------------------------------
	// variables.
	//----------------------------------------------
	// member.
	int						m_id_chara = (int)CHARACTER.EMPTY;	// 必ず -1 で登録させる必要がある。あまり美しくないが。
	
	//	コンポーネント系
	[SerializeField]	 UITexture		m_character ;
	[SerializeField]	 NameTag		m_name ;
	[SerializeField]	 TalkBalloon	m_balloon_first ;
	[SerializeField]	 TalkBalloon	m_balloon_second ;
	/// <summary>
	/// The balloon in use, pointing to m_balloon_first or m_balloon_second; Init picks the first
	/// and ChangeBalloonPosition switches.
	/// </summary>
	TalkBalloon						m_balloon ;
	
	// アニメーション系
	[SerializeField]	 UIPlayTween	m_tw_appear ;
	[SerializeField]	 UIPlayAnimation	m_tw_shake ;
	[SerializeField]	 UIPlayAnimation	m_tw_jump ;
	[SerializeField]	 UIPlayTween	m_tw_leave ;
	[SerializeField]	 UIPlayAnimation	m_tw_fall ;
	
	//----------------------------------------------
	// fade管理系変数
	//----------------------------------------------
	bool						m_chara_changed ;
	Drama.LinearColor			m_blackout ;
	Drama.LinearColor			m_blackout_balloon ;
	Drama.LinearColor			m_transpearence ;
	/// <summary>
	/// Texture queued while the old one fades out; Update swaps it in when the fade-out ends. Null
	/// when nothing is queued, or when the fade-out leads to an empty slot.
	/// </summary>
	Texture2D					m_req_texture ;

	// 立ち絵位置を保持する
	Vector3						m_def_position ;

	CrewTextureHandler			m_crew_texture ;

	//----------------------------------------------
	// load系変数
	//----------------------------------------------
	bool	m_is_ready_to_talk = true ;
	
	
	//----------------------------------------------
	// properties.
	//----------------------------------------------
    public bool  IsEmpty
	{
        get { return m_id_chara == (int)CHARACTER.EMPTY; }
    }

    public int CharacterID
	{
        get { return m_id_chara; }
    }

    public bool IsActive
	{
        get; private set;
    }

    public bool IsTalking
	{
        get { return m_balloon.IsTyping; }
    }

    public bool IsReadyToTalk
	{
        get { return m_is_ready_to_talk; }
    }

    public TalkBox TalkingBox
    {
		get { return m_balloon ; }
    }

	public Vector3 CharacterPosition
	{
		get { return m_character.transform.position ; }
	}

	public bool IsTweening
	{
		get ; private set ;
	}


	//----------------------------------------------
	// functions.
	//----------------------------------------------

	//-----------------------------------
	void Awake()
	{
		m_def_position = m_character.transform.localPosition ;

		//	色変更の関数化
		m_transpearence		= new Drama.LinearColor() ;
		m_transpearence.AddItem( m_character ) ;
		m_blackout			= new Drama.LinearColor() ;
		m_blackout.AddItem( m_character ) ;
		// The balloon group takes the backgrounds and labels of both balloons, so dimming reaches
		// whichever one is in use.
		m_blackout_balloon	= new Drama.LinearColor() ;
		if( m_balloon_first != null ){
			m_blackout_balloon.AddItem( m_balloon_first.m_bg ) ;
			m_blackout_balloon.AddItem( m_balloon_first.m_label ) ;
		}
		if( m_balloon_second != null ){
			m_blackout_balloon.AddItem( m_balloon_second.m_bg ) ;
			m_blackout_balloon.AddItem( m_balloon_second.m_label ) ;
		}

		Init();
	}
	
	//-----------------------------------
	/// <summary>
	/// 立ち絵の差分を登録
	/// </summary>
	public void SetCharacter( int id_character,				// 立ち絵ＩＤ
							  Texture2D tex,				// 立ち絵ＩＤに対応する画像
							  bool immediate = false,		// トランジション演出等を行わないかどうか
							  bool is_leave_patch = false )
	{
		m_character.transform.localPosition = m_def_position ;		// きちんと位置補正

		// キャラが変更された場合、直前のバルーンを消去する
		m_chara_changed = m_character.mainTexture != tex ;
		if( m_chara_changed && m_balloon.IsEnable ){
			CloseBalloon() ;
		}

		// 各変数の変更
		m_id_chara = id_character ;

		// is_leave_patch skips the name update; the leave and fall paths clear the name
		// themselves.
		if( !is_leave_patch ){
			SetName( id_character ) ;
		}

		// The immediate path ends every fade, shows the texture at full alpha and marks the slot
		// ready at once; crew parts are hidden unless the new ID is CREW.
		if( immediate ){
			m_req_texture = null ;
			
			// クロスフェードを行わない時
			m_is_ready_to_talk		= true ;
			m_character.alpha		= 1.0f ;
			m_character.mainTexture = tex ;
			m_blackout.End() ;
			m_blackout_balloon.End() ;
			m_transpearence.End() ;
			if( m_crew_texture != null && id_character != (int)CHARACTER.CREW )
			{
				m_crew_texture.SetPartsActive( false ) ;
			}
		}
		else
		{
			// クロスフェードを行う時
			ReqCharaTexture( tex ) ;

			// キャラが出現しないとき
			if(id_character == (int)CHARACTER.EMPTY ){
				// Only the balloon and name tag close here; the portrait fades out through
				// ReqCharaTexture(null), and Update then sets its texture to null.
				CloseBalloon() ;
				m_name.Close() ;
			}
		}
	}

	public void ClearCharacterImmediate()
	{
		m_chara_changed = false ;
		m_balloon.SetText( string.Empty, false ) ;
		m_balloon.SetEnable( false ) ;
		m_name.SetInitialPos() ;

		m_req_texture			= null ;
		m_is_ready_to_talk		= true ;
		m_character.alpha		= 1.0f ;
		m_character.mainTexture = null ;
		m_blackout.End() ;
		m_blackout_balloon.End() ;
		m_transpearence.End() ;
		if( m_crew_texture != null ){
			m_crew_texture.SetPartsActive( false ) ;
		}
		m_id_chara = (int)CHARACTER.EMPTY ;
	}

	public void ChangeBalloonPosition( bool use_another_balloon )
	{
		if( use_another_balloon ){
			// The current balloon is closed before the switch, so the old one plays its close
			// animation while the new one waits for OpenBalloon.
			CloseBalloon() ;
			m_balloon = m_balloon_second ;
		}else{
			CloseBalloon() ;
			m_balloon = m_balloon_first ;
		}
	}

	void SetName( int id_character ){
		// CREW takes its name from the entering crew member, other IDs from CharacterData, and
		// EMPTY clears the tag.
		if( id_character == (int)CHARACTER.CREW )
		{
			m_name.SetName( DramaDataManager.Instance.EnteringCrew.Name );
		}
		else if( id_character != (int)CHARACTER.EMPTY )
		{
			var name = CharacterData.GetName( id_character ) ;
			m_name.SetName( name ) ;
		}
		else
		{
			m_name.SetName( string.Empty ) ;
		}
	}

	//-----------------------------------
	/// <summary>
	/// キャラクタのロード要求
	/// </summary>
	void ReqCharaTexture( Texture2D tex )
	{
		// With no portrait shown, the new texture is set at alpha 0 and faded in as an entrance.
		// Otherwise a different texture fades the old one out and is queued, and the same texture
		// changes nothing, not even the ready flag.
		if( m_character.mainTexture == null )
		{
			// 表示するキャラが最初にいないとき。登場演出を行う
			m_character.alpha		= 0.0f ;
			StartTransparentFade( FADE.IN ) ;
			m_is_ready_to_talk		= false ;
			m_character.mainTexture = tex ;

			if( m_id_chara == (int)CHARACTER.CREW ){
				SetDiff();
			}

			return ;
		}

		//	立ち絵変更要求の時
		if( m_character.mainTexture != tex )
		{
			StartTransparentFade( FADE.OUT ) ;
			m_is_ready_to_talk	= false ;
			m_req_texture		= tex ;
		}
	}
	
	//-----------------------------------
	/// <summary>
	/// Blackout管理
	/// </summary>
	void StartBlackoutFade( FADE dir )
	{
		// Fades start from the current colours, so a fade reversed midway continues from where it
		// stood; the balloon start colour is read from the first balloon's background.
		m_blackout.from = m_character.color ;
		m_blackout_balloon.from = m_balloon_first.m_bg.color ;

		if( dir == FADE.OUT )
		{
			m_blackout.to		= BLACK_OUT_COLOR ;
			m_blackout_balloon.to = BLACK_OUT_COLOR_BALLOON ;
		}
		else {
			m_blackout.to = Color.white ;
			m_blackout_balloon.to = BLACK_IN_COLOR_BALLOON ;
		}

		m_blackout.Start( BLACK_FADE_SEC ) ;
		m_blackout_balloon.Start( BLACK_FADE_SEC ) ;

		m_balloon.HideArrow() ;

	}

	//---------------------
	public void SetBlackout( bool sw )
	{
		if( sw ){
			m_blackout.SetColor( BLACK_OUT_COLOR ) ;
			m_blackout_balloon.SetColor( BLACK_OUT_COLOR_BALLOON ) ;
			m_balloon.HideArrow() ;
		}else{
			m_blackout.SetColor( Color.white ) ;
			m_blackout_balloon.SetColor( BLACK_IN_COLOR_BALLOON ) ;
		}
	}

	// トランスペアレンス管理
	void StartTransparentFade( FADE dir )
	{
		// Only the alpha of the target colour is set; its RGB stays as the group held it.
		m_transpearence.from = m_character.color ;
		if ( dir == FADE.OUT ) {
			m_transpearence.to.a		= 0.0f ;
		}
		else {
			m_transpearence.to.a		= 1.0f ;
		}

		m_transpearence.Start( TRANSP_FADE_SEC ) ;
	}
	
	
	// 演出実行
	public void ExecMovement( CHARA_MOVEMENT type )
	{
		// IsTweening is cleared by the onFinished callbacks that Init registers. An unknown
		// movement, or one whose tween is not assigned, clears it right away.
		IsTweening = true ;

		switch( type )
		{
		case CHARA_MOVEMENT.APPEAR:
			if( m_tw_appear != null ) m_tw_appear.Play( true ) ; else IsTweening = false ; break ;
		case CHARA_MOVEMENT.LEAVE:
			if( m_tw_leave  != null ) m_tw_leave.Play ( true ) ; else IsTweening = false ;
			SetName( (int)CHARACTER.EMPTY ) ;
			break ;
		case CHARA_MOVEMENT.SHAKE:
			if( m_tw_shake  != null ) m_tw_shake.Play( true, false ) ; else IsTweening = false ; break ;
		case CHARA_MOVEMENT.JUMP:
			if( m_tw_jump   != null ) m_tw_jump.Play ( true, false ) ; else IsTweening = false ; break ;
		case CHARA_MOVEMENT.FALL:
			if( m_tw_fall   != null ) m_tw_fall.Play ( true, false ) ; else IsTweening = false ; break ;
		default:
			IsTweening = false ;
			break ;
		}
	}

	//---------------------
	// tween終了時のコールバック
	void OnFinishedTween()
	{
		IsTweening = false ;
	}
	void OnFinishedTween_Leave()
	{
		IsTweening = false ;
		// 退場用Tween。退場したら立ち絵を削除する
		SetCharacter( (int)CHARACTER.EMPTY, null, true, true ) ;
	}
	void OnFinishedTween_Fall()
	{
		// After the slot is cleared, the fall target is moved back to local zero, so the next
		// portrait starts from its normal place.
		IsTweening = false ;
		// 台詞者が消えていたら名前もけす
		SetName( (int)CHARACTER.EMPTY ) ;
		// 立ち絵を削除する
		SetCharacter( (int)CHARACTER.EMPTY, null, true, true ) ;

		//	Fallで動いた位置を元に戻す
		m_tw_fall.target.gameObject.transform.localPosition = Vector3.zero ;
	}

	//---------------------
	void Update ()
	{
		// fade。本当は直列に処理したい
		if( m_blackout.Ratio < 1.0f )
		{
			// The portrait and balloon blackout groups advance together, gated only by the
			// portrait group's ratio.
			m_blackout.Update() ;
			m_blackout_balloon.Update() ;
		}
		
		if( m_transpearence.Ratio < 1.0f )
		{
			// On the frame the fade reaches exactly 1, a queued texture is swapped in and faded
			// in, which restarts the fade; with nothing queued, the slot becomes ready. An emptied
			// slot takes m_req_texture instead, which is null after a clearing fade-out.
			m_transpearence.Update() ;
			
			// 表示完了時の処理
			if( m_transpearence.Ratio == 1.0f )
			{
				if( m_id_chara != (int)CHARACTER.EMPTY )
				{
					// 立ち絵を連続して変更するとき
					if( m_req_texture != null )
					{
						if( m_id_chara == (int)CHARACTER.CREW ){
							SetDiff() ;
						}
						else if( m_crew_texture != null ){
							m_crew_texture.SetPartsActive( false ) ;
						}
						m_character.mainTexture = m_req_texture ;
						StartTransparentFade( FADE.IN ) ;
						m_req_texture = null ;
					}
					else {
						m_is_ready_to_talk = true ;
					}
				}
				else
				{
					// キャラが退場した時
					m_character.mainTexture = m_req_texture ;
					if( m_crew_texture != null ){
						m_crew_texture.SetPartsActive( false ) ;
					}
				}
			}
		}
	}

	void SetDiff()
	{
		if( m_crew_texture == null ){
			// The layered crew texture is attached once at size L and later only reloaded with the
			// entering crew's visual.
			m_crew_texture = CrewTexture.AttachTo(m_character, DramaDataManager.Instance.EnteringCrew.Visual, CrewTexture.Size.L, true);
		}else{
			m_crew_texture.LoadRequest(DramaDataManager.Instance.EnteringCrew.Visual, CrewTexture.Size.L);
		}
		m_crew_texture.SetPartsActive(true);
	}
	
	
	//-----------------------------------
	bool UseBalloon( TalkCommand cmd )
	{
		var	is_use_balloon	= true ;

		return is_use_balloon ;
	}

	//-----------------------------------
	void OpenBalloon( TalkCommand tcmd, string text )
	{
		if( m_balloon != null )
		{
			// キャラが変更される時にはバルーン開閉アニメーション
			if( !m_balloon.IsEnable || m_chara_changed || tcmd.balloon == BALLOON_TYPE.SHOCK )
			{
				// The open animation replays when the balloon is hidden, the character changed, or
				// the style is SHOCK; otherwise the visible balloon just gets new text.
				m_balloon.Open( tcmd.balloon ) ;
			}


			// Speed
			m_balloon.SetTalkSpeed( TalkBalloon.GetSpeed( tcmd.id_speed ) ) ;

			// フォントサイズ
			m_balloon.SetFontSize( TalkBalloon.GetFontSize( tcmd.id_font_size ) ) ;

			// Type
			m_balloon.SetBalloon( tcmd.balloon ) ;

			m_balloon.SetText( text, true ) ;
		}
	}

	public void CloseBalloon()
	{
		if( m_balloon != null ){
			m_balloon.Close() ;
		}
	}

	//---------------------
	public void Init()
	{
		var on_finished = new EventDelegate( OnFinishedTween ) ;
		// Callbacks are added only to empty lists, so calling Init again does not register them
		// twice; appear, jump and shake share OnFinishedTween.
		if( m_tw_appear != null && m_tw_appear.onFinished.Count == 0 ) m_tw_appear.onFinished.Add( on_finished );
		if( m_tw_jump   != null && m_tw_jump.onFinished.Count == 0 ) m_tw_jump.onFinished.Add( on_finished );
		if( m_tw_leave  != null && m_tw_leave.onFinished.Count == 0 ) m_tw_leave.onFinished.Add( new EventDelegate( OnFinishedTween_Leave ) );
		if( m_tw_shake  != null && m_tw_shake.onFinished.Count == 0 ) m_tw_shake.onFinished.Add( on_finished );
		if( m_tw_fall   != null && m_tw_fall.onFinished.Count == 0 )  m_tw_fall.onFinished.Add( new EventDelegate( OnFinishedTween_Fall ) );

		IsTweening	= false ;
		m_id_chara	= (int)CHARACTER.EMPTY ;
		IsActive	= false ;
		if( m_balloon_first != null ){
			// m_balloon must be set before SetCharacter below, which reads m_balloon.IsEnable.
			m_balloon = m_balloon_first ;
			m_balloon_first.SetEnable( false ) ;
		}
		if( m_balloon_second != null ){
			m_balloon_second.SetEnable( false ) ;
		}
		
		SetBlackout( false ) ;
		SetCharacter( (int)CHARACTER.EMPTY,
		              null,
		              true ) ;
	}

	public void ReadyForTalk(ICommand cmd)
	{
		// Without a movement, the transparency fade is cut short and the slot can talk at once;
		// with one, readiness still waits for Update.
		var tcmd	= (TalkCommand)cmd ;

		// 演出がない時はフェードを終えて発言可能にする
		if( tcmd.tween == CHARA_MOVEMENT.NONE )
		{
			m_transpearence.End();
			m_is_ready_to_talk = true ;
		}
	}

	/// <summary>
	/// トークの処理
	/// </summary>
	public void BeginTalk( ICommand cmd, DramaTextData text )
	{
		var tcmd	= (TalkCommand)cmd ;
		if( IsEmpty ) return ;

		// ブラックアウトを開始
		if( !IsActive )
		{
			// Only a slot that was not already speaking is brightened, so consecutive lines do not
			// restart the fade.
			StartBlackoutFade( FADE.IN ) ;
		}
		
		// 立ち絵の演出
		if( 0 <= tcmd.tween )
		{
			// Reached for any non-negative movement value; negative values take the else branch
			// and undo moves made by the script.
			ExecMovement( tcmd.tween ) ;
		}
		else
		{	// スクリプトで動かされた分を元に戻す
			m_character.transform.localPosition = m_def_position ;
		}

		// ボイス
		if( tcmd.IdVoice != -1 )
		{
			// The voice set comes from the speaker's CharacterData, and the voice ID is looked up
			// within it; an unknown voice plays nothing.
			var chardata = DataTableManager.GetData<CharacterData>( tcmd.IdCharacter ) ;
			var voiceData = DataTableManager.GetData<VoiceData>( chardata.id_voice_set, tcmd.IdVoice ) ;
			if( voiceData != null ) {
				SeManager.PlaySE( voiceData.sound_name ) ;
			}
		}

		var str		= text.texts[ tcmd.id_text ] ;
		OpenBalloon( tcmd, str ) ;

		// 発言できる状態にする
		IsActive		= true ;

		// キャラ変更フラグ
		m_chara_changed = false ;
	}

	/// <summary>
	/// 消す時の処理
	/// </summary>
	public void EndTalk()
	{
		// 発言できない状態にする
		IsActive = false ;

		// キャラがいない時は何もしない
		if ( IsEmpty )
		{
			return ;
		}

		// ブラックアウト
		StartBlackoutFade( FADE.OUT ) ;
	}
}
