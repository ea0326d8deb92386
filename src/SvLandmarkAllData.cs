/// <summary>
/// Per-user landmark state: level, a building flag, and build start and end times.
/// </summary>
public class SvLandmarkAllData
{
	public long user_landmark_id;
	public int is_building;
	public int level;
	public int landmark_id;
	public long last_build_start_time;
	public long last_build_end_time;
	public int type;
};
