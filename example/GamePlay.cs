// Builds the GamePlay scene as its scene file would: the objects, their components and the
// values the inspector holds, each object named after the field that holds it. Art is left out:
// models, sprites, effects and sounds are blank objects.
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the GamePlay scene in code and lets callers drive it. Load registers Build with Host
/// under the scene's name, so that SceneManager.LoadScene calls it, then runs one zero-length frame
/// so the new scripts start. Build first makes the shared templates: effects, six player bullets
/// and one enemy bullet with three mode children. It takes them out of the scene with Host.Prefab,
/// then wires the UI, world, cannons and managers to each other and to those templates. Hit takes
/// the place of physics: it pairs two tagged live objects and delivers a collision to both.
/// </summary>
public static class GamePlay
{
	/// <summary>Registers the builder for "GamePlay", loads it and runs its first frame.</summary>
	public static void Load()
	{
		// The builder must be registered first because LoadScene calls whatever Host.scenes holds
		// under the scene name, and any later load of "GamePlay" runs this same Build again.
		Host.scenes["GamePlay"] = Build;
		SceneManager.LoadScene("GamePlay");
		// A zero-length frame runs each active script's Start and first Update without moving game
		// time.
		Host.Step(0);
	}

	/// <summary>A hit between the newest live object tagged tagA and the oldest tagged tagB.</summary>
	public static bool Hit(string tagA, string tagB)
	{
		// Live is in creation order, so LastOrDefault takes the most recently made live object
		// with tagA and FirstOrDefault the earliest with tagB; inactive objects and templates
		// removed by Host.Prefab are never picked.
		GameObject a = Host.Live().LastOrDefault(o => o.tag == tagA);
		GameObject b = Host.Live().FirstOrDefault(o => o.tag == tagB);
		if (a == null || b == null)
		{
			return false;
		}
		Host.Hit(a, b);
		return true;
	}

	static GameObject New(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		// An inactive object is left out of Host.Live, and its scripts get neither Start nor
		// Update until it and its parents are active.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
	{
		return New(name, parent, active).AddComponent<T>();
	}

	static GameObject[] Several(string name, int count, GameObject parent = null)
	{
		// Index suffixes keep order: Several("canons", 3) gives canons0, canons1 and canons2, so
		// array position matches the name.
		return Enumerable.Range(0, count).Select(i => New(name + i, parent)).ToArray();
	}

	static void Build()
	{
		// Host.Prefab takes a template and its children out of the scene list, so only clones made
		// by Instantiate ever take part.
		GameObject sparkles = Host.Prefab(New("fireSparkles"));
		GameObject destroyEffect = Host.Prefab(New("destroyPrefab"));
		GameObject failSound = Host.Prefab(New("failSoundObject"));
		GameObject[] explosions = Several("explodParticles", 6).Select(Host.Prefab).ToArray();
		GameObject BulletPrefab(string name, string tag)
		{
			GameObject go = New(name);
			go.tag = tag;
			go.AddComponent<Rigidbody>();
			Bullet bullet = go.AddComponent<Bullet>();
			bullet.destroyPrefab = destroyEffect;
			bullet.explodParticles = explosions;
			bullet.failSoundObject = failSound;
			return go;
		}
		GameObject[] playerBullets = Enumerable.Range(0, 6).Select(i => Host.Prefab(BulletPrefab("bullets" + i, "Bullet"))).ToArray();
		// The three mode children must exist before Host.Prefab runs, since it removes only the
		// children present at that moment; normal starts active, silver and fever inactive.
		GameObject enemyBullet = BulletPrefab("bullet", "BulletEnemy");
		New("normal", enemyBullet);
		New("silver", enemyBullet, false);
		New("fever", enemyBullet, false);
		Host.Prefab(enemyBullet);

		GameObject canvas = New("Canvas");
		GameManager gm = Add<GameManager>("GameManager");
		gm.baseButtons = New("baseButtons", canvas);
		gm.logo = New("logo", canvas);
		gm.btnTapToPlay = New("btnTapToPlay", canvas);
		gm.btnFire = New("btnFire", canvas, false);
		gm.progressBar = New("progressBar", canvas);
		gm.panelLevelComplete = New("panelLevelComplete", canvas, false);
		gm.txtLevelComplete = Add<Text>("txtLevelComplete", gm.panelLevelComplete);
		gm.txtCompleteScore = Add<Text>("txtCompleteScore", gm.panelLevelComplete);
		gm.panelGameOver = New("panelGameOver", canvas, false);
		gm.panelPause = New("panelPause", canvas, false);

		GameObject world = New("gamePlay");
		ZooningManager zm = Add<ZooningManager>("ZooningManager");
		zm.mountainsColor = Several("mountainsColor", 3, world);
		zm.backGroundDay = Several("backGroundDay", 3, world);
		gm.canons = Several("canons", 3, world).Select(o => o.AddComponent<AICanon>()).ToArray();
		foreach (AICanon ai in gm.canons)
		{
			ai.fireSparkles = sparkles;
			ai.bulletPos = New("bulletPos", ai.gameObject).transform;
			ai.bullet = enemyBullet;
			ai.startFireTime = 1f;
			ai.silverCount = 4;
			ai.fiverCount = 6;
		}
		zm.canons = gm.canons.Select(ai => ai.gameObject).ToArray();

		LevelManager lm = Add<LevelManager>("LevelManager");
		lm.GM = gm;
		lm.ZM = zm;
		lm.fillImage = Add<Image>("fillImage", gm.progressBar);
		lm.txtStartLevel = Add<Text>("txtStartLevel", gm.progressBar);
		lm.txtEndLevel = Add<Text>("txtEndLevel", gm.progressBar);
		lm.txtPercentage = Add<Text>("txtPercentage", gm.progressBar);
		lm.txtScore = Add<Text>("txtScore", gm.progressBar);
		lm.txtTextScores = Add<Text>("txtTextScores", gm.panelGameOver);
		lm.txtHighScore = Add<Text>("txtHighScore", gm.panelGameOver);
		lm.txtGotScore = Add<Text>("txtGotScore", gm.panelGameOver);
		lm.fireWorks = New("fireWorks", world, false);
		lm.bonousText = Add<Text>("bonousText", canvas, false).gameObject;

		Canon canon = Add<Canon>("canon", world);
		canon.gameObject.tag = "Player";
		// deadBody is made before bulletPos so it is the cannon's first child, which the tests
		// reach with GetChild(0).
		New("deadBody", canon.gameObject, false);
		canon.bulletPos = New("bulletPos", canon.gameObject).transform;
		canon.bullets = playerBullets;
		canon.GM = gm;
		canon.fireSparkles = sparkles;
		canon.txtBullet = Add<Text>("txtBullet", canvas);
		gm.btnFire.AddComponent<InputController>().canon = canon;
		Add<BackFire>("BackFire", world).allBullets = playerBullets;

		PlayerManager pm = Add<PlayerManager>("PlayerManager");
		pm.playersPanel = New("playersPanel", canvas, false);
		pm.tapToPlaye = New("tapToPlaye", canvas);
		pm.gamePlay = world;
		pm.playerButtons = Several("playerButtons", 6, pm.playersPanel).Select(o => o.AddComponent<Button>()).ToArray();
		foreach (Button button in pm.playerButtons)
		{
			// Child order per button is art, lock, selected, so GetChild(1) is the lock and
			// GetChild(2) the selection mark read by Program.Show and the tests.
			New("art", button.gameObject);
			New("lock", button.gameObject);
			New("selected", button.gameObject);
		}
		pm.playerMat = new Material();
		pm.playerTextues = Enumerable.Range(0, 6).Select(i => new Texture { name = "player" + i }).ToArray();
		pm.warnWindow = New("warnWindow", canvas, false);
		pm.warText = Add<Text>("warText", pm.warnWindow);

		AdsSDK ads = Add<AdsSDK>("AdsSDK");
		ads.banner = true;
		ads.bannerPosition = AdPosition.Bottom;
		ads.androidBundleID = "com.example.placeholder";
		ads.androidMoreGamesLink = "https://example.com/more-games";
		ads.androidGameID = "placeholder-app-id";
		ads.androidBannerID = "placeholder-banner-id";
		ads.androidInterestitialID = "placeholder-interstitial-id";
		ads.androidUnityID = "placeholder-unity-game-id";
		Add<AdCaller>("AdCaller");
	}
}
