/// <summary>
/// Premium player that also plays directly from hero data and unlock arrays.
/// </summary>
public interface IGachaDirectionPlayer_Premium : IGachaDirectionPlayer
{
	void Play(SvUserHeroData[] heroes, SvUnlockData[] new_flags);
}
