using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Runs the player's cannon. It tracks the ammo left and shows it in txtBullet, fires at most once
/// every 0.5 s, and schedules game over 4 s after the last shot. The over flag blocks further shots
/// and also makes Death do nothing. LevelManager sets over when a level completes, so a finished
/// level can no longer be lost.
/// </summary>
public class Canon : MonoBehaviour 
{
	public GameObject[] bullets;

	GameObject bullet;

	public GameManager GM;
	
	public GameObject fireSparkles;
	public Transform bulletPos;
	public float fireForce = 100f;
	
	int bulletCount = 10;

	bool fire = true;

	public Text txtBullet;

	public bool over;

	GameObject deadBody;

	void Start()
	{
		bullet = bullets[Preferences.Instance.PlayerNo];
		// TotalBullets grows as a float and is truncated here. For example, 12.1 gives 12 shots.
		bulletCount = (int) Preferences.Instance.TotalBullets;
		txtBullet.text = bulletCount.ToString();
		deadBody = transform.GetChild(0).gameObject;
	}

	/// <summary>
	/// The count may go negative, but the label never shows less than 0. This does not schedule
	/// game over by itself.
	/// </summary>
	public void ReduceBulletCount(int amount)
	{
		bulletCount = bulletCount - amount;
		if(bulletCount > 0)
		{
			txtBullet.text = bulletCount.ToString();
		}
		else if(bulletCount <= 0)
		{
			txtBullet.text = "0";
		}
	}

	public void Fire()
	{
		if (fire)
		{	
			// The flag is cleared before the over check, so once the game is over FireAgain is
			// never scheduled and later taps stay ignored.
			fire = false;
			
			if(over)
			{
				return;
			}

			GameObject bulletGameObject = Instantiate(bullet, bulletPos.transform.position, Quaternion.identity);
			GameObject explosionDesign = Instantiate(fireSparkles, bulletPos.transform.position, Quaternion.identity);
			Destroy(explosionDesign, 2);

			Rigidbody rb = bulletGameObject.GetComponent<Rigidbody>();
			rb.AddForce(bulletPos.forward * fireForce, ForceMode.Force);
			Destroy(bulletGameObject, 5);
			Invoke("FireAgain", 0.5f);
			bulletCount--;
			if(bulletCount <= 0)
			{
				// The 4 s delay lets bullets still in flight finish the level.
				// GameManager.GameOver returns early if the level has already completed.
				Invoke("WaitInOver", 4f);
				over = true;
			}
			txtBullet.text = bulletCount.ToString();
			VibrateCanon();
		}
	}

	void FireAgain()
	{
		fire = true;
	}

	void WaitInOver()
	{
		GM.GameOver();
	}
		

	void VibrateCanon()
	{
		transform.DOLocalMoveZ(transform.position.z + 0.1f, 0.05f)
				 .SetEase(Ease.Linear)
		         .OnComplete(()=>
		{
			transform.DOLocalMoveZ(transform.position.z - 0.1f, 0.05f)
					 .SetEase(Ease.Linear);
		});
	}

	/// <summary>
	/// If ammo has run out or the level is complete, hits are ignored. Otherwise the dead-body
	/// child is detached so it outlives this object.
	/// </summary>
	public void Death()
	{
		if(over)
		{
			return;
		}

		deadBody.SetActive(true);
		deadBody.transform.parent = null;
		Destroy(this.gameObject);
	}
}
