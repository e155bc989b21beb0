/*
 * Runs a round-based game level: FixedUpdate updates the on-screen clock and, whenever currentLv
 * moves ahead of previousLv, StartNextRound loads that level's config, hands it to the launcher
 * and weapons managers, and registers a Timer that calls RoundTick. RoundTick fires missiles and
 * may spawn a special attacker for the current wave, counting currentWave down, and once it
 * reaches zero it raises currentLv. The player's GameState event drives the game-over popup,
 * scoring, currency payout and analytics, and Resume reopens play. The same currency balance in
 * GamingManager also backs shield purchases and the share and purchase rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using BayatGames.SaveGameFree;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Starts one below currentLv so the first FixedUpdate sees 0 &lt; 1 and starts level 1.
    /// </summary>
    private int previousLv;
    private int currentLv = 1;
    private GDGameLevel gameLevelConf;
    private List<GDAttacker> attackerConf;

    private int currentWave;
    private float seconds;
    private float minutes;
    private float startTime;
    private float timeDelta;
    /// <summary>
    /// Sums resume times minus end times, so it holds the total time spent paused.
    /// </summary>
    private float pauseTime;

    /// <summary>
    /// Gold already paid out this level, so a later game over pays only the score gained since the
    /// last one.
    /// </summary>
    private int addedCurrency;
    public static string ratedId = "ratedId";
    private Timer timer;
    public GameObject buttonBlocker;
    public GameObject gameOverPopup;
    public GameObject ratingPopup;
    public LauncherManager launcherManager;
    public WeaponsManager weaponsManager;
    public Text timeCounter;
    public Text killScore;
    public Text missionCollisionScore;
    public Text currency;
    public Text addGoldText;
    public Text shieldPriceText;
    public Text shareRewardText;
    public Text purchaseRewradText;
    private int shieldPrice = 500;
    private int ratingScoreThreshold;
    private int shareScreenReward = 500;
    private int purchaseReward = 2500;
    private CharacterControl character;
    private GameState currentGameState;
    private GamingManager gamingManager;
    private bool hasRated;

    void Awake()
    {
        GDSManager.Instance.LoadGDS();
    }

    void Start()
    {
        ratingScoreThreshold = 60;
        // The saved flag keeps the rating popup from showing again once set.
        hasRated = SaveGame.Load<bool>(ratedId);
        startTime = Time.timeSinceLevelLoad;
        character = GameObject.Find("Player").GetComponent<CharacterControl>();
        character.OnUpdatGameState += OnGameStateChage;
        currentGameState = GameState.Start;
        gamingManager = GameObject.FindGameObjectWithTag (GamingManager.gamingManagerTag).GetComponent<GamingManager> ();
        // The blocker covers the shield button whenever the balance can't pay for a shield.
        if (gamingManager.GetCurrency () >= shieldPrice) {
			buttonBlocker.SetActive (false);
		} else {
			buttonBlocker.SetActive (true);
		}
		currency.text = gamingManager.GetCurrency().ToString();
		shieldPriceText.text = shieldPrice.ToString();
		shareRewardText.text = "+" + shareScreenReward.ToString ();
		purchaseRewradText.text = purchaseReward.ToString ();
    }

    private void UpdateCurrency(int amount)
    {
        gamingManager.AddValue(GamingManager.currencyIndenty, amount);
		if (gamingManager.GetCurrency () >= shieldPrice) {
			buttonBlocker.SetActive (false);
		} else {
			buttonBlocker.SetActive (true);
		}
		currency.text = gamingManager.GetCurrency().ToString();
    }


	private void UpdateBestScore(int score)
	{
		if (gamingManager.GetScore () < score) {
			gamingManager.SetValue (GamingManager.scoreIndenty, score);
		}
		
	}

    public void UpdateKillText(int count)
    {
        killScore.text = count.ToString();
    }

    public void UpdateMissileCollisionText(int count)
    {
        missionCollisionScore.text = count.ToString();
    }

	public void OnGameStateChage(GameState state)
	{
        // While the state is End, FixedUpdate returns early, which freezes the clock and round
        // progression.
        currentGameState = state;
		if (state == GameState.End)
		{
			gameOverPopup.SetActive(true);
			// Subtracting the end time here and adding the resume time at Start leaves pauseTime
			// as the paused duration.
			pauseTime -= Time.timeSinceLevelLoad;
			GameObject.FindGameObjectWithTag("timetext").GetComponent<Text>().text = timeCounter.text;
			EnemyManager manager = GameObject.FindGameObjectWithTag(EnemyManager.enemyManagerTag).GetComponent<EnemyManager>();
			GameObject.FindGameObjectWithTag("killtext").GetComponent<Text>().text = "+" + manager.GetDeath().ToString();
			GameObject.FindGameObjectWithTag("missileCollisiontext").GetComponent<Text>().text = "+" + manager.GetMissileCollisionScore().ToString();
			float score = 0f;
			// Score is elapsed seconds plus the enemy score, e.g. 01:30 with 40 enemy points gives
			// 130.
			score += minutes * 60f + seconds;
			score += manager.GetScore();
			// The enemy score is cumulative, so only the part not yet paid is added; with 50
			// points and 30 already paid, 20 gold is added.
			int addC = manager.GetScore() - addedCurrency;
			addGoldText.text = "+" + addC;
			UpdateCurrency(addC);
			addedCurrency += addC;
		   UpdateBestScore(Mathf.FloorToInt(score));
			gameOverPopup.transform.Find("Text Score Amount").GetComponent<Text>().text = Mathf.FloorToInt(score).ToString();
        
            // With the threshold of 60, a 130 score opens the rating popup unless the player has
            // already rated.
            if (!hasRated && Mathf.FloorToInt(score) > ratingScoreThreshold)
            {

                ratingPopup.SetActive(true);
            }
            Dictionary<string, string> tags = new Dictionary<string, string>();
            tags["roundtime"] = (minutes *60f + seconds).ToString();
            tags["score"] = score.ToString();
            tags["gold"] = addC.ToString();
            Unity3DRavenCS.Unity3DRavenCS.instance.CaptureMessage("RoundResult", LogType.Log, tags);
            if (EasyMobile.GameServices.IsInitialized())
            {
                // The leaderboard report is skipped when game services are not initialized.
                EasyMobile.GameServices.ReportScore(Convert.ToInt64(score), "ScoreHill");
            }
    
		}
        else if (state == GameState.Start)
        {
            gameOverPopup.SetActive(false);
            pauseTime += Time.timeSinceLevelLoad;
        }
	}

	public void Resume()
	{
		// Reuses the Start branch to hide the popup and close the pause interval before the
		// character resumes.
		OnGameStateChage(GameState.Start);
		character.ResumeAgain();
	}

    private void StartNextRound()
    {
        // An unknown level id falls back to the last valid level, so that level's config is
        // replayed.
        if (!GDSManager.Instance.IsAValidLevel(currentLv))
        {
            currentLv = previousLv;
        }
        gameLevelConf = GDSManager.Instance.GetGameLevelConfigOfLevel(currentLv);
        attackerConf = GDSManager.Instance.GetAttackerConfigOfLevel(currentLv);

        launcherManager.RandomSelectLauncher(gameLevelConf.launcherCount);
        weaponsManager.SetLevelConf(attackerConf, gameLevelConf);
        weaponsManager.SetLauncher(launcherManager.GetSelectedLaunchers());

        currentWave = gameLevelConf.gamingWave;
        // Matching the two ids stops FixedUpdate from restarting the round until RoundTick raises
        // currentLv.
        previousLv =currentLv;
        if(timer != null)
        {
            // Cancelling first keeps only one pending timer.
            timer.Cancel();
        }
        timer = Timer.Register(gameLevelConf.shootDuration, () => {
            RoundTick();
        });
    }

    private void RoundTick()
    {
        // Waves count down, so SpawnAttacker receives the remaining wave number, not the wave
        // played so far.
        if(currentWave > 0)
        {
            weaponsManager.FireMissile();
            weaponsManager.SpawnAttacker(currentWave);
            currentWave--;
        }
        else
        {
            currentLv++;
        }
    }
    
    void FixedUpdate()
    {
        if(currentGameState == GameState.End)
        {
            return;
        }
        manageGameTimer();
        if(previousLv < currentLv)
        {
            StartNextRound();
        }
    }

	void manageGameTimer()
	{
		// startTime cancels out: startTime - timeDelta equals time since level load minus
		// pauseTime, e.g. 150 s with 30 s paused shows 02:00.
		timeDelta = startTime - Time.timeSinceLevelLoad + pauseTime;
		seconds = Mathf.CeilToInt(startTime - timeDelta) % 60;
		minutes = Mathf.CeilToInt(startTime - timeDelta) / 60;
		timeCounter.text = string.Format("{0:00}:{1:00}", minutes, seconds);
	}

    public bool BuyShield()
    {
        // A purchase is a negative amount, so CheckCurrency applies its balance check.
        int amount = -shieldPrice;
        if (!CheckCurrency(amount))
        {
            return false;
        }
        UpdateCurrency(amount);
        return true;
    }

    private bool CheckCurrency(int amount)
    {
        if (amount < 0)
        {
            // Only negative amounts are checked, and they pass only if the balance stays at zero
            // or above; 400 gold against a 500 price fails.
            return gamingManager.GetCurrency()+ amount >= 0? true: false;
        }
        else
        {
            return true;
        }
    }

    public void ShareScreen()
    {
        // The reward is paid and the button hidden before the screenshot is taken, so the reward
        // can be earned only once per button.
        UpdateCurrency(shareScreenReward);
        GameObject shareBtn = GameObject.FindGameObjectWithTag("shareBtn");
        shareBtn.SetActive(false);
        StartCoroutine(CROneStepSharing());
        Unity3DRavenCS.Unity3DRavenCS.instance.CaptureMessage("ShareScreen", LogType.Log, null);
    }

    public void PurchaseReward()
    {
        UpdateCurrency(purchaseReward);
    }
    
    IEnumerator CROneStepSharing()
    {
        // Waiting for end of frame lets the screenshot capture the fully rendered frame.
        yield return new WaitForEndOfFrame();
        Texture2D texture = EasyMobile.Sharing.CaptureScreenshot();
        // The timestamp gives each shared image a distinct name.
        EasyMobile.Sharing.ShareTexture2D(texture, "galaxystrike" + DateTime.Now.ToString("yyyyMMddHHmmss"), "Beat me in GalaxyStrike. Available in Google Play Store by NORDEFEN https://play.google.com/store/apps/details?id=com.nordefen.gs #GalaxyStrike", string.Empty);
    }

}
