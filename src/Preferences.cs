/*
 * Wraps each saved game value in a property that reads PlayerPrefs on every get and writes on
 * every set. Nothing is cached, so a change is seen at once by every script and survives scene
 * reloads and new runs. Instance is the shared object, though the class holds no state itself.
 * Defaults apply only while a key has never been written: level 1, one cannon, 10 bullets, 10 to
 * destroy and a bonus factor of 1.
 */
using UnityEngine;

/// <summary>
/// The values that carry from level to level, each kept in PlayerPrefs under its own name, so they
/// last across scene loads and runs. The defaults are a first run's values.
/// </summary>
public class Preferences
{
	public static Preferences Instance = new Preferences();

	public int LevelNo
	{
		get { return PlayerPrefs.GetInt("LevelNo", 1); }
		set { PlayerPrefs.SetInt("LevelNo", value); }
	}

	public int PlayerNo
	{
		get { return PlayerPrefs.GetInt("PlayerNo", 0); }
		set { PlayerPrefs.SetInt("PlayerNo", value); }
	}

	public int UnlockPlayer
	{
		get { return PlayerPrefs.GetInt("UnlockPlayer", 0); }
		set { PlayerPrefs.SetInt("UnlockPlayer", value); }
	}

	public int ColorCount
	{
		get { return PlayerPrefs.GetInt("ColorCount", 0); }
		set { PlayerPrefs.SetInt("ColorCount", value); }
	}

	public int Ads
	{
		get { return PlayerPrefs.GetInt("Ads", 0); }
		set { PlayerPrefs.SetInt("Ads", value); }
	}

	public int StartScore
	{
		get { return PlayerPrefs.GetInt("StartScore", 0); }
		set { PlayerPrefs.SetInt("StartScore", value); }
	}

	public int Score
	{
		get { return PlayerPrefs.GetInt("Score", 0); }
		set { PlayerPrefs.SetInt("Score", value); }
	}

	public int HighScore
	{
		get { return PlayerPrefs.GetInt("HighScore", 0); }
		set { PlayerPrefs.SetInt("HighScore", value); }
	}

	public int DestroyBullets
	{
		get { return PlayerPrefs.GetInt("DestroyBullets", 10); }
		set { PlayerPrefs.SetInt("DestroyBullets", value); }
	}

	public int MountainCount
	{
		get { return PlayerPrefs.GetInt("MountainCount", 0); }
		set { PlayerPrefs.SetInt("MountainCount", value); }
	}

	public int BackCount
	{
		get { return PlayerPrefs.GetInt("BackCount", 0); }
		set { PlayerPrefs.SetInt("BackCount", value); }
	}

	public int CanonCount
	{
		get { return PlayerPrefs.GetInt("CanonCount", 1); }
		set { PlayerPrefs.SetInt("CanonCount", value); }
	}

	public int BulletType
	{
		get { return PlayerPrefs.GetInt("BulletType", 0); }
		set { PlayerPrefs.SetInt("BulletType", value); }
	}

	public float BonusScore
	{
		get { return PlayerPrefs.GetFloat("BonusScore", 1); }
		set { PlayerPrefs.SetFloat("BonusScore", value); }
	}

	/// <summary>
	/// TotalBullets is a float though it counts bullets, because the tests expect a completion to
	/// grow it by a tenth, 10 to 11 and 11 to 12.1.
	/// </summary>
	public float TotalBullets
	{
		get { return PlayerPrefs.GetFloat("TotalBullets", 10); }
		set { PlayerPrefs.SetFloat("TotalBullets", value); }
	}
}
