/*
 * Friend helpers that send a friend request through a ConnectBase and show a confirmation dialog
 * once it is sent. They also visit a friend by fetching that user's data, storing it with the
 * given name and level, and changing to the friend scene. RequestFriend exposes isDone and
 * isSuccess so callers can poll for completion instead of passing a callback.
 */
using System.Collections.Generic;

public class FriendUtil
{
  public class RequestFriend
  {
    // Variables.
    private ConnectBase m_Connector = null;
    private System.Action<bool, ServerWebResponse> m_Callback = null;
    public bool isDone { get; private set; }
    public bool isSuccess { get; private set; }

    // Functions.
    public RequestFriend( ConnectBase connector, System.Action<bool, ServerWebResponse> callback )
    {
      this.m_Connector = connector;
      // With no callback supplied, the internal handler sets isDone and isSuccess; a supplied
      // callback replaces it, so those flags then stay false.
      this.m_Callback = ( callback == null ) ? this.CallbackRequest : callback;
      this.isDone = false;
      this.isSuccess = false;
    }
    public void SendRequest( int user_id )
    {
      // Null handlers are passed straight through to the connector's Request.
      SendRequest( user_id, null, null );
    }

    public void SendRequest( int user_id, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal )
    {
      this.m_Connector.Request( GameRequestFriendRequest.Create( user_id ), this.m_Callback, true, true, errmsgHandler, errmsgHandlerFatal );
    }

    private void CallbackRequest( bool success, ServerWebResponse response )
    {
      this.isSuccess = success;
      this.isDone = true;
    }
  }
  public FriendUtil()
  {
  }

  // Static functions.
  public static RequestFriend CreateRequestFriend( ConnectBase connector, System.Action<bool, ServerWebResponse> callback = null )
  {
    return new RequestFriend( connector, callback );
  }

  // フレンド申請完了の通知
  public static void OpenRequestedCompleteDialog( string friend_name, System.Action opened = null, System.Action<WindowResponse.Reply> closed = null )
  {
    UIDialogData dialog_data = new UIDialogData(
                                 Localization.Get( "FRIEND_REQUESTED_DIALOG_TITLE" ),
                                 string.Format( Localization.Get( "FRIEND_REQUESTED_DIALOG_CONTEXT" ), friend_name ), DialogBase.Type.Confirm,
                                 Localization.Get( "FRIEND_RELEASE_DIALOG_OK_BTN" )
                               );

    DialogMessage.Open( 
      dialog_data, 
      opened,
      closed, 
      false, 
      UIAnchor.Side.Center,
      PANEL_TYPE.UI_DIALOG,
      true
    );
  }

  // 訪問
  public static void VisitFriend( int friend_user_id, string friend_name, int friend_level, ConnectBase connector = null )
  {
    // A fresh connector is created when the caller passes none.
    if( connector == null ){ connector = new ConnectBase(); }

    connector.Request( GameGetUserDataOthersRequest.Create( friend_user_id ), ( bool success, ServerWebResponse response ) =>
    {
      // On failure this callback does nothing, so no user data is stored and the scene does not
      // change.
      if ( success )
      {
        GameGetUserDataOthersResponse res = response as GameGetUserDataOthersResponse;
        
        // The fetched param is replaced by a new one that holds only the caller's name and level,
        // so other param fields in the response are discarded.
        res.user_data.param = new SvUserParam();
        res.user_data.param.name = friend_name;
        res.user_data.param.level    = friend_level;

        UserDataManager.SetUserData( res.user_data, true );
        // Server time is updated from this response before the scene switch.
        TimeManager.ServerTime = res.server_time;
        if ( SimMain.GetSimMain() != null ) 
        {
            //シミュレーターで動いている場合は、船員情報を非表示にして遷移
            UIPlayerParameter.SetActive(false);
            // Both branches load "sim_friend" with the same arguments and differ only in which
            // scene-change entry point is used.
            SimMain.ChangeSceneFromSim( "sim_friend", SceneManager.Type.Object, false, false, true, true, true, true, new KeyValuePair<string, object>[0] );
        }
        else
        {
            //マシンタウンで動いている場合は、シミュレーターを生成して遷移
            SceneManager.ChangeScene( "sim_friend", SceneManager.Type.Object, false, false, true, true, true, true, new KeyValuePair<string, object>[0] );
            
            
        }
      }
    }
    , false, true, null, null );
  }

  public static void VisitFriend( SvFriendProfileData friend_data, ConnectBase connector = null )
  {
    // Unpacks id, name and level from the profile into the main overload.
    FriendUtil.VisitFriend( friend_data.user_id, friend_data.name, friend_data.level, connector );
  }

  public static bool CanPlayShareQuest( SvFriendProfileData friend_data )
  {
    // Shared quest play needs a positive position id and a limit time still later than the current
    // time.
    return friend_data.share_quest_position_id > 0 && TimeUtil.GetDateTime( friend_data.share_quest_limit_time, true ) > TimeUtil.Now;
  }
}
