// Stand-in for the game server: the tutorials' requests (the intro's phase, the in-game tutorials'
// bits, the player's name).
using System;
using System.Collections.Generic;

public partial class GameServer
{
	/// <summary>ingame_progress of a new account: bit n set = in-game tutorial n done (0: none done).</summary>
	public long NewUserIngameProgress = 0;

	partial void NewUserTutorial(User u)
	{
		u.IngameProgress = NewUserIngameProgress;
	}

	partial void AddTutorialApi()
	{
		// the phase the intro goes on from (the client sends the one after the phase it finished)
		api["game/NotifyTutorialPhase.do"] = f =>
		{
			user.IntroProgress = int.Parse(f["phase"]);
			return Ok();
		};
		// bit n of ingame_progress: in-game tutorial n is done
		api["game/NotifyIngameTutorial.do"] = f =>
		{
			user.IngameProgress |= 1L << int.Parse(f["ingame_id"]);
			return Ok();
		};
		api["game/InputUserName.do"] = f =>
		{
			string name = f.TryGetValue("name", out name) ? name.Trim() : string.Empty;
			if (name.Length == 0) return Error(1, "the name is empty");
			user.Param.name = name;
			return Ok(("user_data", UserData()));
		};
	}
}
