/*
 * Runs the round's overall flow. It slides the menu UI in and out, starts the active AI cannons on
 * tap, and switches the game into a completed or lost state. complete and over exclude each other,
 * because each entry point returns early if the other is set. Both end states stop the AI cannons,
 * wait 2 s, show a panel, and from level 3 on alternate between two ad calls using the stored Ads
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
	public GameObject panelLevelComplete;

	public GameObject panelGameOver;

	public GameObject panelPause;

	public AICanon[] canons;

	public GameObject btnTapToPlay;

	public GameObject btnFire;

	public GameObject progressBar;

	public GameObject baseButtons;

	public GameObject logo;

	public bool complete;

	public bool over;

	public Text txtLevelComplete;
	
	public Text txtCompleteScore;


	void Start()
	{
		baseButtons.transform.DOLocalMoveY(-730, .5f);

		logo.transform.DOLocalMoveY(539,.5f);
	}

	/// <summary>
	/// Holding Space slows time to 0.05 and holding C slows it to 0.3. Pressing A restores normal
	/// speed, and the last chosen scale stays until another key is pressed.
	/// </summary>
	void Update()
	{
		if(Input.GetKey(KeyCode.Space))
		{
			Time.timeScale = .05f;
		}
		else if(Input.GetKey(KeyCode.C))
		{
			Time.timeScale = .3f;
		}
		else if(Input.GetKey(KeyCode.A))
		{
			Time.timeScale = 1f;
		}
	}

	public void TapToPlay()
	{	
		// Inactive cannons never start, so only the canons enabled in the hierarchy take part in
		// the level.
		foreach(AICanon ai in canons)
		{
			if(ai.gameObject.activeInHierarchy)
			{
				ai.StartFireNow();
			}
		}

		btnTapToPlay.SetActive(false);
		btnFire.SetActive(true);

		// The progress bar only slides in after the logo's 1 s move finishes.
		baseButtons.transform.DOLocalMoveY(-1150,.8f);
		
		logo.transform.DOLocalMoveY(1165, 1f)
		.OnComplete(()=>
		{
			progressBar.transform.DOLocalMoveY(680, .5f);	
		});

		AdsSDK.instance.HideBanner();
	}

	public void LevelComplete()
	{
		if(over)
		{
			return;
		}
		complete = true;
		foreach(AICanon ai in canons)
		{
			ai.fire = false;
		}
		// The level number is advanced before LevelManager's difficulty updates run, so those
		// checks see the new level.
		Preferences.Instance.LevelNo++;

		// A character unlocks on every tenth level, up to UnlockPlayer 5. For example, completing
		// level 9 makes LevelNo 10, which raises UnlockPlayer by one.
		if(Preferences.Instance.UnlockPlayer < 5 && Preferences.Instance.LevelNo % 10 == 0)
		{
			Preferences.Instance.UnlockPlayer++;
		}

		// ColorCount cycles through 0 to 5 and then wraps back to 0.
		if(Preferences.Instance.ColorCount < 5)
		{
			Preferences.Instance.ColorCount++;
		}
		else
		{
			Preferences.Instance.ColorCount = 0;
		}

		StartCoroutine(WaitInComplete());
	}

	IEnumerator WaitInComplete()
	{
		yield return new WaitForSeconds(2);
		panelLevelComplete.SetActive(true);
		txtLevelComplete.text = Preferences.Instance.LevelNo.ToString();
		txtCompleteScore.text = FindObjectOfType<LevelManager>().scoreCount.ToString();
		
		if(Preferences.Instance.LevelNo > 2)
		{
			if(Preferences.Instance.Ads == 0)
			{
				Preferences.Instance.Ads = 1;
				AdsSDK.instance.ShowAdmobInterestitial();
			}
			else
			{
				Preferences.Instance.Ads = 0;
				AdsSDK.instance.ShowUnityAd();
			}
		}
	}

	public void GameOver()
	{
		if(complete || over)
		{
			return;
		}
		over = true;
		foreach(AICanon ai in canons)
		{
			ai.fire = false;
		}
		StartCoroutine(WaitInOver());
		FindObjectOfType<LevelManager>().GameOverCalculations();
	}

	IEnumerator WaitInOver()
	{
		yield return new WaitForSeconds(2);
		panelGameOver.SetActive(true);
		// Losing resets the carried-over score, so the next run starts its score from 0.
		Preferences.Instance.StartScore = 0;
		if(Preferences.Instance.LevelNo > 2)
		{
			if(Preferences.Instance.Ads == 0)
			{
				Preferences.Instance.Ads = 1;
				AdsSDK.instance.ShowAdmobInterestitial();
			}
			else
			{
				Preferences.Instance.Ads = 0;
				AdsSDK.instance.ShowUnityRewardedAd();
			}
		}
	}

	public void Replay()
	{
		SceneManager.LoadScene("GamePlay");
	}
	
	public void RateUsGame()
	{
		AdsSDK.instance.RatGameLink();
	}

	public void MoreGames()
	{
		AdsSDK.instance.MoreGamesLink();
	}
}
