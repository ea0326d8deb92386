// Stand-in for Google Play Games (PlayGamesPlatform, PlayGamesLocalUser, BasicApi types): never signed in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	// Activate makes this the active social platform; its user never signs in.
	public class PlayGamesPlatform : ISocialPlatform
	{
		static readonly PlayGamesPlatform s_instance = new PlayGamesPlatform();
		readonly PlayGamesLocalUser m_localUser = new PlayGamesLocalUser();

		public static PlayGamesPlatform Instance { get { return s_instance; } }
		public ILocalUser localUser { get { return m_localUser; } }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = s_instance;
			return s_instance;
		}

		public void SignOut()
		{
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		public string id { get { return string.Empty; } }
		public string userName { get { return string.Empty; } }
		public bool authenticated { get { return false; } }
		public bool underage { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			// Always reports failure in this stub, whereas the real plugin tries to sign the user
			// in.
			if (callback != null) callback(false);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus { Success = 1, InternalError = -2, NotAuthorized = -3, Timeout = -5 }
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}
