/*
 * Tracks level progress as destroyed enemy bullets against the DestroyBullets target. It fills a
 * bar, shows a percentage and keeps a running score. When progress reaches 100% while the round is
 * still open, it completes the level through GameManager, locks the player's cannon, and carries
 * the score forward. It then raises the stored difficulty values that the next level reads when it
 * starts. GameOverCalculations is called by GameManager on a loss and updates the high-score
 * labels.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour 
{
	public GameManager GM;
	
	public ZooningManager ZM;

	public Image fillImage;

	public Text txtStartLevel;

	public Text txtEndLevel;

	public Text txtPercentage;

	public Text txtScore;

	public Text txtTextScores;

	public Text txtHighScore;

	public Text txtGotScore;
	
	int destroyBullets = 10;

	/// <summary>
	/// Starts at 0 each scene load, so the Start call always shows 0%.
	/// </summary>
	float currentBullet;

	float percentage;

	public int scoreCount;

	public GameObject fireWorks;

	public GameObject bonousText;

	void Start()
	{
		destroyBullets = Preferences.Instance.DestroyBullets;

		// Both operands are floats here, so the division keeps its fraction. For example, 3 of 10
		// gives 30%.
		percentage = (currentBullet / destroyBullets) * 100;
		int wholePercentage = (int) percentage;
		txtPercentage.text = wholePercentage + "%";

		fillImage.DOFillAmount(currentBullet / destroyBullets , 1f);
		txtStartLevel.text = Preferences.Instance.LevelNo.ToString();
		txtEndLevel.text = (Preferences.Instance.LevelNo + 1).ToString();

		scoreCount = Preferences.Instance.StartScore;
		txtScore.text = scoreCount.ToString();
	}
	
	public void LevelProgress(int addedScore)
	{
		// Only Fever hits award more than 1, so the bonus text shows just for them.
		if(addedScore > 1)
		{
			AnimateBonusText();
		}

		currentBullet = currentBullet + addedScore;
		percentage = (currentBullet / destroyBullets) * 100;
		int wholePercentage = (int) percentage;
		// Progress can pass the target; the label is capped at 100 while the bar's fill is left to
		// the tween.
		if(wholePercentage < 100)
		{
			txtPercentage.text = wholePercentage + "%COMPLETED";
		}
		else if(wholePercentage >= 100)
		{
			txtPercentage.text = "100%COMPLETED";
		}

		fillImage.DOFillAmount(currentBullet / destroyBullets , 1f);

		scoreCount = scoreCount + addedScore;
		Preferences.Instance.Score = Preferences.Instance.Score + addedScore;
		txtScore.text = scoreCount.ToString();

		// The GM flags make sure the completion steps run only once, even though extra hits can
		// keep arriving after 100%.
		if(percentage >= 100 && !GM.complete && !GM.over)
		{	
			GM.LevelComplete();
			fireWorks.SetActive(true);
			GameObject.FindGameObjectWithTag("Player").GetComponent<Canon>().over = true;
			Preferences.Instance.StartScore = scoreCount;
			DestroyBulletComplexity();
			TotalBulletsComplexity();
			MountainCountComplexity();
			CanonCountComplexity();
			BulletTypeComplexity ();
			BackGroundComplexity();
			BonusScoreComplexity();
		}
	}

	void BonusScoreComplexity()
	{
		float bonusScore = Preferences.Instance.BonusScore;
		// Raises the bonus by 6% each level. For example, 10 becomes 10.6, and Bullet truncates
		// that to 10.
		float plusScore = (bonusScore/100)*6;
		Preferences.Instance.BonusScore = Preferences.Instance.BonusScore + plusScore;
	}

	void AnimateBonusText()
	{
		bonousText.SetActive(true);
		
		bonousText.GetComponent<Text>().DOFade(0, 2f)
		          .OnComplete(()=>
		{
			bonousText.SetActive(false);
			bonousText.GetComponent<Text>().DOFade(1, 0f);
		});
	}

	void DestroyBulletComplexity()
	{
		float destroyBullet = Preferences.Instance.DestroyBullets;

		// The 10% increase is truncated. A target of 10 becomes 11, then 12, while any target
		// below 10 gets 0 added and stops growing.
		float plusDestroyBullet = (destroyBullet/100)*10;
		
		int plus =(int) plusDestroyBullet;
		Preferences.Instance.DestroyBullets = Preferences.Instance.DestroyBullets + plus;
	}
	
	void TotalBulletsComplexity()
	{
		float totalBullets = Preferences.Instance.TotalBullets;

		// This is not truncated, so 10 grows to 11, then 12.1, which Canon reads as 12 shots.
		float plusTotalBullets = (totalBullets/100)*10;

		Preferences.Instance.TotalBullets = Preferences.Instance.TotalBullets + plusTotalBullets;
	}

	void MountainCountComplexity()
	{
		// Every third level advances the mountain colour, wrapping after the last index of
		// ZM.mountainsColor.
		if(Preferences.Instance.LevelNo % 3 == 0)
		{
			if(Preferences.Instance.MountainCount < ZM.mountainsColor.Length - 1)
			{
				Preferences.Instance.MountainCount++;
			}
			else
			{
				Preferences.Instance.MountainCount = 0;
			}
		}
	}
	
	void BackGroundComplexity()
	{
		if(Preferences.Instance.BackCount < ZM.backGroundDay.Length-1)
		{
			Preferences.Instance.BackCount++;
		}
		else
		{
			Preferences.Instance.BackCount = 0;
		}
	}

	void CanonCountComplexity()
	{
		if(Preferences.Instance.LevelNo % 5 == 0)
		{
			// Unlike the others this does not wrap; CanonCount stops at ZM.canons.Length, one past
			// the last index.
			if(Preferences.Instance.CanonCount < ZM.canons.Length)
			{
				Preferences.Instance.CanonCount++;
			}
		}
	}

	void BulletTypeComplexity()
	{
		// Cycles through 0 to 3.
		if(Preferences.Instance.BulletType < 3)
		{
				Preferences.Instance.BulletType++;
		}
		else
		{
			Preferences.Instance.BulletType = 0;
		}
	}

	public void GameOverCalculations()
	{
		// A tie with the high score counts as BEST, not a new record.
		if(scoreCount > Preferences.Instance.HighScore)
		{
			txtTextScores.text = "NEW RECORD";
			Preferences.Instance.HighScore = scoreCount;
		}
		else
		{
			txtTextScores.text = "BEST";
		}

		txtHighScore.text = Preferences.Instance.HighScore.ToString();
		txtGotScore.text = scoreCount.ToString();
	}

}
