/*
 * Plays the GamePlay scene end to end through Host and checks what can be observed: UI text and
 * active flags, tagged live objects, forces on bullets, saved Preferences and the lines printed to
 * standard output. The constructor points the console at a per-test log, wipes scene, timers and
 * the prefs file with Host.Reset, then loads the scene. Tests needing other saved values set
 * Preferences and call Reload so the rebuilt scene reads them. Parallel runs are off because every
 * test shares Host's static state, the console and one prefs file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the GamePlay scene that the example builds, from fresh PlayerPrefs, driving
/// frames, clicks and hits as the host does.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Count searches this log, so each test sees only what was printed since its own constructor.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	static Preferences Prefs = Preferences.Instance;

	public GameTests()
	{
		Console.SetOut(log);
		Host.Reset();
		GamePlay.Load();
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	static GameObject[] Tagged(string tag)
	{
		return Host.Live().Where(o => o.tag == tag).ToArray();
	}

	/// <summary>
	/// The zero-length step starts the rebuilt scene's scripts, so ZooningManager, for one, has
	/// applied the saved counts before the test looks.
	/// </summary>
	static void Reload()
	{
		Find<GameManager>().Replay();
		Host.Step(0);
	}

	/// <summary>Taps to play and waits for the AI cannons' first shot, 1 s in.</summary>
	static void Play()
	{
		Find<GameManager>().TapToPlay();
		Host.Wait(1.1f);
	}

	/// <summary>
	/// The 0.6 s wait passes the half-second gap between shots that FireWaitsHalfASecond checks;
	/// the assert fails when no player bullet or no live target exists.
	/// </summary>
	static void FireAndHit(string target = "BulletEnemy")
	{
		Find<InputController>().OnPointerDown();
		Host.Wait(0.6f);
		Assert.True(GamePlay.Hit("Bullet", target));
	}

	/// <summary>One enemy bullet a second, and the 7th is fever: the round starts a shot ahead.</summary>
	static void CompleteLevel()
	{
		Play();
		Host.Wait(1);
		// Each pass lasts 1 s (0.6 + 0.4), matching one enemy bullet a second, and each hit is
		// worth 10% at the default DestroyBullets of 10, so ten passes fill the bar.
		for (int i = 0; i < 10; i++)
		{
			FireAndHit();
			Host.Wait(0.4f);
		}
	}

	/// <summary>
	/// Regex.Escape makes the text literal, so dots and the question mark in a URL match only
	/// themselves.
	/// </summary>
	int Count(string text)
	{
		return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
	}

	[Fact]
	public void RoundStartSlidesTheMenuInAndTapToPlayStartsTheRound()
	{
		GameManager gm = Find<GameManager>();
		Host.Wait(0.6f);
		Assert.Equal(-730, gm.baseButtons.transform.localPosition.y);
		Assert.Equal(539, gm.logo.transform.localPosition.y);
		Play();
		Assert.False(gm.btnTapToPlay.activeInHierarchy);
		Assert.True(gm.btnFire.activeInHierarchy);
		Assert.Single(Tagged("BulletEnemy"));
		Host.Wait(0.5f);
		Assert.Equal(1165, gm.logo.transform.localPosition.y);
		Assert.Equal(680, gm.progressBar.transform.localPosition.y);
		Assert.Equal(1, Count("hidden SmartBanner"));
	}

	[Fact]
	public void AICanonFiresOnItsScheduleUntilFireIsCleared()
	{
		Play();
		Assert.Equal(100, Tagged("BulletEnemy").Single().GetComponent<Rigidbody>().force.z);
		Assert.Contains(Host.Live(), o => o.name == "fireSparkles(Clone)");
		Host.Wait(1);
		Assert.Equal(2, Tagged("BulletEnemy").Length);
		Find<AICanon>().fire = false;
		Host.Wait(3);
		Assert.Equal(2, Tagged("BulletEnemy").Length);
	}

	[Theory]
	[InlineData(4, "BulletEnemy")]
	[InlineData(5, "Silver")]
	public void SilverComesFromLevelFiveAndFeverWinsOverIt(int level, string silverShot)
	{
		Prefs.LevelNo = level;
		Reload();
		AICanon ai = Find<AICanon>();
		// Fire is called 13 times with no frame between, and each tag is read from the newest live
		// bullet; with silverCount 4 and fiverCount 6 from GamePlay, silver is expected at indexes
		// 4 and 8 and fever at 6 and 12, where both are due and fever wins.
		string[] tags = Enumerable.Range(0, 13).Select(i =>
		{
			ai.Fire();
			return Host.Live().Last(o => o.GetComponent<Bullet>() != null).tag;
		}).ToArray();
		Assert.Equal(new[] { "BulletEnemy", silverShot, "Fever", silverShot, "Fever" }, new[] { 0, 4, 6, 8, 12 }.Select(i => tags[i]));
	}

	[Fact]
	public void PlayerFireShootsAndCountsDown()
	{
		Play();
		Find<InputController>().OnPointerDown();
		Assert.Equal("9", Find<Canon>().txtBullet.text);
		Assert.Equal(100, Tagged("Bullet").Single().GetComponent<Rigidbody>().force.z);
		Assert.Equal(2, Count("hidden SmartBanner"));
	}

	[Fact]
	public void FireWaitsHalfASecondAndGameOverFollowsTheLastBulletBy4Seconds()
	{
		Prefs.TotalBullets = 2;
		Reload();
		Play();
		Canon canon = Find<Canon>();
		InputController input = Find<InputController>();
		input.OnPointerDown();
		// The press 0.45 s after the first is ignored (still "1"), while one 0.55 s after it fires
		// ("0"): a shot needs half a second's gap.
		Host.Wait(0.45f);
		input.OnPointerDown();
		Assert.Equal("1", canon.txtBullet.text);
		Host.Wait(0.1f);
		input.OnPointerDown();
		Assert.Equal("0", canon.txtBullet.text);
		Host.Wait(3.9f);
		Assert.Null(Find<LevelManager>().txtTextScores.text);
		Host.Wait(0.2f);
		Assert.Equal("BEST", Find<LevelManager>().txtTextScores.text);

		Prefs.StartScore = 5;
		Reload();
		Play();
		Find<InputController>().OnPointerDown();
		Host.Wait(0.6f);
		Find<InputController>().OnPointerDown();
		Assert.True(GamePlay.Hit("BulletEnemy", "Player"));
		Host.Wait(4.1f);
		Assert.Equal("NEW RECORD", Find<LevelManager>().txtTextScores.text);
	}

	[Fact]
	public void HittingAnEnemyBulletAwardsProgress()
	{
		Play();
		FireAndHit();
		LevelManager lm = Find<LevelManager>();
		// One hit is a tenth of the ten a default level needs, hence 10% and a fill of 0.1 once
		// the bar's tween has had a second.
		Assert.Empty(Tagged("Bullet").Concat(Tagged("BulletEnemy")));
		Assert.Contains(Host.Live(), o => o.name == "explodParticles0(Clone)");
		Assert.Equal("1", lm.txtScore.text);
		Assert.Equal("10%COMPLETED", lm.txtPercentage.text);
		Host.Wait(1);
		Assert.Equal(0.1f, lm.fillImage.fillAmount, 4);
	}

	[Fact]
	public void FeverHitCostsBulletsAndAwardsAsMuchProgress()
	{
		Prefs.BonusScore = 2.9f;
		Reload();
		Play();
		Find<AICanon>().fiverCount = 1;
		Host.Wait(1);
		FireAndHit("Fever");
		// From 10 bullets, one shot plus a fever cost of 2 leaves 7, and the score 2 is the same
		// amount awarded.
		Assert.Equal("7", Find<Canon>().txtBullet.text);
		Assert.Equal("2", Find<LevelManager>().txtScore.text);
		Assert.True(Find<LevelManager>().bonousText.activeInHierarchy);
	}

	[Fact]
	public void SilverHitFailsAndIsShotBackWithThePlayersBullet()
	{
		Prefs.LevelNo = 5;
		Prefs.PlayerNo = 2;
		Reload();
		Play();
		Find<AICanon>().silverCount = 1;
		Host.Wait(1);
		FireAndHit("Silver");
		Assert.Single(Tagged("Silver"));
		Assert.Contains(Host.Live(), o => o.name == "failSoundObject(Clone)");
		GameObject shot = Tagged("Bullet").Single();
		Assert.Equal("bullets2(Clone)", shot.name);
		Assert.Equal(100, shot.GetComponent<Rigidbody>().force.z);
	}

	[Fact]
	public void BeingHitKillsThePlayerAndEndsTheRoundWithARecord()
	{
		Prefs.StartScore = 5;
		Reload();
		Play();
		FireAndHit();
		Host.Wait(0.5f);
		Canon canon = Find<Canon>();
		// Destroying an object also destroys its children, so deadBody can stay live only if it
		// leaves the canon first.
		GameObject deadBody = canon.transform.GetChild(0).gameObject;
		Assert.True(GamePlay.Hit("BulletEnemy", "Player"));
		Assert.False(canon);
		Assert.Contains(deadBody, Host.Live());
		Assert.Equal("NEW RECORD", Find<LevelManager>().txtTextScores.text);
		Assert.Equal(6, Prefs.HighScore);
		GameManager gm = Find<GameManager>();
		Host.Wait(1.9f);
		Assert.False(gm.panelGameOver.activeInHierarchy);
		Host.Wait(0.2f);
		Assert.True(gm.panelGameOver.activeInHierarchy);
		Assert.Equal(0, Prefs.StartScore);
	}

	[Fact]
	public void ATieWithTheHighScoreIsBest()
	{
		Prefs.StartScore = 5;
		Prefs.HighScore = 5;
		Reload();
		Find<GameManager>().GameOver();
		Assert.Equal("BEST", Find<LevelManager>().txtTextScores.text);
		Assert.Equal("5", Find<LevelManager>().txtHighScore.text);
	}

	[Fact]
	public void TenHitsCompleteTheLevel()
	{
		CompleteLevel();
		GameManager gm = Find<GameManager>();
		Assert.True(Find<LevelManager>().fireWorks.activeInHierarchy);
		// From the defaults (level 1, DestroyBullets 10, TotalBullets 10, BonusScore 1, ColorCount
		// 0), one completion is expected to give level 2, a carried score of 10, one more bullet
		// to destroy, 10% more bullets and a bonus 6% larger.
		Assert.Equal(new[] { 2, 10, 11, 1 }, new[] { Prefs.LevelNo, Prefs.StartScore, Prefs.DestroyBullets, Prefs.ColorCount });
		Assert.Equal(11f, Prefs.TotalBullets, 4);
		Assert.Equal(1.06f, Prefs.BonusScore, 4);
		Host.Wait(1.5f);
		Assert.False(gm.panelLevelComplete.activeInHierarchy);
		Host.Wait(0.2f);
		Assert.True(gm.panelLevelComplete.activeInHierarchy);
		Assert.Equal("2", gm.txtLevelComplete.text);
		Assert.Equal("10", gm.txtCompleteScore.text);
	}

	[Fact]
	public void WhicheverOfCompletionAndGameOverComesFirstDecides()
	{
		// Once progress has completed the level, a hit leaves the canon alive and the complete
		// panel still shows; after a game over, completing progress still saves level 2 and
		// DestroyBullets 11 but shows no panel.
		Play();
		GameManager gm = Find<GameManager>();
		Find<LevelManager>().LevelProgress(10);
		Assert.True(GamePlay.Hit("BulletEnemy", "Player"));
		Assert.True(Find<Canon>());
		Find<LevelManager>().LevelProgress(1);
		Host.Wait(2.1f);
		Assert.True(gm.panelLevelComplete.activeInHierarchy);
		Assert.False(gm.panelGameOver.activeInHierarchy);

		Reload();
		gm = Find<GameManager>();
		gm.GameOver();
		Find<LevelManager>().LevelProgress(11);
		Assert.Equal(new[] { 2, 11 }, new[] { Prefs.LevelNo, Prefs.DestroyBullets });
		Host.Wait(2.1f);
		Assert.False(gm.panelLevelComplete.activeInHierarchy);
	}

	[Fact]
	public void APlayerUnlocksEveryTenthLevelUpToFive()
	{
		// Level 9 to 10 unlocks a player (1 to 2) and wraps ColorCount from 5 to 0; 10 to 11 only
		// advances ColorCount, and at 5 UnlockPlayer stops rising.
		Prefs.LevelNo = 9;
		Prefs.UnlockPlayer = 1;
		Prefs.ColorCount = 5;
		GameManager gm = Find<GameManager>();
		gm.LevelComplete();
		Assert.Equal(new[] { 2, 0 }, new[] { Prefs.UnlockPlayer, Prefs.ColorCount });
		gm.LevelComplete();
		Assert.Equal(new[] { 2, 1 }, new[] { Prefs.UnlockPlayer, Prefs.ColorCount });
		Prefs.LevelNo = 19;
		Prefs.UnlockPlayer = 5;
		gm.LevelComplete();
		Assert.Equal(5, Prefs.UnlockPlayer);
	}

	// Completing level 14 makes LevelNo 15, a multiple of both 3 (mountains) and 5 (cannons).
	[Theory]
	[InlineData(14, 2, 2, 3, 3, 0, 0, 0, 3)]
	[InlineData(4, 0, 0, 0, 1, 0, 1, 1, 2)]
	public void CompletionCyclesTheSceneryAndAddsCannonsUpToTheirNumber(int level, int mountain, int back, int bulletType, int canons,
		int nextMountain, int nextBack, int nextBulletType, int nextCanons)
	{
		Prefs.LevelNo = level;
		Prefs.MountainCount = mountain;
		Prefs.BackCount = back;
		Prefs.BulletType = bulletType;
		Prefs.CanonCount = canons;
		Prefs.TotalBullets = 11;
		Reload();
		Find<LevelManager>().LevelProgress(10);
		Assert.Equal(new[] { nextMountain, nextBack, nextBulletType, nextCanons },
			new[] { Prefs.MountainCount, Prefs.BackCount, Prefs.BulletType, Prefs.CanonCount });
		Assert.Equal(12.1f, Prefs.TotalBullets, 4);
	}

	[Fact]
	public void ReplayStartsTheNextLevelFromPreferences()
	{
		CompleteLevel();
		GameManager old = Find<GameManager>();
		Reload();
		Assert.False(old);
		Assert.Equal("11", Find<Canon>().txtBullet.text);
		Assert.Equal("2", Find<LevelManager>().txtStartLevel.text);
		Assert.Equal("10", Find<LevelManager>().txtScore.text);
	}

	[Fact]
	public void TheSceneryAndCannonsFollowPreferences()
	{
		Prefs.MountainCount = 2;
		Prefs.BackCount = 1;
		Prefs.CanonCount = 3;
		Reload();
		ZooningManager zm = Find<ZooningManager>();
		Assert.Equal(new[] { false, false, true }, zm.mountainsColor.Select(o => o.activeInHierarchy));
		Assert.Equal(new[] { false, true, false }, zm.backGroundDay.Select(o => o.activeInHierarchy));
		Play();
		Assert.Equal(3, Tagged("BulletEnemy").Length);
	}

	[Fact]
	public void PlayerSelectLocksLaterPlayersAndSwitchesThePlayer()
	{
		Prefs.UnlockPlayer = 2;
		Reload();
		PlayerManager pm = Find<PlayerManager>();
		pm.ShowPanel();
		// UnlockPlayer 2 is expected to open buttons 0 to 2 and lock 3 to 5, with only button 0
		// selected at the default PlayerNo of 0.
		Assert.Equal(new[] { true, false, false }, new[] { pm.playersPanel, pm.tapToPlaye, pm.gamePlay }.Select(o => o.activeInHierarchy));
		Assert.Equal(new[] { true, true, true, false, false, false }, pm.playerButtons.Select(b => b.enabled));
		Assert.Equal(new[] { false, false, false, true, true, true }, pm.playerButtons.Select(b => b.transform.GetChild(1).gameObject.activeInHierarchy));
		Assert.Equal(new[] { true, false, false, false, false, false }, pm.playerButtons.Select(b => b.transform.GetChild(2).gameObject.activeInHierarchy));
		pm.HidePanel();
		Assert.Equal(new[] { false, true, true }, new[] { pm.playersPanel, pm.tapToPlaye, pm.gamePlay }.Select(o => o.activeInHierarchy));
		pm.ShowMessage(30);
		Assert.Equal("CLEAR LEVEL 30 TO UNLOCK", pm.warText.text);
		pm.HideMessage();
		Assert.False(pm.warnWindow.activeInHierarchy);
		pm.SelectPlayer(2);
		Host.Step(0);
		pm = Find<PlayerManager>();
		Assert.Same(pm.playerTextues[2], pm.playerMat.mainTexture);
		Play();
		Find<InputController>().OnPointerDown();
		Assert.Equal("bullets2(Clone)", Tagged("Bullet").Single().name);
	}

	[Fact]
	public void LinksOpenTheStorePages()
	{
		Find<GameManager>().RateUsGame();
		Find<GameManager>().MoreGames();
		Find<AdCaller>().MoreGames();
		Assert.Equal(1, Count("OpenURL https://play.google.com/store/apps/details?id=com.example.placeholder"));
		Assert.Equal(2, Count("OpenURL https://example.com/more-games"));
	}

	[Fact]
	public void AdsStartOnceAndAdCallerShowsThem()
	{
		AdsSDK first = AdsSDK.instance;
		Reload();
		Assert.Same(first, AdsSDK.instance);
		// Only one AdsSDK may be live after the reload, and it must be the one from the first
		// load.
		Assert.Single(Host.Live(), o => o.GetComponent<AdsSDK>() != null);
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "gdpr consent=true", "Unity Ads: started", "Mobile Ads: started", "loaded and shown SmartBanner" }.Select(Count));
		AdCaller caller = Find<AdCaller>();
		caller.ShowBanner();
		caller.HideBanner();
		caller.ShowInterestitialAd();
		caller.ShowUnityAd();
		caller.ShowUnityRewarded();
		// "Video completed" appears twice, once per Unity Ads show, because Advertisement.Show
		// here always hands Finished to the callback.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 2 }, new[] { "Mobile Ads: shown SmartBanner", "hidden SmartBanner", "shown interstitial", "shown video", "shown rewardedVideo", "Video completed" }.Select(Count));
	}

	[Fact]
	public void AdsAlternateFromLevelThree()
	{
		GameManager gm = Find<GameManager>();
		// Completing level 1 shows no interstitial and leaves Ads at 0; completing level 2 shows
		// one and sets Ads to 1; a game over then shows a rewarded video and sets Ads back to 0.
		gm.LevelComplete();
		Host.Wait(2.1f);
		Assert.Equal(0, Count("shown interstitial") + Prefs.Ads);
		gm.LevelComplete();
		Host.Wait(2.1f);
		Assert.Equal(new[] { 1, 1 }, new[] { Count("shown interstitial"), Prefs.Ads });
		Reload();
		Find<GameManager>().GameOver();
		Host.Wait(2.1f);
		Assert.Equal(new[] { 1, 0 }, new[] { Count("shown rewardedVideo"), Prefs.Ads });
	}

	[Fact]
	public void TimeScaleKeysStayAfterRelease()
	{
		foreach (var (key, scale) in new[] { (KeyCode.Space, .05f), (KeyCode.C, .3f), (KeyCode.A, 1f) })
		{
			Host.keys.Add(key);
			Host.Step(0.01f);
			Host.keys.Remove(key);
			Host.Step(0.01f);
			Assert.Equal(scale, Time.timeScale);
		}
	}

	[Fact]
	public void ProgressIsSavedAcrossScenesAndRuns()
	{
		Prefs.StartScore = 3;
		Reload();
		Find<GameManager>().GameOver();
		Host.Wait(2.1f);
		Reload();
		Find<GameManager>().GameOver();
		// The first game over stores StartScore 3 as HighScore, so the second, with the same
		// score, ties and shows BEST; the value is also in the prefs file.
		Assert.Equal(new[] { "BEST", "3" }, new[] { Find<LevelManager>().txtTextScores.text, Find<LevelManager>().txtHighScore.text });
		Assert.Contains("HighScore=3", File.ReadAllLines(Host.prefsFile));
	}
}
