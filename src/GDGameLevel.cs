/// <summary>
/// One level row from the JSON table, found by its level number.
/// </summary>
public class GDGameLevel
{
	public int level;
	public string specialAtkAtWave;
	public int launcherCount;
	public int gamingWave;
	public float shootDuration;
	public string launchIntensity;
}
