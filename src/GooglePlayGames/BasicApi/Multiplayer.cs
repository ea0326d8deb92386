using System;
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{ 
    /// <summary>
    /// Delegate called when an invitation to play a real-time multiplayer game is received.
    /// </summary>
    /// 
    /// <param name="invitation">the invitation received</param>
    /// <param name="shouldAutoAccept">whether the game should automatically
    ///        go into the waiting room when you accept the invitation. This is true when
    ///        the invitation was trigerred by tapping on a push notification.</param>   
    public delegate void InvitationReceivedDelegate(Invitation invitation,
                                                    bool shouldAutoAccept);
}
