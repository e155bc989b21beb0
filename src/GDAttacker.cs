/// <summary>
/// One attacker row from the JSON table, matched to a level by level.
/// </summary>
public class GDAttacker
{
	public int level;
	public int isSpecial;
	public string prefabPath;
	public string prefabIdRange;
	public float guidIntensity;
	public float damage;
	public int score;
	public string explosionFxPath;
}
