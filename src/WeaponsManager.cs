/*
 * Turns a level's attacker config into prefabs for one round: SetLevelConf must run before
 * FireMissile and SpawnAttacker, since it fills the common missile list, the
 * wave-to-special-attacker map, the score map and the launch intensity range they read.
 * SetLauncher supplies the launchers that FireMissile uses; spawn points are read once in Awake
 * from the children of the tagged parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponsManager : MonoBehaviour
{
    private List<GameObject> commonPrefabs;
    private List<GameObject> specialPrefabs;
    private Dictionary<int, GameObject> specialAttacker;
    private List<GDAttacker> attackerConf;
    private GDGameLevel levelConf;
    private int minLaunchIntensity;
    private int maxLaunchIntensity;
    private GameObject playerObj;
    private List<Launcher> allLaunchers;
    private List<Vector3> allSpawnPoints;
    private EnemyManager enemyManager;
    /// <summary>
    /// Maps a special prefab's name to its score, so spawned copies can be scored by their prefab's
    /// name.
    /// </summary>
    private Dictionary<string, int>scoreMap;
    
    void Awake()
    {
        playerObj = GameObject.Find("Player");
        allLaunchers = new List<Launcher>();
        enemyManager = GameObject.FindGameObjectWithTag (EnemyManager.enemyManagerTag).GetComponent<EnemyManager> ();
        allSpawnPoints = new List<Vector3> ();
		Transform spawnPointParent = GameObject.FindGameObjectWithTag ("enemySpawnPoint").transform;
		for (int i = 0; i < spawnPointParent.childCount; i++) {
			allSpawnPoints.Add(spawnPointParent.GetChild(i).position);
		}
        scoreMap = new Dictionary<string, int>();
    }

    public void SetLevelConf(List<GDAttacker> attackerConf, GDGameLevel levelConf)
    {
        this.levelConf = levelConf;
        this.attackerConf = attackerConf;
        commonPrefabs = new List<GameObject>();
        specialPrefabs = new List<GameObject>();

        specialAttacker = new Dictionary<int, GameObject>();
        for (int i = 0; i < this.attackerConf.Count; ++i)
        {
            GDAttacker atkConf = this.attackerConf[i];
            // Non-special entries are missiles; their guidance, damage and explosion are set on
            // the loaded object before it is kept for firing.
            if(atkConf.isSpecial == 0)
            {
                GameObject atkObj = ResourceManager.Load(atkConf.prefabPath) as GameObject;
                atkObj.GetComponent<SmartMissile2D>().m_guidanceIntensity = atkConf.guidIntensity;
                atkObj.GetComponent<MissileControl>().damage = atkConf.damage;
                atkObj.GetComponent<MissileControl>().explosionFx = Resources.Load(atkConf.explosionFxPath) as GameObject;
                commonPrefabs.Add(atkObj);
            }
            else
            {
                int minId = 0;
                int maxId = 0;
                // The range is "min|max"; the int Random.Range excludes max, so "1|4" picks suffix
                // 1, 2 or 3.
                string[] splitedPrefabRange = atkConf.prefabIdRange.Split('|');
                int.TryParse(splitedPrefabRange[0], out minId);
                int.TryParse(splitedPrefabRange[1], out maxId);
                string atkId = Random.Range(minId, maxId).ToString();
                GameObject atkObj = ResourceManager.Load(atkConf.prefabPath + atkId) as GameObject;
                EnemyControl control = atkObj.GetComponent<EnemyControl>();
                control.SetExplotionFx(Resources.Load(atkConf.explosionFxPath) as GameObject);
                control.SetDamage(atkConf.damage);
                scoreMap[atkObj.name] = atkConf.score;
                specialPrefabs.Add(atkObj);
            }
        }

        if(levelConf.specialAtkAtWave != null && levelConf.specialAtkAtWave != string.Empty){
            foreach (string wave in levelConf.specialAtkAtWave.Split('|'))
            {
                if (wave != string.Empty)
                {
                    int iWave = 0;
                    int.TryParse(wave, out iWave);
                    // Wave 1 never gets a special attacker, and each prefab is removed once
                    // assigned, so no two waves share one and waves beyond the available prefabs
                    // get none.
                    if (specialPrefabs.Count > 0 && iWave > 1)
                    {
                    int iRandom = Random.Range(0, specialPrefabs.Count);
                        specialAttacker[iWave] = specialPrefabs[iRandom];
                        specialPrefabs.RemoveAt(iRandom);
                    }
                }
            }
        }
        // Also "min|max" with max excluded, giving the missile count range for each launcher.
        string[] splitedLauncherInte = levelConf.launchIntensity.Split('|');
        int.TryParse(splitedLauncherInte[0], out minLaunchIntensity);
        int.TryParse(splitedLauncherInte[1], out maxLaunchIntensity);
    }

    public void SetLauncher(List<Launcher>list)
    {
        allLaunchers = list;
    }

    public void FireMissile()
    {
        for (int i = 0; i < allLaunchers.Count; ++i)
        {
            // Each launcher fires a random common missile, with its own random intensity, at the
            // player's current position.
            int missileIntensity = Random.Range(minLaunchIntensity, maxLaunchIntensity);
            int missileIndex = Random.Range(0, commonPrefabs.Count);
            GameObject prefab = commonPrefabs[missileIndex];
            allLaunchers[i].Fire(prefab, missileIntensity, playerObj.transform.position);
        }
    }

    //call once per wave...
    public void SpawnAttacker(int wave)
    {
        // Waves without a map entry spawn nothing.
        if (specialAttacker.ContainsKey(wave))
        {
            GameObject prefab = specialAttacker[wave];
            int index = Random.Range(0, allSpawnPoints.Count);
            Vector3 spawnPoint = allSpawnPoints[index];
            // Parented under the EnemyManager so the spawned enemy sits in its hierarchy.
            GameObject thisOne = Instantiate(prefab, spawnPoint, Quaternion.identity, enemyManager.transform);
            EnemyControl control = thisOne.GetComponent<EnemyControl>();
            control.UpdateTarget (enemyManager.GetTarget ());
            control.SetScore(scoreMap[prefab.name]);
            control.SetExplotionFx(prefab.GetComponent<EnemyControl>().GetExplosionFx());
        }
    }

}
